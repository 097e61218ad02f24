/*
 * Shows one day cell of the login reward calendar and grants its reward. Setting dayIndexInMonth
 * picks an entry from a fixed 31-entry table, turns on the medal or pearl icon and writes the
 * amount. isGotten, isLastDay and isEmpty then lay a mask, a mystery face or a blank cell over it.
 * initChildObject must run first, because every setter uses the child objects it finds, and
 * runRewardGet adds that same day's amount to the player's medal or pearl total.
 */
using UnityEngine;

/// <summary>
/// 달력의 개별 항목을 관리하는 클래스입니다.
/// </summary>
// Available Path: "Investor Wars/Lobby/loginRewardItem"
[AddComponentMenu("Investor Wars/Lobby/loginRewardItem")]
public class loginRewardItem : MonoBehaviour
{
    /// <summary>
    /// Indexed by day of the month minus one, so valid indices are 0 to 30. Medal days (typeIdx 0)
    /// rise by 100 from 500. Every third day (indices 2, 5, 8 and so on) gives pearls rising from 1
    /// to 10, and index 30 gives 20 pearls.
    /// </summary>
    readonly rewardInfo[] allRewardInfos = {
    new rewardInfo(){typeIdx = 0,count = 500},    //1일
    new rewardInfo(){typeIdx = 0,count = 600},
    new rewardInfo(){typeIdx = 1,count = 1},
    new rewardInfo(){typeIdx = 0,count = 700}, 
    new rewardInfo(){typeIdx = 0,count = 800},    //5일
    new rewardInfo(){typeIdx = 1,count = 2},
    new rewardInfo(){typeIdx = 0,count = 900},
    new rewardInfo(){typeIdx = 0,count = 1000},
    new rewardInfo(){typeIdx = 1,count = 3},
    new rewardInfo(){typeIdx = 0,count = 1100},   //10일
    new rewardInfo(){typeIdx = 0,count = 1200},
    new rewardInfo(){typeIdx = 1,count = 4},
    new rewardInfo(){typeIdx = 0,count = 1300},
    new rewardInfo(){typeIdx = 0,count = 1400},
    new rewardInfo(){typeIdx = 1,count = 5},      //15일
    new rewardInfo(){typeIdx = 0,count = 1500},
    new rewardInfo(){typeIdx = 0,count = 1600},
    new rewardInfo(){typeIdx = 1,count = 6},
    new rewardInfo(){typeIdx = 0,count = 1700},
    new rewardInfo(){typeIdx = 0,count = 1800},   //20일
    new rewardInfo(){typeIdx = 1,count = 7},
    new rewardInfo(){typeIdx = 0,count = 1900},
    new rewardInfo(){typeIdx = 0,count = 2000},
    new rewardInfo(){typeIdx = 1,count = 8},
    new rewardInfo(){typeIdx = 0,count = 2100},  //25일
    new rewardInfo(){typeIdx = 0,count = 2200},
    new rewardInfo(){typeIdx = 1,count = 9},
    new rewardInfo(){typeIdx = 0,count = 2300},
    new rewardInfo(){typeIdx = 0,count = 2400},
    new rewardInfo(){typeIdx = 1,count = 10},     //30일
    new rewardInfo(){typeIdx = 1,count = 20}};     //31일

    // UI오브젝트들
    UILabel m_labCount;
    GameObject m_objMysterious; // 마지막 날
    GameObject m_objMedalIcon;
    GameObject m_objPearlIcon;
    GameObject m_objMaskGotten;

    // 코드용 변수들
    int m_dayIndexInMonth; // 없는 경우도 있으니.. 날짜의 순번을 계산해서 가지고 잇느다.
    bool m_isGotten; // 이미 보상받았는가?
    bool m_isLastDay;
    bool m_isEmpty;

    public void initChildObject()
    {
        m_labCount = transform.FindChild("count").GetComponent<UILabel>();
        m_objMysterious = transform.FindChild("mysterious").gameObject;
        m_objMedalIcon = transform.FindChild("medalIcon").gameObject;
        m_objPearlIcon = transform.FindChild("pearlIcon").gameObject;
        m_objMaskGotten = transform.FindChild("mask").gameObject;

        // All overlays start hidden; the setters turn on the ones that apply.
        NGUITools.SetActive(m_objMysterious, false);
        NGUITools.SetActive(m_objMedalIcon, false);
        NGUITools.SetActive(m_objPearlIcon, false);
        NGUITools.SetActive(m_objMaskGotten, false);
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
    }

