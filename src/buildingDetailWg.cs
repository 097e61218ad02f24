/*
 * Drives the building detail panel. initWg caches its NGUI widgets, hooks listeners and measures
 * where the 3D preview placeholder sits on screen. showWidgetByInfo then fills the panel from
 * static buildingInfo data, and showWidgetByBuilding fills it from a live buildingCtrl, adding
 * profit and spend changes, combo highlights, buff icons and total earnings. Both show paths swap
 * a freshly textured clone into the preview container and aim the detail camera at the measured
 * rect. Pressing a buff icon arms a timer that Update turns into a description popup through
 * mainGameLogic.
 */
using UnityEngine;
using System;

[AddComponentMenu("Investor Wars/global/ui/buildingDetailWg")]
public class buildingDetailWg : MonoBehaviour
{
	/// <summary>
	/// Holds the 3D preview: its "buindingContainer" child receives the building clone and its
	/// "bdDetailCamera" child renders it; it is shown and hidden together with this panel.
	/// </summary>
	public GameObject building3DShowObj;
	
	private UILabel	m_labName;
	private UILabel	m_labCost;
	private UILabel	m_labIncome;
	private UILabel	m_labSpend;
	private UILabel	m_labSkillpt;
	private UILabel m_earnTotal;
	
	private UILabel	m_buf1;
	private UILabel m_buf2;
	private UILabel m_buf3;
	
	private UISprite m_typeIcon;
	private UILabel	m_labType;
	private UILabel	m_labDesc;
	
	/// <summary>
	/// Six combo labels, combo1 to combo6; each profit combo flag owns one slot in bit order and is
	/// lit or greyed rather than hidden.
	/// </summary>
	private UILabel[] 	m_combo;
	/// <summary>
	/// Nine buff icon slots, icon1 to icon9; slot i shows entry i of the current building's
	/// buffIconSnoArrList, and the digit in each name is parsed back to that index on press.
	/// </summary>
	private UISprite[] 	m_effectIcon;
	/// <summary>
	/// Viewport rect for the detail camera; initWg replaces this default with the measured
	/// placeholder bounds.
	/// </summary>
	private Rect		m_bdShowCameraVpRect = new Rect(0.05f,0.6f,0.116f,0.22f);
	/// <summary>
	/// The building shown by showWidgetByBuilding; onIconPress reads its buff list, so it must be
	/// set whenever buff icons are visible.
	/// </summary>
	private buildingCtrl m_curBdCtrl;
	
	/// <summary>
	/// Time.time at which the pending description should open; 0 means nothing is pending.
	/// </summary>
	private float 		m_showDescTimer;
	/// <summary>
	/// Title, description and remaining-rounds text captured on press and shown by Update once the
	/// timer fires.
	/// </summary>
	private string		m_curTitle;
	private string		m_curDesc;
	private string		m_curLeftRnds;

