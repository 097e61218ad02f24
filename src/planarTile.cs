/*
 * Drives one clickable map tile. init caches the tile's child widgets, and the map logic then
 * pushes state in through the property setters, each of which updates its sprite or label right
 * away. Clicks go to the smallMap component on the parent map object, first as a tile click and
 * then, if a building stands here, as a building-icon click. Tiles named "start" or "jail" skip
 * the building, owner and label lookups, so those fields stay null for them. init must run before
 * any setter or click, because these paths use the cached references.
 */
using UnityEngine;

//--------------------------------------------------------------

/// <summary>
/// 地圖上的地塊物件。
/// </summary>
[AddComponentMenu("Investor Wars/Game/ui/planarTile")]
public class planarTile : MonoBehaviour {
    //施设物件。
    private buildingCtrl m_buildingOn = null;
    //瓦片拥有者。
    private roleBase m_owner = null;
    //设施物件图片块。
    private UISprite m_buildingIcon = null;
    //拥有者标记块。
    private UISprite m_ownerClrBlock = null;
    //角色可移动选中块。
    private GameObject m_moveSelectBlock = null;
    //上级地图物件。
    private GameObject m_parentMapGO = null;
    //瓦片物件。
    private tileBlock m_tileBlk = null;
    //显示文字。
    private UILabel m_labCost = null;
    private UILabel m_labProfit = null;
    private UILabel m_labPopular = null;
    //是否可选择。
    private bool m_isCanMoveSelect = false;
    /// <summary>
    /// Separate from m_isCanMoveSelect: it marks the tile where the selection rests, which is drawn
    /// as a fully opaque, non-blinking highlight.
    /// </summary>
    private bool m_isOnMoveSelect = false;

    //---------------------------------------------------------------
	void Start () {

	}
	
	//---------------------------------------------------------------
	void Update () {
	
	}

    //---------------------------------------------------------------
	/// <summary>
	/// 点击。
	/// </summary>
	void onClick(GameObject go) {
        //移动或整备相关。
        m_parentMapGO.GetComponent<smallMap>().onTileClick(go);

        //建筑物相关。
        if (m_buildingOn != null) {
            // Runs after the tile click, so smallMap handles the move or setup click first. Tiles
            // without a building only get the tile click.
            m_parentMapGO.GetComponent<smallMap>().onBuildingIconClick(go);
        }
	}

    //---------------------------------------------------------------
    /// <summary>
    /// init。
    /// </summary>
    public void init(GameObject parentMap) {
        //保存上级物件。
        m_parentMapGO = parentMap;

        //起点、监狱初始化函数。
        if (name != "start" && name != "jail") {
            // Only ordinary tiles have the building icon, the owner plate and the value labels.
            // Both sprites start hidden until buildingOn or owner is assigned.
            m_buildingIcon = transform.FindChild("buildingIcon").GetComponent<UISprite>();
            m_ownerClrBlock = transform.FindChild("ownerClr").GetComponent<UISprite>();
            NGUITools.SetActive(m_buildingIcon.gameObject, false);
            NGUITools.SetActive(m_ownerClrBlock.gameObject, false);

            // Cost and profit labels are children of the building icon, so hiding the icon hides
            // them too. The popularity label sits directly under the tile.
            m_labCost = transform.FindChild("buildingIcon").FindChild("labCost").GetComponent<UILabel>();
            m_labProfit = transform.FindChild("buildingIcon").FindChild("labProfit").GetComponent<UILabel>();
            m_labPopular = transform.FindChild("labPopular").GetComponent<UILabel>();
        }
        // Every tile has the move highlight, start and jail included. Its alpha tween pulses from
        // 0.8 to 0.2 over 3.6 seconds once isCanMoveSelect starts it.
        m_moveSelectBlock = transform.FindChild("moveSelect").gameObject;
        m_moveSelectBlock.GetComponent<TweenAlpha>().from = 0.8f;
        m_moveSelectBlock.GetComponent<TweenAlpha>().to = 0.2f;
        m_moveSelectBlock.GetComponent<TweenAlpha>().duration = 3.6f;

        //事件绑定。
	    globalObject.addUIEventListenerOnClick(this.gameObject, onClick);
    }

    //---------------------------------------------------------------
    /// <summary>
    /// 更新显示数值。
    /// </summary>
    public void updateValue() {
        // Popularity is drawn only when a tileBlock has been attached through tileBlk and the tile
        // has a popularity label. Its color comes from tileBlock.getPopularTextColor.
        if (m_tileBlk && m_labPopular) {
            m_labPopular.text = m_tileBlk.popular.ToString();
            m_labPopular.color = tileBlock.getPopularTextColor(m_tileBlk.popular);
        }
        if (m_buildingOn) {
            // Cost is read from the building's cost table at its current level, so curLevel must
            // index into info.cost. Profit is profitFinal with a percent sign, e.g. 12 shows as
            // "12%".
            m_labCost.text = m_buildingOn.info.cost[m_buildingOn.curLevel].ToString();
            m_labProfit.text = m_buildingOn.profitFinal.ToString() + "%";
        }
    }

