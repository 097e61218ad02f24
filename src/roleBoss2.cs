/*
 * Runs a boss opponent that buys only service buildings. At turn start runBossAIByTurn checks, in
 * order, a one-time losing speech, a speech playing card 5002 (once after turn 1, later at
 * random), conditional card speeches, a random draw from a private special-card list and a
 * coin-flip special skill. Turn 0 shows the intro, and other turns then move. Most actions go
 * through speeches whose end, in onSpeakFinish, plays the matching card or casts the skill. When
 * nothing can be bought it buys a random service building it has skill points for.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Investor Wars/Game/roles/roleBoss2")]
public class roleBoss2 : roleEnemy
{
    /// <summary>
    /// Touched only by the losing branch of runBossAIByTurn.
    /// </summary>
    private bool m_isSpecialActDone = false;
    private int m_specialSkillUseTimes = 0;
    /// <summary>
    /// Makes the first card-5002 speech after turn 1 happen only once.
    /// </summary>
    private bool m_isUseSkillUp = false;
    /// <summary>
    /// Chooses speech 7 for the first 1004 draw and speech 8 for later ones.
    /// </summary>
    private int m_manageCardTimes = 0;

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

        m_bdTypeLimit = BUILDING_TYPE.SERVICE;

        m_curSpeakInfos = speakInfoList.boss2Infos;

        // The duplicates let 1004 and 4003 be drawn twice each; each play removes one copy.
        m_specialCardList.Add(1009);
        m_specialCardList.Add(1004);
        m_specialCardList.Add(1004);
        m_specialCardList.Add(4003);
        m_specialCardList.Add(4003);
    }

    /// <summary>
    /// Speech 0 enters the role round, 2 casts the special skill and 4 moves on. Speech 5 plays
    /// 1012 only while manage cards are allowed and otherwise moves; the others play their listed
    /// card.
    /// </summary>
    public override void onSpeakFinish(int speakIdx)
    {
        switch (speakIdx)
        {
            case 0:
                globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.ENTRY_ROLE_ROUND, 0.0f);
                break;
            case 1:
                bossUseCard(5002);
                break;
            case 2:
                enemyCastSpecialSkill();
                break;
            case 3:
                bossUseCard(4003);
                break;
            case 4:
                runSelectBeforeMove();
                break;
            case 5:
                if (isDisableManageCard() == false)
                {
                    bossUseCard(1012);
                }
                else
                {
                    runSelectBeforeMove();
                }
                break;

            case 6:
                bossUseCard(1009);
                break;
            case 7:
                bossUseCard(1004);
                break;
            case 8:
                bossUseCard(1004);
                break;
            case 9:
                bossUseCard(4002);
                break;
            case 10:
                bossUseCard(2021);
                break;
        }
    }

    /// <summary>
    /// Counts the cast, spends every skill point, marks the skill active, zeroes passSkillAdd and
    /// passCashAdd, then plays card 4004.
    /// </summary>
    protected override void runSpecialSkillResult()
    {
        ++m_specialSkillUseTimes;
        specialSkillPt = 0;

        m_isSpecialSkillOn = true;
        passSkillAdd = 0;
        passCashAdd = 0;

        bossUseCard(4004);
    }

    /// <summary>
    /// Buys on the current tile a random service building whose first skill cost fits current skill
    /// points; integer Random.Range(0, Count) picks any index below Count.
    /// </summary>
    public override void onNoBuildingCanBuy()
    {
        List<buildingInfo> aviableBuilds = new List<buildingInfo>();

        for (int i = 0; i < buildings.buildingsService.Length; ++i)
        {
            if (buildings.buildingsService[i].skillPts[0] > m_skillPoint.encInt)
            {
                continue;
            }

            aviableBuilds.Add(buildings.buildingsService[i]);
        }

        int idx = Random.Range(0, aviableBuilds.Count);
        m_curBlock.GetComponent<tileBlock>().roleBuyThis(this, aviableBuilds[idx]);
    }

    /// <summary>
    /// Tries the branches in order and stops at the first one that fires; only when none do does
    /// the turn move.
    /// </summary>
    public override void runBossAIByTurn(int curTurn)
    {
        if (m_isLastSpeak == false
                && globalObject.Instance.leadingRole.cash > 0
                && globalObject.Instance.leadingRole.totalEarnCurWeek > totalEarnCurWeek)
        {
            // Entered when the leading role has cash and earns more this week; m_isLastSpeak is
            // set on the first entry, so speech 5 shows at most once.
            if (m_isSpecialActDone == true)
            {
                runSelectBeforeMove();
                m_isSpecialActDone = false;
            }
            else
            {
                m_isSpecialActDone = true;
                m_isLastSpeak = true;
                showSpeak(5);
            }
            return;
        }


        // Once from turn 2 on, and only without effect 2022, speech 1 plays card 5002.
        if (m_isUseSkillUp == false
            && curTurn > 1
            && trickEffects.ContainsKey(2022) == false)
        {
            m_isUseSkillUp = true;
            showSpeak(1);
            return;
        }

        // Before the first start-tile pass, from turn 3 with under 10 skill points, speech 9 plays
        // card 4002.
        if (passStartTileTimes < 1
            && skillPoint < 10
            && curTurn > 2
            && isDisableMoveCard() == false)
        {
            showSpeak(9);
            return;
        }

        // Before turn 9, on a leading-role building in a street where that role holds the
        // predominant catering combo, speech 10 plays card 2021.
        if (curTurn < 9
            && trickEffects.ContainsKey(2022) == false
            && m_curBlock.owner == globalObject.Instance.leadingRole
            && m_curBlock.buildingCtrlOnBlk != null
            && globalObject.Instance.leadingRole.isComboFlagOfBuildingTypeInStreet(m_curBlock.atStreet, BUILDING_TYPE.CATERING, PROFIT_COMBO_FLAG.FLAG_PREDOMINANT) == true)
        {
            showSpeak(10);
            return;
        }

        // Turns 5 to 23 with under 10 skill points: Random.Range(0, 6) returns 0 to 5, so speech 1
        // repeats 1 time in 6.
        if (curTurn > 4
            && curTurn < 24
            && trickEffects.ContainsKey(2022) == false
            && skillPoint < 10
            && UnityEngine.Random.Range(0, 6) == 0)
        {
            showSpeak(1);
            return;
        }

        bool isCastedSpecSkill = false;
        if (curTurn > 2 && curTurn < 33)
        {

            if (m_isSpecialSkillOn == false
                && trickEffects.ContainsKey(2022) == false
                && m_specialCardList.Count > 0 && isCastedSpecSkill == false)
            {
                // Range(1, 4) yields 1 to 3, so a winning boss tries a card 1 time in 3; when
                // losing, Range(1, 2) always yields 1.
                int devideVal = 4;
                if (isLose() == true)
                {
                    devideVal = 2;
                }

                if (UnityEngine.Random.Range(1, devideVal) == 1)
                {
                    utilityFunc.randomIntList(ref m_specialCardList);
                    foreach (int idx in m_specialCardList)
                    {
                        trickCardInfo cardInfo;
                        cardInfo = trickCardLogic.getTrickCardInfo(idx);

                        // Manage cards are drawn only while losing and while they are allowed;
                        // move cards are skipped while disabled.
                        if ((cardInfo.type == TRICK_CARD_TYPE.MANAGE
                            && (isDisableManageCard() || !isLose())))
                        {
                            continue;
                        }

                        if (cardInfo.type == TRICK_CARD_TYPE.MOVE
                            && isDisableMoveCard())
                        {
                            continue;
                        }

                        if (usedTypeFlagCheck(cardInfo.type) == false && isCardUseFul(idx))
                        {
                            // The break below ends the foreach right after this Remove, which a
                            // List enumerator requires; only one copy of a duplicate id is
                            // removed.
                            m_specialCardList.Remove(idx);

                            // 4003, 1009 and 1004 are played through their speeches, whose end
                            // plays the card; other ids are played directly.
                            if (idx == 4003)
                            {
                                showSpeak(3);
                            }
                            else if (idx == 1009)
                            {
                                showSpeak(6);
                            }
                            else if (idx == 1004)
                            {
                                if (m_manageCardTimes == 0)
                                {
                                    ++m_manageCardTimes;
                                    showSpeak(7);
                                }
                                else
                                {
                                    showSpeak(8);
                                }
                            }
                            else
                            {
                                bossUseCard(idx);
                            }

                            isCastedSpecSkill = true;
                            break;
                        }
                    }
                }
            }

            // With 100 skill points, tryCastSpecialSkill decides; on success speech 2 casts the
            // skill when it ends.
            if (isCastedSpecSkill == false
                && specialSkillPt >= 100)
            {           
                isCastedSpecSkill = tryCastSpecialSkill();

                if(isCastedSpecSkill == true)
                {
                    showSpeak(2);
                }        
            }
        }

        if (isCastedSpecSkill) return;

        // Only turn 0 is scripted, with the intro speech; other turns move.
        switch (curTurn)
        {
            case 0:
                showSpeak(0);
                break;
            default:
                runSelectBeforeMove();
                break;
        }
    }

    /// <summary>
    /// Refuses while a MOVE card is marked used; otherwise Random.Range(0, 2) gives a 1 in 2
    /// chance.
    /// </summary>
    protected override bool tryCastSpecialSkill()
    {
        if (usedTypeFlagCheck(TRICK_CARD_TYPE.MOVE) == true)
        {
            return false;
        }

        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            return true;
        }

        return false;
    }

    protected override void runSelectBeforeMove(bool isNoUseCard = false)
    {
        // A locked step value on the acting role is replayed as one dice result and cleared;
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
        // Candidates come from the service list, skipping numbers above 2008, first skill costs
        // above current skill points and models already twice on this street; null is returned
        // when none remain.
        buildingInfo finalBd = null;

        ArrayList scores = new ArrayList();

        for (int i = 0; i < buildings.buildingsService.Length; ++i)
        {
            if (buildings.buildingsService[i].number > 2008)
            {
                continue;
            }

            if (buildings.buildingsService[i].skillPts[0] > m_skillPoint.encInt)
            {
                continue;
            }

            // Refreshes the static per-street counts before they are read below.
            m_curBlock.updateEachBuildingCntsInStreet();

            if (tileBlock.eachBuildingCntsInStreet[m_curBlock.atStreet] != null
                    && tileBlock.eachBuildingCntsInStreet[m_curBlock.atStreet].ContainsKey(buildings.buildingsService[i].modal)
                    && tileBlock.eachBuildingCntsInStreet[m_curBlock.atStreet][buildings.buildingsService[i].modal] >= 2)
            {
                continue;
            }

            roleEnemy.buildingScore bdScore = new roleEnemy.buildingScore();
            bdScore.bdInfo = buildings.buildingsService[i];
            bdScore.score = caculateBuildingScore(bdScore.bdInfo);

            scores.Add(bdScore);
        }

        if (scores.Count > 0)
        {
            // Shuffling before the sort varies the order of equal scores; the entry first after
            // sorting is returned.
            utilityFunc.randomObjecArrayList<roleEnemy.buildingScore>(ref scores, 0);
            scores.Sort(new roleEnemy.buildingScoreComparer());

            finalBd = (scores[0] as roleEnemy.buildingScore).bdInfo;
        }

        return finalBd;
    }
}
