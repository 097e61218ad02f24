/*
 * Runs the per-turn flow of a board game scene: ending one role's turn and starting the next,
 * resting turns, camera zoom transitions, and card, buff-icon and combo-effect bookkeeping. Most
 * run* methods are polled once per frame while their game step is active. They advance through
 * m_subStep and usually wait for m_delayTimer to fall behind Time.time. Each one finishes by
 * choosing the next step with setGameStep, often GAME_STEP_MAX, or by handing a callback to a
 * popup. roleBase.curActRole is the shared "whose turn" pointer; nextRole moves it, and the camera
 * and card helpers read it.
 */
using UnityEngine;
using System.Collections.Generic;


public partial class gameScnLogic : MonoBehaviour
{

	/// <summary>
	/// Two-phase turn handover driven by m_subStep. Phase 0 settles the outgoing role's leftover
	/// card effects and special skill, which may grant an immediate extra action ("fast roll")
	/// instead of passing the turn. Otherwise it advances to the next role by order, or ends the
	/// round. Phase 1 fires on a later frame to announce the new role.
	/// </summary>
	private void nextRole()
	{
		if (m_subStep == 0) // old role end
		{
			m_trickCardLogic.isShowTip = false;
			m_situationTips.clearAllTipText();

			tileBlock tmpTileBlock = null;
			
			// Trick and destiny effects are checked before the special-skill flag is cleared
			// below, so they still see this turn's state.
			roleBase.curActRole.checkCardEffect(CARD_TYPE.TRICK); // check rest effect
			roleBase.curActRole.checkCardEffect(CARD_TYPE.DESTINY); 
			bool isFastRoll = false;
			// The KAFUKA skill grants a fast roll only if the role has no pending rest turns and
			// is not jailed.
			if (roleBase.curActRole.checkIsSpecialSkillOn(CHARACTER_IDX.KAFUKA))
			{
				globalObject.Instance.mainGameLogic.removeBuffIcon(roleBase.curActRole, ICON_TYPE.SPECIIALSKILL, 99999);
				if (roleBase.curActRole.restTimes == 0 && roleBase.curActRole.isInJail == false)
				{
					isFastRoll = true;
				}
			}
			else if (roleBase.curActRole.checkIsSpecialSkillOn(6)
				|| roleBase.curActRole.checkIsSpecialSkillOn(1004))
			{
				globalObject.Instance.mainGameLogic.removeBuffIcon(roleBase.curActRole, ICON_TYPE.SPECIIALSKILL, 99999);

				// For characters 6 and 1004, the candidate block is the next block on the same
				// street, or the only next block when there is no branch. If no same-street branch
				// exists, tmpTileBlock stays null and no fast roll happens.
				if (roleBase.curActRole.ownBuildingsArr.Count > 0)
				{
					if (roleBase.curActRole.curBlock.nextBlocks.Count > 1)
					{
						foreach (tileBlock nextBlock in roleBase.curActRole.curBlock.nextBlocks)
						{
							if (nextBlock.atStreet == roleBase.curActRole.curBlock.atStreet)
							{
								tmpTileBlock = nextBlock;
								break;
							}
						}
					}
					else
					{
						tmpTileBlock = roleBase.curActRole.curBlock.nextBlocks[0];
					}

					// On a normal block, a fast roll is granted only when the block is unowned, or
					// owned by this role with no building on it. An owned block with a special
					// building, or a building of any level, leaves isFastRoll false.
					if (tmpTileBlock != null && tmpTileBlock.blockType == BLOCK_TYPE.BT_NORMAL)
					{
						if (tmpTileBlock.owner == null)
						{
							isFastRoll = true;
						}
						else if (tmpTileBlock.owner == roleBase.curActRole) // OWNER
						{
							if (tmpTileBlock.buildingCtrlOnBlk != null)
							{
								if (tmpTileBlock.buildingCtrlOnBlk.info.type == BUILDING_TYPE.SPEC)
								{
									// 特殊建築
									isFastRoll = false;
								}
								else if (tmpTileBlock.buildingCtrlOnBlk.curLevel >= 2)
								{
									isFastRoll = false;
								}
							}
							else
							{
								isFastRoll = true;
							}
						}
					}
				}
			}

			roleBase.curActRole.isSpecialSkillOn = false;

			if (isFastRoll)
			{
				if (roleBase.curActRole.selCharacterInfo.idx == CHARACTER_IDX.KAFUKA)
				{
					// A fixed 3-step path search. With exactly one path, the role moves at once
					// and the state machine idles (GAME_STEP_MAX) until the move finishes.
					roleBase.curActRole.beginPathFind(3, true);
					if (roleBase.curActRole.pathCnts == 1)
					{
						roleBase.curActRole.curPathSelected = 0;
						roleBase.curActRole.readyToMove();
						roleBase.curActRole.moveTo();
						
						setGameStep(GAME_STEP.GAME_STEP_MAX);
					}
					else
					{
						// With several paths, the leading role first zooms the camera out.
						// runCameraZoomout then switches to ROLE_PATH_SELECT because
						// m_nextStepAfterZoomInOut is RUN_ROLE_MOVE. Other roles go straight to
						// path selection.
						if (roleBase.curActRole == globalObject.Instance.leadingRole)
						{
							m_nextStepAfterZoomInOut = GAME_STEP.RUN_ROLE_MOVE;
							setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMOUT);
						}
						else
						{
							roleBase.curActRole.setActStep(ROLE_ACT_STEP.ROLE_PATH_SELECT);
						}
					}
				}
				else if (roleBase.curActRole.selCharacterInfo.idx == 6 || roleBase.curActRole.selCharacterInfo.idx == 1004)
				{
					// If the random purchase fails, the fast roll is cancelled and the code falls
					// through to the normal handover below.
					if (roleBase.curActRole.randomBuyBuildingHad(tmpTileBlock))
					{
						setGameStep(GAME_STEP.GAME_STEP_MAX);
					}
					else
					{
						isFastRoll = false;
					}
				}
			}

			if (isFastRoll == false)
			{
				int curActRoleOrder = roleBase.curActRole.order;
				// Past the last role, the round ends: TURN_OVER is set and the method returns
				// before any role or save data changes. With 3 roles, order 2 becomes 3, which is
				// >= 3, so the round ends.
				if (++curActRoleOrder >= m_rolesArr.Count)
				{
					curActRoleOrder = 0;
					setGameStep(GAME_STEP.TURN_OVER);
					return;
				}

				roleBase.curActRole = m_rolesArr[curActRoleOrder];
				roleNewTurn();
				
				roleBase.curActRole.cameraFocusOn();
				// Persisting actStep "0" and curActRoleIdx lets a reloaded game resume at the
				// start of this role's turn.
				roleBase.curActRole.setRoleSaveData("actStep", "0");
				globalObject.setSaveData("curActRoleIdx", roleBase.curActRole.order);
				m_subStep++;
				// m_delayTimer equals Time.time here, and Time.time is constant within a frame.
				// The phase-1 check below therefore cannot pass in this same call; it passes on a
				// later frame.
				m_delayTimer = Time.time;
			}
		}
		if (m_subStep == 1 && m_delayTimer < Time.time ) // new role ready
		{
			setGameStep(GAME_STEP.GAME_STEP_MAX);
	
			// bgm
			globalObject.Instance.playSnd(28);
			
			m_uiGameInfoWg.GetComponent<gameInfoWg>().playRoleRoundTurnAni(roleBase.curActRole.order);
		}
	}

	/// <summary>
	/// Starts the current role's action phase once the delay passes. A pending strike-back is
	/// resolved first, as a defence card (3008) played by the other role, and the rest of the turn
	/// setup waits for a later call.
	/// </summary>
	private void runRoleRound()
	{
		if (m_delayTimer < Time.time )
		{
			if (roleBase.curActRole.isStrikeBack)
			{
				roleBase.curActRole.isStrikeBack = false;
				m_trickCardLogic.curEffectRole = roleBase.curActRole;
				m_trickCardIdxAfterOK = 3008;
				m_roleWhoUseCard = roleBase.curActRole.otherRole;

				m_roleWhoUseCard.cameraFocusOn();
				useDefenceCard();
				return;
			}

			roleBase.curActRole.cameraFocusOn();
			roleBase.curActRole.setActStep(ROLE_ACT_STEP.ROLE_WAIT_SELECT_BEFORE);

			// On the player's turn, the leading role's hand is laid out and slid in. The card flip
			// is scheduled 0.8 s ahead only once, while m_isCardFlip is still false.
			if (globalObject.Instance.isPlayerTurn)
			{
				arrangeCardsInHand(globalObject.Instance.leadingRole);
				runCardInOut(true);
				
				if (!m_isCardFlip)
				{
					m_readyFlipCardTimer = Time.time + 0.8f;
					m_isCardFlip = true;
				}
			}

			// Leaving jail snaps the role from its jail position back onto its block's standing
			// position.
			if (roleBase.curActRole.isInJail)
			{
				roleBase.curActRole.isInJail = false;
				roleBase.curActRole.transform.position = roleBase.curActRole.curBlock.posRoleOn;
			}

			// for briefing
			if (globalObject.Instance.isPlayerTurn && globalObject.isTeachMode)
			{
				// Tutorial progress: -1 means not started. Steps 5, 15, 21 and 22 advance by one;
				// steps 18 and 26 point the tutorial arrow at the action button.
				if (m_teachStep == -1)
				{
					teachStep = 0;
				}
				else
				{
					switch (teachStep)
					{
					case 21:
					case 22:
					case 15:
					case 5:
						teachStep++;
						break;
					case 26:
					case 18:
						attachteachArrowOn(m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnAction());
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Records which role is resting and hands off to runRoleRest, which reads m_roleWhoRest on
	/// later frames.
	/// </summary>
	private void setRoleRest(roleBase roleWhoRest)
	{
		m_roleWhoRest = roleWhoRest;
		setGameStep(GAME_STEP.RUN_ROLE_REST);
	}

	/// <summary>
	/// Shows the rest/jail/kidnap countdown popup once the delay passes, then idles. The popup's
	/// button callback decides what runs next.
	/// </summary>
	private void runRoleRest()
	{
		if (m_delayTimer < Time.time )
		{
			string describe;
			afterMsgBtnDelegate afterMsgBtnFunc = null;

			// Jail, kidnap and plain rest each use one prefix for the first announcement and
			// another for later rounds. Only the first round of a kidnap or a plain rest consumes
			// insurance.
			if (m_roleWhoRest.isInJail)
			{
				if (m_roleWhoRest.isFirstRoundRest)
				{
					describe = ("坐牢回合數: ");
				}
				else
				{
					describe = ("尚須坐牢 ");
				}
				
			}
			else if (m_roleWhoRest.isKidnapped)
			{
				if (m_roleWhoRest.isFirstRoundRest)
				{
					describe = ("離開地球 ");
					// Insurance is consumed here, and the popup callback plays defence card 3001
					// for the resting role instead of continuing the turn.
					if (m_roleWhoRest.isInsurance)
					{
						m_trickCardIdxAfterOK = 3001;
						m_roleWhoUseCard = m_roleWhoRest;
						afterMsgBtnFunc = useDefenceCard;
						m_roleWhoRest.isInsurance = false;
					}
				}
				else
				{
					describe = ("回地球倒數 ");
				}
			}
			else if (m_roleWhoRest.isFirstRoundRest)
			{
				describe = ("休息回合數: ");
				if (m_roleWhoRest.isInsurance)
				{
					m_trickCardIdxAfterOK = 3001;
					m_roleWhoUseCard = m_roleWhoRest;
					afterMsgBtnFunc = useDefenceCard;
					m_roleWhoRest.isInsurance = false;
				}
			}
			else
			{
				describe = ("尚須休息 ");
			}

			// Remaining rounds are shown as restTimes minus restPassTimes. The first call does not
			// count a round, so with restTimes 3 the calls show 3, 3, then 2.
			int roundRestTimes = m_roleWhoRest.restTimes - m_roleWhoRest.restPassTimes;
			// Without an insurance callback: a resting current role hands the turn on, with
			// actStep "3" saved. A rest triggered on another role resumes the current role, either
			// after its move or at the start of its round.
			if (afterMsgBtnFunc == null)
			{
				if (m_roleWhoRest == roleBase.curActRole)
				{
					afterMsgBtnFunc = changeToNextRole;
					roleBase.curActRole.setRoleSaveData("actStep", "3");
				}
				else
				{
					if (roleBase.curActRole.isAfterMove)
					{
						afterMsgBtnFunc = onCurRoleMoveFinish;
					}
					else
					{
						afterMsgBtnFunc = runRoleRound;
					}
				}
			}

			// Only the leading role gets a clickable one-button popup with the black mask. Other
			// roles get a button-less popup that carries the same callback.
			if (m_roleWhoRest == globalObject.Instance.leadingRole)
			{
				showPopupMsg(true, describe + roundRestTimes.ToString() + " 回合", POPUP_MSG_MODE.ONE_BTN, afterMsgBtnFunc, null);
				NGUITools.SetActive(m_popUpAlphaBG, false);
				NGUITools.SetActive(m_blackMask, true);
			}
			else
			{
				showPopupMsg(true, describe + roundRestTimes.ToString() + " 回合", POPUP_MSG_MODE.NO_BTN, afterMsgBtnFunc, null);
			}

			if (m_roleWhoRest.isFirstRoundRest == false)
			{
				m_roleWhoRest.restPassTimes++;
			}
			m_roleWhoRest.isFirstRoundRest = false;

			setGameStep(GAME_STEP.GAME_STEP_MAX);
		}
	}

	/// <summary>
	/// Moves the main camera's field of view toward the close-up value while re-centring on the
	/// current role. It returns true once the target is reached. speed -1 snaps instantly, and
	/// unlike the animated path it does not set or save m_isCameraZoomIn.
	/// </summary>
	public bool cameraZoomin(float speed)
	{
		float zoomInFOV;
		// Aspect ratios up to 1.5 use the 4:3 settings. 4:3 (1.33) and 3:2 (1.5) qualify; 16:10
		// (1.6) and 16:9 (1.78) use the wide settings.
		if (Camera.main.aspect <= 1.5f)
		{
			zoomInFOV = m_mainCameraFV43;
		}
		else
		{
			zoomInFOV = m_mainCameraFV169;
		}

		if (speed == -1)
		{
			Camera.main.fieldOfView = zoomInFOV;
			roleBase.curActRole.cameraFocusOn();
			return true;
		}
		else
		{
			// Mathf.MoveTowards steps at most speed*deltaTime degrees and lands exactly on the
			// target, so the equality check below is reliable. At 18, going from 48 to 30 takes
			// about one second.
			Camera.main.fieldOfView = Mathf.MoveTowards(Camera.main.fieldOfView, zoomInFOV, speed * Time.deltaTime);
			roleBase.curActRole.cameraFocusOn();
			if (Camera.main.fieldOfView == zoomInFOV)
			{
				m_isCameraZoomIn = true;
				globalObject.setSaveData("isCameraZoomIn", m_isCameraZoomIn ? 1 : 0);
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Step handler for zooming in. If the camera is already zoomed in, it snaps and jumps straight
	/// to phase 2. Phase 0 has no delay wait and moves to phase 1 immediately. Phase 2 dispatches
	/// m_nextStepAfterZoomInOut.
	/// </summary>
	private void runCameraZoomin()
	{
		if (m_isCameraZoomIn == true)
		{
			// already zoom in
			globalObject.setSaveData("isCameraZoomIn", m_isCameraZoomIn ? 1 : 0);
			cameraZoomin(-1);
			m_subStep = 2;
		}

		if (m_subStep == 0)
		{
			m_subStep++;
		}
		if (m_subStep == 1)
		{		
			if (cameraZoomin(18f))
			{
				m_subStep++;
			}
		}
		// NEXT_ROLE is entered after a 0.3 s delay. RUN_ROLE_MOVE first starts the role's move
		// along its chosen path.
		if (m_subStep == 2)
		{
			// next
			if (m_nextStepAfterZoomInOut == GAME_STEP.NEXT_ROLE)
			{
				delaySetGameStep(GAME_STEP.NEXT_ROLE, 0.3f);
			}
			else
			{
				if (m_nextStepAfterZoomInOut == GAME_STEP.RUN_ROLE_MOVE)
				{
					roleBase.curActRole.moveTo();
				}

				setGameStep(m_nextStepAfterZoomInOut);
			}
		}
	}

	/// <summary>
	/// Counterpart of cameraZoomin for the full-map view. Field of view and position both move
	/// toward the overview values, sharing the same speed for degrees and world units. It returns
	/// true, and saves the zoomed-out state, only when both have arrived.
	/// </summary>
	public bool cameraZoomout(float speed)
	{
		float zoomoutFV;
		Vector3 posZoomout;
		if (Camera.main.aspect <= 1.5f)
		{
			posZoomout = m_mainCameraPos43;
			zoomoutFV = m_mainCameraFV43FullScn;
		}
		else
		{
			posZoomout = m_mainCameraPos169;
			zoomoutFV = m_mainCameraFV169FullScn;
		}
		if (speed == -1)
		{
			Camera.main.fieldOfView = zoomoutFV;
			Camera.main.transform.position = posZoomout;
			return true;
		}
		else
		{
			Camera.main.fieldOfView = Mathf.MoveTowards(Camera.main.fieldOfView, zoomoutFV, speed * Time.deltaTime);
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, posZoomout, speed * Time.deltaTime);
			// Position arrival uses an approximate comparison, so the exact target is assigned
			// afterwards to remove any leftover offset.
			if (Camera.main.fieldOfView == zoomoutFV && utilityFunc.V3Equal(Camera.main.transform.position, posZoomout))
			{
				Camera.main.transform.position = posZoomout; // make sure
				m_isCameraZoomIn = false;
				globalObject.setSaveData("isCameraZoomIn",m_isCameraZoomIn ? 1 : 0);
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Step handler for zooming out. It waits for m_delayTimer, animates at speed 36, and when done
	/// either opens path selection (RUN_ROLE_MOVE) or enters the queued step. If the camera is
	/// already zoomed out, it snaps and dispatches immediately.
	/// </summary>
	private void runCameraZoomout()
	{
		if (m_isCameraZoomIn == false)
		{
			// already zoom out
			globalObject.setSaveData("isCameraZoomIn",m_isCameraZoomIn ? 1 : 0);
			cameraZoomout(-1);
			m_subStep = 1;
		}

		if (m_subStep == 0)
		{
			if ((m_delayTimer < Time.time) == false)
			{
				return;
			}
			if (cameraZoomout(36f))
			{
				m_subStep++;
			}
		}
		
		if (m_subStep == 1)
		{
			// next
			if (m_nextStepAfterZoomInOut == GAME_STEP.RUN_ROLE_MOVE)
			{
				// Zoom-out before a move means the player picks a path on the overview, so the
				// state machine idles instead of entering RUN_ROLE_MOVE directly.
				roleBase.curActRole.setActStep(ROLE_ACT_STEP.ROLE_PATH_SELECT);
				setGameStep(GAME_STEP.GAME_STEP_MAX);
			}
			else
			{
				setGameStep(m_nextStepAfterZoomInOut);
			}
		}
	}

	private void roleCastSpecialSkill()
	{
		m_roleSpecialSkillWidget.GetComponent<roleSpecialSkillWidget>().showAndPlay(roleBase.curActRole.selCharacterInfo);
	}

	public void enemyCastSpecialSkill()
	{
		m_enemySpecialSkillWidget.GetComponent<roleSpecialSkillWidget>().showAndPlay(enemys.infos[globalObject.Instance.mapStageInfo.enemyIdx]);
	}

	/// <summary>
	/// Single-shot: hides the pre-action bar, applies the current role's special skill result, then
	/// idles. The m_subStep increment keeps it from repeating if the step is re-entered before
	/// changing.
	/// </summary>
	private void runPlayRoleSpecilaSkill()
	{
		if (m_subStep == 0 && m_delayTimer < Time.time )
		{
			onControlUIVisible(ACTION_BAR_POSITION.ROLE_CAN_DO_SOMETHING, false);
			roleBase.curActRole.runRoleSpecialSkillResult();
			m_subStep++;
			setGameStep(GAME_STEP.GAME_STEP_MAX);
		}
	}

	/// <summary>
	/// After the delay, awards map rewards and unlocks, then shows the final screen with the
	/// leading role's cash, estates and bonus points.
	/// </summary>
	private void runGameFinal()
	{
		if (m_delayTimer < Time.time )
		{
			NGUITools.SetActive(m_uiGameFinal, true);

			m_curmap.GetComponent<mapLogic>().checkReward(m_curMapInfo.mapId);
			globalObject.Instance.plInfo.checkItemUnlockAndSave();

			m_uiGameFinal.GetComponent<gameFinal>().begin(m_curMapInfo.mapName
															, m_curMapInfo.passCondition
															, globalObject.Instance.leadingRole.cash
															, globalObject.Instance.leadingRole.buildingEstate
															, globalObject.Instance.leadingRole.landEstate
															, globalObject.Instance.leadingRole.bonusPt);
			setGameStep(GAME_STEP.GAME_STEP_MAX);
		}
	}

	/// <summary>
	/// Sells the current block, building and land alike, then moves to the next role after 0.3 s.
	/// </summary>
	private void onSellLand()
	{
		roleBase.curActRole.curBlock.roleSellThis(true);
		delaySetGameStep(GAME_STEP.NEXT_ROLE, 0.3f);
	}

	private void onCancelSell()
	{
		showPlCtrlActAfterWg(PL_CTRL_TYPE.SELL_OR_BUY);
	}

	/// <summary>
	/// Same sale as onSellLand, with the land sale optional and a longer 1.8 s wait before the next
	/// role.
	/// </summary>
	private void onSellCurBuilding(bool isSellLand)
	{
		roleBase.curActRole.curBlock.roleSellThis(isSellLand);
		delaySetGameStep(GAME_STEP.NEXT_ROLE, 1.8f);
	}

	public void showPlCtrlActAfterWg(PL_CTRL_TYPE curPlCtrlType)
	{
		m_uiPlControlWg.GetComponent<plCtrlWg>().plCtrlType = curPlCtrlType;
		m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget("actAfterWg", true);
	}

	/// <summary>
	/// Maps an action-bar slot number to a control widget. 0 is the pre-action bar, which also
	/// rechecks the special-skill button and shows the system panel. 2 is the dice bar. 1 and 3 to
	/// 7 show the post-action bar in different purchase/sell modes. Other values do nothing.
	/// </summary>
	public void onControlUIVisible(int order, bool visible)
	{
		if (order == 0)
		{
			if (visible)
			{
				m_uiGameInfoWg.GetComponent<gameInfoWg>().checkAndActivePlayerSpecialSkill();

				NGUITools.SetActive(m_systemPanel, true);
			}
			else
			{
				// remove button target & delegate
				activePlayerSpecialSkill(false);
			}

			m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget("actBeforeWg", visible);
		}
		else if (order == 1)
		{
			m_uiPlControlWg.GetComponent<plCtrlWg>().plCtrlType = PL_CTRL_TYPE.NORMAL_BUY;
			m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget("actAfterWg", visible);
		}
		else if (order == 2)
		{
			m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget("actThrowDiceWg", visible);
		}
		else if (order == 3)
		{
			m_uiPlControlWg.GetComponent<plCtrlWg>().plCtrlType = PL_CTRL_TYPE.NEGOTIATION;
			m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget("actAfterWg", visible);	
		}
		else if (order == 4)
		{
			m_uiPlControlWg.GetComponent<plCtrlWg>().plCtrlType = PL_CTRL_TYPE.SELL_REBUILD_OR_UPGRADE;
			m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget("actAfterWg", visible);
		}
		else if (order == 5)
		{
			m_uiPlControlWg.GetComponent<plCtrlWg>().plCtrlType = PL_CTRL_TYPE.SELL_OR_BUY;
			m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget("actAfterWg", visible);
		}
		else if (order == 6)
		{
			m_uiPlControlWg.GetComponent<plCtrlWg>().plCtrlType = PL_CTRL_TYPE.SELL_REBUILD_OR_INVEST;
			m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget("actAfterWg", visible);
		}
		else if (order == 7)
		{
			m_uiPlControlWg.GetComponent<plCtrlWg>().plCtrlType = PL_CTRL_TYPE.SELL_OR_REBUILD;
			m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget("actAfterWg", visible);
		}
	}

	/// <summary>
	/// Cash and skill changes skip m_systemRole. Losing cash plays sound 27; zero or positive
	/// amounts play sound 17.
	/// </summary>
	public void roleCashAdd(roleBase role, int add)
	{
		if (role != m_systemRole)
		{
			role.cash += add;
			if (add < 0)
			{
				globalObject.Instance.playSnd(27);
			}
			else
			{
				globalObject.Instance.playSnd(17);
			}
			m_uiGameInfoWg.GetComponent<gameInfoWg>().setRoleCash(role.order, role.cash, false);
		}
	}
	
	public void roleSkillAdd(roleBase role, int add)
	{
		if (role != m_systemRole)
		{
			role.skillPoint += add;
			m_uiGameInfoWg.GetComponent<gameInfoWg>().setRoleSkill(role.order, role.skillPoint, false);
		}
	}

	public void changeRoleRank(int roleOrder, int rankFrom, int rankTo)
	{
		m_uiGameInfoWg.GetComponent<gameInfoWg>().changeRoleRank(roleOrder, rankFrom, rankTo);
	}

	public void playGameEffect(EFFECTS effectType)
	{
		m_effectGrp.beginEffect(effectType);
	}

	/// <summary>
	/// Queues word and background combo effects. Nothing is queued while the scene is loading,
	/// since a scene change would cut the sound.
	/// </summary>
	public void addComboEffect(PROFIT_COMBO_FLAG comboFlag, List<buildingCtrl> buildingsList, int wordEffectType)
	{
		if (globalObject.isOnInitLoading ) { return; } // 切場景會暫時抵銷音效，所以不進佇列了
		COMBO_EFFECT_OBJECT newComboObj = new COMBO_EFFECT_OBJECT();
		newComboObj.effectWordFlag = comboFlag;
		newComboObj.buildingList = buildingsList;
		foreach (buildingCtrl building in buildingsList)
		{
			if (building.comboFlagList == null)
			{
				Debug.Log("comboFlagList bug");
			}
			else if (building.comboFlagList.Count == 0)
			{
				Debug.Log("comboFlagList bug");
			}
		}
		newComboObj.wordEffectType = wordEffectType;
		// Only effect types above PICKUP take the pending situation-tip text. The buffer is
		// cleared so the next combo starts empty.
		if (wordEffectType > PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP)
		{
			newComboObj.tipString = m_situationTips.tipStringBuf;
			m_situationTips.tipStringBuf = string.Empty; // clear old
		}
		m_comboEffectList.Add(newComboObj);

		if (wordEffectType > PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP)
		{
			// if this obj use bg effect, it will have comboEffect twice, one for bg, one for words flying.
			newComboObj = new COMBO_EFFECT_OBJECT();
			newComboObj.effectWordFlag = comboFlag;
			newComboObj.buildingList = buildingsList;
			foreach (buildingCtrl building in buildingsList)
			{
				if (building.comboFlagList == null)
				{
					Debug.Log("comboFlagList bug");
				}
				else if (building.comboFlagList.Count == 0)
				{
					Debug.Log("comboFlagList bug");
				}
			}
			// The second entry for the same combo has word type 0 and shares the same building
			// list reference as the first.
			newComboObj.wordEffectType = 0;
			m_comboEffectList.Add(newComboObj);
		}
	}

	public void addMarqueeText(string marqueeText, bool forcePlay = false)
	{
		m_uiGameInfoWg.GetComponent<gameInfoWg>().addMarqueeText(marqueeText, forcePlay);
	}

	public void cardUseOnRole() { setGameStep(GAME_STEP.CARD_USE_ON_ROLE); }

	/// <summary>
	/// Callback when a word effect ends. PICKUP hides the small effect. STORE idles the state
	/// machine and shows the OK button, with sound 29 if the previous step was MISSION_COMPLATE.
	/// </summary>
	public void onWordComboEffectFinish(int effectWordType)
	{
		if (effectWordType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP)
		{
			NGUITools.SetActive(m_comboEffectSmall.gameObject, false);
		}
		else if (effectWordType == PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_STORE)
		{
			setGameStep(GAME_STEP.GAME_STEP_MAX);
			if (m_lastGameStep == GAME_STEP.MISSION_COMPLATE)
			{
				globalObject.Instance.playSnd(29);
			}
			showOKBtn(true, 0);
		}
	}

	public void getCardFromOther(roleBase whoGet)
	{
		// Picks one of the other role's cards at random and reads the card object in the matching
		// slot of that role's hand row.
		int pushCardNo = UnityEngine.Random.Range(0, whoGet.otherRole.cardsOwn.Count);
		card pushCard = m_cardsInRoleHand[whoGet.otherRole.order][pushCardNo].GetComponent<card>();
		
		// A full hand drops its oldest card (index 0) to make room, so the new card always goes
		// into slot cardsOwn.Count.
		if (whoGet.cardsOwn.Count >= globalObject.Instance.cardsMax)
		{
			whoGet.cardsOwn.RemoveAt(0);
			arrangeCardsInHand(whoGet);
		}

		m_cardsInRoleHand[whoGet.order][whoGet.cardsOwn.Count].GetComponent<card>().type = CARD_TYPE.TRICK;
		m_cardsInRoleHand[whoGet.order][whoGet.cardsOwn.Count].GetComponent<card>().sno = pushCard.trickCardInfo.serNum;
		m_cardsInRoleHand[whoGet.order][whoGet.cardsOwn.Count].GetComponent<card>().title =	pushCard.trickCardInfo.title;
		m_cardsInRoleHand[whoGet.order][whoGet.cardsOwn.Count].GetComponent<card>().trickCardInfo = pushCard.trickCardInfo;
	
		m_curCard = m_cardsInRoleHand[whoGet.order][whoGet.cardsOwn.Count].GetComponent<card>();
		whoGet.cardsOwn.Add(m_curCard);

		// remove from player
		whoGet.otherRole.cardsOwn.RemoveAt(pushCardNo);
		// The other role's hand is re-laid out after its card is removed. The receiver then enters
		// ROLE_GET_CARD to show the gained card.
		arrangeCardsInHand(whoGet.otherRole);
		
		setGameStep(GAME_STEP.ROLE_GET_CARD);
	}

	/// <summary>
	/// Draws a trick card for a role. Maps 5, 10, 1001 and 1002 pass their own type arguments to
	/// takeOneTrickCard, but only when the caller gives no explicit cardType.
	/// </summary>
	public void randomGetCard(roleBase whoGet, int cardStar = -1, TRICK_CARD_TYPE cardType = TRICK_CARD_TYPE.NONE, int cardGetIdx = 0)
	{

		m_cardGetIdx = cardGetIdx;
		trickCardInfo curTrickCardInfo;

		if (cardType == TRICK_CARD_TYPE.NONE)
		{
			if (globalObject.Instance.mapStageInfo.mapId == 5)
			{
				curTrickCardInfo = m_trickCardLogic.takeOneTrickCard(whoGet.roleType, cardStar, TRICK_CARD_TYPE.MOVE, TRICK_CARD_TYPE.NONE);
			}
			else if (globalObject.Instance.mapStageInfo.mapId == 10)
			{
				curTrickCardInfo = m_trickCardLogic.takeOneTrickCard(whoGet.roleType, cardStar, TRICK_CARD_TYPE.ATTACK, TRICK_CARD_TYPE.NONE);
			}
			else if (globalObject.Instance.mapStageInfo.mapId  == 1001 || globalObject.Instance.mapStageInfo.mapId == 1002)
			{
				curTrickCardInfo = m_trickCardLogic.takeOneTrickCard(whoGet.roleType, cardStar, cardType, TRICK_CARD_TYPE.ATTACK);
			}
			else
			{
				curTrickCardInfo = m_trickCardLogic.takeOneTrickCard(whoGet.roleType, cardStar, cardType, TRICK_CARD_TYPE.NONE);
			}
		}
		else
		{
			curTrickCardInfo = m_trickCardLogic.takeOneTrickCard(whoGet.roleType, cardStar, cardType, TRICK_CARD_TYPE.NONE);
		}

		// A full hand drops its oldest card, as in getCardFromOther, so the draw lands in slot
		// cardsOwn.Count.
		if (whoGet.cardsOwn.Count >= globalObject.Instance.cardsMax)
		{
			whoGet.cardsOwn.RemoveAt(0);
			arrangeCardsInHand(whoGet);
		}

		m_cardsInRoleHand[whoGet.order][whoGet.cardsOwn.Count].GetComponent<card>().type = CARD_TYPE.TRICK;
		m_cardsInRoleHand[whoGet.order][whoGet.cardsOwn.Count].GetComponent<card>().trickCardInfo = curTrickCardInfo;
		m_cardsInRoleHand[whoGet.order][whoGet.cardsOwn.Count].GetComponent<card>().sno = curTrickCardInfo.serNum;
		m_cardsInRoleHand[whoGet.order][whoGet.cardsOwn.Count].GetComponent<card>().title = curTrickCardInfo.title;
		m_curCard = m_cardsInRoleHand[whoGet.order][whoGet.cardsOwn.Count].GetComponent<card>();
		whoGet.cardsOwn.Add(m_curCard);

		setGameStep(GAME_STEP.ROLE_GET_CARD);
	}

	/// <summary>
	/// Adds a specific card by serial number without changing the game step. The info is a new
	/// trickCardInfo built from the catalog entry for that serial.
	/// </summary>
	public void roleAddCard(roleBase whoAdd, int cardSno)
	{
		if (whoAdd.cardsOwn.Count >= globalObject.Instance.cardsMax)
		{
			whoAdd.cardsOwn.RemoveAt(0);
			arrangeCardsInHand(whoAdd);
		}

		trickCardInfo curTrickCardInfo = new trickCardInfo(trickCardLogic.getTrickCardInfo(cardSno));

		m_cardsInRoleHand[whoAdd.order][whoAdd.cardsOwn.Count].GetComponent<card>().type = CARD_TYPE.TRICK;
		m_cardsInRoleHand[whoAdd.order][whoAdd.cardsOwn.Count].GetComponent<card>().trickCardInfo = curTrickCardInfo;
		m_cardsInRoleHand[whoAdd.order][whoAdd.cardsOwn.Count].GetComponent<card>().sno = curTrickCardInfo.serNum;
		m_cardsInRoleHand[whoAdd.order][whoAdd.cardsOwn.Count].GetComponent<card>().title = curTrickCardInfo.title;
		m_curCard = m_cardsInRoleHand[whoAdd.order][whoAdd.cardsOwn.Count].GetComponent<card>();
		whoAdd.cardsOwn.Add(m_curCard);
	}

	/// <summary>
	/// Routes a buff icon to the world grid (null role), the leading role's grid, or the enemy
	/// grid. A null info is ignored except for special-skill icons.
	/// </summary>
	public void addBuffIcon<T>(roleBase role, ICON_TYPE buffType, T info)
	{
		if (info==null && buffType != ICON_TYPE.SPECIIALSKILL) { return; }

		if (role == null)
		{
			m_worldBuffIconGrid.addBufficon(buffType, info);
		}
		else if (role == globalObject.Instance.leadingRole)
		{
			m_selfBuffIconGrid.addBufficon(buffType, info);
		}
		else
		{
			m_enemyBuffIconGrid.addBufficon(buffType, info);
		}
	}

	/// <summary>
	/// Index form of addBuffIcon: 0 is self, 1 is enemy, 2 is world, and any other value does
	/// nothing.
	/// </summary>
	public void addBuffIcon<T>(int who, ICON_TYPE buffType, T info)
	{
		switch (who)
		{
		case 0: m_selfBuffIconGrid.addBufficon(buffType, info);
			break;
		case 1:
			m_enemyBuffIconGrid.addBufficon(buffType, info);
			break;
		case 2: m_worldBuffIconGrid.addBufficon(buffType, info);
			break;
		default : 
			break;
		}
	}
	
	/// <summary>
	/// Mirrors addBuffIcon's routing and its null-info rule.
	/// </summary>
	public void removeBuffIcon<T>(roleBase role, ICON_TYPE buffType, T info)
	{
		if (info == null && buffType != ICON_TYPE.SPECIIALSKILL) { return; }

		if (role == null)
		{
			m_worldBuffIconGrid.removeBufficon(buffType, info);
		}
		else if (role == globalObject.Instance.leadingRole)
		{
			m_selfBuffIconGrid.removeBufficon(buffType, info);
		}
		else
		{
			m_enemyBuffIconGrid.removeBufficon(buffType, info);
		}
	}

	public void removeAllBuffIcon(roleBase role)
	{
		if (role == null)
		{
			m_worldBuffIconGrid.removeAllBufficon();
		}
		else if (role == globalObject.Instance.leadingRole)
		{
			m_selfBuffIconGrid.removeAllBufficon();
		}
		else
		{
			m_enemyBuffIconGrid.removeAllBufficon();
		}
	}

	public void removeBuffIcon(roleBase role, ICON_TYPE buffType, int sno)
	{
		if (role == null)
		{
			m_worldBuffIconGrid.removeBufficon(buffType, sno);
		}
		else if (role == globalObject.Instance.leadingRole)
		{
			m_selfBuffIconGrid.removeBufficon(buffType, sno);
		}
		else
		{
			m_enemyBuffIconGrid.removeBufficon(buffType, sno);
		}
	}

	/// <summary>
	/// Index form: 0 is self, 1 is enemy, 2 is world; other values do nothing.
	/// </summary>
	public void removeBuffIcon(int who, ICON_TYPE buffType, int sno)
	{
		switch (who)
		{
		case 0: m_selfBuffIconGrid.removeBufficon(buffType, sno);
			break;
		case 1:
			m_enemyBuffIconGrid.removeBufficon(buffType, sno);
			break;
		case 2: m_worldBuffIconGrid.removeBufficon(buffType, sno);
			break;
		default : 
			break;
		}
	}

	/// <summary>
	/// Shows or hides the card description panel. posIdx 0, 1 and 2 pick preset vertical offsets;
	/// any other value keeps the previous position.
	/// </summary>
	public void showCardDesc(bool isShow, string title = "", string desc = "", int posIdx = 0, string rndLeft = "")
	{
		if (isShow)
		{
			if (posIdx == 0)
			{
				m_cardDescWg.transform.localPosition = new Vector3( 0, -265, 0);
			}
			else if (posIdx == 1)
			{
				m_cardDescWg.transform.localPosition = new Vector3( 0, 0, 0);
			}
			else if (posIdx == 2)
			{
				m_cardDescWg.transform.localPosition = new Vector3( 0, -195, 0);
			}
			m_cardDescMsg.text = desc;
			// The title is wrapped in NGUI colour markup, so brackets inside title would be read
			// as markup.
			m_cardDescTitle.text = "[00ffff]<" + title + ">[-]";
			// An empty rndLeft hides the rounds-left label instead of showing blank text.
			if (rndLeft.Length > 0)
			{
				m_cardDescRndLeft.text = rndLeft;
				NGUITools.SetActive(m_cardDescRndLeft.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(m_cardDescRndLeft.gameObject, false);
			}
		}
		NGUITools.SetActive(m_cardDescWg, isShow);
	}

	public void checkAndEnablePlayerSpecialSkill()
	{
		m_uiGameInfoWg.GetComponent<gameInfoWg>().checkAndEnablePlayerSpecialSkill();
	}

	public void activePlayerSpecialSkill(bool isActive)
	{
		m_uiGameInfoWg.GetComponent<gameInfoWg>().activePlayerSpecialSkill(isActive);
	}
	public void enablePlayerSpecialSkill(bool isEnable)
	{
		m_uiGameInfoWg.GetComponent<gameInfoWg>().enablePlayerSpecialSkill(isEnable);
	}

	/// <summary>
	/// Puts a card into the fixed slot 7 of role 1's hand row and adds it to role 1's cards. Only
	/// trickCardInfo is assigned on that slot.
	/// </summary>
	public card bossGenNewCard(int cardSno)
	{
		m_cardsInRoleHand[1][7].GetComponent<card>().trickCardInfo =  new trickCardInfo(trickCardLogic.getTrickCardInfo(cardSno));
		m_rolesArr[1].cardsOwn.Add(m_cardsInRoleHand[1][7].GetComponent<card>());
		return m_cardsInRoleHand[1][7].GetComponent<card>();
	}

	public situationTips situationTip { get { return m_situationTips; } }
	public roleBase roleWhoUseCard { get { return m_roleWhoUseCard; } }
	
	public GameObject numTextClone
	{
		get { return m_numTextClone; }
		set { m_numTextClone = value; }
	}

	/// <summary>
	/// Write-only; the dice counters are read elsewhere in the class.
	/// </summary>
	public int diceThrowCnts
	{
		set { m_diceThrowCnts = value; }
	}

	public int diceStopCnts
	{
		set { m_diceStopCnts = value; }
	}

	public List<roleBase> allRolesArr
	{
		get
		{
			return m_rolesArr;
		}
	}
}
