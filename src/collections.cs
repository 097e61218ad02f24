/*
 * Drives the lobby's collection panel, which has tabbed pages listing the collected buildings and
 * the achievement items. initChildObject must run before Start. It finds the child widgets,
 * applies the 0.8 shrink when scaling is on, fills the building grid from the owned-building list
 * and the achievement grid from the state dictionary, and sets the tab badges. After that,
 * setMainStep chooses a slide-in or slide-out state, and Update advances it each frame through
 * runEntry or runOut. Icon clicks and reward claims lead back to checkIsAnyNewItem, which
 * recomputes the badges and reports them to the lobby logic.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/collections")]
public class collections : MonoBehaviour
{
    /// <summary>
    /// IDLE does nothing per frame, ENTRY slides the panel in and OUT slides it out. Update has no
    /// case for STEP_MAX.
    /// </summary>
    public enum STEP : int
    {
        IDLE,
        ENTRY,
        OUT,
        STEP_MAX,
    }

    //需用到的子Object   
    public GameObject m_buildingIconTemp;
    private GameObject m_mainWg;
    /// <summary>
    /// Has one entry per child of bg/btnTabs, found by the names btnTab1, btnTab2 and so on. Index
    /// 0 opens the buildings page and index 1 the achievements page. m_newMarksFuncBtn holds each
    /// button's stateNew badge at the same index.
    /// </summary>
    private GameObject[] m_funcBtns;
    private GameObject[] m_newMarksFuncBtn;
    private GameObject m_buildinglistViewGrid;
    private GameObject m_uiBuildingDetailWg;

    private GameObject m_achievementItemTmp;
    private GameObject m_achievementItemlistViewGrid;

    private GameObject m_page1, m_page2, m_page3;
    UILabel m_completeItemNumShow;

    //main flow程序控制立值
    private collections.STEP m_mainStep;

    //sub flow程序控制立值
    private int m_subStep;

    /// <summary>
    /// Index of the visible page, from 0 to 2. runEntry reopens this page after setMainStep(ENTRY)
    /// has hidden all three.
    /// </summary>
    private int m_curPage;

    private float m_delayTimer;

    private buildingInfo m_curSelBdInfo;

    //集合大頭照的編號
    private List<int> m_collectbuildingNumList;
    //scaleObjList
    private List<Transform> m_scaleObjList;

    /// <summary>
    /// Builds the panel once, and must be called before Start, which lays out grids assigned here.
    /// It expects the child names used below and a Lobby_UI object holding UIBuildingDetailWg. If a
    /// name is missing, FindChild returns null and the next access throws.
    /// </summary>
    public void initChildObject()
    {
        m_scaleObjList = new List<Transform>();
        m_collectbuildingNumList = new List<int>();

        m_uiBuildingDetailWg = GameObject.Find("Lobby_UI").transform.FindChild("UIBuildingDetailWg").gameObject;
        m_uiBuildingDetailWg.GetComponent<buildingDetailWg>().initWg();

        // Parks the panel at x = 1280 with its y unchanged, so the first entry tween slides it in
        // from there.
        m_mainWg = transform.FindChild("bg").gameObject;
        //先自訂位置。
        m_mainWg.transform.localPosition = new Vector3(1280, m_mainWg.transform.localPosition.y, 0);

        // Transforms added to this list get the 0.8 scale in one pass near the end of this method.
        // When scaling is off, nothing is added.
        addtoScaleObjList(transform.FindChild("bg/image"));
        addtoScaleObjList(transform.FindChild("bg/line"));

        Transform n = m_mainWg.transform.FindChild("btnTabs");
        addtoScaleObjList(n);
        m_funcBtns = new GameObject[n.childCount];
        m_newMarksFuncBtn = new GameObject[n.childCount];
        for (int i = 0; i < m_funcBtns.Length; i++)
        {
            m_funcBtns[i] = n.FindChild("btnTab" + (i + 1)).gameObject;
            if (globalObject.isTeachMode)
                m_funcBtns[i].GetComponent<BoxCollider>().enabled = false;

            //set 子物件
            m_newMarksFuncBtn[i] = m_funcBtns[i].transform.FindChild("stateNew").gameObject;
            NGUITools.SetActive(m_newMarksFuncBtn[i], false);
        }

        m_page1 = m_mainWg.transform.FindChild("page1").gameObject;
        m_page2 = m_mainWg.transform.FindChild("page2").gameObject;
        m_page3 = m_mainWg.transform.FindChild("page3").gameObject;

        //大頭照集合列表初始化
        if (globalObject.Instance.isScale)
        {
            //scrollview clip 縮小
            m_page1.transform.FindChild("p1_scrollView").GetComponent<UIPanel>().baseClipRegion *= 0.8f;
            // Page 1's scroll view, scroll bar and grid are shrunk directly, by multiplying clip
            // region, position and cell size by 0.8. For example, a 400-wide clip region becomes
            // 320. The bar handles go to the scale list instead.
            m_page1.transform.FindChild("p1_scrollView").localPosition *= 0.8f;

            //scrollbar
            m_page1.transform.FindChild("p1_scroll Bar").GetComponent<UIPanel>().baseClipRegion *= 0.8f;
            m_page1.transform.FindChild("p1_scroll Bar").localPosition *= 0.8f;

            //grid
            m_page1.transform.FindChild("p1_scrollView/grid").GetComponent<UIGrid>().cellWidth *= 0.8f;
            m_page1.transform.FindChild("p1_scrollView/grid").GetComponent<UIGrid>().cellHeight *= 0.8f;
            // Cells shrink by the same factor as the icons added later, so a 100 by 100 cell
            // becomes 80 by 80 and still fits a 0.8-scaled icon.
            m_page1.transform.FindChild("p1_scrollView/grid").localPosition *= 0.8f;

            //滑鼠ctrl
            addtoScaleObjList(m_page1.transform.FindChild("p1_scroll Bar/Background"));
            addtoScaleObjList(m_page1.transform.FindChild("p1_scroll Bar/Foreground"));

            //scrollview clip 縮小
            m_page2.transform.FindChild("p2_scrollView").GetComponent<UIPanel>().baseClipRegion *= 0.8f;
            m_page2.transform.FindChild("p2_scrollView").localPosition *= 0.8f;

            //scrollbar
            m_page2.transform.FindChild("p2_scroll Bar").GetComponent<UIPanel>().baseClipRegion *= 0.8f;
            m_page2.transform.FindChild("p2_scroll Bar").localPosition *= 0.8f;

            //grid
            m_page2.transform.FindChild("p2_scrollView/grid").GetComponent<UIGrid>().cellWidth *= 0.8f;
            m_page2.transform.FindChild("p2_scrollView/grid").GetComponent<UIGrid>().cellHeight *= 0.8f;
            m_page2.transform.FindChild("p2_scrollView/grid").localPosition *= 0.8f;

            addtoScaleObjList(m_page2.transform.FindChild("p2_scroll Bar/Background"));
            addtoScaleObjList(m_page2.transform.FindChild("p2_scroll Bar/Foreground"));
            addtoScaleObjList(m_page2.transform.FindChild("statistics"));
        }

        m_buildinglistViewGrid = m_page1.transform.FindChild("p1_scrollView/grid").gameObject;
        //讀檔
        foreach (int num in globalObject.Instance.plInfo.ownBuildingList)
        {
            // Duplicate numbers add nothing. The return value is unused here, because the building
            // badge is decided from collectNewBuildingNumList below.
            addCollectListBuilding(buildingInfo.getBuildingInfobyNum(num));
        }

        m_achievementItemTmp = m_page2.transform.FindChild("achievementItemTmp").gameObject;
        m_achievementItemlistViewGrid = m_page2.transform.FindChild("p2_scrollView/grid").gameObject;

        m_completeItemNumShow = m_page2.transform.FindChild("statistics/num").GetComponent<UILabel>();


        // For each achievement recorded during play, a non-zero unlockIdx names another entry in
        // clItems.infos, whose state becomes -1. A missing idx in the dictionary throws
        // KeyNotFoundException.
        foreach (int idx in globalObject.Instance.plInfo.achievementItemIdxInGame)
        {
            int ckIdx = globalObject.Instance.plInfo.achievementItemStateDict[idx].unlockIdx;
            if (ckIdx != 0)
                clItems.infos[ckIdx].state = -1;
        }

        //unlock 成就狀態
        if (globalObject.Instance.plInfo.achievementItemIdxInGame.Count > 0)
        {
            // The in-game list is applied once: it is replaced by an empty list and its
            // PlayerPrefs key is deleted, so a later initChildObject does not repeat these
            // unlocks.
            globalObject.Instance.plInfo.achievementItemIdxInGame = new List<int>();
            PlayerPrefs.DeleteKey("achievementItemIdxInGame");
        }

        bool isAnyNewGetItem = false;
        int ownCount = 0;
        int allCount = 0;
        // A state of -2 or lower is not listed. -1 is listed but not owned, 0 is owned with the
        // reward unclaimed, and 1 is owned. For example, states 1, 0, -1, -2 give the label "2/3"
        // and switch on the achievements badge.
        foreach (KeyValuePair<int, achievementItemInfo> items in globalObject.Instance.plInfo.achievementItemStateDict)
        {
            if (items.Value.state > -2)
            {
                if (items.Value.state > -1)
                    ownCount++;

                if (items.Value.state == 0)
                    isAnyNewGetItem = true;

                addNewAchievementItem(items.Value);
                allCount++;
            }
        }

        m_completeItemNumShow.text = ownCount.ToString() + "/" + allCount.ToString();

        if (isAnyNewGetItem)
        {
            NGUITools.SetActive(m_newMarksFuncBtn[1], true);
            globalObject.Instance.mainLobbyLogic.isNewElement(2, true);
        }

        //是否有新的大頭照
        if (globalObject.Instance.plInfo.collectNewBuildingNumList.Count > 0)
        {
            NGUITools.SetActive(m_newMarksFuncBtn[0], true);
            globalObject.Instance.mainLobbyLogic.isNewElement(2, true);
        }

        //scale.
        if (globalObject.Instance.isScale)
        {
            // Runs one pass over the collected transforms. Each is scaled to 0.8 by 0.8 with z
            // left at 1, and its position moves toward the parent origin, so (100, 50, 0) becomes
            // (80, 40, 0).
            foreach (Transform aimObj in m_scaleObjList)
            {
                aimObj.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                aimObj.localPosition *= 0.8f;
            }
        }

        // Opens on the buildings page. Entry later hides all pages and reshows the one at
        // m_curPage.
        m_curPage = 0;
        NGUITools.SetActive(m_page1, true);
        NGUITools.SetActive(m_page2, false);
        NGUITools.SetActive(m_page3, false);
    }

    /// <summary>
    /// Lays out both grids after initChildObject has filled them. The grid fields are null until
    /// that method runs.
    /// </summary>
    private void Start()
    {
        m_buildinglistViewGrid.GetComponent<UIGrid>().Reposition();
        m_achievementItemlistViewGrid.GetComponent<UIGrid>().Reposition();
    }

    private void Update()
    {
        switch (m_mainStep)
        {
            case collections.STEP.IDLE:
                break;

            case collections.STEP.ENTRY:
                runEntry();
                break;

            case collections.STEP.OUT:
                runOut();
                break;
        }
    }

    /// <summary>
    /// Sets the main state and restarts its sub-steps at 0 with a 0.1 s delay. ENTRY hides every
    /// page so runEntry can show only the current one. runEntry and runOut finish by calling this
    /// with IDLE.
    /// </summary>
    public void setMainStep(collections.STEP mainStep)
    {
        m_mainStep = mainStep;

        if (m_mainStep == collections.STEP.ENTRY)
        {
            NGUITools.SetActive(m_page1, false);
            NGUITools.SetActive(m_page2, false);
            NGUITools.SetActive(m_page3, false);
        }

        m_subStep = 0;
        m_delayTimer = Time.time + 0.1f;
    }

    /// <summary>
    /// Handed to every achievement item and called after a reward is taken, so the badges follow
    /// the new states.
    /// </summary>
    void afterRewardGet()
    {
        checkIsAnyNewItem();
    }

    void addtoScaleObjList(GameObject go)
    {
        if (globalObject.Instance.isScale)
            m_scaleObjList.Add(go.transform);
    }

    void addtoScaleObjList(Transform trans)
    {
        if (globalObject.Instance.isScale)
            m_scaleObjList.Add(trans);
    }

    /// <summary>
    /// Copies the achievement template into the grid and configures its completeItem.
    /// initChildObject must run before index and state, since both setters write to widgets it
    /// looks up. index also loads text and reward from clItems.infos.
    /// </summary>
    public void addNewAchievementItem(achievementItemInfo itemInfo)
    {
        GameObject itemObj = NGUITools.AddChild(m_achievementItemlistViewGrid, m_achievementItemTmp);
        if (globalObject.Instance.isScale)
        {
            itemObj.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            itemObj.transform.localPosition *= 0.8f;
        }

        itemObj.GetComponent<completeItem>().initChildObject();
        itemObj.GetComponent<completeItem>().index = itemInfo.idx;
        itemObj.GetComponent<completeItem>().state = itemInfo.state;

        itemObj.GetComponent<completeItem>().afterRewardGet = afterRewardGet;

        //排序. 0在前面，之後是idx號小的先
        if (itemInfo.state > -1)
            itemObj.name = string.Format("{0:0}achievementItem_{1:0000}", itemInfo.state, itemInfo.idx);
        else
            itemObj.name = string.Format("2completeItem_{0:0000}", itemInfo.idx);

        // The name set above starts with a digit for ordering by name. State 0 with idx 7 gives
        // "0achievementItem_0007", state 1 gives "1achievementItem_0007" and -1 gives
        // "2completeItem_0007". So unclaimed rewards come before taken ones, and locked items come
        // last.
        itemInfo.itemAttach = itemObj.GetComponent<completeItem>();

        NGUITools.SetActive(itemObj, true);
    }

    /// <summary>
    /// Reacts only when this toggle is on and its page is not already current. So the call made
    /// when the toggle turns off, or a repeat pick of the same tab, does nothing and plays no
    /// sound.
    /// </summary>
    public void onTabBtn1ToogleValueChanged()
    {
        if (m_curPage != 0 && m_funcBtns[0].GetComponent<UIToggle>().value)
        {
            m_curPage = 0;
            NGUITools.SetActive(m_page2, false);
            NGUITools.SetActive(m_page3, false);
            NGUITools.SetActive(m_page1, true);

            globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0);
        }
    }

    public void onTabBtn2ToogleValueChanged()
    {
        if (m_curPage != 1 && m_funcBtns[1].GetComponent<UIToggle>().value)
        {
            m_curPage = 1;
            NGUITools.SetActive(m_page1, false);
            NGUITools.SetActive(m_page3, false);
            NGUITools.SetActive(m_page2, true);

            // In the tutorial, opening the achievements page moves the lobby to TEACH_STEP_10.
            if (globalObject.isTeachMode)
                globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.TEACH_STEP_10);

            globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0);
        }
    }

    public void onTabBtn3ToogleValueChanged()
    {
        if (m_curPage != 2 && m_funcBtns[2].GetComponent<UIToggle>().value)
        {
            m_curPage = 2;
            NGUITools.SetActive(m_page1, false);
            NGUITools.SetActive(m_page2, false);
            NGUITools.SetActive(m_page3, true);

            globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0);
        }
    }

    /// <summary>
    /// Adds icons for owned buildings not yet in the grid, then lays the grid out again. Returns
    /// true only if a newly added icon is flagged new, and only then switches on the buildings
    /// badge. A false result leaves the badge as it was.
    /// </summary>
    public bool updateCollection()
    {
        bool newup = false;
        foreach (int num in globalObject.Instance.plInfo.ownBuildingList)
        {
            if (addCollectListBuilding(buildingInfo.getBuildingInfobyNum(num)))
                newup = true;
        }

        m_buildinglistViewGrid.GetComponent<UIGrid>().Reposition();

        if (newup)
            NGUITools.SetActive(m_newMarksFuncBtn[0], true);

        return newup;
    }

    /// <summary>
    /// The buildings badge follows the isNewGet flags of the icons in the grid. The achievements
    /// badge follows any state 0 in the dictionary. The lobby is told true if either badge is on,
    /// and false otherwise.
    /// </summary>
    private void checkIsAnyNewItem()
    {
        bool isAnyNewGetItem = false;
        foreach (Transform itemTrans in m_buildinglistViewGrid.transform)
        {
            if (itemTrans.GetComponent<buildingIcon>().isNewGet)
            {
                isAnyNewGetItem = true;
                break;
            }
        }
        NGUITools.SetActive(m_newMarksFuncBtn[0], isAnyNewGetItem);

        isAnyNewGetItem = false;
        foreach (KeyValuePair<int, achievementItemInfo> items in globalObject.Instance.plInfo.achievementItemStateDict)
        {
            if (items.Value.state == 0)
            {
                isAnyNewGetItem = true;
            }
        }
        NGUITools.SetActive(m_newMarksFuncBtn[1], isAnyNewGetItem);

        if (m_newMarksFuncBtn[0].activeSelf || m_newMarksFuncBtn[1].activeSelf)
            globalObject.Instance.mainLobbyLogic.isNewElement(2, true);
        else if (!m_newMarksFuncBtn[0].activeSelf && !m_newMarksFuncBtn[1].activeSelf)
            globalObject.Instance.mainLobbyLogic.isNewElement(2, false);
    }

    // "進入"自訂方法
    private void runEntry()
    {
        //取得現在時間
        if (m_subStep == 0 && Time.time > m_delayTimer)
        {
            // Step 0 waits for the delay set by setMainStep. It then resets the panel to x = 1280
            // and shows only the current page.
            m_mainWg.transform.localPosition = new Vector3(1280, m_mainWg.transform.localPosition.y, 0);
            if (m_curPage == 0)
                NGUITools.SetActive(m_page1, true);
            else if (m_curPage == 1)
                NGUITools.SetActive(m_page2, true);
            else if (m_curPage == 2)
                NGUITools.SetActive(m_page3, true);
            m_subStep++;
        }

        // These steps are plain ifs, so once step 0 passes, steps 1 and 2 run in the same call.
        // The tween to the centre starts, the lobby is told the move has finished, and the state
        // returns to IDLE.
        if (m_subStep == 1)
        {
            //透過ngui tween,將自己移進center
            m_mainWg.GetComponent<TweenPosition>().from = m_mainWg.transform.localPosition;
            m_mainWg.GetComponent<TweenPosition>().to = Vector3.zero;
            m_mainWg.GetComponent<TweenPosition>().Reset();
            m_mainWg.GetComponent<TweenPosition>().PlayForward();
            m_delayTimer = Time.time + 0.2f;
            m_subStep++;
        }

        if (m_subStep == 2)
        {
            //show info
            globalObject.Instance.mainLobbyLogic.onWidgitMoveAndShowFinished();

            if (globalObject.isTeachMode)
                globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.TEACH_STEP_9);

            setMainStep(collections.STEP.IDLE);
        }
    }

    // "退出"自訂方法
    private void runOut()
    {
        //透過ngui tween,將自己移出center
        if (m_subStep == 0)
        {
            // Tweens from the current position to x = 1280, keeping y. Step 1 then runs in the
            // same call and returns to IDLE while the tween plays.
            m_mainWg.GetComponent<TweenPosition>().from = m_mainWg.transform.localPosition;
            m_mainWg.GetComponent<TweenPosition>().to = new Vector3(1280, m_mainWg.transform.localPosition.y, 0);
            m_mainWg.GetComponent<TweenPosition>().Reset();
            m_mainWg.GetComponent<TweenPosition>().PlayForward();
            m_delayTimer = Time.time + 0.2f;
            m_subStep++;
        }

        if (m_subStep == 1)
        {
            setMainStep(collections.STEP.IDLE);
        }
    }

    /// <summary>
    /// Adds one icon per building number. A number already listed returns false and adds nothing.
    /// The icon is named by its number, its toggle is disabled and its clicks go to
    /// onBuildingListIconClick. It is flagged new if its number is in the persisted new list, and
    /// that flag is returned.
    /// </summary>
    private bool addCollectListBuilding(buildingInfo bdif)
    {
        if (!m_collectbuildingNumList.Contains(bdif.number))
        {
            m_collectbuildingNumList.Add(bdif.number);

            //可以使用的
            GameObject buildingIconObj = NGUITools.AddChild(m_buildinglistViewGrid, m_buildingIconTemp);
            if (globalObject.Instance.isScale)
            {
                buildingIconObj.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                buildingIconObj.transform.localPosition *= 0.8f;
            }

            buildingIconObj.name = bdif.number.ToString();

            buildingIcon icon = buildingIconObj.GetComponent<buildingIcon>();
            icon.initChildObject();
            icon.selected = false;
            buildingIconObj.GetComponent<UIToggle>().enabled = false;
            icon.onBuildingListIconClick = onBuildingListIconClick;
            icon.bdInfo = bdif;
            icon.setLitmited(true, string.Empty);
            icon.isOwnSameBuilding = false;
            icon.showinfo = false;
            if (globalObject.Instance.plInfo.collectNewBuildingNumList.Contains(bdif.number))
                icon.isNewGet = true;
            else
                icon.isNewGet = false;

            return icon.isNewGet;
        }

        return false;
    }

    /// <summary>
    /// A new icon plays the item sound and loses its flag, and its number is removed from the new
    /// list and saved. The badges recomputed next then no longer count it. Last, the building's
    /// detail is shown.
    /// </summary>
    private void onBuildingListIconClick(GameObject buildingIcon)
    {
        m_curSelBdInfo = buildingIcon.GetComponent<buildingIcon>().bdInfo;

        //有新item sfx
        if (buildingIcon.GetComponent<buildingIcon>().isNewGet)
            globalObject.Instance.playSnd(GAME_SOUND.GET_ITEM, 0);
        else
            globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0);

        //嘗試刪掉people list
        buildingIcon.GetComponent<buildingIcon>().isNewGet = false;
        globalObject.Instance.plInfo.collectNewBuildingNumList.Remove(m_curSelBdInfo.number);
        globalObject.Instance.plInfo.writePlBuildingCollectData();

        //檢查是否有新的
        checkIsAnyNewItem();

        //show bd Detail
        m_uiBuildingDetailWg.GetComponent<buildingDetailWg>().showWidgetByInfo(true, m_curSelBdInfo);
    }

    /// <summary>
    /// Has no range check; valid values run from 0 to the tab count minus 1.
    /// </summary>
    public GameObject getFuncBtn(int idx)
    {
        return m_funcBtns[idx];
    }

    /// <summary>
    /// Forces the first achievement row to state 0, which shows it as claimable and lets its click
    /// take a reward, then returns its reward icon. Throws if the grid has no children.
    /// </summary>
    public GameObject getFirstCompleteItem()
    {
        m_achievementItemlistViewGrid.transform.GetChild(0).GetComponent<completeItem>().state = 0;
        return m_achievementItemlistViewGrid.transform.GetChild(0).GetComponent<completeItem>().getRewardIcon();
    }
}
