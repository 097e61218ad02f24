/// <summary>
/// Shows a minimap of flat tiles in two modes, chosen by setting smallMapType. In
/// SMALL_MAP.MINI_MAP mode the player views buildings and the building counts per type for the
/// leading role and its opponent. In mode 1 the player picks any tile to move the card-using role
/// to. initData must run first: it reads the "sMap001" children, groups each street's tile
/// transforms into lists sorted by tile number, collects every planarTile (including start and
/// jail), and binds the widgets. attachTileObj and setTileBuildingInfo then link planar tiles to
/// board tiles and buildings by street index and order, and onTileClick plus the OK/Cancel buttons
/// run a two-step ask tracked by m_askStep.
/// </summary>
[UnityEngine.AddComponentMenu("Investor Wars/Game/ui/smallMap")]
public class smallMap : UnityEngine.MonoBehaviour
{

    /// <summary>
    /// Raised only for the close button; if nothing is subscribed, a close click has no effect
    /// here.
    /// </summary>
    public VoidDelegate onUIBtnClick;
    /// <summary>
    /// 选中某建筑边框
    /// </summary>
    private UnityEngine.GameObject m_frameSelect;
    private UnityEngine.GameObject m_btnClose;
    private UnityEngine.GameObject m_anyMoveAskWg;
    private UnityEngine.GameObject m_ask1;
    private UnityEngine.GameObject m_ask2;
    private UnityEngine.GameObject m_btnMoveOK;
    private UnityEngine.GameObject m_btnMoveCancel;
    private UnityEngine.GameObject m_btnShowCost;
    private UnityEngine.GameObject m_btnShowProfit;
    private UnityEngine.GameObject m_btnShowPopular;
    private UnityEngine.GameObject m_tileStart;
    private UnityEngine.GameObject m_tileJail;
    /// <summary>
    /// 建筑统计。
    /// </summary>
    private UnityEngine.GameObject m_smapInfoWg;
    /// <summary>
    /// First index is the building type (0-3, shown from eachBuildingCntsInType[i + 1]); second
    /// index is 0 for the leading role and 1 for its otherRole.
    /// </summary>
    private UILabel[][] m_cntsBuilingType;
    /// <summary>
    /// Index 0 is the leading role's total building count, index 1 the otherRole's.
    /// </summary>
    private UILabel[] m_totalBuildingCnts;

    /// <summary>
    /// 每个街区放的是一个装着"平面地块"TRANSFORM的 ARRAYLIST。
    /// </summary>
    private System.Collections.Generic.Dictionary<int, System.Collections.ArrayList> m_allStreetArray;
    /// <summary>
    /// Holds every planarTile, street tiles plus start and jail, so that mode and display flags can
    /// be applied to all of them in one loop.
    /// </summary>
    private System.Collections.ArrayList m_tilesArrList;
    /// <summary>
    /// 0查看建筑状态 1 箭头移动任意街区
    /// </summary>
    private int m_smallMapType;
    /// <summary>
    /// 正在选相应的砖块ID 用于箭头任意移动
    /// 0 无询问步骤
    /// 1 正选中街区地块中
    /// </summary>
    private int m_askStep;
    /// <summary>
    /// Board tile picked in mode 1; btnOK acts only when it is set, and entering mode 1 clears it.
    /// </summary>
    private tileBlock m_curSelTile;


