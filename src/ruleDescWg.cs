/*
 * Shows a rules help panel in which three main tabs pick a rule group. Each group fills a
 * scrolling list of sub buttons cloned from a template, and the chosen sub button shows its text
 * one page at a time. initWg must run first to look up the child objects and hook the clicks, and
 * initState then turns on the first main tab. Selection is driven by the toggle callbacks, which
 * find the toggle that is on and call setMainGrp or setSubGrp. Those calls store the group, topic
 * and page indices that the page buttons in onBtnClick read back.
 */
using UnityEngine;
using System.Collections.Generic;

//規則說明組件
[AddComponentMenu("Investor Wars/Game/ui/ruleDescWg")]
public class ruleDescWg : MonoBehaviour {
	private GameObject m_btnClose;
	
	/// <summary>
	/// Scroll view holding the sub button grid; its vertical scrollbar value drives the up and down
	/// arrows in onScrollValueChange.
	/// </summary>
	private GameObject m_vBtnlistScrollview;
	/// <summary>
	/// Parent of the generated sub buttons; setMainGrp empties and refills it on each group change.
	/// </summary>
	private GameObject m_vBtnlistGrid;
	private GameObject m_arrowListUp;		//太多按鈕往上的箭頭
	private GameObject m_arrowListDwon;		//太多按鈕往下的箭頭
	
	private GameObject m_contentPageObj;
	private GameObject m_contentPageBtnPre;
	private GameObject m_contentPageBtnNext;
	
	/// <summary>
	/// The three main tabs; the index of a tab here is the group index that setMainGrp receives, 0
	/// to 2.
	/// </summary>
	private GameObject[] m_grpHBtns;
	/// <summary>
	/// Sub buttons of the current group, rebuilt by setMainGrp; null until a group is first chosen.
	/// </summary>
	private GameObject[] m_grpVBtns;
	
	/// <summary>
	/// Template that each sub button is cloned from.
	/// </summary>
	private GameObject m_vBtnTmp;
	private UILabel m_content;
	private UILabel m_curPageNum;
	private UILabel m_TotalPageNum;
	
	/// <summary>
	/// Current group, where 0 to 2 select rules1 to rules3 and -1 means none is chosen yet.
	/// </summary>
	private int m_mainGrpIdx;
	/// <summary>
	/// Topic index within the group, used directly as the row index into that group's rules array.
	/// </summary>
	private int m_subGrpIdx;
	/// <summary>
	/// Zero-based page being shown; the page label shows it plus one.
	/// </summary>
	private int m_pageIdx;
	/// <summary>
	/// Page count of the current topic, taken from the length of its string array.
	/// </summary>
	private int m_totalPage;
	
	//--
	private static Dictionary<string, int> ge;
	
	//--各個界面按鈕與文字
	private readonly string[] subBtnLabel1 = { "行動", "觀察", "城市小地圖", "資產/技術點", "購買建物", "建物資料", "建物屬性", "人氣值", "收益與營收", "週收益/月負擔", "手段卡", "命運卡" };
	/// <summary>
	/// Each label array has one entry per topic of its rules array, in the same order: 12 for
	/// rules1, 6 for rules2 and 4 for rules3. Because of this, a sub button's position can index
	/// the rules directly.
	/// </summary>
	private readonly string[] subBtnLabel2 = { "連鎖店", "關係企業", "競爭", "資源獨佔", "提攜", "壟斷", };
	private readonly string[] subBtnLabel3 = { "擴建", "改建", "投資", "交涉" };
	
