// Stand-in for NGUI's UIScrollView, UICenterOnChild and UICenterOnClick (NGUI is not available
// here). A scroll view moves its panel's transform while the panel's clipOffset moves the other
// way, so the clip region stays put and the content slides under it. No dragging here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public UICenterOnChild centerOnChild;

    [System.NonSerialized] bool mStartKnown;
    [System.NonSerialized] Vector3 mStartPos;
    [System.NonSerialized] Vector2 mStartOffset;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    /// <summary>A scroll view standing in for missing scene content gets scroll bar children.</summary>
    protected virtual void Awake()
    {
        if (!gameObject.isPlaceholder) return;
        if (horizontalScrollBar == null) horizontalScrollBar = MakeBar("Horizontal Scroll Bar");
        if (verticalScrollBar == null) verticalScrollBar = MakeBar("Vertical Scroll Bar");
    }

    UIProgressBar MakeBar(string barName)
    {
        GameObject go = NGUITools.AddChild(gameObject, null);
        go.name = barName;
        UIScrollBar bar = go.AddComponent<UIScrollBar>();
        bar.value = 0f;
        return bar;
    }

    void Remember()
    {
        if (mStartKnown) return;
        mStartKnown = true;
        mStartPos = transform.localPosition;
        UIPanel p = panel;
        mStartOffset = p != null ? p.clipOffset : Vector2.zero;
    }

    protected virtual void Start() { Remember(); }

    /// <summary>Moves the content by a local offset (the clip region stays where it is).</summary>
    public void MoveRelative(Vector3 relative)
    {
        Remember();
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
        UpdateScrollbars();
    }

    /// <summary>Sets the scroll bars from where the view sits over the content's widgets: 0 with
    /// the start (left, top) in view, 1 with the end.</summary>
    public void UpdateScrollbars()
    {
        UIPanel p = panel;
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            Vector3 c = transform.InverseTransformPoint(w.transform.position);
            Vector3 h = new Vector3(w.width * 0.5f, w.height * 0.5f, 0f);
            min = any ? Vector3.Min(min, c - h) : c - h;
            max = any ? Vector3.Max(max, c + h) : c + h;
            any = true;
        }
        if (p == null || !any) return;
        Vector4 r = p.finalClipRegion;
        SetBar(horizontalScrollBar, r.x - r.z * 0.5f - min.x, max.x - min.x - r.z);
        SetBar(verticalScrollBar, max.y - (r.y + r.w * 0.5f), max.y - min.y - r.w);
    }

    static void SetBar(UIProgressBar bar, float scrolled, float overflow)
    {
        if (bar != null && overflow > 0f) bar.value = scrolled / overflow;
    }

    /// <summary>Back to the start position, scroll bars at 0.</summary>
    public void ResetPosition()
    {
        Remember();
        transform.localPosition = mStartPos;
        UIPanel p = panel;
        if (p != null) p.clipOffset = mStartOffset;
        if (horizontalScrollBar != null) horizontalScrollBar.value = 0f;
        if (verticalScrollBar != null) verticalScrollBar.value = 0f;
    }
}

[UnityEngine.ScriptAdded] // added by mapSelect only when a list has more than 3 buttons
public class UICenterOnChild : MonoBehaviour
{
    [System.NonSerialized] GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    protected virtual void Start() { Recenter(); }
    protected virtual void OnEnable() { Recenter(); }

    UIScrollView scrollView { get { return NGUITools.FindInParents<UIScrollView>(gameObject); } }

    /// <summary>Centers on the active child nearest the middle of the scroll view's panel.</summary>
    public void Recenter()
    {
        Transform t = transform;
        UIScrollView sv = scrollView;
        UIPanel p = sv != null ? sv.panel : null;
        Transform best = null;
        float bestDist = float.MaxValue;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform c = t.GetChild(i);
            if (!c.gameObject.activeInHierarchy) continue;
            float d = p != null ? (Offset(p, c)).sqrMagnitude : c.localPosition.sqrMagnitude;
            if (d < bestDist) { bestDist = d; best = c; }
        }
        if (best != null) CenterOn(best);
    }

    /// <summary>How far the panel's centre is from target, in the panel's space.</summary>
    static Vector3 Offset(UIPanel p, Transform target)
    {
        Vector4 r = p.finalClipRegion;
        Vector3 local = p.transform.InverseTransformPoint(target.position);
        return new Vector3(r.x - local.x, r.y - local.y, 0f);
    }

    /// <summary>Moves the scroll view so target sits in the middle of its panel.</summary>
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        UIScrollView sv = scrollView;
        UIPanel p = sv != null ? sv.panel : null;
        if (p != null)
        {
            Vector3 d = Offset(p, target);
            if (sv.movement == UIScrollView.Movement.Horizontal) d.y = 0f;
            else if (sv.movement == UIScrollView.Movement.Vertical) d.x = 0f;
            Vector3 s = p.transform.localScale;
            sv.MoveRelative(new Vector3(d.x * s.x, d.y * s.y, 0f));
            sv.centerOnChild = this;
        }
        mCenteredObject = target.gameObject;
    }
}

[UnityEngine.ScriptAdded] // added by mapSelect only to the inner buttons of a list
public class UICenterOnClick : MonoBehaviour
{
    /// <summary>A click centers this object in the UICenterOnChild above it.</summary>
    void OnClick()
    {
        if (!enabled) return;
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        if (center != null && center.enabled) center.CenterOn(transform);
    }
}
