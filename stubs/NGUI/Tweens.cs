// Stand-in for NGUI's TweenPosition, TweenScale, TweenRotation, TweenAlpha, TweenColor,
// TweenWidth and TweenHeight (NGUI is not available here): each blends `from` to `to` by the
// UITweener factor and applies it to its own object.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace = false;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

/// <summary>Blends Euler angles (so a 360 degree turn is a full turn).</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float f, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(
            Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f)));
    }
}

/// <summary>Fades the UIRect (widget or panel) on its object, or else the first one below it.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    [System.NonSerialized] UIRect mRect;
    [System.NonSerialized] float mAlpha = 1f;

    UIRect rect
    {
        get
        {
            if (mRect == null) mRect = NGUITools.FindInChildren<UIRect>(transform);
            return mRect;
        }
    }

    public float value
    {
        get { UIRect r = rect; return r != null ? r.alpha : mAlpha; }
        set { mAlpha = value; UIRect r = rect; if (r != null) r.alpha = value; }
    }

    protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }
}

/// <summary>Colours the widget on its object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    [System.NonSerialized] Color mColor = Color.white;

    public Color value
    {
        get { UIWidget w = NGUITools.Find<UIWidget>(gameObject); return w != null ? w.color : mColor; }
        set { mColor = value; UIWidget w = NGUITools.Find<UIWidget>(gameObject); if (w != null) w.color = value; }
    }

    protected override void OnUpdate(float f, bool isFinished) { value = Color.Lerp(from, to, f); }
}

/// <summary>Sets the width of the widget on its object.</summary>
public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    [System.NonSerialized] int mWidth = 100;

    public int value
    {
        get { UIWidget w = NGUITools.Find<UIWidget>(gameObject); return w != null ? w.width : mWidth; }
        set { mWidth = value; UIWidget w = NGUITools.Find<UIWidget>(gameObject); if (w != null) w.width = value; }
    }

    protected override void OnUpdate(float f, bool isFinished) { value = Mathf.RoundToInt(from * (1f - f) + to * f); }
}

/// <summary>Sets the height of the widget on its object.</summary>
public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    [System.NonSerialized] int mHeight = 100;

    public int value
    {
        get { UIWidget w = NGUITools.Find<UIWidget>(gameObject); return w != null ? w.height : mHeight; }
        set { mHeight = value; UIWidget w = NGUITools.Find<UIWidget>(gameObject); if (w != null) w.height = value; }
    }

    protected override void OnUpdate(float f, bool isFinished) { value = Mathf.RoundToInt(from * (1f - f) + to * f); }
}
