// Stand-in for NGUI's UIBasicSprite and UISprite (NGUI is not available here): a widget showing
// the sprite named spriteName from an atlas.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled }

    [SerializeField] protected Type mType = Type.Simple;

    public virtual Type type { get { return mType; } set { mType = value; } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }

    public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }

    /// <summary>Simple and filled sprites take the size of their atlas sprite.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        Type t = type;
        if (sd != null && (t == Type.Simple || t == Type.Filled) && sd.width > 0 && sd.height > 0)
        {
            width = sd.width;
            height = sd.height;
        }
    }
}
