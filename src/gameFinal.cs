/*
 * Plays the end-of-stage results screen as a sequence driven one frame at a time. begin stores the
 * stage name, the pass condition and four amounts, writes the global score and the pass flag, then
 * restarts a step machine that Update advances. Each step waits on m_delayTimer, reveals its panel
 * and tracks its inner phases in m_subStep. The row and score slide tweens report back through
 * onTextMoveFinished, which is what lets the count-up phases go on. After the score counts up, a
 * passed stage shows the check mark, spells the clear word and lights stars, while a failed one
 * plays the fail word; both end by showing the OK button, whose click opens the loading scene with
 * lobby named as the next scene.
 */
using UnityEngine;


[AddComponentMenu("Investor Wars/Game/ui/gameFinal")]
public class gameFinal : MonoBehaviour
{
    private GameObject m_stageLine;
    /// <summary>
    /// Three star objects star1 to star3 under stageLine/stars, filled in Awake and lit in order by
    /// runShowStar.
    /// </summary>
    private GameObject[] m_stageStars;
    private GameObject m_conditionLine;
    private GameObject m_conditionChk;
    private GameObject m_breakLine;
    private GameObject m_infoList;
    private GameObject m_labScore;
    private GameObject m_wordClear;
    /// <summary>
    /// Six letter objects char1 to char6 of the clear word, revealed one by one by runShowClear.
    /// </summary>
    private GameObject[] m_clearChars;
    private GameObject m_wordFail;
    private GameObject m_btnOK;

    private UILabel m_stageName;
    private UILabel m_passCondition;
    private UILabel m_numLabCash;
    private UILabel m_numEstate;
    private UILabel m_numLand;
    private UILabel m_numLabScore;
    private UILabel m_numLabBonus;

    /// <summary>
    /// Phases in display order. After SHOW_SCORE a pass goes SHOW_CHECK, SHOW_CLEAR, SHOW_STAR and
    /// a fail goes to SHOW_FAIL. MAX is the end state, which Update has no case for.
    /// </summary>
    private enum STEP
    {
        INIT = 0,
        SHOW_STAGE,
        SHOW_CONDITION,
        SHOW_INFOLIST,
        SHOW_BREAKLINE,
        SHOW_SCORE,
        SHOW_CHECK,
        SHOW_CLEAR,
        SHOW_FAIL,
        SHOW_STAR,
        MAX
    };
    private STEP m_step;
    /// <summary>
    /// Inner phase of the current step. setStep resets it to 0 for every step except INIT and MAX,
    /// and in the count-up steps onTextMoveFinished also advances it.
    /// </summary>
    private int m_subStep = 0;

    /// <summary>
    /// Holds an absolute Time.time deadline, not a duration. In runShowInfolist the value 0 marks
    /// that a row tween has been started and its callback is awaited.
    /// </summary>
    private float m_delayTimer = 0;		//waiting timer for each step

    /// <summary>
    /// Target amounts stored by begin. The count-up phases move the matching m_*Show value toward
    /// them.
    /// </summary>
    private int m_cash;
    private int m_estate;
    private int m_land;
    private int m_bonus;
    /// <summary>
    /// Set in begin when the map stage info reports at least one star. It picks the clear or fail
    /// branch after the score.
    /// </summary>
    private bool m_isPass;

    /// <summary>
    /// Values currently shown on the labels during count-up, zeroed by runInit.
    /// </summary>
    private int m_cashShow = 0;
    private int m_estateShow = 0;
    private int m_landShow = 0;
    private int m_bonusShow = 0;
    private int m_scoreShow = 0;




