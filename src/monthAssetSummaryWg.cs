/*
 * Shows one role's monthly asset summary: a panel and a role portrait slide in, and a sortable
 * list shows one row per building. initWg must run before the other members, because it looks up
 * the child objects and routes both position tweens' finish events to onMoveFinish.
 * showWidget(true) starts a chain: the panel tween ends and starts the role tween, and when that
 * ends the total label pulses and onWidgetStop reports the role order. Sort buttons pick a key and
 * direction, and sortAssetItems rebuilds the rows with names that encode that order before the
 * grid repositions them.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Investor Wars/Game/ui/monthAssetSummaryWg")]
public class monthAssetSummaryWg : MonoBehaviour {

	/// <summary>
	/// Called with the owning role's order and the fixed tag "monthWg" when the slide-in chain
	/// finishes.
	/// </summary>
	public delegate void VoidDelegate( int roleOrder,string name );
	public VoidDelegate	onWidgetStop;
	public GameObject	m_mAssetItemTemp;
	
	GameObject		m_btnSortBuilding;
	GameObject		m_btnSortProfit;
	GameObject		m_btnSortSpend;
	GameObject		m_listViewGrid;
	GameObject		m_infoPanel;
	GameObject		m_roleImage;
	private	Vector3	m_finalPos	=	new Vector3(0f,20f,0f);
	
	UILabel			m_labTotalSpend;
	
	List<tileBlock>			m_curAssetList;
	/// <summary>
	/// TYPE_MAX means no sort has been applied yet, so the first setSortType call is never skipped
	/// by its equality check.
	/// </summary>
	ASSETITEM_SORTTYPE		m_sortType	=	ASSETITEM_SORTTYPE.TYPE_MAX;
	ACT_STEP		m_actStep;
	
	roleBase			m_belongsTo;
	//	设定排序类型
	enum ASSETITEM_SORTTYPE{
	
		SORT_BY_BUILDING_UD	=	0,
		SORT_BY_TOTAL_EARNS_UD,
		SORT_BY_SPEND_UD,
		
		SORT_BY_BUILDING_DU,
		SORT_BY_TOTAL_EARNS_DU,
		SORT_BY_SPEND_DU,
		TYPE_MAX,
	};
	
	/// <summary>
	/// MAX marks the idle state, which is set after initWg and on hide; setActStep runs no action
	/// for it.
	/// </summary>
	enum ACT_STEP{
	
		BG_MOVE	=	0,
		ROLE_MOVE,
		
		STOP_AND_SHOW,
		
		MAX
	}
	
	/// <summary>
	/// Write-only: it only shows the number on the total label and keeps no value.
	/// </summary>
	public int	totalSpend{
	
		set{
			m_labTotalSpend.text	=	value.ToString();
		}
	}
	public roleBase belongsTo{
	
		get{
			return m_belongsTo;
		}
	
		set{
		
			// The setter uses m_roleImage and m_infoPanel, so initWg must run first.
			m_belongsTo			=	value;
			
			m_roleImage.GetComponent<UISprite>().atlas			=	globalObject.Instance.roleAtlas[value.selCharacterInfo.atlasIdx];
			m_roleImage.GetComponent<UISprite>().spriteName		=	value.selCharacterInfo.imgSpriteName;
			m_roleImage.GetComponent<UISprite>().MakePixelPerfect();
			
			// In scaled layout the leading role's portrait goes left at -320 with the panel at
			// 158; any other role is mirrored to the other side.
			if( globalObject.Instance.isScale ){
				
				if( m_belongsTo	==	globalObject.Instance.leadingRole ){

					m_roleImage.GetComponent<TweenPosition>().to[0]			=	-320;
					m_infoPanel.GetComponent<TweenPosition>().to[0]			=	158;

				}else{
					
					m_roleImage.GetComponent<TweenPosition>().to[0]			=	320;
					m_infoPanel.GetComponent<TweenPosition>().to[0]			=	-158;
				}
				
				m_roleImage.transform.localScale		=	new Vector3(0.8f,0.8f,1f);
			}
		}
	}

	// Use this for initialization
	public void initWg(){

		// Children are found by fixed names under "bg" and "role", so renaming them in the prefab
		// breaks this lookup.
		m_listViewGrid		=	transform.FindChild("bg").FindChild("uima_scrollView").FindChild("UIGrid").gameObject;

		m_btnSortBuilding	=	transform.FindChild("bg").FindChild("btnGrps").FindChild("btnSortBuilding").gameObject;
		m_btnSortProfit		=	transform.FindChild("bg").FindChild("btnGrps").FindChild("btnSortEarn").gameObject;
		m_btnSortSpend		=	transform.FindChild("bg").FindChild("btnGrps").FindChild("btnSortSpend").gameObject;

		m_labTotalSpend		=	transform.FindChild("bg").FindChild("labTotal").FindChild("num").GetComponent<UILabel>();

		// The total label later pulses to double size over 0.4 s when the chain reaches
		// STOP_AND_SHOW.
		m_labTotalSpend.gameObject.GetComponent<TweenScale>().duration	=	0.4f;
		m_labTotalSpend.gameObject.GetComponent<TweenScale>().to		=	new Vector3(2f,2f,2f);
		
		m_infoPanel					=	transform.FindChild("bg").gameObject;
		// Both tweens report to onMoveFinish on this object, which tells them apart by their game
		// object.
		m_infoPanel.GetComponent<TweenPosition>().eventReceiver		=	gameObject;
		m_infoPanel.GetComponent<TweenPosition>().callWhenFinished	=	"onMoveFinish";
		
		m_roleImage					=	transform.FindChild("role").gameObject;
		m_roleImage.GetComponent<TweenPosition>().eventReceiver		=	gameObject;
		m_roleImage.GetComponent<TweenPosition>().callWhenFinished	=	"onMoveFinish";

		globalObject.addUIEventListenerOnClick( m_btnSortBuilding,new UIEventListener.VoidDelegate(onSortBtnClick) );
		globalObject.addUIEventListenerOnClick( m_btnSortProfit,new UIEventListener.VoidDelegate(onSortBtnClick) );
		globalObject.addUIEventListenerOnClick( m_btnSortSpend,	new UIEventListener.VoidDelegate(onSortBtnClick) );
		
		// Fixing y in both from and to keeps the scaled-layout slides purely horizontal.
		if( globalObject.Instance.isScale ){

			m_roleImage.GetComponent<TweenPosition>().from[1]			=	-106;
			m_infoPanel.GetComponent<TweenPosition>().from[1]			=	0;
			
			m_roleImage.GetComponent<TweenPosition>().to[1]			=	-106;
			m_infoPanel.GetComponent<TweenPosition>().to[1]			=	0;	
		}
		
		m_actStep		=	ACT_STEP.MAX;		
	}
	
	void Start () {
		// Shows the list by total earnings in the first direction by default.
		setSortType( ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_UD );		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void setActStep( ACT_STEP step ){
	
		// Each step starts the animation whose finish event, through onMoveFinish, moves the chain
		// to the next step.
		switch( step ){
		
		case ACT_STEP.BG_MOVE:
			globalObject.Instance.playSnd(GAME_SOUND.PUSH_ASSET_WIN);
			m_infoPanel.GetComponent<TweenPosition>().PlayForward();
			break;
			
		case ACT_STEP.ROLE_MOVE:
			m_roleImage.GetComponent<TweenPosition>().PlayForward();
			
			break;
		
		case ACT_STEP.STOP_AND_SHOW:
			m_labTotalSpend.gameObject.GetComponent<TweenScale>().Reset();
			m_labTotalSpend.gameObject.GetComponent<TweenScale>().PlayForward();	
			
			// onWidgetStop must be assigned before the role tween finishes, because it is called
			// here without a check.
			onWidgetStop( belongsTo.order,"monthWg" );
			break;
		
	
		}
	
		m_actStep	=	step;
	}
	
	void	onMoveFinish( TweenPosition twPos ){
	
		// The panel finishing starts the role slide, and the role finishing ends the chain, so the
		// two never play at once.
		if( twPos.gameObject == m_infoPanel ){
		
			setActStep( ACT_STEP.ROLE_MOVE );
		
		}else if( twPos.gameObject == m_roleImage ){
		
			setActStep( ACT_STEP.STOP_AND_SHOW );
		}
	}
	
	
	/// <summary>
	/// Flips the arrow toggle and swaps the current sort to the other direction of the same column;
	/// a sort type outside the six pairs only flips the arrow.
	/// </summary>
	void	btnSwitchUD( GameObject btn ){
	
		btn.transform.FindChild("arrowD").GetComponent<UIToggle>().value	=	!btn.transform.FindChild("arrowD").GetComponent<UIToggle>().value;
		
		switch( m_sortType ){
		
		case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD:
			setSortType( ASSETITEM_SORTTYPE.SORT_BY_BUILDING_DU );
			break;
			
		case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_DU:
			setSortType( ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD );
			break;
		
		case ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_UD:
			setSortType( ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_DU );
			break;
		
		case ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_DU:
			setSortType( ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_UD );
			break;
			
		case ASSETITEM_SORTTYPE.SORT_BY_SPEND_UD:
			setSortType( ASSETITEM_SORTTYPE.SORT_BY_SPEND_DU );
			break;
			
		case ASSETITEM_SORTTYPE.SORT_BY_SPEND_DU:
			setSortType( ASSETITEM_SORTTYPE.SORT_BY_SPEND_UD );
			break;
		}
	}
	
	void	onSortBtnClick( GameObject btn ){

		// Clicking the column that is already active reverses its direction. Clicking another
		// column resets its arrow and selects that column's first direction. The arrows of the
		// other two buttons are cleared either way.
		switch( btn.name ){

			case "btnSortBuilding":
				if( m_sortType == ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD
				  ||m_sortType == ASSETITEM_SORTTYPE.SORT_BY_BUILDING_DU ){
					
					btnSwitchUD( btn );
						
				}else{
					btn.transform.FindChild("arrowD").GetComponent<UIToggle>().value	=	false;
					setSortType( ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD );
				}
			
				m_btnSortProfit.transform.FindChild("arrowD").GetComponent<UIToggle>().value		=	false;
				m_btnSortSpend.transform.FindChild("arrowD").GetComponent<UIToggle>().value	=	false;
		
			break;
		
			case "btnSortEarn":
				if( m_sortType == ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_UD
				  ||m_sortType == ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_DU ){
					
					btnSwitchUD( btn );
						
				}else{
					btn.transform.FindChild("arrowD").GetComponent<UIToggle>().value	=	false;
					setSortType( ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_UD );
				}
		
				m_btnSortBuilding.transform.FindChild("arrowD").GetComponent<UIToggle>().value			=	false;
				m_btnSortSpend.transform.FindChild("arrowD").GetComponent<UIToggle>().value			=	false;
			break;
			
			case "btnSortSpend":
				if( m_sortType == ASSETITEM_SORTTYPE.SORT_BY_SPEND_UD
				  ||m_sortType == ASSETITEM_SORTTYPE.SORT_BY_SPEND_DU ){
					
					btnSwitchUD( btn );
						
				}else{
					btn.transform.FindChild("arrowD").GetComponent<UIToggle>().value	=	false;
					setSortType( ASSETITEM_SORTTYPE.SORT_BY_SPEND_UD );
				}
			
				m_btnSortBuilding.transform.FindChild("arrowD").GetComponent<UIToggle>().value			=	false;
				m_btnSortProfit.transform.FindChild("arrowD").GetComponent<UIToggle>().value			=	false;
			break;
		}
	}
	
	public void	setAssetArray( List<tileBlock> assetArr ){
	
		// Stores the caller's list reference and rebuilds the rows at once with the current sort.
		m_curAssetList	=	assetArr;
		sortAssetItems();
	}
	
	public void showWidget( bool visible = true){
	
		if( visible ){
		
			// If the sort is already total earnings UD, setSortType returns early and the existing
			// rows are kept.
			setSortType( ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_UD );
			
			NGUITools.SetActive(gameObject,true);
			
			m_listViewGrid.GetComponent<UIGrid>().Reposition();
			// Reset rewinds both tweens to their start, and disabling them keeps the role tween
			// from playing until the panel tween has finished.
			m_roleImage.GetComponent<TweenPosition>().Reset();
			m_infoPanel.GetComponent<TweenPosition>().Reset();
			
			m_roleImage.GetComponent<TweenPosition>().enabled	=	false;
			m_infoPanel.GetComponent<TweenPosition>().enabled	=	false;

			setActStep(ACT_STEP.BG_MOVE);
						
		}else{
			NGUITools.SetActive(gameObject,false);
			setActStep( ACT_STEP.MAX );
		}
	}
	
	void	setSortType( ASSETITEM_SORTTYPE	sortType ){
		
		// Repeating the current type does nothing, so the rows are rebuilt only when the type
		// changes.
		if( m_sortType == sortType ){
			return;
		}
	
		m_sortType	=	sortType;
		
		switch( m_sortType ){
			case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD:
				// The active column's label turns blue and the other two turn black; both
				// directions of a column look the same.
				m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color	=	new Color(0,0,1);
				m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,0);
				m_btnSortSpend.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,0);
			break;
			
			case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_DU:
				m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color	=	new Color(0,0,1);
				m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,0);
				m_btnSortSpend.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,0);
			break;
			
			
			case ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_UD:
				m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,1);
				m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color	=	new Color(0,0,0);
				m_btnSortSpend.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,0);
			break;
			
			case ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_DU:
				m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,1);
				m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color	=	new Color(0,0,0);
				m_btnSortSpend.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,0);
			break;
			
			
			case ASSETITEM_SORTTYPE.SORT_BY_SPEND_UD:
				m_btnSortSpend.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,1);
				m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color	=	new Color(0,0,0);
				m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,0);
			break;
			
			case ASSETITEM_SORTTYPE.SORT_BY_SPEND_DU:
				m_btnSortSpend.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,1);
				m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color	=	new Color(0,0,0);
				m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color		=	new Color(0,0,0);
			break;
		}

		sortAssetItems();
	}
	
	void	sortAssetItems(){
	
		// A null list leaves the previous rows in place.
		if( m_curAssetList	==	null ){
			return;
		}
		
		Transform	tempTrans	=	m_listViewGrid.transform;

		// The loop ends only because each Destroy call removes the child from the grid at once,
		// which lowers childCount.
		while( tempTrans.childCount > 0 ){

			NGUITools.Destroy( tempTrans.GetChild(0).gameObject );

		}

		foreach( tileBlock	blk in m_curAssetList ){
		
			// Blocks with no building get no row.
			if( blk.buildingCtrlOnBlk	==	null ){
				continue;
			}
		
			GameObject	item		=	NGUITools.AddChild( m_listViewGrid,m_mAssetItemTemp );
			
			// Building types outside these four keep the template's sprite.
			switch(	blk.buildingCtrlOnBlk.info.type ){
			
				case BUILDING_TYPE.CATERING:
					item.GetComponent<UISprite>().spriteName	=	"ribbon_catering";
				break;
				case BUILDING_TYPE.SERVICE:
					item.GetComponent<UISprite>().spriteName	=	"ribbon_service";
				break;
				case BUILDING_TYPE.LOGISTICS:
					item.GetComponent<UISprite>().spriteName	=	"ribbon_logistics";
				break;
				case BUILDING_TYPE.PRODUCE:
					item.GetComponent<UISprite>().spriteName	=	"ribbon_produce";
				break;
			
			}
			
			item.transform.FindChild("lab1").GetComponent<UILabel>().text			=	blk.buildingCtrlOnBlk.nameShowOut;
			item.transform.FindChild("lab2").GetComponent<UILabel>().text			=	blk.buildingCtrlOnBlk.monthEarnSummary.ToString();
			item.transform.FindChild("lab2").GetComponent<flashText>().bonusString	=	string.Empty;
			item.transform.FindChild("lab3").GetComponent<UILabel>().color			=	Color.red;
			item.transform.FindChild("lab3").GetComponent<UILabel>().text			=	blk.buildingCtrlOnBlk.spend.ToString();
			
			// childCount already includes the new row, so the suffix counts from 1 and keeps names
			// unique when sort keys are equal.
			string	extName		=	blk.buildingCtrlOnBlk.info.modal + m_listViewGrid.transform.childCount.ToString();

			switch( m_sortType ){
			
				case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD:
					item.name	=	extName;
				break;
				
				case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_DU:
					// Reversal maps each digit of extName to its complement and ends with "z";
					// e.g. "build_10012" becomes "build_89987z".
					char[] keyChars	=	extName.ToCharArray();
					for( int i = 0; i < keyChars.Length; i++ ){
						if( char.IsDigit( keyChars[i] ) ){
							keyChars[i]	=	(char)('9' - keyChars[i] + '0');
						}
					}

					item.name	=	new string( keyChars ) + "z";
				break;
				
				
				case ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_UD:
					// Inverting against 99999 puts bigger earnings first in name order; an earn of
					// 1200 gives "98799_" plus the suffix.
					item.name	=	(99999-blk.buildingCtrlOnBlk.earn).ToString()+"_"+extName;
				break;
				
				case ASSETITEM_SORTTYPE.SORT_BY_TOTAL_EARNS_DU:
					// Zero-padding to five digits keeps smaller earnings first; 1200 becomes
					// "01200".
					item.name	=	blk.buildingCtrlOnBlk.earn.ToString().PadLeft(5,'0')+"_"+extName;
				break;
				
				
				case ASSETITEM_SORTTYPE.SORT_BY_SPEND_UD:
					item.name	=	(99999-blk.buildingCtrlOnBlk.spend).ToString()+"_"+extName;
				break;
				
				case ASSETITEM_SORTTYPE.SORT_BY_SPEND_DU:
					item.name	=	blk.buildingCtrlOnBlk.spend.ToString().PadLeft(5,'0')+"_"+extName;
				break;
			
			}
			
		}

		// With more than nine rows the scroll bar is moved back to value 0.
		if( m_listViewGrid.transform.childCount > 9 ){			
			transform.FindChild("bg").FindChild("uima_scrollBar").GetComponent<UIScrollBar>().value		=	0f;
		}
		
		// Reposition lays the rows out again; the names set above decide their order when the grid
		// sorts its children by name.
		m_listViewGrid.GetComponent<UIGrid>().Reposition();
		
	}
}
