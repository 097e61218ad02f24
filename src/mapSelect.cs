/*
 * Runs a two-page lobby map-selection panel. Page one shows a scrolling list of stage buttons for
 * one of three areas (normal, special, ranking), plus a board that cycles between the areas. Page
 * two shows the chosen stage preview, a back button and a card equipment table. initChildObject
 * must run first: it caches child objects, builds the three grids from map data and the player's
 * star counts, and restores the last area and per-area selections from PlayerPrefs. initShow then
 * starts an entry transition, and Update runs whichever STEP is current; each run method advances
 * m_subStep as timers pass and returns to IDLE through setMainStep. Click handlers act only in
 * IDLE and pass the chosen map to globalObject.Instance.mapStageInfo for the lobby logic.
 */
using UnityEngine;
using System.Collections.Generic;



[AddComponentMenu("Investor Wars/Lobby/mapSelect")]
public class mapSelect : MonoBehaviour {
    /// <summary>
    /// m_curPage holds PAGE_01 or PAGE_02; initShow and runOut branch on it to decide which page to
    /// animate.
    /// </summary>
    public enum MS_PAGE
    {
        PAGE_01 = 0,
        PAGE_02,
        PAGE_MAX,
    };

    /// <summary>
    /// States dispatched by Update. IDLE and STEP_MAX have no case there, so nothing runs while
    /// either is set. ENTRY and ENTRY_PAGE1 both run runEntry.
    /// </summary>
    public enum STEP
    {
        IDLE = 0,
        ENTRY,
        OUT,
        ENTRY_PAGE1,
        ENTRY_PAGE2,

        PAGE1_TO_PAGE2,
        PAGE2_TO_PAGE1,
        PAGE2_TO_LOADING,

        PAGE1_INNER_CAHNGE,

        STEP_MAX,
    };

    GameObject m_page1;
    GameObject m_page2;
    // page 1 items
    GameObject m_normalStagelistScrollview;
    GameObject m_normalStagelistGrid;
    GameObject m_specialStagelistScrollview;
    GameObject m_specialStagelistGrid;
    GameObject m_rankStagelistScrollview;
    GameObject m_rankStagelistGrid;

    /// <summary>
    /// Point at one of the three scroll view and grid pairs, chosen by m_innerPage in
    /// setInnerPageComponent; arrows, centering and scroll checks all work through these two.
    /// </summary>
    GameObject m_curScrollview;
    GameObject m_curListGrid;

    GameObject m_boardStageAreaSelect;
    GameObject m_btnStageArea2Select;
    GameObject m_btnStageArea3Select;
    GameObject m_arrowListPre;
    GameObject m_arrowListNext;

    UILabel m_labMainArea;
    UILabel m_labArea1;
    UILabel m_labArea2;
    UILabel m_passCnts;

    /// <summary>
    /// Static, so every instance shares it. This is the on-screen rest position of the area board:
    /// page1In tweens the board back to it after page1Out and initPage1State push it to x = 1280.
    /// runEntry records it when its x is still 0.
    /// </summary>
    static Vector3 m_boardStageAreaPos = new Vector3();

    // page 2 items
    GameObject m_btnPreLevel;
    GameObject m_btnPlayGame;
    GameObject m_cardEquipTable;
    GameObject m_stagePreview;

    /// <summary>
    /// Only index 1 is assigned; it holds the back button's rest position on page two, used by
    /// page2In.
    /// </summary>
    Vector3[] m_wgFinalPos;
    /// <summary>
    /// "New" badges on the two area-switch buttons, indexed 0 for btnStageArea2 and 1 for
    /// btnStageArea3.
    /// </summary>
    GameObject[] m_newMarkStageAreaBtn;
    GameObject m_cardPackageDetailWg;

    STEP m_mainStep = STEP.IDLE;
    MS_PAGE m_curPage = MS_PAGE.PAGE_01;

    /// <summary>
    /// Each run method is a small sequence driven by m_subStep. m_delayTimer is the Time.time a
    /// sub-step waits for; setMainStep resets both to 0 and now + 0.1 s.
    /// </summary>
    int m_subStep = 0;
    float m_delayTimer = 0.0f;
    /// <summary>
    /// Current area on page one: 0 normal, 1 special, 2 ranking, matching the grids chosen in
    /// setInnerPageComponent. It also indexes m_isNewStageIn and the player's pass and open
    /// counters.
    /// </summary>
    int m_innerPage = 0;

    // page1's icons position for page2 position setting
    Vector3 m_curSelBtnPosition;

    /// <summary>
    /// One flag per area (0 normal or teach, 1 special, 2 ranking), set by addStageBtnInGrid when
    /// any stage in that area has pass state -1. The flags drive the badges.
    /// </summary>
    bool[] m_isNewStageIn;

    /// <summary>
    /// Filled only when isScale is on; initChildObject shrinks each entry to 0.8 scale and 0.8 of
    /// its local position.
    /// </summary>
    List<Transform> m_scaleObjList;

    // grid postion 
    uint m_lastIdSelectInNormalArea = 0;
    /// <summary>
    /// Last map id picked in each area, stored in PlayerPrefs by onStageBtnClick and read by
    /// centerOnCorrectItem to recenter the list on that stage.
    /// </summary>
    uint m_lastIdSelectInSpecialArea = 0;
    uint m_lastIdSelectInRankingArea = 0;
    /// <summary>
    /// Zero means no centering retry is pending. Otherwise it is the Time.time after which Update
    /// calls centerOnCorrectItem again.
    /// </summary>
    float m_nextCenterCheckTimer = 0.0f;
    // ------------------------------------------------------------------------

    void Start () {
	}

    /// <summary>
    /// Advances the active transition once per frame, then handles any pending centering retry.
    /// </summary>
    void Update()
    {
        switch (m_mainStep)
        {
            case STEP.ENTRY:
                runEntry();
                break;

            case STEP.OUT:
                runOut();
                break;

            case STEP.ENTRY_PAGE1:
                runEntry();
                break;

            case STEP.ENTRY_PAGE2:
                runEntryPage2();
                break;

            case STEP.PAGE1_TO_PAGE2:
                runPage1ToPage2();
                break;

            case STEP.PAGE2_TO_PAGE1:
                runPage2ToPage1();
                break;

            case STEP.PAGE2_TO_LOADING:
                runPage2ToLoading();
                break;

            case STEP.PAGE1_INNER_CAHNGE:
                runPage1InnerChange();
                break;
        }

        // The timer is cleared before the call because centerOnCorrectItem may schedule a new
        // retry if the grid still hasn't laid out.
        if( m_nextCenterCheckTimer != 0.0f && 
            Time.time > m_nextCenterCheckTimer )
        {
            m_nextCenterCheckTimer = 0.0f;
            centerOnCorrectItem( m_curListGrid );
        }
    }

