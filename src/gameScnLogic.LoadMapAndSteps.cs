/*
 * Sets up a game scene and drives its step machine. initLoadMap runs in two phases keyed by
 * m_subStep. Phase 0 builds the map, roles, UI and hand cards. Phase 1 either starts a fresh game
 * (deals enemy cards, places starting buildings, picks the first step) or restores a saved game
 * from JSON strings in PlayerPrefs, then saves and refreshes the turn and asset UI. setGameStep
 * resets m_subStep and m_delayTimer for each step and keeps the previous step in m_lastGameStep,
 * which showOKBtn reads. delaySetGameStep parks the machine in GAME_STEP_MAX until a due time, and
 * roleRanking recomputes estates and ranks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using MiniJSON;

public partial class gameScnLogic : MonoBehaviour
{
    //关卡内的各种状态的初始化，及载入存档数据。
    private void initLoadMap()
    {
        // Phase 0 ends by incrementing m_subStep to 1. The following check is a separate if, not
        // an else, so both phases run in the same call when entered at 0.
        if (m_subStep == 0)
        {
			
			// Levels are recomputed for every character entry before the selected one is read
			// below for faces, role data and the editor skillAdd.
			foreach(characterInfo cInfo in characters.infos)
			{
				cInfo.calculateLevel();
			}
			
            afterRoleGetCard = null;
			
			// Seeds each achievement's stateTmp from its committed state. On a continued game, the
			// items listed in achievementItemIdxInGame are later reset to 0 further down.
			foreach(KeyValuePair<int, achievementItemInfo> kvp in globalObject.Instance.plInfo.achievementItemStateDict)
			{
				kvp.Value.stateTmp = kvp.Value.state; //初始化stateTmp。
			}
			
			debugWG.outPut("所選關卡: " + globalObject.Instance.mapStageInfo.mapName);
			// The leaderboard high score is only requested for RANK maps. The debug line below
			// prints whatever curHighScore holds at this moment.
			if(globalObject.Instance.mapStageInfo.type == MAP_TYPE.RANK)
				googlePlayManager.Instance.getHighScoreFromLeaderboard(globalObject.Instance.mapStageInfo.lbName);
			debugWG.outPut("hiscore:"+globalObject.Instance.plInfo.curHighScore.ToString() );

            //全局的隐藏菜单按钮。
            hidesystemMenuWg(false);

            //根据所选关卡信息，初始化当前地图。
            m_curMapInfo = globalObject.Instance.mapStageInfo;

            // Found by a full hierarchy path. If that path is missing, Find returns null and the
            // GetComponent call throws.
            GameObject.Find("gameUIRoot/UIGameInfo/gameTime_wg/bg/mapName").GetComponent<UILabel>().text = m_curMapInfo.mapName;
            
            //光照贴图。
            if (this.setLightMaps())
            {
                // Only direct children of the map are touched, and "mapTiles" is skipped. Every
                // other child must carry both a Renderer and a lightmapParam, whose baked index
                // and scale-offset are copied onto the renderer. This only happens when
                // setLightMaps reports success.
                foreach (Transform trans in m_curmap.transform)
                {
                    if (trans.name != "mapTiles")
                    {
                        trans.gameObject.isStatic = true;
                        trans.GetComponent<Renderer>().lightmapIndex 
                            = trans.GetComponent<lightmapParam>().lightmapIndex;
                        trans.GetComponent<Renderer>().lightmapScaleOffset 
                            = trans.GetComponent<lightmapParam>().lightmapScaleOffset; 
                    }
                }
            }

            //地图上的地块信息初始化。
            m_curmap.GetComponent<mapLogic>().initAnalysisMap();

            // The first player hand card's screen rect is computed, then the shared big-card scale
            // ratio. Both happen before any card is positioned or shown.
            m_cardsInRoleHand[0][0].GetComponent<card>().calcuteRectInScreen();
            card.calcuteBigCardScaleRatio();
            
            //地块信息显示的对象。
            popularValueWg popWg = m_uiTileInfoWg.transform.FindChild("popularValueWg").GetComponent<popularValueWg>();

            // Every tile is bound to the small map. Only BT_NORMAL tiles also get an info label
            // created by the popularity widget.
            foreach (Transform t in tileBlock.allTileList)
            {
                
				if(t.GetComponent<tileBlock>().blockType == BLOCK_TYPE.BT_NORMAL)
				{
					t.GetComponent<tileBlock>().initInfoText(popWg.addToTile(t.gameObject));
				}
                
                //小地图上的地块对象绑定。
                m_smallMap.GetComponent<smallMap>().attachTileObj(t.GetComponent<tileBlock>());
            }

            //开局情境卡片状态初始化。
            this.m_destinyLogic.init();

            //初始化世界诡计卡片
            m_trickCardLogic.init();

            //根据地图配置，设置roles
            m_rolesArr = new List<roleBase>();
            // allRoleArr holds the same list object as m_rolesArr, so roles added below are
            // visible through both.
            roleBase.allRoleArr = m_rolesArr;
            GameObject tmpRole;

            // The player model is parented under "roles" at 0.8 scale. Its asset bundle is
            // unloaded by model name right after instantiation.
            tmpRole = NGUITools.AddChild(this.transform.FindChild("roles").gameObject, globalObject.Instance.curPlRole);
            tmpRole.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            
            globalObject.Instance.unloadAssetBundleByName(characters.infos[globalObject.Instance.plSelRoleIdx].modalName);

            // An enemyIdx above 0 means the map has an opponent; 0 means a solo map. The same test
            // guards every later use of m_rolesArr[1] tied to the enemy, such as faces, character
            // info, otherRole, nickname and dealt cards.
            if (globalObject.Instance.mapStageInfo.enemyIdx > 0)
            {
                tmpRole = NGUITools.AddChild(this.transform.FindChild("enemys").gameObject, globalObject.Instance.curEnemyRole);
                tmpRole.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

                globalObject.Instance.unloadAssetBundleByName(enemys.infos[globalObject.Instance.mapStageInfo.enemyIdx].modalName);
            }

			// The map's enemy index is stored in PlayerPrefs under "enemyIdx".
			PlayerPrefs.SetInt("enemyIdx", globalObject.Instance.mapStageInfo.enemyIdx);
			
            //在UI上设置头像对象       
            m_uiGameInfoWg.GetComponent<gameInfoWg>().setPlFace(0, characters.infos[globalObject.Instance.plSelRoleIdx]);
            if (globalObject.Instance.mapStageInfo.enemyIdx > 0)
            {
                m_uiGameInfoWg.GetComponent<gameInfoWg>().setPlFace(1, enemys.infos[globalObject.Instance.mapStageInfo.enemyIdx]);
            }

            //查找场景中的相应玩家角色，人类玩家角色唯一，Enemy角色多个。
            foreach (Transform t in this.transform.FindChild("roles"))
            {
                // Any child whose name contains "character" becomes the human role. A roleEnemy on
                // it is destroyed; Object.Destroy only takes effect at the end of the frame. The
                // roleUser is then started, made leadingRole and added first, so the human sits at
                // index 0.
                if (t.name.IndexOf("character") != -1)
                {
                    if (t.GetComponent<roleEnemy>() != null)
                    {
                        MonoBehaviour.Destroy(t.GetComponent<roleEnemy>());
                    }
                    roleUser tmpUser = t.GetComponent<roleUser>();
                    tmpUser.onStart();
                    globalObject.Instance.leadingRole = tmpUser;
                    tmpUser.onControlUIVisible = onControlUIVisible;
                    m_rolesArr.Add(tmpUser);
                }
            }
            
            // Opponents are added after the "roles" children, which puts the first opponent at
            // index 1. Enemy models use their roleEnemy directly. A character model placed here
            // loses its roleUser and is driven through its roleEnemy instead.
            foreach (Transform t in this.transform.FindChild("enemys"))
            {
                if (t.name.IndexOf("enemy") != -1)
                {
                    t.GetComponent<roleEnemy>().onStart();
                    m_rolesArr.Add(t.GetComponent<roleEnemy>());
                }
                else if (t.name.IndexOf("character") != -1)
                {
                    if (t.GetComponent<roleUser>() != null)
                    {
                        MonoBehaviour.Destroy(t.GetComponent<roleUser>());
                    }
                    t.GetComponent<roleEnemy>().onStart();
                    m_rolesArr.Add(t.GetComponent<roleEnemy>());
                }
            }
			
			// 數據初始化
			m_rolesArr[0].selCharacterInfo = characters.infos[globalObject.Instance.plSelRoleIdx];
			// The opponent's character info comes from the enemys table, not characters.
			// initEnemyLimitBymapId runs only after that info is set.
			if(globalObject.Instance.mapStageInfo.enemyIdx > 0)
			{
				m_rolesArr[1].selCharacterInfo = enemys.infos[globalObject.Instance.mapStageInfo.enemyIdx];
				
				(m_rolesArr[1] as roleEnemy).initEnemyLimitBymapId();
			}
			
			// With an opponent, the two roles point at each other. On a solo map, the human's
			// otherRole is null.
			if(globalObject.Instance.mapStageInfo.enemyIdx > 0)
			{
            	m_rolesArr[0].otherRole = m_rolesArr[1];
            	m_rolesArr[1].otherRole = m_rolesArr[0];
			}else
			{
				m_rolesArr[0].otherRole = null;
			}


            m_rolesArr[0].nickname = globalObject.Instance.plInfo.nickname;
            if (globalObject.Instance.mapStageInfo.enemyIdx > 0)
            {
                m_rolesArr[1].nickname = enemys.infos[m_curMapInfo.enemyIdx].roleName;
            }

            //以索引顺序排列roles
            for (int i = 0; i < m_rolesArr.Count; ++i)
            {
                // order always equals the list position; for example, the opponent gets order 1.
                m_rolesArr[i].order = i;
            }
			
			//角色显示的月总结UI
			for(int i = 0; i < m_rolesArr.Count; ++i){
				// m_uiMonthAssetSummaryWg must have at least one entry per role. Each widget is
				// bound to its role by index and starts hidden.
				m_uiMonthAssetSummaryWg[i].GetComponent<monthAssetSummaryWg>().belongsTo = m_rolesArr[i];
				m_uiMonthAssetSummaryWg[i].GetComponent<monthAssetSummaryWg>().showWidget(false);
			}

            //计算小卡片的位置
            Vector3 cameraPosTmp = globalObject.uiCamera.WorldToScreenPoint(this.m_uiGameInfoWg.transform.FindChild("firstCardPosSmall").position);
            // The "firstCardPosSmall" anchor is projected from the UI camera to screen space. It
            // is then unprojected through the hand-card camera at depth 6 to place card 0 in world
            // space.
            this.m_firstHandCardPos = card.cameHandCards.ScreenToWorldPoint(new Vector3(cameraPosTmp.x, cameraPosTmp.y, 6.0f));
            this.m_cardsInRoleHand[0][0].transform.position = new Vector3(m_firstHandCardPos.x, m_firstHandCardPos.y, m_firstHandCardPos.z);
            // Card 0's resulting local position becomes the base that the other hand slots are
            // offset from.
            this.m_handCardBasePos = m_cardsInRoleHand[0][0].transform.localPosition;

            // The hand-card camera is given the INHAND depth before the hand is laid out.
            card.cameHandCards.depth = CARD_DEPTH.INHAND;
            //设置玩家手牌的事件及初始化
            for (int i = 0; i < this.m_cardsInRoleHand[0].Length; ++i)
            {
                // Every slot in the player's row gets its index, the press and drag-finish
                // callbacks, the TRICK type and the INHAND_SMALL state.
                m_cardsInRoleHand[0][i].GetComponent<card>().orderInHand = i;
                m_cardsInRoleHand[0][i].GetComponent<card>().onPress = this.onCardPress;
                m_cardsInRoleHand[0][i].GetComponent<card>().onDragFinish = this.onCardDragFinish;
                m_cardsInRoleHand[0][i].GetComponent<card>().type = CARD_TYPE.TRICK;
                m_cardsInRoleHand[0][i].GetComponent<card>().st = CARD_ST.INHAND_SMALL;
                m_cardsInRoleHand[0][i].GetComponent<card>().flip(false);
                // Colliders start disabled, so the cards take no input until ON_CARDUSE_SELECT
                // re-enables the active ones.
                m_cardsInRoleHand[0][i].GetComponent<BoxCollider>().enabled = false;

                // Card 0 stays at the base. Card i moves only along x: with an interval of 1.5,
                // card 3 sits at base.x + 4.5 with the base y and z.
                if (i > 0)
                {
                    m_cardsInRoleHand[0][i].GetComponent<TweenPosition>().duration = 0.2f;
                    Vector3 cardPos = m_handCardBasePos;
                    cardPos[0] = m_handCardBasePos.x + m_cardIntervalIn * i;
                    m_cardsInRoleHand[0][i].transform.localPosition = cardPos;
                }
                // All slots start hidden and get a 0.2 s position tween, except slot 0, whose
                // tween duration is left unchanged.
                NGUITools.SetActive(m_cardsInRoleHand[0][i], false);
            }

            //基础通关条件描述显示。
            foreach (string passCD in globalObject.Instance.mapStageInfo.passConditionDesc1)
            {
                // Each basic pass-condition description is queued onto the marquee.
                addMarqueeText(passCD, false);
            }
			
			// Outside teach mode with an opponent present, the speak widget's finish callback is
			// routed to the opponent.
			if(globalObject.isTeachMode == false && m_rolesArr.Count > 1)
			{
				m_roleSpeakWg.GetComponent<roleSpeakWg>().onSpeakFinish = (m_rolesArr[1] as roleEnemy).onSpeakFinish;
			}

            this.m_subStep++;
        }
        
        // Phase 1 takes one of two paths: a fresh start, or a restore when isContinueGame is set.
        if (m_subStep == 1)
        {
            if (!globalObject.Instance.isContinueGame)
            {
                //全局当前回合角色的确定
                roleBase.curActRole = m_rolesArr[0];
                //各角色信息初始化
                for (int i = 0; i < m_rolesArr.Count; i++)
                {
                    m_rolesArr[i].init(i, tileBlock.startBlock);
                }

                if (globalObject.Instance.mapStageInfo.enemyIdx > 0)
                {
                    // i only advances when the drawn trick card's serNum is not already owned. A
                    // duplicate is overwritten in the same slot on the next draw, so the opponent
                    // ends with enemyOwnCards distinct cards in slots 0 to enemyOwnCards-1.
                    for (int i = 0; i < m_curMapInfo.enemyOwnCards; )
                    {
                        m_cardsInRoleHand[1][i].GetComponent<card>().trickCardInfo = m_trickCardLogic.takeOneTrickCard(ROLE_TYPE.ENEMY);
                        if (m_rolesArr[1].isOwnTheTrickCard(m_cardsInRoleHand[1][i].GetComponent<card>().trickCardInfo.serNum) == false)
                        {
                            m_rolesArr[1].cardsOwn.Add(m_cardsInRoleHand[1][i].GetComponent<card>());
                            i++;
                        }
                    }

                    // The opponent's dealt hand is laid out once all draws are accepted.
                    arrangeCardsInHand(m_rolesArr[1]);
                }

                //  回合数设置
                m_curTurns = 1;

				//没有固定手牌的随机牌处理。
				switch(globalObject.Instance.mapStageInfo.mapId)
				{
					// Maps 111 and 112 skip randomCardsOnMap; every other map gets random cards.
					case 111:
					case 112:
					break;
					
					default:
						randomCardsOnMap();
					break;
				}

                //地图初始化获得地块上的初始建筑。
                m_curmap.GetComponent<mapLogic>().setCurMapInitLimit();
                
                // isOnInitLoading stays raised while the starting popularity and buildings are
                // applied and combos recomputed. It is lowered further down.
                globalObject.isOnInitLoading = true;
                foreach (Transform t in tileBlock.allTileList)
                {
                    if (t.GetComponent<tileBlock>().blockType == BLOCK_TYPE.BT_NORMAL)
                    {
                        // Each normal tile gets the map's initPopular. initSpecBuildingNum, looked
                        // up by street and order, gives the tile's starting building number, and 0
                        // means no building.
                        t.GetComponent<tileBlock>().popular = m_curMapInfo.initPopular;
						
						int blockBuildingNum 
							= maps.initSpecBuildingNum(t.GetComponent<tileBlock>().atStreet, t.GetComponent<tileBlock>().order);
						
                        if (blockBuildingNum != 0)
                        {
							// The owner and third argument depend on the map. Map 10 gives the
							// building to the opponent with true. Maps 1004, 1006 and 111 give it
							// to the opponent with false, and 112 gives it to the player. Map 1005
							// gives numbers above 5000 to systemRole and the rest to the opponent,
							// so 5001 goes to systemRole and 4999 to m_rolesArr[1]. Other maps use
							// systemRole.
							switch(globalObject.Instance.mapStageInfo.mapId)
							{
								case 10://測試地圖1
								t.GetComponent<tileBlock>()
                                    .addBuildingOn(m_rolesArr[1], buildingInfo.getBuildingInfobyNum(blockBuildingNum),true);
								break;

                                case 1004: //ver2.0教學關卡
                                case 1006: //3.0教學關卡2
                                case 111: //3.0教學關卡3
                                    t.GetComponent<tileBlock>()
                                    .addBuildingOn(m_rolesArr[1], buildingInfo.getBuildingInfobyNum(blockBuildingNum), false);
                                    break;

                                case 1005: //3.0教學關卡1
                                    if(blockBuildingNum > 5000)
                                    {
                                        t.GetComponent<tileBlock>()
                                        .addBuildingOn(globalObject.Instance.mainGameLogic.systemRole, buildingInfo.getBuildingInfobyNum(blockBuildingNum), false);
                                    }
                                    else
                                    {
                                        t.GetComponent<tileBlock>()
                                    .addBuildingOn(m_rolesArr[1], buildingInfo.getBuildingInfobyNum(blockBuildingNum), false);
                                    }
                                    break;

                                case 112: //玩家固定土地(教學關卡3擴充1)
								t.GetComponent<tileBlock>()
                                    .addBuildingOn(m_rolesArr[0], buildingInfo.getBuildingInfobyNum(blockBuildingNum),false);
								break;
								
								default:
								t.GetComponent<tileBlock>()
				                    .addBuildingOn(globalObject.Instance.mainGameLogic.systemRole, buildingInfo.getBuildingInfobyNum(blockBuildingNum), false);
								break;
							}
                        }
						
                    }
                }

                
                // Special tile popularity is applied after all starting buildings are placed.
                m_curmap.GetComponent<mapLogic>().setSpecialPopularOnTile();
				
				// Combos are recomputed only for the role that received buildings above: the
				// opponent on 1004, 1005, 1006, 111 and 10, and the player on 112. Maps that
				// assign to systemRole get no combo pass here.
				switch(globalObject.Instance.mapStageInfo.mapId)
				{
                    case 1004:
                    case 1005:
                    case 1006:
                    case 111:
                    case 10:
                        foreach (tileBlock block in m_rolesArr[1].ownBlocksArr)
                        {
                            if (block.buildingCtrlOnBlk != null)
                                block.updateBuildingCombo(m_rolesArr[1], block.buildingCtrlOnBlk, false, false);
                        }
					break;

                    case 112:
                        foreach (tileBlock block in m_rolesArr[0].ownBlocksArr)
                        {
                            if (block.buildingCtrlOnBlk != null)
                                block.updateBuildingCombo(m_rolesArr[0], block.buildingCtrlOnBlk, false, false);
                        }
                        break;
				}

                
                globalObject.isOnInitLoading = false;

                //开局动画结束后，根据游戏状态决定是否进入发牌环节
                if (Application.isEditor)
                {
                    // In the Unity editor only, the leading role starts with 500 skill points and
                    // 36688 cash, and the selected character's skillAdd is set to 101.
                    globalObject.Instance.leadingRole.skillPoint = 500;
                    globalObject.Instance.leadingRole.cash = 36688;
					characters.infos[globalObject.Instance.plSelRoleIdx].skillAdd = 101;
                }
                        
                // When any card package was bought, the 3D black mask is shown and the game goes
                // to INIT_GET_CARD, which deals immediately through initSetPlayerCards.
                if (globalObject.Instance.plInfo.cardPackageBuyed.Count != 0)
                {
                    NGUITools.SetActive(m_blackMaskBack3D, true);
                }

                if (globalObject.Instance.plInfo.cardPackageBuyed.Count == 0)
                {
                    // With no packages bought, maps 3, 4 and 5 go straight to INIT_ADD_POPULAR.
                    // Every other map waits for the camera zoom-in, with GAME_START queued as the
                    // step after it.
                    switch(globalObject.Instance.mapStageInfo.mapId)
                    {
                        case 3 :
                        case 4 :
                        case 5 :
                            setGameStep(GAME_STEP.INIT_ADD_POPULAR);
                        break;

                        default:
                            m_nextStepAfterZoomInOut = GAME_STEP.GAME_START;
                            setGameStep(GAME_STEP.WAIT_CAMERA_ZOOMIN);
                        break;
                    }
                }
                else
                {
                    setGameStep(GAME_STEP.INIT_GET_CARD);
                }
            }
            else
            {
                //设置关卡－－设置下一个游戏开局
                globalObject.setSaveData("lastScene", (int)SCENE.LOBBY_SCN);
                //各角色信息初始化
                globalObject.isOnInitLoading = true;
				// Role data is a JSON object keyed by role index as a string; for example, key "1"
				// is loaded into m_rolesArr[1]. An empty string skips role restore entirely.
				string tmpstr = PlayerPrefs.GetString("gameRoleData", string.Empty);
				if(tmpstr.Length > 0)
				{
					Dictionary<string, object> rolesDic = Json.Deserialize(tmpstr) as Dictionary<string, object>;
					foreach(KeyValuePair<string, object> kvp in rolesDic)
					{
						m_rolesArr[Convert.ToInt32(kvp.Key)].loadRoleSaveData(kvp.Value as Dictionary<string, object>);
					}
				}

                //全局当前回合角色的确定
                roleBase.curActRole = m_rolesArr[ PlayerPrefs.GetInt("curActRoleIdx", 0) ];

                //设置角色索引及UI的初始显示
                if (PlayerPrefs.GetInt("isCameraZoomIn", 0) == 1)
                    this.cameraZoomin(-1f);
                else
                    this.cameraZoomout(-1f);

                //各角色信息初始化
                for (int i = 0; i < m_rolesArr.Count; i++)
                {
                    // Each role's order is reset to its index and its last in-game state applied,
                    // then its hand is laid out.
                    m_rolesArr[i].order = i;
                    m_rolesArr[i].setRoleLastStateInGame();
                    arrangeCardsInHand(m_rolesArr[i]);
                }

				//地块数据初始化
				tmpstr = PlayerPrefs.GetString("gameTileData", string.Empty);
				debugWG.outPut("begin setTileLastStateInGame~");
				// Tile keys are indices into tileBlock.allTileList. Each tile loads its data and
				// then applies it before the next key is read.
				if(tmpstr.Length > 0)
				{
					Dictionary<string, object> tilesDic = Json.Deserialize( tmpstr ) as Dictionary<string, object>;
					foreach(KeyValuePair<string, object> kvp in tilesDic)
					{
						tileBlock.allTileList[Convert.ToInt32(kvp.Key)].GetComponent<tileBlock>().loadTileSaveData(kvp.Value as Dictionary<string, object>);
						tileBlock.allTileList[Convert.ToInt32(kvp.Key)].GetComponent<tileBlock>().setTileLastStateInGame();
					}
				}
				debugWG.outPut("setTileLastStateInGame end");
				//地图建筑数据初始化。
				tmpstr = PlayerPrefs.GetString("gameBuildingData", string.Empty);
				// Building restore runs after tile restore. Each key's tile must already have a
				// buildingCtrlOnBlk, because the loaded data is applied to it without a null
				// check.
				if(tmpstr.Length > 0)
				{
					Dictionary<string, object> buildingDic = Json.Deserialize( tmpstr ) as Dictionary<string, object>;
					foreach(KeyValuePair<string, object> kvp in buildingDic)
					{
						tileBlock block = tileBlock.allTileList[Convert.ToInt32(kvp.Key)].GetComponent<tileBlock>();
						buildingCtrl bc= block.buildingCtrlOnBlk;
						bc.loadBuildingSaveData(kvp.Value as Dictionary<string, object>);
						bc.setBuildingLastStateInGame();
					}
				}
				
				//  初始化角色名下的地块建筑评价的连锁数目
                for(int i = 0; i < m_rolesArr.Count; ++i)
                {
                	// Combos for every role are recomputed only after both tiles and buildings are
                	// restored, since they read buildingCtrlOnBlk on owned blocks.
                	foreach(tileBlock block in m_rolesArr[i].ownBlocksArr)
                	{
                	    if(block.buildingCtrlOnBlk != null)
                	        block.updateBuildingCombo(m_rolesArr[i], block.buildingCtrlOnBlk, false, false);
                	}
				}
				
                //情境卡片，世界诡计卡片初始化
            	tmpstr = PlayerPrefs.GetString("worldDestinyData", string.Empty);
				// Destiny and trick data are applied only when present. Otherwise those systems
				// keep the state from their init() in phase 0.
				if(tmpstr.Length > 0)
				{
					Dictionary<string, object> destinyDic = Json.Deserialize( tmpstr ) as Dictionary<string, object>;
					m_destinyLogic.loadDestinySaveData( destinyDic );
					m_destinyLogic.setDestinyLastStateInGame();
				}
				
				tmpstr = PlayerPrefs.GetString("worldTrickData", string.Empty);
				if( tmpstr.Length > 0 )
				{
					Dictionary<string, object> trickDic = Json.Deserialize( tmpstr ) as Dictionary<string, object>;
					m_trickCardLogic.loadTrickSaveData( trickDic );
					m_trickCardLogic.setTrickLastStateInGame();
				}
				
				// Achievement indices recorded for this game are reloaded. Each one that exists in
				// the state dictionary has its stateTmp reset to 0, overriding the seed copied in
				// phase 0.
				globalObject.Instance.plInfo.loadPlAchievementInGame();
				foreach(int tmpitemIdx in globalObject.Instance.plInfo.achievementItemIdxInGame)
				{
					if(globalObject.Instance.plInfo.achievementItemStateDict.ContainsKey(tmpitemIdx))
					{
						globalObject.Instance.plInfo.achievementItemStateDict[tmpitemIdx].stateTmp = 0;
					}
				}
				
                //临时数据信息恢复，比如回合数，本玩家的技能点数。
                m_curTurns = PlayerPrefs.GetInt("curTurns", 1);
                
                // The restore path lowers isOnInitLoading just as the new-game path does. The turn
                // count falls back to 1 when no saved value exists.
                globalObject.isOnInitLoading = false;
            }

            //保存游戏状态
            saveGameData("all");

            //每回合角色资产状况数据绘制
            m_uiGameInfoWg.GetComponent<gameInfoWg>().curTurn = m_curTurns;
            // turnsLeft is turnsLimit minus the current turn, computed in long and then cast to
            // uint; for example, a limit of 30 on turn 1 shows 29.
            m_uiGameInfoWg.GetComponent<gameInfoWg>().turnsLeft = (uint)((long)m_curMapInfo.turnsLimit - (long)m_curTurns);

            for (int i = 0; i < m_rolesArr.Count; ++i)
            {
                // Cash and skill are pushed with the true flag, and the nickname is set, for each
                // role slot in list order.
                m_uiGameInfoWg.GetComponent<gameInfoWg>().setRoleCash(i, m_rolesArr[i].cash, true);
                m_uiGameInfoWg.GetComponent<gameInfoWg>().setRoleSkill(i, m_rolesArr[i].skillPoint, true);
                m_uiGameInfoWg.GetComponent<gameInfoWg>().setRoleNickname(i, m_rolesArr[i].nickname);
            }
			
            // Both paths end by calling showHandCards(false), after the game has been saved and
            // the UI filled.
            showHandCards(false);
        }

        //设置场景信息整合到globalObject:gameScnLogic初始化结束。
        globalObject.curScene = SCENE.GAME_SCN;
		// Runs on every call whatever m_subStep is. On the continue path it overwrites the
		// LOBBY_SCN value stored at the start of phase 1 in the same call.
		globalObject.setSaveData("lastScene", (int)SCENE.GAME_SCN);
	}
	
	//根据按钮的状态，设置按钮的显示状态及布局。
	private void showOKBtn(bool isShow, int posIdx = 0)
	{
		// When shown, the system panel is also activated unless the previous step was
		// MISSION_COMPLATE. Hiding only deactivates the button and leaves the panel as it is.
		if(isShow)
		{
			if(m_lastGameStep != GAME_STEP.MISSION_COMPLATE)
			{
				NGUITools.SetActive(m_systemPanel, true);
			}
			
			// posIdx selects a fixed layout, with isScale choosing between two sets of coordinates
			// for 1 to 3. A value outside 0 to 3 keeps the button's last position.
			if(posIdx == 0)
			{
				m_btnMainOK.transform.localPosition = new Vector3(396.0f, -43.0f, 0.0f);
			}
			else if(posIdx == 1)
			{
				if(globalObject.Instance.isScale)
				{
					m_btnMainOK.transform.localPosition = new Vector3(396.0f, -220.0f, 0.0f);
				}
				else
				{
					m_btnMainOK.transform.localPosition = new Vector3(490.0f, -220.0f, 0.0f);
				}
			}
			else if(posIdx == 2)
			{
				if(globalObject.Instance.isScale)
				{
					m_btnMainOK.transform.localPosition = new Vector3(396.0f, -280.0f, 0.0f);
				}
				else
				{
					m_btnMainOK.transform.localPosition = new Vector3(500.0f, -220.0f, 0.0f);
				}
			}
			else if(posIdx == 3)
			{
				if(globalObject.Instance.isScale)
				{
					m_btnMainOK.transform.localPosition = new Vector3(396.0f, -220.0f, 0.0f);
				}
				else
				{
					m_btnMainOK.transform.localPosition = new Vector3(-512.0f, -220.0f, 0.0f);
				}
			}			
		}
		
		// The button is activated or deactivated on every call, after any repositioning.
		NGUITools.SetActive(m_btnMainOK, isShow);
	}
    
    //每回合结束后，角色排名更新。
    private void roleRanking()
    {
        // Estates are rebuilt from scratch each time. Every owned block adds its landCost, and a
        // built one also adds its building's cost at curLevel: land 100 with a level-2 building
        // whose cost[2] is 300 gives 100 land and 300 building.
        for (int i = 0; i < m_rolesArr.Count; i++)
        {
            m_rolesArr[i].landEstate = 0;
            m_rolesArr[i].buildingEstate = 0;
            foreach (tileBlock block in m_rolesArr[i].ownBlocksArr)
            {
                if (block.buildingCtrlOnBlk != null)
                {
                    m_rolesArr[i].landEstate += block.landCost;
                    m_rolesArr[i].buildingEstate += block.buildingCtrlOnBlk.info.cost[block.buildingCtrlOnBlk.curLevel];
                }
                else
                {
                    m_rolesArr[i].landEstate += block.landCost;
                }
            }
        }

        // The roles are sorted in a separate ArrayList, so m_rolesArr order and each role's order
        // stay untouched.
        ArrayList arr = new ArrayList();
        arr.AddRange(this.m_rolesArr);
        arr.Sort(new rolesRankComparer());

        // Rank is the sorted position plus one, so the first role after sorting gets rank 1. The
        // ordering is whatever rolesRankComparer defines.
        for(int i = 0; i < arr.Count; ++i)
        {
            (arr[i] as roleBase).rankInGame = i+1;
        }
    }
    
    //切换到下一个玩家
    public void changeToNextRole()
    {
        // The switch to NEXT_ROLE is delayed by 0.3 s through delaySetGameStep.
        this.delaySetGameStep(GAME_STEP.NEXT_ROLE, 0.3f);
    }
	
    //下一个玩家的轮次(由界面或NPC执行)
    public void delaySetGameStep(GAME_STEP step, float delay = 0.0f)
	{
        // Only an exact 0 switches at once. Any other delay sets GAME_STEP_MAX, which resets
        // m_subStep, and stores the target step and the absolute due time.
        if (delay == 0f)
        {
            this.setGameStep(step);
        }
        else
        {   
            this.setGameStep(GAME_STEP.GAME_STEP_MAX);
            this.m_delaySetStepTimer = Time.time + delay;
            this.m_nextStepAfterDelay = step;
        }
    }	

    //游戏流程的设置与初始化
    private void setGameStep(GAME_STEP step)
    {
        // Most steps reset m_subStep and arm m_delayTimer at now plus a fixed number of seconds.
        // ENTRY_ROLE_ROUND, RUN_ROLE_ROUND, ON_CARDUSE_SELECT, NEXT_TURN, GAME_SET,
        // ASK_ROLE_SPECIAL_SKILL and GAME_FINAL leave m_subStep as it was.
        switch (step)
        {
            case GAME_STEP.LOGIN_REWARD:
                this.m_subStep = 0;
                break;

            case GAME_STEP.INIT_LOAD:
                this.m_subStep = 0;
                break;

            case GAME_STEP.INIT_GET_CARD:
                this.m_subStep = 0;
                // INIT_GET_CARD arms a 0.8 s timer and deals the player's cards at once.
                this.m_delayTimer = Time.time + 0.8f;

                this.initSetPlayerCards();
                break;

            case GAME_STEP.GAME_START:
                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.2f;
                break;

            case GAME_STEP.ROLE_GET_3CARD:
                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.2f;
                break;

            case GAME_STEP.INIT_ADD_POPULAR:
                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.2f;
                break;

			case GAME_STEP.POPULAR_VALUE_UPDATE:
				this.m_subStep = 0;
				this.m_delayTimer = Time.time + 0.2f;
				break;

            case GAME_STEP.ENTRY_ROLE_ROUND:
                this.m_delayTimer = Time.time + 0.4f;
                break;

            case GAME_STEP.WAIT_CAMERA_ZOOMIN:
                m_subStep = 0;
                break;

            case GAME_STEP.WAIT_CAMERA_ZOOMOUT:
                m_subStep = 0;
                this.m_delayTimer = Time.time + 0.4f;
                break;

            case GAME_STEP.RUN_ROLE_REST:
                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.6f;
                break;

            case GAME_STEP.RUN_ROLE_ROUND:
                this.m_delayTimer = Time.time + 0.2f;
                //步数是否被限制
                if (roleBase.curActRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY) == true)
                {
                    roleBase.curActRole.stepLock = 0;
                    showFootStepLeft(true, 0);
                }
                else if (roleBase.curActRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE) == true)
                {
                    roleBase.curActRole.stepLock = 1;
                    showFootStepLeft(true, 1);
                }

                break;

            case GAME_STEP.ON_CARDUSE_SELECT:
                // Only active hand cards get their colliders back, so hidden slots stay
                // unclickable.
                foreach (GameObject go in this.m_cardsInRoleHand[0])
                {
                    if (go.activeSelf)
                    {
                        go.GetComponent<BoxCollider>().enabled = true;
                    }
                }
                break;

            case GAME_STEP.ROLE_USE_CARD:
                this.m_subStep = 0;
                break;

            case GAME_STEP.CARD_USE_ON_ROLE:
                this.m_subStep = 0;
                break;

            case GAME_STEP.DEFENCE_CARD_USE_CAUSE_DESTINY:
                this.m_subStep = 0;
                break;

            case GAME_STEP.AFTER_DISASTER:
                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.3f;
                break;

            case GAME_STEP.DEFENCE_CARD_USE_CAUSE_TRICK:
                this.m_subStep = 0;
                break;

            case GAME_STEP.ROLE_GET_CARD:
                this.m_subStep = 0;
                break;

            case GAME_STEP.ROLE_DROP_CARD:
                this.m_subStep = 0;
                break;

            case GAME_STEP.ROLE_OPEN_DESTINY:
                this.m_subStep = 0;
                break;

            case GAME_STEP.RUN_CUR_DESTINY:
                this.m_subStep = 0;
                break;

            case GAME_STEP.AFTER_ROLE_MOVE:
                //如果角色落在较运市场或者医院，会有对应的效果显示。
                this.m_subStep = 0;
                m_delayTimer = Time.time + 0.6f;
                break;

			case GAME_STEP.MISSION_COMPLATE:
				this.m_subStep = 0;

                // The third BGM clip is set without looping and starts after 4 s. The system menu
                // is hidden and an 0.8 s timer is armed.
                globalObject.curMusicAudioSource.loop = false;
				
                globalObject.curMusicAudioSource.clip = this.BGMusic[2];
				globalObject.curMusicAudioSource.PlayDelayed(4.0f);
				
                hidesystemMenuWg(true);
				
				m_delayTimer = Time.time + 0.8f;
				
				break;

            case GAME_STEP.COMBOEFFECT_WORD:
                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.6f;
                break;

            case GAME_STEP.COMBOEFFECT_BUILDING:
                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.6f;
                break;

            case GAME_STEP.DESTINY_EFFECT_ITEM:
                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.6f;
                break;

            case GAME_STEP.TRICK_EFFECT_ITEM:
                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.6f;
                break;

            case GAME_STEP.NEXT_ROLE:
                this.m_subStep = 0;
                break;

            case GAME_STEP.TURN_OVER:
				
				// End of turn runs destiny effects, then clears the situation tips, then runs
				// trick effects, before a 0.1 s timer.
				m_destinyLogic.checkAndRunDestinyEffect();
                
				//remove the situation tips.
				this.m_situationTips.clearAllTipText();

                this.m_trickCardLogic.checkAndRunTrickEffect();

                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.1f;
                break;

            case GAME_STEP.ASSET_WEEK_SUMMARY:
                this.m_subStep = 0;
                // A zero offset means the week summary is due immediately.
                this.m_delayTimer = Time.time + 0f; //当轮到本玩家时，此动作会立即执行。
                break;

			case GAME_STEP.ROLE_INCOME_GET:
				this.m_subStep = 0;
				this.m_delayTimer = Time.time + 0.6f;
				break;
				
			case GAME_STEP.ASSET_MONTH_SUMMARY:
				this.m_subStep = 0;
				break;
				
            case GAME_STEP.NEXT_TURN:
                // Ranking is refreshed at every turn change, before the 0.4 s timer.
                roleRanking();
                this.m_delayTimer = Time.time + 0.4f;
                break;

            case GAME_STEP.GAME_SET:
                // Records the lobby as lastScene, shows the game-set widget and starts its text
                // animation, then hides the system menu.
                globalObject.setSaveData("lastScene", (int)SCENE.LOBBY_SCN);
                NGUITools.SetActive(this.m_gamesetWg, true);
                m_gamesetWg.GetComponent<gamesetWg>().runGamesetWordsAni();
                hidesystemMenuWg(true);
                break;
            case GAME_STEP.ASK_ROLE_SPECIAL_SKILL:
                NGUITools.SetActive(this.m_specialskillUseWg, true);
                NGUITools.SetActive(m_popUpAlphaBG, true);
				
				// While the special-skill prompt is open, active hand cards are marked
				// unselectable.
				for ( int i = 0; i < this.m_cardsInRoleHand[0].Length; i++ )
				{
					if ( this.m_cardsInRoleHand[0][i].activeSelf )
					{
						this.m_cardsInRoleHand[0][i].GetComponent<card>().canBeSelect = false;
					}
				}
				
				
                break;
            case GAME_STEP.PLAY_ROLE_SPECIAL_SKILL:
                this.m_subStep = 0;
                this.m_delayTimer = Time.time + 0.3f;
                break;
            case GAME_STEP.GAME_FINAL:
                // The final ranking is computed before the black mask is shown and a 1 s timer
                // armed.
                this.roleRanking();
                this.m_delayTimer = Time.time + 1.0f;
                NGUITools.SetActive(this.m_blackMask, true);
                break;
			
			case GAME_STEP.GAME_STEP_MAX:
                this.m_subStep = 0;
				break;
        }
		
        // The outgoing step is kept before being replaced, so calling with the current step again
        // makes m_lastGameStep equal to m_gameStep.
        m_lastGameStep = m_gameStep;
        this.m_gameStep = step;
    }
    
    //当回合结束后，清除没有地主的建筑卡片。
    private void clearallCardsOnMap()
    {
        // removeCard is called on every tile in allTileList, whatever its owner.
        foreach (Transform t in tileBlock.allTileList)
        {
            t.GetComponent<tileBlock>().removeCard();
        }
    }
    
}
