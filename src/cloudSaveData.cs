using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's save: what playerInfo.initLoadPlayerData reads back. It is kept as JSON in
/// PlayerPrefs "cloudSaveData-local"; googlePlayManager copies that string to and from the cloud.
/// A new cloudSaveData is an empty save (teach mode, no lists).
/// </summary>
public class cloudSaveData
{
	public const string localKey = "cloudSaveData-local";
	// Version 1 saves have their stage results reset on load (playerInfo.initLoadPlayerData).
	const int c_curVer = 2;

	public uint dataIdx;				//存檔次數
	public int isPassTeachMode;			//0 = 新手教學
	public string nickname;
	public uint exp;
	public int medalCnts;
	public int pearlCnts;
	public int cardsOwnMaxCnts;
	public int[] ownShopItemList;
	public int[] ownCharacterIdxList;
	public int[] characterExpList;
	public int[] cardsCanGet;
	public int[] ownBuildingList;
	public string jsonStr_eachStageStarCnts;	//{"mapId":"stars"}
	public string jsonStr_achievementSt;		//{"idx":state}
	public int ver;
	public int loginTimes;
	public System.DateTime lastLoginDate;

	public cloudSaveData()
	{
		nickname = "";
		ownShopItemList = new int[0];
		ownCharacterIdxList = new int[0];
		characterExpList = new int[0];
		cardsCanGet = new int[0];
		ownBuildingList = new int[0];
		jsonStr_eachStageStarCnts = "";
		jsonStr_achievementSt = "";
	}

	/// <summary>
	/// The local save, or a new (empty) one when there is none or it cannot be read.
	/// </summary>
	public static cloudSaveData loadFromLocal()
	{
		cloudSaveData csd = fromJson(PlayerPrefs.GetString(localKey, ""));
		if (csd == null)
			csd = new cloudSaveData();
		return csd;
	}

	/// <summary>
	/// Writes globalObject.Instance.plInfo as the local save. Medals and pearls are saved less what
	/// this session spent on card packages (pearlSpendCnts/medalSpendCnts), as the lobby shows them.
	/// </summary>
	public static void saveToLocal()
	{
		playerInfo pl = globalObject.Instance.plInfo;
		cloudSaveData csd = new cloudSaveData();

		globalObject.dataSno++;
		csd.dataIdx = globalObject.dataSno;
		csd.isPassTeachMode = globalObject.isTeachMode ? 0 : 1;
		csd.nickname = pl.nickname ?? "";
		csd.exp = pl.exp;
		csd.medalCnts = pl.getMedalCntsCanUse();
		csd.pearlCnts = pl.getPearlCntsCanUse();
		csd.cardsOwnMaxCnts = pl.cardsOwnMaxCnts;
		csd.ownShopItemList = toArray(pl.ownShopItemList);
		csd.ownCharacterIdxList = toArray(pl.ownCharacterIdxList);
		csd.characterExpList = toArray(pl.characterExpList);
		csd.cardsCanGet = toArray(pl.cardsCanGet);
		csd.ownBuildingList = toArray(pl.ownBuildingList);

		if (pl.eachStageStarCntsDict != null)
			csd.jsonStr_eachStageStarCnts = MiniJSON.Json.Serialize(pl.eachStageStarCntsDict);

		if (pl.achievementItemStateDict != null)
		{
			Dictionary<string, object> st = new Dictionary<string, object>();
			foreach (KeyValuePair<int, achievementItemInfo> kvp in pl.achievementItemStateDict)
			{
				st.Add(kvp.Key.ToString(), kvp.Value.state);
			}
			csd.jsonStr_achievementSt = MiniJSON.Json.Serialize(st);
		}

		csd.ver = c_curVer;
		csd.loginTimes = pl.loginTimes;
		csd.lastLoginDate = pl.lastLoginDate;

		PlayerPrefs.SetString(localKey, csd.toJson());
		PlayerPrefs.Save();
	}

