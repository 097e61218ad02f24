/*
 * Runs the login reward calendar window. initChildObject binds the 31 day cells and the click
 * handler. initShow lays out the current month from the player's login count and starts a timed
 * sequence, and Update carries it through three steps that animate, mark and then grant today's
 * reward before saving player data. The window's collider is off while the sequence runs, so
 * onBGClick can fire only after the reward is granted; it closes the window and moves the lobby or
 * game on to its next step.
 */
using UnityEngine;

/// <summary>
/// 로그인 보상 달력의 창을 관리하는 클래스입니다.
/// </summary>
// Available Path: "Investor Wars/Lobby/loginRewardWg"
[AddComponentMenu("Investor Wars/Lobby/loginRewardWg")]
public class loginRewardWg : MonoBehaviour
{

    /// <summary>
    /// 각 달의 이름
    /// </summary>
    readonly string[] mothName = { "1月", "2月", "3月", "4月", "5月", "6月", "7月", "8月", "9月", "10月", "11月", "12月" };

    GameObject[] m_loginRewardItem;
    int m_startDay;

    UILabel m_labMonth;

    /// <summary>
    /// Cell index of today's reward, chosen in initShow and used by every animation step.
    /// </summary>
    int m_curRewardIdx;
    /// <summary>
    /// 0 means idle; 1 to 3 are the steps of the reward sequence.
    /// </summary>
    int m_aniStep = 0;
    float m_delayTimer;

    public void initChildObject()
    {
        m_loginRewardItem = new GameObject[31];
        for (int i = 0; i < m_loginRewardItem.Length; i++)
        {
            // Two-digit names: i = 0 gives rewardItem01 and i = 30 gives rewardItem31.
            string iname = string.Format("rewardItem{0:00}", i + 1);
            m_loginRewardItem[i] = transform.FindChild("bg/Grid/" + iname).gameObject; ;
            m_loginRewardItem[i].GetComponent<loginRewardItem>().initChildObject();
        }
        m_labMonth = transform.FindChild("bg/month").GetComponent<UILabel>();

        UIEventListener.Get(gameObject).onClick = onBGClick;
    }

    /**
	 * Use this for initialization
	 */
    void Start()
    {
    }

    /**
	 * Update is called once per frame
	 */
    void Update()
    {
        // 보상받는 에니메이션.
        if (m_aniStep != 0)
        {
            // Timeline after initShow: step 1 at +0.5s plays the sound and the get-item animation,
            // step 2 runs 0.8s later and shows the gotten mask, and step 3 runs 0.2s after that to
            // grant and save.
            if (m_aniStep == 1 && Time.time > m_delayTimer)
            {
                globalObject.Instance.playSnd(GAME_SOUND.GET_ITEM, 0f);
                // Lobby logic takes precedence when both exist.
                if (globalObject.Instance.mainLobbyLogic != null)
                {
                    globalObject.Instance.mainLobbyLogic.attachGetItemAniOn(m_loginRewardItem[m_curRewardIdx]);
                }
                else if (globalObject.Instance.mainGameLogic != null)
                {
                    globalObject.Instance.mainGameLogic.attachGetItemAniOn(m_loginRewardItem[m_curRewardIdx]);
                }
                m_delayTimer = Time.time + 0.8f;
                m_aniStep++;
            }
            if (m_aniStep == 2 && Time.time > m_delayTimer)
            {
                m_loginRewardItem[m_curRewardIdx].GetComponent<loginRewardItem>().isGotten = true;
                m_delayTimer = Time.time + 0.2f;
                m_aniStep++;
            }
            if (m_aniStep == 3 && Time.time > m_delayTimer)
            {
                m_aniStep = 0;
                gameObject.GetComponent<BoxCollider>().enabled = true;
                // The reward is added and written only in the last step, once the collider is back
                // on.
                m_loginRewardItem[m_curRewardIdx].GetComponent<loginRewardItem>().runRewardGet();
                globalObject.Instance.plInfo.writePlData();

                // In the editor, the save-finished handlers are called directly with WORK_SAVE.
                if (Application.isEditor == true)
                {
                    if (globalObject.Instance.mainLobbyLogic != null)
                    {
                        globalObject.Instance.mainLobbyLogic.onRemoteworkFinish(googlePlayManager.WORK_SAVE);
                    }
                    if (globalObject.Instance.mainGameLogic != null)
                    {
                        globalObject.Instance.mainGameLogic.onRemoteworkFinish(googlePlayManager.WORK_SAVE);
                    }
                }
            }
        }

    }