	// Use this for initialization
	void Start () {
        // With scaling on, the panel and its close button are moved to fixed local positions.
        if (globalObject.Instance.isScale)
        {
            transform.localPosition = new UnityEngine.Vector3(-20, 0, 0);
            transform.FindChild("btnSMapClose").localPosition = new UnityEngine.Vector3(425, 300, 0);
        }
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Shared click handler; it dispatches on the clicked GameObject's name.
    /// </summary>
    void  onBtnClick(UnityEngine.GameObject btn)
    {
        switch (btn.name)
        {
            case "btnSMapClose":
                if (this.onUIBtnClick != null)
                {
                    this.onUIBtnClick(btn);
                }
                break;
            case "btnOK":
                if (null != this.m_curSelTile)
                {
                    // The panel is hidden before the card-using role is moved to the stored tile;
                    // m_askStep is left as is and is reset the next time mode 1 is set.
                    NGUITools.SetActive(gameObject, false);

                    globalObject.Instance.mainGameLogic.roleWhoUseCard.driectMoveRoleTo(m_curSelTile.blockType, false, m_curSelTile);
                }
                break;
            case "btnCancel":
                // Cancel only undoes a pending pick: the first prompt comes back and every tile
                // becomes selectable again.
                if (m_askStep == 1)
                {
                    m_askStep = 0;
                    NGUITools.SetActive(m_ask1, true);
                    NGUITools.SetActive(m_ask2, false);

                    foreach (planarTile tile in m_tilesArrList)
                    {
                        tile.isCanMoveSelect = true;
                    }
                }
                break;
        }
    }

    public void initData()
    {
        // "sMap001" and its "start" and "jail" children must exist, or the FindChild results are
        // null and the next calls fail.
        UnityEngine.Transform tm = transform.FindChild("sMap001");

        m_tileStart = tm.FindChild("start").gameObject;
        m_tileJail = tm.FindChild("jail").gameObject;
        
        m_tilesArrList = new System.Collections.ArrayList();
        m_allStreetArray = new System.Collections.Generic.Dictionary<int, System.Collections.ArrayList>();
        foreach (UnityEngine.Transform item in tm)
        {
            // Any child whose name contains "street" is treated as a street holding tile children.
            if (item.name.IndexOf("street") != -1)
            {
                // Trim strips any leading or trailing 's', 't', 'r' or 'e' characters, so
                // "street3" becomes "3" and key 2; keys are zero-based, and a repeated number
                // would make the Add below throw.
                int stIdx = System.Convert.ToInt32(item.name.Trim("street".ToCharArray())) - 1;

                System.Collections.ArrayList  arr = new System.Collections.ArrayList();
                foreach (UnityEngine.Transform tile in item)
                {
                    if (tile.name.IndexOf("tile") != -1)
                    {
                        // The selection frame comes from a tile named "tile01"; if several streets
                        // have one, the last one visited supplies it.
                        if (tile.name == "tile01")
                        {
                            m_frameSelect = tile.FindChild("buildingIcon").FindChild("selectFrm").gameObject;
                        }
                        tile.GetComponent<planarTile>().init(gameObject);
                        arr.Add(tile);
                        m_tilesArrList.Add(tile.GetComponent<planarTile>());
                    }
                }
                
                // Sorting by tile number makes the list index follow tile order, so tile01 sits at
                // index 0; attachTileObj and setTileBuildingInfo index these lists directly.
                arr.Sort(new planarTileOrderComparer());

                m_allStreetArray.Add(stIdx, arr);
            }
        }

        // Start and jail are not street children, so they are initialised and collected separately
        // and have no entry in m_allStreetArray.
        m_tileStart.GetComponent<planarTile>().init(gameObject);
        m_tileJail.GetComponent<planarTile>().init(gameObject);
        m_tilesArrList.Add(m_tileStart.GetComponent<planarTile>());
        m_tilesArrList.Add(m_tileJail.GetComponent<planarTile>());

        m_btnClose = transform.FindChild("btnSMapClose").gameObject;
        m_anyMoveAskWg = transform.FindChild("anyMoveAskWg").gameObject;
        m_btnShowCost = transform.FindChild("btnShowCost").gameObject;
        m_btnShowProfit = transform.FindChild("btnShowPofit").gameObject;
        m_btnShowPopular = transform.FindChild("btnShowPopular").gameObject;

        m_ask1 = m_anyMoveAskWg.transform.FindChild("bg").FindChild("ask1").gameObject;
        m_ask2 = m_anyMoveAskWg.transform.FindChild("bg").FindChild("ask2").gameObject;
        m_btnMoveOK = m_ask2.transform.FindChild("btnOK").gameObject;
        m_btnMoveCancel = m_ask2.transform.FindChild("btnCancel").gameObject;

        /// 建筑统计界面部分开始
        m_smapInfoWg = transform.FindChild("smapInfos").gameObject;
        /// 建筑统计界面部分结束

        globalObject.addUIEventListenerOnClick(m_btnClose, onBtnClick);
        globalObject.addUIEventListenerOnClick(m_btnMoveOK, onBtnClick);
        globalObject.addUIEventListenerOnClick(m_btnMoveCancel, onBtnClick);

        // The frame stays hidden until a building icon is clicked in view mode.
        NGUITools.SetActive(m_frameSelect, false);

        /// 建筑统计界面部分开始
        this.m_cntsBuilingType = new UILabel[4][];
        // Four building types by two roles; each label is found at allBuildingType{j}/type{i}/num
        // and starts as "x0".
        for (int i = 0; i < m_cntsBuilingType.Length; i++)
        {
            this.m_cntsBuilingType[i] = new UILabel[2];
            for (int j = 0; j < m_cntsBuilingType[i].Length; j++)
            {
                this.m_cntsBuilingType[i][j] = m_smapInfoWg.transform.FindChild("allBuildingType" + j).FindChild("type" + i).FindChild("num").GetComponent<UILabel>();
                m_cntsBuilingType[i][j].text = "x0";
            }
        }
        this.m_totalBuildingCnts = new UILabel[2];
        for (int i = 0; i < m_totalBuildingCnts.Length; i++)
        {
            // A single slash path reaches the nested "num" label under totalCnts0 or totalCnts1.
            this.m_totalBuildingCnts[i] = m_smapInfoWg.transform.FindChild("totalCnts" + i + "/num").GetComponent<UILabel>();
            m_totalBuildingCnts[i].text = "0";
        }
        /// 建筑统计界面部分结束
    }

    public void attachTileObj(tileBlock tile)
    {
        // Block types other than start, jail and normal are ignored.
        if (tile.blockType == BLOCK_TYPE.BT_START)
        {
            m_tileStart.GetComponent<planarTile>().tileBlk = tile;
        }
        else if (tile.blockType == BLOCK_TYPE.BT_JAIL)
        {
            m_tileJail.GetComponent<planarTile>().tileBlk = tile;
        }
        else if (tile.blockType == BLOCK_TYPE.BT_NORMAL)
        {
            // atStreet must be a zero-based street key and order an index into that street's
            // sorted list; a missing key throws KeyNotFoundException.
            UnityEngine.Transform  su = m_allStreetArray[tile.atStreet][tile.order] as UnityEngine.Transform;
            su.GetComponent<planarTile>().tileBlk = tile;
        }
    }

    public void setTileBuildingInfo(int streetIdx, int tileIdx, buildingCtrl bdCtrl, roleBase  owner)
    {
        // Uses the same zero-based street key and sorted tile index as attachTileObj.
        UnityEngine.Transform su = m_allStreetArray[streetIdx][tileIdx] as UnityEngine.Transform;
        su.GetComponent<planarTile>().buildingOn = bdCtrl;
        su.GetComponent<planarTile>().owner = owner;
    }

    /// <summary>
    /// 选中某楼的那个圈圈
    /// </summary>
    /// <param name="go"></param>
    public void onBuildingIconClick(UnityEngine.GameObject go)
    {
        // Only in view mode: the frame is reparented under the clicked tile's buildingIcon, its
        // local transform is reset so it is centred at unit scale, it is shown, and the detail
        // widget opens for that tile's building.
        if (m_smallMapType == SMALL_MAP.MINI_MAP)
        {
            m_frameSelect.transform.parent = go.transform.FindChild("buildingIcon");
            m_frameSelect.transform.localPosition = UnityEngine.Vector3.zero;
            m_frameSelect.transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
            m_frameSelect.transform.localScale = UnityEngine.Vector3.one;

            if (!m_frameSelect.activeSelf)
            {
                NGUITools.SetActive(m_frameSelect, true);
            }

            globalObject.Instance.mainGameLogic.showBuildingDetailWgByBuilding(true, go.GetComponent<planarTile>().buildingOn);
        }
    }

    public void onTileClick(UnityEngine.GameObject go)
    {
        // A click counts only in mode 1 with no pick pending. It locks every tile, marks the
        // clicked one, stores its board tile and swaps ask1 for ask2, which holds OK and Cancel.
        if (m_smallMapType == 1 && m_askStep == 0)
        {
            m_askStep = 1;

            foreach (planarTile tile in m_tilesArrList)
            {
                tile.isCanMoveSelect = false;
            }
            go.GetComponent<planarTile>().isOnMoveSelect = true;
            this.m_curSelTile = go.GetComponent<planarTile>().tileBlk;

            NGUITools.SetActive(m_ask1, false);
            NGUITools.SetActive(m_ask2, true);
        }
    }

    public void onShowCosBtnPress()
    {
        // Each show toggle copies its UIToggle value to every tile; the profit and popularity
        // handlers below work the same way.
        foreach (planarTile tile in m_tilesArrList)
        {
            tile.isShowCost = m_btnShowCost.GetComponent<UIToggle>().value;
        }
    }

    public void onShowProfitBtnPress()
    {
        foreach (planarTile tile in m_tilesArrList)
        {
            tile.isShowProfit = m_btnShowProfit.GetComponent<UIToggle>().value;
        }
    }

    public void onShowPopularBtnPress()
    {
        foreach (planarTile tile in m_tilesArrList)
        {
            tile.isShowPopular = m_btnShowPopular.GetComponent<UIToggle>().value;
        }
    }

    public UnityEngine.GameObject frameSelect
    {
        get
        {
            return m_frameSelect;
        }
    }


    /// <summary>
    /// 0查看建筑详情 1箭头移动到任意一块砖块后的查看状态
    /// </summary>
    public int smallMapType
    {
        get
        {
            return m_smallMapType;
        }
        set
        {
            // The setter rebuilds the panel on every assignment, even if the value has not
            // changed; values other than MINI_MAP and 1 only store the field.
            m_smallMapType = value;

            // View mode shows the close button and statistics, hides the ask widget, makes tiles
            // unselectable and refreshes their values.
            if (m_smallMapType == SMALL_MAP.MINI_MAP)
            {
                NGUITools.SetActive(m_btnClose, true);
                NGUITools.SetActive(m_anyMoveAskWg, false);
                NGUITools.SetActive(m_smapInfoWg, true);

                foreach (planarTile tile in m_tilesArrList)
                {
                    tile.isCanMoveSelect = false;
                    tile.updateValue();
                }


                /// 建筑统计界面部分开始
                for (int i = 0; i < m_cntsBuilingType.Length; i++)
                {
                    // Counts are read from index 1 upwards, so row i shows building type i + 1; a
                    // zero count dims the label to alpha 0.3.
                    if (globalObject.Instance.leadingRole.eachBuildingCntsInType[i + 1] > 0)
                    {
                        m_cntsBuilingType[i][0].alpha = 1.0f;
                    }
                    else
                    {
                        m_cntsBuilingType[i][0].alpha = 0.3f;
                    }
                    // With no otherRole the second column stays dimmed and its text keeps its last
                    // value, which is "x0" at first.
                    if (globalObject.Instance.leadingRole.otherRole != null && globalObject.Instance.leadingRole.otherRole.eachBuildingCntsInType[i + 1] > 0)
                    {
                        m_cntsBuilingType[i][1].alpha = 1.0f;
                    }
                    else
                    {
                        m_cntsBuilingType[i][1].alpha = 0.3f;
                    }

                    m_cntsBuilingType[i][0].text = "x" + globalObject.Instance.leadingRole.eachBuildingCntsInType[i + 1];
                    if (globalObject.Instance.leadingRole.otherRole != null)
                    {
                        m_cntsBuilingType[i][1].text = "x" + globalObject.Instance.leadingRole.otherRole.eachBuildingCntsInType[i + 1];
                    }
                }
                this.m_totalBuildingCnts[0].text = "" + globalObject.Instance.leadingRole.ownBuildingsArr.Count;
                if (globalObject.Instance.leadingRole.otherRole != null)
                {
                    this.m_totalBuildingCnts[1].text = "" + globalObject.Instance.leadingRole.otherRole.ownBuildingsArr.Count;
                }
                /// 建筑统计界面部分结束
            }
            else if (m_smallMapType == 1)
            {
                // Mode 1 clears any previous pick, hides the statistics and the close button,
                // shows the first prompt and makes every tile selectable.
                m_askStep = 0;
                m_curSelTile = null;

                NGUITools.SetActive(m_anyMoveAskWg, true);
                NGUITools.SetActive(m_smapInfoWg, false);
                NGUITools.SetActive(m_btnClose, false);
                NGUITools.SetActive(m_ask1, true);
                NGUITools.SetActive(m_ask2, false);

                foreach (planarTile tile in m_tilesArrList)
                {
                    tile.isCanMoveSelect = true;
                    tile.updateValue();
                }
            }
        }
    }

    // 对板块进行排序
    public class planarTileOrderComparer : System.Collections.IComparer
    {
        /// <summary>
        /// The numbers come from names with 't', 'i', 'l' and 'e' trimmed, so "tile01" gives 1;
        /// ordering is ascending by a - b, for example tile02 against tile05 gives -3.
        /// </summary>
        int System.Collections.IComparer.Compare(System.Object t1, System.Object t2)
        {
            UnityEngine.Transform c1 = t1 as UnityEngine.Transform;
            UnityEngine.Transform c2 = t2 as UnityEngine.Transform;
                
            int a = System.Convert.ToInt32(c1.name.Trim("tile".ToCharArray()));
            int b = System.Convert.ToInt32(c2.name.Trim("tile".ToCharArray()));

            // Two different transforms with the same number always compare as less and are never
            // reported equal.
            if (t1 != t2 && a == b)
            {
                return -1;
            }
            else
            {
                return a - b;
            }
        }
    }

    /// <summary>
    /// Signature for callbacks that receive the clicked GameObject.
    /// </summary>
    public delegate void VoidDelegate(UnityEngine.GameObject obj);
}
