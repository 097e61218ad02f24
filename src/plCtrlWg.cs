/*
 * Drives the player's turn UI from one root object: initWg indexes its direct children by name,
 * initializes the negotiation and buy-estate child controllers, and wires buttons to three click
 * handlers. onActWgBtnClick handles the before-action buttons itself and passes every other name
 * to the onUIBtnClick delegate; onBEWgBtnClick handles the buy-estate panel; onSpecBtnClick, wired
 * only in the editor, injects a fixed dice result. showWidget shows or hides a child by name, at
 * once or 0.3 later through Update. Before an "actAfterWg" show, it picks a button layout from
 * m_plCtrlType. The delayed request is held in one set of fields, so a later call replaces what a
 * pending one will apply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// player control root widget
/// </summary>
[AddComponentMenu("Investor Wars/Game/ui/plCtrlWg")]
public class plCtrlWg : MonoBehaviour {

    /// <summary>
    /// Callers set onUIBtnClick to receive clicks that onActWgBtnClick does not handle itself, such
    /// as the dice and act-after buttons; when it is null, those clicks are dropped.
    /// </summary>
    public delegate void VoidDelegate(GameObject obj);
    public VoidDelegate onUIBtnClick;

    /// <summary>
    /// Keys are the names of the root's direct children: Add throws on a duplicate name, and
    /// indexing with an absent name throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, GameObject> m_uiPlControls = new Dictionary<string, GameObject>();

    private GameObject m_blackBG;
    private GameObject m_btnGrp;
    private GameObject m_btnBuy;
    private GameObject m_btnBuyNegotiate;
    private GameObject m_btnBuyRebuild;
    private GameObject m_btnBuyUpgrade;
    private GameObject m_btnBuyInvest;
    private GameObject m_btnSell;
    private GameObject m_btnEnd;
    private GameObject m_btnSmallMap;

    /// <summary>
    /// Zero means no delayed show is pending; otherwise it is the Time.time after which Update
    /// applies m_widgetName and m_isVisible.
    /// </summary>
    private float m_delayShowTimer = 0f;
    private string m_widgetName = null;
    private bool m_isVisible = false;
    private buyEstateWg m_buyEstateWgCtrl = null;
    private negotiationWg m_negotiationWgCtrl = null;
    /// <summary>
    /// Chooses which buy, rebuild, upgrade and invest buttons actAfterWg shows the next time
    /// showWidget("actAfterWg", true) runs.
    /// </summary>
    private PL_CTRL_TYPE m_plCtrlType = PL_CTRL_TYPE.NORMAL_BUY;

    // Use this for initialization
	public void initWg()
    {        
        // Enumerating a Transform yields only its immediate children, so deeper objects are
        // reached later through FindChild.
        foreach (Transform itor in this.transform) {        
            m_uiPlControls.Add(itor.name, itor.gameObject);
        }
        m_buyEstateWgCtrl = m_uiPlControls["buyEstate_wg"].GetComponent<buyEstateWg>();
        m_negotiationWgCtrl = m_uiPlControls["negotiation_wg"].GetComponent<negotiationWg>();
        m_negotiationWgCtrl.initWg();
        m_btnSmallMap = m_uiPlControls["actBeforeWg"].transform.FindChild("btnSmallMap").gameObject;

        // onActWgBtnClick has no case for the two dice buttons, so their clicks fall to the
        // default branch and reach onUIBtnClick.
        globalObject.addUIEventListenerOnClick(m_uiPlControls["actThrowDiceWg"].transform.FindChild("btnThrowDice1").gameObject, onActWgBtnClick);
        globalObject.addUIEventListenerOnClick(m_uiPlControls["actThrowDiceWg"].transform.FindChild("btnThrowDice2").gameObject, onActWgBtnClick);

        globalObject.addUIEventListenerOnClick(m_uiPlControls["actBeforeWg"].transform.FindChild("btnAction").gameObject, onActWgBtnClick);
        globalObject.addUIEventListenerOnClick(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCheck").gameObject, onActWgBtnClick);
        globalObject.addUIEventListenerOnClick(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelAction").gameObject, onActWgBtnClick);
        globalObject.addUIEventListenerOnClick(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelCheck").gameObject, onActWgBtnClick);
        globalObject.addUIEventListenerOnClick(m_btnSmallMap, onActWgBtnClick);
        globalObject.addUIEventListenerOnClick(m_uiPlControls["buyEstate_wg"].transform.FindChild("btnSmallMap2").gameObject, onActWgBtnClick);

        m_blackBG = m_uiPlControls["actAfterWg"].transform.FindChild("bg").gameObject;
        m_btnGrp = m_uiPlControls["actAfterWg"].transform.FindChild("btnGrp").gameObject;        
        m_btnBuy = m_btnGrp.transform.FindChild("btnBuy").gameObject;
        m_btnBuyNegotiate = m_btnGrp.transform.FindChild("btnBuy_negotiate").gameObject;
        m_btnBuyRebuild = m_btnGrp.transform.FindChild("btnBuy_rebuild").gameObject;
        m_btnBuyUpgrade = m_btnGrp.transform.FindChild("btnBuy_upgrade").gameObject;
        m_btnBuyInvest = m_btnGrp.transform.FindChild("btnBuy_invest").gameObject;
        m_btnSell = m_btnGrp.transform.FindChild("btnSell").gameObject;
        m_btnEnd = m_btnGrp.transform.FindChild("btnEnd").gameObject;
        
        // The act-after buttons likewise fall through to onUIBtnClick; only their visibility and
        // enabled state are managed here.
        globalObject.addUIEventListenerOnClick(m_btnBuy, onActWgBtnClick);

        globalObject.addUIEventListenerOnClick(m_btnBuyNegotiate, onActWgBtnClick);
        // The extra buy buttons start hidden, and the sell button starts visible but passed false
        // through btnEnableStaus, until showWidget applies a layout.
        NGUITools.SetActive(m_btnBuyNegotiate, false);

        globalObject.addUIEventListenerOnClick(m_btnBuyRebuild, onActWgBtnClick);
        NGUITools.SetActive(m_btnBuyRebuild, false);
        
        globalObject.addUIEventListenerOnClick(m_btnBuyUpgrade, onActWgBtnClick);
        NGUITools.SetActive(m_btnBuyUpgrade, false);
        
        globalObject.addUIEventListenerOnClick(m_btnBuyInvest, onActWgBtnClick);
        NGUITools.SetActive(m_btnBuyInvest, false);
        
        globalObject.addUIEventListenerOnClick(m_btnSell, onActWgBtnClick);
        utilityFunc.btnEnableStaus(m_btnSell, false);
        
        globalObject.addUIEventListenerOnClick(m_btnEnd, onActWgBtnClick);

        // These buttons inside buyEstate_wg share the name "btnBuy" with m_btnBuy, but they go to
        // a different handler, so the two name switches do not clash.
        globalObject.addUIEventListenerOnClick(m_uiPlControls["buyEstate_wg"].transform.FindChild("bgDetail").FindChild("btnBuy").gameObject, onBEWgBtnClick);
        globalObject.addUIEventListenerOnClick(m_uiPlControls["buyEstate_wg"].transform.FindChild("bgDetail").FindChild("btnCancel").gameObject, onBEWgBtnClick);
    
        // In the editor only, the specBtns group is shown and each child of its Grid is wired to
        // onSpecBtnClick.
        if (Application.isEditor)
        {
            NGUITools.SetActive(m_uiPlControls["actThrowDiceWg"].transform.FindChild("specBtns").gameObject, true);
            Transform grdTrans = m_uiPlControls["actThrowDiceWg"].transform.FindChild("specBtns").FindChild("Grid");
            foreach (Transform itor in grdTrans)
            {
                globalObject.addUIEventListenerOnClick(itor.gameObject, onSpecBtnClick);
            }
        }
        else
        { 
            Vector3 thwDice1Pos = m_uiPlControls["actThrowDiceWg"].transform.FindChild("btnThrowDice1").localPosition;
            thwDice1Pos.Set(m_uiPlControls["actThrowDiceWg"].transform.FindChild("btnThrowDice1").localPosition.x, 0, m_uiPlControls["actThrowDiceWg"].transform.FindChild("btnThrowDice1").localPosition.z);

            Vector3 thwDice2Pos = m_uiPlControls["actThrowDiceWg"].transform.FindChild("btnThrowDice2").localPosition;
            thwDice2Pos.Set(m_uiPlControls["actThrowDiceWg"].transform.FindChild("btnThrowDice2").localPosition.x, 0, m_uiPlControls["actThrowDiceWg"].transform.FindChild("btnThrowDice2").localPosition.z);
        }
        // The buy-estate controller is initialized last, after all lookups and listeners above.
        m_buyEstateWgCtrl.initWg();
    }

    void Start()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        // Fires once, on the first frame after the deadline, then clears the timer back to the
        // zero sentinel. Example: a delayed call at Time.time 5.0 sets 5.3; the first frame past
        // 5.3 applies the request.
        if (m_delayShowTimer != 0f && Time.time > m_delayShowTimer)
        {
            // The two buy-estate names map to one controller, with onVisible mode 0 or 1;
            // "buyEstate_wgR" is never looked up in the dictionary.
            if ("buyEstate_wg" == m_widgetName)
            { 
                m_buyEstateWgCtrl.onVisible(m_isVisible, 0);
            }
            else if ("buyEstate_wgR" == m_widgetName)
            {
                m_buyEstateWgCtrl.onVisible(m_isVisible, 1);
            }
            else
            { 
                NGUITools.SetActive(m_uiPlControls[m_widgetName], m_isVisible);
            }
            m_delayShowTimer = 0f;
        }
	}

    /// <summary>
    /// Editor-only shortcut that feeds a chosen number to onDiceStop as if one die had stopped.
    /// </summary>
    void onSpecBtnClick(GameObject btn)
    {
        globalObject.Instance.mainGameLogic.showHandCards(false);
        // Trim strips any 'b', 't' or 'n' from both ends, so "btn6" becomes "6" and then 6; a name
        // with other leftover text makes Convert.ToInt32 throw.
        int diceValue = Convert.ToInt32(btn.name.Trim("btn".ToCharArray()));
        // The counters are set to one throw and zero stops before onDiceStop is sent, the same
        // pair the stepLock branch in onActWgBtnClick sets.
        globalObject.Instance.mainGameLogic.diceThrowCnts = 1;
        globalObject.Instance.mainGameLogic.diceStopCnts = 0;        
        // With DontRequireReceiver, SendMessage raises no error when mainGameLogic has no method
        // of that name.
        globalObject.Instance.mainGameLogic.SendMessage("onDiceStop", diceValue, SendMessageOptions.DontRequireReceiver);
        globalObject.Instance.mainGameLogic.SendMessage("runCardInOut", false, SendMessageOptions.DontRequireReceiver);
        globalObject.Instance.mainGameLogic.onControlUIVisible(ACTION_BAR_POSITION.ROLE_ACT_AFTER, false);        
        globalObject.Instance.mainGameLogic.onControlUIVisible(ACTION_BAR_POSITION.ROLE_ACT_BEFORE, false);  
        NGUITools.SetActive(m_uiPlControls["actBeforeWg"], false);
    }

    void onActWgBtnClick(GameObject obj)
    {
        switch (obj.name)
        { 

            // Hides the before-action choices, then takes one of three paths. With no stepLock and
            // no specDiceCnts, the dice panel opens with a cancel button. With only specDiceCnts
            // set, that many dice are thrown at once. With stepLock set, its value is sent as the
            // dice result and the lock is reset to -1.
            case "btnAction":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);                
                globalObject.Instance.mainGameLogic.enablePlayerSpecialSkill(false);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnAction").gameObject, false);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCheck").gameObject, false);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelCheck").gameObject, false);
                NGUITools.SetActive(m_btnSmallMap, false);
                globalObject.Instance.mainGameLogic.SendMessage("runCardInOut", false, SendMessageOptions.DontRequireReceiver);
                if (roleBase.curActRole.stepLock == -1)
                {
                    if (roleBase.curActRole.specDiceCnts == -1)
                    {
                        NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelAction").gameObject, true);                
                        NGUITools.SetActive(m_uiPlControls["actThrowDiceWg"], true);
                    }
                    else
                    { 
                        globalObject.Instance.mainGameLogic.showHandCards(false);
                        globalObject.Instance.mainGameLogic.throwDice(roleBase.curActRole.specDiceCnts);
                        globalObject.Instance.mainGameLogic.initShowAskRethrowWg();
                    }
                }
                else
                {
                    globalObject.Instance.mainGameLogic.showHandCards(false);
                    NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelAction").gameObject, false);
                    NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelCheck").gameObject, false);
                    globalObject.Instance.mainGameLogic.diceThrowCnts = 1;
                    globalObject.Instance.mainGameLogic.diceStopCnts = 0;                    
                    globalObject.Instance.mainGameLogic.SendMessage("onDiceStop", roleBase.curActRole.stepLock, SendMessageOptions.DontRequireReceiver);
                    roleBase.curActRole.stepLock = -1;
                    // Only the first matching trick effect gets its tip shown, with 1.7f passed to
                    // setAndShowTipText.
                    if (roleBase.curActRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY))
                    {
                        globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(trickCardLogic.getTrickCardInfo(TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY).tipInfo1, 1.7f);
                    }
                    else if (roleBase.curActRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE))
                    {
                        globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(trickCardLogic.getTrickCardInfo(TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE).tipInfo1, 1.7f);
                    }
                }
                // In teach mode, the arrow moves to the first dice button for the listed steps or
                // is removed for CLICK_BTN_SPECTRL2. The clicked button's collider is then
                // disabled so it cannot be clicked again.
                if (globalObject.isTeachMode)
                {
                    switch (globalObject.Instance.mainGameLogic.teachStep)
                    {                        
                        case TEACH_UI_CTRL.TURN_ON_PLAYER_SKILL:
                        case TEACH_UI_CTRL.TURN_ON_PLAYER_SKILL1:
                        case TEACH_UI_CTRL.CLICK_LEFT_THROW_BTN:
                        case TEACH_UI_CTRL.CLICK_BTN_THR_SMALL_CITY:
                            globalObject.Instance.mainGameLogic.attachteachArrowOn(m_uiPlControls["actThrowDiceWg"].transform.FindChild("btnThrowDice1").gameObject);
                            break;                        
                        case TEACH_UI_CTRL.CLICK_BTN_SPECTRL2:
                            globalObject.Instance.mainGameLogic.attachteachArrowOn(null);
                            break; 
                    }
                    obj.GetComponent<BoxCollider>().enabled = false;
                }
                break;

            // Check mode swaps Action/Check for Cancel Check and the small-map button, hides the
            // hand and zooms the camera out with -1.
            case "btnCheck":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);                
                globalObject.Instance.mainGameLogic.enablePlayerSpecialSkill(false);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnAction").gameObject, false);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCheck").gameObject, false);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelAction").gameObject, false);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelCheck").gameObject, true);
                NGUITools.SetActive(m_btnSmallMap, true);
                globalObject.Instance.mainGameLogic.showHandCards(false);
                globalObject.Instance.mainGameLogic.cameraZoomout(-1);
                break;
            // Either small-map button hides the small-map and Cancel Check buttons, then asks
            // mainGameLogic to show the small map.
            case "btnSmallMap":
            case "btnSmallMap2":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                NGUITools.SetActive(m_btnSmallMap, false);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelCheck").gameObject, false);
                globalObject.Instance.mainGameLogic.showSmallMap();
                break;
            // Both cancels restore the same button state that showWidget("actBeforeWg", true)
            // sets, re-check the special skill, hide the dice panel and send runCardInOut with
            // true.
            case "btnCancelAction":
            case "btnCancelCheck":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
                globalObject.Instance.mainGameLogic.checkAndEnablePlayerSpecialSkill();
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnAction").gameObject, true);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCheck").gameObject, true);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelAction").gameObject, false);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelCheck").gameObject, false);
                NGUITools.SetActive(m_btnSmallMap, false);
                NGUITools.SetActive(m_uiPlControls["actThrowDiceWg"], false);
                globalObject.Instance.mainGameLogic.SendMessage("runCardInOut", true, SendMessageOptions.DontRequireReceiver);
                // Only Cancel Check zooms back in, undoing the zoom-out done by btnCheck.
                if (obj.name == "btnCancelCheck")
                {
                    globalObject.Instance.mainGameLogic.SendMessage("cameraZoomin", -1f, SendMessageOptions.DontRequireReceiver);
                }
                break;
            default:
                if (onUIBtnClick != null)
                { 
                    onUIBtnClick(obj);
                }                
                break;
        }
    }

    /// <summary>
    /// Handles the buy-estate panel's own buttons. Buy purchases the current building and resets
    /// the panel. Cancel resets the panel and acts on wgType: 0 passes the turn to the next role, 1
    /// reopens actAfterWg, and any other value does nothing more.
    /// </summary>
    void onBEWgBtnClick(GameObject btn)
    {
        switch (btn.name)
        {
            case "btnBuy":                
                m_buyEstateWgCtrl.buyCurBuilding();
                m_buyEstateWgCtrl.resetWidgetState();
                globalObject.Instance.mainGameLogic.attachteachArrowOn(null);
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                break;
            case "btnCancel":
                m_buyEstateWgCtrl.resetWidgetState();
                if (m_buyEstateWgCtrl.wgType == 0)
                {
                    globalObject.Instance.mainGameLogic.changeToNextRole();
                }
                else if ( m_buyEstateWgCtrl.wgType == 1)
                {
                    // The layout depends on the building's level. Example: curLevel 1 gives
                    // SELL_REBUILD_OR_UPGRADE with an upgrade button; curLevel 2 or more gives
                    // SELL_REBUILD_OR_INVEST without one.
                    if (roleBase.curActRole.curBlock.buildingCtrlOnBlk.curLevel < 2)
                    {
                        m_plCtrlType = PL_CTRL_TYPE.SELL_REBUILD_OR_UPGRADE;
                    }
                    else
                    {
                        m_plCtrlType = PL_CTRL_TYPE.SELL_REBUILD_OR_INVEST;
                    }
                    this.showWidget("actAfterWg", true);                    
                }
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets only the plain buy button: it is hidden when the player owns the block and it has a
    /// building, and shown in every other case.
    /// </summary>
    public void setActAfterWgType(bool isOwn,bool isAnyBuilding)
    { 
        if (isOwn)
        {
            if (isAnyBuilding)
            {
                NGUITools.SetActive(m_btnBuy, false);
            }
            else
            { 
                NGUITools.SetActive(m_btnBuy, true);
            }
        }
        else
        { 
            NGUITools.SetActive(m_btnBuy, true);
        }
    }
    
    /// <summary>
    /// Throws KeyNotFoundException for any name that is not a direct child of the root.
    /// </summary>
    public GameObject getWidget(string widgetName)
    {
        return m_uiPlControls[widgetName];
    }

    /// <summary>
    /// Records the request first, then prepares the widget only when showing; hiding skips that
    /// step. Preparation runs at once even for a delayed call, and only the SetActive or onVisible
    /// step waits. A later call of either kind overwrites m_widgetName and m_isVisible, so a
    /// pending delayed call then applies the newest values.
    /// </summary>
    public void showWidget(string widgetName, bool isShow, bool isDelay = false)
    {
        m_isVisible = isShow;
        m_widgetName = widgetName;
        if (m_isVisible)
        {
            if ("actBeforeWg" == m_widgetName)
            {
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnAction").gameObject, true);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCheck").gameObject, true);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelAction").gameObject, false);
                NGUITools.SetActive(m_uiPlControls["actBeforeWg"].transform.FindChild("btnCancelCheck").gameObject, false);
                NGUITools.SetActive(m_btnSmallMap, false);            
            }
            else if ("actAfterWg" == m_widgetName)
            {
                // Each layout sets every act-after button. Most use a 160-high background with the
                // group at the origin. SELL_REBUILD_OR_UPGRADE uses 298 and moves the group up 66
                // to fit three extra buttons. SELL_REBUILD_OR_INVEST uses 298 with the group at
                // the origin.
                switch (m_plCtrlType)
                { 
                    case PL_CTRL_TYPE.NORMAL_BUY:
                        NGUITools.SetActive(m_btnBuy, true);
                        NGUITools.SetActive(m_btnBuyNegotiate, false);
                        NGUITools.SetActive(m_btnBuyRebuild, false);
                        NGUITools.SetActive(m_btnBuyUpgrade, false);
                        NGUITools.SetActive(m_btnBuyInvest, false);
                        utilityFunc.btnEnableStaus(m_btnSell, false);
                        m_btnGrp.transform.localPosition = Vector3.zero;
                        m_blackBG.GetComponent<UIWidget>().height = 160;
                        break;
                    case PL_CTRL_TYPE.NEGOTIATION:
                        NGUITools.SetActive(m_btnBuy, false);
                        NGUITools.SetActive(m_btnBuyNegotiate, true);
                        // The negotiate button is shown but enabled only when isEnough returns
                        // true for the current role's block.
                        utilityFunc.btnEnableStaus(m_btnBuyNegotiate, m_negotiationWgCtrl.isEnough(roleBase.curActRole.curBlock));
                        NGUITools.SetActive(m_btnBuyRebuild, false);
                        NGUITools.SetActive(m_btnBuyUpgrade, false);
                        NGUITools.SetActive(m_btnBuyInvest, false);
                        utilityFunc.btnEnableStaus(m_btnSell, false);
                        m_btnGrp.transform.localPosition = Vector3.zero;
                        m_blackBG.GetComponent<UIWidget>().height = 160;
                        break;
                    case PL_CTRL_TYPE.SELL_REBUILD_OR_UPGRADE:
                        NGUITools.SetActive(m_btnBuy, false);
                        NGUITools.SetActive(m_btnBuyNegotiate, false);
                        NGUITools.SetActive(m_btnBuyRebuild, true);
                        utilityFunc.btnEnableStaus(m_btnSell, true);
                        NGUITools.SetActive(m_btnBuyUpgrade, true);
                        NGUITools.SetActive(m_btnBuyInvest, true);
                        m_btnGrp.transform.localPosition = new Vector3(0,66,0);
                        m_blackBG.GetComponent<UIWidget>().height = 298;
                        break;
                    case PL_CTRL_TYPE.SELL_OR_BUY:
                        NGUITools.SetActive(m_btnBuy, true);
                        NGUITools.SetActive(m_btnBuyNegotiate, false);
                        NGUITools.SetActive(m_btnBuyRebuild, false);
                        NGUITools.SetActive(m_btnBuyUpgrade, false);
                        NGUITools.SetActive(m_btnBuyInvest, false);
                        utilityFunc.btnEnableStaus(m_btnSell, true);
                        m_btnGrp.transform.localPosition = Vector3.zero;
                        m_blackBG.GetComponent<UIWidget>().height = 160;
                        break;
                    case PL_CTRL_TYPE.SELL_REBUILD_OR_INVEST:
                        NGUITools.SetActive(m_btnBuy, false);
                        NGUITools.SetActive(m_btnBuyNegotiate, false);
                        NGUITools.SetActive(m_btnBuyRebuild, true);
                        utilityFunc.btnEnableStaus(m_btnSell, true);
                        NGUITools.SetActive(m_btnBuyUpgrade, false);
                        NGUITools.SetActive(m_btnBuyInvest, true);
                        m_btnGrp.transform.localPosition = Vector3.zero;
                        m_blackBG.GetComponent<UIWidget>().height = 298;
                        break;
                    case PL_CTRL_TYPE.SELL_OR_REBUILD:
                        NGUITools.SetActive(m_btnBuy, false);
                        NGUITools.SetActive(m_btnBuyNegotiate, false);
                        NGUITools.SetActive(m_btnBuyRebuild, true);
                        utilityFunc.btnEnableStaus(m_btnSell, true);
                        NGUITools.SetActive(m_btnBuyUpgrade, false);
                        NGUITools.SetActive(m_btnBuyInvest, false);
                        m_btnGrp.transform.localPosition = Vector3.zero;
                        m_blackBG.GetComponent<UIWidget>().height = 160;
                        break;
                }
            }
            else if ("negotiation_wg" == m_widgetName)
            {
                // The building to negotiate is set from the current block before the panel
                // appears.
                m_negotiationWgCtrl.curBd = roleBase.curActRole.curBlock.buildingCtrlOnBlk;
            }
        }
        if (isDelay)
        {
            // The 0.3 delay is measured from now in Time.time; Update applies the request once
            // that moment has passed.
            m_delayShowTimer = Time.time + 0.3f;
        }
        else
        { 
            if ("buyEstate_wg" == widgetName)
            {
                m_buyEstateWgCtrl.onVisible(isShow, 0);
            }
            else if ("buyEstate_wgR" == widgetName)
            {
                m_buyEstateWgCtrl.onVisible(isShow, 1);
            }
            else
            { 
                NGUITools.SetActive(m_uiPlControls[m_widgetName], isShow);
            }
        }

    }

    public void focusonUpdownStreamIcon(bool isFocusOn)
    {
        m_buyEstateWgCtrl.focusonUpdownStreamIcon(isFocusOn);
    }

    public GameObject getBtnAction()
    { 
        return m_uiPlControls["actBeforeWg"].transform.FindChild("btnAction").gameObject;
    }
    
    public GameObject getBtnBuy()
    {
        return m_btnBuy;
    }

    public GameObject getBtnBuildingIcon(int idx)
    {
        return m_buyEstateWgCtrl.getBtnBuildingIcon(idx);
    }

    /// <summary>
    /// Setting plCtrlType does not redraw anything by itself; it takes effect at the next
    /// showWidget("actAfterWg", true).
    /// </summary>
    public PL_CTRL_TYPE plCtrlType
    { 
        get{ return m_plCtrlType; }
        set{ m_plCtrlType = value; }
    }

    public negotiationWg negotiationWgCtrl
    { 
        get{ return m_negotiationWgCtrl; }
    }

    public bool isOnEatateSelect
    { 
        // Reads activeSelf, the buy-estate object's own active flag, which can be true even while
        // a parent is inactive.
        get{ return m_buyEstateWgCtrl.gameObject.activeSelf;}
    }

}
