/// <summary>
/// Runs a drop-down system menu. The main button opens or closes five items over a background whose
/// height is tweened, with a black backdrop behind it. Each item opens one of five sibling widgets
/// and hides the other four. m_isOnMove blocks input and new tweens while the menu is opening or
/// closing, and only onSubMenuBgStop clears it. TweenHeight calls that method when it finishes, and
/// it uses the final height to tell whether the menu was closed. Each open or close also starts a
/// short frame animation on the main button, which Update plays.
/// </summary>
[UnityEngine.AddComponentMenu("Investor Wars/Game/ui/systemMenuWg")]
public class systemMenuWg : UnityEngine.MonoBehaviour
{

    private UnityEngine.GameObject m_btnMainMenu;
    private UnityEngine.GameObject m_subMenuBG;
    private UnityEngine.GameObject[] m_btnSubMenu;
    private UnityEngine.GameObject m_blackBG;
    private UnityEngine.GameObject m_arrowUp;
    private UnityEngine.GameObject m_arrowDown;

    private optionSetWg m_optSetWg;
    private conditionDescWg m_condDescWg;
    private ruleDescWg m_ruleDescWg;
    private roleStatusWg m_roleStatusWg;
    private exitGameWg m_exitGameWg;

    /// <summary>
    /// Becomes true when opening starts and false when closing starts, not when the tweens end.
    /// </summary>
    private bool m_isMainMenuOut;
    /// <summary>
    /// Nonzero while the button icon animation plays; Update sets it back to 0 when the animation
    /// ends.
    /// </summary>
    private int m_mainMenuAniDir;
    private int m_mainMenuAniStep;
    /// <summary>
    /// Time.time at which the next animation frame is due.
    /// </summary>
    private float m_aniStepTimer;
    /// <summary>
    /// True from the start of a height tween until onSubMenuBgStop runs.
    /// </summary>
    private bool m_isOnMove;

	// Use this for initialization
	void  Start () {
        m_btnMainMenu = transform.FindChild("btnMainMenu").gameObject;
        m_subMenuBG = transform.FindChild("subMenuBg").gameObject;
        m_blackBG = transform.FindChild("blackbg").gameObject;
        m_arrowUp = transform.FindChild("btnMainMenu/arrowUp").gameObject;
        m_arrowDown = transform.FindChild("btnMainMenu/arrowDown").gameObject;

        // The five items must be named menuItem1 to menuItem5 under subMenuGrid.
        m_btnSubMenu = new UnityEngine.GameObject[5];
        for (int i = 0; i < m_btnSubMenu.Length; i++)
        {
            m_btnSubMenu[i] = transform.FindChild("subMenuGrid").FindChild("menuItem" + (i + 1)).gameObject;
        }

        // The sibling widgets live under this object's parent, and each one's initWg runs once
        // here.
        m_optSetWg = transform.parent.FindChild("optionSetWg").GetComponent<optionSetWg>();
        m_optSetWg.initWg();

        m_condDescWg = this.transform.parent.FindChild("conditionDescWg").GetComponent<conditionDescWg>();
        m_condDescWg.initWg();

        m_ruleDescWg = this.transform.parent.FindChild("ruleDescWg").GetComponent<ruleDescWg>();
        m_ruleDescWg.initWg();

        m_roleStatusWg = this.transform.parent.FindChild("roleStatusWg").GetComponent<roleStatusWg>();
        m_roleStatusWg.initWg();

        m_exitGameWg = transform.parent.FindChild("exitGameWg").GetComponent<exitGameWg>();
        m_exitGameWg.initWg();

        globalObject.addUIEventListenerOnClick(m_btnMainMenu, onBtnMainMenuClick);
        globalObject.addUIEventListenerOnClick(m_blackBG, onBlackBGClick);

        // NGUI calls "onSubMenuBgStop" on this GameObject whenever the height tween finishes.
        m_subMenuBG.GetComponent<TweenHeight>().eventReceiver = gameObject;
        m_subMenuBG.GetComponent<TweenHeight>().callWhenFinished = "onSubMenuBgStop";

        // The menu starts closed: background, backdrop and items are all inactive.
        NGUITools.SetActive(m_subMenuBG, false);
        NGUITools.SetActive(m_blackBG, false);
        for (int i = 0; i < m_btnSubMenu.Length; i++)
        {
            globalObject.addUIEventListenerOnClick(m_btnSubMenu[i], this.onBtnSubMenuClick);
            NGUITools.SetActive(m_btnSubMenu[i], false);
        }
	}
	
