/*
 * Drives a lobby panel that lists the player's owned characters and shows the selected one's large
 * image and skill details. updateCharacterList clones one rolesSelectItem per owned index into a
 * grid, and setAllRolesSelectItemInfo fills those clones in the same order. Update runs a small
 * state machine: setMainStep picks ENTRY or OUT, runEntry preselects the stored role and slides
 * the panel in, and runOut slides it back out, each then returning to IDLE. Clicking an item
 * chains two tweens on the big image and swaps its sprite and skill text between them, with item
 * colliders off until the second tween ends.
 */
using UnityEngine;

[AddComponentMenu("Investor Wars/Lobby/roleSelect")]
public class roleSelect : MonoBehaviour {
	// enums 
	public enum STEP {
		/// <summary>
		/// Update has a case for IDLE, ENTRY and OUT only, so STEP_MAX does nothing there.
		/// </summary>
		IDLE = 0,
		ENTRY,
		OUT,
		
		STEP_MAX
	};
	
	// objects
	private GameObject		m_mainWg;
	private GameObject		m_roleImgBig;
	private GameObject[]	m_rolesSelectItems;
	private GameObject		m_skillInfoWg;
	private UILabel			m_skillName;
	private UILabel			m_skillCDNum;
	private UILabel			m_skillDesc;
	private UIScrollView 	m_scrollView;
	private	GameObject		m_upArrow;
	private GameObject		m_downArrow;
	
	private GameObject		m_roleStatusWgTmp;
	private	GameObject		m_listGrid;
	
	// private 
	private STEP			m_mainStep;
	/// <summary>
	/// Sub-step within the current main step; setMainStep resets it to 0.
	/// </summary>
	private int				m_subStep;
	/// <summary>
	/// Time.time value that runEntry's first sub-step waits to pass.
	/// </summary>
	private float			m_delayTimer;
	
	// func
	public	void		initChildObject(){
		m_mainWg							= base.transform.FindChild (@"bg").gameObject;
		// Parks the main widget at x 1280, keeping its y; runEntry tweens from there to the origin
		// and runOut tweens back to x 1280.
		m_mainWg.transform.localPosition	= new Vector3( 1280f , m_mainWg.transform.localPosition.y , 0f);
		
		m_roleImgBig						= base.transform.FindChild (@"bg/roleBig/image").gameObject;
		m_skillInfoWg						= m_roleImgBig.transform.FindChild("skillInfoWg").gameObject;
		m_skillName							= m_skillInfoWg.transform.FindChild("labSkill/skillName").GetComponent<UILabel> ();
		m_skillCDNum						= m_skillInfoWg.transform.FindChild("CD/cnts").GetComponent<UILabel> ();
		m_skillDesc							= m_skillInfoWg.transform.FindChild("desc").GetComponent<UILabel> ();
		
		m_roleStatusWgTmp					= base.transform.FindChild (@"roleStatusWgTmp").gameObject;
		
		m_scrollView						= base.transform.FindChild(@"bg").FindChild("roleListScrollview").GetComponent<UIScrollView>();
		
		m_listGrid							= base.transform.FindChild (@"bg/roleListScrollview/grid").gameObject;
		m_upArrow							= base.transform.FindChild("bg/scrollViewArrowPanel/arrowUp").gameObject;
		m_downArrow							= base.transform.FindChild("bg/scrollViewArrowPanel/arrowDown").gameObject;
		
		NGUITools.SetActive (m_upArrow, false);
		NGUITools.SetActive (m_downArrow, false);

		// Scaled layouts multiply clip regions, positions, tween endpoints and grid cell sizes by
		// 0.8 in place, so a second call on the same instance would shrink them again.
		if(globalObject.Instance.isScale){
			// scale image
			base.transform.FindChild("bg/image").localScale = new Vector3(0.8f, 0.8f, 1.0f);
			base.transform.FindChild("bg/image").localPosition *= 0.8f;
			// scale arrows
			base.transform.FindChild("bg/scrollViewArrowPanel").GetComponent<UIPanel>().baseClipRegion *= 0.8f;
			base.transform.FindChild("bg/scrollViewArrowPanel").localPosition *= 0.8f;
			m_upArrow.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
			m_upArrow.transform.localPosition *= 0.8f;
			m_upArrow.GetComponent<TweenPosition>().from *= 0.8f;
			m_upArrow.GetComponent<TweenPosition>().to *= 0.8f;
			m_downArrow.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
			m_downArrow.transform.localPosition *= 0.8f;
			m_downArrow.GetComponent<TweenPosition>().from *= 0.8f;
			m_downArrow.GetComponent<TweenPosition>().to *= 0.8f;
			// scale scroll view
			m_scrollView.gameObject.GetComponent<UIPanel>().baseClipRegion *= 0.8f;
			m_scrollView.transform.localPosition *= 0.8f;
			// scale grid
			m_listGrid.GetComponent<UIGrid>().cellWidth *= 0.8f;
			m_listGrid.GetComponent<UIGrid>().cellHeight *= 0.8f;
			m_listGrid.transform.localPosition *= 0.8f;
			// scale role view
			base.transform.FindChild("bg/roleBig").GetComponent<UIPanel>().baseClipRegion *= 0.8f;
			base.transform.FindChild("bg/roleBig").localPosition *= 0.8f;
		}


		updateCharacterList();
	}
	