    /// <summary>
    /// Caches child objects and labels by hierarchy name, so renaming a child in the prefab makes
    /// these lookups fail. The four info rows and the score label route their TweenPosition finish
    /// callback to onTextMoveFinished, which drives the sub-steps.
    /// </summary>
    void Awake()
    {
        // Parent Objects
        m_stageLine = transform.FindChild("stageLine").gameObject;
        m_stageStars = new GameObject[3];
        for (int i = 0; i < m_stageStars.Length; i++)
        {
            m_stageStars[i] = m_stageLine.transform.FindChild("stars").FindChild("star" + (i + 1).ToString()).gameObject;
        }
        m_conditionLine = transform.FindChild("conditionLine").gameObject;
        m_conditionChk = m_conditionLine.transform.FindChild("bg").FindChild("check").gameObject;
        m_breakLine = transform.FindChild("breakLine").gameObject;
        m_infoList = transform.FindChild("infoList").gameObject;

        m_infoList.transform.FindChild("labCash").GetComponent<TweenPosition>().eventReceiver = gameObject;
        m_infoList.transform.FindChild("labCash").GetComponent<TweenPosition>().callWhenFinished = "onTextMoveFinished";

        m_infoList.transform.FindChild("labEastate").GetComponent<TweenPosition>().eventReceiver = gameObject;
        m_infoList.transform.FindChild("labEastate").GetComponent<TweenPosition>().callWhenFinished = "onTextMoveFinished";
        
        m_infoList.transform.FindChild("labLand").GetComponent<TweenPosition>().eventReceiver = gameObject;
        m_infoList.transform.FindChild("labLand").GetComponent<TweenPosition>().callWhenFinished = "onTextMoveFinished";

        m_infoList.transform.FindChild("labBonus").GetComponent<TweenPosition>().eventReceiver = gameObject;
        m_infoList.transform.FindChild("labBonus").GetComponent<TweenPosition>().callWhenFinished = "onTextMoveFinished";
        
        m_labScore = transform.FindChild("labScore").gameObject;
        m_labScore.GetComponent<TweenPosition>().eventReceiver = gameObject;
        m_labScore.GetComponent<TweenPosition>().callWhenFinished = "onTextMoveFinished";
        
        m_wordClear = transform.FindChild("wordClear").gameObject;
        m_clearChars = new GameObject[6];
        for (int i = 0; i < m_clearChars.Length; i++)
        {
            m_clearChars[i] = m_wordClear.transform.FindChild("char" + (i + 1).ToString()).gameObject;
        }
        m_wordFail = transform.FindChild("wordFail").gameObject;
        m_btnOK = transform.FindChild("btnOK").gameObject;

        // Label
        m_stageName = m_stageLine.transform.FindChild("stageName").GetComponent<UILabel>();
        m_passCondition = m_conditionLine.transform.FindChild("bg").FindChild("lab2").GetComponent<UILabel>();
        m_numLabCash = m_infoList.transform.FindChild("labCash/numCash").GetComponent<UILabel>();
        m_numEstate = m_infoList.transform.FindChild("labEastate/numEstate").GetComponent<UILabel>();
        m_numLand = m_infoList.transform.FindChild("labLand/numLand").GetComponent<UILabel>();
        m_numLabBonus = m_infoList.transform.FindChild("labBonus/numBonus").GetComponent<UILabel>();
        m_numLabScore = transform.FindChild("labScore/numScore").GetComponent<UILabel>();

        // Event
        UIEventListener.Get(m_btnOK).onClick = onBtnClick;

        // Scale
        if (globalObject.Instance.isScale)
        {
            m_btnOK.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
            m_btnOK.transform.localPosition = new Vector3(400, -320, 0);
        }

        // Puts the step machine in SHOW_STAGE straight away. begin later restarts it through INIT.
        runInit();
    }
    /// <summary>
    /// Runs after Awake and before the first Update, and hides the same objects runInit hides.
    /// </summary>
    void Start()
    {
        NGUITools.SetActive(m_stageLine, false);
        NGUITools.SetActive(m_conditionLine, false);
        NGUITools.SetActive(m_infoList, false);
        NGUITools.SetActive(m_breakLine, false);
        NGUITools.SetActive(m_labScore, false);
        NGUITools.SetActive(m_wordClear, false);
        NGUITools.SetActive(m_wordFail, false);
        NGUITools.SetActive(m_numLabScore.gameObject, false);
        NGUITools.SetActive(m_btnOK, false);
    }
    /// <summary>
    /// Runs the handler of the current step once per frame. Handlers change step through setStep,
    /// so the new step starts on the next frame. MAX has no case, which leaves the screen idle with
    /// the OK button shown.
    /// </summary>
    void Update()
    {
        switch (m_step)
        {
            case STEP.INIT:
                runInit();
                break;
            case STEP.SHOW_STAGE:
                runShowStageLine();
                break;
            case STEP.SHOW_CONDITION:
                runShowCondition();
                break;
            case STEP.SHOW_INFOLIST:
                runShowInfolist();
                break;
            case STEP.SHOW_BREAKLINE:
                runShowBrerakLine();
                break;
            case STEP.SHOW_SCORE:
                runShowScore();
                break;
            case STEP.SHOW_CHECK:
                runShowCheck();
                break;
            case STEP.SHOW_CLEAR:
                runShowClear();
                break;
            case STEP.SHOW_FAIL:
                runShowFail();
                break;
			case STEP.SHOW_STAR:
				runShowStar();
				break;
        }
    }

