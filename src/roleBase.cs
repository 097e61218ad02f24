/*
 * Models one participant on a tile board as a Unity component: it holds cash and skill points in
 * encryptionValue wrappers, the tiles and buildings it owns, building counts per modal, per type
 * and per street, and active destiny and trick effects keyed by serial number with remaining
 * rounds. Per-frame motion runs through onUpdate, which dispatches on m_actStep to runMove,
 * runDirectMove, runKidnapped or runKidnappedBack, each advancing through m_subStep phases gated
 * by Time.time deadlines or by tween landing callbacks. A normal move goes beginPathFind, which
 * fills m_allMovePath, then curPathSelected, then moveTo, and ends by notifying the main game
 * logic through SendMessage. Many property setters write through setRoleSaveData, which mirrors a
 * string dictionary into game save data under the role's order, and setRoleLastStateInGame reads
 * those same keys back after loadRoleSaveData. Building bookkeeping in updateOwnBlock and
 * removeOwnBuilding feeds the chain and affiliate combo checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Investor Wars/Game/roles/roleBase")]
public class roleBase : MonoBehaviour
{
    /// <summary>
    /// Used in runMove as the per-second limit in radians for Vector3.RotateTowards, so the turn
    /// per frame is Time.deltaTime * 40; at 60 frames per second that is about 0.67 rad, so most
    /// turns finish within a few frames.
    /// </summary>
    private const float m_rotateSpeed = 40f;

    /// <summary>
    /// Shared by every role. The curActRole property stores the GameObject and resolves roleBase on
    /// each read, and setRoleLastStateInGame compares against it to decide whether this role must
    /// resume an interrupted turn.
    /// </summary>
    private static GameObject m_curActRole;

    public VoidDelegate onControlUIVisible;

    /// <summary>
    /// Found by scene path in onStart, so every role holds the same hit object; playCardEffectOn
    /// reparents it to whichever role is being shown, taking it away from any other role.
    /// </summary>
    protected GameObject m_cardHit;

    protected GameObject m_cardGuard;

    /// <summary>
    /// Added to the skill award in runMove's final phase when special skill 7 or 1006 is on,
    /// together with a landing bonus of 5; this class adds to it but never resets it.
    /// </summary>
    public int passSkillAdd;

    /// <summary>
    /// Added to the cash award in the same payout as passSkillAdd, after +100 for a USER role or
    /// +50 otherwise; this class also never resets it.
    /// </summary>
    public int passCashAdd;

    /// <summary>
    /// Read every frame by onUpdate; ROLE_ACT_STEP_MAX serves as the idle value that makes onUpdate
    /// run none of the step routines.
    /// </summary>
    protected ROLE_ACT_STEP m_actStep;

    /// <summary>
    /// Phase index inside the current act step; setActStep resets it to 0 for the stepping states
    /// and each run routine advances it.
    /// </summary>
    protected int m_subStep;

    /// <summary>
    /// Absolute Time.time deadline; a phase that checks it waits until Time.time passes this value.
    /// </summary>
    protected float m_nextSubStepTimer;

    protected ROLE_TYPE m_roleType;

    protected tileBlock m_curBlock;

    protected Vector3 m_moveDirection;

    /// <summary>
    /// Candidate paths built by beginPathFind; each list holds the tiles in walking order,
    /// excluding the tile the role stands on. pathCnts and allMovePath expose the same live list.
    /// </summary>
    protected List<List<tileBlock>> m_allMovePath;

    /// <summary>
    /// Points at the chosen entry of m_allMovePath, not a copy, so runMove's RemoveAt(0) also
    /// empties that entry as the role walks.
    /// </summary>
    protected List<tileBlock> m_selectMovePath;

    /// <summary>
    /// Tiles reached on exactly the final step of some candidate path; the same tile may appear
    /// more than once when several paths end on it.
    /// </summary>
    protected ArrayList m_destTileMove;

    /// <summary>
    /// Becomes part of every save key ("curBlockIdx" + order, "roleRoration" + order, and the
    /// "role" group in setRoleSaveData), so it must be set before any saving call; Start sets it to
    /// -1.
    /// </summary>
    protected int m_order;

    protected List<tileBlock> m_ownBlocksArr;

    protected List<buildingCtrl> m_ownBuildingsArr;

    /// <summary>
    /// Cash lives inside an encryptionValue and is read and written only through encInt; the cash
    /// property also saves it.
    /// </summary>
    protected encryptionValue m_cash;

    protected encryptionValue m_skillPoint;

    protected encryptionValue m_landEstate;

    protected encryptionValue m_buildingEstate;

    protected int m_bonusPt;

    protected int m_totalEarnCurWeek;

    protected int m_totalSpendCurMonth;

    protected List<card> m_cardsOwn;

    protected int m_curPathSelected;

    protected int m_curRankInGame;

    protected string m_nickname;

    protected int m_restTimes;

    protected int m_restPassTimes;

    protected bool m_isFirstRoundRest;

    /// <summary>
    /// init sets this to -1 and the stepLock setter saves it; it is restored by
    /// setRoleLastStateInGame.
    /// </summary>
    protected int m_stepLock;

    /// <summary>
    /// Step count passed to the latest beginPathFind.
    /// </summary>
    protected uint m_curFSCnts;

    /// <summary>
    /// init sets this to -1 and specDiceMutiple to 1; both setters save their values.
    /// </summary>
    protected int m_specDiceCnts;

    protected float m_specDiceMutiple;

    protected bool m_canSelect2AtkCards;

    protected int m_atkCardSelectCnts;

    /// <summary>
    /// Target tile of a direct move, chosen in driectMoveRoleTo and consumed by runDirectMove.
    /// </summary>
    protected tileBlock m_tileDirectMoveTo;

    /// <summary>
    /// When true, runDirectMove ends by asking the main logic for setRoleRest instead of
    /// ON_ROLE_MOVE_FINISH.
    /// </summary>
    protected bool m_isRestAfterDirectMove;

    protected bool m_isInJail;

    protected roleBase m_otherRole;

    protected TRICK_CARD_TYPE m_cardTypeFlag;

    protected bool m_isStrikeBack;

    protected int m_returnBackSno;

    protected bool m_isAfterMove;

    /// <summary>
    /// True while the role is lifted off the board. driectMoveRoleTo, runKidnapped and a kidnapped
    /// restore set it; onRoleLand, called when the drop tween finishes, clears it, and
    /// runDirectMove and runKidnappedBack wait for that before snapping onto the tile.
    /// </summary>
    protected bool m_isTakeOff;

    protected bool m_isMeteor;

    protected bool m_isKidnapped;

    /// <summary>
    /// Set during path search when any explored tile on any candidate path is the start tile, so it
    /// can be true even if the path later chosen avoids that tile.
    /// </summary>
    protected bool m_isPathPassStart;

    /// <summary>
    /// Same rule as m_isPathPassStart, for the jail tile.
    /// </summary>
    protected bool m_isPathPassJail;

    protected bool m_isIndemnity;

    protected bool m_isInsurance;

    /// <summary>
    /// Path length recorded when runMove starts; the per-step cash effects multiply it by 30.
    /// </summary>
    protected int m_totalMoveFootStep;

    protected uint m_totalIncomeStack;

    protected uint m_totalSpendStack;

    protected characterInfo m_characterInfo;

    protected int m_specialSkillPt;

    protected bool m_isSpecialSkillOn;

    /// <summary>
    /// Set by moveTo when the chosen path's first tile is one of the current tile's pre-blocks,
    /// meaning the role walks backward.
    /// </summary>
    protected bool m_isBackMove;

    protected bool m_isSpecialSkillFlag;

    protected SSkillDiscountInfo m_curSSkillDiscountInfo;

    /// <summary>
    /// Absolute Time.time at which m_nextStepAfterDelay is applied; 0 means no delayed step is
    /// pending.
    /// </summary>
    protected float m_delaySetStepTimer;

    protected ROLE_ACT_STEP m_nextStepAfterDelay;

    protected BUILDING_TYPE m_bdTypeLimit;

    protected int m_passStartTileTimes;

    protected int m_maxIncomeAWeek;

    protected int m_negotiationCnts;

    /// <summary>
    /// Counts distinct modals per building type, not buildings: it only rises when a modal is owned
    /// for the first time and only falls when a modal's count reaches zero.
    /// </summary>
    protected Dictionary<BUILDING_TYPE, int> m_eachBuildingTypeCnts;

    /// <summary>
    /// Number of owned buildings per modal; a modal is removed from the map when its count drops to
    /// 0, so ContainsKey means at least one is owned.
    /// </summary>
    protected Dictionary<string, int> m_eachBuildingCnts;

    /// <summary>
    /// onStart allocates 99 street slots and leaves each one null.
    /// </summary>
    protected Dictionary<BUILDING_TYPE, int>[] m_eachBuildingTypeCntsInStreet;

    protected Dictionary<string, int>[] m_roleOwnEachBuildingCntsInStreet;

    /// <summary>
    /// Number of owned buildings per type, indexed by (int)BUILDING_TYPE across 6 slots.
    /// </summary>
    protected int[] m_eachBuildingCntsInType;

    /// <summary>
    /// Active destiny effects keyed by serial number; checkCardEffect counts their rounds down and
    /// setRoleLastStateInGame rebuilds them from "destiny" + serial keys.
    /// </summary>
    protected Dictionary<int, destinyInfo> m_destinyEffects;

    /// <summary>
    /// Active trick effects keyed by serial number, counted down like destiny effects and saved
    /// under "trick" + serial.
    /// </summary>
    protected Dictionary<int, trickCardInfo> m_trickEffects;

    /// <summary>
    /// Per street, the combo flags attached to each building type; onStart gives all 99 streets an
    /// empty dictionary so lookups never hit null.
    /// </summary>
    protected Dictionary<BUILDING_TYPE, PROFIT_COMBO_FLAG>[] m_comboFlagBdTypeInEachStreet;

    /// <summary>
    /// Combo bits per street; checkBuildingAffiliates sets and clears the FLAG_AFFILIATES bit here.
    /// </summary>
    protected PROFIT_COMBO_FLAG[] m_comboFlagInEachStreet;

    /// <summary>
    /// Indexed by (int)BUILDING_TYPE across 6 slots, as is m_hasUpstreamSupport.
    /// </summary>
    protected bool[] m_monopoly;

    protected bool[] m_hasUpstreamSupport;

    /// <summary>
    /// String copy of the role's persistent state; every change is pushed whole into game save
    /// data, and loadRoleSaveData replaces it wholesale.
    /// </summary>
    protected Dictionary<string, string> m_roleSaveData;

    /// <summary>
    /// Set to true when any chain first forms in checkBuildingChains; nothing in this class clears
    /// it.
    /// </summary>
    protected bool m_isAnyChain;

    public static List<roleBase> allRoleArr;

    /// <summary>
    /// Suffix letters for duplicate building names: the first copy of a modal gets A, the second B,
    /// so the table covers 26 copies of one modal.
    /// </summary>
    private string[] m_orderChar = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

    /// <summary>
    /// Runs onStart first, so a subclass override also runs here; the assignments after it then
    /// overwrite order, role type, nickname and character info with these defaults.
    /// </summary>
    private void Start()
    {
        onStart();
        m_order = -1;
        m_roleType = ROLE_TYPE.NPC;
        nickname = "銀行";
        m_characterInfo = enemys.infos[0];
    }

    private void Update()
    {
    }

    /// <summary>
    /// Allocates every collection and value wrapper that the other methods use, so it must run
    /// before any bookkeeping, path search or setRoleSaveData call. It also faces the role along +Z
    /// and prepares the shared card-effect objects.
    /// </summary>
    public virtual void onStart()
    {
        m_bdTypeLimit = BUILDING_TYPE.ALL;
        m_ownBlocksArr = new List<tileBlock>();
        m_ownBuildingsArr = new List<buildingCtrl>();
        m_cardsOwn = new List<card>();
        m_monopoly = new bool[6];
        m_hasUpstreamSupport = new bool[6];
        m_moveDirection = Vector3.forward;
        base.transform.rotation = Quaternion.LookRotation(m_moveDirection);
        m_eachBuildingTypeCnts = new Dictionary<BUILDING_TYPE, int>();
        m_eachBuildingCnts = new Dictionary<string, int>();
        m_destinyEffects = new Dictionary<int, destinyInfo>();
        m_trickEffects = new Dictionary<int, trickCardInfo>();
        m_eachBuildingCntsInType = new int[6];
        // 99 street slots are allocated; any street index passed to the per-street methods must be
        // below 99.
        m_eachBuildingTypeCntsInStreet = new Dictionary<BUILDING_TYPE, int>[99];
        m_roleOwnEachBuildingCntsInStreet = new Dictionary<string, int>[99];
        m_comboFlagInEachStreet = new PROFIT_COMBO_FLAG[99];
        for (int i = 0; i < m_comboFlagInEachStreet.Length; i++)
        {
            m_comboFlagInEachStreet[i] = PROFIT_COMBO_FLAG.FLAG_NONE;
        }

        m_comboFlagBdTypeInEachStreet = new Dictionary<BUILDING_TYPE, PROFIT_COMBO_FLAG>[99];
        for (int j = 0; j < m_comboFlagBdTypeInEachStreet.Length; j++)
        {
            m_comboFlagBdTypeInEachStreet[j] = new Dictionary<BUILDING_TYPE, PROFIT_COMBO_FLAG>();
        }

        // Both lookups go through GameObject.Find, which returns a single object, so all roles
        // share the same hit and guard effects.
        m_cardHit = GameObject.Find("gameMain/commonGO/card_effect_on_role").transform.FindChild("hit").gameObject;
        m_cardGuard = GameObject.Find("gameMain/commonGO/card_effect_on_role").transform.FindChild("guard").gameObject;
        Transform effectTransform = m_cardHit.transform.FindChild("card_attack_hit");
        // Sets playback speed to 5 on the effect root and its direct children only; foreach over a
        // Transform visits direct children, so deeper particle systems keep their own speed.
        effectTransform.GetComponent<ParticleSystem>().playbackSpeed = 5f;
        foreach (Transform child in effectTransform)
        {
            child.GetComponent<ParticleSystem>().playbackSpeed = 5f;
        }

        effectTransform = m_cardGuard.transform.FindChild("card_attack_guarded");
        effectTransform.GetComponent<ParticleSystem>().playbackSpeed = 5f;
        foreach (Transform child in effectTransform)
        {
            child.GetComponent<ParticleSystem>().playbackSpeed = 5f;
        }

        // Hidden until playCardEffectOn shows one of them.
        NGUITools.SetActive(m_cardHit, false);
        NGUITools.SetActive(m_cardGuard, false);
        m_roleSaveData = new Dictionary<string, string>();
        m_cash = new encryptionValue(0);
        m_skillPoint = new encryptionValue(0);
        m_landEstate = new encryptionValue(0);
        m_buildingEstate = new encryptionValue(0);
    }

    /// <summary>
    /// Steps without a case here, such as ROLE_WAIT_SELECT_BEFORE or ROLE_ACT_STEP_MAX, run nothing
    /// per frame. After dispatch it applies any delayed step scheduled by delaySetActStep.
    /// </summary>
    protected virtual void onUpdate()
    {
        switch (m_actStep)
        {
            case ROLE_ACT_STEP.ROLE_MOVE:
                runMove();
                break;
            case ROLE_ACT_STEP.ROLE_DIRECT_MOVE:
                runDirectMove();
                break;
            case ROLE_ACT_STEP.ROLE_KIDNAPPED:
                runKidnapped();
                break;
            case ROLE_ACT_STEP.ROLE_KIDNAPPED_BACK:
                runKidnappedBack();
                break;
        }

        // The timer is cleared before setActStep runs, so an override of setActStep can schedule a
        // new delay without it being wiped.
        if (m_delaySetStepTimer != 0f && Time.time > m_delaySetStepTimer)
        {
            m_delaySetStepTimer = 0f;
            setActStep(m_nextStepAfterDelay);
        }
    }

    /// <summary>
    /// Does nothing in teach mode. A null value deletes the key, any other value inserts or
    /// overwrites it, and the whole dictionary is then pushed to save data under the "role" group
    /// and this role's order. For example, setRoleSaveData("cash", "500") stores "500" and rewrites
    /// the full role record.
    /// </summary>
    public void setRoleSaveData(string key, string value)
    {
        if (globalObject.isTeachMode)
        {
            return;
        }

        if (value == null)
        {
            if (m_roleSaveData.ContainsKey(key))
            {
                m_roleSaveData.Remove(key);
            }
        }
        else if (m_roleSaveData.ContainsKey(key))
        {
            m_roleSaveData[key] = value;
        }
        else
        {
            m_roleSaveData.Add(key, value);
        }

        // Runs even when nothing changed, which setRoleLastStateInGame uses with an empty key and
        // a null value to force a full write.
        gameScnLogic.setGameSaveData("role", m_order.ToString(), m_roleSaveData);
    }

    /// <summary>
    /// Base version only enters ROLE_ON_SPECIAL_SKILL, which setActStep uses to reset the phase and
    /// timer.
    /// </summary>
    public virtual void runRoleSpecialSkillResult()
    {
        setActStep(ROLE_ACT_STEP.ROLE_ON_SPECIAL_SKILL);
    }

    /// <summary>
    /// Consumes the special skill flag through its setter, which also saves it, stores the discount
    /// info, removes the skill icon and shows a tip. The base onUpdate and setActStep have no case
    /// for ROLE_RUN_SKILL_DISCOUNT.
    /// </summary>
    public void runSSkillDiscount(SSkillDiscountInfo curSSkillDiscountInfo)
    {
        isSpecialSkillFlag = false;
        m_curSSkillDiscountInfo = curSSkillDiscountInfo;
        globalObject.Instance.mainGameLogic.removeBuffIcon(this, ICON_TYPE.SPECIIALSKILL, 99999);
        globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("擲骰決定折扣數", 1.7f, 0, 0);
        setActStep(ROLE_ACT_STEP.ROLE_RUN_SKILL_DISCOUNT);
    }

    protected virtual void onDiceStop(int dicePt)
    {
    }

    /// <summary>
    /// True when trick effect 2022 or 2006 is active on this role, or when a MANAGE card was
    /// already used, per the used-type flag bits.
    /// </summary>
    public bool isDisableManageCard()
    {
        if (trickEffects.ContainsKey(2022))
        {
            return true;
        }

        if (trickEffects.ContainsKey(2006))
        {
            return true;
        }

        if (usedTypeFlagCheck(TRICK_CARD_TYPE.MANAGE))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when any of the listed trick effects is active on this role, or when a MOVE card was
    /// already used.
    /// </summary>
    public bool isDisableMoveCard()
    {
        if (trickEffects.ContainsKey(2022))
        {
            return true;
        }

        if (trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE))
        {
            return true;
        }

        if (trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY))
        {
            return true;
        }

        if (trickEffects.ContainsKey(2012))
        {
            return true;
        }

        if (usedTypeFlagCheck(TRICK_CARD_TYPE.MOVE))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Resets per-game state through the property setters, most of which also write save keys.
    /// order is assigned first because every setRoleSaveData call builds its save key from it. It
    /// ends with setStopBlock, which places the role on curBlk and saves the tile index and
    /// rotation.
    /// </summary>
    public void init(int iorder, tileBlock curBlk)
    {
        order = iorder;
        cash = 0;
        skillPoint = 0;
        stepLock = -1;
        specDiceCnts = -1;
        specDiceMutiple = 1f;
        restTimes = 0;
        restPassTimes = 0;
        isFirstRoundRest = false;
        isInJail = false;
        isAfterMove = false;
        isMeteor = false;
        specialSkillPt = 0;
        negotiationCnts = 0;
        isSpecialSkillFlag = false;
        m_isKidnapped = false;
        setRoleSaveData("isKidnapped", m_isKidnapped.ToString());
        setRoleSaveData("actStep", "0");
        setStopBlock(curBlk);
    }

    /// <summary>
    /// Restores a role from m_roleSaveData, which loadRoleSaveData must have filled, plus
    /// PlayerPrefs, which hold the tile index, rotation and dice total. Missing keys keep the
    /// values the fields already have. The current active role also resumes its turn at the saved
    /// act step. The method expects the destiny and trick dictionaries to be empty, because
    /// Dictionary.Add throws on a serial that is already present.
    /// </summary>
    public void setRoleLastStateInGame()
    {
        // A missing index falls back to 0, the first tile in tileBlock.allTileList.
        Transform transform = tileBlock.allTileList[PlayerPrefs.GetInt("curBlockIdx" + m_order, 0)];
        base.transform.rotation = Quaternion.Euler(PlayerPrefsX.GetVector3("roleRoration" + m_order));
        // isSave is false so restoring the position does not immediately overwrite the saved index
        // and rotation.
        setStopBlock(transform.GetComponent<tileBlock>(), false);
        if (m_roleSaveData.ContainsKey("specDiceCnts"))
        {
            m_specDiceCnts = Convert.ToInt32(m_roleSaveData["specDiceCnts"]);
        }

        if (m_roleSaveData.ContainsKey("specDiceMutiple"))
        {
            m_specDiceMutiple = Convert.ToSingle(m_roleSaveData["specDiceMutiple"]);
        }

        if (m_roleSaveData.ContainsKey("cash"))
        {
            m_cash.encInt = Convert.ToInt32(m_roleSaveData["cash"]);
        }

        if (m_roleSaveData.ContainsKey("skillPoint"))
        {
            m_skillPoint.encInt = Convert.ToInt32(m_roleSaveData["skillPoint"]);
        }

        if (m_roleSaveData.ContainsKey("restTimes"))
        {
            m_restTimes = Convert.ToInt32(m_roleSaveData["restTimes"]);
        }

        if (m_roleSaveData.ContainsKey("restPassTimes"))
        {
            m_restPassTimes = Convert.ToInt32(m_roleSaveData["restPassTimes"]);
        }

        if (m_roleSaveData.ContainsKey("isFirstRoundRest"))
        {
            m_isFirstRoundRest = Convert.ToBoolean(m_roleSaveData["isFirstRoundRest"]);
        }

        if (m_roleSaveData.ContainsKey("stepLock"))
        {
            m_stepLock = Convert.ToInt32(m_roleSaveData["stepLock"]);
        }

        if (m_roleSaveData.ContainsKey("isInJail"))
        {
            m_isInJail = Convert.ToBoolean(m_roleSaveData["isInJail"]);
        }

        // Same (-0.5, 0, -0.5) offset from the tile that runDirectMove uses when it lands a jailed
        // role.
        if (m_isInJail)
        {
            base.transform.position = transform.localPosition + new Vector3(-0.5f, 0f, -0.5f);
        }

        if (m_roleSaveData.ContainsKey("isAfterMove"))
        {
            m_isAfterMove = Convert.ToBoolean(m_roleSaveData["isAfterMove"]);
        }

        if (m_roleSaveData.ContainsKey("isMeteor"))
        {
            m_isMeteor = Convert.ToBoolean(m_roleSaveData["isMeteor"]);
        }

        if (m_roleSaveData.ContainsKey("isKidnapped"))
        {
            m_isKidnapped = Convert.ToBoolean(m_roleSaveData["isKidnapped"]);
        }

        if (m_roleSaveData.ContainsKey("specialSkillPt"))
        {
            m_specialSkillPt = Convert.ToInt32(m_roleSaveData["specialSkillPt"]);
        }

        if (m_roleSaveData.ContainsKey("isSpecialSkillFlag"))
        {
            m_isSpecialSkillFlag = Convert.ToBoolean(m_roleSaveData["isSpecialSkillFlag"]);
        }

        if (m_isSpecialSkillFlag)
        {
            globalObject.Instance.mainGameLogic.addBuffIcon<object>(this, ICON_TYPE.SPECIIALSKILL, null);
        }

        if (m_roleSaveData.ContainsKey("cardTypeFlag"))
        {
            m_cardTypeFlag = (TRICK_CARD_TYPE)Convert.ToInt32(m_roleSaveData["cardTypeFlag"]);
        }

        // Runs after the jail placement, so a kidnapped role ends 10 units above the tile whatever
        // its jail state. m_isTakeOff makes cameraFocusOn aim at the tile instead of the lifted
        // role.
        if (m_isKidnapped)
        {
            base.transform.position = transform.localPosition + new Vector3(0f, 10f, 0f);
            m_isTakeOff = true;
        }

        if (this == curActRole)
        {
            string savedActStep = "0";
            if (m_roleSaveData.ContainsKey("actStep"))
            {
                savedActStep = m_roleSaveData["actStep"];
            }

            // "0" restarts the round, "1" replays the dice result from PlayerPrefs (-1 if none
            // saved), "2" continues after the move, and "3" passes to the next role after 0.3 s;
            // any other value resumes nothing.
            switch (savedActStep)
            {
                case "0":
                    isAfterMove = false;
                    globalObject.Instance.mainGameLogic.cameraZoomin(-1);
                    globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 0f);
                    break;
                case "1":
                    globalObject.Instance.mainGameLogic.cameraZoomin(-1);
                    globalObject.Instance.mainGameLogic.runDiceResult(PlayerPrefs.GetInt("gameDiceTotalPt", -1));
                    break;
                case "2":
                    globalObject.Instance.mainGameLogic.cameraZoomin(-1);
                    globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 0f);
                    break;
                case "3":
                    globalObject.Instance.mainGameLogic.cameraZoomin(-1);
                    globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.NEXT_ROLE, 0.3f);
                    break;
            }
        }

        // The hand is emptied before reloading so that cards are not doubled; only save slots
        // "cardsOwn0" to "cardsOwn7" are read, so at most 8 cards come back.
        m_cardsOwn = new List<card>();
        for (int i = 0; i < 8; i++)
        {
            if (m_roleSaveData.ContainsKey("cardsOwn" + i))
            {
                globalObject.Instance.mainGameLogic.roleAddCard(this, Convert.ToInt32(m_roleSaveData["cardsOwn" + i]));
            }
        }

        // Each known destiny card with a saved key is cloned with its saved remaining rounds,
        // registered under its serial number and given a buff icon.
        foreach (destinyInfo destinyCard in destinyCards.infos)
        {
            if (m_roleSaveData.ContainsKey("destiny" + destinyCard.serNum))
            {
                destinyInfo destinyInfo = new destinyInfo(destinyCard);
                destinyInfo.effectRnds = Convert.ToInt32(m_roleSaveData["destiny" + destinyCard.serNum]);
                m_destinyEffects.Add(destinyCard.serNum, destinyInfo);
                globalObject.Instance.mainGameLogic.addBuffIcon(this, ICON_TYPE.DESTINY, destinyInfo);
            }
        }

        foreach (KeyValuePair<int, trickCardInfo> trickCard in trickCardInfo.allTrickCardsDictionary)
        {
            if (m_roleSaveData.ContainsKey("trick" + trickCard.Value.serNum))
            {
                trickCardInfo trickCardInfo = new trickCardInfo(trickCard.Value);
                trickCardInfo.effectRnds = Convert.ToInt32(m_roleSaveData["trick" + trickCard.Value.serNum]);
                m_trickEffects.Add(trickCard.Value.serNum, trickCardInfo);
                globalObject.Instance.mainGameLogic.addBuffIcon(this, ICON_TYPE.TRICK, trickCardInfo);
            }
        }

        // The empty key is not a stored entry, so nothing is removed; the call only forces a full
        // save of the restored dictionary.
        setRoleSaveData(string.Empty, null);
        debugWG.outPut("setRole" + m_order + "LastStateInGame end");
    }

    /// <summary>
    /// Replaces the dictionary with the ToString form of every value, so each value must be
    /// non-null; for example, a boxed true becomes "True", which Convert.ToBoolean later accepts.
    /// </summary>
    public void loadRoleSaveData(Dictionary<string, object> saveDataDic)
    {
        m_roleSaveData = new Dictionary<string, string>();
        foreach (KeyValuePair<string, object> item in saveDataDic)
        {
            m_roleSaveData.Add(item.Key, item.Value.ToString());
        }
    }

    /// <summary>
    /// Shows this role's buff icons again for every destiny and trick effect attached to its
    /// buildings.
    /// </summary>
    public void reAddAllBuildingBufIcon()
    {
        foreach (buildingCtrl item in ownBuildingsArr)
        {
            foreach (KeyValuePair<int, destinyInfo> destinyEffect in item.destinyEffects)
            {
                globalObject.Instance.mainGameLogic.addBuffIcon(this, ICON_TYPE.DESTINY, destinyEffect.Value);
            }

            foreach (KeyValuePair<int, trickCardInfo> trickEffect in item.trickEffects)
            {
                globalObject.Instance.mainGameLogic.addBuffIcon(this, ICON_TYPE.TRICK, trickEffect.Value);
            }
        }
    }

    /// <summary>
    /// Counts down the effects of one card type by a round. An effect with rounds between 1 and
    /// 99998 loses one, and reaching 0 deletes its save key and queues it for removal. Rounds of 0
    /// or 99999 and above are re-saved unchanged. For example, 3 becomes 2 and is saved as "2",
    /// while 1 becomes 0 and expires.
    /// </summary>
    public void checkCardEffect(CARD_TYPE cdType)
    {
        switch (cdType)
        {
            case CARD_TYPE.DESTINY:
            {
                List<int> expiredDestinies = new List<int>();
                foreach (KeyValuePair<int, destinyInfo> destinyEffect in destinyEffects)
                {
                    if (destinyEffect.Value.effectRnds > 0 && destinyEffect.Value.effectRnds < 99999)
                    {
                        destinyInfo effect = destinyEffect.Value;
                        int remainRnds = effect.effectRnds - 1;
                        effect.effectRnds = remainRnds;
                        if (remainRnds == 0)
                        {
                            expiredDestinies.Add(destinyEffect.Key);
                            setRoleSaveData("destiny" + destinyEffect.Key, null);
                        }
                        else
                        {
                            setRoleSaveData("destiny" + destinyEffect.Key, destinyEffect.Value.effectRnds.ToString());
                        }
                    }
                    else
                    {
                        setRoleSaveData("destiny" + destinyEffect.Key, destinyEffect.Value.effectRnds.ToString());
                    }

                    if (destinyEffect.Value.effectRnds > 0)
                    {
                        debugWG.outPut("命運:" + destinyEffect.Value.title + " 作用於 " + nickname + ",效果剩餘 " + destinyEffect.Value.effectRnds + " 回合");
                    }
                }

                // Removal is deferred to this second loop because changing a Dictionary while
                // enumerating it throws InvalidOperationException.
                foreach (int serNum in expiredDestinies)
                {
                    // Expired MATCH_STICK_MAN and METEOR entries are dropped from the dictionary
                    // but keep their buff icons.
                    if (serNum != DESTINY_TYPE.MATCH_STICK_MAN && serNum != DESTINY_TYPE.METEOR)
                    {
                        globalObject.Instance.mainGameLogic.removeBuffIcon(this, ICON_TYPE.DESTINY, serNum);
                    }

                    destinyEffects.Remove(serNum);
                }

                break;
            }
            case CARD_TYPE.TRICK:
            {
                List<int> expiredTricks = new List<int>();
                foreach (KeyValuePair<int, trickCardInfo> trickEffect in trickEffects)
                {
                    if (trickEffect.Value.effectRnds > 0 && trickEffect.Value.effectRnds < 99999)
                    {
                        trickCardInfo effect = trickEffect.Value;
                        int remainRnds = effect.effectRnds - 1;
                        effect.effectRnds = remainRnds;
                        if (remainRnds == 0)
                        {
                            expiredTricks.Add(trickEffect.Key);
                            setRoleSaveData("trick" + trickEffect.Key, null);
                        }
                        else
                        {
                            setRoleSaveData("trick" + trickEffect.Key, trickEffect.Value.effectRnds.ToString());
                        }
                    }
                    else
                    {
                        setRoleSaveData("trick" + trickEffect.Key, trickEffect.Value.effectRnds.ToString());
                    }

                    if (trickEffect.Value.effectRnds > 0)
                    {
                        debugWG.outPut("卡片:" + trickEffect.Value.title + " 作用於 " + nickname + ",效果剩餘 " + trickEffect.Value.effectRnds + " 回合");
                    }

                    // Every trick effect counts another passed round on each call, including ones
                    // that do not count down.
                    trickEffect.Value.passRnds++;
                }

                // Each expired trick loses its icon and gets an end tip before it is removed.
                foreach (int serNum in expiredTricks)
                {
                    globalObject.Instance.mainGameLogic.removeBuffIcon(this, ICON_TYPE.TRICK, serNum);
                    globalObject.Instance.mainGameLogic.trickcardlogic.setEndTip(serNum, this);
                    trickEffects.Remove(serNum);
                }

                break;
            }
        }
    }

    /// <summary>
    /// curBlk must be non-null. isSave false skips writing the tile index and rotation, as the
    /// restore path needs; isDirectMove is passed on to the tile's setRoleOnBlock.
    /// </summary>
    public void setStopBlock(tileBlock curBlk, bool isSave = true, bool isDirectMove = false)
    {
        m_curBlock = curBlk;
        if (isSave)
        {
            globalObject.setSaveData("curBlockIdx" + m_order, m_curBlock.index);
            globalObject.setSaveData("roleRoration" + m_order, base.transform.rotation.eulerAngles);
        }

        m_curBlock.setRoleOnBlock(this, isDirectMove);
    }

    /// <summary>
    /// Type 0 shows the hit effect and type 1 the guard effect; any other value leaves gameObject
    /// null and the first transform access throws. The shared object is reparented here with a
    /// zeroed local transform, so it follows this role.
    /// </summary>
    public void playCardEffectOn(int type)
    {
        GameObject gameObject = null;
        switch (type)
        {
            case 0:
                gameObject = m_cardHit;
                break;
            case 1:
                gameObject = m_cardGuard;
                break;
        }

        gameObject.transform.parent = base.transform;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
        gameObject.transform.localScale = Vector3.one;
        NGUITools.SetActive(gameObject, true);
    }

    /// <summary>
    /// Hides the effect but leaves it parented to this role until the next playCardEffectOn.
    /// </summary>
    public void setCardEffectOnFinish(int type)
    {
        GameObject gameObject = null;
        switch (type)
        {
            case 0:
                gameObject = m_cardHit;
                break;
            case 1:
                gameObject = m_cardGuard;
                break;
        }

        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Clears the start and jail flags and replaces both result lists, so lists taken from an
    /// earlier search are not altered. With isTwoWay, backward paths are appended after the forward
    /// ones in the same m_allMovePath.
    /// </summary>
    public void beginPathFind(uint stepCnts, bool isTwoWay = false)
    {
        m_curFSCnts = stepCnts;
        m_isPathPassStart = false;
        m_isPathPassJail = false;
        pathFindInit();
        if (!isTwoWay)
        {
            pathFind(stepCnts);
        }
        else
        {
            pathFind(stepCnts);
            pathFindPrev(stepCnts);
        }
    }

    private void pathFindInit()
    {
        m_destTileMove = new ArrayList();
        m_allMovePath = new List<List<tileBlock>>();
    }

    /// <summary>
    /// Enumerates every backward path of exactly stepCnts tiles along preBlocks. At pathIdx 0 it
    /// seeds a one-tile path per pre-block, then extends the first seed in place, copying the
    /// prefix at each fork into a new path that a recursive call extends. For example, with 3
    /// steps, one pre-block P, P forking to Q1 and Q2, and each Q leading to one tile: the result
    /// is [P, Q1, R1] and [P, Q2, R2], with R1 and R2 in m_destTileMove.
    /// </summary>
    private void pathFindPrev(uint stepCnts, int pathIdx = 0)
    {
        uint initStepCnts = stepCnts;
        List<tileBlock> path = null;
        int backPathStart = 0;
        if (pathIdx == 0)
        {
            // Backward paths start after the forward ones already in m_allMovePath. backPathStart is that
            // offset, so the extra first-level branches further down are found at backPathStart + k.
            backPathStart = m_allMovePath.Count;
            for (int i = 0; i < m_curBlock.preBlocks.Count; i++)
            {
                tileBlock tileBlock = m_curBlock.preBlocks[i];
                if (tileBlock.blockType == BLOCK_TYPE.BT_START)
                {
                    m_isPathPassStart = true;
                }

                if (tileBlock.blockType == BLOCK_TYPE.BT_JAIL)
                {
                    m_isPathPassJail = true;
                }

                List<tileBlock> newPath = new List<tileBlock>();
                newPath.Add(tileBlock);
                m_allMovePath.Add(newPath);
                // Only the first seed is kept in path; the while loop below grows it in place.
                if (path == null)
                {
                    path = newPath;
                }

                // With a single step, the seeds themselves are the destination tiles.
                if (stepCnts == 1)
                {
                    m_destTileMove.Add(tileBlock);
                }
            }

            stepCnts--;
        }

        if (stepCnts == 0)
        {
            return;
        }

        // A recursive call continues the branch list it just created instead of a seed.
        if (pathIdx != 0)
        {
            path = m_allMovePath[pathIdx];
        }

        while (stepCnts > 0)
        {
            tileBlock lastTile = path[path.Count - 1];
            List<tileBlock> prefix = null;
            // The prefix is copied before the loop because the j == 0 case extends path in place,
            // and later branches must not include that tile.
            if (lastTile.preBlocks.Count > 1)
            {
                prefix = new List<tileBlock>();
                prefix.AddRange(path);
            }

            for (int j = 0; j < lastTile.preBlocks.Count; j++)
            {
                tileBlock preTile = lastTile.preBlocks[j];
                if (preTile.blockType == BLOCK_TYPE.BT_START)
                {
                    m_isPathPassStart = true;
                }

                if (preTile.blockType == BLOCK_TYPE.BT_JAIL)
                {
                    m_isPathPassJail = true;
                }

                if (j == 0)
                {
                    path.Add(preTile);
                }
                else
                {
                    List<tileBlock> branch = new List<tileBlock>();
                    branch.AddRange(prefix);
                    branch.Add(preTile);
                    if (!m_allMovePath.Contains(branch))
                    {
                        m_allMovePath.Add(branch);
                        if (stepCnts > 1)
                        {
                            // The branch already holds this step's tile, so its recursive
                            // extension gets one step fewer.
                            pathFindPrev(stepCnts - 1, m_allMovePath.Count - 1);
                        }
                    }
                }

                // On the last step, every tile at the fork becomes a destination, whether it
                // extended path or started a branch.
                if (stepCnts == 1)
                {
                    m_destTileMove.Add(preTile);
                }
            }

            stepCnts--;
        }

        if (pathIdx == 0 && m_curBlock.preBlocks.Count > 1)
        {
            for (int k = 1; k < m_curBlock.preBlocks.Count; k++)
            {
                pathFindPrev(initStepCnts - 1, backPathStart + k);
            }
        }
    }

    /// <summary>
    /// Forward mirror of pathFindPrev along nextBlocks; at pathIdx 0 the seeds start at index 0 of
    /// m_allMovePath and the first seed is extended in place.
    /// </summary>
    private void pathFind(uint stepCnts, int pathIdx = 0)
    {
        uint initStepCnts = stepCnts;
        if (pathIdx == 0)
        {
            for (int i = 0; i < m_curBlock.nextBlocks.Count; i++)
            {
                tileBlock tileBlock = m_curBlock.nextBlocks[i];
                if (tileBlock.blockType == BLOCK_TYPE.BT_START)
                {
                    m_isPathPassStart = true;
                }

                if (tileBlock.blockType == BLOCK_TYPE.BT_JAIL)
                {
                    m_isPathPassJail = true;
                }

                List<tileBlock> newPath = new List<tileBlock>();
                newPath.Add(tileBlock);
                m_allMovePath.Add(newPath);
                if (stepCnts == 1)
                {
                    m_destTileMove.Add(tileBlock);
                }
            }

            stepCnts--;
        }

        if (stepCnts == 0)
        {
            return;
        }

        List<tileBlock> path = m_allMovePath[pathIdx];
        while (stepCnts > 0)
        {
            tileBlock lastTile = path[path.Count - 1];
            List<tileBlock> prefix = null;
            // The prefix is copied before the loop for the same reason as in pathFindPrev: the j
            // == 0 case mutates path.
            if (lastTile.nextBlocks.Count > 1)
            {
                prefix = new List<tileBlock>();
                prefix.AddRange(path);
            }

            for (int j = 0; j < lastTile.nextBlocks.Count; j++)
            {
                tileBlock nextTile = lastTile.nextBlocks[j];
                if (nextTile.blockType == BLOCK_TYPE.BT_START)
                {
                    m_isPathPassStart = true;
                }

                if (nextTile.blockType == BLOCK_TYPE.BT_JAIL)
                {
                    m_isPathPassJail = true;
                }

                if (j == 0)
                {
                    path.Add(nextTile);
                }
                else
                {
                    List<tileBlock> branch = new List<tileBlock>();
                    branch.AddRange(prefix);
                    branch.Add(nextTile);
                    if (!m_allMovePath.Contains(branch))
                    {
                        m_allMovePath.Add(branch);
                        if (stepCnts > 1)
                        {
                            // Extends the new branch by the steps left after this one.
                            pathFind(stepCnts - 1, m_allMovePath.Count - 1);
                        }
                    }
                }

                if (stepCnts == 1)
                {
                    m_destTileMove.Add(nextTile);
                }
            }

            stepCnts--;
        }

        if (pathIdx == 0 && m_curBlock.nextBlocks.Count > 1)
        {
            for (int k = 1; k < m_curBlock.nextBlocks.Count; k++)
            {
                pathFind(initStepCnts - 1, k);
            }
        }
    }

    /// <summary>
    /// Takes the entry at m_curPathSelected, which must be a valid index into the latest search. It
    /// flags a backward move when that path's first tile is a pre-block, then enters ROLE_MOVE,
    /// which also tells the current tile the role has left.
    /// </summary>
    public void moveTo()
    {
        m_isBackMove = false;
        m_selectMovePath = m_allMovePath[m_curPathSelected];
        foreach (tileBlock preBlock in m_curBlock.preBlocks)
        {
            if (preBlock == m_selectMovePath[0])
            {
                m_isBackMove = true;
            }
        }

        setActStep(ROLE_ACT_STEP.ROLE_MOVE);
    }

    /// <summary>
    /// Returns false when nothing is bought or upgraded. On its own tile it upgrades a non-SPEC
    /// building below level 2. On an unowned tile an ENEMY role buys the cheapest catering
    /// building, and any other role buys a copy of one of its own non-SPEC buildings chosen at
    /// random. A tile owned by another role changes nothing, yet still returns true.
    /// </summary>
    public bool randomBuyBuildingHad(tileBlock onBlk)
    {
        if (onBlk.owner == this)
        {
            if (onBlk.buildingCtrlOnBlk == null)
            {
                return false;
            }

            if (onBlk.buildingCtrlOnBlk.info.type == BUILDING_TYPE.SPEC)
            {
                return false;
            }

            if (onBlk.buildingCtrlOnBlk.curLevel >= 2)
            {
                return false;
            }

            onBlk.upgradeBuilding(false);
        }
        else if ((bool)onBlk.owner == false)
        {
            onBlk.updateEachBuildingCntsInStreet();
            if (m_roleType == ROLE_TYPE.ENEMY)
            {
                // Candidates come in tiers: catering types absent from this street, then those
                // with at most one there, then all of them. The cheapest by cost[0] is taken only
                // within the first tier that is not empty. For example, A (cost 100, none on the
                // street) wins over B (cost 80, one on the street).
                List<buildingInfo> candidates = new List<buildingInfo>();
                foreach (buildingInfo cateringInfo in buildings.buildingsCatering)
                {
                    if (tileBlock.eachBuildingCntsInStreet[onBlk.atStreet] != null && tileBlock.eachBuildingCntsInStreet[onBlk.atStreet].ContainsKey(cateringInfo.modal) && tileBlock.eachBuildingCntsInStreet[onBlk.atStreet][cateringInfo.modal] > 0)
                    {
                        continue;
                    }

                    candidates.Add(cateringInfo);
                }

                if (candidates.Count == 0)
                {
                    foreach (buildingInfo cateringInfo in buildings.buildingsCatering)
                    {
                        if (tileBlock.eachBuildingCntsInStreet[onBlk.atStreet] != null && tileBlock.eachBuildingCntsInStreet[onBlk.atStreet].ContainsKey(cateringInfo.modal) && tileBlock.eachBuildingCntsInStreet[onBlk.atStreet][cateringInfo.modal] > 1)
                        {
                            continue;
                        }

                        candidates.Add(cateringInfo);
                    }
                }

                if (candidates.Count == 0)
                {
                    foreach (buildingInfo cateringInfo in buildings.buildingsCatering)
                    {
                        candidates.Add(cateringInfo);
                    }
                }

                // Requires buildings.buildingsCatering to be non-empty; the last tier copies the
                // whole list, so candidates is empty only then.
                buildingInfo buildingInfo = candidates[0];
                foreach (buildingInfo candidate in candidates)
                {
                    if (candidate.cost[0] < buildingInfo.cost[0])
                    {
                        buildingInfo = candidate;
                    }
                }

                onBlk.roleBuyThis(this, buildingInfo);
            }
            else
            {
                // Each owned building is a separate entry, so a modal owned three times appears
                // three times among the candidates; the same three street-count tiers apply.
                List<buildingCtrl> candidates = new List<buildingCtrl>();
                foreach (buildingCtrl building in ownBuildingsArr)
                {
                    if (building.info.type == BUILDING_TYPE.SPEC)
                    {
                        continue;
                    }

                    if (tileBlock.eachBuildingCntsInStreet[onBlk.atStreet] != null && tileBlock.eachBuildingCntsInStreet[onBlk.atStreet].ContainsKey(building.info.modal) && tileBlock.eachBuildingCntsInStreet[onBlk.atStreet][building.info.modal] > 0)
                    {
                        continue;
                    }

                    candidates.Add(building);
                }

                if (candidates.Count == 0)
                {
                    foreach (buildingCtrl building in ownBuildingsArr)
                    {
                        if (building.info.type == BUILDING_TYPE.SPEC)
                        {
                            continue;
                        }

                        if (tileBlock.eachBuildingCntsInStreet[onBlk.atStreet] != null && tileBlock.eachBuildingCntsInStreet[onBlk.atStreet].ContainsKey(building.info.modal) && tileBlock.eachBuildingCntsInStreet[onBlk.atStreet][building.info.modal] > 1)
                        {
                            continue;
                        }

                        candidates.Add(building);
                    }
                }

                if (candidates.Count == 0)
                {
                    foreach (buildingCtrl building in ownBuildingsArr)
                    {
                        if (building.info.type == BUILDING_TYPE.SPEC)
                        {
                            continue;
                        }

                        candidates.Add(building);
                    }
                }

                if (candidates.Count > 0)
                {
                    // randomObjecArrayList reorders the list through the ref parameter, and the
                    // first entry afterward is the one bought.
                    utilityFunc.randomObjecArrayList(ref candidates);
                    onBlk.roleBuyThis(this, candidates[0].info);
                }
                else
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Rebuilds display names for all non-SPEC buildings: a modal owned once shows its plain name,
    /// and duplicates get letters in list order. For example, three cafes become cafe A, B and C.
    /// Because names are reassigned after every change, removing the first copy relabels the rest.
    /// Every such modal must be present in m_eachBuildingCnts, or the lookup throws.
    /// </summary>
    private void updateAllOwnBuildingNameShowOut()
    {
        Dictionary<string, int> copyCnts = new Dictionary<string, int>();
        foreach (buildingCtrl ownBuilding in m_ownBuildingsArr)
        {
            if ((bool)ownBuilding && ownBuilding.info.type != BUILDING_TYPE.SPEC)
            {
                if (m_eachBuildingCnts[ownBuilding.info.modal] == 1)
                {
                    ownBuilding.nameShowOut = ownBuilding.info.name;
                    continue;
                }

                if (!copyCnts.ContainsKey(ownBuilding.info.modal))
                {
                    copyCnts.Add(ownBuilding.info.modal, 1);
                }
                else
                {
                    copyCnts[ownBuilding.info.modal]++;
                }

                ownBuilding.nameShowOut = ownBuilding.info.name + m_orderChar[copyCnts[ownBuilding.info.modal] - 1];
            }
        }
    }

    /// <summary>
    /// Skipped for NPC roles. Undoes updateOwnBlock's counts: the type count always drops, and when
    /// a modal's count reaches 0 that modal is removed and the distinct-modal count for its type
    /// drops too, with the type key removed at 0.
    /// </summary>
    public void removeOwnBuilding(buildingCtrl bdCtrl)
    {
        if ((bool)bdCtrl && m_roleType != ROLE_TYPE.NPC)
        {
            m_eachBuildingCntsInType[(int)bdCtrl.info.type]--;
            if (m_eachBuildingCnts.ContainsKey(bdCtrl.info.modal))
            {
                m_eachBuildingCnts[bdCtrl.info.modal]--;
                if (m_eachBuildingCnts[bdCtrl.info.modal] == 0)
                {
                    m_eachBuildingCnts.Remove(bdCtrl.info.modal);
                    m_eachBuildingTypeCnts[bdCtrl.info.type]--;
                    if (m_eachBuildingTypeCnts[bdCtrl.info.type] == 0)
                    {
                        m_eachBuildingTypeCnts.Remove(bdCtrl.info.type);
                    }
                }
            }

            m_ownBuildingsArr.Remove(bdCtrl);
            updateAllOwnBuildingNameShowOut();
        }
    }

    /// <summary>
    /// The building is always added to the list, but counts and names are kept only for roles other
    /// than the system role. A modal's first copy adds 1 to the distinct-modal count of its type; a
    /// second copy only raises the modal count from 1 to 2.
    /// </summary>
    public void updateOwnBlock(tileBlock block)
    {
        if ((bool)block.buildingCtrlOnBlk)
        {
            m_ownBuildingsArr.Add(block.buildingCtrlOnBlk);
            if (this != globalObject.Instance.mainGameLogic.systemRole)
            {
                m_eachBuildingCntsInType[(int)block.buildingCtrlOnBlk.info.type]++;
                if (!m_eachBuildingCnts.ContainsKey(block.buildingCtrlOnBlk.info.modal))
                {
                    m_eachBuildingCnts.Add(block.buildingCtrlOnBlk.info.modal, 1);
                    block.buildingCtrlOnBlk.nameShowOut = block.buildingCtrlOnBlk.info.name;
                    if (!m_eachBuildingTypeCnts.ContainsKey(block.buildingCtrlOnBlk.info.type))
                    {
                        m_eachBuildingTypeCnts.Add(block.buildingCtrlOnBlk.info.type, 1);
                    }
                    else
                    {
                        m_eachBuildingTypeCnts[block.buildingCtrlOnBlk.info.type]++;
                    }
                }
                else
                {
                    m_eachBuildingCnts[block.buildingCtrlOnBlk.info.modal]++;
                }

                updateAllOwnBuildingNameShowOut();
            }
        }
    }

    /// <summary>
    /// A tile that already carries a building is counted right away through updateOwnBlock.
    /// </summary>
    public void addOwnBlock(tileBlock block)
    {
        m_ownBlocksArr.Add(block);
        if ((bool)block.buildingCtrlOnBlk)
        {
            updateOwnBlock(block);
        }
    }

    /// <summary>
    /// Only drops the tile; building counts are handled separately by removeOwnBuilding.
    /// </summary>
    public void removeOwnBlock(tileBlock block)
    {
        m_ownBlocksArr.Remove(block);
    }

    /// <summary>
    /// Snaps to the tile's transform position, not its posRoleOn landing point.
    /// </summary>
    public void readyToMove()
    {
        base.transform.position = m_curBlock.transform.position;
    }

    public bool isOwnSameBuilding(string buildingName)
    {
        if (m_eachBuildingCnts.ContainsKey(buildingName))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns 0 for a modal not owned, where getCntsOwnTheBuilding would throw.
    /// </summary>
    public int sameBuildingCnts(string buildingName)
    {
        if (m_eachBuildingCnts.ContainsKey(buildingName))
        {
            return m_eachBuildingCnts[buildingName];
        }

        return 0;
    }

    /// <summary>
    /// A chain means 3 or more of one modal. When adding, the counts must already include the new
    /// building. At exactly 3, all owned copies get the chain flag and a stored combo effect is
    /// raised; above 3, only the new copy is flagged, as a pickup effect. When removing, the counts
    /// must already be lowered, and any chained building whose modal count is below 3 loses the
    /// flag.
    /// </summary>
    public void checkBuildingChains(buildingCtrl bdCtrlUpdated, bool isRemove)
    {
        if (!isRemove)
        {
            bool isChainFormed = false;
            List<buildingCtrl> comboBuildings = new List<buildingCtrl>();
            if (m_eachBuildingCnts.ContainsKey(bdCtrlUpdated.info.modal) && m_eachBuildingCnts[bdCtrlUpdated.info.modal] > 2)
            {
                // For example, owning two cafes and building a third makes the count 3, so all
                // three are flagged and the leading role completes condition 0; the fifth,
                // seventh, ninth and tenth copies complete conditions 1 to 4.
                if (m_eachBuildingCnts[bdCtrlUpdated.info.modal] == 3)
                {
                    m_isAnyChain = true;
                    foreach (tileBlock ownBlock in m_ownBlocksArr)
                    {
                        if ((bool)ownBlock.buildingCtrlOnBlk && bdCtrlUpdated.info.modal == ownBlock.buildingCtrlOnBlk.info.modal)
                        {
                            ownBlock.buildingCtrlOnBlk.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CHAINS, true);
                            comboBuildings.Add(ownBlock.buildingCtrlOnBlk);
                            isChainFormed = true;
                        }
                    }

                    if (this == globalObject.Instance.leadingRole)
                    {
                        clItems.infos[0].onConditionFinish();
                    }
                }
                else
                {
                    bdCtrlUpdated.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CHAINS, true);
                    comboBuildings.Add(bdCtrlUpdated);
                    if (this == globalObject.Instance.leadingRole)
                    {
                        if (m_eachBuildingCnts[bdCtrlUpdated.info.modal] == 5)
                        {
                            clItems.infos[1].onConditionFinish();
                        }
                        else if (m_eachBuildingCnts[bdCtrlUpdated.info.modal] == 7)
                        {
                            clItems.infos[2].onConditionFinish();
                        }
                        else if (m_eachBuildingCnts[bdCtrlUpdated.info.modal] == 9)
                        {
                            clItems.infos[3].onConditionFinish();
                        }
                        else if (m_eachBuildingCnts[bdCtrlUpdated.info.modal] == 10)
                        {
                            clItems.infos[4].onConditionFinish();
                        }
                    }
                }
            }

            if (isChainFormed)
            {
                globalObject.Instance.mainGameLogic.situationTip.setTipText("{0}開了三間以上，達成了連鎖店，每間的收益率都增加2%", bdCtrlUpdated.info.name);
                globalObject.Instance.mainGameLogic.addComboEffect(PROFIT_COMBO_FLAG.FLAG_CHAINS, comboBuildings, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE);
            }
            else if (comboBuildings.Count > 0)
            {
                globalObject.Instance.mainGameLogic.addComboEffect(PROFIT_COMBO_FLAG.FLAG_CHAINS, comboBuildings, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP);
            }
        }
        else
        {
            bool isChainBroken = false;
            foreach (tileBlock ownBlock in m_ownBlocksArr)
            {
                if ((bool)ownBlock.buildingCtrlOnBlk && ownBlock.buildingCtrlOnBlk.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_CHAINS) && m_eachBuildingCnts[ownBlock.buildingCtrlOnBlk.info.modal] < 3)
                {
                    isChainBroken = true;
                    ownBlock.buildingCtrlOnBlk.removeProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_CHAINS);
                }
            }

            if (isChainBroken)
            {
                globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("{0}的連鎖效果已被破壞", nickname);
            }
        }
    }

    /// <summary>
    /// An affiliate means this role owns all four non-SPEC types on one street; the types are
    /// stored at (int)type - 1, which relies on those types having values 1 to 4. On forming, the
    /// street bit is set, every own building on the street is flagged (SPEC ones included) and a
    /// stored effect is raised. Once the street is flagged, a new building there is only flagged as
    /// a pickup.
    /// </summary>
    public void checkBuildingAffiliates(buildingCtrl bdCtrlUpdated, int streetIdx, bool isRemove)
    {
        List<tileBlock> streetTiles = tileBlock.streetsContainer[streetIdx];
        List<buildingCtrl> comboBuildings = new List<buildingCtrl>();
        if (!isRemove)
        {
            bool isAffiliateFormed = false;
            if ((m_comboFlagInEachStreet[streetIdx] & PROFIT_COMBO_FLAG.FLAG_AFFILIATES) == 0)
            {
                bool[] ownedTypes = new bool[4];
                bool hasAllTypes = true;
                foreach (tileBlock tile in streetTiles)
                {
                    if (tile.owner == this && (bool)tile.buildingCtrlOnBlk && tile.buildingCtrlOnBlk.info.type != BUILDING_TYPE.SPEC)
                    {
                        ownedTypes[(int)tile.buildingCtrlOnBlk.info.type - 1] = true;
                    }
                }

                int typeIdx = 0;
                while (typeIdx < ownedTypes.Length)
                {
                    if (!ownedTypes[typeIdx])
                    {
                        hasAllTypes = false;
                        break;
                    }

                    typeIdx++;
                }

                if (hasAllTypes)
                {
                    m_comboFlagInEachStreet[streetIdx] |= PROFIT_COMBO_FLAG.FLAG_AFFILIATES;
                    int affiliateStreetCnts = 0;
                    // Counts flagged streets across all 99 slots; the leading role completes
                    // conditions 10, 11 and 12 at 1, 2 and 3 streets.
                    for (int i = 0; i < m_comboFlagInEachStreet.Length; i++)
                    {
                        if ((m_comboFlagInEachStreet[i] & PROFIT_COMBO_FLAG.FLAG_AFFILIATES) != 0)
                        {
                            affiliateStreetCnts++;
                        }
                    }

                    if (this == globalObject.Instance.leadingRole)
                    {
                        if (affiliateStreetCnts == 1)
                        {
                            clItems.infos[10].onConditionFinish();
                        }
                        else if (affiliateStreetCnts == 2)
                        {
                            clItems.infos[11].onConditionFinish();
                        }
                        else if (affiliateStreetCnts == 3)
                        {
                            clItems.infos[12].onConditionFinish();
                        }
                    }

                    globalObject.Instance.mainGameLogic.situationTip.setTipText("第{0}街湊足四種類達成了關係企業，這條街內的我方建物收益率都加5%", (streetIdx + 1).ToString());
                    foreach (tileBlock tile in streetTiles)
                    {
                        if ((bool)tile.buildingCtrlOnBlk && tile.owner == this)
                        {
                            tile.buildingCtrlOnBlk.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_AFFILIATES, true);
                            comboBuildings.Add(tile.buildingCtrlOnBlk);
                            isAffiliateFormed = true;
                        }
                    }
                }
            }
            else
            {
                bdCtrlUpdated.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_AFFILIATES, true);
                comboBuildings.Add(bdCtrlUpdated);
            }

            if (isAffiliateFormed)
            {
                globalObject.Instance.mainGameLogic.addComboEffect(PROFIT_COMBO_FLAG.FLAG_AFFILIATES, comboBuildings, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE);
            }
            else if (comboBuildings.Count > 0)
            {
                globalObject.Instance.mainGameLogic.addComboEffect(PROFIT_COMBO_FLAG.FLAG_AFFILIATES, comboBuildings, PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP);
            }
        }
        else if ((m_comboFlagInEachStreet[streetIdx] & PROFIT_COMBO_FLAG.FLAG_AFFILIATES) != 0)
        {
            bool[] ownedTypes = new bool[4];
            bool hasAllTypes = true;
            foreach (tileBlock tile in streetTiles)
            {
                // The tile holding the building being removed is skipped, since it may still sit
                // on the street while this check runs.
                if (!(tile == bdCtrlUpdated.blockOn) && tile.owner == this && (bool)tile.buildingCtrlOnBlk && tile.buildingCtrlOnBlk.info.type != BUILDING_TYPE.SPEC)
                {
                    ownedTypes[(int)tile.buildingCtrlOnBlk.info.type - 1] = true;
                }
            }

            int typeIdx = 0;
            while (typeIdx < ownedTypes.Length)
            {
                if (!ownedTypes[typeIdx])
                {
                    hasAllTypes = false;
                    break;
                }

                typeIdx++;
            }

            // For example, if the removed building was the only one of its type on the street, one
            // slot stays false, the street bit is cleared and own non-SPEC buildings there lose
            // the flag.
            if (!hasAllTypes)
            {
                m_comboFlagInEachStreet[streetIdx] &= ~PROFIT_COMBO_FLAG.FLAG_AFFILIATES;
                globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("{0}的關係企業效果已被破壞", nickname);
                foreach (tileBlock tile in streetTiles)
                {
                    if ((bool)tile.buildingCtrlOnBlk && tile.owner == this && tile.buildingCtrlOnBlk.info.type != BUILDING_TYPE.SPEC)
                    {
                        tile.buildingCtrlOnBlk.removeProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_AFFILIATES);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A zero delay applies the step at once, unless it is already current, and cancels any pending
    /// delay. Otherwise the role is parked in ROLE_ACT_STEP_MAX, so no run routine executes during
    /// the wait, and onUpdate applies the step later. For example, a 0.5 s delay at Time.time 10
    /// fires on the first frame after 10.5.
    /// </summary>
    protected void delaySetActStep(ROLE_ACT_STEP step, float delay = 0f)
    {
        if (delay == 0f)
        {
            m_delaySetStepTimer = 0f;
            if (m_actStep != step)
            {
                setActStep(step);
            }
        }
        else
        {
            setActStep(ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);
            m_delaySetStepTimer = Time.time + delay;
            m_nextStepAfterDelay = step;
        }
    }

    /// <summary>
    /// Records the step and does its one-time setup; steps without a case only change m_actStep.
    /// </summary>
    public virtual void setActStep(ROLE_ACT_STEP step)
    {
        m_actStep = step;
        switch (step)
        {
            case ROLE_ACT_STEP.ROLE_WAIT_SELECT_BEFORE:
                // SendMessage with DontRequireReceiver does nothing if the main logic has no
                // setGameStep handler.
                globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.GAME_STEP_MAX, SendMessageOptions.DontRequireReceiver);
                break;
            case ROLE_ACT_STEP.ROLE_MOVE:
                m_subStep = 0;
                // A timer of now lets runMove start turning on the next frame; roleLeaveBlock
                // tells the current tile the role has gone.
                m_nextSubStepTimer = Time.time;
                m_curBlock.roleLeaveBlock(this);
                break;
            case ROLE_ACT_STEP.ROLE_DIRECT_MOVE:
                m_subStep = 0;
                // runDirectMove and runKidnapped both wait 0.4 s before their first phase.
                m_nextSubStepTimer = Time.time + 0.4f;
                break;
            case ROLE_ACT_STEP.ROLE_KIDNAPPED:
                m_subStep = 0;
                m_nextSubStepTimer = Time.time + 0.4f;
                m_isKidnapped = true;
                setRoleSaveData("isKidnapped", m_isKidnapped.ToString());
                // The kidnapping is saved and the role is set to rest one round, marked as the
                // first rest round.
                restTimes = 1;
                restPassTimes = 0;
                isFirstRoundRest = true;
                break;
            case ROLE_ACT_STEP.ROLE_KIDNAPPED_BACK:
                m_isKidnapped = false;
                setRoleSaveData("isKidnapped", m_isKidnapped.ToString());
                // No timer is set because runKidnappedBack's first phase does not wait.
                m_subStep = 0;
                break;
            case ROLE_ACT_STEP.ROLE_ON_SPECIAL_SKILL:
                m_subStep = 0;
                m_nextSubStepTimer = 0f;
                break;
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for a modal not owned; sameBuildingCnts returns 0 instead.
    /// </summary>
    private int getCntsOwnTheBuilding(string modalname)
    {
        return m_eachBuildingCnts[modalname];
    }

    /// <summary>
    /// Keeps the role inside a viewport box of x 0.45 to 0.55 and y 0.31 to 0.41. When the role
    /// leaves the box, the camera moves so the role sits 0.05 back inside the edge it crossed.
    /// camOffset holds the camera's offset from the (0.5, 0.36) aim point so that offset is kept.
    /// </summary>
    public void runCameraFollow()
    {
        bool isOutOfBox = false;
        Vector3 roleViewPos = Camera.main.WorldToViewportPoint(base.transform.position);
        Vector3 aimViewPos = new Vector3(0.5f, 0.36f, roleViewPos.z);
        Vector3 camOffset = Camera.main.transform.position - Camera.main.ViewportToWorldPoint(aimViewPos);
        // For example, a role at viewport x 0.40 gives an aim x of 0.45; the camera moves by the
        // aim's shift from 0.5, which is -0.05, so the role reappears at x 0.45.
        if (roleViewPos[0] < 0.45f)
        {
            isOutOfBox = true;
            aimViewPos[0] = roleViewPos[0] + 0.05f;
        }
        else if (roleViewPos[0] > 0.55f)
        {
            isOutOfBox = true;
            aimViewPos[0] = roleViewPos[0] - 0.05f;
        }

        if (roleViewPos[1] < 0.31f)
        {
            isOutOfBox = true;
            aimViewPos[1] = roleViewPos[1] + 0.05f;
        }
        else if (roleViewPos[1] > 0.41f)
        {
            isOutOfBox = true;
            aimViewPos[1] = roleViewPos[1] - 0.05f;
        }

        if (isOutOfBox)
        {
            Camera.main.transform.position = Camera.main.ViewportToWorldPoint(aimViewPos) + camOffset;
        }
    }

    /// <summary>
    /// Starts a lifted jump to the start tile, the jail tile, or the tile argument for any other
    /// type; in that case tile must be non-null. The lift tween keeps the role's x and z and rises
    /// to the tween's preset height. The game step is parked at GAME_STEP_MAX until runDirectMove
    /// reports the end.
    /// </summary>
    public void driectMoveRoleTo(BLOCK_TYPE blkType, bool isRest, tileBlock tile = null)
    {
        globalObject.Instance.mainGameLogic.showHandCards(false);
        m_isRestAfterDirectMove = isRest;
        m_isTakeOff = true;
        switch (blkType)
        {
            case BLOCK_TYPE.BT_START:
                m_tileDirectMoveTo = tileBlock.startBlock;
                break;
            case BLOCK_TYPE.BT_JAIL:
                m_tileDirectMoveTo = tileBlock.jailBlock;
                break;
            default:
                m_tileDirectMoveTo = tile;
                break;
        }

        TweenPosition[] components;
        components = base.gameObject.GetComponents<TweenPosition>();
        // Only the first tween in group 1 is used; the break stops at it.
        foreach (TweenPosition tweenPosition in components)
        {
            if (tweenPosition.tweenGroup == 1)
            {
                tweenPosition.from[0] = base.transform.position[0];
                tweenPosition.from[2] = base.transform.position[2];
                tweenPosition.to = new Vector3(tweenPosition.from[0], tweenPosition.to[1], tweenPosition.from[2]);
                tweenPosition.Reset();
                tweenPosition.PlayForward();
                break;
            }
        }

        m_curBlock.roleLeaveBlock(this);
        globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.GAME_STEP_MAX, 0f);
        setActStep(ROLE_ACT_STEP.ROLE_DIRECT_MOVE);
    }

    /// <summary>
    /// While lifted, the camera aims at the tile's landing point rather than the role in the air.
    /// </summary>
    public void cameraFocusOn()
    {
        if (m_isTakeOff)
        {
            utilityFunc.mainCameraFocusOn(m_curBlock.posRoleOn);
        }
        else
        {
            utilityFunc.mainCameraFocusOn(base.transform);
        }
    }

    /// <summary>
    /// Called by name through the tween's callWhenFinished string, so renaming it breaks the
    /// landing callback.
    /// </summary>
    private void onRoleLand()
    {
        m_isTakeOff = false;
    }

    /// <summary>
    /// Phase 0 drops the role with the group 2 tween from its current height onto the tile's
    /// landing point and faces +Z. Phase 1 waits for onRoleLand, snaps into place and stops on the
    /// tile. Phase 2, 0.2 s later, awards 50 skill points and waits for selection. Phases can run
    /// back to back in one frame once their conditions hold, so m_isTakeOff must already be true
    /// here, as runKidnapped and the kidnapped restore leave it.
    /// </summary>
    protected void runKidnappedBack()
    {
        if (m_subStep == 0)
        {
            TweenPosition[] components;
            components = base.gameObject.GetComponents<TweenPosition>();
            foreach (TweenPosition tweenPosition in components)
            {
                if (tweenPosition.tweenGroup == 2)
                {
                    tweenPosition.to = m_curBlock.posRoleOn;
                    tweenPosition.from[0] = tweenPosition.to[0];
                    tweenPosition.from[2] = tweenPosition.to[2];
                    tweenPosition.Reset();
                    tweenPosition.PlayForward();
                    tweenPosition.eventReceiver = base.gameObject;
                    tweenPosition.callWhenFinished = "onRoleLand";
                    break;
                }
            }

            m_moveDirection = Vector3.forward;
            base.transform.rotation = Quaternion.LookRotation(m_moveDirection);
            m_subStep++;
        }

        if (m_subStep == 1 && !m_isTakeOff)
        {
            base.transform.position = m_curBlock.posRoleOn;
            setStopBlock(m_curBlock, true, true);
            m_nextSubStepTimer = Time.time + 0.2f;
            m_subStep++;
        }

        if (m_subStep == 2 && Time.time > m_nextSubStepTimer)
        {
            globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("被外星人放回來了，莫名其妙地增加50技術點");
            globalObject.Instance.mainGameLogic.roleSkillAdd(this, 50);
            setActStep(ROLE_ACT_STEP.ROLE_WAIT_SELECT_BEFORE);
        }
    }

    /// <summary>
    /// After the 0.4 s from setActStep, phase 0 lifts the role, leaves the tile and starts a 0.6 s
    /// wait. Phase 1 then parks the role and asks the main logic to set it resting.
    /// </summary>
    protected void runKidnapped()
    {
        if (m_subStep == 0 && Time.time > m_nextSubStepTimer)
        {
            TweenPosition[] components;
            components = base.gameObject.GetComponents<TweenPosition>();
            foreach (TweenPosition tweenPosition in components)
            {
                if (tweenPosition.tweenGroup == 1)
                {
                    tweenPosition.from[0] = base.transform.position[0];
                    tweenPosition.from[2] = base.transform.position[2];
                    tweenPosition.to = new Vector3(tweenPosition.from[0], tweenPosition.to[1], tweenPosition.from[2]);
                    tweenPosition.Reset();
                    tweenPosition.PlayForward();
                    break;
                }
            }

            m_curBlock.roleLeaveBlock(this);
            m_nextSubStepTimer = Time.time + 0.6f;
            m_isTakeOff = true;
            m_subStep++;
        }

        if (m_subStep == 1 && Time.time > m_nextSubStepTimer)
        {
            setActStep(ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);
            globalObject.Instance.mainGameLogic.SendMessage("setRoleRest", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Phase 0 saves the target tile and rotation before the flight starts, so a save taken mid-air
    /// resumes on the target, then focuses the camera and starts the drop tween. Phase 1 waits for
    /// onRoleLand and places the role. Phase 2, after 0.2 s, clears all used card-type flags and
    /// card bars, parks the role and reports either a rest or the end of the move.
    /// </summary>
    protected virtual void runDirectMove()
    {
        if (m_subStep == 0 && Time.time > m_nextSubStepTimer)
        {
            globalObject.setSaveData("curBlockIdx" + m_order, m_tileDirectMoveTo.index);
            globalObject.setSaveData("roleRoration" + m_order, base.transform.rotation.eulerAngles);
            if (m_tileDirectMoveTo.blockType == BLOCK_TYPE.BT_JAIL && isInJail)
            {
                // mainCameraFocusOn takes a Transform here, so the jail tile is shifted to the
                // jailed spot, focused on, and shifted back.
                m_tileDirectMoveTo.transform.position += new Vector3(-0.5f, 0f, -0.5f);
                utilityFunc.mainCameraFocusOn(m_tileDirectMoveTo.transform);
                m_tileDirectMoveTo.transform.position -= new Vector3(-0.5f, 0f, -0.5f);
            }
            else
            {
                utilityFunc.mainCameraFocusOn(m_tileDirectMoveTo.posRoleOn);
            }

            TweenPosition[] components;
            components = base.gameObject.GetComponents<TweenPosition>();
            foreach (TweenPosition tweenPosition in components)
            {
                if (tweenPosition.tweenGroup == 2)
                {
                    // A jailed role lands 0.5 off the tile's x and z and keeps the tween's preset
                    // height.
                    if (m_tileDirectMoveTo.blockType == BLOCK_TYPE.BT_JAIL && isInJail)
                    {
                        tweenPosition.to[0] = m_tileDirectMoveTo.transform.position[0] - 0.5f;
                        tweenPosition.to[1] = tweenPosition.to[1];
                        tweenPosition.to[2] = m_tileDirectMoveTo.transform.position[2] - 0.5f;
                    }
                    else
                    {
                        tweenPosition.to = m_tileDirectMoveTo.posRoleOn;
                    }

                    tweenPosition.from[0] = tweenPosition.to[0];
                    tweenPosition.from[2] = tweenPosition.to[2];
                    tweenPosition.Reset();
                    tweenPosition.PlayForward();
                    tweenPosition.eventReceiver = base.gameObject;
                    tweenPosition.callWhenFinished = "onRoleLand";
                    break;
                }
            }

            m_moveDirection = Vector3.forward;
            base.transform.rotation = Quaternion.LookRotation(m_moveDirection);
            m_subStep++;
        }

        if (m_subStep == 1 && !m_isTakeOff)
        {
            // Non-jail tiles and visitors to the jail use posRoleOn; only a jailed role takes the
            // offset spot.
            if (m_tileDirectMoveTo.blockType != BLOCK_TYPE.BT_JAIL)
            {
                base.transform.position = m_tileDirectMoveTo.posRoleOn;
            }
            else if (isInJail)
            {
                base.transform.position = m_tileDirectMoveTo.transform.position + new Vector3(-0.5f, 0f, -0.5f);
            }
            else
            {
                base.transform.position = m_tileDirectMoveTo.posRoleOn;
            }

            setStopBlock(m_tileDirectMoveTo, true, true);
            m_nextSubStepTimer = Time.time + 0.2f;
            m_subStep++;
        }

        if (m_subStep == 2 && Time.time > m_nextSubStepTimer)
        {
            isAfterMove = true;
            // TYPE_MAX clears every used-type bit at once.
            usedTypeFlagRemove(TRICK_CARD_TYPE.TYPE_MAX);
            globalObject.Instance.mainGameLogic.clearCardUseBarred();
            setActStep(ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);
            if (m_isRestAfterDirectMove)
            {
                globalObject.Instance.mainGameLogic.SendMessage("setRoleRest", this, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.ON_ROLE_MOVE_FINISH, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Walks m_selectMovePath one tile at a time. Phase 1 turns toward the next tile, phase 2 walks
    /// to it at 6 units per second, and arriving either returns to phase 1 or, on the last tile,
    /// goes to phase 3. That final phase pays move effects and reports the finish. It sets
    /// ROLE_ACT_STEP_MAX in the same frame, which matters because the path is empty by then and
    /// reading its first tile would throw.
    /// </summary>
    protected virtual void runMove()
    {
        tileBlock tileBlock = m_selectMovePath[0];
        if (m_subStep == 0)
        {
            m_totalMoveFootStep = m_selectMovePath.Count;
            base.transform.position = m_curBlock.posRoleOn;
            m_subStep++;
        }

        if (m_subStep == 1 && Time.time > m_nextSubStepTimer)
        {
            Vector3 toTile = tileBlock.posRoleOn - base.transform.position;
            // Besides rotating, RotateTowards changes the vector's length by up to 2 per call, so
            // m_moveDirection converges to toTile itself, length included, which is what V3Equal
            // compares against.
            if (utilityFunc.V3Equal(m_moveDirection, toTile))
            {
                m_subStep++;
                base.transform.GetComponent<Animator>().Play("j_move", -1, 0f);
            }
            else
            {
                m_moveDirection = Vector3.RotateTowards(m_moveDirection, toTile, Time.deltaTime * m_rotateSpeed, 2f);
                base.transform.rotation = Quaternion.LookRotation(m_moveDirection);
            }
        }

        if (m_subStep == 2)
        {
            // Only x and z follow the walk; y is kept so any height the role has is not disturbed.
            Vector3 stepPos = Vector3.MoveTowards(base.transform.position, tileBlock.posRoleOn, 6f * Time.deltaTime);
            base.transform.position = new Vector3(stepPos.x, base.transform.position.y, stepPos.z);
            if (utilityFunc.V3Equal(base.transform.position, tileBlock.posRoleOn))
            {
                globalObject.Instance.playSnd(13);
                // The count is sent before the tile is removed, so a 4-step walk reports 4, 3, 2,
                // 1.
                globalObject.Instance.mainGameLogic.SendMessage("onRoleMoveEachStep", (uint)m_selectMovePath.Count, SendMessageOptions.DontRequireReceiver);
                m_selectMovePath.RemoveAt(0);
                if (m_selectMovePath.Count == 0)
                {
                    m_subStep++;
                    setStopBlock(tileBlock);
                    base.transform.GetComponent<Animator>().Play("idle", -1, 0f);
                }
                else
                {
                    // Back to the turning phase with a timer of now, so turning to the next tile
                    // starts on the next frame.
                    m_subStep--;
                    base.transform.GetComponent<Animator>().Play("idle", -1, 0f);
                    tileBlock.rolePassBlock(this);
                    m_nextSubStepTimer = Time.time;
                }
            }

            runCameraFollow();
        }

        if (m_subStep == 3)
        {
            // Destiny 16 pays 30 per tile walked and destiny 17 charges the same; for example, a
            // 4-tile walk gives +120 or -120.
            if (m_destinyEffects.ContainsKey(16))
            {
                int cashGain = 30 * m_totalMoveFootStep;
                globalObject.Instance.mainGameLogic.roleCashAdd(this, cashGain);
                ArrayList tipArgs = new ArrayList();
                tipArgs.Add(m_totalMoveFootStep.ToString());
                tipArgs.Add(cashGain.ToString());
                globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("走了{0}步，獲得{1}資金", tipArgs);
            }

            if (m_destinyEffects.ContainsKey(17))
            {
                int cashLoss = 30 * m_totalMoveFootStep;
                globalObject.Instance.mainGameLogic.roleCashAdd(this, -cashLoss);
                ArrayList tipArgs = new ArrayList();
                tipArgs.Add(m_totalMoveFootStep.ToString());
                tipArgs.Add(cashLoss.ToString());
                globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("走了{0}步，損失{1}資金", tipArgs);
            }

            // Pays out once: the skill is switched off right after, and the tip shows the totals
            // including anything already accumulated in passSkillAdd and passCashAdd. The icon is
            // removed from curActRole, not necessarily this role.
            if (checkIsSpecialSkillOn(7) || checkIsSpecialSkillOn(1006))
            {
                if (this.curBlock.owner == otherRole && (bool)this.curBlock.buildingCtrlOnBlk)
                {
                    passSkillAdd += 5;
                }

                if (roleType == ROLE_TYPE.USER)
                {
                    passCashAdd += 100;
                }
                else
                {
                    passCashAdd += 50;
                }

                m_isSpecialSkillOn = false;
                globalObject.Instance.mainGameLogic.roleSkillAdd(this, passSkillAdd);
                globalObject.Instance.mainGameLogic.roleCashAdd(this, passCashAdd);
                ArrayList tipArgs = new ArrayList();
                tipArgs.Add(m_totalMoveFootStep.ToString());
                tipArgs.Add(passSkillAdd.ToString());
                tipArgs.Add(passCashAdd.ToString());
                globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("走了{0}步，共獲得{1}技數點以及{2}資金", tipArgs);
                globalObject.Instance.mainGameLogic.removeBuffIcon(curActRole, ICON_TYPE.SPECIIALSKILL, 99999);
            }

            isAfterMove = true;
            globalObject.Instance.mainGameLogic.SendMessage("onRoleMoveFinish", this, SendMessageOptions.DontRequireReceiver);
            setActStep(ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);
        }
    }

    /// <summary>
    /// Adds bits to the type's flags in the street, creating the entry if needed.
    /// </summary>
    public void addComboFlagOfBuildingTypeInStreet(int streetIdx, BUILDING_TYPE bdType, PROFIT_COMBO_FLAG flag)
    {
        if (m_comboFlagBdTypeInEachStreet[streetIdx].ContainsKey(bdType))
        {
            m_comboFlagBdTypeInEachStreet[streetIdx][bdType] |= flag;
        }
        else
        {
            m_comboFlagBdTypeInEachStreet[streetIdx].Add(bdType, flag);
        }
    }

    /// <summary>
    /// Clears the bits and drops the entry when no flag is left, so an entry present in the
    /// dictionary always carries some flag.
    /// </summary>
    public void removeComboFlagOfBuildingTypeInStreet(int streetIdx, BUILDING_TYPE bdType, PROFIT_COMBO_FLAG flag)
    {
        if (m_comboFlagBdTypeInEachStreet[streetIdx].ContainsKey(bdType))
        {
            m_comboFlagBdTypeInEachStreet[streetIdx][bdType] = (m_comboFlagBdTypeInEachStreet[streetIdx][bdType] & ~flag);
            if (m_comboFlagBdTypeInEachStreet[streetIdx][bdType] == PROFIT_COMBO_FLAG.FLAG_NONE)
            {
                m_comboFlagBdTypeInEachStreet[streetIdx].Remove(bdType);
            }
        }
    }

    /// <summary>
    /// A street index of -1 searches all 99 streets and returns true if any has a matching bit.
    /// </summary>
    public bool isComboFlagOfBuildingTypeInStreet(int streetIdx, BUILDING_TYPE bdType, PROFIT_COMBO_FLAG flag)
    {
        if (streetIdx == -1)
        {
            foreach (Dictionary<BUILDING_TYPE, PROFIT_COMBO_FLAG> streetFlags in m_comboFlagBdTypeInEachStreet)
            {
                if (streetFlags.ContainsKey(bdType) && (streetFlags[bdType] & flag) != 0)
                {
                    return true;
                }
            }
        }
        else if (m_comboFlagBdTypeInEachStreet[streetIdx].ContainsKey(bdType) && (m_comboFlagBdTypeInEachStreet[streetIdx][bdType] & flag) != 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// DEFENCE and SPEC cards are never recorded. Other types are OR-ed into the bit set and saved
    /// as an int.
    /// </summary>
    public void usedTypeFlagAdd(TRICK_CARD_TYPE cardType)
    {
        if (cardType == TRICK_CARD_TYPE.DEFENCE || cardType == TRICK_CARD_TYPE.SPEC)
        {
            return;
        }

        if (!usedTypeFlagCheck(cardType))
        {
            m_cardTypeFlag |= cardType;
            setRoleSaveData("cardTypeFlag", ((int)m_cardTypeFlag).ToString());
        }
    }

    /// <summary>
    /// TYPE_MAX clears every bit; any other value clears only its own bits. The result is saved
    /// either way.
    /// </summary>
    public void usedTypeFlagRemove(TRICK_CARD_TYPE cardType)
    {
        if (cardType == TRICK_CARD_TYPE.TYPE_MAX)
        {
            m_cardTypeFlag = TRICK_CARD_TYPE.NONE;
        }
        else
        {
            m_cardTypeFlag = (TRICK_CARD_TYPE)((int)m_cardTypeFlag & ~(int)cardType);
        }

        setRoleSaveData("cardTypeFlag", ((int)m_cardTypeFlag).ToString());
    }

    /// <summary>
    /// True if any bit overlaps, so a mask of several types reports true when any one of them was
    /// used.
    /// </summary>
    public bool usedTypeFlagCheck(TRICK_CARD_TYPE cardType)
    {
        if ((m_cardTypeFlag & cardType) != 0)
        {
            return true;
        }

        return false;
    }

    public bool isOwnTheTrickCard(int cardSerNum)
    {
        foreach (card item in m_cardsOwn)
        {
            if (item.trickCardInfo.serNum == cardSerNum)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// (int)bdType must be 0 to 5, the size of the monopoly and support arrays.
    /// </summary>
    public void setMonopoly(BUILDING_TYPE bdType, bool isMonopoly)
    {
        m_monopoly[(int)bdType] = isMonopoly;
    }

    public bool getMonopoly(BUILDING_TYPE bdType)
    {
        return m_monopoly[(int)bdType];
    }

    public bool hasUpstreamSupport(BUILDING_TYPE bdType)
    {
        return m_hasUpstreamSupport[(int)bdType];
    }

    public void setSupport(BUILDING_TYPE bdType, bool isSupport)
    {
        m_hasUpstreamSupport[(int)bdType] = isSupport;
    }

    /// <summary>
    /// Requires both the skill to be on and the chosen character to match the index;
    /// checkIsSpecialSkillFlag checks the separate flag the same way.
    /// </summary>
    public bool checkIsSpecialSkillOn(int characterIdx)
    {
        if (m_isSpecialSkillOn && selCharacterInfo.idx == characterIdx)
        {
            return true;
        }

        return false;
    }

    public bool checkIsSpecialSkillFlag(int characterIdx)
    {
        if (m_isSpecialSkillFlag && selCharacterInfo.idx == characterIdx)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads and writes go through the encrypted wrapper; every write is also saved under "cash".
    /// </summary>
    public int cash
    {
        get
        {
            return m_cash.encInt;
        }
        set
        {
            m_cash.encInt = value;
            setRoleSaveData("cash", m_cash.encInt.ToString());
        }
    }

    public int skillPoint
    {
        get
        {
            return m_skillPoint.encInt;
        }
        set
        {
            m_skillPoint.encInt = value;
            setRoleSaveData("skillPoint", m_skillPoint.encInt.ToString());
        }
    }

    public int pathCnts
    {
        get
        {
            return m_allMovePath.Count;
        }
    }

    public List<List<tileBlock>> allMovePath
    {
        get
        {
            return m_allMovePath;
        }
    }

    public ROLE_ACT_STEP actStep
    {
        get
        {
            return m_actStep;
        }
    }

    public ROLE_TYPE roleType
    {
        get
        {
            return m_roleType;
        }
    }

    public tileBlock curBlock
    {
        get
        {
            return m_curBlock;
        }
        set
        {
            m_curBlock = value;
        }
    }

    public int order
    {
        get
        {
            return m_order;
        }
        set
        {
            m_order = value;
        }
    }

    public List<tileBlock> ownBlocksArr
    {
        get
        {
            return m_ownBlocksArr;
        }
    }

    public List<buildingCtrl> ownBuildingsArr
    {
        get
        {
            return m_ownBuildingsArr;
        }
    }

    /// <summary>
    /// Unlike cash, estate values are not written to the save data.
    /// </summary>
    public int landEstate
    {
        get
        {
            return m_landEstate.encInt;
        }
        set
        {
            m_landEstate.encInt = value;
        }
    }

    public int buildingEstate
    {
        get
        {
            return m_buildingEstate.encInt;
        }
        set
        {
            m_buildingEstate.encInt = value;
        }
    }

    public int bonusPt
    {
        get
        {
            return m_bonusPt;
        }
        set
        {
            m_bonusPt = value;
        }
    }

    public int totalEarnCurWeek
    {
        get
        {
            return m_totalEarnCurWeek;
        }
        set
        {
            m_totalEarnCurWeek = value;
        }
    }

    public int totalSpendCurMonth
    {
        get
        {
            return m_totalSpendCurMonth;
        }
        set
        {
            m_totalSpendCurMonth = value;
        }
    }

    /// <summary>
    /// Sums each owned building's spend at its current level, SPEC buildings included; curLevel
    /// must index into info.spend.
    /// </summary>
    public int totalSpendPerMonth
    {
        get
        {
            int totalSpend = 0;
            foreach (buildingCtrl ownBuilding in ownBuildingsArr)
            {
                totalSpend += ownBuilding.info.spend[ownBuilding.curLevel];
            }

            return totalSpend;
        }
    }

    public List<card> cardsOwn
    {
        get
        {
            return m_cardsOwn;
        }
        set
        {
            m_cardsOwn = value;
        }
    }

    public int curPathSelected
    {
        get
        {
            return m_curPathSelected;
        }
        set
        {
            m_curPathSelected = value;
        }
    }

    public Dictionary<BUILDING_TYPE, int> eachBuildingTypeCnts
    {
        get
        {
            return m_eachBuildingTypeCnts;
        }
    }

    public Dictionary<BUILDING_TYPE, int>[] eachBuildingTypeCntsInStreet
    {
        get
        {
            return m_eachBuildingTypeCntsInStreet;
        }
    }

    public Dictionary<string, int>[] roleOwnEachBuildingCntsInStreet
    {
        get
        {
            return m_roleOwnEachBuildingCntsInStreet;
        }
    }

    public Dictionary<int, destinyInfo> destinyEffects
    {
        get
        {
            return m_destinyEffects;
        }
    }

    public int[] eachBuildingCntsInType
    {
        get
        {
            return m_eachBuildingCntsInType;
        }
    }

    public Dictionary<int, trickCardInfo> trickEffects
    {
        get
        {
            return m_trickEffects;
        }
    }

    /// <summary>
    /// changeRoleRank receives the old rank, because m_curRankInGame is updated only after that
    /// call.
    /// </summary>
    public int rankInGame
    {
        get
        {
            return m_curRankInGame;
        }
        set
        {
            setRoleSaveData("rankInGame", value.ToString());
            globalObject.Instance.mainGameLogic.changeRoleRank(order, m_curRankInGame, value);
            m_curRankInGame = value;
        }
    }

    public string nickname
    {
        get
        {
            return m_nickname;
        }
        set
        {
            m_nickname = value;
        }
    }

    public int restTimes
    {
        get
        {
            return m_restTimes;
        }
        set
        {
            m_restTimes = value;
            setRoleSaveData("restTimes", value.ToString());
        }
    }

    public int restPassTimes
    {
        get
        {
            return m_restPassTimes;
        }
        set
        {
            m_restPassTimes = value;
            setRoleSaveData("restPassTimes", value.ToString());
        }
    }

    public bool isFirstRoundRest
    {
        get
        {
            return m_isFirstRoundRest;
        }
        set
        {
            m_isFirstRoundRest = value;
            setRoleSaveData("isFirstRoundRest", value.ToString());
        }
    }

    public int stepLock
    {
        get
        {
            return m_stepLock;
        }
        set
        {
            m_stepLock = value;
            setRoleSaveData("stepLock", value.ToString());
        }
    }

    public int specDiceCnts
    {
        get
        {
            return m_specDiceCnts;
        }
        set
        {
            m_specDiceCnts = value;
            setRoleSaveData("specDiceCnts", value.ToString());
        }
    }

    public float specDiceMutiple
    {
        get
        {
            return m_specDiceMutiple;
        }
        set
        {
            m_specDiceMutiple = value;
            setRoleSaveData("specDiceMutiple", value.ToString());
        }
    }

    public bool canSelect2AtkCards
    {
        get
        {
            return m_canSelect2AtkCards;
        }
        set
        {
            m_canSelect2AtkCards = value;
        }
    }

    public int atkCardSelectCnts
    {
        get
        {
            return m_atkCardSelectCnts;
        }
        set
        {
            m_atkCardSelectCnts = value;
        }
    }

    public bool isInJail
    {
        get
        {
            return m_isInJail;
        }
        set
        {
            m_isInJail = value;
            setRoleSaveData("isInJail", value.ToString());
        }
    }

    public roleBase otherRole
    {
        get
        {
            return m_otherRole;
        }
        set
        {
            m_otherRole = value;
        }
    }

    public bool isStrikeBack
    {
        get
        {
            return m_isStrikeBack;
        }
        set
        {
            m_isStrikeBack = value;
        }
    }

    public int returnBackSno
    {
        get
        {
            return m_returnBackSno;
        }
        set
        {
            m_returnBackSno = value;
        }
    }

    public bool isAfterMove
    {
        get
        {
            return m_isAfterMove;
        }
        set
        {
            m_isAfterMove = value;
            setRoleSaveData("isAfterMove", value.ToString());
        }
    }

    public bool isMeteor
    {
        get
        {
            return m_isMeteor;
        }
        set
        {
            m_isMeteor = value;
            setRoleSaveData("isMeteor", value.ToString());
        }
    }

    public bool isKidnapped
    {
        get
        {
            return m_isKidnapped;
        }
    }

    public bool isIndemnity
    {
        get
        {
            return m_isIndemnity;
        }
        set
        {
            m_isIndemnity = value;
        }
    }

    public bool isInsurance
    {
        get
        {
            return m_isInsurance;
        }
        set
        {
            m_isInsurance = value;
        }
    }

    public uint totalIncomeStack
    {
        get
        {
            return m_totalIncomeStack;
        }
        set
        {
            m_totalIncomeStack = value;
        }
    }

    public uint totalSpendStack
    {
        get
        {
            return m_totalSpendStack;
        }
        set
        {
            m_totalSpendStack = value;
        }
    }

    public characterInfo selCharacterInfo
    {
        get
        {
            return m_characterInfo;
        }
        set
        {
            m_characterInfo = value;
        }
    }

    public int specialSkillPt
    {
        get
        {
            return m_specialSkillPt;
        }
        set
        {
            m_specialSkillPt = value;
            setRoleSaveData("specialSkillPt", value.ToString());
        }
    }

    public bool isSpecialSkillOn
    {
        get
        {
            return m_isSpecialSkillOn;
        }
        set
        {
            m_isSpecialSkillOn = value;
        }
    }

    public bool isBackMove
    {
        get
        {
            return m_isBackMove;
        }
    }

    /// <summary>
    /// Setting true adds the skill icon; setting false leaves the icon in place, so the caller
    /// removes it, as runSSkillDiscount does. The value is saved either way.
    /// </summary>
    public bool isSpecialSkillFlag
    {
        get
        {
            return m_isSpecialSkillFlag;
        }
        set
        {
            m_isSpecialSkillFlag = value;
            if (m_isSpecialSkillFlag)
            {
                globalObject.Instance.mainGameLogic.addBuffIcon<object>(this, ICON_TYPE.SPECIIALSKILL, null);
            }

            setRoleSaveData("isSpecialSkillFlag", value.ToString());
        }
    }

    /// <summary>
    /// Counts owned buildings that are not SPEC, each copy separately.
    /// </summary>
    public int ownStoreCnts
    {
        get
        {
            int storeCnts = 0;
            foreach (buildingCtrl ownBuilding in ownBuildingsArr)
            {
                if (ownBuilding.info.type != BUILDING_TYPE.SPEC)
                {
                    storeCnts++;
                }
            }

            return storeCnts;
        }
    }

    public Dictionary<BUILDING_TYPE, PROFIT_COMBO_FLAG>[] comboFlagBdTypeInEachStreet
    {
        get
        {
            return m_comboFlagBdTypeInEachStreet;
        }
    }

    public int passStartTileTimes
    {
        get
        {
            return m_passStartTileTimes;
        }
        set
        {
            m_passStartTileTimes = value;
        }
    }

    public int maxIncomeAWeek
    {
        get
        {
            return m_maxIncomeAWeek;
        }
        set
        {
            m_maxIncomeAWeek = value;
        }
    }

    public int negotiationCnts
    {
        get
        {
            return m_negotiationCnts;
        }
        set
        {
            m_negotiationCnts = value;
            setRoleSaveData("negotiationCnts", value.ToString());
        }
    }

    /// <summary>
    /// Cash plus land and building estate values.
    /// </summary>
    public int gameScore
    {
        get
        {
            return cash + landEstate + buildingEstate;
        }
    }

    /// <summary>
    /// The setter stores only the GameObject and needs a non-null role; the getter resolves the
    /// component on each read, so it throws if no role was ever set.
    /// </summary>
    public static roleBase curActRole
    {
        get
        {
            return m_curActRole.GetComponent<roleBase>();
        }
        set
        {
            m_curActRole = value.gameObject;
        }
    }

    /// <summary>
    /// Signature of onControlUIVisible: the role's order and whether to show.
    /// </summary>
    public delegate void VoidDelegate(int order, bool bShow);
}
