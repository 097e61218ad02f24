using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The loading scene. Every scene change goes through it: the caller sets
/// globalObject.sceneAfterLoading and calls changeScene("loading"). It loads the player data when
/// not yet loaded, picks the next scene, loads the models the game scene needs and then leaves
/// through changeScene(next, false), activating the next scene once it is ready.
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

		// Loading the save first lets initLoadPlayerData send a player in teach mode to the lobby.
		if (!globalObject.Instance.plInfo.m_isInitLoad)
		{
			globalObject.Instance.plInfo.initLoadPlayerData (cloudSaveData.loadFromLocal ());
		}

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