	/// <summary>
	/// Each inner array is one topic and each string in it is one page. A topic with more than one
	/// string gets the pager; the eleventh topic here, for example, has three pages.
	/// </summary>
	private readonly string[][] rules1 = { 
//====規則::遊戲操作==========================================================================================================================
		new string[] { "　輪到自己的時候，選擇行動後可以自由選擇丟一顆或兩顆骰子。\n　當丟出骰子以後，到移動結束為止，都不能執行任何動作。", },
		new string[] { "　選擇觀察，可以觀看整個城市現在的景況，並且暫停一下遊戲的時間。\n　要看更詳細的建物內容可以按小地圖按鈕。", },
		new string[] { "　選擇觀察城市，右下方的小地圖按鈕可以隨時切換小地圖/城市。\n　小地圖格子裡所蓋的是你與對手陣營的建物，藍色是自己的，紅色是對手的，點擊建物小圖可以瀏覽該建物的詳細內容。", },
		new string[] { "　進入遊戲時玩家所攜帶的手頭上的資金就是資產，購買建物開店賺錢都要靠資金，遊戲中購買建物並不受手上資金不足的限制，可向銀行貸款，只要遊戲結束前能償還貸款都可以過關。", "　技術點為手上持有的技術成分，經過起點一次可獲得20技術點，站上起點一次可獲得30技術點，另外藉由撿到命運卡或者使用手段卡也有機會取得些許技術點，站在自己的建物上實行(投資)也有機率可以取得一些技術點。", },
		new string[] { "　當站在一塊空地上時，可以選擇購買建物，購買時一併付出少量購買土地的費用，就可以馬上開店賺錢。\n　建物的類型有〈餐飲類〉〈服務類〉〈物流類〉〈生產類〉，以及〈不動產類〉，其中玩家可以購買的是〈不動產類〉以外的四種。\n　只要技術點足夠，就算手上現金不夠，仍然可以跟銀行貸款來購買建物。", },
		new string[] { "　長按建物的小圖可以開啟該建物的詳細資料，內有該建物的價值，收益程度，月負擔及技術點等數值。\n　〈價值〉代表購買該建物須花多少資產，投資以及擴建也是再花一筆等同價值的資產，售出建物則只可回收價值的一半。\n　〈收益〉代表開店後每週將可獲得價值的百分之幾為營收，想辦法提高收益的%數將可以提升該建物的獲利比率。",
														"　〈月負擔〉代表該建物直到每個月底結算時，將會有一筆人事成本或者原料成本的開銷的統計，越高價的店則月負擔越大。\n　〈技術點〉手中持有的技術成分，要蓋越高級的建物時部分的建物將會有技術點的條件，需花費所需的技術點才能蓋一間，售出它將可以回收該技術點。", },
		new string[] { "　建物的資料裡會有一個用顏色代表的小小圖示，圖示旁邊會以橘色字寫著(餐飲類)，藍綠色字寫著(服務類)，紫色字寫著(物流類)，黃綠色字寫著(生產類)，以及灰色字寫著(不動產類)。",
														"　人氣值最大值為200，最小為50，這個數值將會大大影響各種建物的附加收益。\n　有些建物附有追加周圍格子人氣值的能力，好好應用的話將可以為自己締造高人氣的黃金地段，不過也要留意也有會減少周圍格子人氣值的建物。\n　運用卡片或者投資也可以控制人氣值的增減，有效利用的話將會成為獲勝的一種策略方式。", },
		new string[] { "　每個格子前面的通路上，會有一個小小的數字那就是該地段的人氣值，也就是人氣或買氣的計算值。\n　遊戲中每過一個時段都會有一個大環境影響而改變一下人氣值的數字，另外則是只要玩家或對手的棋子站上該地，人氣值就會+5，容易被站上的格子其人氣值就會升得比較快。",
														"　人氣值最大值為200，最小為50，這個數值將會大大影響各種建物的附加收益。\n　有些建物附有追加周圍格子人氣值的能力，好好應用的話將可以為自己締造高人氣的黃金地段，不過也要留意也有會減少周圍格子人氣值的建物。\n　運用卡片或者投資也可以控制人氣值的增減，有效利用的話將會成為獲勝的一種策略方式。"},
		new string[] { "　每週的獲利報表裡，會把每間店的詳細收益以及營收列出來，並且總計的營收會列在下面，不過在各個營收的後面有幾個閃爍的數字%顯示，那是被人氣值所影響的營收的加成數字百分比，有的建物屬性營收會很容易靠人氣值的加成來影響。",
														"　〈餐飲類〉營收=價值x收益%x人氣值%\n　〈服務類〉營收=價值x收益%x人氣值%\n　〈物流類〉營收=價值x收益%\n　〈生產類〉營收=價值x收益%x(200-人氣值)%\n　如上，〈餐飲類〉及〈服務類〉會受到人氣值的正面影響，〈物流類〉較不會受到影響，〈生產類〉因為不適合蓋在高人氣地段，因此人氣值的影響則是相反。"},
		new string[] { "　每回合等於一週，每週所開的店就會有營收，週收益表會把所有的店的收益總合統計，並且馬上將收益入袋，玩家與對手所有人都統計過後才會進到下回合。",
														"　4回合等於1個月，每個月底就會統計每個建物所產生的開銷，並總合起來自手上的資金扣除，玩家與對手所有人都統計扣除月負擔後才會進入到下個月，最後一個月的月負擔扣除完時遊戲就會結束，並且判定勝敗成果。"},
		new string[] { "　手段卡是遊戲中可以幫助取得各種優勢的道具卡片，取得方式為在進行遊戲前購買卡包，或者在遊戲中可以撿到散落在地上的卡片。\n　玩家在選擇移動之前，可以點手段卡使用，一但丟了骰子就不能再使用了。",
														"　手段卡的持有數，起初玩家手上最多持有5張手段卡，隨著RANK的上升，將會解鎖最大手持卡張數。或者經由商城消費也可以馬上解鎖最大手持卡張數。",
														"　手段卡分為五種類型，每一種類型在行動前都各只能出一張，特殊類型除外。黃色為〈經營〉，紅色為〈陷害〉，藍色為〈防禦〉，綠色為〈移動〉，白金色為〈特殊〉。其中藍色的防禦類型為被動使用，無法主動點選使用。特殊類型為沒有限制使用，但是只能由購買特殊卡包取得。", },
		new string[] { "　走在地圖上有時會撿到畫有問號驚嘆號圖樣的命運卡片，就會立即啟動命運，是吉是兇完全聽天由命，不過不用太害怕去撿命運卡，有時也會遇到一發逆轉的好事喔！", },
	};
	
