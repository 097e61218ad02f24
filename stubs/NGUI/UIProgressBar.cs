// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar (NGUI is not available here): a
// value from 0 to 1 announcing changes through onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    public OnDragFinished onDragFinished;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { Set(value, true); }
    }

    protected void Set(float input, bool notify)
    {
        float before = value;
        mValue = Mathf.Clamp01(input);
        if (before == value || !notify) return;
        if (enabled && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
}
