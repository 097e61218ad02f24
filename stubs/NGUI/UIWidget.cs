// Stand-in for NGUI's UIWidget (NGUI is not available here): a rectangle of width x height around
// its pivot, with a colour (alpha is the colour's a) and a depth. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(value, 2); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(value, 2); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>The texture the widget shows (none by default).</summary>
    public virtual Texture mainTexture
    {
        get { return null; }
        set { throw new System.NotImplementedException(GetType() + " has no mainTexture setter"); }
    }

    /// <summary>Shown: enabled, active and not faded out.</summary>
    public bool isVisible
    {
        get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; }
    }

    /// <summary>Pivot as a fraction of the size: (0,0) bottom left, (1,1) top right.</summary>
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            float x = (p % 3) * 0.5f;
            float y = 1f - (p / 3) * 0.5f;
            return new Vector2(x, y);
        }
    }

    /// <summary>Bottom-left, top-left, top-right, bottom-right, in local space.</summary>
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
            float x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; ++i) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    /// <summary>Sizes the widget to its texture, when it has one; positions snap to whole units.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}
