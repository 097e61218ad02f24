// Stand-in for NGUI's UISpriteAnimation (NGUI is not available here): shows, framesPerSecond,
// one after another, the sprites of the sprite's atlas whose names start with namePrefix (in name
// order), once or in a loop. Without frames (no atlas data: missing art) there is nothing to
// play, so isPlaying turns false at its first Update.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected string mPrefix = "";
    [SerializeField] protected bool mLoop = true;

    [System.NonSerialized] protected UISprite mSprite;
    [System.NonSerialized] protected List<string> mSpriteNames = new List<string>();
    [System.NonSerialized] protected float mDelta = 0f;
    [System.NonSerialized] protected int mIndex = 0;
    [System.NonSerialized] protected bool mActive = true;

    public bool isPlaying { get { return mActive; } }

    protected virtual void Start() { RebuildSpriteList(); }

    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        if (mSprite != null && mSprite.atlas != null)
        {
            foreach (string n in mSprite.atlas.GetListOfSprites())
                if (string.IsNullOrEmpty(mPrefix) || n.StartsWith(mPrefix)) mSpriteNames.Add(n);
            mSpriteNames.Sort(System.StringComparer.Ordinal);
        }
    }

    protected virtual void Update()
    {
        if (!mActive) return;
        if (mSpriteNames.Count == 0)
        {
            mActive = false;
            return;
        }
        if (mFPS <= 0) return;
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                mIndex = 0;
                mActive = mLoop;
            }
            if (mActive) ShowFrame();
        }
    }

    void ShowFrame()
    {
        if (mSprite != null && mIndex < mSpriteNames.Count) mSprite.spriteName = mSpriteNames[mIndex];
    }

    /// <summary>Back to the first frame, playing.</summary>
    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        RebuildSpriteList();
        ShowFrame();
    }

    public void Reset() { ResetToBeginning(); }
}
