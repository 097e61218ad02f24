/*
 * Runs the panel where the acting role tries to buy a building another role owns. Setting curBd
 * switches the state machine to INIT, and the next Update runs init. init picks 10 to 20 opponents
 * and a starting offer of 1.5 times the building's current cost. In the idle state STEP_MAX, dice
 * throws and offer raises start an OPPOSITION_BREAK, which removes opponents one at a time.
 * Clearing every opponent leads to success, a fade-out, and a transfer of cash, skill points and
 * ownership. Running out of dice with opponents left leads to failure and the turn passes on.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Investor Wars/Game/ui/negotiationWg")]
public class negotiationWg : MonoBehaviour {

	//----------public member function----------
	public enum MAIN_STEP : int {
		INIT=0,
		ON_DICE_THROW,
		OPPOSITION_BREAK,
		NEGOTIATION_SUCCESS,
		NEGOTIATION_FAIL,
		FADEOUT,
		STEP_MAX
	};
	public negotiationWg(){
	}
	/// <summary>
	/// Caches widgets by their child paths and must run before init, which reads every one of these
	/// fields. All three click targets go to onBtnClick, which tells them apart by GameObject name.
	/// </summary>
	public void initWg(){
		m_name=transform.FindChild("detail").FindChild("name").GetComponent<UILabel>();
		m_cost=transform.FindChild("detail").FindChild("cost").FindChild("num").GetComponent<UILabel>();
		m_skillPt=transform.FindChild("detail").FindChild("skillPt").FindChild("num").GetComponent<UILabel>();
		m_profit=transform.FindChild("detail").FindChild("profit").FindChild("num").GetComponent<UILabel>();
		m_owner=transform.FindChild("detail").FindChild("owner").FindChild("name").GetComponent<UILabel>();
		m_oppCnts=transform.FindChild("detail").FindChild("opposition").FindChild("num").GetComponent<UILabel>();

		m_buyerBG=transform.FindChild("mainWidget/VSBar/bgBuyer").GetComponent<UISprite>();
		m_buyerHead=transform.FindChild("mainWidget/VSBar/bgBuyer/head").GetComponent<UISprite>();
		m_buyerName=transform.FindChild("mainWidget/VSBar/bgBuyer/name").GetComponent<UILabel>();
		m_sellerBG=transform.FindChild("mainWidget/VSBar/bgSeller").GetComponent<UISprite>();
		m_sellerHead=transform.FindChild("mainWidget/VSBar/bgSeller/head").GetComponent<UISprite>();
		m_sellerName=transform.FindChild("mainWidget/VSBar/bgSeller/name").GetComponent<UILabel>();
		m_pay=transform.FindChild("mainWidget/dealInfo/num").GetComponent<UILabel>();

		m_double=transform.FindChild("mainWidget/dealInfo/num/double").gameObject;
		m_eachAddLab=transform.FindChild("mainWidget/dealInfo/btnAddMoney/lab/eachAdd").GetComponent<UILabel>();
		m_eachAddTWScale=transform.FindChild("mainWidget/dealInfo/btnAddMoney/lab").GetComponent<TweenScale>();

		m_frontPanel=transform.FindChild("frontBlockPanel").gameObject;

		// Three dice toggles, dice1 to dice3, which match the three throws init grants.
		m_btnDice=new GameObject[3];
		for(int i=0;i<m_btnDice.Length;i++){
			m_btnDice[i]=transform.FindChild("mainWidget").FindChild("diceGrp").FindChild("gridDice")
			.FindChild("dice"+(i+1-0).ToString()).gameObject;
		}
		// Twenty opponent icons, opp1 to opp20; init clamps the opponent count to 20 so indexes
		// stay in range.
		m_opposition=new GameObject[20];
		for(int i=0;i<m_opposition.Length;i++){
			m_opposition[i]=transform.FindChild("detail").FindChild("opposition").FindChild("gridOpposite")
						.FindChild("opp"+(i+1-0).ToString()).gameObject;
		}
		// Banner words are revealed one by one by runNegotiationSuccess and runNegotiationFail, so
		// they start hidden with their parent.
		m_successWord=new GameObject[4];
		for(int i=0;i<m_successWord.Length;i++){
			m_successWord[i]=transform.FindChild("success")
						.FindChild("wg"+(i+1-0).ToString()).FindChild("word"+(i+1).ToString()).gameObject;
		}
		NGUITools.SetActive(transform.FindChild("success").gameObject,false);
		m_failWord=new GameObject[4];
		for(int i=0;i<m_failWord.Length;i++){
			m_failWord[i]=transform.FindChild("fail")
						.FindChild("wg"+(i+1-0).ToString()).FindChild("word"+(i+1).ToString()).gameObject;
		}
		NGUITools.SetActive(transform.FindChild("fail").gameObject,false);

		globalObject.addUIEventListenerOnClick(transform.FindChild("mainWidget").FindChild("dealInfo")
			.FindChild("btnAddMoney").gameObject,onBtnClick);
		globalObject.addUIEventListenerOnClick(transform.FindChild("mainWidget").FindChild("diceGrp")
			.gameObject,onBtnClick);
		globalObject.addUIEventListenerOnClick(transform.FindChild("detail")
			.FindChild("btnCancel").gameObject,onBtnClick);
	}
	//---------- private, protected member variable----------
	//---------- private, protected member function----------
	void Start () {
	}
	/// <summary>
	/// After the step handler runs, fires the delayed dice-stop notice that runOppositionBreak
	/// armed. A timer value of 0 means no notice is pending.
	/// </summary>
	void Update () {
		switch(m_mainStep){
			case MAIN_STEP.INIT:
				init();
				break;
			case MAIN_STEP.OPPOSITION_BREAK:
				runOppositionBreak();
				break;
			case MAIN_STEP.NEGOTIATION_SUCCESS:
				runNegotiationSuccess();
				break;
			case MAIN_STEP.NEGOTIATION_FAIL:
				runNegotiationFail();
				break;
			case MAIN_STEP.FADEOUT:
				runFadeout();
				break;
		}
		if(0!=m_diceStopDelayNotifyTimer && Time.time>m_diceStopDelayNotifyTimer){
			m_isDiceStop=true;
			m_diceStopDelayNotifyTimer=0;
		}
	}
	void onSpeakFinish(int speakIdx){
	}
	/// <summary>
	/// Resets all negotiation state for m_curBdCtrl and fills in the panel. It ends in STEP_MAX, or
	/// in OPPOSITION_BREAK if a skill removes opponents straight away.
	/// </summary>
	void init(){
		m_isSuccess=false;
		m_isDiceStop=true;
		m_charmingValue=0;
		// The cast truncates. profitFinal 13 gives 11.5, so 11. profitFinal 8 gives 1, which the
		// clamp below raises to 10. profitFinal 20 gives 22, clamped to 20. The type and number
		// overrides are applied before the clamp.
		int oppCount=(int)((float)(10+(m_curBdCtrl.profitFinal-12)*1.5f));
		if(m_curBdCtrl.info.type==BUILDING_TYPE.SPEC){
			oppCount=16;
		}
		if(m_curBdCtrl.info.number==4009){
			oppCount=20;
		}
		if(20<oppCount){
			oppCount=20;
		}
		if(10>oppCount){
			oppCount=10;
		}
		// -1 means no discounted price was reported, so runFadeout charges m_curPay instead.
		m_spendAfterDiscount=-1;
		m_diceLeftTimes=3;
		// Index of the topmost remaining opponent: count is index+1, and -1 means every opponent
		// is gone.
		m_curOpppsitionIdx=oppCount-1;
		m_oppCnts.text=(m_curOpppsitionIdx+1).ToString();
		transform.FindChild("detail").FindChild("icon").GetComponent<UISprite>().spriteName=
			m_curBdCtrl.info.icon;
		// Every icon gets its static sprite back with its break animation off; icons beyond
		// oppCount are hidden.
		for(int i=0;i<m_opposition.Length;i++){
			m_opposition[i].GetComponent<UISpriteAnimation>().Reset();
			m_opposition[i].GetComponent<UISpriteAnimation>().enabled=false;
			m_opposition[i].GetComponent<UISprite>().spriteName="opposition";
			if(i>=oppCount){
				NGUITools.SetActive(m_opposition[i],false);
			}else{
				NGUITools.SetActive(m_opposition[i],true);
			}
		}
		transform.FindChild("detail").FindChild("opposition").FindChild("gridOpposite").GetComponent<UIGrid>().
			Reposition();
		for(int i=0;i<m_btnDice.Length;i++){
			m_btnDice[i].GetComponent<UIToggle>().value=false;
		}
		// Example: cost 200 gives an offer of 300, and the raise step 300/8 is 37 with integer
		// division.
		m_curPay=(int)(m_curBdCtrl.info.cost[m_curBdCtrl.curLevel]*1.5f);

		m_eachAdd=m_curPay/8;
		m_eachAddLab.text="+"+m_eachAdd.ToString();
		// Doubling is for display only; m_curPay stays the base amount and the doubling is applied
		// again at payment.
		int payView=m_curPay;
		if(roleBase.curActRole.trickEffects.ContainsKey(
				TRICK_EFFECT_TYPE.BUY_LAND_COST_X2)){
			payView*=2;
			m_double.SetActive(true);
		}else{
			m_double.SetActive(false);
		}
		m_pay.text=payView.ToString();
		m_name.text=m_curBdCtrl.info.name;
		m_cost.text=m_curBdCtrl.info.cost[m_curBdCtrl.curLevel].ToString();
		m_skillPt.text=m_curBdCtrl.info.skillPts[0].ToString();
		m_profit.text=m_curBdCtrl.info.profit[m_curBdCtrl.curLevel].ToString()+"%";
		m_owner.text=m_curBdCtrl.blockOn.owner.nickname;

		m_buyerHead.atlas=globalObject.Instance.roleAtlas[roleBase.curActRole.selCharacterInfo.atlasIdx];
		m_buyerHead.spriteName=roleBase.curActRole.selCharacterInfo.faceSpriteName;
		if(m_curBdCtrl.blockOn.owner==globalObject.Instance.mainGameLogic.systemRole){
			NGUITools.SetActive(m_sellerHead.gameObject,false);
		}else{
			m_sellerHead.atlas=globalObject.Instance.roleAtlas[roleBase.curActRole.curBlock.owner.selCharacterInfo.atlasIdx];
			m_sellerHead.spriteName=roleBase.curActRole.curBlock.owner.selCharacterInfo.faceSpriteName;
			NGUITools.SetActive(m_sellerHead.gameObject,true);
		}
		if(roleBase.curActRole==globalObject.Instance.leadingRole){
			m_buyerBG.spriteName="turnaction_player";
			m_sellerBG.spriteName="turnaction_enemy";
			if(globalObject.Instance.mapStageInfo.enemyIdx==0){
				NGUITools.SetActive(m_sellerHead.gameObject,false);
			}
		}else{
			m_buyerBG.spriteName="turnaction_enemy";
			m_sellerBG.spriteName="turnaction_player";
		}
		m_buyerName.text=roleBase.curActRole.nickname;
		m_sellerName.text=m_curBdCtrl.blockOn.owner.nickname;
		enableFuncBtn(true);
		// The raise button is only enabled when cash covers the next offer, doubled if the trick
		// effect is active.
		int addNeed=m_curPay+m_eachAdd;
		if(roleBase.curActRole.trickEffects.ContainsKey(
				TRICK_EFFECT_TYPE.BUY_LAND_COST_X2)){
			addNeed*=2;
		}
		if (roleBase.curActRole.cash < addNeed) {

			utilityFunc.btnEnableStaus(transform.FindChild("mainWidget").FindChild("dealInfo")
				.FindChild("btnAddMoney").gameObject,false);
			NGUITools.SetActive(m_eachAddLab.gameObject,false);
		} else {

			utilityFunc.btnEnableStaus(transform.FindChild("mainWidget").FindChild("dealInfo")
					.FindChild("btnAddMoney").gameObject,true);
			NGUITools.SetActive(m_eachAddLab.gameObject,true);
		}
		utilityFunc.btnEnableStaus(transform.FindChild("detail").FindChild("btnCancel").gameObject,true);

		NGUITools.SetActive(m_frontPanel,false);
		NGUITools.SetActive(transform.FindChild("success").gameObject,false);
		NGUITools.SetActive(transform.FindChild("fail").gameObject,false);
		transform.FindChild("mainWidget").GetComponent<UIWidget>().alpha=1;
		transform.FindChild("detail").GetComponent<UIWidget>().alpha=1;

		// When a role other than the leading one is acting, the front panel and disabled buttons
		// block input; the public methods onDiceGrpClick and onBtnAddMoney remain callable.
		if(roleBase.curActRole!=globalObject.Instance.leadingRole){
			enableFuncBtn(false);
			utilityFunc.btnEnableStaus(transform.FindChild("detail").FindChild("btnCancel").gameObject,false);
			NGUITools.SetActive(m_frontPanel,true);
			m_eachAddTWScale.enabled=false;
		}else{
			m_eachAddTWScale.enabled=true;
		}
		// Must come before the skill checks, because onDiceStop overrides it with
		// OPPOSITION_BREAK.
		m_mainStep=MAIN_STEP.STEP_MAX;
		if(roleBase.curActRole==globalObject.Instance.leadingRole){
			// Each potential entry equal to 5 adds one to the charm count; only the leading role
			// gets it.
			foreach(int potential in roleBase.curActRole.selCharacterInfo.potentialList){
				switch(potential){
					case 5://個人魅力
						m_charmingValue++;
						break;
				}
			}
		}
		// Only the first matching branch runs. Each one calls onDiceStop directly, which removes
		// opponents without using a die. In the first two branches a nonzero charm count is left
		// in place, and runOppositionBreak spends it later as one extra removal.
		if(roleBase.curActRole.checkIsSpecialSkillFlag(
				CHARACTER_IDX.STRONG_NEGOTIATION)){//強制斡旋
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("使用《暴力斡旋法》消去3個反對者",
					1.7f);
			NGUITools.SetActive(m_frontPanel,true);
			onDiceStop(3);
		}else if (roleBase.curActRole.checkIsSpecialSkillOn(CHARACTER_IDX.SPEC5)) {
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("使用《不擇手段》消去一半反對者",
					3f);
			NGUITools.SetActive(m_frontPanel,true);
			// Example: 15 opponents means index 14, so 15/2 = 7.5, floored to 7 removed.
			onDiceStop(Mathf.FloorToInt((m_curOpppsitionIdx+1)/2f));
			roleBase.curActRole.usedTypeFlagRemove(TRICK_CARD_TYPE.MOVE);
		}else if(m_charmingValue>0){
			globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("使用《個人魅力》消去"+
					m_charmingValue.ToString()+"個反對者",1f);
			NGUITools.SetActive(m_frontPanel,true);
			onDiceStop(m_charmingValue);
			m_charmingValue=0;
		}
		if(globalObject.Instance.mapStageInfo.mapId == 111){
			globalObject.Instance.mainGameLogic.roleSpkWg.
				setSpeakInfoListIdxArr(speakInfoList.negotiationInfos,new int[1]{0});
			globalObject.Instance.mainGameLogic.roleSpkWg.begin();
			globalObject.Instance.mainGameLogic.roleSpkWg.onSpeakFinish=onSpeakFinish;
		}
		// Set last, so isInit turns true only once the panel is fully prepared.
		m_isInit=true;
	}
	/// <summary>
	/// Closes the panel and passes the turn without any purchase.
	/// </summary>
	void onNotEnoughCash(){
		NGUITools.SetActive(gameObject,false);
		globalObject.Instance.mainGameLogic.
				changeToNextRole();
	}
	/// <summary>
	/// Clicks are ignored outside STEP_MAX, so input during breaks, throws or banners is dropped.
	/// The first dice throw disables the raise button until init runs again. Cancel ends the
	/// negotiation and passes the turn.
	/// </summary>
	void onBtnClick(GameObject btn){
		if(m_mainStep!=MAIN_STEP.STEP_MAX){
			return;
		}
		switch(btn.name){
			case "btnAddMoney":
				onBtnAddMoney();
				break;
			case "diceGrp":
				utilityFunc.btnEnableStaus(transform.FindChild("mainWidget")
					.FindChild("dealInfo").FindChild("btnAddMoney").gameObject,false);
				m_eachAddTWScale.enabled=false;
				onDiceGrpClick();
				break;
			case "btnCancel":
				globalObject.Instance.mainGameLogic.showMask=false;
				NGUITools.SetActive(m_frontPanel,true);
				NGUITools.SetActive(gameObject,false);
				globalObject.Instance.mainGameLogic.
					changeToNextRole();
				break;
		}
	}
	/// <summary>
	/// Removes one opponent per pass, at least 0.2 s apart, from the top index down. If the current
	/// icon's break animation is still playing, it polls again every 0.1 s. Each removal lowers
	/// both the opponent index and m_breakCnts.
	/// </summary>
	void runOppositionBreak(){
		if(Time.time>m_nextBreakTimer){
			if(m_opposition[m_curOpppsitionIdx].GetComponent<UISpriteAnimation>().enabled
				&& m_opposition[m_curOpppsitionIdx].GetComponent<UISpriteAnimation>().isPlaying){
				m_nextBreakTimer=Time.time+0.1f;
				return;
			}
			globalObject.Instance.playSnd(38);
			m_opposition[m_curOpppsitionIdx].GetComponent<UISpriteAnimation>().enabled=true;
			m_nextBreakTimer=Time.time+0.2f;
			m_curOpppsitionIdx-=1;
			m_oppCnts.text=(m_curOpppsitionIdx+1).ToString();
			m_oppCnts.GetComponent<TweenScale>().Reset();
			m_oppCnts.GetComponent<TweenScale>().PlayForward();
			m_breakCnts-=1;
			// The batch ends when its count is used up or no opponents are left. Clearing every
			// opponent makes the leading role buy at once; another acting role is left idle in
			// STEP_MAX.
			if(0==m_breakCnts || -1==m_curOpppsitionIdx){
				globalObject.Instance.mainGameLogic.finishDiceThrow();
				if(-1==m_curOpppsitionIdx){
					globalObject.Instance.playSnd(39);
					utilityFunc.btnEnableStaus(transform.FindChild("detail").FindChild("btnCancel").gameObject,false);
					enableFuncBtn(false);
					if(roleBase.curActRole==globalObject.Instance.leadingRole){
						onBtnBuyClick();
					}else{
						m_mainStep=MAIN_STEP.STEP_MAX;
					}
				}else{
					// A charm count still pending from init is spent here as a single one-opponent
					// break; then the count is cleared.
					bool isPCharmingplay=false;
					if(m_charmingValue>0){
						globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText("使用《個人魅力》消去"+
								m_charmingValue.ToString()+"個反對者",1f);
						isPCharmingplay=true;
						onDiceStop(1);
						m_charmingValue=0;
					}
					if(!isPCharmingplay){
						if(roleBase.curActRole==globalObject.Instance.leadingRole){
							NGUITools.SetActive(m_frontPanel,false);
						}
						m_mainStep=MAIN_STEP.STEP_MAX;
					}
				}
				// When a thrown die led to this batch and the panel is now idle, isDiceStop turns
				// true 0.4 s later through Update.
				if(!m_isDiceStop && MAIN_STEP.STEP_MAX==m_mainStep){
					m_diceStopDelayNotifyTimer=Time.time+0.4f;
				}
			}
			// Failure needs three things: the batch finished, no dice remain and opponents remain.
			// Example: after all three dice, a raise removes one opponent, and if any are left the
			// negotiation fails.
			if(0==m_breakCnts && 0==m_diceLeftTimes && -1<m_curOpppsitionIdx){
				utilityFunc.btnEnableStaus(transform.FindChild("detail").FindChild("btnCancel").gameObject,false);
				// Consumes the special skill flag and removes its buff icon when the negotiation
				// fails.
				if(roleBase.curActRole.checkIsSpecialSkillFlag(
					CHARACTER_IDX.STRONG_NEGOTIATION)){//強制斡旋
					roleBase.curActRole.isSpecialSkillFlag=false;
					globalObject.Instance.mainGameLogic.removeBuffIcon(roleBase.curActRole,
							ICON_TYPE.SPECIIALSKILL,99999);
				}
				m_mainStep=MAIN_STEP.NEGOTIATION_FAIL;
				m_subStep=1;
				m_stepDelayTimer=Time.time+0.6f;
			}
		}
	}
	/// <summary>
	/// subStep 1 waits out the 0.6 s set by setMainStep, then shows the banner with its words
	/// hidden. subSteps 2 to 5 reveal one word each, 0.15 s apart. After the fourth word, subStep
	/// is 6, and a 1.5 s hold leads to FADEOUT.
	/// </summary>
	void runNegotiationSuccess(){
		if(m_subStep==1 && Time.time>m_stepDelayTimer){
			m_isSuccess=true;
			transform.FindChild("success").localScale=Vector3.one;
			NGUITools.SetActive(transform.FindChild("success").gameObject,true);
			foreach(GameObject goi in m_successWord){
				NGUITools.SetActive(goi,false);
			}
			transform.FindChild("success").GetComponent<TweenScale>().enabled=false;
			m_subStep+=1;
			m_stepDelayTimer=Time.time;
		}
		if(m_subStep>1 && m_subStep<2+m_successWord.Length && Time.time>m_stepDelayTimer){
			m_successWord[m_subStep-2].GetComponent<Animator>().Play("jump",-1,0);
			NGUITools.SetActive(m_successWord[m_subStep-2],true);
			m_subStep+=1;
			if(m_subStep==2+m_successWord.Length){
				m_stepDelayTimer=Time.time+1.5f;
			}else{
				m_stepDelayTimer=Time.time+0.15f;
			}
		}
		if(m_subStep==(2+m_successWord.Length) && Time.time>m_stepDelayTimer){
			m_subStep=1;
			m_mainStep=MAIN_STEP.FADEOUT;
		}
	}
	/// <summary>
	/// Mirrors runNegotiationSuccess with the fail banner and a sound. Its first 0.6 s delay is set
	/// by runOppositionBreak when the step becomes NEGOTIATION_FAIL.
	/// </summary>
	void runNegotiationFail(){
		if(m_subStep==1 && Time.time>m_stepDelayTimer){
			globalObject.Instance.playSnd(40);
			m_isSuccess=false;
			transform.FindChild("fail").localScale=Vector3.one;
			NGUITools.SetActive(transform.FindChild("fail").gameObject,true);
			foreach(GameObject goi in m_failWord){
				NGUITools.SetActive(goi,false);
			}
			transform.FindChild("fail").GetComponent<TweenScale>().enabled=false;
			m_subStep+=1;
			m_stepDelayTimer=Time.time;
		}
		if(m_subStep>1 && m_subStep<2+m_failWord.Length && Time.time>m_stepDelayTimer){
			m_failWord[m_subStep-2].GetComponent<Animator>().Play("jump",-1,0);
			NGUITools.SetActive(m_failWord[m_subStep-2],true);
			m_subStep+=1;
			if(m_subStep==2+m_failWord.Length){
				m_stepDelayTimer=Time.time+1.5f;
			}else{
				m_stepDelayTimer=Time.time+0.15f;
			}
		}
		if(m_subStep==(2+m_failWord.Length) && Time.time>m_stepDelayTimer){
			m_subStep=1;
			m_mainStep=MAIN_STEP.FADEOUT;
		}
	}
	/// <summary>
	/// Three timed stages. First, fade out the main and detail widgets and wait 0.4 s. Next, scale
	/// out the result banner and wait 0.2 s. Last, hide everything and settle: success moves cash,
	/// skill points and ownership, and failure passes the turn.
	/// </summary>
	void runFadeout(){
		if(m_subStep==1){
			transform.FindChild("mainWidget").GetComponent<TweenAlpha>().Reset();
			transform.FindChild("mainWidget").GetComponent<TweenAlpha>().PlayForward();
			transform.FindChild("detail").GetComponent<TweenAlpha>().Reset();
			transform.FindChild("detail").GetComponent<TweenAlpha>().PlayForward();
			m_subStep+=1;
			m_stepDelayTimer=Time.time+0.4f;
		}
		if(m_subStep==2 && Time.time>m_stepDelayTimer){
			if(m_isSuccess){
				transform.FindChild("success").GetComponent<TweenScale>().Reset();
				transform.FindChild("success").GetComponent<TweenScale>().PlayForward();
			}else{
				transform.FindChild("fail").GetComponent<TweenScale>().Reset();
				transform.FindChild("fail").GetComponent<TweenScale>().PlayForward();
			}
			m_subStep+=1;
			m_stepDelayTimer=Time.time+0.2f;
		}
		if(m_subStep==3 && Time.time>m_stepDelayTimer){
			NGUITools.SetActive(transform.FindChild("success").gameObject,false);
			NGUITools.SetActive(transform.FindChild("fail").gameObject,false);
			NGUITools.SetActive(gameObject,false);
			globalObject.Instance.mainGameLogic.showMask=false;
			if(m_isSuccess){
				//建築物買賣
				int payOut;
				// Example: an offer of 300 under the doubling effect moves 600 from buyer to
				// owner.
				if(-1==m_spendAfterDiscount){
					payOut=m_curPay;
				}else{
					payOut=m_spendAfterDiscount;
				}
				if(roleBase.curActRole.trickEffects.ContainsKey(
						TRICK_EFFECT_TYPE.BUY_LAND_COST_X2)){
					payOut*=2;
				}
				globalObject.Instance.mainGameLogic.roleCashAdd(
					roleBase.curActRole.curBlock.owner,payOut);
				globalObject.Instance.mainGameLogic.roleCashAdd(
					roleBase.curActRole,-payOut);
				//skillPt轉移
				int skillPtPay=roleBase.curActRole.curBlock.buildingCtrlOnBlk.info.skillPts[0];
				globalObject.Instance.mainGameLogic.roleSkillAdd(
					roleBase.curActRole.curBlock.owner,skillPtPay);
				globalObject.Instance.mainGameLogic.roleSkillAdd(
					roleBase.curActRole,-skillPtPay);

				ArrayList para=new ArrayList();
				para.Add(roleBase.curActRole.nickname);
				para.Add(payOut.ToString());
				para.Add(roleBase.curActRole.curBlock.owner.nickname);
				para.Add(m_curBdCtrl.info.name);
				globalObject.Instance.mainGameLogic.situationTip.setAndShowTipText(
					"《{0}》花費 {1} 買下了《{2}》的【{3}】",para,1.8f);

				//換地主
				roleBase.curActRole.curBlock.changeOwer(roleBase.curActRole);
			}else{
				globalObject.Instance.mainGameLogic.
					changeToNextRole();
			}
		}
	}
	/// <summary>
	/// Affordability check. An empty tile needs its land cost. A building needs the same 1.5x price
	/// init uses, plus enough skill points. Both prices are doubled under the trick effect, and
	/// cash exactly equal to the price passes.
	/// </summary>
	public bool isEnough(tileBlock tile){
		int payOut;
		if(tile.buildingCtrlOnBlk==null){
			payOut=tile.landCost;
			if(roleBase.curActRole.trickEffects.ContainsKey(
					TRICK_EFFECT_TYPE.BUY_LAND_COST_X2)){
				payOut*=2;
			}
			if(roleBase.curActRole.cash<payOut){
				return false;
			}
			return true;
		}
		payOut=(int)(tile.buildingCtrlOnBlk.info.cost[tile.buildingCtrlOnBlk.curLevel]*1.5f);
		if(roleBase.curActRole.trickEffects.ContainsKey(
				TRICK_EFFECT_TYPE.BUY_LAND_COST_X2)){
			payOut*=2;
		}
		if(roleBase.curActRole.cash<payOut){
			return false;
		}
		if(roleBase.curActRole.skillPoint<tile.buildingCtrlOnBlk.info.skillPts[0]){
			return false;
		}
		return true;
	}
	/// <summary>
	/// Raises the offer by one step. Cash must strictly exceed the new offer, doubled if the effect
	/// is active; otherwise it returns false and changes nothing. A successful raise starts a
	/// one-opponent break and returns whether a further raise is affordable.
	/// </summary>
	public bool onBtnAddMoney(){
		int curPayAdd=m_curPay+m_eachAdd;
		int payNeed=curPayAdd;
		if(roleBase.curActRole.trickEffects.ContainsKey(
			TRICK_EFFECT_TYPE.BUY_LAND_COST_X2)){
			payNeed*=2;
		}
		if(roleBase.curActRole.cash>payNeed){
			// The next step comes from the new offer: 300+37 = 337 gives a step of 337/8 = 42.
			m_eachAdd=curPayAdd/8;

			int payView=curPayAdd;
			if(roleBase.curActRole.trickEffects.ContainsKey(
				TRICK_EFFECT_TYPE.BUY_LAND_COST_X2)){
				payView*=2;
				m_double.SetActive(true);
			}else{
				m_double.SetActive(false);
			}
			m_pay.text=payView.ToString();
			m_eachAddLab.text="+"+m_eachAdd.ToString();

			// Continuing the example, the next offer would be 337+42 = 379, doubled under the
			// effect.
			int nextPay=curPayAdd+curPayAdd/8;
			if(roleBase.curActRole.trickEffects.ContainsKey(
				TRICK_EFFECT_TYPE.BUY_LAND_COST_X2)){
				nextPay*=2;
			}
			bool canAddMore=true;
			if(roleBase.curActRole.cash<nextPay){
				utilityFunc.btnEnableStaus(transform.FindChild("mainWidget").FindChild("dealInfo").FindChild("btnAddMoney").gameObject,false);
				m_eachAddTWScale.enabled=false;
				canAddMore=false;
			}

			NGUITools.SetActive(m_frontPanel,true);
			m_breakCnts=1;
			m_mainStep=MAIN_STEP.OPPOSITION_BREAK;
			m_nextBreakTimer=Time.time;
			m_curPay=curPayAdd;
			return canAddMore;
		}else{
			return false;
		}
	}
	/// <summary>
	/// With the strong-negotiation flag set, the price goes through runSSkillDiscount with this
	/// panel as receiver, and the panel idles. negotiationAfterDiscount stores the discounted price
	/// and starts success. Without the flag, success starts at once at m_curPay.
	/// </summary>
	public void onBtnBuyClick(){
		NGUITools.SetActive(m_frontPanel,true);
		if(roleBase.curActRole.checkIsSpecialSkillFlag(
			CHARACTER_IDX.STRONG_NEGOTIATION)){
			SSkillDiscountInfo ssiTpm=new SSkillDiscountInfo();
			ssiTpm.buyer=roleBase.curActRole;
			ssiTpm.seller=roleBase.curActRole.curBlock.owner;
			ssiTpm.spend=m_curPay;
			ssiTpm.discountType=SSkillDiscountInfo.SPECIAL_SKILL_NEGOTIATE;
			ssiTpm.buildInfo=m_curBdCtrl.info;
			ssiTpm.curTileOn=m_curBdCtrl.blockOn;
			ssiTpm.recvGameObject=gameObject;
			roleBase.curActRole.runSSkillDiscount(ssiTpm);
			setMainStep(MAIN_STEP.STEP_MAX);
		}else{
			setMainStep(MAIN_STEP.NEGOTIATION_SUCCESS);
		}
	}
	/// <summary>
	/// The setter only schedules INIT, so init runs on the next Update and not in the setter;
	/// isInit stays false until it has run.
	/// </summary>
	public buildingCtrl curBd{
		get { return m_curBdCtrl; }
		set {
			m_isInit=false;
			m_curBdCtrl = value;
			m_mainStep=MAIN_STEP.INIT;
		}
	}
	/// <summary>
	/// Opponents still standing; 0 once all are gone.
	/// </summary>
	public int oppsiteCnts{
		get{
			return m_curOpppsitionIdx+1;
		}
	}
	public bool isOnOppostionBreak{
		get { 
			if(m_mainStep==MAIN_STEP.OPPOSITION_BREAK)
				return true;
			else
				return false;
		}
	}
	public int diceCntsLeft{
		get{return m_diceLeftTimes;}
	}
	/// <summary>
	/// False from a dice throw until the delayed notice after the resulting break.
	/// </summary>
	public bool isDiceStop{
		get{ return m_isDiceStop; }
	}
	public int eachAdd{
		get{ return m_eachAdd; } 
	}
	public bool isInit{
		get{ return m_isInit; }
	}	
	//---------- private, protected member variable----------
	private MAIN_STEP m_mainStep=MAIN_STEP.STEP_MAX;
	private UILabel m_name,m_cost,m_skillPt,m_profit,m_owner,m_oppCnts;
	private UISprite m_buyerBG,m_sellerBG;

	private UISprite m_buyerHead,m_sellerHead;

	private UILabel m_buyerName,m_sellerName,m_pay;
	private GameObject m_double;
	private UILabel m_eachAddLab;private TweenScale m_eachAddTWScale;
	private GameObject m_frontPanel;
	private GameObject[] m_btnDice;
	private GameObject[] m_opposition;
	private GameObject[] m_successWord;
	private GameObject[] m_failWord;
	private buildingCtrl m_curBdCtrl;
	private int m_diceLeftTimes;
	private int m_curPay;
	private int m_eachAdd;
	private int m_curOpppsitionIdx;
	/// <summary>
	/// Unsigned count of removals left in the current break batch.
	/// </summary>
	private uint m_breakCnts;
	private float m_nextBreakTimer,m_stepDelayTimer;
	private int m_subStep;
	private bool m_isSuccess,m_isDiceStop;
	private float m_diceStopDelayNotifyTimer;
	private int m_spendAfterDiscount;
	private int m_charmingValue;
	private bool m_isInit;

	/// <summary>
	/// Stores the discounted price that runFadeout charges instead of m_curPay, then starts the
	/// success sequence.
	/// </summary>
	void negotiationAfterDiscount(int spendAfterDiscount){
		m_spendAfterDiscount=spendAfterDiscount;
		setMainStep(MAIN_STEP.NEGOTIATION_SUCCESS);
	}
	/// <summary>
	/// A value of -1 ends the current throw and throws one die again with this same callback. Any
	/// other value starts a break batch of that size right away. Skill-driven removals pass their
	/// counts here too.
	/// </summary>
	private void onDiceStop(int dicePt){
		if(-1!=dicePt){
			m_breakCnts=(uint)dicePt;
			m_mainStep=MAIN_STEP.OPPOSITION_BREAK;
			m_nextBreakTimer=Time.time;
		}else{
			globalObject.Instance.mainGameLogic.finishDiceThrow();
			globalObject.Instance.mainGameLogic.throwDice(1,onDiceStop);
		}
	}
	/// <summary>
	/// Does nothing once all three dice are used. Spent dice are ticked from the end: with 2 left,
	/// toggles 0 and 1 are off and toggle 2 is on. The panel waits in ON_DICE_THROW until
	/// onDiceStop.
	/// </summary>
	public void onDiceGrpClick(){
		if(0<m_diceLeftTimes){
			setMainStep(MAIN_STEP.ON_DICE_THROW);
			m_isDiceStop=false;
			m_diceLeftTimes-=1;
			for(int i=0;i<m_btnDice.Length;i++){
				if(i<m_diceLeftTimes){
					m_btnDice[i].GetComponent<UIToggle>().value=false;
				}else{
					m_btnDice[i].GetComponent<UIToggle>().value=true;
				}
			}
			NGUITools.SetActive(m_frontPanel,true);
			globalObject.Instance.mainGameLogic.
					throwDice(1/*diceCount*/,onDiceStop);
		}
	}
	/// <summary>
	/// The dice collider follows the flag. The raise collider also needs cash of at least the next
	/// offer, and this check leaves out the doubling effect.
	/// </summary>
	void enableFuncBtn(bool isEnable){
		transform.FindChild("mainWidget").FindChild("diceGrp").GetComponent<BoxCollider>().enabled=isEnable;
		if(roleBase.curActRole.cash<m_curPay+m_eachAdd){
			isEnable=false;
		}
		transform.FindChild("mainWidget").FindChild("dealInfo")
					.FindChild("btnAddMoney").GetComponent<BoxCollider>().enabled=isEnable;
	}
	/// <summary>
	/// Only NEGOTIATION_SUCCESS has setup: subStep 1, a 0.6 s delay before the banner, and one
	/// added to the acting role's negotiation count.
	/// </summary>
	void setMainStep(MAIN_STEP step){
		m_mainStep=step;
		switch(m_mainStep){
			case MAIN_STEP.NEGOTIATION_SUCCESS:
				m_subStep=1;
				m_stepDelayTimer=Time.time+0.6f;
				roleBase.curActRole.negotiationCnts+=1;
				break;
		}
	}
}