	private readonly string[][] rules2 = {

//====規則::關係企業==========================================================================================================================				
		new string[] { "　全地圖中蓋了同樣的建物三間以上，就會有連鎖店效果，達到連鎖店條件的每間建物收益都+2%，一直增蓋連鎖店有時也會得到特別的稱號。", },
		new string[] { "　自己在同一條街中，湊齊包含" + "(餐飲類)(服務類)(物流類)(生產類)" + "四種類型的建物，就會啟動關係企業效果，該條街中所有我方的建物收益都+5%。須注意，雖然啟動了關係企業效果，在之後因改建或者被交涉買走而缺少其中一類，關係企業的效果也會立即被取消。", },
		new string[] { "　在同一條街中，同一種建物包含自己與對手的間數達到3間以上，就會產生同業競爭效果，這是不好的效果，所有該項建物收益-3%，每多一家就再-3%。依此類推，有4家同樣就4家都-6%，有5家同樣就5家都-9%。", },
		new string[] { "　在同一條街中，湊齊同種類的3項建物，並且對手有其下游種類的建物，就可以控制對手該條街的下游種類建物收益%全部變成0.5倍，例如，這條街有我方(餐飲類)ABC三種店，這條街上的對手的(服務類)的店資源都被影響，此後的收益都變成一半。", },
		new string[] { "　在同一條街中，湊齊同種類的3項建物，就可以提攜我方全地圖的下游種類建物，使其往後月負擔都減半，例如，某條街有我方(餐飲類)ABC三種店，全地圖我方(服務類)的店都可以被提攜，此後的月負擔都變成一半。", },
		new string[] { "　全地圖中，湊齊同一種類建物不同的8間以上，就會啟動壟斷效果，會影響全地圖該類建物收益都+3%，對手全地圖下游類建物收益都-3%。須注意，若因改建或被交涉而缺少一間不足8間的情況，壟斷的效果也會立即被取消。", },
		};
	
