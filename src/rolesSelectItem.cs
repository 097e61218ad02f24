/*
 * One row of the role list: initChildObject caches its labels, face, level bar and seven potential
 * icons, and the info setter fills them from a characterInfo. selected reads and writes the row's
 * UIToggle.
 */
using UnityEngine;
using System;

[AddComponentMenu("Investor Wars/Lobby/rolesSelectItems")]
public class rolesSelectItem : MonoBehaviour {
	// objs
	private UIToggle		m_toggle;
	private UILabel			m_LabName;				// role name
	private UILabel			m_LabLevel;				// level 
	private UISprite		m_imagFace;				// the face sprite img
	private UISprite		m_percentBarFront;		// percent bar front 
	
	private characterInfo	m_characterInfo;
	private GameObject[]	m_potentialItem;
	
	
	// functions
	public	void		initChildObject(){
		m_toggle    		= base.gameObject.GetComponent<UIToggle>();
		m_LabName			= base.transform.FindChild("name").GetComponent<UILabel>();
		m_LabLevel			= base.transform.FindChild("level").GetComponent<UILabel>();
		m_imagFace			= base.transform.FindChild("face").GetComponent<UISprite> ();
		m_percentBarFront	= base.transform.FindChild("percentBar/front").GetComponent<UISprite> ();
		
		// Exactly seven icon slots, item1 to item7, all hidden until info is set.
		m_potentialItem = new GameObject[7];
		for (int i = 0; i < m_potentialItem.Length; ++i) {
			m_potentialItem[i] = base.transform.FindChild("potentialGrid/item" + (i + 1).ToString()).gameObject;
			NGUITools.SetActive(m_potentialItem[i], false);
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public bool		selected{
		get{
			return m_toggle.value;
		}
		
		set{
			m_toggle.value = value;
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
			
			m_LabName.text			= m_characterInfo.roleName;
			m_LabLevel.text			= "LV " + m_characterInfo.lv.ToString();
			
			m_imagFace.atlas		= globalObject.Instance.roleAtlas[m_characterInfo.atlasIdx];
			m_imagFace.spriteName	= m_characterInfo.faceSpriteName;
			
			// Shows one icon per potential, up to seven; slots past potentialList.Count are
			// hidden.
			for( int i = 0 ; i < m_potentialItem.Length ; ++i){
				if(i < m_characterInfo.potentialList.Count){
					NGUITools.SetActive(m_potentialItem[i], true);
					m_potentialItem[i].GetComponent<UISprite>().spriteName = characterInfo.potentialIcon[m_characterInfo.potentialList[i]];
				}else{
					NGUITools.SetActive(m_potentialItem[i], false);
				}
			}
			
			int tmpWidth			= 0;
			
			// Bar width is progress through the current level scaled to 250: with levelsNeedExp
			// 100 at lv-1, 300 at lv and 200 exp, (250*100)/200 gives 125. It is only computed for
			// levels below 8 with exp above 0.
			if (globalObject.Instance.plInfo.characterExpList [m_characterInfo.idx] > 0 && m_characterInfo.lv < 8) {
				tmpWidth = (int)( (250 * ( globalObject.Instance.plInfo.characterExpList [m_characterInfo.idx] - characterInfo.levelsNeedExp[m_characterInfo.lv-1])) / ( characterInfo.levelsNeedExp[m_characterInfo.lv] - characterInfo.levelsNeedExp[m_characterInfo.lv-1] ) );
				m_percentBarFront.width = tmpWidth;
			
			}
			
			
			// A zero width hides the bar; when no width is computed, the sprite keeps its previous
			// width.
			if(tmpWidth > 0){
				NGUITools.SetActive( m_percentBarFront.gameObject , true);
			}else{
				NGUITools.SetActive( m_percentBarFront.gameObject , false);
			}
			
			
		}
	}
}
