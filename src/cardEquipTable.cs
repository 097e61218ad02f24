/*
 * Builds and runs the lobby table where the player picks up to three card packages before a game.
 * It holds a scrollable shop grid with one item per entry in cardPackagesList.infos, three equip
 * slots, owned and max card labels, and a second tab page with a leaderboard.
 * initCardSellListObject must run once before Start and before init, because it finds the child
 * objects every other method uses. Buying spends pearls or medals through the global spend
 * counters and fills the next free slot. Clicking a filled slot refunds it and shifts later slots
 * down so filled slots stay at the front. Maps 111 and 112 start with one preset package and
 * refuse buy and remove clicks.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/cardEquipTable")]
public class cardEquipTable : MonoBehaviour
{
    /// <summary>
    /// Two tab pages: page1 holds the shop and equip slots, page2 the leaderboard; changeInnerPage
    /// shows one and hides the other.
    /// </summary>
    GameObject m_page1;
    GameObject m_page2;

    GameObject m_cardScrollview;
    GameObject m_cardGrid;
    /// <summary>
    /// The three equip slots, found as equip1 to equip3, kept so that filled slots come before
    /// empty ones.
    /// </summary>
    GameObject[] m_cardPackageBuyed;

    GameObject[] m_tabBtns;

    UILabel m_labCardOwnMaxCnts;
    UILabel m_labCardOwnCnts;

    cardPackageDetailInfo m_cardPackageDetailWgCtrl;
    /// <summary>
    /// Packages in the equip slots, in slot order; its Count is also the index of the next free
    /// slot.
    /// </summary>
    System.Collections.Generic.List<cardSellInfo> m_cardpackageOwn;
    /// <summary>
    /// Cards the equipped packages give: 1 for a SINGLE package, 3 for any other type, checked
    /// against globalObject.Instance.cardsMax.
    /// </summary>
    int m_cardCntsBuyed;

    /// <summary>
    /// Transforms to shrink to 0.8 scale; filled only when isScale is set, so otherwise it stays
    /// empty.
    /// </summary>
    System.Collections.Generic.List<Transform> m_scaleObjList;

    /// <summary>
    /// Index of the shown tab page: 0 for the shop, 1 for the leaderboard, -1 before the first page
    /// change.
    /// </summary>
    int m_innerPage;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Needs m_cardGrid, so initCardSellListObject must already have been called; this lays out
        // the sell items it added.
        m_cardGrid.GetComponent<UIGrid>().Reposition();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// One-time setup: finds child objects, scales them when isScale is set, creates one sell item
    /// per package, readies the three empty slots and opens page 0. cpDetailInfo is the popup the
    /// description buttons open.
    /// </summary>
    public void initCardSellListObject(cardPackageDetailInfo cpDetailInfo)
    {
        m_scaleObjList = new System.Collections.Generic.List<Transform>();
        addtoScaleObjList(transform.FindChild("bg"));

        m_cardPackageDetailWgCtrl = cpDetailInfo;

        m_tabBtns = new GameObject[2];
        Transform tab = transform.FindChild("btnTabs");
        addtoScaleObjList(tab);

        for (int i = 0; i < m_tabBtns.Length; ++i)
        {
            m_tabBtns[i] = tab.FindChild("btnTab" + (i + 1).ToString()).gameObject;
            // Lets both toggles be off at once, which initTabBtns relies on when it turns off
            // every toggle but the current page's.
            m_tabBtns[i].GetComponent<UIToggle>().optionCanBeNone = true;
            UIEventListener.Get(m_tabBtns[i]).onClick = onTabBtnClick;
        }

        m_page1 = transform.FindChild("page1").gameObject;
        m_page2 = transform.FindChild("page2").gameObject;

        m_page2.GetComponent<LeaderBoard>().initChildObject();

        m_cardScrollview = transform.FindChild("page1/cardListScrollview").gameObject;
        m_cardGrid = transform.FindChild("page1/cardListScrollview/cardsGrid").gameObject;

        // On scaled screens the clip region, position and grid cells all shrink by 0.8, so the
        // items, also scaled to 0.8 below, still fit their cells.
        if (globalObject.Instance.isScale)
        {
            m_cardScrollview.GetComponent<UIPanel>().baseClipRegion *= 0.8f;
            m_cardScrollview.transform.localPosition *= 0.8f;
            m_cardGrid.GetComponent<UIGrid>().cellWidth *= 0.8f;
            m_cardGrid.GetComponent<UIGrid>().cellHeight *= 0.8f;
            m_cardGrid.transform.localPosition *= 0.8f;
        }

        int listIdx = 0;
        foreach (cardSellInfo sellInfo in cardPackagesList.infos)
        {
            GameObject newSellPackage = NGUITools.AddChild(m_cardGrid, globalObject.Instance.mainLobbyLogic.CardOnSellTmp);
            NGUITools.SetActive(newSellPackage, true);

            if (globalObject.Instance.isScale)
                newSellPackage.transform.localScale = new Vector3(0.8f, 0.8f, 1);

            // Names are zero-padded to three digits, e.g. listIdx 0 gives cardPackage001.
            newSellPackage.name = string.Format("cardPackage{0:000}", listIdx + 1);

            // The handlers reach the sell item through the clicked object's parent.
            globalObject.addUIEventListenerOnClick(newSellPackage.transform.FindChild("bg").gameObject, onCardPackageClick);
            globalObject.addUIEventListenerOnClick(newSellPackage.transform.FindChild("btnDesc").gameObject, onDescBtnClick);

            // init must come before info, because the info setter writes into the sprites and
            // labels that init looks up.
            newSellPackage.GetComponent<cardPackageSellItem>().init();
            newSellPackage.GetComponent<cardPackageSellItem>().info = sellInfo;

            ++listIdx;
        }

        // Three slots, matching the limit of three owned packages enforced in onCardPackageClick.
        m_cardPackageBuyed = new GameObject[3];

        Transform cardEquipGrid = transform.FindChild("page1/cardEquipGrid");
        if (globalObject.Instance.isScale)
        {
            cardEquipGrid.GetComponent<UIGrid>().cellWidth *= 0.8f;
            cardEquipGrid.GetComponent<UIGrid>().cellHeight *= 0.8f;
            cardEquipGrid.localPosition *= 0.8f;
        }

        for (int i = 0; i < m_cardPackageBuyed.Length; ++i)
        {
            m_cardPackageBuyed[i] = cardEquipGrid.FindChild("equip" + (i + 1).ToString()).gameObject;
            if (globalObject.Instance.isScale)
                m_cardPackageBuyed[i].transform.localScale = new Vector3(0.8f, 0.8f, 1);

            globalObject.addUIEventListenerOnClick(m_cardPackageBuyed[i], onCardPackageBuyedClick);

            m_cardPackageBuyed[i].GetComponent<cardPackageEquipItem>().init();

            m_cardPackageBuyed[i].GetComponent<cardPackageEquipItem>().info = null;
        }

        cardEquipGrid.GetComponent<UIGrid>().Reposition();

        m_labCardOwnMaxCnts = transform.FindChild("page1/cardsOwnInfo/cntsMax").GetComponent<UILabel>();
        m_labCardOwnCnts = transform.FindChild("page1/cardsOwnInfo/cntsOwn").GetComponent<UILabel>();
        // Shows the current cardsMax; the owned count label is set later by init and by buys and
        // removals.
        updatebCardOwnMaxCntsLab();

        // Pearl total changes reported by the lobby re-run the affordability check on every sell
        // item.
        globalObject.Instance.mainLobbyLogic.onPearlCntsUpdated = onPearlCntsUpdated;

        addtoScaleObjList(transform.FindChild("page1/btnPlayGame"));
        addtoScaleObjList(transform.FindChild("page1/cardsOwnInfo"));
        addtoScaleObjList(transform.FindChild("page1/btnMaxCntsAdd"));
        addtoScaleObjList(transform.FindChild("page1/cardListScrollBar"));

        // Scales everything gathered through addtoScaleObjList, including bg and btnTabs added at
        // the start.
        if (globalObject.Instance.isScale)
        {
            foreach (Transform t in m_scaleObjList)
            {
                t.localScale = new Vector3(0.8f, 0.8f, 1);
                t.localPosition *= 0.8f;
            }
        }

        NGUITools.SetActive(m_page1, true);
        NGUITools.SetActive(m_page2, false);
        m_cardScrollview.GetComponent<UIScrollView>().verticalScrollBar.value = 0;

        // Slots start empty and unclickable; a slot's collider is turned on only when a package is
        // placed in it.
        for (int i = 0; i < m_cardPackageBuyed.Length; ++i)
        {
            m_cardPackageBuyed[i].GetComponent<BoxCollider>().enabled = false;
            m_cardPackageBuyed[i].GetComponent<cardPackageEquipItem>().info = null;
        }

        m_cardpackageOwn = new System.Collections.Generic.List<cardSellInfo>();

        // Setting -1 first makes changeInnerPage(0) see a change and actually show page1 and reset
        // the scroll bar; left at the default 0, the call would do nothing.
        m_innerPage = -1;
        changeInnerPage(0);
    }

    /// <summary>
    /// Per-visit reset: clears the owned label, refreshes affordability, hooks the shop deal
    /// callbacks, sets tab visibility and, on maps 111 and 112, equips a preset package.
    /// </summary>
    public void init()
    {
        m_labCardOwnCnts.text = "0";
        checkIsCanBuyCardPackage();

        // Both shop deal callbacks refresh the max-cards label.
        shopItem.onItem1Deal = onItemCardSpaceAddDeal;
        shopItem.onItem2Deal = onItemCardSpaceAddDeal;

        initTabBtns();

        switch (globalObject.Instance.mapStageInfo.mapId)
        {
            case 111:
            case 112:
                m_cardpackageOwn = new System.Collections.Generic.List<cardSellInfo>();
                // Child 4 of the grid is the fifth sell item; its info object is changed in place
                // to MOVE_0, put in slot 0 and made clickable, without touching the spend counters
                // or m_cardCntsBuyed.
                cardSellInfo info111 = m_cardGrid.transform.GetChild(4).GetComponent<cardPackageSellItem>().info;
                info111.packageType = CARDPACKAGE_TYPE.MOVE_0;
                m_cardpackageOwn.Add(info111);
                m_cardPackageBuyed[0].GetComponent<cardPackageEquipItem>().info = info111;
                m_cardPackageBuyed[0].GetComponent<BoxCollider>().enabled = true;
                break;
        }
    }

    /// <summary>
    /// Tab 1 is shown on every call, tab 2 only on RANK maps; with no mapStageInfo, tab 2 keeps its
    /// current state.
    /// </summary>
    public void initTabBtns()
    {
        m_tabBtns[0].SetActive(true);
        if (globalObject.Instance.mapStageInfo != null)
        {
            if (globalObject.Instance.mapStageInfo.type != MAP_TYPE.RANK)
                m_tabBtns[1].SetActive(false);
            else
                m_tabBtns[1].SetActive(true);
        }

        // Only the current page's toggle is on; with m_innerPage at -1, every toggle is off.
        for (int i = 0; i < m_tabBtns.Length; ++i)
        {
            if (i == m_innerPage)
            {
                m_tabBtns[i].GetComponent<UIToggle>().value = true;
            }
            else
            {
                m_tabBtns[i].GetComponent<UIToggle>().value = false;
            }
        }
    }

    /// <summary>
    /// Acts only while the shop page is shown: re-lays out the grid and forces the clip panel to
    /// rebuild.
    /// </summary>
    public void refresh()
    {
        if (m_innerPage == 0)
        {
            m_cardGrid.GetComponent<UIGrid>().Reposition();
            m_cardScrollview.GetComponent<UIPanel>().Invalidate(true);
        }
    }

    /// <summary>
    /// Does nothing when the index is unchanged. 0 shows the shop and scrolls to the top, 1 shows
    /// the leaderboard and starts loading it; any other index is stored without changing pages.
    /// </summary>
    public void changeInnerPage(int innerPageIdx)
    {
        if (m_innerPage != innerPageIdx)
        {
            m_innerPage = innerPageIdx;

            switch (m_innerPage)
            {
                case 0:
                    NGUITools.SetActive(m_page1, true);
                    NGUITools.SetActive(m_page2, false);
                    m_cardScrollview.GetComponent<UIScrollView>().verticalScrollBar.value = 0;
                    break;
                case 1:
                    NGUITools.SetActive(m_page1, false);
                    NGUITools.SetActive(m_page2, true);
                    m_page2.GetComponent<LeaderBoard>().initLoadLeaderBoard();
                    break;
            }
        }
    }

    /// <summary>
    /// Both overloads collect only when isScale is set, so callers need no check of their own.
    /// </summary>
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

    //=================
    //Handler delegates
    //=================
    void onTabBtnClick(GameObject tabBtn)
    {
        // Clicking the tab of the page already shown does nothing, not even a sound.
        switch (tabBtn.name)
        {
            case "btnTab1":
                if (!m_page1.activeSelf)
                {
                    changeInnerPage(0);
                    globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                }
                break;
            case "btnTab2":
                if (!m_page2.activeSelf)
                {
                    changeInnerPage(1);
                    globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                }
                break;
        }
    }

    void onItemCardSpaceAddDeal()
    {
        updatebCardOwnMaxCntsLab();
    }

    public void updatebCardOwnMaxCntsLab()
    {
        m_labCardOwnMaxCnts.text = globalObject.Instance.cardsMax.ToString();
    }

    /// <summary>
    /// Goes from last slot to first because each removal shifts later slots down. With A, B, C, a
    /// forward pass removes A, then C from index 1, and leaves B; going backwards removes C, B,
    /// then A.
    /// </summary>
    public void clearAllBuyed()
    {
        for (int i = m_cardPackageBuyed.Length - 1; i > -1; --i)
            removeCardPackageBuyed(m_cardPackageBuyed[i]);
    }

    void onPearlCntsUpdated()
    {
        checkIsCanBuyCardPackage();
    }

    /// <summary>
    /// Turns clicking on or off for every sell item's bg collider at once.
    /// </summary>
    public void enableSellItem(bool isEnable)
    {
        foreach (Transform trans in m_cardGrid.transform)
            trans.GetComponent<cardPackageSellItem>().btnCollider.enabled = isEnable;
    }
    /// <summary>
    /// Refreshes each sell item's buyable state from the usable pearl or medal count and, for
    /// SINGLE packages, from the cards the player can get.
    /// </summary>
    public void checkIsCanBuyCardPackage()
    {
        foreach (Transform trans in m_cardGrid.transform)
        {
            cardSellInfo info = trans.GetComponent<cardPackageSellItem>().info;
            // isEnoughMoney also sets the buyable flag, so the price check clears any earlier
            // lock. For example, 50 usable pearls against a cost of 80 marks the item unbuyable
            // and shows its price in red. Other currency types leave the item as it was.
            switch (info.currencyType)
            {
                case CURRENCY_TYPE.PEARL:
                    if (globalObject.Instance.plInfo.getPearlCntsCanUse() < info.cost)
                        trans.GetComponent<cardPackageSellItem>().isEnoughMoney = false;
                    else
                        trans.GetComponent<cardPackageSellItem>().isEnoughMoney = true;
                    break;
                case CURRENCY_TYPE.MEDAL:
                    if (globalObject.Instance.plInfo.getMedalCntsCanUse() < info.cost)
                        trans.GetComponent<cardPackageSellItem>().isEnoughMoney = false;
                    else
                        trans.GetComponent<cardPackageSellItem>().isEnoughMoney = true;
                    break;
            }

            // Runs after the price check, so a SINGLE card the player can't get stays locked even
            // when affordable; this branch only locks, and unlocking comes from the price check.
            if (info.packageType == CARDPACKAGE_TYPE.SINGLE)
            {
                if (!globalObject.Instance.plInfo.cardsCanGet.Contains(info.cardSno))
                    trans.GetComponent<cardPackageSellItem>().isCanBuy = false;
            }
        }
    }

    /// <summary>
    /// Buys the clicked package if every check passes, in this order: map lock, buyable flag, card
    /// capacity, three-package limit, then currency. The buyable and currency checks return without
    /// the CANT_DO sound.
    /// </summary>
    void onCardPackageClick(GameObject obj)
    {
        switch (globalObject.Instance.mapStageInfo.mapId)
        {
            case 111:
            case 112:
                globalObject.Instance.playSnd(GAME_SOUND.CANT_DO);
                return;
        }

        if (!obj.transform.parent.GetComponent<cardPackageSellItem>().isCanBuy)
            return;

        cardSellInfo info = obj.transform.parent.GetComponent<cardPackageSellItem>().info;

        // Capacity counts cards, not packages: with cardsMax 5 and 3 cards held, a single passes
        // (3 + 1 = 4) but a package is refused (3 + 3 = 6).
        if (info.packageType == CARDPACKAGE_TYPE.SINGLE)
        {
            if (m_cardCntsBuyed + 1 > globalObject.Instance.cardsMax)
            {
                globalObject.Instance.playSnd(GAME_SOUND.CANT_DO);
                return;
            }
        }
        else
        {
            if (m_cardCntsBuyed + 3 > globalObject.Instance.cardsMax)
            {
                globalObject.Instance.playSnd(GAME_SOUND.CANT_DO);
                return;
            }
        }

        // At most three packages, one per slot; this also keeps the slot index used below in
        // range.
        if (m_cardpackageOwn.Count >= 3)
        {
            globalObject.Instance.playSnd(GAME_SOUND.CANT_DO);
            return;
        }

        // Buying only raises the global spend counter and refreshes the lobby display;
        // removeCardPackageBuyed subtracts the same cost to refund it.
        switch (info.currencyType)
        {
            case CURRENCY_TYPE.PEARL:
                if (globalObject.Instance.plInfo.getPearlCntsCanUse() < info.cost)
                    return;
                else
                {
                    globalObject.Instance.pearlSpendCnts += (int)info.cost;
                    globalObject.Instance.mainLobbyLogic.updatePearlCnts();
                }
                break;
            case CURRENCY_TYPE.MEDAL:
                if (globalObject.Instance.plInfo.getMedalCntsCanUse() < info.cost)
                    return;
                else
                {
                    globalObject.Instance.medalSpendCnts += (int)info.cost;
                    globalObject.Instance.mainLobbyLogic.updateMedalCnts();
                }
                break;
        }

        // Re-evaluates every sell item after the spend.
        checkIsCanBuyCardPackage();

        // Count is the first free slot because slots are kept compacted; it must be read before
        // the Add below.
        m_cardPackageBuyed[m_cardpackageOwn.Count].GetComponent<cardPackageEquipItem>().info = info;
        // In teach mode the slot stays unclickable, so the purchase can't be undone by clicking
        // it.
        if (!globalObject.isTeachMode)
            m_cardPackageBuyed[m_cardpackageOwn.Count].GetComponent<BoxCollider>().enabled = true;

        if (info.packageType == CARDPACKAGE_TYPE.SINGLE)
            m_cardCntsBuyed++;
        else
            m_cardCntsBuyed += 3;

        m_cardpackageOwn.Add(info);
        m_labCardOwnCnts.text = m_cardCntsBuyed.ToString();

        // A purchase in teach mode moves the lobby on to TEACH_STEP_3.
        if (globalObject.isTeachMode)
            globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.TEACH_STEP_3);

        globalObject.Instance.playSnd(GAME_SOUND.BUY);
    }

    void onCardPackageBuyedClick(GameObject obj)
    {
        // Maps 111 and 112 refuse removal by click; clearAllBuyed can still empty their slots.
        switch (globalObject.Instance.mapStageInfo.mapId)
        {
            case 111:
            case 112:
                globalObject.Instance.playSnd(GAME_SOUND.CANT_DO);
                return;
        }

        removeCardPackageBuyed(obj);
        globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
    }

    /// <summary>
    /// Empties the given slot, refunds it when the map isn't 111 or 112, and repacks the slots so
    /// the remaining packages fill the lowest indices in their old order; e.g. A, B, C with B
    /// removed becomes A, C, empty. Filled slots get their collider enabled, empty ones disabled.
    /// </summary>
    void removeCardPackageBuyed(GameObject obj)
    {
        // An empty slot is ignored, so clearAllBuyed can call this on every slot.
        if (obj.GetComponent<cardPackageEquipItem>().info == null)
            return;

        m_cardpackageOwn = new System.Collections.Generic.List<cardSellInfo>();

        // On maps 111 and 112 nothing is refunded and the card count is left alone, matching init,
        // which equipped the preset package without spending or counting it.
        if (!(globalObject.Instance.mapStageInfo.mapId == 111 || globalObject.Instance.mapStageInfo.mapId == 112))
        {
            switch (obj.GetComponent<cardPackageEquipItem>().info.currencyType)
            {
                case CURRENCY_TYPE.PEARL:
                    globalObject.Instance.pearlSpendCnts -= (int)obj.GetComponent<cardPackageEquipItem>().info.cost;
                    globalObject.Instance.mainLobbyLogic.updatePearlCnts();
                    break;
                case CURRENCY_TYPE.MEDAL:
                    globalObject.Instance.medalSpendCnts -= (int)obj.GetComponent<cardPackageEquipItem>().info.cost;
                    globalObject.Instance.mainLobbyLogic.updateMedalCnts();
                    break;
            }

            if (obj.GetComponent<cardPackageEquipItem>().info.packageType == CARDPACKAGE_TYPE.SINGLE)
                m_cardCntsBuyed--;
            else
                m_cardCntsBuyed -= 3;
        }

        // Cleared before the list is rebuilt, so the removed package is left out of it.
        obj.GetComponent<cardPackageEquipItem>().info = null;
        for (int i = 0; i < m_cardPackageBuyed.Length; ++i)
        {
            if (m_cardPackageBuyed[i].GetComponent<cardPackageEquipItem>().info != null)
                m_cardpackageOwn.Add(m_cardPackageBuyed[i].GetComponent<cardPackageEquipItem>().info);
        }

        for (int i = 0; i < m_cardPackageBuyed.Length; ++i)
        {
            if (i < m_cardpackageOwn.Count)
            {
                m_cardPackageBuyed[i].GetComponent<cardPackageEquipItem>().info = m_cardpackageOwn[i];
                m_cardPackageBuyed[i].GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                m_cardPackageBuyed[i].GetComponent<cardPackageEquipItem>().info = null;
                m_cardPackageBuyed[i].GetComponent<BoxCollider>().enabled = false;
            }
        }

        m_labCardOwnCnts.text = m_cardCntsBuyed.ToString();

        checkIsCanBuyCardPackage();
    }

    void onDescBtnClick(GameObject btn)
    {
        globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
        // The button's parent is the sell item whose info the popup shows; ListReposition is
        // called after the popup is activated.
        m_cardPackageDetailWgCtrl.setPackageInfo(btn.transform.parent.GetComponent<cardPackageSellItem>().info);
        NGUITools.SetActive(m_cardPackageDetailWgCtrl.gameObject, true);
        m_cardPackageDetailWgCtrl.ListReposition();
    }

    public GameObject getTeachCardPackageBtn()
    {
        // Returns the bg child of the first sell item in the grid, the object that receives its
        // purchase clicks.
        return m_cardGrid.transform.GetChild(0).FindChild("bg").gameObject;
    }

    //=================
    // get, set methods
    //=================
    public System.Collections.Generic.List<cardSellInfo> cardpackageBuyed
    {
        // A new list replaces this one on each removal and on maps 111 and 112 in init, so a
        // reference taken earlier won't see later changes.
        get { return m_cardpackageOwn; }
    }

    public int innerPage
    {
        get { return m_innerPage; }
        // Goes through changeInnerPage, so setting switches pages and does nothing when the value
        // is unchanged.
        set { changeInnerPage(value); }
    }
}
