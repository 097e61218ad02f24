// Stand-in for NGUI's UISpriteAnimation (NGUI is not available here): plays the frames of the
// sprite's atlas. Without frames (no atlas data: missing art) there is nothing to play, so
// isPlaying turns false at its first Update.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    [System.NonSerialized] protected bool mActive = true;

    public bool isPlaying { get { return mActive; } }

    /// <summary>No frames: the atlas has no sprites (missing art).</summary>
    protected virtual void Update() { mActive = false; }

    /// <summary>Back to the first frame, playing.</summary>
    public void Reset() { mActive = true; }
}
