/*
 * Places trick and destiny cards on map tiles at setup, builds the player's opening hand from
 * bought card packages, and handles using, arranging and showing hand cards. Played effects run as
 * per-frame step handlers: each checks m_subStep, waits until Time.time passes m_delayTimer, acts,
 * sets a new delay and advances m_subStep, and finally picks the next GAME_STEP through
 * setGameStep, often through WAIT_CAMERA_ZOOMIN with m_nextStepAfterZoomInOut. The combo, trick
 * and destiny handlers share m_comboEffectList as a queue, reading and removing its head entry.
 * Hand slots in m_cardsInRoleHand are reused objects, and a role's cardsOwn list is rebuilt from
 * whichever slots are active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class gameScnLogic : MonoBehaviour 
{
	/// <summary>
	/// Chooses one of three layouts: the fixed teach-mode card, per-street placement for map 1010,
	/// or a shuffled walk over every tile for all other maps.
	/// </summary>
	private void randomCardsOnMap() 
	{
		// Runs before any card is added, whichever layout is taken below.
		m_destinyLogic.clearCntsInMap();
		//teach mode
		if (globalObject.isTeachMode) 
		{
			foreach (Transform t in tileBlock.allTileList) 
			{
				if (t.GetComponent<tileBlock>().blockType == BLOCK_TYPE.BT_NORMAL) 
				{
					trickCardInfo tci = null;
					//in street 1, add a trick card
					if (t.GetComponent<tileBlock>().atStreet == 0) 
					{
						// Only the tile with order 5 on street 0 gets a card, and its info is
						// built from the fixed id 4010 instead of a draw.
						if (t.GetComponent<tileBlock>().order == 5) 
						{
							t.GetComponent<tileBlock>().addCard(m_cardTmp, CARD_TYPE.TRICK);
							tci = new trickCardInfo(trickCardLogic.getTrickCardInfo(4010));
						}
					}
					if (tci != null) 
					{
						t.GetComponent<tileBlock>().cardOn.GetComponent<card>().trickCardInfo = tci;
						t.GetComponent<tileBlock>().cardOn.GetComponent<card>().sno = tci.serNum;
						t.GetComponent<tileBlock>().cardOn.GetComponent<card>().title = tci.title;
					}
				}
			}
		}
		else
		{
			switch (globalObject.Instance.mapStageInfo.mapId)
			{
				case 1010:
					// Map 1010 fills each street on its own. An index per tile order is shuffled,
					// and the tiles are visited in that order.
					for (int i = 0; i < tileBlock.streetsContainer.Length; i++)
					{
						if (tileBlock.streetsContainer[i] == null) continue;
						int[] arrRandom = new int[tileBlock.streetsContainer[i].Count];
						for (int j = 0; j < arrRandom.Length; j++)
						{
							arrRandom[j] = j;
						}
						for (int j = 0; j < 11; j++)
						{
							utilityFunc.randomIntArray(arrRandom);
						}
						int curCardsCnts = 0;
						int curOrder = 0;
						// The first three matched tiles become destiny slots and the next two
						// become trick slots. A tile with a role on it still uses up its slot but
						// gets no card, so a street gets at most 3 destiny and 2 trick cards. An
						// order with no matching tile does not advance the count.
						for (int j = 0; j < arrRandom.Length; j++)
						{
							curOrder = arrRandom[j];
							foreach (tileBlock c in tileBlock.streetsContainer[i])
							{
								if (c.order == curOrder)
								{
									if (!c.isAnyRoleOn())
									{
										if (curCardsCnts < 3) //增加一组3张运气卡
										{
											addNewCardOnMap(CARD_TYPE.DESTINY, c.transform);
										}
										else
										{
											addNewCardOnMap(CARD_TYPE.TRICK, c.transform);
										}
									}
									curCardsCnts++;
									break;
								}
							}
							if (curCardsCnts == 5) break;
						}
					}
					break;
				default:
					// m_tileIdxCardOn is a shuffled permutation of allTileList indices, and
					// m_curTileIdxAddTile is a random cursor into it. addNewCardOnMap reads both
					// when no tile is passed.
					m_tileIdxCardOn = new int[tileBlock.allTileList.Count];
					for (int i = 0; i < m_tileIdxCardOn.Length; i++)
					{
						m_tileIdxCardOn[i] = i;
					}
					m_curTileIdxAddTile = UnityEngine.Random.Range(0, tileBlock.allTileList.Count);
					//更复杂的随机放置卡片		
					for (int i = 0; i < 13; i++)
					{
						m_tileIdxCardOn = utilityFunc.randomIntArray(m_tileIdxCardOn);
					}
					int addCnt = 0;
					// addCnt ends at the last trick index, and the destiny loop starts from there.
					// With m_initCardCnts = 9 the trick loop runs 6 times, addCnt becomes 5, and
					// destiny runs for 5..8, which is 4 cards. If the trick loop never runs,
					// addCnt stays 0 and all m_initCardCnts cards are destiny.
					for (int i = 0; i < m_initCardCnts * 2 / 3; i++)
					{
						addNewCardOnMap(CARD_TYPE.TRICK);
						addCnt = i;
					}
					for (; addCnt < m_initCardCnts; addCnt++)
					{
						addNewCardOnMap(CARD_TYPE.DESTINY);
					}
					break;
			}
			
		}
	}
	/// <summary>
	/// Adds the new card on map.
	/// </summary>
	/// <param name="cardType">Card type.</param>
	private void addNewCardOnMap(CARD_TYPE cardType, Transform tile = null) 
	{
		// With no tile given, takes the next tile from the shuffled permutation. The cursor wraps
		// to 0 after the last index, so repeated calls keep cycling through all tiles.
		Transform t = null;
		if (tile == null)
		{
			t = tileBlock.allTileList[m_tileIdxCardOn[m_curTileIdxAddTile]];
			m_curTileIdxAddTile += 1;
			if (m_curTileIdxAddTile == tileBlock.allTileList.Count) m_curTileIdxAddTile = 0;
		}
		else
		{
			t = tile;
		}
		// Tiles that are not BT_NORMAL, or that hold a role, are skipped by calling again with the
		// cursor already advanced. A tile passed in by the caller skips both checks.
		if (tile == null && t.GetComponent<tileBlock>().blockType != BLOCK_TYPE.BT_NORMAL) 
		{
			addNewCardOnMap(cardType);
		}
		else if (tile == null && t.GetComponent<tileBlock>().isAnyRoleOn()) 
		{
			addNewCardOnMap(cardType);
		}
		else 
		{
			// The tile creates its card first, because the info below is written onto tile.cardOn.
			t.GetComponent<tileBlock>().addCard(m_cardTmp, cardType);
			if (cardType == CARD_TYPE.TRICK) 
			{
				trickCardInfo tci;
				// The trick card is drawn with TRICK_CARD_TYPE arguments chosen by map id: MOVE
				// for map 5, ATTACK for map 10, ATTACK in the last argument for maps 1001 and
				// 1002, and NONE in both for all others.
				if (globalObject.Instance.mapStageInfo.mapId == 5) //增加 在小游戏中用到卡片
				{
					tci = m_trickCardLogic.takeOneTrickCard(ROLE_TYPE.USER, -1, TRICK_CARD_TYPE.MOVE, TRICK_CARD_TYPE.NONE);
				}
				else if (globalObject.Instance.mapStageInfo.mapId == 10)
				{
					tci = m_trickCardLogic.takeOneTrickCard(ROLE_TYPE.USER, -1, TRICK_CARD_TYPE.ATTACK, TRICK_CARD_TYPE.NONE);
				}
				else if (globalObject.Instance.mapStageInfo.mapId == 1001 || globalObject.Instance.mapStageInfo.mapId == 1002)
				{
					tci = m_trickCardLogic.takeOneTrickCard(ROLE_TYPE.USER, -1, TRICK_CARD_TYPE.NONE, TRICK_CARD_TYPE.ATTACK);
				}
				else
				{
					tci = m_trickCardLogic.takeOneTrickCard(ROLE_TYPE.USER, -1, TRICK_CARD_TYPE.NONE, TRICK_CARD_TYPE.NONE);
				}
				t.GetComponent<tileBlock>().cardOn.GetComponent<card>().trickCardInfo = tci;
				t.GetComponent<tileBlock>().cardOn.GetComponent<card>().sno = tci.serNum;
				t.GetComponent<tileBlock>().cardOn.GetComponent<card>().title = tci.title;
			}
			else if (cardType == CARD_TYPE.DESTINY) 
			{
				destinyInfo di = m_destinyLogic.takeOneDestinyCard();
				t.GetComponent<tileBlock>().cardOn.GetComponent<card>().destinyCardInfo = di;
				t.GetComponent<tileBlock>().cardOn.GetComponent<card>().sno = di.serNum;
				t.GetComponent<tileBlock>().cardOn.GetComponent<card>().title = di.title;
			}
			// Called only after the card's info, sno and title are set.
			t.GetComponent<tileBlock>().onCardInfoSetted();
		}
	}
	private void onCardDragFinish(GameObject dragCard) 
	{
		// Dropping a dragged card plays it for the acting role, except in teach mode, where the
		// drag does nothing here.
		if (!globalObject.isTeachMode) 
		{
			useCard(roleBase.curActRole, dragCard.GetComponent<card>(), true);
		}
	}
	public void clearCardUseBarred() 
	{
		// Passes TYPE_MAX with false to clear the barred display for the acting role's slot.
		m_uiGameInfoWg.GetComponent<gameInfoWg>().showCardUseBarred(roleBase.curActRole.order, TRICK_CARD_TYPE.TYPE_MAX, false);
	}
	public void useCard(roleBase role, card cardOnUse, bool isDragUse = false) 
	{
		// The drag flag and the user role are kept in fields for the ROLE_USE_CARD step entered at
		// the end.
		m_isUseCardByDrag = isDragUse;
		m_roleWhoUseCard = role;
		NGUITools.SetActive(m_cardUseDesc, false);
		// The played card's info becomes curTrickCard, and m_cardBig shows the same card face up.
		m_trickCardLogic.curTrickCard = cardOnUse.trickCardInfo;	
		
		m_cardBig.GetComponent<card>().type = CARD_TYPE.TRICK;
		m_cardBig.GetComponent<card>().sno = cardOnUse.trickCardInfo.serNum;
		m_cardBig.GetComponent<card>().title = cardOnUse.trickCardInfo.title;

		m_cardBig.GetComponent<card>().front = true;

		// Defence and special cards never set the barred display. Every other type marks its own
		// type as barred for this role.
		if (cardOnUse.trickCardInfo.type != TRICK_CARD_TYPE.DEFENCE && cardOnUse.trickCardInfo.type != TRICK_CARD_TYPE.SPEC) 
		{
			m_uiGameInfoWg.GetComponent<gameInfoWg>().showCardUseBarred(m_roleWhoUseCard.order, cardOnUse.trickCardInfo.type, true);
		}
		
		
		//disable all cards collider
		disableAllCardsColllider();
		
		//remove card from role's hand
		m_roleWhoUseCard.cardsOwn.Remove(cardOnUse);
		// The played card has to be out of cardsOwn before this call, because the hand slots are
		// refilled from the list in order.
		arrangeCardsInHand(m_roleWhoUseCard);
		if (m_roleWhoUseCard == globalObject.Instance.leadingRole && cardOnUse.trickCardInfo.type != TRICK_CARD_TYPE.DEFENCE)
		{
			card.arrangePosCardBigInHand(m_cardsInRoleHand[0], m_roleWhoUseCard.cardsOwn.Count);
		}
		// A role allowed two attack cards counts each attack card it plays. On the second one the
		// flag is cleared and the matching buff icon is removed.
		if (m_roleWhoUseCard.canSelect2AtkCards && cardOnUse.trickCardInfo.type == TRICK_CARD_TYPE.ATTACK) 
		{
			m_roleWhoUseCard.atkCardSelectCnts += 1;
			if (m_roleWhoUseCard.atkCardSelectCnts == 2) 
			{
				m_roleWhoUseCard.canSelect2AtkCards = false;
				removeBuffIcon(m_roleWhoUseCard, ICON_TYPE.TRICK, TRICK_EFFECT_TYPE.GIRLS_HAS_DIFFERENT_ROLL_DICE);
			}
		}
		setGameStep(GAME_STEP.ROLE_USE_CARD);
	}
	public void arrangeCardsInHand(roleBase role) 
	{
		// Fills the role's slots in order from cardsOwn and hides the unused slots. It then
		// rebuilds cardsOwn from the active slots and saves each slot's serial number.
		if (role.cardsOwn == null) return;
		
		//big enemy cards is hide, so show leadingrole cards
		if (role.order == 1) 
		{
			NGUITools.SetActive(m_handCardsGrp[1], true);
		}
		int curCardsCnts = 0;
		GameObject[] curCards = m_cardsInRoleHand[role.order];
		// Slot n takes the data of cardsOwn[n]. When cardsOwn holds the slot components
		// themselves, as the rebuild below and initSetPlayerCards leave it, copying front to back
		// means each slot reads from a later slot that has not yet been overwritten.
		foreach (GameObject c in curCards) 
		{
			if (curCardsCnts >= role.cardsOwn.Count) 
			{
				NGUITools.SetActive(c, false);
			}
			else 
			{
				card curRoleCard = role.cardsOwn[curCardsCnts]; 
				c.GetComponent<card>().sno = curRoleCard.sno;
				c.GetComponent<card>().title = curRoleCard.title;
				c.GetComponent<card>().trickCardInfo = curRoleCard.trickCardInfo;
				NGUITools.SetActive(c, true);
			}
			curCardsCnts++;
		}
		// After the rebuild, cardsOwn lists the slot components in slot order. Save key
		// "cardsOwnN" holds slot N's sno, or null for an empty slot.
		role.cardsOwn.Clear();
		curCardsCnts = 0;
		foreach (GameObject c in curCards) 
		{
			if (c.activeSelf) 
			{
				role.setRoleSaveData("cardsOwn" + curCardsCnts.ToString(), c.GetComponent<card>().sno.ToString());
				role.cardsOwn.Add(c.GetComponent<card>());
			}
			else 
			{
				role.setRoleSaveData("cardsOwn" + curCardsCnts.ToString(), null);
			}
			curCardsCnts++;
		}
		
		// Only another role's count is shown, as "x" plus the number, for example "x3". The boss
		// maps 1004, 1005 and 1006 hide the count as "x?".
		if (globalObject.Instance.leadingRole != role) {
			switch (globalObject.Instance.mapStageInfo.mapId)
			{
				case SELECTMAP_ID.BOSS_1004:
				case SELECTMAP_ID.BOSS_1005:
				case SELECTMAP_ID.BOSS_1006:
					m_enemyCardCnts.text = "x?";
					break;
				default:
					m_enemyCardCnts.text = "x" + role.cardsOwn.Count;
					break;
			}
		}
		
		if (role.order == 1) 
		{
			NGUITools.SetActive(m_handCardsGrp[1], false);
		}
	}
	//run cards in/out
	private void runCardInOut(bool bOut) 
	{
		// Does nothing when the leading role has no cards. When called with the hand already in
		// the requested state, it only makes the hand group visible.
		if (globalObject.Instance.leadingRole.cardsOwn.Count == 0) return;

		if (bOut)
		{
			showHandCards(true);
		}
		if (m_isCardOut == bOut) return;
		
		// Spreads the cards over 2.38 units, at most 0.52 apart, or 0.18 when scaled. With 6
		// cards, 2.38/5 gives 0.476. With 1 card, the float division gives infinity, which the cap
		// brings down to 0.52.
		m_cardIntervalOut = 2.38f / (m_rolesArr[0].cardsOwn.Count - 1);
		if (m_cardIntervalOut > 0.52f) m_cardIntervalOut = 0.52f;
		if (globalObject.Instance.isScale) 
		{
			if (m_cardIntervalOut > 0.18f) m_cardIntervalOut = 0.18f;
		}
		m_isCardOut = bOut;
		// The first slot is placed directly at its position. It is the one active card that is not
		// tweened below.
		m_cardsInRoleHand[0][0].transform.position = m_firstHandCardPos;
		int intervalFlag = 0;
		for (int i = 0; i < m_cardsInRoleHand[0].Length; i++) 
		{
			if (bOut) 
			{
				m_cardsInRoleHand[0][i].GetComponent<TweenPosition>().from = new Vector3(m_cardsInRoleHand[0][i].transform.localPosition.x, m_cardsInRoleHand[0][i].transform.localPosition.y, m_cardsInRoleHand[0][i].transform.localPosition.z);
				// Target x steps by the interval, and z moves back 0.1 per slot so cards stack.
				// With interval 0.476, slot 2 lands at base.x + 0.952 and base.z - 0.2.
				m_cardsInRoleHand[0][i].GetComponent<TweenPosition>().to = new Vector3(m_handCardBasePos.x + m_cardIntervalOut * i, m_handCardBasePos.y, m_handCardBasePos.z - 0.1f * i);
			}
			else 
			{
				m_cardsInRoleHand[0][i].GetComponent<TweenPosition>().from = new Vector3(m_cardsInRoleHand[0][i].transform.localPosition.x, m_cardsInRoleHand[0][i].transform.localPosition.y, m_cardsInRoleHand[0][i].transform.localPosition.z);
				m_cardsInRoleHand[0][i].GetComponent<TweenPosition>().to = new Vector3(m_handCardBasePos.x + m_cardIntervalIn * i, m_handCardBasePos.y, m_handCardBasePos.z - 0.1f * i);
			}
		}
		foreach (GameObject c in m_cardsInRoleHand[0]) 
		{
			if (!c.activeSelf) 
			{
				// Hidden slots jump straight to the target, so they are already in place when
				// shown later.
				c.transform.localPosition = c.GetComponent<TweenPosition>().to;
			}
			else 
			{
				if (globalObject.isTeachMode) 
				{
					// In teach mode, only step 11 enables colliders, and only when the hand is
					// opened. Every other step keeps the cards unclickable.
					switch (teachStep)
					{
						case 11:
							if (bOut) 
							{
								c.GetComponent<BoxCollider>().enabled = true;
							}
							break;
						default:
							c.GetComponent<BoxCollider>().enabled = false;
							break;
					}
				}
				else
				{
					c.GetComponent<BoxCollider>().enabled = bOut;
				}
				if (intervalFlag != 0) 
				{
					c.GetComponent<TweenPosition>().Reset();
					c.GetComponent<TweenPosition>().PlayForward();
				}
				intervalFlag++;
			}
		}
		// Opening the hand during teach step 11 moves the tutorial to the next step.
		if (bOut && globalObject.isTeachMode) 
		{
			switch (teachStep)
			{
			case 11:
				teachStep++;
				break;
			}
		}
	}
	/// <summary>
	/// Shows the hand cards.
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void showHandCards(bool isShow)
	{
		if (!isShow) 
		{
			for (int i = 0; i < m_cardsInRoleHand[0].Length; i++) 
			{
				if (i > 0) 
				{
					Vector3 v3 = m_cardsInRoleHand[0][i].transform.localPosition;
					v3.Set(m_handCardBasePos.x + m_cardIntervalIn * i, m_cardsInRoleHand[0][i].transform.localPosition.y, m_cardsInRoleHand[0][i].transform.localPosition.z);
				}
			}
			// Resetting the flag lets the next runCardInOut(true) run its full layout instead of
			// returning early.
			m_isCardOut = false;
		}
		NGUITools.SetActive(m_handCardsGrp[0], isShow);
	}
	private void nextTurn()
	{
		// Runs once the delay has passed. The game is saved with PlayerPrefs before the turn
		// counter changes.
		if (Time.time > m_delayTimer) 
		{
			saveGameData("all");
			PlayerPrefs.Save();
			// Turns left is computed from the old count. With turnsLimit 30 and m_curTurns 0 it
			// shows 29, then m_curTurns becomes 1.
			m_uiGameInfoWg.GetComponent<gameInfoWg>().turnsLeft = m_curMapInfo.turnsLimit - (uint)m_curTurns - 1;
			m_curTurns += 1;
			globalObject.setSaveData("curTurns", m_curTurns);
			
			m_uiGameInfoWg.GetComponent<gameInfoWg>().curTurn = m_curTurns;
			
			if (m_trickCardLogic.isShowTip) 
			{
				m_situationTips.showTipText(3f, 0, true);
				m_trickCardLogic.isShowTip = false;
			}
			roleBase.curActRole = m_rolesArr[0];
			roleNewTurn();
			// Turns 5, 9, 13 and so on go to the popularity update step first. Every other turn
			// zooms in and then enters the role round.
			if (m_curTurns > 1 && (m_curTurns) % 4 == 1)
			{
				setGameStep(GAME_STEP.POPULAR_VALUE_UPDATE);
			}
			else 
			{
				m_nextStepAfterZoomInOut = GAME_STEP.ENTRY_ROLE_ROUND;
				setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMIN);
			}		
			// Per-turn attack card counts are reset, and a role whose rest has fully passed has
			// restTimes cleared.
			foreach (roleBase r in m_rolesArr) 
			{
				r.atkCardSelectCnts = 0;
				if (r.restTimes > 0 && r.restTimes == r.restPassTimes) r.restTimes = 0;
			}		
		}
	}
	//run word mission complate effect
	private void runWordMissionComplateEffect()
	{
		// Plays one big store-type effect with no buildings once the delay has passed. Advancing
		// m_subStep keeps it from playing again in this step.
		if (m_subStep == 0 && Time.time > m_delayTimer) 
		{
			COMBO_EFFECT_OBJECT comboEffectObject = new COMBO_EFFECT_OBJECT();
			comboEffectObject.wordEffectType = PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE;
			comboEffectObject.effectWordFlag = PROFIT_COMBO_FLAG.FLAG_MAX;
			comboEffectObject.tipString = string.Empty;
			comboEffectObject.buildingList = null;
			m_comboEffectBig.playComboEffect(comboEffectObject);
			m_subStep += 1;
		}
	}
	//run word combo effect
	private void runWordComboEffect() 
	{
		// Takes the head of the combo queue. Only store-type entries play the big effect, but the
		// head is removed in every case.
		if (m_subStep == 0 && Time.time > m_delayTimer) 
		{
			m_curComboEffectObject = m_comboEffectList[0] as COMBO_EFFECT_OBJECT;
			if (m_curComboEffectObject.wordEffectType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE) //flag word
			{
				m_comboEffectBig.playComboEffect(m_curComboEffectObject);
			}
			m_comboEffectList.RemoveAt(0);
			m_subStep += 1;
		}
	}
	//run building combo effect
	private void runBuildingComboEffect() 
	{
		// Stage 0 plays the head entry on its buildings and waits 1.8 s. Stage 1 either ends the
		// combo chain or sends the next entry to the word or building step. The queue must hold an
		// entry when this step starts.
		if (m_subStep == 0 && Time.time > m_delayTimer) 
		{
			m_curComboEffectObject = m_comboEffectList[0] as COMBO_EFFECT_OBJECT;
			if (m_curComboEffectObject.wordEffectType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP) //small word
			{
				m_comboEffectSmall.playComboEffect(m_curComboEffectObject);
			}
			foreach (buildingCtrl bc in m_curComboEffectObject.buildingList) 
			{
				bc.playProfitComboEffect();
			}
			m_comboEffectList.RemoveAt(0);
			m_delayTimer = Time.time + 1.8f;
			m_subStep += 1;
		}
		if (m_subStep == 1 && Time.time > m_delayTimer) 
		{
			if (m_comboEffectList.Count == 0) 
			{
				// Teach steps 25 and 28 advance the tutorial and park the game in GAME_STEP_MAX
				// instead of moving to the next role.
				if (globalObject.isTeachMode) 
				{
					switch (teachStep)
					{
						case 25:
						case 28:
							teachStep++;
							setGameStep(GAME_STEP.GAME_STEP_MAX);
							return;
					}
				}
				m_nextStepAfterZoomInOut = GAME_STEP.NEXT_ROLE;
				setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMIN);
			}
			else 
			{
				// Entries whose type sorts above PICKUP go to the word step, and the rest go to
				// the building step, so this depends on the enum's order.
				if ((m_comboEffectList[0] as COMBO_EFFECT_OBJECT).wordEffectType > PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP) setGameStep(GAME_STEP.COMBOEFFECT_WORD);
				else setGameStep(GAME_STEP.COMBOEFFECT_BUILDING);
			}
		}
	}
	private void runTrickEffectOnItems()
	{
		// Stage 0 starts the effect. Only the building-buff path sets a new delay here, so after a
		// destroy, stage 1 can run in the same frame if the old delay has already passed.
		if (m_subStep == 0 && Time.time > m_delayTimer) 
		{
			if (m_trickCardLogic.isShowTip) 
			{
				m_situationTips.showTipText(2.5f, 0, true);
				m_trickCardLogic.isShowTip = false;
			}
			switch (m_trickCardLogic.effectType) 
			{
				case trickCardLogic.EFFECT_TYPE.EFFECT_BUILDING_BUF:
					m_curComboEffectObject = m_comboEffectList[0] as COMBO_EFFECT_OBJECT;
					foreach (buildingCtrl bc in m_curComboEffectObject.buildingList) 
					{
						bc.playProfitComboEffect();
					}
					m_comboEffectList.RemoveAt(0);
					m_delayTimer = Time.time + 1.8f;
					break;
				case trickCardLogic.EFFECT_TYPE.EFFECT_BUILDING_DESTROY:
					foreach (buildingCtrl bc in m_trickCardLogic.curPlayEffectItemList) 
					{
						bc.blockOn.destroyBuilding();
					}
					break;
			}
			m_subStep += 1;
		}
		if (m_subStep == 1 && Time.time > m_delayTimer) 
		{
			switch (m_trickCardLogic.effectType) 
			{
				case trickCardLogic.EFFECT_TYPE.EFFECT_BUILDING_BUF:
					// Buff entries are played one per pass. While entries remain, the trick effect
					// step is set again for the next one. After the last, a 0.6 s wait leads to
					// stage 2.
					if (m_comboEffectList.Count == 0) 
					{
						m_delayTimer = Time.time + 0.6f;
						m_subStep += 1;
					}
					else 
					{
						setGameStep(GAME_STEP.TRICK_EFFECT_ITEM);
					}
					break;
				case trickCardLogic.EFFECT_TYPE.EFFECT_BUILDING_DESTROY:			
					m_delayTimer = Time.time + 1.2f;
					m_subStep += 1;
					break;
			}
		}
		if (m_subStep == 2 && Time.time > m_delayTimer) 
		{
			// Card serial 2024 continues with AFTER_DISASTER, and every other trick card returns
			// to RUN_ROLE_ROUND.
			if (m_trickCardLogic.curTrickCard.serNum == 2024)
			{
				m_nextStepAfterZoomInOut = GAME_STEP.AFTER_DISASTER;
			}
			else
			{
				m_nextStepAfterZoomInOut = GAME_STEP.RUN_ROLE_ROUND;
			}
			setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMIN);
		}
	}
	
	private void runDestinyEffectOnItems()
	{
		// Runs destiny effects in three stages, as the trick handler does, adding coin-fly and
		// popularity-change effects that settle cash and values in stage 1.
		if (m_subStep == 0 && Time.time > m_delayTimer) 
		{
			switch (m_destinyLogic.effectType) 
			{
				case destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_BUF:
					m_curComboEffectObject = m_comboEffectList[0] as COMBO_EFFECT_OBJECT;
					foreach (buildingCtrl bc in m_curComboEffectObject.buildingList) 
					{
						bc.playProfitComboEffect();
					}
					m_comboEffectList.RemoveAt(0);
					m_delayTimer = Time.time + 1.8f;
					break;
				case destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_COIN_FLY:
					foreach (buildingCtrl bc in m_destinyLogic.curPlayEffectItemList) 
					{
						bc.setCoinState(buildingCtrl.COIN_STATE.JUMP_OUT);
					}
					m_delayTimer = Time.time + 0.8f;
					break;
				case destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_DESTROY:
					foreach (buildingCtrl bc in m_destinyLogic.curPlayEffectItemList) 
					{
						bc.blockOn.destroyBuilding();
					}
					break;
				case destinyLogic.EFFECT_TYPE.EFFECT_POPULAR_VALUE_CHANGE:
					// Card 34 gives -30 and card 35 gives +30 to each listed tile. Any other card
					// adds 0.
					int popularValue = 0;
					if (m_destinyLogic.curDestinyCard.serNum == 34)
					{
						popularValue = -30;
					}
					else if (m_destinyLogic.curDestinyCard.serNum == 35)
					{
						popularValue = 30;
					}
					foreach (tileBlock t in m_destinyLogic.curPlayEffectItemList) 
					{
						t.addPopular(popularValue);
					}
					//sound
					if (popularValue > 0) 
					{
						globalObject.Instance.playSnd(GAME_SOUND.POPULAR_ADD);
					}
					else 
					{
						globalObject.Instance.playSnd(46);
					}
					m_delayTimer = Time.time + 0.6f;
					break;
				
			}
			m_subStep += 1;
		}
		if (m_subStep == 1 && Time.time > m_delayTimer) 
		{
			switch (m_destinyLogic.effectType) 
			{
				case destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_BUF:
					if (m_comboEffectList.Count == 0) 
					{
						// After the last buff entry, cards 14, 15 and 37 also pay the acting role
						// 300 and wait 1.0 s. Other cards wait 0.6 s.
						if (m_destinyLogic.curDestinyCard.serNum == 14)
						{
							roleCashAdd(roleBase.curActRole, 300);
							m_delayTimer = Time.time + 1.0f;
						}
						else if (m_destinyLogic.curDestinyCard.serNum == 15)
						{
							roleCashAdd(roleBase.curActRole, 300);
							m_delayTimer = Time.time + 1.0f;
						}
						else if (m_destinyLogic.curDestinyCard.serNum == 37)
						{
							roleCashAdd(roleBase.curActRole, 300);
							m_delayTimer = Time.time + 1.0f;
						}
						else 
						{
							m_delayTimer = Time.time + 0.6f;
						}
						m_subStep += 1;
					}
					else 
					{
						setGameStep(GAME_STEP.DESTINY_EFFECT_ITEM);
					}
					break;
				case destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_COIN_FLY:
					int coinNums = 0;
					// Card 4 charges 50 per listed building and hides its coin. With 3 buildings
					// the role pays 150, and that total fills the tip.
					if (m_destinyLogic.curDestinyCard.serNum == 4) //手续费，一处除50元房产 卡4
					{
						foreach (buildingCtrl bc in m_destinyLogic.curPlayEffectItemList) 
						{
							coinNums += 50;
							bc.setCoinState(buildingCtrl.COIN_STATE.HIDE);
						}
						roleCashAdd(roleBase.curActRole, -coinNums);
						m_situationTips.setAndShowTipText(m_destinyLogic.curDestinyCard.tipInfo1, coinNums.ToString(), 1.7f);
					}
					else if (m_destinyLogic.curDestinyCard.serNum == 28)
					{
						// Card 28 values each building at 100. A dicePt above 3 makes the other
						// role pay the acting role, otherwise the acting role pays. Each case
						// shows its own tip with the total.
						foreach (buildingCtrl bc in m_destinyLogic.curPlayEffectItemList) 
						{
							coinNums += 100;
							bc.setCoinState(buildingCtrl.COIN_STATE.HIDE);
						}
						
						if (m_destinyLogic.dicePt > 3) 
						{
							roleCashAdd(roleBase.curActRole.otherRole, -coinNums);
							roleCashAdd(roleBase.curActRole, coinNums);
							m_situationTips.setAndShowTipText(m_destinyLogic.curDestinyCard.tipInfo1, coinNums.ToString(), 1.7f);
						}
						else 
						{
							roleCashAdd(roleBase.curActRole, -coinNums);
							roleCashAdd(roleBase.curActRole.otherRole, coinNums);
							m_situationTips.setAndShowTipText(m_destinyLogic.curDestinyCard.tipInfo2, coinNums.ToString(), 1.7f);
						}
					}
					// Coin-fly cards other than 4 and 28 change no cash and leave the coins as
					// they are, but still wait 1.8 s.
					m_delayTimer = Time.time + 1.8f;
					m_subStep += 1;
					break;
				case destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_DESTROY:			
					m_delayTimer = Time.time + 1.2f;
					m_subStep += 1;
					break;
				case destinyLogic.EFFECT_TYPE.EFFECT_POPULAR_VALUE_CHANGE:
					m_delayTimer = Time.time + 1.0f;
					m_subStep += 1;	break;
			}
		}
		if (m_subStep == 2 && Time.time > m_delayTimer) 
		{
			// If any role has isIndemnity set, play continues with AFTER_DISASTER. Otherwise it
			// continues with AFTER_ROLE_MOVE.
			bool isDisaster = false;
			foreach (roleBase r in allRolesArr) 
			{
				if (r.isIndemnity) 
				{
					isDisaster = true;
					break;
				}
			}
			if (isDisaster) 
			{
				m_nextStepAfterZoomInOut = GAME_STEP.AFTER_DISASTER;
			}
			else 
			{
				m_nextStepAfterZoomInOut = GAME_STEP.AFTER_ROLE_MOVE;
			}
			setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMIN);
		}
	}
	private void onInitCardPress(GameObject card) 
	{
		// The pressed card's orderInHand indexes m_initGetCards, whose card supplies the
		// description text.
		int cardOrder = card.GetComponent<card>().orderInHand;
		m_cardDescMsg.text = m_initGetCards[cardOrder].GetComponent<card>().trickCardInfo.desc;
	}
	/// <summary>
	/// Builds the starting trick-card ids and loads them into the first role's hand slots. A
	/// single-card purchase adds its own card. Every other package adds up to three cards drawn
	/// from its pool.
	/// </summary>
	private void initSetPlayerCards() 
	{
		m_initTrickCardsArr = new List<int>();
		int curCardsCnts = 0;
		m_cardPackageCnts = 0;
		// Each purchased entry picks its card pool by package type. SPEC_0 builds its pool from
		// the serials of trickCards.specCards.
		foreach (cardSellInfo csi in globalObject.Instance.plInfo.cardPackageBuyed) 
		{
			List<int> cardOut = new List<int>();
			List<int> cardOut2 = new List<int>();
			List<int> arrCardsTmp = null;
			switch (csi.packageType) 
			{
				case CARDPACKAGE_TYPE.MIX_0:
					arrCardsTmp = globalObject.Instance.plInfo.cardsInMixPackage; 
					break;
				case CARDPACKAGE_TYPE.MANAGE_0:
					arrCardsTmp = globalObject.Instance.plInfo.cardsInManagePackage;
					break;
				case CARDPACKAGE_TYPE.ATTACK_0:
					arrCardsTmp = globalObject.Instance.plInfo.cardsInAttackPackage;
					break;
				case CARDPACKAGE_TYPE.DEFENCE_0:
					arrCardsTmp = globalObject.Instance.plInfo.cardsInDefencePackage;
					break;
				case CARDPACKAGE_TYPE.MOVE_0:
					arrCardsTmp = globalObject.Instance.plInfo.cardsInMovePackage;
					break;
				case CARDPACKAGE_TYPE.MIX_1:
					arrCardsTmp = globalObject.Instance.plInfo.cardsInMixPackage1;
					break;
				case CARDPACKAGE_TYPE.SPEC_0:
					arrCardsTmp = new List<int>();
					foreach (trickCardInfo tci in trickCards.specCards) 
					{
						arrCardsTmp.Add(tci.serNum);
					}
					break;
			}
			if (csi.packageType != CARDPACKAGE_TYPE.SINGLE) 
			{
				m_cardPackageCnts += 1;
				// Only cards listed in cardsCanGet enter the draw, each repeated (5 - star) * 2
				// times. A 1-star card gets 8 copies, a 4-star card 2, and a 5-star card none.
				foreach (int i in arrCardsTmp) 
				{
					if (globalObject.Instance.plInfo.cardsCanGet.Contains(i)) 
					{
						trickCardInfo tci = trickCardLogic.getTrickCardInfo(i);
						for (int j = 0; j < (5 - tci.star) * 2; j++) 
						{
							cardOut2.Add(i);
						}
					}
				}
				// Random.Range with ints excludes the upper bound, so the list is shuffled 7 to 12
				// times.
				int rdm = UnityEngine.Random.Range(7, 13);
				for (int i = 0; i < rdm; i++) 
				{
					utilityFunc.randomIntList(ref cardOut2);
				}
				for (int i = 0; i < cardOut2.Count; i++) 
				{
					// The first pass takes up to three ids not already in this package's picks or
					// in earlier packages' picks.
					if (!m_initTrickCardsArr.Contains(cardOut2[i]) && !cardOut.Contains(cardOut2[i]))
					{
						cardOut.Add(cardOut2[i]);
						if (cardOut.Count == 3) break;
					}
				}
				// If fewer than three were found, a second pass after a reshuffle fills up to
				// three from the list without those checks, so ids can repeat. An empty weighted
				// list leaves the package with fewer cards.
				if (cardOut.Count < 3) 
				{
					rdm = UnityEngine.Random.Range(7, 13);
					for (int i = 0; i < rdm; i++) 
					{
						utilityFunc.randomIntList(ref cardOut2);
					}
					for (int i = 0; i < cardOut2.Count; i++) 
					{
						cardOut.Add(cardOut2[i]);
						if (cardOut.Count == 3) break;
					}
				}
			}
			else 
			{
				cardOut.Add(csi.cardSno);
			}
			m_initTrickCardsArr.AddRange(cardOut);
			curCardsCnts += 1;
		}
		curCardsCnts = 0;
		// The drawn ids are saved as the leading role's "cardsOwnN" keys before the overrides
		// below, so the save keeps the package draw.
		foreach (int i in m_initTrickCardsArr) 
		{
			globalObject.Instance.leadingRole.setRoleSaveData("cardsOwn" + curCardsCnts.ToString(), i.ToString());
			curCardsCnts += 1;
		}
		// Teach mode and maps 111 and 112 replace the drawn ids with fixed lists. The map check
		// comes last, so it wins when both apply.
		if (globalObject.isTeachMode) 
		{
			m_initTrickCardsArr = new List<int>();
			m_initTrickCardsArr.Add(1003);
			m_initTrickCardsArr.Add(2005);
			m_initTrickCardsArr.Add(3002);
		}
		switch (globalObject.Instance.mapStageInfo.mapId)
		{
			case 111:
				m_initTrickCardsArr = new List<int>();
				m_initTrickCardsArr.Add(4005);
				m_initTrickCardsArr.Add(4006);
				m_initTrickCardsArr.Add(4007);
				break;
			case 112:
				m_initTrickCardsArr = new List<int>();
				m_initTrickCardsArr.Add(4005);
				m_initTrickCardsArr.Add(4007);
				m_initTrickCardsArr.Add(4010);
				break;
		}
		List<card> cardsOwn = m_rolesArr[0].cardsOwn;
		// Each id fills the slot at the current cardsOwn count with a copy of its card info. That
		// slot's component is then appended, so the slots and the list stay in the same order.
		foreach (int i in m_initTrickCardsArr) 
		{
			trickCardInfo tci = new trickCardInfo(trickCardLogic.getTrickCardInfo(i));
			m_cardsInRoleHand[0][cardsOwn.Count].GetComponent<card>().type = CARD_TYPE.TRICK;
			m_cardsInRoleHand[0][cardsOwn.Count].GetComponent<card>().sno = i;
			m_cardsInRoleHand[0][cardsOwn.Count].GetComponent<card>().title = tci.title;
			m_cardsInRoleHand[0][cardsOwn.Count].GetComponent<card>().trickCardInfo = tci;
			cardsOwn.Add(m_cardsInRoleHand[0][cardsOwn.Count].GetComponent<card>());
		}
	}
}
