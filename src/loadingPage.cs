using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The loading scene. Every scene change goes through it: the caller sets
/// globalObject.sceneAfterLoading and calls changeScene("loading"). It loads the player data when
/// coming from the start page, picks the next scene, loads the models the game scene needs and then
/// leaves through changeScene(next, false), activating the next scene once it is ready.
/// </summary>
public class loadingPage : MonoBehaviour
{
	enum STEP
	{
		LOAD_MODELS,
		CHANGE_SCENE,
		WAIT_ACTIVATION,
	};
	STEP m_mainStep;

	string m_nextScene;
	List<string> m_bundlesToLoad;
	UILabel m_percentLab;

	void Start ()
	{
		m_percentLab = transform.FindChild ("loadingPercent").GetComponent <UILabel> ();
		m_percentLab.text = "0%";

		// The block panel of a failed cloud load: retry (act 6) or give up to the start page.
		globalObject.Instance.remoteActBlockPanel = NGUITools.AddChild (gameObject, globalObject.Instance.m_remoteActBlockPanelTmp);
		globalObject.Instance.remoteActBlockPanel.GetComponent <remoteActBlockPanel> ().initChildObject ();
		NGUITools.SetActive (globalObject.Instance.remoteActBlockPanel, false);

		// From the start page the save is loaded every time, before the next scene is picked, so
		// that initLoadPlayerData can send a player in teach mode to the lobby: the newer of the
		// cloud save and the local one when signed in, else the local one. The loaded save already
		// has this session's package spending taken off, and the stage counts are counted anew.
		if (globalObject.curScene == SCENE.START_SCN)
		{
			globalObject.Instance.medalSpendCnts = 0;
			globalObject.Instance.pearlSpendCnts = 0;
			globalObject.Instance.plInfo.totalOpenStage = new int[3];
			globalObject.Instance.plInfo.totalPassStage = new int[3];
			if (googlePlayManager.IsConnected ())
			{
				googlePlayManager.Instance.onRemoteworkFinish = onRemoteworkFinish;
				googlePlayManager.Instance.loadFromCloud ("iw-remoteSaveData");
				return;
			}
			globalObject.Instance.plInfo.initLoadPlayerData (cloudSaveData.loadFromLocal ());
		}
		beginLoading ();
	}

	void onRemoteworkFinish (int workIdx)
	{
		if (workIdx == googlePlayManager.WORK_LOAD)
			beginLoading ();
	}

	// Picks the next scene and starts loading the models it needs.
	void beginLoading ()
	{
		m_nextScene = globalObject.sceneAfterLoading;
		globalObject.sceneAfterLoading = null;

		// The first start after the start page: a match left running is continued.
		if (string.IsNullOrEmpty (m_nextScene))
		{
			m_nextScene = "lobby";
			mapInfo savedMap = maps.getInfoByIdx ((uint)PlayerPrefs.GetInt ("mapId", 0));
			if (globalObject.lastScene == SCENE.GAME_SCN && savedMap != null && PlayerPrefs.HasKey ("gameRoleData"))
			{
				savedMap.enemyIdx = PlayerPrefs.GetInt ("enemyIdx", savedMap.enemyIdx);
				globalObject.Instance.mapStageInfo = savedMap;
				globalObject.Instance.plSelRoleIdx = PlayerPrefs.GetInt ("characterSelectIdx", 1);
				globalObject.Instance.isContinueGame = true;
				m_nextScene = "game";
			}
		}

		m_bundlesToLoad = new List<string> ();
		if (m_nextScene == "game")
		{
			mapInfo mi = globalObject.Instance.mapStageInfo;
			m_bundlesToLoad.Add (mi.modalName);
			if (!m_bundlesToLoad.Contains (characters.infos [globalObject.Instance.plSelRoleIdx].modalName))
				m_bundlesToLoad.Add (characters.infos [globalObject.Instance.plSelRoleIdx].modalName);
			if (mi.enemyIdx > 0 && !m_bundlesToLoad.Contains (enemys.infos [mi.enemyIdx].modalName))
				m_bundlesToLoad.Add (enemys.infos [mi.enemyIdx].modalName);

			// One bundle at a time: globalObject keeps a single downloader for its loads.
			globalObject.Instance.onAssetBundleDownloadFinish = onAssetBundleDownloadFinish;
			globalObject.Instance.loadAssetBundleFile (m_bundlesToLoad [0], 1);
		}
		m_mainStep = (m_bundlesToLoad.Count == 0 ? STEP.CHANGE_SCENE : STEP.LOAD_MODELS);
	}

	void onAssetBundleDownloadFinish (AssetBundle curAsBd, string assetName)
	{
		mapInfo mi = globalObject.Instance.mapStageInfo;
		GameObject model = curAsBd.LoadAsset (assetName, typeof(GameObject)) as GameObject;

		if (assetName == mi.modalName)
		{
			globalObject.Instance.curMapGo = model;
			Texture2D[] lightmaps = new Texture2D[mi.lightmapFile.Length];
			for (int i = 0; i < lightmaps.Length; i++)
			{
				lightmaps [i] = curAsBd.LoadAsset (mi.lightmapFile [i], typeof(Texture2D)) as Texture2D;
			}
			globalObject.Instance.curLightmapTexture = lightmaps;
		}
		if (assetName == characters.infos [globalObject.Instance.plSelRoleIdx].modalName)
		{
			globalObject.Instance.curPlRole = model;
		}
		if (mi.enemyIdx > 0 && assetName == enemys.infos [mi.enemyIdx].modalName)
		{
			globalObject.Instance.curEnemyRole = model;
		}

		m_bundlesToLoad.Remove (assetName);
		if (m_bundlesToLoad.Count == 0)
		{
			globalObject.Instance.onAssetBundleDownloadFinish = null;
			m_mainStep = STEP.CHANGE_SCENE;
		}
		else
		{
			globalObject.Instance.loadAssetBundleFile (m_bundlesToLoad [0], 1);
		}
	}

	void onSceneLoadFinish (AsyncOperation async)
	{
		async.allowSceneActivation = true;
	}

	void Update ()
	{
		switch (m_mainStep)
		{
		case STEP.CHANGE_SCENE:
			globalObject.Instance.onSceneLoadFinish = onSceneLoadFinish;
			globalObject.Instance.changeScene (m_nextScene, false);
			m_mainStep = STEP.WAIT_ACTIVATION;
			break;

		case STEP.WAIT_ACTIVATION:
			m_percentLab.text = globalObject.Instance.loadingPercent + "%";
			break;
		}
	}
}
