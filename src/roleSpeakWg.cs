/*
 * Plays a dialogue: for each speakInfo index in a list it shows the role images and types each
 * string of that speak's roleSpeak one character at a time, waiting for a click between strings
 * and between speakers. Setup needs initChildObject, then setSpeakInfoListIdxArr, then begin,
 * which widens the text frame; that tween's finish callback starts typing, which Update drives
 * while in TEXT_SHOW_RUNNING. The final click shrinks the frame, and that tween's callback hides
 * the widget and fires onSpeakFinish.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Investor Wars/global/ui/roleSpeakWg")]
public class roleSpeakWg : MonoBehaviour {
    enum MAIN_STEP {
        IDLE = 0,
        BEGIN,
        TEXT_SHOW_RUNNING,
        WAIT_NEXT_STRING,
        WAIT_NEXT_SPEAK,
        WAIT_FINISH,
        MAX
    }

    enum ROLE_SIDE {
        NONE = 0,
        ROLE_LEFT,
        ROLE_RIGHT
    }

    GameObject m_leftRoleImg;
    GameObject m_rightRoleImg;
    GameObject m_textFrame;
    GameObject m_textNextMark;
    UILabel m_content;
    MAIN_STEP m_mainStep;
    string m_curString;
    string m_finalString;
    int m_curTextLength;
    float m_delaytimer;
    int m_curStringIdx;
    public delegate void VoidDelegate(int speakIdx);
    public VoidDelegate onSpeakFinish;
    int m_curSpeakIdx;
    bool m_isNextParagraph;
    speakInfo[] m_curInfosArr;
    speakInfo m_curSpeakInfo;
    List<int> m_speakInfoListIdxArr;

    public void initChildObject() {
        m_leftRoleImg = transform.FindChild("leftRoleImg").gameObject;
        m_rightRoleImg = transform.FindChild("rightRoleImg").gameObject;
        m_textFrame = transform.FindChild("textFrame").gameObject;
        // NGUI calls onTextFrameSpreadOut by name on this object each time the width tween
        // finishes, both when opening and when closing.
        m_textFrame.GetComponent<TweenWidth>().eventReceiver = gameObject;
        m_textFrame.GetComponent<TweenWidth>().callWhenFinished = "onTextFrameSpreadOut";
        m_textNextMark = transform.FindChild("textFrame/nextMark").gameObject;
        m_content = transform.FindChild("textFrame/content").GetComponent<UILabel>();

        NGUITools.SetActive(m_textNextMark, false);

        globalObject.addUIEventListenerOnClick(gameObject, onWidgetClick);
        // The collider stays off until the frame has opened, and is turned off again when the
        // closing tween starts.
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    void Start() {
    }

    void Update() {
        switch (m_mainStep) {
            case MAIN_STEP.TEXT_SHOW_RUNNING:
                textshowRunning();
                break;
        }
    }

    /// <summary>
    /// Only TEXT_SHOW_RUNNING has entry work: it clears the label and loads
    /// roleSpeak[m_curStringIdx], so callers update the indexes before switching; the first
    /// character waits 0.05 seconds.
    /// </summary>
    void setMainStep(MAIN_STEP step) {
        m_mainStep = step;
        switch (m_mainStep) {
            case MAIN_STEP.TEXT_SHOW_RUNNING:
                m_curTextLength = 0;
                m_content.text = string.Empty;
                m_finalString = m_curSpeakInfo.roleSpeak[m_curStringIdx];
                m_delaytimer = Time.time + 0.05f;
                break;
        }
    }

    public void setRoleAnchorContainer(GameObject container) {
        m_leftRoleImg.GetComponent<UIAnchor>().container = container;
        m_rightRoleImg.GetComponent<UIAnchor>().container = container;
    }

    /// <summary>
    /// The index array is copied into a new list, while curInfos is kept by reference; each index
    /// must be valid in curInfos.
    /// </summary>
    public void setSpeakInfoListIdxArr(speakInfo[] curInfos, int[] idxArr) {
        m_curInfosArr = curInfos;
        m_speakInfoListIdxArr = new List<int>();
        for (int i = 0; i < idxArr.Length; i ++) {
            m_speakInfoListIdxArr.Add(idxArr[i]);
        }
    }

    /// <summary>
    /// Does nothing without a non-empty index list; otherwise it starts at the first speak and
    /// first string and opens the frame to width 768 after a 0.1-second delay.
    /// </summary>
    public void begin() {
        if (m_speakInfoListIdxArr == null) {
            return;
        }
        if (m_speakInfoListIdxArr.Count == 0) {
            return;
        }
        setMainStep(MAIN_STEP.BEGIN);
        NGUITools.SetActive(gameObject, true);

        m_curTextLength = 0;
        m_content.text = string.Empty;
        m_curSpeakIdx = 0;
        m_curSpeakInfo = m_curInfosArr[m_speakInfoListIdxArr[m_curSpeakIdx]];

        initShowCurRole();

        m_curStringIdx = 0;

        m_textFrame.GetComponent<TweenWidth>().from = m_textFrame.GetComponent<UISprite>().width;
        m_textFrame.GetComponent<TweenWidth>().to = 768;
        m_textFrame.GetComponent<TweenWidth>().delay = 0.1f;
        m_textFrame.GetComponent<TweenWidth>().Reset();
        m_textFrame.GetComponent<TweenWidth>().PlayForward();
    }

    /// <summary>
    /// Runs when either width tween ends: in BEGIN it starts typing, in WAIT_FINISH it closes, and
    /// in any other step it does nothing. With an index list {4, 7}, onSpeakFinish receives 7.
    /// </summary>
    void onTextFrameSpreadOut(TweenWidth twWidth) {
        switch (m_mainStep) {
            case MAIN_STEP.BEGIN:
                gameObject.GetComponent<BoxCollider>().enabled = true;
                m_finalString = m_curSpeakInfo.roleSpeak[m_curStringIdx];
                setMainStep(MAIN_STEP.TEXT_SHOW_RUNNING);
                break;
            case MAIN_STEP.WAIT_FINISH:
                NGUITools.SetActive(gameObject, false);
                if (onSpeakFinish != null) {
                    onSpeakFinish(m_speakInfoListIdxArr[m_curSpeakIdx]);
                }
                break;
        }
    }

    /// <summary>
    /// A null sprite name hides that side; a shown side gets its atlas and sprite and replays its
    /// fade-in from the start.
    /// </summary>
    void initShowCurRole() {
        if (m_curSpeakInfo.leftRoleSprite != null) {
            NGUITools.SetActive(m_leftRoleImg, true);
            m_leftRoleImg.GetComponent<UISprite>().atlas = globalObject.Instance.roleAtlas[m_curSpeakInfo.rightAtlasIdx];
            m_leftRoleImg.GetComponent<UISprite>().spriteName = m_curSpeakInfo.leftRoleSprite;
            m_leftRoleImg.GetComponent<UISprite>().MakePixelPerfect();
            m_leftRoleImg.GetComponent<TweenAlpha>().Reset();
            m_leftRoleImg.GetComponent<TweenAlpha>().PlayForward();
        } else {
            NGUITools.SetActive(m_leftRoleImg, false);
        }
        if (m_curSpeakInfo.rightRoleSprite != null) {
            NGUITools.SetActive(m_rightRoleImg, true);
            m_rightRoleImg.GetComponent<UISprite>().atlas = globalObject.Instance.roleAtlas[m_curSpeakInfo.leftAtlasIdx];
            m_rightRoleImg.GetComponent<UISprite>().spriteName = m_curSpeakInfo.rightRoleSprite;
            m_rightRoleImg.GetComponent<UISprite>().MakePixelPerfect();
            m_rightRoleImg.GetComponent<TweenAlpha>().Reset();
            m_rightRoleImg.GetComponent<TweenAlpha>().PlayForward();
        } else {
            NGUITools.SetActive(m_rightRoleImg, false);
        }
    }

    /// <summary>
    /// In WAIT_NEXT_STRING a click moves to the next string, in WAIT_NEXT_SPEAK to the next speak's
    /// first string and roles, in WAIT_FINISH to the closing tween, and while typing it only
    /// requests a skip to the end.
    /// </summary>
    void onWidgetClick(GameObject wg) {
        switch (m_mainStep) {
            case MAIN_STEP.WAIT_NEXT_STRING:
                m_curStringIdx++;
                setMainStep(MAIN_STEP.TEXT_SHOW_RUNNING);
                break;
            case MAIN_STEP.WAIT_NEXT_SPEAK:
                m_curStringIdx = 0;
                m_curSpeakIdx++;
                m_curSpeakInfo = m_curInfosArr[m_speakInfoListIdxArr[m_curSpeakIdx]];
                initShowCurRole();

                setMainStep(MAIN_STEP.TEXT_SHOW_RUNNING);
                break;
            case MAIN_STEP.WAIT_FINISH:
                NGUITools.SetActive(m_textNextMark, false);
                gameObject.GetComponent<BoxCollider>().enabled = false;
                m_content.text = string.Empty;
                m_textFrame.GetComponent<TweenWidth>().from = m_textFrame.GetComponent<UISprite>().width;
                m_textFrame.GetComponent<TweenWidth>().to = 0;
                m_textFrame.GetComponent<TweenWidth>().delay = 0.1f;
                m_textFrame.GetComponent<TweenWidth>().Reset();
                m_textFrame.GetComponent<TweenWidth>().PlayForward();
                break;
            case MAIN_STEP.TEXT_SHOW_RUNNING:
                m_isNextParagraph = true;
                break;
        }
    }

    /// <summary>
    /// Each tick after the delay reveals one more character; every roleSpeak string must be
    /// non-empty, since the first tick takes a one-character substring.
    /// </summary>
    void textshowRunning() {
        if (Time.time > m_delaytimer) {
            m_curTextLength++;
            m_curString = m_finalString.Substring(0, m_curTextLength);
            // At lengths such as 20 or 40, "\n\r" is added to the text shown on that tick only,
            // because m_curString is rebuilt from m_finalString each tick.
            if (m_curTextLength % 20 == 0) {
                m_curString += "\n\r";
            }
            m_content.text = "[000000]" + m_curString + "[-]";

            // A skip replaces the coloured partial text with the plain full string and sets the
            // length so the completion check below passes on this tick.
            if (m_isNextParagraph) {
                m_content.text = m_finalString;
                m_curTextLength = m_finalString.Length;
                m_isNextParagraph = false;
            }

            if (m_curTextLength == m_finalString.Length) {
                // With three strings and two speaks, strings 0 and 1 wait for the next string,
                // string 2 of speak 0 waits for the next speak, and string 2 of speak 1 waits to
                // finish.
                if (m_curStringIdx < m_curSpeakInfo.roleSpeak.Length - 1) {
                    NGUITools.SetActive(m_textNextMark, true);
                    setMainStep(MAIN_STEP.WAIT_NEXT_STRING);
                } else {
                    if (m_curSpeakIdx < m_speakInfoListIdxArr.Count - 1) {
                        NGUITools.SetActive(m_textNextMark, true);
                        setMainStep(MAIN_STEP.WAIT_NEXT_SPEAK);
                    } else {
                        NGUITools.SetActive(m_textNextMark, true);
                        setMainStep(MAIN_STEP.WAIT_FINISH);
                    }
                }
            } else {
                m_delaytimer = Time.time + 0.03f;
            }
        }
    }
}
