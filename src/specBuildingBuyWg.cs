/// <summary>
/// Lets the player buy a building and the land under it. initWg binds the buttons and labels and
/// must run before showWg. showWg stores the building, fills the name, icon and prices, works out
/// the total and shows the panel. onBtnClick then opens the building details, completes the
/// purchase (through the current role's discount skill when it has STRONG_NEGOTIATION, otherwise by
/// direct payment and ownership change), or cancels and hands the turn to the next role.
/// </summary>
[UnityEngine.AddComponentMenu("Investor Wars/Game/ui/specBuildingBuyWg")]
public class specBuildingBuyWg : UnityEngine.MonoBehaviour
{
    private UnityEngine.GameObject m_buildingIcon;
    private UILabel m_buildingName;
    private UILabel m_buildingPrice;
    private UILabel m_landPrice;
    private UILabel m_labTotalPrice;

    /// <summary>
    /// Set by showWg and read by every click branch, so a click must not come before showWg.
    /// </summary>
    private buildingCtrl m_curBdCtrl;

    /// <summary>
    /// 总价 当前角色要支付的
    /// </summary>
    private int m_totalPrice;

	// Use this for initialization
	void  Start () {
        
	}
	
	// Update is called once per frame
	void  Update () {
	
	}

    public void initWg()
    {
        globalObject.addUIEventListenerOnClick(transform.FindChild("btnOK").gameObject, this.onBtnClick);
        globalObject.addUIEventListenerOnClick(transform.FindChild("btnCancel").gameObject, this.onBtnClick);

        m_buildingIcon = transform.FindChild("buildicon").gameObject;
        // The icon is routed to the same handler and is matched by its name, "buildicon".
        globalObject.addUIEventListenerOnClick(m_buildingIcon, this.onBtnClick);
        m_buildingPrice = transform.FindChild("buildicon").FindChild("cost").GetComponent<UILabel>();
        m_landPrice = transform.FindChild("landicon").FindChild("cost").GetComponent<UILabel>();
        m_labTotalPrice = transform.FindChild("totalPrice").GetComponent<UILabel>();
        m_buildingName = transform.FindChild("bg").FindChild("lab3").GetComponent<UILabel>();
    }

    private void onBtnClick(UnityEngine.GameObject btn)
    {
        switch (btn.name)
        {
            case "buildicon":
                globalObject.Instance.mainGameLogic.showBuildingDetailWgByInfo(true, this.m_curBdCtrl.info);
                break;
            case "btnOK":
                // The skill check uses roleBase.curActRole, while the buyer in both branches is
                // the leading role.
                if (roleBase.curActRole.checkIsSpecialSkillFlag(CHARACTER_IDX.STRONG_NEGOTIATION))
                {
                    // This branch only packs the price, building and tile and hands them to
                    // runSSkillDiscount; it deducts no cash itself.
                    SSkillDiscountInfo sinfo = new SSkillDiscountInfo();
                    sinfo.buyer = globalObject.Instance.leadingRole;
                    sinfo.seller = null;
                    sinfo.spend = this.m_totalPrice;
                    sinfo.discountType = 0;
                    sinfo.buildInfo = this.m_curBdCtrl.info;
                    sinfo.curTileOn = this.m_curBdCtrl.blockOn;

                    roleBase.curActRole.runSSkillDiscount(sinfo);
                }
                else
                {
					// Cash is taken by adding the negative total. Ownership of the tile then
					// moves, and the tip fills {0}, {1} and {2} with the nickname, the price and
					// the building name.
					globalObject.Instance.mainGameLogic.roleCashAdd(globalObject.Instance.leadingRole, -m_totalPrice);
                    m_curBdCtrl.blockOn.changeOwer(globalObject.Instance.leadingRole);
                    System.Collections.ArrayList arr = new System.Collections.ArrayList();
                    arr.Add(globalObject.Instance.leadingRole.nickname);
                    arr.Add(m_totalPrice.ToString());
                    arr.Add(m_curBdCtrl.info.name);
                    globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("《{0}》花費了{1}購買【{2}】", arr, 1.7f, 0, 0);
                }
                // Both purchase branches close the panel without calling changeToNextRole, unlike
                // Cancel.
                NGUITools.SetActive(gameObject, false);
                break;
            case "btnCancel":
                globalObject.Instance.mainGameLogic.changeToNextRole();

                NGUITools.SetActive(gameObject, false);
                break;
        }
    }

    public void showWg(buildingCtrl bdCtrl)
    {
        this.m_curBdCtrl = bdCtrl;

        m_buildingName.text = bdCtrl.info.name;

        m_buildingIcon.GetComponent<UISprite>().spriteName = bdCtrl.info.icon;
        m_buildingPrice.text = bdCtrl.info.cost[0].ToString();
        m_landPrice.text = bdCtrl.blockOn.landCost.ToString();

        // 如果支付者有 五福齐天 词条，后，价格变成双倍
        m_totalPrice = bdCtrl.info.cost[0] + bdCtrl.blockOn.landCost;
        // Example: cost[0] 300 plus landCost 200 gives 500; if the current role has
        // BUY_LAND_COST_X2, the total becomes 1000.
        if (roleBase.curActRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.BUY_LAND_COST_X2))
        {
            m_totalPrice *= 2;
        }
        m_labTotalPrice.text = m_totalPrice.ToString();

        NGUITools.SetActive(gameObject, true);
    }
}