	/// <summary>
	/// Must run once before either show method, since every cached reference is null until then;
	/// each lookup chain throws if a child along its path is missing.
	/// </summary>
	public void initWg()
	{
		m_labName	= transform.FindChild("bg").FindChild("infoLabels").FindChild("name").GetComponent<UILabel>();
		m_labCost	= transform.FindChild("bg").FindChild("infoLabels").FindChild("cost").GetComponent<UILabel>();
		m_labIncome	= transform.FindChild("bg").FindChild("infoLabels").FindChild("income").GetComponent<UILabel>();
		m_labSpend	= transform.FindChild("bg").FindChild("infoLabels").FindChild("spend").GetComponent<UILabel>();
		m_labSkillpt= transform.FindChild("bg").FindChild("infoLabels").FindChild("skillPt").GetComponent<UILabel>();
		m_earnTotal	= transform.FindChild("bg").FindChild("earnTotal").FindChild("num").GetComponent<UILabel>();

		m_typeIcon = transform.FindChild("bg").FindChild("infoLabels").FindChild("type").FindChild("icon").GetComponent<UISprite>();
		m_labType	= transform.FindChild("bg").FindChild("infoLabels").FindChild("type").GetComponent<UILabel>();
		m_labDesc	= transform.FindChild("bg").FindChild("desc").FindChild("Label").GetComponent<UILabel>();
		
		m_combo		= new UILabel[6];
		for(int i=0 ; i<m_combo.Length ; ++i)
		{
			m_combo[i] 	= transform.FindChild("bg").FindChild("comboGrps").FindChild("combo"+(i+1)).GetComponent<UILabel>();
		}
		
		m_effectIcon= new UISprite[9];
		for(int i=0 ; i<m_effectIcon.Length ; ++i)
		{
			m_effectIcon[i] 	= transform.FindChild("bg").FindChild("effectGrps").FindChild("grid").FindChild("icon"+(i+1)).GetComponent<UISprite>();
			// Each icon reports press and release to onIconPress and starts hidden until a
			// building with buffs is shown.
			globalObject.addUIEventListenerOnPress(m_effectIcon[i].gameObject,onIconPress);
			NGUITools.SetActive(m_effectIcon[i].gameObject,false);
		}
		
		globalObject.addUIEventListenerOnClick(transform.FindChild("bg").FindChild("btnCancel").gameObject,onBtnClick);

		//calc building rect using UIAnchor setting
		Transform tfBdShow = transform.FindChild("bg").FindChild("3dBuilding");
		Vector3	vLtCrn	= Vector3.zero;
		// NGUI worldCorners run bottom-left, top-left, top-right, bottom-right, so corners 0 and 2
		// give the placeholder's lower-left and upper-right; only x and y are copied, leaving z at
		// 0 before converting to viewport space.
		vLtCrn[0]	= tfBdShow.GetComponent<UISprite>().worldCorners[0][0];
		vLtCrn[1]	= tfBdShow.GetComponent<UISprite>().worldCorners[0][1];
		vLtCrn		= globalObject.uiCamera.WorldToViewportPoint(vLtCrn);
		Vector3	vRbCrn	= Vector3.zero;
		vRbCrn[0]	= tfBdShow.GetComponent<UISprite>().worldCorners[2][0];
		vRbCrn[1]	= tfBdShow.GetComponent<UISprite>().worldCorners[2][1];
		vRbCrn		= globalObject.uiCamera.WorldToViewportPoint(vRbCrn);
		// Viewport coordinates start at the lower left, so the rect is origin plus size: corners
		// at (0.05,0.6) and (0.166,0.82) give (0.05,0.6,0.116,0.22), which lines the 3D camera up
		// over the sprite.
		m_bdShowCameraVpRect	= new Rect(vLtCrn.x,vLtCrn.y,vRbCrn.x-vLtCrn.x,vRbCrn.y-vLtCrn.y);
		
		m_buf1 			= transform.FindChild("bg").FindChild("infoLabels").FindChild("bufGrps").FindChild("buf1").GetComponent<UILabel>();
		m_buf2 			= transform.FindChild("bg").FindChild("infoLabels").FindChild("bufGrps").FindChild("buf2").GetComponent<UILabel>();
		m_buf3 			= transform.FindChild("bg").FindChild("infoLabels").FindChild("bufGrps").FindChild("buf3").GetComponent<UILabel>();
	}
	void Start () 
	{

	}
	
	void Update () 
	{
		// Fires once per press: the timer is zeroed before showing, and a release before it fires
		// zeroes it first, so a tap shorter than 0.1 s opens nothing.
		if( m_showDescTimer !=0 && Time.time > m_showDescTimer )
		{
			m_showDescTimer	= 0;
			if( globalObject.Instance.mainGameLogic != null )
			{
				globalObject.Instance.mainGameLogic.showCardDesc(true,m_curTitle,m_curDesc,STR_POS.CENTER,m_curLeftRnds);
			}
		}
	}

