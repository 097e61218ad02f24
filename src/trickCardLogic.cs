using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// One instance holds the per-game pile, the lasting world effects and the state of the card being
/// resolved. The serial table is static, so all instances share it.
/// </summary>
public class trickCardLogic
{
	/// <summary>
	/// Other code reads this through effectType to learn what a play did. EFFECT_BUILDING_BUF is
	/// set by the building buff paths, EFFECT_BUILDING_DESTROY by card 2024, and TYPE_MAX is the
	/// reset value written at the start of each manage-card pass.
	/// </summary>
	public enum EFFECT_TYPE
    {
        EFFECT_BUILDING_BUF = 0,
        EFFECT_BUILDING_DESTROY,
        TYPE_MAX
    };

    public trickCardLogic.EFFECT_TYPE effectType;

	/// <summary>
	/// Filled once by initDict from all five card lists and keyed by serNum; Dictionary.Add throws
	/// if two lists share a serial. The entries are the list objects themselves, so a change made
	/// to one (as init does to bufMutiple) reaches every reader.
	/// </summary>
	private static Dictionary<int, trickCardInfo> m_trickCardsDictionary;

	/// <summary>
	/// World-wide lasting effects keyed by serial. Within this class, entries come from
	/// buildingBufLogic and from a restored save, and each round roundPass counts them down and
	/// drops them when they reach zero.
	/// </summary>
	private Dictionary<int, trickCardInfo> m_allEffectTrickCard;
	/// <summary>
	/// Maps a defence serial to the attack serials it can stop. It is filled in init and read only
	/// through isDefenceCardWork; a defence serial with no entry stops nothing.
	/// </summary>
	private Dictionary<int, ArrayList> m_defenceCardWorkOn;

	/// <summary>
	/// Draw pile of serials, each repeated by weight and shuffled. Draws walk it with m_curIdx and
	/// reshuffle it when the cursor wraps past the end.
	/// </summary>
	private ArrayList m_allTrickCardNumBox;
	private ArrayList m_cardEffectBuildingList;
	/// <summary>
	/// Buildings that card 2024 collects for the game logic to play its destroy effect on, exposed
	/// as curPlayEffectItemList. Each such play replaces the list.
	/// </summary>
	private ArrayList m_curPlayEffectItemList;
	/// <summary>
	/// Attack serials that do nothing when their target isKidnapped; runAttackCardLogic checks this
	/// list before any case runs.
	/// </summary>
	private ArrayList m_roleKidnappedCardNoUseList;

	/// <summary>
	/// Serial of the defence card that checkAndRunDefenceCardLogic picked in the target's hand, or
	/// 0 when none was picked. Exposed as curDefenceCardSno.
	/// </summary>
	private int m_curDefenceCardSno;
	private trickCardInfo m_curTrickCard;
	/// <summary>
	/// Cursor into m_allTrickCardNumBox; every step that moves it is followed by a wrap test
	/// against Count.
	/// </summary>
	private int m_curIdx;
	/// <summary>
	/// Role the current card acts on. runCurTrickLogic clears it, so runAttackCardLogic falls back
	/// to the user's otherRole; checkAndRunTrickEffect sets it to each role in turn while
	/// replaying.
	/// </summary>
	private roleBase m_effectRole;
	/// <summary>
	/// Building the current card acts on. Null marks the first, user-driven pass of a building card
	/// in the manage and attack handlers. checkAndRunTrickEffect sets it before replaying a
	/// building's effects, which sends those handlers to their replay branch.
	/// </summary>
	private buildingCtrl m_effectBuilding;
	/// <summary>
	/// Last dice result for the card. 0 means no throw has happened yet, which is how dice cards
	/// tell their first pass from the pass that onTrickCardDiceStop runs.
	/// </summary>
	private int m_dicePt;
	/// <summary>
	/// Cash amount that the last attack or defence card settles. It is set before cardUseOnRole,
	/// exposed as cashPayByTrickCard and also printed in some tips. It is not reset between plays,
	/// so each case sets it itself.
	/// </summary>
	private int m_cashPayByTrickCard;
	/// <summary>
	/// Set by setOccurTip, setEndTip and card 5002. It is cleared by runCurTrickLogic and by the
	/// defence-card tips that are shown at once.
	/// </summary>
	private bool m_isShowTip;
	/// <summary>
	/// Maps serial strings to remaining-round strings for the world effects; saveCurWorldTrickData
	/// writes it to the save under worldTrickData.
	/// </summary>
	private Dictionary<string, string> m_trickSaveData;
	/// <summary>
	/// Of the building effects touched in one play, the instance with the most rounds left.
	/// specBuildingBufLogic keeps it up to date, and the caller shows it as the role's single buff
	/// icon, so callers null it before each play.
	/// </summary>
	private trickCardInfo m_buficonTrickInfo;

	public trickCardLogic ()
	{

	}

	/// <summary>
	/// Must run before any draw or getTrickCardInfo call. Calling it again rebuilds the table from
	/// scratch, and a duplicate serial makes Add throw.
	/// </summary>
	public static void initDict()
	{
		m_trickCardsDictionary = new Dictionary<int, trickCardInfo>();
		foreach(trickCardInfo tc in trickCards.manageCards)
		{
			m_trickCardsDictionary.Add(tc.serNum,tc);
		}
		foreach(trickCardInfo tc in trickCards.attackCards)
		{
			m_trickCardsDictionary.Add(tc.serNum,tc);
		}
		foreach(trickCardInfo tc in trickCards.defenceCards)
		{
			m_trickCardsDictionary.Add(tc.serNum,tc);
		}
		foreach(trickCardInfo tc in trickCards.moveCards)
		{
			m_trickCardsDictionary.Add(tc.serNum,tc);
		}
		foreach(trickCardInfo tc in trickCards.specCards)
		{
			m_trickCardsDictionary.Add(tc.serNum,tc);
		}
	}

	/// <summary>
	/// Sets up one game. For four of the lists (specCards stay out of the pile), it clamps a
	/// negative bufMutiple to 0 on the shared definition. It then adds each card the player can get
	/// (5 - star) * 2 times, so lower stars weigh more: star 1 gives 8 copies, star 4 gives 2, and
	/// star 5 or above gives none. Finally it shuffles the pile and builds the defence tables.
	/// </summary>
	public void init()
	{
		m_allEffectTrickCard = new Dictionary<int, trickCardInfo> ();
		m_allTrickCardNumBox = new ArrayList ();
		m_trickSaveData = new Dictionary<string, string> ();

		foreach(trickCardInfo tc in trickCards.manageCards)
		{
			// A multiplier below zero becomes 0, which the buff code treats as cutting the
			// building's income to nothing.
			if(tc.bufMutiple < 0)
            {
                tc.bufMutiple = 0f;
            }
			// Only cards in the player's cardsCanGet enter the pile. Enemy draws filter by
			// roleEnemy.cardUnlockList as well, so an enemy can draw only cards that are in both
			// sets.
			if(globalObject.Instance.plInfo.cardsCanGet.Contains(tc.serNum))
			{
				// Worked count: a star 3 card adds (5 - 3) * 2 = 4 copies.
				for(int i = 0; i < (5-tc.star)*2; i++)
				{
					m_allTrickCardNumBox.Add(tc.serNum);
				}
			}
		}

		foreach(trickCardInfo tc in trickCards.attackCards)
		{
			if(tc.bufMutiple < 0)
            {
                tc.bufMutiple = 0f;
            }
			if(globalObject.Instance.plInfo.cardsCanGet.Contains(tc.serNum))
			{
				for(int i = 0; i < (5-tc.star)*2; i++)
				{
					m_allTrickCardNumBox.Add(tc.serNum);
				}
			}
		}
		
		foreach(trickCardInfo tc in trickCards.defenceCards)
		{
			if(tc.bufMutiple < 0)
            {
                tc.bufMutiple = 0f;
            }
			if(globalObject.Instance.plInfo.cardsCanGet.Contains(tc.serNum))
			{
				for(int i = 0; i < (5-tc.star)*2; i++)
				{
					m_allTrickCardNumBox.Add(tc.serNum);
				}
			}
		}
		
		foreach(trickCardInfo tc in trickCards.moveCards)
		{
			if(tc.bufMutiple < 0)
            {
                tc.bufMutiple = 0f;
            }
			if(globalObject.Instance.plInfo.cardsCanGet.Contains(tc.serNum))
			{
				for(int i = 0; i < (5-tc.star)*2; i++)
				{
					m_allTrickCardNumBox.Add(tc.serNum);
				}
			}
		}

		// Random.Range with int bounds excludes the upper bound, so 11 to 18 shuffle passes run.
		int shuffleTimes = Random.Range(11,19);
		for(int i = 0; i < shuffleTimes; i++)
		{
			utilityFunc.randomIntArrayList(ref m_allTrickCardNumBox);
		}
		// Draws start from the front of the freshly shuffled pile.
		m_curIdx = 0;

		// Each entry below maps a defence serial to the attack serials it answers;
		// isDefenceCardWork only tests membership in these lists.
		m_defenceCardWorkOn = new Dictionary<int, ArrayList> ();
		ArrayList tmpList = new ArrayList ();
		tmpList.Add (2015);
		tmpList.Add (2019);
		m_defenceCardWorkOn.Add (3001, tmpList);

		tmpList = new ArrayList ();
		tmpList.Add (2001);
		tmpList.Add (2005);
		tmpList.Add (2006);
		tmpList.Add (2007);
		tmpList.Add (2008);
		tmpList.Add (2010);
		tmpList.Add (2011);
		tmpList.Add (2012);
		m_defenceCardWorkOn.Add (3002, tmpList);

		tmpList = new ArrayList ();
		tmpList.Add (2005);
		tmpList.Add (2008);
		tmpList.Add (2015);
		tmpList.Add (2019);
		m_defenceCardWorkOn.Add (3003, tmpList);

		tmpList = new ArrayList ();
		tmpList.Add (2015);
		tmpList.Add (2020);
		m_defenceCardWorkOn.Add (3004, tmpList);

		tmpList = new ArrayList ();
		tmpList.Add (2001);
		tmpList.Add (2005);
		tmpList.Add (2006);
		tmpList.Add (2007);
		tmpList.Add (2008);
		tmpList.Add (2009);
		tmpList.Add (2010);
		tmpList.Add (2011);
		tmpList.Add (2012);
		tmpList.Add (2014);
		tmpList.Add (2015);
		tmpList.Add (2018);
		tmpList.Add (2019);
		tmpList.Add (2020);
		tmpList.Add (2022);
		m_defenceCardWorkOn.Add (3005, tmpList);

		tmpList = new ArrayList ();
		tmpList.Add (2016);
		m_defenceCardWorkOn.Add (3006, tmpList);

		tmpList = new ArrayList ();
		tmpList.Add (2001);
		tmpList.Add (2005);
		tmpList.Add (2006);
		tmpList.Add (2007);
		tmpList.Add (2008);
		tmpList.Add (2009);
		tmpList.Add (2010);
		tmpList.Add (2011);
		tmpList.Add (2012);
		tmpList.Add (2014);
		tmpList.Add (2015);
		tmpList.Add (2018);
		tmpList.Add (2019);
		tmpList.Add (2020);
		tmpList.Add (2022);
		m_defenceCardWorkOn.Add (3007, tmpList);

		tmpList = new ArrayList ();
		// The loop bound is exclusive, so 3008 covers 2001 through 2022.
		for (int i = 2001; i < 2023; i++)
		{
			tmpList.Add (i);
		}
		m_defenceCardWorkOn.Add (3008, tmpList);

		tmpList = new ArrayList ();
		for (int i = 2001; i < 2023; i++)
		{
			tmpList.Add (i);
		}
		// 3009 covers the same 2001 to 2022 range plus 2024, but not 2023.
		tmpList.Add (2024);
		m_defenceCardWorkOn.Add (3009, tmpList);

		//3010 not have code

		m_roleKidnappedCardNoUseList = new ArrayList ();
		// The attacks listed here are dropped without a tip when their target is kidnapped, and
		// the game goes straight on to the role round.
		m_roleKidnappedCardNoUseList.Add (2001);
		m_roleKidnappedCardNoUseList.Add (2005);
		m_roleKidnappedCardNoUseList.Add (2006);
		m_roleKidnappedCardNoUseList.Add (2007);
		m_roleKidnappedCardNoUseList.Add (2008);
		m_roleKidnappedCardNoUseList.Add (2009);
		m_roleKidnappedCardNoUseList.Add (2010);
		m_roleKidnappedCardNoUseList.Add (2011);
		m_roleKidnappedCardNoUseList.Add (2012);
		m_roleKidnappedCardNoUseList.Add (2014);
		m_roleKidnappedCardNoUseList.Add (2015);
		m_roleKidnappedCardNoUseList.Add (2018);
		m_roleKidnappedCardNoUseList.Add (2019);
		m_roleKidnappedCardNoUseList.Add (2020);
		m_roleKidnappedCardNoUseList.Add (2022);
	}

