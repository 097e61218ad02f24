/*
 * Holds every stage definition as static mapInfo tables and answers lookups on them. The four
 * arrays are filled by their initializers when the class is first used. init must then be called
 * to copy them all into one dictionary keyed by mapId, which getInfoByIdx reads, so a lookup
 * before init dereferences a null dictionary. initSpecBuildingNum takes the stage id from
 * globalObject.Instance.mapStageInfo rather than from a parameter, and returns a fixed number for
 * a street and road position, or 0 where that stage has none. testStageInfo scans only the main
 * array and does not need init.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Every member is static, so the tables and the lookup dictionary are shared by all callers.
/// mapInfo is a class (getInfoByIdx can return null for it), so lookups hand out the same instances
/// the arrays hold, and a change made through a returned entry is seen by every later lookup.
/// </summary>
public class maps{
    /// <summary>
    /// Built by init from all four arrays and null until init runs. Each init call replaces it with
    /// a fresh dictionary, so repeating init does not re-add keys into an old one.
    /// </summary>
    private static Dictionary<uint, mapInfo> m_allMapinfos;

    /// <summary>
    /// Main stage list: the TEACH entries 111 and 112, the NORMAL stages 0 to 11, and the test
    /// entry 9999 last. In stages 0 to 10, unlockmapId holds the mapId of the next stage, so the
    /// entries form the chain 0, 1, …, 11, which ends with -1 at stage 11. For those stages
    /// stageLevel equals mapId. Stages 6 to 8 set initPopular to 70, while the other entries here
    /// use 100. The 9999 entry sets no type, icon, unlock fields or lightmapFile, so those keep
    /// whatever defaults mapInfo gives them.
    /// </summary>
    public static mapInfo[] infos = new mapInfo[]
	{
		new mapInfo(){mapId = 111, unlockmapId = -1, type = MAP_TYPE.TEACH,
			stageLevel=0,mapName="新手都市-1",enemyIdx = -1, enemyRank = 1, isBoss = false, enemyOwnCards = 0, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map001", icon="lobby_stagebutton_greencity", turnsLimit = 48,
			passCondition = "完成交涉購買",
			passConditionDesc1 = new string[]{ "交涉購買對方建物即可過關。" },
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-0_comp_light","lightmap-1_comp_light"}
                , initPopular = 100
		},
        new mapInfo(){mapId = 112, unlockmapId = -1, type = MAP_TYPE.TEACH,
			stageLevel=0,mapName="新手都市-2",enemyIdx = -1, enemyRank = 1, isBoss = false, enemyOwnCards = 0, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map001", icon="lobby_stagebutton_greencity", turnsLimit = 48,
			passCondition = "完成關係企業&提攜",
			passConditionDesc1 = new string[]{ "完成任一街道關係企業 & 任一街道下游產業提攜即可過關。" },
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-0_comp_light","lightmap-1_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){mapId = 0, unlockmapId = 1, type = MAP_TYPE.NORMAL,
			stageLevel=0,mapName="草原都市-1",enemyIdx = 1, enemyRank = 1, isBoss = false, enemyOwnCards = 0, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map001", icon="lobby_stagebutton_greencity", turnsLimit = 48,
			passCondition = "淨賺 2000",
			passConditionDesc1 = new string[]{ "資金超過2000即可過關。"},
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 1005,lightmapFile = new string[]{"lightmap-0_comp_light","lightmap-1_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){mapId = 1, unlockmapId = 2, type = MAP_TYPE.NORMAL,
			stageLevel=1,mapName="草原都市-2",enemyIdx = 1, enemyRank = 3, isBoss = false, enemyOwnCards = 1, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map001", icon="lobby_stagebutton_greencity", turnsLimit = 48,
			passCondition = "一年內償還貸款",
			passConditionDesc1 = new string[]{ "償還貸款即可過關。"},
			passConditionDesc2 = "我方起始資金-3000，對方資金不限且不會交涉。",
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 4005,lightmapFile = new string[]{"lightmap-0_comp_light","lightmap-1_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){mapId = 2, unlockmapId = 3, type = MAP_TYPE.NORMAL,
			stageLevel=2,mapName="草原都市-3",enemyIdx = 1, enemyRank = 5, isBoss = false, enemyOwnCards = 2, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map001", icon="lobby_stagebutton_greencity", turnsLimit = 48,
			passCondition = "達成指定條件",
			passConditionDesc1 = new string[]{
				"達成連鎖。",
				"達成資源獨佔。",
				"達成關係企業。",
			},
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 3004,lightmapFile = new string[]{"lightmap-0_comp_light","lightmap-1_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){ mapId = 3, unlockmapId = 4, type = MAP_TYPE.NORMAL,
			stageLevel=3,mapName="灰色都市-1",enemyIdx = 2, enemyRank = 7, isBoss = false, enemyOwnCards = 3, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map002", icon="lobby_stagebutton_graycity", turnsLimit = 48,
			passCondition = "淨賺2000",
			passConditionDesc1 = new string[]{ "資金超過2000即可過關。"},
			passConditionDesc2 = "關卡內有部分NPC建物及高人氣地段。",
			passConditionDesc3 = "遊戲內名次勝過對手",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 2004,lightmapFile = new string[]{"lightmap-2_comp_light","lightmap-3_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){mapId = 4, unlockmapId = 5, type = MAP_TYPE.NORMAL,
			stageLevel=4,mapName="灰色都市-2",enemyIdx = 2, enemyRank = 9, isBoss = false, enemyOwnCards = 3, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map002", icon="lobby_stagebutton_graycity", turnsLimit = 48,
			passCondition = "一年內償還貸款",
			passConditionDesc1 = new string[]{ "償還貸款即可過關。"},
			passConditionDesc2 = "我方起始資金-3000，對方資金不限且不會交涉。\n關卡內有部分NPC建物及高人氣地段。",
			passConditionDesc3 = "過關時周收益須超過1000",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 4006,lightmapFile = new string[]{"lightmap-2_comp_light","lightmap-3_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){mapId = 5, unlockmapId = 6, type = MAP_TYPE.NORMAL,
			stageLevel=5,mapName="灰色都市-3",enemyIdx = 2, enemyRank = 11, isBoss = false, enemyOwnCards = 3, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map002", icon="lobby_stagebutton_graycity", turnsLimit = 48,
			passCondition = "一條街都是自己的店",
			passConditionDesc1 = new string[]{ "完成某條街道都是自己的店即可過關。"},
			passConditionDesc2 = "雙方起手資金3000。\n關卡內有部分NPC建物及高人氣地段。",
			passConditionDesc3 = "遊戲內名次勝過對手",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 3007,lightmapFile = new string[]{"lightmap-2_comp_light","lightmap-3_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){mapId = 6, unlockmapId = 7, type = MAP_TYPE.NORMAL,
			stageLevel=6,mapName="沙漠都市-1",enemyIdx = 3, enemyRank = 13, isBoss = false, enemyOwnCards = 3, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map003", icon="lobby_stagebutton_desertcity", turnsLimit = 48,
			passCondition = "淨賺 2000",
			passConditionDesc1 = new string[]{ "資金超過2000即可過關。"},
			passConditionDesc2 = "關卡內初始所有人氣值70。",
			passConditionDesc3 = "遊戲內名次勝過對手",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 1008, initPopular = 70,lightmapFile = new string[]{"lightmap-4_comp_light","lightmap-5_comp_light"}
		},
		new mapInfo(){mapId = 7, unlockmapId = 8, type = MAP_TYPE.NORMAL,
			stageLevel=7,mapName="沙漠都市-2",enemyIdx = 3, enemyRank = 15, isBoss = false, enemyOwnCards = 3, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map003", icon="lobby_stagebutton_desertcity", turnsLimit = 48,
			passCondition = "一年內償還貸款",
			passConditionDesc1 = new string[]{ "償還貸款即可過關。"},
			passConditionDesc2 = "我方起始資金-3000，對方資金不限且不會交涉。\n關卡內初始所有人氣值70。",
			passConditionDesc3 = "過關時周收益須超過1000",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 2007, initPopular = 70,lightmapFile = new string[]{"lightmap-4_comp_light","lightmap-5_comp_light"}
		},
		new mapInfo(){mapId = 8, unlockmapId = 9, type = MAP_TYPE.NORMAL,
			stageLevel=8,mapName="沙漠都市-3",enemyIdx = 3, enemyRank = 17, isBoss = false, enemyOwnCards = 3, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map003", icon="lobby_stagebutton_desertcity", turnsLimit = 48,
			passCondition = "資金勝過對手",
			passConditionDesc1 = new string[]{ "資金勝過對手即可過關。"},
			passConditionDesc2 = "我方起始資金0，對方起始資金3000。\n關卡內初始所有人氣值70。",
			passConditionDesc3 = "過關時周收益須超過1000",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 3008, initPopular = 70,lightmapFile = new string[]{"lightmap-4_comp_light","lightmap-5_comp_light"}
		},
		new mapInfo(){mapId = 9, unlockmapId = 10, type = MAP_TYPE.NORMAL,
			stageLevel=9,mapName="不夜之城-1",enemyIdx = 5, enemyRank = 26, isBoss = false, enemyOwnCards = 3, bdTypeMajor =BUILDING_TYPE.SERVICE, modalName="map002", icon="lobby_stagebutton_nightcity", turnsLimit = 48,
			passCondition = "買下3間對方建物",
			passConditionDesc1 = new string[]{ "成功交涉對方3間資產即可過關。"},
			passConditionDesc2 = "雙方起手資金1000",
			passConditionDesc3 = "過關時周收益須超過1000",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 2008,lightmapFile = new string[]{"lightmap-9_comp_light","lightmap-10_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){mapId = 10, unlockmapId = 11, type = MAP_TYPE.NORMAL,
			stageLevel=10,mapName="不夜之城-2",enemyIdx = 5, enemyRank = 26, isBoss = false, enemyOwnCards = 3, bdTypeMajor=BUILDING_TYPE.SERVICE, modalName="map002", icon="lobby_stagebutton_nightcity", turnsLimit = 48,
			passCondition = "奪取對手標的建物",
			passConditionDesc1 = new string[]{ "一年內至少奪取(買下或令其消失)2間對手的標地建物即可過關。"},
			passConditionDesc2 = "對手初期已有高級娛樂版圖建物",
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.TYPE_BUILDING, curUnlockSno = 4008,lightmapFile = new string[]{"lightmap-9_comp_light","lightmap-10_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){mapId = 11, unlockmapId = -1, type = MAP_TYPE.NORMAL,
			stageLevel=11,mapName="不夜之城-3",enemyIdx = 5, enemyRank = 26, isBoss = false, enemyOwnCards = 5, bdTypeMajor=BUILDING_TYPE.TYPE_MAX, modalName="map002", icon="lobby_stagebutton_nightcity", turnsLimit = 48,
			passCondition = "一年結束分數領先",
			passConditionDesc1 = new string[]{ "一年結束後，分數領先對手即可過關。"},
			passConditionDesc2 = "正常起始，雙方起手資金0",
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-9_comp_light","lightmap-10_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){
			mapId = 9999, unlockmapId = -1, stageLevel=9999, mapName="測試用關卡", enemyIdx = 1, modalName="map001", turnsLimit = 48,
			passCondition = "都可以過關啦",
			passConditionDesc1 = new string[]{
				"達成連鎖。",
				"達成資源獨佔。",
				"達成關係企業。",
			},
			initPopular = 100
		},
	};

	/// <summary>
	/// Separate teaching stage 999. Its id differs from 111 and 112, which are also TEACH but sit
	/// in infos, so init can add all three without a key clash.
	/// </summary>
	public static mapInfo[] teachInfo = new mapInfo[]
	{
		new mapInfo(){mapId = 999, unlockmapId = -1, type = MAP_TYPE.TEACH,
			stageLevel=0,mapName="新手都市",enemyIdx = 1, enemyRank = 1, isBoss = false, enemyOwnCards = 1, bdTypeMajor = BUILDING_TYPE.CATERING, modalName="map001", icon="lobby_stagebutton_greencity", turnsLimit = 48,
			passCondition = "完成指示操作",
			passConditionDesc1 = new string[]{ "完成指示操作即可過關。"},
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-0_comp_light","lightmap-1_comp_light"}
                , initPopular = 100
		},
	};

	/// <summary>
	/// Special stages. Their mapIds are not in array order (1010, 1002, 1003, 1011, 1004, 1005,
	/// 1006), while stageLevel runs 0 to 6 by position, so lookups must go by id, not index. Only
	/// 1004 and 1005 carry an unlockmapId, forming the chain 1004, 1005, 1006 that ends at -1.
	/// Those three are also the only entries in any array with isBoss true.
	/// </summary>
	public static mapInfo[] specialInfos = new mapInfo[]
	{
		new mapInfo(){
			// Every special entry uses modalName map004 and the same three lightmap files, where
			// the main stages list two.
			mapId = 1010, unlockmapId = -1, type = MAP_TYPE.SPECIAL,
			stageLevel=0,mapName="命運好好玩",enemyIdx = -1, enemyRank = 20, isBoss = false, enemyOwnCards = 0, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map004", icon="lobby_stagebutton_islandcity", turnsLimit = 48,
			passCondition = "淨賺 2000",
			passConditionDesc1 = new string[]{ "資金超過2000即可過關。"},
			passConditionDesc3 = "遊戲內名次勝過對手",
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-6_comp_light","lightmap-7_comp_light","lightmap-8_comp_light"}
                , initPopular = 100
		},

		new mapInfo(){
			mapId = 1002, unlockmapId = -1, type = MAP_TYPE.SPECIAL,
			stageLevel=1,mapName="誰是大買家",enemyIdx = 0, enemyRank=0, isBoss = false, enemyOwnCards = 0, modalName="map004", icon="lobby_stagebutton_islandcity", turnsLimit = 48,
			passCondition = "交涉買下一整條街",
			passConditionDesc1 = new string[]{ "無對手 將NPC一條街的建物全都用交涉買下"},
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-6_comp_light","lightmap-7_comp_light","lightmap-8_comp_light"}
                , initPopular = 100
		},

		new mapInfo(){
			mapId = 1003, unlockmapId = -1, type = MAP_TYPE.SPECIAL,
			stageLevel=2,mapName="人氣金店王",enemyIdx = -1, enemyRank = 20, isBoss = false, enemyOwnCards = 3, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map004", icon="lobby_stagebutton_islandcity", turnsLimit = 48,
			passCondition = "店人氣值達到最大",
			passConditionDesc1 = new string[]{ "將自己的1間店的人氣值達到最大值200"},
			passConditionDesc3 = "過關時周收益須超過1500",
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-6_comp_light","lightmap-7_comp_light","lightmap-8_comp_light"}
                , initPopular = 100
		},

		new mapInfo(){
			mapId = 1011, unlockmapId = -1, type = MAP_TYPE.SPECIAL,
			stageLevel=3,mapName="交涉大戰",enemyIdx = 5, enemyRank = 20, isBoss = false, enemyOwnCards = 3, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map004", icon="lobby_stagebutton_islandcity", turnsLimit = 48,
			passCondition = "比比看誰建物多",
			passConditionDesc1 = new string[]{ "當銀行建物全被買完或已滿一年，手下建物比對方多者獲勝"},
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-6_comp_light","lightmap-7_comp_light","lightmap-8_comp_light"}
                , initPopular = 100
		},

		new mapInfo(){
			mapId = 1004, unlockmapId = 1005, type = MAP_TYPE.SPECIAL,
			stageLevel=4,mapName="主廚的挑戰",enemyIdx = 4, enemyRank = 30, isBoss = true, enemyOwnCards = 0, bdTypeMajor = BUILDING_TYPE.CATERING, modalName="map004", icon="lobby_stagebutton_islandcity", turnsLimit = 48,
			passCondition = "收益資金賺贏對手",
			passConditionDesc1 = new string[]{ "還清貸款後，周收益須超過對手且資金超過對手即可獲勝"},
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-6_comp_light","lightmap-7_comp_light","lightmap-8_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){
			mapId = 1005, unlockmapId = 1006, type = MAP_TYPE.SPECIAL,
			stageLevel=5,mapName="服務業女王",enemyIdx = 6, enemyRank = 30, isBoss = true, enemyOwnCards = 0, bdTypeMajor = BUILDING_TYPE.SERVICE, modalName="map004", icon="lobby_stagebutton_islandcity", turnsLimit = 48,
			passCondition = "收益資金賺贏對手",
			passConditionDesc1 = new string[]{ "還清貸款後，周收益須超過對手且資金超過對手即可獲勝"},
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-6_comp_light","lightmap-7_comp_light","lightmap-8_comp_light"}
                , initPopular = 100
		},
		new mapInfo(){
			mapId = 1006, unlockmapId = -1, type = MAP_TYPE.SPECIAL,
			stageLevel=6,mapName="又快又狠",enemyIdx = 7, enemyRank = 30, isBoss = true, enemyOwnCards = 0, bdTypeMajor = BUILDING_TYPE.LOGISTICS, modalName="map004", icon="lobby_stagebutton_islandcity", turnsLimit = 48,
			passCondition = "收益資金賺贏對手",
			passConditionDesc1 = new string[]{ "還清貸款後，周收益須超過對手且資金超過對手即可獲勝"},
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-6_comp_light","lightmap-7_comp_light","lightmap-8_comp_light"}
                , initPopular = 100
		},
	};

	/// <summary>
	/// Ranked stages, the only entries that set lbName. Entry 1001 sets no bdTypeMajor, like
	/// special entry 1002, so that field keeps the mapInfo default.
	/// </summary>
	public static mapInfo[] rankInfos = new mapInfo[]
	{
		new mapInfo(){
			mapId = 1001, unlockmapId = -1, type = MAP_TYPE.RANK,
			stageLevel=0,mapName="賺錢之術",enemyIdx = 0, enemyRank=0, isBoss = false, enemyOwnCards = 0, modalName="map004", icon="lobby_stagebutton_islandcity", turnsLimit = 48,
			passCondition = "經營一年挑戰獲益",
			passConditionDesc1 = new string[]{ "無對手 經營一年 挑戰最高獲益"},
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-6_comp_light","lightmap-7_comp_light","lightmap-8_comp_light"}, lbName="YOUR_LEADERBOARD_ID_1"
                , initPopular = 100
		},
	
		new mapInfo(){
			mapId = 2001, unlockmapId = -1, type = MAP_TYPE.RANK,
			stageLevel=1,mapName="一年戰爭",enemyIdx = -1, enemyRank = 20, isBoss = false, enemyOwnCards = 3, bdTypeMajor = BUILDING_TYPE.TYPE_MAX, modalName="map004", icon="lobby_stagebutton_islandcity", turnsLimit = 48,
			passCondition = "一年結束分數領先",
			passConditionDesc1 = new string[]{ "一年結束後，分數領先對手即可過關。"},
			passConditionDesc3 = "無",
			curUnlockType = UNLOCK_TYPE.NONE, curUnlockSno = 0,lightmapFile = new string[]{"lightmap-6_comp_light","lightmap-7_comp_light","lightmap-8_comp_light"}, lbName="YOUR_LEADERBOARD_ID_2"
                , initPopular = 100
		},
	};

	/// <summary>
	/// Copies every entry of the four arrays into m_allMapinfos, keyed by mapId, in the order
	/// infos, teachInfo, specialInfos, rankInfos. Dictionary.Add throws ArgumentException on a
	/// repeated key, so a new entry needs an id unused in all four arrays. With the current data
	/// all 25 ids are distinct.
	/// </summary>
	public static void init()
	{
		// A new dictionary rather than a cleared one, so a second init starts empty and reloads
		// the arrays as they stand at that moment.
		m_allMapinfos = new Dictionary<uint, mapInfo>();
        foreach (var item in infos)
        {
            m_allMapinfos.Add(item.mapId, item);
        }
        foreach (var item in teachInfo)
        {
            m_allMapinfos.Add(item.mapId, item);
        }
        foreach (var item in specialInfos)
        {
            m_allMapinfos.Add(item.mapId, item);
        }
        foreach (var item in rankInfos)
        {
            m_allMapinfos.Add(item.mapId, item);
        }

    }

	/// <summary>
	/// Returns the number preset for position rdOrder on street streetIdx of the active stage, or 0
	/// when that stage has none there. Example: on stage 111, street 1, rdOrder 2 returns 3001. On
	/// the same street, rdOrder 1 matches no case, drops out through the breaks and returns 0.
	/// </summary>
	public static int initSpecBuildingNum(int streetIdx, int rdOrder)
	{
		// Read from shared state at call time, so the same arguments give different numbers on
		// different stages. If mapStageInfo is null, this line throws NullReferenceException
		// before any case is checked.
		uint mapId = globalObject.Instance.mapStageInfo.mapId;
		// Stages with no case here, such as 0 to 2, 6 to 9, 11, 999, 1010, 1003 and both ranked
		// stages, always get 0.
		switch(mapId)
		{
		// Stage 111 fills only the even positions 0, 2, 4 and 6 on each street; streets 1 and 4
		// stop at 4.
		case 111:
			switch(streetIdx)
			{
			case 0:
				switch(rdOrder)
				{
				case 0:
					return 1001;
				case 2:
					return 1002;
				case 4:
					return 1001;
				case 6:
					return 1002;
				}
				// This break leaves the street switch, and the break after that switch leaves the
				// stage switch, so every unmatched position ends at the final return 0.
				break;
			case 1:
				switch(rdOrder)
				{
				case 0:
					return 2003;
				case 2:
					return 3001;
				case 4:
					return 2003;
				}
				break;
			case 2:
				switch(rdOrder)
				{
				case 0:
					return 3003;
				case 2:
					return 3001;
				case 4:
					return 3003;
				case 6:
					return 3002;
				}
				break;
			case 3:
				switch(rdOrder)
				{
				case 0:
					return 4001;
				case 2:
					return 4002;
				case 4:
					return 4001;
				case 6:
					return 4002;
				}
				break;
			case 4:
				switch(rdOrder)
				{
				case 0:
					return 1008;
				case 2:
					return 2008;
				case 4:
					return 3008;
				}
				break;
			}
			break;
		// Stage 112 uses runs of neighbouring positions instead; for example, street 4 at
		// positions 0, 1 and 2 gives 4003, 3004 and 1003.
		case 112:
			switch(streetIdx)
			{
			case 0:
				switch(rdOrder)
				{
				case 3:
					return 2001;
				case 4:
					return 3001;
				case 5:
					return 4001;
				}
				break;
			case 1:
				switch(rdOrder)
				{
				case 4:
					return 1003;
				case 5:
					return 1004;
				}
				break;
			case 2:
				switch(rdOrder)
				{
				case 4:
					return 2002;
				case 5:
					return 3002;
				case 6:
					return 4002;
				}
				break;
			case 3:
				switch(rdOrder)
				{
				case 3:
					return 3002;
				case 4:
					return 3004;
				}
				break;
			case 4:
				switch(rdOrder)
				{
				case 0:
					return 4003;
				case 1:
					return 3004;
				case 2:
					return 1003;
				}
				break;
			}
			break;
		// Stages 3, 4 and 5 draw only from 5001, 5002, 5003 and 5005. For example, on stage 3
		// street 2, positions 2, 3 and 4 all give 5002.
		case 3:
			switch(streetIdx)
			{
			case 0:
				switch(rdOrder)
				{
				case 5:
					return 5001;
				case 6:
					return 5002;
				}
				break;
			case 1:
				switch(rdOrder)
				{
				case 0:
					return 5002;
				case 1:
					return 5001;
				}
				break;
			case 2:
				switch(rdOrder)
				{
				case 2:
					return 5002;
				case 3:
					return 5002;
				case 4:
					return 5002;
				}
				break;
			case 3:
				switch(rdOrder)
				{
				case 5:
					return 5001;
				case 6:
					return 5002;
				}
				break;
			case 4:
				switch(rdOrder)
				{
				case 0:
					return 5001;
				case 1:
					return 5002;
				}
				break;
			}
			break;
		case 4:
			switch(streetIdx)
			{
			case 0:
				switch(rdOrder)
				{
				case 0:
					return 5003;
				case 3:
					return 5003;
				}
				break;
			case 1:
				switch(rdOrder)
				{
				case 0:
					return 5003;
				case 3:
					return 5003;
				}
				break;
			case 2:
				switch(rdOrder)
				{
				case 2:
					return 5003;
				case 5:
					return 5003;
				}
				break;
			case 3:
				switch(rdOrder)
				{
				case 1:
					return 5001;
				case 4:
					return 5001;
				}
				break;
			case 4:
				switch(rdOrder)
				{
				case 1:
					return 5003;
				case 4:
					return 5003;
				}
				break;
			}
			break;
		// Stage 5 has no cases for streets 1 and 4, so every position on them returns 0.
		case 5:
			switch(streetIdx)
			{
			case 0:
				switch(rdOrder)
				{
				case 3:
					return 5005;
				case 5:
					return 5003;
				}
				break;
			case 2:
				switch(rdOrder)
				{
				case 2:
					return 5003;
				case 4:
					return 5005;
				}
				break;
			case 3:
				switch(rdOrder)
				{
				case 4:
					return 5005;
				case 6:
					return 5003;
				}
				break;
			}
			break;
		case 10:
			// Stage 10 uses an if chain. Each street and position pair appears once, so the order
			// of the tests does not change the result. For example, street 2, position 4 gives
			// 2006.
			if(streetIdx == 0 && rdOrder == 6) return 1006;
			if(streetIdx == 2 && rdOrder == 4) return 2006;
			if(streetIdx == 3 && rdOrder == 5) return 2007;
			if(streetIdx == 4 && rdOrder == 4) return 2008;
			break;
		case 1002:
			// Stage 1002 fills positions 0 to 5 on streets 1 and 4 only. Position 6, and every
			// other street, reaches the break and returns 0.
			if(streetIdx == 1)
			{
				switch(rdOrder)
				{
				case 0:
					return 1001;
				case 1:
					return 3001;
				case 2:
					return 3003;
				case 3:
					return 1003;
				case 4:
					return 3002;
				case 5:
					return 1004;
				}
			}
			else if(streetIdx == 4)
			{
				switch(rdOrder)
				{
				case 0:
					return 3001;
				case 1:
					return 1001;
				case 2:
					return 3003;
				case 3:
					return 1002;
				case 4:
					return 1004;
				case 5:
					return 3002;
				}
			}
			break;
		// Stage 1011 fills every street: positions 0 to 6 on streets 0, 2 and 3, and 0 to 5 on
		// streets 1 and 4.
		case 1011:
			switch(streetIdx)
			{
			case 0:
				switch(rdOrder)
				{
				case 0:
					return 1001;
				case 1:
					return 1003;
				case 2:
					return 3003;
				case 3:
					return 1002;
				case 4:
					return 2003;
				case 5:
					return 3002;
				case 6:
					return 4001;
				}
				break;
			case 1:
				switch(rdOrder)
				{
				case 0:
					return 2003;
				case 1:
					return 1002;
				case 2:
					return 2001;
				case 3:
					return 2002;
				case 4:
					return 3003;
				case 5:
					return 4002;
				}
				break;
			case 2:
				switch(rdOrder)
				{
				case 0:
					return 2001;
				case 1:
					return 2002;
				case 2:
					return 1003;
				case 3:
					return 3002;
				case 4:
					return 1001;
				case 5:
					return 4001;
				case 6:
					return 4003;
				}
				break;
			case 3:
				switch(rdOrder)
				{
				case 0:
					return 1001;
				case 1:
					return 3002;
				case 2:
					return 3001;
				case 3:
					return 2003;
				case 4:
					return 4003;
				case 5:
					return 4002;
				case 6:
					return 4001;
				}
				break;
			case 4:
				switch(rdOrder)
				{
				case 0:
					return 4002;
				case 1:
					return 2001;
				case 2:
					return 1002;
				case 3:
					return 3002;
				case 4:
					return 3003;
				case 5:
					return 3001;
				}
				break;
			}
			break;
		// Stage 1004 sets only street 3, at positions 4 to 6.
		case 1004:
			if(streetIdx == 3)
			{
				switch(rdOrder)
				{
				case 4:
					return 4004;
				case 5:
					return 4002;
				case 6:
					return 4001;
				}
			}
			break;
		// Stage 1005 mixes 5005 with 2001 to 2003 on streets 1, 2 and 4, two positions each. For
		// example, street 4 gives 5005 at position 1 and 2002 at position 2.
		case 1005:
			if(streetIdx == 1 && rdOrder == 3) return 2003;
			if(streetIdx == 1 && rdOrder == 4) return 5005;
			if(streetIdx == 2 && rdOrder == 2) return 5005;
			if(streetIdx == 2 && rdOrder == 3) return 2001;
			if(streetIdx == 4 && rdOrder == 1) return 5005;
			if(streetIdx == 4 && rdOrder == 2) return 2002;
			break;
		// Stage 1006 sets street 4 at positions 1, 2 and 4, so position 3 between them returns 0.
		case 1006:
			if(streetIdx == 4)
			{
				switch(rdOrder)
				{
				case 1:
					return 2002;
				case 2:
					return 2001;
				case 4:
					return 2003;
				}
			}
			break;
		}
		// Shared fall-through for unknown stages, streets and positions: callers get 0, not an
		// error, wherever there is no preset.
		return 0;
	}

    /// <summary>
    /// Finds a stage from any of the four arrays by mapId through the dictionary built by init. It
    /// returns null for ids never added. For example, getInfoByIdx(999) returns the teachInfo
    /// entry, while getInfoByIdx(12) returns null.
    /// </summary>
    public static mapInfo getInfoByIdx( uint idx)
    {
        // Checked first because the indexer below throws KeyNotFoundException for a missing key.
        // If init has not run, m_allMapinfos is null and this call throws instead.
        if ( !m_allMapinfos.ContainsKey(idx))
        {
            return null;
        }
        return m_allMapinfos[idx];
    }

    /// <summary>
    /// Returns the entry with mapId 9999 by scanning infos in order. It reads the array directly,
    /// so it works before init, and it returns null only if no entry in infos carries that id.
    /// </summary>
    public static mapInfo testStageInfo()
	{
		// Only infos is searched, so an entry with id 9999 placed in another array would not be
		// found here.
		foreach(mapInfo mi in infos)
		{
			if(mi.mapId == 9999)
			{
				return mi;
			}
		}
		return null;
	}
}
