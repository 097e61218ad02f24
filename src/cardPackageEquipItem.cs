/*
 * Displays an equip slot's package icon, picked by package type the same way as the shop, and
 * hides it when info is set to null. init must run first, because the info setter uses the image
 * it finds.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/cardPackageEquipItem")]
public class cardPackageEquipItem : MonoBehaviour
{
    UISprite m_cardpackageImg;

    cardSellInfo m_info;
    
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
        m_cardpackageImg = transform.FindChild("cardIn").GetComponent<UISprite>();
    }

    //------------
    //get set
    //------------
    public cardSellInfo info
    {
        get { return m_info; }
        set
        {
            m_info = value;
            // Null empties the slot visually; the slot's collider is switched by cardEquipTable.
            if (m_info == null)
            {
                NGUITools.SetActive(m_cardpackageImg.gameObject, false);
            }
            else
            {
                if (m_info.packageType != CARDPACKAGE_TYPE.SINGLE)
                    m_cardpackageImg.spriteName = cardPackagesList.cpSpriteName[(int)m_info.packageType];
                else
                    m_cardpackageImg.spriteName = "lobby_stageinfo_cardicon_" + m_info.cardSno.ToString();
                NGUITools.SetActive(m_cardpackageImg.gameObject, true);
            }
        }
    }
}
