using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Sign-in, cloud save and leaderboards, over the platform's Social service. Each remote job
/// calls onRemoteworkFinish with its work index when it succeeds: WORK_AUTHENTICATE after
/// sign-in, WORK_SAVE after the cloud save (the scenes refresh their counts on it) and WORK_LOAD
/// after a cloud load. A failed save, load or leaderboard job shows the block panel with its
/// retry act (remoteActBlockPanel.curAct). Jobs that need the player signed in sign in first
/// when the player is not.
/// </summary>
public class googlePlayManager
{
	public const int WORK_AUTHENTICATE = 0;
	public const int WORK_SAVE = 1;
	public const int WORK_LOAD = 2;

	// remoteActBlockPanel.retryCurAct
	const int ACT_GET_HIGHSCORE = 2;
	const int ACT_POST_SCORE = 3;
	const int ACT_LOAD_SCORES = 4;
	const int ACT_SAVE = 5;
	const int ACT_LOAD = 6;

	private static googlePlayManager m_instance;

	public delegate void RemoteworkFinish(int workIdx);
	public RemoteworkFinish onRemoteworkFinish;

	public ILeaderboard leaderboard;

	public static googlePlayManager Instance {
		get{
			if (m_instance == null)
				m_instance = new googlePlayManager();
			return m_instance;
		}
	}

	// The player is signed in silently when the manager is first used (the start page), so the
	// shop finds the player connected; authenticate() signs in again and reports it.
	private googlePlayManager()
	{
		leaderboard = Social.CreateLeaderboard();
		Social.localUser.Authenticate(delegate (bool ok)
		{
			if (!ok)
				Debug.Log("googlePlayManager: sign-in failed");
		});
	}

	public static bool IsConnected()
	{
		return Social.localUser.authenticated;
	}

	/// <summary>
	/// Signs the player in. Calls onRemoteworkFinish(WORK_AUTHENTICATE) when sign-in ends, also
	/// when it failed (IsConnected tells).
	/// </summary>
	public void authenticate()
	{
		Social.localUser.Authenticate(delegate (bool ok)
		{
			if (!ok)
				Debug.Log("googlePlayManager: sign-in failed");
			remoteworkFinish(WORK_AUTHENTICATE);
		});
	}

	/// <summary>
	/// Uploads the local save (PlayerPrefs "cloudSaveData-local") as fileName.
	/// </summary>
	public void saveToCloud(string fileName)
	{
		signedIn(ACT_SAVE, delegate
		{
			string data = PlayerPrefs.GetString(cloudSaveData.localKey, "");
			Social.SaveGameData(fileName, data, delegate (bool ok)
			{
				if (ok)
					remoteworkFinish(WORK_SAVE);
				else
					showFail(ACT_SAVE);
			});
		});
	}

	/// <summary>
	/// Downloads fileName, keeps it as the local save when it is newer (a higher dataIdx) and loads
	/// the kept save into plInfo.
	/// </summary>
	public void loadFromCloud(string fileName)
	{
		signedIn(ACT_LOAD, delegate
		{
			Social.LoadGameData(fileName, delegate (bool ok, string data)
			{
				if (!ok)
				{
					showFail(ACT_LOAD);
					return;
				}
				// An empty file or data that is not a save leaves the local save as it is.
				cloudSaveData cloud = cloudSaveData.fromJson(data);
				if (cloud != null && cloud.dataIdx > cloudSaveData.loadFromLocal().dataIdx)
				{
					PlayerPrefs.SetString(cloudSaveData.localKey, data);
					PlayerPrefs.Save();
				}
				globalObject.Instance.plInfo.initLoadPlayerData(cloudSaveData.loadFromLocal());
				remoteworkFinish(WORK_LOAD);
			});
		});
	}

	public void deleteFileOnCloud(string fileName)
	{
		Social.DeleteGameData(fileName, delegate (bool ok)
		{
			if (!ok)
				Debug.Log("googlePlayManager: nothing deleted for " + fileName);
		});
	}

	/// <summary>
	/// Reads the player's best score on the board lbName into plInfo.curHighScore (0 when the
	/// player has none).
	/// </summary>
	public void getHighScoreFromLeaderboard(string lbName)
	{
		loadScores(lbName, ACT_GET_HIGHSCORE, delegate
		{
			IScore mine = leaderboard.localUserScore;
			globalObject.Instance.plInfo.curHighScore = (mine != null && mine.value > 0) ? (uint)mine.value : 0;
		});
	}

	/// <summary>
	/// Posts the match score (globalObject.curScore) on the board lbName.
	/// </summary>
	public void postScore(string lbName)
	{
		long score = globalObject.Instance.curScore;
		signedIn(ACT_POST_SCORE, delegate
		{
			Social.ReportScore(score, lbName, delegate (bool ok)
			{
				if (!ok)
				{
					showFail(ACT_POST_SCORE);
					return;
				}
				if (score > globalObject.Instance.plInfo.curHighScore)
					globalObject.Instance.plInfo.curHighScore = (uint)score;
			});
		});
	}

	/// <summary>
	/// Loads the top rows of the board lbName into leaderboard (scores, localUserScore), then
	/// calls onLoaded. A failure shows the block panel, whose retry runs LeaderBoard.beginLoadScore.
	/// </summary>
	public void loadLeaderboardScores(string lbName, int rowCnts, System.Action onLoaded)
	{
		leaderboard.range = new Range(1, rowCnts);
		loadScores(lbName, ACT_LOAD_SCORES, onLoaded);
	}

	void loadScores(string lbName, int failAct, System.Action onLoaded)
	{
		signedIn(failAct, delegate
		{
			leaderboard.id = lbName;
			leaderboard.LoadScores(delegate (bool ok)
			{
				if (!ok)
				{
					showFail(failAct);
					return;
				}
				if (onLoaded != null)
					onLoaded();
			});
		});
	}

	// Runs work once the player is signed in; shows the block panel with failAct if sign-in fails.
	void signedIn(int failAct, System.Action work)
	{
		if (IsConnected())
		{
			work();
			return;
		}
		Social.localUser.Authenticate(delegate (bool ok)
		{
			if (ok)
				work();
			else
				showFail(failAct);
		});
	}

	void remoteworkFinish(int workIdx)
	{
		if (onRemoteworkFinish != null)
			onRemoteworkFinish(workIdx);
	}

	// Shows the block panel's retry/give-up tip; its retry button repeats act.
	void showFail(int act)
	{
		Debug.Log("googlePlayManager: remote work failed, act " + act);
		GameObject panel = globalObject.Instance.remoteActBlockPanel;
		if (panel == null)
			return;
		remoteActBlockPanel ctrl = panel.GetComponent<remoteActBlockPanel>();
		ctrl.curAct = act;
		ctrl.showPanel(REMOTE_FAIL_TYPE.REMOTE_FAIL_TYPE_SESSION_DATA_ERR, true);
	}
}
