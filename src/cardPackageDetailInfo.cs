/*
 * Fills and runs a popup listing the cards inside one sell package, with a detail panel for the
 * selected card. initChildObject must run first to find the child objects and, when isScale is
 * set, shrink the panels, the scroll clip region and the grid by 0.8. setPackageInfo rebuilds the
 * list from the package type, and ListReposition lays it out and resets scrolling; the caller
 * activates the popup between these two calls. Each list card reports selection to onCardSelect,
 * which fills the detail panel, and the close button deactivates the popup.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/cardPackageDetailInfo")]
public class cardPackageDetailInfo : MonoBehaviour
{
    GameObject m_listGrid;
    GameObject m_cardTmp;

    GameObject m_bigCard;
    GameObject m_btnClose;

    UILabel m_bigCardTitle;
    UILabel m_cardCntsNum;
    UILabel m_title;
    UILabel m_typeName;
    UILabel m_description;
    UILabel m_rankUnlock;

    UISprite m_cardPackageIcon;

    UIScrollView m_scrollView;

    public void initChildObject()
    {
        m_btnClose = transform.FindChild("rightDetailBG/btnClose").gameObject;
        globalObject.addUIEventListenerOnClick(m_btnClose, onBtnClick);

        m_cardTmp = transform.FindChild("listCardTmp").gameObject;
        m_cardCntsNum = transform.FindChild("leftListBG/cardCnts/num").GetComponent<UILabel>();
        m_title = transform.FindChild("leftListBG/title").GetComponent<UILabel>();

        m_bigCard = transform.FindChild("rightDetailBG/cardImg").gameObject;
        m_bigCardTitle = transform.FindChild("rightDetailBG/cardImg/cardname").GetComponent<UILabel>();
        m_typeName = transform.FindChild("rightDetailBG/info_typename/typename").GetComponent<UILabel>();
        m_description = transform.FindChild("rightDetailBG/info_description").GetComponent<UILabel>();
        m_rankUnlock = transform.FindChild("rightDetailBG/info_unlockRank").GetComponent<UILabel>();

        m_cardPackageIcon = transform.FindChild("leftListBG/cardPackageIcon").GetComponent<UISprite>();

        m_scrollView = transform.FindChild("cpd_scrollView").GetComponent<UIScrollView>();
        m_listGrid = transform.FindChild("cpd_scrollView/grid").gameObject;

        // Panels, scroll bar and grid all shrink by the same 0.8 factor, so the list still lines
        // up with its clip region.
        if (globalObject.Instance.isScale)
        {
            transform.FindChild("leftListBG").localScale = new Vector3(0.8f, 0.8f, 1);
            transform.FindChild("leftListBG").localPosition *= 0.8f;

            transform.FindChild("cpd_scroll Bar").localScale = new Vector3(0.8f, 0.8f, 1);
            transform.FindChild("cpd_scroll Bar").localPosition *= 0.8f;

            transform.FindChild("rightDetailBG").localScale = new Vector3(0.8f, 0.8f, 1);
            transform.FindChild("rightDetailBG").localPosition *= 0.8f;

            m_scrollView.gameObject.GetComponent<UIPanel>().baseClipRegion *= 0.8f;
            m_scrollView.transform.localPosition *= 0.8f;
            m_listGrid.GetComponent<UIGrid>().cellWidth *= 0.8f;
            m_listGrid.GetComponent<UIGrid>().cellHeight *= 0.8f;
            m_listGrid.transform.localPosition *= 0.8f;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setPackageInfo(cardSellInfo cpInfo)
    {
        System.Collections.Generic.List<int> nums = null;

        // Package types other than SINGLE index cpSpriteName by their enum value; a SINGLE uses
        // the card's own icon, named with its serial.
        if (cpInfo.packageType != CARDPACKAGE_TYPE.SINGLE)
            m_cardPackageIcon.spriteName = cardPackagesList.cpSpriteName[(int)cpInfo.packageType];
        else
            m_cardPackageIcon.spriteName = "lobby_stageinfo_cardicon_" + cpInfo.cardSno.ToString();

        m_title.text = cpInfo.packageName;

        // Each fixed package type reads its serial list from the player info, and SPEC_0 collects
        // the serial of every spec card. Any other type, SINGLE included, leaves nums null.
        switch (cpInfo.packageType)
        {
            case CARDPACKAGE_TYPE.MIX_0:
                nums = globalObject.Instance.plInfo.cardsInMixPackage;
                break;
            case CARDPACKAGE_TYPE.MANAGE_0:
                nums = globalObject.Instance.plInfo.cardsInManagePackage;
                break;
            case CARDPACKAGE_TYPE.ATTACK_0:
                nums = globalObject.Instance.plInfo.cardsInAttackPackage;
                break;
            case CARDPACKAGE_TYPE.DEFENCE_0:
                nums = globalObject.Instance.plInfo.cardsInDefencePackage;
                break;
            case CARDPACKAGE_TYPE.MOVE_0:
                nums = globalObject.Instance.plInfo.cardsInMovePackage;
                break;
            case CARDPACKAGE_TYPE.MIX_1:
                nums = globalObject.Instance.plInfo.cardsInMixPackage1;
                break;
            case CARDPACKAGE_TYPE.SPEC_0:
                nums = new System.Collections.Generic.List<int>();
                foreach (trickCardInfo info in trickCards.specCards)
                {
                    nums.Add(info.serNum);
                }
                break;
        }

        utilityFunc.deleteAllChild(m_listGrid.transform);

        // With no list, a SINGLE shows just its own card and other types show an empty list.
        if (nums != null)
        {
            foreach (int num in nums)
                addCardToListGrid(num);
        }
        else
        {
            if (cpInfo.packageType == CARDPACKAGE_TYPE.SINGLE)
                addCardToListGrid(cpInfo.cardSno);
        }

        // The count comes from the grid's children rather than from nums.
        m_cardCntsNum.text = m_listGrid.transform.childCount.ToString();
    }

    /// <summary>
    /// Adds one list card for a serial; the first card added is toggled on.
    /// </summary>
    void addCardToListGrid(int cardSno)
    {
        GameObject newCard = NGUITools.AddChild(m_listGrid, m_cardTmp);
        // 0.62 is about the normal 0.78 times the 0.8 screen factor (0.78 × 0.8 = 0.624).
        if (globalObject.Instance.isScale)
            newCard.transform.localScale = new Vector3(0.62f, 0.62f, 1);
        else
            newCard.transform.localScale = new Vector3(0.78f, 0.78f, 1);

        newCard.name = "tcard_" + cardSno.ToString();
        newCard.GetComponent<listCard>().initChildObject();
        newCard.GetComponent<listCard>().cardInfo = trickCardLogic.getTrickCardInfo(cardSno);
        newCard.GetComponent<listCard>().OnCardSelect = onCardSelect;
        NGUITools.SetActive(newCard, true);

        if (m_listGrid.transform.childCount == 1)
            newCard.GetComponent<UIToggle>().value = true;

        // Cards the player can't get are dimmed to 40% grey at 80% alpha; spec cards are never
        // dimmed.
        if (newCard.GetComponent<listCard>().cardInfo.type != TRICK_CARD_TYPE.SPEC && !globalObject.Instance.plInfo.cardsCanGet.Contains(cardSno))
            newCard.GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f, 0.8f);
    }

    /// <summary>
    /// Call after setPackageInfo: lays out the new cards and scrolls back to the start.
    /// </summary>
    public void ListReposition()
    {
        m_listGrid.GetComponent<UIGrid>().Reposition();
        m_scrollView.ResetPosition();
    }

    void onBtnClick(GameObject btn)
    {
        globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
        NGUITools.SetActive(gameObject, false);
    }

    void onCardSelect(trickCardInfo tcardInfo)
    {
        m_bigCard.GetComponent<UISprite>().spriteName = "trickcard_" + tcardInfo.serNum.ToString();
        m_bigCardTitle.text = tcardInfo.title;
        m_typeName.text = trickCardInfo.getTypeName(tcardInfo.type);
        m_description.text = tcardInfo.desc;
        // unlockRank is shown one higher, e.g. 2 appears as RANK3.
        m_rankUnlock.text = "RANK" + (tcardInfo.unlockRank + 1).ToString() + "可解鎖";
    }
}
