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
}
