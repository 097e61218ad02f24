// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar (NGUI is not available here): a
// value from 0 to 1 (optionally in steps) announcing changes through onChange (current set).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();

    public static UIProgressBar current;

    public OnDragFinished onDragFinished;
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set { Set(value, true); }
    }

    protected void Set(float input, bool notify)
    {
        float before = value;
        mValue = Mathf.Clamp01(input);
        if (before == value || !notify) return;
        if (current != null || !enabled || !gameObject.activeInHierarchy) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
}
