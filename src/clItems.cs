/*
 * Holds the fixed table of all 30 achievements (idx 0 to 29), grouped by the match code that
 * finishes them. Three groups are chains linked by unlockIdx: 0→1→2→3→4, 5→6→7→8→9 and 10→11→12.
 * Only the head of each chain is isInit. The ten later links stay hidden until the link before
 * them is earned. Each chain ends with a pearl reward, and its earlier links pay medals. For
 * example, chain 0 pays 100+200+300+400 = 1000 medals, then 2 pearls. Entries 13 to 29 have
 * unlockIdx 0 and unlock nothing. Because unlockIdx 0 means "none", no entry can unlock entry 0.
 */
using UnityEngine;

/// <summary>
/// The achievement table. The entry at index i has idx i: the match code finishes them by index
/// (roleBase, tileBlock, destinyLogic, gameScnLogic.CardDealAndUse). Entries with isInit are listed on a new
/// save; the others stay hidden until the entry whose unlockIdx names them has been earned.
/// playerInfo.initLoadPlayerData sets their state from the save.
/// </summary>
public static class clItems
{
	/// <summary>
	/// The match code reaches entries by position, so inserting or reordering entries changes which
	/// achievement a condition finishes. Each idx must stay equal to its index. The entries are
	/// shared, mutable objects: onConditionFinish and rewardTake change their state and stateTmp in
	/// place. Texts 17 to 20 build in the GOALS_CNTS constants, so changing a goal also changes its
	/// wording. Any rewardType other than PEARL pays medals in rewardTake.
	/// </summary>
	public static achievementItemInfo[] infos = new achievementItemInfo[]
	{
		//連鎖店 roleBase.checkBuildingChains
		new achievementItemInfo(){ idx = 0, isInit = true, unlockIdx = 1, title = "連鎖店", content = "同一種建物開了三間，達成連鎖店。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 100 },
		new achievementItemInfo(){ idx = 1, isInit = false, unlockIdx = 2, title = "連鎖店 5間", content = "同一種建物開到5間。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 200 },
		new achievementItemInfo(){ idx = 2, isInit = false, unlockIdx = 3, title = "連鎖店 7間", content = "同一種建物開到7間。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 300 },
		new achievementItemInfo(){ idx = 3, isInit = false, unlockIdx = 4, title = "連鎖店 9間", content = "同一種建物開到9間。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 400 },
		new achievementItemInfo(){ idx = 4, isInit = false, unlockIdx = 0, title = "連鎖店 10間", content = "同一種建物開到10間。",
			rewardType = CURRENCY_TYPE.PEARL, rewardCnt = 2 },

		//資源獨佔 tileBlock
		new achievementItemInfo(){ idx = 5, isInit = true, unlockIdx = 6, title = "資源獨佔", content = "達成1個資源獨佔。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 100 },
		new achievementItemInfo(){ idx = 6, isInit = false, unlockIdx = 7, title = "資源獨佔 2個", content = "同時達成2個資源獨佔。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 200 },
		new achievementItemInfo(){ idx = 7, isInit = false, unlockIdx = 8, title = "資源獨佔 3個", content = "同時達成3個資源獨佔。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 300 },
		new achievementItemInfo(){ idx = 8, isInit = false, unlockIdx = 9, title = "資源獨佔 4個", content = "同時達成4個資源獨佔。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 400 },
		new achievementItemInfo(){ idx = 9, isInit = false, unlockIdx = 0, title = "資源獨佔 5個", content = "同時達成5個資源獨佔。",
			rewardType = CURRENCY_TYPE.PEARL, rewardCnt = 2 },

		//關係企業 roleBase
		new achievementItemInfo(){ idx = 10, isInit = true, unlockIdx = 11, title = "關係企業", content = "在1條街達成關係企業。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 150 },
		new achievementItemInfo(){ idx = 11, isInit = false, unlockIdx = 12, title = "關係企業 2條街", content = "同時在2條街達成關係企業。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 300 },
		new achievementItemInfo(){ idx = 12, isInit = false, unlockIdx = 0, title = "關係企業 3條街", content = "同時在3條街達成關係企業。",
			rewardType = CURRENCY_TYPE.PEARL, rewardCnt = 3 },

		//壟斷 tileBlock
		new achievementItemInfo(){ idx = 13, isInit = true, unlockIdx = 0, title = "餐飲類壟斷", content = "達成餐飲類壟斷。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 200 },
		new achievementItemInfo(){ idx = 14, isInit = true, unlockIdx = 0, title = "服務類壟斷", content = "達成服務類壟斷。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 200 },
		new achievementItemInfo(){ idx = 15, isInit = true, unlockIdx = 0, title = "物流類壟斷", content = "達成物流類壟斷。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 200 },
		new achievementItemInfo(){ idx = 16, isInit = true, unlockIdx = 0, title = "生產類壟斷", content = "達成生產類壟斷。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 200 },

		//道具卡使用次數 gameScnLogic.CardDealAndUse (ACHIEVELISTID / GOALS_CNTS)
		new achievementItemInfo(){ idx = 17, isInit = true, unlockIdx = 0, title = "攻擊專家", content = "一場內使用" + GOALS_CNTS.NICE_TRICKS_GOAL + "張攻擊卡。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 150 },
		new achievementItemInfo(){ idx = 18, isInit = true, unlockIdx = 0, title = "經營專家", content = "一場內使用" + GOALS_CNTS.MANAGE_TRICKS_GOAL + "張經營卡。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 150 },
		new achievementItemInfo(){ idx = 19, isInit = true, unlockIdx = 0, title = "移動專家", content = "一場內使用" + GOALS_CNTS.MOVE_TRICKS_GOAL + "張移動卡。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 150 },
		new achievementItemInfo(){ idx = 20, isInit = true, unlockIdx = 0, title = "防禦專家", content = "一場內使用" + GOALS_CNTS.DEFENCE_TRICKS_GOAL + "張防禦卡。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 150 },

		//命運 destinyLogic (destinyCards serNum)
		new achievementItemInfo(){ idx = 21, isInit = true, unlockIdx = 0, title = "三度車禍", content = "一場內遇到3次「發生車禍」。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 100 },
		//不動產 tileBlock
		new achievementItemInfo(){ idx = 22, isInit = true, unlockIdx = 0, title = "不動產大亨", content = "擁有5間不動產類建物。",
			rewardType = CURRENCY_TYPE.PEARL, rewardCnt = 2 },
		new achievementItemInfo(){ idx = 23, isInit = true, unlockIdx = 0, title = "祝融肆虐", content = "遇到「祝融肆虐」。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 100 },
		new achievementItemInfo(){ idx = 24, isInit = true, unlockIdx = 0, title = "大水氾濫", content = "遇到「大水氾濫」。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 100 },
		new achievementItemInfo(){ idx = 25, isInit = true, unlockIdx = 0, title = "風災侵害", content = "遇到「風災侵害」。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 100 },
		new achievementItemInfo(){ idx = 26, isInit = true, unlockIdx = 0, title = "地牛翻身", content = "遇到「地牛翻身」。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 100 },
		new achievementItemInfo(){ idx = 27, isInit = true, unlockIdx = 0, title = "好人好事", content = "一場內遇到「十大青年楷模」、「拾金不昧」和「路見不平」。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 300 },
		new achievementItemInfo(){ idx = 28, isInit = true, unlockIdx = 0, title = "外星人綁架", content = "遇到「被外星人綁架」。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 200 },
		new achievementItemInfo(){ idx = 29, isInit = true, unlockIdx = 0, title = "流星砸中", content = "遇到「被流星砸中」。",
			rewardType = CURRENCY_TYPE.MEDAL, rewardCnt = 200 },
	};
}
