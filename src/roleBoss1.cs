/*
 * Runs a scripted boss opponent that buys only catering buildings. At turn start runBossAIByTurn
 * checks, in order, a one-time losing speech, conditional card speeches, a random draw from a
 * private special-card list, the capped special skill, and finally fixed per-turn scripts before
 * moving. Most actions are shown as speeches, and onSpeakFinish then plays the matching card,
 * casts the skill or proceeds to move. Scripted turns use m_isSpecialActDone as a two-call toggle:
 * the first call acts, the next call for that turn moves and resets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Investor Wars/Game/roles/roleBoss1")]
public class roleBoss1 : roleEnemy
{
	/// <summary>
	/// Set when nothing could be bought before turn 33; the next call on turns 3 to 32 with move
	/// cards enabled plays card 4002 and clears it.
	/// </summary>
	bool m_isUseCard4002 = false;
    /// <summary>
    /// Set once speech 8 has been shown, so the turn 29 script only moves instead of showing it
    /// again.
    /// </summary>
    bool m_isSpeak8 = false;
    /// <summary>
    /// Shared by the losing branch and the scripted turns: false means act on this call, true means
    /// the action was done and the next call moves and resets it.
    /// </summary>
    bool m_isSpecialActDone = false;

    /// <summary>
    /// Counts card 4002 plays from both speech 3 and the pending-card path; speech 3 is offered
    /// only while this is 0.
    /// </summary>
    int m_useSpecCardTimes = 0;
    /// <summary>
    /// Number of special-skill casts; casting stops once it reaches 3, and before that its value
    /// picks speech 5, 6 or 7.
    /// </summary>
    int m_specialSkillUseTimes = 0;
    /// <summary>
    /// Tile count found by tryCastSpecialSkill and added to 4005 to choose the card the special
    /// skill plays; -1 after a failed search.
    /// </summary>
    int m_targetTileIdx = 0;

    private List<int> m_specialCardList = new List<int>();

	// Use this for initialization
	void Start()
    {
	}

	// Update is called once per frame
	void Update()
    {
        onUpdate();

        switch (m_actStep)
        {
            case ROLE_ACT_STEP.ROLE_WAIT_SELECT_BEFORE:
                runBossAIByTurn(globalObject.Instance.mainGameLogic.curTurns);
                break;
            case ROLE_ACT_STEP.ROLE_MOVE_FINISH:
                runMoveFinish();
                break;
            case ROLE_ACT_STEP.ROLE_PATH_SELECT:
                runSelectMoveWay();
                break;
            case ROLE_ACT_STEP.ROLE_ON_SPECIAL_SKILL:
                runSpecialSkillResult();
                break;
        }
    }

    public override void onStart()
    {
        base.onStart();

        m_roleType = ROLE_TYPE.ENEMY;

        // Purchases are limited to catering, and this boss's own speech set is selected.
        m_bdTypeLimit = BUILDING_TYPE.CATERING;

        m_curSpeakInfos = speakInfoList.boss1Infos;

        // 1011 is added twice so it can be drawn twice, because each play removes only one copy
        // from the list.
        m_specialCardList.Add(1009);
        m_specialCardList.Add(1011);
        m_specialCardList.Add(1011);
        m_specialCardList.Add(1016);
        m_specialCardList.Add(2013);
    }

    /// <summary>
    /// Continues after each speech ends: 0 enters the role round, 1 passes play to the next role, 5
    /// to 7 cast the special skill, 11 and 12 go on to move, and the others play their listed card.
    /// </summary>
    public override void onSpeakFinish(int speakIdx)
    {
        switch (speakIdx)
        {
            case 0:
                globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.ENTRY_ROLE_ROUND, 0.0f);       
                break;
            case 1:

                globalObject.Instance.mainGameLogic.changeToNextRole();
                break;

            case 2:
                bossUseCard(1003);
                break;

            case 3:
                // Counted before playing so speech 3, which needs a count of 0, is not offered
                // again.
                ++m_useSpecCardTimes;
                bossUseCard(4002);        
                break;

            case 4:
                bossUseCard(1005);
                break;

            case 5:          
                enemyCastSpecialSkill();
                break;
                
            case 6:
                enemyCastSpecialSkill();
                break;

            case 7:
                enemyCastSpecialSkill();
                break;

            case 8:
                bossUseCard(4003);
                break;

            case 9:
                bossUseCard(1003);
                break;

            case 10:
                bossUseCard(1008);
                break;
            case 11:
                runSelectBeforeMove();
                break;
            case 12:
                runSelectBeforeMove();
                break;
            case 13:
                bossUseCard(1003);
                break;
        }
    }

    protected override void runSpecialSkillResult()
    {
        // Counts the cast and spends every skill point; isSpecialSkillFlag is set while
        // m_isSpecialSkillOn is cleared.
        ++m_specialSkillUseTimes;

        specialSkillPt = 0;

        isSpecialSkillFlag = true;
        m_isSpecialSkillOn = false;

        globalObject.Instance.mainGameLogic.addBuffIcon<System.Object>(this, ICON_TYPE.SPECIIALSKILL, null);
        // Plays card 4005 plus the tile count from tryCastSpecialSkill; for example a count of 2
        // plays 4007.
        bossUseCard(4005 + m_targetTileIdx);
    }

    public override void onNoBuildingCanBuy()
    {
        // Speech 1 ends the turn through changeToNextRole; before turn 33 the card 4002 is also
        // queued for a later turn.
        showSpeak(1);

        if (globalObject.Instance.mainGameLogic.curTurns < 33)
        {
            m_isUseCard4002 = true;
        }
    }

    //called when is enemy's round start
    public override void runBossAIByTurn(int curTurn)
    {
        //to determine is the boss lose
        if (m_isLastSpeak == false
                && globalObject.Instance.leadingRole.cash > 0
                && globalObject.Instance.leadingRole.totalEarnCurWeek > totalEarnCurWeek)
        {
            // Entered when the leading role still has cash and earns more this week than the boss;
            // m_isLastSpeak is set on the first entry, so speech 12 shows at most once and its end
            // moves on.
            if (m_isSpecialActDone == true)
            {
                m_isSpecialActDone = false;
                runSelectBeforeMove();
            }
            else
            {
                m_isSpecialActDone = true;
                m_isLastSpeak = true;
                showSpeak(12);
            }
            return;
        }

        // The card speeches below are considered only off the start tile and while move cards are
        // enabled.
        BLOCK_TYPE blockType;
        blockType = curBlock.blockType;
        if (blockType != BLOCK_TYPE.BT_START)
        {
            if(isDisableMoveCard() == false)
            {
                // Before the first start-tile pass and while losing, Random.Range(0, 2) returns 0
                // or 1, giving a 1 in 2 chance of speech 8, which plays card 4003.
                if (passStartTileTimes < 1
                    && isLose() == true
                    && UnityEngine.Random.Range(0, 2) == 0)
                {         
                    m_isSpeak8 = true;
                    showSpeak(8);
                    return;
                }
                // After passing the start tile, on street 0 with at most 20 skill points and no
                // 4002 played yet, speech 3 plays card 4002.
                if (passStartTileTimes > 0
                    && m_useSpecCardTimes == 0
                    && curBlock.atStreet == 0
                    && skillPoint <= 20)
                {
                    showSpeak(3);
                    return;
                }
            }
        }

        // Records whether something fired on this call, so the later branches and the turn script
        // are skipped.
        bool isCastedSpecSkill = false;

        // Queued cards, random cards and the special skill are tried only on turns 3 to 32.
        if (curTurn > 2 && curTurn < 33)
        {
            if (m_isUseCard4002 && isDisableMoveCard() == false)
            {
                isCastedSpecSkill = true;
                m_isUseCard4002 = false;
                ++m_useSpecCardTimes;

                bossUseCard(4002);
            }

            if (m_isSpecialSkillOn == false
                && trickEffects.ContainsKey(2022) == false
                && m_specialCardList.Count > 0 && !isCastedSpecSkill)
            {
                // Integer Random.Range(1, 5) yields 1 to 4, so a winning boss tries a card 1 time
                // in 4; when losing, Range(1, 2) always yields 1, so it always tries.
                int devideVal = 5;
                if (isLose() == true)
                {
                    devideVal = 2;
                }

                if (UnityEngine.Random.Range(1, devideVal) == 1)
                {
                    // Shuffling makes the first playable card random. Manage cards are skipped
                    // while disabled, attack cards wait until turn 3, and a card also needs an
                    // unused type and isCardUseFul approval.
                    utilityFunc.randomIntList(ref m_specialCardList);
                    foreach (int idx in m_specialCardList)
                    {
                        trickCardInfo cardInfo;
                        cardInfo = trickCardLogic.getTrickCardInfo(idx);

                        if ((cardInfo.type == TRICK_CARD_TYPE.MANAGE
                            && isDisableManageCard()))
                        {
                            continue;
                        }

                        if (cardInfo.type == TRICK_CARD_TYPE.ATTACK)
                        {
                            if (globalObject.Instance.mainGameLogic.curTurns < 3)
                            {
                                continue;
                            }
                        }

                        if (usedTypeFlagCheck(cardInfo.type) == false && isCardUseFul(idx))
                        {
                            // The break right after Remove is required, since changing a List
                            // during foreach makes the next step of the loop throw; Remove drops
                            // only the first copy of a duplicate id.
                            m_specialCardList.Remove(idx);
                            bossUseCard(idx);

                            isCastedSpecSkill = true;
                            break;
                        }
                    }
                }
            }

            // The skill needs 100 points and fewer than 3 earlier casts; the speech chosen by the
            // cast count casts it when the speech ends.
            if(isCastedSpecSkill == false
                && specialSkillPt >= 100
                    && m_specialSkillUseTimes < 3)
            {
                isCastedSpecSkill = tryCastSpecialSkill();
                if(isCastedSpecSkill == true)
                {
                    switch (m_specialSkillUseTimes)
                    {
                        case 0:
                            showSpeak(5);
                            break;
                        case 1:
                            showSpeak(6);
                            break;
                        case 2:
                            showSpeak(7);
                            break;
                    }
                }
            }
        }

        // Anything triggered above ends this call; the turn script runs only when nothing fired.
        if (isCastedSpecSkill) return;

        // Turn 0 shows the intro speech, listed turns act on the first call and move on the next,
        // and other turns move right away. When the needed card type is disabled the toggle is
        // still set, so the next call just moves.
        switch (curTurn)
        {
            case 0:
                showSpeak(0);
                break;

            case 5:
                if (m_isSpecialActDone == true)
                {
                    runSelectBeforeMove();
                    m_isSpecialActDone = false;
                }
                else
                {
                    m_isSpecialActDone = true;
                    if (isDisableManageCard() == false)
                    {
                        showSpeak(2);
                    }
                }
                break;
            case 9:
                if (m_isSpecialActDone == true)
                {
                    runSelectBeforeMove();
                    m_isSpecialActDone = false;
                }
                else
                {
                    m_isSpecialActDone = true;
                    if (isDisableManageCard() == false)
                    {
                        showSpeak(4);
                    }
                }
                break;
            case 17:
                if (m_isSpecialActDone == true)
                {
                    runSelectBeforeMove();
                    m_isSpecialActDone = false;
                }
                else
                {
                    m_isSpecialActDone = true;
                    if (isDisableManageCard() == false)
                    {
                        showSpeak(13);
                    }
                }
                break;

            case 25:
                if (m_isSpecialActDone == true)
                {
                    runSelectBeforeMove();
                    m_isSpecialActDone = false;
                }
                else
                {
                    m_isSpecialActDone = true;
                    if (isDisableMoveCard() == false)
                    {
                        bossUseCard(4003);
                    }
                }
                break;
            case 29:
                // Speech 8 may already have come from the random losing branch above; in that case
                // turn 29 only moves.
                if (m_isSpeak8 == true)
                {
                    runSelectBeforeMove();
                }
                else
                {
                    if (m_isSpecialActDone == true)
                    {
                        runSelectBeforeMove();
                        m_isSpecialActDone = false;
                    }
                    else
                    {
                        m_isSpecialActDone = true;
                        if (isDisableMoveCard() == false)
                        {
                            m_isSpeak8 = true;
                            showSpeak(8);
                        }
                    }
                }
                break;
            case 30:
                if (m_isSpecialActDone == true)
                {
                    runSelectBeforeMove();
                    m_isSpecialActDone = false;
                }
                else
                {
                    m_isSpecialActDone = true;
                    if (isDisableManageCard() == false)
                    {
                        showSpeak(9);
                    }
                }
                break;
            case 33:
                if (m_isSpecialActDone == true)
                {
                    runSelectBeforeMove();
                    m_isSpecialActDone = false;
                }
                else
                {
                    m_isSpecialActDone = true;
                    if (isDisableMoveCard() == false)
                    {
                        bossUseCard(4003);
                    }
                }
                break;
            case 37:
                if (m_isSpecialActDone == true)
                {
                    runSelectBeforeMove();
                    m_isSpecialActDone = false;
                }
                else
                {
                    m_isSpecialActDone = true;
                    if (isDisableManageCard() == false)
                    {
                        showSpeak(10);
                    }
                }
                break;
            case 48:
                if (m_isSpecialActDone == true)
                {
                    runSelectBeforeMove();
                    m_isSpecialActDone = false;
                }
                else
                {
                    m_isSpecialActDone = true;
                    showSpeak(11);
                }
                break;
            default:
                runSelectBeforeMove();
                break;
        }
    }

    protected override bool tryCastSpecialSkill()
    {
        // Refuses while a MOVE card is marked used, because the skill result plays a card chosen
        // from the move search.
        if (usedTypeFlagCheck(TRICK_CARD_TYPE.MOVE) == true)
        {
            return false;
        }

        // Two passes look for a normal tile that is unowned, or the boss's own tile without a
        // building, whose next tile on the same street is also normal. The first pass wants that
        // next tile unowned; the second wants it to hold one of the boss's catering buildings.
        beginPathFind(6, false);
        m_curPathSelected = 0;

        // The tile counter is not reset between paths, so it counts every tile scanned so far; for
        // example a match at the third tile of the first path leaves path 0 and count 2.
        m_targetTileIdx = 0;
        foreach (List<tileBlock> onePath in m_allMovePath)
        {
            foreach (tileBlock curTile in onePath)
            {
                foreach (tileBlock nextTile in curTile.nextBlocks)
                {
                    if (curTile.atStreet == nextTile.atStreet
                        && curTile.blockType == BLOCK_TYPE.BT_NORMAL
                        && nextTile.blockType == BLOCK_TYPE.BT_NORMAL
                        && ((curTile.owner == this && curTile.buildingCtrlOnBlk == null) || curTile.owner == null)
                        && nextTile.owner == null)
                    {
                        return true;
                    }
                }
                ++m_targetTileIdx;
            }
            ++m_curPathSelected;
        }

        // Both counters restart so the second pass measures from the first path again.
        m_curPathSelected = 0;
        m_targetTileIdx = 0;
        foreach (List<tileBlock> onePath in m_allMovePath)
        {
            foreach (tileBlock curTile in onePath)
            {
                foreach (tileBlock nextTile in curTile.nextBlocks)
                {
                    if (curTile.atStreet == nextTile.atStreet
                        && curTile.blockType == BLOCK_TYPE.BT_NORMAL
                        && nextTile.blockType == BLOCK_TYPE.BT_NORMAL
                        && ((curTile.owner == this && curTile.buildingCtrlOnBlk == null) || curTile.owner == null)
                        && nextTile.owner == this && nextTile.buildingCtrlOnBlk != null
                        && nextTile.buildingCtrlOnBlk.info.type == BUILDING_TYPE.CATERING)
                    {
                        return true;
                    }
                }
                ++m_targetTileIdx;
            }
            ++m_curPathSelected;
        }

        // No match in either pass: both markers become -1.
        m_curPathSelected = -1;
        m_targetTileIdx = -1;
        return false;
    }

    protected override void runSelectBeforeMove(bool isNoUseCard = false)
    {
        // A locked step value on the acting role is replayed as a single dice result and cleared;
        // otherwise the base choice runs with isNoUseCard set to true.
        if (roleBase.curActRole.stepLock != -1)
        {
            globalObject.Instance.mainGameLogic.diceThrowCnts = 1;
            globalObject.Instance.mainGameLogic.diceStopCnts = 0;


            globalObject.Instance.mainGameLogic.SendMessage("onDiceStop", roleBase.curActRole.stepLock, SendMessageOptions.DontRequireReceiver);
            roleBase.curActRole.stepLock = -1;
            return;
        }

        base.runSelectBeforeMove(true);
    }

    //choose a building to buy
    protected override buildingInfo decideBuilding()
    {
        // Builds a scored candidate list from the catering buildings and returns one entry, or
        // null when none pass. Candidates are skipped when their number is above 1008, their first
        // skill cost exceeds current skill points, or the model already appears twice on the
        // current street.
        buildingInfo finalBd = null;

        ArrayList scores = new ArrayList();

        for (int i = 0; i < buildings.buildingsCatering.Length; ++i)
        {
            if (buildings.buildingsCatering[i].number > 1008)
            {
                continue;
            }

            if (buildings.buildingsCatering[i].skillPts[0] > m_skillPoint.encInt)
            {
                continue;
            }

            // Refreshes the static per-street counts before they are read below.
            m_curBlock.updateEachBuildingCntsInStreet();

            if (tileBlock.eachBuildingCntsInStreet[m_curBlock.atStreet] != null
                    && tileBlock.eachBuildingCntsInStreet[m_curBlock.atStreet].ContainsKey(buildings.buildingsCatering[i].modal)
                    && tileBlock.eachBuildingCntsInStreet[m_curBlock.atStreet][buildings.buildingsCatering[i].modal] >= 2)
            {
                continue;
            }

            //如果买卖的楼超过自己收入两倍,不是联动就不买
            //这个条件的起始条件是skillpoint超过这个买卖所要消耗的值
            if (m_isAnyChain == false
                && buildings.buildingsCatering[i].cost[0] > 700
                && maxIncomeAWeek * 2 < buildings.buildingsCatering[i].cost[0])
            {
                // Expensive non-chained buildings need skill points for 3 minus the copies of that
                // model already owned, times skillPts[0]. Example: skillPts[0] 10 with one copy
                // owned needs 20; with none it needs 30.
                int minDevResult = 0;
                if (m_eachBuildingCnts.ContainsKey(buildings.buildingsCatering[i].modal))
                {
                    minDevResult = buildings.buildingsCatering[i].skillPts[0] * (3 - m_eachBuildingCnts[buildings.buildingsCatering[i].modal]);
                }
                else
                {
                    minDevResult = buildings.buildingsCatering[i].skillPts[0] * 3;
                }

                if (skillPoint < minDevResult)
                {
                    continue;
                }
            }

            roleEnemy.buildingScore bdScore = new roleEnemy.buildingScore();
            bdScore.bdInfo = buildings.buildingsCatering[i];
            bdScore.score = caculateBuildingScore(bdScore.bdInfo);

            scores.Add(bdScore);
        }

        if (scores.Count > 0)
        {
            // Repeatedly drops a candidate whose first skill cost equals current skill points
            // exactly, until none match or one is left. Example: 15 points with costs 15, 15 and
            // 10 removes both 15s and keeps 10.
            while(scores.Count > 1)
            {
                bool fSPFound = false;
                foreach (roleEnemy.buildingScore obj in scores)
                {
                    if (m_skillPoint.encInt > 0 && obj.bdInfo.skillPts[0] == m_skillPoint.encInt)
                    {
                        fSPFound = true;
                        if(scores.Count > 1)
                        {
                            // The break after Remove is required because an ArrayList enumerator
                            // throws once the list changes.
                            scores.Remove(obj);
                            break;
                        }                 
                    }
                }
                if (fSPFound == false)
                {
                    break;
                }
            }

            // Shuffling before the sort lets candidates with equal scores come out in varying
            // order; the entry first after sorting is returned.
            utilityFunc.randomObjecArrayList<roleEnemy.buildingScore>(ref scores, 0);
            scores.Sort(new roleEnemy.buildingScoreComparer());

            finalBd = (scores[0] as roleEnemy.buildingScore).bdInfo;
        }

        return finalBd;
    }
}