	// Use this for initialization
	void Start () {
		m_listGrid.GetComponent<UIGrid>().Reposition();
	}
	
	// Update is called once per frame
	void Update () {
		switch(m_mainStep){
		case STEP.IDLE:
			break;
			
		case STEP.ENTRY:
			runEntry();
			break;
			
		case STEP.OUT:
			runOut();
			break;
		}
	}
	
	// update characterList
	public void updateCharacterList(){
		// Index into m_rolesSelectItems, advanced in step with the foreach.
		int tmpChildCnt						= 0;
		
		// Old clones are removed first so repeated calls do not stack items; the array is then
		// sized to the owned list.
		utilityFunc.deleteAllChild(m_listGrid.transform);
		
		m_rolesSelectItems						= new GameObject[ globalObject.Instance.plInfo.ownCharacterIdxList.Count ];
		foreach(int idx in globalObject.Instance.plInfo.ownCharacterIdxList){
			// Each item is cloned from the template and activated, and named by its index padded
			// to three digits, e.g. idx 7 gives rolesSelectItem007.
			m_rolesSelectItems[tmpChildCnt] = NGUITools.AddChild( m_listGrid , m_roleStatusWgTmp ) ;
			if(globalObject.Instance.isScale){
				m_rolesSelectItems[tmpChildCnt].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			}
			NGUITools.SetActive( m_rolesSelectItems[tmpChildCnt] , true);
			m_rolesSelectItems[tmpChildCnt].name = string.Format( "rolesSelectItem{0:000}" , idx);
			m_rolesSelectItems[tmpChildCnt].GetComponent<rolesSelectItem>().initChildObject();
			// event listener
			globalObject.addUIEventListenerOnClick(m_rolesSelectItems[tmpChildCnt], onRoleSeletToggleValueChanged);
			++tmpChildCnt;
		}
		
		m_listGrid.GetComponent<UIGrid>().Reposition();
		
		// When the scroll view has a panel, it is invalidated together with its children so the
		// new items are redrawn.
		if (m_scrollView.panel != null) {
			m_scrollView.panel.Invalidate (true);
		}
	}
	
	/// <summary>
	/// Walks the owned list in the same order updateCharacterList used, so item n gets
	/// characters.infos for the n-th owned index; the list must not have grown since the items were
	/// built.
	/// </summary>
	public void		setAllRolesSelectItemInfo(){
		
		int tmpIdx = 0;
		foreach(int idx in globalObject.Instance.plInfo.ownCharacterIdxList){

			m_rolesSelectItems[tmpIdx].GetComponent<rolesSelectItem>().info = characters.infos[ idx ];
			++tmpIdx;
		}
	}
	
	
	/// <summary>
	/// Arrows follow the vertical scroll value: below 0.1 only the down arrow shows, above 0.9 only
	/// the up arrow, anything between shows both.
	/// </summary>
	public void	onScrollValueChange(){
		float tmpScrollValue = m_scrollView.verticalScrollBar.value;
		if (tmpScrollValue < 0.1f) {
			NGUITools.SetActive(m_upArrow, false);
			NGUITools.SetActive(m_downArrow , true);
		}else if( tmpScrollValue > 0.9){
			NGUITools.SetActive(m_upArrow, true);
			NGUITools.SetActive(m_downArrow, false);
		}else{
			NGUITools.SetActive(m_upArrow, true);
			NGUITools.SetActive(m_downArrow , true);
		}
	}
	
	/// <summary>
	/// Turns the BoxCollider of each active item on or off; inactive items are skipped and keep
	/// their collider state.
	/// </summary>
	public void	enableRoleSelect(bool enable){
		foreach( GameObject item in m_rolesSelectItems){
			if( item.activeInHierarchy == false){
				continue;;
			}
			item.GetComponent<BoxCollider> ().enabled = enable;
		}
	}
	
