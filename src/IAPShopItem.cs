/*
 * Holds one shop entry's index, buy button and price label. initChildObject must be called before
 * btnBuy, index or priceString are used, because it caches the children and seeds the label from
 * purchaser.allProducePriceString at that index.
 */
using UnityEngine;
[AddComponentMenu("Investor Wars/Lobby/IAPShopItem")]
public class IAPShopItem : MonoBehaviour {
	
	GameObject	m_btnBuy;
	UILabel		m_priceLab;
	int 		m_index;
	
	public void initChildObject(int idx){
		m_index = idx;
		m_priceLab = transform.FindChild("priceFrm/num").GetComponent<UILabel>();
		m_priceLab.text = purchaser.allProducePriceString[idx];
		m_btnBuy = transform.FindChild("btnbuy").gameObject;
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void onBtnClick(GameObject btn){
		switch(btn.name){
			case "btnbuy":
				break;
		}
	}
	
	public GameObject btnBuy{
		get{return m_btnBuy;}	
	}
	
	public string	priceString{
		set{
			m_priceLab.text = value;
		}	
	}
	
	public int index{
		get{return m_index;}	
	}
	
}
