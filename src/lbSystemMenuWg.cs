/*
 * Shows the lobby's drop-down system menu. A main button opens or closes a panel whose background
 * height tweens between 26 and 303 while three item buttons slide in and out, and each item click
 * opens one of three sibling widgets. Start must run first, because it resolves every child object
 * and the sibling widgets under the parent. runSubMenuShow and runSubMenuHide start the tweens and
 * set m_isOnMove. The background TweenHeight calls onSubMenuBgStop when it finishes, which clears
 * m_isOnMove and, after a collapse, hides the panel, while Update steps the main button sprite
 * through its frames.
 */
using UnityEngine;

// Available Path: "Investor Wars/Lobby/lbSystemMenuWg"
[AddComponentMenu("Investor Wars/Lobby/lbSystemMenuWg")]
public class lbSystemMenuWg : MonoBehaviour
{
	
	// 엔진에서 연결되는 오브젝트들
	GameObject m_btnMainMenu;
	GameObject m_subMenuBG;	
	GameObject [] m_btnSubMenu;
	GameObject m_blackBG;
	GameObject m_arrowUp;
	GameObject m_arrowDown;
	// 코드에서 연결되는 오브젝트들
	optionSetWg  m_optSetWg;
	ruleDescWg   m_ruleDescWg;
	setNickNameWg m_setNickNameWg;
	// 
	bool     m_isMainMenuOut = false;
	/// <summary>
	/// Update acts only while this is nonzero; runSubMenuShow and runSubMenuHide both set it to 1,
	/// and Update counts frames only in the positive branch.
	/// </summary>
	int m_mainMenuAniDir = 0;  // 1 in to out, -1 out to in
	/// <summary>
	/// Frame counter from 0 to 4 for the main button sprite; it goes back to 0 on reaching 5.
	/// </summary>
	int m_mainMenuAniStep = 0;
	/// <summary>
	/// Time.time after which the next sprite frame is taken.
	/// </summary>
	float    m_aniStepTimer = 0f;
	/// <summary>
	/// True from the start of a show or hide until onSubMenuBgStop; the main button and menu item
	/// click handlers return early while it is set.
	/// </summary>
	bool     m_isOnMove = false;
		
	/**
	 * Use this for initialization.
	 */
	void Start ()
	{
		m_btnMainMenu = transform.FindChild("btnMainMenu").gameObject;

		m_subMenuBG = transform.FindChild("subMenuBg").gameObject;
		m_blackBG = transform.FindChild("blackbg").gameObject;
		m_arrowUp = transform.FindChild("btnMainMenu/arrowUp").gameObject;
		m_arrowDown = transform.FindChild("btnMainMenu/arrowDown").gameObject;

		// Exactly three items, found as menuItem1 to menuItem3; onBtnSubMenuClick switches on
		// these same names.
		m_btnSubMenu = new GameObject[3]; 
		for (int i = 0; i < m_btnSubMenu.Length; i++)
		{
			m_btnSubMenu[i] = transform.FindChild("subMenuGrid").FindChild("menuItem" + (i + 1)).gameObject;
		}
		//
		m_optSetWg = transform.parent.FindChild("optionSetWg").GetComponent<optionSetWg>();
		// Each sibling widget is initialised here, before any menu click can activate it.
		m_optSetWg.initWg(); 
		m_ruleDescWg = transform.parent.FindChild("ruleDescWg").GetComponent<ruleDescWg>();
		m_ruleDescWg.initWg();
		m_setNickNameWg = transform.parent.FindChild("setNickNameWg").GetComponent<setNickNameWg>();
		m_setNickNameWg.initWg();

		// 위치 보정.
		if (globalObject.Instance.isScale) {
			// When isScale is set, the button and background shrink to 90% and their anchor
			// offsets shrink by the same factor, so they keep their relative placement.
			m_btnMainMenu.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
			m_btnMainMenu.GetComponent<UIAnchor>().pixelOffset *= (0.9f);
			m_btnMainMenu.GetComponent<UIAnchor>().enabled = true;
			
			m_subMenuBG.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
			m_subMenuBG.GetComponent<UIAnchor>().pixelOffset *= (0.9f);
			m_subMenuBG.GetComponent<UIAnchor>().enabled = true;
			
			// Grid cells shrink to 80%, more than the 90% applied to the items themselves.
			transform.FindChild("subMenuGrid").GetComponent<UIGrid>().cellWidth *= (0.8f);
			transform.FindChild("subMenuGrid").GetComponent<UIGrid>().cellHeight *= (0.8f);
			transform.FindChild("subMenuGrid").GetComponent<UIAnchor>().pixelOffset *= (0.9f);
			transform.FindChild("subMenuGrid").GetComponent<UIAnchor>().enabled = true;
		}		
		// Reposition runs after any cell resize so the grid lays out the items with the final cell
		// size.
		transform.FindChild ("subMenuGrid").GetComponent<UIGrid> ().Reposition ();
		
		globalObject.addUIEventListenerOnClick(m_blackBG, onBlackBGClick);
		globalObject.addUIEventListenerOnClick(m_btnMainMenu, onBtnMainMenuClick);
		
		// Sends the background height tween's finish callback to onSubMenuBgStop on this object;
		// both show and hide depend on it to clear m_isOnMove.
		m_subMenuBG.GetComponent<TweenHeight>().eventReceiver = gameObject;
		m_subMenuBG.GetComponent<TweenHeight>().callWhenFinished = "onSubMenuBgStop";

    // 시작할 때는 계속 꺼놓는다. 
		NGUITools.SetActive(m_subMenuBG, false);
    // The panel, the dimming background and the items all start hidden, which matches
    // m_isMainMenuOut starting false.
    NGUITools.SetActive(m_blackBG, false);		

  	for (int i = 0; i < m_btnSubMenu.Length; i++)
		{
			// 잘안씀
		   if (globalObject.Instance.isScale) {
				m_btnSubMenu[i].transform.localScale = new Vector3(0.9f, 0.9f, 1f);
				// Item positions scale by 0.9 toward the grid's origin.
				m_btnSubMenu[i].transform.localPosition *= 0.9f;
			}
		
			globalObject.addUIEventListenerOnClick(m_btnSubMenu[i], onBtnSubMenuClick);
			
			NGUITools.SetActive(m_btnSubMenu[i], false);
		}
	}
	
