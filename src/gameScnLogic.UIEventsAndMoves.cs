/*
 * Handles the game scene's UI button clicks and the turn flow that follows them: dice throws, land
 * and building actions, popups, special skills, landing on tiles and picking up cards. A click
 * handler does its UI work and saves the role's "actStep" progress marker: "1" once the dice
 * result is fixed, "2" when movement ends and "3" after a tile action. Then setGameStep or
 * delaySetGameStep picks the next step. Camera zoom is a shared hand-off: a caller stores the step
 * to resume in m_nextStepAfterZoomInOut and then enters WAIT_CAMERA_ZOOMOUT. Dice points build up
 * in m_diceTotalPt through onDiceStop before runDiceResult turns them into a path and a move.
 */
using UnityEngine;

/// <summary>
/// 遊戲場景邏輯類別
/// </summary>
public partial class gameScnLogic : MonoBehaviour
{
	/// <summary>
	/// Dispatches on the clicked object's name, so a renamed button falls through to the default
	/// case and does nothing.
	/// </summary>
	void onUIBtnClick(GameObject obj)
	{
		switch( obj.name )
		{
			// Both dice buttons differ only in the die count passed to throwDice; the action bars
			// and hand cards are hidden before the rethrow widget is prepared.
			case "btnThrowDice1":
				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );
				throwDice( 1 );
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_ACT_BEFORE , false );
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_ACT_AFTER , false );
				showHandCards(false);
				initShowAskRethrowWg();
				break;

			case "btnThrowDice2":
				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );
				throwDice( 2 );
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_ACT_BEFORE , false );
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_ACT_AFTER , false );
				showHandCards(false);
				initShowAskRethrowWg();
				break;

			case "btnBuy":
				// In teach mode, step 2 advances the tutorial; any other step only clears the
				// tutorial arrow.
				if( globalObject.isTeachMode )
				{
					switch( teachStep )
					{
						case 2:
							++teachStep;
							break;

						default:
							attachteachArrowOn( null );
							break;
					}
				}
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_CAN_DO_SOMETHING , false );

				// 沒人持有土地,執行購買地下建築物的流程
				if( globalObject.Instance.leadingRole.curBlock.owner == m_systemRole )
				{
					m_uiSpecBuildingBuyWg.GetComponent<specBuildingBuyWg>().showWg( globalObject.Instance.leadingRole.curBlock.buildingCtrlOnBlk );
				}
				else
				{
					m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget( "buyEstate_wg" , true , true );
				}

				roleBase.curActRole.setRoleSaveData( "actStep" , "3" );

				// The buy button's collider is turned off in teach mode so the tutorial cannot
				// trigger a second purchase.
				if( globalObject.isTeachMode )
				{
					m_uiPlControlWg.GetComponent<plCtrlWg>().getBtnBuy().GetComponent<BoxCollider>().enabled = false;
				}

				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );
				break;

			case "btnBuy_negotiate":
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_CAN_DO_SOMETHING , false );

				buildingCtrl _bdCtrlN = roleBase.curActRole.curBlock.buildingCtrlOnBlk;
				// With no building on the tile, land is bought outright from its owner. With a
				// building, the negotiation widget opens behind a black mask.
				if( _bdCtrlN == null )
				{
					// The affordability check uses the plain land cost. Failing it shows a tip and
					// passes the turn after 2.2 seconds.
					if( roleBase.curActRole.cash < roleBase.curActRole.curBlock.landCost )
					{
						m_situationTips.setAndShowTipText( "資金不足,無法進行交涉" , 1.6f );
						delaySetGameStep( GAME_STEP.NEXT_ROLE , 2.2f );
					}
					else
					{
						int payCash = roleBase.curActRole.curBlock.landCost;

						// The doubling effect applies to the amount paid, for example a land cost
						// of 500 becomes 1000.
						if( roleBase.curActRole.trickEffects.ContainsKey( TRICK_EFFECT_TYPE.BUY_LAND_COST_X2 ) )
						{
							payCash *= 2;
						}

						// With the strong negotiation skill, payment and transfer go through
						// runSSkillDiscount with buyer, seller, amount and tile. Otherwise cash
						// moves directly and ownership changes here.
						if( roleBase.curActRole.checkIsSpecialSkillFlag( CHARACTER_IDX.STRONG_NEGOTIATION ) == true )
						{							
							SSkillDiscountInfo _discountInfo = new SSkillDiscountInfo();

							_discountInfo.buyer = roleBase.curActRole;
							_discountInfo.seller = roleBase.curActRole.curBlock.owner;
							_discountInfo.spend = payCash;
							
							_discountInfo.discountType = SSkillDiscountInfo.SPECIAL_SKILL_NEGOTIATE;
							_discountInfo.buildInfo = null;
							_discountInfo.curTileOn = roleBase.curActRole.curBlock;

							roleBase.curActRole.runSSkillDiscount( _discountInfo );
						}
						else
						{
							// The owner is credited before the buyer is debited. Both calls take
							// the same payCash, so the total cash in play is unchanged.
							roleCashAdd( roleBase.curActRole.curBlock.owner , payCash );
							roleCashAdd( roleBase.curActRole , -payCash );

							roleBase.curActRole.curBlock.changeOwer( roleBase.curActRole );

							globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "花費{0}交涉土地成功" , payCash.ToString() , 1.7f );
						}
					}
				}
				else
				{
					m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget( "negotiation_wg" , true , true );

					NGUITools.SetActive( m_blackMask , true );
				}

				roleBase.curActRole.setRoleSaveData( "actStep" , "3" );
				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );
				break;

			case "btnBuy_rebuild":
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_CAN_DO_SOMETHING , false );

				m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget( "buyEstate_wgR" , true , true );

				roleBase.curActRole.setRoleSaveData( "actStep" , "3" );
				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );

				break;

			case "btnBuy_upgrade":
				// 關閉可購買選項BAR的顯示
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_CAN_DO_SOMETHING , false );

				// 如果地上已經有建築物,就不會再秀出那個建議建築物的pattern,而是直接進行升級動作
				roleBase.curActRole.curBlock.upgradeBuilding();

				roleBase.curActRole.setRoleSaveData( "actStep" , "3" );

				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );

				break;

			case "btnBuy_invest":
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_CAN_DO_SOMETHING , false );

				roleBase.curActRole.curBlock.runInvest();

				roleBase.curActRole.setRoleSaveData( "actStep" , "3" );
				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );

				break;

			case "btnSell":

				// This uses Unity's implicit object test, so a missing or destroyed building
				// counts as an empty lot and a yes/no popup asks whether to sell the land.
				if( !roleBase.curActRole.curBlock.buildingCtrlOnBlk )
				{
					showPopupMsg( true , "請問是否售出《空地》?" , POPUP_MSG_MODE.TWO_BTN , onSellLand , onCancelSell );
				}
				else
				{
					// Buildings go to the sell selection widget, which also receives the current
					// control widget type.
					m_uiSellSelectWg.GetComponent<buildingSellSelectWg>().showWg( roleBase.curActRole.curBlock.buildingCtrlOnBlk , m_uiPlControlWg.GetComponent<plCtrlWg>().plCtrlType );
				}

				onControlUIVisible( ACTION_BAR_POSITION.ROLE_CAN_DO_SOMETHING , false );

				roleBase.curActRole.setRoleSaveData( "actStep" , "3" );
					
				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );

				break;

			case "btnEnd":
				onControlUIVisible( ACTION_BAR_POSITION.ROLE_CAN_DO_SOMETHING , false );
				
				// Ending the turn passes to the next role after a short 0.2 second delay.
				delaySetGameStep( GAME_STEP.NEXT_ROLE , 0.2f );

				roleBase.curActRole.setRoleSaveData( "actStep" , "3" );
				globalObject.Instance.playSnd( GAME_SOUND.BTN_CANCEL );
				break;

			case "btnSMapClose":
				// Only the mini-map variant is closed here; other small map types ignore this
				// button.
				if( m_smallMap.GetComponent<smallMap>().smallMapType == SMALL_MAP.MINI_MAP )
				{
					NGUITools.SetActive( m_smallMap.GetComponent<smallMap>().frameSelect , false );
					NGUITools.SetActive( m_smallMap , false );
					NGUITools.SetActive( m_systemPanel , true );

					// The small map and cancel buttons are restored only when no estate selection
					// is in progress.
					if( m_uiPlControlWg.GetComponent<plCtrlWg>().isOnEatateSelect == false )
					{
						NGUITools.SetActive( m_uiPlControlWg.GetComponent<plCtrlWg>().getWidget( "actBeforeWg" ).transform.FindChild( "btnSmallMap" ).gameObject , true );
						NGUITools.SetActive( m_uiPlControlWg.GetComponent<plCtrlWg>().getWidget( "actBeforeWg" ).transform.FindChild( "btnCancelCheck" ).gameObject , true );
					}

					globalObject.Instance.playSnd( GAME_SOUND.BTN_CANCEL );
				}
				break;

		default:
			break;
		}		
	}

	/// <summary>
	/// Forwards tile ownership and building data to the small map so it can redraw that tile.
	/// </summary>
	public void updateTileBuildingInfo( int streetIdx , int tileIdx , buildingCtrl bdCtrl , roleBase owner )
	{
		m_smallMap.GetComponent<smallMap>().setTileBuildingInfo( streetIdx , tileIdx , bdCtrl , owner );
	}

	/// <summary>
	/// Sets the map type before activating the map, then hides the system menu.
	/// </summary>
	public void showSmallMap( int smallmapType = 0 )
	{
		m_smallMap.GetComponent<smallMap>().smallMapType = smallmapType;

		NGUITools.SetActive( m_smallMap , true );
		hidesystemMenuWg( false );
	}

	public void showPlCtrlWidget( string wgName , bool isShow )
	{
		m_uiPlControlWg.GetComponent<plCtrlWg>().showWidget( wgName , isShow , true );
	}

	/// <summary>
	/// Applies spend to the acting role's cash as given, so the sign is the caller's choice. The
	/// camera zooms out first, and then the first combo effect runs or the turn passes.
	/// </summary>
	public void onBuildingBought( int spend )
	{
		roleCashAdd( roleBase.curActRole , spend );

		// 連鎖發展效果陣列裏面會儲存連鎖發展效果以及，後續道具效果可能發生時間軸
		if( m_comboEffectList.Count > 0 )
		{
			// 效果文字有兩種, number 的和非number的
			if( (m_comboEffectList[0] as COMBO_EFFECT_OBJECT).wordEffectType > PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP )
			{
				m_nextStepAfterZoomInOut = GAME_STEP.COMBOEFFECT_WORD;
			}
			else
			{
				m_nextStepAfterZoomInOut = GAME_STEP.COMBOEFFECT_BUILDING;
			}

			delaySetGameStep( GAME_STEP.WAIT_CAMERA_ZOOMOUT , 2f );
		}
		else
		{
			delaySetGameStep( GAME_STEP.NEXT_ROLE , 2f );
		}
	}

	/// <summary>
	/// Card types other than TRICK and DESTINY leave the previously stored follow-up step
	/// unchanged, yet the zoom-out still starts.
	/// </summary>
	public void onCardEffctItems( CARD_TYPE cardType )
	{
		switch( cardType )
		{
			case CARD_TYPE.TRICK:
				m_nextStepAfterZoomInOut = GAME_STEP.TRICK_EFFECT_ITEM;
				break;

			case CARD_TYPE.DESTINY:
				m_nextStepAfterZoomInOut = GAME_STEP.DESTINY_EFFECT_ITEM;
				break;
		}

		setGameStep( GAME_STEP.WAIT_CAMERA_ZOOMOUT );
	}

	/// <summary>
	/// Like onBuildingBought but without the cash change. Here word effects start directly after
	/// the delay with no camera zoom, and only building effects wait for the zoom-out.
	/// </summary>
	public void onBuildingStateChange( float delayTimer )
	{
		if( m_comboEffectList.Count > 0 )
		{
			// 效果文字有兩種, number 的和非number的
			if( (m_comboEffectList[0] as COMBO_EFFECT_OBJECT).wordEffectType > PROFIT_COMBO_TYPE.PROFIT_COMBO_TYPE_PICKUP )
			{
				delaySetGameStep( GAME_STEP.COMBOEFFECT_WORD , delayTimer );
			}
			else
			{
				m_nextStepAfterZoomInOut = GAME_STEP.COMBOEFFECT_BUILDING;

				delaySetGameStep( GAME_STEP.WAIT_CAMERA_ZOOMOUT , delayTimer );
			}
		}
		else
		{
			delaySetGameStep( GAME_STEP.NEXT_ROLE , delayTimer );
		}
	}

	/// <summary>
	/// Only the monthly summary needs confirmation: it shows the OK button in two-button mode,
	/// while the weekly summary does nothing when it stops.
	/// </summary>
	void onAssetSummaryWgStop( int roleOrder , string wgName )
	{
		switch( wgName )
		{
			case "weekWg":
				
				break;

			case "monthWg":
				showOKBtn( true , POPUP_MSG_MODE.TWO_BTN );
				break;
		}
	}

	/// <summary>
	/// Returns the hand in row 0 of m_cardsInRoleHand to its resting state after card use is
	/// cancelled. Colliders stay off in teach mode so the tutorial keeps control of the cards.
	/// </summary>
	void cancelCardUseState()
	{
		// 因為動用卡片而關閉技能條中的技能類型項目,這邊要再開啟
		checkAndEnablePlayerSpecialSkill();

		card.cameHandCards.depth = CARD_DEPTH.INHAND;		
		
		foreach( GameObject _cardObj in m_cardsInRoleHand[0] )
		{
			_cardObj.GetComponent<card>().st = CARD_ST.INHAND_SMALL;
			_cardObj.GetComponent<card>().selected = false;

			if( !globalObject.isTeachMode )
			{
				_cardObj.GetComponent<BoxCollider>().enabled = true;
			}
		}
		
		m_cardsInRoleHand[0][0].transform.position = m_firstHandCardPos;
		// Lays cards out left to right from m_handCardBasePos and steps each one 0.1 in z so they
		// stack. For i = 2, x = base.x + 2 × m_cardIntervalOut and z = base.z − 0.2. This assumes
		// row 0 holds at least one card.
		for( int i = 0 ; i < m_cardsInRoleHand[0].Length ; ++i )
		{
			m_cardsInRoleHand[0][i].transform.localPosition = new Vector3( m_handCardBasePos.x + ( m_cardIntervalOut * i ) , m_handCardBasePos.y , m_handCardBasePos.z - ( 0.1f * i ) );
		}
		
		NGUITools.SetActive( m_blackMaskBack3D , false );

		NGUITools.SetActive( m_cardUseWg , false );
		NGUITools.SetActive( m_cardUseDesc , false );
	}
	
	/// <summary>
	/// Closes the skill prompt and makes every active hand card selectable again. Cards that are
	/// not active are skipped.
	/// </summary>
	void hideSpecialskillUseWg()
	{
		// 角色技能啟動,表示這回合內不能再次使用這個技能,這邊把技能按鈕關閉,之後只有遇到特定容許使用該技能的地格才可以再啟動按鈕
		enablePlayerSpecialSkill( true );

		NGUITools.SetActive( m_specialskillUseWg , false );
		NGUITools.SetActive( m_popUpAlphaBG , false );

		for( int i = 0; i < m_cardsInRoleHand[0].Length; ++i )
		{
			if( m_cardsInRoleHand[0][i].activeSelf == true )
			{
				m_cardsInRoleHand[0][i].GetComponent<card>().canBeSelect = true;
			}
		}
	}

	void onSpecialSkillBtnClick( GameObject btn )
	{
		switch( btn.name )
		{
			case "btnUse":
				// A KAFUKA player cannot use the skill while the glue or trap effect is active.
				// The prompt closes with a tip and the cant-do sound, and no skill points are
				// spent.
				if( globalObject.Instance.leadingRole.selCharacterInfo.idx == CHARACTER_IDX.KAFUKA )
				{
					if( globalObject.Instance.leadingRole.trickEffects.ContainsKey( TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE ) )
					{
						globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "強力黏膠效果作用中，無法使用此技能" , 1.6f );
						globalObject.Instance.playSnd( GAME_SOUND.CANT_DO );
						
						hideSpecialskillUseWg();
						
						return;
					}
					else if( globalObject.Instance.leadingRole.trickEffects.ContainsKey( TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY ) )
					{
						globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText( "捕獸夾效果作用中，無法使用此技能" , 1.6f );
						globalObject.Instance.playSnd( GAME_SOUND.CANT_DO );
						
						hideSpecialskillUseWg();
						
						return;
					}
				}

				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );

				NGUITools.SetActive( m_specialskillUseWg , false );
				NGUITools.SetActive( m_popUpAlphaBG , false );

				// Skill points are emptied before the cast, so the skill cannot be used again
				// until they are refilled.
				globalObject.Instance.leadingRole.specialSkillPt = 0;
				activePlayerSpecialSkill( false );
				roleCastSpecialSkill();

				// 如果卡片還在,讓他們重新回復到可以被選取的狀態
				for( int i = 0; i < m_cardsInRoleHand[0].Length; ++i )
				{
					if( m_cardsInRoleHand[0][i].activeSelf == true )
					{
						m_cardsInRoleHand[0][i].GetComponent<card>().canBeSelect = true;
					}
				}

				break;

			case "btnCancel":

				globalObject.Instance.playSnd( GAME_SOUND.BTN_CANCEL );
				hideSpecialskillUseWg();
				break;

		default:
			break;
		}
	}

	/// <summary>
	/// 「是否確定要XXX」的對話方塊
	/// </summary>
	void onPopupMsgBtnClick( GameObject btn )
	{
		// Runs the callback stored by showPopupMsg, then hides the popup. The callbacks remain
		// stored after hiding until the next visible showPopupMsg call replaces them.
		switch( btn.name )
		{
			case "btnOK":
				globalObject.Instance.playSnd( GAME_SOUND.BTN_CLICK );

				if( m_delegateFuncAfterOK != null )
				{
					m_delegateFuncAfterOK();
				}

				showPopupMsg( false );
				break;

			case "btnCancel":
				globalObject.Instance.playSnd( GAME_SOUND.BTN_CANCEL );

				if( m_delegateFuncAfterCancel != null )
				{
					m_delegateFuncAfterCancel();
				}

				showPopupMsg( false );
				break;

			default:
				break;
		}
	}

	/// <summary>
	/// Toggles the dimmed background and the popup together. Text, buttons and callbacks are
	/// updated only when the popup is shown. A btnType matching none of the modes leaves both
	/// button groups as they were.
	/// </summary>
	public void showPopupMsg( bool visible = true , string msgText = "" , int btnType = 1 , afterMsgBtnDelegate delegateFunc = null , afterMsgBtnDelegate delegateCancelFunc = null )
	{
		NGUITools.SetActive( m_popUpAlphaBG , visible );
		NGUITools.SetActive( m_popupMsgWg , visible );

		if( visible )
		{
			m_popupMsgWg.transform.FindChild( "msg" ).GetComponent<UILabel>().text = msgText;

			if( btnType == POPUP_MSG_MODE.ONE_BTN )
			{
				NGUITools.SetActive( m_popupMsgWg.transform.FindChild( "btnGrp1" ).gameObject , true );
				NGUITools.SetActive( m_popupMsgWg.transform.FindChild( "btnGrp2" ).gameObject , false );
			}
			else if( btnType == POPUP_MSG_MODE.TWO_BTN )
			{
				NGUITools.SetActive( m_popupMsgWg.transform.FindChild( "btnGrp1" ).gameObject , false );
				NGUITools.SetActive( m_popupMsgWg.transform.FindChild( "btnGrp2" ).gameObject , true );
			}
			else if( btnType == POPUP_MSG_MODE.NO_BTN )
			{
				NGUITools.SetActive( m_popupMsgWg.transform.FindChild( "btnGrp1" ).gameObject , false );
				NGUITools.SetActive( m_popupMsgWg.transform.FindChild( "btnGrp2" ).gameObject , false );

				// NO_BTN shows no buttons and sets m_popupMsgDisappearTimer to one second from
				// now.
				m_popupMsgDisappearTimer = Time.time + 1f;
			}
			else if( btnType == POPUP_MSG_MODE.DELAY_OK )
			{
				// DELAY_OK hides both groups here and leaves showing the OK button to showOKBtn
				// with ONE_BTN.
				NGUITools.SetActive( m_popupMsgWg.transform.FindChild( "btnGrp1" ).gameObject , false );
				NGUITools.SetActive( m_popupMsgWg.transform.FindChild( "btnGrp2" ).gameObject , false );

				showOKBtn( true , POPUP_MSG_MODE.ONE_BTN );
			}

			m_delegateFuncAfterOK = delegateFunc;
			m_delegateFuncAfterCancel = delegateCancelFunc;
		}
	}
	
	public void showBuildingDetailWgByInfo( bool visible = true , buildingInfo bdif = null )
	{
		// Info with type NULL is ignored. A null info is still passed through, so hiding works
		// without one.
		if( bdif != null && bdif.type == BUILDING_TYPE.NULL )
		{
			return;
		}

		NGUITools.SetActive( m_popUpAlphaBG , visible );
		m_uiBuildingDetailWg.GetComponent<buildingDetailWg>().showWidgetByInfo( visible , bdif );
	}

	public void showBuildingDetailWgByBuilding( bool visible = true , buildingCtrl buildingCtrl = null )
	{
		// Showing requires a building, but hiding accepts null.
		if( visible == true && buildingCtrl == null )
		{
			return;
		}

		NGUITools.SetActive( m_popUpAlphaBG , visible );
		m_uiBuildingDetailWg.GetComponent<buildingDetailWg>().showWidgetByBuilding( visible , buildingCtrl );
	}

	/// <summary>
	/// Adds the per-turn skill gain. The leading role gains only while below 100 and can end above
	/// it, for example 95 + 10 = 105. Enemies gain every turn with no cap.
	/// </summary>
	void roleNewTurn()
	{
		if( roleBase.curActRole == globalObject.Instance.leadingRole )
		{
			if( roleBase.curActRole.specialSkillPt < 100 )
			{
				roleBase.curActRole.specialSkillPt += characters.infos[ globalObject.Instance.plSelRoleIdx ].skillAdd;
			}
		}
		else
		{
			roleBase.curActRole.specialSkillPt += enemys.infos[ m_curMapInfo.enemyIdx ].skillAdd;
		}

		roleBase.curActRole.isAfterMove = false;
	}
	
	void onPlayRoleRoundTurnAniFinished( TweenHeight twHeight )
	{
		// 動畫結束後隱藏本次玩家回合顯示物件
		NGUITools.SetActive( twHeight.gameObject , false );

		// Clears per-turn flags and the different-roll-dice icon before deciding how this turn
		// starts.
		roleBase.curActRole.canSelect2AtkCards = false;

		removeBuffIcon( roleBase.curActRole , ICON_TYPE.TRICK , TRICK_EFFECT_TYPE.GIRLS_HAS_DIFFERENT_ROLL_DICE );

		if( roleBase.curActRole == globalObject.Instance.leadingRole 	)
		{
			int _sameSkillCnts = 0;

			// Each INTIMIDATION entry in the potential list adds one skill point, so two entries
			// give +2.
			foreach( int potentialIdx in roleBase.curActRole.selCharacterInfo.potentialList )
			{
				if( potentialIdx == CHARACTER_POTENTIAL.INTIMIDATION )
				{
					_sameSkillCnts++;
				}
			}

			if( _sameSkillCnts > 0 )
			{
				roleSkillAdd( roleBase.curActRole , _sameSkillCnts );
			}
		}

		// The start of a turn is chosen in priority order: resting first, then the meteor reward,
		// then the kidnap return, and otherwise a normal round.
		if( roleBase.curActRole.restTimes > 0 )
		{
			m_roleWhoRest = roleBase.curActRole;
			setGameStep( GAME_STEP.RUN_ROLE_REST );
		}
		else if( roleBase.curActRole.isMeteor == true )
		{			
			roleBase.curActRole.isMeteor = false;

			// Unity's integer Random.Range excludes the maximum, so the award type runs from CASH
			// up to MAX − 1, and the amount ranges also exclude their MAX.
			int _award_type = Random.Range( DESTINY_METEOR_AWARD.CASH , DESTINY_METEOR_AWARD.MAX );

			int _award_cnts = 0;

			switch( _award_type )
			{
				case DESTINY_METEOR_AWARD.CASH:
					_award_cnts = Random.Range( DESTINY_METEOR_RD_CASH.MIN , DESTINY_METEOR_RD_CASH.MAX );
					roleCashAdd( roleBase.curActRole , _award_cnts );
					delaySetGameStep( GAME_STEP.RUN_ROLE_ROUND , 1.6f );

					m_situationTips.setAndShowTipText( "幸運的流星加持，獲得{0}資金" , _award_cnts.ToString() , 1.7f );
					break;
				
				case DESTINY_METEOR_AWARD.SKILL_POINT:
					
					_award_cnts = Random.Range( DESTINY_METEOR_RD_SKILL.MIN , DESTINY_METEOR_RD_SKILL.MAX );

					roleSkillAdd( roleBase.curActRole , _award_cnts );
					delaySetGameStep( GAME_STEP.RUN_ROLE_ROUND , 1.6f );

					m_situationTips.setAndShowTipText( "幸運的流星加持，獲得{0}技術點" , _award_cnts.ToString() , 1.7f );
					break;
				
				// The trick card award schedules no next step in this method, unlike the cash and
				// skill awards.
				case DESTINY_METEOR_AWARD.TRICK_CARD:
					
					_award_cnts = Random.Range( DESTINY_METEOR_RD_CARD.MIN , DESTINY_METEOR_RD_CARD.MAX );
					randomGetCard( roleBase.curActRole , _award_cnts , TRICK_CARD_TYPE.NONE , 0 );
					m_situationTips.setAndShowTipText( "幸運的流星加持，獲得一張卡片" , 1.7f );

					break;

				default:
					break;
			}

			globalObject.Instance.playSnd( GAME_SOUND.METEOR );

			globalObject.Instance.mainGameLogic.removeBuffIcon( roleBase.curActRole , ICON_TYPE.DESTINY , DESTINY_TYPE.METEOR );
		}
		else if( roleBase.curActRole.isKidnapped == true )
		{
			// The role's act step is set to the kidnap return before the game step is parked at
			// GAME_STEP_MAX.
			roleBase.curActRole.setActStep( ROLE_ACT_STEP.ROLE_KIDNAPPED_BACK );

			globalObject.Instance.mainGameLogic.removeBuffIcon( roleBase.curActRole , ICON_TYPE.DESTINY , DESTINY_TYPE.MATCH_STICK_MAN );

			setGameStep( GAME_STEP.GAME_STEP_MAX );
		}
		else
		{
			setGameStep( GAME_STEP.RUN_ROLE_ROUND );
		}
	}

	void onNumTextMoveFinished( TweenPosition twPos )
	{
		// Destroys the floating number once its tween ends, so each number object lives only for
		// one animation.
		NGUITools.Destroy( twPos.gameObject );
	}

	public void showFootStepLeft( bool isShow , uint stepLeft = 0 )
	{
		// The count is set before the display is toggled, so it shows the new value.
		m_uiGameInfoWg.GetComponent<gameInfoWg>().footStepLeft = stepLeft;
		m_uiGameInfoWg.GetComponent<gameInfoWg>().showFootStepLeft( isShow );
	}
	
	/// <summary>
	/// Dice stops.
	/// </summary>
	/// <param name="dicePt">dice result.</param>
	public void onDiceStop( int dicePt )
	{
		// Called once per die. A negative result marks a rethrow instead of adding points.
		if( dicePt > -1 )
		{
			m_diceTotalPt += (uint)dicePt;
		}
		else
		{
			m_isAnyDiceRethrow = true;
		}

		// Waits until every thrown die has stopped before resolving the total.
		if( ++m_diceStopCnts == m_diceThrowCnts )
		{
			if( m_isAnyDiceRethrow == false )
			{
				if( globalObject.isTeachMode )
				{
					switch( teachStep )
					{
						// At these tutorial steps the roll is thrown away and the tutorial
						// advances, without any movement.
						case 4:
						case 6:
						case 9:
						case 23:
						case 26:
						case 0:
							m_diceTotalPt = 0;
							++teachStep;
							return;
							
						default:
							break;
					}
				}

				// 骰子結果乘以角色的骰子倍數
				m_diceTotalPt = (uint)( m_diceTotalPt * roleBase.curActRole.specDiceMutiple );
				// 一定要走，所以骰子結果如果未滿1則改為1
				if( roleBase.curActRole.specDiceMutiple < 1 && m_diceTotalPt < 1 )
				{
					m_diceTotalPt = 1;
				}
				roleBase.curActRole.setRoleSaveData( "actStep" , "1" );
				globalObject.setSaveData( "gameDiceTotalPt" , m_diceTotalPt );

				hidesystemMenuWg( false );
				
				// With the rethrow skill active, the total goes to the rethrow widget: entry on
				// the first roll (leftTimes 3), onDiceStop on later rolls. The early return keeps
				// m_diceTotalPt for that widget.
				if( roleBase.curActRole.checkIsSpecialSkillOn( CHARACTER_IDX.HUMAN_LIGHT ) )
				{
					if( m_askRethrowWg.GetComponent<askRethrow>().leftTimes == 3 )
					{
						m_askRethrowWg.GetComponent<askRethrow>().entry( m_diceTotalPt );
					}
					else
					{
						m_askRethrowWg.GetComponent<askRethrow>().onDiceStop( m_diceTotalPt );
					}
					return;
				}
				else
				{
					runDiceResult();
				}
			}
			else
			{
				reThrowDice();
			}

			m_diceTotalPt = 0;
		}
	}
	
	/// <summary>
	/// A dicePt other than -1 replaces the stored total. The multiplier is reset to 1 because
	/// onDiceStop has already applied it.
	/// </summary>
	public void runDiceResult( int dicePt = -1 )
	{
		if( dicePt != -1 )
		{
			m_diceTotalPt = (uint)dicePt;
		}

		roleBase.curActRole.specDiceMutiple = 1f;

		// 骰子相關倍率的卡片效果是在每次準備要擲骰子之前都會計算,但會有連續擲骰子的狀況,這樣效果來擲第二次骰子時就不能再套用
		// 所以在要擲骰之前先檢查 m_rolesExtraDiceRtRealUse 的值,沒有值(第一次擲骰子)的時候才計算,有值的時候以該值設定角色的骰子倍率
		// 在這邊將骰子倍率的buff icon 移除,如果沒有任何自然產生的骰子倍率buff就再開始準備要移動時會重新計算
		removeBuffIcon( roleBase.curActRole , ICON_TYPE.TRICK , TRICK_EFFECT_TYPE.ROLE_ROLL_DICE_X2 );
		removeBuffIcon( roleBase.curActRole , ICON_TYPE.TRICK , TRICK_EFFECT_TYPE.ROLE_ROLL_DICE_WITH_DEBUFF );	
		
		// 擲骰子相關的卡片一旦擲骰子後使用掉了要立刻移除他被使用過的印記
		m_uiGameInfoWg.GetComponent<gameInfoWg>().showCardUseBarred( roleBase.curActRole.order , TRICK_CARD_TYPE.TYPE_MAX , false );
		// The flag is removed together with its barred mark on the info widget, so the card marker
		// and role state stay in step.
		roleBase.curActRole.usedTypeFlagRemove( TRICK_CARD_TYPE.TYPE_MAX );

		// 骰子結果為0
		if( m_diceTotalPt == 0 )
		{
			cameraZoomin( -1 );
			roleBase.curActRole.setActStep( ROLE_ACT_STEP.ROLE_ACT_STEP_MAX );

#region SPECIAL_TILE
			if( roleBase.curActRole.curBlock.GetComponent<tileBlock>().blockType == BLOCK_TYPE.BT_NORMAL )
			{
				onCurRoleMoveFinish();
			}
			else
			{
				roleBase.curActRole.curBlock.setRoleOnBlock( roleBase.curActRole );

				if( roleBase.curActRole.curBlock.GetComponent<tileBlock>().blockType == BLOCK_TYPE.BT_START )
				{
					delaySetGameStep( GAME_STEP.NEXT_ROLE , 1.5f );
				}
				else
				{
					delaySetGameStep( GAME_STEP.NEXT_ROLE , 0.3f );
				}
			}
#endregion
		}
		else
		{
			NGUITools.SetActive( m_dicePlane , false );

			// Path finding has to run before pathCnts is read.
			roleBase.curActRole.beginPathFind( m_diceTotalPt , false );
			
			showFootStepLeft( true , m_diceTotalPt );

			// 沒有岔路(岔路個數等於1表示該次路徑選擇沒有岔路,沒有岔路就不用選路徑了)
			if( roleBase.curActRole.pathCnts == 1 )
			{
				cameraZoomin( -1 );
				roleBase.curActRole.curPathSelected = 0;
				roleBase.curActRole.readyToMove();
				roleBase.curActRole.moveTo();

				setGameStep( GAME_STEP.GAME_STEP_MAX );
			}
			else
			{
				// 找骰子使用者
				if( roleBase.curActRole == globalObject.Instance.leadingRole )
				{
					m_nextStepAfterZoomInOut = GAME_STEP.RUN_ROLE_MOVE;

					setGameStep( GAME_STEP.WAIT_CAMERA_ZOOMOUT );
				}
				else
				{
					roleBase.curActRole.setActStep( ROLE_ACT_STEP.ROLE_PATH_SELECT );
				}

				if( globalObject.isTeachMode )
				{
					switch( teachStep )
					{
						case 18:
							++teachStep;
							break;

						default:
							break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the steps left after entering this tile, so 3 displays 2. Because the value is a uint,
	/// footStepLeft must be at least 1.
	/// </summary>
	void onRoleMoveEachStep( uint footStepLeft )
	{
		// 當前角色移動到新格子
		m_uiGameInfoWg.GetComponent<gameInfoWg>().footStepLeft = footStepLeft - 1;
	}
	
	void onCurRoleMoveFinish()
	{
		// Focuses the camera on the acting role before the common landing logic.
		roleBase.curActRole.cameraFocusOn();

		onRoleMoveFinish( roleBase.curActRole );
	}
	
	void onRoleMoveFinish( roleBase role )
	{
		roleBase.curActRole.setRoleSaveData( "actStep" , "2" );

		// Only normal tiles gain popularity. For the leading role, each STRAIGHT_FORWARD adds 3
		// and each EAGER_TO_LEARN subtracts 3, so one of each cancels out and addPopularSub is
		// skipped.
		if( role.curBlock.GetComponent<tileBlock>().blockType == BLOCK_TYPE.BT_NORMAL )
		{
			globalObject.Instance.playSnd( GAME_SOUND.POPULAR_ADD );
			
			role.curBlock.addPopular( PART_INFO_POPULAR_ADD.BY_SELF_MOVE );

			if( role == globalObject.Instance.leadingRole )
			{
				int _diff = 0;

				foreach( int potentialIdx in role.selCharacterInfo.potentialList )
				{
					if( potentialIdx == CHARACTER_POTENTIAL.STRAIGHT_FORWARD )
					{
						_diff += 3;
					}

					if( potentialIdx == CHARACTER_POTENTIAL.EAGER_TO_LEARN )
					{
						_diff -= 3;
					}
				}

				if( _diff != 0 )
				{
					role.curBlock.addPopularSub( _diff );
				}
			} // if( role == globalObject.Instance.leadingRole )
		}

		showFootStepLeft( false , 0 );

		// 停到的格子上有卡片
		if( role.curBlock.cardOn != null )
		{
			card _cardOn = role.curBlock.cardOn.GetComponent<card>();

			globalObject.Instance.playSnd( GAME_SOUND.CARD_TAKE_UP );
			
			if( _cardOn.type == CARD_TYPE.DESTINY )
			{
				// 「一張壞卡」的卡片效果,拿到命運卡也是拿到壞命運卡
				if( role.trickEffects.ContainsKey( TRICK_EFFECT_TYPE.GET_DESTINY_BAD ) )
				{
					m_destinyLogic.curDestinyCard = m_destinyLogic.takeOneBadDestinyCard();
				}
				else
				{
					m_destinyLogic.curDestinyCard = _cardOn.destinyCardInfo;
				}

				role.curBlock.removeCard();
				
				setGameStep( GAME_STEP.ROLE_OPEN_DESTINY );
			}
			else
			{
				// With a full hand the oldest card at index 0 is dropped and the hand rearranged,
				// so the new card has a slot.
				if( role.cardsOwn.Count >= globalObject.Instance.cardsMax )
				{
					role.cardsOwn.RemoveAt( 0 );
					arrangeCardsInHand( role );
				}

				trickCardInfo _tinfo = _cardOn.trickCardInfo;
				// Enemies draw a fresh enemy trick card instead of taking the one lying on the
				// tile.
				if( role.roleType == ROLE_TYPE.ENEMY )
				{
					_tinfo = m_trickCardLogic.takeOneTrickCard( ROLE_TYPE.ENEMY );
				}
				
				// The next free slot in the role's hand row is at index cardsOwn.Count, so the
				// card object is filled there before it is added to the list.
				m_cardsInRoleHand[role.order][role.cardsOwn.Count].GetComponent<card>().type = CARD_TYPE.TRICK;
				m_cardsInRoleHand[role.order][role.cardsOwn.Count].GetComponent<card>().sno = _tinfo.serNum;
				m_cardsInRoleHand[role.order][role.cardsOwn.Count].GetComponent<card>().title = _tinfo.title;
				m_cardsInRoleHand[role.order][role.cardsOwn.Count].GetComponent<card>().trickCardInfo = _tinfo;
				
				m_curCard = m_cardsInRoleHand[role.order][role.cardsOwn.Count].GetComponent<card>();
				
				role.cardsOwn.Add( m_curCard );
				
				role.curBlock.removeCard();
				
				setGameStep( GAME_STEP.ROLE_GET_CARD );
			}
		}
		else
		{
			setGameStep( GAME_STEP.AFTER_ROLE_MOVE );
		}
	}

	/// <summary>
	/// Uses the first card held by m_roleWhoUseCard whose serial number equals
	/// m_trickCardIdxAfterOK. Nothing happens if no card matches.
	/// </summary>
	void useDefenceCard()
	{
		card _pickDefendCard = null;

		foreach( card _c in m_roleWhoUseCard.cardsOwn )
		{
			if( _c.trickCardInfo.serNum == m_trickCardIdxAfterOK )
			{
				_pickDefendCard = _c;
				break;
			}
		}

		if( _pickDefendCard != null )
		{
			useCard( m_roleWhoUseCard , _pickDefendCard , false );
		}
	}
}
