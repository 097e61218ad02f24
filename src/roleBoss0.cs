/*
 * Drives one boss opponent each frame by dispatching on its current action step to the turn AI,
 * move finish, path choice, negotiation or special-skill handlers. At turn start it either replays
 * a locked dice value, casts its special skill when losing with at least 100 skill points and a
 * contested path, or falls back to the shared enemy logic. While the SPEC5 skill check holds,
 * finishing a move on its own non-special building below level 2 upgrades that building for free
 * and clears the MOVE card flag.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Investor Wars/Game/roles/roleBoss0")]
public class roleBoss0 : roleEnemy
{
    private List<int> m_specialCardList = new List<int>();

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update()
    {
        // Only the steps listed below get boss-specific handling; any other step leaves this frame
        // to onUpdate alone.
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
            case ROLE_ACT_STEP.ROLE_ON_NEGOTIATION:
                onNegotiation();
                break;
            case ROLE_ACT_STEP.ROLE_ON_SPECIAL_SKILL:
                runSpecialSkillResult();
                break;
        }	
	}

    /// <summary>
    /// When SPEC5 is active and the role stands on its own non-SPEC building below level 2, a free
    /// upgrade replaces the normal landing handling. Example: an own level-1 shop is upgraded,
    /// while a level-2 shop or another role's tile goes to the base move finish.
    /// </summary>
    protected override void runMoveFinish()
    {
        bool fClear = false;

        if (checkIsSpecialSkillOn(CHARACTER_IDX.SPEC5) == true)
        {
            if (curBlock.owner == this && curBlock.buildingCtrlOnBlk != null
                && curBlock.buildingCtrlOnBlk.info.type != BUILDING_TYPE.SPEC
                && curBlock.buildingCtrlOnBlk.curLevel < 2)
            {
                globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("使用《不擇手段》免費擴建一層", 1.7f);

                curActRole.curBlock.upgradeBuilding(true);
                fClear = true;

                // Clears the MOVE flag that runSpecialSkillResult set, so move cards count as
                // unused again.
                usedTypeFlagRemove(TRICK_CARD_TYPE.MOVE);

                // Moving off ROLE_MOVE_FINISH matters because Update has no case for
                // ROLE_ACT_STEP_MAX, so this method is not re-entered on the next frame.
                setActStep(ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);
            }
        }

        if(!fClear)
        {
            base.runMoveFinish();
        }
    }

    public override void onStart()
    {
        base.onStart();

        m_roleType = ROLE_TYPE.ENEMY;
    }

    public override void onSpeakFinish(int speakIdx)
    {
        if (speakIdx == 0)
        {

        }
    }

    protected override void runSpecialSkillResult()
    {
        // Marks the skill active, flags MOVE cards as used, drops any locked step value and spends
        // every skill point, then continues straight into the pre-move choice.
        m_isSpecialSkillOn = true;

        usedTypeFlagAdd(TRICK_CARD_TYPE.MOVE);
        stepLock = -1;
        specialSkillPt = 0;

        runSelectBeforeMove();
    }

    /// <summary>
    /// The turn number is ignored; every turn goes through the same pre-move choice.
    /// </summary>
    public override void runBossAIByTurn(int curTurn)
    {
        runSelectBeforeMove();
    }

    /// <summary>
    /// Picks the first path from beginPathFind(6, false) that is contested: fewer than 3 empty
    /// tiles (unowned normal tiles or non-normal tiles) and more buildings of the other role or
    /// system role than of this boss. m_curPathSelected ends as that path's index, or -1 when cash
    /// is under 350 or no path qualifies.
    /// </summary>
    protected override bool tryCastSpecialSkill()
    {
        if (cash < 350)
        {
            m_curPathSelected = -1;
            return false;
        }

        beginPathFind(6, false);

        m_curPathSelected = 0;

        int numerator;
        int denominator;
        int totalEmpty;

        foreach (List<tileBlock> onePath in m_allMovePath)
        {
            numerator = 0;
            denominator = 0;
            totalEmpty = 0;
            foreach (tileBlock oneBlk in onePath)
            {
                if (oneBlk.blockType == BLOCK_TYPE.BT_NORMAL)
                {
                    if (oneBlk.owner == null)
                    {
                        ++totalEmpty;
                        continue;
                    }
                    if (oneBlk.buildingCtrlOnBlk != null)
                    {
                        if (oneBlk.owner == otherRole || oneBlk.owner == globalObject.Instance.mainGameLogic.systemRole)
                        {
                            ++numerator;
                        }
                        else if (oneBlk.owner == this)
                        {
                            ++denominator;
                        }
                    }
                }
                else
                {
                    ++totalEmpty;
                }
            }
            // Example: 2 empty tiles, 3 opposing buildings and 1 own building give 2 < 3 and 3 >
            // 1, so this path wins; 3 empty tiles reject a path whatever its buildings.
            if (totalEmpty < 3 && numerator > denominator)
            {
                return true;
            }
            ++m_curPathSelected;
        }

        m_curPathSelected = -1;
        return false;
    }

    protected override void runSelectBeforeMove(bool isNoUseCard = false)
    {
        bool fCastedSpecialSkill = false;

        // A pending locked step value on the acting role replaces the dice roll: one throw with
        // none stopped is set up, onDiceStop receives that value, and the lock is cleared so it
        // applies once.
        if (roleBase.curActRole.stepLock != -1)
        {
            globalObject.Instance.mainGameLogic.diceThrowCnts = 1;
            globalObject.Instance.mainGameLogic.diceStopCnts = 0;

            globalObject.Instance.mainGameLogic.SendMessage("onDiceStop", roleBase.curActRole.stepLock, SendMessageOptions.DontRequireReceiver);
            roleBase.curActRole.stepLock = -1;
            return;
        }

        //try special skill
        if (isLose() && specialSkillPt >= 100)
        {
            // Only a losing boss with at least 100 skill points tries the skill; otherwise, or
            // when no path qualifies, the base enemy choice runs.
            fCastedSpecialSkill = tryCastSpecialSkill();
        }

        if (fCastedSpecialSkill == false)
        {
            base.runSelectBeforeMove();
        }
        else
        {
            enemyCastSpecialSkill();
        }
    }

    //choose a building to buy
    protected override buildingInfo decideBuilding()
    {
        return base.decideBuilding();
    }
}
