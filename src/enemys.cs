/// <summary>
/// Table of opponent characters, built from the same characterInfo type as the player table, with
/// isPlayer false and idx running from 1000 to 1007 in array order. No entry sets
/// defaultPotentialList or skillFrmSprite. If calculateLevel runs, each entry ends with an empty
/// potential list and skillAdd 13, replacing the 10, 15 or 18 stored here.
/// </summary>
public class enemys
{
    /// <summary>
    /// Entries 1004, 1006 and 1007 reuse the model and sprites of player idx 6, 7 and 8 under their
    /// own idx, with skillAdd 13, 15 and 18. The skillDesc of 1004 and 1006 differs from the player
    /// version's text. Entry 1005 uses player_007 sprites, which no player entry uses.
    /// </summary>
    public static characterInfo[] infos =
    {
        new characterInfo() { //system
            // System placeholder at idx 1000, mirroring idx 0 in the player table.
            isPlayer = false, idx = 1000, roleName = string.Empty, atlasIdx = 0,
                faceSpriteName = string.Empty, imgSpriteName = string.Empty,
                skillName = string.Empty, skillAdd = 0, skillDesc = string.Empty,
        },

        new characterInfo() {
            isPlayer = false, idx = 1001, roleName = "大塊頭‧賈克特", modalName = "enemy001", atlasIdx = 1,
                faceSpriteName = "NPC_001_head", imgSpriteName = "NPC_001_graphic",
                skillName = string.Empty, skillAdd = 10, skillDesc = string.Empty,
        },
        new characterInfo() {
            isPlayer = false, idx = 1002, roleName = "鐵公雞‧丹尼斯", modalName = "enemy002", atlasIdx = 1,
                faceSpriteName = "NPC_002_head", imgSpriteName = "NPC_002_graphic",
                skillName = string.Empty, skillAdd = 10, skillDesc = string.Empty,
        },
        new characterInfo() {
            isPlayer = false, idx = 1003, roleName = "山寨王‧彭派", modalName = "enemy003", atlasIdx = 1,
                faceSpriteName = "NPC_003_head", imgSpriteName = "NPC_003_graphic",
                skillName = string.Empty, skillAdd = 10, skillDesc = string.Empty,
        },
         new characterInfo() {
            isPlayer = false, idx = 1004, roleName = "馬‧卡龍", modalName = "character5", atlasIdx = 1,
            faceSpriteName = "player_006_head", imgSpriteName = "player_006_graphic",
            skillName = "主菜上桌", skillAdd = 13, skillDesc = "行動結束後，自動在下一格加蓋一棟已蓋過的餐飲類店或擴建，\n不耗技術點",
        },
        new characterInfo() {
            isPlayer = false, idx = 1005, roleName = "惡德社長‧吉米", modalName = "enemy004", atlasIdx = 0,
                faceSpriteName = "player_007_head", imgSpriteName = "player_007_graphic",
                skillName = "不擇手段", skillAdd = 13, skillDesc = "施用後無法用行動卡，\n行動後如果是我方建物可以自動擴建，對手建物交涉可讓反對者減半",
        },
        new characterInfo() {
            isPlayer = false, idx = 1006, roleName = "莉雪兒", modalName = "character6", atlasIdx = 0,
            faceSpriteName = "player_008_head", imgSpriteName = "player_008_graphic",
            skillName = "拜金女王", skillAdd = 15, skillDesc = "施用後，於行動步數間的對手的店每間取得5技術點，\n此外的經過的格子各取得50的資金",
        },
        new characterInfo() {
            isPlayer = false, idx = 1007, roleName = "維洛", modalName = "character7", atlasIdx = 0,
            faceSpriteName = "player_009_head", imgSpriteName = "player_009_graphic",
            skillName = "整了就跑", skillAdd = 18, skillDesc = "施用後馬上取得三張陷害卡，並且行動變成四個骰子一次，\n無法用行動卡",
        },
    };
}
