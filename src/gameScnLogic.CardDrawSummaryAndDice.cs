using UnityEngine;
using System;

public partial class gameScnLogic : MonoBehaviour {

	/// <summary>
	/// Shows the drawn card face-down, flips it only for the leading role, then slides it toward
	/// the owner's hand. Stages are gated by m_delayTimer, so each one waits for the previous tween
	/// to finish.
	/// </summary>
	private void runRoleGetCard()
	{

		if( m_subStep == 0 )
		{

			// The card starts at 2.4x scale and slides in from y 6 to y 2 over 0.7 s; the 1.0 s
			// deadline gives that slide time to finish before sub-step 1.
			m_cardBig.transform.localScale = new Vector3( 2.4f,2.4f,1f );
			NGUITools.SetActive( m_cardBig,true );
			m_cardBig.GetComponent<card>().showTitle = false;
			m_cardBig.GetComponent<card>().type = CARD_TYPE.TRICK;
			m_situationTips.setAndShowTipText( "《{0}》獲得 1 張卡片" , roleBase.curActRole.nickname ,2.8f , 1 );
			m_cardBig.GetComponent<card>().sno = m_curCard.sno;
			m_cardBig.GetComponent<card>().front = false;
			m_cardBig.GetComponent<TweenPosition>().from[0] = 0.0f;
			m_cardBig.GetComponent<TweenPosition>().from[1] = 6.0f;
			m_cardBig.GetComponent<TweenPosition>().to[0]   = 0.0f;
			m_cardBig.GetComponent<TweenPosition>().to[1]   = 2.0f;
			m_cardBig.GetComponent<TweenPosition>().delay 	 = 0.0f;
			m_cardBig.GetComponent<TweenPosition>().duration = 0.7f ;
			m_cardBig.GetComponent<TweenPosition>().Reset();
			m_cardBig.GetComponent<TweenPosition>().PlayForward();

			m_delayTimer = Time.time + 1.0f ;
			++m_subStep;
		}

		if( m_subStep == 1 && Time.time > m_delayTimer )
		{

			// Only the leading role's card is flipped and titled; for any other role the card
			// stays face-down, and the wait is a shorter 0.4 s instead of 1.2 s.
			if( roleBase.curActRole == globalObject.Instance.leadingRole )
			{
				globalObject.Instance.playSnd( GAME_SOUND.FLIPTRICKCARD );
				m_cardBig.GetComponent<TweenRotation>().Reset();
				m_cardBig.GetComponent<TweenRotation>().PlayForward();
				m_cardBig.GetComponent<card>().title = m_curCard.title;
				m_delayTimer = Time.time + 1.2f ;	
				++m_subStep;
			}			
			else
			{
				m_delayTimer = Time.time + 0.4f ;
				++m_subStep;
			}

		}//sub step 1
	
		if( m_subStep == 2 && Time.time > m_delayTimer )
		{

			if( roleBase.curActRole == globalObject.Instance.leadingRole )
			{
				// In teach mode at teachStep 7, m_subStep is parked at 999, which no branch here
				// matches, so this sequence stops and the tutorial moves on.
				if( globalObject.isTeachMode && this.teachStep == 7)
				{//略過持有超過3張第三種卡片，需要丟一張卡的範例
					m_subStep = 999;							
					++this.teachStep;
					return ;
				}
				// The leading role's card slides down-left to (-2.8, 0); other roles' cards slide
				// up-right to (2.8, 3.6). Both take 0.3 s.
				m_cardBig.GetComponent<TweenPosition>().from[0] = 0.0f;
				m_cardBig.GetComponent<TweenPosition>().from[1] = 2.0f;
				m_cardBig.GetComponent<TweenPosition>().to[0]   = -2.8f;
				m_cardBig.GetComponent<TweenPosition>().to[1]   = 0.0f;
				m_cardBig.GetComponent<TweenPosition>().delay 	 = 0.0f;
				m_cardBig.GetComponent<TweenPosition>().duration = 0.3f ;
			}
			else
			{
				m_cardBig.GetComponent<TweenPosition>().from[0] = 0.0f;
				m_cardBig.GetComponent<TweenPosition>().from[1] = 2.0f;
				m_cardBig.GetComponent<TweenPosition>().to[0]   = 2.8f;
				m_cardBig.GetComponent<TweenPosition>().to[1]   = 3.6f;
				m_cardBig.GetComponent<TweenPosition>().delay 	 = 0.0f;
				m_cardBig.GetComponent<TweenPosition>().duration = 0.3f ;
			}
			globalObject.Instance.playSnd(GAME_SOUND.MOVECARD);
			m_cardBig.GetComponent<TweenScale>().enabled = true;
			m_cardBig.GetComponent<TweenScale>().Reset();
			m_cardBig.GetComponent<TweenScale>().PlayForward();
			m_cardBig.GetComponent<TweenPosition>().Reset();
			m_cardBig.GetComponent<TweenPosition>().PlayForward();
			// The 0.31 s deadline is just longer than the 0.3 s tweens, so the hand is rearranged
			// only after the card has arrived.
			m_delayTimer = Time.time + 0.31f ;
			++m_subStep;
		}


		if( m_subStep == 3 && Time.time > m_delayTimer )
		{
			arrangeCardsInHand( roleBase.curActRole );
			// The scale tween is switched off again before the big card is hidden, so it does not
			// keep acting on the reused object.
			m_cardBig.GetComponent<TweenScale>().enabled = false;
			NGUITools.SetActive( m_cardBig,false );
			m_delayTimer = Time.time + 0.8f ;
			++m_subStep;			
		}
	
		if( m_subStep == 4 && Time.time > m_delayTimer )
		{
			// After a move, play resumes at AFTER_ROLE_MOVE. Otherwise a set afterRoleGetCard
			// callback takes over with m_cardGetIdx; with no callback set, the role's round
			// continues.
			if( roleBase.curActRole.isAfterMove )
			{
				setGameStep( GAME_STEP.AFTER_ROLE_MOVE );
			}
			else
			{
				if(afterRoleGetCard != null)
				{
					afterRoleGetCard(m_cardGetIdx);
				}
				else
				{
					setGameStep( GAME_STEP.RUN_ROLE_ROUND );	
				}				
			}

		}
	}

