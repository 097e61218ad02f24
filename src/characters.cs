/// <summary>
/// Fixed table of the ten player-side characters, where each entry's idx equals its array position.
/// This matters because calculateLevel reads experience by idx. Every entry except the first starts
/// with skillAdd 13, the value calculateLevel computes for an empty potential list, ceil(100 / 8).
/// Entries with a defaultPotentialList rise above 13 once levels unlock zero-valued potentials.
/// Entry 0 has no default list, so its potential list stays empty.
/// </summary>
public class characters
{
    /// <summary>
    /// Each default list holds seven values, the most lv - 1 can reach at lv 8, so a top-level
    /// character unlocks its whole list. Entries idx 5 and 9 have no skill name or description,
    /// reuse modalName "character1" and copy idx 1's potential list. From idx 7 on, the sprite
    /// numbers run one ahead of idx (player_008 for idx 7). atlasIdx is 0 for idx 5, 7, 8 and 9 and
    /// 1 for the rest.
    /// </summary>
    public static characterInfo[] infos =
    {
        new characterInfo() { //system
            // The system entry leaves modalName, skillFrmSprite and defaultPotentialList unset, so
            // they stay null. calculateLevel would keep its potential list empty and replace
            // skillAdd 0 with 13.
            isPlayer = true, idx = 0, roleName = string.Empty, atlasIdx = 0,
            faceSpriteName = string.Empty, imgSpriteName = string.Empty,
                skillName = string.Empty, skillAdd = 0, skillDesc = string.Empty,
        },
        new characterInfo() {
            isPlayer = true, idx = 1, roleName = "偉客", modalName = "character1", atlasIdx = 1,
            skillFrmSprite = "player_001_head_shade", faceSpriteName = "player_001_head", imgSpriteName = "player_001_graphic",
                skillName = "浪子回頭", skillAdd = 13, skillDesc = "行動後進行建設後，還可以再走一次(前或後)3步的移動",
                defaultPotentialList = new System.Collections.Generic.List<int>(){0, 1, 6, 0, 2, 9, 0},
        },
         new characterInfo() {
            isPlayer = true, idx = 2, roleName = "潔依", modalName = "character2", atlasIdx = 1,
            skillFrmSprite = "player_002_head_shade", faceSpriteName = "player_002_head", imgSpriteName = "player_002_graphic",
                skillName = "女神的魅力", skillAdd = 13, skillDesc = "施用後，含自己的1步內共3格的人氣值x1.2倍，並補充一張經營卡",
                defaultPotentialList = new System.Collections.Generic.List<int>(){ 0, 6, 1, 5, 2, 0, 4 },
        },
        new characterInfo() {
            isPlayer = true, idx = 3, roleName = "坎恩", modalName = "character3", atlasIdx = 1,
            skillFrmSprite = "player_003_head_shade", faceSpriteName = "player_003_head", imgSpriteName = "player_003_graphic",
                skillName = "暴力斡旋法", skillAdd = 13, skillDesc = "施用後，購入資產的價格都以骰一顆骰子的折扣購入。\n交涉的場合可消去3個反對者",
                defaultPotentialList = new System.Collections.Generic.List<int>(){ 0, 3, 0, 8, 9, 0, 0 },
        },
        new characterInfo() {
            isPlayer = true, idx = 4, roleName = "郝友乾", modalName = "character4", atlasIdx = 1,
            skillFrmSprite = "player_004_head_shade", faceSpriteName = "player_004_head", imgSpriteName = "player_004_graphic",
                skillName = "控骰魔術", skillAdd = 13, skillDesc = "骰子轉動出數字後，在確定移動前可以使用，可以再骰三次",
                defaultPotentialList = new System.Collections.Generic.List<int>(){ 6, 0, 8, 5, 0, 4, 6 },
        },
        new characterInfo() {
            isPlayer = true, idx = 5, roleName = "妮可", modalName = "character1", atlasIdx = 0,
            skillFrmSprite = "player_005_head_shade", faceSpriteName = "player_005_head", imgSpriteName = "player_005_graphic",
                skillName = string.Empty, skillAdd = 13, skillDesc = string.Empty,
                defaultPotentialList = new System.Collections.Generic.List<int>(){0, 1, 6, 0, 2, 9, 0},
        },
        new characterInfo() {
            isPlayer = true, idx = 6, roleName = "馬‧卡龍", modalName = "character5", atlasIdx = 1,
            skillFrmSprite = "player_006_head_shade", faceSpriteName = "player_006_head", imgSpriteName = "player_006_graphic",
                skillName = "主菜上桌", skillAdd = 13, skillDesc = "行動後進行建設後，自動在下一格加蓋一棟已蓋過的店或擴建，\n不耗技術點",
                defaultPotentialList = new System.Collections.Generic.List<int>(){1, 4, 0, 8, 0, 1, 2},
        },
        new characterInfo() {
            isPlayer = true, idx = 7, roleName = "莉雪兒", modalName = "character6", atlasIdx = 0,
            skillFrmSprite = "player_008_head_shade", faceSpriteName = "player_008_head", imgSpriteName = "player_008_graphic",
                skillName = "拜金女王", skillAdd = 13, skillDesc = "施用後，於行動步數間的對手的店每間取得5技術點，\n此外的經過的格子各取得100的資金",
                defaultPotentialList = new System.Collections.Generic.List<int>(){ 2, 8, 0, 5, 8, 2, 0 },
        },
        new characterInfo() {
            isPlayer = true, idx = 8, roleName = "維洛", modalName = "character7", atlasIdx = 0,
            skillFrmSprite = "player_009_head_shade", faceSpriteName = "player_009_head", imgSpriteName = "player_009_graphic",
                skillName = "整了就跑", skillAdd = 13, skillDesc = "施用後馬上取得三張陷害卡，並且行動變成四個骰子一次，\n無法用行動卡",
                defaultPotentialList = new System.Collections.Generic.List<int>(){ 3, 9, 0, 3, 9, 0, 0 },
        },
        new characterInfo() {
            isPlayer = true, idx = 9, roleName = "繪夢", modalName = "character1", atlasIdx = 0,
            skillFrmSprite = "player_010_head_shade", faceSpriteName = "player_010_head", imgSpriteName = "player_010_graphic",
                skillName = string.Empty, skillAdd = 13, skillDesc = string.Empty,
                defaultPotentialList = new System.Collections.Generic.List<int>(){0, 1, 6, 0, 2, 9, 0},
        },
    };
}
