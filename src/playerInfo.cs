/*
 * Holds one player's progress (rank, experience, currencies, owned buildings, cards and
 * characters, star counts per stage, achievements, login streak) and rebuilds it from a
 * cloudSaveData record. initLoadPlayerData has to run before most other members, because it
 * creates the lists and the stage dictionary that unlockNextMapstage, setCurStageStarCnts and
 * checkItemUnlockAndSave read and change. Rank is derived from experience through ranksNeedExp,
 * and a rank r grants every row 0..r-1 of unlockBuildingNum and unlockCardNum. Stage progress is
 * kept as string star counts keyed by the map id as a string. Saving goes through PlayerPrefs and,
 * outside the editor, a cloud save.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class playerInfo
{
	public string nickname;
	public int rank;
	public int rankShow;
	public int plSelRoleIdx;
	public uint selfOrder;
	public uint curHighScore;
	public int lastcharacterExp;
	public bool isReach30;
	public int[] totalOpenStage;
	public int[] totalPassStage;
	
	/// <summary>
	/// Experience threshold for each rank: index i is the minimum exp for rank i+1. Example: exp
	/// 400 passes 374 at index 2 but not 1032, so the rank is 3.
	/// </summary>
	public static readonly uint[] ranksNeedExp = {0,66,374,1032,2119,3702,5841,8587,11990,16096,20947,
		26583,33042,40363,48578,57723,67830,78931,91055,104234,118495,133867,150377,168052,186919,207002,228328,250920,274802,300000};
	/// <summary>
	/// Buildings granted per rank: row r-1 belongs to rank r. Row 0 is also the starting set used
	/// when a save has no buildings. There are 30 rows, matching the 30 thresholds.
	/// </summary>
	public static readonly int[][] unlockBuildingNum = {new int[]{1001,1002,1003,2001,2002,2003,3001,3002,3003,4001,4002,4003},
														new int[]{},new int[]{1004},new int[]{},new int[]{4004},new int[]{},new int[]{},new int[]{3005},new int[]{},new int[]{},new int[]{1006},new int[]{},
														new int[]{},new int[]{2005},new int[]{},new int[]{},new int[]{},new int[]{1007},new int[]{},new int[]{3006},new int[]{},new int[]{},new int[]{4007},new int[]{},
														new int[]{},new int[]{2006},new int[]{},new int[]{},new int[]{},new int[]{}};
	/// <summary>
	/// Cards made obtainable per rank, indexed like unlockBuildingNum. Row 0 is the default
	/// cardsCanGet for a save that has none.
	/// </summary>
	public static readonly List<int>[] unlockCardNum = {new List<int>{1001,1002,1003,1007,1011,1012,1013,1022,2001,2002,2005,2007,2011,2015,2018,3001,3002,3008,3010,
															4001,4003,4006,4008,4010,4013,5001,5002,5003,5004,5005,5006},
														new List<int>{1004,2010,3003},new List<int>{1006,2006},new List<int>{1005,1008,2008},new List<int>{4005,4007,4009},
														new List<int>{1014,2012,4002},new List<int>{1009,2003,3004},new List<int>{1015,2014},new List<int>{2016,3006,4014},new List<int>{1010,2009,4004},
														new List<int>{3007},new List<int>{1016,2013,4011},new List<int>{1017,2017},new List<int>{1018,2022},new List<int>{1019,2004},new List<int>{2019,3005},
														new List<int>{1020},new List<int>{2021},new List<int>{1021},new List<int>{},new List<int>{2020},new List<int>{3009},new List<int>{},new List<int>{1023}, new List<int>{4012},
														new List<int>{}, new List<int>{2023}, new List<int>{}, new List<int>{2024}, new List<int>{}};

	
	/// <summary>
	/// Card slot count. The setter caps it at 8, and initLoadPlayerData raises it to at least 5, so
	/// after loading it lies in 5..8.
	/// </summary>
	public int cardsOwnMaxCnts {
		get{
			return m_cardsOwnMaxCnts.encInt;
		}
		set{
			if(value>8)value=8;
			m_cardsOwnMaxCnts.encInt = value;
		}
	}

	public int medalCnts {
		get{
			return m_medalCnts.encInt;
		}
		set{
			m_medalCnts.encInt = value;
		}
	}

	public int pearlCnts {
		get{
			return m_pearlCnts.encInt;
		}
		set{
			m_pearlCnts.encInt = value;
		}
	}

	public uint exp {
		get{
			return m_exp.encUint;
		}
		set{
			m_exp.encUint = value;
		}
	}

	/// <summary>
	/// Backing stores for the properties above; their values are read and written only through
	/// encInt/encUint.
	/// </summary>
	private encryptionValue m_cardsOwnMaxCnts;
	private encryptionValue m_medalCnts;
	private encryptionValue m_pearlCnts;
	public encryptionValue m_exp;
	
	public roleUser leadingRole;
	
	
	/// <summary>
	/// Key is the map id in decimal, value is the star count as a string. "-1" marks a stage that
	/// has been opened but has no recorded result, "0" a stage that was played without earning
	/// stars.
	/// </summary>
	public Dictionary<string,string> eachStageStarCntsDict;


	/// <summary>
	/// Like most collections here, this stays null until initLoadPlayerData runs.
	/// </summary>
	public List<int> ownBuildingList;

	public List<cardSellInfo> cardPackageBuyed;

	public List<int> cardsInMixPackage;
	public List<int> cardsInManagePackage;
	public List<int> cardsInAttackPackage;
	public List<int> cardsInDefencePackage;
	public List<int> cardsInMovePackage;
	public List<int> cardsInMixPackage1;
	public List<int> cardsCanGet;

	public List<unlockItem> unlockItemListByRank;
	public List<unlockItem> unlockItemListByStars;
	public List<int> collectNewBuildingNumList;


	public Dictionary<int,achievementItemInfo> achievementItemStateDict;
	public List<int> achievementItemIdxInGame;
	public List<int> ownShopItemList;

	public List<int> ownCharacterIdxList;
	public List<int> characterExpList;


	public System.DateTime lastLoginDate;
	public int loginTimes;

	public bool m_isInitLoad;
	
	/// <summary>
	/// Only the card package lists, the stage totals and achievementItemIdxInGame are created here.
	/// The rest waits for initLoadPlayerData.
	/// </summary>
	public playerInfo()
	{
		rank = 0;
		selfOrder = 0;
		
		m_cardsOwnMaxCnts = new encryptionValue(0);
		m_medalCnts = new encryptionValue(0);
		m_pearlCnts = new encryptionValue(0);
		m_exp = new encryptionValue(0);
		
		
		cardPackageBuyed = new List<cardSellInfo>();

		cardsInMixPackage = new List<int>();
		cardsInMixPackage1 = new List<int>();
		cardsInManagePackage = new List<int>();
		cardsInAttackPackage = new List<int>();
		cardsInDefencePackage = new List<int>();
		cardsInMovePackage = new List<int>();


		totalOpenStage = new int[3];
		totalPassStage = new int[3];

		// Each of the four card categories is filtered the same way: cards of star 3 or lower go
		// into their category list, stars 1–2 also go into cardsInMixPackage, and stars 2–3 go
		// into cardsInMixPackage1. A star-2 card lands in both mix lists, and star 4 or higher is
		// left out everywhere.
		foreach(trickCardInfo item in trickCards.manageCards){
			if(item.star <= 3)
			{
				if(item.star < 3)
				{
					cardsInMixPackage.Add(item.serNum);
				}
				if(item.star > 1)
				{
					cardsInMixPackage1.Add(item.serNum);
				}
				cardsInManagePackage.Add(item.serNum);	
			}
		}
		foreach(trickCardInfo item in trickCards.attackCards){
			if(item.star <= 3)
			{
				if(item.star < 3)
				{
					cardsInMixPackage.Add(item.serNum);				
				}
				if(item.star > 1)
				{
					cardsInMixPackage1.Add(item.serNum);
				}
				cardsInAttackPackage.Add(item.serNum);	
			}
		}	
		foreach(trickCardInfo item in trickCards.defenceCards){
			if(item.star <= 3)
			{
				if(item.star < 3)
				{
					cardsInMixPackage.Add(item.serNum);					
				}
				if(item.star > 1)
				{
					cardsInMixPackage1.Add(item.serNum);
				}
				cardsInDefencePackage.Add(item.serNum);	
			}
		}	
		foreach(trickCardInfo item in trickCards.moveCards){
			if(item.star <= 3)
			{
				if(item.star < 3)
				{
					cardsInMixPackage.Add(item.serNum);					
				}
				if(item.star > 1)
				{
					cardsInMixPackage1.Add(item.serNum);
				}
				cardsInMovePackage.Add(item.serNum);	
			}
		}	

		achievementItemIdxInGame = new List<int>();
		
		m_isInitLoad = false;
	}



	/// <summary>
	/// Pearls still spendable: the owned total minus what globalObject has recorded as spent.
	/// </summary>
	public int getPearlCntsCanUse()
	{
		return pearlCnts - globalObject.Instance.pearlSpendCnts;
	}

	public int getMedalCntsCanUse()
	{
		return medalCnts - globalObject.Instance.medalSpendCnts;
	}
	
	/// <summary>
	/// Copies the save into this object, fills in defaults for anything missing, opens the stages
	/// the player should have, and updates the login streak. It finishes by setting m_isInitLoad.
	/// </summary>
	public void initLoadPlayerData(cloudSaveData csd)
	{
		trickCardInfo.initAllCardInBox();

		
		globalObject.dataSno = csd.dataIdx;
		

		// A saved isPassTeachMode of 0 means the tutorial has not been completed.
		globalObject.isTeachMode = (csd.isPassTeachMode == 0 ? true : false);

		nickname = csd.nickname;
		
		exp = csd.exp;
		medalCnts = csd.medalCnts;
		pearlCnts = csd.pearlCnts;
		cardsOwnMaxCnts = csd.cardsOwnMaxCnts;

		if(cardsOwnMaxCnts < 5)cardsOwnMaxCnts = 5;
		
		// Tutorial start: currencies are reset and csd is swapped for a fresh record, so every
		// section below loads from that instead of the saved data.
		if(globalObject.isTeachMode)
		{
			globalObject.lastScene = SCENE.LOBBY_SCN;
			globalObject.Instance.isContinueGame = false;
			globalObject.sceneAfterLoading = "lobby";
			PlayerPrefs.DeleteKey("medalCnts");
			PlayerPrefs.DeleteKey("pearlCnts");
			PlayerPrefs.DeleteKey("completeItemState");
			
			medalCnts = 300;
			pearlCnts = 0;
			exp = 0;
			
			csd = new cloudSaveData();
		}
		
		
		// Runs on the global plInfo, so the rank refers to this object's exp only when this
		// instance is that global.
		globalObject.Instance.plInfo.calculateRank();


		ownShopItemList = new List<int>();
		if(csd.ownShopItemList.Length > 0)
		{
			ownShopItemList.AddRange(csd.ownShopItemList);
		}


		ownCharacterIdxList = new List<int>();
		if(csd.ownCharacterIdxList.Length > 0)
		{
			ownCharacterIdxList.AddRange(csd.ownCharacterIdxList);
		}
		else
		{
			// Without saved characters, characters 1–4 are owned by default.
			ownCharacterIdxList.Add(1);
			ownCharacterIdxList.Add(2);
			ownCharacterIdxList.Add(3);
			ownCharacterIdxList.Add(4);
		}

		characterExpList = new List<int>();
		// The list is sized to characters.infos, padded with 0 or cut to fit. Example: with 6
		// characters and 4 saved values, the last two become 0.
		for(int i = 0; i < characters.infos.Length; ++i)
		{
			if(i < csd.characterExpList.Length)
				characterExpList.Add(csd.characterExpList[i]);
			else
				characterExpList.Add(0);
		}
		
		cardsCanGet = new List<int>();
		if(csd.cardsCanGet.Length > 0)
		{
			cardsCanGet.AddRange(csd.cardsCanGet);
		}
		else
		{
			for(int i = 0; i < unlockCardNum[0].Count; ++i)
				cardsCanGet.Add(unlockCardNum[0][i]);
		}
		
		eachStageStarCntsDict = new Dictionary<string, string>();
		// Saved stage map. Ids unknown to maps are dropped. For a version-1 save, every known
		// stage is reset to "-1" and counted in no total.
		if(csd.jsonStr_eachStageStarCnts.Length > 0)
		{
			Dictionary<string,object> jsonObj = MiniJSON.Json.Deserialize(csd.jsonStr_eachStageStarCnts) as Dictionary<string, object>;
			foreach(KeyValuePair<string,object> item in jsonObj)
			{
				mapInfo mi = maps.getInfoByIdx(System.Convert.ToUInt32(item.Key));
				if(mi != null)
				{
					if(csd.ver == 1)
						eachStageStarCntsDict.Add(item.Key, "-1");
					else
					{
						// Total slots: 0 for tutorial and normal maps (except map 999), 1 for
						// special, 2 for rank. A stage counts as opened when it is listed, and as
						// passed when its stars are above 0.
						int totalIndex = -1;
						if(mi.type == MAP_TYPE.TEACH || mi.type == MAP_TYPE.NORMAL)
						{
							if(mi.mapId != 999)totalIndex = 0;
						}
						else if(mi.type == MAP_TYPE.SPECIAL)
						{
							totalIndex = 1;
						}
						else if(mi.type == MAP_TYPE.RANK)
						{
							totalIndex = 2;
						}
						if(totalIndex > -1)
						{
							totalOpenStage[totalIndex]++;
							if(System.Convert.ToInt32(item.Value) > 0)
							{
								totalPassStage[totalIndex]++;
							}
						}
						eachStageStarCntsDict.Add(item.Key, item.Value.ToString());
					
					}
					
				}
			}
		}

		
		// Opens the first three normal maps and the first five special maps. curCnt counts
		// positions, not additions, so stages already open still use up the limit.
		int curCnt = 0;
		int resetCnt = 3;
		foreach(mapInfo item in maps.infos)
		{
			if(!eachStageStarCntsDict.ContainsKey(item.mapId.ToString()))
			{
				eachStageStarCntsDict.Add(item.mapId.ToString(),"-1");
				totalOpenStage[0]++;
			}
			if(++curCnt >= resetCnt)break;
		}

		curCnt = 0;
		resetCnt = 5;

		foreach(mapInfo item in maps.specialInfos)
		{
			if(!eachStageStarCntsDict.ContainsKey(item.mapId.ToString()))
			{
				eachStageStarCntsDict.Add(item.mapId.ToString(),"-1");
				totalOpenStage[1]++;
			}
			if(++curCnt >= resetCnt)break;
		}
		//test
		if(Application.isEditor)
		{
			// The indexer adds these keys if they are absent, without updating totalOpenStage or
			// totalPassStage.
			eachStageStarCntsDict["1004"] = "2";
			eachStageStarCntsDict["1005"] = "2";
			eachStageStarCntsDict["1006"] = "2";
		}

		// Every rank map is opened.
		foreach(mapInfo item in maps.rankInfos)
		{
			if(!eachStageStarCntsDict.ContainsKey(item.mapId.ToString()))
			{
				eachStageStarCntsDict.Add(item.mapId.ToString(),"-1");
				totalOpenStage[2]++;
			}
		}


		// In the tutorial, map 999 is always set back to unplayed.
		if(globalObject.isTeachMode)
		{
			if(!eachStageStarCntsDict.ContainsKey(999.ToString()))
			{
				eachStageStarCntsDict.Add(999.ToString(),"-1");	
			}
			else
			{
				eachStageStarCntsDict[999.ToString()] = "-1";
			}
		}


		// A 3-star stage opens its unlockmapId. Keys are gathered first because adding to the
		// dictionary while enumerating it would throw. Stages opened here go one level deep and
		// are not counted in totalOpenStage.
		List<string> addRewardStageKey = new List<string>();
		foreach(KeyValuePair<string,string> kvp in eachStageStarCntsDict)
		{
			if(kvp.Value == "3")
			{
				mapInfo temp = maps.getInfoByIdx(System.Convert.ToUInt32(kvp.Key));
				
				if(temp.unlockmapId != -1 && !eachStageStarCntsDict.ContainsKey(temp.unlockmapId.ToString()))
				{
					addRewardStageKey.Add(temp.unlockmapId.ToString());
				}
			}
		}
		foreach(string item in addRewardStageKey)
		{
			eachStageStarCntsDict.Add(item,"-1");	
		}

		
		ownBuildingList = new List<int>();
		if(csd.ownBuildingList.Length > 0)
		{
			ownBuildingList.AddRange(csd.ownBuildingList);
		}
		else
		{
			for(int i = 0; i < unlockBuildingNum[0].Length; ++i)
				ownBuildingList.Add(unlockBuildingNum[0][i]);
		}

		// Each normal map with 3 stars and a nonzero curUnlockSno gives its building, skipping map
		// 9999.
		foreach(mapInfo item in maps.infos)
		{
			if(item.mapId != 9999 && item.curUnlockSno != 0)
			{
				if(eachStageStarCntsDict.ContainsKey(item.mapId.ToString()))
				{
					if(eachStageStarCntsDict[item.mapId.ToString()] == "3")
					{
						if(!ownBuildingList.Contains(item.curUnlockSno))
							ownBuildingList.Add(item.curUnlockSno);
					}
				}
			}
		}

		achievementItemStateDict = new Dictionary<int, achievementItemInfo>();
		if(csd.jsonStr_achievementSt.Length > 0)
		{
			// The saved key is used both as the dictionary key and as a position in clItems.infos.
			// The dictionary holds those same objects, so setting state changes the shared
			// entries.
			Dictionary<string,object> jsonObj = MiniJSON.Json.Deserialize(csd.jsonStr_achievementSt) as Dictionary<string, object>;
			
			foreach(KeyValuePair<string,object> item in jsonObj)
			{
				int idx = System.Convert.ToInt32(item.Key);
				achievementItemStateDict.Add(idx, clItems.infos[idx]);
				achievementItemStateDict[idx].state = System.Convert.ToInt32(item.Value);
			}
		}
		else
		{
			// With no saved achievements, entries marked isInit start at state -1.
			foreach(achievementItemInfo item in clItems.infos)
			{
				if(item.isInit)
					item.state = -1;
				achievementItemStateDict.Add(item.idx, item);
			}
		}

		// The "new building" markers come from PlayerPrefs, not from the cloud save.
		int[] tempArr = PlayerPrefsX.GetIntArray("buildingsNewCollect");
		collectNewBuildingNumList = new List<int>();
		if(tempArr.Length > 0)
		{ 
			collectNewBuildingNumList.AddRange(tempArr);
		}

		
		globalObject.isNewLoginReward = false;

		// Year 1 is the DateTime default, meaning no clock value was set, so the device time is
		// used.
		if(globalObject.localDateTime.Year == 1)globalObject.localDateTime = System.DateTime.Now;

		loginTimes = csd.loginTimes;
		lastLoginDate = csd.lastLoginDate;

		// Only a local time later than the last login counts. A new month resets the streak to 0,
		// a new day grants a reward and moves lastLoginDate, and the reward then adds 1. Example:
		// last login on the 31st, now the 1st of the next month: loginTimes goes 0 then 1. A later
		// login on the same day changes nothing.
		int curTimeResult = globalObject.localDateTime.CompareTo(csd.lastLoginDate);
		if(curTimeResult > 0 ){
			if(globalObject.localDateTime.Year != csd.lastLoginDate.Year || globalObject.localDateTime.Month != csd.lastLoginDate.Month)
			{ 
				loginTimes = 0;
			}
			if(globalObject.localDateTime.Year != csd.lastLoginDate.Year || globalObject.localDateTime.Month != csd.lastLoginDate.Month || globalObject.localDateTime.Day != csd.lastLoginDate.Day)
			{ 
				globalObject.isNewLoginReward = true;
				lastLoginDate = globalObject.localDateTime;
			}
			
		}

		if(globalObject.isNewLoginReward)
		{
			loginTimes++;
		}


		// Outside the tutorial, shop item 3 is always owned.
		if(!globalObject.isTeachMode && !globalObject.Instance.plInfo.ownShopItemList.Contains(3)){
			globalObject.Instance.plInfo.ownShopItemList.Add(3);
		}
		
		m_isInitLoad = true;
	}

	public void loadPlAchievementInGame()
	{
		// Restores the in-game achievement index list written by writePlAchievementInGame.
		int[] tempArr = PlayerPrefsX.GetIntArray("achievementItemIdxInGame");
		achievementItemIdxInGame = new List<int>();
		if(tempArr.Length > 0)
		{
			achievementItemIdxInGame.AddRange(tempArr);
		}
	}
	
	/// <summary>
	/// Saves locally, then also to the cloud when not in the editor. In the editor the local key is
	/// deleted first.
	/// </summary>
	public void writePlData()
	{
		if(Application.isEditor)
		{
			PlayerPrefs.DeleteKey("cloudSaveData-local");
		}

		cloudSaveData.saveToLocal();

		if(!Application.isEditor)
		{
			googlePlayManager.Instance.saveToCloud("iw-remoteSaveData");
		}
	}
	
	/// <summary>
	/// An empty list deletes the key instead of storing an empty array. PlayerPrefs.Save flushes to
	/// disk.
	/// </summary>
	public void writePlBuildingCollectData()
	{
		int[] tempArr = new int[collectNewBuildingNumList.Count];
		for(int i = 0; i < tempArr.Length; ++i)
			tempArr[i] = collectNewBuildingNumList[i];
		if(tempArr.Length >0)
			globalObject.setSaveData("buildingsNewCollect", tempArr);
		else
			PlayerPrefs.DeleteKey("buildingsNewCollect");
		PlayerPrefs.Save();
	}
	
	public void writePlAchievementInGame()
	{
		int[] tempArr = new int[achievementItemIdxInGame.Count];
		for(int i = 0; i < tempArr.Length; ++i)
			tempArr[i] = achievementItemIdxInGame[i];
		if(tempArr.Length >0)
			globalObject.setSaveData("achievementItemIdxInGame", tempArr);
		else
			PlayerPrefs.DeleteKey("achievementItemIdxInGame");
		PlayerPrefs.Save();
	}
	
	public void unlockNextMapstage()
	{
		// Opens the stage the current stage points to, and does nothing if there is none or it is
		// already open. Tutorial-type maps are added without touching any total.
		if(globalObject.Instance.mapStageInfo.unlockmapId == -1)return;
		if(!eachStageStarCntsDict.ContainsKey(globalObject.Instance.mapStageInfo.unlockmapId.ToString()))
		{
			mapInfo mi = maps.getInfoByIdx((uint)globalObject.Instance.mapStageInfo.unlockmapId);
			switch(mi.type)
			{
			case MAP_TYPE.NORMAL:
				totalOpenStage[0]++;
				break;
			case MAP_TYPE.SPECIAL:
				totalOpenStage[1]++;
				break;
			case MAP_TYPE.RANK:
				totalOpenStage[2]++;
				break;
			}
			eachStageStarCntsDict.Add(globalObject.Instance.mapStageInfo.unlockmapId.ToString(),"-1");
		}
	}
	
	/// <summary>
	/// Has no duplicate check: Dictionary.Add throws if idx is already open, so callers must pass
	/// an unopened stage.
	/// </summary>
	public void unlockMapstage(int idx)
	{
		mapInfo mi = maps.getInfoByIdx((uint)idx);
		switch(mi.type)
		{
		case MAP_TYPE.NORMAL:
			totalOpenStage[0]++;
			break;
		case MAP_TYPE.SPECIAL:
			totalOpenStage[1]++;
			break;
		case MAP_TYPE.RANK:
			totalOpenStage[2]++;
			break;
		}
		eachStageStarCntsDict.Add(idx.ToString(),"-1");
	}
	
	/// <summary>
	/// Records only an improvement, and the current stage must already have a key, otherwise the
	/// indexer throws. Reaching 3 stars sets the reward: maps 111/112 give 1 pearl and 888 medals,
	/// 999 gives 10 pearls and 500 medals, others give 1 pearl with medals unchanged. Example:
	/// stored "2" and 3 earned gives the reward and "3", while stored "3" gives nothing again.
	/// </summary>
	public void setCurStageStarCnts()
	{
		if(globalObject.Instance.mapStageInfo.mapId == 9999)return;
		if(globalObject.Instance.mapStageInfo.curStarCnts <= 0)return;
		if(globalObject.Instance.mapStageInfo.curStarCnts > System.Convert.ToInt32(eachStageStarCntsDict[globalObject.Instance.mapStageInfo.mapId.ToString()]))
		{
			if(globalObject.Instance.mapStageInfo.curStarCnts == 3)
			{
				switch(globalObject.Instance.mapStageInfo.mapId)
				{
				case 111:
				case 112:
					globalObject.Instance.curPearlGet = 1;
					globalObject.Instance.curMedalGet = 888;
					break;
				case 999:
					globalObject.Instance.curPearlGet = 10;
					globalObject.Instance.curMedalGet = 500;
					break;
				default:
					globalObject.Instance.curPearlGet = 1;
					break;
				}
				
			}
			
			
			eachStageStarCntsDict[globalObject.Instance.mapStageInfo.mapId.ToString()] = globalObject.Instance.mapStageInfo.curStarCnts.ToString();
		}
	}
	
	/// <summary>
	/// Turns a played-but-unscored stage from "-1" into "0". It never lowers a positive value and
	/// skips maps 9999 and 999.
	/// </summary>
	public void setCurStageStarCnts(int cnts)
	{
		if(globalObject.Instance.mapStageInfo.mapId == 9999)return;
		if(globalObject.Instance.mapStageInfo.mapId == 999)return;
		if(cnts <= 0 && eachStageStarCntsDict[globalObject.Instance.mapStageInfo.mapId.ToString()] == "-1")
		{
			eachStageStarCntsDict[globalObject.Instance.mapStageInfo.mapId.ToString()] = "0";
		}
	}


	/// <summary>
	/// Scans from the top threshold down to the first one exp reaches. Since index 0 is 0, the rank
	/// is at least 1 afterwards.
	/// </summary>
	public void calculateRank()
	{
		for(int i = ranksNeedExp.Length - 1; i > -1; --i)
		{
			if(exp >= ranksNeedExp[i])
			{
				rank = i+1;
				break;
			}
		}
		rankShow = rank;
	}

	/// <summary>
	/// rankShow keeps the previous rank so callers can compare. Only a step from exactly 29 to 30
	/// sets isReach30 and adds a card slot (still capped at 8). This overload never changes exp.
	/// </summary>
	public void calculateRank(uint newExp)
	{
		rankShow = rank;
		for(int i = ranksNeedExp.Length - 1; i > -1; --i)
		{
			if(newExp >= ranksNeedExp[i])
			{
				rank = i+1;
				break;
			}
		}
		if(rankShow == 29 && rank == 30)
		{
			isReach30 = true;
			globalObject.Instance.plInfo.cardsOwnMaxCnts++;
		}
	}
	
	public void checkItemUnlockAndSave()
	{
		// Rank is taken from the stored exp plus this session's curExp, without storing the sum.
		calculateRank(exp + (uint)globalObject.Instance.curExp);
		// Grants every building row up to the current rank, so missed ranks are caught up.
		// Example: rank 3 reads rows 0–2 and adds 1004 if missing. Each addition is also flagged
		// as a new collection.
		for(int i = 0; i < rank; ++i)
		{
			for(int idx = 0; idx < unlockBuildingNum[i].Length; ++idx)
			{
				if(!globalObject.Instance.plInfo.ownBuildingList.Contains(unlockBuildingNum[i][idx]))
				{
					globalObject.Instance.plInfo.ownBuildingList.Add(unlockBuildingNum[i][idx]);
					if(!globalObject.Instance.plInfo.collectNewBuildingNumList.Contains(unlockBuildingNum[i][idx]))
						globalObject.Instance.plInfo.collectNewBuildingNumList.Add(unlockBuildingNum[i][idx]);
				}
			}
		}
		// This runs before the stage reward below, so a building added there reaches PlayerPrefs
		// only on a later write.
		globalObject.Instance.plInfo.writePlBuildingCollectData();
		// Same catch-up for cards, and each newly obtainable card is flagged isNewUnlock.
		for(int i = 0; i < rank; ++i)
		{
			for(int idx = 0; idx < unlockCardNum[i].Count; ++idx)
			{
				if(!globalObject.Instance.plInfo.cardsCanGet.Contains(unlockCardNum[i][idx]))
				{
					globalObject.Instance.plInfo.cardsCanGet.Add(unlockCardNum[i][idx]);
					trickCardLogic.getTrickCardInfo(unlockCardNum[i][idx]).isNewUnlock = true;
				}
			}
		}

		
		unlockItemListByStars = new List<unlockItem>();
		// A stage cleared with 3 stars that rewards a building not yet owned gives it, and it is
		// listed in unlockItemListByStars for display.
		if(globalObject.Instance.mapStageInfo.curUnlockSno != 0 && globalObject.Instance.mapStageInfo.curStarCnts > 2 && globalObject.Instance.mapStageInfo.curUnlockType == UNLOCK_TYPE.TYPE_BUILDING && !globalObject.Instance.plInfo.ownBuildingList.Contains(globalObject.Instance.mapStageInfo.curUnlockSno) )
		{
			globalObject.Instance.plInfo.ownBuildingList.Add(globalObject.Instance.mapStageInfo.curUnlockSno);
			unlockItem unItem = new unlockItem();
			unItem.curUnlockType = UNLOCK_TYPE.TYPE_BUILDING;
			unItem.curUnlockSno = globalObject.Instance.mapStageInfo.curUnlockSno;
			unlockItemListByStars.Add(unItem);
			if(!globalObject.Instance.plInfo.collectNewBuildingNumList.Contains(globalObject.Instance.mapStageInfo.curUnlockSno))
				globalObject.Instance.plInfo.collectNewBuildingNumList.Add(globalObject.Instance.mapStageInfo.curUnlockSno);
		} 
	}
	
	/// <summary>
	/// rankNow is 1-based. Only that rank's row is listed and nothing is granted: buildings come
	/// first, then cards.
	/// </summary>
	public void checkItemUnlock(int rankNow)
	{
		unlockItemListByRank = new List<unlockItem>();
		for(int idx = 0; idx < unlockBuildingNum[rankNow-1].Length; ++idx)
		{
			unlockItem unItem = new unlockItem();
			unItem.curUnlockType = UNLOCK_TYPE.TYPE_BUILDING;
			unItem.curUnlockSno = unlockBuildingNum[rankNow-1][idx];
			unlockItemListByRank.Add(unItem);
		}
		globalObject.Instance.plInfo.writePlBuildingCollectData();
		
		for(int idx = 0; idx < unlockCardNum[rankNow-1].Count; ++idx)
		{
			unlockItem unItem = new unlockItem();
			unItem.curUnlockType = UNLOCK_TYPE.TYPE_CARD;
			unItem.curUnlockSno = unlockCardNum[rankNow-1][idx];
			unlockItemListByRank.Add(unItem);
		}
	}
}

/// <summary>
/// One unlock entry: what kind of item it is and its serial number.
/// </summary>
public class unlockItem
{
	public UNLOCK_TYPE curUnlockType;
	public int curUnlockSno;
}
//speakingInfo
public class speakInfo
{
	/// <summary>
	/// The left portrait's atlas index and sprite name, mirrored by the right-side pair below.
	/// </summary>
	public int leftAtlasIdx;
	public string leftRoleSprite;
	
	public int rightAtlasIdx;
	public string rightRoleSprite;
	
	public string[] roleSpeak;

	public int curFocusOn;
}
