/*
 * Shows one package for sale: icon, name, price with its currency icon, and a cannot-buy overlay.
 * init finds the children and must run before info is set, because the info setter fills every
 * display from the package. isCanBuy and isEnoughMoney both write the same flag, which
 * cardEquipTable reads before a purchase.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/cardPackageSellItem")]
public class cardPackageSellItem : MonoBehaviour
{
    UISprite m_cardImage;
    UILabel m_cardName;

    UISprite m_currencyImage;
    UILabel m_currencyValue;

    GameObject m_cardCannotBuyImg;

    BoxCollider m_btnCollider;

    cardSellInfo m_info;

    bool m_isCanBuy;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void init()
    {
        m_cardCannotBuyImg = transform.FindChild("cannotBuy").gameObject;
        m_cardImage = transform.FindChild("cardImg").GetComponent<UISprite>();
        m_cardName = transform.FindChild("cardName").GetComponent<UILabel>();

        m_currencyImage = transform.FindChild("currency").FindChild("system").GetComponent<UISprite>();
        m_currencyValue = transform.FindChild("currency").FindChild("value").GetComponent<UILabel>();

        m_btnCollider = transform.FindChild("bg").GetComponent<BoxCollider>();
        // Starts buyable, which hides the overlay found just above.
        isCanBuy = true;
    }

    //----------------
    // get,set
    //----------------
    public cardSellInfo info
    {
        get { return m_info; }
        set
        {
            m_info = value;
            // A currency other than MEDAL or PEARL keeps the previous icon.
            switch (m_info.currencyType)
            {
                case CURRENCY_TYPE.MEDAL:
                    m_currencyImage.spriteName = "lobby_icon_medal";
                    m_currencyImage.MakePixelPerfect();
                    break;
                case CURRENCY_TYPE.PEARL:
                    m_currencyImage.spriteName = "lobby_icon_pearl";
                    m_currencyImage.MakePixelPerfect();
                    break;
            }

            if (m_info.packageType != CARDPACKAGE_TYPE.SINGLE)
                m_cardImage.spriteName = cardPackagesList.cpSpriteName[(int)m_info.packageType];
            else
                m_cardImage.spriteName = "lobby_stageinfo_cardicon_" + m_info.cardSno.ToString();

            m_cardName.text = m_info.packageName;

            m_currencyValue.text = m_info.cost.ToString();
        }
    }

    public bool isCanBuy
    {
        get { return m_isCanBuy; }
        set
        {
            m_isCanBuy = value;
            NGUITools.SetActive(m_cardCannotBuyImg, !m_isCanBuy);
        }
    }

    public bool isEnoughMoney
    {
        // Write-only: sets the same flag and overlay as isCanBuy and colours the price white or
        // red, so whichever of the two is set last decides whether the item can be bought.
        set
        {
            m_isCanBuy = value;
            if (m_isCanBuy)
                m_currencyValue.color = Color.white;
            else
                m_currencyValue.color = Color.red;

            NGUITools.SetActive(m_cardCannotBuyImg, !value);
        }
    }

    public BoxCollider btnCollider
    {
        get { return m_btnCollider; }
    }
}
