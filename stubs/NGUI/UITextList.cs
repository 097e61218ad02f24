// Stand-in for NGUI's UITextList (NGUI is not available here): a list of lines (paragraphs)
// shown on its label, newest last, at most paragraphHistory kept.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public int paragraphHistory = 100;

    [System.NonSerialized] List<string> mParagraphs = new List<string>();
    [System.NonSerialized] float mScroll = 0f;

    /// <summary>0 shows the oldest lines, 1 the newest.</summary>
    public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }

    public void Add(string text)
    {
        if (mParagraphs.Count >= paragraphHistory && paragraphHistory > 0) mParagraphs.RemoveAt(0);
        mParagraphs.Add(text ?? "");
        UpdateLabel();
    }

    void UpdateLabel()
    {
        UILabel lbl = textLabel != null ? textLabel : GetComponent<UILabel>();
        if (lbl != null) lbl.text = string.Join("\n", mParagraphs);
    }
}