	/// <summary>
	/// Second stage of a role change, called when the image has reached (640,0,0). The same tween
	/// is re-aimed from its current spot back to the origin with onRoleBigMoveinFinished as the
	/// next callback, and the sprite and skill text are swapped while it returns.
	/// </summary>
	private void		onRoleBigMoveoutFinished( TweenPosition twPos) {
		twPos.from					= m_roleImgBig.transform.localPosition;
		twPos.to					= Vector3.zero;
		twPos.eventReceiver			= base.gameObject;
		twPos.callWhenFinished		= "onRoleBigMoveinFinished";
		
		// change img
		twPos.Reset();
		twPos.PlayForward();
		
		// set skill message
		m_skillName.text			= characters.infos[ globalObject.Instance.plSelRoleIdx ].skillName;
		// The cooldown shown is 100 divided by skillAdd, rounded up: a skillAdd of 30 gives 3.33,
		// shown as 4.
		m_skillCDNum.text			= Mathf.CeilToInt( 100f / characters.infos[ globalObject.Instance.plSelRoleIdx ].skillAdd).ToString();
		m_skillDesc.text			= characters.infos[ globalObject.Instance.plSelRoleIdx ].skillDesc;
		
		// set the big image
		m_roleImgBig.GetComponent<UISprite>().atlas			= globalObject.Instance.roleAtlas[ characters.infos[ globalObject.Instance.plSelRoleIdx ].atlasIdx ];
		m_roleImgBig.GetComponent<UISprite>().spriteName	= characters.infos[ globalObject.Instance.plSelRoleIdx ].imgSpriteName;
		m_roleImgBig.GetComponent<UISprite>().MakePixelPerfect();

		// 0.56 is the normal 0.7 scale times the 0.8 layout factor.
		if (globalObject.Instance.isScale) {
			m_roleImgBig.transform.localScale = new Vector3 (0.56f, 0.56f, 1.0f);
		}else{
			m_roleImgBig.transform.localScale = new Vector3 (0.7f, 0.7f, 1.0f);
		}

		// In teach mode the lobby advances to TEACH_STEP_8 once the new role has been set.
		if (globalObject.isTeachMode) {
			globalObject.Instance.mainLobbyLogic.setMainStep( LOBBY_STEP.TEACH_STEP_8 );
		}
	}
	
	/// <summary>
	/// Final stage: re-enables every active item and shows the skill panel that was hidden when the
	/// change began.
	/// </summary>
	private void		onRoleBigMoveinFinished( TweenPosition twPos) {
		// enable again~
		enableRoleSelect( true);
		// show the skill wg
		NGUITools.SetActive(m_skillInfoWg, true );
	}
	
	
	// on role select
	public void 	onRoleSeletToggleValueChanged( GameObject tgBtn){
		// A change starts only when the clicked item's toggle does not report selected and its
		// index differs from the stored one; it stores the index, blocks further clicks and tweens
		// the big image from its current spot to (640,0,0). Clicking the already selected item
		// only advances teach mode to TEACH_STEP_8.
		if (!tgBtn.GetComponent<rolesSelectItem> ().selected) {
			int selIdx = tgBtn.GetComponent<rolesSelectItem> ().info.idx;
			// not the same selIdx
			if (globalObject.Instance.plSelRoleIdx != selIdx) {
				// set data
				globalObject.Instance.plSelRoleIdx = selIdx;
				// disable all block 
				enableRoleSelect (false);
				// hide the skill message
				NGUITools.SetActive (m_skillInfoWg, false);
				
				// set the role img pos
				m_roleImgBig.GetComponent<TweenPosition> ().from = m_roleImgBig.transform.localPosition;
				m_roleImgBig.GetComponent<TweenPosition> ().to = new Vector3 (640, 0, 0);
				m_roleImgBig.GetComponent<TweenPosition> ().eventReceiver = base.gameObject;
				m_roleImgBig.GetComponent<TweenPosition> ().callWhenFinished = "onRoleBigMoveoutFinished";
				m_roleImgBig.GetComponent<TweenPosition> ().Reset ();
				m_roleImgBig.GetComponent<TweenPosition> ().PlayForward ();
			}
		}else{
			if (globalObject.isTeachMode == true) {
				globalObject.Instance.mainLobbyLogic.setMainStep( LOBBY_STEP.TEACH_STEP_8);
			}
		}
	}
	

	// some func for run step func
	public STEP mainStep{
		get{ return m_mainStep;}
	}
	
	/// <summary>
	/// Switches state and restarts its sub-steps; the 0.1 s delay is waited out only by runEntry's
	/// first sub-step.
	/// </summary>
	public void		setMainStep( STEP mainStep){
		m_mainStep	= mainStep;
		m_subStep	= 0;
		
		// local timer used
		m_delayTimer = Time.time + 0.1f;
	}
	
