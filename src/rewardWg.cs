/*
 * Runs the post-stage results panel. It counts up stars, score, experience and medals one frame at
 * a time through a step machine, then waits for the OK button. initChildObject must run first: it
 * caches the child widgets, wires the OK button and parks the panel at MAX, a step Update ignores.
 * showWidget(true) slides the panel in, and the tween's finish callback sets INIT. runInit zeroes
 * the counters and moves on to SHOW_STAR, then SHOW_SCORE, then SHOW_EXP or SHOW_MEDAL, and
 * finally IDLE, where OK becomes clickable. m_subStep is the phase counter inside each step and
 * m_delayTimer gates timing. Some steps hand control to a lobby unlock screen and park at MAX;
 * onOK and nextRunExp resume from there.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/rewardWg")]
public class rewardWg : MonoBehaviour {
	public enum STEP{
		IDLE,
		INIT,
		SHOW_STAR,
		SHOW_SCORE,
		SHOW_EXP,
		SHOW_MEDAL,
		SHOW_PEARL,
		ON_RANKUP,
		MAX,
	}
	
	/// <summary>
	/// Fraction of the current rank already filled, counting the experience still being animated.
	/// Example: exp 150, shown 30, base 100, interval 200 gives 80/200 = 0.4. A zero interval
	/// returns 0 rather than dividing.
	/// </summary>
	public float expRatio{
		get{
			if(mainLobby.expInterval == 0){
				return 0;
			}
			return (globalObject.Instance.plInfo.exp + m_expShow - mainLobby.expBase) / (float)mainLobby.expInterval; 
		}
	}
	/// <summary>
	/// Once expRunning has counted m_expShow up to m_expTarget it stops changing either value, so
	/// this stays true.
	/// </summary>
	public bool expReach{
		get{ return m_expShow==m_expTarget;}
	}
	public STEP mainStep{
		get{return m_mainStep;}
	}
	/// <summary>
	/// Rank-up particle template. initChildObject speeds up its systems once, and every copy made
	/// in onEffectWordPlayFinished is cloned from it.
	/// </summary>
	public GameObject m_rankUpEffectTmp;
	
	private GameObject m_btnOK;
	private GameObject m_newRecord;
	private GameObject m_expBonus;
	private GameObject m_medalBonus;
	
	private GameObject m_labScore;
	private GameObject m_labExp;
	private GameObject m_iconMedal;
	private GameObject m_iconPearl;

	private GameObject m_curEffectGrp;
	private GameObject[] m_stars;
	
	private UILabel m_numScore;
	private UILabel m_numExp;
	private UILabel m_numMedal;
	private UILabel m_numPearl;
	
	private GameObject m_effword;
	private GameObject m_effwordBgU;
	private GameObject m_effwordBgD;
	
	private STEP m_mainStep;
	private int m_subStep;
	private float m_delayTimer;
	private int m_scoreShow;
	private int m_expShow;
	private uint m_expTarget;
	private int m_medalCntsShow;
	private int m_pearlCntsShow;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// IDLE and MAX have no case here, so the panel sits idle until setStep is called from
		// outside or by a button.
		switch(m_mainStep){
		case STEP.INIT		: runInit(); break;
		case STEP.SHOW_STAR	: runShowStar(); break;
		case STEP.SHOW_SCORE: scoreRunning(); break;
		case STEP.SHOW_EXP	: expRunning(); break;
		case STEP.SHOW_MEDAL: medalRunning(); break;
		case STEP.SHOW_PEARL: pearlRunning(); break;
		case STEP.ON_RANKUP	: onRankUp(); break;
		}
	}
	
	public void initChildObject(){
		m_btnOK			= transform.FindChild("bg").FindChild("btnOK").gameObject;
		m_newRecord		= transform.FindChild("bg").FindChild("info").FindChild("scoreLine").FindChild("newRecord").gameObject;
		m_expBonus		= transform.FindChild("bg").FindChild("info").FindChild("expLine").FindChild("bonus").gameObject;
		m_medalBonus	= transform.FindChild("bg").FindChild("info").FindChild("medalLine").FindChild("bonus").gameObject;
		m_labScore 		= transform.FindChild("bg").FindChild("info").FindChild("scoreLine").FindChild("labScore").gameObject;
		m_labExp 		= transform.FindChild("bg").FindChild("info").FindChild("expLine").FindChild("labExp").gameObject;
		m_iconMedal		= transform.FindChild("bg").FindChild("info").FindChild("medalLine").FindChild("medal").gameObject;
		m_iconPearl		= transform.FindChild("bg").FindChild("info").FindChild("pearlLine").FindChild("pearl").gameObject;
		
		m_numScore		= transform.FindChild("bg").FindChild("info").FindChild("scoreLine").FindChild("num").GetComponent<UILabel>();
		m_numExp 		= transform.FindChild("bg").FindChild("info").FindChild("expLine").FindChild("num").GetComponent<UILabel>();
		m_numMedal 		= transform.FindChild("bg").FindChild("info").FindChild("medalLine").FindChild("num").GetComponent<UILabel>();
		m_numPearl 		= transform.FindChild("bg").FindChild("info").FindChild("pearlLine").FindChild("num").GetComponent<UILabel>();
		
		m_effword		= transform.FindChild("effectWord").gameObject;
		m_effwordBgU	= transform.FindChild("effectWord").FindChild("wordBgU").gameObject;
		m_effwordBgD	= transform.FindChild("effectWord").FindChild("wordBgD").gameObject;
		
		// Holds exactly three stars, so curStarCnts above 3 would index past the array in
		// runShowStar.
		m_stars			= new GameObject[3];
		for(int i=0; i<m_stars.Length; i++){
			m_stars[i]  = transform.FindChild("bg").FindChild("stars").FindChild("star"+(i+1)).gameObject;
		}
		
		NGUITools.SetActive(m_newRecord, false);
		NGUITools.SetActive(m_expBonus, false);
		NGUITools.SetActive(m_medalBonus, false);
		NGUITools.SetActive(m_effword, false);
		
		UIEventListener.Get(m_btnOK).onClick= onBtnClick;
		
		m_rankUpEffectTmp.transform.FindChild("Ray").GetComponent<ParticleSystem>().playbackSpeed=6.0f;
		m_rankUpEffectTmp.transform.FindChild("Ray1").GetComponent<ParticleSystem>().playbackSpeed=2f;
		m_rankUpEffectTmp.transform.FindChild("Ring").GetComponent<ParticleSystem>().playbackSpeed=2f;
		
		// MAX keeps Update idle until the slide-in tween finishes and onWidgetStop sets INIT.
		setStep(STEP.MAX);
	}
	
	public void  nextRunExp(){
		if(globalObject.Instance.plInfo.rankShow < globalObject.rankMax){
			// updatePlExpPts fills m_expTarget by reference before SHOW_EXP starts counting toward
			// it.
			globalObject.Instance.mainLobbyLogic.updatePlExpPts(ref m_expTarget);
			setStep(STEP.SHOW_EXP);
			// Set after setStep, which zeroes m_subStep, so the label pop tween is skipped and
			// counting starts as soon as the delay passes.
			m_subStep = 1;
		}else{
			setStep(STEP.SHOW_MEDAL);
		}
	}
	
	public void  onOK(){
		NGUITools.Destroy(m_curEffectGrp);
		NGUITools.SetActive(m_effword, false);
		
		//30カードになりました。優先スキップ。
		if(globalObject.Instance.plInfo.isReach30){
			globalObject.Instance.plInfo.isReach30 = false;
			globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.UNLOCK_ITEM_CARDMAX);
		}else
		if(globalObject.Instance.plInfo.unlockItemListByRank.Count > 0){
			//解禁アイテムがあった場合
			globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.UNLOCK_ITEM_RANKUP);
		}else{
			nextRunExp();
		}
	}
	
	public void  showWidget(bool isIn){
		if(isIn){
			// Slides in from x = 1280 to 0. Only x of the tween target is overwritten. The OK
			// button stays hidden until counting ends.
			transform.localPosition = new Vector3(1280f, 0, 0);
			GetComponent<TweenPosition>().from = transform.localPosition;
			GetComponent<TweenPosition>().to[0] = 0;
			GetComponent<TweenPosition>().callWhenFinished="onWidgetStop";
			GetComponent<TweenPosition>().eventReceiver = gameObject;
			NGUITools.SetActive(this.gameObject, true);
			NGUITools.SetActive(m_btnOK, false);
			NGUITools.SetActive(m_effword, false);
		}else{
			// Slides out from 0 to -1280, and onWidgetOutside deactivates the panel when that
			// tween finishes.
			transform.localPosition = new Vector3(0f, 0, 0);
			GetComponent<TweenPosition>().from = transform.localPosition;
			GetComponent<TweenPosition>().to[0] = -1280f;
			GetComponent<TweenPosition>().callWhenFinished="onWidgetOutside";
			GetComponent<TweenPosition>().eventReceiver = gameObject;
		}
		GetComponent<TweenPosition>().PlayForward();
	}
	public void  setStep(STEP step){
		m_mainStep = step;
		m_subStep = 0;
		switch(m_mainStep){
		case STEP.ON_RANKUP	: m_delayTimer = Time.time + 1.0f; break;
		case STEP.SHOW_STAR	: m_delayTimer = Time.time + 0.2f; break;
		case STEP.SHOW_MEDAL:
			// Folds this stage's curExp into the player's exp, caps it at the last ranksNeedExp
			// entry, and zeroes curExp so the same experience is not added twice. Example: cap
			// 5000, exp 4900, curExp 300 gives 5200, which is clamped to 5000.
			globalObject.Instance.plInfo.exp += (uint)globalObject.Instance.curExp;
			if(globalObject.Instance.plInfo.exp > playerInfo.ranksNeedExp[playerInfo.ranksNeedExp.Length-1]){
				globalObject.Instance.plInfo.exp = playerInfo.ranksNeedExp[playerInfo.ranksNeedExp.Length-1];
			}
			globalObject.Instance.curExp = 0;
			m_delayTimer = Time.time; 
			break;
		default: m_delayTimer=Time.time; break;
		}
	}
	private void  runInit(){
		m_scoreShow = 0;
		m_medalCntsShow = 0;
		m_pearlCntsShow = 0;
		m_expShow = 0;
		m_numScore.text = m_scoreShow.ToString();
		m_numExp.text	= m_expShow.ToString();
		m_numMedal.text = m_medalCntsShow.ToString();
		m_numPearl.text = m_pearlCntsShow.ToString();
		for(int i=0; i<m_stars.Length; i++){
			m_stars[i].GetComponent<UIToggle>().value = false;
		}
		setStep(STEP.SHOW_STAR);
	}
	private void  runShowStar(){
		if(Time.time > m_delayTimer){
			// Each star is lit 0.25 s after the previous one. With 2 stars: star1 lights after the
			// first 0.2 s, star2 0.25 s later, and the branch below runs 0.25 s after that.
			if(m_subStep == globalObject.Instance.mapStageInfo.curStarCnts){
				//チュートリアルは特別処理：
				if(globalObject.isTeachMode){
					// In tutorial mode the pearls are credited at once and curPearlGet is zeroed,
					// so the pearl unlock branch below cannot fire.
					globalObject.Instance.plInfo.pearlCnts += globalObject.Instance.curPearlGet;
					globalObject.Instance.curPearlGet = 0;//不表示
					globalObject.Instance.mainLobbyLogic.updatePearlCnts();
				}
				//チュートリアル以外：パールを手に入れた場合
				if(!globalObject.isTeachMode && globalObject.Instance.curPearlGet > 0){
					globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.UNLOCK_ITEM_PEARL);
					// MAX stops this panel while the lobby shows the unlock screen.
					setStep(STEP.MAX);
				}else if( globalObject.Instance.plInfo.unlockItemListByStars.Count > 0){
					//解禁アイテムがあった場合
					globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.UNLOCK_ITEM_STAGEPASS);
					setStep(STEP.MAX);
				}else{
					setStep(STEP.SHOW_SCORE);
				}
			}else{
				globalObject.Instance.playSnd(32, 0);
				m_stars[m_subStep].GetComponent<UIToggle>().value = true;
				m_stars[m_subStep].GetComponent<TweenScale>().Reset();
				m_stars[m_subStep].GetComponent<TweenScale>().PlayForward();
				m_delayTimer = Time.time + 0.25f;
				m_subStep++;
			}
		}
	}
	private void  scoreRunning(){
		if(m_subStep == 0){
			m_labScore.GetComponent<TweenScale>().Reset();
			m_labScore.GetComponent<TweenScale>().PlayForward();
			m_subStep ++;
			m_delayTimer = Time.time + 0.6f;
		}
		if(m_subStep == 1 && Time.time > m_delayTimer){
			if(m_scoreShow != globalObject.Instance.curScore){
				globalObject.Instance.playSnd(7, 0);
				// Moves a third of the remaining gap per frame while more than 10 remain, then one
				// per frame. Example: target 100 from 0 gives 33, 55, 70, 80, 86, 90, then 91
				// through 100.
				if(globalObject.Instance.curScore - m_scoreShow > 10){
					m_scoreShow = (int)Mathf.MoveTowards(m_scoreShow, globalObject.Instance.curScore, (globalObject.Instance.curScore - m_scoreShow) / 3);
				}else{
					m_scoreShow = (int)Mathf.MoveTowards(m_scoreShow, globalObject.Instance.curScore, 1);
				}
			}
			m_numScore.text = m_scoreShow.ToString();
			if(m_scoreShow == globalObject.Instance.curScore){
				//新記録?
				if(globalObject.Instance.mapStageInfo.type == MAP_TYPE.RANK 
					&& globalObject.Instance.curScore > 0 
					&& globalObject.Instance.curScore >= globalObject.Instance.plInfo.curHighScore)
				{
					NGUITools.SetActive(m_newRecord, true);
				}else{
					NGUITools.SetActive(m_newRecord, false);
				}
				
				if(globalObject.Instance.plInfo.rankShow < globalObject.rankMax){
					globalObject.Instance.mainLobbyLogic.updatePlExpPts(ref m_expTarget);
					setStep(STEP.SHOW_EXP);
				}else{
					setStep(STEP.SHOW_MEDAL);
				}
			}
		}
	}
	private void  expRunning(){
		if(m_subStep == 0){
			m_labExp.GetComponent<TweenScale>().Reset();
			m_labExp.GetComponent<TweenScale>().PlayForward();
			m_delayTimer = Time.time + 0.6f;
			m_subStep++;
		}
		if(m_subStep ==1 && Time.time > m_delayTimer){
			//アニメエフェクトに合わせて、
			if(m_expShow != m_expTarget){
				globalObject.Instance.playSnd(7, 0);
				// Moves a quarter of the gap per frame while more than 20 remain, then one per
				// frame. The subtraction is done in long so that a target below the shown value
				// does not wrap the unsigned value.
				if((long)m_expTarget - m_expShow > 20){
					m_expShow = (int)Mathf.MoveTowards(m_expShow, m_expTarget, (m_expTarget - m_expShow)/4);
				}else{
					m_expShow = (int)Mathf.MoveTowards(m_expShow, m_expTarget, 1);
				}
				if(m_expShow == m_expTarget){
					// Phase 2 stops counting. This method never leaves SHOW_EXP itself, so some
					// other caller must change the step.
					m_subStep++;
				}
			}
			m_numExp.text = m_expShow.ToString();
		}
	}
	private void  medalRunning(){
		if(m_subStep == 0){
			m_iconMedal.GetComponent<TweenScale>().Reset();
			m_iconMedal.GetComponent<TweenScale>().PlayForward();
			m_subStep ++;
			m_delayTimer = Time.time + 0.6f;
		}
		if(m_subStep == 1 && Time.time > m_delayTimer){
			if(m_medalCntsShow != globalObject.Instance.curMedalGet){
				globalObject.Instance.playSnd(7, 0);
				//数値を変えるのは、アニメエフェクトに合わせて
				if(globalObject.Instance.curMedalGet - m_medalCntsShow > 10){
					m_medalCntsShow = (int)Mathf.MoveTowards(m_medalCntsShow, globalObject.Instance.curMedalGet, (globalObject.Instance.curMedalGet - m_medalCntsShow) / 3);
				}else{
					m_medalCntsShow = (int)Mathf.MoveTowards(m_medalCntsShow, globalObject.Instance.curMedalGet, 1);
				}
			}
			m_numMedal.text = m_medalCntsShow.ToString();
			if(m_medalCntsShow == globalObject.Instance.curMedalGet){
				// Medals are credited and curMedalGet is zeroed only after the count-up finishes.
				// The shown number then no longer equals curMedalGet, but IDLE stops this method
				// from running again.
				globalObject.Instance.plInfo.medalCnts += globalObject.Instance.curMedalGet;
				globalObject.Instance.curMedalGet = 0;
				globalObject.Instance.mainLobbyLogic.updateMedalCnts();
				
				NGUITools.SetActive(m_btnOK, true);
				setStep(STEP.IDLE);
			}
		}
	}
	private void  pearlRunning(){
		if(m_subStep == 0){
			m_iconPearl.GetComponent<TweenScale>().Reset();
			m_iconPearl.GetComponent<TweenScale>().PlayForward();
			m_subStep ++;
			m_delayTimer = Time.time + 0.6f;
		}
		if(m_subStep == 1 && Time.time > m_delayTimer){
			//数値
			globalObject.Instance.playSnd(7, 0);
			// Pearls are shown at their full value with no count-up, then credited to the player
			// and zeroed.
			m_numPearl.text = globalObject.Instance.curPearlGet.ToString();
			globalObject.Instance.plInfo.pearlCnts += globalObject.Instance.curPearlGet;
			globalObject.Instance.curPearlGet = 0;
			globalObject.Instance.mainLobbyLogic.updatePearlCnts();
			
			NGUITools.SetActive(m_btnOK, true);
			setStep(STEP.IDLE);
		}
	}
	private void  onEffectWordPlayFinished(TweenAlpha twAlpha){
		m_curEffectGrp = (GameObject)Instantiate(m_rankUpEffectTmp);
		m_curEffectGrp.transform.parent = null;
		m_curEffectGrp.transform.localPosition = Vector3.zero;
		NGUITools.SetActive(m_curEffectGrp, true);
		// The lobby is asked to show OK after 1.6 s, giving the rank-up effect time to play.
		globalObject.Instance.mainLobbyLogic.showOKBtn(1.6f);
	}
	private void  onRankUp(){
		// Runs once per ON_RANKUP entry: m_subStep moves to 1 and nothing else advances it. The
		// background's alpha tween ending triggers onEffectWordPlayFinished.
		if(m_subStep == 0 && Time.time > m_delayTimer){
			NGUITools.SetActive(m_effword, true);
			m_effword.GetComponent<TweenScale>().Reset();
			m_effword.GetComponent<TweenScale>().PlayForward();
			m_effwordBgU.GetComponent<TweenScale>().Reset();
			m_effwordBgU.GetComponent<TweenScale>().PlayForward();
			m_effwordBgD.GetComponent<TweenScale>().Reset();
			m_effwordBgD.GetComponent<TweenScale>().PlayForward();
			
			m_effwordBgU.GetComponent<TweenPosition>().Reset();
			m_effwordBgU.GetComponent<TweenPosition>().PlayForward();
			m_effwordBgD.GetComponent<TweenPosition>().Reset();
			m_effwordBgD.GetComponent<TweenPosition>().PlayForward();
			
			m_effwordBgU.GetComponent<TweenAlpha>().Reset();
			m_effwordBgU.GetComponent<TweenAlpha>().PlayForward();
			m_effwordBgD.GetComponent<TweenAlpha>().Reset();	
			m_effwordBgD.GetComponent<TweenAlpha>().PlayForward();
			m_effwordBgD.GetComponent<TweenAlpha>().eventReceiver = gameObject;
			m_effwordBgD.GetComponent<TweenAlpha>().callWhenFinished="onEffectWordPlayFinished";
			
			globalObject.Instance.playSnd(8, 0);
			
			m_subStep ++;
		}
	}
	private void  onWidgetStop(TweenPosition twPos){
		// runInit runs on the next frame and its setStep(SHOW_STAR) replaces this delay with its
		// own.
		setStep(STEP.INIT);
		m_delayTimer = Time.time + 0.25f;
	}
	private void  onWidgetOutside(TweenPosition twPos){
		NGUITools.SetActive(this.gameObject, false);
	}
	private void  onBtnClick(GameObject btn){
		// Clicks count only in IDLE and after m_delayTimer, so OK is ignored while counting or
		// animations are still running.
		if(m_mainStep != STEP.IDLE){
			return;
		}
		if(Time.time < m_delayTimer){
			return;
		}
		showWidget(false);

		//チュートリアルの特別処理
		if(globalObject.isTeachMode){
			globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.TEACH_STEP_4);
		}else{
			globalObject.Instance.mainLobbyLogic.setMainStep(LOBBY_STEP.BACK_FROM_GAME);
		}
	}
}
