/*
 * Shows one player's buildings as a scrollable list of rows that can be ordered by building,
 * profit or earnings, and slides the panel in from the screen edge. initWg must run first: it
 * finds the child objects and hooks all three sort buttons to onSortBtnClick. Start, setSortType
 * and setAssetArray all end in sortAssetItems, which destroys the old rows and builds one row per
 * building. Each row's name carries the chosen sort key before UIGrid.Reposition lays the rows
 * out. The belongsTo setter parks the panel off screen on the owner's side, and showWidget then
 * lets Update slide it to m_finalPos and fire onWidgetStop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class weekAssetSummaryWgOld : MonoBehaviour {

	/// <summary>
	/// onWidgetStop is called from Update with the owner's order and "weekWg" once the slide ends.
	/// It is called without a null check, so it must be assigned before showWidget(true).
	/// </summary>
	public delegate void VoidDelegate(int roleOrder, string name);
	public VoidDelegate onWidgetStop;
	public delegate void BuildingDelegate(buildingCtrl buildingCtrl);
	public BuildingDelegate onAssetItemClick;

	/// <summary>
	/// Each column has two directions. The UD keys use 999999 minus the value, so higher values get
	/// smaller name keys, and DU is the reverse. btnSwitchUD swaps a type for its partner.
	/// </summary>
	private enum ASSETITEM_SORTTYPE{
		SORT_BY_BUILDING_UD,
		SORT_BY_PROFIT_UD,
		SORT_BY_EARN_UD,

		SORT_BY_BUILDING_DU,
		SORT_BY_PROFIT_DU,
		SORT_BY_EARN_DU,

		TYPE_MAX
	};
	/// <summary>
	/// TYPE_MAX matches no real sort type, so the first setSortType call from Start gets past the
	/// early return and builds the list.
	/// </summary>
	private ASSETITEM_SORTTYPE m_sortType = ASSETITEM_SORTTYPE.TYPE_MAX;
	/// <summary>
	/// The y of 20 matches the start positions set in belongsTo, so the slide moves only along x.
	/// </summary>
	private Vector3 m_finalPos = new Vector3(0, 20, 0);

	/// <summary>
	/// Template row that is cloned under the grid once for each listed building.
	/// </summary>
	public GameObject m_wAssetItemTemp;//建築條目模版
	//排序按鈕
	GameObject m_btnSortBuilding;
	GameObject m_btnSortProfit;
	GameObject m_btnSortEarn;
	//資產条目view
	GameObject m_listViewGrid;
	//角色臉部圖片
	GameObject m_roleFace;
	//总收益
	UILabel m_labTotalEarn;

	/// <summary>
	/// 当前谁的土地...
	/// </summary>
	System.Collections.ArrayList m_curAssetList;
	/// <summary>
	/// Set by showWidget. While true, Update moves "bg" a step every frame.
	/// </summary>
	bool m_onMove;

	roleBase m_belongsTo;//屬於哪個玩家的物件
	/// <summary>
	/// 建築用key查找該謂大
	/// </summary>
	Dictionary<GameObject, buildingCtrl> m_assetItemsDict;

	/// <summary>
	/// Must be called before Start, because setSortType reads the three button fields that are
	/// found here. The buttons share one handler, which tells them apart by GameObject name.
	/// </summary>
	public void initWg(){
		m_listViewGrid = transform.FindChild("bg").FindChild("uiwa_scrollView").FindChild("UIGrid").gameObject;
		m_btnSortBuilding = transform.FindChild("bg").FindChild("btnGrps").FindChild("btnSortBuilding").gameObject;
		m_btnSortProfit = transform.FindChild("bg").FindChild("btnGrps").FindChild("btnSortProfit").gameObject;
		m_btnSortEarn = transform.FindChild("bg").FindChild("btnGrps").FindChild("btnSortEarn").gameObject;
		m_labTotalEarn = transform.FindChild("bg").FindChild("labTotal").FindChild("num").GetComponent<UILabel>();
		m_roleFace = transform.FindChild("bg").FindChild("roleFace").gameObject;

		globalObject.addUIEventListenerOnClick(m_btnSortBuilding, onSortBtnClick);
		globalObject.addUIEventListenerOnClick(m_btnSortProfit, onSortBtnClick);
		globalObject.addUIEventListenerOnClick(m_btnSortEarn, onSortBtnClick);
	}

	// Use this for initialization
	void Start () {
		setSortType(ASSETITEM_SORTTYPE.SORT_BY_EARN_UD);
	}

	// Update is called once per frame
	void Update () {
		if(m_onMove){
			// Moves at most 3800 units per second. MoveTowards stops at the target and does not
			// pass it.
			transform.FindChild("bg").localPosition = Vector3.MoveTowards(transform.FindChild("bg").localPosition, m_finalPos, 3800 * Time.deltaTime);
			// On arrival the position is snapped exactly and m_onMove is cleared, so onWidgetStop
			// fires only once per slide.
			if(utilityFunc.V3Equal(transform.FindChild("bg").localPosition, m_finalPos)){
				transform.FindChild("bg").localPosition = m_finalPos;
				m_onMove = false;
				onWidgetStop(belongsTo.order, "weekWg");
			}

		}
	}

	/// <summary>
	/// Called only when the clicked button's column is already the current sort. It flips the arrow
	/// toggle and switches to the opposite direction, which rebuilds the list.
	/// </summary>
	void btnSwitchUD(GameObject btn){//切換接鈕的向上向下圖片

		btn.transform.FindChild("arrowD").GetComponent<UIToggle>().value = !btn.transform.FindChild("arrowD").GetComponent<UIToggle>().value;
		switch(m_sortType){
		case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD:
			setSortType(ASSETITEM_SORTTYPE.SORT_BY_BUILDING_DU);
			break;
		case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_DU:
			setSortType(ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD);
			break;
		case ASSETITEM_SORTTYPE.SORT_BY_PROFIT_UD:
			setSortType(ASSETITEM_SORTTYPE.SORT_BY_PROFIT_DU);
			break;
		case ASSETITEM_SORTTYPE.SORT_BY_PROFIT_DU:
			setSortType(ASSETITEM_SORTTYPE.SORT_BY_PROFIT_UD);
			break;
		case ASSETITEM_SORTTYPE.SORT_BY_EARN_UD:
			setSortType(ASSETITEM_SORTTYPE.SORT_BY_EARN_DU);
			break;
		case ASSETITEM_SORTTYPE.SORT_BY_EARN_DU:
			setSortType(ASSETITEM_SORTTYPE.SORT_BY_EARN_UD);
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// Clicking a column that is not active resets its arrow to false and selects its UD order.
	/// Clicking the active column flips the direction. In both cases the other two arrows are
	/// reset.
	/// </summary>
	void onSortBtnClick(GameObject btn){

		switch (btn.name)
		{
		case "btnSortBuilding":
			if (m_sortType == ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD 
				||m_sortType == ASSETITEM_SORTTYPE.SORT_BY_BUILDING_DU)
			{
				btnSwitchUD(btn);
			}
			else
			{
				btn.transform.FindChild("arrowD").GetComponent<UIToggle>().value = false;
				setSortType(ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD);
			}
			//衆位的箭頭恢復
			m_btnSortProfit.transform.FindChild("arrowD").GetComponent<UIToggle>().value = false;
			m_btnSortEarn.transform.FindChild("arrowD").GetComponent<UIToggle>().value = false;
			break;
			
		case "btnSortProfit":
			if (m_sortType == ASSETITEM_SORTTYPE.SORT_BY_PROFIT_UD 
				||m_sortType == ASSETITEM_SORTTYPE.SORT_BY_PROFIT_DU)
			{
				btnSwitchUD(btn);
			}
			else
			{
				btn.transform.FindChild("arrowD").GetComponent<UIToggle>().value = false;
				setSortType(ASSETITEM_SORTTYPE.SORT_BY_PROFIT_UD);
			}
			//衆位的箭頭恢復
			m_btnSortBuilding.transform.FindChild("arrowD").GetComponent<UIToggle>().value = false;
			m_btnSortEarn.transform.FindChild("arrowD").GetComponent<UIToggle>().value = false;

			break;
			
		case "btnSortEarn":
			if (m_sortType == ASSETITEM_SORTTYPE.SORT_BY_EARN_UD 
				||m_sortType == ASSETITEM_SORTTYPE.SORT_BY_EARN_DU)
			{
				btnSwitchUD(btn);
			}
			else
			{
				btn.transform.FindChild("arrowD").GetComponent<UIToggle>().value = false;
				setSortType(ASSETITEM_SORTTYPE.SORT_BY_EARN_UD);
			}
			//衆位的箭頭恢復
			m_btnSortBuilding.transform.FindChild("arrowD").GetComponent<UIToggle>().value = false;
			m_btnSortProfit.transform.FindChild("arrowD").GetComponent<UIToggle>().value = false;
			break;
		}
	}

	/// <summary>
	/// 設置需要的ui列表
	/// </summary>
	/// <param name="assetArr">Asset arr.</param>
	public void setAssetArray(System.Collections.ArrayList assetArr){
		// The list is kept so that later sort changes can rebuild rows from it. Each element is
		// cast to tileBlock in sortAssetItems.
		m_curAssetList = assetArr;
		sortAssetItems();
	}

	/// <summary>
	/// 顯示物件
	/// </summary>
	public void showWidget(bool visible = true){
		// Passing false only stops the slide and leaves the panel where it is.
		if (visible)
		{
			m_onMove = true;
		}
		else
		{
			m_onMove = false;
		}

	}

	/// <summary>
	/// Returns early for the current type, so the list is not rebuilt without a change. Otherwise
	/// it colours the active column's label blue and the others black, then rebuilds the rows.
	/// </summary>
	private void setSortType(ASSETITEM_SORTTYPE sortType){

		if (m_sortType == sortType)
		{
			return;
		}

		m_sortType = sortType;

		switch(m_sortType){
		case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD:
			m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 1);
			m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			m_btnSortEarn.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			break;
		case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_DU:
			m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 1);
			m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			m_btnSortEarn.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			break;
		case ASSETITEM_SORTTYPE.SORT_BY_PROFIT_UD:
			m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 1);
			m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			m_btnSortEarn.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			break;
		case ASSETITEM_SORTTYPE.SORT_BY_PROFIT_DU:
			m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 1);
			m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			m_btnSortEarn.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			break;
		case ASSETITEM_SORTTYPE.SORT_BY_EARN_UD:
			m_btnSortEarn.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 1);
			m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			break;
		case ASSETITEM_SORTTYPE.SORT_BY_EARN_DU:
			m_btnSortEarn.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 1);
			m_btnSortBuilding.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			m_btnSortProfit.transform.FindChild("btnLab").GetComponent<UILabel>().color = new Color(0, 0, 0);
			break;
		default:
			break;
		}

		sortAssetItems();

	}

	void sortAssetItems(){
		// With a null list the old rows stay on screen.
		if(m_curAssetList == null)return;

		//删除项目.
		Transform listTransform = m_listViewGrid.transform;
		// Always removes child 0. The loop ends only because each destroyed row leaves the grid,
		// bringing childCount down.
		while(listTransform.childCount > 0){
			NGUITools.Destroy(listTransform.GetChild(0).gameObject);
		}
		// A new dictionary is made on each rebuild, so its keys are only the rows that exist now.
		m_assetItemsDict = new Dictionary<GameObject, buildingCtrl>();

		// Blocks with no building are skipped, so they get no row.
		foreach (tileBlock block in m_curAssetList){
			if(block.buildingCtrlOnBlk == null){
				continue;
			}

			GameObject aItem = NGUITools.AddChild(m_listViewGrid, m_wAssetItemTemp);
			
			//关联GO and ctrlItem
			m_assetItemsDict.Add(aItem, block.buildingCtrlOnBlk);
			//icon

			switch (block.buildingCtrlOnBlk.info.type)
			{
			// Types not listed here, such as LAND_ASSET, keep the template's sprite.
			case BUILDING_TYPE.CATERING:
				aItem.GetComponent<UISprite>().spriteName = "ribbon_catering";
				break;
			case BUILDING_TYPE.SERVICE:
				aItem.GetComponent<UISprite>().spriteName = "ribbon_service";
				break;
			case BUILDING_TYPE.LOGISTICS:
				aItem.GetComponent<UISprite>().spriteName = "ribbon_logistics";
				break;
			case BUILDING_TYPE.PRODUCE:
				aItem.GetComponent<UISprite>().spriteName = "ribbon_produce";
				break;
			default:
				break;
			}
			//名称
			aItem.transform.FindChild("lab1").GetComponent<UILabel>().text = block.buildingCtrlOnBlk.nameShowOut;
			int multiple = 0; if(multiple == 0){
				// The product of the two multipliers sets the profit colour: below 1 is red, above
				// 1 is blue, exactly 1 is black. For example, 0.8 × 1.5 = 1.2 gives blue.
				if(block.buildingCtrlOnBlk.destinyProfitMutiple * block.buildingCtrlOnBlk.trickProfitMutiple < 1){
					aItem.transform.FindChild("lab2").GetComponent<UILabel>().color = Color.red;
				}
				else if(block.buildingCtrlOnBlk.destinyProfitMutiple * block.buildingCtrlOnBlk.trickProfitMutiple > 1){
					aItem.transform.FindChild("lab2").GetComponent<UILabel>().color = Color.blue;
				}
				else{
					aItem.transform.FindChild("lab2").GetComponent<UILabel>().color = Color.black;
				}
				// Shows curProfit with a percent sign and clears the flashing bonus text.
				aItem.transform.FindChild("lab2").GetComponent<UILabel>().text = block.buildingCtrlOnBlk.curProfit + "%";
				aItem.transform.FindChild("lab2").GetComponent<flashText>().bonusString = string.Empty;
			}else{
				aItem.transform.FindChild("lab2").GetComponent<flashText>().baseString = block.buildingCtrlOnBlk.profitFinal + "%";
				if(multiple > 0){
					aItem.transform.FindChild("lab2").GetComponent<flashText>().bonusString = "+" + multiple.ToString();
				}else{
					aItem.transform.FindChild("lab2").GetComponent<flashText>().bonusString = multiple.ToString() + "";
				}
			}
			aItem.transform.FindChild("lab3").GetComponent<UILabel>().text = block.buildingCtrlOnBlk.earn.ToString();
			// A popularBuf of 100 hides lab4. Any other value shows "x120%", for example, in red
			// above 100 and light blue below. TweenColor.from is set to the same colour so the
			// tween starts from it.
			if(block.buildingCtrlOnBlk.popularBuf == 100){
				NGUITools.SetActive(aItem.transform.FindChild("lab4").gameObject, false);
			}else{
				aItem.transform.FindChild("lab4").GetComponent<UILabel>().text = "x" + block.buildingCtrlOnBlk.popularBuf.ToString() + "%";
				NGUITools.SetActive(aItem.transform.FindChild("lab4").gameObject, true);
				if(block.buildingCtrlOnBlk.popularBuf > 100){
					aItem.transform.FindChild("lab4").GetComponent<UILabel>().color = Color.red;
					aItem.transform.FindChild("lab4").GetComponent<TweenColor>().from = Color.red;
				}else{
					aItem.transform.FindChild("lab4").GetComponent<UILabel>().color = new Color(0, 0.5f, 1);
					aItem.transform.FindChild("lab4").GetComponent<TweenColor>().from = new Color(0, 0.5f, 1);
				}
			}
			
			// childCount already includes the new row, so the suffix is the row's 1-based
			// position. For example, a modal of "build_1001" on the third row gives "build_10013".
			string prevName = block.buildingCtrlOnBlk.info.modal + m_listViewGrid.transform.childCount.ToString();
			//设置名称
			switch (m_sortType)
			{
			case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_UD:
				aItem.name = prevName;
				break;
				
			case ASSETITEM_SORTTYPE.SORT_BY_BUILDING_DU:
				// Each digit of prevName is mapped to its complement and "z" ends the name, so the
				// name order is reversed; e.g. "build_10012" becomes "build_89987z".
				char[] keyChars = prevName.ToCharArray();
				for(int i = 0; i < keyChars.Length; i++){
					if(char.IsDigit(keyChars[i])) keyChars[i] = (char)('9' - keyChars[i] + '0');
				}
				aItem.name = new string(keyChars) + "z";
				break;
				
			case ASSETITEM_SORTTYPE.SORT_BY_PROFIT_UD:
				// The profit is read at curLevel, an index into buildingInfo's five-entry array.
				// For example, profit 30 gives "999969_…" and profit 50 gives "999949_…", so the
				// higher profit gets the smaller key.
				aItem.name = (999999 - block.buildingCtrlOnBlk.info.profit[block.buildingCtrlOnBlk.curLevel]).ToString() + "_" +  prevName;
				break;
				
			case ASSETITEM_SORTTYPE.SORT_BY_PROFIT_DU:
				// Zero-padded to six digits, so profit 30 becomes "000030_…" and string order
				// follows number order.
				aItem.name = block.buildingCtrlOnBlk.info.profit[block.buildingCtrlOnBlk.curLevel].ToString("000000") + "_" + prevName;
				break;
				
			case ASSETITEM_SORTTYPE.SORT_BY_EARN_UD:
				// Same scheme as the profit key, applied to earn. For example, earn 120 gives
				// "999879_…".
				aItem.name = (999999 - block.buildingCtrlOnBlk.earn).ToString() + "_" +  prevName;
				break;
				
			case ASSETITEM_SORTTYPE.SORT_BY_EARN_DU:
				// Value prefixes are zero-padded to six digits, so string order follows number
				// order for values below 999999.
				aItem.name = block.buildingCtrlOnBlk.earn.ToString("000000") + "_" + prevName;
				break;
				
			default:
				break;
			}
			
			
		}

		// With more than nine rows, the scroll bar value is reset to 0 after each rebuild.
		if(m_assetItemsDict.Count > 9){
			transform.FindChild("bg").FindChild("uiwa_scrollBar").GetComponent<UIScrollBar>().value = 0;
		}
		
		// Runs after every row has been named, so the layout uses the final sort keys.
		m_listViewGrid.GetComponent<UIGrid>().Reposition();
	}


	/// <summary>
	/// 主总收益
	/// </summary>
	/// <value>The accounts.</value>
	public int totalEarn{
		// Write-only. It only sets the total label's text.
		set{
			m_labTotalEarn.text = value.ToString();
		}
	}

	/// <summary>
	/// 是哪个玩家的物件？
	/// </summary>
	/// <value>The belongs to.</value>
	public roleBase belongsTo{
		get{
			return m_belongsTo;
		}
		// Order 0 parks the panel at x −1400 and any other order at +1400, so showWidget slides it
		// in from that side. The nickname and the face sprite come from the same role.
		set{
			m_belongsTo = value;
			//位置调整
			if(m_belongsTo.order == 0){
				transform.FindChild("bg").localPosition = new Vector3(-1400, 20, 0);
			}else{
				transform.FindChild("bg").localPosition = new Vector3(1400, 20, 0);
			}

			transform.FindChild("bg").FindChild("title").FindChild("lab2").GetComponent<UILabel>().text = m_belongsTo.nickname;

			// The atlas is chosen from globalObject's roleAtlas by the character's atlasIdx. The
			// sprite name is then set inside that atlas.
			m_roleFace.GetComponent<UISprite>().atlas = globalObject.Instance.roleAtlas[value.selCharacterInfo.atlasIdx];
			m_roleFace.GetComponent<UISprite>().spriteName = value.selCharacterInfo.faceSpriteName;
		}
	}

}
