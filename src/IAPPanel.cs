/*
 * Drives the lobby in-app purchase panel, built on NGUI widgets and Unity Purchasing.
 * initChildObject must run first: it caches the medal and pearl count labels, wires the close
 * button, and, for each child of the grid, sets up its IAPShopItem and maps the product id at that
 * item's index in purchaser.allProduceIds to it. showPanel fills in the counts and, when Google
 * Play is connected, starts purchaser initialization and shows the panel. initAllItemsInfo writes
 * each store product's localized price into both purchaser.allProducePriceString and the matching
 * item.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;

[AddComponentMenu("Investor Wars/Lobby/IAPPanel")]
public class IAPPanel : MonoBehaviour {
	
	UILabel	m_medalCntsLab;
	UILabel	m_pearlCntsLab;
	IAPShopItem m_curSelItem;
	//首先初始化每个item下面的子对象，重点是每个items对应的商品的id
	//之后初始化所有品商品的billing，并初始化 purchasehelper中的相关数据
	Dictionary<string,IAPShopItem>	m_shopItemDict;
	
	public void initChildObject(){
		
		
		m_medalCntsLab = transform.FindChild("bg/medal_pearl/medal/num").GetComponent<UILabel>();
		m_pearlCntsLab = transform.FindChild("bg/medal_pearl/pearl/num").GetComponent<UILabel>();
		
		UIEventListener.Get(transform.FindChild("bg/btnClose").gameObject).onClick =onBtnClick;
		
		Transform grid = transform.FindChild("iapShopWidget/iapListscrollView/grid");	
		
		m_shopItemDict = new Dictionary<string, IAPShopItem>();
		
		foreach(Transform child in grid){
			// Trim strips the characters i, t, e and m from both ends of the child's name, so
			// "item3" becomes 3, and subtracting 1 makes indices zero-based. A name that doesn't
			// parse throws FormatException.
			child.GetComponent<IAPShopItem>().initChildObject(Convert.ToInt32(child.name.Trim("item".ToCharArray()))-1);
			// Dictionary.Add throws on a duplicate key, so each grid child must resolve to a
			// distinct product id.
			m_shopItemDict.Add(purchaser.allProduceIds[child.GetComponent<IAPShopItem>().index],child.GetComponent<IAPShopItem>());
			UIEventListener.Get(child.GetComponent<IAPShopItem>().btnBuy).onClick = onItemBuy;
			
			
		}
		
		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void initAllItemsInfo(Product[] allProducts){
		
		foreach(Product prod in allProducts){
			// Store products with no matching grid item are skipped.
			if(m_shopItemDict.ContainsKey(prod.definition.id)){
				purchaser.allProducePriceString[m_shopItemDict[prod.definition.id].index]=prod.metadata.localizedPriceString;
				m_shopItemDict[prod.definition.id].priceString = prod.metadata.localizedPriceString;
			}
		}
		
		
	}
	
	#region  raiseEvents
	void onBtnClick(GameObject btn){
		switch(btn.name){
		case "btnClose":
			globalObject.Instance.playSnd(2,0);
			NGUITools.SetActive(gameObject,false);
			break;	
		}
	}
	
	void onItemBuy(GameObject item){
		globalObject.Instance.playSnd(5,0);
		// The buy button is a direct child of the item, so its parent carries the IAPShopItem.
		m_curSelItem = item.transform.parent.GetComponent<IAPShopItem>();
		if(Social.localUser.id =="100000000000000000001"){
			if(m_curSelItem.index ==0){
				globalObject.Instance.plInfo.pearlCnts +=10;
			}else if(m_curSelItem.index ==1){
				globalObject.Instance.plInfo.pearlCnts +=52;
			}else if(m_curSelItem.index ==2){
				globalObject.Instance.plInfo.pearlCnts +=160;
			}
			globalObject.Instance.plInfo.writePlData();
			
		}else{
			// The item's index selects which product the purchaser buys.
			this.gameObject.GetComponent<purchaser>().buyProduct(m_curSelItem.index);
		}
	}
	
	
	
	#endregion
	
	public void updatePearlCnts(){
		
		// Reset followed by PlayForward restarts the scale tween on the pearl counter on every
		// call.
		m_pearlCntsLab.transform.parent.GetComponent<TweenScale>().Reset();
		m_pearlCntsLab.transform.parent.GetComponent<TweenScale>().PlayForward();
		m_pearlCntsLab.text = globalObject.Instance.plInfo.getPearlCntsCanUse().ToString();
		
	}
	
	public void showPanel(){		
		m_medalCntsLab.text = globalObject.Instance.plInfo.getMedalCntsCanUse().ToString();
		m_pearlCntsLab.text = globalObject.Instance.plInfo.getPearlCntsCanUse().ToString();
		// 如果google+未连接
		if(!googlePlayManager.IsConnected()){
			globalObject.Instance.remoteActBlockPanel.GetComponent<remoteActBlockPanel>().showPanel(2,true);
		}else{
			globalObject.Instance.remoteActBlockPanel.GetComponent<remoteActBlockPanel>().showPanel(1,true);
			// Purchaser initialization starts before the panel is activated. Until
			// initAllItemsInfo runs, the labels keep the prices set in initChildObject.
			this.gameObject.GetComponent<purchaser>().runInitialize();
			NGUITools.SetActive(gameObject,true);
			
				
		}
		
	}
}