	private readonly string[][] rules3 = {

//====規則::建物系統==========================================================================================================================	
		new string[] { "　站在自己的一棟建物上時，可以選擇花一筆等同該建物價值的資金，讓他擴建到LEVEL2，提升到LEVEL2的建物價值會變成2倍，收益也會些許提升，但相對的月負擔也會增加，相比之下，這是讓營收提升最顯著的方法之一。", },
	    new string[] { "　站在自己的一棟建物上時，可以選擇改建把它隨意改建成另外一棟建物，這時系統會自動將原建物價值依半價售出並折算新建物的價值花費，成為改建所需的花費。改建只能改建自己能蓋出來的建物。", },
		new string[] { "　站在自己的一棟建物上時，可以選擇投資，投入一筆等同該建物月負擔的資金，會亂數產生它的投資效果的其中一種，並且投資產生的效果會一直持續到遊戲結束。", },
		new string[] { "　可以對他方的建物進行交涉購買，但是手上要有足夠的資金才能進行交涉。\n　交涉進行時，買家需要先出一筆稍高的資金，同時所有者的建物也會有反對者數，要買下這棟建物需要用骰子消除掉所有的反對者數，最多有三顆骰子，因應骰子數字讓反對者陸續變成贊成者，全員表示贊成就可以成功交涉買下這棟建物。",
													"　覺得反對者數太高時，可以透過逐漸增資讓反對者數減下來，當覺得適合交涉的時候就可以點選骰子進行交涉。須注意，當開始丟完第一顆骰子後就不能再增資了。\n　三顆骰子都用完了還無法消除全部反對者，就會交涉失敗，此時不需付出任何費用。只有交涉成功的場合買方就須依約付錢給賣方。" },
		};