	/// <summary>
	/// Replaces the world save map with the loaded values, each turned into a string;
	/// setTrickLastStateInGame should run after this. Value.ToString throws on a null value.
	/// </summary>
	public void loadTrickSaveData(Dictionary<string, object> saveDataDic)
	{
		m_trickSaveData = new Dictionary<string, string> ();
		foreach(KeyValuePair<string, object> kvp in saveDataDic)
		{
			m_trickSaveData.Add(kvp.Key,kvp.Value.ToString());
		}
	}

	/// <summary>
	/// Rebuilds the world effects from m_trickSaveData after a load. Each entry is replayed with
	/// isFirstTime false, so buildingBufLogic adds the buff to matching buildings at once without
	/// registering it again, saving again or playing effects.
	/// </summary>
	public void setTrickLastStateInGame()
	{
		m_allEffectTrickCard = new Dictionary<int, trickCardInfo> ();
		foreach(KeyValuePair<string, string> kvp in m_trickSaveData)
		{
			// getTrickCardInfo returns null for an unknown serial, and the copy would then throw.
			trickCardInfo curTrickCard = new trickCardInfo(getTrickCardInfo(System.Convert.ToInt32(kvp.Key)));
			// The restored round count goes on a copy, so the shared definition keeps its own.
			curTrickCard.effectRnds = System.Convert.ToInt32(kvp.Value);
			// Add throws if two saved keys convert to the same serial.
			m_allEffectTrickCard.Add(System.Convert.ToInt32(kvp.Key),curTrickCard);
			runCardLogicByType(curTrickCard, false);
			// Restored effects get their icon here, because replay passes never add one.
			globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(ICON_POSITION.GAME_TIP_BUF, ICON_TYPE.TRICK,curTrickCard);
		}
	}

	/// <summary>
	/// Writes the whole world map as a JSON object of strings each time; callers call it after
	/// every change to the map.
	/// </summary>
	private void saveCurWorldTrickData()
	{
		string curWorldTrickDataJsonStr = MiniJSON.Json.Serialize (m_trickSaveData);
		globalObject.setSaveData ("worldTrickData", curWorldTrickDataJsonStr);
	}

	/// <summary>
	/// Returns the shared definition, not a copy. Callers that change fields wrap it in new
	/// trickCardInfo first, as the draw methods and the save restore do.
	/// </summary>
	public static trickCardInfo getTrickCardInfo(int sno)
	{
		if(!m_trickCardsDictionary.ContainsKey(sno))
		{
			return null;
		}
		return m_trickCardsDictionary[sno];
	}

	/// <summary>
	/// Draws the next card at or after the cursor that fits the filters. cardStar -1 and cardType 0
	/// mean no filter, and exceptCardType 0 excludes nothing. The cursor ends one past the drawn
	/// card, and reaching the end reshuffles the pile 7 to 10 times. Callers must ask only for a
	/// star and type that the pile holds for that role, because the scan has no other exit. The
	/// result is a fresh copy.
	/// </summary>
	public trickCardInfo takeOneTrickCard(ROLE_TYPE roleType, int cardStar = -1 ,TRICK_CARD_TYPE cardType = 0, TRICK_CARD_TYPE exceptCardType = 0)
	{
		trickCardInfo theTrickCard = null;
		if(cardStar == -1 && cardType == 0)
		{
			while(true)
			{
				theTrickCard = m_trickCardsDictionary[(int)m_allTrickCardNumBox[m_curIdx]];
				// Excluded types are skipped first. Each skip moves the shared cursor, so skipped
				// cards are passed over until the pile wraps.
				if(exceptCardType != 0 && theTrickCard.type == exceptCardType)
				{
					m_curIdx++;
					if(m_curIdx == m_allTrickCardNumBox.Count)
					{
						m_curIdx = 0;
					}
					continue;
				}
				// When roleType is neither USER nor ENEMY, no card can break out of this loop,
				// so the loop never ends.
				if(roleType == ROLE_TYPE.USER)
				{
					if(globalObject.Instance.plInfo.cardsCanGet.Contains(theTrickCard.serNum))
					{
						break;
					}
				}
				else if(roleType == ROLE_TYPE.ENEMY)
				{
					// An enemy draw needs the card in roleEnemy.cardUnlockList.
					if(roleEnemy.cardUnlockList.Contains(theTrickCard.serNum))
					{
						break;
					}
				}
				
				m_curIdx++;
				if(m_curIdx == m_allTrickCardNumBox.Count)
				{
					m_curIdx = 0;
				}
			}
		}
		else
		{
			while(true)
			{
				theTrickCard = m_trickCardsDictionary[(int)m_allTrickCardNumBox[m_curIdx]];
				if(exceptCardType != 0 && theTrickCard.type == exceptCardType)
				{
					m_curIdx++;
					if(m_curIdx == m_allTrickCardNumBox.Count)
					{
						m_curIdx = 0;
					}
					continue;
				}
				if(roleType == ROLE_TYPE.USER)
				{
					if(!globalObject.Instance.plInfo.cardsCanGet.Contains(theTrickCard.serNum))
					{
						m_curIdx++;
						if(m_curIdx == m_allTrickCardNumBox.Count)
						{
							m_curIdx = 0;
						}
						continue;
					}
				}
				else if(roleType == ROLE_TYPE.ENEMY)
				{
					if(!roleEnemy.cardUnlockList.Contains(theTrickCard.serNum))
					{
						m_curIdx++;
						if(m_curIdx == m_allTrickCardNumBox.Count)
						{
							m_curIdx = 0;
						}
						continue;
					}
				}
				// Worked cases: star 2 with type 0 matches any star 2 card; star -1 with ATTACK
				// matches any attack card; star 2 with ATTACK needs both.
				if(cardType != 0 && cardStar != -1)
				{
					if(theTrickCard.star == cardStar && theTrickCard.type == cardType)
					{
						break;
					}
				}
				else if(cardType == 0)
				{
					if(theTrickCard.star == cardStar)
					{
						break;
					}
				}
				else if(cardStar == -1)
				{
					if(theTrickCard.type == cardType)
					{
						break;
					}
				}
				m_curIdx++;
				if(m_curIdx == m_allTrickCardNumBox.Count)
				{
					m_curIdx = 0;
				}
			}
		}

		// The loop left the cursor on the drawn card, so this step moves past it before the wrap
		// check.
		m_curIdx ++;
		if(m_curIdx == m_allTrickCardNumBox.Count)
		{
			int shuffleTimes = Random.Range(7,11);
			for(int i = 0; i < shuffleTimes; i++)
			{
				utilityFunc.randomIntArrayList(ref m_allTrickCardNumBox);
			}
			m_curIdx = 0;
		}

		// A copy is returned so that later edits to the drawn card, such as round counts or
		// bufNum, stay off the shared definition.
		theTrickCard = new trickCardInfo (theTrickCard);

		return theTrickCard;
	}

	/// <summary>
	/// Draws a card of exactly cardType with a star of at most starMax. Unlike the other overload,
	/// this scan uses a local index, so the cursor moves only one step however far away the match
	/// was, and the matched card stays where it is for later draws. A matching card must exist for
	/// the scan to end.
	/// </summary>
	public trickCardInfo takeOneTrickCard(ROLE_TYPE roleType, TRICK_CARD_TYPE cardType, int starMax)
	{
		trickCardInfo theTrickCard = null;
		int i = m_curIdx;
		while(true)
		{
			theTrickCard = m_trickCardsDictionary[(int)m_allTrickCardNumBox[i]];
			if(roleType == ROLE_TYPE.USER)
			{
				if(!globalObject.Instance.plInfo.cardsCanGet.Contains(theTrickCard.serNum))
				{
					i ++;
					if(i == m_allTrickCardNumBox.Count)
					{
						i = 0;
					}
					continue;
				}
			}
			else if(roleType == ROLE_TYPE.ENEMY)
			{
				if(!roleEnemy.cardUnlockList.Contains(theTrickCard.serNum))
				{
					i ++;
					if(i == m_allTrickCardNumBox.Count)
					{
						i = 0;
					}
					continue;
				}
			}

			// Worked case: starMax 3 with MOVE accepts move cards of star 1, 2 or 3.
			if(theTrickCard.star <= starMax && theTrickCard.type == cardType)
			{
				break;
			}
			i ++;
			if(i == m_allTrickCardNumBox.Count)
			{
				i = 0;
			}
		}
		
		// Advances the shared cursor by one and reshuffles 7 to 10 times on wrap, as the other
		// overload does.
		m_curIdx ++;
		if(m_curIdx == m_allTrickCardNumBox.Count)
		{
			int shuffleTimes = Random.Range(7,11);
			for(int j = 0; j < shuffleTimes; j++)
			{
				utilityFunc.randomIntArrayList(ref m_allTrickCardNumBox);
			}
			m_curIdx = 0;
		}
		
		theTrickCard = new trickCardInfo (theTrickCard);
		
		return theTrickCard;
	}

	/// <summary>
	/// Plays curTrickCard, which the caller must set first. Per-play state is cleared so the attack
	/// handler picks its default target and the building handlers take their first-pass branch.
	/// </summary>
	public void runCurTrickLogic()
	{
		m_effectRole = null;
		m_effectBuilding = null;
		m_isShowTip = false;
		// Only 3009 keeps the dice point, so the attack it sends back (for example 2015 or 2018)
		// resolves with the roll already made instead of asking for a new throw.
		if(m_curTrickCard.serNum != 3009)
		{
			m_dicePt = 0;
		}
		// Marks the card type as used on the acting role. checkAndRunDefenceCardLogic reads the
		// DEFENCE mark on roleWhoUseCard to stop a second defence trigger in the same round.
		roleBase.curActRole.usedTypeFlagAdd (m_curTrickCard.type);
		runCardLogicByType(m_curTrickCard, true);
	}
	
