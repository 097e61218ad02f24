using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The ranking page of the card table (ranked stages): the top rows of the current stage's board
/// (mapInfo.lbName), one scoreItemInLeaderBoard row each, and the player's own row below them
/// when the player is not among them, each with the listed player's profile.
/// </summary>
public class LeaderBoard : MonoBehaviour
{
	const int c_rowCnts = 10;

	// The page that loaded last; beginLoadScore (the block panel's retry) reloads it.
	private static LeaderBoard m_current;

	private GameObject m_grid;
	private GameObject m_scoreItemTmp;

	public void initChildObject()
	{
		m_grid = transform.FindChild("scoreScrollView/grid").gameObject;
		m_scoreItemTmp = transform.FindChild("scoreItemTmp").gameObject;
		NGUITools.SetActive(m_scoreItemTmp, false);
	}

	public void initLoadLeaderBoard()
	{
		m_current = this;
		loadScore();
	}

	public static void beginLoadScore()
	{
		if (m_current != null)
			m_current.loadScore();
	}

	void loadScore()
	{
		utilityFunc.deleteAllChild(m_grid.transform);

		mapInfo mi = globalObject.Instance.mapStageInfo;
		if (mi == null || string.IsNullOrEmpty(mi.lbName))
			return;
		googlePlayManager.Instance.loadLeaderboardScores(mi.lbName, c_rowCnts, onScoresLoaded);
	}

	void onScoresLoaded()
	{
		ILeaderboard lb = googlePlayManager.Instance.leaderboard;
		string[] userIds = new string[lb.scores.Length];
		for (int i = 0; i < userIds.Length; i++)
			userIds[i] = lb.scores[i].userID;
		Social.LoadUsers(userIds, delegate (IUserProfile[] users)
		{
			onUsersLoaded(lb, users);
		});
	}

	void onUsersLoaded(ILeaderboard lb, IUserProfile[] users)
	{
		if (this == null)
			return;

		bool isSelfListed = false;
		foreach (IScore score in lb.scores)
		{
			bool isSelf = score.userID == Social.localUser.id;
			addRow(score, isSelf, System.Array.Find(users, u => u.id == score.userID));
			if (isSelf)
				isSelfListed = true;
		}
		if (!isSelfListed && lb.localUserScore != null)
			addRow(lb.localUserScore, true, Social.localUser);

		m_grid.GetComponent<UIGrid>().Reposition();
	}

	void addRow(IScore score, bool isSelf, IUserProfile user)
	{
		GameObject row = NGUITools.AddChild(m_grid, m_scoreItemTmp);
		scoreItemInLeaderBoard item = row.GetComponent<scoreItemInLeaderBoard>();
		item.initChildObject();
		item.isSelf = isSelf;
		item.scoreData = score;
		item.userData = user;
		NGUITools.SetActive(row, true);
	}
}
