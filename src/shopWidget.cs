/*
 * Runs the shop window. initChildObject builds three tabs, each with a page and a scroll view,
 * initialises every shopItem under each page's grid and indexes it by Id. init then applies
 * tutorial visibility, star-based locks for Ids 8 to 10 and affordability, and updateList swaps
 * items 1 and 2 by ownership. Tab toggles switch pages through setPage, scroll changes toggle the
 * arrows, and closing hides the window and the shared popup.
 */
using UnityEngine;

using System.Collections.Generic;

[AddComponentMenu("Investor Wars/Lobby/shopWidget")]
// shop widget
public class shopWidget : MonoBehaviour {

    //private
    GameObject m_btnClose;
    GameObject[] m_page;
    UIScrollView[] m_scrollView;
    Transform m_curGrid;
    GameObject[] m_btnTab;
    GameObject m_upArrow;
    GameObject m_downArrow;
    Dictionary<int, shopItem> m_shopItemDict;
    /// <summary>
    /// Index into m_page, m_scrollView and m_btnTab; m_curGrid must always be the grid under
    /// m_scrollView[m_curPage].
    /// </summary>
    int m_curPage;   //0-2

    //public methods
    public void initChildObject()
    {
        //close btn
        m_btnClose = transform.FindChild("btnClose").gameObject;
        globalObject.addUIEventListenerOnClick(m_btnClose, onBtnClick);
        
        //IAP Button
        globalObject.addUIEventListenerOnClick(transform.FindChild("BG/img/btnIAPShop").gameObject, onBtnClick);

        m_upArrow = this.transform.FindChild("BG/scrollViewArrowPanel/arrowUp").gameObject;
        m_downArrow = this.transform.FindChild("BG/scrollViewArrowPanel/arrowDown").gameObject;
        NGUITools.SetActive(m_upArrow, false);
        NGUITools.SetActive(m_downArrow, false);
        m_btnTab = new GameObject[3];
        m_page = new GameObject[3];
        m_scrollView = new UIScrollView[3];
        m_shopItemDict = new Dictionary<int, shopItem>();

        // Nodes use one-based names (btn1 to btn3, page1 to page3, shopListScrollview1 to 3) while
        // the arrays are zero-based; Dictionary.Add throws if two grid children share an Id.
        for (int i = 0; i < m_page.Length; i++)
        {
            m_btnTab[i] = transform.FindChild("BG/btnGrid/btn" + (i + 1).ToString()).gameObject;
            globalObject.addUIEventListenerOnClick(m_btnTab[i], onTabBtnClick);

            m_page[i] = transform.FindChild("BG/page" + (i + 1).ToString()).gameObject;

            m_scrollView[i] = m_page[i].transform.FindChild("shopListScrollview" + (i + 1).ToString()).GetComponent<UIScrollView>();

            foreach (Transform item in m_scrollView[i].transform.FindChild("grid").transform)
            {
                item.GetComponent<shopItem>().initChildObject();
                m_shopItemDict.Add(item.GetComponent<shopItem>().Id, item.GetComponent<shopItem>());
            }
        }

        // default page = 0
        m_curPage = 0;

        m_curGrid = m_scrollView[0].transform.FindChild("grid");
    }

