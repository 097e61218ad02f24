/*
 * Describes one character and derives its level, unlocked potentials and skillAdd from the
 * experience in globalObject.Instance.plInfo.characterExpList at position idx. lv, potentialList
 * and skillAdd keep whatever the last calculateLevel call produced, so the call must follow any
 * change to that experience or to defaultPotentialList.
 */
using System.Collections.Generic;
using UnityEngine;

public class characterInfo
{
    public int idx;
    public string modalName;
    public string roleName;
    public int atlasIdx;
    public string faceSpriteName;
    public string imgSpriteName;
    public string skillFrmSprite;
    public string skillName;
    public int skillAdd;        //行動力提升
    public string skillDesc;

    public bool isPlayer;
    public int lv;
    public List<int> potentialList; //潛力
    public List<int> defaultPotentialList;

    public characterInfo()
    {
        potentialList = new List<int>();
    }

    public static readonly string[] potentialIcon =
    {
        "Chara_ability_SCD_1",
        "Chara_ability_catering_1",
        "Chara_ability_service_1",
        "Chara_ability_logistics_1",
        "Chara_ability_produce_1",
        "Chara_ability_charming",
        "Chara_ability_visitor3up",
        "Chara_ability_visitor3down",
        "Chara_ability_tec_1",
        "Chara_ability_bargain"
    };

    public static readonly uint[] levelsNeedExp =
    {
        0, 150, 450, 900, 1500, 2250, 3150, 4500
    };

    /// <summary>計算等級及潛力
    /// </summary>
    public void calculateLevel()
    {
        #region 計算等級
        // Scans thresholds from the highest down. With 1000 exp, 4500 through 1500 fail and 900 at
        // index 3 passes, giving lv 4.
        for (int i = levelsNeedExp.Length - 1; i > -1; i--)
        {
            if (globalObject.Instance.plInfo.characterExpList[idx] >= levelsNeedExp[i])
            {
                lv = i + 1;
                if (lv > 8) { lv = 8; }
                break;
            }
        }
        #endregion

        #region 潛力
        potentialList = new List<int>();
        if (defaultPotentialList != null)
        {
            // Unlocks the first lv - 1 defaults, so lv 1 unlocks none and lv 4 unlocks three.
            for (int i = 0; i < lv - 1; i++)
            {
                potentialList.Add(defaultPotentialList[i]);
            }
        }
        #endregion

        // In the editor every default potential is unlocked, whatever the level.
        if (Application.isEditor)
        {
            potentialList = new List<int>();
            if (defaultPotentialList != null)
            {
                potentialList.AddRange(defaultPotentialList);
            }
        }

        int lessCount = 8;
        foreach (var pot in potentialList)
        {
            if (pot == 0) { lessCount--; }
        }
        // Each zero potential lowers the divisor. An empty list gives ceil(100 / 8) = 13; the full
        // list {0,1,6,0,2,9,0}, with three zeros, gives ceil(100 / 5) = 20.
        skillAdd = Mathf.CeilToInt(100f / lessCount);
    }
}