    // 主菜单图标的动画
	// Update is called once per frame
	void  Update () {
        // Every 0.05 s the step advances. On reaching 5 it wraps to 0 and the animation stops, but
        // the sprite is still set that frame, so sprites 01 to 05 play and the icon ends on 01.
        if (m_mainMenuAniDir != 0)
        {
            if (UnityEngine.Time.time > m_aniStepTimer)
            {
                if (m_mainMenuAniDir > 0)
                {
                    m_mainMenuAniStep++;
                    if (m_mainMenuAniStep == 5)
                    {
                        m_mainMenuAniStep = 0;
                        m_mainMenuAniDir = 0;
                    }
                }
                m_aniStepTimer = UnityEngine.Time.time + 0.05f;
            }
            m_btnMainMenu.GetComponent<UISprite>().spriteName = "game_menu_anime0"+(m_mainMenuAniStep+1);
        }
	}

    private void onBtnSubMenuClick(UnityEngine.GameObject btn)
    {
        // Clicks on items are ignored while the menu is opening or closing.
        if (m_isOnMove)
        {	//在动，快捷菜单点无效
            return;
        }

        switch (btn.name)
        {
            case "menuItem1":	// 游戏设置
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                NGUITools.SetActive(m_condDescWg.gameObject, false);
                NGUITools.SetActive(m_ruleDescWg.gameObject, false);
                NGUITools.SetActive(m_roleStatusWg.gameObject, false);
                NGUITools.SetActive(m_exitGameWg.gameObject, false);
                NGUITools.SetActive(m_optSetWg.gameObject, true);
                break;
            case "menuItem2":	// 游戏条件
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                NGUITools.SetActive(m_optSetWg.gameObject, false);
                NGUITools.SetActive(m_ruleDescWg.gameObject, false);
                NGUITools.SetActive(m_roleStatusWg.gameObject, false);
                NGUITools.SetActive(m_exitGameWg.gameObject, false);
                // The three condition texts are copied in before the widget is shown.
                m_condDescWg.conditionText1 = globalObject.Instance.mapStageInfo.passConditionDesc1;
                m_condDescWg.conditionText2 = globalObject.Instance.mapStageInfo.passConditionDesc2;
                m_condDescWg.conditionText3 = globalObject.Instance.mapStageInfo.passConditionDesc3;
                NGUITools.SetActive(m_condDescWg.gameObject, true);

                // At tutorial step 29 this item's collider is switched off so it cannot be pressed
                // again, and the tutorial arrow moves to the widget's close button.
                if (globalObject.isTeachMode && globalObject.Instance.mainGameLogic.teachStep == 29 )
                {
                    m_btnSubMenu[1].GetComponent<UnityEngine.BoxCollider>().enabled = false;
                    globalObject.Instance.mainGameLogic.attachteachArrowOn(m_condDescWg.getCloseBtn());
                }
                break;
            case "menuItem3":	// 游戏规则
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                NGUITools.SetActive(m_optSetWg.gameObject, false);
                NGUITools.SetActive(m_condDescWg.gameObject, false);
                NGUITools.SetActive(m_roleStatusWg.gameObject, false);
                NGUITools.SetActive(m_exitGameWg.gameObject, false);
                NGUITools.SetActive(m_ruleDescWg.gameObject, true);
                // initState runs after the widget is activated, whereas the status widget below is
                // filled before activation.
                m_ruleDescWg.initState();
                break;
            case "menuItem4":	// 角色状态
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
                NGUITools.SetActive(m_optSetWg.gameObject, false);
                NGUITools.SetActive(m_condDescWg.gameObject, false);
                NGUITools.SetActive(m_ruleDescWg.gameObject, false);
                NGUITools.SetActive(m_exitGameWg.gameObject, false);
                m_roleStatusWg.setCurrentInfo();
                NGUITools.SetActive(m_roleStatusWg.gameObject, true);
                break;
            case "menuItem5":	// 退出游戏
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);

                NGUITools.SetActive(m_condDescWg.gameObject, false);
                NGUITools.SetActive(m_optSetWg.gameObject, false);
                NGUITools.SetActive(m_ruleDescWg.gameObject, false);
                NGUITools.SetActive(m_roleStatusWg.gameObject, false);
                // The exit widget is opened through showWidget(0) instead of a direct SetActive.
                m_exitGameWg.showWidget(0);
                break;
        }
    }

    /// <summary>
    /// Returns true if any of the five sibling widgets is active.
    /// </summary>
    private bool isAnySubWgShow()
    {
        if (m_condDescWg.gameObject.activeSelf)
            return true;
        if (m_optSetWg.gameObject.activeSelf)
            return true;
        if (m_ruleDescWg.gameObject.activeSelf)
            return true;
        if (m_roleStatusWg.gameObject.activeSelf)
            return true;
        if (m_exitGameWg.gameObject.activeSelf)
            return true;
        return false;
    }

    private void onBlackBGClick(UnityEngine.GameObject btn)
    {
        // While a sibling widget is open, a backdrop click leaves the menu as it is.
        if (this.isAnySubWgShow())
        {
            return;
        }
        runSubMenuHide(false);
    }

    private void onBtnMainMenuClick(UnityEngine.GameObject btn)
    {
        if (m_isOnMove)
        {	//在动，快捷菜单点无效
            return;
        }

        // Opening clears the tutorial arrow and shows the backdrop. Closing leaves the backdrop
        // visible, and onSubMenuBgStop hides it later.
        if (!m_isMainMenuOut)
        {
            globalObject.Instance.mainGameLogic.attachteachArrowOn(null);

            NGUITools.SetActive(m_blackBG, true);
            runSubMenuShow();
        }
        else
        {
            runSubMenuHide();
        }
    }

    public void runSubMenuShow()
    {
        if (m_isOnMove)
        {
            return;
        }

        // An active background means the menu is already open, so a second call does nothing.
        if (m_subMenuBG.activeSelf)
        {
            return;
        }

        globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
        m_isMainMenuOut = true;

        m_isOnMove = true;
        m_mainMenuAniDir = 1;
        m_aniStepTimer = UnityEngine.Time.time + 0.05f;
        NGUITools.SetActive(m_subMenuBG, true);
        NGUITools.SetActive(m_arrowUp, true);
        NGUITools.SetActive(m_arrowDown, false);
        // The background grows from its current height to 490. Each item is activated and slides
        // to x 0 with staggered delays of 0.12, 0.14, 0.16, 0.18 and 0.20 s.
        m_subMenuBG.GetComponent<TweenHeight>().from = m_subMenuBG.GetComponent<UISprite>().height;
        m_subMenuBG.GetComponent<TweenHeight>().to = 490;
        m_subMenuBG.GetComponent<TweenHeight>().delay = 0.0f;
        m_subMenuBG.GetComponent<TweenHeight>().Reset();
        m_subMenuBG.GetComponent<TweenHeight>().PlayForward();
        for (int i = 0; i < m_btnSubMenu.Length; i++)
        {
            NGUITools.SetActive(m_btnSubMenu[i], true);
            m_btnSubMenu[i].GetComponent<TweenPosition>().delay = 0.12f + i * 0.02f;
            m_btnSubMenu[i].GetComponent<TweenPosition>().from = m_btnSubMenu[i].transform.localPosition;
            m_btnSubMenu[i].GetComponent<TweenPosition>().to.x = 0;
            m_btnSubMenu[i].GetComponent<TweenPosition>().Reset();
            m_btnSubMenu[i].GetComponent<TweenPosition>().PlayForward();
        }
    }

    public void runSubMenuHide(bool isImmediately = false)
    {
        if (m_isOnMove)
        {
            return;
        }

        // An inactive background means the menu is already closed.
        if (!m_subMenuBG.activeSelf)
        {
            return;
        }

        globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
        m_isMainMenuOut = false;

        m_isOnMove = true;
        m_mainMenuAniDir = 1;
        m_aniStepTimer = UnityEngine.Time.time + 0.05f;
        NGUITools.SetActive(m_arrowUp, false);
        NGUITools.SetActive(m_arrowDown, true);

        // Closing also hides every sibling widget.
        NGUITools.SetActive(m_condDescWg.gameObject, false);
        NGUITools.SetActive(m_optSetWg.gameObject, false);
        NGUITools.SetActive(m_ruleDescWg.gameObject, false);
        NGUITools.SetActive(m_roleStatusWg.gameObject, false);
        NGUITools.SetActive(m_exitGameWg.gameObject, false);

        m_subMenuBG.GetComponent<TweenHeight>().from = m_subMenuBG.GetComponent<UISprite>().height;
        // After a 0.2 s delay the background shrinks to 26. The items slide to x -100 with delays
        // of 0.20 down to 0.12 s, so the last item moves first.
        m_subMenuBG.GetComponent<TweenHeight>().to = 26;
        m_subMenuBG.GetComponent<TweenHeight>().delay = 0.2f;
        m_subMenuBG.GetComponent<TweenHeight>().Reset();
        m_subMenuBG.GetComponent<TweenHeight>().PlayForward();
        for (int i = 0; i < m_btnSubMenu.Length; i++)
        {
            m_btnSubMenu[i].GetComponent<TweenPosition>().delay = 0.2f - i * 0.02f;
            m_btnSubMenu[i].GetComponent<TweenPosition>().from = m_btnSubMenu[i].transform.localPosition;
            m_btnSubMenu[i].GetComponent<TweenPosition>().to.x = -100;
            m_btnSubMenu[i].GetComponent<TweenPosition>().Reset();
            m_btnSubMenu[i].GetComponent<TweenPosition>().PlayForward();
        }
    }

    private void onSubMenuBgStop(TweenHeight twHt)
    {
        // A height below 30 means the closing tween (target 26) has finished, so the background,
        // backdrop and items are deactivated. Otherwise the opening tween (490) has finished, and
        // at tutorial step 29 the arrow points at the conditions item.
        if (m_subMenuBG.GetComponent<UISprite>().height < 30)
        {
            NGUITools.SetActive(m_subMenuBG, false);
            NGUITools.SetActive(m_blackBG, false);
            for (int i = 0; i < m_btnSubMenu.Length; i++)
            {
                NGUITools.SetActive(m_btnSubMenu[i], false);
            }
        }
        else
        {
            if (globalObject.isTeachMode && globalObject.Instance.mainGameLogic.teachStep == 29)
            {
                globalObject.Instance.mainGameLogic.attachteachArrowOn(m_btnSubMenu[1]);
            }
        }
        // Cleared after both kinds of tween, so the menu takes clicks again.
        m_isOnMove = false;
    }

    public UnityEngine.GameObject getMainMenuBtn()
    {
        return m_btnMainMenu;
    }

    public bool isMainMenuOut
    {
        get { return m_isMainMenuOut; }
    }
}
