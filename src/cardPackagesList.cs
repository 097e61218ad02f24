/// <summary>
/// Describes the goods on sale. Each cardSellInfo is one sale entry: a package type or a single
/// card, its currency, display name and price. cardPackagesList holds the fixed catalogue and a
/// separate list of package icon sprite names. Both are public static arrays, built once and shared
/// by every reader.
/// </summary>
public class cardSellInfo
{
    public CURRENCY_TYPE currencyType;
    public CARDPACKAGE_TYPE packageType;
    /// <summary>
    /// Set only on SINGLE entries, where it gives the card's serial number. Package entries leave
    /// it at the default 0.
    /// </summary>
    public int cardSno;
    public string packageName;
    /// <summary>
    /// Price in the unit named by currencyType. Medal prices such as 1200 and pearl prices such as
    /// 2 share this unsigned field.
    /// </summary>
    public uint cost;
}

public class cardPackagesList
{
    /// <summary>
    /// Holds thirteen entries. Six are medal packages: the five basic types plus MIX_1. One is the
    /// pearl package SPEC_0, and six are pearl SINGLE cards, each with a cardSno. Entries are
    /// mutable objects, so a change to one is seen by every user of the array.
    /// </summary>
    public static cardSellInfo[] infos = new cardSellInfo[]{   
        new cardSellInfo(){currencyType = CURRENCY_TYPE.MEDAL,packageType = CARDPACKAGE_TYPE.MIX_0,  packageName = "綜合卡包", cost = 300},
        new cardSellInfo(){currencyType = CURRENCY_TYPE.MEDAL,packageType = CARDPACKAGE_TYPE.MANAGE_0,  packageName = "經營卡包", cost = 1200},
        new cardSellInfo(){currencyType = CURRENCY_TYPE.MEDAL,packageType = CARDPACKAGE_TYPE.ATTACK_0,  packageName = "陷害卡包", cost = 1000},
        new cardSellInfo(){currencyType = CURRENCY_TYPE.MEDAL,packageType = CARDPACKAGE_TYPE.DEFENCE_0,  packageName = "防禦卡包", cost = 800},
        new cardSellInfo(){currencyType = CURRENCY_TYPE.MEDAL,packageType = CARDPACKAGE_TYPE.MOVE_0,  packageName = "移動卡包", cost = 900},

        new cardSellInfo(){currencyType = CURRENCY_TYPE.MEDAL, packageType = CARDPACKAGE_TYPE.MIX_1, packageName = "高級綜合卡包", cost = 1500},
        new cardSellInfo(){currencyType = CURRENCY_TYPE.PEARL, packageType = CARDPACKAGE_TYPE.SPEC_0, packageName = "特殊卡包", cost = 3},

        new cardSellInfo(){currencyType = CURRENCY_TYPE.PEARL, packageType = CARDPACKAGE_TYPE.SINGLE,  cardSno = 1021, packageName = "金雞母", cost = 2},
        new cardSellInfo(){currencyType = CURRENCY_TYPE.PEARL, packageType = CARDPACKAGE_TYPE.SINGLE,  cardSno = 1023, packageName = "黃金招財貓", cost = 2},
        new cardSellInfo(){currencyType = CURRENCY_TYPE.PEARL, packageType = CARDPACKAGE_TYPE.SINGLE,  cardSno = 2023, packageName = "黑手部隊結盟", cost = 2},
        new cardSellInfo(){currencyType = CURRENCY_TYPE.PEARL, packageType = CARDPACKAGE_TYPE.SINGLE,  cardSno = 2024, packageName = "怒火燎原", cost = 2},
        new cardSellInfo(){currencyType = CURRENCY_TYPE.PEARL, packageType = CARDPACKAGE_TYPE.SINGLE,  cardSno = 3009, packageName = "逆轉之鏡", cost = 2},
        new cardSellInfo(){currencyType = CURRENCY_TYPE.PEARL, packageType = CARDPACKAGE_TYPE.SINGLE,  cardSno = 4012, packageName = "時空任意門", cost = 2},
        };

    /// <summary>
    /// Holds seven sprite names, ordered normal, manage, attack, defence, move, special, high
    /// class. infos lists MIX_1 before SPEC_0, while this list puts special before high class.
    /// </summary>
    public static string[] cpSpriteName = new string[]{    
        "lobby_stageinfo_cardpackageicon_normal",
        "lobby_stageinfo_cardpackageicon_manage",
        "lobby_stageinfo_cardpackageicon_attack",
        "lobby_stageinfo_cardpackageicon_defence",
        "lobby_stageinfo_cardpackageicon_move",
        "lobby_stageinfo_cardpackageicon_special",
        "lobby_stageinfo_cardpackageicon_highclass"};
}
