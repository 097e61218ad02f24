// Stand-in for NGUI's UIRect (NGUI is not available here): the base of widgets and panels, with
// an alpha and world corners.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>Alpha times the alpha of every UIRect above this one.</summary>
    public virtual float finalAlpha
    {
        get
        {
            float a = alpha;
            Transform p = transform.parent;
            UIRect r = p != null ? NGUITools.FindInParents<UIRect>(p) : null;
            return r != null ? a * r.finalAlpha : a;
        }
    }

    public abstract Vector3[] worldCorners { get; }

    /// <summary>NGUI marks the geometry for rebuilding; nothing is drawn here.</summary>
    public virtual void Invalidate(bool includeChildren) { }
}
