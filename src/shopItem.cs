/*
 * Drives one shop entry. shopWidget calls initChildObject once to bind the entry's labels and
 * buttons for its ItemType and to read ownership, then calls setIsEnoughBuy to colour the prices
 * and record whether pearls or medals cover them. Unlock and rent clicks pick a currency and open
 * the shared confirmation popup through showShopConfirmWg, which wires that popup's buttons back
 * to this item. Confirming in onBtnClick deducts the price, records the Id, fires the callback for
 * that Id, saves and starts a 0.8 second timer. When the timer ends, Update runs afterItemDeal to
 * mark the item owned and refresh the shop list.
 */
using UnityEngine;

using System;

[AddComponentMenu("Investor Wars/Lobby/shopItem")]
public class shopItem : MonoBehaviour {

    // item type
    public enum TYPE
    {
        /// <summary>
        /// Chooses which child nodes initChildObject binds. CHARACTER and BUILDING have a medal
        /// price, an unlock button and a rent button, and BUILDING also has an icon that opens
        /// building details. SPECIAL has only an unlock button, and MAX is handled by no switch
        /// here.
        /// </summary>
        CHARACTER = 0,
        BUILDING,
        SPECIAL,
        MAX,
    }

    /// <summary>
    /// Callbacks are static, so every shopItem fires the same subscribers; onBtnClick calls
    /// onItem1Deal, onItem2Deal and onItem3Deal for Ids 1, 2 and 3 after payment, each behind a
    /// null check so no subscriber is required.
    /// </summary>
    public delegate void VoidDelegate();
    public delegate void VoidIntDelegate(int id);

    //public
    public static VoidDelegate onItem1Deal;
    public static VoidDelegate onItem2Deal;
    public static VoidDelegate onItem3Deal;
    /// <summary>
    /// Id-carrying callbacks: onItemNewBuildingDeal for Ids 4, 11 and 12, onItemNewRoleDeal for 8,
    /// 9 and 10, and onMedalDeal for 5.
    /// </summary>
    public static VoidIntDelegate onItemNewBuildingDeal;
    public static VoidIntDelegate onItemNewRoleDeal;
    public static VoidIntDelegate onMedalDeal;

    /// <summary>
    /// Id selects the popup message, the purchase callback, the building detail and the ownership
    /// rules; Id 5 is never owned, so it can be bought again and again.
    /// </summary>
    public int Id;              //item ID
    public int Price;           //item Price
    public int MPrice;          //item Price Use Medal
    public TYPE ItemType;           //item TYPE

    //private
    GameObject m_shopConfirmWg;
    
    UILabel m_priceTextPearl;
    UILabel m_priceTextMedal;
    GameObject m_btnUnlock;
    GameObject m_btnRent;
    GameObject m_uiBuildingDetailWg;
    GameObject m_unlockCondition;

    /// <summary>
    /// Set only by setIsEnoughBuy, so both stay false until it runs; the medal flag is never set
    /// for SPECIAL items because they have no medal label.
    /// </summary>
    bool m_isCanBuyByPearl;
    bool m_isCanBuyByMedal;
    bool m_isOwn;
    bool m_isLock;
    /// <summary>
    /// Zero means no purchase animation is pending; otherwise it holds the Time.time at which
    /// afterItemDeal should run, and while positive it blocks the click handlers.
    /// </summary>
    float m_delayShowAniTimer;

    /// <summary>
    /// Currency chosen by the last unlock or rent click; onBtnClick deducts from it and
    /// showShopConfirmWg words the message by it.
    /// </summary>
    CURRENCY_TYPE m_curCurrencyType;

