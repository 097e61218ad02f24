/*
 * Shows one trick card in a toggle list. initChildObject must run before the cardInfo setter,
 * which fills in the sprite, title and new badge from the card. onToggleValueChange reports the
 * selected card through OnCardSelect and clears its new flag.
 */
using UnityEngine;

// Available Path: "Investor Wars/Lobby/listCard"
[AddComponentMenu("Investor Wars/Lobby/listCard")]
public class listCard : MonoBehaviour
{
	// 엔진상에서 연결되는 오브젝트들
	GameObject      m_stateNew = null;

	UISprite m_cardImage = null;
	UILabel m_cardName = null;

	// 코드상에서 연결되는 오브젝트들
	public VoidDelegate OnCardSelect;
	// 내부 자료들.
	trickCardInfo m_cardInfo;

	public void initChildObject() // called in lvListWgShop script.
	{
		m_stateNew = transform.FindChild("stateNew").gameObject;
		m_cardImage = gameObject.GetComponent<UISprite>();
		m_cardName = transform.FindChild("cardname").GetComponent<UILabel>();
		NGUITools.SetActive(m_stateNew, false);
	}

	/**
	* Use this for initialization.
	*/
	void Start ()
	{
	}
	
	/**
	* Update is called once per frame
	*/
	void Update ()
	{
	}

	public void onToggleValueChange()
	{
		// Only a change to selected does anything; a deselection is ignored.
		if (GetComponent<UIToggle>().value == true)
		{
			if (OnCardSelect != null) OnCardSelect(m_cardInfo);

			if (m_cardInfo.isNewUnlock == true)
			{
				m_cardInfo.isNewUnlock = false;
				NGUITools.SetActive(m_stateNew, m_cardInfo.isNewUnlock);
			}
		}
	}

	public trickCardInfo cardInfo
	{
		get { return m_cardInfo;  }
		set 
		{
			m_cardInfo = value;
			// The sprite name is built from serNum; for example, serNum 7 gives trickcard_7.
			m_cardImage.spriteName = "trickcard_" + m_cardInfo.serNum.ToString();		
			m_cardName.text = m_cardInfo.title;
			NGUITools.SetActive(m_stateNew, m_cardInfo.isNewUnlock);
		}
	}

	public delegate void VoidDelegate(trickCardInfo tcardInfo);
	
}
