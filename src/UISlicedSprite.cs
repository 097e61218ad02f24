using UnityEngine;

/// <summary>
/// Sprite class adds support for drawing regular and filled sprites.
/// </summary>

#region Unused Lines

#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 168

#endregion


[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	/// <summary>
	/// Always reports Sliced, so this component draws as a sliced sprite.
	/// </summary>
	public override Type type { get { return Type.Sliced; } }
}