	/// <summary>
	/// Removes m_curSelectCard from the leading role's hand and animates the big card flying away.
	/// It then returns to card selection, or closes the card UI if the hand is now empty.
	/// </summary>
	private void runRoleDropCard()
	{

		if( m_subStep == 0 )
		{
			// Card colliders are disabled first so no card in the hand can be pressed while the
			// drop runs.
			disableAllCardsColllider();

			m_cardBig.transform.localScale = new Vector3( 2.4f,2.4f,1f );
			m_cardBig.GetComponent<card>().type = CARD_TYPE.TRICK;
			m_cardBig.GetComponent<card>().sno  = m_curSelectCard.sno;
			m_cardBig.GetComponent<card>().title  = m_curSelectCard.title;
			NGUITools.SetActive( m_cardBig,true );

			int index = 0 ;
			// Only the first card whose sno matches is removed. The break comes right after
			// RemoveAt, so the loop never steps the collection again after changing it.
			foreach( card item in globalObject.Instance.leadingRole.cardsOwn )
			{
				if( item.sno == m_curSelectCard.sno )
				{
					globalObject.Instance.leadingRole.cardsOwn.RemoveAt( index );
					break ;
				}
				++index ;
			}
			m_curSelectCard = null ;
			arrangeCardsInHand( globalObject.Instance.leadingRole );

			runCardInOut( true );
			// If cards remain, every visible card is deselected and the big-card layout is redone
			// for the new count.
			if( globalObject.Instance.leadingRole.cardsOwn.Count > 0 )
			{
				for( int i = 0 ; i < m_cardsInRoleHand[0].Length ; ++i )
				{
					if( m_cardsInRoleHand[0][i].activeSelf )
					{
						m_cardsInRoleHand[0][i].GetComponent<card>().selected = false ;
					}
				}
				card.arrangePosCardBigInHand( m_cardsInRoleHand[0],globalObject.Instance.leadingRole.cardsOwn.Count );				
			}

			++m_subStep ;
		}

		// This sub-step has no timer check, so it runs in the same call as sub-step 0.
		if( m_subStep == 1 )
		{

			// The card moves from (0, 2) to (-6, 5) and shrinks to zero over 0.3 s while
			// objectRotateLoop spins it. The deadline is 0.3 + 0.1 = 0.4 s.
			float timer = 0.3f ;
			m_cardBig.GetComponent<TweenPosition>().from[0] = 0f;
			m_cardBig.GetComponent<TweenPosition>().from[1] = 2f;
			m_cardBig.GetComponent<TweenPosition>().to[0]   = -6f;
			m_cardBig.GetComponent<TweenPosition>().to[1]   = 5f;
			m_cardBig.GetComponent<TweenPosition>().delay 	 = 0.05f;
			m_cardBig.GetComponent<TweenPosition>().duration = timer ;
			m_cardBig.GetComponent<TweenScale>().to[0]    = 0f;
			m_cardBig.GetComponent<TweenScale>().to[1]    = 0f;
			m_cardBig.GetComponent<TweenScale>().delay 	  = 0f;
			m_cardBig.GetComponent<TweenScale>().duration = timer ;
			m_cardBig.GetComponent<TweenScale>().enabled    = true;
			m_cardBig.GetComponent<TweenScale>().Reset();
			m_cardBig.GetComponent<TweenScale>().PlayForward();
			m_cardBig.GetComponent<TweenPosition>().enabled = true;
			m_cardBig.GetComponent<TweenPosition>().Reset();
			m_cardBig.GetComponent<TweenPosition>().PlayForward();
			m_cardBig.GetComponent<objectRotateLoop>().enabled = true;
			m_delayTimer = Time.time + timer + 0.1f;

			++m_subStep ;
		}
		if( m_subStep == 2 && Time.time > m_delayTimer  )
		{
			m_cardBig.GetComponent<objectRotateLoop>().enabled = false;
			// With an empty hand the card UI is closed and the step is parked at GAME_STEP_MAX.
			// Otherwise the step returns to ON_CARDUSE_SELECT.
			if( globalObject.Instance.leadingRole.cardsOwn.Count == 0 )
			{
				cancelCardUseState();
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_ACT_BEFORE,true );
				setGameStep( GAME_STEP.GAME_STEP_MAX );
			}
			else
			{
				setGameStep( GAME_STEP.ON_CARDUSE_SELECT );
			}
		}
	}

	/// <summary>
	/// Once m_delayTimer has passed, picks the action bar for the block the acting role stopped on.
	/// A computer role is instead told that its move is finished.
	/// </summary>
	private void afterRoleMove()
	{
		
		if( Time.time > m_delayTimer  )
		{
			// Computer roles get no action bar; the step is parked and the role's own act step is
			// advanced.
			if( roleBase.curActRole != globalObject.Instance.leadingRole )
			{//電腦做的 
				setGameStep( GAME_STEP.GAME_STEP_MAX );
				roleBase.curActRole.setActStep( ROLE_ACT_STEP.ROLE_MOVE_FINISH );	
						
			}
			else
			{
				// Start and jail blocks go straight to NEXT_ROLE after 1.5 s and 0.3 s. Their
				// early return also skips the teach-mode counter below.
				if( roleBase.curActRole.curBlock.GetComponent<tileBlock>().blockType == BLOCK_TYPE.BT_START )
				{
					delaySetGameStep( GAME_STEP.NEXT_ROLE , 1.5f );
					return ;
				}
				else if( roleBase.curActRole.curBlock.GetComponent<tileBlock>().blockType == BLOCK_TYPE.BT_JAIL )
				{
					delaySetGameStep( GAME_STEP.NEXT_ROLE , 0.3f );
					return ;
				}
				else if( !roleBase.curActRole.curBlock.owner )
				{//地塊沒主人
					m_uiPlControlWg.GetComponent<plCtrlWg>().setActAfterWgType( false,false );	
					onControlUIVisible( ACTION_BAR_POSITION.ROLE_CAN_DO_SOMETHING,true );
					setGameStep( GAME_STEP.GAME_STEP_MAX );
				}//地塊沒主人
				else if( roleBase.curActRole.curBlock.owner == m_systemRole )
				{//地塊是系統的，可操作設施的 卡片
					// On a system-owned block, bar position 3 is shown only when the block has a
					// non-SPEC building. Otherwise the same bar as on an unowned block is shown.
					if( roleBase.curActRole.curBlock.buildingCtrlOnBlk != null &&
					    roleBase.curActRole.curBlock.buildingCtrlOnBlk.info.type != BUILDING_TYPE.SPEC )
					{
						onControlUIVisible( 3,true );
					}
					else
					{		
						m_uiPlControlWg.GetComponent<plCtrlWg>().setActAfterWgType( false,false );
						onControlUIVisible( ACTION_BAR_POSITION.ROLE_CAN_DO_SOMETHING,true );
					}
					setGameStep( GAME_STEP.GAME_STEP_MAX );
				}//地塊是系統的
				else if( roleBase.curActRole.curBlock.owner == roleBase.curActRole  )
				{//自已的地
					// On the role's own block, the bar depends on the building: none gives 5, a
					// SPEC building gives 7, level 0 or 1 gives 4, and level 2 or higher gives 6.
					if( roleBase.curActRole.curBlock.buildingCtrlOnBlk == null )
					{
						m_uiPlControlWg.GetComponent<plCtrlWg>().setActAfterWgType( true,false );
						onControlUIVisible( 5,true );
						setGameStep( GAME_STEP.GAME_STEP_MAX );
					}
					else
					{
						if( roleBase.curActRole.curBlock.buildingCtrlOnBlk.info.type == BUILDING_TYPE.SPEC )
						{
							onControlUIVisible( 7,true );
						}
						else if( roleBase.curActRole.curBlock.buildingCtrlOnBlk.curLevel < 2 )
						{
							onControlUIVisible( 4,true );
						}
						else
						{
							onControlUIVisible( 6,true );
						}
						setGameStep( GAME_STEP.GAME_STEP_MAX );
					}
				}	
				else
				{
					// A block owned by another role gets bar position 3.
					onControlUIVisible( 3,true );
					setGameStep( GAME_STEP.GAME_STEP_MAX );
				}
				// The tutorial counter advances here only on the branches that did not return
				// early. Steps 1, 8, 24 and 27 advance by one, and steps 19 and 20 both jump to
				// 21.
				if( globalObject.isTeachMode )
				{
					switch( teachStep )
					{
					case 1:
					case 8:
					case 24:case 27:
						++teachStep;	
						break ;
					case 19:case 20:
						teachStep = 21 ;
						break ;
					}
					
				}
			}	
		}
	}

	/// <summary>
	/// Starts the weekly income for the role at m_curSumRoleIdx. If any non-SPEC building earned
	/// money, coins are played and a 0.2 s wait follows; otherwise the summary starts at once.
	/// </summary>
	private void runRoleIcomeGet()
	{
		roleBase curRole = m_rolesArr[ m_curSumRoleIdx ];
		if( m_subStep == 0 && Time.time > m_delayTimer )
		{
			bool hasIncome = false ;
			foreach( buildingCtrl item in curRole.ownBuildingsArr )
			{//有建築物收入的才會有  球進大嘴巴的動畫
				if( item.info.type != BUILDING_TYPE.SPEC && item.earn > 0 )
				{
					hasIncome = true ;
					item.setCoinState( buildingCtrl.COIN_STATE.JUMP_OUT );
				}
			}
			// Both paths prepare the same summary widget. The only difference is the 0.2 s delay
			// that lets the coin animation and sound 15 play.
			if( hasIncome )
			{
				globalObject.Instance.playSnd( 15 );
				m_delayTimer = Time.time + 0.2f;
				++m_subStep;
			}
			else
			{
				m_uiWeekAssetSummaryWg.GetComponent<weekAssetSummaryWg>().curRole = curRole;
				m_uiWeekAssetSummaryWg.GetComponent<weekAssetSummaryWg>().preAddEffectObject();
				setGameStep( GAME_STEP.ASSET_WEEK_SUMMARY ); 	
			}
		}//sub step 0
		if( m_subStep == 1 && Time.time > m_delayTimer )
		{
			m_uiWeekAssetSummaryWg.GetComponent<weekAssetSummaryWg>().curRole = curRole;
			m_uiWeekAssetSummaryWg.GetComponent<weekAssetSummaryWg>().preAddEffectObject();
			setGameStep( GAME_STEP.ASSET_WEEK_SUMMARY );
		}//sub step 1
	}
	/// <summary>
	/// Adds up the role's weekly earnings from every building, SPEC ones included, and opens the
	/// weekly summary widget. It then hides the coins and applies the skill bonus from specific
	/// building numbers.
	/// </summary>
	private void runAssetWeekSummary()
	{
		roleBase curRole = m_rolesArr[ m_curSumRoleIdx ];
		if( m_subStep == 0 && Time.time > m_delayTimer )
		{
			// totalEarnCurWeek is rebuilt from zero each week. Each building's earn is also added
			// to its lifetime total and its month total; the month total is cleared later, on OK
			// in the month summary.
			curRole.totalEarnCurWeek = 0 ;
			foreach( buildingCtrl item in curRole.ownBuildingsArr )
			{
				curRole.totalEarnCurWeek += item.earn ;
				item.totalSummary += item.earn;
				item.monthEarnSummary += item.earn ;
			}
			curRole.totalIncomeStack += ( uint )curRole.totalEarnCurWeek ;
			if( curRole.maxIncomeAWeek < curRole.totalEarnCurWeek )
			{//最高週收入
				curRole.maxIncomeAWeek = curRole.totalEarnCurWeek ;
			}
			m_uiWeekAssetSummaryWg.GetComponent<weekAssetSummaryWg>().curRole = curRole;
			m_uiWeekAssetSummaryWg.GetComponent<weekAssetSummaryWg>().entry();
			m_delayTimer = Time.time + 0.3f;
			++m_subStep;
		}//sub step 0
		if( m_subStep == 1 && Time.time > m_delayTimer )
		{
			// upkeepAdd adds 2 for every building numbered 4008 and 5 for every one numbered 4009.
			// For example, two 4008 buildings and one 4009 give 2 + 2 + 5 = 9, which is passed to
			// roleSkillAdd.
			int upkeepAdd = 0;
			foreach( buildingCtrl item in curRole.ownBuildingsArr )
			{
				if( item.info.type != BUILDING_TYPE.SPEC )
				{
					item.setCoinState( buildingCtrl.COIN_STATE.HIDE );
					if( item.info.number == 4008 )
					{//投資公司
						upkeepAdd += 2 ;	//原始值打10%	
					}
					if( item.info.number == 4009 )
					{//投資信託
						upkeepAdd += 5 ;
					}
				}
			}
			roleSkillAdd( curRole, upkeepAdd );
			setGameStep( GAME_STEP.GAME_STEP_MAX );
		}//sub step 1
	}

	/// <summary>
	/// Called when a role's weekly summary widget closes. It moves m_curSumRoleIdx to the next
	/// role, or decides what follows once every role has been summarised.
	/// </summary>
	private void onWeekAssetSummaryWgFinish()
	{
		// The pre-increment makes the index equal m_rolesArr.Count right after the last role's
		// summary.
		if( ( ++m_curSumRoleIdx) == m_rolesArr.Count )
		{
			globalObject.Instance.mapStageInfo.finalTurn = ( uint)m_curTurns ;
			// On turns divisible by 4 (4, 8, …), the month summary starts from role 0. The mission
			// and turn-limit checks then run in onOKBtnClick after the last role's month summary.
			if( ( m_curTurns % 4 ) == 0 )
			{
				m_curSumRoleIdx = 0 ;
				setGameStep( GAME_STEP.ASSET_MONTH_SUMMARY ); 	
			}
			else if( m_curmap.GetComponent<mapLogic>().checkIsGameSet( m_curMapInfo.mapId ) )
			{
				setGameStep( GAME_STEP.MISSION_COMPLATE );
			}
			else if( m_curTurns >= m_curMapInfo.turnsLimit )
			{//遊戲設置
				globalObject.curMusicAudioSource.Stop();
						
				setGameStep( GAME_STEP.GAME_SET ); 
						
			}						
			else
			{
				setGameStep( GAME_STEP.NEXT_TURN ); 
			}
		}
		else
		{
			// More roles remain, so the income step runs again for the new index.
			setGameStep( GAME_STEP.ROLE_INCOME_GET );
		}
	}
	
	/// <summary>
	/// Works out the role's month spending and shows that role's own month summary widget. The
	/// widget stays up until the OK button is pressed.
	/// </summary>
	private void runAssetMonthSummary()
	{

		if( m_subStep == 0 )
		{
			roleBase curRole = m_rolesArr[ m_curSumRoleIdx ];
			// totalSpendCurMonth collects the negated spend, so buildings spending 3 and 5 leave
			// it at -8. totalSpendStack keeps the positive total, 8.
			curRole.totalSpendCurMonth = 0 ;
			m_uiMonthAssetSummaryWg[m_curSumRoleIdx].
				GetComponent<monthAssetSummaryWg>().setAssetArray( curRole.ownBlocksArr);
			foreach( buildingCtrl item in curRole.ownBuildingsArr )
			{
				curRole.totalSpendCurMonth -= item.spend ;
				curRole.totalSpendStack += (uint)item.spend ;
			}
			m_uiMonthAssetSummaryWg[m_curSumRoleIdx].
				GetComponent<monthAssetSummaryWg>().totalSpend = curRole.totalSpendCurMonth ;
			m_delayTimer = Time.time + 0.9f ;
			++m_subStep ;
		}

		if( m_subStep == 1 && Time.time > m_delayTimer )
		{
			NGUITools.SetActive( m_blackMask,true );
			m_uiGameInfoWg.GetComponent<gameInfoWg>().movePLInfoTopLevel( m_curSumRoleIdx,true );
			// When the second role's panel is raised, role 0's panel is lowered.
			if( m_curSumRoleIdx == 1 )
			{
				m_uiGameInfoWg.GetComponent<gameInfoWg>().movePLInfoTopLevel( 0,false );
			}
			m_uiMonthAssetSummaryWg[m_curSumRoleIdx].GetComponent<monthAssetSummaryWg>().showWidget( true );
			// The step is parked here; onOKBtnClick's ASSET_MONTH_SUMMARY case carries the flow
			// on.
			setGameStep( GAME_STEP.GAME_STEP_MAX );

		}

	}

	/// <summary>
	/// Handles the card-use buttons by their GameObject name. Names not listed below do nothing.
	/// </summary>
	private void onCardBtnClick( GameObject btn )
	{
		string btnName = btn.name ;
		switch( btnName )
		{
		case "btnCancelAll":
			globalObject.Instance.playSnd( GAME_SOUND.BTN_CANCEL );
			cancelCardUseState();
			onControlUIVisible( ACTION_BAR_POSITION.ROLE_ACT_BEFORE,true );
			NGUITools.SetActive( m_cardUseDesc,false ) ;
			setGameStep( GAME_STEP.GAME_STEP_MAX );
			break ;
		case "btnDrop":
			// Drop works only while a card is selected. The drop button is disabled right away so
			// a second press cannot start another drop.
			if( m_curSelectCard )
			{
				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );
				utilityFunc.btnEnableStaus( m_btnDropCard,false );
				NGUITools.SetActive( m_cardUseDesc,false ) ;
				setGameStep( GAME_STEP.ROLE_DROP_CARD ); 	
			}
			
			break ;
		case "btnUse":
			attachteachArrowOn(null);
			// The card is played for the acting role, and the selection and the cancel and drop
			// buttons are then cleared.
			useCard( roleBase.curActRole, m_curSelectCard.gameObject.GetComponent<card>(), false );
			m_curSelectCard = null ;
			NGUITools.SetActive( m_btnUseCardCancel,false );
			NGUITools.SetActive( m_btnDropCard,false );
			break ;
		}//switch
	}

	/// <summary>
	/// Covers every hand slot, inactive ones included. Each card is deselected and its BoxCollider
	/// turned off, so none can be pressed.
	/// </summary>
	private void disableAllCardsColllider()
	{
		for( int i = 0 ; i < m_cardsInRoleHand[ 0 ].Length ; ++i )
		{
			m_cardsInRoleHand[0][i].GetComponent<card>().selected = false ;	
			m_cardsInRoleHand[0][i].GetComponent<BoxCollider>().enabled = false ;	
		}
	}
	/// <summary>
	/// A small card in hand opens the big-card selection view and works out canBeUse for each card.
	/// An unselected big card becomes the selected card and shows its description.
	/// </summary>
	private void onCardPress( GameObject cardObj )
	{

		if( globalObject.isTeachMode )
		{
			// In teach mode, presses are ignored while the speech widget is showing.
			if( m_roleSpeakWg.activeSelf)
			{
				return ;
			}

		}

		if( cardObj.GetComponent<card>().st == CARD_ST.INHAND_SMALL )
		{//卡片顯示大卡狀態
			enablePlayerSpecialSkill( false );
			NGUITools.SetActive( m_blackMaskBack3D,true );
			NGUITools.SetActive( m_cardUseWg ,true );
			NGUITools.SetActive( m_cardUseDesc,false );
			int cardsCnts = 0 ;
			for( int i = 0 ; i < m_cardsInRoleHand[0].Length ; ++i )
			{
				if( !m_cardsInRoleHand[0][ i ].activeSelf )
				{
					continue ;
				}
				m_cardsInRoleHand[0][i].GetComponent<card>().st = CARD_ST.INHAND_BIG ;
				// If the role has already used this card type, only an ATTACK card is still
				// usable, and only when canSelect2AtkCards is set. Otherwise a card is blocked by
				// a MANAGE or MOVE ban, or by trick effect 2022.
				if( roleBase.curActRole.usedTypeFlagCheck( m_cardsInRoleHand[0][i].GetComponent<card>().trickCardInfo.type) )
				{//玩家身上不能進行 此類型的卡
					if( roleBase.curActRole.canSelect2AtkCards &&
						m_cardsInRoleHand[0][i].GetComponent<card>().trickCardInfo.type == TRICK_CARD_TYPE.ATTACK )
					{
						m_cardsInRoleHand[0][i].GetComponent<card>().canBeUse = true ;
					}
					else
					{
						m_cardsInRoleHand[0][i].GetComponent<card>().canBeUse = false ;
					}

				}
				else
				{
					bool canUse = true;
					if( roleBase.curActRole.isDisableManageCard() && m_cardsInRoleHand[0][i].GetComponent<card>().trickCardInfo.type == TRICK_CARD_TYPE.MANAGE )
					{
						canUse = false;
					}
					if( roleBase.curActRole.isDisableMoveCard() && m_cardsInRoleHand[0][i].GetComponent<card>().trickCardInfo.type == TRICK_CARD_TYPE.MOVE )
					{
						canUse = false;
					}
					if( roleBase.curActRole.trickEffects.ContainsKey( 2022 ) )
					{//封印卡使用後，無法用卡
						canUse = false ;
					}
					m_cardsInRoleHand[0][ i ].GetComponent<card>().canBeUse = canUse;
				}//可用
				// cardsCnts counts only active slots; it is used for the layout and for the
				// one-card shortcut.
				++cardsCnts ;
			}//for

			if( cardsCnts > 0 )
			{
				card.cameHandCards.depth = 7f;
			}

			card.arrangePosCardBigInHand( m_cardsInRoleHand[0],cardsCnts );
			onControlUIVisible( ACTION_BAR_POSITION.ROLE_ACT_BEFORE,false );
			// With exactly one card, slot 0 is selected at once and its description shown, so no
			// second press is needed.
			if( cardsCnts == 1 )
			{
				m_curSelectCard = m_cardsInRoleHand[0][ 0 ].GetComponent<card>() ;
				m_curSelectCard.selected = true ;
				if( !globalObject.isTeachMode )
				{//教學模式時 另外把 btnDropCard啟動
					utilityFunc.btnEnableStaus( m_btnDropCard,true );
				}
				
				
				m_cardUseDesc.transform.FindChild( "text" ).GetComponent<UILabel>().text = cardObj.GetComponent<card>().trickCardInfo.desc ;
				m_cardUseDesc.transform.position = cardObj.GetComponent<card>().descWgPosRT;
				m_cardUseDesc.transform.localPosition += new Vector3( 226f , 132f , 0 ) ;
				NGUITools.SetActive( m_cardUseDesc,true ) ;
				// The Use button is hidden for DEFENCE cards, and for ATTACK cards when m_rolesArr
				// holds one role. Otherwise it follows canBeUse.
				if( m_curSelectCard.trickCardInfo.type == TRICK_CARD_TYPE.DEFENCE )
				{//防守卡和只有一位對手時的 攻擊卡  沒有use按鈕
					NGUITools.SetActive( m_cardUseDesc.transform.FindChild( "btnUse" ).gameObject ,false );
				}
				else if( m_rolesArr.Count == 1 && m_curSelectCard.trickCardInfo.type == TRICK_CARD_TYPE.ATTACK )
				{
					NGUITools.SetActive( m_cardUseDesc.transform.FindChild( "btnUse" ).gameObject ,false );
				}
				else
				{
				NGUITools.SetActive( m_cardUseDesc.transform.FindChild( "btnUse" ).gameObject , m_curSelectCard.canBeUse);
				}
					
				attachteachArrowOn( m_cardUseDesc.transform.FindChild( "btnUse" ).gameObject );
			}
			else 
			{
				// With several cards, nothing is preselected and the drop button is disabled until
				// a card is picked.
				m_curSelectCard = null;
				utilityFunc.btnEnableStaus( m_btnDropCard,false );
			}
			setGameStep( GAME_STEP.ON_CARDUSE_SELECT );
			if( globalObject.isTeachMode )
			{
				switch( teachStep )
				{
				case 12:case 16:
					++teachStep ;
					break ;
				}

			}
		
		
		}
		else if( cardObj.GetComponent<card>().st == CARD_ST.INHAND_BIG && !cardObj.GetComponent<card>().selected )
		{//卡片狀態是使用卡放大時
			if( globalObject.isTeachMode )
			{//教學模式裡只能按教學的卡
				switch( teachStep )
				{
				case TEACH_UI_CTRL.TEACH_PLAYCARD:
					// In these teach steps only card 1003 or 4010 can be picked. A wrong card
					// returns without changes, and in any other teach step presses are ignored.
					if( cardObj.GetComponent<card>().trickCardInfo.serNum != 1003 )						
					{
						teachStep = TEACH_UI_CTRL.TEACH_PLAYCARD;
						return ;	
					}
						break ;
				case TEACH_UI_CTRL.TEACH_CARDRUN:
					if( cardObj.GetComponent<card>().trickCardInfo.serNum != 4010 )						
					{
						teachStep = TEACH_UI_CTRL.TEACH_CARDRUN;
						return ;	
					}
					break ;
				default:
					return  ;
				}
				attachteachArrowOn(null);
				// Once the right tutorial card is picked, all card colliders are turned off so no
				// other card can be chosen.
				foreach( GameObject cardObjS in m_cardsInRoleHand[0] )
				{
					if (cardObjS.activeSelf)
					{
						cardObjS.GetComponent<BoxCollider>().enabled = false;
					}
				}
			}//教學模式裡只能按教學的卡
			m_curSelectCard = cardObj.GetComponent<card>();
			if( !globalObject.isTeachMode )
			{//教學模式時 另外把 btnDropCard啟動
				utilityFunc.btnEnableStaus( m_btnDropCard,true );
			}
			m_curSelectCard.selected = true ;
			m_cardUseDesc.transform.FindChild( "text" ).GetComponent<UILabel>().text  = m_curSelectCard.trickCardInfo.desc ;
			Vector3 descDeltaPos ;
			// Cards at posIndex 0 to 3 show the description to their right, at offset (226, 132).
			// Higher positions show it to the left, at offset (-216, 132).
			if( cardObj.GetComponent<card>().posIndex < 4 )
			{
				m_cardUseDesc.transform.position  = m_curSelectCard.descWgPosRT;
				descDeltaPos = new Vector3( 226f, 132f, 0 ) ;
				
			}
			else
			{
				m_cardUseDesc.transform.position  = m_curSelectCard.descWgPosLT;
				descDeltaPos = new Vector3( -216f, 132f, 0 ) ;
			}
			m_cardUseDesc.transform.localPosition += descDeltaPos ;
			NGUITools.SetActive( m_cardUseDesc,true  );
			attachteachArrowOn( m_cardUseDesc.transform.FindChild( "btnUse" ).gameObject );
			if( m_curSelectCard.trickCardInfo.type == TRICK_CARD_TYPE.DEFENCE )
			{//防守卡和只有一位對手時的 攻擊卡  沒有use按鈕
				NGUITools.SetActive( m_cardUseDesc.transform.FindChild( "btnUse" ).gameObject ,false );
			}
			else if( m_rolesArr.Count == 1 && m_curSelectCard.trickCardInfo.type == TRICK_CARD_TYPE.ATTACK )
			{
				NGUITools.SetActive( m_cardUseDesc.transform.FindChild( "btnUse" ).gameObject ,false );
			}
			else
			{
			NGUITools.SetActive( m_cardUseDesc.transform.FindChild( "btnUse" ).gameObject , m_curSelectCard.canBeUse);
			}
			// All other visible cards are deselected, so only one card stays selected.
			foreach( GameObject cardObjS in m_cardsInRoleHand[0] )
			{//unselect cards
				if ( !cardObjS.activeSelf || cardObjS == cardObj )
				{
					continue ;
				}
				cardObjS.GetComponent<card>().selected = false ;	
			}
		
		
		}
		
	}


	
	/// <summary>
	/// Handles the main OK button by what m_lastGameStep was. It does nothing while the button is
	/// inactive; otherwise it always plays the click sound and hides the button.
	/// </summary>
	private void onOKBtnClick( GameObject btn )
	{
		if( !m_btnMainOK.activeSelf )
		{
			return ;	
		}
		
		hidesystemMenuWg();
		switch( m_lastGameStep )
		{
		case GAME_STEP.INIT_GET_CARD:
			// The step fields are set directly rather than through setGameStep, so INIT_GET_CARD
			// resumes at sub-step 6 after 0.4 s.
			m_gameStep = GAME_STEP.INIT_GET_CARD;
			m_subStep = 6;		
			m_delayTimer = Time.time + 0.4f ;
			break ;	
		case GAME_STEP.ASSET_MONTH_SUMMARY:
			NGUITools.SetActive( m_blackMask,false  );
			m_uiMonthAssetSummaryWg[m_curSumRoleIdx].GetComponent<monthAssetSummaryWg>().showWidget( false );
			roleBase curRole = m_rolesArr[ m_curSumRoleIdx ];
			// totalSpendCurMonth is zero or negative, so adding it takes the month's spending out
			// of the role's cash. For example, -8 lowers cash by 8.
			roleCashAdd( curRole, curRole.totalSpendCurMonth );
			foreach( buildingCtrl buildItm in curRole.ownBuildingsArr )
			{//清掉計算過的月建築物支出數
				buildItm.monthEarnSummary = 0 ;	
			}
			// After the last role's month summary, the game-end checks run. If the game goes on,
			// map cards are cleared and dealt again before the next turn.
			if( m_curSumRoleIdx == ( m_rolesArr.Count - 1 ) )
			{
				m_uiGameInfoWg.GetComponent<gameInfoWg>().movePLInfoTopLevel( 1,false );
				if( m_curmap.GetComponent<mapLogic>().checkIsGameSet( m_curMapInfo.mapId ) )
				{
					setGameStep( GAME_STEP.MISSION_COMPLATE );
				}					
				else if( m_curTurns >= m_curMapInfo.turnsLimit )
				{//遊戲設置
					globalObject.curMusicAudioSource.Stop();
					setGameStep( GAME_STEP.GAME_SET ); 
				}
				else
				{
					//清除場地上卡片and 刷新場地上卡片
					clearallCardsOnMap();
					randomCardsOnMap();
					setGameStep( GAME_STEP.NEXT_TURN );	
				}
			}
			else
			{
				// Otherwise the next role's month summary starts from sub-step 0.
				++m_curSumRoleIdx ;
				setGameStep( GAME_STEP.ASSET_MONTH_SUMMARY );
				m_delayTimer = Time.time ;
			}
			
			break ;
		case GAME_STEP.COMBOEFFECT_WORD:
			NGUITools.SetActive( m_comboEffectBig.gameObject,false );
			m_effectGrp.endEffect();
			afterComboEffectWordFinish();
			break ;
		case GAME_STEP.MISSION_COMPLATE:
			NGUITools.SetActive( m_comboEffectBig.gameObject,false );
			m_effectGrp.endEffect();
			setGameStep( GAME_STEP.GAME_SET ); 
			break ;
		case GAME_STEP.ROLE_OPEN_DESTINY:
			setGameStep( GAME_STEP.RUN_CUR_DESTINY );
			break ;
		case GAME_STEP.RUN_ROLE_REST:
			NGUITools.SetActive( m_blackMask,false );
			showPopupMsg(false);
			// Runs whatever callback was stored for the rest popup.
			m_delegateFuncAfterOK()	 ;
			break ;
		}
		globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );	
		showOKBtn( false );
	}
	/// <summary>
	/// Closes the combo text and queues COMBOEFFECT_BUILDING to run once the camera has zoomed out.
	/// </summary>
	private void afterComboEffectWordFinish()
	{
		m_situationTips.clearAllTipText();
		NGUITools.SetActive( m_blackMask,false );
		m_nextStepAfterZoomInOut = GAME_STEP.COMBOEFFECT_BUILDING;
		setGameStep( GAME_STEP.WAIT_CAMERA_ZOOMOUT ); 	
	}

	/// <summary>
	/// Throws again with the count stored by the last throwDice call. Every die is reset, but only
	/// the first m_diceThrowCnts dice are thrown, and they always report to onDiceStop.
	/// </summary>
	public void reThrowDice()
	{
		if( !m_dicePlane.activeSelf )
		{
			NGUITools.SetActive( m_dicePlane,true );
		}
		m_diceTotalPt = 0;
		m_diceStopCnts = 0;
		m_isAnyDiceRethrow = false ;
		for( int i = 0 ; i < m_dice.Length ; ++i )
		{
			m_dice[i].GetComponent<dice>().initPosRota( i );
		}
		for( int i = 0 ; i < m_diceThrowCnts ; ++i )
		{
			m_dice[i].GetComponent<dice>().goThrow( onDiceStop);
		}
	}
	/// <summary>
	/// Resets the dice totals and the acting role's specDiceCnts to -1, places every die, and
	/// throws the first diceCnts dice. diceCnts must not exceed m_dice.Length.
	/// </summary>
	public void throwDice( int diceCnts,dice.diceStopDelegate dsDelegate=null )
	{
		NGUITools.SetActive( m_teachArrowOnBtn,false );
		m_diceTotalPt = 0;
		m_diceThrowCnts = diceCnts;
		m_diceStopCnts = 0 ;
		roleBase.curActRole.specDiceCnts = -1 ;
		for( int i = 0 ; i < m_dice.Length ; ++i )
		{
			m_dice[i].GetComponent<dice>().initPosRota( i );
		}

		NGUITools.SetActive( m_dicePlane,true );
		
		for( int i = 0 ; i < diceCnts ; ++i )
		{
			// A given dsDelegate replaces onDiceStop as the stop callback for this throw only;
			// reThrowDice goes back to onDiceStop.
			if( dsDelegate != null )
			{
				m_dice[i].GetComponent<dice>().goThrow( dsDelegate );	
			}
			else
			{
				m_dice[i].GetComponent<dice>().goThrow( onDiceStop );
			}
		}
	}

	public void finishDiceThrow()
	{
		NGUITools.SetActive( m_dicePlane,false );
	}

	/// <summary>
	/// Works only when the acting role has the HUMAN_LIGHT skill on. It clears the role's MOVE
	/// used-type flag, so onCardPress no longer blocks MOVE cards for that reason, removes the
	/// skill icon, and shows the rethrow prompt.
	/// </summary>
	public void initShowAskRethrowWg()
	{
		if( roleBase.curActRole.checkIsSpecialSkillOn( CHARACTER_IDX.HUMAN_LIGHT ) )
		{
			roleBase.curActRole.usedTypeFlagRemove( TRICK_CARD_TYPE.MOVE ); 
			removeBuffIcon( roleBase.curActRole,ICON_TYPE.SPECIIALSKILL,99999);
			showMask = true ;
			m_askRethrowWg.GetComponent<askRethrow>().init() ;
			NGUITools.SetActive( m_askRethrowWg,true );
		}
	}
	/// <summary>
	/// Hides the system sub-menu, at once if isImmediately is true, and deactivates the system
	/// panel.
	/// </summary>
	public void hidesystemMenuWg( bool isImmediately=false )
	{
		m_systemMenuWg.GetComponent<systemMenuWg>().runSubMenuHide( isImmediately );
		NGUITools.SetActive( m_systemPanel,false );
	}
}
