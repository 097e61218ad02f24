using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/roleLvUpWg")]
public class roleLvUpWg : MonoBehaviour {

	private UILabel			m_LabName;				// role name
	private UILabel			m_LabLevel;				// level 
	private UISprite		m_imagFace;				// the face sprite img
	private UISprite		m_percentBarFront;		// percent bar front 
	private GameObject		m_lvupWg;				// level up :( then will wing wing wing ( 

	private GameObject[]	m_chars;				// last level & new level

	private characterInfo	m_characterInfo;		// the bigest element
	private int				m_runshowStep;			/// loal element runShowStep
	private float			m_stepDelayTimer;		// local delay timer
	private int				m_curLevel;				// for gainNewlevel use , 
	private int				m_newLevel;


	// functions

	public	void		initChildObject(){
		m_LabName			= base.transform.FindChild("name").GetComponent<UILabel>();
		m_LabLevel			= base.transform.FindChild("level").GetComponent<UILabel>();
		m_imagFace			= base.transform.FindChild("face").GetComponent<UISprite> ();
		m_percentBarFront	= base.transform.FindChild("percentBar/front").GetComponent<UISprite> ();
		m_lvupWg			= base.transform.FindChild("lvupWord").gameObject;


		// set the level up char
		m_chars = new GameObject[7];
		// Expects exactly seven children char1..char7 under lvupWord; FindChild returning null
		// throws here.
		for( int i = 0 ; i < m_chars.Length ; ++i) {
			m_chars[i] = base.transform.FindChild("lvupWord").FindChild("char" + (i + 1).ToString()).gameObject;
			m_chars[i].GetComponent<TweenPosition>().duration = 0.2f;
			// Staggered delays (0, 0.1 ... 0.6 s) make the seven characters of the level-up word
			// jump one after another.
			m_chars[i].GetComponent<TweenPosition>().delay 	= 0.1f * i;
		}

		// this anchor finish pos
		base.gameObject.GetComponent<TweenPosition>().callWhenFinished	= "onMoveFinished" ;
		base.gameObject.GetComponent<TweenPosition>().eventReceiver		= base.gameObject ;

		// active tweenalpha
		base.gameObject.GetComponent<TweenAlpha>().callWhenFinished = "onActFinished" ;
		base.gameObject.GetComponent<TweenAlpha>().eventReceiver	= base.gameObject ;


		m_percentBarFront.GetComponent<TweenWidth>().callWhenFinished = "onPercentBarFrontRunFinished";
		m_percentBarFront.GetComponent<TweenWidth>().eventReceiver	  = base.gameObject;


		m_lvupWg.GetComponent<TweenAlpha>().callWhenFinished = "onlvupWidgetShowHide";
		m_lvupWg.GetComponent<TweenAlpha>().eventReceiver = base.gameObject;

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Zero means idle; runAndShow arms the timer and step 1 clears it, so Update only drives
		// the two-step entry.
		if (m_stepDelayTimer != 0) {
			runWidgetAction();
		}
	}


	public void	runAndShow(){
		NGUITools.SetActive( base.gameObject , true);
		m_runshowStep = 0;
		m_stepDelayTimer = Time.time;
	}

