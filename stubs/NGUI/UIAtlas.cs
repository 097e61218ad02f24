// Stand-in for NGUI's UIAtlas and UISpriteData (NGUI is not available here): a named list of
// sprites cut from one texture.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int width, height;
}

public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] Texture mTexture;

    public Texture texture { get { return mTexture; } set { mTexture = value; } }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name) || mSprites == null) return null;
        foreach (UISpriteData sd in mSprites) if (sd != null && sd.name == name) return sd;
        return null;
    }

    /// <summary>Sprite names in the atlas, in list order.</summary>
    public List<string> GetListOfSprites()
    {
        List<string> names = new List<string>();
        if (mSprites != null) foreach (UISpriteData sd in mSprites) if (sd != null) names.Add(sd.name);
        return names;
    }
}