	/// <summary>
	/// Sub-steps fall through within one call: once the delay passes, sub-step 0 fills the view, 1
	/// starts the slide-in and 2 reports to the lobby and returns to IDLE, all in the same frame,
	/// so the 0.2 s timer set in sub-step 1 is not waited on.
	/// </summary>
	private void		runEntry(){
		if (m_subStep == 0) {
			if (Time.time > m_delayTimer){
				// Marks the item whose index matches the stored role, so its toggle starts
				// selected.
				foreach( GameObject item in m_rolesSelectItems) {
					if( item.GetComponent<rolesSelectItem>().info.idx == globalObject.Instance.plSelRoleIdx){
						item.GetComponent<rolesSelectItem>().selected =true;
					}
				}
				
				// set skill message 
				m_skillName.text			= characters.infos[ globalObject.Instance.plSelRoleIdx ].skillName;
				m_skillCDNum.text			= Mathf.CeilToInt( 100f / characters.infos[ globalObject.Instance.plSelRoleIdx ].skillAdd).ToString();
				m_skillDesc.text			= characters.infos[ globalObject.Instance.plSelRoleIdx ].skillDesc;
				
				// set the big image
				m_roleImgBig.GetComponent<UISprite>().atlas			= globalObject.Instance.roleAtlas[ characters.infos[ globalObject.Instance.plSelRoleIdx ].atlasIdx ];
				m_roleImgBig.GetComponent<UISprite>().spriteName	= characters.infos[ globalObject.Instance.plSelRoleIdx ].imgSpriteName;
				m_roleImgBig.GetComponent<UISprite>().MakePixelPerfect();	
				
				if (globalObject.Instance.isScale) {
					m_roleImgBig.transform.localScale = new Vector3 (0.56f, 0.56f, 1.0f);
				}else{
					m_roleImgBig.transform.localScale = new Vector3 (0.7f, 0.7f, 1.0f);
				}

				// set widget pos
				m_mainWg.transform.localPosition	= new Vector3( 1280f , m_mainWg.transform.localPosition.y , 0f);

				// auto set the scrollview
				autoSetScrollViewPos();

				++m_subStep;
			}
		}
			
		if (m_subStep == 1) {

			m_mainWg.GetComponent<TweenPosition>().from		= m_mainWg.transform.localPosition;
			m_mainWg.GetComponent<TweenPosition>().to		= Vector3.zero;
			
			m_mainWg.GetComponent<TweenPosition>().Reset();
			m_mainWg.GetComponent<TweenPosition>().PlayForward();
			
			m_delayTimer = Time.time + 0.2f;
			
			++m_subStep;
		}
			
		if (m_subStep == 2) {
			// The lobby logic is told the panel is shown; in teach mode it then moves to
			// TEACH_STEP_7.
			globalObject.Instance.mainLobbyLogic.onWidgitMoveAndShowFinished();

			
			// send the message teach in god mode
			if (globalObject.isTeachMode == true) {
				globalObject.Instance.mainLobbyLogic.setMainStep( LOBBY_STEP.TEACH_STEP_7);
			}
			
			setMainStep(STEP.IDLE);
		}
	}
	
	/// <summary>
	/// As in runEntry, sub-step 1 runs in the same call as sub-step 0, so the state returns to IDLE
	/// as soon as the slide-out tween starts; the tween keeps playing on its own.
	/// </summary>
	private void 	runOut(){
		if (m_subStep == 0) {
			m_mainWg.GetComponent<TweenPosition>().from		= m_mainWg.transform.localPosition;
			m_mainWg.GetComponent<TweenPosition>().to		= new Vector3( 1280f , m_mainWg.transform.localPosition.y , 0f);
			
			m_mainWg.GetComponent<TweenPosition>().Reset();
			m_mainWg.GetComponent<TweenPosition>().PlayForward();
			
			m_delayTimer = Time.time + 0.2f;
			
			++m_subStep;
		}
			
		if (m_subStep == 1) {
			
			setMainStep(STEP.IDLE);
		}
	}
	
	// auto set scroll View pos
	private void		autoSetScrollViewPos(){
		// if show the 1st one
		if (globalObject.Instance.plSelRoleIdx == 1) {
			m_scrollView.ResetPosition();
		} else {
			int maxIdx = m_listGrid.transform.childCount -3;
			
			if (globalObject.Instance.plSelRoleIdx > maxIdx) {
				m_scrollView.verticalScrollBar.value = 1f;
			} else {
				m_scrollView.verticalScrollBar.value = (globalObject.Instance.plSelRoleIdx - 1f) / maxIdx;
			}
		}
	}
}
