/*
 * Runs the lobby scene as a per-frame state machine. Start finds every widget under this object,
 * wires click and purchase handlers, loads player data if needed, and picks the first step.
 * setMainStep stores the step and a Time.time deadline; Update waits for that deadline, performs
 * the step's action, and usually parks in LOBBY_STEP.MAX until a button, reward or teaching
 * callback picks the next step. The reward flow moves between rewardWg and this class through the
 * rank bar, the rank-up and unlock steps and onOK. The teaching script advances through
 * onTeachSpeakFinish.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/mainLobby")]

public class mainLobby : MonoBehaviour 
{
	public delegate void VoidDelegate();

	/// <summary>
	/// Called at the end of updatePearlCnts, so other widgets can refresh after every pearl change.
	/// Null means no listener.
	/// </summary>
	public VoidDelegate onPearlCntsUpdated = null;

	public GameObject BtnStageSelectTmp;
	public GameObject CardOnSellTmp;

	/// <summary>
	/// Only the first clip is used. Start plays it on a loop when the array is non-empty.
	/// </summary>
	public AudioClip[] BGMusic;

	private Camera m_uiCamera;

	// Widgets
	private GameObject m_commonUIWg;
	private GameObject m_initNicknameSetWg;
	private GameObject m_initRoleSelectWg;
	private GameObject m_mapSelectWg;
	private GameObject m_roleSelectWg;
	private GameObject m_collectionsWg;

	// main ui
	private GameObject m_plInfoLeft;
	private UIWidget m_rankPercentBar;
	private GameObject m_plInfoRight;
	private GameObject m_funcBtnGrp;
	private GameObject m_marquee;

	private GameObject m_rewardWg;
	private GameObject m_roleLvUpWg;
	private GameObject m_unlockItemWg;

	// sub-ui
	private UILabel m_rankText;
	private UILabel m_labNickname;
	private GameObject m_btnOK;
	private GameObject[] m_funcBtns;
	private GameObject[] m_marksNew;

	// teach
	private GameObject m_roleSpeakWg;
	private GameObject m_teachArrowOnBtn;

	// shop
	private GameObject m_btnShop;
	private GameObject m_shopWg;
	private GameObject m_systemMenuWg;
	private GameObject m_btnAddPearl;
	private GameObject m_btnAddCardSpace;

	// game element
	private GameObject m_getItemAni;

	// IAP
	private GameObject m_IAPWidget;

	// login reward
	private GameObject m_loginRewardWg;

	// confirm msg
	private GameObject m_confirmWg;

	// final position
	private Vector3[] m_wgFinalPos;

	/// <summary>
	/// The current lobby step. Update dispatches on it, and onOK and onFuncBtnToogleValueChanged
	/// read it to decide what a click means.
	/// </summary>
	private LOBBY_STEP m_mainStep;
	/// <summary>
	/// The sub-stage within a step. entryLobby runs stage 0 and then stage 1, and the teach steps
	/// use it so each speech starts only once.
	/// </summary>
	private int m_subStep;
	/// <summary>
	/// An absolute Time.time stamp set by setMainStep. A step's action runs only once Time.time
	/// passes it.
	/// </summary>
	private float m_delayTimer;
	/// <summary>
	/// The rank the reward animation stops at, set by updatePlExpPts. Update keeps raising rankShow
	/// until it equals this value or reaches rankMax.
	/// </summary>
	private int m_rankTarget;
	/// <summary>
	/// Zero means no OK button is waiting to appear. Otherwise it holds the Time.time at which
	/// Update shows m_btnOK.
	/// </summary>
	private float m_delayShowOKTimer;

	/// <summary>
	/// One flag per function button, kept in step with the visibility of the matching "stateNew"
	/// mark.
	/// </summary>
	private bool[] m_isNewElement;

	/// <summary>
	/// The lobby area currently shown: 0 is map/stage select, 1 is role select, 2 is collections
	/// and -1 is teaching. Tab switching uses it to know which widget to send out.
	/// </summary>
	private int m_curAreaIdx;

	void Start ()
	{
		// read the last selected role id
		globalObject.Instance.plSelRoleIdx = PlayerPrefs.GetInt("characterSelectIdx",1);

		// set event
		globalObject.Instance.onSceneLoadFinish = null;

		// for ratio checking
		m_uiCamera = transform.FindChild("UICamera").GetComponent<Camera>();
		// Aspect ratios at or below 1.5 turn scaling on. For example, 4:3 (1.33) and 3:2 (1.5)
		// scale, while 16:9 (1.78) does not.
		if(m_uiCamera.aspect<=1.5f)
			globalObject.Instance.isScale = true;
		else
			globalObject.Instance.isScale = false;

		// init data
		if(!globalObject.Instance.plInfo.m_isInitLoad)
		{
			// Loads the local save only on the first lobby entry. Returning from a game keeps the
			// in-memory player data.
			globalObject.Instance.plInfo.initLoadPlayerData(cloudSaveData.loadFromLocal());
		}

		// store game state
		globalObject.setSaveData("lastScene",(int)SCENE.LOBBY_SCN);

		// Registers this instance so other components can reach the lobby logic, for example to
		// call readyIntoGame or updatePearlCnts.
		globalObject.Instance.mainLobbyLogic = this;

		// set ui camera
		globalObject.uiCamera = transform.FindChild("UICamera").GetComponent<Camera>();

		// get uis
		// common ui
		m_commonUIWg = transform.FindChild("commonUI").gameObject;

		// sub-ui
		m_initNicknameSetWg = transform.FindChild("initSetNickNameWg").gameObject;
		m_initRoleSelectWg = transform.FindChild("initRoleSelectWg").gameObject;
		m_mapSelectWg = transform.FindChild("mapSelectWg").gameObject;
		m_roleSelectWg = transform.FindChild("roleSelectWg").gameObject;
		m_collectionsWg = transform.FindChild("collectionWg").gameObject;

		// check button
		m_btnOK = m_commonUIWg.transform.FindChild("btnOK").gameObject;
		globalObject.addUIEventListenerOnClick(m_btnOK,onOK);

		m_plInfoLeft = m_commonUIWg.transform.FindChild("userInfo").FindChild("name_rank").gameObject;
		m_rankPercentBar = m_plInfoLeft.transform.FindChild("percentBar").FindChild("front").gameObject.GetComponent<UIWidget>();

		m_plInfoRight = m_commonUIWg.transform.FindChild("userInfo").FindChild("medal_pearl").gameObject;

		m_funcBtnGrp = m_commonUIWg.transform.FindChild("funcBtnGrp").gameObject;

		m_marquee = m_commonUIWg.transform.FindChild("marquee").gameObject;

		m_rewardWg = transform.FindChild("rewardWg").gameObject;
		m_roleLvUpWg = transform.FindChild("topPanel/roleLvUpWg").gameObject;
		m_loginRewardWg = transform.FindChild("loginRewardWg").gameObject;
		m_unlockItemWg = transform.FindChild("unlockItemWg").gameObject;

		// sub-ui elements
		m_rankText = m_plInfoLeft.transform.FindChild("rank").gameObject.GetComponent<UILabel>();
		m_labNickname = m_plInfoLeft.transform.FindChild("name").gameObject.GetComponent<UILabel>();

		m_shopWg = transform.FindChild("topPanel/shopWidget").gameObject;
		m_systemMenuWg = transform.FindChild("commonUI/systemMenuPanel/menuWg").gameObject;

		// IAP
		m_IAPWidget = transform.FindChild("IAPPanel").gameObject;

		// function button
		Transform tmpTrans = m_funcBtnGrp.transform;
		// All three arrays are sized from the child count of funcBtnGrp. The loop below expects
		// children named btn1..btnN, each with a "stateNew" child.
		m_funcBtns = new GameObject[tmpTrans.childCount];
		m_marksNew = new GameObject[tmpTrans.childCount];

		m_isNewElement = new bool[tmpTrans.childCount];

		for(int i=0;i<m_funcBtns.Length;i++)
		{
			m_funcBtns[i] = tmpTrans.FindChild("btn"+(i+1).ToString()).gameObject;
			m_marksNew[i] = m_funcBtns[i].transform.FindChild("stateNew").gameObject;
			NGUITools.SetActive(m_marksNew[i],false);
		}

		// others
		m_btnShop = m_commonUIWg.transform.FindChild("btnShop").gameObject;
		globalObject.addUIEventListenerOnClick(m_btnShop,onBtnClick);

		m_btnAddPearl = m_commonUIWg.transform.FindChild("userInfo/medal_pearl/btnPearlAdd").gameObject;
		globalObject.addUIEventListenerOnClick(m_btnAddPearl,onBtnClick);

		// The add-card-space button is wired only while the player is missing shop item 1 or 2.
		// Once both are owned, it gets no click handler.
		if(!globalObject.Instance.plInfo.ownShopItemList.Contains(1) || !globalObject.Instance.plInfo.ownShopItemList.Contains(2))
		{
			m_btnAddCardSpace = transform.FindChild("mapSelectWg/page2/cardEquipTable/page1/btnMaxCntsAdd").gameObject;
			globalObject.addUIEventListenerOnClick(m_btnAddCardSpace,onBtnClick);
		}

		// teaching
		m_roleSpeakWg = transform.FindChild("roleSpeakWg").gameObject;
		// initChildObject is called before the speech widget is deactivated further down, so it
		// can cache its children while they are still active.
		m_roleSpeakWg.GetComponent<roleSpeakWg>().initChildObject();
		m_roleSpeakWg.GetComponent<roleSpeakWg>().setRoleAnchorContainer(gameObject);
		m_roleSpeakWg.GetComponent<roleSpeakWg>().onSpeakFinish = onTeachSpeakFinish;

		// confirm
		GameObject topPanel = GameObject.Find("Lobby_UI/topPanel");
		m_confirmWg = topPanel.transform.FindChild("confirmWg").gameObject;

		// btns decoration
		m_teachArrowOnBtn = transform.FindChild("teachBntArrow").gameObject;
		NGUITools.SetActive(m_teachArrowOnBtn,false);

		// get item
		m_getItemAni = transform.FindChild("getitemAni").gameObject;
		NGUITools.SetActive(m_getItemAni,false);

		globalObject.addUIEventListenerOnClick(transform.FindChild("commonUI/funcBtnGrp/btn1").gameObject,onFuncBtnClick);

		// block panel
		globalObject.Instance.remoteActBlockPanel = NGUITools.AddChild(gameObject,globalObject.Instance.m_remoteActBlockPanelTmp);
		globalObject.Instance.remoteActBlockPanel.GetComponent<remoteActBlockPanel>().initChildObject();
		globalObject.Instance.GPGLogLab = globalObject.Instance.remoteActBlockPanel.transform.FindChild("Label").GetComponent<UILabel>();

		NGUITools.SetActive(globalObject.Instance.remoteActBlockPanel,false);
		NGUITools.SetActive(globalObject.Instance.GPGLogLab.gameObject,false);
		// Google Play remote results come back through onRemoteworkFinish in this class.
		googlePlayManager.Instance.onRemoteworkFinish = onRemoteworkFinish;

		// set UI W/H
		globalObject.UIWidth = transform.GetComponent<UIPanel>().width;
		globalObject.UIHeight = transform.GetComponent<UIPanel>().height;
		PlayerPrefs.SetFloat("UIWidth",globalObject.UIWidth);
		PlayerPrefs.SetFloat("UIHeight",globalObject.UIHeight);

		// prepare final position
		m_wgFinalPos = new Vector3[4];
		// This places the left info panel in the top-left corner, because NGUI positions are
		// centred. For example, with UIWidth 1280 and a panel 400 wide, x = -(1280-400)/2 = -440.
		m_wgFinalPos[0] = new Vector3(-(globalObject.UIWidth-m_plInfoLeft.GetComponent<UIWidget>().width)/2f,(globalObject.UIHeight-m_plInfoLeft.GetComponent<UIWidget>().height)/2f,0f);
		// This is the mirrored top-right position for the right info panel.
		m_wgFinalPos[1] = new Vector3((globalObject.UIWidth-m_plInfoRight.GetComponent<UIWidget>().width)/2f,(globalObject.UIHeight-m_plInfoRight.GetComponent<UIWidget>().height)/2f,0f);
		// The function button group goes to the bottom-right using fixed dimensions of 940 by 118.
		// For example, with a 1280x720 UI this gives (170, -301).
		m_wgFinalPos[2] = new Vector3((globalObject.UIWidth-940f)/2f,-(globalObject.UIHeight-118f)/2f,0f);

		// set marquee
		int wgWidth = (int)globalObject.UIWidth - (m_plInfoLeft.GetComponent<UIWidget>().width+m_plInfoRight.GetComponent<UIWidget>().width);
		m_marquee.GetComponent<UIPanel>().baseClipRegion = new Vector4(0,0,wgWidth+12,50);
		m_marquee.transform.FindChild("bg").GetComponent<UIWidget>().width = wgWidth;
		m_marquee.transform.FindChild("infoText").GetComponent<UIWidget>().width = wgWidth-68;
		m_marquee.GetComponent<UIPanel>().alpha = 1f;
		m_marquee.GetComponent<marquee>().addText("<極上好野人>正式上線！新推出排行關卡，盡情挑戰全球排名！",false);
		m_marquee.GetComponent<marquee>().addText("不幸卡關了嗎？從一般關卡或新手關卡慢慢挑戰累積等級吧！",false);

		// slide in/out position
		m_plInfoLeft.transform.localPosition = new Vector3(-1280f,m_plInfoLeft.transform.localPosition.y,0);
		m_plInfoRight.transform.localPosition = new Vector3(1280f,m_plInfoRight.transform.localPosition.y,0);
		m_funcBtnGrp.transform.localPosition = new Vector3(1280f,m_funcBtnGrp.transform.localPosition.y,0);

		// load all data info for rendering
		m_mapSelectWg.GetComponent<mapSelect>().initChildObject();
		m_roleSelectWg.GetComponent<roleSelect>().initChildObject();
		m_collectionsWg.GetComponent<collections>().initChildObject();
		m_rewardWg.GetComponent<rewardWg>().initChildObject();
		m_roleLvUpWg.GetComponent<roleLvUpWg>().initChildObject();
		m_unlockItemWg.GetComponent<unlockItemWg>().initChildObject();

		m_initNicknameSetWg.GetComponent<initSetNickNameWg>().initChildObject();
		m_initRoleSelectWg.GetComponent<initRoleSelectWg>().initChildObject();

		m_shopWg.GetComponent<shopWidget>().initChildObject();
		m_IAPWidget.GetComponent<IAPPanel>().initChildObject();
		m_loginRewardWg.GetComponent<loginRewardWg>().initChildObject();


		// non-display
		NGUITools.SetActive(m_mapSelectWg,false);
		NGUITools.SetActive(m_rewardWg,false);
		NGUITools.SetActive(m_roleLvUpWg,false);
		NGUITools.SetActive(m_unlockItemWg,false);
		NGUITools.SetActive(m_marquee,false);
		NGUITools.SetActive(m_btnShop,false);
		NGUITools.SetActive(m_roleSpeakWg,false);
		NGUITools.SetActive(m_shopWg,false);
		NGUITools.SetActive(m_loginRewardWg,false);

		// The system menu is made invisible through alpha rather than deactivated. entryLobby sets
		// alpha back to 1.
		m_systemMenuWg.GetComponent<UIWidget>().alpha = 0f;

		// on buy event
		shopItem.onItemNewBuildingDeal = onNewBuildingBuy;
		shopItem.onMedalDeal = onMedalBuy;
		shopItem.onItemNewRoleDeal = onNewRoleBuy;

		// bgm
		if(BGMusic!=null)
		{
			if(BGMusic.Length>0)
			{
				globalObject.curSoundAudioSource = gameObject.GetComponent<AudioSource>();
				globalObject.curMusicAudioSource = transform.FindChild("bg").GetComponent<AudioSource>();
				globalObject.curMusicAudioSource.volume = globalObject.Instance.musicVolume;
				globalObject.curMusicAudioSource.clip = BGMusic[0];
				globalObject.curMusicAudioSource.loop = true;
				globalObject.curMusicAudioSource.Play();
			}
		}

		// initial state setting
		if(globalObject.Instance.plInfo.nickname==string.Empty)
			setMainStep(LOBBY_STEP.INIT_SET_NICKNAME);
		else
			setMainStep(LOBBY_STEP.ENTRY_LOBBY);
	}

	void OnLevelWasLoaded(int level)
	{
		// Forces a collection after each scene load so garbage from the previous scene is freed.
		System.GC.Collect();
	}

	void Update()
	{
		// The quit prompt is blocked during teaching and is not reopened while it is already
		// visible. Each time it opens, it rewires the OK and Cancel listeners.
		if(!globalObject.isTeachMode)
		{
			if(Input.GetKeyDown("escape"))
			{
				if(!m_confirmWg.activeSelf)
				{
					m_confirmWg.transform.FindChild("msg").GetComponent<UILabel>().text = "[000000]確定要離開並關閉程式?[-]";
					NGUITools.SetActive(m_confirmWg,true);
					NGUITools.SetActive(m_confirmWg.transform.FindChild("btnGrp1").gameObject,true);
					NGUITools.SetActive(m_confirmWg.transform.FindChild("btnGrp2").gameObject,false);
					NGUITools.SetActive(m_confirmWg.transform.FindChild("btnGrp3").gameObject,false);
					globalObject.addUIEventListenerOnClick(m_confirmWg.transform.FindChild("btnGrp1/btnOK").gameObject,onConfirmBtnClick);
					globalObject.addUIEventListenerOnClick(m_confirmWg.transform.FindChild("btnGrp1/btnCancel").gameObject,onConfirmBtnClick);
				}
			}
		}

		// Zero is the "nothing pending" marker, so the timer is cleared before the button is
		// shown, which makes the reveal happen once.
		if(m_delayShowOKTimer!=0f)
		{
			if(Time.time>m_delayShowOKTimer)
			{
				m_delayShowOKTimer = 0f;
				NGUITools.SetActive(m_btnOK,true);
			}
		}

		// The get-item effect deactivates itself once its sprite animation stops, so
		// attachGetItemAniOn can reuse it.
		if(m_getItemAni.activeSelf)
		{
			if(!m_getItemAni.GetComponent<UISpriteAnimation>().isPlaying)
				m_getItemAni.SetActive(false);
		}

		// Most timed steps run their action once the delay passes and then switch to MAX, so the
		// action does not repeat on later frames.
		switch(m_mainStep)
		{
		case LOBBY_STEP.ENTRY_LOBBY:
			entryLobby();
			break;

		case LOBBY_STEP.INIT_SET_NICKNAME:
			// This waits for the 0.2 s delay set in setMainStep before opening the nickname
			// dialog.
			if(Time.time>m_delayTimer)
			{
				m_initNicknameSetWg.GetComponent<initSetNickNameWg>().initShow(true);
				setMainStep(LOBBY_STEP.MAX);
			}
			break;

		case LOBBY_STEP.INIT_ROLE_SELECT:
			// The 0.4 s delay gives the nickname dialog time to close before the first role
			// selection opens.
			if(Time.time>m_delayTimer)
			{
				m_initRoleSelectWg.GetComponent<initRoleSelectWg>().initShow(true);
				setMainStep(LOBBY_STEP.MAX);
			}
			break;

		case LOBBY_STEP.MAPSTAGE_SELECT:
			if(Time.time>m_delayTimer)
			{
				// The marquee is first activated here, when the map area opens.
				NGUITools.SetActive(m_marquee,true);
				m_mapSelectWg.GetComponent<mapSelect>().initShow();
				setMainStep(LOBBY_STEP.MAX);
			}
			break;

		 case LOBBY_STEP.BACK_FROM_GAME:
			// This step does not wait on m_delayTimer. It saves, picks the mapSelect page and
			// moves on within the same frame.
			Debug.Log("globalObject.Instance.mapStageInfo.mapId: "+ globalObject.Instance.mapStageInfo.mapId);
			// The reward screen has added all of the match's rewards: they are saved here.
			globalObject.Instance.plInfo.writePlData();
			// Rank maps reopen on inner page 1 / PAGE_02, and all other map types reopen on inner
			// page 0 / PAGE_01.
			if(globalObject.Instance.mapStageInfo.type != MAP_TYPE.RANK)
			{
				m_mapSelectWg.GetComponent<mapSelect>().innerPage = 0;
				m_mapSelectWg.GetComponent<mapSelect>().page = mapSelect.MS_PAGE.PAGE_01;
			}
			else
			{
				m_mapSelectWg.GetComponent<mapSelect>().innerPage = 1;
				m_mapSelectWg.GetComponent<mapSelect>().page = mapSelect.MS_PAGE.PAGE_02;
			}
			setMainStep(LOBBY_STEP.MAPSTAGE_SELECT);
			break;

		case LOBBY_STEP.ROLE_SELECT:
			if(Time.time>m_delayTimer)
			{
				NGUITools.SetActive(m_roleSelectWg,true);
				m_roleSelectWg.GetComponent<roleSelect>().setMainStep(roleSelect.STEP.ENTRY);
				setMainStep(LOBBY_STEP.MAX);
			}
			break;

		case LOBBY_STEP.SHOW_COLLECTIONS:
			if(Time.time>m_delayTimer)
			{
				NGUITools.SetActive(m_collectionsWg,true);
				m_collectionsWg.GetComponent<collections>().setMainStep(collections.STEP.ENTRY);
				setMainStep(LOBBY_STEP.MAX);
			}
			break;

		case LOBBY_STEP.LOADING:
			if(Time.time>m_delayTimer)
			{
				globalObject.sceneAfterLoading = "game";
				globalObject.Instance.changeScene("loading",true);
				setMainStep(LOBBY_STEP.MAX);
			}
			break;

		case LOBBY_STEP.REWARD:
			// This step runs on the first frame after it is set, without waiting for the delay.
			m_rewardWg.GetComponent<rewardWg>().showWidget(true);
			// don't play during the teaching
			if(!globalObject.isTeachMode)
				m_roleLvUpWg.GetComponent<roleLvUpWg>().runAndShow();
			
			setMainStep(LOBBY_STEP.MAX);
			break;

		case LOBBY_STEP.TEACH_STEP_0:
		case LOBBY_STEP.TEACH_STEP_1:
		case LOBBY_STEP.TEACH_STEP_2:
		case LOBBY_STEP.TEACH_STEP_3:
			// m_subStep guards the speech so it starts only once per step. The enum value minus 16
			// gives the speech index, so a step valued 16 speaks entry 0.
			if(m_subStep==0 && Time.time>m_delayTimer)
			{
				m_roleSpeakWg.GetComponent<roleSpeakWg>().setSpeakInfoListIdxArr(speakInfoList.teachInfos,new int[]{((int)m_mainStep)-16});
				m_roleSpeakWg.GetComponent<roleSpeakWg>().begin();
				m_subStep++;
			}
			break;

		case LOBBY_STEP.TEACH_STEP_4:
		case LOBBY_STEP.TEACH_STEP_5:
		case LOBBY_STEP.TEACH_STEP_6:
		case LOBBY_STEP.TEACH_STEP_7:
		case LOBBY_STEP.TEACH_STEP_8:
		case LOBBY_STEP.TEACH_STEP_9:
		case LOBBY_STEP.TEACH_STEP_10:
		case LOBBY_STEP.TEACH_STEP_11:
		case LOBBY_STEP.TEACH_STEP_12:
			if(m_subStep==0 && Time.time>m_delayTimer)
			{
				// The later steps map to speeches from 35 on. A step valued 20 speaks entry 35
				// (35+20-20), matching the indices handled in onTeachSpeakFinish.
				m_roleSpeakWg.GetComponent<roleSpeakWg>().setSpeakInfoListIdxArr(speakInfoList.teachInfos,new int[]{35+((int)m_mainStep)-20});
				m_roleSpeakWg.GetComponent<roleSpeakWg>().begin();
				m_subStep++;
			}
			break;
		}

		// While the reward widget shows experience, this block drives the rank bar and detects
		// rank-ups frame by frame.
		if(m_rewardWg.GetComponent<rewardWg>().mainStep==rewardWg.STEP.SHOW_EXP)
		{
			NGUITools.SetActive(m_rankPercentBar.gameObject,true);
			if(!m_rewardWg.GetComponent<rewardWg>().expReach)
			{
				// The bar is 200 units at full width, so an expRatio of 0.5 gives a width of 100.
				m_rankPercentBar.width = (int)(200f*(m_rewardWg.GetComponent<rewardWg>().expRatio));
			}
			else
			{
				// The animation stops at the rank computed by updatePlExpPts, or at the top rank,
				// and the reward moves on to medals.
				if(globalObject.Instance.plInfo.rankShow >= globalObject.rankMax ||
				   globalObject.Instance.plInfo.rankShow == m_rankTarget)
				{
					m_rewardWg.GetComponent<rewardWg>().setStep(rewardWg.STEP.SHOW_MEDAL);

					// If exp sits exactly at the start of the current rank, the bar would be
					// empty, so it is hidden.
					if(globalObject.Instance.plInfo.exp==expBase)
					{
						NGUITools.SetActive(m_rankPercentBar.gameObject,false);
					}
				}
				else
				{
					// update rank show
					globalObject.Instance.plInfo.rankShow++;

					// rank upgrade
					m_rankPercentBar.width = 0;
					NGUITools.SetActive(m_rankPercentBar.gameObject,false);

					// message
					m_rankText.gameObject.GetComponent<TweenScale>().callWhenFinished = "onRankTextScaled";
					m_rankText.gameObject.GetComponent<TweenScale>().eventReceiver = this.gameObject;
					m_rankText.gameObject.GetComponent<TweenScale>().Reset();
					m_rankText.gameObject.GetComponent<TweenScale>().PlayForward();
					m_rankText.text = "Rank "+globalObject.Instance.plInfo.rankShow;

					// unlock card maximum count
					globalObject.Instance.plInfo.checkItemUnlock(globalObject.Instance.plInfo.rankShow);

					// change state to unlock
					m_rewardWg.GetComponent<rewardWg>().setStep(rewardWg.STEP.ON_RANKUP);
					// setMainStep takes its default branch for SHOW_RANKUP. onOK then hands the
					// click to rewardWg.onOK.
					setMainStep(LOBBY_STEP.SHOW_RANKUP);
				}
			}
			
		}
	}

	public void onRemoteworkFinish(int workIdx)
	{
		// Only the save/payment completion is handled. Its refresh targets the first active panel
		// in the order IAP, shop, login reward.
		switch(workIdx)
		{
		case googlePlayManager.WORK_SAVE: // Payment
			if(m_IAPWidget.activeSelf)
			{
				updatePearlCnts();
				m_IAPWidget.GetComponent<IAPPanel>().updatePearlCnts();
			}
			else if(m_shopWg.activeSelf)
			{
				updatePearlCnts();
				updateMedalCnts();
			}
			else if(m_loginRewardWg.activeSelf)
			{
				updatePearlCnts();
				updateMedalCnts();
				// A finished save while the login reward panel is open marks that reward as taken.
				globalObject.isNewLoginReward = false;
			}
			// close block panel
			NGUITools.SetActive(globalObject.Instance.remoteActBlockPanel,false);
			break;
		}
	}

	/// <summary>
	/// Sets the step and prepares its entry state. Most steps only record a delay, and Update
	/// performs the visible action once Time.time passes it. Steps with no case here get subStep 0
	/// and a 0.1 s delay.
	/// </summary>
	public void setMainStep(LOBBY_STEP step)
	{
		m_mainStep = step;
		switch(m_mainStep)
		{
		case LOBBY_STEP.ENTRY_LOBBY:
			NGUITools.SetActive(m_commonUIWg,true);
			m_subStep = 0;
			m_delayTimer = Time.time + 0.2f;
			if(!globalObject.isTeachMode)
			{
				// Selecting the first tab fires the toggle handler. During ENTRY_LOBBY that
				// handler ignores the change, so this only sets the visual state.
				m_funcBtns[0].GetComponent<UIToggle>().value = true;
			}
			break;

		case LOBBY_STEP.LOGIN_REWARD:
			// The login reward opens immediately, with no delay.
			m_loginRewardWg.GetComponent<loginRewardWg>().initShow();
			break;

		case LOBBY_STEP.INIT_SET_NICKNAME:
			NGUITools.SetActive(m_commonUIWg,false);
			m_subStep = 0;
			m_delayTimer = Time.time + 0.2f;
			break;

		case LOBBY_STEP.INIT_ROLE_SELECT:
			// This closes the nickname dialog now, and the role dialog opens 0.4 s later in
			// Update.
			m_initNicknameSetWg.GetComponent<initSetNickNameWg>().initShow(false);
			m_subStep = 0;
			m_delayTimer = Time.time + 0.4f;
			break;

		case LOBBY_STEP.MAPSTAGE_SELECT:
			// Each area step records its area in m_curAreaIdx, so the next tab switch knows which
			// widget to send out.
			m_curAreaIdx = 0;
			m_delayTimer = Time.time + 0.2f;
			break;

		case LOBBY_STEP.ROLE_SELECT:
			m_curAreaIdx = 1;
			m_delayTimer = Time.time + 0.2f;
			// Role entries are refreshed before the widget is shown, so ownership or level changes
			// appear.
			m_roleSelectWg.GetComponent<roleSelect>().setAllRolesSelectItemInfo();
			break;

		case LOBBY_STEP.SHOW_COLLECTIONS:
			m_curAreaIdx = 2;
			m_delayTimer = Time.time + 0.2f;
			break;

		case LOBBY_STEP.LOADING:
			m_subStep = 0;
			m_delayTimer = Time.time + 0.6f;
			break;

		case LOBBY_STEP.UNLOCK_ITEM_RANKUP:
			// updateCollection returning true means new collection content, which lights the "new"
			// mark on the third function button.
			if(m_collectionsWg.GetComponent<collections>().updateCollection())
			{
				isNewElement(2,true);
			}
			m_unlockItemWg.GetComponent<unlockItemWg>().setUnlockItemRankUp();
			m_unlockItemWg.GetComponent<unlockItemWg>().showWidget(true,false);
			break;

		case LOBBY_STEP.UNLOCK_ITEM_STAGEPASS:
			if(m_collectionsWg.GetComponent<collections>().updateCollection())
			{
				isNewElement(2,true);
			}
			m_unlockItemWg.GetComponent<unlockItemWg>().setUnlockItem(UNLOCK_REASON.STAGE_PASS,
			                                                         globalObject.Instance.mapStageInfo.curUnlockType,globalObject.Instance.mapStageInfo.curUnlockSno);
			m_unlockItemWg.GetComponent<unlockItemWg>().showWidget(true,false);
			break;

		case LOBBY_STEP.UNLOCK_ITEM_PEARL:
			// The pearl reward is shown through the stage-pass unlock layout with serial 0.
			m_unlockItemWg.GetComponent<unlockItemWg>().setUnlockItem(UNLOCK_REASON.STAGE_PASS,
			                                                          UNLOCK_TYPE.TYPE_PEARL,0);
			m_unlockItemWg.GetComponent<unlockItemWg>().showWidget(true,false);
			break;

		case LOBBY_STEP.UNLOCK_ITEM_CARDMAX:
			m_unlockItemWg.GetComponent<unlockItemWg>().setUnlockItem(UNLOCK_REASON.RANK_UP,
			                                                          UNLOCK_TYPE.TYPE_CARDMAX,0);
			m_unlockItemWg.GetComponent<unlockItemWg>().showWidget(true,false);
			break;

			// teach mode
		case LOBBY_STEP.TEACH_STEP_0:
			// A value of -1 means no normal area is open, so every branch in the tab handler
			// treats the current area as different.
			m_curAreaIdx = -1;
			m_subStep = 0;
			m_delayTimer = Time.time + 0.5f;
			break;

		case LOBBY_STEP.TEACH_STEP_1:
		case LOBBY_STEP.TEACH_STEP_2:
		case LOBBY_STEP.TEACH_STEP_3:
			// Speech steps hide the pointer arrow and start with no delay. The speech's finish
			// callback re-attaches the arrow to the next target.
			NGUITools.SetActive(m_teachArrowOnBtn,false);
			m_subStep = 0;
			m_delayTimer = Time.time;
			break;

		case LOBBY_STEP.TEACH_STEP_4:
		case LOBBY_STEP.TEACH_STEP_5:
		case LOBBY_STEP.TEACH_STEP_6:
		case LOBBY_STEP.TEACH_STEP_7:
		case LOBBY_STEP.TEACH_STEP_8:
		case LOBBY_STEP.TEACH_STEP_9:
		case LOBBY_STEP.TEACH_STEP_10:
		case LOBBY_STEP.TEACH_STEP_11:
		case LOBBY_STEP.TEACH_STEP_12:
			NGUITools.SetActive(m_teachArrowOnBtn,false);
			m_subStep = 0;
			m_delayTimer = Time.time;
			break;

		default:
			m_subStep = 0;
			m_delayTimer = Time.time + 0.1f;
			break;
		}
	}

	/// <summary>
	/// Maps a shop item id to the building it grants. The building is added both to the owned list
	/// and to the "new in collection" list. Unlisted ids grant nothing, but the collection is still
	/// refreshed.
	/// </summary>
	private void onNewBuildingBuy(int id)
	{
		switch(id)
		{
		case 4:
			globalObject.Instance.plInfo.ownBuildingList.Add(1009);
			globalObject.Instance.plInfo.collectNewBuildingNumList.Add(1009);
			break;
		case 11:
			globalObject.Instance.plInfo.ownBuildingList.Add(2009);
			globalObject.Instance.plInfo.collectNewBuildingNumList.Add(2009);
			break;
		case 12:
			globalObject.Instance.plInfo.ownBuildingList.Add(4009);
			globalObject.Instance.plInfo.collectNewBuildingNumList.Add(4009);
			break;
		}

		if(m_collectionsWg.GetComponent<collections>().updateCollection())
			isNewElement(2,true);
	}

	/// <summary>
	/// Only shop item 5 is handled, and it grants 1000 medals. Other ids do nothing.
	/// </summary>
	private void onMedalBuy(int id)
	{
		switch(id)
		{
		case 5:
			globalObject.Instance.plInfo.medalCnts+=1000;
			break;
		}
	}

	/// <summary>
	/// Maps shop items 8, 9 and 10 to character indices 6, 7 and 8, then rebuilds the role list so
	/// the new role appears.
	/// </summary>
	private void onNewRoleBuy(int id)
	{
		switch(id)
		{
		case 8:
			globalObject.Instance.plInfo.ownCharacterIdxList.Add(6);
			break;
		case 9:
			globalObject.Instance.plInfo.ownCharacterIdxList.Add(7);
			break;
		case 10:
			globalObject.Instance.plInfo.ownCharacterIdxList.Add(8);
			break;
		}

		m_roleSelectWg.GetComponent<roleSelect>().updateCharacterList();
		m_roleSelectWg.GetComponent<roleSelect>().setAllRolesSelectItemInfo();
	}

	public void attachGetItemAniOn(GameObject go)
	{
		// The effect is moved to the target's world position. Update deactivates it once the
		// animation ends.
		m_getItemAni.transform.position = go.transform.position;
		m_getItemAni.SetActive(true);
		m_getItemAni.GetComponent<UISpriteAnimation>().Reset();
	}
	
	public void attachteachArrowOn(GameObject btn)
	{
		// The arrow is used only in teaching. Passing null hides it.
		if(globalObject.isTeachMode)
		{
			if(btn==null)
			{
				NGUITools.SetActive(m_teachArrowOnBtn,false);
			}
			else
			{
				// Teaching turns off button colliders elsewhere, so the pointed-at button is
				// re-enabled here to keep it clickable.
				if(btn.GetComponent<BoxCollider>()!=null)
					btn.GetComponent<BoxCollider>().enabled = true;

				m_teachArrowOnBtn.GetComponent<teachBntArrow>().attachon(btn,btn.GetComponent<UISprite>().height,true);

				NGUITools.SetActive(m_teachArrowOnBtn,true);
			}
		}
	}

	/// <summary>
	/// Runs when a teaching speech ends and points the arrow at the control the player must press
	/// next. Indices 0 to 3 cover the map and stage tutorial, and 35 to 43 cover the shop, role and
	/// collection tutorial. Some indices change widgets or steps instead.
	/// </summary>
	void onTeachSpeakFinish(int speakIdx)
	{
		GameObject btn = null;
		if(speakIdx==0)
		{
			btn = m_funcBtns[0];
		}
		else if(speakIdx==1)
		{
			btn = m_mapSelectWg.GetComponent<mapSelect>().getTeachStageBtn();
		}
		else if(speakIdx==2)
		{
			btn = m_mapSelectWg.GetComponent<mapSelect>().getTeachCardPackageBtn();
		}
		else if(speakIdx==3)
		{
			btn = m_mapSelectWg.GetComponent<mapSelect>().getTeachGameStartBtn();
		}
		else if(speakIdx==35)
		{
			btn = m_btnShop;
		}
		else if(speakIdx==36)
		{
			btn = m_shopWg.GetComponent<shopWidget>().getItemRoleSellInTeach();
		}
		else if(speakIdx==37)
		{
			NGUITools.SetActive(m_shopWg,false);
			btn = m_funcBtns[1];
		}
		else if(speakIdx==38)
		{
			// before toggle role select menu, reset all role to enable
			m_roleSelectWg.GetComponent<roleSelect>().enableRoleSelect(true);
		}
		else if(speakIdx==39)
		{
			// The role tab is locked and its widget hidden before the collections tab is pointed
			// at.
			m_funcBtns[1].GetComponent<BoxCollider>().enabled = false;
			NGUITools.SetActive(m_roleSelectWg,false);
			btn = m_funcBtns[2];
		}
		else if(speakIdx==40)
		{
			btn = m_collectionsWg.GetComponent<collections>().getFuncBtn(1);
		}
		else if(speakIdx==41)
		{
			btn = m_collectionsWg.GetComponent<collections>().getFirstCompleteItem();
		}
		else if(speakIdx==42)
		{
			NGUITools.SetActive(m_collectionsWg,false);
			// This moves to the last teach step, whose speech is index 43 if that step's enum
			// value is 28.
			setMainStep(LOBBY_STEP.TEACH_STEP_12);
		}
		else if(speakIdx==43)
		{
			// step change to game
			globalObject.curScene = SCENE.TEACH_SCN;
			globalObject.isTeachMode = false;
			globalObject.sceneAfterLoading = "lobby";
			globalObject.Instance.changeScene("loading",true);
		}

		if(btn!=null)
			attachteachArrowOn(btn);
	}

	/// <summary>
	/// Locks all function tabs while areas slide in or out, so a second switch cannot start
	/// mid-transition.
	/// </summary>
	public void onWidgitMove()
	{
		foreach(GameObject go in m_funcBtns)
		{
			go.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Unlocks the tabs after a transition, except during teaching, where only attachteachArrowOn
	/// re-enables colliders.
	/// </summary>
	public void onWidgitMoveAndShowFinished()
	{
		foreach(GameObject go in m_funcBtns)
		{
			if(globalObject.isTeachMode)
				go.GetComponent<BoxCollider>().enabled = false;
			else
				go.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Only btn1 is registered with this click handler. Clicking it while already in the map area
	/// on inner page 1 returns to page 0, a case the toggle handler skips because the area does not
	/// change.
	/// </summary>
	private void onFuncBtnClick(GameObject btn)
	{
		if(btn.name=="btn1")
		{
			if(m_curAreaIdx==0)
			{
				if(m_mapSelectWg.GetComponent<mapSelect>().innerPage==1)
				{
					globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
					m_mapSelectWg.GetComponent<mapSelect>().innerPage = 0;
				}
			}
		}
	}

	public void onFuncBtnToogleValueChanged()
	{
		// Tab changes are ignored during entry, loading, reward and unlock steps, so those flows
		// cannot be interrupted by switching areas.
		switch(m_mainStep)
		{
		case LOBBY_STEP.ENTRY_LOBBY:
		case LOBBY_STEP.LOGIN_REWARD:
		case LOBBY_STEP.LOADING:
		case LOBBY_STEP.REWARD:
		case LOBBY_STEP.UNLOCK_ITEM_RANKUP:
		case LOBBY_STEP.UNLOCK_ITEM_STAGEPASS:
		case LOBBY_STEP.UNLOCK_ITEM_PEARL:
		case LOBBY_STEP.UNLOCK_ITEM_CARDMAX:
		case LOBBY_STEP.SHOW_RANKUP:
			break;
		default:
			// Acts on the toggle that is now selected. Each branch sends the current area out,
			// enters the new step and then stretches the delay to 0.3 s, overriding the 0.2 s that
			// setMainStep set.
			foreach(GameObject go in m_funcBtns)
			{
				if(go.GetComponent<UIToggle>().value)
				{
					switch(go.name)
					{
					case "btn1":
						if(m_curAreaIdx!=0)
						{
							globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
							onWidgitMove();
							if(m_curAreaIdx==1)
							{
								m_roleSelectWg.GetComponent<roleSelect>().setMainStep(roleSelect.STEP.OUT);
							}
							else if(m_curAreaIdx==2)
							{
								m_collectionsWg.GetComponent<collections>().setMainStep(collections.STEP.OUT);
							}
							setMainStep(LOBBY_STEP.MAPSTAGE_SELECT);
							m_delayTimer = Time.time+0.3f;
						}
						break;
						
					case "btn2":
						if(m_curAreaIdx!=1)
						{
							globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
							onWidgitMove();
							if(m_curAreaIdx==0)
							{
								m_mapSelectWg.GetComponent<mapSelect>().setMainStep(mapSelect.STEP.OUT);
							}
							else if(m_curAreaIdx==2)
							{
								m_collectionsWg.GetComponent<collections>().setMainStep(collections.STEP.OUT);
							}
							setMainStep(LOBBY_STEP.ROLE_SELECT);
							// Opening role select clears its "new" mark.
							isNewElement(1,false);
							m_delayTimer = Time.time+0.3f;
						}
						break;
						
					case "btn3":
						if(m_curAreaIdx!=2)
						{
							globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
							onWidgitMove();
							if(m_curAreaIdx==0)
							{
								m_mapSelectWg.GetComponent<mapSelect>().setMainStep(mapSelect.STEP.OUT);
							}
							else if(m_curAreaIdx==1)
							{
								m_roleSelectWg.GetComponent<roleSelect>().setMainStep(roleSelect.STEP.OUT);
							}
							setMainStep(LOBBY_STEP.SHOW_COLLECTIONS);
							m_delayTimer = Time.time+0.3f;
						}
						break;
					}
				}
			}
			break;
		}
	}

	public void showOKBtn(float delayTimer = 0f)
	{
		// With the default of 0, the button appears on the first Update where Time.time has moved
		// past the current time.
		m_delayShowOKTimer = Time.time + delayTimer;
	}

	private void onConfirmBtnClick(GameObject btn)
	{
		switch(btn.name)
		{
		case "btnOK":
			// Confirming quits the application. Cancel only hides the prompt.
			Application.Quit();
			break;
		case "btnCancel":
			NGUITools.SetActive(m_confirmWg,false);
			break;
		}
	}

	private void onBtnClick(GameObject btn)
	{
		switch(btn.name)
		{
		case "btnShop":
			// if in teach mode, show shop menu and go to next step
			if(globalObject.isTeachMode)
			{
				setMainStep(LOBBY_STEP.TEACH_STEP_5);
				m_btnShop.GetComponent<BoxCollider>().enabled = false;
			}
			NGUITools.SetActive(m_shopWg,true);
			m_shopWg.GetComponent<shopWidget>().init();
			globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
			break;
		case "btnPearlAdd":
			globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
			showIAPWidget();
			break;
		case "btnMaxCntsAdd":
			globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
			// Opens shop page 2 when either of the two space items is missing. If both are owned,
			// the click only plays the sound.
			if(!globalObject.Instance.plInfo.ownShopItemList.Contains(1))
			{
				m_shopWg.GetComponent<shopWidget>().showWgAndSetPage(2);
			}
			else if(!globalObject.Instance.plInfo.ownShopItemList.Contains(2))
			{
				m_shopWg.GetComponent<shopWidget>().showWgAndSetPage(2);
			}
			break;
		}
	}

	private void onOK(GameObject btn)
	{
		globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK);
		// The OK button hides itself on every click, and callers re-show it through showOKBtn.
		// What the click continues depends on the current step.
		NGUITools.SetActive(m_btnOK,false);

		switch(m_mainStep)
		{
		case LOBBY_STEP.SHOW_RANKUP:
			m_rewardWg.GetComponent<rewardWg>().onOK();
			break;
		case LOBBY_STEP.UNLOCK_ITEM_RANKUP:
			// When no rank unlocks remain, the widget closes and the experience run continues.
			// Otherwise the widget is closed with its second flag set.
			if(globalObject.Instance.plInfo.unlockItemListByRank.Count==0)
			{
				m_unlockItemWg.GetComponent<unlockItemWg>().showWidget(false,false);
				m_rewardWg.GetComponent<rewardWg>().nextRunExp();
			}
			else
			{
				m_unlockItemWg.GetComponent<unlockItemWg>().showWidget(false,true);
			}
			break;
		case LOBBY_STEP.UNLOCK_ITEM_STAGEPASS:
			m_unlockItemWg.GetComponent<unlockItemWg>().showWidget(false,false);
			m_rewardWg.GetComponent<rewardWg>().setStep(rewardWg.STEP.SHOW_SCORE);
			break;
		case LOBBY_STEP.UNLOCK_ITEM_PEARL:
			// The pending pearl reward is added to the total and cleared, so it cannot be added
			// twice.
			globalObject.Instance.plInfo.pearlCnts += globalObject.Instance.curPearlGet;
			globalObject.Instance.curPearlGet = 0;
			updatePearlCnts();
			m_unlockItemWg.GetComponent<unlockItemWg>().showWidget(false,false);
			// Star-based unlocks are shown before the score. Setting rewardWg to MAX pauses it
			// while the stage-pass unlock is on screen.
			if(globalObject.Instance.plInfo.unlockItemListByStars.Count>0)
			{
				setMainStep(LOBBY_STEP.UNLOCK_ITEM_STAGEPASS);
				m_rewardWg.GetComponent<rewardWg>().setStep(rewardWg.STEP.MAX);
			}
			else
			{
				m_rewardWg.GetComponent<rewardWg>().setStep(rewardWg.STEP.SHOW_SCORE);
			}
			break;
		case LOBBY_STEP.UNLOCK_ITEM_CARDMAX:
			m_unlockItemWg.GetComponent<unlockItemWg>().showWidget(false,false);
			// After the card limit notice, any queued rank unlocks are shown before the experience
			// run resumes.
			if(globalObject.Instance.plInfo.unlockItemListByRank.Count>0)
			{
				setMainStep(LOBBY_STEP.UNLOCK_ITEM_RANKUP);
			}
			else
			{
				m_rewardWg.GetComponent<rewardWg>().nextRunExp();
			}
			break;
		}
	}

	public void showIAPWidget()
	{
		m_IAPWidget.GetComponent<IAPPanel>().showPanel();
	}

	/// <summary>
	/// Called by name through the rank text TweenScale's callWhenFinished. It clears the bar after
	/// the rank-up pulse.
	/// </summary>
	private void onRankTextScaled()
	{
		m_rankPercentBar.width = 0;
		NGUITools.SetActive(m_rankPercentBar.gameObject,false);
	}

	/// <summary>
	/// Called from Update during ENTRY_LOBBY in two timed stages. Stage 0 fills the info panels and
	/// slides them in. Stage 1, 0.2 s later, picks the next step from the scene the player came
	/// from.
	/// </summary>
	public void entryLobby()
	{
		if(m_subStep==0 && Time.time>m_delayTimer)
		{
			// init for test play level
			if(globalObject.Instance.mapStageInfo!=null)
			{
				switch(globalObject.Instance.mapStageInfo.mapId)
				{
				// These ids are compared as decimal numbers, since C# has no octal literals, so
				// 0111 is 111. These maps get their enemyIdx reset to -1.
				case 0111:
				case 0222:
				case 1003:
				case 1010:
				case 2001:
					globalObject.Instance.mapStageInfo.enemyIdx = -1;
					break;
				}
			}

			// script init
			onWidgitMove();

			// update player exp and rank info
			m_labNickname.text = globalObject.Instance.plInfo.nickname;

			initPlExpRank();
			updatePearlCnts();
			updateMedalCnts();
			
			// Each tween starts from the current position, which is the off-screen spot set in
			// Start, and ends at the position computed in Start.
			m_plInfoLeft.GetComponent<TweenPosition>().from = m_plInfoLeft.transform.localPosition;
			m_plInfoLeft.GetComponent<TweenPosition>().to = m_wgFinalPos[0];
			m_plInfoLeft.GetComponent<TweenPosition>().Reset();
			m_plInfoLeft.GetComponent<TweenPosition>().PlayForward();
			
			m_plInfoRight.GetComponent<TweenPosition>().from = m_plInfoRight.transform.localPosition;
			m_plInfoRight.GetComponent<TweenPosition>().to = m_wgFinalPos[1];
			m_plInfoRight.GetComponent<TweenPosition>().Reset();
			m_plInfoRight.GetComponent<TweenPosition>().PlayForward();
			
			m_funcBtnGrp.GetComponent<TweenPosition>().from = m_funcBtnGrp.transform.localPosition;
			m_funcBtnGrp.GetComponent<TweenPosition>().to = m_wgFinalPos[2];
			m_funcBtnGrp.GetComponent<TweenPosition>().Reset();
			m_funcBtnGrp.GetComponent<TweenPosition>().PlayForward();
			
			NGUITools.SetActive(m_btnShop,true);
			m_systemMenuWg.GetComponent<UIWidget>().alpha = 1f;
			
			m_subStep++;
			m_delayTimer = Time.time + 0.2f;
		}

		if(m_subStep==1 && Time.time>m_delayTimer)
		{
			switch(globalObject.curScene)
			{
			case SCENE.START_SCN:
			case SCENE.LOBBY_SCN:
			case SCENE.TEACH_SCN:
			case SCENE.INIT_SET_SCN:
				if(globalObject.isTeachMode)
				{
					setMainStep(LOBBY_STEP.TEACH_STEP_0);
				}
				else
				{
					if(globalObject.isNewLoginReward)
					{
						setMainStep(LOBBY_STEP.LOGIN_REWARD);
					}
					else
					{
						// update character level for showing
						foreach(characterInfo cInfo in characters.infos)
						{
							cInfo.calculateLevel();
						}
						// plSelRoleIdx comes from PlayerPrefs with a default of 1 and is used
						// directly as an index into characters.infos.
						m_roleLvUpWg.GetComponent<roleLvUpWg>().info = characters.infos[globalObject.Instance.plSelRoleIdx];
						m_roleSelectWg.GetComponent<roleSelect>().setAllRolesSelectItemInfo();
					
						setMainStep(LOBBY_STEP.MAPSTAGE_SELECT);
					}
				}
				break;
			case SCENE.GAME_SCN:
				// if the player went back to lobby, the star count is negative
				if(globalObject.Instance.mapStageInfo.curStarCnts<0)
				{
					setMainStep(LOBBY_STEP.MAPSTAGE_SELECT);
				}
				else
				{
					if(globalObject.Instance.mapStageInfo.type == MAP_TYPE.RANK)
						googlePlayManager.Instance.postScore(globalObject.Instance.mapStageInfo.lbName);
					m_roleLvUpWg.GetComponent<roleLvUpWg>().info = characters.infos[globalObject.Instance.plSelRoleIdx];
					setMainStep(LOBBY_STEP.REWARD);
				}
				break;
			}

			// Resetting curScene to the lobby means later lobby entries take the lobby branch, not
			// the reward branch.
			globalObject.curScene = SCENE.LOBBY_SCN;
		}
	}

	/// <summary>
	/// Reverses the entry animation: the panels slide back off-screen to ±1280, the marquee fades
	/// and mapSelect plays its transition. After the 0.6 s LOADING delay, Update switches to the
	/// loading scene, which then opens the game.
	/// </summary>
	public void readyIntoGame()
	{
		NGUITools.SetActive(m_teachArrowOnBtn,false);

		m_plInfoLeft.GetComponent<TweenPosition>().from = m_plInfoLeft.transform.localPosition;
		m_plInfoLeft.GetComponent<TweenPosition>().to = new Vector3(-1280f,m_plInfoLeft.transform.localPosition.y,0);
		m_plInfoLeft.GetComponent<TweenPosition>().Reset();
		m_plInfoLeft.GetComponent<TweenPosition>().PlayForward();

		m_plInfoRight.GetComponent<TweenPosition>().from = m_plInfoRight.transform.localPosition;
		m_plInfoRight.GetComponent<TweenPosition>().to = new Vector3(1280f,m_plInfoRight.transform.localPosition.y,0);
		m_plInfoRight.GetComponent<TweenPosition>().Reset();
		m_plInfoRight.GetComponent<TweenPosition>().PlayForward();

		m_funcBtnGrp.GetComponent<TweenPosition>().from = m_funcBtnGrp.transform.localPosition;
		m_funcBtnGrp.GetComponent<TweenPosition>().to = new Vector3(1280f,m_funcBtnGrp.transform.localPosition.y,0);
		m_funcBtnGrp.GetComponent<TweenPosition>().Reset();
		m_funcBtnGrp.GetComponent<TweenPosition>().PlayForward();

		m_marquee.GetComponent<TweenAlpha>().Reset();
		m_marquee.GetComponent<TweenAlpha>().PlayForward();

		m_mapSelectWg.GetComponent<mapSelect>().setMainStep(mapSelect.STEP.PAGE2_TO_LOADING);
		
		NGUITools.SetActive(m_btnShop,false);
		NGUITools.SetActive(m_systemMenuWg,false);
		
		setMainStep(LOBBY_STEP.LOADING);
	}

	public void updateShopWidgetList()
	{
		m_shopWg.GetComponent<shopWidget>().updateList();
	}

	public void updatePlNickname()
	{
		m_labNickname.text = globalObject.Instance.plInfo.nickname;
	}

	public void updateMedalCnts()
	{
		// Each counter pulses and then shows the usable amount from the player's getter, not the
		// raw field.
		m_plInfoRight.transform.FindChild("medal").GetComponent<TweenScale>().Reset();
		m_plInfoRight.transform.FindChild("medal").GetComponent<TweenScale>().PlayForward();
		m_plInfoRight.transform.FindChild("medal/num").GetComponent<UILabel>().text = globalObject.Instance.plInfo.getMedalCntsCanUse().ToString();
	}

	public void updatePearlCnts()
	{
		m_plInfoRight.transform.FindChild("pearl").GetComponent<TweenScale>().Reset();
		m_plInfoRight.transform.FindChild("pearl").GetComponent<TweenScale>().PlayForward();
		m_plInfoRight.transform.FindChild("pearl/num").GetComponent<UILabel>().text = globalObject.Instance.plInfo.getPearlCntsCanUse().ToString();
		
		// Shop item states depend on affordable pearls, so they are refreshed with every pearl
		// change before listeners are notified.
		m_shopWg.GetComponent<shopWidget>().updateItemSt();
		if(onPearlCntsUpdated!=null)
			onPearlCntsUpdated();
	}

	/// <summary>
	/// Sets the rank text and bar width from stored experience. At the top rank it hides the bar
	/// and returns before the rank text is updated, so the expInterval of 0 is never used as a
	/// divisor.
	/// </summary>
	public void initPlExpRank()
	{
		if(globalObject.Instance.plInfo.rankShow>=globalObject.rankMax)
		{
			NGUITools.SetActive(m_rankPercentBar.gameObject,false);
			return;
		}
		
		m_rankText.text = "Rank "+globalObject.Instance.plInfo.rankShow;
		
		// This is the progress within the current rank scaled to 200 units. For example, with
		// thresholds of 500 and 1000 and an exp of 750, it gives 200*250/500 = 100.
		int percentWidth = (int)((float)(200*(globalObject.Instance.plInfo.exp-expBase))/expInterval);
		m_rankPercentBar.width = percentWidth;
		// For ranks below 2, a bar narrower than 6 units is hidden. For higher ranks, visibility
		// is left as it was.
		if(globalObject.Instance.plInfo.rankShow<2)
		{
			if(percentWidth<6)
				NGUITools.SetActive(m_rankPercentBar.gameObject,false);
			else
				NGUITools.SetActive(m_rankPercentBar.gameObject,true);
		}
	}

	/// <summary>
	/// Prepares the experience animation. It stores in m_rankTarget the rank the run should stop at
	/// and returns in expTarget how much experience to animate before the first rank threshold is
	/// hit.
	/// </summary>
	public void updatePlExpPts(ref uint expTarget)
	{
		// Widening to long before adding avoids an overflow in the sum before it is narrowed back
		// to uint.
		uint totalExp = (uint)((long)globalObject.Instance.plInfo.exp+globalObject.Instance.curExp);
		
		// m_rankTarget becomes the first rank from rankShow whose threshold exceeds the total. For
		// example, with an exp of 750, a curExp of 400 and thresholds of 1000 and 1500 at indices
		// 3 and 4, a total of 1150 gives a target of 4. If no threshold is above the total, the
		// previous target is kept.
		for(int i=globalObject.Instance.plInfo.rankShow;i<playerInfo.ranksNeedExp.Length;i++)
		{
			if(totalExp<playerInfo.ranksNeedExp[i])
			{
				m_rankTarget = i;
				break;
			}
		}
		
		// If the total passes the next threshold, only the gap to that threshold is animated
		// first. In the example above, that is 1000-750 = 250. Otherwise the whole curExp is
		// animated.
		if(totalExp>playerInfo.ranksNeedExp[globalObject.Instance.plInfo.rankShow])
		{
			expTarget = playerInfo.ranksNeedExp[globalObject.Instance.plInfo.rankShow]-globalObject.Instance.plInfo.exp;
		}
		else
		{
			expTarget = ((uint)(globalObject.Instance.curExp));
		}
		
		NGUITools.SetActive(m_rankPercentBar.gameObject,true);
	}

	/// <summary>
	/// idx is a function button index: 1 is role select and 2 is collections.
	/// </summary>
	public void isNewElement(int idx,bool isNew)
	{
		m_isNewElement[idx] = isNew;
		NGUITools.SetActive(m_marksNew[idx],isNew);
	}

	/// <summary>
	/// This is the experience at which the current rank began, the threshold stored one slot below
	/// rankShow. rankShow must therefore be at least 1.
	/// </summary>
	public static uint expBase
	{
		get
		{
			return playerInfo.ranksNeedExp[globalObject.Instance.plInfo.rankShow-1];
		}
	}

	/// <summary>
	/// This is the experience span of the current rank, for example 1000-500 = 500. At the top rank
	/// it returns 0, and callers such as initPlExpRank return before dividing by it.
	/// </summary>
	public static uint expInterval
	{
		get
		{
			if(globalObject.Instance.plInfo.rankShow>=globalObject.rankMax)
				return 0;
			return playerInfo.ranksNeedExp[globalObject.Instance.plInfo.rankShow]-expBase;
		}
	}
}