    /// <summary>
    /// Must run before initShow or any click, since every cached field starts null. The numeric
    /// defaults are used only when PlayerPrefs holds no stored selection.
    /// </summary>
    public void initChildObject()
    {
        // grid listen ids
        m_innerPage = PlayerPrefs.GetInt( "lastStageArea", 0 );
        m_lastIdSelectInNormalArea = (uint)PlayerPrefs.GetInt( "lastIdSelectInNormalArea", 111 );
        m_lastIdSelectInSpecialArea = (uint)PlayerPrefs.GetInt( "lastIdSelectInSpecialArea", 1010 );
        m_lastIdSelectInRankingArea = (uint)PlayerPrefs.GetInt( "lastIdSelectInRankingArea", 1001 );
        // ========== 

        m_scaleObjList = new List<Transform>();

        // Always starts on page one, whatever page was set before.
        m_curPage = MS_PAGE.PAGE_01;

        // page 1
        m_page1 = transform.FindChild("page1").gameObject;
        // FindChild returns null for a missing path, so reading .gameObject on it throws; the
        // child names used here must exist in the prefab.
        m_page2 = transform.FindChild("page2").gameObject;

        m_normalStagelistScrollview = m_page1.transform.FindChild("normalStageListScrollview").gameObject;
        m_specialStagelistScrollview = m_page1.transform.FindChild("specialStagelistScrollview").gameObject;
        m_rankStagelistScrollview = m_page1.transform.FindChild("rankStagelistScrollview").gameObject;

        m_boardStageAreaSelect = m_page1.transform.FindChild("boardStageAreaSelect").gameObject;
        m_labMainArea = m_boardStageAreaSelect.transform.FindChild("curArea").GetComponent<UILabel>();
        m_passCnts = m_boardStageAreaSelect.transform.FindChild("passCnts/num").GetComponent<UILabel>();

        m_btnStageArea2Select = m_boardStageAreaSelect.transform.FindChild("btnStageArea2").gameObject;
        m_labArea1 = m_btnStageArea2Select.transform.FindChild( "curArea" ).GetComponent<UILabel>();
        // Both area buttons share onStageAreaSelectClick, which branches on the object name, so
        // the names btnStageArea2 and btnStageArea3 must not change.
        globalObject.addUIEventListenerOnClick(m_btnStageArea2Select, onStageAreaSelectClick);

        m_btnStageArea3Select = m_boardStageAreaSelect.transform.FindChild("btnStageArea3").gameObject;
        m_labArea2 = m_btnStageArea3Select.transform.FindChild("curArea").GetComponent<UILabel>();
        globalObject.addUIEventListenerOnClick(m_btnStageArea3Select, onStageAreaSelectClick);

        // Badges start hidden; setInnerPageComponent later shows them from m_isNewStageIn.
        m_newMarkStageAreaBtn = new GameObject[2];
        m_newMarkStageAreaBtn[0] = m_btnStageArea2Select.transform.FindChild("stateNew").gameObject;
        m_newMarkStageAreaBtn[1] = m_btnStageArea3Select.transform.FindChild("stateNew").gameObject;

        for( int i=0; i<m_newMarkStageAreaBtn.Length; i++ )
        {
            NGUITools.SetActive(m_newMarkStageAreaBtn[i], false);
        }

        m_arrowListPre = m_page1.transform.FindChild("btnListPre").gameObject;
        // Recorded only when isScale is on, so the scaling loop below finds it.
        addtoScaleObjList(m_arrowListPre);

        m_arrowListNext = m_page1.transform.FindChild("btnListNext").gameObject;
        addtoScaleObjList(m_arrowListNext);

        // Both arrows use onListArrowClick, which tells them apart by object name.
        globalObject.addUIEventListenerOnClick(m_arrowListPre, onListArrowClick);
        globalObject.addUIEventListenerOnClick(m_arrowListNext, onListArrowClick);


        // page 2 
        m_stagePreview = m_page2.transform.FindChild("stagePreView").gameObject;
        // If a map was already chosen (mapStageInfo set), the preview shows it straight away,
        // which page two relies on when initShow enters PAGE_02.
        m_stagePreview.GetComponent<stageSelectItem>().init( true );

        if( globalObject.Instance.mapStageInfo != null )
        {
            m_stagePreview.GetComponent<stageSelectItem>().info = globalObject.Instance.mapStageInfo;
        }
        addtoScaleObjList(m_stagePreview);

        m_btnPreLevel = m_page2.transform.FindChild("btnPreLevel").gameObject;
        addtoScaleObjList(m_btnPreLevel);

        m_btnPlayGame = m_page2.transform.FindChild("cardEquipTable/page1/btnPlayGame").gameObject;

        m_cardEquipTable = m_page2.transform.FindChild("cardEquipTable").gameObject;
        // When the table's position tween ends, it calls onCardEquipTableStop on this object by
        // name, so that method name must stay as it is.
        m_cardEquipTable.GetComponent<TweenPosition>().callWhenFinished = "onCardEquipTableStop";
        m_cardEquipTable.GetComponent<TweenPosition>().eventReceiver = gameObject;

        m_cardPackageDetailWg = m_page2.transform.FindChild("cardPackageDetailInfo").gameObject;
        m_cardPackageDetailWg.GetComponent<cardPackageDetailInfo>().initChildObject();

        // Arrows stay hidden until onScrollValueChange decides which ones apply.
        NGUITools.SetActive(m_arrowListPre, false);
        NGUITools.SetActive(m_arrowListNext, false);

        // page list
        m_normalStagelistGrid = m_normalStagelistScrollview.transform.FindChild("stageList").gameObject;
        // Each scroll view holds its grid in a child named stageList.
        m_specialStagelistGrid = m_specialStagelistScrollview.transform.FindChild("stageList").gameObject;
        m_rankStagelistGrid = m_rankStagelistScrollview.transform.FindChild("stageList").gameObject;

        // A default only; setInnerPageComponent at the end of this method replaces it from the
        // restored m_innerPage.
        m_curListGrid = m_normalStagelistGrid;
        m_curScrollview = m_normalStagelistScrollview;

        // Shrinks grid offsets, cell sizes, scroll view offsets and clip regions by the same 0.8
        // factor, so a 200-wide cell becomes 160. This has to happen before addStageBtnInGrid,
        // whose Reposition call lays buttons out with these cell sizes.
        if (globalObject.Instance.isScale)
        {
            m_normalStagelistGrid.transform.localPosition *= 0.8f;
            m_normalStagelistGrid.GetComponent<UIGrid>().cellWidth *= 0.8f;
            m_normalStagelistGrid.GetComponent<UIGrid>().cellHeight *= 0.8f;
            
            m_specialStagelistGrid.transform.localPosition *= 0.8f;
            m_specialStagelistGrid.GetComponent<UIGrid>().cellWidth *= 0.8f;
            m_specialStagelistGrid.GetComponent<UIGrid>().cellHeight *= 0.8f;

            m_rankStagelistGrid.transform.localPosition *= 0.8f;
            m_rankStagelistGrid.GetComponent<UIGrid>().cellWidth *= 0.8f;
            m_rankStagelistGrid.GetComponent<UIGrid>().cellHeight *= 0.8f;

            m_normalStagelistScrollview.GetComponent<UIPanel>().baseClipRegion *= 0.8f;
            m_normalStagelistScrollview.transform.localPosition *= 0.8f;
            
            m_specialStagelistScrollview.GetComponent<UIPanel>().baseClipRegion *= 0.8f;
            m_specialStagelistScrollview.transform.localPosition *= 0.8f;

            m_rankStagelistScrollview.GetComponent<UIPanel>().baseClipRegion *= 0.8f;
            m_rankStagelistScrollview.transform.localPosition *= 0.8f;
        }
        // ==========================================

        globalObject.Instance.mainLobbyLogic.isNewElement(0, false);
        // Must exist before addStageBtnInGrid writes the per-area flags into it.
        m_isNewStageIn = new bool[3];


        // All three lists start hidden; page1In activates only the current one.
        NGUITools.SetActive(m_normalStagelistScrollview, false);
        NGUITools.SetActive(m_specialStagelistScrollview, false);
        NGUITools.SetActive(m_rankStagelistScrollview, false);

        // Back and play share onBtnClick, which switches on the button name.
        globalObject.addUIEventListenerOnClick(m_btnPreLevel, onBtnClick);
        globalObject.addUIEventListenerOnClick(m_btnPlayGame, onBtnClick);

        m_cardEquipTable.GetComponent<cardEquipTable>().initCardSellListObject(m_cardPackageDetailWg.GetComponent<cardPackageDetailInfo>());

        m_wgFinalPos = new Vector3[2];
        // Puts the back button flush with the left edge: x = -(UIWidth - width) / 2, y = (UIHeight
        // - 338) / 2. For UIWidth 1280 and a 200-wide button, x is -540; the scaled branch below
        // uses 160 for the width and gives -560.
        m_wgFinalPos[1] = new Vector3(-(globalObject.UIWidth - m_btnPreLevel.GetComponent<UIWidget>().width) / 2.0f, (globalObject.UIHeight - 338.0f) / 2.0f, 0);

        if (globalObject.Instance.isScale)
        {
            // Applies the 0.8 scale to everything collected through addtoScaleObjList.
            foreach (Transform item in m_scaleObjList)
            {
                item.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                item.localPosition *= 0.8f;
            }

            m_wgFinalPos[1] = new Vector3(-(globalObject.UIWidth - m_btnPreLevel.GetComponent<UIWidget>().width * 0.8f) / 2.0f, (globalObject.UIHeight - 338.0f) / 2.0f, 0);
        }

        // Sets the rest position now; initPage2State later parks the button at x = -1280 before
        // page2In tweens it back here.
        m_btnPreLevel.transform.localPosition = m_wgFinalPos[1];


        // Teach mode fills only the normal grid, with the teach maps, and zeroes the saved
        // selections. centerOnCorrectItem then falls back to the second child unless some map has
        // id 0.
        if (globalObject.isTeachMode)
        {

            this.addStageBtnInGrid(maps.teachInfo, m_normalStagelistGrid);

            m_innerPage = 0;
            m_lastIdSelectInNormalArea = 0;
            m_lastIdSelectInSpecialArea = 0;
            m_lastIdSelectInRankingArea = 0;
        }
        else
        {
            this.addStageBtnInGrid(maps.infos, m_normalStagelistGrid);
            this.addStageBtnInGrid(maps.specialInfos, m_specialStagelistGrid);
            this.addStageBtnInGrid(maps.rankInfos, m_rankStagelistGrid);
        }

        // Applies the restored area to the board labels and the current grid before the board rest
        // position is loaded.
        setInnerPageInPage1();
        setInnerPageComponent();
        m_boardStageAreaPos = PlayerPrefsX.GetVector3("boardStageAreaPos");
    }

