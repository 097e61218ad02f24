/*
 * Plays the end-of-week income summary for one role. A light ball and a "+earn" label appear over
 * each earning building, and the balls fly to a number panel that counts up as each one lands. A
 * big glowing ball grows with the share of balls landed, then flies toward a corner chosen by
 * role, and the role is credited its week's total. Callers must run initWg, then set curRole, then
 * preAddEffectObject, then entry, because each one uses objects or data the previous one sets up.
 * Update drives a step machine with timed sub-steps, while light-ball hits and NGUI tween-finish
 * callbacks advance the rest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[AddComponentMenu("Investor Wars/Game/ui/weekAssetSummaryWg")]
public class weekAssetSummaryWg : MonoBehaviour
{
    /// <summary>
    /// Invoked after the panel's closing scale tween ends, once the widget has hidden itself and
    /// destroyed its spawned objects.
    /// </summary>
    public delegate void FinishDelegate();
    public FinishDelegate onFinish;

    /// <summary>
    /// Update only does work in INIT_SHOW and BIGLIGHT_MOVE; MAX parks the machine while hit and
    /// tween callbacks take over.
    /// </summary>
    private enum MAIN_STEP
    {
        IDLE,
        INIT_SHOW,
        BIGLIGHT_MOVE,
        MAX
    };

    GameObject m_lightBallTmp;
    GameObject m_hudTextTmp;
    /// <summary>
    /// Holds the inner "lightBallObj" child of each spawned ball; its Count is the hit target and
    /// the denominator of the big-ball growth.
    /// </summary>
    List<GameObject> m_allLightBallList;
    /// <summary>
    /// Holds the inner "hudText2" label of each spawned text; cleanup destroys each entry's parent.
    /// </summary>
    List<GameObject> m_allHUDTextIncomeList;

    GameObject m_plusImg;
    GameObject m_numBG;
    GameObject m_numGrid;
    GameObject[] m_numImg;

    GameObject m_bigLightBallContainer;
    GameObject m_bigLightBall;

    Vector3 m_worldPosNumBg;

    int m_totalEarnTarget;

    roleBase m_curRole;
    MAIN_STEP m_step;
    /// <summary>
    /// Sub-step within the current main step; setMainStep resets it to 0.
    /// </summary>
    int m_subStep;
    /// <summary>
    /// Absolute Time.time deadline that a sub-step waits to pass.
    /// </summary>
    float m_delayTimer;


    /// <summary>
    /// Running total shown on the panel, built from each landed ball's money.
    /// </summary>
    int m_curNum;
    int m_hitCnts;

    public roleBase curRole
    {
        // Uses m_numBG, so initWg must run before this setter.
        set {
            m_curRole = value;
            if (m_curRole == globalObject.Instance.leadingRole) {
                m_numBG.GetComponent<UISprite>().spriteName = "turnaction_player";
            } else {
                m_numBG.GetComponent<UISprite>().spriteName = "turnaction_enemy";
            }
        }
        get {
            return m_curRole;
        }
    }

    public void initWg()
    {
        m_lightBallTmp = transform.FindChild("lightBallTmp").gameObject;
        m_hudTextTmp = transform.FindChild("hudTextTmp").gameObject;
        m_numBG = transform.FindChild("numBG").gameObject;
        m_numGrid = m_numBG.transform.FindChild("finalNumGrid").gameObject;
        m_plusImg = m_numGrid.transform.FindChild("add").gameObject;

        m_bigLightBallContainer = transform.FindChild("bigLightBallContainer").gameObject;
        m_bigLightBall = transform.FindChild("bigLightBallContainer/bigLightBall").gameObject;

        // NGUI looks these callbacks up by method name on this object, so renaming
        // onBigLightBallMoveFinish or onNumScaleFinish breaks them without a compile error.
        m_bigLightBall.GetComponent<TweenPosition>().eventReceiver = this.gameObject;
        m_bigLightBall.GetComponent<TweenPosition>().callWhenFinished = "onBigLightBallMoveFinish";

        m_numBG.GetComponent<TweenScale>().eventReceiver = this.gameObject;
        m_numBG.GetComponent<TweenScale>().callWhenFinished = "onNumScaleFinish";

        // Five digit slots, num1 to num5, so setCurNum can show at most five characters.
        m_numImg = new GameObject[5];
        for (int i = 0; i < m_numImg.Length; ++i) {
            m_numImg[i] = m_numGrid.transform.FindChild("num" + (i + 1).ToString() ).gameObject;
        }

        NGUITools.SetActive(m_numBG, false);
        NGUITools.SetActive(m_bigLightBallContainer, false);
    }

    // Use this for initialization
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {
        switch (m_step) {
            case MAIN_STEP.INIT_SHOW:
                runInitShow();
                break;
            case MAIN_STEP.BIGLIGHT_MOVE:
                runBigLightBallMove();
                break;
        }
    }

    /// <summary>
    /// Sets the step deadline: 0.1 s for INIT_SHOW, 0.4 s for BIGLIGHT_MOVE, and now for any other
    /// step.
    /// </summary>
    void setMainStep(MAIN_STEP step)
    {
        m_step = step;
        switch (step) {
            case MAIN_STEP.INIT_SHOW:
                m_subStep = 0;
                m_delayTimer = Time.time + 0.1f;
                break;
            case MAIN_STEP.BIGLIGHT_MOVE:
                m_subStep = 0;
                m_delayTimer = Time.time + 0.4f;
                break;
            default:
                m_subStep = 0;
                m_delayTimer = Time.time;
                break;

        }
    }

    /// <summary>
    /// Shows m_curNum digit by digit and sizes the panel to the digits plus one extra 62-unit slot.
    /// For example, 350 has three digits, so width is 248, the grid x is -(124-31) = -93 and the
    /// anchor offset x is -(124+26) = -150.
    /// </summary>
    void setCurNum(bool isScale = true)
    {
        char[] charArr = m_curNum.ToString().ToCharArray();
        for (int i = 0; i < m_numImg.Length; ++i) {
            if (i < charArr.Length) {
                m_numImg[i].GetComponent<UISprite>().spriteName = "summary_week_income_" + charArr[i].ToString();
                NGUITools.SetActive(m_numImg[i], true);
            } else {
                NGUITools.SetActive(m_numImg[i], false);
            }
        }
        m_numBG.GetComponent<UIWidget>().width = 62 * (charArr.Length + 1);
        m_numGrid.transform.localPosition = new Vector3(-(m_numBG.GetComponent<UIWidget>().width / 2 - 31), 0);
        m_numBG.GetComponent<UIAnchor>().pixelOffset.x = -(m_numBG.GetComponent<UIWidget>().width/2+26);
        // Enabling the anchor repositions the panel using the new pixel offset.
        m_numBG.GetComponent<UIAnchor>().enabled = true;

        // Keeps the big ball sitting on the panel so its later move starts from there.
        m_bigLightBall.transform.localPosition = m_numBG.transform.localPosition;

        if (isScale) {
            m_numGrid.GetComponent<TweenScale>().enabled = true;
        }

    }

    /// <summary>
    /// api
    /// 
    /// </summary>

    public void entry()
    {
        setMainStep(MAIN_STEP.INIT_SHOW);
    }

    public void preAddEffectObject()
    {
        // Activating the widget lets Update run the step machine started by entry.
        this.gameObject.SetActive(true);

        m_allLightBallList = new List<GameObject>();
        m_allHUDTextIncomeList = new List<GameObject>();

        int cnts = 0;
        // Only buildings with positive earn get effects; cnts indexes the entry just added to both
        // lists.
        foreach (buildingCtrl bc in m_curRole.ownBuildingsArr) {
            if (bc.earn > 0) {
                GameObject lightBallObj = GameObject.Instantiate(m_lightBallTmp) as GameObject;
                lightBallObj.transform.parent = this.transform;
                lightBallObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                lightBallObj.transform.localRotation = Quaternion.identity;
                lightBallObj.layer = this.gameObject.layer;

                /// 3d position to ui position
                lightBallObj.transform.position = utilityFunc.translate3DPosToUI(bc.transform.position, globalObject.uiCamera);

                /// save to list
                m_allLightBallList.Add(lightBallObj.transform.FindChild("lightBallObj").gameObject);
                m_allLightBallList[cnts].GetComponent<lightBall>().caryMoney = bc.earn;
                m_allLightBallList[cnts].GetComponent<lightBall>().onHit = onLightBallHit;

                // The ball stays hidden until runInitShow's sub-step 1, while its label is shown
                // at once.
                NGUITools.SetActive(lightBallObj, false);


                /// hud text
                GameObject hudTextObj = NGUITools.AddChild(this.gameObject, m_hudTextTmp);
                hudTextObj.transform.localPosition = lightBallObj.transform.localPosition + new Vector3(0, 40f, 0);
                m_allHUDTextIncomeList.Add(hudTextObj.transform.FindChild("hudText2").gameObject);
                m_allHUDTextIncomeList[cnts].GetComponent<UILabel>().text = "+" + bc.earn.ToString();

                NGUITools.SetActive(hudTextObj, true);


                cnts++;
            }
        }
    }

    void runInitShow()
    {
        // After 0.1 s, resets the count to 0, shows the panel and hides the big ball, then waits
        // another 0.2 s.
        if (m_subStep == 0) {
            /// delay
            if (Time.time > m_delayTimer) {
                m_totalEarnTarget = m_curRole.totalEarnCurWeek;
                int totalEarnDigit = m_totalEarnTarget.ToString().ToCharArray().Length;

                /// reset vars
                m_hitCnts = 0;
                m_curNum = 0;

                /// set digit
                setCurNum(true);

                /// stop tweens
                m_bigLightBall.GetComponent<TweenPosition>().enabled = false;
                // Rewinding and disabling the panel scale keeps it at its start value; when this
                // tween finishes, the summary ends.
                m_numBG.GetComponent<TweenScale>().Reset();
                m_numBG.GetComponent<TweenScale>().enabled = false;


                NGUITools.SetActive(m_numBG, true);
                NGUITools.SetActive(m_bigLightBallContainer, false);

                /// set delay time
                m_delayTimer = Time.time + 0.2f;
                m_subStep++;
            }
        }

        if (m_subStep == 1) {
            /// delay
            if (Time.time > m_delayTimer) {

                // The target position is read only now, after the panel has been activated and the
                // delay has passed.
                m_worldPosNumBg = m_numBG.transform.position;

                for (int i = 0; i < m_allLightBallList.Count; ++i) {
                    NGUITools.SetActive(m_allLightBallList[i].transform.parent.gameObject, true);

                    /// begin light ball anim
                    m_allLightBallList[i].GetComponent<lightBall>().begin(m_worldPosNumBg);
                }

                // With no balls there are no hits, so after 0.4 s the panel's closing scale plays
                // directly; the cash credit in onBigLightBallMoveFinish is not reached on this
                // path.
                if (m_allLightBallList.Count == 0) {
                    m_delayTimer = Time.time + 0.4f;
                    m_subStep++;
                } else {
                    // With balls, the machine parks, and onLightBallHit advances the sequence.
                    setMainStep(MAIN_STEP.MAX);
                }

            }
        }

        if (m_subStep == 2) {
            if (Time.time > m_delayTimer) {
                m_numBG.GetComponent<TweenScale>().Reset();
                m_numBG.GetComponent<TweenScale>().PlayForward();
                setMainStep(MAIN_STEP.MAX);
            }
        }
    }


    /// <summary>
    /// Runs once: after the 0.4 s delay it tweens the big ball from where it sits to a fixed point,
    /// one for the leading role and another for any other role.
    /// </summary>
    void runBigLightBallMove()
    {
        if (m_subStep == 0) {
            /// delay
            if (Time.time > m_delayTimer) {
                m_bigLightBall.GetComponent<TweenPosition>().from = m_bigLightBall.transform.localPosition;

                if (m_curRole == globalObject.Instance.leadingRole) {
                    m_bigLightBall.GetComponent<TweenPosition>().to = new Vector3(-582, -200, 0);
                } else {
                    m_bigLightBall.GetComponent<TweenPosition>().to = new Vector3(580, 264, 0);
                }
                m_bigLightBall.GetComponent<TweenPosition>().Reset();
                m_bigLightBall.GetComponent<TweenPosition>().PlayForward();

                m_subStep++;
            }
        }
    }


    /// <summary>
    /// Starting the panel scale here leads to onNumScaleFinish, which ends the summary.
    /// </summary>
    void onBigLightBallMoveFinish(TweenPosition twPos)
    {
        m_numBG.GetComponent<TweenScale>().Reset();
        m_numBG.GetComponent<TweenScale>().PlayForward();

        NGUITools.SetActive(m_bigLightBallContainer, false);

        /// 加钱
        globalObject.Instance.mainGameLogic.roleCashAdd(m_curRole, m_curRole.totalEarnCurWeek);
        
    }

    /// <summary>
    /// Final step. It hides the widget, destroys every spawned ball and label, then notifies the
    /// caller.
    /// </summary>
    void onNumScaleFinish(TweenScale twScale)
    {
        NGUITools.SetActive(this.gameObject, false);

        deleteAllLightBall();
        deleteAllHUDText();

        /// callback
        if (onFinish != null) onFinish();


    }
    
    /// <summary>
    /// Called by each light ball when it lands, with the money it carries.
    /// </summary>
    void onLightBallHit(int caryMoney)
    {
        m_hitCnts++;
        m_curNum += caryMoney;

        /// set cur num
        setCurNum(true);

        /// play sound
        globalObject.Instance.playSnd(42, 0f);

        /// play numscale effect
        m_numGrid.GetComponent<TweenScale>().Reset();
        m_numGrid.GetComponent<TweenScale>().PlayForward();

        if (!m_bigLightBallContainer.activeSelf) m_bigLightBallContainer.SetActive(true);


        // Share of balls landed. With 4 balls, the first hit gives 0.25, so the scale is 0.625 and
        // the alpha 0.25; the fourth hit gives a scale and alpha of 1.
        float percent = (float)m_hitCnts / m_allLightBallList.Count;

        /// big circle effect
        m_bigLightBallContainer.transform.localScale = new Vector3(0.5f + 0.5f * percent, 0.5f + 0.5f * percent, 0.5f + 0.5f * percent);
        m_bigLightBallContainer.GetComponent<UIWidget>().alpha = percent;


        // Only the last hit fades out all labels and starts the big-ball move.
        if (m_hitCnts == m_allLightBallList.Count) {

            /// all hud text anim
            foreach (GameObject go in m_allHUDTextIncomeList) {
                go.GetComponent<TweenScale>().Reset();
                go.GetComponent<TweenPosition>().Reset();
                go.GetComponent<TweenAlpha>().Reset();

                go.GetComponent<TweenScale>().Play(true);
                go.GetComponent<TweenPosition>().Play(true);
                go.GetComponent<TweenAlpha>().Play(true);
            }


            setMainStep(MAIN_STEP.BIGLIGHT_MOVE);
        }


    }


    /// <summary>
    /// Destroys the spawned instance, the parent of each stored inner object, so the whole ball
    /// goes.
    /// </summary>
    void deleteAllLightBall()
    {
        for (int i = 0; i < m_allLightBallList.Count; ++i) {
            NGUITools.Destroy(m_allLightBallList[i].transform.parent.gameObject);
        }
    }

    void deleteAllHUDText()
    {
        for (int i = 0; i < m_allHUDTextIncomeList.Count; ++i) {
            NGUITools.Destroy(m_allHUDTextIncomeList[i].transform.parent.gameObject);
        }
    }
}
