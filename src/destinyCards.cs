/*
 * Holds the fixed catalogue of destiny-card events as static data and computes nothing. Each entry
 * has a serial number, title, priority, description, round count and buff values, which
 * destinyInfo copies out by serial number. Two lists of serial numbers mark some events as bad or
 * neutral.
 */
using System.Collections.Generic;
using UnityEngine;


public class destinyCards {
    /// <summary>
    /// Every member is static, so an instance carries no data; all reads go through the class name.
    /// </summary>
    public destinyCards() {
    }

    /// <summary>
    /// The 38 entries are listed with serNum 1 through 38 in order, so entry n sits at index n-1,
    /// as destinyInfo(int) requires. Fields that an initializer leaves out keep the parameterless
    /// constructor's defaults: bufNum 0, bufMutiple 1.0 and empty tip strings. An effectRnds of 0
    /// marks a one-off event. Entries 12, 20 and 37 set bufMutiple to -1, and rmEffectID pairs
    /// entries 2 with 3 and 16 with 17, with 0 everywhere else.
    /// </summary>
    public static destinyInfo[] infos = {
        new destinyInfo() { serNum = 1, title = "發生車禍", priority = 15, desc = "回到起點休息1回,並且無法獲得技術點", effectRnds = 0, rmEffectID = 0 },
        new destinyInfo() { serNum = 2, title = "經濟不景氣", priority = 20, desc = "場上所有建物收益率-5%,持續4回合", bufNum = -5, effectRnds = 4, rmEffectID = 3, 
                                          bufIconName = "buffIcon2",
                                          tipInfo1 = "場上所有的建物收益率都減少了5%",
                                          tipInfo2  = "不景氣回復了" },

        new destinyInfo() { serNum = 3, title = "經濟好轉", priority = 20, desc = "場上所有建物收益率+5%,持續4回合", bufNum = 5, effectRnds = 4, rmEffectID = 2, 
                                          bufIconName = "buffIcon3",
                                          tipInfo1 = "場上所有的建物收益率都增加了5%",
                                          tipInfo2  = "景氣影響逐漸趨緩" },
        
        new destinyInfo() { serNum = 4, title = "臨時徵稅", priority = 15, desc = "手上所有建物每筆各徵收50繳交到國庫", effectRnds = 0, rmEffectID = 0,tipInfo1 = "共繳交了{0}到國庫"},
        new destinyInfo() { serNum = 5, title = "遭遇惡意投訴", priority = 12, desc = "自己的《服務類》收益率x0.5倍,持續4回合", bufMutiple = 0.5f, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon5",
                                          tipInfo1 = "服務業慘遭惡意投訴，收益率剩下一半",
                                          tipInfo2  = "惡意投訴的影響已經收拾了"},
        new destinyInfo() { serNum = 6, title = "十大青年楷模", priority = 10, desc = "獲得獎金+500", effectRnds = 0, rmEffectID = 0 },


        new destinyInfo() { serNum = 7, title = "農作物豐收", priority = 5, desc = "場上所有的《生產類》收益率x1.5倍,效用持續4回合", bufMutiple = 1.5f, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon7",
                                          tipInfo1 = "場上所有的生產類收益都x1.5倍",
                                          tipInfo2 = "因農作物豐收造成的生產類影響已經結束了"},
        new destinyInfo() { serNum = 8, title = "風災侵害", priority = 5, desc = "場上所有的生產類收益率x0.5倍,效用持續4回合", bufMutiple = 0.5f, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon8",
                                          tipInfo1 = "場上所有的生產類收益都少了一半",
                                          tipInfo2  = "風災所造成的影響已經結束了"},
        new destinyInfo() { serNum = 9, title = "飲食中毒風波", priority = 15, desc = "自己的餐飲類收益率x0.5倍,效用持續4回合", bufMutiple = 0.5f, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon9",
                                          tipInfo1 = "手上的餐飲類收益都少了一半",
                                          tipInfo2 = "飲食中毒所造成的影響已經結束了"},
        new destinyInfo() { serNum = 10, title = "原物料漲價", priority = 12, desc = "場上所有的餐飲類收益率x0.5倍,效用持續4回合", bufMutiple = 0.5f, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon10",
                                          tipInfo1 = "場上所有的餐飲類收益都少了一半",
                                          tipInfo2 = "原物料漲價所帶來的影響已經平復"},
        new destinyInfo() { serNum = 11, title = "生產過剩", priority = 12, desc = "自己的生產類收益率x0.5倍,效用持續4回合", bufMutiple = 0.5f, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon11",
                                          tipInfo1 = "手上的生產類收益都少了一半",
                                          tipInfo2 = "生產過剩所造成的影響已經結束了"},
        new destinyInfo() { serNum = 12, title = "員工罷工", priority = 10, desc = "自己的餐飲類、服務類、物流類、生產類的其中一種收益率變0,持續4回合", bufMutiple = -1f, effectRnds = 4, rmEffectID = 0 ,
                                          bufIconName = "buffIcon12",
                                          tipInfo1 = "手上的{0}類收益變成0，一個月內賺不到錢了",
                                          tipInfo2 = "員工罷工的風波已經平息了"},
        new destinyInfo() { serNum = 13, title = "新聞宣傳效應", priority = 20, desc = "自己所在地如果有建物,其收益率x1.5倍,效用持續4回合", bufMutiple = 1.5f, effectRnds = 4, rmEffectID = 0, 
                                          bufIconName = "buffIcon13",
                                          tipInfo1 = "新聞大力宣傳，所在地的{0}收益變成1.5倍",
                                          tipInfo2 = "新聞宣傳的效果已經退燒了"},
        new destinyInfo() { serNum = 14, title = "獲美食評鑑獎", priority = 20, desc = "獲得獎金300,並且自己的餐飲類收益率+5%,效用持續4回合", bufNum = 5, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon14",
                                          tipInfo1 = "獲得獎金300，並且手上的餐飲類收益率增加了5%",
                                          tipInfo2 = "美食評鑑獎的效應已經結束了"},
        new destinyInfo() { serNum = 15, title = "獲最佳服務獎", priority = 20, desc = "獲得獎金300,並且自己的服務類收益率+3%,效用持續4回合", bufNum = 3, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon15",
                                          tipInfo1 = "獲得獎金300，並且手上的服務類收益率增加了3%",
                                          tipInfo2 = "最佳服務獎的效應已經結束了"},
        new destinyInfo() { serNum = 16, title = "股市大漲", priority = 15, desc = "接下來的二回合內，依照所走的步數獲得每步x30的資金", bufNum = 0, effectRnds = 3, rmEffectID = 17,
                                          bufIconName = "buffIcon16",
                                          tipInfo1 = "走了{0}步，獲得{1}資金",
        },
        new destinyInfo() { serNum = 17, title = "股市大跌", priority = 15, desc = "接下來的二回合內，依照所走的步數損失每步x30的資金", bufNum = 0, effectRnds = 3, rmEffectID = 16, 
                                          bufIconName = "buffIcon17",
                                          tipInfo1 = "走了{0}步，損失{1}資金",
        },
        new destinyInfo() { serNum = 18, title = "祝融肆虐", priority = 12, desc = "將場上自己任意一棟產業建物回歸平地", bufNum = 0, effectRnds = 0, rmEffectID = 0,tipInfo1 = "{0}的{1}慘遭大火吞噬，變成了空地",},
        new destinyInfo() { serNum = 19, title = "地牛翻身", priority = 8, desc = "所有玩家都有任意一棟產業建物回歸平地", bufNum = 0, effectRnds = 0, rmEffectID = 0 ,tipInfo1 = "{0}的{1}與{2}的{3}被地震震垮，變成了空地",},
        new destinyInfo() { serNum = 20, title = "大水氾濫", priority = 4, desc = "所有玩家一個月收益率歸零", bufMutiple = -1f, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon20",
                                          tipInfo1 = "城市遭到大水災，場上所有建物這個月都沒有收入",
        },
        new destinyInfo() { serNum = 21, title = "捲入誹聞風波", priority = 12, desc = "付遮羞費400,若現金不足則監獄坐牢2回合", effectRnds = 0, rmEffectID = 0,
                                          tipInfo1 = "{0}付出了遮羞費400，度過了這次危機",
                                          tipInfo2 = "沒錢擺平這件事情，將去坐牢2回合"
        },
        new destinyInfo() { serNum = 22, title = "捲入貪污弊案", priority = 6, desc = "付交保金1000,若現金不足則監獄坐牢2回合", effectRnds = 0, rmEffectID = 0,
                                          tipInfo1 = "{0}付了交保金1000，度過了這次危機",
                                          tipInfo2 = "交保金籌不出來，將去坐牢2回合"
        },
        new destinyInfo() { serNum = 23, title = "違反勞基法", priority = 10, desc = "罰款500,若現金不足則監獄坐牢2回合", effectRnds = 0, rmEffectID = 0,
                                          tipInfo1 = "{0}交出了500罰款，平息這次糾紛",
                                          tipInfo2 = "沒錢繳罰款，遭到扣押坐牢2回合"
        },


        new destinyInfo() { serNum = 24, title = "油價大漲", priority = 12, desc = "場上所有的物流類收益率x0.5,持續4回合", bufMutiple = 0.5f, effectRnds = 4, rmEffectID = 0, 
                                          bufIconName = "buffIcon24",
                                          tipInfo1 = "場上所有的物流類收益都少了一半",
                                          tipInfo2 = "油價上漲的影響逐漸趨緩"},
        new destinyInfo() { serNum = 25, title = "人才流失", priority = 12, desc = "場上所有的服務類收益率x0.5,持續4回合", bufMutiple = 0.5f, effectRnds = 4, rmEffectID = 0, 
                                          bufIconName = "buffIcon25",
                                          tipInfo1 = "場上所有的服務類收益都少了一半",
                                          tipInfo2 = "人才流失的影響逐漸趨緩"},
        new destinyInfo() { serNum = 26, title = "收受生日禮物", priority = 4, desc = "從所有人手中各亂數抽取一張卡片入手", effectRnds = 0, rmEffectID = 0,
                                          tipInfo1 = "自{0}手中獲得了一張卡片",
                                          tipInfo2 = "{0}的手上並沒有卡片"},
        new destinyInfo() { serNum = 27, title = "遭遇詐騙", priority = 8, desc = "花費500買得一張1星的亂數卡片", effectRnds = 0, rmEffectID = 0 ,
                                          tipInfo1 = "花費了500，買到了一張卡片"},
        new destinyInfo() { serNum = 28, title = "打品牌官司", priority = 10, desc = "擲骰子,數字出現4以上對方付給我方最多建物的產業項類每棟100,反之我方須賠給對方自己最多建物的產業項類每棟100", effectRnds = 0, rmEffectID = 0,
                                          tipInfo1 = "官司勝訴，共獲得了{0}賠償金額",
                                          tipInfo2 = "官司敗訴，共賠給對方{0}金額"},
        new destinyInfo() { serNum = 29, title = "拾金不昧", priority = 30, desc = "獲得獎勵100", effectRnds = 0, rmEffectID = 0 },
        new destinyInfo() { serNum = 30, title = "路見不平", priority = 20, desc = "獲得回禮一張2星的亂數道具卡", effectRnds = 0, rmEffectID = 0,
                                          tipInfo1 = "獲得回禮一張卡片",} ,
        new destinyInfo() { serNum = 31, title = "遇到奧客", priority = 30, desc = "賠償300消災", effectRnds = 0, rmEffectID = 0 },
        new destinyInfo() { serNum = 32, title = "被外星人綁架", priority = 6, desc = "自地圖上消失1回合,且不會成為卡片效果指定的目標,歸來後增加50技術點", effectRnds = 1, rmEffectID = 0, 
                                          bufIconName = "buffIcon32",
                                          tipInfo1 = "被外星人綁走了…",
                                          tipInfo2 = "被外星人放回來了，莫名其妙地增加50技術點" 
        },
        new destinyInfo() { serNum = 33, title = "被流星砸中", priority = 4, desc = "休息一回合,再起之後可能會有好事?", effectRnds = 1, rmEffectID = 0, 
                                          bufIconName = "buffIcon33",
                                          tipInfo1 = "被流星砸中，休息1回合，到底是幸運還是不幸..."},
        new destinyInfo() { serNum = 34, title = "境內流行性感冒", priority = 10, desc = "所在地的那條街的人氣值-30", effectRnds = 0, rmEffectID = 0 ,
                                          tipInfo1 = "發生了流行性感冒，這條街的人氣值下降30"},
        new destinyInfo() { serNum = 35, title = "地方大型慶典", priority = 10, desc = "所在地的那條街的的人氣值+30", effectRnds = 0, rmEffectID = 0 ,
                                          tipInfo1 = "正在舉辦慶典，這條街的人氣值上升30"},
        new destinyInfo() { serNum = 36, title = "蝴蝶效應", priority = 8, desc = "不幸的連鎖使場上其中一人受傷回起點休息2回合", effectRnds = 2, rmEffectID = 0 ,
                                          tipInfo1 = "{0}因為坎坷的命運，使他受傷回起點休息2回合"},
        new destinyInfo() { serNum = 37, title = "遭遇工業污染", priority = 10, desc = "獲賠300,但是自己的生產類收益率變0,持續4回合", bufMutiple = -1f, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon37",
                                          tipInfo1 = "獲得賠償300，但是手上的生產類這個月沒收入了",
                                          tipInfo2 = "工業污染的影響已經結束了"},
        new destinyInfo() { serNum = 38, title = "業績拓展成功", priority = 10, desc = "自己的服務類、物流類收益率x1.2倍,持續4回合", bufMutiple = 1.2f, effectRnds = 4, rmEffectID = 0,
                                          bufIconName = "buffIcon38",
                                          tipInfo1 = "手上的服務類、物流類收益上漲了2成",
                                          tipInfo2 = "業績拓展的利多已經消散了"},

    };

	// 壞事事件
	public static List<int> badCardsSno = new List<int>() { 1, 2, 4, 5, 8, 9, 10, 11, 12, 17, 18, 19, 20, 21, 22, 23, 24, 25, 27, 31, 34, 36, 37 };

	// 中性事件
	public static List<int> neutralCardsSno = new List<int>() { 28, 33 };
}