    /// <summary>
    /// Builds one area's list in three passes. The first pass adds a clickable button for each map
    /// that has an entry in eachStageStarCntsDict (keyed by the map id as a string) and skips maps
    /// without one. The second pass adds a non-clickable, locked preview button for the next
    /// unlockable map of each stage that has fewer than one star. The third pass lays out the grid
    /// and adds the centering components.
    /// </summary>
    private void addStageBtnInGrid( mapInfo[] infos, GameObject grid )
    {
        foreach ( mapInfo mi in infos )
        {
            if (!globalObject.Instance.plInfo.eachStageStarCntsDict.ContainsKey(mi.mapId.ToString()))
                continue;

            GameObject tmp = NGUITools.AddChild(grid, globalObject.Instance.mainLobbyLogic.BtnStageSelectTmp);
            if (globalObject.Instance.isScale)
            {
                tmp.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            }

            if (mi.type == MAP_TYPE.TEACH)
            {
                // {0:000} pads to three digits: a teach map with id 5 is named bntStage000_005,
                // and a normal map at stageLevel 0 with id 5 becomes bntStage001_005.
                tmp.name = string.Format("bntStage000_{0:000}", mi.mapId);
            }
            else
            {
                tmp.name = string.Format("bntStage{0:000}_{1:000}", mi.stageLevel + 1, mi.mapId);
            }
            NGUITools.SetActive(tmp, true);
            tmp.GetComponent<stageSelectItem>().init(true);
            tmp.GetComponent<stageSelectItem>().info = mi;
            
            // The stored value is converted to int; -1 marks a stage the player hasn't entered
            // yet, and that is what sets the area's new flag below.
            int nStarpassState = System.Convert.ToInt32( globalObject.Instance.plInfo.eachStageStarCntsDict[mi.mapId.ToString()] );
            tmp.GetComponent<stageSelectItem>().setCurrentStagePassState( nStarpassState );

            switch( mi.type )
            {
                case MAP_TYPE.NORMAL:
                // Teach maps count toward the normal area's flag.
                case MAP_TYPE.TEACH:
                    if( nStarpassState == -1 )
                        m_isNewStageIn[0] = true;
                    break;

                case MAP_TYPE.SPECIAL:
                    if (nStarpassState == -1)
                        m_isNewStageIn[1] = true;
                    break;

                case MAP_TYPE.RANK:
                    if (nStarpassState == -1)
                        m_isNewStageIn[2] = true;
                    break;
            }

            // Only buttons built in this pass get a click handler, so every clickable button has a
            // star entry for onStageBtnClick to read.
            globalObject.addUIEventListenerOnClick(tmp, onStageBtnClick);
        }
        
        // if the next stage is unlock for play
        // add a your can play next unlock stage
        foreach( Transform trans in grid.transform)
        {
            // Any stage with a pass state below 1, including -1, can reveal the map named by its
            // unlockmapId, if that map has no star entry yet.
            uint mapId = trans.GetComponent<stageSelectItem>().info.mapId;
            if (globalObject.Instance.plInfo.eachStageStarCntsDict.ContainsKey(mapId.ToString()) &&
                System.Convert.ToInt32(globalObject.Instance.plInfo.eachStageStarCntsDict[mapId.ToString()]) < 1)
            {
                int nextUnlockMapToPlayID = trans.GetComponent<stageSelectItem>().info.unlockmapId;
                // -1 means the stage unlocks nothing.
                if( nextUnlockMapToPlayID != -1 ) 
                {
                    if( !globalObject.Instance.plInfo.eachStageStarCntsDict.ContainsKey( nextUnlockMapToPlayID.ToString() ) )
                    {
                        mapInfo nextMapInfo = maps.getInfoByIdx((uint)nextUnlockMapToPlayID);

                        GameObject tmp = NGUITools.AddChild(grid, globalObject.Instance.mainLobbyLogic.BtnStageSelectTmp);
                        tmp.name = string.Format("bntStage{0:000}_{1:000}", nextMapInfo.stageLevel + 1, nextMapInfo.mapId);
                        NGUITools.SetActive(tmp, true);
                        // init(false) and pass state 0 show the map as locked. No scaling or click
                        // handler is applied here, so the button can't be selected.
                        tmp.GetComponent<stageSelectItem>().init(false);
                        tmp.GetComponent<stageSelectItem>().info = nextMapInfo;
                        tmp.GetComponent<stageSelectItem>().setCurrentStagePassState( 0 );
                    }
                }

            }
        }
       
        // Positions all children using the grid's cell sizes, which were already scaled when
        // isScale is on.
        grid.GetComponent<UIGrid>().Reposition();

        // The first and last children get no UICenterOnClick, so they can never be the centered
        // item. centerOnCorrectItem and the arrows therefore target indexes 1 to childCount - 2,
        // and onStageBtnClick lets these two be selected without centering first.
        int index = 0;
        foreach (Transform trans in grid.transform)
        {
            if(index > 0 && index < grid.transform.childCount - 1 )
            {
                trans.gameObject.AddComponent<UICenterOnClick>();
            }
            index++;
        }
        
        // With three or fewer buttons there is no UICenterOnChild; centering and the arrow display
        // are then skipped wherever the code checks for that component or the child count.
        if (grid.transform.childCount > 3)
        {
            grid.AddComponent<UICenterOnChild>();
        }
    }