	public string toJson()
	{
		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("dataIdx", dataIdx);
		d.Add("isPassTeachMode", isPassTeachMode);
		d.Add("nickname", nickname);
		d.Add("exp", exp);
		d.Add("medalCnts", medalCnts);
		d.Add("pearlCnts", pearlCnts);
		d.Add("cardsOwnMaxCnts", cardsOwnMaxCnts);
		d.Add("ownShopItemList", new List<int>(ownShopItemList));
		d.Add("ownCharacterIdxList", new List<int>(ownCharacterIdxList));
		d.Add("characterExpList", new List<int>(characterExpList));
		d.Add("cardsCanGet", new List<int>(cardsCanGet));
		d.Add("ownBuildingList", new List<int>(ownBuildingList));
		d.Add("jsonStr_eachStageStarCnts", jsonStr_eachStageStarCnts);
		d.Add("jsonStr_achievementSt", jsonStr_achievementSt);
		d.Add("ver", ver);
		d.Add("loginTimes", loginTimes);
		d.Add("lastLoginDate", lastLoginDate.Ticks);
		return MiniJSON.Json.Serialize(d);
	}

	/// <summary>
	/// The save in json, or null when json is empty or not a save object. Missing fields keep
	/// their new-save values.
	/// </summary>
	public static cloudSaveData fromJson(string json)
	{
		if (string.IsNullOrEmpty(json))
			return null;
		Dictionary<string, object> d = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		if (d == null)
			return null;

		cloudSaveData csd = new cloudSaveData();
		csd.dataIdx = (uint)readLong(d, "dataIdx");
		csd.isPassTeachMode = (int)readLong(d, "isPassTeachMode");
		csd.nickname = readString(d, "nickname");
		csd.exp = (uint)readLong(d, "exp");
		csd.medalCnts = (int)readLong(d, "medalCnts");
		csd.pearlCnts = (int)readLong(d, "pearlCnts");
		csd.cardsOwnMaxCnts = (int)readLong(d, "cardsOwnMaxCnts");
		csd.ownShopItemList = readIntArray(d, "ownShopItemList");
		csd.ownCharacterIdxList = readIntArray(d, "ownCharacterIdxList");
		csd.characterExpList = readIntArray(d, "characterExpList");
		csd.cardsCanGet = readIntArray(d, "cardsCanGet");
		csd.ownBuildingList = readIntArray(d, "ownBuildingList");
		csd.jsonStr_eachStageStarCnts = readString(d, "jsonStr_eachStageStarCnts");
		csd.jsonStr_achievementSt = readString(d, "jsonStr_achievementSt");
		csd.ver = (int)readLong(d, "ver");
		csd.loginTimes = (int)readLong(d, "loginTimes");
		long ticks = readLong(d, "lastLoginDate");
		if (ticks > 0 && ticks <= System.DateTime.MaxValue.Ticks)
			csd.lastLoginDate = new System.DateTime(ticks);
		return csd;
	}

	static int[] toArray(List<int> list)
	{
		return list != null ? list.ToArray() : new int[0];
	}

	static long readLong(Dictionary<string, object> d, string key)
	{
		object v;
		if (d.TryGetValue(key, out v) && v != null && (v is long || v is double))
			return System.Convert.ToInt64(v);
		return 0;
	}

	static string readString(Dictionary<string, object> d, string key)
	{
		object v;
		if (d.TryGetValue(key, out v) && v is string)
			return (string)v;
		return "";
	}

	static int[] readIntArray(Dictionary<string, object> d, string key)
	{
		object v;
		List<int> ret = new List<int>();
		if (d.TryGetValue(key, out v) && v is List<object>)
		{
			foreach (object item in (List<object>)v)
			{
				if (item is long || item is double)
					ret.Add(System.Convert.ToInt32(item));
			}
		}
		return ret.ToArray();
	}
}