	private void onIconPress(GameObject icon,bool isPress)
	{
		// Release closes any open description and cancels a pending one.
		if( !isPress )
		{
			if( globalObject.Instance.mainGameLogic != null )
			{
				globalObject.Instance.mainGameLogic.showCardDesc(false,string.Empty,string.Empty,0,string.Empty);
			}
			m_showDescTimer	= 0;
		}
		else
		{
			// TrimStart removes any leading characters from the set i, c, o, n, so "icon3" becomes
			// "3" and index 2; the index must lie within m_curBdCtrl's buff list, which holds
			// while only icons filled by showWidgetByBuilding are visible.
			int idx		= Convert.ToInt32(icon.name.TrimStart("icon".ToCharArray()))-1;
			// Exact type comparison, so a subclass of destinyInfo or trickCardInfo matches neither
			// branch and the previously captured title and description are reused.
			if( m_curBdCtrl.buffIconSnoArrList[idx].GetType() == typeof(destinyInfo) )
			{
				destinyInfo dif	= m_curBdCtrl.buffIconSnoArrList[idx] as destinyInfo;
				m_curTitle		= dif.title;
				m_curDesc		= dif.desc;
				// An effectRnds of 99999 shows no rounds text; a positive value is shown as the
				// rounds left in brackets, and zero or less also shows none.
				if( dif.effectRnds == 99999 )
				{
					m_curLeftRnds	= string.Empty;
				}
				else if( dif.effectRnds > 0  )
				{
					m_curLeftRnds	= "[剩餘"+dif.effectRnds.ToString()+"回合]";
				}
				else
				{
					m_curLeftRnds	= string.Empty;
				}
			}
			else if( m_curBdCtrl.buffIconSnoArrList[idx].GetType() == typeof(trickCardInfo) )
			{
				trickCardInfo tcif	= m_curBdCtrl.buffIconSnoArrList[idx] as trickCardInfo;
				m_curTitle		= tcif.title;
				m_curDesc		= tcif.desc;
				if( tcif.effectRnds == 99999 )
				{
					m_curLeftRnds	= string.Empty;
				}
				else if( tcif.effectRnds > 0  )
				{
					m_curLeftRnds	= "[剩餘"+tcif.effectRnds.ToString()+"回合]";
				}
				else
				{
					m_curLeftRnds	= string.Empty;
				}
			}
			// Delay of 0.1 s before Update opens the description.
			m_showDescTimer	= Time.time+0.1f;
		}
	}
	