    //public methods
    public void initChildObject()
    {
        m_priceTextPearl = transform.FindChild("bg/priceFrmP/num").gameObject.GetComponent<UILabel>();
		// Every branch binds the unlock button, so btnUnlock is set for all three types, while
		// m_btnRent and m_priceTextMedal stay null for SPECIAL.
		switch(ItemType)
		{
            case TYPE.CHARACTER:
                m_unlockCondition = transform.FindChild("unlockCondition").gameObject;
                m_priceTextMedal = transform.FindChild("bg/priceFrmM/num").gameObject.GetComponent<UILabel>();
                m_btnUnlock = transform.FindChild("bg/btnUnlock").gameObject;
                m_btnRent = transform.FindChild("bg/btnRent").gameObject;
                globalObject.addUIEventListenerOnClick(m_btnUnlock, onUnlockClick);
                globalObject.addUIEventListenerOnClick(m_btnRent, onRentClick);
			    break;
            case TYPE.BUILDING:
                m_priceTextMedal = transform.FindChild("bg/priceFrmM/num").gameObject.GetComponent<UILabel>();
                m_btnUnlock = transform.FindChild("bg/btnUnlock").gameObject;
                m_btnRent = transform.FindChild("bg/btnRent").gameObject;
                globalObject.addUIEventListenerOnClick(m_btnUnlock, onUnlockClick);
                globalObject.addUIEventListenerOnClick(m_btnRent, onRentClick);
                globalObject.addUIEventListenerOnClick(transform.FindChild("bg/itemImg").gameObject, onItemIconClick);
                break;
            case TYPE.SPECIAL:
                m_btnUnlock = transform.FindChild("bg/btnUnlock").gameObject;
                globalObject.addUIEventListenerOnClick(m_btnUnlock, onUnlockClick);
                break;
		}

        // The popup and the building detail widget are found from the Lobby_UI root, not under
        // this item, so every item shares one popup, which acts for whichever item last wired its
        // buttons.
        GameObject mainLobby = GameObject.Find("Lobby_UI/topPanel");
        m_shopConfirmWg = mainLobby.transform.FindChild("confirmWg").gameObject;
        m_uiBuildingDetailWg = GameObject.Find("Lobby_UI").transform.FindChild("UIBuildingDetailWg").gameObject;

        // Ids 5, 6 and 7 start unowned whatever the saved list says; every other Id is owned when
        // ownShopItemList contains it. The isOwn setter uses the bindings made above, so it must
        // come after them.
        switch (Id)
        {
            case 5:
            case 6:
            case 7:
                isOwn = false;
                break;
            default:
                if (globalObject.Instance.plInfo.ownShopItemList.Contains(Id))
                {
                    isOwn = true;
                }
                else
                {
                    isOwn = false;
                }
                break;
        }
        // Default currency until an unlock or rent click overrides it.
        m_curCurrencyType = CURRENCY_TYPE.PEARL;
    }

    void Start() {
    }

    // Update is called once per frame
    void Update() {
        //delay show ani
        if (m_delayShowAniTimer != 0 && Time.time > this.m_delayShowAniTimer)
        {
            // Time.time counts seconds since startup, so a timer set at 12.0 + 0.8 fires on the
            // first frame after 12.8; resetting it to zero makes the call happen once and unblocks
            // the clicks.
            afterItemDeal();
            m_delayShowAniTimer = 0;
        }
    }

    /// <summary>
    /// Runs once after the purchase delay: setting isOwn hides a bought character or building or
    /// disables a special item's unlock button, with Id 5 kept unowned by the setter; then it
    /// advances the tutorial and rebuilds the shop list.
    /// </summary>
    void afterItemDeal()
    {
        //already own
        isOwn = true;

        //teach
        if (globalObject.isTeachMode)
        {
            globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.TEACH_STEP_6);
        }

