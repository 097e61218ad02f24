/*
 * Describes one trick card and builds a shared catalogue of them. Until initAllCardInBox runs,
 * allTrickCardsDictionary is null. Its first call walks the manage, attack, defence and move lists
 * of trickCards, sets each card's unlockRank from playerInfo.unlockCardNum, and files the card
 * under its serNum. The copy constructor makes a separate instance from a catalogue entry, and
 * getTypeName maps a card type to its label in typeName.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[SerializeField]
public class trickCardInfo
{
    public TRICK_CARD_TYPE  type;//是哪一種手段卡？
    public int              serNum;//編號
    public string           title;//ㄊㄧㄠㄊㄧㄠ
    public int              star;//有幾顆星（數字）
    public bool             passive;//是不是被動式技能
    public string           desc;//說明
    public int              effectRnds;//該手段卡的效果會持續幾回合
    public int              passRnds = 0;//過到第幾回合啦
    public int              bufNum;//效果編號
    /// <summary>
    /// Defaults to 1f in the parameterless constructor, a neutral factor when nothing sets it.
    /// </summary>
    public float            bufMutiple;//效果倍率
    public int              bufStackNum;//效果層數
    public string           bufIconName;//ＢＵＦＦ圖示名稱
    public string           tipInfo1;//玩家看到這張卡片時該有的提示
    public string           tipInfo2;//玩家看到這張卡片時該有的提示
    /// <summary>
    /// Set only by findUnlockRank while the catalogue is built; the copy constructor does not carry
    /// it over, so copies hold 0.
    /// </summary>
    public int unlockRank;//解鎖的排名

    /// <summary>
    /// Holds the same objects as the trickCards lists, not copies, so findUnlockRank's writes show
    /// in both.
    /// </summary>
    public static Dictionary<int, trickCardInfo> allTrickCardsDictionary;//所有卡片字典(以卡片編號為KEY)

    public bool isNewUnlock;

    public trickCardInfo()
    {
        passRnds = 0;
        bufStackNum = 0;
        bufNum = 0;
        bufMutiple = 1f;
        tipInfo1 = string.Empty;
        tipInfo2 = string.Empty;
    }

    /// <summary>
    /// Copies the descriptive fields but resets passRnds to 0 and leaves unlockRank and isNewUnlock
    /// at their defaults. A copy made from a card three rounds into its effect therefore starts
    /// again at round 0.
    /// </summary>
    public trickCardInfo(trickCardInfo srcTrickCard)
    {
        passRnds = 0;
        type        = srcTrickCard.type;
        serNum      = srcTrickCard.serNum;
        title       = srcTrickCard.title;
        star        = srcTrickCard.star;
        passive     = srcTrickCard.passive;
        desc        = srcTrickCard.desc;
        effectRnds  = srcTrickCard.effectRnds;
        bufNum      = srcTrickCard.bufNum;
        bufMutiple  = srcTrickCard.bufMutiple;
        bufStackNum = srcTrickCard.bufStackNum;
        tipInfo1    = srcTrickCard.tipInfo1;
        tipInfo2    = srcTrickCard.tipInfo2;
        bufIconName = srcTrickCard.bufIconName;
    }

    /// <summary>
    /// Index order must match getTypeName: 0 manage, 1 attack, 2 defence, 3 move, 4 special.
    /// </summary>
    public static string[] typeName = {
        "經營",
        "陷害",
        "防禦",
        "移動",
        "特殊"
    };

    //讀取卡片腳本中的卡片資料
    public static void initAllCardInBox()
    {
        // The build runs only once, so later calls do nothing and miss any later change to the
        // trickCards lists. Dictionary.Add throws ArgumentException if two cards, even in
        // different lists, share a serNum.
        if(allTrickCardsDictionary == null)
        {
            allTrickCardsDictionary = new Dictionary<int, trickCardInfo>();

            foreach(trickCardInfo tem in trickCards.manageCards)
            {
                findUnlockRank(tem);
                allTrickCardsDictionary.Add(tem.serNum, tem);
            }

            foreach(trickCardInfo tem in trickCards.attackCards)
            {
                findUnlockRank(tem);
                allTrickCardsDictionary.Add(tem.serNum, tem);
            }

            foreach(trickCardInfo tem in trickCards.defenceCards)
            {
                findUnlockRank(tem);
                allTrickCardsDictionary.Add(tem.serNum, tem);
            }

            foreach(trickCardInfo tem in trickCards.moveCards)
            {
                findUnlockRank(tem);
                allTrickCardsDictionary.Add(tem.serNum, tem);
            }
        }
    }

    //尋找卡片可以解鎖的排名
    private static void findUnlockRank(trickCardInfo info)
    {
        // Checks every rank, and a later match overwrites an earlier one. A card listed in
        // unlockCardNum[2] and [5] ends with unlockRank 5; a card listed nowhere keeps its current
        // value.
        for(int i = 0; i < playerInfo.unlockCardNum.Length; i++)
        {
            if(playerInfo.unlockCardNum[i].Contains(info.serNum))
            {
                info.unlockRank = i;
            }
        }
    }

    //取得卡片類型的名稱
    public static string getTypeName(TRICK_CARD_TYPE cdtype)
    {
        switch(cdtype)
        {
            case TRICK_CARD_TYPE.MANAGE:
                return typeName[0];
                    
            case TRICK_CARD_TYPE.ATTACK:
                return typeName[1];
                    
            case TRICK_CARD_TYPE.DEFENCE:
                return typeName[2];
                    
            case TRICK_CARD_TYPE.MOVE:
                return typeName[3];

            case TRICK_CARD_TYPE.SPEC:
                return typeName[4];

            // Any value outside the five cases, such as a cast integer, returns an empty string
            // instead of throwing.
            default:
                return string.Empty;
        }
    }
}
