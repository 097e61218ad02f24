using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The match's widgets on the test board of MatchTests: buff icons, situation tips and the small
/// map, through the project's own code.
/// </summary>
public class MatchWidgetTests
{
    const string Buffs = "gameUIRoot/UIGameInfo/bufIconWidget/";
    const string SMap = "gameUIRoot/UISmallMap/";
    const string Before = "gameUIRoot/UIPLControl/actBeforeWg/";
    const string Ask = SMap + "anyMoveAskWg/bg/";
    const string Detail = "gameUIRoot/popupWg/UIBuildingDetailWg/bg/infoLabels/";
    const string CardUse = "gameUIRoot/UIPLControl/cardUseWg/";

    // Stage 0 on the board of 3 streets of 5 tiles, Random seeded after the scene's Start; on to
    // the player's first turn, the opening hand taken and no cards left on the board.
    static gameScnLogic PlayerTurn(TestGame game)
    {
        game.SavePlayer();
        globalObject.Instance.mapStageInfo = maps.getInfoByIdx(0);
        globalObject.Instance.plSelRoleIdx = 1;
        TestBoard.HandOver(TestBoard.Map(3, 5));
        game.Load("game", 0.1f);
        UnityEngine.Random.InitState(7);
        MatchTests.Until(() => MatchTests.Shown(MatchTests.OK));
        TestBoard.ClearCards();
        game.Click(MatchTests.OK);
        Ready();
        return globalObject.Instance.mainGameLogic;
    }

    // The player may use a card or roll, the hand slid in.
    static void Ready()
    {
        MatchTests.Until(() => MatchTests.Shown(MatchTests.Action) && MatchTests.Player.actStep == ROLE_ACT_STEP.ROLE_WAIT_SELECT_BEFORE);
        Engine.Run(1f);
    }

    // Card sno given to the player, and the hand pressed: the card view opens.
    static void Press(gameScnLogic g, int sno)
    {
        g.roleAddCard(MatchTests.Player, sno);
        g.arrangeCardsInHand(MatchTests.Player);
        Engine.Find("handCards/cardGrps/card1").SendMessage("OnMouseDown");
        Engine.Run(0.5f);
    }

    // Card sno given to the player and used with btnUse from the hand.
    static void Use(TestGame game, gameScnLogic g, int sno)
    {
        Press(g, sno);
        game.Click(CardUse + "descBg/btnUse");
    }

    // The sprites of a buff grid's shown icons.
    static string Icons(string grid)
    {
        string all = "";
        foreach (Transform t in Engine.Find(Buffs + grid).transform)
            if (t.gameObject.activeSelf) all += t.GetComponent<UISprite>().spriteName + " ";
        return all.Trim();
    }

    [Fact]
    public void BuffIconsShowOnTheirGridsTellTheirEffectAndGoWhenItEnds()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = PlayerTurn(game);
            Use(game, g, 4013); Ready();   // the player's next roll counts double
            Use(game, g, 2008); Ready();   // the enemy is held a round
            Use(game, g, 1001); Ready();   // catering incomes -2% for 8 rounds
            Assert.Equal("buffIcon4013", Icons("gridSelfIcon"));
            Assert.Equal("buffIcon2008", Icons("gridEnemyIcon"));
            Assert.Equal("buffIcon1001", Icons("gridWorldIcon"));

            // Held down, the icon tells its card; let go, the text goes.
            GameObject icon = Engine.Find(Buffs + "gridWorldIcon/icon0");
            icon.SendMessage("OnPress", true);
            Engine.Run(0.3f);
            Assert.Equal(trickCards.manageCards[0].desc, game.Text("gameUIRoot/popupWg/cardDesc/msg"));
            Assert.Equal("[剩餘8回合]", game.Text("gameUIRoot/popupWg/cardDesc/leftRnds"));
            icon.SendMessage("OnPress", false);
            Assert.False(MatchTests.Shown("gameUIRoot/popupWg/cardDesc"));

