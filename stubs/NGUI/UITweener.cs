// Stand-in for NGUI's UITweener (NGUI is not available here): the base of the Tween* scripts.
// While enabled it moves a factor from 0 to 1 (or back) over `duration` seconds of game time,
// after `delay`, and applies it to its target. At the end it disables itself, runs onFinished
// and sends callWhenFinished(this) to eventReceiver.
// A tween on a blank stand-in object (missing scene content) waits to be played, as scene tweens
// driven by scripts are.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    [System.NonSerialized] bool mStarted = false;
    [System.NonSerialized] float mStartTime = 0f;
    [System.NonSerialized] float mSign = 1f;
    [System.NonSerialized] float mFactor = 0f;

    /// <summary>Factor change per second, negative when playing in reverse.</summary>
    public float amountPerDelta
    {
        get { return (duration > 0f ? 1f / duration : 1000f) * mSign; }
    }

    protected virtual void Awake()
    {
        if (gameObject.isPlaceholder) enabled = false;
    }

    protected virtual void Update()
    {
        float time = Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * Time.deltaTime;

        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else Sample(mFactor, false);
    }

    void Finish()
    {
        EventDelegate.Execute(onFinished);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Applies the factor (linear).</summary>
    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { Play(true); }

    /// <summary>Plays towards `to` (forward) or back to `from`, from the current factor.</summary>
    public void Play(bool forward)
    {
        mSign = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction (the delay counts again).</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mSign < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>The NGUI 2 name of ResetToBeginning.</summary>
    public void Reset() { ResetToBeginning(); }
}