    /// <summary>
    /// Data source for updateValue. Assigning it does not refresh the labels; call updateValue
    /// afterwards.
    /// </summary>
    public tileBlock tileBlk {
        set { m_tileBlk = value; }
        get { return m_tileBlk; }
    }

    //---------------------------------------------------------------
    /// <summary>
    /// 施设物件 get、set。
    /// </summary>
    public buildingCtrl buildingOn {
        // Null hides the building icon together with its child cost and profit labels. A building
        // swaps in its info.icon sprite and shows the icon. The labels are not refreshed here.
        set { 
            m_buildingOn = value;
            if (m_buildingOn == null) {
                NGUITools.SetActive(m_buildingIcon.gameObject, false);
            }
            else {
                m_buildingIcon.spriteName = m_buildingOn.info.icon;
                NGUITools.SetActive(m_buildingIcon.gameObject, true);
            }
        }
        get { return m_buildingOn; }
    }

    //---------------------------------------------------------------
    /// <summary>
    /// 拥有者 get、set。
    /// </summary>
    public roleBase owner {
        // The plate sprite is picked by testing the leading role, the system role and the leading
        // role's otherRole, in that order. Any other role gets the null plate, and null hides the
        // plate.
        set { 
            m_owner = value;
            if (m_owner == null) {
                NGUITools.SetActive(m_ownerClrBlock.gameObject, false);
            }
            else {
                if (m_owner == globalObject.Instance.leadingRole) {
                    m_ownerClrBlock.spriteName = "manager_player1plate";
                }
                else if (m_owner == globalObject.Instance.mainGameLogic.systemRole) {
                    m_ownerClrBlock.spriteName = "manager_NPCplate";
                }
                else if (m_owner == globalObject.Instance.leadingRole.otherRole) {
                    m_ownerClrBlock.spriteName = "manager_player2plate";
                }
                else {
                    m_ownerClrBlock.spriteName = "manager_playernullplate";
                }
                NGUITools.SetActive(m_ownerClrBlock.gameObject, true);
            }
        }
        get { return m_owner; }
    }

    //---------------------------------------------------------------
    /// <summary>
    /// 当前瓦片能否被移动选中，设置后会自动执行闪烁动画效果。
    /// </summary>
    public bool isCanMoveSelect {
        // Enabling calls Reset before PlayForward, so the pulse restarts from its start values.
        // Disabling hides the highlight, which also removes a fixed highlight set through
        // isOnMoveSelect.
        set {
            m_isCanMoveSelect = value;
            if (m_isCanMoveSelect) {
                NGUITools.SetActive(m_moveSelectBlock, true);
                m_moveSelectBlock.GetComponent<TweenAlpha>().Reset();
                m_moveSelectBlock.GetComponent<TweenAlpha>().PlayForward();
            }
            else {
                NGUITools.SetActive(m_moveSelectBlock, false);
            }
        }
        get { return m_isCanMoveSelect; }
    }

    //---------------------------------------------------------------
    /// <summary>
    /// 当前瓦片能否被移动选中。
    /// </summary>
    public bool isOnMoveSelect {
        // True freezes the highlight: the tween is disabled and alpha forced to 1. False only
        // changes the flag and leaves visibility to isCanMoveSelect.
        set {
            m_isOnMoveSelect = value;
            if (m_isOnMoveSelect) {
                NGUITools.SetActive(m_moveSelectBlock, true);
                m_moveSelectBlock.GetComponent<TweenAlpha>().enabled = false;
                m_moveSelectBlock.GetComponent<UIWidget>().alpha = 1f;
            }
        }
        get { return m_isOnMoveSelect; }
    }

    //---------------------------------------------------------------
    /// <summary>
    /// 显示当前tile的花费值。
    /// </summary>
    public bool isShowCost {
        set {
            // Applies only while a building is present. Otherwise the request is ignored and the
            // label keeps its current state.
            if (m_buildingOn != null) {
                NGUITools.SetActive(m_labCost.gameObject, value);
            }
        }
    }

    //---------------------------------------------------------------
    /// <summary>
    /// 显示当前tile的收益值。
    /// </summary>
    public bool isShowProfit {
        set {
            if (m_buildingOn != null) {
                NGUITools.SetActive(m_labProfit.gameObject, value);
            }
        }
    }

    //---------------------------------------------------------------
    /// <summary>
    /// 显示当前tile的人气值。
    /// </summary>
    public bool isShowPopular {
        set {
            // Guarded by the label itself, so start and jail tiles, which have none, skip it.
            if (m_labPopular != null) {
                NGUITools.SetActive(m_labPopular.gameObject, value);
            }
        }
    }
}