	/// <summary>
	/// True only when the defence serial has a table entry whose list holds the attack serial. For
	/// example, (3006, 2016) is true, (3006, 2015) is false, and any serial without an entry, such
	/// as 3010, gives false.
	/// </summary>
	public bool isDefenceCardWork(int defCardSno, int atkCardSno)
	{
		if(m_defenceCardWorkOn.ContainsKey(defCardSno) && m_defenceCardWorkOn[defCardSno].Contains(atkCardSno))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Per-round upkeep, and the order matters. Profit sums are zeroed first because every replay
	/// adds with += or *=. World effects then apply to all matching buildings. Next, each role's
	/// own effects and the effects on its non-special buildings are replayed, with m_effectRole and
	/// m_effectBuilding pointing at them. Last, roundPass counts down the world effects.
	/// </summary>
	public void checkAndRunTrickEffect()
	{
		clearAllBuildingTrickProfitBuf ();

		foreach(KeyValuePair<int, trickCardInfo> kvp in m_allEffectTrickCard)
		{
			runCardLogicByType(kvp.Value, false);
		}
		
		foreach(roleBase rb in globalObject.Instance.mainGameLogic.allRolesArr)
		{
			m_effectRole = rb;
			// A copy is walked, as a resting role's 2007 and 2008 remove themselves on replay.
			foreach(KeyValuePair<int, trickCardInfo> roleTrickSet in new Dictionary<int, trickCardInfo>(rb.trickEffects))
			{
				runCardLogicByType(roleTrickSet.Value, false);
			}
			
			foreach(buildingCtrl bdCtrl in rb.ownBuildingsArr)
			{
				if(bdCtrl.info.type == BUILDING_TYPE.SPEC)
				{
					continue;
				}
				// Setting the building sends the manage and attack handlers to their replay
				// branch, which reads this building's own stored copy of the effect.
				m_effectBuilding = bdCtrl;
				foreach(KeyValuePair<int, trickCardInfo> bdgTrickSet in bdCtrl.trickEffects)
				{
					runCardLogicByType(bdgTrickSet.Value, false);
				}
			}
		}

		roundPass ();
	}

	/// <summary>
	/// Routes a card to its type handler. isFirstTime true means a real play; false means a replay
	/// that only rebuilds ongoing effects. Defence cards do nothing on replay, because
	/// checkAndRunDefenceCardLogic checks a standing 3007 directly.
	/// </summary>
	private void runCardLogicByType(trickCardInfo trickCard, bool isFirstTime = false)
	{
		if(isFirstTime)
		{
			// Logs the user's nickname and the card title on real plays only; roleWhoUseCard must
			// be set.
			debugWG.outPut(globalObject.Instance.mainGameLogic.roleWhoUseCard.nickname + "使用卡片: " + trickCard.title);
		}
		switch(trickCard.type)
		{
		case TRICK_CARD_TYPE.MANAGE:
			runManageCardLogic(trickCard, isFirstTime);
			break;
		case TRICK_CARD_TYPE.ATTACK:
			runAttackCardLogic(trickCard, isFirstTime);
			break;
		case TRICK_CARD_TYPE.MOVE:
			runMoveCardLogic(trickCard);
			break;
		case TRICK_CARD_TYPE.DEFENCE:
			if(isFirstTime)
			{
				runDefenceCardLogic(trickCard);
			}
			break;
		case TRICK_CARD_TYPE.SPEC:
			runSpecialCardLogic(trickCard, isFirstTime);
			break;
		}
	}

	/// <summary>
	/// Tells whether a tile holds a building owned by the card user, is not the start or jail tile,
	/// and is not of SPEC type. Each refusal shows its tip for 1.6 seconds and schedules
	/// RUN_ROLE_ROUND 1.7 seconds later, so a caller that gets false only has to stop.
	/// </summary>
	private bool checkTileLeagel(tileBlock tile)
	{
		// The null test comes first because the third test reads buildingCtrlOnBlk.info.
		if(tile.owner != globalObject.Instance.mainGameLogic.roleWhoUseCard || tile.buildingCtrlOnBlk == null)
		{
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地建物並非手下建物，卡片將不會有作用", 1.6f);
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
			return false;
		}
		if(tile.blockType == BLOCK_TYPE.BT_START || tile.blockType == BLOCK_TYPE.BT_JAIL)
		{
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地為起點或監獄，卡片將不會有作用", 1.6f);
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
			return false;
		}
		if(tile.buildingCtrlOnBlk.info.type == BUILDING_TYPE.SPEC)
		{
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地建物並非產業建物，卡片將不會有作用", 1.6f);
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Drops the role's buff icon and then its entry. Dictionary.Remove on a missing key just
	/// returns false, so cards 2007 and 2008 call this without checking.
	/// </summary>
	private void removeRoleTrickEffect(roleBase role, int sno)
	{
		globalObject.Instance.mainGameLogic.removeBuffIcon(role, ICON_TYPE.TRICK, sno);
		role.trickEffects.Remove(sno);
	}

	/// <summary>
	/// Manage cards buff the user's own buildings, and most cases have two branches. With
	/// m_effectBuilding null (a real play), a case picks its target buildings and runs
	/// specBuildingBufLogic on each with a shared list, then shows either the icon, combo effect
	/// and tip or a no-effect tip. With a building set (a replay), it reapplies that one building's
	/// stored effect.
	/// </summary>
	private void runManageCardLogic(trickCardInfo trick, bool isFirstTime = false)
	{
		roleBase roleUseCard = globalObject.Instance.mainGameLogic.roleWhoUseCard;
		// Reset so that effectType stays TYPE_MAX when the case applies no building buff.
		effectType = EFFECT_TYPE.TYPE_MAX;
		List<buildingCtrl> eatBuildingsList = null;
		switch(trick.serNum)
		{
		case 1001://狂暴嗡嗡蒼蠅
			// 1001 and 1002 are world effects. buildingBufLogic registers them, and on replay it
			// buffs every building of the named type, whoever owns it.
			buildingBufLogic(isFirstTime, trick, BUILDING_TYPE.CATERING);
			if(isFirstTime)
			{
                globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(ICON_POSITION.GAME_TIP_BUF, ICON_TYPE.TRICK, trick);
				setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			break;
		case 1002://改良病毒免疫
			buildingBufLogic(isFirstTime, trick, BUILDING_TYPE.PRODUCE);
			if(isFirstTime)
			{
                globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(ICON_POSITION.GAME_TIP_BUF, ICON_TYPE.TRICK, trick);
				setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			break;
		case 1003://料理技術專精
			if(m_effectBuilding == null)
			{
				eatBuildingsList = new List<buildingCtrl> ();
				m_buficonTrickInfo = null;
				// Each catering building becomes m_effectBuilding in turn, so specBuildingBufLogic
				// adds it to eatBuildingsList and updates m_buficonTrickInfo.
				foreach(buildingCtrl mgBuilding in roleBase.curActRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == BUILDING_TYPE.CATERING)
					{
						m_effectBuilding = mgBuilding;
						specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					}
				}
				// An empty list means the role owns no building of that type; the tip takes the
				// place of the effect and the step moves on.
				if(eatBuildingsList.Count == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有餐飲類建物，料理技術專精卡片沒有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
				else
				{
                    // One icon goes on the role, showing the building effect with the most rounds
                    // left.
                    globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
					playBuildingEffect(eatBuildingsList);
					setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
				}
			}
			else
			{
				// Replay: eatBuildingsList is null here, and specBuildingBufLogic does not touch
				// the list when isFirstTime is false.
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1004://專業服務態度
			if(m_effectBuilding == null)
			{
				eatBuildingsList = new List<buildingCtrl> ();
				m_buficonTrickInfo = null;
				foreach(buildingCtrl mgBuilding in roleBase.curActRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == BUILDING_TYPE.SERVICE)
					{
						m_effectBuilding = mgBuilding;
						specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					}
				}
				if(eatBuildingsList.Count == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有服務類建物，專業服務態度卡片沒有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
				else
				{
                    globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
					playBuildingEffect(eatBuildingsList);
                    setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
				}
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1005://品種改良
			if(m_effectBuilding == null)
			{
				eatBuildingsList = new List<buildingCtrl> ();
				m_buficonTrickInfo = null;
				foreach(buildingCtrl mgBuilding in roleBase.curActRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == BUILDING_TYPE.PRODUCE)
					{
						m_effectBuilding = mgBuilding;
						specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					}
				}
				if(eatBuildingsList.Count == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有生產類建物，品種改良卡片沒有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
				else
				{
                    globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
					playBuildingEffect(eatBuildingsList);
                    setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
				}
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1006://交通路線確保
			if(m_effectBuilding == null)
			{
				eatBuildingsList = new List<buildingCtrl> ();
				m_buficonTrickInfo = null;
				foreach(buildingCtrl mgBuilding in roleBase.curActRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == BUILDING_TYPE.LOGISTICS)
					{
						m_effectBuilding = mgBuilding;
						specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					}
				}
				if(eatBuildingsList.Count == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有物流類建物，交通路線確保卡片沒有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
				else
				{
                    globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
					playBuildingEffect(eatBuildingsList);
                    setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
				}
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1007://午茶時間
			if(m_effectBuilding == null)
			{
				if(!addBufOnCurrentSelfBuilding(isFirstTime, trick))
				{
					break;
				}
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, null);
			}
			break;
		case 1008://街頭宣傳活動
			if(m_effectBuilding == null)
			{
                // 1008 is refused on the start or jail tile before any building is looked at.
                if(roleBase.curActRole.curBlock.blockType == BLOCK_TYPE.BT_START || roleBase.curActRole.curBlock.blockType == BLOCK_TYPE.BT_JAIL)
                {
                    globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地為起點或監獄，卡片將不會有作用", 1.6f);
                    globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
                    break;
                }
				m_buficonTrickInfo = null;
				eatBuildingsList = new List<buildingCtrl> ();
				foreach(buildingCtrl mgBuilding in roleBase.curActRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == BUILDING_TYPE.SPEC)
					{
						continue;
					}
					// Only non-special buildings on the same street as the acting role get the
					// buff.
					if(mgBuilding.blockOn.atStreet == roleBase.curActRole.curBlock.atStreet)
					{
						m_effectBuilding = mgBuilding;
						specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					}
				}
				if(eatBuildingsList.Count == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在街道沒有產業建物，街頭宣傳活動卡片沒有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
				else
				{
                    globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
					playBuildingEffect(eatBuildingsList);
                    setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
				}
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1009://相輔相成
			if(m_effectBuilding == null)
			{
				// 1009 needs the current tile to hold the user's own trade building; it then buffs
				// every building of that same type that the acting role owns.
				if(!checkTileLeagel(roleBase.curActRole.curBlock))
				{
					break;
				}
				eatBuildingsList = new List<buildingCtrl> ();
				m_buficonTrickInfo = null;
				foreach(buildingCtrl mgBuilding in roleBase.curActRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == roleBase.curActRole.curBlock.buildingCtrlOnBlk.info.type)
					{
						m_effectBuilding = mgBuilding;
						specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					}
				}
                globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
                setOccurTip(trick.serNum, roleBase.curActRole.curBlock.buildingCtrlOnBlk.info.type);
				playBuildingEffect(eatBuildingsList);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1010://市場區隔策略
			if(m_effectBuilding == null)
			{
				// A role with no trade buildings at all is refused before any type is chosen.
				if(roleBase.curActRole.ownStoreCnts == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有任何產業建物，街頭宣傳活動卡片沒有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
					break;
				}
				// Picks the type the role owns the most of. It starts from CATERING and scans from
				// SERVICE up to, but not including, SPEC. Only a strictly higher count replaces
				// the pick, so ties go to the earlier type: counts of CATERING 2, SERVICE 3 and a
				// later type 3 give SERVICE.
				BUILDING_TYPE bdType = BUILDING_TYPE.CATERING;
				int storeMaxCnt = roleBase.curActRole.eachBuildingCntsInType[(int)bdType];
                for (BUILDING_TYPE bdT = BUILDING_TYPE.SERVICE; bdT < BUILDING_TYPE.SPEC; bdT++)
				{
					if(roleBase.curActRole.eachBuildingCntsInType[(int)bdT] > storeMaxCnt)
					{
						bdType = bdT;
						storeMaxCnt = roleBase.curActRole.eachBuildingCntsInType[(int)bdType];
					}
				}
                
				eatBuildingsList = new List<buildingCtrl> ();
				m_buficonTrickInfo = null;
				foreach(buildingCtrl mgBuilding in roleBase.curActRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == bdType)
					{
						m_effectBuilding = mgBuilding;
						specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					}
				}
				if(eatBuildingsList.Count > 0)
				{
                    globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
					playBuildingEffect(eatBuildingsList);
					setOccurTip(trick.serNum, bdType);
				}
				else
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有任何產業建物，街頭宣傳活動卡片沒有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1011://搶救收容所
			// 1011 has no lasting part: it adds bufNum popularity to the acting role's tile at
			// once and moves on.
			globalObject.Instance.playSnd(GAME_SOUND.POPULAR_ADD);
			roleBase.curActRole.curBlock.addPopular(trick.bufNum);
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(trick.tipInfo1, 1.6f);
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
			break;
		case 1012://捐款
			if(m_effectBuilding == null)
			{
				// Every role in allRolesArr, the acting one included, pays 500 before the building
				// check, so the cash is taken even when no building gets the buff.
				foreach(roleBase rb in globalObject.Instance.mainGameLogic.allRolesArr)
				{
					globalObject.Instance.mainGameLogic.roleCashAdd(rb,-500);
				}
				if(roleBase.curActRole.ownStoreCnts == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有任何產業建物，捐款500後沒有任何助益", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
					break;
				}
				eatBuildingsList = new List<buildingCtrl> ();
				m_buficonTrickInfo = null;
				foreach(buildingCtrl mgBuilding in roleBase.curActRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == BUILDING_TYPE.SPEC)
					{
						continue;
					}
					m_effectBuilding = mgBuilding;
					specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
				}
                globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
                playBuildingEffect(eatBuildingsList);
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1013://專攻局部市場
			if(m_effectBuilding == null)
			{
				if(!checkTileLeagel(roleBase.curActRole.curBlock))
				{
					break;
				}
				// 1013 first pass: with no roll yet, a throw is requested, and onTrickCardDiceStop
				// re-enters with the result.
				if(m_dicePt == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("擲骰子決定所在地的建物收益增加%", 1.7f);
					globalObject.Instance.mainGameLogic.cardDelayThrowDice(new dice.diceStopDelegate(onTrickCardDiceStop));
				}
				else
				{
					// The roll becomes the buff amount on this trick instance before
					// specBuildingBufLogic copies it onto the building. A roll of 4 gives bufNum
					// 4, which the tip shows as 4%.
					trick.bufNum = m_dicePt;
					eatBuildingsList = new List<buildingCtrl> ();
					m_effectBuilding = roleBase.curActRole.curBlock.buildingCtrlOnBlk;
					m_buficonTrickInfo = null;
					specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
                    globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
					playBuildingEffect(eatBuildingsList);
                    setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
				}
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1014://營造企業形象
			// Only a real play is refused for a role with no trade buildings; replays skip this
			// test.
			if(isFirstTime && roleBase.curActRole.ownStoreCnts == 0)
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有任何產業建物，營造企業形象卡片沒有作用", 1.6f);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				break;
			}
			if(m_effectBuilding == null)
			{
				// Builds a format string with one numbered slot per chosen building and collects
				// the building names in concatenate; the tip fills the slots in order.
				string occurTipInfo = "手上的";
				int cnt = 0;
				ArrayList concatenate = new ArrayList();
				eatBuildingsList = new List<buildingCtrl> ();
				List<buildingCtrl> roleOwnBuildingList = new List<buildingCtrl> ();
				m_buficonTrickInfo = null;
				roleOwnBuildingList.AddRange(roleBase.curActRole.ownBuildingsArr);
				// The list is shuffled before each type, so the first match, and therefore the one
				// building buffed for that type, is random.
				utilityFunc.randomObjecArrayList<buildingCtrl>(ref roleOwnBuildingList, 0);
				// For each type from CATERING up to, but not including, SPEC, only the first owned
				// building of that type gets the buff. For example, owning two catering buildings
				// and one service building buffs one random catering building and the service one,
				// filling slots {0} and {1}.
				for(BUILDING_TYPE bdType = BUILDING_TYPE.CATERING; bdType < BUILDING_TYPE.SPEC; bdType++)
				{
					foreach(buildingCtrl mgBuilding in roleOwnBuildingList)
					{
						if(mgBuilding.info.type == bdType)
						{
							m_effectBuilding = mgBuilding;
							concatenate.Add(mgBuilding.nameShowOut);
							if(cnt == 0)
							{
								occurTipInfo += "{" + cnt + "}";
							}
							else
							{
								occurTipInfo += "、{" + cnt + "}";
							}
							cnt++;
							specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
							break;
						}
					}
					utilityFunc.randomObjecArrayList<buildingCtrl>(ref roleOwnBuildingList, 0);
				}
				occurTipInfo += "收益率增加了2%";
                globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(occurTipInfo, concatenate, 1.6f);
				playBuildingEffect(eatBuildingsList);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1015://讀書明理
			if(m_effectBuilding == null)
			{
				if(!addBufOnCurrentSelfBuilding(isFirstTime, trick))
				{
					break;
				}
				// After the buff, one random effect with a negative bufNum on this building is
				// removed along with its icon; if there is none, nothing more happens.
				List<int> removeBdBuffList = new List<int>();
				foreach(KeyValuePair<int, trickCardInfo> bdgTrickSet in m_effectBuilding.trickEffects)
				{
					if(bdgTrickSet.Value.bufNum < 0)
					{
						removeBdBuffList.Add(bdgTrickSet.Key);
					}
				}
				if(removeBdBuffList.Count > 0)
				{
					utilityFunc.randomIntList(ref removeBdBuffList);
					m_effectBuilding.removeBufficon(removeBdBuffList[0]);
					m_effectBuilding.trickEffects.Remove(removeBdBuffList[0]);
				}
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1016://善用員工福利
			if(m_effectBuilding == null)
			{
				if(!checkTileLeagel(roleBase.curActRole.curBlock))
				{
					break;
				}
				m_buficonTrickInfo = null;
				eatBuildingsList = new List<buildingCtrl> ();
				foreach(buildingCtrl mgBuilding in roleBase.curActRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == roleBase.curActRole.curBlock.buildingCtrlOnBlk.info.type)
					{
						m_effectBuilding = mgBuilding;
						specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					}
				}
                globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
                playBuildingEffect(eatBuildingsList);
                setOccurTip(trick.serNum, roleBase.curActRole.curBlock.buildingCtrlOnBlk.info.type);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1017://推陳出新
			if(m_effectBuilding == null)
			{
                if (!addBufOnCurrentSelfBuilding(isFirstTime, trick))
                {
                    break;
                }
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				// On replay, 1017 adds 2 popularity to the building's tile every round the effect
				// stands and then reapplies the buff; 1018 adds 1 and 1020 takes away 1 in the
				// same way.
				m_effectBuilding.blockOn.addPopular(2);
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1018://社區總動員
			if(m_effectBuilding == null)
			{
				if(!addBufOnCurrentSelfBuilding(isFirstTime, trick))
                {
                    break;
                }
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				m_effectBuilding.blockOn.addPopular(1);
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1019://公益雞尾酒會(一般)
			if(m_effectBuilding == null)
			{
				if(!addBufOnCurrentSelfBuilding(isFirstTime, trick))
                {
                    break;
                }
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1020://勞工罷工計畫
			if(m_effectBuilding == null)
			{
				if(!addBufOnCurrentSelfBuilding(isFirstTime, trick))
                {
                    break;
                }
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				m_effectBuilding.blockOn.addPopular(-1);
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1021://街頭夾報
			if(m_effectBuilding == null)
			{
				if(!addBufOnCurrentSelfBuilding(isFirstTime, trick))
                {
                    break;
                }
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1022://教育訓練
			if(m_effectBuilding == null)
			{
				if(!addBufOnCurrentSelfBuilding(isFirstTime, trick))
                {
                    break;
                }
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		case 1023://做公益活動
			if(m_effectBuilding == null)
			{
				if(!addBufOnCurrentSelfBuilding(isFirstTime, trick))
                {
                    break;
                }
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
			}
			break;
		default:
			// An unknown manage serial applies nothing and returns to the role round.
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND);
			break;
		}
	}

	/// <summary>
	/// Attack cards act on the other role. Most cases first check the target's defences through
	/// checkAndRunDefenceCardLogic and stop when it returns true. Lasting effects are stored on the
	/// role or on its buildings, where later replays find them.
	/// </summary>
	private void runAttackCardLogic(trickCardInfo trick, bool isFirstTime = false)
	{
		roleBase roleUseCard = globalObject.Instance.mainGameLogic.roleWhoUseCard;
		// A null target after runCurTrickLogic means the user's otherRole; replays and card 3009
		// set the target before calling.
		if(m_effectRole == null)
		{
			m_effectRole = roleUseCard.otherRole;
		}
        // A kidnapped target makes the listed attacks do nothing, without a tip.
        if (m_effectRole.isKidnapped && m_roleKidnappedCardNoUseList.Contains(trick.serNum))
        {
            globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND);
            return;
        }
		ArrayList concatenate = null;
		List<buildingCtrl> eatBuildingsList = null;
		switch(trick.serNum)
		{
		case 2001://心臟病發作
			if(isFirstTime)
			{
				// A true result means a defence card took over the step, so the attack stops here.
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				setOccurTip(trick.serNum);
				addTrickEffectOnRole(trick,true);
				// Cash is set to 0 so that cardUseOnRole does not reuse an amount left over from
				// an earlier card.
				m_cashPayByTrickCard = 0;
				globalObject.Instance.mainGameLogic.cardUseOnRole();
			}
			break;
		case 2002://無預警魔術方塊攻擊
		case 2003://無預警骨牌攻擊
			if(isFirstTime)
			{
				if(m_effectRole.ownStoreCnts == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("對方手上沒有任何產業建物，卡片將不會有作用", 1.2f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
					break;
				}
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				BUILDING_TYPE bdType = BUILDING_TYPE.CATERING;
				List<int> canAttackType = new List<int> ();
				// Collects the building type indexes 1 to 4 of which the target owns at least one,
				// shuffles them and takes the first, so one random owned type is hit. Every target
				// building of that type gets the effect.
				for(int i = 1; i <= 4; i++)
				{
					if(m_effectRole.eachBuildingCntsInType[i] > 0)
					{
						canAttackType.Add(i);
					}
				}
				utilityFunc.randomIntList(ref canAttackType);
				bdType = (BUILDING_TYPE)canAttackType[0];
				eatBuildingsList = new List<buildingCtrl> ();
				m_buficonTrickInfo = null;
				foreach(buildingCtrl mgBuilding in m_effectRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == bdType)
					{
						m_effectBuilding = mgBuilding;
						specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					}
				}
                
                globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(m_effectRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
                setOccurTip(trick.serNum, bdType);
				playBuildingEffect(eatBuildingsList);
			}
			else
			{
				// Replay for one target building; the list argument stays null because the replay
				// path does not use it.
				specBuildingBufLogic(isFirstTime, trick);
			}
			break;
		case 2004://破壞蟑螂攻擊
			if(isFirstTime)
			{
				if(m_effectRole.ownStoreCnts == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("對方手上沒有任何產業建物，卡片將不會有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
					break;
				}
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				m_buficonTrickInfo = null;
				eatBuildingsList = new List<buildingCtrl> ();
				foreach(buildingCtrl mgBuilding in m_effectRole.ownBuildingsArr)
				{
					if(mgBuilding.info.type == BUILDING_TYPE.SPEC)
					{
						continue;
					}
					m_effectBuilding = mgBuilding;
					specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
				}
                globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(m_effectRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
                playBuildingEffect(eatBuildingsList);
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick);
			}
			break;
		case 2005://趕工程進度
			// 2005 is refused on a resting target. On success, the target's move-lock and trap
			// effects are removed before it is set to rest for one round.
			if(m_effectRole.restTimes > 0)
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("對方坐牢或休息中，卡片將不會有作用",1.6f);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				break;
			}
			if(checkAndRunDefenceCardLogic(trick.serNum))
			{
				break;
			}
			if(m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE))
			{
				removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE);
			}
			if(m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY))
			{
				removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY);
			}
			// restPassTimes 0 together with isFirstRoundRest true starts a fresh rest count.
			m_effectRole.restTimes = 1;
			m_effectRole.restPassTimes = 0;
			m_effectRole.isFirstRoundRest = true;
			m_cashPayByTrickCard = 0;
			globalObject.Instance.mainGameLogic.cardUseOnRole();
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			break;
		case 2006://違章建物投訴
			if(isFirstTime)
			{
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				addTrickEffectOnRole(trick,true);
				m_cashPayByTrickCard = 0;
				globalObject.Instance.mainGameLogic.cardUseOnRole();
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			break;
		case 2007://行政拖延
			// On every pass, real or replay, a resting target loses this effect, so a 2007 ends
			// early once the target rests. The tip is shown only on a real play.
			if(m_effectRole.restTimes > 0)
			{
				removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE);
				if(isFirstTime)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("對方坐牢或休息中，卡片將不會有作用",1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
				break;
			}
			// 2007 cannot land while the trap effect holds the target.
			if(m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY))
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("對方受到捕獸夾作用中，卡片將不會有作用",1.6f);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				break;
			}
			if(isFirstTime)
			{
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				addTrickEffectOnRole(trick,true);
				m_cashPayByTrickCard = 0;
				globalObject.Instance.mainGameLogic.cardUseOnRole();
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			break;
		case 2008://捕獸夾
			if(m_effectRole.restTimes > 0)
			{
				removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY);
				if(isFirstTime)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("對方坐牢或休息中，卡片將不會有作用",1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
				break;
			}
			if(isFirstTime)
			{
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				// A trap replaces any move-lock, so these two cards never leave both effects on
				// the target together.
				if(m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE))
				{
					removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE);
				}
				addTrickEffectOnRole(trick,true);
				m_cashPayByTrickCard = 0;
				globalObject.Instance.mainGameLogic.cardUseOnRole();
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			break;
		case 2009://合併行動
			if(checkAndRunDefenceCardLogic(trick.serNum))
			{
				break;
			}
			// The fee depends on the rankInGame order and the target's cash. With the target's
			// rankInGame below the user's, cash of 20000 or more gives 3600, 10000 to 19999 gives
			// 2400, and less gives 1200; otherwise the fee is 600. The amount must be set before
			// setOccurTip, which prints it.
			if(m_effectRole.rankInGame < roleUseCard.rankInGame)
			{
				if(m_effectRole.cash >= 20000)
				{
					m_cashPayByTrickCard = 3600;
				}
				else if(m_effectRole.cash >= 10000)
				{
					m_cashPayByTrickCard = 2400;
				}
				else
				{
					m_cashPayByTrickCard = 1200;
				}
			}
			else
			{
				m_cashPayByTrickCard = 600;
			}
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			globalObject.Instance.mainGameLogic.cardUseOnRole();
			break;
		case 2010://告小狀
			if(checkAndRunDefenceCardLogic(trick.serNum))
			{
				break;
			}
			if(m_dicePt == 0)
			{
				m_effectRole.cameraFocusOn();
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("擲骰子決定對方須付出官司費金額", 1.7f);
				globalObject.Instance.mainGameLogic.cardDelayThrowDice(new dice.diceStopDelegate(onTrickCardDiceStop));
			}
			else
			{
				// The fee is the roll times 100, so a roll of 5 costs 500.
				m_cashPayByTrickCard = m_dicePt * 100;
				globalObject.Instance.mainGameLogic.cardUseOnRole();
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			break;
		case 2011://這是我的主場
			if(checkAndRunDefenceCardLogic(trick.serNum))
			{
				break;
			}
			if(roleUseCard.roleType == ROLE_TYPE.ENEMY)
			{
				// The fee is the user's rank times 40, so rank 10 gives 400; enemies use the
				// stage's enemyRank.
				m_cashPayByTrickCard = globalObject.Instance.mapStageInfo.enemyRank * 40;
			}
			else
			{
				m_cashPayByTrickCard = globalObject.Instance.plInfo.rank * 40;
			}
			globalObject.Instance.mainGameLogic.cardUseOnRole();
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			break;
		case 2012://妨礙名聲
			if(isFirstTime)
			{
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				addTrickEffectOnRole(trick,true);
                m_cashPayByTrickCard = 0;
				globalObject.Instance.mainGameLogic.cardUseOnRole();
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			break;
		case 2013://惡意拆除
			if(isFirstTime)
			{
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				eatBuildingsList = new List<buildingCtrl> ();
				foreach(buildingCtrl bdCtrl in m_effectRole.ownBuildingsArr)
				{
					if(bdCtrl.info.type == BUILDING_TYPE.SPEC)
					{
						continue;
					}
					// Only non-special buildings with curLevel above 0 can be degraded.
					if(bdCtrl.curLevel <= 0)
					{
						continue;
					}
					eatBuildingsList.Add(bdCtrl);
				}
				if(eatBuildingsList.Count > 0)
				{
					// A random building from these is degraded and then gets the card's building
					// effect through a fresh list.
					utilityFunc.randomObjecArrayList<buildingCtrl>(ref eatBuildingsList, 0);
					m_effectBuilding = eatBuildingsList[0];
					m_effectBuilding.blockOn.degradeBuilding();
					eatBuildingsList = new List<buildingCtrl> ();
					specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					playBuildingEffect(eatBuildingsList);
                    setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
				}
				else
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("對方的建物皆無擴建等級，卡片沒有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
			}
			break;
		case 2014://動用公關做施壓
			if(isFirstTime)
			{
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				addTrickEffectOnRole(trick,true);
				m_cashPayByTrickCard = 0;
				globalObject.Instance.mainGameLogic.cardUseOnRole();
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			break;
		case 2015://車禍意外
			if(m_effectRole.restTimes > 0)
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("對方坐牢或休息中，卡片將不會有作用",1.6f);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				break;
			}
			if(m_dicePt == 0)
			{
				m_effectRole.cameraFocusOn();
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("擲骰子決定製造假車禍是否成功", 1.7f);
				globalObject.Instance.mainGameLogic.cardDelayThrowDice(new dice.diceStopDelegate(onTrickCardDiceStop));
			}
			else
			{
				// Outcomes by roll: above 4, the target rests one round at the start tile; 3 or 4,
				// the target pays 600; 2 or less, the user is jailed for one round. Each outcome
				// runs the defence check against the role it hits.
				if (m_dicePt > 4)
				{
					if (checkAndRunDefenceCardLogic(trick.serNum))
					{
						break;
					}
					if (m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE))
					{
						removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE);
					}
					if (m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY))
					{
						removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY);
					}
					m_effectRole.restTimes = 1;
					m_effectRole.restPassTimes = 0;
					m_effectRole.isFirstRoundRest = true;
					m_effectRole.driectMoveRoleTo(BLOCK_TYPE.BT_START,true);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("造成交通事故，使{0}休息1回合", m_effectRole.nickname, 1.6f);
				}
				else if (m_dicePt > 2)
				{
					if (checkAndRunDefenceCardLogic(trick.serNum))
					{
						break;
					}
					m_cashPayByTrickCard = 600;
					globalObject.Instance.mainGameLogic.cardUseOnRole();
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("造成交通事故，須賠償{0}600", roleUseCard.nickname, 1.6f);
				}
				else
				{
					// The target is switched to the user before the defence check, so the user's
					// own defence cards are tested against the low roll.
					m_effectRole = roleUseCard;
					m_effectRole.cameraFocusOn();
					if (checkAndRunDefenceCardLogic(trick.serNum))
					{
						break;
					}
					if (m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE))
					{
						removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE);
					}
					if (m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY))
					{
						removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY);
					}
					m_effectRole.restTimes = 1;
					m_effectRole.restPassTimes = 0;
					m_effectRole.isFirstRoundRest = true;
					m_effectRole.isInJail = true;
					m_effectRole.driectMoveRoleTo(BLOCK_TYPE.BT_JAIL,true);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("蓄意行為被抓包，{0}被送去監牢蹲1回合", roleUseCard.nickname, 1.6f);
				}
			}
			break;
		case 2016://罷工趣
			if(m_effectBuilding == null)
			{
				// The building on the user's tile must belong to the otherRole and must not be
				// SPEC; on success only that building is struck.
				if(roleUseCard.curBlock.owner != roleUseCard.otherRole || roleUseCard.curBlock.buildingCtrlOnBlk == null)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地建物並非對方建物，卡片將不會有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
					break;
				}
				if(roleUseCard.curBlock.buildingCtrlOnBlk.info.type == BUILDING_TYPE.SPEC)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地建物並非產業建物，卡片將不會有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
					break;
				}
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				eatBuildingsList = new List<buildingCtrl> ();
				m_buficonTrickInfo = null;
				m_effectBuilding = roleUseCard.curBlock.buildingCtrlOnBlk;
				specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
				playBuildingEffect(eatBuildingsList);
                globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleUseCard.otherRole, ICON_TYPE.TRICK, m_buficonTrickInfo);
				setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			else
			{
				specBuildingBufLogic(isFirstTime, trick);
			}
			break;
		case 2017://破壞活動
			if(m_effectBuilding == null)
			{
                // 2017 needs a building on a tile the user does not own. It removes one random
                // positive effect there; with none to remove, it moves on without a tip.
                if(roleUseCard.curBlock.owner == roleUseCard || roleUseCard.curBlock.buildingCtrlOnBlk == null)
                {
                    globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地建物並非對方建物，卡片將不會有作用", 1.6f);
                    globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
                    break;
                }
                if(roleUseCard.curBlock.buildingCtrlOnBlk.info.type == BUILDING_TYPE.SPEC)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地建物並非產業建物，卡片將不會有作用", 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
					break;
				}
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				m_effectBuilding = roleUseCard.curBlock.buildingCtrlOnBlk;
				List<int> removeBdBuffList = new List<int>();
				foreach(KeyValuePair<int, trickCardInfo> bdgTrickSet in m_effectBuilding.trickEffects)
				{
					if(bdgTrickSet.Value.bufNum > 0)
					{
						removeBdBuffList.Add(bdgTrickSet.Key);
					}
				}
				if(removeBdBuffList.Count > 0)
				{
					utilityFunc.randomIntList(ref removeBdBuffList);
					m_effectBuilding.removeBufficon(removeBdBuffList[0]);
					m_effectBuilding.trickEffects.Remove(removeBdBuffList[0]);
					eatBuildingsList = new List<buildingCtrl> ();
					specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
					playBuildingEffect(eatBuildingsList);
					setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
				}
				else
				{
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND);
				}
			}
			break;
		case 2018://黑函攻擊
			if(m_dicePt == 0)
			{
				m_effectRole.cameraFocusOn();
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("擲骰子決定黑函攻擊是否奏效", 1.7f);
				globalObject.Instance.mainGameLogic.cardDelayThrowDice(new dice.diceStopDelegate(onTrickCardDiceStop));
			}
			else
			{
				// Above 2, the target pays 1200; at 2 or less, the user becomes the target and
				// pays 500. Each outcome runs its own defence check.
				if(m_dicePt > 2)
				{
					if(checkAndRunDefenceCardLogic(trick.serNum))
					{
						break;
					}
					m_cashPayByTrickCard = 1200;
					globalObject.Instance.mainGameLogic.cardUseOnRole();
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("{0}迫於黑函的壓力，付了贖金1200", m_effectRole.nickname, 1.6f);
				}
				else
				{
					m_effectRole = roleUseCard;
					if(checkAndRunDefenceCardLogic(trick.serNum))
					{
						break;
					}
					m_cashPayByTrickCard = 500;
					globalObject.Instance.mainGameLogic.cardUseOnRole();
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("{0}的黑函被查出來源，反而得付出罰金500", m_effectRole.nickname, 1.6f);
				}
			}
			break;
		case 2019://暗殺行為
			if(m_effectRole.restTimes > 0)
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("對方坐牢或休息中，卡片將不會有作用", 1.6f);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				break;
			}
			if(m_dicePt == 0)
			{
				m_effectRole.cameraFocusOn();
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("擲骰子決定殺手任務是否執行成功", 1.7f);
				globalObject.Instance.mainGameLogic.cardDelayThrowDice(new dice.diceStopDelegate(onTrickCardDiceStop));
			}
			else
			{
				// Below 4, the target rests at the start tile for as many rounds as the roll, so a
				// roll of 2 means 2 rounds; 4 or more fails.
				if(m_dicePt < 4)
				{
					if(checkAndRunDefenceCardLogic(trick.serNum))
					{
						break;
					}
					if(m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE))
					{
						removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE);
					}
					if(m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY))
					{
						removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY);
					}
					m_effectRole.restTimes = m_dicePt;
					m_effectRole.restPassTimes = 0;
					m_effectRole.isFirstRoundRest = true;
					m_effectRole.driectMoveRoleTo(BLOCK_TYPE.BT_START,true);

					concatenate = new ArrayList();
					concatenate.Add(m_effectRole.nickname);
					concatenate.Add(m_effectRole.restTimes.ToString());
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("殺手成功達成任務，送{0}回起點休息{1}回合", concatenate, 1.6f);
				}
				else
				{
					roleUseCard.cameraFocusOn();
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("殺手任務失敗，什麼事也沒發生…",1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
			}
			break;
		case 2020://告發
			if(m_effectRole.restTimes > 0)
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("對方坐牢或休息中，卡片將不會有作用", 1.6f);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				break;
			}
			if(m_dicePt == 0)
			{
				m_effectRole.cameraFocusOn();
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("擲骰子決定告發單是否有作用", 1.7f);
				globalObject.Instance.mainGameLogic.cardDelayThrowDice(new dice.diceStopDelegate(onTrickCardDiceStop));
			}
			else
			{
				// Below 5, the target is jailed for 2 rounds; 5 or more fails.
				if(m_dicePt < 5)
				{
					if(checkAndRunDefenceCardLogic(trick.serNum))
					{
						break;
					}
					if(m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE))
					{
						removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_CANT_BE_MOVE);
					}
					if(m_effectRole.trickEffects.ContainsKey(TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY))
					{
						removeRoleTrickEffect(m_effectRole, TRICK_EFFECT_TYPE.ROLE_KIPPING_NOMONEY);
					}
					m_effectRole.restTimes = 2;
					m_effectRole.restPassTimes = 0;
					m_effectRole.isFirstRoundRest = true;
					m_cashPayByTrickCard = 0;
					globalObject.Instance.mainGameLogic.cardUseOnRole();
					m_effectRole.isInJail = true;
					m_effectRole.driectMoveRoleTo(BLOCK_TYPE.BT_JAIL,true);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("告發成功，送{0}去坐牢2回合", m_effectRole.nickname, 1.6f);
				}
				else
				{
					roleUseCard.cameraFocusOn();
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("告發失敗，{0}逃過了一劫", m_effectRole.nickname, 1.6f);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
				}
			}
			break;
		case 2021://取消營業執照
			if(m_effectBuilding == null)
			{
                if(roleUseCard.curBlock.owner == roleUseCard || roleUseCard.curBlock.buildingCtrlOnBlk == null)
                {
                    globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地建物並非對方建物，卡片將不會有作用", 1.6f);
                    globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
                    break;
                }
                if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
				utilityFunc.mainCameraFocusOn(roleUseCard.transform);
				// The building on the user's tile is destroyed outright, and delayTimer is set 0.6
				// seconds ahead.
				roleUseCard.curBlock.destroyBuilding();
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND);
				globalObject.Instance.mainGameLogic.delayTimer = Time.time + 0.6f;
			}
			break;
		case 2022://聽證會
			if(isFirstTime)
			{
				if(checkAndRunDefenceCardLogic(trick.serNum))
				{
					break;
				}
				addTrickEffectOnRole(trick,true);
				m_cashPayByTrickCard = 0;
				globalObject.Instance.mainGameLogic.cardUseOnRole();
                setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			}
			break;
		case 2023://二重攻擊
			// Resets the count of attack cards picked and allows two attack cards to be picked.
			roleUseCard.atkCardSelectCnts = 0;
			roleUseCard.canSelect2AtkCards = true;
            globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleBase.curActRole, ICON_TYPE.TRICK, trick);
			setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			break;
        case 2024://公權力不彰
            // Only a normal tile qualifies; the start and jail tiles are refused.
            if (roleUseCard.curBlock.blockType != BLOCK_TYPE.BT_NORMAL)
            {
                globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地為起點或是監獄，卡片將不會有作用", 1.6f);
                globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 1.7f);
                break;
            }
            if (checkAndRunDefenceCardLogic(trick.serNum))
            {
                break;
            }
            m_curPlayEffectItemList = new ArrayList();
            effectType = trickCardLogic.EFFECT_TYPE.EFFECT_BUILDING_DESTROY;
            // Every building on the user's street is queued for the destroy effect, whoever owns
            // it. An owner not yet marked isIndemnity is marked when it holds a card whose serial
            // is SNO_REBUY.
            foreach(tileBlock tile in tileBlock.streetsContainer[roleUseCard.curBlock.atStreet])
            {
                // Unity's Object bool test is false both for null and for destroyed components.
                if(!tile.buildingCtrlOnBlk)
                {
                    continue;
                }
                m_curPlayEffectItemList.Add(tile.buildingCtrlOnBlk);
                if(!tile.owner.isIndemnity)
                {
                    foreach (card c in tile.owner.cardsOwn)
                    {
                        if (c.trickCardInfo != null && c.trickCardInfo.serNum == TRICK_EFFECT_TYPE.SNO_REBUY)
                        {
                            tile.owner.isIndemnity = true;
                            break;
                        }
                    }
                }
            }
            // effectType was set to EFFECT_BUILDING_DESTROY above for the game logic to read
            // alongside curPlayEffectItemList.
            globalObject.Instance.mainGameLogic.onCardEffctItems(CARD_TYPE.TRICK);
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
            break;
		default:
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND);
			break;
		}
	}

	/// <summary>
	/// Move cards change the user's movement: position, dice count, step lock or dice multiplier.
	/// None of them checks the target's defences.
	/// </summary>
	private void runMoveCardLogic(trickCardInfo trick)
	{
		roleBase roleUseCard = globalObject.Instance.mainGameLogic.roleWhoUseCard;
		switch(trick.serNum)
		{
		case 4001://飛機行李誤植
			globalObject.Instance.mainGameLogic.hidesystemMenuWg(false);
			// Range with int bounds excludes the upper bound, so any index of allTileList can be
			// picked.
			int randomBlk = Random.Range(0,tileBlock.allTileList.Count);
			Transform moveToBlk = tileBlock.allTileList[randomBlk];
            globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.GAME_STEP_MAX);
			roleUseCard.driectMoveRoleTo(BLOCK_TYPE.BT_NORMAL, false, moveToBlk.GetComponent<tileBlock>());
			break;
		case 4002://道路施工改道
			globalObject.Instance.mainGameLogic.hidesystemMenuWg(false);
            globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.GAME_STEP_MAX);
			roleUseCard.driectMoveRoleTo(BLOCK_TYPE.BT_START, false);
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			break;
		case 4003://啟動機車速度
			// 4003 and 4004 set how many dice the user throws.
			roleUseCard.specDiceCnts = 3;
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 0f);
			break;
		case 4004://啟動休旅車速度
			roleUseCard.specDiceCnts = 4;
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 0f);
			break;
		case 4005://車輪被綁鐵塊1步
			// 4005 to 4010 lock the step count to 1 through 6; 4011 sets it to 0.
			lockFootStep(1);
			break;
		case 4006://車輪被綁鐵塊2步
			lockFootStep(2);
			break;
		case 4007://車輪被綁鐵塊3步
			lockFootStep(3);
			break;
		case 4008://車輪被綁鐵塊4步
			lockFootStep(4);
			break;
		case 4009://車輪被綁鐵塊5步
			lockFootStep(5);
			break;
		case 4010://車輪被綁鐵塊6步
			lockFootStep(6);
			break;
		case 4011://車輪被鬆開
			lockFootStep(0);
			break;
		case 4012://部分區域車速管制
			globalObject.Instance.mainGameLogic.hidesystemMenuWg(false);
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			globalObject.Instance.mainGameLogic.showSmallMap(1);
			globalObject.Instance.mainGameLogic.showHandCards(false);
            globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.GAME_STEP_MAX);
			break;
		case 4013://速度增加強化協定
			globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleUseCard, ICON_TYPE.TRICK, trick);
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			// 4013 sets specDiceMutiple to 2 and 4014 sets it to 0.5, and both add a buff icon on
			// the user.
			roleUseCard.specDiceMutiple = 2f;
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 0f);
			break;
		case 4014://速度減緩警示作用
			globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(roleUseCard, ICON_TYPE.TRICK, trick);
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			roleUseCard.specDiceMutiple = 0.5f;
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 0f);
			break;
		default:
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 0f);
			break;
		}
	}

	/// <summary>
	/// Special cards mostly give the user skill points, cash or cards at once. waitTime delays the
	/// next step by 0.6 seconds when the user is not the leading role.
	/// </summary>
	private void runSpecialCardLogic(trickCardInfo trick, bool isFirstTime)
	{
		ArrayList concatenate;
		roleBase roleUseCard = globalObject.Instance.mainGameLogic.roleWhoUseCard;
		float waitTime = 0f;
		if(roleUseCard != globalObject.Instance.leadingRole)
		{
			waitTime = 0.6f;
		}
		switch(trick.serNum)
		{
		case 5001://班費結餘
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(trick.tipInfo1, roleUseCard.nickname, 1.7f);
			globalObject.Instance.mainGameLogic.roleSkillAdd(roleUseCard,20);
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND,waitTime);
			break;
		case 5002://公關基金
			// Range(2,7) gives 2 to 6, so the amount is 10 to 30 in steps of 5.
			int moneyWillUse = Random.Range(2,7) * 5;
            m_isShowTip = true;
			concatenate = new ArrayList();
			concatenate.Add(roleUseCard.nickname);
			concatenate.Add(moneyWillUse.ToString());
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(trick.tipInfo1, concatenate, 1.7f);
			globalObject.Instance.mainGameLogic.roleSkillAdd(roleUseCard,moneyWillUse);
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND,waitTime);
			break;
        case 5003:
            if(isFirstTime)
            {
                m_effectRole = roleUseCard;
                addTrickEffectOnRole(trick);
                globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(trick.tipInfo1, roleUseCard.nickname, 1.7f);
                globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, waitTime);
            }
            break;
        case 5004://不想營業了
            // Pays 1000 per card in the user's hand, counted before the hand is cleared: 3 cards
            // give 3000.
            int gethoney = roleUseCard.cardsOwn.Count * 1000;
            concatenate = new ArrayList() { roleUseCard.nickname, gethoney.ToString() };
            globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(trick.tipInfo1, concatenate, 1.7f);
            roleUseCard.cardsOwn.Clear();
            globalObject.Instance.mainGameLogic.arrangeCardsInHand(roleUseCard);
            globalObject.Instance.mainGameLogic.roleCashAdd(roleUseCard, gethoney);
            globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, waitTime);
            break;
        case 5005://頭家派!
            // Range(3,21) gives 3 to 20, so the amount is 300 to 2000 in steps of 100.
            int getRandomed = Random.Range (3, 21) * 100;
			concatenate = new ArrayList () { roleUseCard.nickname, getRandomed.ToString () };
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText (trick.tipInfo1, concatenate, 1.7f);
			globalObject.Instance.mainGameLogic.roleCashAdd (roleUseCard, getRandomed);
			globalObject.Instance.mainGameLogic.delaySetGameStep (gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, waitTime);
			break;
		case 5006://彼に何かを言え
			if (isFirstTime)
			{
				// Two draws in a row: the delegate is registered before the first randomGetCard,
				// and afterRoleGetCard then clears it and draws the second card.
				globalObject.Instance.mainGameLogic.afterRoleGetCard = new gameScnLogic.afterRoleGetCardDelegate (afterRoleGetCard);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText (trick.tipInfo1, roleUseCard.nickname, 1.4f);
				globalObject.Instance.mainGameLogic.randomGetCard (roleBase.curActRole, 1, TRICK_CARD_TYPE.NONE, 1);
			}
			break;
		default:
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND);
			break;
		}
	}

	/// <summary>
	/// Runs after a card draw, and only a getTimes of 1 starts the second draw. The delegate is
	/// cleared first so that the second draw does not trigger a third.
	/// </summary>
	private void afterRoleGetCard(int getTimes)
	{
		if (getTimes == 1)
		{
			globalObject.Instance.mainGameLogic.afterRoleGetCard = null;
			globalObject.Instance.mainGameLogic.randomGetCard (roleBase.curActRole, 1, TRICK_CARD_TYPE.NONE, 0);
		}
	}

	/// <summary>
	/// Tests whether the target of the current attack blocks it. It returns true when it did, and
	/// the caller then stops; false lets the attack go on. A standing 3007 on the target is checked
	/// first, then the defence cards in the target's hand, in order.
	/// </summary>
	private bool checkAndRunDefenceCardLogic(int atkCardSerNum)
	{
		//check this round wheter use defence type card already . if yes then no trigger
		if(globalObject.Instance.mainGameLogic.roleWhoUseCard.usedTypeFlagCheck(TRICK_CARD_TYPE.DEFENCE))
        {
            return false;
        }

		//check role effect card first 
		if(m_effectRole.trickEffects.ContainsKey(3007))	//防毒面具(一般)
		{
			// Against 2015 and 2018, a standing 3007 depends on the roll. When the target is the
			// user (the backfire branch), it blocks only on 2 or less; otherwise it blocks only on
			// 3 or more. Worked case: 2018 rolls 2, so the user becomes the target; 2 is not above
			// 2, so the card blocks and the user pays 300.
			bool triggerCard = false;
			if(isDefenceCardWork(3007, atkCardSerNum))
			{
				triggerCard = true;
				if(atkCardSerNum == 2015 || atkCardSerNum == 2018)
				{
					if(m_effectRole == globalObject.Instance.mainGameLogic.roleWhoUseCard)
					{
						if(m_dicePt > 2)
						{
							triggerCard = false;
						}
					}
					else
					{
						if(m_dicePt < 3)
						{
							triggerCard = false;
						}
					}
				}
				if(triggerCard)
				{
					m_effectRole.cameraFocusOn();
					m_effectRole.playCardEffectOn(1);
					globalObject.Instance.playSnd(GAME_SOUND.CARD_USESPECCARD);
                    setOccurTip(3007, BUILDING_TYPE.ALL);
					globalObject.Instance.mainGameLogic.situationTip.showTipText(1.6f, 0, true);
					globalObject.Instance.mainGameLogic.roleCashAdd(m_effectRole, -300);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND,2f);
					return true;
				}
			}
		}

		// These three are reset before the hand scan so that values from an earlier attack do not
		// carry over into this one.
		m_curDefenceCardSno = 0;
		globalObject.Instance.mainGameLogic.roleWhoUseCard.isStrikeBack = false;
		globalObject.Instance.mainGameLogic.roleWhoUseCard.returnBackSno = 0;
		foreach(card c in m_effectRole.cardsOwn)
		{
			// Only hand cards of DEFENCE type whose table covers the attack take part.
			if(c.trickCardInfo != null && c.trickCardInfo.type == TRICK_CARD_TYPE.DEFENCE)
			{
				if(isDefenceCardWork(c.trickCardInfo.serNum,atkCardSerNum))
				{
					bool isSelfDiceDefence = false;
					// Backfire case, where the user is hit by its own 2015 or 2018. Only 3004
					// against 2015, and 3005 or 3007 against either, may answer, and only with a
					// roll of 2 or less. Any other card is skipped, and a card that passes
					// bypasses the normal rules below.
					if(m_effectRole == globalObject.Instance.mainGameLogic.roleWhoUseCard)
					{
						if(atkCardSerNum == 2015 || atkCardSerNum == 2018)
						{
							switch(c.trickCardInfo.serNum)
							{
							case 3004:
								if(atkCardSerNum == 2015)
								{
									if(m_dicePt > 2)
									{
										continue;
									}
								}
								break;
							case 3005:
							case 3007:
								if(atkCardSerNum == 2015 || atkCardSerNum == 2018)
								{
									if(m_dicePt > 2)
									{
										continue;
									}
								}
								break;
							default:
								continue;
							}
							isSelfDiceDefence = true;
						}
					}

					if(!isSelfDiceDefence)
					{
						// Normal rules: 3001 only sets isInsurance, and scanning goes on. 3008 is
						// held as a strike-back if nothing is held yet, and scanning goes on. 3003
						// against 2015 needs a roll of 5 or more. 3005 and 3007 against 2015 or
						// 2018 need 3 or more.
						switch(c.trickCardInfo.serNum)
						{
						case 3001:
							m_effectRole.isInsurance = true;
							continue;
						case 3008:
							// If the scan ends with only 3008 held, the method returns false, and
							// the attack goes ahead with isStrikeBack and curDefenceCardSno left
							// set for the game logic.
							if(m_curDefenceCardSno == 0)
							{
								m_curDefenceCardSno = c.trickCardInfo.serNum;
								globalObject.Instance.mainGameLogic.roleWhoUseCard.isStrikeBack = true;
							}
							continue;
						case 3003:
							if(atkCardSerNum == 2015)
							{
								if(m_dicePt < 5)
								{
									continue;
								}
							}
							break;
						case 3005:
						case 3007:
							if(atkCardSerNum == 2015 || atkCardSerNum == 2018)
							{
								if(m_dicePt < 3)
								{
									continue;
								}
							}
							break;
						}
					}
					
					// The first card that reaches here wins; it replaces any held 3008 and clears
					// the strike-back flag. Example: a hand of 3001 then 3002 against 2010 marks
					// insurance first and then picks 3002.
					m_curDefenceCardSno = c.trickCardInfo.serNum; 
					globalObject.Instance.mainGameLogic.roleWhoUseCard.isStrikeBack = false;
					// For 3009, the attack serial is recorded on roleWhoUseCard; the 3009 case in
					// runDefenceCardLogic later reads it from roleWhoUseCard.otherRole.
					if(m_curDefenceCardSno == 3009)
					{
						globalObject.Instance.mainGameLogic.roleWhoUseCard.returnBackSno = atkCardSerNum;
					}
					// The step change goes through Unity's SendMessage, which calls setGameStep on
					// the game logic object; DontRequireReceiver prevents an error when no
					// receiver exists.
					globalObject.Instance.mainGameLogic.SendMessage("setGameStep",gameScnLogic.GAME_STEP.DEFENCE_CARD_USE_CAUSE_TRICK,SendMessageOptions.DontRequireReceiver);
					return true;
				}
			}
		}

		return false;

	}

	/// <summary>
	/// Runs when a defence card itself is played, which runCardLogicByType allows only on a real
	/// play.
	/// </summary>
	private void runDefenceCardLogic(trickCardInfo trick)
	{
		switch(trick.serNum)
		{
		case 3001://保險理賠單
			m_effectRole = globalObject.Instance.mainGameLogic.roleWhoUseCard;
			m_effectRole.cameraFocusOn();
			m_cashPayByTrickCard = 200;
			globalObject.Instance.mainGameLogic.cardUseOnRole();
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			break;
        case 3007:
            m_effectRole = globalObject.Instance.mainGameLogic.roleWhoUseCard;
            m_effectRole.cameraFocusOn();
            m_cashPayByTrickCard = 300;
            globalObject.Instance.mainGameLogic.cardUseOnRole();
            // When its effectRnds is above 0, 3007 also leaves a standing effect on the user,
            // which checkAndRunDefenceCardLogic checks before looking at the hand.
            addTrickEffectOnRole(trick);
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
            break;
        case 3008:
			m_effectRole = globalObject.Instance.mainGameLogic.roleWhoUseCard.otherRole;
			// 3008 makes the other role rest for one round.
			m_effectRole.restTimes = 1;
			m_effectRole.restPassTimes = 0;
			m_effectRole.isFirstRoundRest = true;
			m_cashPayByTrickCard = 0;
			globalObject.Instance.mainGameLogic.cardUseOnRole();
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			break;
		case 3009:
			m_effectRole = globalObject.Instance.mainGameLogic.roleWhoUseCard.otherRole;
			m_effectRole.cameraFocusOn();
			// Rebuilds the attack that the other role sent, from its returnBackSno, and runs it as
			// a real play against that role. runCurTrickLogic kept m_dicePt, so a dice attack
			// reuses its roll. The serial is cleared afterwards.
			m_curTrickCard = new trickCardInfo(getTrickCardInfo(m_effectRole.returnBackSno));
			runAttackCardLogic(m_curTrickCard,true);
			m_effectRole.returnBackSno = 0;
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			break;
		case 3010:
			// 3010 sets the target through the curEffectRole property, which writes m_effectRole.
			curEffectRole = globalObject.Instance.mainGameLogic.roleWhoUseCard;
			m_cashPayByTrickCard = 2000;
			globalObject.Instance.mainGameLogic.cardUseOnRole();
            setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			break;
		default:
			setOccurTip(trick.serNum, BUILDING_TYPE.ALL);
			// Other defence serials only show their tip. After 2 seconds they return to the role
			// round, or to the after-move step if the acting role has already moved.
			if(!roleBase.curActRole.isAfterMove)
			{
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND,2f);
			}
			else
			{
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE,2f);
			}
			break;
		}
	}

	/// <summary>
	/// Writes the step lock on the acting role, shows it and moves on at once. The display casts
	/// the value to uint, so it must not be negative.
	/// </summary>
	private void lockFootStep(int footStep)
	{
		roleBase.curActRole.stepLock = footStep;
        globalObject.Instance.mainGameLogic.showFootStepLeft(true, (uint)roleBase.curActRole.stepLock);
		globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND, 0f);
	}

	/// <summary>
	/// Dice callback for cards 1013, 2010, 2015, 2018, 2019 and 2020. A result of -1 asks for
	/// another throw with the same callback. Any other value is stored, and the current card runs
	/// again as a real play, this time taking its roll branch.
	/// </summary>
	private void onTrickCardDiceStop(int dicePt)
	{
		globalObject.Instance.mainGameLogic.finishDiceThrow();
		if(dicePt != -1)
		{
			m_dicePt = dicePt;
			runCardLogicByType(m_curTrickCard, true);
		}
		else
		{
			globalObject.Instance.mainGameLogic.throwDice(1, new dice.diceStopDelegate(onTrickCardDiceStop));
		}
	}

	/// <summary>
	/// Counts down the world effects once per round. passRnds always rises, but effectRnds falls
	/// only when it is between 1 and 99998, so values of 99999 or more, or 0 and below, never
	/// expire here. Example: 3 rounds left becomes 2, then 1, then 0 on the third call, which shows
	/// the end tip and removes the effect.
	/// </summary>
	private void roundPass()
	{
		// Removals are gathered and done after the loop, because a Dictionary cannot change while
		// it is being enumerated.
		List<int> removeBufSnoList = new List<int>();
		foreach(KeyValuePair<int, trickCardInfo> kvp in m_allEffectTrickCard)
		{
			kvp.Value.passRnds++;
			debugWG.outPut("[卡片]:" + kvp.Value.title + ",效果剩餘 " + kvp.Value.effectRnds.ToString() + " 回合");
			if(kvp.Value.effectRnds > 0 && kvp.Value.effectRnds < 99999)
			{
				if(--kvp.Value.effectRnds == 0)
				{
                    setEndTip(kvp.Value.serNum);
					removeBufSnoList.Add(kvp.Key);
				}
			}
			// The save is updated for every entry, including effects that reach 0 and are removed
			// below.
			m_trickSaveData[kvp.Key.ToString()] = kvp.Value.effectRnds.ToString() ;
			saveCurWorldTrickData();
		}

		foreach(int removeBufSno in removeBufSnoList)
		{
			// The icon leaves the game tip area before the entry leaves the map and the save.
			globalObject.Instance.mainGameLogic.removeBuffIcon(ICON_POSITION.GAME_TIP_BUF, ICON_TYPE.TRICK, removeBufSno);
			m_allEffectTrickCard.Remove(removeBufSno);
			m_trickSaveData.Remove(removeBufSno.ToString());
			saveCurWorldTrickData();
		}

		foreach(roleBase rb in globalObject.Instance.mainGameLogic.allRolesArr)
		{
			foreach(buildingCtrl bdCtrl in rb.ownBuildingsArr)
			{
				if(bdCtrl.info.type == BUILDING_TYPE.SPEC)
				{
					continue;
				}
				// Each building's own trick effects are checked per building by checkCardEffect.
				bdCtrl.checkCardEffect(CARD_TYPE.TRICK);
			}
		}
	}

	/// <summary>
	/// Returns every tile building to neutral trick profit (+0, x1, income on) so that the
	/// per-round replays can rebuild the sums from scratch. Without this reset, each round's += and
	/// *= would pile up; effects of x1.2 and x0.5 give x0.6 only because the product starts again
	/// from 1.
	/// </summary>
	private void clearAllBuildingTrickProfitBuf()
	{
		foreach(Transform tb in tileBlock.allTileList)
		{
			if(tb.GetComponent<tileBlock>().buildingCtrlOnBlk != null)
			{
				tb.GetComponent<tileBlock>().buildingCtrlOnBlk.trickProfitBuf = 0;
				tb.GetComponent<tileBlock>().buildingCtrlOnBlk.trickProfitMutiple = 1f;
				tb.GetComponent<tileBlock>().buildingCtrlOnBlk.isNoIncomeByTrick = false;
			}
		}
	}

	/// <summary>
	/// With buildings to show, it starts the combo effect and hands control to the game logic
	/// through onCardEffctItems. With none, or a null list, it moves straight on to the role round.
	/// </summary>
	private void playBuildingEffect(List<buildingCtrl> buildingsList)
	{
		if(buildingsList != null && buildingsList.Count > 0)
		{
			globalObject.Instance.mainGameLogic.addComboEffect(PROFIT_COMBO_FLAG.FLAG_MAX, buildingsList, 0);
			globalObject.Instance.mainGameLogic.onCardEffctItems(CARD_TYPE.TRICK);
		}
		else
		{
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.RUN_ROLE_ROUND,0f);
		}
	}

	/// <summary>
	/// Applies a card to the single building on the acting role's tile. It returns false after
	/// checkTileLeagel has already shown a tip and scheduled the next step; on true, the icon goes
	/// on the building's owner and the effect plays.
	/// </summary>
	private bool addBufOnCurrentSelfBuilding(bool isFirstTime, trickCardInfo trick)
	{
		if(!checkTileLeagel(roleBase.curActRole.curBlock))
		{
			return false;
		}
		m_effectBuilding = roleBase.curActRole.curBlock.buildingCtrlOnBlk;
		List<buildingCtrl> eatBuildingsList = new List<buildingCtrl> ();
		m_buficonTrickInfo = null;
		specBuildingBufLogic(isFirstTime, trick, eatBuildingsList);
        globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(m_effectBuilding.blockOn.owner, ICON_TYPE.TRICK, m_buficonTrickInfo);
		playBuildingEffect(eatBuildingsList);
		return true;
	}

	/// <summary>
	/// Stores a lasting effect on m_effectRole; a card with effectRnds of 0 or less leaves nothing.
	/// A new effect is stored as a copy and saved under trick plus the serial. A repeat adds its
	/// rounds to the stored one (2 left plus 3 gives 5), unless the card's rounds are 99999 or
	/// more, which never stack.
	/// </summary>
	private void addTrickEffectOnRole(trickCardInfo trick, bool isAddBufficon = true)
	{
		if(trick.effectRnds > 0)
		{
			if(!m_effectRole.trickEffects.ContainsKey(trick.serNum))
			{
				trickCardInfo roleEffect = new trickCardInfo(trick);
				m_effectRole.trickEffects.Add(trick.serNum, roleEffect);
				m_effectRole.setRoleSaveData("trick" + trick.serNum.ToString(), trick.effectRnds.ToString());
				if(isAddBufficon)
				{
					globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(m_effectRole, ICON_TYPE.TRICK, roleEffect);
				}
			}
			else
			{
				if(trick.effectRnds < 99999)
				{
					m_effectRole.trickEffects[trick.serNum].effectRnds += trick.effectRnds;
					m_effectRole.setRoleSaveData("trick" + trick.serNum.ToString(), m_effectRole.trickEffects[trick.serNum].effectRnds.ToString());
				}
			}
		}
	}

	/// <summary>
	/// Applies a card to m_effectBuilding. On a real play it marks the building's combo as good or
	/// bad and appends the building to buildingsList, which must not be null here; for a first copy
	/// it also applies bufNum, bufMutiple, the no-income flag for a zero multiplier and bufStackNum
	/// at once, while a repeat only adds rounds. On a replay it reads the building's stored copy,
	/// which must exist or the indexer throws, and adds its values to the sums that
	/// clearAllBuildingTrickProfitBuf reset.
	/// </summary>
	private void specBuildingBufLogic(bool isFirstTime, trickCardInfo trick, List<buildingCtrl> buildingsList = null)
	{
		trickCardInfo bufIcon = null;
		if(isFirstTime)
		{
			effectType = EFFECT_TYPE.EFFECT_BUILDING_BUF;
			// A positive bufNum or bufStackNum, or a multiplier above 1, counts as good.
			if(trick.bufNum > 0 || trick.bufMutiple > 1f || trick.bufStackNum > 0)
			{
				m_effectBuilding.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CHAINS);
			}
			else
			{
				m_effectBuilding.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CONTEND);
			}
			buildingsList.Add(m_effectBuilding);
			// Without a positive effectRnds, the building gets only the combo mark and the list
			// entry, with no stored effect.
			if(trick.effectRnds > 0)
			{
				if(!m_effectBuilding.trickEffects.ContainsKey(trick.serNum))
				{
					bufIcon = new trickCardInfo(trick);
					m_effectBuilding.trickEffects.Add(trick.serNum, bufIcon);
					m_effectBuilding.setBuildingSaveData("trick" + trick.serNum.ToString(), trick.effectRnds.ToString());
					m_effectBuilding.addBufficon<trickCardInfo>(bufIcon);
					if(m_effectBuilding.trickEffects[trick.serNum].bufNum != 0)
					{
						// bufNum adds to trickProfitBuf and bufMutiple multiplies
						// trickProfitMutiple, so effects of +3 and +2 give +5, and x1.5 followed
						// by x2 gives x3.
						m_effectBuilding.trickProfitBuf += m_effectBuilding.trickEffects[trick.serNum].bufNum;
					}
					if(m_effectBuilding.trickEffects[trick.serNum].bufMutiple != 1f)
					{
						m_effectBuilding.trickProfitMutiple *= m_effectBuilding.trickEffects[trick.serNum].bufMutiple;
					}
					if(m_effectBuilding.trickEffects[trick.serNum].bufMutiple == 0f)
					{
						m_effectBuilding.isNoIncomeByTrick = true;
					}
					if(m_effectBuilding.trickEffects[trick.serNum].bufStackNum > 0)
					{
						m_effectBuilding.addBaseProfit(trick.bufStackNum);
					}
				}
				else
				{
					// A repeat of a card below 99999 rounds adds its rounds and becomes the icon
					// candidate; its profit values are not applied again.
					if(trick.effectRnds < 99999)
					{
						m_effectBuilding.trickEffects[trick.serNum].effectRnds += trick.effectRnds;
						bufIcon = m_effectBuilding.trickEffects[trick.serNum];
						m_effectBuilding.setBuildingSaveData("trick" + trick.serNum.ToString(), m_effectBuilding.trickEffects[trick.serNum].effectRnds.ToString());
					}
				}

				// Keeps the instance with the most rounds left across the buildings of one play:
				// buildings left with 2 and 5 rounds keep the 5-round instance.
				if(bufIcon != null)
				{
					if(m_buficonTrickInfo == null)
					{
						m_buficonTrickInfo = bufIcon;
					}
					else
					{
						if(bufIcon.effectRnds > m_buficonTrickInfo.effectRnds)
						{
							m_buficonTrickInfo = bufIcon;
						}
					}
				}
			}
		}
		else
		{
			if(m_effectBuilding.trickEffects[trick.serNum].bufNum != 0)
			{
				m_effectBuilding.trickProfitBuf += m_effectBuilding.trickEffects[trick.serNum].bufNum;
				debugWG.outPut("[卡片] 建物:" + m_effectBuilding.gameObject.name + " " + m_effectBuilding.trickEffects[trick.serNum].title + "buf: " + m_effectBuilding.trickEffects[trick.serNum].bufNum.ToString() + ",final: " + m_effectBuilding.trickProfitBuf.ToString());
			}
			if(m_effectBuilding.trickEffects[trick.serNum].bufMutiple != 1f)
			{
				m_effectBuilding.trickProfitMutiple *= m_effectBuilding.trickEffects[trick.serNum].bufMutiple;
				debugWG.outPut("[卡片] 建物:" + m_effectBuilding.gameObject.name + " " + m_effectBuilding.trickEffects[trick.serNum].title + "buf mutiple: " + m_effectBuilding.trickEffects[trick.serNum].bufMutiple.ToString() + ",final: " + m_effectBuilding.trickProfitMutiple.ToString());
			}
			if(m_effectBuilding.trickEffects[trick.serNum].bufMutiple == 0f)
			{
				m_effectBuilding.isNoIncomeByTrick = true;
			}
			// On replay, base profit grows by bufStackNum only once the stored effect has passRnds
			// above 0, and the amount is taken from the passed trick.
			if(m_effectBuilding.trickEffects[trick.serNum].passRnds > 0)
			{
				if(m_effectBuilding.trickEffects[trick.serNum].bufStackNum > 0)
				{
					m_effectBuilding.addBaseProfit(trick.bufStackNum);
				}
			}
		}
	}

	/// <summary>
	/// Handles world cards 1001 and 1002 for every building of bdType (ALL means every type),
	/// whoever owns it. A real play registers or stacks the card in m_allEffectTrickCard and the
	/// save, then only marks combos and plays the effect. The profit change itself is applied on
	/// replays, from the next checkAndRunTrickEffect or a save restore.
	/// </summary>
	private void buildingBufLogic(bool isFirstTime, trickCardInfo trick, BUILDING_TYPE bdType = BUILDING_TYPE.ALL)
	{
		List<buildingCtrl> eatBuildingsList = null;
		if(isFirstTime)
		{
			effectType = EFFECT_TYPE.EFFECT_BUILDING_BUF;
			eatBuildingsList = new List<buildingCtrl> ();
			if(trick.effectRnds > 0)
			{
				// A repeat of a card below 99999 rounds adds its rounds to the stored one, as role
				// effects do.
				if(!m_allEffectTrickCard.ContainsKey(trick.serNum))
				{
					m_allEffectTrickCard.Add(trick.serNum, trick);
					m_trickSaveData.Add(trick.serNum.ToString(),trick.effectRnds.ToString());
					saveCurWorldTrickData();
				}
				else
				{
					if(trick.effectRnds < 99999)
					{
						m_allEffectTrickCard[trick.serNum].effectRnds += trick.effectRnds;
						m_trickSaveData[trick.serNum.ToString()] = m_allEffectTrickCard[trick.serNum].effectRnds.ToString();
						saveCurWorldTrickData();
					}
				}
			}
		}

		foreach(roleBase rb in globalObject.Instance.mainGameLogic.allRolesArr)
		{
			foreach(buildingCtrl bdCtrl in rb.ownBuildingsArr)
			{
				if(bdCtrl.info.type == BUILDING_TYPE.SPEC)
				{
					continue;
				}
				else if(bdType == BUILDING_TYPE.ALL)
				{
					if(isFirstTime)
					{
						// The bad mark here uses a negative bufNum or a multiplier below 1, which
						// is the reverse of the test in specBuildingBufLogic.
						if(trick.bufNum < 0 || trick.bufMutiple < 1f)
						{
							bdCtrl.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CONTEND);
						}
						else
						{
							bdCtrl.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CHAINS);
						}
						eatBuildingsList.Add(bdCtrl);
					}
					else
					{
						if(trick.bufNum != 0)
						{
							bdCtrl.trickProfitBuf += trick.bufNum;
							debugWG.outPut("[卡片] 建物:" + bdCtrl.gameObject.name + " " + trick.title + "buf: " + trick.bufNum.ToString() + ",final: " + bdCtrl.trickProfitBuf.ToString());
						}
						if(trick.bufMutiple != 1f)
						{
							bdCtrl.trickProfitMutiple *= trick.bufMutiple;
							// No income is flagged when the running product reaches 0, for example
							// after init has clamped a bufMutiple to 0.
							if(bdCtrl.trickProfitMutiple == 0f)
							{
								bdCtrl.isNoIncomeByTrick = true;
							}
							debugWG.outPut("[卡片] 建物:" + bdCtrl.gameObject.name + " " + trick.title + "buf mutiple: " + trick.bufMutiple.ToString() + ",final: " + bdCtrl.trickProfitMutiple.ToString());
						}
					}
				}
				else if(bdCtrl.info.type == bdType)
				{
					if(isFirstTime)
					{
						if(trick.bufNum < 0 || trick.bufMutiple < 1f)
						{
							bdCtrl.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CONTEND);
						}
						else
						{
							bdCtrl.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CHAINS);
						}
						eatBuildingsList.Add(bdCtrl);
					}
					else
					{
						if(trick.bufNum != 0)
						{
							bdCtrl.trickProfitBuf += trick.bufNum;
							debugWG.outPut("[卡片] 建物:" + bdCtrl.gameObject.name + " " + trick.title + "buf: " + trick.bufNum.ToString() + ",final: " + bdCtrl.trickProfitBuf.ToString());
						}
						if(trick.bufMutiple != 1f)
						{
							bdCtrl.trickProfitMutiple *= trick.bufMutiple;
							if(bdCtrl.trickProfitMutiple == 0f)
							{
								bdCtrl.isNoIncomeByTrick = true;
							}
							debugWG.outPut("[卡片] 建物:" + bdCtrl.gameObject.name + " " + trick.title + "buf mutiple: " + trick.bufMutiple.ToString() + ",final: " + bdCtrl.trickProfitMutiple.ToString());
						}
					}
				}
			}
		}

		if(isFirstTime)
		{
			playBuildingEffect(eatBuildingsList);
		}
	}

	/// <summary>
	/// Writes the tip for a card and sets isShowTip. Most cases only set the text and leave showing
	/// it to later code; defence serials show it at once with the user's nickname and clear
	/// isShowTip again. Placeholder values come from the shared fields, so these must be set before
	/// the call. An unknown serial throws from the dictionary indexer.
	/// </summary>
	private void setOccurTip(int sno, BUILDING_TYPE bdType = BUILDING_TYPE.ALL)
	{
        m_isShowTip = true;
        switch(sno)
		{
		case 1001:
		case 1002:
			globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1);
			break;
		case 1007:
		case 1015:
		case 1017:
		case 1018:
		case 1019:
		case 1020:
		case 1021:
		case 1022:
		case 1023:
		case 2013:
		case 2017:
			// These cards name m_effectBuilding in the tip, so it must be set.
			globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, m_effectBuilding.nameShowOut);
			break;
		case 1009:
		case 1010:
		case 1016:
			ArrayList concatenate = new ArrayList ();
            concatenate.Add(roleBase.curActRole.nickname);
            concatenate.Add(buildingInfo.typeName[(int)bdType]);
            globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, concatenate);
			break;
        case 1012:
            globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, roleBase.curActRole.nickname);
            break;
        case 1013:
			concatenate = new ArrayList ();
            // 1013 names the tile building and shows the roll as a percent.
            concatenate.Add(roleBase.curActRole.curBlock.buildingCtrlOnBlk.info.name);
            concatenate.Add(m_dicePt.ToString() + "%");
            globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, concatenate);
			break;
		case 2002:
		case 2003:
			concatenate = new ArrayList ();
			concatenate.Add(m_effectRole.nickname);
			concatenate.Add(buildingInfo.typeName[(int)bdType]);
            globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, concatenate);
			break;
		case 2009:
			concatenate = new ArrayList ();
			concatenate.Add(globalObject.Instance.mainGameLogic.roleWhoUseCard.nickname);
			concatenate.Add(m_cashPayByTrickCard.ToString());
			concatenate.Add(m_effectRole.nickname);
			concatenate.Add(m_cashPayByTrickCard.ToString());
            globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, concatenate);
			break;
		case 2010:
			globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, m_cashPayByTrickCard.ToString());
			break;
		case 2011:
			concatenate = new ArrayList ();
			concatenate.Add(m_effectRole.nickname);
			concatenate.Add(m_cashPayByTrickCard.ToString());
			concatenate.Add(globalObject.Instance.mainGameLogic.roleWhoUseCard.nickname);
			globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, concatenate);
			break;
		case 2016:
			concatenate = new ArrayList ();
			concatenate.Add(m_effectRole.nickname);
			concatenate.Add(m_effectBuilding.nameShowOut);
            globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, concatenate);
			break;
		case 2021:
			concatenate = new ArrayList ();
			concatenate.Add(m_effectRole.nickname);
            concatenate.Add(globalObject.Instance.mainGameLogic.roleWhoUseCard.curBlock.buildingCtrlOnBlk.nameShowOut);
            globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, concatenate);
			break;
		case 2022:
			globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, m_effectRole.nickname);
			break;
		case 3001:
		case 3002:
		case 3003:
		case 3004:
		case 3005:
		case 3006:
		case 3007:
		case 3008:
		case 3009:
		case 3010:
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(m_trickCardsDictionary[sno].tipInfo1, globalObject.Instance.mainGameLogic.roleWhoUseCard.nickname, 1.7f);
            m_isShowTip = false;
			break;
        case 4012:
        case 4013:
        case 4014:
        case 4002:
            globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1, globalObject.Instance.mainGameLogic.roleWhoUseCard.nickname);
            break;
        default:
			globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo1);
			break;
		}
	}

    /// <summary>
    /// Writes the end tip of an expired card. 2016 names role and bdCtrl, so both must be given;
    /// other serials use the card's tipInfo2.
    /// </summary>
    public void setEndTip(int sno, roleBase role = null, buildingCtrl bdCtrl = null)
    {
        m_isShowTip = true;
        switch (sno)
        {
            case 2016:
                ArrayList concatenate = new ArrayList();
                concatenate.Add(role.nickname);
                concatenate.Add(bdCtrl.nameShowOut);
                globalObject.Instance.mainGameLogic.situationTip.setTipText("罷工結束，{0}的{1}恢復營收", concatenate);
                break;
            default:
                globalObject.Instance.mainGameLogic.situationTip.setTipText(m_trickCardsDictionary[sno].tipInfo2);
                break;
        }
    }

	/// <summary>
	/// Target role of the current card. Card 3010 sets it here, and the game logic can read it
	/// while a card resolves.
	/// </summary>
	public roleBase curEffectRole
	{
		get
		{
			return m_effectRole;
		}
		set
		{
			m_effectRole = value;
		}
	}

	/// <summary>
	/// Card that runCurTrickLogic plays and onTrickCardDiceStop runs again; 3009 replaces it with
	/// the returned attack.
	/// </summary>
	public trickCardInfo curTrickCard
	{
		get
		{
			return m_curTrickCard;
		}
		set
		{
			m_curTrickCard = value;
		}
	}

	/// <summary>
	/// Last roll; it stays 0 until a dice card throws.
	/// </summary>
	public int dicePt
	{
		get
		{
			return m_dicePt;
		}
	}

	public ArrayList curPlayEffectItemList
	{
		get
		{
			return m_curPlayEffectItemList;
		}
	}

	public int cashPayByTrickCard
	{
		get
		{
			return m_cashPayByTrickCard;
		}
	}

	public int curDefenceCardSno
	{
		get
	    {
			return m_curDefenceCardSno;
		}
	}

    /// <summary>
    /// Set by the tip writers; the setter lets the reader clear it.
    /// </summary>
    public bool isShowTip
    {
        get
        {
            return m_isShowTip;
        }
        set
        {
            m_isShowTip = value;
        }
    }
}
