/*
 * Fills and toggles the labels of a stage-clear condition panel. initWg finds the child labels and
 * must run before any other member, since every field is set there. Callers then assign
 * conditionText1 and, if wanted, conditionText2 and conditionText3, and mark each listed condition
 * with isConditionGoal. The close button hides the panel.
 */
using UnityEngine;
using DataTable;

//! 過關條件說明介面
[AddComponentMenu("Investor Wars/Game/ui/conditionDescWg")]
public class conditionDescWg : MonoBehaviour
{
	GameObject m_btnClose;
	//! 達成條件項目的容器物件
	GameObject m_conditionListGrid;
	UILabel m_conditionDesc;
	//! 過關條件說明
	UILabel m_conditionDescDetail;
	//! 3 顆星條件
	UILabel m_conditionDescSpecial;
	//! 三個達成條件標籤陣列
	UILabel[] m_conditionList;
	
	//! 初始化函式，取得介面物件並登記按鈕事件處理函式
	public void initWg()
	{
		m_btnClose = transform.FindChild("btnClose").gameObject;
		globalObject.addUIEventListenerOnClick(m_btnClose, onBtnClick);
		
		m_conditionDesc = transform.FindChild("bg").FindChild("itemBG").
			FindChild("desc1").GetComponent<UILabel>();
		m_conditionDescDetail = transform.FindChild("bg").FindChild("itemBG").
			FindChild("desc2").GetComponent<UILabel>();
		m_conditionDescSpecial = transform.FindChild("bg").
			FindChild("desc3").GetComponent<UILabel>();
		m_conditionListGrid = transform.FindChild("bg").
			FindChild("itemBG").FindChild("descGrid").gameObject;
		
		// Exactly three condition labels, named desc01 to desc03, are looked up, and each starts
		// in the dimmed not-met style.
		m_conditionList = new UILabel[3];
		for (int i = 0; i < m_conditionList.Length; ++i)
		{
			m_conditionList[i] = m_conditionListGrid.transform.
				FindChild("desc0" + (i + 1)).GetComponent<UILabel>();
			isConditionGoal(i, false);
		}
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	//! 按鈕點擊事件處理函式
	void onBtnClick(GameObject btn)
	{
		switch (btn.name)
		{
		case "btnClose":
			globalObject.Instance.playSnd(globalSounds.e_sndOpClose,
				0.0f);
			NGUITools.SetActive(gameObject, false);
			// In teach mode, closing the panel when teachStep is 29 moves it to 30; at any other
			// step it is left unchanged.
			if (globalObject.isTeachMode &&
				globalObject.Instance.mainGameLogic.teachStep == 29)
				++globalObject.Instance.mainGameLogic.teachStep;
			break;
		}
	}

	//! 達成條件項目成功或失敗
	//! \param conditionIdx 0 ~ 2
	//! \param isGoal true 成功 false 失敗
	public void isConditionGoal(int conditionIdx, bool isGoal)
	{
		// Met conditions get an opaque yellow gradient top and a dark brown outline, while unmet
		// ones get half-transparent grey. conditionIdx must be 0 to 2, matching the length of
		// m_conditionList.
		if (isGoal)
		{
			m_conditionList[conditionIdx].gradientTop =
				new Color32(255, 245, 116, 255);
			m_conditionList[conditionIdx].effectColor =
				new Color32(118, 62, 11, 255);
		}
		else
		{
			m_conditionList[conditionIdx].gradientTop =
				new Color32(174, 174, 174, 128);
			m_conditionList[conditionIdx].effectColor =
				new Color32(54, 54, 54, 64);
		}
	}
	
	//! 過關條件說明內容
	//! 只有一項時作為說明文字，多於一項時依序設置達成條件項目文字。
	public string[] conditionText1
	{
		set{
			// With two or more texts the grid is shown and the detail and special labels are
			// hidden, so conditionText2 or conditionText3 must be set after this to show them
			// again.
			if (value.Length > 1)
			{
				NGUITools.SetActive(m_conditionListGrid, true);
				NGUITools.SetActive(m_conditionDescDetail.gameObject, false);
				NGUITools.SetActive(m_conditionDescSpecial.gameObject, false);
				m_conditionDesc.text = "達成下列條件即可過關：";
				for (int i = 0; i < m_conditionList.Length; ++i)
				{
					// Only the first three texts are used. With two texts the third label keeps
					// whatever text it had; for example, ["A","B"] sets only desc01 and desc02.
					if (i >= value.Length)
						break;
					m_conditionList[i].text = value[i];
				}
			}
			else
			{
				// A single text replaces the heading and the grid is hidden; the detail and
				// special labels keep their current visibility.
				NGUITools.SetActive(m_conditionListGrid, false);
				m_conditionDesc.text = value[0];
			}
		}
	}

	//! 關於此關卡的補充說明，空字串時隱藏。
	public string conditionText2
	{
		get{ return m_conditionDescDetail.text; }
		set{
			if (value != null && value.Length > 0)
			{
				m_conditionDescDetail.text = value;
				NGUITools.SetActive(m_conditionDescDetail.gameObject, true);
			}
			else
				NGUITools.SetActive(m_conditionDescDetail.gameObject, false);
		}
	}
	
	public string conditionText3
	{
		get{ return m_conditionDescSpecial.text; }
		set{
			if (value != null && value.Length > 0)
			{
				m_conditionDescSpecial.text = "※3顆星特殊條件:" + value;
				NGUITools.SetActive(m_conditionDescSpecial.gameObject, true);
			}
			else
				NGUITools.SetActive(m_conditionDescSpecial.gameObject, false);
		}
	}
	
	public GameObject getCloseBtn() { return m_btnClose; }
}
