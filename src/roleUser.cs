/*
 * Specializes the base role for the user's side. Each frame the base update runs first, then the
 * special-skill or discount step in progress is advanced. setActStep adds side effects to step
 * changes: path arrows, and timers for the sub-steps. onDiceStop records the discount dice result.
 * runRoleSpecialSkillResult picks a per-character routine that Update calls every frame while in
 * ROLE_ON_SPECIAL_SKILL. m_subStep and m_nextSubStepTimer gate the multi-frame sequences, and each
 * routine here finishes by setting ROLE_ACT_STEP_MAX, which Update's switch ignores.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Investor Wars/Game/roles/roleUser")]
public class roleUser : roleBase
{

    #region special skills

    //special skill runner to delegate the callback
    private delegate void RunCurRoleSpecialSkillResult();
    /// <summary>
    /// Null until runRoleSpecialSkillResult assigns a routine. Update checks for null before
    /// calling it.
    /// </summary>
    private RunCurRoleSpecialSkillResult runCurRoleSpecialSkillResult = null;

    #endregion

    /// <summary>
    /// Dice result read as tenths of the price: a roll of 7 means paying 7/10 of spend.
    /// </summary>
    private int m_discountDicePt;

	// Use this for initialization
	void Start () {
	
	}

    public override void onStart()
    {
        base.onStart();
        m_roleType = ROLE_TYPE.USER;
    }
	
	// Update is called once per frame
	void Update () {
        // Base per-frame logic runs before the user-specific steps below.
        base.onUpdate();


        #region main logic differ from base.onUpdate()

        // Each case is polled every frame while its step is active, so the called routines wait on
        // timers themselves.
        switch (m_actStep)
        {
            case ROLE_ACT_STEP.ROLE_ON_SPECIAL_SKILL:
                if (runCurRoleSpecialSkillResult != null)
                {
                    runCurRoleSpecialSkillResult();
                }
                break;
            case ROLE_ACT_STEP.ROLE_AFTER_SPECIAL_SKILL_DISCOUNT:
                runAfterSpecilaSkillDiscont();
                break;
            case ROLE_ACT_STEP.ROLE_RUN_SKILL_DISCOUNT:
                runSSkillDiscountThrowDice();
                break;
            default:
                break;
        }

        #endregion

    }

    // override set step function, add some trigger by step changed.
    #region set step

    public override void setActStep(ROLE_ACT_STEP step)
    {
        // The base class handles the step first. The cases below only add user-side effects.
        base.setActStep(step);
        switch (step)
        {
            case ROLE_ACT_STEP.ROLE_WAIT_SELECT_BEFORE:
                // The pre-action bar is shown only when this role's order matches the local
                // player's order.
                if (m_order == (int)globalObject.Instance.selfOrder)
                {
                    onControlUIVisible(ACTION_BAR_POSITION.ROLE_ACT_BEFORE, true);
                }
                break;
            case ROLE_ACT_STEP.ROLE_PATH_SELECT:
                int pathIndexCounter = 0;
                // Puts one arrow on the last tile of each candidate path. pathIndex is the list
                // position, and onPathSelectClick gets it back.
                foreach (List<tileBlock> arr in m_allMovePath)
                {
                    tileBlock target = arr[arr.Count - 1];
                    arrowTarget arrow = target.enableSelect(true);
                    arrow.pathIndex = pathIndexCounter;
                    arrow.onSelectClick = onPathSelectClick;

                    pathIndexCounter++;
                }
                break;
            case ROLE_ACT_STEP.ROLE_AFTER_SPECIAL_SKILL_DISCOUNT:
                m_subStep = 0;
                // The discount is applied 0.6 s after this step begins.
                m_nextSubStepTimer = Time.time + 0.6f;
                break;
            case ROLE_ACT_STEP.ROLE_RUN_SKILL_DISCOUNT:
                m_subStep = 0;
                // The discount die is thrown 2 s after this step begins.
                m_nextSubStepTimer = Time.time + 2.0f;
                break;
            default:
                break;
        }
    }

    #endregion

    // delegate to process the callback of stop dice throw, launch by global logic 
    #region dice callback

    protected override void onDiceStop(int dicePt)
    {
        // A result of −1 is treated as a failed throw: one die is thrown again with this same
        // callback, repeating until a valid result arrives.
        if (dicePt != -1)
        {
            //scale down the camera
            globalObject.Instance.mainGameLogic.finishDiceThrow();

            m_discountDicePt = dicePt;

            // The tip shows the rolled discount value.
            globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("此次折扣為{0}折", m_discountDicePt.ToString(), 1.4f, 0, 0);

            int curIdx = m_characterInfo.idx;
            // Only character index 3 goes on to apply the discount. Other characters just see the
            // tip.
            switch (curIdx)
            {
                case 3:
                    setActStep(ROLE_ACT_STEP.ROLE_AFTER_SPECIAL_SKILL_DISCOUNT);
                    break;
                default:
                    break;
            }

        }
        else
        {
            globalObject.Instance.mainGameLogic.finishDiceThrow();
            globalObject.Instance.mainGameLogic.throwDice(1, onDiceStop);
        }
    }

    #endregion

    // main logic in different sub step, on logic loop
    #region logic run in sub step

    /// <summary>
    /// handle the specila skill result
    /// </summary>
    public override void runRoleSpecialSkillResult()
    {
        // Picks the routine only. Update runs it each frame while the step is
        // ROLE_ON_SPECIAL_SKILL.
        base.runRoleSpecialSkillResult();
        switch (m_characterInfo.idx)
        {
            case 2:
                runCurRoleSpecialSkillResult = runRole2SpecialSkillResult;
                break;
            case 3:
                runCurRoleSpecialSkillResult = runRole3SpecialSkillResult;
                break;
            case 6:
                runCurRoleSpecialSkillResult = runRole6SpecialSkillResult;
                break;
            case 8:
                runCurRoleSpecialSkillResult = runRole8SpecialSkillResult;
                break;
            default:
                runCurRoleSpecialSkillResult = runDefaultRoleSpecialSkillResult;
                break;
        }
    }

    /// <summary>
    /// run throw dice for discount in after special skill
    /// </summary>
    void runSSkillDiscountThrowDice()
    {
        // Fires once: the step is left right after the throw, and onDiceStop picks things up when
        // the die settles.
        if (m_subStep == 0 && Time.time > m_nextSubStepTimer)
        {
            globalObject.Instance.mainGameLogic.throwDice(1, onDiceStop);

            setActStep(ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);
        }
    }


    void runAfterSpecilaSkillDiscont()
    {
        if (m_subStep == 0 && Time.time > m_nextSubStepTimer)
        {
            // Example: roll 7 and spend 1000 give 700. Every use below truncates it with an int
            // cast.
            float realSpend = m_discountDicePt / 10.0f * m_curSSkillDiscountInfo.spend;

            // Type 0 is a purchase: a SPEC building is paid for and its owner changed here, other
            // buildings go through roleBuyThis, and no building means buying land. Type 1 is a
            // rebuild. Type 2 is a negotiation.
            switch (m_curSSkillDiscountInfo.discountType)
            {
                //229248 當輪移動半價
                case 0:
                    if (m_curSSkillDiscountInfo.buildInfo != null)
                    {
                        if (m_curSSkillDiscountInfo.buildInfo.type == BUILDING_TYPE.SPEC)
                        {
                            globalObject.Instance.mainGameLogic.roleCashAdd(m_curSSkillDiscountInfo.buyer, -(int)realSpend);
                            m_curSSkillDiscountInfo.curTileOn.changeOwer(m_curSSkillDiscountInfo.buyer);

                            ArrayList param = new ArrayList();
                            param.Add(m_curSSkillDiscountInfo.buyer.nickname);
                            param.Add(((int)realSpend).ToString());
                            param.Add(m_curSSkillDiscountInfo.buildInfo.name);
                            globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("《{0}》花費了{1}購買【{2}】", param, 1.4f, 0, 0);
                        }
                        else
                        {
                            m_curSSkillDiscountInfo.curTileOn.roleBuyThis(m_curSSkillDiscountInfo.buyer, m_curSSkillDiscountInfo.buildInfo, (int)realSpend,false);
                        }
                    }
                    else
                    {
                        m_curSSkillDiscountInfo.curTileOn.roleBuyThis(m_curSSkillDiscountInfo.buyer, buildings.land, (int)realSpend, false);
                    }
                    break;
                //229251 建設費折扣
                case 1:
                    m_curSSkillDiscountInfo.curTileOn.roleRebuildThis(m_curSSkillDiscountInfo.buyer, m_curSSkillDiscountInfo.buildInfo, (int)realSpend);
                    break;
                //229254 地產交涉費折扣
                case 2:
                    if (m_curSSkillDiscountInfo.buildInfo != null)
                    {
                        // With a building, the negotiation is finished by whichever component on
                        // recvGameObject handles this message.
                        m_curSSkillDiscountInfo.recvGameObject.SendMessage("negotiationAfterDiscount", (int)realSpend, SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        // Bare land: the discounted price moves from the buyer to the current
                        // owner, then ownership passes to the buyer.
                        globalObject.Instance.mainGameLogic.roleCashAdd(m_curSSkillDiscountInfo.curTileOn.owner, (int)realSpend);
                        globalObject.Instance.mainGameLogic.roleCashAdd(m_curSSkillDiscountInfo.buyer, -(int)realSpend);
                        m_curSSkillDiscountInfo.curTileOn.changeOwer(m_curSSkillDiscountInfo.buyer);

                        globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("花費{0}交涉土地成功", ((int)realSpend).ToString(), 1.4f, 0, 0);

                    }
                    break;
                default:
                    break;
            }
            
            // The discount is applied once, after the timer.
            setActStep(ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);
        }
    }

    #endregion

    // private func
    #region private func

    void onPathSelectClick(int pathIdx)
    {
        // In tutorial steps 19–20 only the path ending on the tile with atStreet 2 and order 0 is
        // accepted. Any other choice sets teachStep to 20 and returns with the arrows still
        // active.
        if (globalObject.isTeachMode)
        {
            switch (globalObject.Instance.mainGameLogic.teachStep)
            {
                case 19:
                case 20:
                    List<tileBlock> arr = m_allMovePath[pathIdx];

                    tileBlock target = arr[arr.Count - 1];
                    if (target.atStreet != 2 || target.order != 0)
                    {
                        globalObject.Instance.mainGameLogic.teachStep = 20;
                        return;
                    }

                    break;
                default:
                    break;
            }
        }

        // Arrows are cleared from every path end before the choice is stored.
        foreach (List<tileBlock> arr in m_allMovePath)
        {
            tileBlock target = arr[arr.Count - 1];
            target.enableSelect(false);
        }

        curActRole.curPathSelected = pathIdx;

        globalObject.Instance.mainGameLogic.nextStepAfterZoomInOut = gameScnLogic.GAME_STEP.RUN_ROLE_MOVE;
        // The camera zooms in first, and nextStepAfterZoomInOut then moves the game on to
        // RUN_ROLE_MOVE.
        globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.WAIT_CAMERA_ZOOMIN, SendMessageOptions.DontRequireReceiver);

    }
    #endregion

    #region run role special skill result
    /// <summary>
    /// default role has no specila skill
    /// </summary>
    private void runDefaultRoleSpecialSkillResult()
    {
        // Resets the pass bonuses, marks the skill as on and ends the step in this same frame.
        passSkillAdd = 0;
        passCashAdd = 0;
        m_isSpecialSkillOn = true;

        setActStep(ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);

        //r4 設定step=-1
        if (selCharacterInfo.idx == CHARACTER_IDX.HUMAN_LIGHT)
        {
            // HUMAN_LIGHT also gets stepLock −1 and the MOVE usage flag.
            stepLock = -1;
            usedTypeFlagAdd(TRICK_CARD_TYPE.MOVE);
        }

        //r2 continue change on tile, main logic
        if (selCharacterInfo.idx != 2)
        {
            //icon
            globalObject.Instance.mainGameLogic.addBuffIcon<object>(this, ICON_TYPE.SPECIIALSKILL, null);
        }
    }

    /// <summary>
    /// r2 special skill used
    /// </summary>
    private void runRole2SpecialSkillResult()
    {
        // Sub-step 0 hides the hand cards and the action bar. It then falls straight into sub-step
        // 1 in the same frame.
        if (m_subStep == 0)
        {
            m_isSpecialSkillOn = false;
            globalObject.Instance.mainGameLogic.showHandCards(false);
            globalObject.Instance.mainGameLogic.onControlUIVisible(ACTION_BAR_POSITION.ROLE_ACT_BEFORE, false);
            m_subStep++;
        }

        // cameraZoomout is polled each frame until it reports the zoom to 28 as done.
        if (m_subStep == 1 && globalObject.Instance.mainGameLogic.cameraZoomout(28.0f))
        {
            m_nextSubStepTimer = Time.time + 0.2f;
            m_subStep++;
        }

        if (m_subStep == 2)
        {
            // Raises popularity by 20%, truncated. Example: 150 gives +30. This sub-step does not
            // check the 0.2 s timer, so it runs in the same frame the zoom-out finishes.
            int popularAdd = (int)(curBlock.popular * 20 / 100.0f);

            globalObject.Instance.playSnd(GAME_SOUND.POPULAR_ADD);

            curBlock.addPopular(popularAdd);
            curBlock.otherBlockPopupValueChange(true, 1.2f);
            curBlock.otherBlockPopupValueChange(false, 1.2f);

            m_nextSubStepTimer = Time.time + 2.4f;
            m_subStep++;
        }

        // Waits 2.4 s for the popularity popups, then polls the zoom-in to 12.
        if (m_subStep == 3 && Time.time > m_nextSubStepTimer && globalObject.Instance.mainGameLogic.cameraZoomin(12.0f))
        {
            m_nextSubStepTimer = Time.time + 0.2f;
            m_subStep++;
        }

        if (m_subStep == 4 && Time.time > m_nextSubStepTimer)
        {
            // The integer Range excludes 3, so one or two MANAGE cards are given.
            int getCount = UnityEngine.Random.Range(1, 3);
            globalObject.Instance.mainGameLogic.randomGetCard(curActRole, getCount, TRICK_CARD_TYPE.MANAGE, 0);

            setActStep(ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);
        }
    }

    private void runRole3SpecialSkillResult()
    {
        // The flag is set before the shared default routine, and m_isSpecialSkillOn is cleared
        // afterward, overriding the true set by the default.
        isSpecialSkillFlag = true;
        runDefaultRoleSpecialSkillResult();
        m_isSpecialSkillOn = false;
    }

    private void runRole6SpecialSkillResult()
    {
        isSpecialSkillFlag = true;
        runDefaultRoleSpecialSkillResult();

        m_isSpecialSkillOn = false;
    }

    private void runRole8SpecialSkillResult()
    {
        // Three slots. If fewer than three distinct cards are found, the unused entries stay 0.
        int[] use4get = new int[3];
        List<int> pool = new List<int>();
        List<int> gotCards = new List<int>();
        foreach (int sno in globalObject.Instance.plInfo.cardsInAttackPackage)
        {
            if(globalObject.Instance.plInfo.cardsCanGet.Contains(sno))
            {
                trickCardInfo info = trickCardLogic.getTrickCardInfo(sno);

                // Weights the draw by star rating: star 1 adds 8 copies and star 4 adds 2. Star 5
                // or higher adds none.
                for (int i = 0; i < (5 - info.star) * 2; i++)
                {
                    pool.Add(sno);
                }
            }
        }

        //random to take
        int randTimes = UnityEngine.Random.Range(11, 19);
        // Shuffles 11 to 18 times, since the integer Range excludes 19.
        for (int i = 0; i < randTimes; i++)
        {
            utilityFunc.randomIntList(ref pool);
        }

        // Keeps the first three distinct serial numbers in shuffled order.
        for (int i = 0; i < pool.Count; i++)
        {
            if (!gotCards.Contains(pool[i]))
            {
                gotCards.Add(pool[i]);
                if (gotCards.Count == 3)
                {
                    break;
                }
            }
        }

        for (int i = 0; i < gotCards.Count; i++)
        {
            use4get[i] = gotCards[i];
        }

        // Marks MOVE as used, then offers the chosen cards.
        usedTypeFlagAdd(TRICK_CARD_TYPE.MOVE);
        globalObject.Instance.mainGameLogic.get3Cards(use4get);
        setActStep(ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);
    }

    #endregion
}
