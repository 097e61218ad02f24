/*
 * Sets up the main game scene when it starts and saves game data when the application quits. Start
 * finds the scene's UI widgets, dice, hand-card slots, effects and cameras by hierarchy path,
 * stores them in the fields below, initializes each widget and routes button clicks to handler
 * methods of this class. It also reads player data and screen size into globalObject, registers
 * this component there as the main game logic, and picks the first game step. Last, it places the
 * main camera for the screen shape and starts the background music that matches the map type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu("Investor Wars/Game/main/gameScnLogic")]
public partial class gameScnLogic : MonoBehaviour {

	/// <summary>
	/// Start plays index 0 on INIT and TEACH map types and index 1 on every other map type.
	/// </summary>
	public AudioClip[] BGMusic;

	private UnityEngine.GameObject m_blackMask;
	private UnityEngine.GameObject m_blackMaskBack3D;
	private UnityEngine.GameObject m_curmap;	
	private UnityEngine.GameObject m_uiPlControlWg;
	private UnityEngine.GameObject m_uiGameInfoWg;	
	private UnityEngine.GameObject m_uiWeekAssetSummaryWg;
	/// <summary>
	/// Two month summary widgets, found as UIMonthAssetSummaryWg0 and UIMonthAssetSummaryWg1 under
	/// monthSumWg; both report to onAssetSummaryWgStop.
	/// </summary>
	private UnityEngine.GameObject[] m_uiMonthAssetSummaryWg;
	private UnityEngine.GameObject m_uiBuildingDetailWg;
	private UnityEngine.GameObject m_uiTileInfoWg;
	private UnityEngine.GameObject m_uiSellSelectWg;
	private UnityEngine.GameObject m_uiSpecBuildingBuyWg;
	
	private UnityEngine.GameObject m_dicePlane;
	private UnityEngine.Camera m_diceCamera;
	/// <summary>
	/// Four dice, found as dice0 to dice3 under dice_Grp; each is given its own index through
	/// initPosRota.
	/// </summary>
	private UnityEngine.GameObject[] m_dice;
	private UnityEngine.GameObject m_btnMainOK;
	private UnityEngine.GameObject m_numTextClone;
	
	/// <summary>
	/// Index 0 holds the player's hand group (cardGrps) and index 1 the enemy's (enemyCardGrps).
	/// </summary>
	private UnityEngine.GameObject[] m_handCardsGrp;
	/// <summary>
	/// Jagged array of 2 by 8, indexed like m_handCardsGrp; the second index picks the hand slot,
	/// so slot j is the child named "card" plus j+1.
	/// </summary>
	private UnityEngine.GameObject[][] m_cardsInRoleHand;
	private UnityEngine.GameObject m_cardBig;
	private UnityEngine.GameObject m_cardUseEffect;
	private Vector3 m_firstHandCardPos;
	private UnityEngine.GameObject m_popUpAlphaBG;
	private UnityEngine.GameObject m_popupMsgWg;
	private UnityEngine.GameObject m_uiGameFinal;
	private UnityEngine.GameObject m_cardDescWg;
	private UnityEngine.GameObject m_initCardsPackage;
	/// <summary>
	/// The three cards shown while the starting cards are dealt; Start puts each in
	/// CARD_ST.INIT_SHOW and hides it.
	/// </summary>
	private UnityEngine.GameObject[] m_initGetCards;
	private UnityEngine.GameObject m_initCardsGrp;
	private UnityEngine.GameObject m_cardUseWg;
	private UnityEngine.GameObject m_cardUseDesc;
	private UnityEngine.GameObject m_btnDropCard;
	private UnityEngine.GameObject m_btnUseCardCancel;
	private UILabel m_enemyCardCnts;
	private UnityEngine.GameObject m_smallMap;
	public  afterMsgBtnDelegate m_delegateFuncAfterOK = null;
	public  afterMsgBtnDelegate m_delegateFuncAfterCancel = null;
	public afterRoleGetCardDelegate afterRoleGetCard = null;	
	private 
	UILabel m_cardDescTitle;
	private
	UILabel m_cardDescMsg;
	private
	UILabel m_cardDescRndLeft;
	
	private
	UnityEngine.Camera m_cameraTileInfo;

	//tile info
	private int[] m_tileIdxCardOn;	
	private	 int m_curTileIdxAddTile;	
	/// <summary>
	/// Static, so the field is shared by every instance of this class and outlives the scene; Start
	/// sets it again each time it runs.
	/// </summary>
	private static GameObject m_cardTmp;
	
	private static 
	Dictionary<string, Dictionary<string, string > > m_tileDataDict;	
	/// <summary>
	/// Like the other static data dictionaries, this one is replaced with a new empty dictionary
	/// each time Start runs, so entries from an earlier scene load are dropped.
	/// </summary>
	private static
	Dictionary<string, Dictionary<string, string > > m_buildingDataDict;	
	private static
	Dictionary<string, Dictionary<string, string > > m_roleDataDict;

	//map
	private mapInfo m_curMapInfo;
	
	//logic step
	private GAME_STEP m_lastGameStep;
	/// <summary>
	/// Start sets the first step through setGameStep before it assigns m_lastGameStep, so whatever
	/// setGameStep writes to m_lastGameStep at that point is overwritten with GAME_STEP_MAX.
	/// </summary>
	private GAME_STEP m_gameStep;
	private GAME_STEP m_nextStepAfterZoomInOut;
	private GAME_STEP m_nextStepAfterDelay;	
	private int m_subStep;
	private float m_delayTimer;
	private float m_delaySetStepTimer;
	private List<roleBase> m_rolesArr;
	
	//for decide who is going to move
	private int m_curTurns ;
	private int m_curSumRoleIdx ;
	
	//for card effects
	private bool m_isCardFlip ;
	private float m_readyFlipCardTimer ;	

	//for dice rolling
	private bool m_isCardOut ;
	private int m_diceThrowCnts ;
	private int m_diceStopCnts ;
	private uint m_diceTotalPt;
	
	//for camera
	private bool m_isCameraZoomIn ;
	
	//for popup message.
	float m_popupMsgDisappearTimer ;	
	
	//for effect
	private effect_grp m_effectGrp;
	private comboEffect m_comboEffectBig;
	private comboEffect m_comboEffectSmall;
	private COMBO_EFFECT_OBJECT m_curComboEffectObject;
	private ArrayList m_comboEffectList;

	//for destiny
	private destinyLogic m_destinyLogic;
	private trickCardLogic m_trickCardLogic;

	//for cards
	private card m_curCard;
	private card m_curSelectCard;
	private bool m_isAnyDiceRethrow;
	private int m_trickCardIdxAfterOK;
	private roleBase m_roleWhoUseCard;
    private roleBase m_roleWhoRest;
    private bool m_isUseCardByDrag ;	
	private Vector3 m_handCardBasePos;
	private buffIconGridWg m_selfBuffIconGrid;
	private buffIconGridWg m_enemyBuffIconGrid;
	private buffIconGridWg m_worldBuffIconGrid;
	private situationTips m_situationTips;
	//for init cards.
	private List<int> m_initTrickCardsArr;
	private int m_initGetCardLoop;
	private int m_cardPackageCnts;

	private roleBase m_systemRole;
	private GameObject m_systemPanel;
	private GameObject m_systemMenuWg;
	
	/// <summary>
	/// Start allocates five counters, all starting at zero.
	/// </summary>
	private int[] m_eachTypeCardsUseCnts;
	
	private int[] m_get3CardsArr;
	
	//for the game teach mode.
	private int m_teachStep;
	//sys role go step 
	private int m_cardGetIdx ;
	private float m_delayThrowDiceTimer;
	dice.diceStopDelegate m_delayDiceDelegate;
    private GameObject m_gamesetWg;
	private GameObject m_roleSpecialSkillWidget;
	private GameObject m_enemySpecialSkillWidget;
	
	private GameObject m_loginRewardWg;
	exitGameWg m_exitGameWg;

	private GameObject m_specialskillUseWg;
	GameObject m_askRethrowWg=null;
	
	GameObject m_roleSpeakWg = null;
	//for the game teach mode speak...
	GameObject m_teachArrowOnBtn=null;

	private GameObject m_getItemAni;	

	//flying camera position and rotation
	private Vector3 m_mainCameraPos169 = new Vector3(-23.6f, 27.2f, 45f);
	/// <summary>
	/// The 4:3 and 16:9 presets share the same position and rotation and differ only in field of
	/// view. Start uses the 4:3 preset when the UI camera's aspect is at most 1.5: for example 4:3
	/// gives 1.33 and a field of view of 9.3, while 16:9 gives 1.78 and a field of view of 7.2.
	/// </summary>
	private Quaternion m_mainCameraRota169 = Quaternion.Euler(new Vector3(30, 155, 0));
	private float m_mainCameraFV169FullScn = 7.2f;
	private float m_mainCameraFV169 = 2.8f;

	private Vector3 m_mainCameraPos43 = new Vector3(-23.6f, 27.2f, 45f);
	private Quaternion m_mainCameraRota43 = Quaternion.Euler(new Vector3(30, 155, 0));
	private float m_mainCameraFV43FullScn = 9.3f;
	private float m_mainCameraFV43 = 2.8f;

	//for init card movement
	private Vector3[] m_initCardsFrmPos = { new Vector3(-300.0f, 58, 0), new Vector3(1, 58, 0), new Vector3(300,58,0) };
	private float m_cardIntervalOut = 0.52f;
	private float m_cardIntervalIn = 0.1f;
	/// <summary>
	/// Eight is also the number of hand slots Start finds for each side.
	/// </summary>
	private int m_initCardCnts = 8;

	public void OnApplicationQuit()
	{
		// saveGameData writes every category, then PlayerPrefs.Save forces the values to disk at
		// once rather than leaving the write until later.
		saveGameData("all"); //save all data
		PlayerPrefs.Save(); //force to save
	}

	//
	// Unity main funciton
	//
	void Start() {
		// Clears the global scene-load callback as soon as this scene starts.
		globalObject.Instance.onSceneLoadFinish = null;
		
		if( globalObject.isTeachMode )
		{
			// The teach mode step counter starts at -1 and is set only in teach mode.
			m_teachStep = -1;
		}
		
		UnityEngine.GameObject uiRoot = UnityEngine.GameObject.Find("gameUIRoot");
		// A UI width of zero means the size is not set for this run, so both values are read back
		// from PlayerPrefs; a missing key also reads as 0.
		if( globalObject.UIWidth == 0.0f ){
			globalObject.UIWidth = PlayerPrefs.GetFloat("UIWidth");
			globalObject.UIHeight = PlayerPrefs.GetFloat("UIHeight");
		}
		
		//2015.7.13 get the ui camera first.
		globalObject.uiCamera = uiRoot.transform.FindChild("UICamera").GetComponent<Camera>();
		
		if(globalObject.uiCamera.aspect <= 1.5f) globalObject.Instance.isScale = true;
		else globalObject.Instance.isScale = false;
		
		//tile data readin
		m_tileDataDict = new Dictionary<string, Dictionary<string, string> >();
		m_buildingDataDict = new Dictionary<string, Dictionary<string, string> >();
		m_roleDataDict = new Dictionary<string, Dictionary<string, string> >();

		// Player data is loaded from the local save only once; m_isInitLoad keeps a reload of this
		// scene from loading it again.
		if( globalObject.Instance.plInfo.m_isInitLoad == false )
		{
			globalObject.Instance.plInfo.initLoadPlayerData( cloudSaveData.loadFromLocal() );
		}
		globalObject.setSaveData("mapId", globalObject.Instance.mapStageInfo.mapId);
		// Registers this component as the game's main logic object.
		globalObject.Instance.mainGameLogic = this;
		
		globalObject.Instance.curScore = 0 ;
		////////////////////////////////////////////////////////////////////////
		// find widget and registe func
		m_systemRole = GetComponent<roleBase>();
		m_systemPanel = uiRoot.transform.FindChild("UISystemPanel").gameObject;
		m_systemMenuWg = uiRoot.transform.FindChild("UISystemPanel/menuWg").gameObject;
		m_situationTips = uiRoot.transform.FindChild("UITipsInfo").FindChild("situationTips").GetComponent<situationTips>();

		m_uiGameInfoWg = uiRoot.transform.FindChild("UIGameInfo").gameObject;
		m_uiGameInfoWg.GetComponent<gameInfoWg>().initWg();
        // Each widget below follows the same order: find it, call its init method while it is
        // still active, then hide it with NGUITools.SetActive.
        m_gamesetWg = m_uiGameInfoWg.transform.FindChild("gameSet_wg").gameObject;
        m_gamesetWg.GetComponent<gamesetWg>().initWg();
        NGUITools.SetActive(m_gamesetWg,false);
        
		m_exitGameWg = uiRoot.transform.FindChild("UISystemPanel/exitGameWg").GetComponent<exitGameWg >();
		m_loginRewardWg = uiRoot.transform.FindChild("loginRewardWg").gameObject;
		m_loginRewardWg.GetComponent<loginRewardWg>().initChildObject();
		NGUITools.SetActive(m_loginRewardWg, false);
		m_roleSpecialSkillWidget =  uiRoot.transform.FindChild("roleSpecialSkillPanel/roleSpecialSkillWidget").gameObject ;
		m_roleSpecialSkillWidget.GetComponent<roleSpecialSkillWidget>().initWg();
		NGUITools.SetActive(m_roleSpecialSkillWidget,false);
		m_enemySpecialSkillWidget = uiRoot.transform.FindChild("roleSpecialSkillPanel/enemySpecialSkillWidget").gameObject;
		m_enemySpecialSkillWidget.GetComponent<roleSpecialSkillWidget>().initWg();
		NGUITools.SetActive(m_enemySpecialSkillWidget,false);
		m_specialskillUseWg = uiRoot.transform.FindChild("popupWg").FindChild("specialskillUseWg").gameObject;
		// The text uses NGUI color tags, so the skill name of the selected character shows in
		// yellow and the description follows on the next line.
		m_specialskillUseWg.transform.FindChild("text").GetComponent<UILabel>().text = "[ffff00]" + characters.infos[globalObject.Instance.plSelRoleIdx].skillName + "[-]\n" + characters.infos[globalObject.Instance.plSelRoleIdx].skillDesc ;
		// The Use and Cancel buttons both call onSpecialSkillBtnClick, which must tell them apart
		// by the clicked object.
		globalObject.addUIEventListenerOnClick(m_specialskillUseWg.transform.FindChild("btnUse").gameObject,onSpecialSkillBtnClick);
		globalObject.addUIEventListenerOnClick(m_specialskillUseWg.transform.FindChild("btnCancel").gameObject,onSpecialSkillBtnClick);
		NGUITools.SetActive(m_specialskillUseWg,false);
		m_askRethrowWg = uiRoot.transform.FindChild("askRethrow").gameObject;
		m_askRethrowWg.GetComponent<askRethrow>().initWg();
		NGUITools.SetActive(m_askRethrowWg,false);

		m_roleSpeakWg = uiRoot.transform.FindChild("roleSpeakWg").gameObject;		
		m_roleSpeakWg.GetComponent<roleSpeakWg>().initChildObject();
		m_roleSpeakWg.GetComponent<roleSpeakWg>().setRoleAnchorContainer(uiRoot.gameObject);
		// When the role speech finishes, control returns to onTeachSpeakFinish.
		m_roleSpeakWg.GetComponent<roleSpeakWg>().onSpeakFinish = onTeachSpeakFinish;
		NGUITools.SetActive(m_roleSpeakWg, false);		

		m_getItemAni = uiRoot.transform.FindChild("getitemAni").gameObject;
		NGUITools.SetActive(m_getItemAni, false);

		m_teachArrowOnBtn = uiRoot.transform.FindChild("teachBntArrow").gameObject;
		NGUITools.SetActive(m_teachArrowOnBtn, false);

		// Label that shows how many cards the enemy has left, under plInfo_wg1.
		m_enemyCardCnts = m_uiGameInfoWg.transform.FindChild("plInfo_wg1").FindChild("cardsLeft").FindChild("Label").GetComponent<UILabel>();		

		m_uiPlControlWg = uiRoot.transform.FindChild("UIPLControl").gameObject;
		m_uiPlControlWg.GetComponent<plCtrlWg>().initWg();
		
		m_cardUseWg = m_uiPlControlWg.transform.FindChild("cardUseWg").gameObject;
		m_btnUseCardCancel	= m_cardUseWg.transform.FindChild("btnCancelAll").gameObject;
		// Cancel, Drop and the Use button inside descBg all share onCardBtnClick.
		globalObject.addUIEventListenerOnClick(m_btnUseCardCancel, onCardBtnClick);
		m_btnDropCard	= m_cardUseWg.transform.FindChild("btnDrop").gameObject;
		globalObject.addUIEventListenerOnClick(m_btnDropCard, onCardBtnClick);
		m_cardUseDesc = m_cardUseWg.transform.FindChild("descBg").gameObject;		
		globalObject.addUIEventListenerOnClick(m_cardUseDesc.transform.FindChild("btnUse").gameObject, onCardBtnClick);		
		
		m_uiWeekAssetSummaryWg = m_uiGameInfoWg.transform.FindChild("weekSumWg").gameObject;
		m_uiWeekAssetSummaryWg.GetComponent<weekAssetSummaryWg>().initWg();
		// The weekly summary reports its end through onWeekAssetSummaryWgFinish.
		m_uiWeekAssetSummaryWg.GetComponent<weekAssetSummaryWg>().onFinish = onWeekAssetSummaryWgFinish;
		
		m_uiMonthAssetSummaryWg = new GameObject[2];
		for(int i=0; i < m_uiMonthAssetSummaryWg.Length; ++i)
		{
			m_uiMonthAssetSummaryWg[i] = m_uiGameInfoWg.transform.FindChild("monthSumWg").FindChild("UIMonthAssetSummaryWg" + i.ToString()).gameObject;			
			m_uiMonthAssetSummaryWg[i].GetComponent<monthAssetSummaryWg>().initWg();
			m_uiMonthAssetSummaryWg[i].GetComponent<monthAssetSummaryWg>().onWidgetStop = onAssetSummaryWgStop;
		}
		
		m_uiBuildingDetailWg	= uiRoot.transform.FindChild("popupWg").FindChild("UIBuildingDetailWg").gameObject;
		m_uiBuildingDetailWg.GetComponent<buildingDetailWg>().initWg();
		m_uiSellSelectWg		= uiRoot.transform.FindChild("popupWg").FindChild("buildingSellSelect").gameObject;
		m_uiSellSelectWg.GetComponent<buildingSellSelectWg>().initWg();
		m_uiSpecBuildingBuyWg	= uiRoot.transform.FindChild("UIPLControl").FindChild("specBuildingBuyWg").gameObject;
		m_uiSpecBuildingBuyWg.GetComponent<specBuildingBuyWg>().initWg();
		
		m_uiGameFinal			= uiRoot.transform.FindChild("UIGameFinal").gameObject;
		
		//pop up message
		m_popUpAlphaBG			= uiRoot.transform.FindChild("popupWg").FindChild("blackbg").gameObject;

		m_popupMsgWg			= uiRoot.transform.FindChild("popupWg").FindChild("textMsg").gameObject;		
		// All three popup buttons, the single OK of btnGrp1 and the OK and Cancel of btnGrp2, go
		// to onPopupMsgBtnClick.
		globalObject.addUIEventListenerOnClick( m_popupMsgWg.transform.FindChild("btnGrp1").FindChild("btnOK").gameObject,onPopupMsgBtnClick);
		globalObject.addUIEventListenerOnClick( m_popupMsgWg.transform.FindChild("btnGrp2").FindChild("btnOK").gameObject,onPopupMsgBtnClick);
		globalObject.addUIEventListenerOnClick(	m_popupMsgWg.transform.FindChild("btnGrp2").FindChild("btnCancel").gameObject,onPopupMsgBtnClick);
		
		//pop up card description
		m_cardDescWg			= uiRoot.transform.FindChild("popupWg").FindChild("cardDesc").gameObject;
		m_cardDescMsg = uiRoot.transform.FindChild("popupWg").FindChild("cardDesc").FindChild("msg").GetComponent<UILabel>();
		m_cardDescTitle = uiRoot.transform.FindChild("popupWg").FindChild("cardDesc").FindChild("title").GetComponent<UILabel>();
		m_cardDescRndLeft = uiRoot.transform.FindChild("popupWg").FindChild("cardDesc").FindChild("leftRnds").GetComponent<UILabel>();
		
		//tile info
		m_uiTileInfoWg			= uiRoot.transform.FindChild("UITileInfoWg").gameObject;
		m_cameraTileInfo		= m_uiTileInfoWg.transform.FindChild("tileInfoCamera").GetComponent<Camera>();		
		m_blackMask				= uiRoot.transform.FindChild("blackMask").gameObject;
		m_blackMaskBack3D		= uiRoot.transform.FindChild("UITileInfoWg").FindChild("blackMaskBack3D").gameObject;

		//main scene ok button
		m_btnMainOK = uiRoot.transform.FindChild("btnMainOK").gameObject;
		// Assigning onClick directly replaces any handler already on the listener rather than
		// adding to it.
		UIEventListener.Get(m_btnMainOK).onClick = onOKBtnClick;
		
		//in-game controller
		m_uiPlControlWg.GetComponent<plCtrlWg>().onUIBtnClick = onUIBtnClick;
		
		//dice handle
		m_dicePlane = transform.FindChild("commonGO").FindChild("dice_plane").gameObject;
		// The dice plane stays hidden until dice are thrown.
		NGUITools.SetActive(m_dicePlane, false);	
		m_diceCamera = transform.FindChild("commonGO/dice_plane/diceCamera").GetComponent<Camera>();
		if( globalObject.Instance.isScale == true )
		{			
			// On narrow screens (isScale) the dice camera's orthographic size is set to 0.66.
			m_diceCamera.orthographicSize = 0.66f;
		}				

		// Static camera shared by the card class for the hand cards.
		card.cameHandCards = UnityEngine.GameObject.Find("handCards/cardCamera").GetComponent<Camera>();
		m_handCardsGrp = new GameObject[2];
		m_handCardsGrp[0] = UnityEngine.GameObject.Find("handCards/cardGrps");
		m_handCardsGrp[1] = UnityEngine.GameObject.Find("handCards/enemyCardGrps");
		m_cardsInRoleHand = new GameObject[2][];
		for(int i=0; i < m_handCardsGrp .Length ;++i)
		{
			m_cardsInRoleHand[i] = new GameObject[8];
			for(int j=0; j < m_cardsInRoleHand[i].Length; ++j)
			{
				m_cardsInRoleHand[i][j] = m_handCardsGrp[i].transform.FindChild("card"+(j+1).ToString()).gameObject;
			}
		}
		
		m_cardTmp = UnityEngine.GameObject.Find("gameMain/commonGO/cardTmp");
		m_cardBig = UnityEngine.GameObject.Find("handCards/cardBig");
		m_cardUseEffect = transform.FindChild("commonGO/effect_grp/card_usecard").gameObject;
		// playbackSpeed is set to 5.5 on the root particle system and, through the loop below, on
		// each direct child. The foreach over a Transform visits only direct children, so deeper
		// particle systems keep their own speed.
		m_cardUseEffect.transform.GetComponent<ParticleSystem>().playbackSpeed = 5.5f;

		foreach(Transform obj in m_cardUseEffect.transform)
		{
			obj.GetComponent<ParticleSystem>().playbackSpeed = 5.5f;
		}
		
		NGUITools.SetActive(m_cardUseEffect, false);
		
		m_initCardsGrp = UnityEngine.GameObject.Find("handCards/cardInitGetWg/Cards");
		m_initGetCards = new GameObject[3];
		for(int i=0; i <m_initGetCards.Length; ++i)
		{
			m_initGetCards[i] = m_initCardsGrp.transform.FindChild("card"+(i+1).ToString()).gameObject;
			m_initGetCards[i].GetComponent<card>().st = CARD_ST.INIT_SHOW;
			NGUITools.SetActive(m_initGetCards[i],false);
		}
		// The card package object shown while the starting cards are dealt.
		m_initCardsPackage	= UnityEngine.GameObject.Find("handCards/cardInitGetWg/CardsPackage/card_package");
		
		m_effectGrp = UnityEngine.GameObject.Find("gameMain/commonGO/effect_grp").GetComponent<effect_grp>();
		m_comboEffectBig = UnityEngine.GameObject.Find("gameUIRoot/UIComboEffect/effectWord").GetComponent<comboEffect>();
		
		m_comboEffectSmall = UnityEngine.GameObject.Find("gameUIRoot/UIComboEffect/effectWordSmall").GetComponent<comboEffect>();
		
		//small map
		m_smallMap = uiRoot.transform.FindChild("UISmallMap").gameObject;
		m_smallMap.GetComponent<smallMap>().initData();
		//register the callback
		m_smallMap.GetComponent<smallMap>().onUIBtnClick = onUIBtnClick;

		m_selfBuffIconGrid = m_uiGameInfoWg.transform.FindChild("bufIconWidget").FindChild("gridSelfIcon").GetComponent<buffIconGridWg>();
		m_enemyBuffIconGrid = m_uiGameInfoWg.transform.FindChild("bufIconWidget").FindChild("gridEnemyIcon").GetComponent<buffIconGridWg>();
		m_worldBuffIconGrid = m_uiGameInfoWg.transform.FindChild("bufIconWidget").FindChild("gridWorldIcon").GetComponent<buffIconGridWg>();

		///////////////////////////////////////////////////////////////////
		//Game scene variable init
		NGUITools.SetActive(transform.FindChild("commonGO").FindChild("detailBuildingShow").gameObject,false);
		m_comboEffectList = new ArrayList(); 
		m_destinyLogic = new destinyLogic();
		m_trickCardLogic = new trickCardLogic();
		// One use counter for each of five card types.
		m_eachTypeCardsUseCnts = new int[5];
		
		//game setting 
		m_curmap = NGUITools.AddChild(this.gameObject,globalObject.Instance.curMapGo);
		
		//not needed any more, only for memory usage
		globalObject.Instance.unloadAssetBundleByName(globalObject.Instance.mapStageInfo.modalName);
		
		// Seeds Unity's random generator from the hash of a new GUID, so the dice and draws differ
		// on each run.
		UnityEngine.Random.seed = System.Guid.NewGuid().GetHashCode();	

		// Picks the first step: LOGIN_REWARD when a saved game is continued and a new login reward
		// is due, otherwise INIT_LOAD. Exactly one of the two setGameStep calls runs.
		bool isFirstLoginRewardType = false;
		
		//v1.0.2
		if( globalObject.Instance.isContinueGame == true  && globalObject.isNewLoginReward == true)
		{
			isFirstLoginRewardType = true;
			this.setGameStep(GAME_STEP.LOGIN_REWARD);
		}

		if( isFirstLoginRewardType == false ){
			this.setGameStep(GAME_STEP.INIT_LOAD);
		}

		// Assigned after setGameStep on purpose; see the note on the game step fields.
		m_lastGameStep = GAME_STEP.GAME_STEP_MAX;
		
		//animation setting
		m_dice = new GameObject[4];
		// Each die gets its index, so initPosRota can set a start pose for that die.
		for(int i=0; i < m_dice.Length ; ++i)
		{
			m_dice[i] = m_dicePlane.transform.FindChild("dice_Grp").FindChild("dice"+ i.ToString()).gameObject;			
			m_dice[i].GetComponent<dice>().initPosRota(i);
		}

		//camera postion setting
		if( globalObject.Instance.isScale )
		{
			// Uses the full-screen field of view from the preset chosen by isScale.
			Camera.main.fieldOfView = m_mainCameraFV43FullScn;
			Camera.main.transform.position = m_mainCameraPos43;
			Camera.main.transform.rotation = m_mainCameraRota43;
		}
		else
		{			
			Camera.main.fieldOfView = m_mainCameraFV169FullScn;
			Camera.main.transform.position = m_mainCameraPos169;
			Camera.main.transform.rotation = m_mainCameraRota169;
		}

		// These objects are hidden only after Start has found them, because GameObject.Find
		// returns only active objects.
		NGUITools.SetActive(m_cardTmp, false);
		NGUITools.SetActive(m_cardBig, false);
		NGUITools.SetActive(m_comboEffectBig.gameObject, false);
		NGUITools.SetActive(m_comboEffectSmall.gameObject, false);
		
		//2015.9.16
		globalObject.Instance.remoteActBlockPanel = NGUITools.AddChild(this.gameObject, globalObject.Instance.m_remoteActBlockPanelTmp);
		// The remote action block panel is cloned from a template under this object and
		// initialized. It is then hidden along with its log label, whose reference is kept in
		// globalObject.GPGLogLab.
		globalObject.Instance.remoteActBlockPanel.GetComponent<remoteActBlockPanel>().initChildObject();
		globalObject.Instance.GPGLogLab = globalObject.Instance.remoteActBlockPanel.transform.FindChild("Label").GetComponent<UILabel>();
		NGUITools.SetActive(globalObject.Instance.remoteActBlockPanel, false);
		NGUITools.SetActive(globalObject.Instance.GPGLogLab.gameObject, false);
		// When Google Play remote work finishes, control returns to onRemoteworkFinish.
		googlePlayManager.Instance.onRemoteworkFinish = onRemoteworkFinish;
		///////////////////////////////////////////////////////////////////
		//setting the variable value
		m_isCardFlip = false;
		// Card flip and card out flags start cleared.
		m_isCardOut = false;
		
		//background sound
		if( BGMusic != null )
		{
			// Music starts only when at least one clip is assigned. Sound effects use the
			// AudioSource on this object and music uses the one on commonGO, looped at the stored
			// music volume.
			if (BGMusic.Length > 0)
			{
				globalObject.curSoundAudioSource = gameObject.GetComponent<AudioSource>();
				globalObject.curMusicAudioSource = this.transform.FindChild("commonGO").GetComponent<AudioSource>();

				globalObject.curMusicAudioSource.volume = globalObject.Instance.musicVolume;
				globalObject.curMusicAudioSource.loop = true;
				if( globalObject.Instance.mapStageInfo.type== MAP_TYPE.INIT||
				    globalObject.Instance.mapStageInfo.type== MAP_TYPE.TEACH
				  )
				{
					globalObject.curMusicAudioSource.clip = BGMusic[0];
				}
				else
				{
					globalObject.curMusicAudioSource.clip = BGMusic[1];
				}
				globalObject.curMusicAudioSource.Play();
			}
		}
	}

}