    //////////////////// GAME UPDATE RUN STEP
    private void runInit()
    {
        m_cashShow = 0;
		m_estateShow = 0;
        m_landShow = 0;
        m_bonusShow = 0;
        m_scoreShow = 0;

        NGUITools.SetActive(m_stageLine, false);
        NGUITools.SetActive(m_conditionLine, false);
        NGUITools.SetActive(m_infoList, false);
        NGUITools.SetActive(m_breakLine, false);
        NGUITools.SetActive(m_labScore, false);
        NGUITools.SetActive(m_wordClear, false);
        NGUITools.SetActive(m_wordFail, false);
        NGUITools.SetActive(m_numLabScore.gameObject, false);
        NGUITools.SetActive(m_btnOK, false);


        setStep(STEP.SHOW_STAGE);
    }
    private void onBtnClick(GameObject btn)
    {
        switch (btn.name)
        {
            case "btnOK":
                {
                    globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0f);
                    // Turning off the collider keeps a second click from starting a second scene
                    // change.
                    m_btnOK.GetComponent<BoxCollider>().enabled = false;
                    
                    globalObject.Instance.isContinueGame = false;
                    globalObject.sceneAfterLoading = "lobby";
                    globalObject.curMusicAudioSource.Stop();
                    globalObject.curMusicAudioSource.clip = null;
                    
                    globalObject.Instance.changeScene("loading",true);
                }
                break;
        }
    }
    /// <summary>
    /// Each simple reveal step waits for its deadline, shows one panel and hands over to the next
    /// step, which sets a new deadline.
    /// </summary>
    private void runShowStageLine()
    {
        if (Time.time > m_delayTimer)
        {
            NGUITools.SetActive(m_stageLine, true);
            setStep(STEP.SHOW_CONDITION);
        }
    }
    private void runShowCondition()
    {
        if (Time.time > m_delayTimer)
        {
            NGUITools.SetActive(m_conditionLine, true);
            // The check mark stays hidden until runShowCheck shows it on a passed stage.
            NGUITools.SetActive(m_conditionChk, false);
            setStep(STEP.SHOW_INFOLIST);
        }
    }
    /// <summary>
    /// Called when the slide tween of an info row or of the score label ends. Each case shows that
    /// row's number, sets a 0.1 s wait and adds one to m_subStep. That moves runShowInfolist from 1
    /// to 2, 3 to 4, 5 to 6 and 7 to 8, and runShowScore from 1 to 2. The increment does not check
    /// the step, so it depends on the tweens finishing in that order.
    /// </summary>
    private void onTextMoveFinished(TweenPosition twPos)
    {
        switch (twPos.gameObject.name)
        {
            case "labCash":
                {
                    NGUITools.SetActive(m_numLabCash.gameObject, true);
                    m_delayTimer = Time.time + .1f;
                    m_subStep++;
                }break;
            case "labEastate":
                {
                    NGUITools.SetActive(m_numEstate.gameObject, true);
                    m_delayTimer = Time.time + .1f;
                    m_subStep++;
                } break;
            case "labLand":
                {
                    NGUITools.SetActive(m_numLand.gameObject, true);
                    m_delayTimer = Time.time + .1f;
                    m_subStep++;
                } break;
            case "labBonus":
                {
                    NGUITools.SetActive(m_numLabBonus.gameObject, true);
                    m_delayTimer = Time.time + .1f;
                    m_subStep++;
                } break;
            case "labScore":
                {
                    NGUITools.SetActive(m_numLabScore.gameObject, true);
                    m_delayTimer = Time.time + .1f;
                    m_subStep++;
                } break;
        }
    }
    /// <summary>
    /// Sub-step 0 slides in the cash row, zeros every number and hides the other rows. Odd
    /// sub-steps wait for a row's tween callback, and even ones from 2 count a value up each frame.
    /// Cash, estate and land always play, but the bonus row (7 and 8) plays only when m_bonus is
    /// above zero. Several blocks can run in one call, yet each newly reached block is held back by
    /// the deadline just set.
    /// </summary>
    private void runShowInfolist()
    {
        if (m_subStep == 0 && Time.time > m_delayTimer)
        {
            NGUITools.SetActive(m_infoList, true);
            NGUITools.SetActive(m_infoList.transform.FindChild("labCash").gameObject, true);
            
            m_infoList.transform.FindChild("labCash").GetComponent<TweenPosition>().Reset();
            m_infoList.transform.FindChild("labCash").GetComponent<TweenPosition>().PlayForward();

            m_numLabCash.text = "0";
            m_numEstate.text = "0";
            m_numLand.text = "0";
            m_numLabBonus.text = "0";
            m_numLabScore.text = "0";

            NGUITools.SetActive(m_infoList.transform.FindChild("labEastate").gameObject,false);

            NGUITools.SetActive(m_infoList.transform.FindChild("labLand").gameObject, false);

            NGUITools.SetActive(m_infoList.transform.FindChild("labBonus").gameObject, false);

            NGUITools.SetActive(m_numLabCash.gameObject, false);
            NGUITools.SetActive(m_numEstate.gameObject, false);
            NGUITools.SetActive(m_numLand.gameObject, false);

            m_delayTimer = Time.time + .3f;
            m_subStep++;
        }
        // Waiting for the labCash tween to call onTextMoveFinished.
        if (m_subStep == 1)
        {

        }
        // Each frame plays sound 7 and closes a third of the gap while it is larger than 3 in
        // either direction, then moves by 1. Example: 0 toward 100 shows 33, 55, 70, 80, 86, 90,
        // 93, 95, 96, 97, 98, 99, 100. Abs is needed because MoveTowards with a negative step
        // moves away from the target.
        if (m_subStep == 2 && Time.time > m_delayTimer)
        {
            globalObject.Instance.playSnd(7, 0f);

            if (m_cash - m_cashShow > 3 || m_cash - m_cashShow < -3)
            {
                m_cashShow = (int)Mathf.MoveTowards(m_cashShow, m_cash, Mathf.Abs((m_cash - m_cashShow) / 3));
            }
            else
            {
                m_cashShow = (int)Mathf.MoveTowards(m_cashShow, m_cash, 1);
            }

            m_numLabCash.text = m_cashShow.ToString();

            if (m_cashShow == m_cash)
            {
                m_delayTimer = Time.time + .3f;
                m_subStep++;
            }
        }
        // Zeroing m_delayTimer after starting the estate slide keeps this block from restarting
        // the tween on later frames while the callback is awaited. The callback then sets a fresh
        // deadline.
        if (m_subStep == 3 && m_delayTimer != 0 && Time.time > m_delayTimer)
        {
            NGUITools.SetActive(m_infoList.transform.FindChild("labEastate").gameObject, true);
            m_infoList.transform.FindChild("labEastate").GetComponent<TweenPosition>().Reset();
            m_infoList.transform.FindChild("labEastate").GetComponent<TweenPosition>().PlayForward();
            m_delayTimer = 0;
        }
        if (m_subStep == 4 && Time.time > m_delayTimer)
        {
            globalObject.Instance.playSnd(7, 0f);

            // Unlike cash, only an upward gap above 3 takes the one-third step, and a target below
            // the shown value is approached by 1 per frame. The land and bonus counters work the
            // same way.
            if (m_estate - m_estateShow > 3)
            {
                m_estateShow = (int)Mathf.MoveTowards(m_estateShow, m_estate, (m_estate - m_estateShow) / 3);
            }
            else
            {
                m_estateShow = (int)Mathf.MoveTowards(m_estateShow, m_estate, 1);
            }

            m_numEstate.text = m_estateShow.ToString();

            if (m_estateShow == m_estate)
            {
                m_delayTimer = Time.time + .3f;
                m_subStep++;
            }
        }
        if (m_subStep == 5 && m_delayTimer != 0 && Time.time > m_delayTimer)
        {
            NGUITools.SetActive(m_infoList.transform.FindChild("labLand").gameObject, true);
            m_infoList.transform.FindChild("labLand").GetComponent<TweenPosition>().Reset();
            m_infoList.transform.FindChild("labLand").GetComponent<TweenPosition>().PlayForward();
            m_delayTimer = 0;
        }
        if (m_subStep == 6 && Time.time > m_delayTimer)
        {
            globalObject.Instance.playSnd(7, 0f);

            if (m_land - m_landShow > 3)
            {
                m_landShow = (int)Mathf.MoveTowards(m_landShow, m_land, (m_land - m_landShow) / 3);
            }
            else
            {
                m_landShow = (int)Mathf.MoveTowards(m_landShow, m_land, 1);
            }

            m_numLand.text = m_landShow.ToString();

            if (m_landShow == m_land)
            {
                // With no bonus the bonus row is skipped and stays hidden. setStep resets
                // m_subStep to 0, so the later blocks in this call do not run.
                if (m_bonus > 0)
                {
                    m_delayTimer = Time.time + .3f;
                    m_subStep++;
                }
                else
                {
                    setStep(STEP.SHOW_BREAKLINE);
                }
            }
        }
        if (m_subStep == 7 && m_delayTimer != 0 && Time.time > m_delayTimer)
        {
            NGUITools.SetActive(m_infoList.transform.FindChild("labBonus").gameObject, true);
            m_infoList.transform.FindChild("labBonus").GetComponent<TweenPosition>().Reset();
            m_infoList.transform.FindChild("labBonus").GetComponent<TweenPosition>().PlayForward();
            m_delayTimer = 0;
        }
        if (m_subStep == 8 && Time.time > m_delayTimer)
        {
            globalObject.Instance.playSnd(7, 0f);

            if (m_bonus - m_bonusShow > 3)
            {
                m_bonusShow = (int)Mathf.MoveTowards(m_bonusShow, m_bonus, (m_bonus - m_bonusShow) / 3);
            }
            else
            {
                m_bonusShow = (int)Mathf.MoveTowards(m_bonusShow, m_bonus, 1);
            }

            m_numLabBonus.text = m_bonusShow.ToString();

            if (m_bonusShow == m_bonus)
            {
                setStep(STEP.SHOW_BREAKLINE);
            }
        }
    }
    private void runShowBrerakLine()
    {
        if (Time.time > m_delayTimer)
        {
            NGUITools.SetActive(m_breakLine, true);
            setStep(STEP.SHOW_SCORE);
        }
    }
    /// <summary>
    /// Slides in the score label after the 0.4 s wait, waits at sub-step 1 for onTextMoveFinished,
    /// then counts m_scoreShow toward the global curScore written in begin.
    /// </summary>
    private void runShowScore()
    {
        if (m_subStep == 0 && Time.time > m_delayTimer)
        {
            NGUITools.SetActive(m_labScore, true);

            m_labScore.GetComponent<TweenPosition>().Reset();
            m_labScore.GetComponent<TweenPosition>().PlayForward();

            // No deadline is set here, because the tween callback supplies the 0.1 s wait before
            // counting.
            m_subStep++;
        }
        if (m_subStep == 1)
        {

        }
        if (m_subStep == 2 && Time.time > m_delayTimer)
        {
            // The tick sound plays only while the value still changes, so a score of 0 goes
            // straight to the next step without a tick.
            if (m_scoreShow != globalObject.Instance.curScore)
            {
                globalObject.Instance.playSnd(7, 0f);
                // The threshold here is 10. Example: 0 toward 30 shows 10, 16, 20, and then, with
                // the gap no longer above 10, 21 through 30 one per frame.
                if (globalObject.Instance.curScore - m_scoreShow > 10)
                {
                    m_scoreShow = (int)Mathf.MoveTowards(m_scoreShow, globalObject.Instance.curScore, (globalObject.Instance.curScore - m_scoreShow) / 3);
                }
                else
                {
                    m_scoreShow = (int)Mathf.MoveTowards(m_scoreShow, globalObject.Instance.curScore, 1);
                }
            }

            m_numLabScore.text = m_scoreShow.ToString();

            if (m_scoreShow == globalObject.Instance.curScore)
            {
                // m_isPass was fixed in begin from the star count.
                if (m_isPass)
                {
                    setStep(STEP.SHOW_CHECK);
                }
                else
                {
                    setStep(STEP.SHOW_FAIL);
                }
            }
        }
    }
    private void runShowCheck()
    {
        if (Time.time > m_delayTimer)
        {
            NGUITools.SetActive(m_conditionChk, true);
            setStep(STEP.SHOW_CLEAR);
        }
    }
    /// <summary>
    /// Sub-step 0 runs on the first frame without waiting: it plays sound 30, shows the clear word
    /// with all six letters hidden and fires the clear effect. Sub-steps 1 to 6 each reveal letter
    /// m_subStep-1 with a scale tween. The first letter follows the 0.3 s set by setStep and the
    /// rest come 0.1 s apart. After the sixth, m_subStep is 7 and the stars begin.
    /// </summary>
    private void runShowClear()
    {
        if (m_subStep == 0)
        {
            globalObject.Instance.playSnd(30, 0f);

            NGUITools.SetActive(m_wordClear, true);
            foreach (GameObject word in m_clearChars)
            {
                NGUITools.SetActive(word, false);
            }
            m_subStep++;

            globalObject.Instance.mainGameLogic.playGameEffect(EFFECTS.EFF_CLEAR);
        }
        else if (Time.time > m_delayTimer)
        {
            
            NGUITools.SetActive(m_clearChars[m_subStep - 1], true);
            m_clearChars[m_subStep - 1].GetComponent<TweenScale>().Reset();
            m_clearChars[m_subStep - 1].GetComponent<TweenScale>().PlayForward();
            m_subStep++;
            m_delayTimer = Time.time + .1f;

            if (m_subStep == 7)
            {
				setStep(STEP.SHOW_STAR);
            }
        }
    }
    /// <summary>
    /// The first sub-step runs at once, ignoring the deadline setStep set, and restarts the jump
    /// state from normalized time 0. The OK button appears 0.6 s later and the machine stops.
    /// </summary>
    private void runShowFail()
    {
        if (m_subStep == 0)
        {
            globalObject.Instance.playSnd(31, 0f);

            NGUITools.SetActive(m_wordFail, true);
            m_wordFail.GetComponent<Animator>().Play("jump", -1, 0);
            
            m_delayTimer = Time.time + .6f;
            m_subStep++;
        }
        if (m_subStep == 1 && Time.time > m_delayTimer)
        {
            NGUITools.SetActive(m_btnOK, true);
            setStep(STEP.MAX);

        }
    }
    /// <summary>
    /// After an initial 0.5 s, lights one star every 0.25 s by switching on its toggle and
    /// replaying its scale tween. m_subStep counts the lit stars, so the OK button appears once it
    /// equals curStarCnts, at once when that is 0.
    /// </summary>
    private void runShowStar()
    {
        if (Time.time > m_delayTimer)
        {
            if (m_subStep == globalObject.Instance.mapStageInfo.curStarCnts)
            {
                NGUITools.SetActive(m_btnOK, true);
                setStep(STEP.MAX);
            }
            else
            {
                globalObject.Instance.playSnd(32, 0f);
                m_stageStars[m_subStep].GetComponent<UIToggle>().value = true;
                m_stageStars[m_subStep].GetComponent<TweenScale>().Reset();
                m_stageStars[m_subStep].GetComponent<TweenScale>().PlayForward();
                m_delayTimer = Time.time + .25f;
                m_subStep++;
            }
        }
    }

    /// <summary>
    /// Every step except INIT and MAX resets m_subStep and sets a start delay from now: 0.2 s for
    /// the break line, 0.4 s for the score, 0.5 s for the stars and 0.3 s for the rest. INIT and
    /// MAX keep the old values. For INIT that does no harm because runInit moves on to SHOW_STAGE
    /// on the next frame.
    /// </summary>
    private void setStep(STEP step)
    {
        m_step = step;

        switch (m_step)
        {
            case STEP.SHOW_STAGE:
                m_subStep = 0;
                m_delayTimer = Time.time + .3f;
                break;
            case STEP.SHOW_CONDITION:
                m_subStep = 0;
                m_delayTimer = Time.time + .3f;
                break;
            case STEP.SHOW_INFOLIST:
                m_subStep = 0;
                m_delayTimer = Time.time + .3f;
                break;
            case STEP.SHOW_BREAKLINE:
                m_subStep = 0;
                m_delayTimer = Time.time + .2f;
                break;
            case STEP.SHOW_SCORE:
                m_subStep = 0;
                m_delayTimer = Time.time + .4f;
                break;
            case STEP.SHOW_CHECK:
                m_subStep = 0;
                m_delayTimer = Time.time + .3f;
                break;
			case STEP.SHOW_STAR:
				m_subStep = 0;
				m_delayTimer = Time.time + .5f;
				break;
            case STEP.SHOW_CLEAR:
                m_subStep = 0;
                m_delayTimer = Time.time + .3f;
                break;
            case STEP.SHOW_FAIL:
                m_subStep = 0;
                m_delayTimer = Time.time + .3f;
                break;
        }
    }


    //////////////////// PUBLIC FUNCTION
    public void begin(string stageName, string passCondition, int cash, int estate, int land,int bonus)
    {
        m_stageName.text = stageName;
        m_passCondition.text = passCondition;

        m_cash = cash;
        m_estate = estate;
        m_land = land;
        m_bonus = bonus;
        
        // The score is the sum of all four amounts, clamped at 0 when negative. For example, 120 +
        // 80 + 50 + (-300) gives -50, stored as 0. runShowScore counts toward this global value.
        globalObject.Instance.curScore = cash + estate + land + bonus;
        if (globalObject.Instance.curScore < 0)
        {
            globalObject.Instance.curScore = 0;
        }

        if (globalObject.Instance.mapStageInfo.curStarCnts > 0)
        {
            m_isPass = true;
        }
        else
        {
            m_isPass = false;
        }
        
		// Going through INIT makes the next Update call runInit, which clears the previous run's
		// counters and panels before the sequence restarts.
		setStep(STEP.INIT);
    }
}
