// Stand-in for NGUI's UIPanel (NGUI is not available here): groups widgets under an alpha
// and an optional clipping rectangle (baseClipRegion: centre x, y and size z, w; clipOffset moves it).
using UnityEngine;

public class UIPanel : UIRect
{
    public enum Clipping { None, SoftClip }

    [SerializeField] float mAlpha = 1f;
    [SerializeField] Clipping mClipping = Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    /// <summary>On a panel standing in for missing scene content, code sizing the clip region
    /// means the scene's panel clips (scroll views, marquees): clipping turns on.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set
        {
            mClipRange = value;
            if (mClipping == Clipping.None && gameObject.isPlaceholder) mClipping = Clipping.SoftClip;
        }
    }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

    /// <summary>Clip region moved by the clip offset.</summary>
    public Vector4 finalClipRegion
    {
        get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
    }

    public float width { get { return GetViewSize().x; } }
    public float height { get { return GetViewSize().y; } }

    /// <summary>Size of the clip region when clipping, else of the screen.</summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        return new Vector2(Screen.width, Screen.height);
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector2 size = GetViewSize();
            Vector4 r = finalClipRegion;
            float cx = mClipping != Clipping.None ? r.x : 0f, cy = mClipping != Clipping.None ? r.y : 0f;
            float x0 = cx - size.x * 0.5f, y0 = cy - size.y * 0.5f, x1 = cx + size.x * 0.5f, y1 = cy + size.y * 0.5f;
            Transform t = transform;
            return new Vector3[] {
                t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
        }
    }
}