    /// <summary>
    /// Collects an object for the one-time 0.8 scaling in initChildObject; does nothing when
    /// isScale is off.
    /// </summary>
    private void addtoScaleObjList(GameObject go)
    {
        if (globalObject.Instance.isScale)
        {
            m_scaleObjList.Add(go.transform);
        }
    }

    /// <summary>
    /// Same as the GameObject overload, for a Transform.
    /// </summary>
    private void addtoScaleObjList(Transform trans)
    {
        if (globalObject.Instance.isScale)
        {
            m_scaleObjList.Add(trans);
        }
    }

    // fuctions for child gameobject
    private void onListArrowClick(GameObject btn)
    {
        // Finds the index of the centered child (childCount if none) and moves three items back or
        // forward, clamped to the centerable range. With 10 children, Next from index 8 fails 11 <
        // 9 and centers child 8; Pre from index 3 centers child 1. Arrows are shown only for grids
        // with more than three children, which are exactly the grids given UICenterOnChild.
        int index = 0;
        foreach (Transform trans in m_curListGrid.transform)
        {
            if (m_curListGrid.GetComponent<UICenterOnChild>().centeredObject == trans.gameObject)
            {
                break;
            }

            index++;
        }
        // Branches on the object names assigned in the prefab, btnListPre and btnListNext.
        switch (btn.name)
        {
            case "btnListPre":
                if (index > 3)
                    m_curListGrid.GetComponent<UICenterOnChild>().CenterOn(m_curListGrid.transform.GetChild(index - 3));
                else
                    m_curListGrid.GetComponent<UICenterOnChild>().CenterOn(m_curListGrid.transform.GetChild(1));
                break;

            case "btnListNext":
                if (index + 3 < m_curListGrid.transform.childCount - 1)
                    m_curListGrid.GetComponent<UICenterOnChild>().CenterOn(m_curListGrid.transform.GetChild(index + 3));
                else
                    m_curListGrid.GetComponent<UICenterOnChild>().CenterOn(m_curListGrid.transform.GetChild(m_curListGrid.transform.childCount - 2));
                break;
        }

        globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
    }

    // for switch btn
    private void onStageAreaSelectClick(GameObject btn)
    {
        // btnStageArea2 moves m_innerPage forward one area (0→1→2→0), and btnStageArea3 moves it
        // forward two (0→2, 1→0, 2→1). These match the areas named on those buttons by
        // setInnerPageInPage1. The choice is saved as lastStageArea for initChildObject, and the
        // swap is animated by PAGE1_INNER_CAHNGE.
        globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);

        switch (btn.name)
        {
            case "btnStageArea2":
                if (m_innerPage == 0)
                    m_innerPage = 1;
                else if (m_innerPage == 1)
                    m_innerPage = 2;
                else if (m_innerPage == 2)
                    m_innerPage = 0;

                PlayerPrefs.SetInt( "lastStageArea", m_innerPage );
                break;

            case "btnStageArea3":
                if (m_innerPage == 0)
                    m_innerPage = 2;
                else if (m_innerPage == 1)
                    m_innerPage = 0;
                else if (m_innerPage == 2)
                    m_innerPage = 1;

                PlayerPrefs.SetInt( "lastStageArea", m_innerPage );
                break;
        }
     
