/*
 * Runs the rules of one map stage. initAnalysisMap indexes the tiles under the "mapTiles" child
 * found in Awake and groups them into numbered streets in static tileBlock lists.
 * setCurMapInitLimit and setSpecialPopularOnTile then set per-map starting cash and mark popular
 * tiles. checkIsGameSet tests the map's win rule and records a pass in
 * globalObject.Instance.isPassCurStage. checkReward reads that flag to grade the stage with zero
 * to three stars and to take medals and experience from the reward tables; for map 10 it also
 * needs the target count that the check stored, so the check must run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Investor Wars/Game/map/mapLogic")]
public class mapLogic: MonoBehaviour
{
	/// <summary>
	/// Set in Awake only if a child named "mapTiles" exists; initAnalysisMap iterates it, so it
	/// must be set by then.
	/// </summary>
	private GameObject m_mapTilesGrp;
	/// <summary>
	/// Only the map 2 rule in checkIsGameSet uses this widget, to light its three goal markers.
	/// </summary>
	private conditionDescWg m_condDescWg;
	/// <summary>
	/// Opponent buildings still flagged as targets, counted by the map 10 rule and read by the map
	/// 10 branch of checkReward.
	/// </summary>
	private int m_targetLeft;
	
	/// <summary>
	/// Trim strips any of the characters of "block_plate" from both ends, not the whole word, so
	/// "block_plate12" gives 12 and "block3" gives 3; a remainder that is not a number makes
	/// Convert.ToInt32 throw.
	/// </summary>
	public static int tileOrderComparer(tileBlock tile1_, tileBlock tile2_)
	{
		int trimOutStr1_ = System.Convert.ToInt32(tile1_.gameObject.name.Trim("block_plate".ToCharArray()));
        int trimOutStr2_ = System.Convert.ToInt32(tile2_.gameObject.name.Trim("block_plate".ToCharArray()));
		// The same tile compares as 0, and two different tiles with the same number as -1;
		// otherwise the difference decides the order, e.g. 3 against 12 gives -9.
		if (tile1_ != tile2_)
		{
			if (trimOutStr1_ == trimOutStr2_)
			{
				return -1;
			}
		}

		return trimOutStr1_ - trimOutStr2_;
	}

	// Use this for initialization
	void Awake ()
	{
		if (transform.FindChild("mapTiles") != null)
		{
			m_mapTilesGrp = transform.FindChild("mapTiles").gameObject;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
        // Found by path under the "gameUIRoot" object, which must exist when Start runs.
        m_condDescWg = GameObject.Find("gameUIRoot").transform.FindChild("UISystemPanel/conditionDescWg").GetComponent<conditionDescWg>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Each direct child of the tile group is either a "streetN" group, whose "block" children all
	/// join street N, or a lone "block" tile that gets an index but no street. Index follows the
	/// order in which the transform children are visited.
	/// </summary>
	public void initAnalysisMap()
	{
		globalObject.Instance.mapStageInfo.curStarCnts = 0;
		// Both static arrays get 99 slots, so street numbers 1 to 99 fit; tables from an earlier
		// call are replaced.
		tileBlock.streetsContainer = new List<tileBlock>[99];
		tileBlock.eachBuildingCntsInStreet = new Dictionary<string, int>[99];
		tileBlock.allTileList = new List<Transform>();
		
		foreach(Transform tile_ in m_mapTilesGrp.transform)
		{
			//street------begin;
			if(tile_.name.IndexOf("street")!= -1)
			{
			 	// Street names become zero-based slots: "street3" trims to "3", giving slot 2.
			 	int temp_i_a_ = System.Convert.ToInt32(tile_.name.Trim("street".ToCharArray())) - 1;
				
				//Init Street.
				foreach(Transform streetTile_ in tile_)
				{
					if(streetTile_.name.IndexOf("block")!= -1)
					{
						streetTile_.GetComponent<tileBlock>().init();
						streetTile_.GetComponent<tileBlock>().atStreet = temp_i_a_;
						
						if (tileBlock.streetsContainer[temp_i_a_] == null)
						{
							tileBlock.streetsContainer[temp_i_a_] = new List<tileBlock>();
						}
					
						tileBlock.streetsContainer[temp_i_a_].Add(streetTile_.GetComponent<tileBlock>());
						
						// Taken before the Add, so the index equals the tile's position in
						// allTileList.
						streetTile_.GetComponent<tileBlock>().index = tileBlock.allTileList.Count;
						tileBlock.allTileList.Add(streetTile_);
					} 
				}
			
			}
			else if(tile_.name.IndexOf("block")!= -1)
			{
				tile_.GetComponent<tileBlock>().init();
				tile_.GetComponent<tileBlock>().index = tileBlock.allTileList.Count;
				tileBlock.allTileList.Add(tile_);
			}	
		}

		// Slots with no street stay null and are skipped here and in every later street loop.
		for(int i = 0; i < tileBlock.streetsContainer.Length; i++)
		{
			if (tileBlock.streetsContainer[i] == null)
			{
				continue;
			}
			
			// After sorting by name number, order counts along the street from 0, e.g. blocks 4, 9
			// and 12 get orders 0, 1 and 2.
			tileBlock.streetsContainer[i].Sort(new Comparison<tileBlock>(tileOrderComparer));
			
			int j = 0;
			foreach(tileBlock block_ in tileBlock.streetsContainer[i])
			{
				block_.order = j;
				j++;
			}
		}
		
		// Called only after every tile has its index, street and order.
		tileBlock.startBlock.findNext(1);
	}

	/// <summary>
	/// On maps 3, 4 and 5, marks up to two tiles per street with isInitAddPopular, taken in random
	/// order among tiles without a building.
	/// </summary>
	public void setSpecialPopularOnTile()
	{
		switch (globalObject.Instance.mapStageInfo.mapId)
		{
			case 3:
			case 4:
			case 5:
			{
				for(int i = 0; i < tileBlock.streetsContainer.Length; i++)
				{
					if (tileBlock.streetsContainer[i] == null)
					{
						continue;
					}
					
					// Holds the orders 0 to n-1 of the street's tiles, passed eleven times through
					// utilityFunc.randomIntArray.
					int[] numArr_ = new int[tileBlock.streetsContainer[i].Count];
					for(int j = 0; j < numArr_.Length; j++)
					{
						numArr_[j] = j;
					}
					
					for(int j = 0; j < 11; j++)
					{
						utilityFunc.randomIntArray(numArr_);
					}
					
					int cnt_ = 0;
					int curOrder_ = 0;
					// Walks the list in its new order and marks the tile with each order if it has
					// no building, stopping at two marks. For [3, 0, 4, 1, 2] with a building on
					// tile 3, tiles 0 and 4 are marked; a street with fewer than two free tiles
					// gets fewer marks.
					for(int j = 0; j < numArr_.Length; j++)
					{
						curOrder_ = numArr_[j];
						foreach(tileBlock block_ in tileBlock.streetsContainer[i])
						{
							if (block_.order == curOrder_ && block_.buildingCtrlOnBlk == null)
							{
								block_.isInitAddPopular = true;
								cnt_++;
								break;
							}
						}

						if (cnt_ == 2)
						{
							break;
						}
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Clears the pass flag and sets starting cash for the listed maps; any other map id leaves
	/// both players' cash unchanged.
	/// </summary>
	public void setCurMapInitLimit()
	{
		globalObject.Instance.isPassCurStage = false;
		switch (globalObject.Instance.mapStageInfo.mapId)
		{
			case 111://game guide 1 : 16888
			{
				globalObject.Instance.leadingRole.cash = 16888;
			}
			break;
			
			case 0:
			{
			}
			break;
				
			case 1:
			case 4:
			case 7:
			{
				// Maps 1, 4 and 7 start the player at -3000, and their win rule in checkIsGameSet
				// is cash of 0 or more.
				globalObject.Instance.leadingRole.cash = -3000;
			}
			break;

			case 5:
			{//player 2 : 3000 stage
				globalObject.Instance.leadingRole.cash = 3000;
				globalObject.Instance.leadingRole.otherRole.cash = 3000;
			}
			break;
				
			// Only the opponent's cash is set on map 8.
			case 8:
			{//player 2 : 3000 stage
				globalObject.Instance.leadingRole.otherRole.cash = 3000;
			}
			break;
				
			case 9:
			{
				globalObject.Instance.leadingRole.cash = 1000;
				globalObject.Instance.leadingRole.otherRole.cash = 1000;
			}
			break;

			case 10:
			{
				globalObject.Instance.leadingRole.cash = 2000;
			}
			break;
			
			case 1002:
			{
				globalObject.Instance.leadingRole.cash = 1000;
			}
			break;
				
			case 1011:
			{
				globalObject.Instance.leadingRole.cash = 3000;
				globalObject.Instance.leadingRole.otherRole.cash = 3000;
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns true and sets isPassCurStage when the rule for mapId holds; a map id with no case
	/// never passes. Maps 11, 2001 and 1001 can pass only on the turn where finalTurn equals
	/// turnsLimit.
	/// </summary>
	public bool checkIsGameSet(uint mapId)
	{
		switch (mapId)
		{
			case 111://game guide 1 : negotiate
			{
				if (globalObject.Instance.leadingRole.negotiationCnts > 0)
				{
					globalObject.Instance.isPassCurStage = true;
					return true;
				}
			}
			break;
			
			case 112://game guide 3 : affiliates and support effects
			{
				// Needs any owned building with the affiliates flag and any with the support flag;
				// one building can satisfy both.
				int isConsFlag = 0;
				foreach(buildingCtrl bCtrl_ in globalObject.Instance.leadingRole.ownBuildingsArr)
				{
					if (bCtrl_.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_AFFILIATES)) //子公司effect
					{
						isConsFlag = 1;
						break;
					}
				}
				
				if (isConsFlag == 1)
				{
					foreach(buildingCtrl bCtrl_ in globalObject.Instance.leadingRole.ownBuildingsArr)
					{
						if (bCtrl_.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_SUPPORT)) //后勤 effect
						{
							globalObject.Instance.isPassCurStage = true;
							return true;
						}
					}
				}
			}
			break;

			case 0:
			case 3:
			case 6://stage : 2000
			{
				if (globalObject.Instance.leadingRole.cash >= 2000)
				{
					globalObject.Instance.isPassCurStage = true;
					return true;
				}
			}
			break;
			
			case 1:
			case 4:
			case 7://stage : 0
			{
				if (globalObject.Instance.leadingRole.cash >= 0)
				{
					globalObject.Instance.isPassCurStage = true;
					return true;
				}
			}
			break;
			
			case 2:
			{
				// All three goal markers are cleared first, so each call shows only the goals met
				// now.
				int consFlag = 0;
				for (int i = 0; i < 3; i++)
				{
					m_condDescWg.isConditionGoal(i, false);
				}
				
				foreach(buildingCtrl bCtrl_ in globalObject.Instance.leadingRole.ownBuildingsArr)
				{
					if (bCtrl_.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_CHAINS)) //ChainStores effect
					{
						m_condDescWg.isConditionGoal(0, true);
						consFlag = 1;
						break;
					}
				}
				
				// consFlag reaches 2 only when chain stores were found and then a predominant
				// building; the affiliates loop passes only at 2, so all three effects are needed,
				// while each marker lights on its own.
				foreach(buildingCtrl bCtrl_ in globalObject.Instance.leadingRole.ownBuildingsArr)
				{
					if (bCtrl_.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_PREDOMINANT)) //优势 effect
					{
						m_condDescWg.isConditionGoal(1, true);
						if (consFlag == 1)
						{
							consFlag = 2;
						}
						
						break;
					}
				}
				
				foreach(buildingCtrl bCtrl_ in globalObject.Instance.leadingRole.ownBuildingsArr)
				{
					if (bCtrl_.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_AFFILIATES)) //附属 effect
					{
						m_condDescWg.isConditionGoal(2, true);
						if (consFlag == 2)
						{
							globalObject.Instance.isPassCurStage = true;
							return true;
						}
						
						break;
					}
				}
			}
			break;
			
			case 5://own all buildings of a street
			{
				// Passes if the player owns every building of any one street, as judged by
				// tileBlock.isOwnAllStreetBuilding.
				for(int i = 0; i < tileBlock.streetsContainer.Length; i++)
				{
					if (tileBlock.streetsContainer[i] == null)
					{
						continue;
					}
					
					if (tileBlock.isOwnAllStreetBuilding(tileBlock.streetsContainer[i], globalObject.Instance.leadingRole))
					{
						globalObject.Instance.isPassCurStage = true;
						return true;
					}
				}

			}
			break;
			
			case 8://you the richest;
			{
				if (globalObject.Instance.leadingRole.cash > globalObject.Instance.leadingRole.otherRole.cash)
				{
					globalObject.Instance.isPassCurStage = true;
					return true;
				}
			}
			break;
			
			case 9:
			{
				if (globalObject.Instance.leadingRole.negotiationCnts >= 3)
				{
					globalObject.Instance.isPassCurStage = true;
					return true;
				}
			}
			break;
			
			case 10:
			{
				// Recounted on every call from the opponent's buildings flagged isTarget.
				m_targetLeft = 0;
				foreach(buildingCtrl bCtrl_ in globalObject.Instance.leadingRole.otherRole.ownBuildingsArr)
				{
					if (bCtrl_.isTarget)
					{
						m_targetLeft++;
					}
				}

				if (m_targetLeft == 0)
				{
					globalObject.Instance.isPassCurStage = true;
					return true;
				}

				// On the final turn two or fewer remaining targets also pass, and checkReward
				// grades 0, 1 or 2 left as 3, 2 or 1 stars.
				if (globalObject.Instance.mapStageInfo.finalTurn == globalObject.Instance.mapStageInfo.turnsLimit) //算出剩余2个就可以了;
				{
					if (m_targetLeft <= 2)
					{
						globalObject.Instance.isPassCurStage = true;
						return true;
					}
				}
			}
			break;
			
			// Before the final turn these maps cannot pass; then only the score comparison
			// decides.
			case 11:
			case 2001:
			{
				//player one gameScore > player 2;
				if (globalObject.Instance.mapStageInfo.finalTurn == globalObject.Instance.mapStageInfo.turnsLimit)
				{
					if (globalObject.Instance.leadingRole.gameScore > globalObject.Instance.leadingRole.otherRole.gameScore)
					{
						globalObject.Instance.isPassCurStage = true;
						return true;
					}
				}
			}
			break;
				
			case 1010://assets : 2000 --- you pass; over done;
			{
				if (globalObject.Instance.leadingRole.cash >= 2000)
				{
					globalObject.Instance.isPassCurStage = true;
					return true;
				}
			}
			break;
			
			
			case 1001:
			{
				if (globalObject.Instance.mapStageInfo.finalTurn == globalObject.Instance.mapStageInfo.turnsLimit)
				{
					if (globalObject.Instance.leadingRole.cash > 20000)
					{
						globalObject.Instance.isPassCurStage = true;
						return true;
					}
				}
			}
			break;
			
			case 1011:
			{//you building count is more than other;
				// Judged at the final turn, or earlier once the system role owns no buildings; the
				// player must then own more buildings than the opponent.
				if (globalObject.Instance.mapStageInfo.finalTurn == globalObject.Instance.mapStageInfo.turnsLimit || globalObject.Instance.mainGameLogic.systemRole.ownBuildingsArr.Count == 0)
				{
					if (globalObject.Instance.leadingRole.ownBuildingsArr.Count > globalObject.Instance.leadingRole.otherRole.ownBuildingsArr.Count)
					{
						globalObject.Instance.isPassCurStage = true;
						return true;
					}
				}
			}
			break;
			
			case 1002:
			{
				bool flag_ = true;
				// Slots 1 and 4 hold "street2" and "street5", by the minus-one naming in
				// initAnalysisMap; owning every tile of either street passes.
				foreach(tileBlock block_ in tileBlock.streetsContainer[1])
				{
					if (block_.owner != globalObject.Instance.leadingRole)
					{
						flag_ = false;
						break;
					}
				}
				
				if (!flag_)
				{
					flag_ = true;
					foreach(tileBlock block_ in tileBlock.streetsContainer[4])
					{
						if (block_.owner != globalObject.Instance.leadingRole)
						{
							flag_ = false;
							break;
						}
					}
				}
				
				if (flag_)
				{
					globalObject.Instance.isPassCurStage = true;
					return true;
				}
			}
			break;
				
			case 1003://building popular 200;
			{
				foreach(buildingCtrl bCtrl_ in globalObject.Instance.leadingRole.ownBuildingsArr)
				{
					// The tile's popular value must be exactly 200.
					if (bCtrl_.blockOn.popular == 200)
					{
						globalObject.Instance.isPassCurStage = true;
						return true;
					}
				}
			}
			break;
			
			case 1004:
			case 1005:
			case 1006:
			{
				// All three must hold at once: positive cash, higher earnings this week than the
				// opponent, and more cash than the opponent.
				if (globalObject.Instance.leadingRole.cash > 0 &&
				    globalObject.Instance.leadingRole.totalEarnCurWeek > globalObject.Instance.leadingRole.otherRole.totalEarnCurWeek &&
				    globalObject.Instance.leadingRole.cash > globalObject.Instance.leadingRole.otherRole.cash) 
				{
					globalObject.Instance.isPassCurStage = true;
					return true;
				}
			}
			break;
		}

		// Both branches return false; at or past the turn limit the pass flag is also cleared.
		if (globalObject.Instance.mapStageInfo.finalTurn >= globalObject.Instance.mapStageInfo.turnsLimit)
		{
			globalObject.Instance.isPassCurStage = false;
			return false;
		}
			
		return false;
	}
	
	/// <summary>
	/// Table for NORMAL maps, one entry per stageLevel 0 to 11; medalCnts and exps each list the
	/// values for 1, 2 and 3 stars.
	/// </summary>
	private readonly passStageRewards[] normalPSR = 
	{
		//g_1
		new passStageRewards
		{
			medalCnts = new int[]{150, 185, 230},
			exps = new int[]{100, 120, 140}
		},
		//g_2
		new passStageRewards
		{
			medalCnts = new int[]{210, 240, 270},
			exps = new int[]{180, 200, 220}
		},
		//g_3
		new passStageRewards
		{
			medalCnts = new int[]{285, 320, 355},
			exps = new int[]{300, 330, 360}
		},
		//g_4
		new passStageRewards
		{
			medalCnts = new int[]{380, 415, 450},
			exps = new int[]{460, 500, 540}
		},
		//g_5
		new passStageRewards
		{
			medalCnts = new int[]{440, 470, 500},
			exps = new int[]{640, 690, 740}
		},
		//g_6
		new passStageRewards
		{
			medalCnts = new int[]{495, 525, 560},
			exps = new int[]{840, 900, 960}
		},
		//f_7
		new passStageRewards
		{
			medalCnts = new int[]{600, 640, 680},
			exps = new int[]{1060, 1130, 1200}
		},
		//f_8
		new passStageRewards
		{
			medalCnts = new int[]{675, 750, 845},
			exps = new int[]{1300, 1380, 1460}
		},
		//f_9
		new passStageRewards
		{
			medalCnts = new int[]{710, 755, 800},
			exps = new int[]{1500, 1660, 1760}
		},
		//f_10
		new passStageRewards
		{
			medalCnts = new int[]{760, 800, 840},
			exps = new int[]{1860, 1970, 2080}
		},
		//f_11
		new passStageRewards
		{
			medalCnts = new int[]{825, 865, 905},
			exps = new int[]{2180, 2300, 2420}
		},
		//f_12
		new passStageRewards
		{
			medalCnts = new int[]{900, 940, 980},
			exps = new int[]{2520, 2660, 2800}
		},
	};
	
	/// <summary>
	/// Table for SPECIAL maps, stageLevel 0 to 6.
	/// </summary>
	private readonly passStageRewards[] extraPSR = 
	{
		//e_1
		new passStageRewards
		{
			medalCnts = new int[]{150, 200, 250},
			exps = new int[]{500, 600, 700}
		},
		//e_2
		new passStageRewards
		{
			medalCnts = new int[]{500, 620, 740},
			exps = new int[]{720, 830, 940}
		},
		//e_3
		new passStageRewards
		{
			medalCnts = new int[]{800, 800, 800},
			exps = new int[]{1250, 1250, 1250}
		},
		//e_4
		new passStageRewards
		{
			medalCnts = new int[]{860, 895, 930},
			exps = new int[]{2000, 2120, 2240}
		},
		//e_5
		new passStageRewards
		{
			medalCnts = new int[]{820, 850, 880},
			exps = new int[]{1860, 1960, 2060}
		},
		//e_6
		new passStageRewards
		{
			medalCnts = new int[]{840, 865, 890},
			exps = new int[]{1920, 2010, 2100}
		},
		//e_7
		new passStageRewards
		{
			medalCnts = new int[]{860, 890, 900},
			exps = new int[]{1980, 2060, 2160}
		},
	};
	
	/// <summary>
	/// Table for RANK maps, stageLevel 0 and 1.
	/// </summary>
	private readonly passStageRewards[] rankingPSR = 
	{
		//s_1
		new passStageRewards
		{
			medalCnts = new int[]{560, 680, 800},
			exps = new int[]{1450, 1520, 1600}
		},
		//s_2
		new passStageRewards
		{
			medalCnts = new int[]{640, 760, 880},
			exps = new int[]{1750, 1870, 1900}
		},
		
	};
	
	/// <summary>
	/// Sets curStarCnts, bonusPt and the medal and experience gains, saves the star count and, on
	/// any star, counts the pass and unlocks the next stage. Apart from the guide ids 999, 9999,
	/// 111 and 112, a stage earns stars only when isPassCurStage is set.
	/// </summary>
	public void checkReward(uint mapId)
	{
		// Outside map 999 the selected role's experience grows by the number of turns played, and
		// the old value is kept in lastcharacterExp.
		if (mapId != 999)//not guide
		{
			globalObject.Instance.plInfo.lastcharacterExp = globalObject.Instance.plInfo.characterExpList[globalObject.Instance.plInfo.plSelRoleIdx];
			globalObject.Instance.plInfo.characterExpList[globalObject.Instance.plInfo.plSelRoleIdx] += (int)globalObject.Instance.mapStageInfo.finalTurn;
		}
		
		// All outputs start at zero, so a stage that is not passed reports no stars, medals or
		// bonus.
		globalObject.Instance.mapStageInfo.curStarCnts = 0;
		globalObject.Instance.curMedalGet = 0;
		globalObject.Instance.curPearlGet = 0;//show pearl;
		globalObject.Instance.curExp = 0;
		globalObject.Instance.leadingRole.bonusPt = 0;
		// Multiplier on the table experience; it stays 1 for maps whose branch does not set it.
		float addPercent_ = 1;
		switch (mapId)
		{
			case 9999://demo
			{
				globalObject.Instance.mapStageInfo.curStarCnts = 3;
			}
			break;
				
			case 999://guide suc pass
			{
				globalObject.Instance.mapStageInfo.curStarCnts = 3;
			}
			break;

			// These guide maps get three stars without the pass flag; the 100 experience set here
			// stays only if the map type selects no reward table below.
			case 111:
			case 112:
			{
				globalObject.Instance.mapStageInfo.curStarCnts = 3;
				globalObject.Instance.curExp = 100;
			}
			break;
				
			case 1010:
			case 0:
			case 2:
			case 3:
			case 5:
			case 6:
			case 8:
			{
				if (globalObject.Instance.isPassCurStage)
				{
					// Each 1000 of cash lead adds one percent: a lead of 15000 gives (100 + 15) /
					// 100 = 1.15, and any deficit is clamped to 1.
					addPercent_ = (100f + (globalObject.Instance.leadingRole.cash - globalObject.Instance.leadingRole.otherRole.cash) / 1000f) / 100.0f;
					if (addPercent_ < 1)
					{
						addPercent_ = 1;
					}
					
					// Each turn under 48 is worth 1000 bonus points: finishing on turn 20 gives
					// 28000, and turn 48 or later gives 0.
					globalObject.Instance.leadingRole.bonusPt = (48 - (int)globalObject.Instance.mapStageInfo.finalTurn) * 1000;
					if (globalObject.Instance.leadingRole.bonusPt < 0)
					{
						globalObject.Instance.leadingRole.bonusPt = 0;
					}
					// Over 36 turns earns one star and over 24 two; faster finishes earn three
					// only when the map's special condition is finished, else two.
					if (globalObject.Instance.mapStageInfo.finalTurn > 36)	
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 1;
					}
					else if(globalObject.Instance.mapStageInfo.finalTurn > 24)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 2;
					}
					else if (globalObject.Instance.mapStageInfo.isSpecialConditionFinish())
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 3;
					}
					else
					{//sp not done... 2 ;
						globalObject.Instance.mapStageInfo.curStarCnts = 2;
					}
				}
			}
			break;
				
			case 1002:
			case 1004:
			case 1005:
			case 1006:
			case 1:
			case 4:
			case 7:
			case 9:
			{
				if (globalObject.Instance.isPassCurStage)
				{
					// Here the multiplier grows with the distance from turn 48: finishing on turn
					// 30 gives (100 + 18) / 100 = 1.18.
					addPercent_ = (100 + Mathf.Abs(48 - globalObject.Instance.mapStageInfo.finalTurn)) / 100.0f;
					if (addPercent_ < 1)
					{
						addPercent_ = 1;
					}
					globalObject.Instance.leadingRole.bonusPt = (48 - (int)globalObject.Instance.mapStageInfo.finalTurn) * 1000;
					
					if (globalObject.Instance.leadingRole.bonusPt < 0)
					{
						globalObject.Instance.leadingRole.bonusPt = 0;
					}
					if (globalObject.Instance.mapStageInfo.finalTurn > 36)	
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 1;
					}
					else if(globalObject.Instance.mapStageInfo.finalTurn > 24)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 2;
					}
					else if (globalObject.Instance.mapStageInfo.isSpecialConditionFinish())
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 3;
					}
					else
					{//sp not done... 2 ;
						globalObject.Instance.mapStageInfo.curStarCnts = 2;
					}
				}
			}
			break;
				
			case 10:
			{
				if (globalObject.Instance.isPassCurStage)
				{
					// Map 10 keeps the multiplier at 1 and bonus points at 0; stars come only from
					// the targets left.
					if (m_targetLeft == 0)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 3;
					}
					else if(m_targetLeft == 1)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 2;
					}
					else
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 1;
					}
				}
			}
			break;
			
			case 11:
			{
				if (globalObject.Instance.isPassCurStage)
				{
					addPercent_ = (100f + (globalObject.Instance.leadingRole.cash - globalObject.Instance.leadingRole.otherRole.cash) / 1000f) / 100.0f;
					if (addPercent_ < 1)
					{
						addPercent_ = 1;
					}
					
					int subGameScore_= globalObject.Instance.leadingRole.gameScore;//player
					int subOtherGameScore_= globalObject.Instance.leadingRole.otherRole.gameScore;//other
					// Stars come from the score margin: more than 20000 ahead gives three, more
					// than 10000 two, otherwise one.
					if (subGameScore_ > subOtherGameScore_ + 20000)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 3;
					}
					else if (subGameScore_ > subOtherGameScore_ + 10000)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 2;
					}
					else
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 1;
					}
				}
			}
			break;
				
			case 2001:
			{
				if (globalObject.Instance.isPassCurStage)
				{
					addPercent_ = (100f + (globalObject.Instance.leadingRole.cash - globalObject.Instance.leadingRole.otherRole.cash) / 1000f) / 100.0f;
					if (addPercent_ < 1)
					{
						addPercent_ = 1;
					}
					
					int subGameScore_= globalObject.Instance.leadingRole.gameScore;//player
					int subOtherGameScore_= globalObject.Instance.leadingRole.otherRole.gameScore;//other
					if (subGameScore_ > subOtherGameScore_ + 20000)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 3;
					}
					else if (subGameScore_ > subOtherGameScore_ + 10000)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 2;
					}
					else
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 1;
					}
				}
			}
			break;
			
			case 1001:
			{
				if (globalObject.Instance.isPassCurStage)
				{
					// Uses the player's own cash, not the lead: 50000 cash gives 1.5, and earns
					// two stars below.
					addPercent_ = (100f + (globalObject.Instance.leadingRole.cash) / 1000f) / 100.0f;
					if (addPercent_ < 1)
					{
						addPercent_ = 1;
					}
					
					if (globalObject.Instance.leadingRole.cash > 60000)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 3;
					}
					else if (globalObject.Instance.leadingRole.cash > 40000)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 2;
					}
					else
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 1;
					}
				}
			}
			break;
			
			case 1003://building popular 200;
			{
				if (globalObject.Instance.isPassCurStage)
				{
					addPercent_ = (100f + (globalObject.Instance.leadingRole.cash - globalObject.Instance.leadingRole.otherRole.cash) / 1000f) / 100.0f;
					if (addPercent_ < 1)
					{
						addPercent_ = 1;
					}
					
					// Passing map 1003 always earns three stars.
					globalObject.Instance.mapStageInfo.curStarCnts = 3;
				}
			}
			break;
				
			case 1011:
			{//you building count is more than other;
				if (globalObject.Instance.isPassCurStage)
				{
					addPercent_ = (100f + (globalObject.Instance.leadingRole.cash - globalObject.Instance.leadingRole.otherRole.cash) / 1000f) / 100.0f;
					if (addPercent_ < 1)
					{
						addPercent_ = 1;
					}
					
					// A building lead over 8 gives three stars, over 4 two, otherwise one.
					int highs_ = globalObject.Instance.leadingRole.ownBuildingsArr.Count - globalObject.Instance.leadingRole.otherRole.ownBuildingsArr.Count;
					if (highs_ > 8)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 3;
					}
					else if (highs_ > 4)
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 2;
					}
					else
					{
						globalObject.Instance.mapStageInfo.curStarCnts = 1;
					}
				}
			}
			break;
		}
		
		// Map types other than these three select no table, leaving medals at zero and experience
		// as set above.
		passStageRewards[] psrArr = null;
		
		if (globalObject.Instance.mapStageInfo.type == MAP_TYPE.NORMAL)
		{
			psrArr = normalPSR;
		}
		else if(globalObject.Instance.mapStageInfo.type == MAP_TYPE.SPECIAL)
		{
			psrArr = extraPSR;
		}
		else if(globalObject.Instance.mapStageInfo.type == MAP_TYPE.RANK)
		{
			psrArr = rankingPSR;
		}
		
		if (psrArr != null)
		{
			switch (globalObject.Instance.mapStageInfo.curStarCnts)
			{
				case 0:
				{
					// Zero stars still earn a tenth of the one-star experience and no medals, e.g.
					// 10 for normal stage 0; stageLevel must index the chosen table.
					globalObject.Instance.curExp = (int)(psrArr[globalObject.Instance.mapStageInfo.stageLevel].exps[0] * 0.1f);
				}
				break;
				
				case 1:
				case 2:
				case 3:
				{
					globalObject.Instance.curMedalGet = psrArr[globalObject.Instance.mapStageInfo.stageLevel].medalCnts[globalObject.Instance.mapStageInfo.curStarCnts - 1];
					// Example: normal stage 0 with three stars, multiplier 1.5 and rank 2 gives
					// 140 * 1.5 = 210 plus 200, so 410 experience and 230 medals.
					globalObject.Instance.curExp = (int)(psrArr[globalObject.Instance.mapStageInfo.stageLevel].exps[globalObject.Instance.mapStageInfo.curStarCnts - 1] * addPercent_) + globalObject.Instance.plInfo.rank * 100; 
				}		
				break;
			}
		}
		
		// Zero stars saves an explicit 0; otherwise the argument-less call is used and the pass
		// counter and unlock follow.
		if (globalObject.Instance.mapStageInfo.curStarCnts == 0)
		{
			globalObject.Instance.plInfo.setCurStageStarCnts(0);
		}
		else
		{
			globalObject.Instance.plInfo.setCurStageStarCnts();
			// totalPassStage slots 0, 1 and 2 count passes of NORMAL, SPECIAL and RANK maps.
			switch(globalObject.Instance.mapStageInfo.type)
			{
				case MAP_TYPE.NORMAL:
				{
					globalObject.Instance.plInfo.totalPassStage[0]++;
				}
				break;
				
				case MAP_TYPE.SPECIAL:
				{
					globalObject.Instance.plInfo.totalPassStage[1]++;
				}
				break;
				
				case MAP_TYPE.RANK:
				{
					globalObject.Instance.plInfo.totalPassStage[2]++;
				}
				break;
			}
			
			globalObject.Instance.plInfo.unlockNextMapstage();
		}
	}
}

/// <summary>
/// Rewards for one stage, each array indexed by star count minus one.
/// </summary>
internal class passStageRewards
{
	public int[] medalCnts;
	public int[] exps;
}