	private void onBtnClick(GameObject btn)
	{
		switch(btn.name)
		{
		case "btnCancel":
			globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL);
			// With a mainGameLogic present, closing is routed through it; otherwise the panel and
			// 3D preview are hidden directly.
			if( globalObject.Instance.mainGameLogic != null )
			{
				globalObject.Instance.mainGameLogic.showBuildingDetailWgByInfo(false,null);
			}
			else
			{
				NGUITools.SetActive(this.gameObject,false);
				NGUITools.SetActive(building3DShowObj,false);
			}
			break;
		}
	}
	
	/// <summary>
	/// Fills the panel from static data, always using level 0 values; bdif must be non-null when
	/// visible is true. It leaves m_curBdCtrl untouched and hides the earnings group and buff
	/// labels.
	/// </summary>
	public void showWidgetByInfo(bool visible=true,buildingInfo bdif=null)
	{
		NGUITools.SetActive(this.gameObject,visible);
		NGUITools.SetActive(building3DShowObj,visible);
		if( visible )
		{
			// Combos are reset to grey and buff icons hidden first so nothing from a previously
			// shown building remains.
			clearCombo();
			clearBuffIcon();
			
			Transform bdContainer	= building3DShowObj.transform.FindChild("buindingContainer");
			//remove old building
			if( bdContainer.childCount > 0 )
			{
				// Only the first child is destroyed, so the container is expected to hold at most
				// one preview building.
				Transform old	= bdContainer.GetChild(0);
				NGUITools.Destroy(old.gameObject);
			}
			//adding new building to show
			GameObject clone	= NGUITools.AddChild(bdContainer.gameObject,buildingTextures.getBuildingTemplate());
			buildingTextures.setBuildMeshTexture(clone,bdif.modal);
			clone.SetActive(true);
			
			// The rect comes from initWg's measurement, so the preview lands on the placeholder
			// only after initWg has run.
			building3DShowObj.transform.FindChild("bdDetailCamera").GetComponent<Camera>().rect	= m_bdShowCameraVpRect;
			building3DShowObj.transform.FindChild("bdDetailCamera").GetComponent<Camera>().enabled = true;
			
			NGUITools.SetActive(m_buf1.gameObject,false);
			NGUITools.SetActive(m_buf2.gameObject,false);
			NGUITools.SetActive(m_buf3.gameObject,false);
			
			m_labName.text 			= bdif.name;
			setBuildingType(bdif.type);
			m_labCost.text 			= "價值     "+bdif.cost[0];
			m_labIncome.text 		= "收益     "+bdif.profit[0]+"%";
			m_labSpend.text 		= "月負擔  "+bdif.spend[0];
			m_labSkillpt.text 		= "技術點  "+bdif.skillPts[0];
			m_labDesc.text 			= bdif.desc;
			NGUITools.SetActive(m_earnTotal.transform.parent.gameObject,false);
		}
	}
	
	/// <summary>
	/// Fills the panel from a live building: cost and base spend follow curLevel, skill points use
	/// level 0, and income and spend show modified values with change arrows. Hiding clears
	/// m_curBdCtrl.
	/// </summary>
	public void showWidgetByBuilding(bool visible=true,buildingCtrl bdCtrl=null)
	{
		NGUITools.SetActive(this.gameObject,visible);
		NGUITools.SetActive(building3DShowObj,visible);
		if( visible )
		{
			clearCombo();
			clearBuffIcon();
			
			Transform bdContainer	= building3DShowObj.transform.FindChild("buindingContainer");
			//remove old building
			if( bdContainer.childCount > 0 )
			{
				Transform old	= bdContainer.GetChild(0);
				NGUITools.Destroy(old.gameObject);
			}
			//adding new building to show
			GameObject clone	= NGUITools.AddChild(bdContainer.gameObject,buildingTextures.getBuildingTemplate());
			buildingTextures.setBuildMeshTexture(clone,bdCtrl.info.modal);
			clone.SetActive(true);
			
			building3DShowObj.transform.FindChild("bdDetailCamera").GetComponent<Camera>().rect	= m_bdShowCameraVpRect;
			building3DShowObj.transform.FindChild("bdDetailCamera").GetComponent<Camera>().enabled = true;
			
			m_curBdCtrl				= bdCtrl;
			
			m_labName.text 			= bdCtrl.nameShowOut;
			setBuildingType(bdCtrl.info.type);
			m_labCost.text 			= "價值     "+bdCtrl.info.cost[bdCtrl.curLevel];
			m_labSkillpt.text 		= "技術點  "+bdCtrl.info.skillPts[0];
			m_labDesc.text			= bdCtrl.info.desc;
			
			NGUITools.SetActive(m_buf1.gameObject,false);
			// When profit is modified, buf2 shows the difference with an arrow and the income
			// label wraps profitFinal in a matching NGUI colour tag: base 10 and final 15 give
			// "↑5%" in cyan and income 15%, while final 7 gives "↓3%" in red.
			if( bdCtrl.baseProfit != bdCtrl.profitFinal )
			{
				if( bdCtrl.profitFinal > bdCtrl.baseProfit )
				{
					m_buf2.text 				= "↑"+(bdCtrl.profitFinal-bdCtrl.baseProfit)+"%";
					m_buf2.color				= Color.cyan;
					
					m_labIncome.text 		= "收益     [00ffff]"+bdCtrl.profitFinal+"%[-]";
				}
				else
				{
					m_buf2.text 				= "↓"+Mathf.Abs(bdCtrl.profitFinal-bdCtrl.baseProfit)+"%";
					m_buf2.color				= Color.red;
					
					m_labIncome.text 		= "收益     [ff0000]"+bdCtrl.profitFinal+"%[-]";
				}
				NGUITools.SetActive(m_buf2.gameObject,true);
			}
			else
			{
				m_labIncome.text 		= "收益     "+bdCtrl.baseProfit+"%";
				NGUITools.SetActive(m_buf2.gameObject,false);
			}
			
			// A positive spendDown means lower monthly spend and shows cyan with a down arrow, a
			// negative one red with an up arrow; both show bdCtrl.spend, whereas with no change
			// the label falls back to the info table value for curLevel.
			if( bdCtrl.spendDown	!= 0 )
			{
				if( bdCtrl.spendDown > 0 )
				{
					m_buf3.text 				= "↓"+bdCtrl.spendDown;
					m_buf3.color				= Color.cyan;
					m_labSpend.text 			= "月負擔  [00ffff]"+bdCtrl.spend+"[-]";
				}
				else
				{
					m_buf3.text 				= "↑"+Mathf.Abs(bdCtrl.spendDown);
					m_buf3.color				= Color.red;
					m_labSpend.text 			= "月負擔  [ff0000]"+bdCtrl.spend+"[-]";
				}
				NGUITools.SetActive(m_buf3.gameObject,true);
			}
			else
			{
				m_labSpend.text 		= "月負擔  "+bdCtrl.info.spend[bdCtrl.curLevel];
				NGUITools.SetActive(m_buf3.gameObject,false);
			}
			
			// Flags are walked as single bits from FLAG_1BD_20 up to and including FLAG_MAX,
			// doubling each pass; comboIdx advances for every bit, set or not, so each flag keeps
			// the same label and unset ones keep clearCombo's grey.
			int comboIdx	= 0;
			for( int i=(int)PROFIT_COMBO_FLAG.FLAG_1BD_20 ; i<=(int)PROFIT_COMBO_FLAG.FLAG_MAX ; i<<=1 )
			{
				if( bdCtrl.isHaveProfitComboFlags((PROFIT_COMBO_FLAG)i) )
				{
					// Monopoly and oligopoly get a red scheme; every other set flag gets the blue
					// one.
					if( i == (int)PROFIT_COMBO_FLAG.FLAG_MONOPOLY || i == (int)PROFIT_COMBO_FLAG.FLAG_OLIGOPOLY )
					{
						m_combo[comboIdx].effectColor 		= new Color32(255,0,0,255);
						m_combo[comboIdx].gradientBottom 	= Color.white;
						m_combo[comboIdx].gradientTop 		= new Color32(255,96,96,255) ;
						m_combo[comboIdx].color				= Color.white;
					}
					else
					{
						m_combo[comboIdx].effectColor 		= new  Color32(0,128,255,255);
						m_combo[comboIdx].gradientBottom 	= Color.white;
						m_combo[comboIdx].gradientTop 		= new  Color32(0,255,255,255);
						m_combo[comboIdx].color				= Color.white;
					}
				}
				++comboIdx;
			}
			
			//predominant combo
			if( bdCtrl.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_PREDOMINANT) )
			{
				m_combo[4].effectColor 		= new  Color32(0,128,255,255);
				m_combo[4].gradientBottom 	= Color.white;
				m_combo[4].gradientTop 		= new  Color32(0,255,255,255);
				m_combo[4].color			= Color.white;
			}
			
			// Shows buff entries in list order in the nine slots; an entry that is not exactly
			// destinyInfo is cast as trickCardInfo for its icon name, and slots past the list
			// length are hidden.
			for(int i=0 ; i<m_effectIcon.Length ; ++i)
			{
				if( i < bdCtrl.buffIconSnoArrList.Count )
				{
					if( bdCtrl.buffIconSnoArrList[i].GetType() == typeof(destinyInfo) )
					{
						m_effectIcon[i].spriteName	= (bdCtrl.buffIconSnoArrList[i] as destinyInfo).bufIconName;
					}
					else
					{
						m_effectIcon[i].spriteName	= (bdCtrl.buffIconSnoArrList[i] as trickCardInfo).bufIconName;
					}
					NGUITools.SetActive(m_effectIcon[i].gameObject,true);
				}
				else
				{
					NGUITools.SetActive(m_effectIcon[i].gameObject,false);
				}
			}
			
			NGUITools.SetActive(m_earnTotal.transform.parent.gameObject,true);
			m_earnTotal.text = bdCtrl.totalSummary.ToString();
			
		}
		else
		{
			// Clearing here makes curBdCtrl report null once the panel is hidden through this
			// method.
			m_curBdCtrl		= null;
		}
	}

	/// <summary>
	/// Greys the combo label for each flag bit from FLAG_1BD_20 while below FLAG_MAX, in the same
	/// bit-to-slot order as showWidgetByBuilding, with text at half alpha.
	/// </summary>
	private void clearCombo()
	{
		int comboIdx	= 0;
		for( int i=(int)PROFIT_COMBO_FLAG.FLAG_1BD_20 ; i<(int)PROFIT_COMBO_FLAG.FLAG_MAX ; i<<=1 )
		{
			m_combo[comboIdx].gradientBottom 	= Color.gray;
			m_combo[comboIdx].gradientTop 		= Color.gray;
			m_combo[comboIdx].effectColor 		= new Color32(50,50,50,255);
			m_combo[comboIdx].color				= new Color32(255,255,255,128);
			++comboIdx;
		}

	}
	
	private void clearBuffIcon()
	{
		for(int i=0 ; i<m_effectIcon.Length ; ++i)
		{
			NGUITools.SetActive(m_effectIcon[i].gameObject,false);
		}
	}
	
	/// <summary>
	/// Sets the type text, type icon sprite, and outline and gradient colours of both the type and
	/// name labels; a type not listed leaves them as previously set.
	/// </summary>
	private void setBuildingType(BUILDING_TYPE bdType)
	{
		switch(bdType)
		{
		case BUILDING_TYPE.CATERING:
			m_labType.text 						= "餐飲類";
			m_labType.effectColor 				= new Color32(190,100,17,255);
			m_labType.gradientBottom 			= new Color32(255,255,255,255);
			m_labType.gradientTop 				= new Color32(255,185,0,255);
			
			m_labName.effectColor 				= new Color32(190,100,17,255);
			m_labName.gradientBottom 			= new Color32(255,255,255,255);
			m_labName.gradientTop 				= new Color32(255,185,0,255);
			m_typeIcon.spriteName				= "build_detail_icon_catering";
			break;
			
		case BUILDING_TYPE.SERVICE:
			m_labType.text 						= "服務類";
			m_labType.effectColor 				= new Color32(43,138,190,255);
			m_labType.gradientBottom 			= new Color32(255,255,255,255);
			m_labType.gradientTop 				= new Color32(6,255,255,255);
			
			m_labName.effectColor 				= new Color32(43,138,190,255);
			m_labName.gradientBottom 			= new Color32(255,255,255,255);
			m_labName.gradientTop 				= new Color32(6,255,255,255);
			m_typeIcon.spriteName				= "build_detail_icon_service";
			break;
			
		case BUILDING_TYPE.LOGISTICS:
			m_labType.text 						= "物流類";
			m_labType.effectColor 				= new Color32(128,0,240,255);
			m_labType.gradientBottom 			= new Color32(255,255,255,255);
			m_labType.gradientTop 				= new Color32(228,60,236,255);
			
			m_labName.effectColor 				= new Color32(128,0,240,255);
			m_labName.gradientBottom 			= new Color32(255,255,255,255);
			m_labName.gradientTop 				= new Color32(184,2,240,255);
			m_typeIcon.spriteName				= "build_detail_icon_logistics";
			break;

		case BUILDING_TYPE.PRODUCE:
			m_labType.text 						= "生產類";
			m_labType.effectColor 				= new Color32(0,149,0,255);
			m_labType.gradientBottom 			= new Color32(255,255,255,255);
			m_labType.gradientTop 				= new Color32(120,255,0,255);
			
			m_labName.effectColor 				= new Color32(0,149,0,255);
			m_labName.gradientBottom 			= new Color32(255,255,255,255);
			m_labName.gradientTop 				= new Color32(120,255,0,255);
			m_typeIcon.spriteName				= "build_detail_icon_produce";
			break;
			
		case BUILDING_TYPE.SPEC:
			m_labType.text 						= "不動產類";
			m_labType.effectColor 				= new Color32(50,50,50,255);
			m_labType.gradientBottom 			= new Color32(255,255,255,255);
			m_labType.gradientTop 				= new Color32(162,162,162,255);
			
			m_labName.effectColor 				= new Color32(50,50,50,255);
			m_labName.gradientBottom 			= new Color32(255,255,255,255);
			m_labName.gradientTop 				= new Color32(162,162,162,255);
			m_typeIcon.spriteName				= "build_detail_icon_estate";
			break;
		}
	}

	//getter setter---------------------------
	public buildingCtrl		curBdCtrl
	{
		// The building from the last showWidgetByBuilding call, or null after that method hid the
		// panel.
		get
		{
			return m_curBdCtrl;
		}
	}

}