	// run widget action
	void		runWidgetAction(){
		switch (m_runshowStep) {
		case 0:
			// Step 0 runs on the frame after runAndShow, since Time.time must grow past the stored
			// start time.
			if (Time.time > m_stepDelayTimer){
				base.gameObject.GetComponent<UIWidget>().alpha = 1;

				if (globalObject.Instance.isScale) {
					base.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);	
					// Shrinks the anchor offset in step with the 0.8 scale so the panel keeps its
					// place on scaled screens.
					base.gameObject.GetComponent<UIAnchor> ().pixelOffset *= 0.8f;
					base.gameObject.GetComponent<TweenPosition>().to[1] = -298f;
				} else {
					base.gameObject.GetComponent<TweenPosition>().to[1] = -286f;
				}

				// The anchor is enabled for 0.2 s so it can place the panel; step 1 reads the
				// resulting position as the tween start.
				base.gameObject.GetComponent<UIAnchor>().enabled = true;
				m_stepDelayTimer = Time.time + 0.2f;
				++m_runshowStep;
			}
			break;

		case 1:
			if (Time.time > m_stepDelayTimer){
				// anchor  get x offset
				base.gameObject.GetComponent<TweenPosition>().from 		= base.transform.localPosition;
				// Keeps the anchored x and tweens only y, to the target set in step 0.
				base.gameObject.GetComponent<TweenPosition>().to[0]		= base.gameObject.GetComponent<TweenPosition>().from[0];
				// stop the anchor
				base.gameObject.GetComponent<UIAnchor>().enabled	= false;

				// start tween action
				base.gameObject.GetComponent<TweenPosition>().Reset();
				base.gameObject.GetComponent<TweenPosition>().PlayForward();
				
				++m_runshowStep;
				m_stepDelayTimer = 0;
			}
			break;
		}
	}

	// on Pos Anchor act finished , and then act the pos by my way~~~!

	void	onMoveFinished(){

		// let the cur level locked on 
		m_curLevel = m_characterInfo.lv;
		// Level before and after recalculation are compared in newlevel to decide whether the bar
		// fills completely.
		m_characterInfo.calculateLevel();
		// set the new level and anim the bar show
		newlevel = m_characterInfo.lv;
	}

	
	void	onActFinished(){
		// recover the anchor
		base.gameObject.GetComponent<UIAnchor>().enabled = true;
		// just set it to 0~~~ ... no more behind will do 
		m_runshowStep = 0;

	}

	
	void	onPercentBarFrontRunFinished(){
		// A width of exactly 250 means the bar was filled for a level-up; anything less is the
		// final partial bar, so the panel fades out.
		if ( m_percentBarFront.GetComponent<UIWidget>().width == 250){


			// 1. set the new LV value
			m_LabLevel.text = "LV " + m_newLevel.ToString();


			// 3. object show && value
			NGUITools.SetActive(m_lvupWg , true);
			m_lvupWg.GetComponent<UIWidget>().alpha = 0;
			// tween 
			m_lvupWg.GetComponent<TweenAlpha>().from = 0;
			m_lvupWg.GetComponent<TweenAlpha>().to = 1;
			m_lvupWg.GetComponent<TweenAlpha>().delay = 0.2f;
			
			m_lvupWg.GetComponent<TweenAlpha>().Reset();
			m_lvupWg.GetComponent<TweenAlpha>().PlayForward();


		}else{
			// if level isnt up , we just move front o~~~
			base.gameObject.GetComponent<TweenAlpha>().Reset();
			base.gameObject.GetComponent<TweenAlpha>().PlayForward();
		}
	}


	// on lvUp wiget showed~~~ shall we hid them ?
	void	onlvupWidgetShowHide(){

		// if hided 
		if (m_lvupWg.GetComponent<UIWidget>().alpha == 0) {
			// clear the width of bar
			m_percentBarFront.GetComponent<UIWidget> ().width = 0;
			
			// change level value & bar value
			m_curLevel = m_newLevel;
			
			// is max level ? over! let it be the moved~~
			if (m_curLevel == 8) {
				
				// continue to move away
				base.gameObject.GetComponent<TweenAlpha> ().Reset ();
				base.gameObject.GetComponent<TweenAlpha> ().PlayForward ();
			} else {
				// Re-entering newlevel with the same value against the updated m_curLevel fills
				// the bar up to a full 250 again or to the partial width of the last level.
				newlevel = m_curLevel;
			}


		} else{
			// re-set tween args
			m_lvupWg.GetComponent<TweenAlpha>().from = 1;
			m_lvupWg.GetComponent<TweenAlpha>().to = 0;
			m_lvupWg.GetComponent<TweenAlpha>().delay = 1;
			
			m_lvupWg.GetComponent<TweenAlpha>().Reset();
			m_lvupWg.GetComponent<TweenAlpha>().PlayForward();


			for( int i = 0 ; i < m_chars.Length ; ++i) {
				m_chars[i].GetComponent<TweenPosition>().Reset();
				m_chars[i].GetComponent<TweenPosition>().PlayForward();
			}

		}
	}
	
	/// <summary>
	/// Maps experience inside level lv to 0..250 pixels, e.g. thresholds 100 and 200 with 150 exp
	/// gives 125. Needs lv of at least 1; at level 8 or with no experience it returns 0.
	/// </summary>
	int	barWidth	( int lv ){
		int barWidth = 0;
		if (globalObject.Instance.plInfo.characterExpList [m_characterInfo.idx] > 0 && m_curLevel < 8) {
			barWidth = (int)( (250 * (globalObject.Instance.plInfo.lastcharacterExp - characterInfo.levelsNeedExp[lv-1])) / ( characterInfo.levelsNeedExp[lv] - characterInfo.levelsNeedExp[lv-1] ) );
		}
		
		return barWidth;
	}

	public int		newlevel{
		set{
			
			m_newLevel								= value;
			// Refreshes the stored experience from the selected role so later partial widths use
			// the current value.
			globalObject.Instance.plInfo.lastcharacterExp		= globalObject.Instance.plInfo.characterExpList[globalObject.Instance.plInfo.plSelRoleIdx];
			
			int tmpWidth	= 0;
			// Any pending level-up fills the bar fully first; the 250 width triggers the level-up
			// word in the finish callback.
			if(m_newLevel > m_curLevel){
				tmpWidth = 250;
			}else{
				tmpWidth					= barWidth(m_newLevel);
			}
			
			if (tmpWidth > 0) {
				
				m_percentBarFront.GetComponent<TweenWidth>().from	= m_percentBarFront.GetComponent<UIWidget>().width;
				m_percentBarFront.GetComponent<TweenWidth>().to		= tmpWidth;
				
				NGUITools.SetActive( m_percentBarFront.gameObject , true);
				
				m_percentBarFront.GetComponent<TweenWidth>().Reset();
				m_percentBarFront.GetComponent<TweenWidth>().PlayForward();
				
			} else {
				// A zero width hides the bar and starts no bar tween, so the panel fades out
				// directly.
				NGUITools.SetActive( m_percentBarFront.gameObject , false);
				base.gameObject.GetComponent<TweenAlpha>().Reset();
				base.gameObject.GetComponent<TweenAlpha>().PlayForward();
			}
			
		}
	}
	// params set
	public characterInfo	info{
		get{
			return m_characterInfo;
		}
		
		set{
			
			// set private
			m_characterInfo			= value;
			
			
			// Zero is treated as never set, so the current experience is taken as the starting
			// point.
			if (globalObject.Instance.plInfo.lastcharacterExp == 0) {
				globalObject.Instance.plInfo.lastcharacterExp = globalObject.Instance.plInfo.characterExpList[globalObject.Instance.plInfo.plSelRoleIdx];
			}
			m_curLevel					= m_characterInfo.lv;
			
			
			m_LabName.text			= m_characterInfo.roleName;
			m_LabLevel.text			= "LV " + m_curLevel.ToString();
			
			m_imagFace.atlas		= globalObject.Instance.roleAtlas[m_characterInfo.atlasIdx];
			m_imagFace.spriteName	= m_characterInfo.faceSpriteName;
			
			int tmpWidth			= barWidth(m_curLevel);
			
			
			if(tmpWidth > 0){
				m_percentBarFront.GetComponent<UIWidget>().width = tmpWidth;
				NGUITools.SetActive( m_percentBarFront.gameObject , true);
			}else{
				NGUITools.SetActive( m_percentBarFront.gameObject , false);
			}
			
			
		}
	}
}
