using UnityEngine;

/// <summary>
/// One stage: its map, rival, limits, pass texts and unlock reward. The tables are in maps.cs.
/// curStarCnts and finalTurn are filled while the stage is played.
/// </summary>
public class mapInfo{
	public uint mapId;
	public int unlockmapId = -1;		//過關後開啟的關卡, -1 = 無
	public MAP_TYPE type;
	public int stageLevel;				//過關獎勵表的索引
	public string mapName;
	public string modalName;			//地圖模型 (asset bundle)
	public string icon;
	public string[] lightmapFile;

	public int enemyIdx = -1;			//enemys.infos 索引, -1 = 隨機
	public int enemyRank;
	public int enemyOwnCards;
	public bool isBoss;
	public BUILDING_TYPE bdTypeMajor;
	public int baseCash;
	public int enemyBaseCash;
	public int initPopular;

	public uint turnsLimit;
	public uint finalTurn;

	public string passCondition;
	public string[] passConditionDesc1;
	public string passConditionDesc2;
	public string passConditionDesc3;	//三星條件, "無" = 沒有額外條件
	public string lbName;				//排行榜

	public int curStarCnts;
	public UNLOCK_TYPE curUnlockType;
	public int curUnlockSno;

	const string c_rankWinDesc = "遊戲內名次勝過對手";
	const string c_weekEarnDesc = "過關時周收益須超過";

	/// <summary>
	/// The stage's extra condition for the third star, as passConditionDesc3 states it: none
	/// ("無" or empty), an in-game rank ahead of the rival, or a weekly income above the amount
	/// written after "過關時周收益須超過". An unknown text counts as not finished.
	/// </summary>
	public bool isSpecialConditionFinish()
	{
		if (string.IsNullOrEmpty(passConditionDesc3) || passConditionDesc3 == "無")
			return true;

		roleBase self = globalObject.Instance.leadingRole;
		if (passConditionDesc3 == c_rankWinDesc)
		{
			if (self.otherRole == null)
				return true;
			return self.rankInGame > 0 && self.rankInGame < self.otherRole.rankInGame;
		}

		if (passConditionDesc3.StartsWith(c_weekEarnDesc))
		{
			int earn;
			if (int.TryParse(passConditionDesc3.Substring(c_weekEarnDesc.Length), out earn))
				return self.totalEarnCurWeek > earn;
		}
		return false;
	}
}
