/*
 * Runs one building on a map tile: it grows the model in from zero scale, plays particle and
 * colour effects, and works out the building's profit, spend and earnings from its level, combo
 * flags and active card effects. initST must run first, because it caches the shared effect
 * prefabs in static fields, finds the child objects and creates the dictionaries the other methods
 * use. Persistent state goes through setBuildingSaveData, which pushes the whole key/value
 * dictionary under the tile index. setBuildingLastStateInGame rebuilds level, target mark and card
 * effects from the data handed over by loadBuildingSaveData. Update polls timers and particle
 * systems every frame and runs the smoke and ring callbacks once those effects have finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Investor Wars/Game/map/buildingCtrl")]
public class buildingCtrl : MonoBehaviour {
	/// <summary>
	/// STEP_MAX is the starting state and has no case in setCoinState, so the first request for
	/// JUMP_OUT or HIDE always takes effect.
	/// </summary>
	public enum COIN_STATE : int {
		JUMP_OUT = 0,
		HIDE,
		STEP_MAX,
	};

	/// <summary>
	/// Signature of the callbacks that Update runs when the smoke effect or the makebuff effect
	/// ends.
	/// </summary>
	public delegate void afterEffectDelegate();
	
	/// <summary>
	/// Replaced on every playSmokeEffect call; the default null argument clears it, so no callback
	/// runs after that smoke.
	/// </summary>
	public afterEffectDelegate	m_delegateFuncAfterSmokeEffect;
	public afterEffectDelegate	m_delegateFuncAfterRingEffect;
	
	/// <summary>
	/// These static fields are shared by every building. The ring is a scene object found once, and
	/// each _Tmp field is a prefab loaded once from Resources and instantiated per effect.
	/// </summary>
	private static GameObject	m_bdEffect_Ring = null;
	private static GameObject	m_bdEffect_Bufflight_Tmp = null;
	private static GameObject	m_bdEffect_Debufflight_Tmp = null;
	private static GameObject	m_bdEffect_Makebuff_Tmp = null;
	private static GameObject	m_bdFinishEffect_Smoke_Tmp = null;
	
	private GameObject m_jumpCoin = null;
	private COIN_STATE m_coinState = COIN_STATE.STEP_MAX;
	
	private GameObject m_ringLv2 = null;
	private GameObject m_ringLv3 = null;
	private GameObject m_targetMark = null;
	
	/// <summary>
	/// Per-building effect instances. Update destroys each one when its particles die and sets the
	/// field back to null, so null means that effect is not playing.
	/// </summary>
	private GameObject m_bdFinishEffect_Bufflight = null;
	private GameObject m_bdFinishEffect_Debufflight = null;
	private GameObject m_bdFinishEffect_Makebuff = null;
	private GameObject m_curSmokeEffect = null;
	      
	private buildingInfo m_buildingInfo = null;	
	private tileBlock m_blockOn = null;	
	      
	private uint m_curLevel;
	/// <summary>
	/// While false, the building is still growing in from zero scale; Start and Update both read
	/// it.
	/// </summary>
	private bool m_isNormalSize = false;
	/// <summary>
	/// Zero means no timer is armed; otherwise it holds the Time.time after which scaling (or, for
	/// the notify timer, the purchase notice) starts.
	/// </summary>
	private float m_scaleDelayTimer = 0;
	private float m_notifyDelayTimer = 0;
	private int m_monthEarnSummary = 0;
	private int m_totalSummary = 0;
	private int m_contendCnts = 0;
	private PROFIT_COMBO_FLAG m_profitComboFlag = PROFIT_COMBO_FLAG.FLAG_NONE;
	private int m_monthSpend;
	private int m_priceBuy;
	private String m_nameShowOut;
	private int m_baseProfit;
	private int m_baseProfitAdd;
	private int m_profit;
	private int m_profitBuf;
	private int m_destinyProfitBuf;
	/// <summary>
	/// Product of the bufMutiple values of the active destiny cards; 1 is neutral, and a product of
	/// 0 sets isNoIncomeByDestiny.
	/// </summary>
	private float m_destinyProfitMutiple;
	private int m_trickProfitBuf;
	private float m_trickProfitMutiple;
	private int m_investProfitBuf;
	private bool m_isSmokeEffectPlay;
	/// <summary>
	/// Zero means the random-colour flicker is off.
	/// </summary>
	private float m_nextRndColorTime;
	private float m_endRndColorTime;
	private int m_popularBuf;
	private int m_spendReduce = 0;
	private bool m_isNoIncomeByDestiny = false;
	private bool m_isNoIncomeByTrick = false;
	private bool m_isNotNeedSkillPt = false;
	private bool m_isTarget;
	/// <summary>
	/// FIFO queue of combo flags whose visual effect still has to play; playProfitComboEffect takes
	/// one flag per call.
	/// </summary>
	private List<PROFIT_COMBO_FLAG> m_comboFlagList = null;
	
	/// <summary>
	/// Keys used here include infoNum, curLevel, baseProfitAdd, investProfitBuf, isTarget,
	/// destiny&lt;serNum&gt; and trick&lt;serNum&gt;, all stored as strings.
	/// </summary>
	private Dictionary<string, string> m_buildingSaveData = null;
	private Dictionary<int, destinyInfo> m_destinyEffects = null;
	private Dictionary<int, trickCardInfo> m_trickEffects = null;
	/// <summary>
	/// Holds destinyInfo and trickCardInfo objects in the order they were added; removeBufficon
	/// tells them apart by runtime type.
	/// </summary>
	private ArrayList m_buffIconSnoArrList = null;
	
	/// <summary>
	/// A building that is not already full size starts at zero scale so that Update can grow it in.
	/// </summary>
	void Start () {		
		if (!m_isNormalSize) {
			transform.localScale = Vector3.zero;
		}
	}
	
	void Update () {
		if (!isNormalSize) {
			// On the first frame that is not full size, this arms a 0.45-second delay and plays a
			// sound. Once the timer is non-zero it is not armed again.
			if (m_scaleDelayTimer == 0) {
				m_scaleDelayTimer = Time.time + 0.45f;
				globalObject.Instance.playSnd(14);
			}
		}
		
		if (m_scaleDelayTimer != 0 && (Time.time > m_scaleDelayTimer)) {
			// MoveTowards limits the step by vector length. The distance from zero to one is about
			// 1.73, so at 5.2 per second the grow takes about 0.33 s.
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, 5.2f*Time.deltaTime);
			if (utilityFunc.V3Equal(transform.localScale, Vector3.one)) {
				// The isNormalSize setter snaps the scale to exactly one, which removes any
				// leftover from the float comparison.
				isNormalSize = true;
				m_scaleDelayTimer = 0;
				
				playSmokeEffect();
				// The purchase notice waits 1.2 s when situation tips are queued, otherwise 0.1 s.
				if (globalObject.Instance.mainGameLogic.situationTip.tipsListCnt > 0) {
					m_notifyDelayTimer = Time.time + 1.2f;
				}
				else {
					m_notifyDelayTimer = Time.time + 0.1f;
				}
			}
		}
		
		if (m_notifyDelayTimer != 0 && (Time.time > m_notifyDelayTimer)) {
			// Runs once per grow: it sends the negative purchase price and, unless
			// isNotNeedSkillPt is set, deducts the first skillPts entry from the acting role.
			// Resetting the timer stops a repeat.
			globalObject.Instance.mainGameLogic.SendMessage("onBuildingBought", -priceBuy, SendMessageOptions.DontRequireReceiver);	
			if (!m_isNotNeedSkillPt) {
				globalObject.Instance.mainGameLogic.roleSkillAdd(roleBase.curActRole, -info.skillPts[0]);
			}
			m_notifyDelayTimer = 0;
		}
		
		// The ring is the shared static object, so any building's Update deactivates it once its
		// particles stop. This needs initST to have set it.
		if (!m_bdEffect_Ring.GetComponent<ParticleSystem>().IsAlive()) {
			NGUITools.SetActive(m_bdEffect_Ring, false);
		}
		
		// Bufflight and debufflight are only destroyed; only makebuff triggers the ring callback.
		if (m_bdFinishEffect_Bufflight) {
			if (m_bdFinishEffect_Bufflight.activeSelf) {
				if (!m_bdFinishEffect_Bufflight.GetComponent<ParticleSystem>().IsAlive()) {
					NGUITools.Destroy(m_bdFinishEffect_Bufflight);
					m_bdFinishEffect_Bufflight = null;
				}
			}
		}
		
		if (m_bdFinishEffect_Debufflight) {
			if (m_bdFinishEffect_Debufflight.activeSelf) {
				if (!m_bdFinishEffect_Debufflight.GetComponent<ParticleSystem>().IsAlive()) {
					NGUITools.Destroy(m_bdFinishEffect_Debufflight);
					m_bdFinishEffect_Debufflight = null;
				}
			}
		}
		
		if (m_bdFinishEffect_Makebuff) {
			if (m_bdFinishEffect_Makebuff.activeSelf) {
				if (!m_bdFinishEffect_Makebuff.GetComponent<ParticleSystem>().IsAlive()) {
					NGUITools.Destroy(m_bdFinishEffect_Makebuff);
					m_bdFinishEffect_Makebuff = null;
					
					// The delegate is not cleared after this call, so it also runs when a later
					// makebuff from playProfitComboEffect ends, unless playRingEffect has replaced
					// it.
					if (m_delegateFuncAfterRingEffect != null) {
						m_delegateFuncAfterRingEffect();
					}
				}
			}
		}
		
		// The smoke object is destroyed once its particles have died. Its reference turning null
		// is the only sign that the smoke is done and that the smoke callback may run.
		if (m_isSmokeEffectPlay) {
			if (m_curSmokeEffect != null && !m_curSmokeEffect.GetComponent<ParticleSystem>().IsAlive()) {
				Destroy(m_curSmokeEffect);
			}
			if (m_curSmokeEffect == null) {
				m_isSmokeEffectPlay = false;
				
				if (m_delegateFuncAfterSmokeEffect != null) {
					m_delegateFuncAfterSmokeEffect();
				}
			}
		}
		
		// Every 0.06 s this sets a random RGB colour on the material's _Color. Once past the end
		// time it restores white and sets the timer to 0, which stops the flicker.
		if (m_nextRndColorTime != 0 && (Time.time > m_nextRndColorTime)) {
			m_nextRndColorTime = Time.time + 0.06f;
			float rndr = UnityEngine.Random.Range(0.0f, 1.0f);
			float rndg = UnityEngine.Random.Range(0.0f, 1.0f);
			float rndb = UnityEngine.Random.Range(0.0f, 1.0f);
			transform.GetComponent<Renderer>().material.SetColor("_Color", new Color(rndr, rndg, rndb, 1));
			if (Time.time > m_endRndColorTime) {
				m_nextRndColorTime = 0;
				transform.GetComponent<Renderer>().material.SetColor("_Color", new Color(1, 1, 1, 1));
			}
		}
	}
	
	/// <summary>
	/// Must be called before Update and before any method that reads the lists, dictionaries or
	/// child objects. The static effects are loaded only while their fields are unset, and the 1.5
	/// playback speed is set on the ring and its direct children only once.
	/// </summary>
	public void initST () {
		GameObject gmGO = GameObject.Find ("gameMain");
		
		m_comboFlagList = new List<PROFIT_COMBO_FLAG>();
		
		m_buffIconSnoArrList = new ArrayList();
		
		if (!m_bdEffect_Ring) {
			m_bdEffect_Ring = gmGO.transform.FindChild("commonGO").FindChild("bdFinish_Ring").gameObject;
			m_bdEffect_Ring.GetComponent<ParticleSystem>().playbackSpeed = 1.5f;
			foreach (Transform child in m_bdEffect_Ring.transform) {
				child.GetComponent<ParticleSystem>().playbackSpeed = 1.5f;
			}
		}
		
		if (!m_bdEffect_Bufflight_Tmp) {
			m_bdEffect_Bufflight_Tmp = Resources.Load("effect/bdeffect_bufflight") as GameObject;
		}
		
		if (!m_bdEffect_Debufflight_Tmp) {
			m_bdEffect_Debufflight_Tmp = Resources.Load("effect/bdeffect_debufflight") as GameObject;
		}
		
		if (!m_bdEffect_Makebuff_Tmp) {
			m_bdEffect_Makebuff_Tmp = Resources.Load("effect/bdeffect_makebuff") as GameObject;
		}
		
		if (!m_bdFinishEffect_Smoke_Tmp) {
			m_bdFinishEffect_Smoke_Tmp = Resources.Load("effect/bdfinish_smoke") as GameObject;
		}
		
		// These child names must exist under the building, otherwise FindChild returns null and
		// reading .gameObject throws.
		m_jumpCoin = transform.transform.FindChild("jumpOutMoney").gameObject;
		m_ringLv2 = transform.transform.FindChild("bdLv2").gameObject;
		m_ringLv3 = transform.transform.FindChild("bdLv3").gameObject;
		m_targetMark = transform.transform.FindChild("targetMark").gameObject;
		
		NGUITools.SetActive(m_ringLv2, false);
		NGUITools.SetActive(m_ringLv3, false);
		NGUITools.SetActive(m_jumpCoin, false);
		NGUITools.SetActive(m_targetMark, false);
		
		// Both multipliers start at 1 so that multiplying in card values begins from a neutral
		// factor.
		m_destinyEffects = new Dictionary<int, destinyInfo>();
		m_trickEffects = new Dictionary<int, trickCardInfo>();
		m_buildingSaveData = new Dictionary<string, string>();
		
		m_monthEarnSummary			= 0;
		m_totalSummary				= 0;
		m_destinyProfitMutiple 		= 1f;
		m_trickProfitMutiple		= 1f;
	}
	
	/// <summary>
	/// A null value removes the key; any other value inserts or overwrites it. The whole dictionary
	/// is then pushed under the tile index, so blockOn must already be set. In teach mode nothing
	/// is stored or pushed.
	/// </summary>
	public void setBuildingSaveData(string key, string value) {
		if (globalObject.isTeachMode) {
			return;
		}

		if (value == null) {
			if (m_buildingSaveData.ContainsKey(key)) {
				m_buildingSaveData.Remove(key);
			}
		}
		else {
			if (m_buildingSaveData.ContainsKey(key)) {
				m_buildingSaveData[key] = value;
			}
			else {
				m_buildingSaveData.Add(key, value);	
			}
		}
		
		gameScnLogic.setGameSaveData("building", m_blockOn.index.ToString(), m_buildingSaveData);
	}
	
	/// <summary>
	/// Replaces the dictionary by converting each value with ToString. Call it before
	/// setBuildingLastStateInGame, which reads these entries.
	/// </summary>
	public void loadBuildingSaveData(Dictionary<string, object> saveDataDic) {
		m_buildingSaveData = new Dictionary<string, string>();
		foreach(KeyValuePair<string, object> kvp in saveDataDic) {
			m_buildingSaveData.Add(kvp.Key, kvp.Value.ToString());
		}
	}
	
	public void setBuildingLastStateInGame() {
		debugWG.outPut("begin setBuilding_" + gameObject.name + "_LastStateInGame~");
		int curBuildingNum;
		
		// infoNum takes precedence over buildingOnTile when both keys are present.
		if (m_buildingSaveData.ContainsKey("infoNum")) {
			curBuildingNum = System.Convert.ToInt32(m_buildingSaveData["infoNum"]);
			m_buildingInfo = buildingInfo.getBuildingInfobyNum(curBuildingNum);
		}
		else if (m_buildingSaveData.ContainsKey("buildingOnTile")) {
			curBuildingNum = System.Convert.ToInt32(m_buildingSaveData["buildingOnTile"]);
			m_buildingInfo = buildingInfo.getBuildingInfobyNum(curBuildingNum);
		}
		
		// Level-0 profit and spend are applied first; updateStByLevel below overwrites them with
		// the saved level's values.
		if (m_buildingInfo != null) {
			m_baseProfit 	= m_buildingInfo.profit[0];
			m_monthSpend	= m_buildingInfo.spend[0];
			buildingTextures.setBuildMeshTexture(gameObject, m_buildingInfo.modal);
		}
		
		blockOn.owner.updateOwnBlock(blockOn);
		
		globalObject.Instance.mainGameLogic.updateTileBuildingInfo(blockOn.atStreet, blockOn.order, this, blockOn.owner);
		
		if (m_buildingSaveData.ContainsKey("baseProfitAdd")) {
			m_baseProfitAdd = System.Convert.ToInt32(m_buildingSaveData["baseProfitAdd"]);
		}
		
		if (m_buildingSaveData.ContainsKey("investProfitBuf")) {
			m_investProfitBuf = System.Convert.ToInt32(m_buildingSaveData["investProfitBuf"]);
		}
		
		if (m_buildingSaveData.ContainsKey("curLevel")) {
			m_curLevel = System.Convert.ToUInt32(m_buildingSaveData["curLevel"]);
		}

		if(m_buildingSaveData.ContainsKey("isTarget"))
		{
			// Only a stored 1 gives true; any other number clears the target mark.
			m_isTarget = (System.Convert.ToUInt32(m_buildingSaveData["isTarget"]) == 1u)?true:false;
			NGUITools.SetActive(m_targetMark, m_isTarget);
		}
		
		updateStByLevel();
		
		// Each destiny card with a saved key gets a copy carrying the saved remaining rounds. Its
		// bufNum is added and its multiplier multiplied in; for example, 0.5 and 2 give 1.0, while
		// any 0 makes the product 0 and stops income.
		foreach(destinyInfo cDestinyInfo in destinyCards.infos) {
			if (m_buildingSaveData.ContainsKey("destiny" + cDestinyInfo.serNum.ToString())) {
				destinyInfo newInfo = new destinyInfo(cDestinyInfo);
				newInfo.effectRnds = System.Convert.ToInt32(m_buildingSaveData["destiny" + cDestinyInfo.serNum.ToString()]);
				m_destinyEffects.Add(cDestinyInfo.serNum, newInfo);
				
				if (newInfo.bufNum != 0) {
					destinyProfitBuf += newInfo.bufNum;
				}
				if (newInfo.bufMutiple != 1) {
					m_destinyProfitMutiple *= newInfo.bufMutiple;
					if (m_destinyProfitMutiple == 0) {
						isNoIncomeByDestiny = true;
					}
				}
				
				addBufficon<destinyInfo>(newInfo);
				globalObject.Instance.mainGameLogic.addBuffIcon<destinyInfo>(blockOn.owner, ICON_TYPE.DESTINY, newInfo);
			}
		}
		
		// Trick cards are restored the same way from allTrickCardsDictionary, using the trick
		// multiplier and the no-income flag.
		foreach(KeyValuePair<int, trickCardInfo> kvp in trickCardInfo.allTrickCardsDictionary) {
			if (m_buildingSaveData.ContainsKey("trick" + kvp.Value.serNum.ToString())) {
				trickCardInfo newInfo = new trickCardInfo(kvp.Value);
				newInfo.effectRnds = System.Convert.ToInt32(m_buildingSaveData["trick" + kvp.Value.serNum.ToString()]);
				m_trickEffects.Add(kvp.Value.serNum, newInfo);
				
				if (newInfo.bufNum != 0) {
					trickProfitBuf += newInfo.bufNum;
				}
				if (newInfo.bufMutiple != 1) {
					m_trickProfitMutiple *= newInfo.bufMutiple;
					if (m_trickProfitMutiple == 0) {
						isNoIncomeByTrick = true;
					}
				}
				
				addBufficon<trickCardInfo>(newInfo);
				globalObject.Instance.mainGameLogic.addBuffIcon<trickCardInfo>(blockOn.owner, ICON_TYPE.TRICK, newInfo);
			}
		}
		
		// A null value stores nothing, so this call serves to push the fully rebuilt dictionary to
		// the game save.
		setBuildingSaveData(string.Empty, null);
		debugWG.outPut("setBuilding_" + gameObject.name + "_LastStateInGame end");
	}
	
	/// <summary>
	/// Called once per round for one card type. Rounds from 1 to 99998 count down, so 3 is saved as
	/// "2", and 1 reaches 0, deletes its save key and queues removal. Values of 0 or 99999 and
	/// above stay unchanged.
	/// </summary>
	public void checkCardEffect(CARD_TYPE cdType) {
		switch(cdType) {
		case CARD_TYPE.DESTINY:
			List<int> rmsDestiny = new List<int>();
			foreach(KeyValuePair<int, destinyInfo> kvp in this.destinyEffects) {
				debugWG.outPut("[命運:]" + kvp.Value.title + " 在 " + gameObject.name + ",效果剩餘 " + kvp.Value.effectRnds.ToString() + " 回合");
				if (kvp.Value.effectRnds > 0 && kvp.Value.effectRnds < 99999) {
					if (--kvp.Value.effectRnds == 0) {
						rmsDestiny.Add(kvp.Key);
						setBuildingSaveData("destiny" + kvp.Key.ToString(), null);
						continue;
					}
				}
				setBuildingSaveData("destiny" + kvp.Key.ToString(), kvp.Value.effectRnds.ToString());
			}
			// Removal waits until enumeration is finished, because a Dictionary cannot change
			// while a foreach runs over it.
			foreach (int rmDestiny in rmsDestiny) {
				removeBufficon(rmDestiny);
				this.destinyEffects.Remove(rmDestiny);
			}
			break;
		case CARD_TYPE.TRICK:
			// Unlike destiny effects, every trick effect's passRnds is incremented, including
			// effects that end this round.
			rmsDestiny = new List<int>();
			foreach(KeyValuePair<int, trickCardInfo> kvp in this.trickEffects) {
				debugWG.outPut("[卡片:]" + kvp.Value.title + " 在 " + gameObject.name + ",效果剩餘 " + kvp.Value.effectRnds.ToString() + " 回合");
				bool isEffectEnd = false;
				if (kvp.Value.effectRnds > 0 && kvp.Value.effectRnds < 99999) {
					if (--kvp.Value.effectRnds == 0) {
						rmsDestiny.Add(kvp.Key);
						setBuildingSaveData("trick" + kvp.Key.ToString(), null);
						isEffectEnd = true;
					}
				}
				if (!isEffectEnd) {
					setBuildingSaveData("trick" + kvp.Key.ToString(), kvp.Value.effectRnds.ToString());
				}
				
				kvp.Value.passRnds++;
			}
			foreach (int rmDestiny in rmsDestiny) {
				removeBufficon(rmDestiny);
				this.trickEffects.Remove(rmDestiny);
			}
			break;
		}
	}
	
	/// <summary>
	/// A repeated request for the current state returns early, so a playing jump animation is not
	/// restarted. JUMP_OUT replays "jump" from time 0.
	/// </summary>
	public void setCoinState (COIN_STATE coinSt) {
		if (m_coinState == coinSt) {
			return;
		}
		
		m_coinState = coinSt;
		
		switch(m_coinState) {
		case COIN_STATE.JUMP_OUT:
			NGUITools.SetActive(m_jumpCoin, true);
			m_jumpCoin.transform.FindChild("money_coin").GetComponent<Animator>().Play("jump", -1, 0);
			break;
			
		case COIN_STATE.HIDE:
			NGUITools.SetActive(m_jumpCoin, false);
			break;
		}
	}
	
	/// <summary>
	/// SPEC buildings never gain flags. Flags are OR'd, so adding one twice has no further effect.
	/// </summary>
	public void addProfitComboFlags(PROFIT_COMBO_FLAG flag) {
		if (info.type != BUILDING_TYPE.SPEC) {
			m_profitComboFlag |= flag;
		}
	}
	
	public void removeProfitComboFlags (PROFIT_COMBO_FLAG flag) {
		// FLAG_MAX clears all flags even on SPEC buildings; any other flag clears only its own
		// bits, and only on non-SPEC buildings.
		if (flag == PROFIT_COMBO_FLAG.FLAG_MAX) {
			m_profitComboFlag = PROFIT_COMBO_FLAG.FLAG_NONE;
		}
		else {
			if (info.type != BUILDING_TYPE.SPEC) {
				m_profitComboFlag &= ~flag;
			}
		}
	}
	
	/// <summary>
	/// True when any bit of the given flag is set.
	/// </summary>
	public bool isHaveProfitComboFlags (PROFIT_COMBO_FLAG flag) {
		if (info.type == BUILDING_TYPE.SPEC) {
			return false;
		}
		
		if ((m_profitComboFlag & flag) == PROFIT_COMBO_FLAG.FLAG_NONE) {
			return false;			
		}
		
		return true;
	}
	
	/// <summary>
	/// During initial loading the flag is not queued, so restored combos set their flags without
	/// playing effects.
	/// </summary>
	public void addProfitComboEffect(PROFIT_COMBO_FLAG flag, bool addFlag = false) {
		if (info.type == BUILDING_TYPE.SPEC) {
			return;
		}
		
		if (!globalObject.isOnInitLoading) {
			m_comboFlagList.Add(flag);
		}
		
		if (addFlag) {
			addProfitComboFlags(flag);
		}
	}
		
	/// <summary>
	/// The smoke is placed at local (0,0,0.8) and then unparented, so it keeps that world position
	/// but no longer follows the building's transform.
	/// </summary>
	public void playSmokeEffect(afterEffectDelegate delegateFuncAfterSmokeEffect = null) {
		m_curSmokeEffect = Instantiate(m_bdFinishEffect_Smoke_Tmp) as GameObject;
		m_curSmokeEffect.transform.parent = transform;
		m_curSmokeEffect.transform.localPosition = new Vector3(0, 0, 0.8f);
		m_curSmokeEffect.transform.parent = null;
		NGUITools.SetActive(m_curSmokeEffect, true);
		m_isSmokeEffectPlay = true;
		
		m_delegateFuncAfterSmokeEffect = delegateFuncAfterSmokeEffect;
	}
	
	/// <summary>
	/// Parented to the building and turned 90° about X. Update runs the callback when this
	/// instance's particles die.
	/// </summary>
	public void playRingEffect(afterEffectDelegate delegateFuncAfterRingEffect = null) {
		m_bdFinishEffect_Makebuff = Instantiate(m_bdEffect_Makebuff_Tmp) as GameObject;
		m_bdFinishEffect_Makebuff.transform.parent = transform;
		m_bdFinishEffect_Makebuff.transform.localPosition = Vector3.zero;
		m_bdFinishEffect_Makebuff.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
		NGUITools.SetActive(m_bdFinishEffect_Makebuff, true);
		
		m_delegateFuncAfterRingEffect = delegateFuncAfterRingEffect;
	}
	
	/// <summary>
	/// Plays the effect for the oldest queued flag; each further call plays the next one.
	/// </summary>
	public void playProfitComboEffect() {
		if (m_comboFlagList == null) {
			return;
		}
		if (m_comboFlagList.Count == 0) {
			return;
		}
		
		PROFIT_COMBO_FLAG flag = m_comboFlagList[0];
		m_comboFlagList.RemoveAt(0);
		
		// MONOPOLY plays makebuff and bufflight, CHAINS/AFFILIATES/SUPPORT play bufflight, CONTEND
		// and the two OPP flags play debufflight, PREDOMINANT/SUPPORT_MAKE play makebuff, and any
		// other value plays nothing.
		switch(flag) {
		case PROFIT_COMBO_FLAG.FLAG_MONOPOLY:
			m_bdFinishEffect_Makebuff = Instantiate(m_bdEffect_Makebuff_Tmp) as GameObject;
			m_bdFinishEffect_Makebuff.transform.parent = transform;
			m_bdFinishEffect_Makebuff.transform.localPosition = Vector3.zero;
			m_bdFinishEffect_Makebuff.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
			NGUITools.SetActive(m_bdFinishEffect_Makebuff, true);
			
			m_bdFinishEffect_Bufflight = Instantiate(m_bdEffect_Bufflight_Tmp) as GameObject;
			m_bdFinishEffect_Bufflight.transform.parent = transform;
			m_bdFinishEffect_Bufflight.transform.localPosition = Vector3.zero;
			m_bdFinishEffect_Bufflight.transform.localRotation = Quaternion.Euler(Vector3.zero);
			NGUITools.SetActive(m_bdFinishEffect_Bufflight, true);
			globalObject.Instance.playSnd(21);
			break;
		case PROFIT_COMBO_FLAG.FLAG_CHAINS:
		case PROFIT_COMBO_FLAG.FLAG_AFFILIATES:
		case PROFIT_COMBO_FLAG.FLAG_SUPPORT:
			m_bdFinishEffect_Bufflight = Instantiate(m_bdEffect_Bufflight_Tmp) as GameObject;
			m_bdFinishEffect_Bufflight.transform.parent = transform;
			m_bdFinishEffect_Bufflight.transform.localPosition = Vector3.zero;
			m_bdFinishEffect_Bufflight.transform.localRotation = Quaternion.Euler(Vector3.zero);
			NGUITools.SetActive(m_bdFinishEffect_Bufflight, true);
			globalObject.Instance.playSnd(21);
			break;
				
		case PROFIT_COMBO_FLAG.FLAG_CONTEND:
		case PROFIT_COMBO_FLAG.FLAG_PREDOMINANT_OPP:
		case PROFIT_COMBO_FLAG.FLAG_MONOPOLY_OPP:
			m_bdFinishEffect_Debufflight = Instantiate(m_bdEffect_Debufflight_Tmp) as GameObject;
			m_bdFinishEffect_Debufflight.transform.parent = transform;
			m_bdFinishEffect_Debufflight.transform.localPosition = Vector3.zero;
			m_bdFinishEffect_Debufflight.transform.localRotation = Quaternion.Euler(Vector3.zero);
			NGUITools.SetActive(m_bdFinishEffect_Debufflight, true);
			globalObject.Instance.playSnd(23);
			break;
				
		case PROFIT_COMBO_FLAG.FLAG_PREDOMINANT:
		case PROFIT_COMBO_FLAG.FLAG_SUPPORT_MAKE:
			m_bdFinishEffect_Makebuff = Instantiate(m_bdEffect_Makebuff_Tmp) as GameObject;
			m_bdFinishEffect_Makebuff.transform.parent = transform;
			m_bdFinishEffect_Makebuff.transform.localPosition = Vector3.zero;
			m_bdFinishEffect_Makebuff.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
			NGUITools.SetActive(m_bdFinishEffect_Makebuff, true);
			globalObject.Instance.playSnd(22);
			break;
		}
	}
	
	/// <summary>
	/// The flicker starts 0.02 s from now and ends at 0.8 s, giving about 13 colour changes at 0.06
	/// s intervals.
	/// </summary>
	public void playRndColor() {
		m_nextRndColorTime = Time.time + 0.02f;
		m_endRndColorTime = Time.time + 0.8f;
	}
	
	/// <summary>
	/// Stores any object, but removeBufficon only recognises destinyInfo and trickCardInfo entries.
	/// </summary>
	public void addBufficon<T>(T info) {
		m_buffIconSnoArrList.Add(info);
	}
	
	/// <summary>
	/// Removes only the first entry whose type matches and whose serNum equals the argument, and
	/// removes its icon from the main logic. A trick entry also calls setEndTip, which receives the
	/// owner and this building only for serNum 2016.
	/// </summary>
	public void removeBufficon(int serNum) {
		for (int i=0; i<m_buffIconSnoArrList.Count; ++i) {
			if (m_buffIconSnoArrList[i].GetType() == typeof(destinyInfo)) {
				destinyInfo info = (destinyInfo)m_buffIconSnoArrList[i];
				if (info.serNum == serNum) {
					globalObject.Instance.mainGameLogic.removeBuffIcon<destinyInfo>(blockOn.owner, ICON_TYPE.DESTINY, info);
					m_buffIconSnoArrList.RemoveAt(i);
					break;
				}
			}
			else if (m_buffIconSnoArrList[i].GetType() == typeof(trickCardInfo)) {
				trickCardInfo info = (trickCardInfo)m_buffIconSnoArrList[i];
				if (info.serNum == serNum) {
					if(serNum == 2016)
						globalObject.Instance.mainGameLogic.trickcardlogic.setEndTip(serNum, blockOn.owner, this);
					else
						globalObject.Instance.mainGameLogic.trickcardlogic.setEndTip(serNum, null, null);

					globalObject.Instance.mainGameLogic.removeBuffIcon<trickCardInfo>(blockOn.owner, ICON_TYPE.TRICK, info);
					m_buffIconSnoArrList.RemoveAt(i);
					break;
				}	
			}
		}
	}
	
	/// <summary>
	/// Spend and base profit are indexed by level, so the level must be within both arrays. Levels
	/// 0, 1 and 2 set scale 1, 1.05 and 1.15 and show the matching ring; other levels leave scale
	/// and rings as they are.
	/// </summary>
	private void updateStByLevel () {
		m_monthSpend = m_buildingInfo.spend[m_curLevel];
		m_baseProfit = m_buildingInfo.profit[m_curLevel];
		
		if (m_curLevel == 0) {
			transform.localScale = Vector3.one;
			NGUITools.SetActive(m_ringLv2, false);
			NGUITools.SetActive(m_ringLv3, false);
		}
		else if (m_curLevel == 1) {
			transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
			NGUITools.SetActive(m_ringLv2, true);
			NGUITools.SetActive(m_ringLv3, false);
		}
		else if (m_curLevel == 2) {
			transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
			NGUITools.SetActive(m_ringLv2, false);
			NGUITools.SetActive(m_ringLv3, true);
		}
	}
	
	/// <summary>
	/// Accumulates the value and saves the running total, not the increment.
	/// </summary>
	public void addBaseProfit (int add) {
		m_baseProfitAdd += add;
		
		setBuildingSaveData("baseProfitAdd", m_baseProfitAdd.ToString());
	}
	
	/////////////////////////////////////////////////////////////////////////////////////
	// Get & Set Function //
	////////////////////////
	public ArrayList buffIconSnoArrList {
		get {return m_buffIconSnoArrList;}
	}
	
	public buildingInfo info {
		get {return m_buildingInfo;}
		// Persists the info number and resets profit and spend to the level-0 values without
		// touching m_curLevel.
		set {
			m_buildingInfo = value;
			setBuildingSaveData("infoNum", m_buildingInfo.number.ToString());
			m_baseProfit = m_buildingInfo.profit[0];
			m_monthSpend = info.spend[0];
		}
	}
	
	public uint curLevel {
		get {return m_curLevel;}
		// Applies the level's stats and scale first, then persists the level.
		set {
			m_curLevel = value;
			updateStByLevel();
			setBuildingSaveData("curLevel", m_curLevel.ToString());
		}
	}
	
	/// <summary>
	/// Earnings are cost[level] × profitFinal × factor / 10000, where the factor depends on type.
	/// For example, catering with cost 1000, profitFinal 10 and popularity 150 earns 1500. A
	/// popularity of exactly 200 uses 250 for catering, service and logistics. The getter also
	/// records the factor in m_popularBuf.
	/// </summary>
	public int earn {
		get {
			if (m_buildingInfo.type == BUILDING_TYPE.CATERING || m_buildingInfo.type == BUILDING_TYPE.SERVICE) {
				if (m_blockOn.popular == 200) {
					m_popularBuf = 250;
					return (int)(m_buildingInfo.cost[m_curLevel] * profitFinal * 250.0f/10000.0f);
				}
				
				m_popularBuf = m_blockOn.popular;
				return (int)((float)(m_buildingInfo.cost[m_curLevel] * profitFinal) * m_blockOn.popular/10000.0f);
			}
			else if (m_buildingInfo.type == BUILDING_TYPE.LOGISTICS) {
				if (m_blockOn.popular == 200) {
					m_popularBuf = 250;
					return (int)(m_buildingInfo.cost[m_curLevel] * profitFinal * 250.0f/10000.0f);
				}
				if (m_blockOn.popular < 100) {
					m_popularBuf = 100;
				}
				else {
					m_popularBuf = m_blockOn.popular;
				}
				return (int)((float)(m_buildingInfo.cost[m_curLevel] * profitFinal) * m_blockOn.popular/10000.0f);
			}
			else if (m_buildingInfo.type == BUILDING_TYPE.PRODUCE) {
				if (m_buildingInfo.number == 4009) {
					return 0;
				}
				m_popularBuf = 200 - m_blockOn.popular;
				// PRODUCE uses the inverse of popularity: at popularity 50 the factor is 150.
				return (int)((float)(m_buildingInfo.cost[m_curLevel] * profitFinal) * (200 - m_blockOn.popular)/10000.0f);
			}
			
			m_popularBuf = 100;
			// Other types use integer division: cost 350 with profitFinal 3 gives 1050/100 = 10.
			return m_buildingInfo.cost[m_curLevel] * profitFinal / 100;
		}
	}
	
	public int curProfit {
		get {
			// The multipliers scale only the base profit, and the add is flat. For example, base
			// 10 × 0.5 × 2 = 10, plus 3 gives 13, with the float product truncated.
			m_profit = (int)(m_baseProfit * m_destinyProfitMutiple * m_trickProfitMutiple) + m_baseProfitAdd;
			return m_profit;
		}
	}
	
	public int baseProfit {
		get {return m_baseProfit;}
	}
			
	public int monthEarnSummary {
		get {return m_monthEarnSummary;}
		set {m_monthEarnSummary = value;}
	}
	
	public int totalSummary {
		get {return m_totalSummary;}
		set {m_totalSummary = value;}
	}
	
	public int contendCnts {
		get {return m_contendCnts;}
		set {m_contendCnts = value;}
	}
	
	public tileBlock blockOn {
		get {return m_blockOn;}
		set {m_blockOn = value;}
	}
	
	/// <summary>
	/// This works out to max(0, monthSpend, halved and truncated under FLAG_SUPPORT, minus
	/// spendReduce). For example, 100 with SUPPORT and a reduce of 10 gives 40; without SUPPORT it
	/// gives 90.
	/// </summary>
	public int spend {
		get {return m_monthSpend - spendDown;}
	}
	
	public int spendDown {
		get {
			int rv = m_monthSpend;
			int downNum = 0;
			
			if ((m_profitComboFlag & PROFIT_COMBO_FLAG.FLAG_SUPPORT) != 0) {
				downNum = m_monthSpend / 2;
			}
			else {
				downNum = m_monthSpend;
			}
			
			downNum -= m_spendReduce;
			if (downNum < 0) {
				downNum = 0;
			}
			
			return (rv - downNum);
		}
	}
	
	public int spendReduce {
		get {return m_spendReduce;}
		set {m_spendReduce = value;}
	}
	
	public int priceBuy {
		get {return m_priceBuy;}
		set {m_priceBuy = value;}
	}
		
	public string nameShowOut {
		get {return m_nameShowOut;}
		set {m_nameShowOut = value;}
	}
	
	/// <summary>
	/// Rebuilt on every read from the combo flags. CONTEND subtracts 3 + (contendCnts − 3) × 3, so
	/// 3 contenders give −3 and 5 give −9. For the leading role, each potentialList entry equal to
	/// the building type adds 1.
	/// </summary>
	public int profitBuf {
		get {
			m_profitBuf = 0;
			if ((m_profitComboFlag & PROFIT_COMBO_FLAG.FLAG_MONOPOLY) != 0) {
				m_profitBuf += 3;
			}
			if ((m_profitComboFlag & PROFIT_COMBO_FLAG.FLAG_MONOPOLY_OPP) != 0) {
				m_profitBuf -= 3;
			}
			if ((m_profitComboFlag & PROFIT_COMBO_FLAG.FLAG_CHAINS) != 0) {
				m_profitBuf += 2;
			}
			if ((m_profitComboFlag & PROFIT_COMBO_FLAG.FLAG_AFFILIATES) != 0) {
				m_profitBuf += 5;
			}
			if ((m_profitComboFlag & PROFIT_COMBO_FLAG.FLAG_CONTEND) != 0) {
				m_profitBuf -= (3 + (m_contendCnts-3)*3);
			}
			if (m_blockOn.owner == globalObject.Instance.leadingRole) {
				foreach (int ctfPotential in m_blockOn.owner.selCharacterInfo.potentialList) {
					if ((int)info.type == ctfPotential) {
						m_profitBuf++;
					}
				}
			}
			
			return m_profitBuf;
		}
	}
	
	public int destinyProfitBuf {
		get {return m_destinyProfitBuf;}
		set {m_destinyProfitBuf = value;}
	}
	
	public float destinyProfitMutiple {
		get {return m_destinyProfitMutiple;}
		set {m_destinyProfitMutiple = value;}
	}
	
	public bool isNoIncomeByDestiny {
		get {return m_isNoIncomeByDestiny;}
		set {m_isNoIncomeByDestiny = value;}
	}
	
	public bool isNoIncomeByTrick {
		get {return m_isNoIncomeByTrick;}
		set {m_isNoIncomeByTrick = value;}
	}
	
	public int trickProfitBuf {
		get {return m_trickProfitBuf;}
		set {m_trickProfitBuf = value;}
	}
	
	public float trickProfitMutiple {
		get {return m_trickProfitMutiple;}
		set {m_trickProfitMutiple = value;}
	}
	
	public int investProfitBuf {
		get {return m_investProfitBuf;}
		set {
			m_investProfitBuf = value;
			setBuildingSaveData("investProfitBuf", value.ToString());
		}
	}
	
	public Dictionary<int, destinyInfo> destinyEffects {
		get {return m_destinyEffects;}
	}
	
	public Dictionary<int, trickCardInfo> trickEffects {
		get {return m_trickEffects;}
	}
	
	/// <summary>
	/// Adds every buff to the current profit. A no-income flag or a non-positive sum gives 0, and
	/// PREDOMINANT_OPP halves the result with truncation, so 15 becomes 7.
	/// </summary>
	public int profitFinal {
		get {
			if (m_buildingInfo.number == 4009) {
				return 0;
			}
			
			int rv = curProfit + profitBuf + m_destinyProfitBuf + m_trickProfitBuf + m_investProfitBuf;
			if (m_isNoIncomeByDestiny || m_isNoIncomeByTrick) {
				rv = 0;
			}
			if (rv <= 0) {
				return 0;
			}
			if ((m_profitComboFlag & PROFIT_COMBO_FLAG.FLAG_PREDOMINANT_OPP) != 0) {
				rv = (int)(rv/2.0f);
			}
			return rv;
		}
	}
	
	public int popularBuf {
		get {return m_popularBuf;}
	}
	
	public bool isNormalSize {
		get {return m_isNormalSize;}
		// Snaps the scale immediately, so setting true skips the grow-in and false hides the
		// building until Update grows it again.
		set {
			m_isNormalSize = value;
			if (m_isNormalSize) {
				transform.localScale = Vector3.one;
			}
			else {
				transform.localScale = Vector3.zero;
			}
		}
	}
	
	public bool isNotNeedSkillPt {
		get {return m_isNotNeedSkillPt;}
		set {m_isNotNeedSkillPt = value;}
	}
	
	public bool isTarget {
		get {return m_isTarget;}
		// Shows or hides the mark and persists "1" or "0", which setBuildingLastStateInGame reads
		// back.
		set {
			m_isTarget = value;
			NGUITools.SetActive(m_targetMark, m_isTarget);
			setBuildingSaveData("isTarget", m_isTarget?"1":"0");
		}
	}
	
	/// <summary>
	/// Returns the live queue, so changes made by callers affect what playProfitComboEffect plays.
	/// </summary>
	public List<PROFIT_COMBO_FLAG> comboFlagList {
		get {return m_comboFlagList;}
	}
	/////////////////////////////////////////////////////////////////////////////////////
}
