/*
 * Drives a boss opponent's turns in a board game, limited to logistics buildings. Each frame,
 * Update dispatches on the inherited action step. Before the dice, runBossAIByTurn picks at most
 * one action and usually starts a numbered speech. onSpeakFinish then carries out the action tied
 * to that speech index, so the two methods must agree on the numbers. A special skill adds three
 * attack cards to m_specialCardList and sets m_trickCardTimes to 1, and tryCastSpecialSkill keeps
 * refusing until those attacks are spent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("Investor Wars/Game/roles/roleBoss3")]
public class roleBoss3 : roleEnemy {
	/// <summary>
	/// Set once the spend-all speech has been shown, so the next pass that meets the same condition
	/// moves instead of speaking again.
	/// </summary>
	private bool m_isSpecialActDone = false;
	private int m_specialSkillUseTimes = 0;

	private int m_curTrickcardIdx = 0;	//臨時記錄要出的攻擊卡
	private bool m_isUseSkillUp = false;	//一次性使用國家經濟政策
	private int m_trickCardTimes = 0;		//攻擊卡使用次數
	private int m_use4004Rounds;	//上次使用4004時的繞圈數

	private List<int> m_specialCardList = new List<int>();

	//必出攻擊卡牌
	private int[] attackCardArr = {
		2002, 2003, 2004, 2005, 2006, 2010, 2013, 2014, 2019, 2020, 2021, 2022
	};

	private void Start() {
	}

	private void Update() {
		base.onUpdate ();
		switch (m_actStep) {
		case ROLE_ACT_STEP.ROLE_WAIT_SELECT_BEFORE:	//擲骰子前選牌
			runBossAIByTurn (globalObject.Instance.mainGameLogic.curTurns);
			break;
		case ROLE_ACT_STEP.ROLE_MOVE_FINISH:	//到達目的地，擺建物或直接付過路費
			runMoveFinish ();
			break;
		case ROLE_ACT_STEP.ROLE_PATH_SELECT:
			runSelectMoveWay ();
			break;
		case ROLE_ACT_STEP.ROLE_ON_SPECIAL_SKILL:
			runSpecialSkillResult ();
			break;
		default:
			break;
		}
	}

	override public void onStart()
	{
		base.onStart ();
		// -1 records that the once-per-lap 4004 rule has not fired yet.
		m_use4004Rounds = -1;
		m_roleType = ROLE_TYPE.ENEMY;
		m_bdTypeLimit = BUILDING_TYPE.LOGISTICS;
		m_curSpeakInfos = speakInfoList.boss3Infos;

		//特殊技能卡
		m_specialCardList.Add (1006);
		m_specialCardList.Add (4004);
	}

	/// <summary>
	/// Each speech index maps to one action. Cases 3 to 6 all play m_curTrickcardIdx, which
	/// runBossAIByTurn stores before starting the speech.
	/// </summary>
	public override void onSpeakFinish(int speakIdx)
	{
		switch (speakIdx) {
		case 0:
			globalObject.Instance.mainGameLogic.delaySetGameStep (gameScnLogic.GAME_STEP.ENTRY_ROLE_ROUND, 0f);
			break;
		case 1:
			//	4001	國家經濟政策
			bossUseCard (4001);
			break;
		case 2:	//特殊技能
			enemyCastSpecialSkill ();
			break;
		case 3:	//隨機攻擊卡
			bossUseCard (m_curTrickcardIdx);
			break;
		case 4:	//隨機攻擊卡
			bossUseCard (m_curTrickcardIdx);
			break;
		case 5:	//隨機攻擊卡
			bossUseCard (m_curTrickcardIdx);
			break;
		case 6:	//隨機攻擊卡
			bossUseCard (m_curTrickcardIdx);
			break;
		case 7:
			//	1006	爱管闲事
			bossUseCard (1006);
			break;
		case 8:
			{
			//	想花光所有錢
			if (!isDisableManageCard ()) {
				bossUseCard (1010);
			} else {
				//	移動
				runSelectBeforeMove(false);
			}
			break;
		}
		case 9:
			{
			//	4004	万物互联
			bossUseCard (4004);
			break;
			}

		default:
			break;
		}
	}

	protected override void runSpecialSkillResult()
	{
		m_specialSkillUseTimes++;
		specialSkillPt = 0;	//歸0

		m_isSpecialSkillOn = true;
		// randomIntArray works on the array in place, and the first three entries become this
		// skill's cards.
		utilityFunc.randomIntArray (attackCardArr);
		int[] attackCards3 = new int[3];
		for (int i = 0; i < 3; i++) {
			attackCards3 [i] = attackCardArr [i];
		}
		for(int i=0; i<3;i++){
			m_specialCardList.Add (attackCards3[i]);
		}
		// Starting at 1 routes the attacks through speeches 3, 5 and 6, and the counter reaches 4
		// after the third; only then does tryCastSpecialSkill stop refusing.
		m_trickCardTimes = 1;		//攻擊次數
		usedTypeFlagAdd(TRICK_CARD_TYPE.MOVE);

		//	到gamelogic分配卡片
		globalObject.Instance.mainGameLogic.get3Cards (attackCards3);
		// Moves to a step that Update does not handle, so this result runs only once.
		setActStep (ROLE_ACT_STEP.ROLE_ACT_STEP_MAX);
	}

	/// <summary>
	/// Picks at random among logistics buildings whose first-level skill-point cost does not exceed
	/// the current skill points.
	/// </summary>
	public override void onNoBuildingCanBuy()
	{
		List<buildingInfo> canBuyBd = new List<buildingInfo>();
		for(int j=0; j< buildings.buildingsLogistics.Length; j++){
			//把技能點不夠的建物移除
			if(buildings.buildingsLogistics[j].skillPts[0] > m_skillPoint.encInt ){
				continue;
			}
			canBuyBd.Add(buildings.buildingsLogistics[j]);
		}
		//	隨機挑一個買得起的建物
		int bdInDex = Random.Range(0, canBuyBd.Count);
		m_curBlock.GetComponent<tileBlock> ().roleBuyThis (this, canBuyBd [bdInDex], -1, false);
	}

	/// <summary>
	/// Checks run in priority order, and each one that acts returns, so at most one action starts
	/// per call.
	/// </summary>
	public override void runBossAIByTurn(int curTurn)
	{
		//	領先者本週收入比自己多時，想花光所有錢
		if(!m_isLastSpeak && globalObject.Instance.leadingRole.cash > 0 && globalObject.Instance.leadingRole.totalEarnCurWeek > totalEarnCurWeek){
			if (m_isSpecialActDone) {
				m_isSpecialActDone = false;
				runSelectBeforeMove(false);
			} else {
				m_isSpecialActDone = true;
				m_isLastSpeak = true;
				showSpeak (8);
			}
			return;
		}

		//	第2回合後使用一次國家經濟政策
		if (!m_isUseSkillUp && curTurn > 1 && !trickEffects.ContainsKey (2022)) {
			m_isUseSkillUp = true;
			showSpeak (1);
			return;
		}
		//	技能點為0時，每繞一圈最多一次隨機使用万物互联
		if (m_use4004Rounds != passStartTileTimes && skillPoint == 0 && curTurn > 2 && Random.Range (0, 2) == 0 && !isDisableMoveCard()) {
			m_use4004Rounds = passStartTileTimes;
			showSpeak (9);
			return;
		}

		bool useCardThisTurn = false;		//每一局 只使用一張卡
		if (globalObject.Instance.mainGameLogic.curTurns < 33 ) {
			if (!m_isSpecialSkillOn && !trickEffects.ContainsKey (2022) && 
			    m_specialCardList.Count > 0 && !useCardThisTurn) {
				// When losing, Random.Range(1, 2) always returns 1, so a card is always tried.
				// Otherwise Random.Range(1, 5) returns 1 to 4, a 1 in 4 chance.
				int notBestRatio = (isLose ()) ? 2 : 5;		//輸了必出卡，否則1/4機率
				if (Random.Range (1, notBestRatio) == 1) {
					utilityFunc.randomIntList (ref m_specialCardList);
					foreach (int cardIdx in m_specialCardList) {
						trickCardInfo curCard = trickCardLogic.getTrickCardInfo (cardIdx);
						if (curCard.type == TRICK_CARD_TYPE.MANAGE && (isDisableManageCard () || !isLose ()) ) {
							continue;		//	不能用經營卡，或沒輸就不用
						}
						if (curCard.type == TRICK_CARD_TYPE.MOVE && (isDisableMoveCard ()) ) {
							continue;
						}
						if (!usedTypeFlagCheck (curCard.type) && isCardUseFul(cardIdx) ) {
							if (curCard.type == TRICK_CARD_TYPE.ATTACK) {
								if (m_trickCardTimes > 3) {
									continue;	//攻擊卡最多3次
								} else if (m_trickCardTimes == 1) {
									m_curTrickcardIdx = cardIdx;
									showSpeak (3);
								} else if (m_trickCardTimes == 2) {
									m_curTrickcardIdx = cardIdx;
									showSpeak (5);
								} else if (m_trickCardTimes == 3) {
									m_curTrickcardIdx = cardIdx;
									showSpeak (6);
								}
								useCardThisTurn = true;
								m_trickCardTimes++;
								// The list is changed inside the foreach, so each removal is
								// followed directly by break, which ends the enumeration before it
								// advances.
								m_specialCardList.Remove (cardIdx);
								break;				//每回合只出一張卡
							} else {
								m_specialCardList.Remove (cardIdx);
								if (cardIdx == 4004) {
									showSpeak (9);
								} else if (cardIdx == 1006) {
									showSpeak (7);
								} else {
									bossUseCard (cardIdx);
								}
								useCardThisTurn = true;
								break;
							}
						}
					}
				}
			}

			if(!useCardThisTurn && specialSkillPt >= 100){
				useCardThisTurn = tryCastSpecialSkill();
				if (useCardThisTurn) {
					showSpeak (2);
					return;		//使用特殊技能，就先跳出這回合
				}
			}
		}

		if (useCardThisTurn) {
			return;
		}

		// Turn 0 shows the opening speech, whose finish (case 0) enters the role round. Later
		// turns go to the dice.
		switch (curTurn) {
		case 0:		//第一回合顯示開場對話
			showSpeak (0);
			break;
		default: {
			runSelectBeforeMove(false);
			break;
		}
		}

	}

	protected override bool tryCastSpecialSkill()
	{
		// Values 1 to 3 mean attack cards from the last special skill remain. Values of 0, or 4
		// and above, allow casting.
		if (m_trickCardTimes > 0 && m_trickCardTimes < 4) {
			return false;		//攻擊卡沒出完
		}

		if (usedTypeFlagCheck (TRICK_CARD_TYPE.MOVE)) {
			return false;		//本回合已用過移動卡
		}

		if (Random.Range (0, 2) == 0) {		//本回合發動特殊技能
			return true;
		}

		return false;
	}

	protected override void runSelectBeforeMove(bool isNoUseCard = false)
	{
		// A locked step count replaces the roll. The dice counters are set as if one die had
		// stopped, onDiceStop receives the locked value, and the lock is cleared.
		if(roleBase.curActRole.stepLock != -1)
		{
			globalObject.Instance.mainGameLogic.diceThrowCnts = 1;
			globalObject.Instance.mainGameLogic.diceStopCnts = 0;
			globalObject.Instance.mainGameLogic.SendMessage("onDiceStop", roleBase.curActRole.stepLock, SendMessageOptions.DontRequireReceiver);
			roleBase.curActRole.stepLock = -1;
		}else{
			// The argument is not passed on; the base method always gets true.
			base.runSelectBeforeMove (true);
		}
	}

	/// <summary>
	/// Before turn 13, filters the logistics buildings and returns the first entry after a shuffle
	/// and a sort by score, or null when none pass. From turn 13 on, it defers to the base choice.
	/// </summary>
	override protected buildingInfo decideBuilding()
	{
		//前13回合自行挑選物流建物
		if(globalObject.Instance.mainGameLogic.curTurns < 13)
		{
			buildingInfo bdInfo = null;
			ArrayList bdScoreAL=new ArrayList();
			for(int j=0;j< buildings.buildingsLogistics.Length; j++){
				if(buildings.buildingsLogistics[j].number > 3008 ){
					continue;
				}
				//把技能點不夠的建物移除
				if(buildings.buildingsLogistics[j].skillPts[0] > m_skillPoint.encInt ){
					continue;
				}

				//一條街最多2個相同類型之建物
				m_curBlock.updateEachBuildingCntsInStreet();
				if (tileBlock.eachBuildingCntsInStreet[m_curBlock.atStreet] != null &&
					tileBlock.eachBuildingCntsInStreet[m_curBlock.atStreet].ContainsKey (buildings.buildingsLogistics[j].modal) &&
					tileBlock.eachBuildingCntsInStreet [m_curBlock.atStreet] [buildings.buildingsLogistics[j].modal] >= 2 ) {
					continue;
				}

				//高價建物需保留足夠技能點
				if (!m_isAnyChain && buildings.buildingsLogistics [j].cost [0] > 500 && maxIncomeAWeek * 2 < buildings.buildingsLogistics [j].cost [0]) {
					int maxDescSKillPt = 0;
					if (m_eachBuildingCnts.ContainsKey (buildings.buildingsLogistics [j].modal)) {
						maxDescSKillPt = buildings.buildingsLogistics [j].skillPts[0] * (3 - m_eachBuildingCnts [buildings.buildingsLogistics [j].modal]);
					} else {
						maxDescSKillPt = buildings.buildingsLogistics [j].skillPts[0] * 3;
					}
					if (skillPoint < maxDescSKillPt) {
						continue;
					}
				}

				buildingScore bdScoreInfo = new buildingScore();
				bdScoreInfo.bdInfo = buildings.buildingsLogistics[j];
				bdScoreInfo.score = caculateBuildingScore (bdScoreInfo.bdInfo);
				bdScoreAL.Add(bdScoreInfo);
			}

			if(bdScoreAL.Count > 0){
				// Shuffling before the sort varies the order among buildings that the comparer
				// ranks as equal.
				utilityFunc.randomObjecArrayList<roleEnemy.buildingScore>(ref bdScoreAL, 0);
				bdScoreAL.Sort(new buildingScoreComparer());
				bdInfo = (bdScoreAL[0] as buildingScore).bdInfo;
			}
			return bdInfo;
		}
		//一般角色
		return base.decideBuilding();
	}

}
