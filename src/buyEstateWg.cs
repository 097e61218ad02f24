/*
 * Drives a building-purchase panel. It fills a scroll grid with icons for the buildings of one
 * category that appear in the player's owned-building list, and marks each icon limited or
 * disabled by the acting role's skill points, block ownership and the widget mode. A detail pane
 * shows the chosen building's price and the projected cash, weekly earnings and monthly spend.
 * initWg must run first, because it finds every child widget and wires all click handlers;
 * onVisible then refreshes icon states, picks a selection and fills the pane. m_curSelBdIcon,
 * m_curSelBdInfo and m_lastSelectBuilding hold the selection that list rebuilds, clicks and
 * buyCurBuilding all read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


[AddComponentMenu("Investor Wars/Game/ui/buyEstateWg")]
public class buyEstateWg : MonoBehaviour
{

    /// <summary>
    /// Prefab cloned once per list entry by addListBuilding; it must carry a buildingIcon
    /// component, which is read straight after cloning.
    /// </summary>
    public GameObject m_estateIconTemp;
    GameObject m_btnCategory;
    GameObject m_btnService;
    GameObject m_btnLogistics;
    GameObject m_btnProduce;
    GameObject m_btnAll;
	
	GameObject m_listViewGrid;
    
    GameObject m_detailWg;

    private GameObject m_updownStreamIcon;
    private GameObject m_updownStreamBigIcon;

    /// <summary>
    /// Indexed 0..3 in category-button order (catering, service, logistics, produce); onVisible
    /// shows marker i when the character's potentialList contains i + 1.
    /// </summary>
    GameObject[] m_potentialIcon; //business, management, talent, sex
    UILabel m_labTitle;

    UISprite m_buildingIcon;
    UILabel  m_labName;
    UILabel  m_labCost;
    UILabel  m_labIncome;
    UILabel  m_labSkillPt;

    UILabel  m_labEarnWeekSrc;
    UILabel  m_labEarnWeekDst;
    UILabel  m_labPayMonthSrc;
    UILabel  m_labPayMonthDst;
    UILabel  m_labCashSrc;
    UILabel  m_labCashMinus;
    UILabel  m_labCashDst;

    UILabel  m_labAddressInfo;
    UILabel  m_labPopularInfo;
    UIScrollView m_scrollView;

    /// <summary>
    /// A position in the name-sorted icon order, written by updateListBuildingIcon and turned into
    /// a scroll row by autoSetScrollViewPos.
    /// </summary>
    int m_defaultBdIconIdx; //for auto scroll view position

	buildingInfo m_curSelBdInfo;
	buildingIcon m_curSelBdIcon;
	/// <summary>
	/// TYPE_MAX differs from every type the category buttons pass, so the first setBuyEstateList
	/// call is not skipped by its same-type check.
	/// </summary>
	BUILDING_TYPE m_listType = BUILDING_TYPE.TYPE_MAX;
    /// <summary>
    /// Model of the last icon the player clicked; an empty string means none, and
    /// updateListBuildingIcon then falls back to the first icon.
    /// </summary>
    string m_lastSelectBuilding;

    /// <summary>
    /// Set on each onVisible call; besides the title, it decides buy or rebuild in buyCurBuilding
    /// and which entries updateListBuildingIcon disables.
    /// </summary>
    int m_wgType; //0:buy  1:rebuild

    public void initWg()
    {
        // Each potential marker lives inside its category button, so it is looked up through that
        // button right after the button is found.
        m_potentialIcon = new GameObject[4];
        m_labTitle = transform.FindChild("bgList").FindChild("title").GetComponent<UILabel>();
        m_btnCategory = transform.FindChild("bgList/btnGrid/btn1_Catering").gameObject;
        m_potentialIcon[0] = m_btnCategory.transform.FindChild("potentialIcon").gameObject;
        m_btnService = transform.FindChild("bgList/btnGrid/btn2_Service").gameObject;
        m_potentialIcon[1] = m_btnService.transform.FindChild("potentialIcon").gameObject;
        m_btnLogistics = transform.FindChild("bgList/btnGrid/btn3_Logistics").gameObject;
        m_potentialIcon[2] = m_btnLogistics.transform.FindChild("potentialIcon").gameObject;
        m_btnProduce = transform.FindChild("bgList/btnGrid/btn4_Produce").gameObject;
        m_potentialIcon[3] = m_btnProduce.transform.FindChild("potentialIcon").gameObject;
        m_btnAll = transform.FindChild("bgList/btnGrid/btn0_All").gameObject;
        m_labAddressInfo = transform.FindChild("bgList").FindChild("addressBoard").FindChild("address").GetComponent<UILabel>();
        m_labPopularInfo = transform.FindChild("bgList").FindChild("addressBoard").FindChild("info").FindChild("num").GetComponent<UILabel>();

        m_updownStreamIcon = transform.FindChild("updownStream").gameObject;
        // With the global scale flag set, the small up/downstream icon is moved to a fixed local
        // position; otherwise it keeps its prefab position.
        if (globalObject.Instance.isScale)
        {
            m_updownStreamIcon.transform.localPosition = new Vector3(268, 348, 0);
        }
        m_updownStreamBigIcon = transform.FindChild("updownStreamBig").gameObject;
        // The big icon stays hidden until focusonUpdownStreamIcon(true) swaps it in.
        NGUITools.SetActive(m_updownStreamBigIcon, false);

        // All five buttons share one handler, which tells them apart by GameObject name, so these
        // child names must match the cases in onListTypeSelect.
        globalObject.addUIEventListenerOnClick(m_btnCategory, onListTypeSelect);
        globalObject.addUIEventListenerOnClick(m_btnService, onListTypeSelect);
        globalObject.addUIEventListenerOnClick(m_btnLogistics, onListTypeSelect);
        globalObject.addUIEventListenerOnClick(m_btnProduce, onListTypeSelect);
        globalObject.addUIEventListenerOnClick(m_btnAll, onListTypeSelect);

        m_detailWg = transform.FindChild("bgDetail").gameObject;
        m_labName = m_detailWg.transform.FindChild("infoLabels").FindChild("name").GetComponent<UILabel>();
        m_labCost = m_detailWg.transform.FindChild("infoLabels").FindChild("cost").GetComponent<UILabel>();
        m_labIncome = m_detailWg.transform.FindChild("infoLabels").FindChild("income").GetComponent<UILabel>();
        m_labSkillPt = m_detailWg.transform.FindChild("infoLabels").FindChild("skillPt").GetComponent<UILabel>();
        m_labEarnWeekSrc = m_detailWg.transform.FindChild("infoLabels").FindChild("earnWeek").FindChild("src").GetComponent<UILabel>();
        m_labEarnWeekDst = m_detailWg.transform.FindChild("infoLabels").FindChild("earnWeek").FindChild("dst").GetComponent<UILabel>();
        m_labPayMonthSrc = m_detailWg.transform.FindChild("infoLabels").FindChild("payMonth").FindChild("src").GetComponent<UILabel>();
        m_labPayMonthDst = m_detailWg.transform.FindChild("infoLabels").FindChild("payMonth").FindChild("dst").GetComponent<UILabel>();
        m_labCashSrc = m_detailWg.transform.FindChild("infoLabels").FindChild("total").FindChild("src").GetComponent<UILabel>();
        m_labCashMinus = m_detailWg.transform.FindChild("infoLabels").FindChild("total").FindChild("minus").GetComponent<UILabel>();
        m_labCashDst = m_detailWg.transform.FindChild("infoLabels").FindChild("total").FindChild("dst").GetComponent<UILabel>();
        m_buildingIcon = m_detailWg.transform.FindChild("icon").GetComponent<UISprite>();
        globalObject.addUIEventListenerOnClick(m_buildingIcon.gameObject, onDetailBuildingIconClick);

        m_scrollView = transform.FindChild("bgList").FindChild("be_scrollView").GetComponent<UIScrollView>();
        m_listViewGrid = m_scrollView.transform.FindChild("UIGrid1").gameObject;

        // Reset before building the list so the same-type check in setBuyEstateList cannot skip
        // it, even if initWg runs again.
        m_listType = BUILDING_TYPE.TYPE_MAX;
        // Teach mode opens on the catering list; otherwise the All list, which also carries the
        // bare-land entry.
        if (globalObject.isTeachMode)
        {
            setBuyEstateList(BUILDING_TYPE.CATERING);
        }
        else
        {
            setBuyEstateList(BUILDING_TYPE.ALL);
        }

        m_lastSelectBuilding = string.Empty;
    }

    void Awake()
    {

    }

    void Start()
    {
      
    }

	void Update()
	{

	}
    /// <summary>
    /// True dims both panels to half grey and swaps the small up/downstream icon for the big one;
    /// false restores white and the small icon.
    /// </summary>
    public void focusonUpdownStreamIcon(bool isFocusOn)
    {
        if (isFocusOn)
        {
            utilityFunc.setColorRecursively(transform.FindChild("bgList").transform, new Color(0.5f, 0.5f, 0.5f, 1f), false);
            utilityFunc.setColorRecursively(transform.FindChild("bgDetail").transform, new Color(0.5f, 0.5f, 0.5f, 1f), false);
            NGUITools.SetActive(m_updownStreamIcon, false);
            NGUITools.SetActive(m_updownStreamBigIcon, true);
        }
        else
        {
            utilityFunc.setColorRecursively(transform.FindChild("bgList").transform, Color.white, false);
            utilityFunc.setColorRecursively(transform.FindChild("bgDetail").transform, Color.white, false);
            NGUITools.SetActive(m_updownStreamIcon, true);
            NGUITools.SetActive(m_updownStreamBigIcon, false);
        }
    }
    /// <summary>
    /// Returns the grid child at idx in transform order, not the name-sorted order used for
    /// selection, or null when idx is past the last child.
    /// </summary>
    public GameObject getBtnBuildingIcon(int idx)
    {
        if (m_listViewGrid.transform.childCount > idx)
        {
            return m_listViewGrid.transform.GetChild(idx).gameObject;
        }
        else return null;
    }
    /// <summary>
    /// A name not in the switch leaves the list as it is, but the selection is still recomputed and
    /// the pane refilled.
    /// </summary>
    void onListTypeSelect(GameObject btn)
    {
        switch (btn.name)
        {
            case "btn1_Catering":
                setBuyEstateList(BUILDING_TYPE.CATERING);
                break;
            case "btn2_Service":
                setBuyEstateList(BUILDING_TYPE.SERVICE);
                break;
            case "btn3_Logistics":
                setBuyEstateList(BUILDING_TYPE.LOGISTICS);
                break;
            case "btn4_Produce":
                setBuyEstateList(BUILDING_TYPE.PRODUCE);
                break;
            case "btn0_All":
                setBuyEstateList(BUILDING_TYPE.ALL);
                break;
        }

        // addListBuilding may have set the first new icon as current; nulling it lets
        // updateListBuildingIcon choose between the remembered model and the first sorted icon.
        m_curSelBdIcon = null;
        updateListBuildingIcon();
        autoSetScrollViewPos();
        setCurIconBuildingInfo(m_curSelBdIcon);    
    }


    void onDetailBuildingIconClick(GameObject buildingIcon)
    {
        // Shows the building the detail pane currently holds, not anything read from the clicked
        // object.
        globalObject.Instance.mainGameLogic.showBuildingDetailWgByInfo(true, m_curSelBdInfo);
    }
    void onBuildingListIconClick(GameObject buildingIcon)
    {
        // Remembering the model lets the choice survive category switches and list rebuilds.
        m_lastSelectBuilding = buildingIcon.GetComponent<buildingIcon>().bdInfo.modal;
        setCurIconBuildingInfo(buildingIcon.GetComponent<buildingIcon>());

        // In teach mode the clicked icon stops taking clicks, and on the listed tutorial steps the
        // guide arrow moves to the buy button.
        if (globalObject.isTeachMode) //teach mode
        {
            buildingIcon.GetComponent<BoxCollider>().enabled = false;
            switch (globalObject.Instance.mainGameLogic.teachStep)
            {
                case 25:
                case 28:
                case 4:
                case 9:
                case 21:
                    globalObject.Instance.mainGameLogic.attachteachArrowOn(m_detailWg.transform.FindChild("btnBuy").gameObject);
                    break;
                default: break;
            }
        }
    }
    void clearListBuildings()
    {
        // Ends only because NGUITools.Destroy detaches each child from the grid, so childCount
        // drops every pass; a destroy that left the child in place would loop forever.
        while (m_listViewGrid.transform.childCount > 0)
        {
            Transform hs = m_listViewGrid.transform.GetChild(0);
            NGUITools.Destroy(hs.gameObject);
        }
    }
    void addListBuilding(buildingInfo bdif)
    {
        // The first icon added to an empty grid becomes the current selection, so a fresh list
        // always has one when it is non-empty.
        bool isCreateMyself = false;
        if (m_listViewGrid.transform.childCount == 0)
        {
            isCreateMyself = true;
        }

        buildingIcon bdicon = NGUITools.AddChild(m_listViewGrid, m_estateIconTemp).GetComponent<buildingIcon>();
        bdicon.initChildObject();
        bdicon.onBuildingListIconClick = onBuildingListIconClick;
        bdicon.bdInfo = bdif;

        if (isCreateMyself)
        {
            m_curSelBdIcon = bdicon;
        }
    }
    void autoSetScrollViewPos()
    {
        // Rows of three icons: with 20 icons totalCol = ceil(20/3) = 7, above the four that fit,
        // so totalPage = 3; a selection at index 14 gives floor(14/3) = 4, clamped to 3, and the
        // scrollbar goes to 3/3 = 1, while index 5 gives 1/3.
        float newCol0 = Mathf.Floor(m_defaultBdIconIdx / 3f);
        float totalCol = Mathf.Ceil(m_listViewGrid.transform.childCount / 3f); //total colume, each row is 3 icons

        //assume each page is 4 colume(one page 12 icons on screen by 3x4)
        //if has more than 1 page, do reset by itselef
        //otherwise we will calculate the udlr pos manually. BTW, we assume two page is ok;
        int eachPageColume = 4;
        float totalPage = 0;
        if (totalCol > eachPageColume)
        {
            totalPage = totalCol - eachPageColume;
            if (newCol0 > totalPage) newCol0 = totalPage;

            m_scrollView.verticalScrollBar.value = newCol0 / totalPage;
        }

        //button cnt less than 13 will not reset its position, must call it manually
        if (m_listViewGrid.transform.childCount < 13)
        {
            m_scrollView.ResetPosition();
        }       
    }
    void updateListBuildingIcon()
    {
        int idx = 0;
        List<Transform> listChs = new List<Transform>();
        for(idx = 0; idx < m_listViewGrid.transform.childCount; idx++)
        {
           Transform tfIcon =  m_listViewGrid.transform.GetChild(idx);
           listChs.Add(tfIcon);
           buildingIcon bdicon = tfIcon.GetComponent<buildingIcon>();
           //set skill limit
           if (roleBase.curActRole.skillPoint < tfIcon.GetComponent<buildingIcon>().bdInfo.skillPts[0])
           {
               bdicon.setLitmited(false, "技術點\n不足");
           }
           else
           {
               bdicon.setLitmited(true, string.Empty);
           }
           //set disable
           bool isEnable = true;
           // Type NONE is the bare-land entry; it is disabled in rebuild mode or when the role
           // already owns the current block.
           if (bdicon.bdInfo.type == BUILDING_TYPE.NONE)
           {
               if (m_wgType == 1)
               {
                   isEnable = false;
               }
               else if (roleBase.curActRole.curBlock.owner == roleBase.curActRole)
               {
                   isEnable = false;
               }
               bdicon.isOwnSameBuilding = false;
           }
           else
           {
               // For real buildings the icon records whether the role owns the same model and how
               // many; in rebuild mode the model already standing on the block is disabled.
               bool isOwnSame = roleBase.curActRole.isOwnSameBuilding(bdicon.bdInfo.modal);
               bdicon.isOwnSameBuilding = isOwnSame;
               if (isOwnSame)
               {
                   bdicon.sameBuildingCnts =  roleBase.curActRole.sameBuildingCnts(bdicon.bdInfo.modal);
               }
               if (m_wgType == 1 && roleBase.curActRole.curBlock.buildingCtrlOnBlk.info.modal == bdicon.bdInfo.modal)
               {
                   isEnable = false;
               }
           }
           bdicon.setEnabled(isEnable);
        }
        // Selection indices below refer to this name-sorted order, which is what
        // m_defaultBdIconIdx stores for scrolling.
        listChs.Sort(UIGrid.SortByName);

        //looking for last selected icon
        if (m_lastSelectBuilding.Length > 0)
        {
            //select previous icon is exist
            m_defaultBdIconIdx = 0;
            for (int i = 0, imax = listChs.Count; i < imax; ++i)
            {
                buildingIcon ic = listChs[i].GetComponent<buildingIcon>();
                if (ic.bdInfo.modal == m_lastSelectBuilding)
                {
                    m_curSelBdIcon = ic;
                    ic.selected = true;
                    m_defaultBdIconIdx = i;
                    break;
                }
            }
        }

        //already select a icon, do not find next
        if (m_curSelBdIcon == null)
        {
            for (int i = 0, imax = listChs.Count; i < imax; ++i)
            {
                buildingIcon ic = listChs[i].GetComponent<buildingIcon>();
                //select the first is exist
                if (m_curSelBdIcon == null)
                {
                    m_curSelBdIcon = ic;
                    ic.selected = true;
                    m_defaultBdIconIdx = i;
                    break;
                }
            }
        }
    }

    public void onVisible(bool isVisible, int wgType = 0)
    {
        m_wgType = wgType;
        if (isVisible)
        {
            //build or rebuild
            if (m_wgType == 0) m_labTitle.text = "購買建物";
            else if (m_wgType == 1) m_labTitle.text = "改建建物";

            tileBlock block = roleBase.curActRole.curBlock;
            // Street and block number are shown 1-based: atStreet 0 with order 4 reads as street
            // 1, number 5.
            m_labAddressInfo.text = "第" + (block.atStreet + 1) + "街" + (roleBase.curActRole.curBlock.order + 1) + "號";
            m_labPopularInfo.text = block.popular.ToString();

            NGUITools.SetActive(gameObject, true);
            setBuyEstateList(m_listType);
            // Cleared so the selection and detail pane are recomputed for the current role's skill
            // points, cash and block each time the panel opens.
            m_curSelBdIcon = null;
            updateListBuildingIcon();
            autoSetScrollViewPos();
            setCurIconBuildingInfo(m_curSelBdIcon);

            //potential icon
            for (int i = 0; i < 4; i++)
            {
                // Potential values 1 to 4 map onto markers 0 to 3; any marker whose value is
                // missing is hidden.
                if (roleBase.curActRole.selCharacterInfo.potentialList.Contains(i + 1))
                {
                    NGUITools.SetActive(m_potentialIcon[i], true);
                }
                else NGUITools.SetActive(m_potentialIcon[i], false);
            }
            // On these tutorial steps the guide arrow goes to the second or first grid child, in
            // transform order.
            if (globalObject.isTeachMode)
            {
                switch (globalObject.Instance.mainGameLogic.teachStep)
                {
                    case 25:
                    case 9:
                    case 21:
                        globalObject.Instance.mainGameLogic.attachteachArrowOn(getBtnBuildingIcon(1));
                        break;
                    case 28:
                        globalObject.Instance.mainGameLogic.attachteachArrowOn(getBtnBuildingIcon(0));
                        break;
                    default: break;
                }
            }
        }
        else
        {
            // Hiding keeps the icons and the remembered selection for the next show.
            NGUITools.SetActive(gameObject, false);
        }
    }

    public void resetWidgetState()
    {
        // Needs a current icon: it refills the pane, switches that icon's UIToggle on, then hides
        // the panel.
        setCurIconBuildingInfo(m_curSelBdIcon);
        m_curSelBdIcon.GetComponent<UIToggle>().value = true;
        NGUITools.SetActive(gameObject, false);
    }
	public void setBuyEstateList(BUILDING_TYPE type)
	{
        // Asking for the type already shown keeps the existing icons untouched.
        if (m_listType == type) return;


		m_listType = type;
		clearListBuildings();
        int idx;
        buildingInfo[] binfo = null;
        switch (m_listType)
        {
            case BUILDING_TYPE.CATERING:
                binfo = buildings.buildingsCatering;
                break;
            case BUILDING_TYPE.SERVICE:
                binfo = buildings.buildingsService;
                break;
            case BUILDING_TYPE.LOGISTICS:
                binfo = buildings.buildingsLogistics;
                break;
            case BUILDING_TYPE.PRODUCE:
                binfo = buildings.buildingsProduce;
                break;
            // All starts with the bare-land entry, then adds owned buildings category by category
            // in catering, service, logistics, produce order; any other type not listed leaves the
            // grid empty.
            case BUILDING_TYPE.ALL:
                addListBuilding(buildings.land);
                for (idx = 0; idx < buildings.buildingsCatering.Length; ++idx)
                {
                    if (!globalObject.Instance.plInfo.ownBuildingList.Contains(buildings.buildingsCatering[idx].number)) continue;
                    addListBuilding(buildings.buildingsCatering[idx]);
                }
                for (idx = 0; idx < buildings.buildingsService.Length; ++idx)
                {
                    if (!globalObject.Instance.plInfo.ownBuildingList.Contains(buildings.buildingsService[idx].number)) continue;
                    addListBuilding(buildings.buildingsService[idx]);
                }
                for (idx = 0; idx < buildings.buildingsLogistics.Length; ++idx)
                {
                    if (!globalObject.Instance.plInfo.ownBuildingList.Contains(buildings.buildingsLogistics[idx].number)) continue;
                    addListBuilding(buildings.buildingsLogistics[idx]);
                }
                for (idx = 0; idx < buildings.buildingsProduce.Length; ++idx)
                {
                    if (!globalObject.Instance.plInfo.ownBuildingList.Contains(buildings.buildingsProduce[idx].number)) continue;
                    addListBuilding(buildings.buildingsProduce[idx]);
                }
                break;
        }

        // binfo is set only by the single-category cases, where every building whose number is in
        // ownBuildingList is added.
        if (binfo != null)
        {
            for (idx = 0; idx < binfo.Length; ++idx)
            {
                if (!globalObject.Instance.plInfo.ownBuildingList.Contains(binfo[idx].number)) continue;
                addListBuilding(binfo[idx]);
            }
        }
        // Lays out the children just added so the grid shows them in place.
        m_listViewGrid.GetComponent<UIGrid>().Reposition();
	}

    public void buyCurBuilding()
    {
        // Acts on the leading role's current block with the selected info; a mode other than 0 or
        // 1 does nothing.
        if (m_wgType == 0)
        {
            //locate which block we are in, do the buy estate
            globalObject.Instance.leadingRole.curBlock.GetComponent<tileBlock>().roleBuyThis(globalObject.Instance.leadingRole, m_curSelBdInfo, -1, false);
        }
        else if (m_wgType == 1)
        {
            globalObject.Instance.leadingRole.curBlock.GetComponent<tileBlock>().roleRebuildThis(globalObject.Instance.leadingRole, m_curSelBdInfo, -1);
        }
    }

    //call when select handle icon or selecte a building from list
    public void setCurIconBuildingInfo(buildingIcon bdIcon,int level =0)
    {
        // Price starts at cost[level]. A real building adds the block's landCost unless the role
        // owns the block: cost 300 with landCost 200 gives 500, doubled to 1000 under the
        // BUY_LAND_COST_X2 trick, so cash 800 shows -200 in red.
        m_curSelBdIcon = bdIcon;
        m_curSelBdInfo = m_curSelBdIcon.bdInfo;

        int bdCost = m_curSelBdInfo.cost[level];
        // Buy is greyed when the icon is disabled or skill points fall short; in teach mode it
        // looks enabled but its collider is off, so only the tutorial flow can press it.
        if (bdIcon.isEnable == false ||
            roleBase.curActRole.skillPoint < m_curSelBdInfo.skillPts[0])
        {
            utilityFunc.btnEnableStaus(m_detailWg.transform.FindChild("btnBuy").gameObject, false); 
        }
        else
        {
            utilityFunc.btnEnableStaus(m_detailWg.transform.FindChild("btnBuy").gameObject, true);
            if (globalObject.isTeachMode)
            {
                m_detailWg.transform.FindChild("btnBuy").GetComponent<BoxCollider>().enabled = false;
            }
        }

        if (m_curSelBdInfo.type != BUILDING_TYPE.NONE)
        {
            m_labIncome.text = "收益  " + m_curSelBdInfo.profit[level] + "%";
            m_labSkillPt.text = "技術點   " + m_curSelBdInfo.skillPts[0];

            if (roleBase.curActRole.curBlock.owner == roleBase.curActRole)
            {
                //already own the block, dont need buy the block
            }
            else
            {
                bdCost += roleBase.curActRole.curBlock.landCost; //each building, need charge block value
            }
        }
        else //this is block floor
        {
            // Writes the block's land price into the shared buildingInfo, so the land entry's cost
            // tracks whichever block is current each time it is shown.
            m_curSelBdInfo.cost[level] = roleBase.curActRole.curBlock.landCost;
            bdCost = m_curSelBdInfo.cost[level];
            m_labIncome.text = string.Empty;
            m_labSkillPt.text = string.Empty;
        }

        m_buildingIcon.spriteName = m_curSelBdInfo.icon;
        m_labName.text = m_curSelBdInfo.name;
        m_labCost.text = "價值  " + m_curSelBdInfo.cost[level];
        
        m_labEarnWeekSrc.text = roleBase.curActRole.totalEarnCurWeek.ToString();
        // Adds cost[level] * profit[level] / 100 to this week's earnings, e.g. cost 300 at profit
        // 5 adds 15; the land price added to bdCost is not included.
        m_labEarnWeekDst.text = (roleBase.curActRole.totalEarnCurWeek + m_curSelBdInfo.cost[level] * m_curSelBdInfo.profit[level] / 100).ToString();

        int totalSpend = roleBase.curActRole.totalSpendPerMonth;
        m_labPayMonthDst.color = Color.red;
        m_labPayMonthSrc.text = totalSpend.ToString();
        // The new monthly spend adds the building's spend[level], and that label is always
        // coloured red.
        m_labPayMonthDst.text = (totalSpend + m_curSelBdInfo.spend[level]).ToString();
        
        if (roleBase.curActRole.cash < 0)
            m_labCashSrc.color = Color.red;
        else
            m_labCashSrc.color = Color.black;
        m_labCashSrc.text = roleBase.curActRole.cash.ToString();

        // Keeps the price before trick effects so the badge below can tell whether doubling
        // applied.
        int bdCostCash = bdCost;
        if (roleBase.curActRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.BUY_LAND_COST_X2))
        {
            bdCost *= 2;
        }
        // A zero price shows no x2 badge even under the doubling trick, since doubling zero
        // changes nothing.
        if (bdCost != 0 && bdCost == bdCostCash * 2)
        {
            m_labCashMinus.GetComponent<flashText>().bonusString = "x2";
        }
        else if (bdCost < bdCostCash)
        {
            m_labCashMinus.GetComponent<flashText>().bonusString = "x50%";
        }
        else
        {
            m_labCashMinus.GetComponent<flashText>().bonusString = string.Empty;
        }
        // The minus label always shows the final price, badge or not.
        m_labCashMinus.GetComponent<flashText>().baseString = "-" + bdCost;


        // Remaining cash turns red when the purchase would take it below zero.
        if (roleBase.curActRole.cash < bdCost)
            m_labCashDst.color = Color.red;
        else
            m_labCashDst.color = Color.black;
        m_labCashDst.text = (roleBase.curActRole.cash - bdCost).ToString();
    }

    /// <summary>
    /// Read-only views of the mode and selected building for other components.
    /// </summary>
    public int wgType
    {
        get { return m_wgType; }
    }
    public buildingInfo curBdInfo
    {
        get { return m_curSelBdInfo; }
    }
}