	/**
	 * Update is called once per frame
	 */
	void Update ()
	{
		if (m_mainMenuAniDir != 0)
		{
			if (Time.time > m_aniStepTimer)
			{
				if (m_mainMenuAniDir > 0)
				{
					
					// Trace after a show or hide: the sprite starts on frame 01 (step 0), then
					// every 0.05s moves to 02, 03, 04 and 05. The tick that would make step 5
					// resets step and direction to 0, and the sprite assignment in that same call
					// puts the button back on frame 01.
					m_mainMenuAniStep ++;
					if (m_mainMenuAniStep == 5)
					{
						m_mainMenuAniStep = 0;
						m_mainMenuAniDir = 0;
					
					}
				}	
				// The timer is reset only after a step, so frames advance at most once per 0.05s
				// at any frame rate.
				m_aniStepTimer = Time.time + 0.05f;			
			}
			m_btnMainMenu.GetComponent<UISprite>().spriteName = "lobby_menu_anime0" + (m_mainMenuAniStep + 1).ToString();
		}
	}
	
	void onBtnSubMenuClick(GameObject btn)
	{
		// Clicks are ignored while an open or close animation runs.
		if (m_isOnMove)
			return;
		
		// Each case activates one sub widget and deactivates the other two, so at most one is
		// visible at a time.
		switch (btn.name)
		{
			case "menuItem1" :
				globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0f);
				// Nick네임 표시
				NGUITools.SetActive(m_optSetWg.gameObject, false);
				NGUITools.SetActive(m_ruleDescWg.gameObject, false); 
				NGUITools.SetActive(m_setNickNameWg.gameObject, true); 
				break;
			case "menuItem2" :
				globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0f);	
				// 규칙설명 표시
				NGUITools.SetActive(m_optSetWg.gameObject, false);
				NGUITools.SetActive(m_setNickNameWg.gameObject, false);
				NGUITools.SetActive(m_ruleDescWg.gameObject, true);	
				// initState is called after activation, so the rule widget is reset each time it
				// is opened.
				m_ruleDescWg.initState();
				break;
			case "menuItem3" :
				globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0f);
				// 옵션설정 표시
				NGUITools.SetActive(m_ruleDescWg.gameObject, false);
				NGUITools.SetActive(m_setNickNameWg.gameObject, false);
				NGUITools.SetActive(m_optSetWg.gameObject, true);
				break;
		}
		
	}
	
	/// <summary>
	/// Decides whether a click on the dimming background may close the menu.
	/// </summary>
	bool isAnySubWgShow()	{
		if (m_ruleDescWg.gameObject.activeSelf == true) {
			return true;
		}
		if (m_setNickNameWg.gameObject.activeSelf == true) {
			return true;
		}
		if (m_optSetWg.gameObject.activeSelf == true) {
			return true;
		}
		return false;
	}
	
	void onBlackBGClick(GameObject btn)
	{
		// While a sub widget is open, background clicks do nothing. This handler has no m_isOnMove
		// check, but runSubMenuHide returns at once when the menu is already closed.
		if (isAnySubWgShow() == false) {
			runSubMenuHide();
		}
	}
	
	void onBtnMainMenuClick(GameObject btn)
	{
		if (m_isOnMove)
			return;
		

		if (m_isMainMenuOut == false)		{			
			// The dimming background is turned on here and not in runSubMenuShow, so a direct call
			// to runSubMenuShow opens the panel without it. Only onSubMenuBgStop turns it off,
			// after a collapse.
			NGUITools.SetActive(m_blackBG, true);
			runSubMenuShow();
		}
		else	{			
			runSubMenuHide();
		}
		
	}
	
	public void runSubMenuShow()
	{
		// The guard makes repeated calls harmless. m_isMainMenuOut changes before the tween
		// finishes, so a second call during the animation also returns.
		if (m_isMainMenuOut == true)
			return;
			
		globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0f);
		m_isOnMove = true;
		m_isMainMenuOut = true;
		m_mainMenuAniDir = 1;
		m_aniStepTimer = Time.time + 0.05f;
		NGUITools.SetActive(m_subMenuBG, true);		
		NGUITools.SetActive(m_arrowUp, false);
		NGUITools.SetActive(m_arrowDown, true);
		
		// The tween starts from the current height, so an interrupted animation continues from
		// where it stopped; 303 is the expanded height.
		m_subMenuBG.GetComponent<TweenHeight>().from = m_subMenuBG.GetComponent<UISprite>().height;
		m_subMenuBG.GetComponent<TweenHeight>().to = 303;
		m_subMenuBG.GetComponent<TweenHeight>().delay = 0f;
		m_subMenuBG.GetComponent<TweenHeight>().Reset();
		m_subMenuBG.GetComponent<TweenHeight>().PlayForward();
		
		
		for (int i = 0; i < m_btnSubMenu.Length; i++)
		{
			NGUITools.SetActive(m_btnSubMenu[i], true);

			// Items start in steps of 0.02s after a 0.12s lead (0.12, 0.14 and 0.16s) and slide to
			// x = 0 while keeping their y.
			m_btnSubMenu[i].GetComponent<TweenPosition>().delay = 0.12f + i * 0.02f;
			m_btnSubMenu[i].GetComponent<TweenPosition>().from = m_btnSubMenu[i].transform.localPosition;		
			m_btnSubMenu[i].GetComponent<TweenPosition>().to[0] = 0f;
			m_btnSubMenu[i].GetComponent<TweenPosition>().to[1] = m_btnSubMenu[i].GetComponent<TweenPosition>().from[1];
			m_btnSubMenu[i].GetComponent<TweenPosition>().Reset();
			m_btnSubMenu[i].GetComponent<TweenPosition>().PlayForward();
		}
	}
	
	public void runSubMenuHide()
	{
		if (m_isMainMenuOut == false)
			return;

		globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL, 0f);
		m_isOnMove = true;
		m_isMainMenuOut = false;
		// Direction 1, as in runSubMenuShow, so closing plays the same five-frame sprite run; the
		// first frame waits 0.1s instead of 0.05s.
		m_mainMenuAniDir = 1;
		m_aniStepTimer = Time.time + 0.1f;
		NGUITools.SetActive(m_arrowUp, true);
		NGUITools.SetActive(m_arrowDown, false);	
    // 모두 다 없앤다.	
		NGUITools.SetActive(m_optSetWg.gameObject, false);
		NGUITools.SetActive(m_ruleDescWg.gameObject, false);
		NGUITools.SetActive(m_setNickNameWg.gameObject, false);

		m_subMenuBG.GetComponent<TweenHeight>().from = m_subMenuBG.GetComponent<UISprite>().height;
		// Collapses to 26, below the 30 threshold that onSubMenuBgStop uses to detect a closed
		// panel; the 0.2s delay lets the items start leaving first.
		m_subMenuBG.GetComponent<TweenHeight>().to = 26;
		m_subMenuBG.GetComponent<TweenHeight>().delay = 0.2f;
		m_subMenuBG.GetComponent<TweenHeight>().Reset();
		m_subMenuBG.GetComponent<TweenHeight>().PlayForward();
		
		for (int i = 0; i < m_btnSubMenu.Length; i++)
		{
			// Delays run the other way (0.20, 0.18 and 0.16s), so the last item moves first; each
			// slides to x = -100.
			m_btnSubMenu[i].GetComponent<TweenPosition>().delay = 0.2f - i*0.02f;		
			m_btnSubMenu[i].GetComponent<TweenPosition>().from = m_btnSubMenu[i].transform.localPosition;	
			m_btnSubMenu[i].GetComponent<TweenPosition>().to[0] = -100f; // 위치 설정.
			m_btnSubMenu[i].GetComponent<TweenPosition>().to[1] = m_btnSubMenu[i].GetComponent<TweenPosition>().from[1];
			
			m_btnSubMenu[i].GetComponent<TweenPosition>().Reset();
			m_btnSubMenu[i].GetComponent<TweenPosition>().PlayForward();
		}
	}
	
	void onSubMenuBgStop(TweenHeight twHt)
	{
		// A height below 30 means the hide tween (target 26) has finished; after a show (target
		// 303) everything stays visible.
		if (m_subMenuBG.GetComponent<UISprite>().height < 30)
		{
			NGUITools.SetActive(m_subMenuBG, false);
			NGUITools.SetActive(m_blackBG, false);
			for (int i = 0; i < m_btnSubMenu.Length; i++)
			{
				NGUITools.SetActive(m_btnSubMenu[i], false);
			}
		}
		// Cleared after either direction, so clicks are accepted again.
		m_isOnMove = false;
	}
}