    void Start() {
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Requires initChildObject first, and the grids must hold items 1, 2, 3, 8, 9 and 10, or the
    /// dictionary lookups here and in updateList throw KeyNotFoundException.
    /// </summary>
    public void init() {        
        // teach mode control
        if (globalObject.isTeachMode)
        {
            // In the tutorial item 3 is shown and the bg colliders of items 3, 8, 9 and 10 are
            // turned off; outside it item 3 is hidden.
            NGUITools.SetActive(m_shopItemDict[3].gameObject, true);
            m_shopItemDict[3].transform.FindChild("bg").GetComponent<BoxCollider>().enabled = false;
            m_shopItemDict[8].transform.FindChild("bg").GetComponent<BoxCollider>().enabled = false;
            m_shopItemDict[9].transform.FindChild("bg").GetComponent<BoxCollider>().enabled = false;
            m_shopItemDict[10].transform.FindChild("bg").GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            NGUITools.SetActive(m_shopItemDict[3].gameObject, false);
        }

        //additional role lock setting
        bool isLock = true;
        // A role stays locked until its stage key holds a star count above zero; a missing key or
        // a value of 0 keeps it locked, while "1004" with 2 stars unlocks item 8.
        if (globalObject.Instance.plInfo.eachStageStarCntsDict.ContainsKey("1004") && System.Convert.ToInt32(globalObject.Instance.plInfo.eachStageStarCntsDict["1004"]) > 0)
        {
            isLock = false;
        }
        m_shopItemDict[8].isLock = isLock;

        isLock = true;
        if (globalObject.Instance.plInfo.eachStageStarCntsDict.ContainsKey("1005") && System.Convert.ToInt32(globalObject.Instance.plInfo.eachStageStarCntsDict["1005"]) > 0)
        {
            isLock = false;
        }
        m_shopItemDict[9].isLock = isLock;

        isLock = true;
        if (globalObject.Instance.plInfo.eachStageStarCntsDict.ContainsKey("1006") && System.Convert.ToInt32(globalObject.Instance.plInfo.eachStageStarCntsDict["1006"]) > 0)
        {
            isLock = false;
        }
        m_shopItemDict[10].isLock = isLock;

        // reload ui
        m_curGrid.GetComponent<UIGrid>().Reposition();

        // scroll view reset
        for (int i = 0; i < m_page.Length; i++)
        {
            // Resets every page's scroll bar to the top, then refreshes affordability and the item
            // 1 and 2 swap.
            m_scrollView[i].verticalScrollBar.value = 0;
        }
        updateItemSt();
        updateList();
    }

    /// <summary>
    /// Item 2 only appears once item 1 is owned; the current grid is then repositioned, scrolled to
    /// 0 and its panel invalidated so the change shows at once.
    /// </summary>
    public void updateList()
    {
        //item1 & item2 special setting
        //once item1 is owned, item1 is hidden and item2 is shown
        if (globalObject.Instance.plInfo.ownShopItemList.Contains(1))
        {
            NGUITools.SetActive(m_shopItemDict[1].gameObject, false);
            NGUITools.SetActive(m_shopItemDict[2].gameObject, true);
        }
        else
        {
            NGUITools.SetActive(m_shopItemDict[1].gameObject, true);
            NGUITools.SetActive(m_shopItemDict[2].gameObject, false);
        }
        m_scrollView[m_curPage].transform.FindChild("grid").GetComponent<UIGrid>().Reposition();
        m_scrollView[m_curPage].verticalScrollBar.value = 0;
        if (null != m_scrollView[m_curPage].panel)
        {
            m_scrollView[m_curPage].panel.Invalidate(true);
        }
    }

    /// <summary>
    /// Refreshes the contents before showing the window; pageIdx must be 0 to 2. The visible page
    /// changes in setPage, which onToggleBtnPress calls for the first tab found on.
    /// </summary>
    public void showWgAndSetPage(int pageIdx)
    {
        init();
        NGUITools.SetActive(gameObject, true);
        m_btnTab[pageIdx].GetComponent<UIToggle>().value = true;
    }

    public void updateItemSt()
    {
        foreach (KeyValuePair<int, shopItem> item in m_shopItemDict)
        {
            item.Value.setIsEnoughBuy();
        }
    }

    //onBtn click
    public void onToggleBtnPress()
    {
        // Picks the first tab whose toggle is on; if none is on, the page stays the same.
        for (int i = 0; i < m_btnTab.Length; i++)
        {
            if (m_btnTab[i].GetComponent<UIToggle>().value)
            {
                setPage(i);
                break;
            }
        }
    }
    void setPage(int pageIdx)
    {
        m_curPage = pageIdx;
        m_curGrid = m_scrollView[m_curPage].transform.FindChild("grid");
        for (int i = 0; i < m_page.Length; i++)
        {
            if (m_curPage == i)
            {
                NGUITools.SetActive(m_page[i], true);
            }
            else
            {
                NGUITools.SetActive(m_page[i], false);
            }
        }
    }

    public void onScrollValueChange()
    {
        // With fewer than three children the arrows keep their state; Transform.childCount also
        // counts inactive, hidden items.
        if (m_curGrid.childCount < 3)
        {
            return;
        }

        float val = m_scrollView[m_curPage].verticalScrollBar.value;

        // A value below 0.1 shows only the down arrow and one above 0.9 only the up arrow;
        // anything in between, such as 0.5, shows both.
        if (val < (0 + 0.1f))
        {
            NGUITools.SetActive(m_upArrow, false);
            NGUITools.SetActive(m_downArrow, true);
        }
        else if (val > (1 - 0.1f))
        {
            NGUITools.SetActive(m_upArrow, true);
            NGUITools.SetActive(m_downArrow, false);
        }
        else
        {
            NGUITools.SetActive(m_upArrow, true);
            NGUITools.SetActive(m_downArrow, true);
        }
    }

    void onBtnClick(GameObject btn)
    {
        switch (btn.name)
        {
            //Close
            case "btnClose":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
                NGUITools.SetActive(gameObject, false);
                // Every item took its popup from the same Lobby_UI path, so each call closes that
                // one popup.
                foreach(var pair in m_shopItemDict)
                {
                    NGUITools.SetActive(pair.Value.shopConfirmWg, false);
                }
                break;
            case "btnIAPShop":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                globalObject.Instance.mainLobbyLogic.showIAPWidget();
                break;
        }
    }

    //tab button click sound
    void onTabBtnClick(GameObject btn)
    {
        globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
    }
    //tab change page
    public void changePage(int idx)
    {
        m_btnTab[idx].GetComponent<UIToggle>().value = true;
    }

    //teach use
    public GameObject getItemRoleSellInTeach()
    {
        // Gives the tutorial item 3's unlock button to point at.
        return m_shopItemDict[3].btnUnlock;
    }
}
