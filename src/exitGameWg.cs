/*
 * Shows a confirm dialog whose OK button either leaves the stage mode for the lobby or quits the
 * application, depending on the type passed to showWidget. initWg must run first to find the
 * buttons and the two labels. showWidget stores the type in m_widgetType, and onBtnClick reads it
 * when OK is pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using DataTable;

//! 是否要離開遊戲的介面元件
[AddComponentMenu("Investor Wars/Game/ui/exitGameWg")]
public class exitGameWg : MonoBehaviour
{
	GameObject m_btnOk;
	GameObject m_btnCancel;
	//! 這是標籤是顯示離開闖關模式的標籤物件
	GameObject m_lab1;
	//! 這是標籤是顯示離開遊戲的標籤物件
	GameObject m_lab2;
	//! 介面的型態，0 離開闖關模式，1 離開遊戲
	int m_widgetType;
	
	//! 初始化函式，登記物件的按鈕事件處理函式
	/*! \return void */
	public void initWg()
	{
		m_btnOk = transform.FindChild("bg/btnOK").gameObject;
		m_btnCancel = transform.FindChild("bg/btnCancel").gameObject;
		globalObject.addUIEventListenerOnClick(m_btnOk, onBtnClick);
		globalObject.addUIEventListenerOnClick(m_btnCancel, onBtnClick);
		
		m_lab1 = transform.FindChild("bg/Label1").gameObject;
		m_lab2 = transform.FindChild("bg/Label2").gameObject;
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	//! 按鈕按下處理函式，參數為按下的那個按鈕物件
	/*! \return void */
	void onBtnClick(GameObject btn)
	{
		switch (btn.name)
		{
		case "btnOK":
			globalObject.Instance.playSnd(globalSounds.e_sndOpClick,
				0.0f);
			// Leaving the stage mode resets the stored star counts to -1, clears and writes the
			// in-game achievement list, stops the music and clears its clip, then sets
			// sceneAfterLoading to lobby before loading the loading scene.
			if (m_widgetType == 0)
			{
				globalObject.setSaveData("lastScene", (int)SCENE.LOBBY_SCN);
				globalObject.Instance.mapStageInfo.curStarCnts = -1;
				globalObject.Instance.plInfo.setCurStageStarCnts(-1);
				// 離開闖關模式時，清除本局的成就紀錄。
				globalObject.Instance.plInfo.achievementItemIdxInGame =
					new List<int>();
				globalObject.Instance.plInfo.writePlAchievementInGame();
				NGUITools.SetActive(gameObject, false);
				globalObject.Instance.isContinueGame = false;
				globalObject.sceneAfterLoading = "lobby";
				globalObject.curMusicAudioSource.Stop();
				globalObject.curMusicAudioSource.clip = null;
				globalObject.Instance.changeScene("loading", true);
			}
			else if (m_widgetType == 1)
				Application.Quit();
			break;
		case "btnCancel":
			globalObject.Instance.playSnd(globalSounds.e_sndOpClose,
				0.0f);
			NGUITools.SetActive(gameObject, false);
			break;
		}
	}

	//! 顯示此訊息視窗，並且選擇要顯示離開遊戲或離開闖關模式的標籤
	//! \param type 選擇的型態：0 離開闖關模式。1 離開遊戲。
	public void showWidget(int type)
	{
		// The call is ignored while the dialog is already shown, so m_widgetType cannot change
		// under an open dialog. A type other than 0 or 1 leaves both labels as they were and makes
		// OK only play the click sound.
		if (gameObject.activeSelf)
			return;
		NGUITools.SetActive(gameObject, true);
		m_widgetType = type;
		switch (type)
		{
		case 0:
			NGUITools.SetActive(m_lab1, true);
			NGUITools.SetActive(m_lab2, false);
			break;
		case 1:
			NGUITools.SetActive(m_lab2, true);
			NGUITools.SetActive(m_lab1, false);
			break;
		}
	}
}