    /// <summary>
    /// 화면의 정보를 보여줍니다.
    /// </summary>
    public void initShow()
    {
        // 해당 월.
        m_labMonth.text = mothName[globalObject.localDateTime.Month - 1];

        // 1일이 어디에 있는가?
        m_startDay = 0;
            
        // 2016년 3월, 특별이벤트...		
        if (globalObject.localDateTime.Year == 2016
            && globalObject.localDateTime.Month == 3)
        {
            // In the year and month tested here, the first 14 cells stay blank and the first
            // login's reward is cell 14.
            m_startDay = 14;
        }
        // Cells at or past this count are hidden; for example, a 28-day month leaves cells 28 to
        // 30 off.
        int daysInMonth = System.DateTime.DaysInMonth(globalObject.localDateTime.Year, globalObject.localDateTime.Month);

        for (int i = 0;
            i < m_loginRewardItem.Length;
            i++)
        {
            if (i < m_startDay)
            {
                m_loginRewardItem[i].GetComponent<loginRewardItem>().isEmpty = true;
            }
            else if (i < daysInMonth)
            {
                m_loginRewardItem[i].GetComponent<loginRewardItem>().dayIndexInMonth = i;

                //1달에서 마지막 인덱스가 현재날짜와 같지 않은 경우 공개되도록 예외처리 한 것
                if (i == daysInMonth - 1
                 && m_loginRewardItem[i].GetComponent<loginRewardItem>().dayIndexInMonth
                    != globalObject.localDateTime.Day - 1)
                {
                    m_loginRewardItem[i].GetComponent<loginRewardItem>().isLastDay = true;
                }
                else
                {
                    m_loginRewardItem[i].GetComponent<loginRewardItem>().isLastDay = false;
                }
                // With loginTimes 3 and no offset, cells 0 and 1 are marked gotten and cell 2
                // becomes the reward to animate. If no cell matches, m_curRewardIdx keeps its
                // previous value.
                if (i < globalObject.Instance.plInfo.loginTimes - 1 + m_startDay)
                {
                    m_loginRewardItem[i].GetComponent<loginRewardItem>().isGotten = true;
                }

                if (i == globalObject.Instance.plInfo.loginTimes - 1 + m_startDay)
                {
                    m_curRewardIdx = i;
                }
                NGUITools.SetActive(m_loginRewardItem[i], true);
            }
            else
            {
                NGUITools.SetActive(m_loginRewardItem[i], false);
            }
        }

        // 코드 실행...
        m_delayTimer = Time.time + 0.5f;
        m_aniStep = 1;

        // Disabled so the window cannot be closed by a click before the sequence turns the
        // collider back on.
        gameObject.GetComponent<BoxCollider>().enabled = false;
        NGUITools.SetActive(gameObject, true);
    }

    void onBGClick(GameObject obj)
    {
        // Both checks run, so if lobby and game logic both exist, both are moved on.
        NGUITools.SetActive(gameObject, false);

        if (globalObject.Instance.mainLobbyLogic != null) // 로비이다...
        {
            globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.ENTRY_LOBBY);
        } 
        
        if (globalObject.Instance.mainGameLogic != null) // 게임중이다..
        {
            globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.INIT_LOAD, 0f);
        }
    }
}
