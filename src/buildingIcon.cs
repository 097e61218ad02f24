/*
 * Drives one icon in a building list. initChildObject caches its child widgets and hooks press and
 * click, after which setting bdInfo names the object and fills price, skill points and profit from
 * level 0. A click is forwarded to onBuildingListIconClick, while a press held for 0.6 s lets
 * Update open the building detail panel through mainGameLogic. The other setters toggle limit
 * text, ban mark, owned-count mask, new mark and selection; setLitmited and setEnabled both write
 * the background alpha, so the later call wins.
 */
using UnityEngine;
#pragma warning disable 618

[AddComponentMenu("Investor Wars/global/ui/buildingIcon")]
public class buildingIcon : MonoBehaviour 
{
	public delegate void VoidDelegate(GameObject obj);
	
	private UILabel			m_labCost;			//building price
	private UILabel			m_labProfit;
	private UILabel			m_labSkillPt;
	
	private UILabel			m_sameBuildingCnts;
	private UIToggle		m_toggle;
	private GameObject		m_limit;
	private GameObject		m_mask;
	private GameObject		m_markBan;
	private GameObject		m_markNew;
	
	private buildingInfo	m_buildinInfo;
	/// <summary>
	/// Time.time at which a held press opens the detail panel; 0 means no press is pending.
	/// </summary>
	private float			m_pressTimer;
	private bool			m_isEnable;
	private bool			m_isNewGet;
	
	public VoidDelegate onBuildingListIconClick;
	
	/// <summary>
	/// Must run before bdInfo is set, since that setter writes the labels cached here; it leaves
	/// the icon enabled with the profit label and new mark hidden.
	/// </summary>
	public void initChildObject()
	{
		globalObject.addUIEventListenerOnPress(gameObject,onPress);
		globalObject.addUIEventListenerOnClick(gameObject,onClick);
		
		m_labCost 				= transform.FindChild("labCost").GetComponent<UILabel>();
		m_labProfit 			= transform.FindChild("labProfit").GetComponent<UILabel>();
		m_labSkillPt 			= transform.FindChild("labSkillPt").GetComponent<UILabel>();

		m_sameBuildingCnts		= transform.FindChild("sameCnts").GetComponent<UILabel>();
		m_toggle				= transform.GetComponent<UIToggle>();
		m_limit					= transform.FindChild("labLimit").gameObject;
		m_mask					= transform.FindChild("mask").gameObject;
		m_markBan				= transform.FindChild("markBan").gameObject;
		m_markNew				= transform.FindChild("stateNew").gameObject;
		NGUITools.SetActive(m_markNew,false);
		NGUITools.SetActive(m_labProfit.gameObject,false);
		setEnabled();
	}
	
	void Update () 
	{
		// Fires once per press: the timer is zeroed first, and releasing before 0.6 s zeroes it so
		// no detail opens.
		if(	m_pressTimer != 0 && Time.time > m_pressTimer )
		{
			m_pressTimer = 0;
			//show building detail
			if( globalObject.Instance.mainGameLogic != null )
			{
				globalObject.Instance.mainGameLogic.showBuildingDetailWgByInfo(true,m_buildinInfo);
			}
		}
	}
	
	private void onClick(GameObject obj)
	{
		if(onBuildingListIconClick != null)
		{
			onBuildingListIconClick(obj);
		}
	}
	
	private void onPress(GameObject obj, bool isPressed)
	{
		if (isPressed)
		{
			m_pressTimer 						= Time.time+0.6f;
		}
		else
		{
			m_pressTimer						= 0;
		}
	}
	
	/// <summary>
	/// Enabled shows profit and hides the limit text at full alpha; disabled with text hides profit
	/// and shows the text at half alpha; disabled with an empty string changes nothing.
	/// </summary>
	public void setLitmited( bool isEnable=true ,string limitStr="")
	{
		if(isEnable)
		{
			NGUITools.SetActive(m_labProfit.gameObject,true);
			NGUITools.SetActive(m_limit,false);
			transform.FindChild("bgF").GetComponent<UISprite>().color	= new Color(1.0f,1.0f,1.0f,1.0f);
		}
		else if( limitStr.Length > 0 )
		{
			NGUITools.SetActive(m_labProfit.gameObject,false);
			
			m_limit.GetComponent<UILabel>().text						= limitStr;
			transform.FindChild("bgF").GetComponent<UISprite>().color	= new Color(1.0f,1.0f,1.0f,0.5f);
			NGUITools.SetActive(m_limit,true);
		}
	}
	
	public void setEnabled(bool isEnable=true)
	{
		// Stored for isEnable; disabling shows the ban mark over a half-alpha background.
		m_isEnable	= isEnable;
		if( isEnable )
		{
			NGUITools.SetActive(m_markBan,false);
			transform.FindChild("bgF").GetComponent<UISprite>().color	= new Color(1.0f,1.0f,1.0f,1.0f);
		}
		else
		{
			NGUITools.SetActive(m_markBan,true);
			transform.FindChild("bgF").GetComponent<UISprite>().color	= new Color(1.0f,1.0f,1.0f,0.5f);
		}
	}
	
	//getter setter-------------------------------------------
	public buildingInfo	bdInfo
	{
		get
		{
			return	m_buildinInfo;
		}
		set
		{
			m_buildinInfo					= value;
			// The object name encodes the type's integer and the icon name, so type 2 with icon
			// "abc" becomes "icon_2_abc".
			name							= "icon_"+(int)m_buildinInfo.type+"_"+m_buildinInfo.icon;
			transform.FindChild("bgF").GetComponent<UISprite>().spriteName	= m_buildinInfo.icon;
			m_labCost.text					= m_buildinInfo.cost[0].ToString();
			m_labSkillPt.text				= m_buildinInfo.skillPts[0].ToString();
			m_labProfit.text				= m_buildinInfo.profit[0].ToString()+"%";
		}
	}
	
	public bool	showinfo
	{
		set
		{
			NGUITools.SetActive(m_labCost.gameObject,value);
			NGUITools.SetActive(m_labSkillPt.gameObject,value);
			NGUITools.SetActive(m_labProfit.gameObject,value);
		}
	}
	
	public bool isOwnSameBuilding
	{
		set
		{
			// True only shows the mask; false also hides the count label through sameBuildingCnts.
			if( value )
			{
				NGUITools.SetActive(m_mask,true);
			}
			else
			{
				sameBuildingCnts = 0;
				NGUITools.SetActive(m_mask,false);
			}
		}
	}
	
	public int sameBuildingCnts
	{
		set
		{
			// Zero hides the count; any other value shows it, e.g. 3 as "x3".
			if( value == 0 )
			{
				NGUITools.SetActive(m_sameBuildingCnts.gameObject,false);
			}
			else
			{
				m_sameBuildingCnts.text		= "x"+value.ToString();
				NGUITools.SetActive(m_sameBuildingCnts.gameObject,true);
			}
		}
	}
	
	public bool isEnable
	{
		get
		{
			return m_isEnable;
		}
	}
	
	public bool	selected
	{
		get{ return m_toggle.value; }
		set{ m_toggle.value	= value; }
	}

	public bool isNewGet
	{
		get
		{
			return m_isNewGet;
		}
		set
		{
			m_isNewGet	= value;
			NGUITools.SetActive(m_markNew,m_isNewGet);
		}
	}
}
