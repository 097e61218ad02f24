/*
 * Holds fixed dialogue scripts written in Traditional Chinese. There is a one-entry hint for
 * negotiation, a long tutorial that covers the lobby and the first city, and one script for each
 * of three boss opponents. Each script is an array of speakInfo, and each speakInfo pairs an atlas
 * index and a portrait sprite name with an ordered string array of lines. Nothing here reads or
 * steps through the scripts. The static field initialisers build the arrays before the class is
 * first used, and every reader then shares those same instances. A "\n" inside a string forces a
 * break within one line of text.
 */
using UnityEngine;

/// <summary>
/// The class has no instance members, so it works purely as a data table. Inside an array, an entry
/// is identified only by its position, so inserting, removing or reordering entries shifts the
/// index of every later entry for any code that picks them by index.
/// </summary>
public class speakInfoList
{

    /// <summary>
    /// A single entry with two lines, using atlas index 0 and the same portrait as the tutorial.
    /// The first line tells the player to clear every opposing count with the capital-increase
    /// button or by rolling dice. The second says dice may be rolled at most three times; nothing
    /// in this array enforces that limit, since it is only text.
    /// </summary>
    public static speakInfo[] negotiationInfos = new speakInfo[]{        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "請使用<增資>按鈕或<擲骰子>的方法消除掉所有的反對者數後，即可交涉成功。",
                "請注意最多只可以擲三次骰子喔！"
            }
        }
    };

    /// <summary>
    /// Forty-four tutorial steps, all with atlas index 0 and portrait player_005_graphic, each
    /// holding one to six lines. They run from the lobby welcome through buying a card pack and a
    /// scripted first city with fixed rolls of 3, 4, 3, 2, 6 and 6. They then cover card types,
    /// chain-store and competition effects, rewards, the shop, characters and the collection, and
    /// end with a farewell. Text does not identify entries: index 24 repeats only the last line of
    /// index 23, and indexes 28 and 31 carry the same roll-6 line. For example, the card-type
    /// explanation sits at index 17.
    /// </summary>
    public static speakInfo[] teachInfos = new speakInfo[]{        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "哈囉～！歡迎來到好野人的世界，這裡就由我--妮可 來為您服務喔！",
                "首先這裡是遊戲大廳，剛進入遊戲可能還有很多地方不曉得，不過一步一步慢慢來。",
                "讓我們先進入城市關卡吧！",
                "首先來看看下方有幾個按鈕，請先點選「挑戰」。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "再來點選畫面中央的城市圖型，目前先開放一個新手都市，讓我們來試試遊戲的玩法。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這裡可以購買手段卡包，每種卡包裡面有三張手段卡，手段卡的使用方法待會會介紹，",
                "先讓我們購買一包綜合卡包來試試吧。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "買了一包卡包，點選「遊戲開始」可以進入遊戲，不過就算不買卡包也是可以進入遊戲的呦！",
                "購買卡包時只要注意，是否超過手段卡手持的上限，一開始最大只能持有５張，",
                "藉著Ｒａｎｋ上升，以及花費珍珠貝，都可以解鎖手持卡片的上限張數。",
                "現在先讓我們開始遊戲吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這裡是新手都市的全景，角色的出發點都一樣，並且依順時鐘方向進行移動。",
                "介面的左下方是你的名字、資金、技術點等資訊，反對邊的右上角是你的對手的資訊。\n資金跟技術點對遊戲來說都是很重要的物品。",
                "右下是行動跟觀察，在開始行動之前可以先觀察周圍情況，再判斷怎麼前進喔！\n首先我們先點選行動吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這裡點選一顆或是兩顆骰子都可以依照步數移動棋子前進，因為這是示範教學，所以這裡先忽略擲骰子吧，用固定步數前進。",
                "首先假設我們骰到了３，前進３步。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "您的棋子走到了一塊空地上，這空地沒有人的就可以蓋建物了，就先點選「買下」吧。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這裡是購買建物的介面，請看看介面左邊，有「餐飲」、「服務」、「物流」、「生產」等種類，並且可以切換看看內容。",
                "基本上這四個種類有著相生，相剋的屬性關係，請看屬性關係表。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "依這圖示表示「餐飲」對「服務」有利，「服務」對「物流」有利．．．以此類推。",
                "選自己拿手的種類來蓋，或者看對手的種類應變，是左右這場遊戲勝負的關鍵所在喔！",
                "我們就先選擇「餐飲」的一間來蓋吧！先蓋一棟炸雞店。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "接下來換對手的回合，他也一樣，先忽略擲骰子的過程吧！假設他骰到了４。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "您看！對手也蓋了一間炸雞店，要跟您競爭了，不過不用擔心！\n接下來換您的回合。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這次也假設骰到了３。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "咦？您撿到了掉在地上的一張卡片，我看我看．．．，是綠色的移動卡「六步卡」。"
            }
        },

        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這些卡待會可以使用看看囉！先來蓋一間店吧，這次來蓋小吃店。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "假設這次對手骰到了２。"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "嗯？您有沒有發現，對手踩到了您剛蓋好的小吃店，並沒有付什麼過路費，反而店前面的數字＋５。",
                "其實這個數字是這塊地的「人氣值」，相當於「買氣」、「熱絡度」等等，一開始都是１００。",
                "隨著有人踏上這塊地，人氣值就會上漲，人氣值越高將會對有些店的收益有加成喔！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "接下來讓我們來試試有關手段卡片的使用方式囉！來點開中央下方的卡組吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "手段卡又分為四種類，依顏色來區分，有陷害卡、經營卡、防禦卡以及移動卡。",
                "<陷害卡>也就是以陷害對方為主的手段卡。\n<經營卡>是以操作經營手下資產為手段的卡片。\n<移動卡>就是改變您移動方式的手段卡。",
                "再來就是<防禦卡>，水色的防禦卡並不能打出去，他是被動式的手段卡。",
                "<防禦卡>作用為對抗對方的<陷害卡>的存在，只要手上有防禦卡就可以安心許多了。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "先打出<料理技術專精>看看吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這是經營卡，會對你所蓋過的餐飲類做強化，營收也會短期間增加。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "接下來請再次點開中央下方的卡組。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "再來請打這張，<六步卡>！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "一個回合內可以連續打出多張手段卡，不過要注意喔，一種類的卡一次只能打出一張。",
                "每打出一張，在您的頭像旁邊會出現小圖示，表示該種類的卡片已不能再打另一張。",
                "那就讓我們繼續行動吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "前方出現分歧路了，不過這城市規則都是照著順時鐘方向前進，選擇哪一條都可以，只要可以繞一圈回到起點都行。",
                "這裡就先縮短路徑，選擇中間這條路吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這裡就先縮短路徑，選擇中間這條路吧！"
            }
        },

        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "試著再蓋一間小吃店吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "有沒有發現對手剛剛對你用了陷害卡，卻一點事也沒有？",
                "那是因為你手上的防禦卡起作用了，當遭受對手的陷害時，被動的防禦卡會自動啟動效果，幫你擋下一次陷害喔！",
                "那麼我們試著還擊看看，來點選陷害卡片吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "你看！陷害卡奏效了，這樣就可以把對手甩在後面了！",
                "就讓我們繼續前進吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這次假設您骰到了６點。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這次我們依然蓋小吃店，請點選。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "剛剛的效果是「連鎖店」達成的效果，只要在全城市中同一種店蓋３間以上，就是達成連鎖店的條件。",
                "成為連鎖店的每一間店面都會增加收益比率喔！那麼連鎖越多間店面，收益就會越多不是嘛！",
                "靠著這股氣勢，我們來繼續行動吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這次假設您骰到了６點。"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "只要經過起點，技術點就會增加２０。\n而如果是剛好踩在起點上的話，技術點則會加３０。",
                "有了技術點就可以消費技術點去蓋較高級的店面了。",
                "獲得技術點的方式除了經過起點之外，經由命運、卡片等等方式也可以取得，甚至對某些店作投資也有機會取得技術點。",
                "那麼我們的示範教學只剩下一些了，最後讓我們試著在這塊地上蓋點什麼吧！對了！那就再蓋一間炸雞店看看吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "咦！？競爭效果！這是怎麼回事呢？",
                "原來不是只要同一間店一直蓋就好了，在同一條街上如果有同樣的店３間以上，就會引發同業競爭效果。",
                "開連鎖店也要隨時注意有沒有同店被競爭到哦，這樣才不會虧大了。",
                "接下來就是玩到這個關卡條件達成就可以過關，只要在一年期間內賺到指定的資金就可以過關，很簡單吧！",
                "不過有些關卡的過關條件各自不同哦，在挑戰以前建議先確認一下過關條件吧。",
                "請您點選ＭＥＮＵ系統裡的<說明>，\n再點選<過關條件>可以確認現在城市的過關條件內容是什麼。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "那麼新手都市的示範教學就先到此為止了，恭喜您完成新手都市關卡。\n讓我們回到大廳繼續介紹吧。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "辛苦了！回到大廳可以取得獎勵哦！只要順利過關，取得的獎勵會更豐富！",
                "獲勝過關的獎勵種類分別有『ＥＸＰ』『ＭＥＤＡＬ』以及『珍珠』。",
                "『ＥＸＰ』也就是經驗值，只要累積經驗值，Ｒａｎｋ就會上升，Ｒａｎｋ到達一定程度就會漸漸解鎖新的物品。",
                "另外只要達成過關條件，並且優於一般成績的話，就能夠獲得３顆星的評價，將有機會可以解鎖新的物品或建物哦！",
                "挑戰各關卡時也努力取得３顆星評價吧！",
                "剛剛的獎勵多贈送了10顆珍珠，讓我們來試試看購買商城的物品吧。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "請看這邊，可以用珍珠來解鎖一些機能，新角色，還有新建物執照。",
                "我們先用得來的10珍珠解鎖這個新角色「郝友乾」吧。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "你看！這個角色已經解鎖，你將可以在角色欄中選取你剛解鎖的新角色。",
                "讓我們來看看有哪些角色可選吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這裡是擁有角色的介面，滑動上下可以看到處在欄位外的角色，可以隨意選擇一個角色之後就會用他進入遊戲。"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "點選想要使用的角色後，接下來讓我們看看收集的介面吧！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這個收集冊是你目前為止收集下來的資料，包括「建物執照」「個人成就」等等，可以在大廳時隨時翻閱參考這些資料。",
                "先來看看個人成就的部分！"
            }
        },        
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "剛剛我們在新手都市中有達到了連鎖店了吧，這裡就有一個成就達成了，可以點選這裡領取獎賞。"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "這樣你就達成了第一個「連鎖店店長」的成就了！恭喜恭喜！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_005_graphic",
            roleSpeak = new string[]{
                "以上就是好野人的世界大致的介紹，還滿意嗎？",
                "如果還有不曉得的地方請點選左下的系統齒輪，裡面有各種說明會幫助你喔！",
                "祝你挑戰順利，我是服務員妮可，下次再見！"
            }
        }
    };

    public static speakInfo[] boss1Infos = new speakInfo[]{
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "歡迎光臨我的莊園，讓我們來一較高下吧！"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "可惡！看起來我的技術點不夠。\n沒辦法，只好先放棄這次開店的機會了。"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "請看看吧，這是我的前菜。"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "你的動作得快點了哦！"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "這裡也來增添一點獨特的風味吧。"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "主菜要上桌囉！"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "再來一道！"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "又追加一道！"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "我也得加快腳步了… "
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "用這招來了結吧！招待不週，不用客氣！"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "差不多該結束了，你能趕上我們的差距嗎。"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "很可惜，在餐飲界你是無法比得上我的，從結果就可以證明一切。"
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "嚇！… … 了、了不起，\n不過… ，等等…",
                "我還有機會！ "
            }
        },
        new speakInfo(){leftAtlasIdx = 1,
            rightRoleSprite = "player_006_graphic",
            roleSpeak = new string[]{
                "將我的料理技術提升到極致！"
            }
        }
    };

    /// <summary>
    /// Eleven single-line entries for the second boss, with atlas index 0 and portrait
    /// player_008_graphic, voiced as a self-styled queen of the service industry. They include an
    /// opening challenge, a terse "hmph", a taunt when ahead, disbelief at being overtaken at index
    /// 5, and a renewed push after being caught at index 6.
    /// </summary>
    public static speakInfo[] boss2Infos = new speakInfo[]{
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "是哪位這麼有勇氣，敢挑戰本姑娘的領域，讓你瞧瞧我的厲害！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "哼！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "...世間萬物都該拜倒在我的裙下，唯有我認同的美好事物才能跟我平起平坐！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "快步前進！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "本姑娘服務業女王的封號怎麼可能讓你輕易的小看呢，\n回去練練再來，下去吧！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "怎… 怎麼可能？我竟然被你超越了！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "不錯不錯！竟然能追上本姑娘，那這樣如何！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "該開始認真了吧？"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "再認真一點吧？"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "嗯～ ，讓本姑娘看看接下來該怎麼走…，\n好！就這麼決定！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_008_graphic",
            roleSpeak = new string[]{
                "看看你還有什麼手段可以挽回這個劣勢。"
            }
        }
    };

    /// <summary>
    /// Ten entries for the third boss, with atlas index 0 and portrait player_009_graphic, themed
    /// on logistics and racing. Only index 0 has two lines: an entrance line, then "but this is as
    /// far as you go" with a forced break inside it. Index 8 reacts to being overtaken and vows the
    /// contest is not over.
    /// </summary>
    public static speakInfo[] boss3Infos = new speakInfo[]{
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_009_graphic",
            roleSpeak = new string[]{
                "竟然能來到本大爺這~",
                "不過！\n也到此為止了！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_009_graphic",
            roleSpeak = new string[]{
                "催落去！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_009_graphic",
            roleSpeak = new string[]{
                "補充能量彈藥，準備超車！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_009_graphic",
            roleSpeak = new string[]{
                "哈哈哈！吃我這招啦！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_009_graphic",
            roleSpeak = new string[]{
                "來來來！你來你來！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_009_graphic",
            roleSpeak = new string[]{
                "這遊戲就是要整人才爽快！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_009_graphic",
            roleSpeak = new string[]{
                "吃我一記！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_009_graphic",
            roleSpeak = new string[]{
                "物流業就是要這樣搞，看我的！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_009_graphic",
            roleSpeak = new string[]{
                "不會吧！我竟然被超過了… ，這怎麼可能！\n… 不過！… 還沒完呢！！"
            }
        },
        new speakInfo(){leftAtlasIdx = 0,
            rightRoleSprite = "player_009_graphic",
            roleSpeak = new string[]{
                "誰能比我更快！"
            }
        }
    };
}