	//--
	// Use this for initialization
	public void initWg () {
		// Every lookup uses a fixed child path, and a missing child makes the gameObject access
		// throw here.
		m_btnClose = transform.FindChild("btnClose").gameObject;
		globalObject.addUIEventListenerOnClick(m_btnClose, onBtnClick);
		
		m_vBtnlistScrollview = transform.FindChild("bg").FindChild("vBtnGrpScrollview").gameObject;
		m_vBtnlistGrid = transform.FindChild("bg").FindChild("vBtnGrpScrollview").FindChild("tabBtnGrp_V").gameObject;
		// The template is a direct child of the widget, not of the grid, so clearing the grid
		// leaves it intact.
		m_vBtnTmp = transform.FindChild("tabBtnSubTmp").gameObject;
		
		m_arrowListUp = transform.FindChild("bg").FindChild("upArrow").gameObject;
		m_arrowListDwon = transform.FindChild("bg").FindChild("downArrow").gameObject;
		
		//--
		m_grpHBtns = new GameObject[3];
		// The tabs are named tabBtn1 to tabBtn3, so array index i maps to the name i+1. Their
		// clicks only play a sound; the selection itself comes from the toggle callback.
		for(int i = 0; i < m_grpHBtns.Length; i++){
			m_grpHBtns[i] = transform.FindChild("bg").FindChild("tabBtnGrp_H").FindChild("tabBtn" + (i+1).ToString()).gameObject;
			globalObject.addUIEventListenerOnClick(m_grpHBtns[i], onTabBtnClick);
		}
		// Lets the first group choice pass the guard in setMainGrp, which skips an index equal to
		// the current one.
		m_mainGrpIdx = -1;
		
		//--
		m_content = transform.FindChild("bg").FindChild("contentBG").FindChild("content").GetComponent<UILabel>();
		m_contentPageObj = transform.FindChild("bg").FindChild("contentBG").FindChild("contentPage").gameObject;
		m_contentPageBtnPre = m_contentPageObj.transform.FindChild("btnPagePre").gameObject;
		m_contentPageBtnNext = m_contentPageObj.transform.FindChild("btnPageNext").gameObject;
		// Both page buttons share onBtnClick, which tells them apart by object name, so their
		// names must stay btnPagePre and btnPageNext.
		globalObject.addUIEventListenerOnClick(m_contentPageBtnPre, onBtnClick);
		globalObject.addUIEventListenerOnClick(m_contentPageBtnNext, onBtnClick);
		m_curPageNum = m_contentPageObj.transform.FindChild("curPageNum").GetComponent<UILabel>();
		m_TotalPageNum = m_contentPageObj.transform.FindChild("totalPageNum").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start () {
		//調整位置
		if(globalObject.Instance.mainGameLogic && globalObject.Instance.isScale) {
			// Shifts the panel 30 units right only when the main game logic is present and scaling
			// is on.
			transform.localPosition = new Vector3(30.0f, 0.0f, 0.0f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Switches on the clicked object's name. Page steps are bounded: previous needs m_pageIdx
	/// above 0, and next needs it below m_totalPage - 1. A click at either end does nothing, not
	/// even the sound.
	/// </summary>
	private void onBtnClick(UnityEngine.GameObject btn){
		switch(btn.name){
		case "btnClose":
			globalObject.Instance.playSnd(GAME_SOUND.BTN_CANCEL, 0.0f);
			// Only deactivates the panel; the group, topic and page indices stay as they were.
			NGUITools.SetActive(gameObject, false);
			break;
		case "btnPagePre":
			if(m_pageIdx > 0){
				globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0.0f);
				m_pageIdx--;
				m_curPageNum.text = (m_pageIdx + 1).ToString();
				
				// Reloads the page from the current group's array. With m_mainGrpIdx at -1, no
				// case matches and the text is left unchanged.
				switch(m_mainGrpIdx){
				case 0:
					m_content.text = rules1[m_subGrpIdx][m_pageIdx];
					break;
				case 1:
					m_content.text = rules2[m_subGrpIdx][m_pageIdx];
					break;
				case 2:
					m_content.text = rules3[m_subGrpIdx][m_pageIdx];
					break;
				}
			}
			break;
		case "btnPageNext":
			// Example: with 3 pages, next works from pages 0 and 1, reaching page 2, and the label
			// then reads 3.
			if(m_pageIdx < m_totalPage - 1){
				globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0.0f);
				m_pageIdx++;
				m_curPageNum.text = (m_pageIdx + 1).ToString();
				
				switch(m_mainGrpIdx){
				case 0:
					m_content.text = rules1[m_subGrpIdx][m_pageIdx];
					break;
				case 1:
					m_content.text = rules2[m_subGrpIdx][m_pageIdx];
					break;
				case 2:
					m_content.text = rules3[m_subGrpIdx][m_pageIdx];
					break;
				}
			}
			break;
		}
	}
	
	//--
	private void onTabBtnClick(GameObject btn){
		// Clicks on both main tabs and sub buttons only play a sound; the choice itself is read by
		// onHGrpToggleBtnPress or onVGrpToggleBtnPress.
		globalObject.Instance.playSnd(GAME_SOUND.BTN_CLICK, 0.0f);
	}
	
	//--
	//--設定在主群組界面的按下按鈕
	private void setMainGrp(int idx){
		// Re-choosing the group already shown keeps the current list and topic.
		if(m_mainGrpIdx == idx){
			return;
		}
		
		// Always removes child 0. The loop ends only because each destroyed child leaves the grid
		// at once, which lowers childCount.
		while(m_vBtnlistGrid.transform.childCount > 0){
			Transform grp = m_vBtnlistGrid.transform.GetChild(0);
			NGUITools.Destroy(grp.gameObject);
		}
		
		m_mainGrpIdx = idx;
		switch(m_mainGrpIdx){
		case 0:
			//--規則群組
			m_grpVBtns = new GameObject[subBtnLabel1.Length];
			for(int i = 0; i < subBtnLabel1.Length; i++){
				m_grpVBtns[i] = NGUITools.AddChild(m_vBtnlistGrid, m_vBtnTmp);
				// Zero-padded name, so i = 0 gives vGrpBtn01. The other groups use {00}, a plain
				// placeholder for argument 0, so the same i gives vGrpBtn1 there.
				m_grpVBtns[i].name = string.Format("vGrpBtn{0:00}", i+1);
				NGUITools.SetActive(m_grpVBtns[i], true);
				// Both the off and on state labels get the same text, so the button reads the same
				// whichever state is shown.
				m_grpVBtns[i].transform.FindChild("textOff").GetComponent<UILabel>().text = subBtnLabel1[i];
				m_grpVBtns[i].transform.FindChild("toggleOn").FindChild("textOn").GetComponent<UILabel>().text = subBtnLabel1[i];
				
				globalObject.addUIEventListenerOnClick(m_grpVBtns[i], onTabBtnClick);
			}
			
			// Marks the first topic as on so the group opens with a selection. The grid is then
			// laid out and the scrollbar is sent back to 0.
			m_grpVBtns[0].GetComponent<UIToggle>().value = true;
			m_vBtnlistGrid.GetComponent<UIGrid>().Reposition();
			resetScrollPos();
			break;
		case 1:
			//--關係企業
			m_grpVBtns = new GameObject[subBtnLabel2.Length];
			for(int i = 0; i < subBtnLabel2.Length; i++){
				m_grpVBtns[i] = NGUITools.AddChild(m_vBtnlistGrid, m_vBtnTmp);
				m_grpVBtns[i].name = string.Format("vGrpBtn{00}", i+1);
				NGUITools.SetActive(m_grpVBtns[i], true);
				m_grpVBtns[i].transform.FindChild("textOff").GetComponent<UILabel>().text = subBtnLabel2[i];
				m_grpVBtns[i].transform.FindChild("toggleOn").FindChild("textOn").GetComponent<UILabel>().text = subBtnLabel2[i];
				
				globalObject.addUIEventListenerOnClick(m_grpVBtns[i], onTabBtnClick);
			}
			
			m_grpVBtns[0].GetComponent<UIToggle>().value = true;
			m_vBtnlistGrid.GetComponent<UIGrid>().Reposition();
			resetScrollPos();
			break;
			
		case 2:
			//--建物系統
			m_grpVBtns = new GameObject[subBtnLabel3.Length];
			for(int i = 0; i < subBtnLabel3.Length; i++){
				m_grpVBtns[i] = NGUITools.AddChild(m_vBtnlistGrid, m_vBtnTmp);
				m_grpVBtns[i].name = string.Format("vGrpBtn{00}", i+1);
				NGUITools.SetActive(m_grpVBtns[i], true);
				m_grpVBtns[i].transform.FindChild("textOff").GetComponent<UILabel>().text = subBtnLabel3[i];
				m_grpVBtns[i].transform.FindChild("toggleOn").FindChild("textOn").GetComponent<UILabel>().text = subBtnLabel3[i];
				
				globalObject.addUIEventListenerOnClick(m_grpVBtns[i], onTabBtnClick);
			}
			
			m_grpVBtns[0].GetComponent<UIToggle>().value = true;
			m_vBtnlistGrid.GetComponent<UIGrid>().Reposition();
			resetScrollPos();
			break;
		
		}
	}
	
	//--設定在子群組界面按下的按鈕
	private void setSubGrp(int idx){
		// idx must be below the topic count of the current group; it comes from the sub button's
		// position in m_grpVBtns.
		m_subGrpIdx = idx;
		switch(m_mainGrpIdx){
		case 0:
			m_pageIdx = 0;
			m_content.text = rules1[idx][m_pageIdx];
			m_totalPage = rules1[idx].Length;
			break;
		case 1:
			m_pageIdx = 0;
			m_content.text = rules2[idx][m_pageIdx];
			m_totalPage = rules2[idx].Length;
			break;
		case 2:
			m_pageIdx = 0;
			m_content.text = rules3[idx][m_pageIdx];
			m_totalPage = rules3[idx].Length;
			break;
		}
		
		// The pager appears only for multi-page topics; for example, a two-string topic shows 1
		// and 2. A single-page topic hides the pager, leaving its labels stale but unseen.
		if(m_totalPage > 1){
			NGUITools.SetActive(m_contentPageObj, true);
			m_curPageNum.text = (m_pageIdx + 1).ToString();
			m_TotalPageNum.text = m_totalPage.ToString();
		} else {
			NGUITools.SetActive(m_contentPageObj, false);
		}
	}
	
	public void initState(){
		// Turns on the first main tab. onHGrpToggleBtnPress then picks the group from whichever
		// toggle is on.
		m_grpHBtns[0].GetComponent<UIToggle>().value = true;
	}
	
	private void resetScrollPos(){
		// Sends the scrollbar to 0, the end at which onScrollValueChange hides the up arrow.
		m_vBtnlistScrollview.GetComponent<UIScrollView>().verticalScrollBar.value = 0.0f;
	}
	
	//--這個是touch事件 移動滾動條的值 
	//--CallBack事件
	public void onScrollValueChange(){
		// The arrows only appear with more than 8 sub buttons, which only the 12-topic first group
		// has. Example: a value of 0.05 shows only the down arrow, 0.95 only the up arrow, and 0.5
		// shows both.
		if(m_grpVBtns != null && m_grpVBtns.Length > 8){
			float curScrollValue = m_vBtnlistScrollview.GetComponent<UIScrollView>().verticalScrollBar.value;
			if(curScrollValue < 0.1f){
				NGUITools.SetActive(m_arrowListUp, false);
				NGUITools.SetActive(m_arrowListDwon, true);
			} else if(curScrollValue > 0.9f){
				NGUITools.SetActive(m_arrowListUp, true);
				NGUITools.SetActive(m_arrowListDwon, false);
			} else {
				NGUITools.SetActive(m_arrowListUp, true);
				NGUITools.SetActive(m_arrowListDwon, true);
			}
		} else {
			NGUITools.SetActive(m_arrowListUp, false);
			NGUITools.SetActive(m_arrowListDwon, false);
		}
	}
	
	//--
	//--CallBack事件 ：很神奇的地方，btn的toggle狀態要在這個函數被呼叫時才是真正確定的狀態，這樣的函數才可以抓到哪個按鈕為主
	public void onHGrpToggleBtnPress(){
		// Picks the first tab whose toggle is on; setMainGrp ignores it if it is already the
		// current group.
		for(int i = 0; i < m_grpHBtns.Length; i++){
			if(m_grpHBtns[i].GetComponent<UIToggle>().value){
				setMainGrp(i);
				break;
			}
		}
	}
	
	//--CallBack事件
	public void onVGrpToggleBtnPress(){
		// Needs m_grpVBtns, so a main group must have been built first. The index found is the
		// topic index passed to setSubGrp.
		for(int i = 0; i < m_grpVBtns.Length; i++){
			if(m_grpVBtns[i].GetComponent<UIToggle>().value){
				setSubGrp(i);
				break;
			}
		}
	}
}
