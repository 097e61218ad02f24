/*
 * Manages a fixed pool of buff icons taken from this object's children. Each slot is free while
 * its buffIcon type is TYPE_MAX, and adding a buff fills the first free slot, shows it and lays
 * out the UIGrid again. m_bufSnoList holds the serial numbers currently recorded so that a buff
 * appears only once, and the special skill is keyed by 99999. The per-buff removal methods free at
 * most one matching slot, hide it and lay out the grid, while removeAllBufficon resets every slot.
 * Pressing a trick or destiny icon schedules a description popup 0.1 seconds later through Update,
 * and releasing it hides the popup or cancels the pending one.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Investor Wars/Game/ui/buffIconGridWg")] 
public class buffIconGridWg : MonoBehaviour {
    /// <summary>
    /// One entry per child, in child order, filled in Start; nothing else assigns this array.
    /// </summary>
    GameObject[] m_buffIcons;
    //開啟移動技能面板延遲時間
    float m_showDescTimer;
    /// <summary>
    /// The title, description and rounds text are captured on press and shown by Update once the
    /// delay passes.
    /// </summary>
    string m_curTitle;
    string m_curDesc;
    string m_curLeftRnds;
    /// 编号列表
    List<int> m_bufSnoList;

	// Use this for initialization
	void Start () {
        // Start must run before any add or remove call, because those calls use m_buffIcons and
        // m_bufSnoList, which are created here.
        m_buffIcons = new GameObject[transform.childCount];
	    int i = 0;
        foreach (Transform tran in transform)
        {
            m_buffIcons[i] = tran.gameObject;
            // init marks each slot free; every icon then starts hidden, and each press is routed
            // to onIconPress.
            m_buffIcons[i].GetComponent<buffIcon>().init();
            
            globalObject.addUIEventListenerOnPress(m_buffIcons[i], onIconPress);
            NGUITools.SetActive(m_buffIcons[i], false);
            i++;
        }

        m_bufSnoList = new List<int>();
	}

    // Update is called once per frame
    void Update()
    {
        // Opens the description only if the press is still pending after the delay. A release
        // before then clears the timer, so a quick tap shows nothing.
        if (m_showDescTimer != 0 && Time.time > m_showDescTimer) 
        {
            m_showDescTimer = 0;
            globalObject.Instance.mainGameLogic.showCardDesc(true, m_curTitle, m_curDesc, STR_POS.CENTER, m_curLeftRnds);
        }
    }

    /// <summary>
    /// 增加有效技能到列表
    /// </summary>
    public void addBufficon<T>(ICON_TYPE type, T info)
    {
        GameObject newIcon = null;
        bool isAddedIcon = false;
        int totoalCount = 0;
        //增加唯一性檢查
        switch (type) 
        {
            case ICON_TYPE.DESTINY:
                destinyInfo di = (info as destinyInfo);
                // A destiny whose serial number is already listed is not added again. A slot
                // holding the same serial number takes the new info only when the new effectRnds
                // is greater, for example 2 rounds left replaced by 5; otherwise the call changes
                // nothing.
                if (m_bufSnoList.Contains(di.serNum))
                {
                    for (int j = 0; j < m_buffIcons.Length; j++)
                    {
                        if (m_buffIcons[j].GetComponent<buffIcon>().buffType == type && m_buffIcons[j].GetComponent<buffIcon>().destinyinfo.serNum == di.serNum &&
                            m_buffIcons[j].GetComponent<buffIcon>().destinyinfo.effectRnds < di.effectRnds)
                        {
                            m_buffIcons[j].GetComponent<buffIcon>().destinyinfo = di;
                            //唯一的時候要進行直接變更
                            return;
                        }
                    }
                    return;
                }
                else
                {
                    // A new serial number is recorded before the slot search.
                    m_bufSnoList.Add(di.serNum);
                }
                break;
            case ICON_TYPE.TRICK:
                trickCardInfo ti = (info as trickCardInfo);
                // Trick cards follow the same rule as destinies, matched through cardinfo.
                if (m_bufSnoList.Contains(ti.serNum))
                {
                    for (int j = 0; j < m_buffIcons.Length; j++)
                    {
                        if (m_buffIcons[j].GetComponent<buffIcon>().buffType == type && m_buffIcons[j].GetComponent<buffIcon>().cardinfo.serNum == ti.serNum &&
                            m_buffIcons[j].GetComponent<buffIcon>().cardinfo.effectRnds < ti.effectRnds)
                        {
                            m_buffIcons[j].GetComponent<buffIcon>().cardinfo = ti;
                            return;
                        }
                    }
                    return;
                }
                else
                {
                    m_bufSnoList.Add(ti.serNum);
                }
                break;
            case ICON_TYPE.SPECIIALSKILL:
                // The special skill carries no info object, so 99999 is its key in the list and
                // only one special icon can be added.
                if (m_bufSnoList.Contains(99999))
                {
                    return;
                }
                else 
                {
                    m_bufSnoList.Add(99999);
                }
                break;


        }

        // Takes the first free slot and counts every occupied slot across the whole pool, whether
        // it comes before or after that slot. For example, with slots 0 and 2 filled, a trick
        // lands in slot 1 and is named icon2.
        for (int i = 0; i < m_buffIcons.Length; i++)
        {
            if (m_buffIcons[i].GetComponent<buffIcon>().buffType == ICON_TYPE.TYPE_MAX)
            {
                if (!isAddedIcon)
                {
                    isAddedIcon = true;
                    // The type is set before the info, so the info setter, which runs last,
                    // decides the sprite. For the special skill both infos are null, so the
                    // special sprite set by the type setter stays.
                    m_buffIcons[i].GetComponent<buffIcon>().buffType = type;
                    switch (type) 
                    {
                        case ICON_TYPE.DESTINY:
                            m_buffIcons[i].GetComponent<buffIcon>().cardinfo = null;
                            m_buffIcons[i].GetComponent<buffIcon>().destinyinfo = info as destinyInfo;
                            break;
                        case ICON_TYPE.TRICK:
                            m_buffIcons[i].GetComponent<buffIcon>().cardinfo = info as trickCardInfo;
                            m_buffIcons[i].GetComponent<buffIcon>().destinyinfo = null;
                            break;
                        case ICON_TYPE.SPECIIALSKILL:
                            m_buffIcons[i].GetComponent<buffIcon>().cardinfo = null;
                            m_buffIcons[i].GetComponent<buffIcon>().destinyinfo = null;
                            break;
                    }
                    
                    newIcon = m_buffIcons[i];
                }
            }
            else
            {
                totoalCount++;
            }
        }

        if (newIcon != null)
        {
            NGUITools.SetActive(newIcon, true);
            if (type == ICON_TYPE.SPECIIALSKILL)
            {
                // Special icons are named 0icon plus the occupied count and other icons icon plus
                // the count; Reposition then lays out the grid with the newly shown icon.
                newIcon.name = "0icon" + totoalCount.ToString();
            }
            else
            {
                newIcon.name = "icon" + totoalCount.ToString();
            }
            gameObject.GetComponent<UIGrid>().Reposition();
        }
    }


    /// <summary>
    /// 移除掉大局技能
    /// </summary>
    public void removeAllBufficon()
    {
        // Every slot is freed, renamed icon999 and hidden, and the serial list starts over empty;
        // the grid is not repositioned here.
        m_bufSnoList = new List<int>();

        for (int i = 0; i < m_buffIcons.Length; i++)
        {
            m_buffIcons[i].name = "icon999";
            m_buffIcons[i].GetComponent<buffIcon>().buffType = ICON_TYPE.TYPE_MAX;
            m_buffIcons[i].GetComponent<buffIcon>().cardinfo = null;
            m_buffIcons[i].GetComponent<buffIcon>().destinyinfo = null;
            NGUITools.SetActive(m_buffIcons[i], false);
        }
    }
    /// <summary>
    /// 移除技能
    /// </summary>
    public void removeBufficon<T>(ICON_TYPE buffType, T info)
    {
        GameObject removeIcon = null;
        for (int i = 0; i < m_buffIcons.Length; i++)
        {
            if (m_buffIcons[i].GetComponent<buffIcon>().buffType == buffType)
            {
                switch (buffType)
                {
                    case ICON_TYPE.TRICK:
                        // Matches the slot whose stored info equals the given object under ==, not
                        // by serial number. Only trick and destiny types are handled, so other
                        // types leave everything unchanged.
                        if (m_buffIcons[i].GetComponent<buffIcon>().cardinfo == (info as trickCardInfo)) 
                        {
                           
                            m_bufSnoList.Remove((info as trickCardInfo).serNum);
                            m_buffIcons[i].GetComponent<buffIcon>().buffType = ICON_TYPE.TYPE_MAX;
                            m_buffIcons[i].GetComponent<buffIcon>().cardinfo = null;
                            m_buffIcons[i].GetComponent<buffIcon>().destinyinfo = null;
                            removeIcon = m_buffIcons[i];
                        }
                        break;
                    case ICON_TYPE.DESTINY:
                        if (m_buffIcons[i].GetComponent<buffIcon>().destinyinfo == (info as destinyInfo))
                        {
                            m_bufSnoList.Remove((info as destinyInfo).serNum);
                            m_buffIcons[i].GetComponent<buffIcon>().buffType = ICON_TYPE.TYPE_MAX;
                            m_buffIcons[i].GetComponent<buffIcon>().cardinfo = null;
                            m_buffIcons[i].GetComponent<buffIcon>().destinyinfo = null;
                            removeIcon = m_buffIcons[i];
                        }
                        break;
                }
            }
            // The loop stops at the first freed slot, so at most one icon is removed per call.
            if (removeIcon != null)
            {
                removeIcon.name = "icon999";
                NGUITools.SetActive(removeIcon, false);
                gameObject.GetComponent<UIGrid>().Reposition();
                break;
            }
        }
    }

    /// <summary>
    /// 移除技能
    /// </summary>
    public void removeBufficon(ICON_TYPE buffType, int serNum)
    {
        // The serial number is dropped from the list before the search; a number not in the list
        // ends the call without touching any slot.
        if (!m_bufSnoList.Contains(serNum))
        {
            return;
        }
        else 
        {
            m_bufSnoList.Remove(serNum);
        }

        GameObject removeIcon = null;
        for (int i = 0; i < m_buffIcons.Length; i++)
        {
            if (m_buffIcons[i].GetComponent<buffIcon>().buffType == buffType) 
            {
                switch (buffType)
                {
                    case ICON_TYPE.TRICK:
                        if (m_buffIcons[i].GetComponent<buffIcon>().cardinfo.serNum == serNum)
                        {
                            m_buffIcons[i].GetComponent<buffIcon>().buffType = ICON_TYPE.TYPE_MAX;
                            m_buffIcons[i].GetComponent<buffIcon>().cardinfo = null;
                            m_buffIcons[i].GetComponent<buffIcon>().destinyinfo = null;
                            removeIcon = m_buffIcons[i];
                        }
                        break;
                    case ICON_TYPE.DESTINY:
                        if (m_buffIcons[i].GetComponent<buffIcon>().destinyinfo.serNum == serNum)
                        {
                            m_buffIcons[i].GetComponent<buffIcon>().buffType = ICON_TYPE.TYPE_MAX;
                            m_buffIcons[i].GetComponent<buffIcon>().cardinfo = null;
                            m_buffIcons[i].GetComponent<buffIcon>().destinyinfo = null;
                            removeIcon = m_buffIcons[i];
                        }
                        break;
                    // For the special skill no serial number is compared, and the first special
                    // slot is freed. The list check above passes only for a number addBufficon
                    // recorded, such as 99999 for the special skill.
                    case ICON_TYPE.SPECIIALSKILL:
                        m_buffIcons[i].GetComponent<buffIcon>().buffType = ICON_TYPE.TYPE_MAX;
                        removeIcon = m_buffIcons[i];
                        break;
                }
            }
            if (removeIcon != null)
            {
                removeIcon.name = "icon999";
                NGUITools.SetActive(removeIcon, false);
                gameObject.GetComponent<UIGrid>().Reposition();
                break;
            }
        }
    }

    void onIconPress(GameObject icon,bool isPress) 
    {
        // Special skill icons show no description on press or release.
        if (icon.GetComponent<buffIcon>().buffType == ICON_TYPE.SPECIIALSKILL) 
        {
            return;
        }
        else if (!isPress)
        {
            globalObject.Instance.mainGameLogic.showCardDesc(false, string.Empty, string.Empty, 0, string.Empty);
            m_showDescTimer = 0;
        }
        else 
        {
            switch (icon.GetComponent<buffIcon>().buffType)
            { 
                case ICON_TYPE.DESTINY:
                    m_curTitle = icon.GetComponent<buffIcon>().destinyinfo.title;
                    m_curDesc = icon.GetComponent<buffIcon>().destinyinfo.desc;
                    // Rounds text: 99999, or a value of 0 or less, gives no text, while 3 gives
                    // [剩餘3回合].
                    if (icon.GetComponent<buffIcon>().destinyinfo.effectRnds == 99999)
                    {
                        m_curLeftRnds = string.Empty;
                    }
                    else if (icon.GetComponent<buffIcon>().destinyinfo.effectRnds > 0)
                    {
                        m_curLeftRnds = "[剩餘" + icon.GetComponent<buffIcon>().destinyinfo.effectRnds.ToString() + "回合]";
                    }
                    else
                    {
                        m_curLeftRnds = string.Empty;
                    }
                    break;
                case ICON_TYPE.TRICK:
                    m_curTitle = icon.GetComponent<buffIcon>().cardinfo.title;
                    m_curDesc = icon.GetComponent<buffIcon>().cardinfo.desc;
                    if (icon.GetComponent<buffIcon>().cardinfo.effectRnds == 99999)
                    {
                        m_curLeftRnds = string.Empty;
                    }
                    else if (icon.GetComponent<buffIcon>().cardinfo.effectRnds > 0)
                    {
                        m_curLeftRnds = "[剩餘" + icon.GetComponent<buffIcon>().cardinfo.effectRnds.ToString() + "回合]";
                    }
                    else
                    {
                        m_curLeftRnds = string.Empty;
                    }
                    break;
            }
            // Update opens the popup once this 0.1 second delay has passed, unless a release
            // cancels it first.
            m_showDescTimer = Time.time + 0.1f;
        }
    }
	
}
