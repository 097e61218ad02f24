using UnityEngine;

/// <summary>
/// One achievement (the collections page 2 rows). state: -2 hidden, -1 listed but not earned,
/// 0 earned with the reward not taken yet, 1 reward taken. stateTmp is the state during a match:
/// gameScnLogic copies state into it when a match starts, so a condition finishes once per
/// achievement. unlockIdx is the achievement that the collections page shows (-2 to -1) once this
/// one was earned in a match; 0 means none.
/// </summary>
public class achievementItemInfo
{
	public int idx;
	public int state = -2;
	public int stateTmp = -2;
	public int unlockIdx;
	public bool isInit;		//新存檔時列出 (state -1)
	public completeItem itemAttach;

	public CURRENCY_TYPE rewardType;
	public int rewardCnt;
	public string title;
	public string content;

	/// <summary>
	/// Called in a match when the condition holds. Only a listed, not yet earned achievement
	/// (-1) is earned: it becomes 0 and its idx joins the in-game list "achievementItemIdxInGame",
	/// which the collections page reads to list the next one.
	/// </summary>
	public void onConditionFinish()
	{
		if (stateTmp != -1)
			return;

		stateTmp = 0;
		state = 0;

		playerInfo pl = globalObject.Instance.plInfo;
		if (!pl.achievementItemIdxInGame.Contains(idx))
		{
			pl.achievementItemIdxInGame.Add(idx);
			pl.writePlAchievementInGame();
		}
	}

	/// <summary>
	/// Pays the reward of an earned achievement (state 0) and marks it taken, then saves.
	/// </summary>
	public void rewardTake()
	{
		if (state != 0)
			return;

		playerInfo pl = globalObject.Instance.plInfo;
		if (rewardType == CURRENCY_TYPE.PEARL)
			pl.pearlCnts += rewardCnt;
		else
			pl.medalCnts += rewardCnt;

		state = 1;
		stateTmp = 1;
		if (itemAttach != null)
			itemAttach.state = 1;

		mainLobby lobby = globalObject.Instance.mainLobbyLogic;
		if (lobby != null)
		{
			lobby.updateMedalCnts();
			lobby.updatePearlCnts();
		}

		pl.writePlData();

		if (Application.isEditor && lobby != null)
		{
			lobby.onRemoteworkFinish(googlePlayManager.WORK_SAVE);
		}
	}
}
