/*
 * Shows a panel for a failed remote operation with one of four tip groups, offers retry and
 * give-up buttons, and can hide itself after a delay. initChildObject must run first to find the
 * tips and wire both buttons to onBtnClick. showPanel picks a tip by failure type, and retryCurAct
 * repeats whichever operation curAct holds.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/global/ui/remoteActBlockPanel")]
public class remoteActBlockPanel : MonoBehaviour {

    GameObject m_tip1, m_tip2, m_tip3, m_tip4;
    /// <summary>
    /// Time.time at which Update hides the panel; 0 means no close is pending.
    /// </summary>
    float m_autocloseDelayTimer;
    int m_curAct;

	public void initChildObject () {
        m_tip1 = transform.FindChild("infoBG/tip1").gameObject;
        m_tip2 = transform.FindChild("infoBG/tip2").gameObject;
        m_tip3 = transform.FindChild("infoBG/tip3").gameObject;
        m_tip4 = transform.FindChild("infoBG/tip4").gameObject;

        UIEventListener.Get(transform.FindChild("infoBG/tip4/btnRetry").gameObject).onClick = onBtnClick;
        UIEventListener.Get(transform.FindChild("infoBG/tip4/btnGiveup").gameObject).onClick = onBtnClick;
	}

	void Start () {
	
	}

	void Update () {
        // Update only runs while the panel is active, so the close fires on the first frame after
        // the deadline and the timer is cleared so it does not repeat.
        if (m_autocloseDelayTimer != 0f && Time.time > m_autocloseDelayTimer) {
            NGUITools.SetActive(gameObject, false);
            m_autocloseDelayTimer = 0f;
        }
	}

    /// <summary>
    /// Both buttons share this handler and are told apart by their GameObject names; each branch
    /// hides the panel before acting.
    /// </summary>
    void onBtnClick(GameObject btn) {
        switch (btn.name) {
            case "btnRetry":
                NGUITools.SetActive(gameObject, false);
                retryCurAct();
                break;
            case "btnGiveup":
                NGUITools.SetActive(gameObject, false);
                globalObject.Instance.changeScene("startPage", true);
                break;
        }
    }

    /// <summary>
    /// Value 1 and any value outside 1 to 6 leave nothing to retry.
    /// </summary>
    public void retryCurAct() {
        switch (m_curAct) {
            case 1:
                break;
            case 2:
                googlePlayManager.Instance.getHighScoreFromLeaderboard(globalObject.Instance.mapStageInfo.lbName);
                break;
            case 3:
                googlePlayManager.Instance.postScore(globalObject.Instance.mapStageInfo.lbName);
                break;
            case 4:
                LeaderBoard.beginLoadScore();
                break;
            case 5:
                globalObject.Instance.plInfo.writePlData();
                break;
            case 6:
                googlePlayManager.Instance.loadFromCloud("iw-remoteSaveData");
                break;
        }
    }

    public int curAct {
        get { return m_curAct; }
        set { m_curAct = value; }
    }

    /// <summary>
    /// Passing isShow false only hides the panel, leaving tips and timer as they were; the
    /// REMOTE_FAIL_TYPE values must be constants to serve as case labels, and a type matching none
    /// leaves the tips unchanged.
    /// </summary>
    public void showPanel(int iType, bool isShow = true) {
        NGUITools.SetActive(gameObject, isShow);
        if (isShow) {
            switch (iType) {
                case REMOTE_FAIL_TYPE.REMOTE_FAIL_TYPE_CANTLOAD_REMOTE:
                    NGUITools.SetActive(m_tip1, true);
                    NGUITools.SetActive(m_tip2, false);
                    NGUITools.SetActive(m_tip3, false);
                    NGUITools.SetActive(m_tip4, false);
                    break;
                case REMOTE_FAIL_TYPE.REMOTE_FAIL_TYPE_REMOTE_DATA_ABNORMAL:
                    NGUITools.SetActive(m_tip2, true);
                    NGUITools.SetActive(m_tip1, false);
                    NGUITools.SetActive(m_tip3, false);
                    NGUITools.SetActive(m_tip4, false);
                    break;
                case REMOTE_FAIL_TYPE.REMOTE_FAIL_TYPE_EXECUTE_ERR:
                    NGUITools.SetActive(m_tip3, true);
                    NGUITools.SetActive(m_tip1, false);
                    NGUITools.SetActive(m_tip2, false);
                    NGUITools.SetActive(m_tip4, false);
                    // Only this failure type auto-closes: shown at Time.time 10, the panel hides
                    // on the first frame after 13.
                    m_autocloseDelayTimer = Time.time + 3.0f;
                    break;
                case REMOTE_FAIL_TYPE.REMOTE_FAIL_TYPE_SESSION_DATA_ERR:
                    NGUITools.SetActive(m_tip4, true);
                    NGUITools.SetActive(m_tip1, false);
                    NGUITools.SetActive(m_tip2, false);
                    NGUITools.SetActive(m_tip3, false);
                    break;
            }
        }
    }
}
