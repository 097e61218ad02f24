/*
 * Drives the destiny cards of a board game: it builds a priority-weighted, shuffled draw pile from
 * destinyCards.infos, draws cards under skip rules, and applies each card to the acting role, its
 * buildings, every role's buildings or the current street. runDestinyLogic is the single
 * dispatcher. It is called with isFirstTime true for a new landing (from runCurDestinyLogic or the
 * die callback) and with false when checkAndRunDestinyEffect replays stored effects each round
 * after resetting building profit modifiers. Lasting effects are kept world-wide in
 * m_allEffectDestiny, per role in roleBase.destinyEffects and per building in
 * buildingCtrl.destinyEffects, and each is saved as remaining rounds. init must run before any
 * draw, and loadDestinySaveData must run before setDestinyLastStateInGame.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class destinyLogic
{
	/// <summary>
	/// Kind of effect the last card set up. runDestinyLogic resets it to TYPE_MAX before each
	/// dispatch, and the cases that fill m_curPlayEffectItemList set it before calling
	/// onCardEffctItems.
	/// </summary>
	public destinyLogic.EFFECT_TYPE effectType;
	/// <summary>
	/// World-wide lasting effects keyed by card serial number. The same serials are mirrored as
	/// strings in m_destinySaveData, which is what gets written to the save.
	/// </summary>
	private Dictionary<int, destinyInfo> m_allEffectDestiny;
	/// <summary>
	/// Weighted draw pile of boxed serial numbers. Each card appears priority times, so a card with
	/// priority 3 is three times as likely as one with priority 1, and a card with priority 0 never
	/// enters the pile.
	/// </summary>
	private ArrayList m_allDestinyCardNumBox;
	/// <summary>
	/// Template cards keyed by serial number. Draws return new destinyInfo objects built from these
	/// templates rather than the template objects themselves.
	/// </summary>
	private Dictionary<int, destinyInfo> m_destinyCardsDictionary;
	/// <summary>
	/// Serials drawn since the last clearCntsInMap call. It is used only as a set (every value
	/// written is 1), so a card cannot be drawn again until the set is cleared.
	/// </summary>
	private Dictionary<int, int> m_destinyCardsCntsInMap;
	private List<int> m_badCardArrayList;
	/// <summary>
	/// Targets of the current effect. It holds buildingCtrl objects for the coin and destroy kinds
	/// and tileBlock objects for the street kind, so the element type follows effectType.
	/// </summary>
	private ArrayList m_curPlayEffectItemList;
	private destinyInfo m_curDestinyCard;
	/// <summary>
	/// Building being processed. runCurDestinyLogic sets it to null to mark a fresh landing;
	/// checkAndRunDestinyEffect sets it before replaying that building's stored effects, which
	/// sends the per-building cases into their replay branch.
	/// </summary>
	private buildingCtrl m_effectBuilding;
	/// <summary>
	/// Role concerned by a pending defence-card step, or the role whose effects are being replayed
	/// in checkAndRunDestinyEffect.
	/// </summary>
	private roleBase m_effectRole;
	/// <summary>
	/// Serial of the defence card found for the pending DEFENCE_CARD_USE_CAUSE_DESTINY step.
	/// </summary>
	private int m_curDefenceCardSno;
	/// <summary>
	/// Die result for card 28. Zero means no roll has happened yet, which makes that case throw the
	/// die first.
	/// </summary>
	private int m_dicePt;
	private Dictionary<string, string> m_destinySaveData;
	/// <summary>
	/// Landing counts for the leading role, indexed directly by serial number. The array is sized
	/// card count plus one, so index 0 is unused and serials up to the card count fit.
	/// </summary>
	private int[] m_occurCnts;
	/// <summary>
	/// Read position in m_allDestinyCardNumBox. It wraps to 0 with a reshuffle once it reaches the
	/// end of the pile.
	/// </summary>
	private int m_curIdx;
	/// <summary>
	/// Longest-running building effect created during one fresh landing, shown as the role's buff
	/// icon. It is reset to null before each building loop.
	/// </summary>
	private destinyInfo m_buficonDestinyInfo;
	public ArrayList curPlayEffectItemList
	{
		get
		{
			return this.m_curPlayEffectItemList;
		}
	}
	/// <summary>
	/// Card played by runCurDestinyLogic. playBuildingEffect also reads it to choose the follow-up
	/// step, so it must be set before a card runs.
	/// </summary>
	public destinyInfo curDestinyCard
	{
		get
		{
			return this.m_curDestinyCard;
		}
		set
		{
			this.m_curDestinyCard = value;
		}
	}
	public roleBase curEffectRole
	{
		get
		{
			return this.m_effectRole;
		}
	}
	public int curDefenceCardSno
	{
		get
		{
			return this.m_curDefenceCardSno;
		}
	}
	public int dicePt
	{
		get
		{
			return this.m_dicePt;
		}
	}
	/// <summary>
	/// Builds the draw pile and lookup tables and must run before any draw. Negative bufMutiple
	/// values are clamped to 0, so multipliers are never negative and 0 later means no income. The
	/// pile is shuffled 9 to 16 times, because int Random.Range excludes its upper bound. A
	/// duplicate serial in the infos makes Dictionary.Add throw.
	/// </summary>
	public void init()
	{
		this.m_destinyCardsDictionary = new Dictionary<int, destinyInfo>();
		this.m_destinyCardsCntsInMap = new Dictionary<int, int>();
		this.m_allDestinyCardNumBox = new ArrayList();
		this.m_allEffectDestiny = new Dictionary<int, destinyInfo>();
		this.m_destinySaveData = new Dictionary<string, string>();
		foreach (destinyInfo dst_info in destinyCards.infos)
		{
			if (dst_info.bufMutiple < 0f)
			{
				dst_info.bufMutiple = 0f;
			}
			for (int j = 0; j < dst_info.priority; j++)
			{
				this.m_allDestinyCardNumBox.Add(dst_info.serNum);
			}
			this.m_destinyCardsDictionary.Add(dst_info.serNum, dst_info);
		}
		this.m_occurCnts = new int[this.m_destinyCardsDictionary.Count + 1];
		int count = UnityEngine.Random.Range(9, 17);
		for (int i = 0; i < count; i++)
		{
			utilityFunc.randomIntArrayList(ref this.m_allDestinyCardNumBox);
		}
		// The bad-card list is copied element by element, so later shuffles reorder this copy and
		// not destinyCards.badCardsSno.
		this.m_badCardArrayList = new List<int>();
		for (int k = 0; k < destinyCards.badCardsSno.Count; k++)
		{
			this.m_badCardArrayList.Add(destinyCards.badCardsSno[k]);
		}
		this.m_curIdx = 0;
	}
	/// <summary>
	/// Stores the saved world effects as text, using ToString on each value, so a null value throws
	/// here. setDestinyLastStateInGame later parses each key as a serial and each value as
	/// remaining rounds.
	/// </summary>
	public void loadDestinySaveData(Dictionary<string, object> saveDataDic)
	{
		this.m_destinySaveData = new Dictionary<string, string>();
		foreach (KeyValuePair<string, object> saveItem in saveDataDic)
		{
			this.m_destinySaveData.Add(saveItem.Key, saveItem.Value.ToString());
		}
	}
	/// <summary>
	/// Rebuilds the world effects from the loaded save. For each serial it builds a fresh
	/// destinyInfo, restores its remaining rounds, registers it, replays it with isFirstTime false
	/// (the mode that skips registration and landing feedback) and restores its world buff icon. A
	/// non-numeric key or value makes Convert.ToInt32 throw.
	/// </summary>
	public void setDestinyLastStateInGame()
	{
		this.m_allEffectDestiny = new Dictionary<int, destinyInfo>();
		foreach (KeyValuePair<string, string> saveItem in this.m_destinySaveData)
		{
			destinyInfo info = new destinyInfo(Convert.ToInt32(saveItem.Key));
			info.effectRnds = Convert.ToInt32(saveItem.Value);
			this.m_allEffectDestiny.Add(Convert.ToInt32(saveItem.Key), info);
			this.runDestinyLogic(info, false);
			globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(2, ICON_TYPE.DESTINY, info);
		}
	}
	/// <summary>
	/// Writes the whole world-effect map as JSON under the worldDestinyData key. It is called after
	/// every change to m_destinySaveData so that the stored copy matches.
	/// </summary>
	private void saveCurWorldDestinyData()
	{
		string s = Json.Serialize(this.m_destinySaveData);
		globalObject.setSaveData("worldDestinyData", s);
	}
	/// <summary>
	/// Picks a serial from the bad-card list by shuffling it 11 to 22 times and taking the first
	/// entry. The list is not consumed, so the same card can come up again, and an empty list
	/// throws on index 0.
	/// </summary>
	public destinyInfo takeOneBadDestinyCard()
	{
		int shuffleTimes = UnityEngine.Random.Range(11, 23);
		for (int i = 0; i < shuffleTimes; i++)
		{
			utilityFunc.randomIntList(ref this.m_badCardArrayList);
		}
		return new destinyInfo(this.m_badCardArrayList[0]);
	}
	/// <summary>
	/// Walks the weighted pile from m_curIdx until a card passes the skip rules, reshuffling 7 to
	/// 12 times whenever the index reaches the end. The accepted serial is recorded in
	/// m_destinyCardsCntsInMap, and a new destinyInfo built from the template is returned.
	/// </summary>
	public destinyInfo takeOneDestinyCard()
	{
		destinyInfo info = null;
		while (true)
		{
			// The ArrayList holds boxed ints, hence the cast. A serial with no template throws
			// KeyNotFoundException.
			info = this.m_destinyCardsDictionary[(int)this.m_allDestinyCardNumBox[this.m_curIdx]];
			// The index advances before the skip test, so skipped entries are used up too. For
			// example, with a pile of 10 and m_curIdx at 9, this read takes the last entry, then
			// the pile is reshuffled and m_curIdx restarts at 0.
			this.m_curIdx++;
			if (this.m_curIdx == this.m_allDestinyCardNumBox.Count)
			{
				int shuffleTimes = UnityEngine.Random.Range(7, 13);
				for (int i = 0; i < shuffleTimes; i++)
				{
					utilityFunc.randomIntArrayList(ref this.m_allDestinyCardNumBox);
				}
				this.m_curIdx = 0;
			}
			bool isSkipped = false;
			// A card is skipped while its world effect is still running, or if it was already
			// drawn since the last clearCntsInMap.
			if (this.m_allEffectDestiny.ContainsKey(info.serNum))
			{
				isSkipped = true;
			}
			if (this.m_destinyCardsCntsInMap.ContainsKey(info.serNum))
			{
				isSkipped = true;
			}
			// Serials 21, 22 and 23 are held back until mainGameLogic.curTurns reaches 12.
			if (info.serNum == 21 || info.serNum == 22 || info.serNum == 23)
			{
				if (globalObject.Instance.mainGameLogic.curTurns < 12)
				{
					isSkipped = true;
				}
			}
			if (!isSkipped)
			{
				info = new destinyInfo(info);
				// Recording the serial here is what makes later draws skip it. Add cannot throw
				// because the ContainsKey test above already skipped existing keys.
				this.m_destinyCardsCntsInMap.Add(info.serNum, 1);
				break;
			}
		}
		return info;
	}
	/// <summary>
	/// Empties the drawn set, so every card is drawable again, subject to the remaining skip rules.
	/// </summary>
	public void clearCntsInMap()
	{
		this.m_destinyCardsCntsInMap = new Dictionary<int, int>();
	}
	/// <summary>
	/// Die callback used by card 28. A result of -1 throws the die again with this same callback.
	/// Any other value is stored and the current card is rerun as a fresh landing, which now takes
	/// the payout branch because m_dicePt is non-zero.
	/// </summary>
	private void onDestinyDiceStop(int dicePt)
	{
		globalObject.Instance.mainGameLogic.finishDiceThrow();
		if (dicePt != -1)
		{
			this.m_dicePt = dicePt;
			this.runDestinyLogic(this.m_curDestinyCard, true);
		}
		else
		{
			globalObject.Instance.mainGameLogic.throwDice(1, new dice.diceStopDelegate(this.onDestinyDiceStop));
		}
	}
	/// <summary>
	/// Plays m_curDestinyCard as a fresh landing after clearing the role, building and die state,
	/// so the per-building cases take their fresh branch and card 28 starts with a roll.
	/// Afterwards, for the leading role, exact landing counts trigger clItems conditions.
	/// </summary>
	public void runCurDestinyLogic()
	{
		this.m_effectRole = null;
		this.m_effectBuilding = null;
		this.m_dicePt = 0;
		this.runDestinyLogic(this.m_curDestinyCard, true);
		if (roleBase.curActRole == globalObject.Instance.leadingRole)
		{
			// The tests use ==, so a condition fires only at that exact count. For card 1 that is
			// the third landing, and a fourth landing does not fire it again. For card 28 these
			// checks run before its die has stopped.
			if (this.m_occurCnts[1] == 3)
			{
				clItems.infos[21].onConditionFinish();
			}
			// Needs one landing each of cards 6, 29 and 30 together.
			if (this.m_occurCnts[6] == 1 && this.m_occurCnts[29] == 1 && this.m_occurCnts[30] == 1)
			{
				clItems.infos[27].onConditionFinish();
			}
			if (this.m_occurCnts[8] == 1)
			{
				clItems.infos[25].onConditionFinish();
			}
			if (this.m_occurCnts[18] == 1)
			{
				clItems.infos[23].onConditionFinish();
			}
			if (this.m_occurCnts[19] == 1)
			{
				clItems.infos[26].onConditionFinish();
			}
			if (this.m_occurCnts[20] == 1)
			{
				clItems.infos[24].onConditionFinish();
			}
			if (this.m_occurCnts[32] == 1)
			{
				clItems.infos[28].onConditionFinish();
			}
			if (this.m_occurCnts[33] == 1)
			{
				clItems.infos[29].onConditionFinish();
			}
		}
	}
	/// <summary>
	/// Per-round replay. It resets every building's destiny modifiers, replays world effects, then
	/// each role's effects with m_effectRole set and each non-SPEC building's stored effects with
	/// m_effectBuilding set, and finally ages world effects through roundPass. The reset must come
	/// first because replays add to destinyProfitBuf and multiply destinyProfitMutiple; without it,
	/// a +50 effect would grow to 50, 100 and 150 over three rounds instead of staying at 50.
	/// </summary>
	public void checkAndRunDestinyEffect()
	{
		this.clearAllBuildingDestinyProfitBuf();
		foreach (KeyValuePair<int, destinyInfo> worldEffect in this.m_allEffectDestiny)
		{
			this.runDestinyLogic(worldEffect.Value, false);
		}
		// The loop runs over array copies, so changes to allRolesArr or ownBuildingsArr made
		// during a replay do not disturb the iteration.
		roleBase[] allRolesArr = globalObject.Instance.mainGameLogic.allRolesArr.ToArray();
		for (int i = 0; i < allRolesArr.Length; i++)
		{
			roleBase role = allRolesArr[i];
			this.m_effectRole = role;
			foreach (KeyValuePair<int, destinyInfo> roleEffect in role.destinyEffects)
			{
				this.runDestinyLogic(roleEffect.Value, false);
			}
			buildingCtrl[] ownBuildingsArr = role.ownBuildingsArr.ToArray();
			for (int j = 0; j < ownBuildingsArr.Length; j++)
			{
				buildingCtrl building = ownBuildingsArr[j];
				if (building.info.type != BUILDING_TYPE.SPEC)
				{
					// m_effectBuilding keeps the last building after the loop ends, and
					// runCurDestinyLogic clears it before the next landing.
					this.m_effectBuilding = building;
					foreach (KeyValuePair<int, destinyInfo> buildingEffect in building.destinyEffects)
					{
						this.runDestinyLogic(buildingEffect.Value, false);
					}
				}
			}
		}
		this.roundPass();
	}
	/// <summary>
	/// Ages world effects by one round. Counts from 1 to 99998 drop by one and are queued for
	/// removal when they reach 0; counts of 0 and of 99999 or more are left unchanged, so 99999
	/// never expires. For example, a count of 2 becomes 1, then 0 the next round, and is then
	/// removed along with its icon.
	/// </summary>
	private void roundPass()
	{
		List<int> expiredList = new List<int>();
		foreach (KeyValuePair<int, destinyInfo> worldEffect in this.m_allEffectDestiny)
		{
			debugWG.outPut("[命運]:" + worldEffect.Value.title + ",效果剩餘 " + worldEffect.Value.effectRnds.ToString() + " 回合");
			if (worldEffect.Value.effectRnds > 0 && worldEffect.Value.effectRnds < 99999)
			{
				int effectRnds;
				worldEffect.Value.effectRnds = (effectRnds = worldEffect.Value.effectRnds - 1);
				if (effectRnds == 0)
				{
					expiredList.Add(worldEffect.Key);
				}
			}
			// Every remaining count is written back, changed or not, and the JSON is rewritten
			// once per entry.
			this.m_destinySaveData[worldEffect.Key.ToString()] = worldEffect.Value.effectRnds.ToString();
			this.saveCurWorldDestinyData();
		}
		// Removal happens in a second loop because removing from m_allEffectDestiny while
		// enumerating it would throw InvalidOperationException.
		foreach (int serNum in expiredList)
		{
			globalObject.Instance.mainGameLogic.removeBuffIcon(2, ICON_TYPE.DESTINY, serNum);
			// The icon, the map entry and the save entry are removed together so that all three
			// stay matched.
			this.m_allEffectDestiny.Remove(serNum);
			this.m_destinySaveData.Remove(serNum.ToString());
			this.saveCurWorldDestinyData();
		}
		roleBase[] allRolesArr = globalObject.Instance.mainGameLogic.allRolesArr.ToArray();
		for (int i = 0; i < allRolesArr.Length; i++)
		{
			roleBase role = allRolesArr[i];
			buildingCtrl[] ownBuildingsArr = role.ownBuildingsArr.ToArray();
			for (int j = 0; j < ownBuildingsArr.Length; j++)
			{
				buildingCtrl building = ownBuildingsArr[j];
				if (building.info.type != BUILDING_TYPE.SPEC)
				{
					building.checkCardEffect(CARD_TYPE.DESTINY);
				}
			}
		}
	}
	/// <summary>
	/// Resets every tile's building to neutral destiny modifiers: bonus 0, multiplier 1 and income
	/// allowed. The replay then rebuilds these values from scratch. Tiles without a building are
	/// skipped.
	/// </summary>
	private void clearAllBuildingDestinyProfitBuf()
	{
		Transform[] allTileList = tileBlock.allTileList.ToArray();
		for (int i = 0; i < allTileList.Length; i++)
		{
			Transform tile = allTileList[i];
			if (tile.GetComponent<tileBlock>().buildingCtrlOnBlk != null)
			{
				tile.GetComponent<tileBlock>().buildingCtrlOnBlk.destinyProfitBuf = 0;
				tile.GetComponent<tileBlock>().buildingCtrlOnBlk.destinyProfitMutiple = 1f;
				tile.GetComponent<tileBlock>().buildingCtrlOnBlk.isNoIncomeByDestiny = false;
			}
		}
	}
	/// <summary>
	/// Single dispatcher keyed on destiny.serNum. With isFirstTime true it handles a new landing by
	/// roleBase.curActRole: it registers lasting effects, shows tips and icons, and moves the game
	/// step on. With false it replays a stored effect: modifier cases re-add their bonus to the
	/// buildings, and several one-shot cases are guarded by isFirstTime or by m_effectBuilding.
	/// Unknown serials only move the step to AFTER_ROLE_MOVE.
	/// </summary>
	private void runDestinyLogic(destinyInfo destiny, bool isFirstTime = false)
	{
		if (isFirstTime)
		{
			debugWG.outPut(roleBase.curActRole.nickname + "踩到命運: " + destiny.title);
		}
		this.effectType = destinyLogic.EFFECT_TYPE.TYPE_MAX;
		// Any opposite effect named by rmEffectID is cancelled before this card acts.
		this.checkAndRemoveOppsiteDestiny(destiny);
		List<buildingCtrl> buildingList = null;
		switch (destiny.serNum)
		{
		case 1:
		{
			// Scans the acting role's cards. A 3003 defence card stops the scan and hands over to
			// the defence step. A 3001 card sets isInsurance, but finding 3003 afterwards clears
			// it, so insurance stays set only when 3003 is absent. Without 3003, the role gets
			// restTimes 1 and is moved to the start block, and only then is the landing counted.
			bool hasDefenceCard = false;
			card[] cardsOwn = roleBase.curActRole.cardsOwn.ToArray();
			for (int i = 0; i < cardsOwn.Length; i++)
			{
				card ownedCard = cardsOwn[i];
				if (!(ownedCard.trickCardInfo == null) && ownedCard.trickCardInfo.type == TRICK_CARD_TYPE.DEFENCE)
				{
					if (ownedCard.trickCardInfo.serNum == 3003)
					{
						hasDefenceCard = true;
						this.m_curDefenceCardSno = 3003;
						roleBase.curActRole.isInsurance = false;
						break;
					}
					if (ownedCard.trickCardInfo.serNum == 3001)
					{
						roleBase.curActRole.isInsurance = true;
					}
				}
			}
			if (hasDefenceCard)
			{
				this.m_effectRole = roleBase.curActRole;
				// m_effectRole and m_curDefenceCardSno are both set before the step change is
				// sent.
				globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.DEFENCE_CARD_USE_CAUSE_DESTINY, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				if (roleBase.curActRole == globalObject.Instance.leadingRole)
				{
					this.m_occurCnts[destiny.serNum] += 1;
				}
				roleBase.curActRole.restTimes = 1;
				roleBase.curActRole.restPassTimes = 0;
				roleBase.curActRole.isFirstRoundRest = true;
				roleBase.curActRole.driectMoveRoleTo(BLOCK_TYPE.BT_START, true, null);
			}
			break;
		}
		case 2:
		case 3:
			// World modifier on every building type. On a fresh landing the new icon is added and
			// the icon of the other card in the 2/3 pair is removed, so only one of the two is
			// shown.
			this.buildingBufLogic(isFirstTime, destiny, BUILDING_TYPE.ALL);
			if (isFirstTime)
			{
				globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(2, ICON_TYPE.DESTINY, destiny);
				if (destiny.serNum == 2)
				{
					globalObject.Instance.mainGameLogic.removeBuffIcon(2, ICON_TYPE.DESTINY, 3);
				}
				else
				{
					globalObject.Instance.mainGameLogic.removeBuffIcon(2, ICON_TYPE.DESTINY, 2);
				}
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			}
			break;
		case 4:
			// A role with no stores gets a tip, and the step moves to AFTER_ROLE_MOVE after a 1.7
			// delay. Otherwise every non-SPEC building it owns is queued for the coin effect.
			if (roleBase.curActRole.ownStoreCnts > 0)
			{
				this.m_curPlayEffectItemList = new ArrayList();
				buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
				for (int j = 0; j < ownBuildingsArr.Length; j++)
				{
					buildingCtrl building = ownBuildingsArr[j];
					if (building.info.type != BUILDING_TYPE.SPEC)
					{
						this.m_curPlayEffectItemList.Add(building);
					}
				}
				this.effectType = destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_COIN_FLY;
				globalObject.Instance.mainGameLogic.onCardEffctItems(CARD_TYPE.DESTINY);
			}
			else
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有建物，不會受到臨時徵稅影響", 1.6f, 0, 0);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
			}
			break;
		case 5:
			// Per-building pattern shared by cards 5, 9, 11, 14, 15, 37 and 38. On a fresh
			// landing, each matching building of the acting role becomes m_effectBuilding in turn
			// and receives the effect through specBuildingBufLogic, which collects it in
			// buildingList and tracks the longest-running copy for the role icon. The
			// eachBuildingCntsInType count is only a precheck; the loop itself filters on
			// building.info.type.
			if (this.m_effectBuilding == null)
			{
				if (roleBase.curActRole.eachBuildingCntsInType[2] == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有服務類建物，不會受到惡意投訴影響", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
				else
				{
					this.m_buficonDestinyInfo = null;
					buildingList = new List<buildingCtrl>();
					buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
					for (int j = 0; j < ownBuildingsArr.Length; j++)
					{
						buildingCtrl building = ownBuildingsArr[j];
						if (building.info.type == BUILDING_TYPE.SERVICE)
						{
							this.m_effectBuilding = building;
							this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
						}
					}
					this.playBuildingEffect(buildingList);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(roleBase.curActRole, ICON_TYPE.DESTINY, this.m_buficonDestinyInfo);
				}
			}
			else
			{
				// Replay branch: only this building's stored modifiers are re-applied.
				// buildingList is null here, which is acceptable because specBuildingBufLogic
				// touches the list only when isFirstTime is true.
				this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
			}
			break;
		case 6:
			// Pays 500 to the acting role, advances the step after a 1 delay and counts the
			// landing for the leading role.
			globalObject.Instance.mainGameLogic.roleCashAdd(roleBase.curActRole, 500);
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1f);
			if (roleBase.curActRole == globalObject.Instance.leadingRole)
			{
				this.m_occurCnts[destiny.serNum] += 1;
			}
			break;
		case 7:
			this.buildingBufLogic(isFirstTime, destiny, BUILDING_TYPE.PRODUCE);
			if (isFirstTime)
			{
				globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(2, ICON_TYPE.DESTINY, destiny);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			}
			break;
		case 8:
			this.buildingBufLogic(isFirstTime, destiny, BUILDING_TYPE.PRODUCE);
			if (isFirstTime)
			{
				globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(2, ICON_TYPE.DESTINY, destiny);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
				// The landing counts only if the leading role owns buildings at type index 4 at
				// that moment.
				if (roleBase.curActRole == globalObject.Instance.leadingRole && roleBase.curActRole.eachBuildingCntsInType[4] > 0)
				{
					this.m_occurCnts[destiny.serNum] += 1;
				}
			}
			break;
		case 9:
			if (this.m_effectBuilding == null)
			{
				if (roleBase.curActRole.eachBuildingCntsInType[1] == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有餐飲類建物，不會受到飲食中毒風波影響", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
				else
				{
					this.m_buficonDestinyInfo = null;
					buildingList = new List<buildingCtrl>();
					buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
					for (int j = 0; j < ownBuildingsArr.Length; j++)
					{
						buildingCtrl building = ownBuildingsArr[j];
						if (building.info.type == BUILDING_TYPE.CATERING)
						{
							this.m_effectBuilding = building;
							this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
						}
					}
					this.playBuildingEffect(buildingList);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(roleBase.curActRole, ICON_TYPE.DESTINY, this.m_buficonDestinyInfo);
				}
			}
			else
			{
				this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
			}
			break;
		case 10:
			this.buildingBufLogic(isFirstTime, destiny, BUILDING_TYPE.CATERING);
			if (isFirstTime)
			{
				globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(2, ICON_TYPE.DESTINY, destiny);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			}
			break;
		case 11:
			if (this.m_effectBuilding == null)
			{
				if (roleBase.curActRole.eachBuildingCntsInType[4] == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有生產類建物，不會受到生產過剩影響", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
				else
				{
					this.m_buficonDestinyInfo = null;
					buildingList = new List<buildingCtrl>();
					buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
					for (int j = 0; j < ownBuildingsArr.Length; j++)
					{
						buildingCtrl building = ownBuildingsArr[j];
						if (building.info.type == BUILDING_TYPE.PRODUCE)
						{
							this.m_effectBuilding = building;
							this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
						}
					}
					this.playBuildingEffect(buildingList);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(roleBase.curActRole, ICON_TYPE.DESTINY, this.m_buficonDestinyInfo);
				}
			}
			else
			{
				this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
			}
			break;
		case 12:
			if (this.m_effectBuilding == null)
			{
				if (roleBase.curActRole.ownStoreCnts == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有建物，不會受到員工罷工影響", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
				else
				{
					// A 3006 defence card can cancel this card. Without one, a single building
					// type the role owns is chosen at random and every building of that type is
					// hit.
					bool hasDefenceCard = false;
					card[] cardsOwn = roleBase.curActRole.cardsOwn.ToArray();
					for (int i = 0; i < cardsOwn.Length; i++)
					{
						card ownedCard = cardsOwn[i];
						if (!(ownedCard.trickCardInfo == null) && ownedCard.trickCardInfo.type == TRICK_CARD_TYPE.DEFENCE && ownedCard.trickCardInfo.serNum == 3006)
						{
							this.m_curDefenceCardSno = 3006;
							hasDefenceCard = true;
							break;
						}
					}
					if (hasDefenceCard)
					{
						this.m_effectRole = roleBase.curActRole;
						globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.DEFENCE_CARD_USE_CAUSE_DESTINY, SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						BUILDING_TYPE strikeType = BUILDING_TYPE.CATERING;
						ArrayList ownedTypes = new ArrayList();
						// Type indices 1 to 4 with a non-zero count are collected and shuffled,
						// and the first becomes the strike type, cast straight from the index. For
						// example, owning only types 1 and 3 gives [1, 3], and either may be
						// chosen. The CATERING starting value is always overwritten.
						for (int j = 1; j <= 4; j++)
						{
							if (roleBase.curActRole.eachBuildingCntsInType[j] > 0)
							{
								ownedTypes.Add(j);
							}
						}
						utilityFunc.randomIntArrayList(ref ownedTypes);
						strikeType = (BUILDING_TYPE)((int)ownedTypes[0]);
						this.m_buficonDestinyInfo = null;
						buildingList = new List<buildingCtrl>();
						buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
						for (int k = 0; k < ownBuildingsArr.Length; k++)
						{
							buildingCtrl building = ownBuildingsArr[k];
							if (building.info.type == strikeType)
							{
								this.m_effectBuilding = building;
								this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
							}
						}
						// The tip is filled with the chosen type's name from
						// buildingInfo.typeName, indexed by the same integer.
						globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, buildingInfo.typeName[(int)strikeType], 1.6f, 0, 0);
						this.playBuildingEffect(buildingList);
						globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(roleBase.curActRole, ICON_TYPE.DESTINY, this.m_buficonDestinyInfo);
					}
				}
			}
			else
			{
				this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
			}
			break;
		case 13:
			if (this.m_effectBuilding == null)
			{
				// Only the building on the acting role's current block is affected, and only if
				// one exists and it is not SPEC. The code does not check that this building
				// belongs to the acting role.
				if (roleBase.curActRole.curBlock.buildingCtrlOnBlk == null || roleBase.curActRole.curBlock.buildingCtrlOnBlk.info.type == BUILDING_TYPE.SPEC)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所在地沒有營業建物，不會有新聞宣傳效應效果", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
				else
				{
					buildingList = new List<buildingCtrl>();
					this.m_effectBuilding = roleBase.curActRole.curBlock.buildingCtrlOnBlk;
					this.m_buficonDestinyInfo = null;
					this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
					this.playBuildingEffect(buildingList);
					globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(roleBase.curActRole, ICON_TYPE.DESTINY, this.m_buficonDestinyInfo);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, this.m_effectBuilding.nameShowOut, 1.6f, 0, 0);
				}
			}
			else
			{
				this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
			}
			break;
		case 14:
			if (this.m_effectBuilding == null)
			{
				if (roleBase.curActRole.eachBuildingCntsInType[1] == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有餐飲類建物，無法獲得獎項及獎金", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
				else
				{
					this.m_buficonDestinyInfo = null;
					buildingList = new List<buildingCtrl>();
					buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
					for (int j = 0; j < ownBuildingsArr.Length; j++)
					{
						buildingCtrl building = ownBuildingsArr[j];
						if (building.info.type == BUILDING_TYPE.CATERING)
						{
							this.m_effectBuilding = building;
							this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
						}
					}
					this.playBuildingEffect(buildingList);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(roleBase.curActRole, ICON_TYPE.DESTINY, this.m_buficonDestinyInfo);
				}
			}
			else
			{
				this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
			}
			break;
		case 15:
			if (this.m_effectBuilding == null)
			{
				if (roleBase.curActRole.eachBuildingCntsInType[2] == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有服務類建物，無法獲得獎項及獎金", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
				else
				{
					this.m_buficonDestinyInfo = null;
					buildingList = new List<buildingCtrl>();
					buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
					for (int j = 0; j < ownBuildingsArr.Length; j++)
					{
						buildingCtrl building = ownBuildingsArr[j];
						if (building.info.type == BUILDING_TYPE.SERVICE)
						{
							this.m_effectBuilding = building;
							this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
						}
					}
					this.playBuildingEffect(buildingList);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(roleBase.curActRole, ICON_TYPE.DESTINY, this.m_buficonDestinyInfo);
				}
			}
			else
			{
				this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
			}
			break;
		case 16:
		case 17:
			// Acts only on a fresh landing: the effect is attached to the acting role with its
			// icon, and the step moves straight to AFTER_ROLE_MOVE. A replay does nothing here.
			if (isFirstTime)
			{
				this.addDestinyEffectOnRole(destiny, true);
				globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, SendMessageOptions.DontRequireReceiver);
			}
			break;
		case 18:
			// Queues one random non-SPEC building of the acting role for the destroy effect.
			// Before that, the landing is counted, and a role not yet marked isIndemnity is marked
			// if it holds a SNO_REBUY card.
			if (this.m_effectBuilding == null)
			{
				if (roleBase.curActRole.ownStoreCnts == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有任何產業建物，不受祝融肆虐影響", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
				else
				{
					if (roleBase.curActRole == globalObject.Instance.leadingRole)
					{
						this.m_occurCnts[destiny.serNum] += 1;
					}
					if (!roleBase.curActRole.isIndemnity)
					{
						card[] cardsOwn = roleBase.curActRole.cardsOwn.ToArray();
						for (int i = 0; i < cardsOwn.Length; i++)
						{
							card ownedCard = cardsOwn[i];
							if (ownedCard.trickCardInfo != null && ownedCard.trickCardInfo.serNum == TRICK_EFFECT_TYPE.SNO_REBUY)
							{
								roleBase.curActRole.isIndemnity = true;
								break;
							}
						}
					}
					ArrayList candidates = new ArrayList();
					buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
					for (int j = 0; j < ownBuildingsArr.Length; j++)
					{
						buildingCtrl building = ownBuildingsArr[j];
						if (building.info.type != BUILDING_TYPE.SPEC)
						{
							candidates.Add(building);
						}
					}
					// The candidates are shuffled and the first is taken, so any non-SPEC building
					// can be the one chosen.
					utilityFunc.randomObjecArrayList<buildingCtrl>(ref candidates, 0);
					this.m_curPlayEffectItemList = new ArrayList();
					this.effectType = destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_DESTROY;
					this.m_curPlayEffectItemList.Add((buildingCtrl)candidates[0]);
					globalObject.Instance.mainGameLogic.onCardEffctItems(CARD_TYPE.DESTINY);
					ArrayList tipArgs = new ArrayList();
					tipArgs.Add(roleBase.curActRole.nickname);
					tipArgs.Add(((buildingCtrl)candidates[0]).nameShowOut);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, tipArgs, 1.6f, 0, 0);
				}
			}
			break;
		case 19:
			if (this.m_effectBuilding == null)
			{
				// Every role that owns stores loses one random non-SPEC building. The tip is built
				// as a format string with running placeholders: the first two hit roles each add a
				// name slot, and every hit role adds a building slot. With roles A and B hit,
				// tipArgs becomes [A, A's building, B, B's building] for placeholders 0 to 3; a
				// third hit role adds only its building slot.
				string tipText = string.Empty;
				int hitRoleCnt = 0;
				int argIdx = 0;
				ArrayList tipArgs = new ArrayList();
				this.m_curPlayEffectItemList = new ArrayList();
				roleBase[] allRolesArr = globalObject.Instance.mainGameLogic.allRolesArr.ToArray();
				for (int i = 0; i < allRolesArr.Length; i++)
				{
					roleBase role = allRolesArr[i];
					if (role.ownStoreCnts != 0)
					{
						if (hitRoleCnt == 0)
						{
							tipText = "{" + argIdx.ToString() + "}的";
							tipArgs.Add(role.nickname);
							argIdx++;
						}
						else if (hitRoleCnt == 1)
						{
							tipText = tipText + "與{" + argIdx.ToString() + "}的";
							tipArgs.Add(role.nickname);
							argIdx++;
						}
						ArrayList candidates = new ArrayList();
						buildingCtrl[] ownBuildingsArr = role.ownBuildingsArr.ToArray();
						for (int j = 0; j < ownBuildingsArr.Length; j++)
						{
							buildingCtrl building = ownBuildingsArr[j];
							if (building.info.type != BUILDING_TYPE.SPEC)
							{
								candidates.Add(building);
							}
						}
						utilityFunc.randomObjecArrayList<buildingCtrl>(ref candidates, 0);
						this.effectType = destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_DESTROY;
						this.m_curPlayEffectItemList.Add((buildingCtrl)candidates[0]);
						tipText = tipText + "{" + argIdx.ToString() + "}";
						tipArgs.Add(((buildingCtrl)candidates[0]).nameShowOut);
						argIdx++;
						// Hit roles holding a SNO_REBUY card are marked isIndemnity, just as in
						// the single-building case above.
						if (!role.isIndemnity)
						{
							card[] cardsOwn = role.cardsOwn.ToArray();
							for (int j = 0; j < cardsOwn.Length; j++)
							{
								card ownedCard = cardsOwn[j];
								if (ownedCard.trickCardInfo != null && ownedCard.trickCardInfo.serNum == TRICK_EFFECT_TYPE.SNO_REBUY)
								{
									role.isIndemnity = true;
									break;
								}
							}
						}
						hitRoleCnt++;
					}
				}
				tipText += "，因為地震被夷為平地";
				// If no building was queued, the no-stores tip is shown instead. The landing
				// counts only when the leading role is the actor and owns stores.
				if (this.m_curPlayEffectItemList.Count > 0)
				{
					if (roleBase.curActRole == globalObject.Instance.leadingRole && roleBase.curActRole.ownStoreCnts > 0)
					{
						this.m_occurCnts[destiny.serNum] += 1;
					}
					globalObject.Instance.mainGameLogic.onCardEffctItems(CARD_TYPE.DESTINY);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(tipText, tipArgs, 2.4f, 0, 0);
				}
				else
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("所有人手上都沒有產業建物，不受地牛翻身影響", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
			}
			break;
		case 20:
			if (isFirstTime)
			{
				// On a fresh landing, every role holding a SNO_REBUY card is marked isIndemnity
				// before the world modifier for all building types is registered. When no building
				// is affected, playBuildingEffect recognises card 20 and moves to AFTER_DISASTER
				// instead of AFTER_ROLE_MOVE.
				roleBase[] allRolesArr = globalObject.Instance.mainGameLogic.allRolesArr.ToArray();
				for (int i = 0; i < allRolesArr.Length; i++)
				{
					roleBase role = allRolesArr[i];
					if (!role.isIndemnity)
					{
						card[] cardsOwn = role.cardsOwn.ToArray();
						for (int j = 0; j < cardsOwn.Length; j++)
						{
							card ownedCard = cardsOwn[j];
							if (ownedCard.trickCardInfo != null && ownedCard.trickCardInfo.serNum == TRICK_EFFECT_TYPE.SNO_REBUY)
							{
								role.isIndemnity = true;
								break;
							}
						}
					}
				}
			}
			this.buildingBufLogic(isFirstTime, destiny, BUILDING_TYPE.ALL);
			if (isFirstTime)
			{
				if (roleBase.curActRole == globalObject.Instance.leadingRole)
				{
					this.m_occurCnts[destiny.serNum] += 1;
				}
				globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(2, ICON_TYPE.DESTINY, destiny);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			}
			break;
		case 21:
		case 22:
		case 23:
		{
			// Cards 21, 22 and 23 carry fines of 400, 1000 and 500, each with 2 jail rounds. A
			// role that cannot pay is jailed unless it holds a 3004 defence card; a role that can
			// pay loses the fine. For example, with 450 cash, card 21 takes 400 and leaves 50,
			// while card 22 sends the role to jail.
			int fine;
			int jailRounds;
			if (destiny.serNum == 21)
			{
				fine = 400;
				jailRounds = 2;
			}
			else if (destiny.serNum == 22)
			{
				fine = 1000;
				jailRounds = 2;
			}
			else
			{
				fine = 500;
				jailRounds = 2;
			}
			if (roleBase.curActRole.cash < fine)
			{
				bool hasDefenceCard = false;
				card[] cardsOwn = roleBase.curActRole.cardsOwn.ToArray();
				for (int i = 0; i < cardsOwn.Length; i++)
				{
					card ownedCard = cardsOwn[i];
					if (!(ownedCard.trickCardInfo == null) && ownedCard.trickCardInfo.type == TRICK_CARD_TYPE.DEFENCE && ownedCard.trickCardInfo.serNum == 3004)
					{
						this.m_curDefenceCardSno = 3004;
						hasDefenceCard = true;
						break;
					}
				}
				if (hasDefenceCard)
				{
					this.m_effectRole = roleBase.curActRole;
					globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.DEFENCE_CARD_USE_CAUSE_DESTINY, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo2, 1.6f, 0, 0);
					roleBase.curActRole.restTimes = jailRounds;
					roleBase.curActRole.restPassTimes = 0;
					roleBase.curActRole.isFirstRoundRest = true;
					roleBase.curActRole.isInJail = true;
					roleBase.curActRole.driectMoveRoleTo(BLOCK_TYPE.BT_JAIL, true, null);
				}
			}
			else
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, roleBase.curActRole.nickname, 1.6f, 0, 0);
				globalObject.Instance.mainGameLogic.roleCashAdd(roleBase.curActRole, -fine);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1f);
			}
			break;
		}
		case 24:
			this.buildingBufLogic(isFirstTime, destiny, BUILDING_TYPE.LOGISTICS);
			if (isFirstTime)
			{
				globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(2, ICON_TYPE.DESTINY, destiny);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			}
			break;
		case 25:
			this.buildingBufLogic(isFirstTime, destiny, BUILDING_TYPE.SERVICE);
			if (isFirstTime)
			{
				globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(2, ICON_TYPE.DESTINY, destiny);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			}
			break;
		case 26:
			// Takes a card from the opponent. When there is no opponent, or the opponent holds no
			// cards, a tip is shown and the step advances after 1.7 instead.
			if (roleBase.curActRole.otherRole == null)
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("沒有對手，無法獲得卡片", 1.6f, 0, 0);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
			}
			else if (roleBase.curActRole.otherRole.cardsOwn.Count == 0)
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo2, roleBase.curActRole.otherRole.nickname, 1.6f, 0, 0);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
			}
			else
			{
				globalObject.Instance.mainGameLogic.getCardFromOther(roleBase.curActRole);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, roleBase.curActRole.otherRole.nickname, 1.6f, 0, 0);
			}
			break;
		case 27:
			// Charges 500 and grants one card through randomGetCard.
			globalObject.Instance.mainGameLogic.roleCashAdd(roleBase.curActRole, -500);
			globalObject.Instance.mainGameLogic.randomGetCard(roleBase.curActRole, 1, TRICK_CARD_TYPE.NONE, 0);
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			break;
		case 28:
			// Two-phase card. When there is an opponent and the role has stores, the first pass
			// (m_dicePt 0) throws the die and parks the step at GAME_STEP_MAX, and
			// onDestinyDiceStop then reruns the card with the roll stored. Either missing
			// precondition ends the card with a tip.
			if (roleBase.curActRole.otherRole == null)
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("沒有對手，不需打品牌官司", 1.6f, 0, 0);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
			}
			else if (roleBase.curActRole.ownStoreCnts == 0)
			{
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上都沒有任何產業建物，不需打品牌官司", 1.6f, 0, 0);
				globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
			}
			else if (this.m_dicePt == 0)
			{
				globalObject.Instance.mainGameLogic.throwDice(1, new dice.diceStopDelegate(this.onDestinyDiceStop));
				globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.GAME_STEP_MAX, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				// Picks the type index with the highest count. The test is strictly greater, so
				// ties keep the lower index: counts 2, 3, 3, 1 for indices 1 to 4 pick index 2.
				// Every building of that type is then queued for the coin effect.
				BUILDING_TYPE mostType = BUILDING_TYPE.ALL;
				int maxCnt = 0;
				for (int j = 1; j <= 4; j++)
				{
					if (roleBase.curActRole.eachBuildingCntsInType[j] > maxCnt)
					{
						mostType = (BUILDING_TYPE)j;
						maxCnt = roleBase.curActRole.eachBuildingCntsInType[j];
					}
				}
				this.m_curPlayEffectItemList = new ArrayList();
				buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
				for (int j = 0; j < ownBuildingsArr.Length; j++)
				{
					buildingCtrl building = ownBuildingsArr[j];
					if (building.info.type == mostType)
					{
						this.m_curPlayEffectItemList.Add(building);
					}
				}
				this.effectType = destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_COIN_FLY;
				globalObject.Instance.mainGameLogic.onCardEffctItems(CARD_TYPE.DESTINY);
			}
			break;
		case 29:
			if (roleBase.curActRole == globalObject.Instance.leadingRole)
			{
				this.m_occurCnts[destiny.serNum] += 1;
			}
			globalObject.Instance.mainGameLogic.roleCashAdd(roleBase.curActRole, 100);
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1f);
			break;
		case 30:
			if (roleBase.curActRole == globalObject.Instance.leadingRole)
			{
				this.m_occurCnts[destiny.serNum] += 1;
			}
			globalObject.Instance.mainGameLogic.randomGetCard(roleBase.curActRole, 2, TRICK_CARD_TYPE.NONE, 0);
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			break;
		case 31:
			globalObject.Instance.mainGameLogic.roleCashAdd(roleBase.curActRole, -300);
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1f);
			break;
		case 32:
			// Acts only on a fresh landing. The whole hand is scanned with no break, and any 3001
			// card sets isInsurance. The role is then switched to ROLE_KIDNAPPED, the step is
			// parked at GAME_STEP_MAX, and the effect is attached to the role.
			if (isFirstTime)
			{
				if (roleBase.curActRole == globalObject.Instance.leadingRole)
				{
					this.m_occurCnts[destiny.serNum] += 1;
				}
				card[] cardsOwn = roleBase.curActRole.cardsOwn.ToArray();
				for (int i = 0; i < cardsOwn.Length; i++)
				{
					card ownedCard = cardsOwn[i];
					if (!(ownedCard.trickCardInfo == null) && ownedCard.trickCardInfo.type == TRICK_CARD_TYPE.DEFENCE && ownedCard.trickCardInfo.serNum == 3001)
					{
						roleBase.curActRole.isInsurance = true;
					}
				}
				roleBase.curActRole.setActStep(ROLE_ACT_STEP.ROLE_KIDNAPPED);
				globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.GAME_STEP_MAX, SendMessageOptions.DontRequireReceiver);
				this.addDestinyEffectOnRole(destiny, true);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			}
			break;
		case 33:
			// Handles insurance like card 32, but the role gets restTimes 1 and is flagged
			// isMeteor, and setRoleRest is sent to the main logic before the effect is attached.
			if (isFirstTime)
			{
				if (roleBase.curActRole == globalObject.Instance.leadingRole)
				{
					this.m_occurCnts[destiny.serNum] += 1;
				}
				card[] cardsOwn = roleBase.curActRole.cardsOwn.ToArray();
				for (int i = 0; i < cardsOwn.Length; i++)
				{
					card ownedCard = cardsOwn[i];
					if (!(ownedCard.trickCardInfo == null) && ownedCard.trickCardInfo.type == TRICK_CARD_TYPE.DEFENCE && ownedCard.trickCardInfo.serNum == 3001)
					{
						roleBase.curActRole.isInsurance = true;
					}
				}
				roleBase.curActRole.restTimes = 1;
				roleBase.curActRole.restPassTimes = 0;
				roleBase.curActRole.isFirstRoundRest = true;
				roleBase.curActRole.isMeteor = true;
				globalObject.Instance.mainGameLogic.SendMessage("setRoleRest", roleBase.curActRole, SendMessageOptions.DontRequireReceiver);
				this.addDestinyEffectOnRole(destiny, true);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			}
			break;
		case 34:
		case 35:
			// Queues every tile of the acting role's current street, looked up in streetsContainer
			// by the block's atStreet, for the popular value effect.
			this.m_curPlayEffectItemList = new ArrayList();
			this.effectType = destinyLogic.EFFECT_TYPE.EFFECT_POPULAR_VALUE_CHANGE;
			foreach (tileBlock streetTile in tileBlock.streetsContainer[roleBase.curActRole.curBlock.atStreet])
			{
				this.m_curPlayEffectItemList.Add(streetTile);
			}
			globalObject.Instance.mainGameLogic.onCardEffctItems(CARD_TYPE.DESTINY);
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
			break;
		case 36:
		{
			// Random.Range(0, 3) returns 0, 1 or 2, so the opponent is targeted one time in three
			// when one exists; otherwise the acting role is the target. A target that is already
			// resting is swapped for its own otherRole. The rest mirrors card 1 on that target,
			// but with restTimes 2, and m_effectRole names the target for the defence step.
			int pick = UnityEngine.Random.Range(0, 3);
			roleBase otherRole;
			if (pick == 0 && roleBase.curActRole.otherRole != null)
			{
				otherRole = roleBase.curActRole.otherRole;
			}
			else
			{
				otherRole = roleBase.curActRole;
			}
			if (otherRole.restTimes > 0 && otherRole.otherRole != null)
			{
				otherRole = otherRole.otherRole;
			}
			bool hasDefenceCard = false;
			card[] cardsOwn = otherRole.cardsOwn.ToArray();
			for (int i = 0; i < cardsOwn.Length; i++)
			{
				card ownedCard = cardsOwn[i];
				if (!(ownedCard.trickCardInfo == null) && ownedCard.trickCardInfo.type == TRICK_CARD_TYPE.DEFENCE)
				{
					if (ownedCard.trickCardInfo.serNum == 3003)
					{
						hasDefenceCard = true;
						this.m_curDefenceCardSno = 3003;
						// Insurance is set on the targeted role, which may be the opponent.
						otherRole.isInsurance = false;
						break;
					}
					if (ownedCard.trickCardInfo.serNum == 3001)
					{
						otherRole.isInsurance = true;
					}
				}
			}
			if (hasDefenceCard)
			{
				this.m_effectRole = otherRole;
				globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.DEFENCE_CARD_USE_CAUSE_DESTINY, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				otherRole.restTimes = 2;
				otherRole.restPassTimes = 0;
				otherRole.isFirstRoundRest = true;
				otherRole.driectMoveRoleTo(BLOCK_TYPE.BT_START, true, null);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, otherRole.nickname, 1.6f, 0, 0);
			}
			break;
		}
		case 37:
			if (this.m_effectBuilding == null)
			{
				if (roleBase.curActRole.eachBuildingCntsInType[4] == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有生產類建物，不會受到工業污染影響", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
				else
				{
					this.m_buficonDestinyInfo = null;
					buildingList = new List<buildingCtrl>();
					buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
					for (int j = 0; j < ownBuildingsArr.Length; j++)
					{
						buildingCtrl building = ownBuildingsArr[j];
						if (building.info.type == BUILDING_TYPE.PRODUCE)
						{
							this.m_effectBuilding = building;
							this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
						}
					}
					this.playBuildingEffect(buildingList);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(roleBase.curActRole, ICON_TYPE.DESTINY, this.m_buficonDestinyInfo);
				}
			}
			else
			{
				this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
			}
			break;
		case 38:
			if (this.m_effectBuilding == null)
			{
				if (roleBase.curActRole.eachBuildingCntsInType[2] == 0 && roleBase.curActRole.eachBuildingCntsInType[3] == 0)
				{
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("手上沒有服務類以及物流類建物，無法進行業績拓展", 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
				}
				else
				{
					this.m_buficonDestinyInfo = null;
					buildingList = new List<buildingCtrl>();
					buildingCtrl[] ownBuildingsArr = roleBase.curActRole.ownBuildingsArr.ToArray();
					for (int j = 0; j < ownBuildingsArr.Length; j++)
					{
						buildingCtrl building = ownBuildingsArr[j];
						if (building.info.type == BUILDING_TYPE.SERVICE || building.info.type == BUILDING_TYPE.LOGISTICS)
						{
							this.m_effectBuilding = building;
							this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
						}
					}
					this.playBuildingEffect(buildingList);
					globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(destiny.tipInfo1, 1.6f, 0, 0);
					globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(roleBase.curActRole, ICON_TYPE.DESTINY, this.m_buficonDestinyInfo);
				}
			}
			else
			{
				this.specBuildingBufLogic(isFirstTime, destiny, buildingList);
			}
			break;
		default:
			globalObject.Instance.mainGameLogic.SendMessage("setGameStep", gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, SendMessageOptions.DontRequireReceiver);
			break;
		}
	}
	/// <summary>
	/// Attaches a lasting effect to the acting role and saves its remaining rounds under the key
	/// "destiny" plus the serial. A new serial is stored as a new destinyInfo built from the card.
	/// An existing serial is extended only when the card's own rounds are below 99999; for example,
	/// 2 remaining plus a card of 3 gives 5. A card with 0 or fewer rounds, or a card of 99999
	/// rounds on an existing serial, attaches nothing and shows no icon.
	/// </summary>
	private void addDestinyEffectOnRole(destinyInfo destiny, bool isAddBufficon = true)
	{
		destinyInfo roleEffect = null;
		if (destiny.effectRnds > 0)
		{
			if (!roleBase.curActRole.destinyEffects.ContainsKey(destiny.serNum))
			{
				roleEffect = new destinyInfo(destiny);
				roleBase.curActRole.destinyEffects.Add(destiny.serNum, roleEffect);
				roleBase.curActRole.setRoleSaveData("destiny" + destiny.serNum.ToString(), destiny.effectRnds.ToString());
			}
			else if (destiny.effectRnds < 99999)
			{
				roleBase.curActRole.destinyEffects[destiny.serNum].effectRnds += destiny.effectRnds;
				roleEffect = roleBase.curActRole.destinyEffects[destiny.serNum];
				roleBase.curActRole.setRoleSaveData("destiny" + destiny.serNum.ToString(), roleBase.curActRole.destinyEffects[destiny.serNum].effectRnds.ToString());
			}
		}
		if (roleEffect != null && isAddBufficon)
		{
			globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(roleBase.curActRole, ICON_TYPE.DESTINY, roleEffect);
		}
	}
	/// <summary>
	/// With affected buildings, plays the contend combo on them and calls onCardEffctItems. With
	/// none, it only advances the step, to AFTER_DISASTER when m_curDestinyCard is card 20 and to
	/// AFTER_ROLE_MOVE otherwise. m_curDestinyCard must therefore be set before any fresh landing
	/// reaches this method.
	/// </summary>
	private void playBuildingEffect(List<buildingCtrl> buildingsList)
	{
		if (buildingsList != null && buildingsList.Count > 0)
		{
			globalObject.Instance.mainGameLogic.addComboEffect(PROFIT_COMBO_FLAG.FLAG_CONTEND, buildingsList, 0);
			globalObject.Instance.mainGameLogic.onCardEffctItems(CARD_TYPE.DESTINY);
		}
		else if (this.m_curDestinyCard.serNum == 20)
		{
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_DISASTER, 1.7f);
		}
		else
		{
			globalObject.Instance.mainGameLogic.delaySetGameStep(gameScnLogic.GAME_STEP.AFTER_ROLE_MOVE, 1.7f);
		}
	}
	/// <summary>
	/// Applies one card to the single building in m_effectBuilding. On a fresh landing it marks the
	/// building with a contend combo when the card lowers profit (negative bonus or multiplier
	/// below 1) and with chains otherwise, adds the building to buildingsList (which must not be
	/// null here), and registers or extends the building's copy of the effect. On replay it
	/// re-applies the stored copy, so the building must already hold this serial or the lookup
	/// throws.
	/// </summary>
	private void specBuildingBufLogic(bool isFirstTime, destinyInfo destiny, List<buildingCtrl> buildingsList = null)
	{
		destinyInfo buildingEffect = null;
		if (isFirstTime)
		{
			this.effectType = destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_BUF;
			if (destiny.bufNum < 0 || destiny.bufMutiple < 1f)
			{
				this.m_effectBuilding.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CONTEND, false);
			}
			else
			{
				this.m_effectBuilding.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CHAINS, false);
			}
			buildingsList.Add(this.m_effectBuilding);
			if (destiny.effectRnds > 0)
			{
				// Only a new registration applies the modifiers immediately. An extension just
				// adds rounds, because the modifiers from the earlier application are still on the
				// building.
				if (!this.m_effectBuilding.destinyEffects.ContainsKey(destiny.serNum))
				{
					buildingEffect = new destinyInfo(destiny);
					this.m_effectBuilding.destinyEffects.Add(destiny.serNum, buildingEffect);
					this.m_effectBuilding.setBuildingSaveData("destiny" + destiny.serNum.ToString(), destiny.effectRnds.ToString());
					this.m_effectBuilding.addBufficon<destinyInfo>(buildingEffect);
					if (this.m_effectBuilding.destinyEffects[destiny.serNum].bufNum != 0)
					{
						this.m_effectBuilding.destinyProfitBuf += this.m_effectBuilding.destinyEffects[destiny.serNum].bufNum;
					}
					if (this.m_effectBuilding.destinyEffects[destiny.serNum].bufMutiple != 1f)
					{
						this.m_effectBuilding.destinyProfitMutiple *= this.m_effectBuilding.destinyEffects[destiny.serNum].bufMutiple;
						// A product of exactly 0 stops income. Since init clamps negative
						// multipliers to 0, one card with multiplier 0 keeps the product at 0
						// until the next reset.
						if (this.m_effectBuilding.destinyProfitMutiple == 0f)
						{
							this.m_effectBuilding.isNoIncomeByDestiny = true;
						}
					}
				}
				else if (destiny.effectRnds < 99999)
				{
					this.m_effectBuilding.destinyEffects[destiny.serNum].effectRnds += destiny.effectRnds;
					buildingEffect = this.m_effectBuilding.destinyEffects[destiny.serNum];
					this.m_effectBuilding.setBuildingSaveData("destiny" + destiny.serNum.ToString(), this.m_effectBuilding.destinyEffects[destiny.serNum].effectRnds.ToString());
				}
				// Keeps the effect with the most remaining rounds for the role icon. Buildings
				// holding 3 and 5 rounds leave the 5-round copy, and ties keep the first one seen.
				if (buildingEffect != null)
				{
					if (this.m_buficonDestinyInfo == null)
					{
						this.m_buficonDestinyInfo = buildingEffect;
					}
					else if (buildingEffect.effectRnds > this.m_buficonDestinyInfo.effectRnds)
					{
						this.m_buficonDestinyInfo = buildingEffect;
					}
				}
			}
		}
		else
		{
			if (this.m_effectBuilding.destinyEffects[destiny.serNum].bufNum != 0)
			{
				this.m_effectBuilding.destinyProfitBuf += this.m_effectBuilding.destinyEffects[destiny.serNum].bufNum;
				debugWG.outPut(string.Concat(new string[]
				{
					"[命運] 建物:",
					this.m_effectBuilding.gameObject.name,
					" ",
					this.m_effectBuilding.destinyEffects[destiny.serNum].title,
					"buf: ",
					this.m_effectBuilding.destinyEffects[destiny.serNum].bufNum.ToString(),
					",final: ",
					this.m_effectBuilding.destinyProfitBuf.ToString()
				}));
			}
			if (this.m_effectBuilding.destinyEffects[destiny.serNum].bufMutiple != 1f)
			{
				this.m_effectBuilding.destinyProfitMutiple *= this.m_effectBuilding.destinyEffects[destiny.serNum].bufMutiple;
				if (this.m_effectBuilding.destinyProfitMutiple == 0f)
				{
					this.m_effectBuilding.isNoIncomeByDestiny = true;
				}
				debugWG.outPut(string.Concat(new string[]
				{
					"[命運] 建物:",
					this.m_effectBuilding.gameObject.name,
					" ",
					this.m_effectBuilding.destinyEffects[destiny.serNum].title,
					"buf mutiple: ",
					this.m_effectBuilding.destinyEffects[destiny.serNum].bufMutiple.ToString(),
					",final: ",
					this.m_effectBuilding.destinyProfitMutiple.ToString()
				}));
			}
		}
	}
	/// <summary>
	/// Applies a world card to every non-SPEC building of type bdType, or of any type for ALL. On a
	/// fresh landing it registers or extends the world effect (storing the passed destiny object
	/// itself), saves it, and marks and plays the buildings, but applies no modifier yet. On replay
	/// it adds bufNum to each building's bonus, multiplies its multiplier by bufMutiple, and flags
	/// no income when the card's own multiplier is exactly 0.
	/// </summary>
	private void buildingBufLogic(bool isFirstTime, destinyInfo destiny, BUILDING_TYPE bdType = BUILDING_TYPE.ALL)
	{
		List<buildingCtrl> buildingList = null;
		if (isFirstTime)
		{
			this.effectType = destinyLogic.EFFECT_TYPE.EFFECT_BUILDING_BUF;
			buildingList = new List<buildingCtrl>();
			// A card with 0 or fewer rounds registers nothing, so roundPass and the replays never
			// see it. Extending needs the card's own rounds below 99999; for example, 3 remaining
			// plus a card of 2 gives 5, saved as text.
			if (destiny.effectRnds > 0)
			{
				if (!this.m_allEffectDestiny.ContainsKey(destiny.serNum))
				{
					this.m_allEffectDestiny.Add(destiny.serNum, destiny);
					this.m_destinySaveData.Add(destiny.serNum.ToString(), destiny.effectRnds.ToString());
					this.saveCurWorldDestinyData();
				}
				else if (destiny.effectRnds < 99999)
				{
					this.m_allEffectDestiny[destiny.serNum].effectRnds += destiny.effectRnds;
					this.m_destinySaveData[destiny.serNum.ToString()] = this.m_allEffectDestiny[destiny.serNum].effectRnds.ToString();
					this.saveCurWorldDestinyData();
				}
			}
		}
		roleBase[] allRolesArr = globalObject.Instance.mainGameLogic.allRolesArr.ToArray();
		for (int i = 0; i < allRolesArr.Length; i++)
		{
			roleBase role = allRolesArr[i];
			buildingCtrl[] ownBuildingsArr = role.ownBuildingsArr.ToArray();
			for (int j = 0; j < ownBuildingsArr.Length; j++)
			{
				buildingCtrl building = ownBuildingsArr[j];
				// SPEC buildings never take world modifiers, matching the SPEC skip in
				// checkAndRunDestinyEffect.
				if (building.info.type == BUILDING_TYPE.SPEC)
				{
					continue;
				}
				// The ALL branch and the single-type branch do the same work and differ only in
				// which buildings they let through.
				if (bdType == BUILDING_TYPE.ALL)
				{
					if (isFirstTime)
					{
						if (destiny.bufNum < 0 || destiny.bufMutiple < 1f)
						{
							building.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CONTEND, false);
						}
						else
						{
							building.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CHAINS, false);
						}
						buildingList.Add(building);
					}
					else
					{
						if (destiny.bufNum != 0)
						{
							building.destinyProfitBuf += destiny.bufNum;
							debugWG.outPut(string.Concat(new string[]
							{
								"[命運] 建物:",
								building.gameObject.name,
								" ",
								destiny.title,
								"buf: ",
								destiny.bufNum.ToString(),
								",final: ",
								building.destinyProfitBuf.ToString()
							}));
						}
						if (destiny.bufMutiple != 1f)
						{
							building.destinyProfitMutiple *= destiny.bufMutiple;
							debugWG.outPut(string.Concat(new string[]
							{
								"[命運] 建物:",
								building.gameObject.name,
								" ",
								destiny.title,
								"buf mutiple: ",
								destiny.bufMutiple.ToString(),
								",final: ",
								building.destinyProfitMutiple.ToString()
							}));
						}
						if (destiny.bufMutiple == 0f)
						{
							building.isNoIncomeByDestiny = true;
						}
					}
				}
				else if (building.info.type == bdType)
				{
					if (isFirstTime)
					{
						if (destiny.bufNum < 0 || destiny.bufMutiple < 1f)
						{
							building.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CONTEND, false);
						}
						else
						{
							building.addProfitComboEffect(PROFIT_COMBO_FLAG.FLAG_CHAINS, false);
						}
						buildingList.Add(building);
					}
					else
					{
						if (destiny.bufNum != 0)
						{
							building.destinyProfitBuf += destiny.bufNum;
							debugWG.outPut(string.Concat(new string[]
							{
								"[命運] 建物:",
								building.gameObject.name,
								" ",
								destiny.title,
								"buf: ",
								destiny.bufNum.ToString(),
								",final: ",
								building.destinyProfitBuf.ToString()
							}));
						}
						if (destiny.bufMutiple != 1f)
						{
							building.destinyProfitMutiple *= destiny.bufMutiple;
							debugWG.outPut(string.Concat(new string[]
							{
								"[命運] 建物:",
								building.gameObject.name,
								" ",
								destiny.title,
								"buf mutiple: ",
								destiny.bufMutiple.ToString(),
								",final: ",
								building.destinyProfitMutiple.ToString()
							}));
						}
						if (destiny.bufMutiple == 0f)
						{
							building.isNoIncomeByDestiny = true;
						}
					}
				}
			}
		}
		// Feedback and the follow-up game step come from playBuildingEffect only on a fresh
		// landing; replays change values without advancing the step.
		if (isFirstTime)
		{
			this.playBuildingEffect(buildingList);
		}
	}
	/// <summary>
	/// Cancels the effect named by rmEffectID, where 0 means none. It removes the effect from the
	/// world map and its save entry (then saves) and from every role's destinyEffects. Buildings'
	/// own destinyEffects are not changed here.
	/// </summary>
	private void checkAndRemoveOppsiteDestiny(destinyInfo destiny)
	{
		if (destiny.rmEffectID == 0)
		{
			return;
		}
		if (this.m_allEffectDestiny.ContainsKey(destiny.rmEffectID))
		{
			this.m_allEffectDestiny.Remove(destiny.rmEffectID);
			this.m_destinySaveData.Remove(destiny.rmEffectID.ToString());
			this.saveCurWorldDestinyData();
		}
		roleBase[] allRolesArr = globalObject.Instance.mainGameLogic.allRolesArr.ToArray();
		for (int i = 0; i < allRolesArr.Length; i++)
		{
			roleBase role = allRolesArr[i];
			if (role.destinyEffects.ContainsKey(destiny.rmEffectID))
			{
				role.destinyEffects.Remove(destiny.rmEffectID);
			}
		}
	}
	/// <summary>
	/// Effect kinds chosen by runDestinyLogic. The coin, destroy and popularity kinds come with a
	/// filled m_curPlayEffectItemList, EFFECT_BUILDING_BUF is set by the modifier helpers on fresh
	/// landings, and TYPE_MAX is the reset value meaning none chosen.
	/// </summary>
	public enum EFFECT_TYPE
	{
		EFFECT_BUILDING_BUF,
		EFFECT_BUILDING_COIN_FLY,
		EFFECT_BUILDING_DESTROY,
		EFFECT_POPULAR_VALUE_CHANGE,
		TYPE_MAX
	}
}
