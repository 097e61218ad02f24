using UnityEngine;

/// <summary>
/// Sprite class that tiles the texture instead of stretching it.
/// </summary>

#region Unused Lines

#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 168

#endregion


[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Overrides the sliced type, so this subclass always reports Tiled.
	/// </summary>
	public override Type type { get { return Type.Tiled; } }
}