        globalObject.Instance.mainLobbyLogic.updateShopWidgetList();
    }

    // onBtn click
    public void onBtnClick(GameObject go)
    {
        // Clicks are ignored while a purchase animation is pending, so a second OK cannot pay
        // twice before the item is marked owned.
        if (m_delayShowAniTimer > 0)
        {
            return;
        }

        switch (go.name)
        {
            case "btnOK":
                globalObject.Instance.playSnd(GAME_SOUND.BUY);
                //buy
                if (m_curCurrencyType == CURRENCY_TYPE.PEARL)
                {
                    // The flag from the last setIsEnoughBuy call guards the deduction, not the
                    // live balance; a false flag breaks out of the switch, so nothing is recorded
                    // or saved and the popup stays open.
                    if (!m_isCanBuyByPearl) break;
                    globalObject.Instance.plInfo.pearlCnts -= Price;
                }
                else
                {
                    if (!m_isCanBuyByMedal) break;
                    globalObject.Instance.plInfo.medalCnts -= MPrice;
                }

                //add to own item list
                if (!globalObject.Instance.plInfo.ownShopItemList.Contains(Id))
                {
                    // The Contains check keeps the list free of duplicates, which matters for Id 5
                    // because it can be bought repeatedly.
                    globalObject.Instance.plInfo.ownShopItemList.Add(Id);
                }
                // Ids 1 and 2 also raise cardsOwnMaxCnts by one each; Ids without a case, such as
                // 6 and 7, are only recorded as owned.
                switch (Id)
                {
                    case 1:
                        globalObject.Instance.plInfo.cardsOwnMaxCnts += 1;
                        if (onItem1Deal != null) onItem1Deal();
                        break;
                    case 2:
                        globalObject.Instance.plInfo.cardsOwnMaxCnts += 1;
                        if (onItem2Deal != null) onItem2Deal();
                        break;
                    case 3:
                        if (onItem3Deal != null) onItem3Deal();
                        globalObject.Instance.mainLobbyLogic.isNewElement(1, true);
                        break;
                    case 4:
                    case 11:
                    case 12:
                        if (onItemNewBuildingDeal != null) onItemNewBuildingDeal(Id);
                        break;
                    case 5:
                        if (onMedalDeal != null) onMedalDeal(Id);
                        break;
				    case 8:
				    case 9:
				    case 10:
                        if (onItemNewRoleDeal != null) onItemNewRoleDeal(Id);
                        globalObject.Instance.mainLobbyLogic.isNewElement(1, true);
                        break;
                }

                //write profile
                if (!globalObject.isTeachMode)
                {
                    // In teach mode the purchase changes only the in-memory player data and is not
                    // written.
                    globalObject.Instance.plInfo.writePlData();

                    //remotework finish
                    if (Application.isEditor)
                    {
                        // Inside the editor the lobby's save-finished handler is called directly
                        // with WORK_SAVE right after the write.
                        globalObject.Instance.mainLobbyLogic.onRemoteworkFinish(googlePlayManager.WORK_SAVE);
                    }
                }

                NGUITools.SetActive(m_shopConfirmWg, false);

                //remove teach arrow
                globalObject.Instance.mainLobbyLogic.attachteachArrowOn(null);
                //attach Get Item Ani
                globalObject.Instance.mainLobbyLogic.attachGetItemAniOn(this.gameObject);
                // Starts the 0.8 second delay that Update waits on before afterItemDeal; the popup
                // is already hidden, so the get-item animation plays over the list.
                this.m_delayShowAniTimer = Time.time + 0.8f;
                break;
            case "btnCancel":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
                NGUITools.SetActive(m_shopConfirmWg, false);
                break;
        }
    }
    /// <summary>
    /// Handles the not-enough-pearls buttons wired by showShopConfirmWg(-1): buy opens the in-app
    /// purchase widget and cancel only plays a sound, and both close the shared popup.
    /// </summary>
    void onBtnClick2(GameObject go)
    {
        if (m_delayShowAniTimer > 0)
        {
            return;
        }

        switch (go.name)
        {
            case "btnBuyPearl":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                globalObject.Instance.mainLobbyLogic.showIAPWidget();
                NGUITools.SetActive(m_shopConfirmWg, false);
                break;
            case "btnCancel":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
                NGUITools.SetActive(m_shopConfirmWg, false);
                break;
        }
    }

    /// <summary>
    /// Only BUILDING items bind the icon; Ids 4, 11 and 12 show building numbers 1009, 2009 and
    /// 4009, and other Ids do nothing.
    /// </summary>
    void onItemIconClick(GameObject go)
    {
        switch (Id)
        {
            case 4:
                m_uiBuildingDetailWg.GetComponent<buildingDetailWg>().showWidgetByInfo(true, buildingInfo.getBuildingInfobyNum(1009));
				break;
			case 11:
				m_uiBuildingDetailWg.GetComponent<buildingDetailWg>().showWidgetByInfo(true, buildingInfo.getBuildingInfobyNum(2009));
				break;
			case 12:
				m_uiBuildingDetailWg.GetComponent<buildingDetailWg>().showWidgetByInfo(true, buildingInfo.getBuildingInfobyNum(4009));
				break;
		}
    }
    //use to some confirm msg:Have not enough money
    void onBtnClick3(GameObject go)
    {
        if (m_delayShowAniTimer > 0)
        {
            return;
        }

        globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
        NGUITools.SetActive(m_shopConfirmWg, false);
    }

    //item button Enent
    public void onUnlockClick(GameObject go)
    {
        // The checks run in this order: an owned item ignores the click, and an unaffordable one
        // shows the not-enough-pearls popup even while an animation is pending. Only after both
        // does the pending-animation guard apply.
        if (m_isOwn)
        {
            return;
        }

        if (!m_isCanBuyByPearl)
        {
            showShopConfirmWg(-1);
            return;
        }

        if (m_delayShowAniTimer > 0)
        {
            return;
        }

        m_curCurrencyType = CURRENCY_TYPE.PEARL;
        globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
        showShopConfirmWg(this.Id);

        //teach
        if (globalObject.isTeachMode)
        {
            // In the tutorial the guide arrow moves to the popup's OK button, the one onBtnClick
            // acts on.
            globalObject.Instance.mainLobbyLogic.attachteachArrowOn(m_shopConfirmWg.transform.FindChild("btnGrp1/btnOK").gameObject);
        }
    }
    /// <summary>
    /// Same sequence as onUnlockClick but paid in medals, with the not-enough-medals popup on -2
    /// and no tutorial arrow.
    /// </summary>
    public void onRentClick(GameObject go)
    {
        if (m_isOwn)
        {
            return;
        }

        if (!m_isCanBuyByMedal)
        {
            showShopConfirmWg(-2);
            return;
        }

        if (m_delayShowAniTimer > 0)
        {
            return;
        }

        m_curCurrencyType = CURRENCY_TYPE.MEDAL;
        globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
        showShopConfirmWg(this.Id);
    }

    /// <summary>
    /// id is either an item Id, which shows a priced confirmation, or a negative code: -1 for too
    /// few pearls, -2 for too few medals. Each branch shows exactly one of the popup's three button
    /// groups and rewires its buttons to this item's handlers, which is how the shared popup knows
    /// which item to act on.
    /// </summary>
    public void showShopConfirmWg(int id)
    {
        UILabel msg = m_shopConfirmWg.transform.FindChild("msg").GetComponent<UILabel>();

        //珍珠不夠
        if (id == -1)
        {
            msg.text = "[000000]所持珍珠不足，無法購買[-]";
            NGUITools.SetActive(m_shopConfirmWg, true);
            NGUITools.SetActive(m_shopConfirmWg.transform.FindChild("btnGrp1").gameObject, false);
            NGUITools.SetActive(m_shopConfirmWg.transform.FindChild("btnGrp3").gameObject, false);
            globalObject.addUIEventListenerOnClick(m_shopConfirmWg.transform.FindChild("btnGrp2/btnBuyPearl").gameObject, onBtnClick2);
            globalObject.addUIEventListenerOnClick(m_shopConfirmWg.transform.FindChild("btnGrp2/btnCancel").gameObject, onBtnClick2);
            NGUITools.SetActive(m_shopConfirmWg.transform.FindChild("btnGrp2").gameObject, true);
        }
        //徽章不夠
        else if (id == -2)
        {
            msg.text = "[000000]所持徽章不足，無法購買[-]";
            NGUITools.SetActive(m_shopConfirmWg, true);
            NGUITools.SetActive(m_shopConfirmWg.transform.FindChild("btnGrp1").gameObject, false);
            NGUITools.SetActive(m_shopConfirmWg.transform.FindChild("btnGrp2").gameObject, false);
            globalObject.addUIEventListenerOnClick(m_shopConfirmWg.transform.FindChild("btnGrp3/btnOK").gameObject, onBtnClick3);
            NGUITools.SetActive(m_shopConfirmWg.transform.FindChild("btnGrp3").gameObject, true);
        }
        else 
        {
            string currencyTypeText = "珍珠";
            int priceCash = this.Price;
            if (m_curCurrencyType == 0)
            {
                currencyTypeText = "徽章";
                priceCash = this.MPrice;
            }

            // Ids without a case here, such as 6 and 7, leave msg.text as it was before the popup
            // opened.
            switch (id)
            {
                case 1:
                    msg.text = "[000000]確定花費[00aaff]" + priceCash.ToString() + "[-]" + currencyTypeText + "解鎖\n[ff5500]手段卡所持上限+1[-] 嗎?[-]";
                    break;
                case 2:
                    msg.text = "[000000]確定花費[00aaff]" + priceCash.ToString() + "[-]" + currencyTypeText + "解鎖\n[ff5500]手段卡所持上限+1[-] 嗎?[-]";
                    break;
                case 3:
                    msg.text = "[000000]確定花費[00aaff]" + priceCash.ToString() + "[-]" + currencyTypeText + "解鎖\n新角色:[ff5500]郝友乾[-] 嗎?[-]";
                    break;
                case 4:
                    msg.text = "[000000]確定花費[00aaff]" + priceCash.ToString() + "[-]" + currencyTypeText + "解鎖\n新建物:[ff5500]西餐牛排店[-] 嗎?[-]";
                    break;
                case 5:
                    msg.text = "[000000]確定花費[00aaff]" + priceCash.ToString() + "[-]" + currencyTypeText + "購買\n[ff5500]徽章1000枚[-] 嗎?[-]";
                    break;
                case 8:
                    msg.text = "[000000]確定花費[00aaff]" + priceCash.ToString() + "[-]" + currencyTypeText + "解鎖\n新角色:[ff5500]馬‧卡龍[-] 嗎?[-]";
                    break;
                case 9:
                    msg.text = "[000000]確定花費[00aaff]" + priceCash.ToString() + "[-]" + currencyTypeText + "解鎖\n新角色:[ff5500]莉雪兒[-] 嗎?[-]";
                    break;
                case 10:
                    msg.text = "[000000]確定花費[00aaff]" + priceCash.ToString() + "[-]" + currencyTypeText + "解鎖\n新角色:[ff5500]維洛[-] 嗎?[-]";
                    break;
                case 11:
                    msg.text = "[000000]確定花費[00aaff]" + priceCash.ToString() + "[-]" + currencyTypeText + "解鎖\n新建物:[ff5500]美甲店[-] 嗎?[-]";
                    break;
                case 12:
                    msg.text = "[000000]確定花費[00aaff]" + priceCash.ToString() + "[-]" + currencyTypeText + "解鎖\n新建物:[ff5500]技術研究所[-] 嗎?[-]";
                    break;
            }

            NGUITools.SetActive(m_shopConfirmWg, true);
            NGUITools.SetActive(m_shopConfirmWg.transform.FindChild("btnGrp1").gameObject, true);
            globalObject.addUIEventListenerOnClick(m_shopConfirmWg.transform.FindChild("btnGrp1/btnOK").gameObject, onBtnClick);
            globalObject.addUIEventListenerOnClick(m_shopConfirmWg.transform.FindChild("btnGrp1/btnCancel").gameObject, onBtnClick);
            NGUITools.SetActive(m_shopConfirmWg.transform.FindChild("btnGrp2").gameObject, false);
            NGUITools.SetActive(m_shopConfirmWg.transform.FindChild("btnGrp3").gameObject, false);
        }
    }

    /// <summary>
    /// Refreshes the price labels and the affordability flags that unlock, rent and OK depend on.
    /// Example: Price 300 with 250 usable pearls sets the pearl flag false and paints the label red
    /// (255,0,0); with 300 usable the price is not greater, so the flag is true and the label is
    /// cyan.
    /// </summary>
    public void setIsEnoughBuy()
    {
        m_priceTextPearl.text = Price.ToString();
        if (Price > globalObject.Instance.plInfo.getPearlCntsCanUse())
        {
            m_isCanBuyByPearl = false;
            m_priceTextPearl.color = new Color32(255, 0, 0, 255);
        }
        else
        {
            m_isCanBuyByPearl = true;
            m_priceTextPearl.color = new Color32(0, 255, 255, 255);
        }

        // SPECIAL items have no medal label, so this block is skipped and their medal flag is left
        // unchanged.
        if (null != m_priceTextMedal)
        {
            m_priceTextMedal.text = MPrice.ToString();
            if (MPrice > globalObject.Instance.plInfo.getMedalCntsCanUse())
            {
                m_isCanBuyByMedal = false;
                m_priceTextMedal.color = new Color32(255, 0, 0, 255);
            }
            else
            {
                m_isCanBuyByMedal = true;
                m_priceTextMedal.color = new Color32(0, 255, 255, 255);
            }
        }
    }

    #region FUNC_PUBLIC
    /// <summary>
    /// Locking shows a character's unlock-condition node, turns off the unlock and rent colliders
    /// so those buttons stop taking clicks, and dims the bg subtree to 0.3 grey. Unlocking reverses
    /// each step and restores white. SPECIAL items only change colour, since no case handles them.
    /// </summary>
    public bool isLock
    {
        set
        {
            m_isLock = value;
            if (m_isLock)
            {
                switch (ItemType)
                {
                    case TYPE.CHARACTER:
                        if (null != m_unlockCondition)
                        {
                            NGUITools.SetActive(m_unlockCondition, true);
                        }
                        m_btnUnlock.GetComponent<BoxCollider>().enabled = false;
                        m_btnRent.GetComponent<BoxCollider>().enabled = false;
                        break;
                    case TYPE.BUILDING:
                        m_btnUnlock.GetComponent<BoxCollider>().enabled = false;
                        m_btnRent.GetComponent<BoxCollider>().enabled = false;
                        break;
                }
                utilityFunc.setColorRecursively(transform.FindChild("bg"), new Color(0.3f, 0.3f, 0.3f), true);
            }
            else
            {
                switch (ItemType)
                {
                    case TYPE.CHARACTER:
                        if (null != m_unlockCondition)
                        {
                            NGUITools.SetActive(m_unlockCondition, false);
                        }
                        m_btnUnlock.GetComponent<BoxCollider>().enabled = true;
                        m_btnRent.GetComponent<BoxCollider>().enabled = true;
                        break;
                    case TYPE.BUILDING:
                        m_btnUnlock.GetComponent<BoxCollider>().enabled = true;
                        m_btnRent.GetComponent<BoxCollider>().enabled = true;
                        break;
                }
                utilityFunc.setColorRecursively(transform.FindChild("bg"), new Color(1.0f, 1.0f, 1.0f), true);
            }
        }
        get
        {
            return m_isLock;
        }
    }
    public bool isOwn
    {
        set
        {
            // Id 5 ignores the value and stays unowned, so it never hides and stays on sale.
            switch (Id)
            {
                case 5:
                    m_isOwn = false;
                    break;
                default:
                    m_isOwn = value;
                    break;
            }
            
            if (m_isOwn)
            {
                // Owned characters and buildings leave the list entirely, while owned special
                // items stay visible with their unlock collider off and their art dimmed. Setting
                // false only restores the colour; it does not reactivate a hidden entry or turn
                // the collider back on.
                switch(ItemType)
                {
                    case TYPE.CHARACTER:
                        NGUITools.SetActive(gameObject, false);
                        break;
                    case TYPE.BUILDING:
                        NGUITools.SetActive(gameObject, false);
                        break;
                    case TYPE.SPECIAL:
                        m_btnUnlock.GetComponent<BoxCollider>().enabled = false;
                        break;
                }
                utilityFunc.setColorRecursively(transform.FindChild("bg"), new Color(0.3f, 0.3f, 0.3f), false);
            }
            else
            {
                utilityFunc.setColorRecursively(transform.FindChild("bg"), new Color(1.0f, 1.0f, 1.0f), false);
            }
        }
        get
        {
            return m_isOwn;
        }
    }
    #endregion

    #region FUNC_EXTERNAL
    /// <summary>
    /// The tutorial points at this button through getItemRoleSellInTeach, and the shop widget
    /// closes the shared popup through shopConfirmWg.
    /// </summary>
    public GameObject btnUnlock
    {
        get
        {
            return m_btnUnlock;
        }
    }
    public GameObject shopConfirmWg
    {
        get
        {
            return m_shopConfirmWg;
        }
    }
    #endregion
}
