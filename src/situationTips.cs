/*
 * Shows short tips in a banner that widens to fit the text, then reveals the text, plays an
 * optional sound and hides after a set time. Text is either placed in a single buffer by
 * setTipText or queued as tipsActiveInfo entries. showTipText takes the queue head when there is
 * one, and otherwise the buffer. The width tween calls onBgSpreadOut, which starts the close
 * timer. Update hides the banner once that time passes and shows the next queued tip, so queued
 * tips play one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Investor Wars/Game/ui/situationTips")]
public class situationTips : MonoBehaviour {
	
	public delegate void VoidDelegate();
	/// <summary>
	/// Called on a click only when isClickHide is on. showTipText clears both, so set them after
	/// showing.
	/// </summary>
	public VoidDelegate onClickDelegate;
	
	private UILabel m_labText;
	/// <summary>
	/// Time.time at which Update hides the banner; 0 means no automatic close.
	/// </summary>
	private float m_closeTimer;
	/// <summary>
	/// Seconds to stay open after the spread finishes; -1 keeps the banner open until it is hidden.
	/// </summary>
	private float m_keepshowTimer;
	/// <summary>
	/// Sound to play when the text appears; 0 means none.
	/// </summary>
	private int m_playSndIdx;
	private string m_tipStringBuf;
	private bool m_isClickHide;
	
	/// <summary>
	/// Queue of pending tips, first in, first out.
	/// </summary>
	private List<tipsActiveInfo> m_allTipsList;
	
	void Start () {
		m_labText = transform.FindChild("labText").GetComponent<UILabel>();
		
		// The tween reports its finish to onBgSpreadOut on this object, which is where the text is
		// revealed and the close timer set.
		GetComponent<TweenWidth>().eventReceiver = gameObject;
		GetComponent<TweenWidth>().callWhenFinished = "onBgSpreadOut";
		
		NGUITools.SetActive(gameObject, false);
		
		m_allTipsList = new List<tipsActiveInfo>();
		
		if(globalObject.Instance.isScale){
			transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
		}
		
		UIEventListener.Get(gameObject).onClick = onClick;
	}
	
	void Update () {
		// Example: with keepshowTimer 1.7 and the spread finishing at time 10, the banner closes
		// after 11.7. The next queued tip uses its own stored settings, because the queue head
		// replaces the defaults passed here.
		if(m_closeTimer != 0.0f && Time.time > m_closeTimer){
			hideTipText();
			if(m_allTipsList.Count > 0){
				showTipText(2.2f, 0, true);
			}
		}
	}
	
	private void onClick(GameObject obj){
		if(m_isClickHide){
			hideTipText();
			
			//按下後的傳出event
			if(onClickDelegate != null){
				onClickDelegate();
			}
		}
	}
	
	/// <summary>
	/// Without isAddToList, the text goes to the buffer and the queue is replaced by an empty one,
	/// dropping any pending tips. With it, the text is queued and the buffer is emptied.
	/// </summary>
	public void setTipText(string tip, bool isAddToList = false){
		m_tipStringBuf = tip;
		//--是否加到tipsList裡
		if(isAddToList){
			tipsActiveInfo newActInfo = new tipsActiveInfo();
			newActInfo.tipText = m_tipStringBuf;
			m_tipStringBuf = string.Empty;
			m_allTipsList.Add(newActInfo);
		} else {
			m_allTipsList = new List<tipsActiveInfo>();
		}
	}
	
	public void setTipText(string strBase, string keyWord, bool isAddToList = false){
		// An empty keyword only clears the queue and leaves the buffer alone. Otherwise the
		// keyword is wrapped in an NGUI color tag and put in place of {0}.
		if(keyWord != string.Empty){
			keyWord = "[ffff00]" + keyWord + "[-]";
			m_tipStringBuf = string.Format(strBase, keyWord);
			//--是否加到tipsList裡
			if(isAddToList){
				tipsActiveInfo newActInfo = new tipsActiveInfo();
				newActInfo.tipText = m_tipStringBuf;
				m_tipStringBuf = string.Empty;
				m_allTipsList.Add(newActInfo);
			}
		} else {
			m_allTipsList = new List<tipsActiveInfo>();
		}
	}
	
	public void setTipText(string strBase, ArrayList keyWordsArr, bool isAddToList = false){
		if(globalObject.isOnInitLoading){
			return;
		}
		
		// Each item is wrapped in the color tag. The string array is passed as the format
		// arguments, so strBase uses {0}, {1} and so on in list order.
		string[] keyWords_buf = new string[keyWordsArr.Count];
		for(int i = 0; i < keyWords_buf.Length; i++){
			keyWords_buf[i] = "[ffff00]" + (keyWordsArr[i] as string) + "[-]";
		}
		m_tipStringBuf = string.Format(strBase, keyWords_buf);
		//--是否加到tipsList裡
		if(isAddToList){
			tipsActiveInfo newActInfo = new tipsActiveInfo();
			newActInfo.tipText = m_tipStringBuf;
			m_tipStringBuf = string.Empty;
			m_allTipsList.Add(newActInfo);
		} else {
			m_allTipsList = new List<tipsActiveInfo>();
		}
	}
	
	//將正在設定的tip文字顯示出來
	public void showTipText(float keepshowTimer = 2.2f, int posIdx = 0, bool isMask = true){
		//----
		if(globalObject.isOnInitLoading){
			return;
		}
		//----
		
		int posIndex = posIdx;
		// A null buffer stops here even when tips are queued.
		if(m_tipStringBuf == null){
			return;
		}
		
		m_isClickHide = false;
		onClickDelegate = null;
		
		// A queued tip takes priority and supplies its own position, time and sound; the
		// parameters apply only to buffered text.
		if(m_allTipsList.Count > 0){
			m_tipStringBuf = m_allTipsList[0].tipText;
			posIndex = m_allTipsList[0].posIdx;
			m_keepshowTimer = m_allTipsList[0].keepshowTimer;
			m_playSndIdx = m_allTipsList[0].playSndIdx;
			m_allTipsList.RemoveAt(0);
		} else {
			m_keepshowTimer = keepshowTimer;
		}
		
		// Empty text, for example after hideTipText with nothing queued, shows nothing.
		if(m_tipStringBuf.Length == 0){
			return;
		}
		
		m_closeTimer = 0.0f;
		m_labText.text = m_tipStringBuf;
		// posIdx 0 puts the banner at y -166 and 1 at y -216; any other value keeps the last
		// position.
		if(posIndex == 0){
			transform.localPosition = new Vector3(0.0f, -166.0f, 0.0f);
		} else if(posIndex == 1){
			transform.localPosition = new Vector3(0.0f, -216.0f, 0.0f);
		}
		
		GetComponent<TweenWidth>().Reset();
		
		NGUITools.SetActive(gameObject, true);
		// The label stays hidden until the width tween finishes.
		NGUITools.SetActive(m_labText.gameObject, false);
		
		// The collider is what receives clicks for onClick, so with isMask false the banner gets
		// no clicks.
		transform.GetComponent<BoxCollider>().enabled = isMask;
		runBgSpread();
	}
	
	public void hideTipText(){
		// Keeps the queue, so Update can still show the next tip.
		m_tipStringBuf = string.Empty;
		m_closeTimer = 0.0f;
		NGUITools.SetActive(gameObject, false);
	}
	
	public void clearAllTipText(){
		m_tipStringBuf = string.Empty;
		m_closeTimer = 0.0f;
		m_allTipsList = new List<tipsActiveInfo>();
		NGUITools.SetActive(gameObject, false);
	}
	
	//將要顯示的文字加到顯示的list裡，並且馬上把list裡的tips顯示
	public void setAndShowTipText(string tip, float keepshowTimer = 1.7f, int posIdx = 0, int playSndIdx = 0){
		// Queues the tip, then writes the settings into that last entry. The tip is shown at once
		// only if the banner is hidden; otherwise Update shows it after the current one closes.
		setTipText(tip, true);
		
		if(m_allTipsList.Count > 0){
			m_allTipsList[m_allTipsList.Count - 1].keepshowTimer = keepshowTimer;
			m_allTipsList[m_allTipsList.Count - 1].posIdx = posIdx;
			m_allTipsList[m_allTipsList.Count - 1].playSndIdx = playSndIdx;
			
			if(!gameObject.activeSelf){
				showTipText(2.2f, 0, true);
			}
		}
	}
	
	public void setAndShowTipText(string strBase, string keyWord, float keepshowTimer = 1.7f, int posIdx = 0, int playSndIdx = 0){
		// An empty keyword clears the queue, so the count check fails and nothing is shown.
		setTipText(strBase, keyWord, true);
		
		if(m_allTipsList.Count > 0){
			m_allTipsList[m_allTipsList.Count - 1].keepshowTimer = keepshowTimer;
			m_allTipsList[m_allTipsList.Count - 1].posIdx = posIdx;
			m_allTipsList[m_allTipsList.Count - 1].playSndIdx = playSndIdx;
			
			if(!gameObject.activeSelf){
				showTipText(2.2f, 0, true);
			}
		}
	}
	
	public void setAndShowTipText(string strBase, ArrayList keyWordsArr, float keepshowTimer = 1.7f, int posIdx = 0, int playSndIdx = 0){
		setTipText(strBase, keyWordsArr, true);
		
		if(m_allTipsList.Count > 0){
			m_allTipsList[m_allTipsList.Count - 1].keepshowTimer = keepshowTimer;
			m_allTipsList[m_allTipsList.Count - 1].posIdx = posIdx;
			m_allTipsList[m_allTipsList.Count - 1].playSndIdx = playSndIdx;
			
			if(!gameObject.activeSelf){
				showTipText(2.2f, 0, true);
			}
		}
	}
	
	
	private void runBgSpread(){
		// Example: a label 300 wide and 40 high gives a height of 64 and a target width of 372.
		GetComponent<UISprite>().height = m_labText.height + 24;
		GetComponent<TweenWidth>().to = m_labText.width + 72;
		GetComponent<TweenWidth>().Reset();
		GetComponent<TweenWidth>().PlayForward();
	}
	
	//--向外推開的動畫 event
	private void onBgSpreadOut(TweenWidth twWidth){
		NGUITools.SetActive(m_labText.gameObject, true);
		// The sound plays once and is then reset so it does not repeat for later spreads.
		if(m_playSndIdx != 0) {
			globalObject.Instance.playSnd(m_playSndIdx, 0.0f);
			m_playSndIdx = 0;
		}
		
		// -1 leaves m_closeTimer at 0, so Update never closes the banner.
		if(m_keepshowTimer == -1.0f){
			m_closeTimer = 0.0f;
		} else {
			m_closeTimer = Time.time + m_keepshowTimer;
		}
	}
	
	
	public string tipStringBuf {
		get{
			return m_tipStringBuf;
		}
		set{
			m_tipStringBuf = value;
		}
	}
	
	public int tipsListCnt {
		get {
			return m_allTipsList.Count;
		}
	}
	public bool isClickHide{
		get {
			return m_isClickHide;
		}
		set {
			m_isClickHide = value;
		}
	}
}

public class tipsActiveInfo{
	public string tipText;
	/// <summary>
	/// Stays 0 for tips queued by setTipText alone, so such a tip closes almost as soon as its text
	/// appears.
	/// </summary>
	public float keepshowTimer = 0.0f;
	/// <summary>
	/// 0 or 1 selects one of the two positions in showTipText.
	/// </summary>
	public int posIdx = 0;
	public int playSndIdx = 0;
}
