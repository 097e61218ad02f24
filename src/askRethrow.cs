/*
 * Drives the dice rethrow panel. entry stores the rolled total and starts a camera zoom-out that
 * Update polls each frame. Once the zoom finishes, onDiceStop shows the buttons, runs path finding
 * for the total and makes each path's last tile selectable. Rethrow hides the buttons, spends one
 * of three dice and asks the game logic to roll again; the public onDiceStop handles each stopped
 * roll. OK, or the fade that plays once the allowance is used up, ends in runResult, which clears
 * the targets and reports -1. initWg must run once before init, entry or any click, since they use
 * the children it caches.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Game/ui/askRethrow")] 
public class askRethrow : MonoBehaviour {

    enum MAIN_STEP { IDLE, CAMERA_ZOOMOUT, MAX };

    GameObject m_btnOK;
    GameObject m_btnRethrow;
    UIToggle[] m_toggleDice;
    MAIN_STEP m_mainStep;
    /// <summary>
    /// Starts at 3 and drops on each result that onDiceStop accepts; at 0 the next accepted result
    /// fades the panel out instead of decrementing.
    /// </summary>
    int m_leftTimes;//剩餘次數
	/// <summary>
	/// Rethrows the player may still request; starts at 3 and drops on each rethrow click. While it
	/// is still 3, no rethrow has happened, and onDiceStop uses that to skip the same-total check.
	/// </summary>
	int m_diceLeft;

    //上次點數
    uint m_totalDicePt;
    /// <summary>
    /// Total of the previous accepted roll, which onDiceStop compares to spot a repeat;
    /// m_totalDicePt keeps the total given to entry for the first result after the zoom-out.
    /// </summary>
    uint m_lastDicePt;

    public void initWg()
    {
        m_btnOK = transform.FindChild("btnOK").gameObject;
        m_btnRethrow = transform.FindChild("btnRethrow").gameObject;
        m_toggleDice = new UIToggle[3];
        for (int i = 0; i < m_toggleDice.Length; i++)
        {
            m_toggleDice[i] = transform.FindChild("gridDice").FindChild("dice" + (i + 1)).GetComponent<UIToggle>();
        }

        globalObject.addUIEventListenerOnClick(m_btnOK, onBtnClick);
        globalObject.addUIEventListenerOnClick(m_btnRethrow, onBtnClick);

        // When the tween finishes it calls onFadeOut on this object; onDiceStop plays it once
        // m_leftTimes reaches 0.
        gameObject.GetComponent<TweenAlpha>().eventReceiver = gameObject;
        gameObject.GetComponent<TweenAlpha>().callWhenFinished = "onFadeOut";
        init();
    }

	// Use this for initialization
	void Start () {


    }

    // Update is called once per frame
    void Update()
    {
        switch (m_mainStep)
        {
			case MAIN_STEP.CAMERA_ZOOMOUT:
				runCameraZoomout();
				break;
        }
    }

    void onFadeOut(TweenAlpha twAlpha)
    {
        // Runs when the fade-out ends. The fade has brought alpha down, so alpha is set back to 1
        // to make the panel visible the next time it is shown, and then runResult finishes the
        // turn.
        NGUITools.SetActive(gameObject, false);
        globalObject.Instance.mainGameLogic.showMask = false;

        //改回顯示
        gameObject.GetComponent<UIWidget>().alpha = 1.0f;

        runResult();
    }
    //直接放棄了
    void runResult() 
    {
        //暫停移除
        foreach (var atgList in roleBase.curActRole.allMovePath) {
            // Only each path's last tile was made selectable in onDiceStop, so only those
            // endpoints are switched off.
            tileBlock target = atgList[atgList.Count - 1];
            target.enableSelect(false);
        }
        roleBase.curActRole.isSpecialSkillOn = false;
        NGUITools.SetActive(gameObject, false);
        globalObject.Instance.mainGameLogic.showMask = false;
        globalObject.Instance.mainGameLogic.runDiceResult(-1);
        setStep(MAIN_STEP.IDLE);
        
    }
    //搜尋path
    void runCameraZoomout() 
    {
        // Polled every frame with 28 until it reports completion; only then do the dice toggles
        // appear and the stored total get handled.
        bool isComplete = globalObject.Instance.mainGameLogic.cameraZoomout(28f);

        if (isComplete)
        {
            for (int i = 0; i < m_toggleDice.Length; i++)
            {
                NGUITools.SetActive(m_toggleDice[i].gameObject, true);
            }

            //玩家立即操作，等通知
            onDiceStop(m_totalDicePt);
            setStep(MAIN_STEP.IDLE);
        }
    }

    public void init()
    {
        for (int i = 0; i < m_toggleDice.Length; i++)
        {
            m_toggleDice[i].value = false;
            NGUITools.SetActive(m_toggleDice[i].gameObject, false);
        }

        NGUITools.SetActive(m_btnOK, false);
        NGUITools.SetActive(m_btnRethrow, false);

        // Both counters start at the number of dice toggles, 3.
        m_leftTimes = m_toggleDice.Length;
		m_diceLeft = m_leftTimes;
        m_mainStep = MAIN_STEP.IDLE;
    }

    void onBtnClick(GameObject btn)
    {
        switch (btn.name) 
        {
            case "btnOK":
                globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0);
                runResult();
                break;

            case "btnRethrow":
                // Clicks after all three rethrows are spent do nothing.
                if (m_diceLeft > 0)
                {
                    globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0);
                    //暫停移除
                    foreach (var atgList in roleBase.curActRole.allMovePath)
                    {
                        tileBlock target = atgList[atgList.Count - 1];
                        target.enableSelect(false);
                    }

                    NGUITools.SetActive(m_btnOK, false);
                    NGUITools.SetActive(m_btnRethrow, false);
                    m_diceLeft--;
                    globalObject.Instance.mainGameLogic.reThrowDice();

                    for (int i = 0; i < m_toggleDice.Length; i++)
                    {
                        // After the decrement, the first 3 - m_diceLeft toggles are checked. For
                        // example, the second rethrow leaves m_diceLeft at 1, so toggles 0 and 1
                        // are on and toggle 2 is off.
                        if (i < m_toggleDice.Length-m_diceLeft)
                        {
                            m_toggleDice[i].value = true;
                        }
                        else
                        {
                            m_toggleDice[i].value = false;
                        }
                    }

                }
                break;
        }
    }

    void setStep(MAIN_STEP mainStep) 
    {
        m_mainStep = mainStep;
    }
	
	public int leftTimes 
    {
        get { return m_leftTimes; }
    }

    //開始轉換視角
    public void entry(uint totalDicePt) 
    {
        m_lastDicePt = totalDicePt;
        m_totalDicePt = totalDicePt;

        setStep(MAIN_STEP.CAMERA_ZOOMOUT);
    }


    public void onDiceStop(uint totalDicePt)
    {
        // A rethrow that lands on the previous total is rolled again at once without spending a
        // rethrow. The m_diceLeft < 3 test skips this on the first result, when m_lastDicePt still
        // equals the entry total.
        if (m_diceLeft < 3 && m_lastDicePt == totalDicePt)
        {
            globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("與上次點數相同，可再重骰一次", 1.6f);
            globalObject.Instance.mainGameLogic.reThrowDice();
            return;
        }
        //設可繼續按
        m_lastDicePt = totalDicePt;
        NGUITools.SetActive(m_btnOK, true);
        NGUITools.SetActive(m_btnRethrow, true);
        //dice必須被停止
        globalObject.Instance.mainGameLogic.finishDiceThrow();
        
        //關鍵時刻
        roleBase.curActRole.beginPathFind(totalDicePt, false);

        //開始搜索，一根為要畫的大小
        int pathIndex = 0;
        foreach (var atgList in roleBase.curActRole.allMovePath)
        {
            tileBlock target = atgList[atgList.Count -1];
            // Each endpoint's arrow gets the position of its path in allMovePath, and its click
            // handler is cleared.
            arrowTarget at =  target.enableSelect(true);
            at.pathIndex = pathIndex;
            at.onSelectClick = null;        
            pathIndex++;
        }

        // The first result drops m_leftTimes from 3 to 2, and the next two rethrow results bring
        // it to 1 and then 0. The third rethrow's result finds 0 and plays the fade, which ends in
        // onFadeOut and runResult.
        if (m_leftTimes == 0)
        {
            gameObject.GetComponent<TweenAlpha>().Reset();
            gameObject.GetComponent<TweenAlpha>().PlayForward();
        }
        else
        {
            m_leftTimes--;
        }
    }

}
