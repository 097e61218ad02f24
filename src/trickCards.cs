/*
 * Holds the game's trick card definitions as five public static arrays of trickCardInfo, one per
 * TRICK_CARD_TYPE: MANAGE (23 cards, serials 1001–1023), ATTACK (24, 2001–2024), DEFENCE (10,
 * 3001–3010), MOVE (14, 4001–4014) and SPEC (6, 5001–5006). Their static initializers fill the
 * arrays once, and the arrays hold data only, so every effect a card's desc describes is carried
 * out by the code that reads these fields. The arrays are public and shared, so writing to any
 * slot or its fields changes that card for every later reader.
 */
using UnityEngine;

/// <summary>
/// Has no instance members and is reached only through its static arrays, such as
/// trickCards.attackCards.
/// </summary>
public class trickCards  {
	
	/// <summary>
	/// Management cards, all with passive = false. Their strength sits in three numeric fields, and
	/// no entry sets more than one of them. bufNum is a signed percent step that matches the desc:
	/// -2 for the -2% of 1001, and 5 for the +5% of 1003. bufMutiple is a factor: 1.2 on 1017, 1.5
	/// on 1019, and 2 on 1020 and 1021. bufStackNum is a per-round increment, set only on 1022 and
	/// 1023. 1013 sets none of the three, because its desc takes the amount from a dice roll. 1001
	/// and 1002 are the only negative bufNum values here. Timed cards run 8 rounds, except 1022,
	/// which runs 12.
	/// </summary>
	public static trickCardInfo[] manageCards = new trickCardInfo[]{
			new trickCardInfo(){
				// Field conventions shared by all five tables. serNum is unique across the arrays,
				// and its leading digit matches the type group. star runs from 1 to 4. effectRnds
				// is 0 for instant cards. The value 99999 appears on 1011, 1012, 1017–1021, 1023
				// and 5003, and most of those desc texts say permanent (永久). Wherever bufIconName
				// is set, it equals buffIcon followed by the serNum, so a new card with an icon
				// matches the others by using the same naming. Fields an entry leaves out, such as
				// the icon and tipInfo2 on 1011, keep trickCardInfo's defaults.
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1001,
				title = "哄抬食料價格",
				star = 1,
				passive = false,
				desc = "所有餐飲類的收益率-2%(效果8回合)",
				effectRnds = 8,
				bufNum = -2,
				bufIconName = "buffIcon1001",
				tipInfo1 = "場上所有的餐飲類收益都減少了2%",
				tipInfo2 = "哄抬食料價格的效果已經結束了"
			},                              
			new trickCardInfo(){        
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1002,
				title = "資源操作",
				star = 1,
				passive = false,
				desc = "所有生產類的收益率-2%(效果8回合)",
				effectRnds = 8,
				bufNum = -2,
				bufIconName = "buffIcon1002",
				tipInfo1 = "場上所有的生產類收益都減少了2%",
				tipInfo2 = "資源操作的效果已經結束了"
			},                              
			new trickCardInfo(){        
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1003,
				title = "料理技術專精",
				star = 1,
				passive = false,
				desc = "我方的餐飲類的收益率all+5%(效果8回合)",
				effectRnds = 8,
				bufNum = 5,
				bufIconName = "buffIcon1003",
				tipInfo1 = "手上的餐飲類收益通通增加了5%",
				tipInfo2 = "料理技術專精帶來的好處已經結束了"
			},                               
			new trickCardInfo(){        
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1004,
				title = "專業服務態度",
				star = 1,
				passive = false,
				desc = "我方的服務類的收益率all+5%(效果8回合)",
				effectRnds = 8,
				bufNum = 5,
				bufIconName = "buffIcon1004",
				tipInfo1 = "手上的服務類收益通通增加了5%",
				tipInfo2 = "專業服務態度帶來的好處已經結束了"
			},                                 
			new trickCardInfo(){  
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1005,
				title = "品種改良",
				star = 1,
				passive = false,
				desc = "我方的生產類的收益率all+5%(效果8回合)",
				effectRnds = 8,
				bufNum = 5,
				bufIconName = "buffIcon1005",
				tipInfo1 = "手上的生產類收益通通增加了5%",
				tipInfo2 = "品種改良帶來的好處已經結束了"
			},                                 
			new trickCardInfo(){  
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1006,
				title = "交通路線確保",
				star = 1,
				passive = false,
				desc = "我方的物流類的收益率all+5%(效果8回合)",
				effectRnds = 8,
				bufNum = 5,
				bufIconName = "buffIcon1006",
				tipInfo1 = "手上的物流類收益通通增加了5%",
				tipInfo2 = "交通路線確保帶來的好處已經結束了"
			},                              
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1007,
				title = "散布廣告傳單",
				star = 1,
				passive = false,
				desc = "使用後所在的建物收益率+4%(效果8回合)",
				effectRnds = 8,
				bufNum = 4,
				bufIconName = "buffIcon1007",
				tipInfo1 = "所在的{0}收益率增加了4%",
				tipInfo2 = "廣告傳單帶來的好處已經結束了"
			},                                
			new trickCardInfo(){  
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1008,
				title = "街頭宣傳活動",
				star = 1,
				passive = false,
				desc = "使用後所在的該條街的我方建物收益率all+2%(效果8回合)",
				effectRnds = 8,
				bufNum = 2,
				bufIconName = "buffIcon1008",
				tipInfo1 = "這條街中手上的建物收益率都增加了2%",
				tipInfo2 = "街頭宣傳活動帶來的好處已經結束了"
			},  
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1009,
				title = "刊登報紙廣告",
				star = 2,
				passive = false,
				desc = "使用後所在的該項類的收益率all+3%(效果8回合)",
				effectRnds = 8,
				bufNum = 3,
				bufIconName = "buffIcon1009",
				tipInfo1 = "{0}的{1}收益率通通增加了3%",
				tipInfo2 = "刊登報紙廣告帶來的好處已經結束了"
			},                               
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1010,
				title = "刊登電視廣告",
				star = 2,
				passive = false,
				desc = "使用後我方其中一項類建物收益率+6%(效果8回合)",
				effectRnds = 8,
				bufNum = 6,
				bufIconName = "buffIcon1010",
				tipInfo1 = "{0}的{1}收益率增加了6%",
				tipInfo2 = "刊登電視廣告帶來的好處已經結束了",
			}, 
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1011,
				title = "拜土地公",
				star = 1,
				passive = false,
				desc = "使用後增加所在地的土地人氣值+30",
				effectRnds = 99999,
				bufNum = 30,
				tipInfo1 = "所在地的人氣值提升了30"
			},
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1012,
				title = "賑災捐款贊助",
				star = 1,
				passive = false,
				desc = "所有人包括自己捐助500,但自己所有項目收益+1%",
				effectRnds = 99999,
				bufNum = 1,
				bufIconName = "buffIcon1012",
				tipInfo1 = "通通捐出500，幫助{0}的所有建物收益增加1%",
				tipInfo2 = "賑災捐款贊助的效果被消除了"
			}, 
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1013,
				title = "開闢新客源",
				star = 1,
				passive = false,
				desc = "擲骰子,出現的數字即為所在地的建物收益%增加的數字(效果8回合)",
				effectRnds = 8,
				bufIconName = "buffIcon1013",
				tipInfo1 = "幫這間{0}增加了收益率{1}",
				tipInfo2 = "開闢新客源帶來的好處已經結束了"
			},
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1014,
				title = "營造企業形象",
				star = 2,
				passive = false,
				desc = "我方的所有類的建物各一棟收益率all+2%(效果8回合)",
				effectRnds = 8,
				bufNum = 2,
				bufIconName = "buffIcon1014",
				tipInfo1 = "手上的{0}、{1}、{2}、{3}收益率增加了2%",
				tipInfo2 = "營造企業形象帶來的好處已經結束了"
			},
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1015,
				title = "拜關公像",
				star = 2,
				passive = false,
				desc = "使用後所在地的建物收益率+4%(效果8回合),並且抵消一項減益BUFF",
				effectRnds = 8,
				bufNum = 4,
				bufIconName = "buffIcon1015",
				tipInfo1 = "所在的{0}收益率增加了4%，並消除了一項危機",
				tipInfo2 = "拜關公像帶來的好處已經結束了"
			}, 
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1016,
				title = "參加大型比賽",
				star = 2,
				passive = false,
				desc = "使用後所在地同類的建物收益率all+5%(效果8回合)",
				effectRnds = 8,
				bufNum = 5,
				bufIconName = "buffIcon1016",
				tipInfo1 = "{0}手上的{1}類收益通通增加5%",
				tipInfo2 = "參加大型比賽帶來的好處已經結束了"
			}, 
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1017,
				title = "請明星代言",
				star = 3,
				passive = false,
				desc = "使用後所在地的建物收益率x1.2倍,並且人氣值每回合+2(永久)",
				effectRnds = 99999,
				bufMutiple = 1.2f,
				bufIconName = "buffIcon1017",
				tipInfo1 = "所在的{0}收益率永久增加2成，並且人氣值每回提升2",
				tipInfo2 = "請明星代言的效果被消除了"
			}, 
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1018,
				title = "請名嘴背書",
				star = 3,
				passive = false,
				desc = "使用後所在地的建物收益率+10%,並且人氣值每回合+1(永久)",
				effectRnds = 99999,
				bufNum = 10,
				bufIconName = "buffIcon1018",
				tipInfo1 = "所在的{0}收益率永久增加10%，並且人氣值每回提升1",
				tipInfo2 = "請名嘴背書的效果被消除了"
			}, 
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1019,
				title = "請網路寫手",
				star = 3,
				passive = false,
				desc = "使用後所在地的建物收益率x1.5倍(永久)",
				effectRnds = 99999,
				bufMutiple = 1.5f,
				bufIconName = "buffIcon1019",
				tipInfo1 = "所在的{0}收益率永久變成1.5倍",
				tipInfo2 = "請網路寫手的效果被消除了"
			}, 
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1020,
				title = "請專家評估",
				star = 3,
				passive = false,
				desc = "使用後所在地的建物收益率x2倍,並且人氣值每回合-1(永久)",
				effectRnds = 99999,
				bufMutiple = 2f,
				bufIconName = "buffIcon1020",
				tipInfo1 = "所在的{0}收益率永久變成2倍，並且人氣值每回減少1",
				tipInfo2 = "請專家評估的效果被消除了"
			}, 
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1021,
				title = "金雞母",
				star = 4,
				passive = false,
				desc = "使用後所在的建物收益%x2倍(永久)",
				effectRnds = 99999,
				bufMutiple = 2f,
				bufIconName = "buffIcon1021",
				tipInfo1 = "所在的{0}收益率永久變成2倍",
				tipInfo2 = "金雞母的效果被消除了"
			}, 
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1022,
				title = "招財貓",
				star = 2,
				passive = false,
				desc = "使用後所在的建物收益%每回合累進+1%(效果12回合)",
				effectRnds = 12,
				bufStackNum = 1,
				bufIconName = "buffIcon1022",
				tipInfo1 = "所在的{0}收益每回合累進加1%",
				tipInfo2 = "招財貓帶來的好處已經結束了"
			}, 
			new trickCardInfo(){ 
				type = TRICK_CARD_TYPE.MANAGE,
				serNum = 1023,
				title = "黃金招財貓",
				star = 4,
				passive = false,
				desc = "使用後所在的建物收益%每回合累進+1%(永久)",
				effectRnds = 99999,
				bufStackNum = 1,
				bufIconName = "buffIcon1023",
				tipInfo1 = "所在的{0}永久收益每回合累進加1%",
				tipInfo2 = "黃金招財貓的效果被消除了"
			}
		};
	
	/// <summary>
	/// Attack cards, all with passive = false. effectRnds is 0 for the twelve one-shot entries:
	/// 2005, 2009–2011, 2013, 2017–2021, 2023 and 2024. The rest have 1 to 8, e.g. 3 on 2007 and 1
	/// on 2008. Penalty sizes use a negative bufNum: -4 on 2002 and 2004, -5 on 2003, and -1 on
	/// 2017. 2016 is the only entry in any table with a negative bufMutiple. Amounts such as the
	/// 1200 and 600 of 2009, or the 1200 and 500 of 2018, are written only in the text.
	/// </summary>
	public static trickCardInfo[] attackCards = new trickCardInfo[]{
			new trickCardInfo(){
				// star also matters to the defence cards through their descriptions. The desc of
				// 3002 covers attacks of 1 star or lower, so raising an attack here from 1 to 2
				// stars takes it outside that text. The number of tipInfo slots varies per card:
				// the tipInfo1 of 2009 uses four ({0} to {3}), while those of 2001 and 2004 use
				// none. If a string is filled with string.Format, passing fewer arguments than its
				// highest slot needs throws a FormatException.
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2001,
				title = "拜請衰神",
				star = 1,
				passive = false,
				desc = "請衰神詛咒對手,接下來4回合可能不會發生好事",
				effectRnds = 4,
				bufIconName = "buffIcon2001",
				tipInfo1 = "被衰神纏身，一段時間內可能會很衰…",
				tipInfo2 = "衰神已經離去了，可以稍微安心了"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2002,
				title = "製造客訴糾紛",
				star = 1,
				passive = false,
				desc = "對方的其中一項類建物收益-4%(效果4回合)",
				effectRnds = 4,
				bufNum = -4,
				bufIconName = "buffIcon2002",
				tipInfo1 = "{0}手上的{1}收益率減少了4%",
				tipInfo2 = "客訴糾紛造成的損害已經結束了"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2003,
				title = "散布假消息",
				star = 2,
				passive = false,
				desc = "對方的任一項類的收益率all-5%(效果8回合)",
				effectRnds = 8,
				bufNum = -5,
				bufIconName = "buffIcon2003",
				tipInfo1 = "{0}手上的{1}收益率通通減少了5%",
				tipInfo2 = "假消息造成的損害已經結束了"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2004,
				title = "毀謗形象",
				star = 3,
				passive = false,
				desc = "對方的所有收益率all-4%(效果8回合)",
				effectRnds = 8,
				bufNum = -4,
				bufIconName = "buffIcon2004",
				tipInfo1 = "手上的所有建物收益率通通減少了4%",
				tipInfo2 = "毀謗形象造成的損害已經結束了"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2005,
				title = "下迷藥",
				star = 1,
				passive = false,
				desc = "對方原地休息一回合",
				effectRnds = 0,
				tipInfo1 = "遭到下迷藥，原地休息一回合"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2006,
				title = "指派商業間諜",
				star = 1,
				passive = false,
				desc = "對方無法使用經營卡片(效果4回合)",
				effectRnds = 4,
				bufIconName = "buffIcon2006",
				tipInfo1 = "有商業間諜滲透，無法使用經營類的卡片"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2007,
				title = "強力黏膠",
				star = 1,
				passive = false,
				desc = "對方只會移動1步連續三回合,不能使用移動卡",
				effectRnds = 3,
				bufIconName = "buffIcon2007",
				tipInfo1 = "踩到強力黏膠，三回合內只能走一步，無法使用移動卡片"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2008,
				title = "對人用捕獸夾",
				star = 1,
				passive = false,
				desc = "將對方定在原地一回合,並且封印移動卡",
				effectRnds = 1,
				bufIconName = "buffIcon2008",
				tipInfo1 = "被夾在原地停留一回，無法使用移動卡片"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2009,
				title = "紅色炸彈攻擊",
				star = 2,
				passive = false,
				desc = "全體繳納紅包給自己(對方領先則給1200，對方落後則給600，對方很有錢時依比例給的更多)",
				effectRnds = 0,
				tipInfo1 = "{0}一共收到了{1}的禮金，{2}付出了{3}當作禮金給對方"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2010,
				title = "狗仔隊偷拍",
				star = 1,
				passive = false,
				desc = "使對方付出官司費<骰子點數x100>給銀行",
				effectRnds = 0,
				tipInfo1 = "遭偷拍，付出{0}擺平這件事情"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2011,
				title = "簽帳單",
				star = 1,
				passive = false,
				desc = "簽帳單,請對方付一筆錢給自己",
				effectRnds = 0,
				tipInfo1 = "{0}付出了{1}給{2}"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2012,
				title = "偷漏風",
				star = 1,
				passive = false,
				desc = "對方無法使用移動卡片(效果4回合)",
				effectRnds = 4,
				bufIconName = "buffIcon2012",
				tipInfo1 = "短期間內無法使用移動卡片"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2013,
				title = "拆除違章建築",
				star = 2,
				passive = false,
				desc = "將對方亂數一棟項目降低一等級",
				effectRnds = 0,
				tipInfo1 = "手上的{0}被拆了一部分，降低了一等級"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2014,
				title = "下降頭",
				star = 2,
				passive = false,
				desc = "對象的所有花費變為二倍(效果4回合)",
				effectRnds = 4,
				bufIconName = "buffIcon2014",
				tipInfo1 = "被詛咒了，短期間內所有的花費變為兩倍",
				tipInfo2 = "{0}身上降頭詛咒的效果已經消失了"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2015,
				title = "製造假車禍",
				star = 2,
				passive = false,
				desc = "擲骰子,依點數使對方休息1回合,或對方賠償你600,或自己到監牢休息1回合等其中一種發生",
				effectRnds = 4,
				tipInfo1 = "造成交通事故，使對方休息1回合"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2016,
				title = "煽動員工罷工",
				star = 2,
				passive = false,
				desc = "使用後所在的對手的建物收益歸0(效果4回合)",
				effectRnds = 4,
				bufMutiple = -1,
				bufIconName = "buffIcon2016",
				tipInfo1 = "{0}的{1}發生員工罷工了，這整個月都會沒有營收",
				tipInfo2 = "罷工結束，{0}的{1}恢復營收"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2017,
				title = "控告技術犯規",
				star = 2,
				passive = false,
				desc = "減少所在地的對方建物任意一項增益效果",
				effectRnds = 0,
				bufNum = -1,
				tipInfo1 = "消去了{0}的一項有利效果"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2018,
				title = "黑函攻擊",
				star = 2,
				passive = false,
				desc = "擲骰子,依數字出現3以上對方付給我方贖金1200,失敗的話就罰金500",
				effectRnds = 0,
				tipInfo1 = "對方迫於黑函的壓力，付了贖金1200"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2019,
				title = "僱用殺手",
				star = 3,
				passive = false,
				desc = "擲骰子,依數字有機率性將對方送回起點休息N回合",
				effectRnds = 0,
				tipInfo1 = "殺手成功達成任務，送{0}回起點休息{1}回合"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2020,
				title = "告發單",
				star = 3,
				passive = false,
				desc = "擲骰子,若骰子出現4以下,則對方坐牢休息2回合",
				effectRnds = 0,
				tipInfo1 = "告發成功，送{0}去坐牢2回合"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2021,
				title = "無名之火",
				star = 3,
				passive = false,
				desc = "將所在地對方建物回歸平地",
				effectRnds = 0,
				tipInfo1 = "{0}的{1}遭到惡火吞噬，夷為平地"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2022,
				title = "行動封鎖",
				star = 3,
				passive = false,
				desc = "對方無法使用任何卡片(效果4回合)",
				effectRnds = 4,
				bufIconName = "buffIcon2022",
				tipInfo1 = "{0}的行動遭到封鎖，短期間內無法使用任何卡片",
				tipInfo2 = "{0}行動封鎖的效用解除了"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2023,
				title = "黑手部隊結盟",
				star = 4,
				passive = false,
				desc = "接下來可選兩張攻擊道具卡一起使用",
				effectRnds = 0,
				bufIconName = "buffIcon2023",
				tipInfo1 = "這回合可以連續使用兩張攻擊卡片"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.ATTACK,
				serNum = 2024,
				title = "怒火燎原",
				star = 4,
				passive = false,
				desc = "將一整條街建物夷為平地",
				effectRnds = 0,
				tipInfo1 = "整條街的建物通通都被惡火吞噬，夷為平地"
			}
		};
	
	/// <summary>
	/// Defence cards, all with passive = true, and every tipInfo1 has a {0} slot. Only 3007 has a
	/// duration (effectRnds 8), an icon and a tipInfo2. The other nine have effectRnds 0 and set no
	/// icon.
	/// </summary>
	public static trickCardInfo[] defenceCards = new trickCardInfo[]{
			new trickCardInfo(){
				// No defence entry sets bufNum or bufMutiple. The sums involved, 200 for 3001, 300
				// per block for 3007 and 2000 for 3010, therefore exist in this table only as desc
				// and tipInfo1 wording. Editing one of those strings changes what players read,
				// not any number stored here.
				type = TRICK_CARD_TYPE.DEFENCE,
				serNum = 3001,
				title = "萬用保險",
				star = 1,
				passive = true,
				desc = "當遭到命運或被陷害回到起點必須休息時,獲得保險理賠200",
				effectRnds = 0,
				tipInfo1 = "{0}啟動了萬用保險，獲得200理賠金"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.DEFENCE,
				serNum = 3002,
				title = "護身玩偶",
				star = 1,
				passive = true,
				desc = "可以抵銷一次對方1星以下的陷害行動",
				effectRnds = 0,
				tipInfo1 = "{0}啟動了護身玩偶，抵消了來自對方的輕度陷害一次",
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.DEFENCE,
				serNum = 3003,
				title = "神奇防彈背心",
				star = 1,
				passive = true,
				desc = "可以抵消任何休息的行動一次",
				effectRnds = 0,
				tipInfo1 = "{0}啟動了防彈背心，不用被送回起點休息了",
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.DEFENCE,
				serNum = 3004,
				title = "傳說中的律師",
				star = 2,
				passive = true,
				desc = "可以抵消任何送往監牢的行動一次",
				effectRnds = 0,
				tipInfo1 = "{0}聘請了傳說中的律師，不用被抓去蹲監牢了",
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.DEFENCE,
				serNum = 3005,
				title = "替身影武者",
				star = 3,
				passive = true,
				desc = "可以抵消任何對自己的陷害行動一次",
				effectRnds = 0,
				tipInfo1 = "{0}啟動了替身影武者，有替身擋著我甚麼事都沒發生",
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.DEFENCE,
				serNum = 3006,
				title = "安撫員工",
				star = 1,
				passive = true,
				desc = "可以抵銷一次收益歸0的效果",
				effectRnds = 0,
				tipInfo1 = "{0}安撫了員工回到正常軌道，營收狀態回復了",
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.DEFENCE,
				serNum = 3007,
				title = "除厄守護神",
				star = 2,
				passive = true,
				desc = "抵擋任何對象來的陷害效果,但每擋一次就要付出300(觸發後效果8回合)",
				effectRnds = 8,
				bufIconName = "buffIcon3007",
				tipInfo1 = "{0}啟動了除厄守護神，抵擋了對手的陷害，付出了300費用",
				tipInfo2 = "{0}除厄守護神的效果消失了"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.DEFENCE,
				serNum = 3008,
				title = "反擊陷阱",
				star = 1,
				passive = true,
				desc = "遭受對方陷害攻擊時,雖然中了其效果,但是使對方原地休息1回合",
				effectRnds = 0,
				tipInfo1 = "{0}啟動了反擊陷阱，對方遭受反擊休息1回合",
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.DEFENCE,
				serNum = 3009,
				title = "逆轉之鏡",
				star = 4,
				passive = true,
				desc = "任何對象來的陷害效果,就這樣原封不動的反彈給本人",
				effectRnds = 0,
				tipInfo1 = "{0}啟動了逆轉之鏡，反彈效果給施用者",
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.DEFENCE,
				serNum = 3010,
				title = "災難預備金",
				star = 2,
				passive = true,
				desc = "遭受全體災害影響時,啟動效果可獲得2000輔助金",
				effectRnds = 0,
				tipInfo1 = "{0}啟動災難預備金，獲得2000的輔助",
			}
		};
	
	/// <summary>
	/// Move cards, all with passive = true and effectRnds 0. The step cards 4005–4011 (one to six
	/// steps, then zero for 4011) and the extra-dice cards 4003 and 4004 carry no numeric field.
	/// Apart from their text, serNum is the only field that tells them apart. Only 4002, 4012, 4013
	/// and 4014 set tipInfo1, and only 4013 and 4014 set an icon.
	/// </summary>
	public static trickCardInfo[] moveCards = new trickCardInfo[]{
			new trickCardInfo(){
				// Every array lists its cards in ascending serNum with no gaps. A card's index is
				// therefore its serNum minus the first serial of its group: 4006 sits at
				// moveCards[5], and 1007 at manageCards[6]. Adding an entry out of order or
				// skipping a serial breaks that match.
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4001,
				title = "人類大砲",
				star = 1,
				passive = true,
				desc = "隨機彈向任一地點,降落後行動結束並可進行買賣",
				effectRnds = 0,
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4002,
				title = "搜救直升機",
				star = 2,
				passive = true,
				desc = "直接載回到起點,並且可獲得技術點",
				effectRnds = 0,
				tipInfo1 = "{0}成功回到起點，獲得30技術點",
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4003,
				title = "超快計程車",
				star = 1,
				passive = true,
				desc = "下回移動骰子變3顆",
				effectRnds = 0,
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4004,
				title = "頂尖超跑",
				star = 2,
				passive = true,
				desc = "下回移動骰子變4顆",
				effectRnds = 0,
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4005,
				title = "一歩卡",
				star = 2,
				passive = true,
				desc = "下回移動時只走一歩",
				effectRnds = 0,
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4006,
				title = "二歩卡",
				star = 1,
				passive = true,
				desc = "下回移動時只走二歩",
				effectRnds = 0,
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4007,
				title = "三歩卡",
				star = 2,
				passive = true,
				desc = "下回移動時只走三歩",
				effectRnds = 0,
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4008,
				title = "四歩卡",
				star = 1,
				passive = true,
				desc = "下回移動時只走四歩",
				effectRnds = 0,
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4009,
				title = "五步卡",
				star = 2,
				passive = true,
				desc = "下回移動時只走五歩",
				effectRnds = 0,
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4010,
				title = "六步卡",
				star = 1,
				passive = true,
				desc = "下回移動時只走六歩",
				effectRnds = 0,
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4011,
				title = "原地踏步卡",
				star = 3,
				passive = true,
				desc = "下回移動時只走零歩",
				effectRnds = 0,
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4012,
				title = "時空任意門",
				star = 4,
				passive = true,
				desc = "任意指定要到達的位置",
				effectRnds = 0,
				tipInfo1 = "{0}使用了時空任意門，請指定要前往的位置"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4013,
				title = "順風而飛",
				star = 1,
				passive = true,
				desc = "下回移動骰子的步數都變2倍",
				effectRnds = 0,
				bufIconName = "buffIcon4013",
				tipInfo1 = "{0}順風而飛的行進，移動的步數將變成骰子點數2倍"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.MOVE,
				serNum = 4014,
				title = "逆風而行",
				star = 1,
				passive = true,
				desc = "下回移動骰子的步數都變成1/2",
				effectRnds = 0,
				bufIconName = "buffIcon4014",
				tipInfo1 = "{0}逆風而緩慢的行進，移動的步數將變骰子點數一半"
			}
		};
	
	/// <summary>
	/// Special cards, all with passive = false. Only 5003 has a duration (99999) and an icon; the
	/// rest are instant, with effectRnds 0. The random ranges in the desc text (10–30 for 5002 and
	/// 300–2000 for 5005) and the 1000 per card of 5004 are not stored in any field here.
	/// </summary>
	public static trickCardInfo[] specCards = new trickCardInfo[]{
			new trickCardInfo(){
				// In this table tipInfo1 always starts with a {0} slot. 5002, 5004 and 5005 add a
				// {1} slot for the points gained, the money recovered or the amount received. A
				// caller filling the string of 5002 would pass the player's name and, for example,
				// 25 as the points.
				type = TRICK_CARD_TYPE.SPEC,
				serNum = 5001,
				title = "高科技儀器",
				star = 1,
				passive = false,
				desc = "增加20技術點",
				effectRnds = 0,
				tipInfo1 = "{0}使用了高科技儀器，增加20技術點"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.SPEC,
				serNum = 5002,
				title = "研發新技術",
				star = 2,
				passive = false,
				desc = "增加10~30亂數技術點",
				effectRnds = 0,
				tipInfo1 = "{0}成功研發新技術，增加{1}技術點"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.SPEC,
				serNum = 5003,
				title = "打通政商名流",
				star = 2,
				passive = false,
				desc = "下一次的建物升級或改建免費",
				effectRnds = 99999,
				bufIconName = "buffIcon5003",
				tipInfo1 = "{0}打通了政商名流，下一次的建物升級或改建免費"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.SPEC,
				serNum = 5004,
				title = "發起愛心義賣",
				star = 3,
				passive = false,
				desc = "自己手中所有卡片賣出，並且每張回收1000",
				effectRnds = 0,
				tipInfo1 = "{0}發起愛心義賣，把手上的卡片通通賣出給別人，回收{1}資金"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.SPEC,
				serNum = 5005,
				title = "參與慈善活動",
				star = 1,
				passive = false,
				desc = "獲得一筆亂數(300~2000)捐款",
				effectRnds = 0,
				tipInfo1 = "{0}獲得捐款贊助{1}"
			},
			new trickCardInfo(){
				type = TRICK_CARD_TYPE.SPEC,
				serNum = 5006,
				title = "海外企業結盟",
				star = 1,
				passive = false,
				desc = "再獲得兩張1星手段卡",
				effectRnds = 0,
				tipInfo1 = "{0}取得了兩張手段卡片"
			}
		};
	
};