        setMainStep(STEP.PAGE1_INNER_CAHNGE);
    }

    // sub item switch
    private void setInnerPageInPage1()
    {
        // The board shows the current area, btnStageArea2 shows the area one step ahead, and
        // btnStageArea3 shows the area two steps ahead, matching the rotation in
        // onStageAreaSelectClick.
        switch (m_innerPage)
        {
            case 0:
                m_boardStageAreaSelect.GetComponent<UISprite>().spriteName = "lobby_stage_modelabel_normal";
                m_btnStageArea2Select.GetComponent<UISprite>().spriteName = "lobby_stage_modeselect_special";
                m_btnStageArea3Select.GetComponent<UISprite>().spriteName = "lobby_stage_modeselect_ranking";
                m_labMainArea.GetComponent<UILabel>().text = "一般關卡";
                m_labArea1.GetComponent<UILabel>().text = "特殊關卡";
                m_labArea2.GetComponent<UILabel>().text = "排行關卡";
                break;

            case 1:
                m_boardStageAreaSelect.GetComponent<UISprite>().spriteName = "lobby_stage_modelabel_special";
                m_btnStageArea2Select.GetComponent<UISprite>().spriteName = "lobby_stage_modeselect_ranking";
                m_btnStageArea3Select.GetComponent<UISprite>().spriteName = "lobby_stage_modeselect_normal";
                m_labMainArea.GetComponent<UILabel>().text = "特殊關卡";
                m_labArea1.GetComponent<UILabel>().text = "排行關卡";
                m_labArea2.GetComponent<UILabel>().text = "一般關卡";
                break;

            case 2:
                m_boardStageAreaSelect.GetComponent<UISprite>().spriteName = "lobby_stage_modelabel_ranking";
                m_btnStageArea2Select.GetComponent<UISprite>().spriteName = "lobby_stage_modeselect_normal";
                m_btnStageArea3Select.GetComponent<UISprite>().spriteName = "lobby_stage_modeselect_special";
                m_labMainArea.GetComponent<UILabel>().text = "排行關卡";
                m_labArea1.GetComponent<UILabel>().text = "一般關卡";
                m_labArea2.GetComponent<UILabel>().text = "特殊關卡";
                break;
        }
        // Shows passed over opened stages for the current area, for example "3/10" when
        // totalPassStage[m_innerPage] is 3 and totalOpenStage[m_innerPage] is 10.
        m_passCnts.text = globalObject.Instance.plInfo.totalPassStage[m_innerPage].ToString() + "/"
                        + globalObject.Instance.plInfo.totalOpenStage[m_innerPage].ToString();
    }

    /// <summary>
    /// Points the current grid and scroll view at the area's list and sets each switch button's
    /// badge from the flag of the area that button leads to. It doesn't activate anything; page1In
    /// does that.
    /// </summary>
    private void setInnerPageComponent()
    {
        if (m_innerPage == 0)
        {
            m_curListGrid = m_normalStagelistGrid;
            m_curScrollview = m_normalStagelistScrollview;

            NGUITools.SetActive(m_newMarkStageAreaBtn[0], m_isNewStageIn[1]);
            NGUITools.SetActive(m_newMarkStageAreaBtn[1], m_isNewStageIn[2]);
        }
        else if (m_innerPage == 1)
        {
            m_curListGrid = m_specialStagelistGrid;
            m_curScrollview = m_specialStagelistScrollview;

            NGUITools.SetActive(m_newMarkStageAreaBtn[0], m_isNewStageIn[2]);
            NGUITools.SetActive(m_newMarkStageAreaBtn[1], m_isNewStageIn[0]);
        }
        else if (m_innerPage == 2)
        {
            m_curListGrid = m_rankStagelistGrid;
            m_curScrollview = m_rankStagelistScrollview;

            NGUITools.SetActive(m_newMarkStageAreaBtn[0], m_isNewStageIn[0]);
            NGUITools.SetActive(m_newMarkStageAreaBtn[1], m_isNewStageIn[1]);
        }
    }

    /// <summary>
    /// Swaps the visible list in three timed sub-steps: hide the old list and slide the board out,
    /// then after 0.3 s relabel and slide in the new list, then after 0.1 s restore centering and
    /// arrows and return to IDLE.
    /// </summary>
    private void runPage1InnerChange()
    {
        if (m_subStep == 0 && Time.time > m_delayTimer)
        {
            page1Out();
            // page1Out must run first because it deactivates m_curScrollview; switching the
            // component before it would hide the new list and leave the old one showing.
            setInnerPageComponent();

            m_delayTimer = Time.time + 0.3f;
            m_subStep++;
        }

        if (m_subStep == 1 && Time.time > m_delayTimer)
        {
            setInnerPageInPage1();
            page1In();

            m_delayTimer = Time.time + 0.1f;
            m_subStep++;
        }

        if (m_subStep == 2 && Time.time > m_delayTimer)
        {
            // Re-enables centering in case onStageBtnClick turned it off.
            if( m_curListGrid.GetComponent<UICenterOnChild>() != null )
            {
                m_curListGrid.GetComponent<UICenterOnChild>().enabled = true;
            }

            onScrollValueChange();
            m_curPage = MS_PAGE.PAGE_01;
            // Tells the lobby the panel has settled.
            globalObject.Instance.mainLobbyLogic.onWidgitMoveAndShowFinished();
            setMainStep(STEP.IDLE);
        }

    }

    // ==================================================================
    private void centerOnCorrectItem(GameObject grid)
    {
        // Grids without UICenterOnChild (three or fewer buttons) are left as laid out.
        if (grid.GetComponent<UICenterOnChild>() == null)
            return;

        // NOTE: still moving
        if( utilityFunc.V3Equal( grid.transform.GetChild(0).position, grid.transform.GetChild(1).position ) )
        {
            // check after 50ms;
            m_nextCenterCheckTimer = Time.time + 0.05f;
            return;
        }

        // Reaching here means utilityFunc.V3Equal found children 0 and 1 at different positions.
        // The retry set above is run by Update once m_nextCenterCheckTimer passes.
        uint checkId = 0;
        if (m_innerPage == 0)
            checkId = m_lastIdSelectInNormalArea;
        else if (m_innerPage == 1)
            checkId = m_lastIdSelectInSpecialArea;
        else if (m_innerPage == 2)
            checkId = m_lastIdSelectInRankingArea;

        // Centers on the button whose map id matches the saved id. If that button is the first or
        // last child, which can't be centered, the neighbour that can is used: with 6 children, a
        // match on child 5 centers child 4.
        bool bFindDefault =false;
        foreach (Transform trans in grid.transform)
        {
            if (trans.GetComponent<stageSelectItem>().info.mapId == checkId)
            {
                if (grid.GetComponent<UICenterOnChild>().centeredObject == trans)
                    break;

                if (trans.GetComponent<UICenterOnClick>() == null)
                {
                    if( trans == grid.transform.GetChild( 0 ) )
                    {
                        grid.GetComponent<UICenterOnChild>().CenterOn(grid.transform.GetChild(1));
                        bFindDefault = true;
                        break;
                    }
                    else if( trans == grid.transform.GetChild( grid.transform.childCount - 1) )
                    {
                        grid.GetComponent<UICenterOnChild>().CenterOn(grid.transform.GetChild(grid.transform.childCount - 2));
                        bFindDefault = true;
                        break;
                    }

                }
                else
                {
                    grid.GetComponent<UICenterOnChild>().CenterOn(trans);
                    bFindDefault = true;
                    break;
                }
            }
        }

        // No match, for example a saved id whose stage isn't in this list, centers the second
        // child.
        if (!bFindDefault)
        {
            grid.GetComponent<UICenterOnChild>().CenterOn(grid.transform.GetChild(1));
        }
    }

    /// <summary>
    /// Makes the panel active with both pages hidden, then starts the entry animation for
    /// m_curPage. The page-two path refreshes the preview from mapStageInfo.
    /// </summary>
    public void initShow()
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(m_page1, false);
        NGUITools.SetActive(m_page2, false);

        if (m_curPage == MS_PAGE.PAGE_01)
        {
            setInnerPageInPage1();
            setInnerPageComponent();
            setMainStep(STEP.ENTRY_PAGE1);
        }
        else
        {
            m_stagePreview.GetComponent<stageSelectItem>().info = globalObject.Instance.mapStageInfo;
            setMainStep(STEP.ENTRY_PAGE2);
        }

        // Set after setMainStep, so the first sub-step waits 0.2 s instead of 0.1 s.
        m_delayTimer = Time.time + 0.2f;
    }

    #region button Func
    /// <summary>
    /// Shows the arrows according to the horizontal scroll bar value. Below 0.1 only Next shows;
    /// above 0.9 only Pre shows; at, for example, 0.5 both show. With three or fewer buttons the
    /// arrows keep whatever state they had.
    /// </summary>
    public void onScrollValueChange()
    {
        if (m_curListGrid.transform.childCount > 3)
        {
            float fValue = m_curScrollview.GetComponent<UIScrollView>().horizontalScrollBar.value;

            if (fValue < 0.1f)
            {
                NGUITools.SetActive(m_arrowListPre, false);
                NGUITools.SetActive(m_arrowListNext, true);
            }
            else if (fValue > 0.9f)
            {
                NGUITools.SetActive(m_arrowListPre, true);
                NGUITools.SetActive(m_arrowListNext, false);
            }
            else
            {
                NGUITools.SetActive(m_arrowListPre, true);
                NGUITools.SetActive(m_arrowListNext, true);
            }
        }
    }


    // 關卡內的關於計算處理
    private void onBtnClick(GameObject btn)
    {
        // Ignores clicks while any transition runs.
        if (m_mainStep != STEP.IDLE)
            return;

        switch (btn.name)
        {
            // The arrows are wired to onListArrowClick, so these cases do nothing here.
            case "btnListNext":
                break;
            case "btnListPre":
                break;

            // 離開地圖選擇頁
            case "btnPreLevel":
                {

                    // Before leaving page two, stops selling, clears purchases and resets the
                    // table to its first tab, then starts the slide back to page one.
                    m_cardEquipTable.GetComponent<cardEquipTable>().enableSellItem( false );
                    m_cardEquipTable.GetComponent<cardEquipTable>().clearAllBuyed();
                    m_cardEquipTable.GetComponent<cardEquipTable>().innerPage = 0;

                    globalObject.Instance.mainLobbyLogic.onWidgitMove();
                    setMainStep(STEP.PAGE2_TO_PAGE1);
                    globalObject.Instance.playSnd( GAME_SOUND.BTN_CANCEL );
                }
                break;

            // 進遊戲
            case "btnPlayGame":
                {
                    // -1 asks for a random enemy; the int overload of Random.Range excludes its
                    // upper bound, so this picks 1, 2 or 3.
                    if (globalObject.Instance.mapStageInfo.enemyIdx == -1)
                    {
                        // 隨機敵人
                        globalObject.Instance.mapStageInfo.enemyIdx = Random.Range(1, 4);
                    }

                    globalObject.Instance.mainLobbyLogic.readyIntoGame();

                    // A fresh list each time keeps earlier purchases from piling up; the purchased
                    // entries are copied in after readyIntoGame is called.
                    globalObject.Instance.plInfo.cardPackageBuyed = new List<cardSellInfo>();
                    if (m_cardEquipTable.GetComponent<cardEquipTable>().cardpackageBuyed.Count > 0)
                    {
                        foreach (cardSellInfo card in m_cardEquipTable.GetComponent<cardEquipTable>().cardpackageBuyed)
                        {
                            globalObject.Instance.plInfo.cardPackageBuyed.Add(card);
                        }
                    }

                    globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                }
                break;
        }
    }

    private void onStageBtnClick(GameObject btn)
    {
        // Ignores clicks while any transition runs.
        if (m_mainStep != STEP.IDLE)
            return;

        // When the list can center and this button isn't the centered one, the click is left to
        // its UICenterOnClick to bring it to the middle and doesn't select it. The first and last
        // buttons have no UICenterOnClick and select at once.
        if (m_curListGrid.GetComponent<UICenterOnChild>() != null &&
            btn.GetComponent<UICenterOnClick>() != null &&
            m_curListGrid.GetComponent<UICenterOnChild>().centeredObject != btn)
            return;

        globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);


        // World position of the clicked button, so initPage2State can start the preview there and
        // page2In can slide it to its fixed spot.
        m_curSelBtnPosition = btn.transform.position;
        globalObject.Instance.mapStageInfo = btn.GetComponent<stageSelectItem>().info;

        // for set default stage id
        switch (globalObject.Instance.mapStageInfo.type)
        {
            // Teach maps share the normal area's saved selection. Each id is also written to
            // PlayerPrefs so initChildObject restores it next time.
            case MAP_TYPE.NORMAL:
            case MAP_TYPE.TEACH:
                m_lastIdSelectInNormalArea = globalObject.Instance.mapStageInfo.mapId;
                PlayerPrefs.SetInt( "lastIdSelectInNormalArea", (int)m_lastIdSelectInNormalArea );
                break;

            case MAP_TYPE.SPECIAL:
                m_lastIdSelectInSpecialArea = globalObject.Instance.mapStageInfo.mapId;
                PlayerPrefs.SetInt("lastIdSelectInSpecialArea", (int)m_lastIdSelectInSpecialArea);
                break;

            case MAP_TYPE.RANK:
                m_lastIdSelectInRankingArea = globalObject.Instance.mapStageInfo.mapId;
                PlayerPrefs.SetInt("lastIdSelectInRankingArea", (int)m_lastIdSelectInRankingArea);
                break;
        }

        m_stagePreview.GetComponent<stageSelectItem>().info = globalObject.Instance.mapStageInfo;
        // The lookup can't miss, because only buttons with a star entry got this handler.
        m_stagePreview.GetComponent<stageSelectItem>().setCurrentStagePassState(System.Convert.ToInt32(globalObject.Instance.plInfo.eachStageStarCntsDict[globalObject.Instance.mapStageInfo.mapId.ToString()]));
        globalObject.Instance.mainLobbyLogic.onWidgitMove();

        // Centering is turned off during the transition; runPage2ToPage1 and runPage1InnerChange
        // turn it back on.
        setMainStep(STEP.PAGE1_TO_PAGE2);

        if( m_curListGrid.GetComponent<UICenterOnChild>() != null )
        {
            m_curListGrid.GetComponent<UICenterOnChild>().enabled = false;
        }

        // In teach mode the back button is hidden and the lobby tutorial moves to its next step.
        if (globalObject.isTeachMode)
        {
            NGUITools.SetActive(m_btnPreLevel, false);
            globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.TEACH_STEP_2);
        }
    }
    #endregion

    #region step Func
    /// <summary>
    /// Every transition starts at sub-step 0 with a 0.1 s delay. Setting IDLE or STEP_MAX stops
    /// Update from running any step.
    /// </summary>
    public void setMainStep(STEP newStep)
    {
        m_mainStep = newStep;
        m_subStep = 0;
        m_delayTimer = Time.time + 0.1f;
    }

    // ===============================================
    private void initPage1State()
    {
        // Activates page one. Outside teach mode it parks the board at x = 1280, keeping y, so
        // page1In can slide it in; in teach mode the board and the first area button are hidden
        // instead.
        NGUITools.SetActive(m_page1, true);
        if (!globalObject.isTeachMode)
        {
            m_boardStageAreaSelect.transform.localPosition = new Vector3( 1280.0f, m_boardStageAreaSelect.transform.localPosition.y, 0.0f );
        }
        else if (globalObject.isTeachMode)
        {
            NGUITools.SetActive(m_boardStageAreaSelect, false);
            NGUITools.SetActive(m_btnStageArea2Select, false);
        }
    }

    /// <summary>
    /// Shows the current list scrolled to its start, slides the board from its current spot to the
    /// saved rest position (except in teach mode), then centers the list on the last chosen stage.
    /// Reset before PlayForward restarts each tween from its new from value.
    /// </summary>
    private void page1In()
    {
        NGUITools.SetActive(m_curScrollview, true);
        m_curScrollview.GetComponent<UIScrollView>().horizontalScrollBar.value = 0.0f;
        if (!globalObject.isTeachMode)
        {
            m_boardStageAreaSelect.GetComponent<TweenPosition>().from = m_boardStageAreaSelect.transform.localPosition;
            m_boardStageAreaSelect.GetComponent<TweenPosition>().to = m_boardStageAreaPos; ;
            m_boardStageAreaSelect.GetComponent<TweenPosition>().Reset();
            m_boardStageAreaSelect.GetComponent<TweenPosition>().PlayForward();
        }
        centerOnCorrectItem(m_curListGrid);
    }

    /// <summary>
    /// Hides both arrows and the current list, and slides the board to x = 1280 while keeping its
    /// y.
    /// </summary>
    private void page1Out()
    {
        NGUITools.SetActive(m_arrowListPre, false);
        NGUITools.SetActive(m_arrowListNext, false);

        NGUITools.SetActive(m_curScrollview, false);

        m_boardStageAreaSelect.GetComponent<TweenPosition>().from = m_boardStageAreaSelect.transform.localPosition;
        m_boardStageAreaSelect.GetComponent<TweenPosition>().to = new Vector3( 1280.0f, m_boardStageAreaSelect.transform.localPosition.y, 0.0f );
        m_boardStageAreaSelect.GetComponent<TweenPosition>().Reset();
        m_boardStageAreaSelect.GetComponent<TweenPosition>().PlayForward();
    }

    // ===============================================
    private void initPage2State()
    {
        // Parks the back button off-screen left and the card table off-screen right, and puts the
        // preview on the clicked list button. Only then is page two activated and the table
        // initialised; enemy info stays hidden until the transition ends.
        m_btnPreLevel.transform.localPosition = new Vector3( -1280, m_btnPreLevel.transform.localPosition.y, 0 );
        m_cardEquipTable.transform.localPosition = new Vector3( 1280, 0, 0 );
        m_stagePreview.transform.position = m_curSelBtnPosition;

        NGUITools.SetActive(m_page2, true);
        m_cardEquipTable.GetComponent<cardEquipTable>().init();

        m_stagePreview.GetComponent<stageSelectItem>().showEnemyInfo( false );
    }

    private void page2In()
    {
        // Slides the back button to m_wgFinalPos[1] and the card table to (150, 0, 0); the table
        // tween's end calls onCardEquipTableStop.
        m_btnPreLevel.GetComponent<TweenPosition>().from = m_btnPreLevel.transform.localPosition;
        m_btnPreLevel.GetComponent<TweenPosition>().to = m_wgFinalPos[1];
        m_btnPreLevel.GetComponent<TweenPosition>().Reset();
        m_btnPreLevel.GetComponent<TweenPosition>().PlayForward();

        m_cardEquipTable.GetComponent<TweenPosition>().from = m_cardEquipTable.transform.localPosition;

        m_cardEquipTable.GetComponent<TweenPosition>().to = new Vector3( 150, 0, 0 );
        m_cardEquipTable.GetComponent<TweenPosition>().Reset();
        m_cardEquipTable.GetComponent<TweenPosition>().PlayForward();

        m_stagePreview.GetComponent<TweenPosition>().from = m_stagePreview.transform.localPosition;

        // The scaled target is the unscaled one times 0.8: -412 × 0.8 = -329.6 and 91 × 0.8 =
        // 72.8.
        if (globalObject.Instance.isScale)
        {
            m_stagePreview.GetComponent<TweenPosition>().to = new Vector3(-329.6f, 72.8f, 0.0f);
        }
        else
        {
            m_stagePreview.GetComponent<TweenPosition>().to = new Vector3(-412, 91, 0);
        }
        m_stagePreview.GetComponent<TweenPosition>().Reset();
        m_stagePreview.GetComponent<TweenPosition>().PlayForward();
    }

    private void page2Out()
    {  
        // Reverses page2In for the button and table, sending them to x = ±1280, and fades the
        // preview from alpha 1 to 0 instead of moving it.
        m_btnPreLevel.GetComponent<TweenPosition>().from = m_btnPreLevel.transform.localPosition;
        m_btnPreLevel.GetComponent<TweenPosition>().to = new Vector3(-1280, m_btnPreLevel.transform.localPosition.y, 0);
        m_btnPreLevel.GetComponent<TweenPosition>().Reset();
        m_btnPreLevel.GetComponent<TweenPosition>().PlayForward();

        m_cardEquipTable.GetComponent<TweenPosition>().from = m_cardEquipTable.transform.localPosition;
        m_cardEquipTable.GetComponent<TweenPosition>().to = new Vector3( 1280, 0, 0 );
        m_cardEquipTable.GetComponent<TweenPosition>().Reset();
        m_cardEquipTable.GetComponent<TweenPosition>().PlayForward();

        // runEntryPage2 and runPage2ToPage1 reset and disable this fade later, before the preview
        // is shown again.
        m_stagePreview.GetComponent<TweenAlpha>().from = 1.0f;
        m_stagePreview.GetComponent<TweenAlpha>().to = 0.0f;
        m_stagePreview.GetComponent<TweenAlpha>().Reset();
        m_stagePreview.GetComponent<TweenAlpha>().PlayForward();
    }

    // =============================================
    public void runOut()
    {
        // Hides whichever page is current. Unlike the other run methods, sub-step 0 starts at once
        // without waiting on m_delayTimer. The page is deactivated 0.3 s later for page one and
        // 0.2 s later for page two, and the panel ends in IDLE without notifying the lobby.
        switch (m_curPage)
        {
            case MS_PAGE.PAGE_01:
                if (m_subStep == 0)
                {
                    page1Out();

                    m_delayTimer = Time.time + 0.3f;
                    m_subStep++;
                }

                if (m_subStep == 1 && Time.time > m_delayTimer)
                {
                    NGUITools.SetActive(m_page1, false);
                    setMainStep(STEP.IDLE);
                }
                break;

            case MS_PAGE.PAGE_02:
                if (m_subStep == 0)
                {
                    page2Out();

                    m_delayTimer = Time.time + 0.2f;
                    m_subStep++;
                }

                if (m_subStep == 1 && Time.time > m_delayTimer)
                {
                    NGUITools.SetActive(m_page2, false);
                    setMainStep(STEP.IDLE);
                }
                break;
        }
    }

    /// <summary>
    /// Runs for ENTRY and ENTRY_PAGE1. Only sub-step 0 waits for the timer; sub-steps 1 and 2 check
    /// no timer, so all three run in the same frame once the delay passes.
    /// </summary>
    private void runEntry()
    {
        if (m_subStep == 0 && Time.time > m_delayTimer)
        {
            // An x of 0 is taken to mean no position has been recorded. The board's current local
            // position is captured here, before initPage1State moves it off-screen, and kept
            // through PlayerPrefsX for later sessions.
            if (m_boardStageAreaPos.x == 0.0f)
            {
                m_boardStageAreaPos = m_boardStageAreaSelect.transform.localPosition;
                PlayerPrefsX.SetVector3("boardStageAreaPos", m_boardStageAreaPos);
            }

            initPage1State();
            m_subStep++;
        }

        if (m_subStep == 1)
        {
            page1In();
            m_delayTimer = Time.time + 0.2f;
            m_subStep++;
        }

        if (m_subStep == 2)
        {
            globalObject.Instance.mainLobbyLogic.onWidgitMoveAndShowFinished();
            onScrollValueChange();
            
            setMainStep(STEP.IDLE);

            // In teach mode the lobby tutorial advances once page one is shown.
            if (globalObject.isTeachMode)
            {
                globalObject.Instance.mainLobbyLogic.setMainStep( LOBBY_STEP.TEACH_STEP_1 );
            }
        }
    }

    /// <summary>
    /// Page-two counterpart of runEntry. Sub-steps 1 and 2 again run in the same frame as sub-step
    /// 0, and enemy info is shown at the end.
    /// </summary>
    private void runEntryPage2()
    {
        if (m_subStep == 0 && Time.time > m_delayTimer)
        {
            initPage2State();
            // Resets and disables the preview's alpha tween so the fade used by page2Out doesn't
            // keep running on the newly shown preview.
            m_stagePreview.GetComponent<TweenAlpha>().Reset();
            m_stagePreview.GetComponent<TweenAlpha>().enabled = false;
            m_subStep++;
        }

        if (m_subStep == 1)
        {
            page2In();
            m_delayTimer = Time.time + 0.2f;
            m_subStep++;
        }

        if (m_subStep == 2)
        {
            m_stagePreview.GetComponent<stageSelectItem>().showEnemyInfo( true );
            globalObject.Instance.mainLobbyLogic.onWidgitMoveAndShowFinished();
            setMainStep(STEP.IDLE);
        }
    }

    /// <summary>
    /// Called through the card table's TweenPosition when its slide finishes; turns selling on and
    /// refreshes the table.
    /// </summary>
    void onCardEquipTableStop( TweenPosition twPos )
    {
        m_cardEquipTable.GetComponent<cardEquipTable>().enableSellItem(true);
        m_cardEquipTable.GetComponent<cardEquipTable>().refresh();    
    }

    /// <summary>
    /// Slides page one out while setting up page two, then 0.3 s later slides page two in. After
    /// another 0.2 s it marks page two current, shows enemy info, hides page one and tells the
    /// lobby it has settled.
    /// </summary>
    private void runPage1ToPage2()
    {

        if (m_subStep == 0 && Time.time > m_delayTimer)
        {
            page1Out();
            initPage2State();
            m_delayTimer = Time.time + 0.3f;
            m_subStep++;
        }

        if (m_subStep == 1 && Time.time > m_delayTimer)
        {
            page2In();
            m_delayTimer = Time.time + 0.2f;
            m_subStep++;
        }

        if (m_subStep == 2 && Time.time > m_delayTimer)
        {
            m_curPage = MS_PAGE.PAGE_02;
            m_stagePreview.GetComponent<stageSelectItem>().showEnemyInfo(true);
            NGUITools.SetActive(m_page1, false);
            globalObject.Instance.mainLobbyLogic.onWidgitMoveAndShowFinished();
            setMainStep(STEP.IDLE);
        }
    }

    /// <summary>
    /// Mirror of runPage1ToPage2. Page two slides out while page one is prepared; 0.3 s later the
    /// labels and current grid are reapplied and the list slides in. After 0.1 s the preview fade
    /// is cleared, centering and arrows are restored, and page two is hidden.
    /// </summary>
    private void runPage2ToPage1()
    {
        if (m_subStep == 0 && Time.time > m_delayTimer)
        {
            page2Out();
            initPage1State();
            m_delayTimer = Time.time + 0.3f;
            m_subStep++;
        }

        if (m_subStep == 1 && Time.time > m_delayTimer)
        {
            setInnerPageInPage1();
            setInnerPageComponent();
            page1In();
            m_delayTimer = Time.time + 0.1f;
            m_subStep++;
        }

        if (m_subStep == 2 && Time.time > m_delayTimer)
        {
            m_stagePreview.GetComponent<TweenAlpha>().Reset();
            m_stagePreview.GetComponent<TweenAlpha>().enabled = false;

            if (m_curListGrid.GetComponent<UICenterOnChild>() != null)
            {
                m_curListGrid.GetComponent<UICenterOnChild>().enabled = true;
            }

            onScrollValueChange();
            NGUITools.SetActive(m_page2, false);
            m_curPage = MS_PAGE.PAGE_01;
            globalObject.Instance.mainLobbyLogic.onWidgitMoveAndShowFinished();
            setMainStep(STEP.IDLE);
        }

    }

    /// <summary>
    /// Slides page two out and then sets STEP_MAX. Update has no case for it, so the panel stays
    /// still and page two stays active until something calls setMainStep again.
    /// </summary>
    private void runPage2ToLoading()
    {
        if (m_subStep == 0 && Time.time > m_delayTimer)
        {
            page2Out();
            setMainStep(STEP.STEP_MAX);
        }
    }
    #endregion

    // ============================================
    public GameObject getTeachStageBtn()
    {
        // In teach mode the normal grid holds only teach maps, so its first child is the button
        // the tutorial points at.
        return m_normalStagelistGrid.transform.GetChild(0).gameObject;
    }

    public GameObject getTeachCardPackageBtn()
    {
        return m_cardEquipTable.GetComponent<cardEquipTable>().getTeachCardPackageBtn();
    }

    public GameObject getTeachGameStartBtn()
    {
        return m_btnPlayGame;
    }

    /// <summary>
    /// Read-only view of the current transition, IDLE when the panel is settled.
    /// </summary>
    public STEP mainStep
    {
        get { return m_mainStep; }
    }

    /// <summary>
    /// Setting PAGE_02 before initShow makes it enter straight into page two.
    /// </summary>
    public MS_PAGE page
    {
        get { return m_curPage; }
        set { m_curPage = value; }
    }

    /// <summary>
    /// This is the card table's tab index, not m_innerPage. Setting it also rebuilds the table's
    /// tab buttons.
    /// </summary>
    public int innerPage
    {
        get { return m_cardEquipTable.GetComponent<cardEquipTable>().innerPage; }
        set {
            m_cardEquipTable.GetComponent<cardEquipTable>().innerPage = value;
            m_cardEquipTable.GetComponent<cardEquipTable>().initTabBtns();
        }
    }
}