            // The double roll is spent on the roll; the enemy's hold ends when the round is over.
            game.Click(MatchTests.Action);
            game.Click(MatchTests.Throw1);
            MatchTests.Until(() => MatchTests.Shown(MatchTests.After + "btnEnd"));
            Assert.Equal("", Icons("gridSelfIcon"));
            game.Click(MatchTests.After + "btnEnd");
            MatchTests.Until(() => g.curTurns == 2 && MatchTests.Shown(MatchTests.Action), 60f);
            Assert.Equal("", Icons("gridEnemyIcon"));
            Assert.Equal("buffIcon1001", Icons("gridWorldIcon"));
        }
    }

    [Fact]
    public void CardViewAfterAUseShowsDropAndCancelAgain()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = PlayerTurn(game);
            Use(game, g, 4013); Ready();
            Press(g, 2008);
            Assert.True(MatchTests.Shown(CardUse + "btnDrop"));
            Assert.True(MatchTests.Shown(CardUse + "btnCancelAll"));
        }
    }

    [Fact]
    public void WorldDestinyIconsReplaceEachOther()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = PlayerTurn(game);
            // Good times (3), then bad times (2), run as landing on them runs them.
            foreach (int sno in new[] { 3, 2 })
            {
                g.destinylogic.curDestinyCard = Array.Find(destinyCards.infos, d => d.serNum == sno);
                g.destinylogic.runCurDestinyLogic();
            }
            Assert.Equal("buffIcon2", Icons("gridWorldIcon"));
        }
    }

    [Fact]
    public void SmallMapShowsTheBoardAndABuildingsDetails()
    {
        using (TestGame game = new TestGame())
        {
            PlayerTurn(game);
            TestBoard.At(2).addBuildingOn(MatchTests.Player.otherRole, buildingInfo.getBuildingInfobyNum(1001), false);
            game.Click(Before + "btnCheck");
            game.Click(Before + "btnSmallMap");
            const string Tile = SMap + "sMap001/street1/tile02/";
            Assert.Equal("100", game.Text(Tile + "labPopular"));
            Assert.Equal("manager_player2plate", game.Find(Tile + "ownerClr").GetComponent<UISprite>().spriteName);
            Assert.Equal("250", game.Text(Tile + "buildingIcon/labCost"));
            Assert.Equal(TestBoard.At(2).buildingCtrlOnBlk.profitFinal + "%", game.Text(Tile + "buildingIcon/labProfit"));
            Assert.Equal("x1", game.Text(SMap + "smapInfos/allBuildingType1/type0/num"));
            Assert.False(MatchTests.Shown(Ask));

            // Each toggle hides its value on the tiles, and shows it again.
            foreach (string[] t in new[] { new[] { "btnShowCost", "buildingIcon/labCost" }, new[] { "btnShowPofit", "buildingIcon/labProfit" }, new[] { "btnShowPopular", "labPopular" } })
            {
                game.Click(SMap + t[0]);
                Assert.False(MatchTests.Shown(Tile + t[1]));
                game.Click(SMap + t[0]);
                Assert.True(MatchTests.Shown(Tile + t[1]));
            }

            game.Click(Tile.TrimEnd('/'));
            Assert.Equal(TestBoard.At(2).buildingCtrlOnBlk.nameShowOut, game.Text(Detail + "name"));
            game.Click(SMap + "btnSMapClose");
            Assert.False(MatchTests.Shown(SMap));
            Assert.True(MatchTests.Shown(Before + "btnSmallMap"));

            // From the buy list too.
            game.Click(Before + "btnCancelCheck");
            game.Click(MatchTests.Action);
            game.Click(MatchTests.Throw1);
            MatchTests.Until(() => MatchTests.Shown(MatchTests.After + "btnBuy"));
            game.Click(MatchTests.After + "btnBuy");
            game.Click(MatchTests.BuyWg + "btnSmallMap2");
            Assert.True(MatchTests.Shown(SMap + "smapInfos"));
        }
    }

    [Fact]
    public void MoveCardPicksTheTileToGoToOnTheSmallMap()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = PlayerTurn(game);
            Use(game, g, 4012);
            MatchTests.Until(() => MatchTests.Shown(SMap));
            const string Tile = SMap + "sMap001/street2/tile03";
            Assert.True(MatchTests.Shown(Ask + "ask1"));
            Assert.False(MatchTests.Shown(SMap + "btnSMapClose"));
            Assert.True(MatchTests.Shown(Tile + "/moveSelect"));

            // A tile picked asks to confirm; cancelled, any tile may be picked again.
            game.Click(Tile);
            Assert.True(MatchTests.Shown(Ask + "ask2"));
            Assert.False(MatchTests.Shown(SMap + "sMap001/street1/tile01/moveSelect"));
            game.Click(Ask + "ask2/btnCancel");
            Assert.True(MatchTests.Shown(Ask + "ask1"));
            Assert.True(MatchTests.Shown(SMap + "sMap001/street1/tile01/moveSelect"));

            game.Click(Tile);
            game.Click(Ask + "ask2/btnOK");
            Assert.False(MatchTests.Shown(SMap));
            MatchTests.Until(() => MatchTests.Player.curBlock == TestBoard.At(8));
            MatchTests.Until(() => MatchTests.Shown(MatchTests.After + "btnBuy"));
        }
    }

    [Fact]
    public void SituationTipsShowInTurnAndATapDoesNotHideThem()
    {
        using (TestGame game = new TestGame())
        {
            PlayerTurn(game);
            const string Tip = "gameUIRoot/UITipsInfo/situationTips";
            Engine.Run(3f);
            Assert.False(MatchTests.Shown(Tip));
            // Two shops sold at once: the second sale's tip waits for the first's.
            string[] names = new string[2];
            for (int i = 0; i < 2; i++)
            {
                tileBlock t = TestBoard.At(1 + i);
                globalObject.isOnInitLoading = true;   // laid as the map's starting buildings are
                t.addBuildingOn(MatchTests.Player, buildingInfo.getBuildingInfobyNum(1001 + i), false);
                t.updateBuildingCombo(MatchTests.Player, t.buildingCtrlOnBlk);
                globalObject.isOnInitLoading = false;
                names[i] = t.buildingCtrlOnBlk.nameShowOut;
                t.roleSellThis(false);
            }
            Engine.Run(1f);
            Assert.Contains(names[0], game.Text(Tip + "/labText"));
            Assert.True(MatchTests.Shown(Tip + "/labText"));
            UIDriver.Click(Engine.Find(Tip));   // not a tip to tap away
            Engine.Run(2.5f);
            Assert.Contains(names[1], game.Text(Tip + "/labText"));
            Engine.Run(2.5f);
            Assert.False(MatchTests.Shown(Tip));
        }
    }

    [Fact]
    public void TipShownWhileAnotherIsUpStaysItsOwnTime()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = PlayerTurn(game);
            const string Tip = "gameUIRoot/UITipsInfo/situationTips/labText";
            Engine.Run(3f);
            g.situationTip.setAndShowTipText("first", 1.7f);
            Engine.Run(2f);
            // A card's tip shown straight away, as a trick card's is, before the first one closes.
            g.situationTip.setTipText("second");
            g.situationTip.showTipText(3f, 0, true);
            Engine.Run(1.5f);
            Assert.True(MatchTests.Shown(Tip));
            Assert.Equal("second", game.Text(Tip));
        }
    }

    [Fact]
    public void CashAndSkillCountersOfBothRolesCountToTheirNewValues()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = PlayerTurn(game);
            roleBase enemy = MatchTests.Player.otherRole;
            // Both change at once by different amounts, so the player's counters land first.
            g.roleCashAdd(MatchTests.Player, 100);
            g.roleCashAdd(enemy, 1000);
            g.roleSkillAdd(MatchTests.Player, 2);
            g.roleSkillAdd(enemy, 20);
            Engine.Run(3f);
            const string Info = "gameUIRoot/UIGameInfo/";
            Assert.Equal(MatchTests.Player.cash.ToString(), game.Text(Info + "plInfo_wg0/pl_asset/num"));
            Assert.Equal(enemy.cash.ToString(), game.Text(Info + "plInfo_wg1/pl_asset/num"));
            Assert.Equal(MatchTests.Player.skillPoint.ToString(), game.Text(Info + "plInfo_wg0/pl_skillPts/num"));
            Assert.Equal(enemy.skillPoint.ToString(), game.Text(Info + "plInfo_wg1/pl_skillPts/num"));
        }
    }
}