    /// <summary>
    /// Uses the same index and special case as the dayIndexInMonth setter, so the amount granted
    /// matches what the cell showed. For example, index 3 adds 700 to medalCnts and index 5 adds 2
    /// to pearlCnts.
    /// </summary>
    public void runRewardGet()
    {
        // 2016년 4월 이벤트(14~)
        if (globalObject.localDateTime.Year == 2016
         && globalObject.localDateTime.Month == 4
         && m_dayIndexInMonth == 0)
        {
            // In the year and month tested above, the first cell grants a flat 10 pearls instead
            // of its table entry.
            globalObject.Instance.plInfo.pearlCnts += 10;
        }
        else
        {
            // A typeIdx other than 0 or 1 grants nothing.
            if (allRewardInfos[m_dayIndexInMonth].typeIdx == 0)
                globalObject.Instance.plInfo.medalCnts += allRewardInfos[m_dayIndexInMonth].count;
            else if (allRewardInfos[m_dayIndexInMonth].typeIdx == 1)
                globalObject.Instance.plInfo.pearlCnts += allRewardInfos[m_dayIndexInMonth].count;
        }
    }

    public int dayIndexInMonth
    {
        get { return m_dayIndexInMonth; }
        set
        {
            // Must be 0 to 30; a larger value throws when the table is read.
            m_dayIndexInMonth = value;
            // 2016년 4월 이벤트(14~)
            if (globalObject.localDateTime.Year == 2016
             && globalObject.localDateTime.Month == 4
             && m_dayIndexInMonth == 0)
            {
                NGUITools.SetActive(m_objMysterious, false);
                NGUITools.SetActive(m_objMedalIcon, false);
                NGUITools.SetActive(m_objPearlIcon, true);
                // Same special case as runRewardGet: the pearl icon with a count of 10.
                m_labCount.text = "10";
            }
            else
            {
                if (allRewardInfos[m_dayIndexInMonth].typeIdx == 0)
                {
                    NGUITools.SetActive(m_objMysterious, false);
                    NGUITools.SetActive(m_objMedalIcon, true);
                    NGUITools.SetActive(m_objPearlIcon, false);
                }
                else if (allRewardInfos[m_dayIndexInMonth].typeIdx == 1)
                {
                    NGUITools.SetActive(m_objMysterious, false);
                    NGUITools.SetActive(m_objMedalIcon, false);
                    NGUITools.SetActive(m_objPearlIcon, true);
                }
                // The icons and label are only set here; a later isLastDay or isEmpty assignment
                // can hide them again.
                m_labCount.text = allRewardInfos[m_dayIndexInMonth].count.ToString();
            }
        }
    }

    public bool isGotten
    {
        get { return m_isGotten; }
        set
        {
            m_isGotten = value;
            // The mask follows the flag both ways.
            NGUITools.SetActive(m_objMaskGotten, m_isGotten);
        }
    }

    public bool isLastDay
    {
        get { return m_isLastDay; }
        set
        {
            m_isLastDay = value;
            // True shows the mystery face and hides the count and both icons. False only shows the
            // label again and leaves the icons as the dayIndexInMonth setter left them.
            if (m_isLastDay == true)
            {
                NGUITools.SetActive(m_objMysterious, true);
                NGUITools.SetActive(m_labCount.gameObject, false);
                NGUITools.SetActive(m_objMedalIcon, false);
                NGUITools.SetActive(m_objPearlIcon, false);
            }
            else
            {
                NGUITools.SetActive(m_labCount.gameObject, true);
            }
        }
    }

    public bool isEmpty
    {
        get { return m_isEmpty; }
        set
        {
            m_isEmpty = value;
            // Only true has an effect; false restores no part of the cell, which is left to the
            // other setters.
            if (m_isEmpty == true)
            {
                NGUITools.SetActive(m_objMysterious, false);
                NGUITools.SetActive(m_objMedalIcon, false);
                NGUITools.SetActive(m_objPearlIcon, false);
                NGUITools.SetActive(m_objMaskGotten, false);
                NGUITools.SetActive(m_labCount.gameObject, false);
            }
        }
    }
}

/// <summary>
/// 달력의 Day에 해당하는 정보를 저장하는 예비 클래스 입니다.
/// </summary>
internal class rewardInfo
{
    /// <summary>
    /// 아이템 종류: 0=메달, 1=진주
    /// </summary>
    public int typeIdx;
    /// <summary>
    /// Amount added to the counter that typeIdx chooses; it is also the number shown on the cell.
    /// </summary>
    public int count;
}
