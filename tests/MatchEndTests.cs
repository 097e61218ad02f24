using UnityEngine;
using Xunit;
using static MatchTests;

/// <summary>
/// The later jobs of a match on the test board: own buildings, the week and month summaries,
/// the end of a match with its rewards in the lobby, and a saved match continued.
/// </summary>
public class MatchEndTests
{
    const string SellWg = "gameUIRoot/popupWg/buildingSellSelect/";
    const string Popup = "gameUIRoot/popupWg/textMsg/";
    const string Reward = "Lobby_UI/rewardWg/bg/";
    const string LobbyOK = "Lobby_UI/commonUI/btnOK";
    const string MonthWg = "gameUIRoot/UIGameInfo/monthSumWg/UIMonthAssetSummaryWg";

    // The next turns up to the player's action bar on the tile it stood on (the month summary
    // taken with OK): a step lock of one lap, as a step-lock card sets, walks it round the board.
    static void LandAgain(TestGame game)
    {
        Until(() =>
        {
            if (Shown(OK)) UIDriver.Click(Engine.Find(OK));
            return roleBase.curActRole == Player && Shown(Action);
        }, 60f);
        TestBoard.ClearCards();
        Player.stepLock = tileBlock.allTileList.Count;
        game.Click(Action);
        Until(() => Shown(After + "btnEnd"), 30f);
    }

    // On the tile the first roll reached: the land and building 1001 bought with its buttons.
    static tileBlock BuyBuilding(TestGame game)
    {
        Player.skillPoint = 100;
        game.Click(After + "btnBuy");
        UIDriver.Click(Icon(game, 1001));
        game.Click(BuyWg + "bgDetail/btnBuy");
        return Player.curBlock;
    }

    // A match on stage 0 whose first roll buys the land and building 1001, until the enemy's turn.
    static tileBlock ShopBoughtOnFirstRoll(TestGame game)
    {
        StartMatch(game, 0);
        UnityEngine.Random.InitState(7);
        FirstRoll(game);
        tileBlock tile = BuyBuilding(game);
        Until(() => tile.buildingCtrlOnBlk != null && roleBase.curActRole != Player);
        return tile;
    }

    [Fact]
    public void UpgradeInvestAndSell()
    {
        using (TestGame game = new TestGame())
        {
            tileBlock tile = ShopBoughtOnFirstRoll(game);
            buildingCtrl bd = tile.buildingCtrlOnBlk;

            LandAgain(game);
            int cash = Player.cash;
            game.Click(After + "btnBuy_upgrade");
            Until(() => Player.cash != cash);
            Assert.Equal(1u, bd.curLevel);
            Assert.Equal(cash - (int)bd.info.cost[0], Player.cash);

            LandAgain(game);
            cash = Player.cash;
            game.Click(After + "btnBuy_invest");
            Assert.Equal(cash - (int)bd.info.spend[0], Player.cash);

            // Selling the building and keeping the land: "landicon" takes the land off the sale.
            LandAgain(game);
            cash = Player.cash;
            game.Click(After + "btnSell");
            game.Click(SellWg + "landicon");
            game.Click(SellWg + "btnOK");
            Assert.Null(tile.buildingCtrlOnBlk);
            Assert.Same(Player, tile.owner);
            Assert.Equal(cash + (int)bd.info.cost[1], Player.cash);

            // Bare land is sold through the yes/no popup.
            LandAgain(game);
            cash = Player.cash;
            game.Click(After + "btnSell");
            game.Click(Popup + "btnGrp2/btnOK");
            Assert.Null(tile.owner);
            Assert.Equal(cash + tile.landCost, Player.cash);
        }
    }

    [Fact]
    public void WeekIncomeAndMonthUpkeep()
    {
        using (TestGame game = new TestGame())
        {
            tileBlock tile = ShopBoughtOnFirstRoll(game);
            buildingCtrl bd = tile.buildingCtrlOnBlk;
            int cash = Player.cash;

            // The week's light balls bring the building's earnings into cash.
            Until(() => roleBase.curActRole == Player, 60f);
            Assert.True(bd.earn > 0);
            Assert.Equal(bd.earn, Player.totalEarnCurWeek);
            Assert.Equal(cash + bd.earn, Player.cash);

            // Turn 4 ends with the month summary; its OK takes the upkeep.
            Until(() =>
            {
                if (Shown(Action))
                {
                    TestBoard.ClearCards();
                    game.Click(Action);
                    game.Click(Throw1);
                }
                if (Shown(After + "btnEnd")) game.Click(After + "btnEnd");
                return Shown(MonthWg + "0") && Shown(OK);
            }, 200f);
            cash = Player.cash;
            game.Click(OK);
            Assert.Equal(-bd.spend, Player.totalSpendCurMonth);
            Assert.Equal(cash - bd.spend, Player.cash);
        }
    }

    // The month summary, as the month's end shows it, sorted by building and then the other way
    // round: a row for each building.
    [Fact]
    public void MonthSummarySortsByBuildingBothWays()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0);
            Until(() => Shown(OK));
            TestBoard.At(1).addBuildingOn(Player, buildingInfo.getBuildingInfobyNum(1001));
            TestBoard.At(2).addBuildingOn(Player, buildingInfo.getBuildingInfobyNum(1002));
            monthAssetSummaryWg month = game.Find(MonthWg + "0").GetComponent<monthAssetSummaryWg>();
            month.setAssetArray(Player.ownBlocksArr);
            month.showWidget(true);
            Engine.Run(1f);
            game.Click(MonthWg + "0/bg/btnGrps/btnSortBuilding");
            game.Click(MonthWg + "0/bg/btnGrps/btnSortBuilding");
            Assert.Equal(2, game.Find(MonthWg + "0/bg/uima_scrollView/UIGrid").transform.childCount);
        }
    }

    [Fact]
    public void PassEndsMatchRewardsInLobby()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0);
            UnityEngine.Random.InitState(7);
            FirstRoll(game);
            playerInfo pl = globalObject.Instance.plInfo;
            uint exp = pl.exp;
            int medals = pl.medalCnts, pearls = pl.pearlCnts;

            // Stage 0 is passed with 2000 in cash at the end of a week.
            Player.cash = 2000;
            game.Click(After + "btnEnd");
            Until(() =>
            {
                if (Shown(OK)) UIDriver.Click(Engine.Find(OK));
                return Shown("gameUIRoot/UIGameFinal/btnOK");
            }, 60f);
            int stars = globalObject.Instance.mapStageInfo.curStarCnts;
            int medalGet = globalObject.Instance.curMedalGet, expGet = globalObject.Instance.curExp;
            Assert.Equal(3, stars);
            Assert.Equal(2000 + Player.buildingEstate + Player.landEstate + Player.bonusPt, globalObject.Instance.curScore);

            game.Click("gameUIRoot/UIGameFinal/btnOK");
            Until(() => Engine.Find("Lobby_UI") != null);
            Until(() =>
            {
                if (Shown(LobbyOK)) UIDriver.Click(Engine.Find(LobbyOK));
                return Shown(Reward + "btnOK");
            }, 30f);
            Assert.Equal(exp + (uint)expGet, pl.exp);
            Assert.Equal(medals + medalGet, pl.medalCnts);
            Assert.Equal(pearls + 1, pl.pearlCnts);
            Assert.Equal(stars.ToString(), pl.eachStageStarCntsDict["0"]);

            // The reward screen's OK, and a new start of the program keeps the rewards.
            game.Click(Reward + "btnOK", 1f);
            Engine.Quit();
            game.Restart();
            StartSteps.StartToLobby(game);
            pl = globalObject.Instance.plInfo;
            Assert.Equal(exp + (uint)expGet, pl.exp);
            Assert.Equal((medals + medalGet).ToString(), game.Text("Lobby_UI/commonUI/userInfo/medal_pearl/medal/num"));
            Assert.Equal(stars.ToString(), pl.eachStageStarCntsDict["0"]);
        }
    }

    // The turn limit reached without a pass: no stars, the stage marked as played ("0"), a tenth
    // of the one-star experience and no medals.
    [Fact]
    public void TurnLimitEndsMatchWithoutStars()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0);
            mapInfo stage = globalObject.Instance.mapStageInfo;
            uint limit = stage.turnsLimit;
            stage.turnsLimit = 1;
            try
            {
                FirstRoll(game);
                game.Click(After + "btnEnd");
                Until(() => Shown("gameUIRoot/UIGameFinal/btnOK"), 60f);
                Assert.Equal(0, stage.curStarCnts);
                Assert.Equal("0", globalObject.Instance.plInfo.eachStageStarCntsDict["0"]);
                Assert.Equal(0, globalObject.Instance.curMedalGet);
                Assert.Equal(10, globalObject.Instance.curExp);
            }
            finally { stage.turnsLimit = limit; }
        }
    }

    [Fact]
    public void SavedMatchContinuesOnANewStart()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0);
            UnityEngine.Random.InitState(7);
            FirstRoll(game);
            int at = tileBlock.allTileList.IndexOf(Player.curBlock.transform);
            BuyBuilding(game);
            Until(() => roleBase.curActRole == Player && Shown(Action), 60f);
            int cash = Player.cash;
            TestBoard.At(at).buildingCtrlOnBlk.investProfitBuf += 2;
            int profit = TestBoard.At(at).buildingCtrlOnBlk.profitFinal;

            // The program ends mid-match and starts again: the loading scene picks the saved
            // match, and the board is handed over where it has set its (blank) models.
            Engine.Quit();
            game.Restart();
            game.Load("startPage", 1.6f);
            game.Click("startPage/startWord", 0f);
            Until(() => globalObject.Instance.curMapGo != null && globalObject.Instance.onAssetBundleDownloadFinish == null);
            Assert.Null(Engine.Find("gameMain"));
            TestBoard.HandOver(TestBoard.Map(3, 5));
            Until(() => Shown(Action), 30f);
            Assert.True(globalObject.Instance.isContinueGame);
            Assert.Equal(2, globalObject.Instance.mainGameLogic.curTurns);
            Assert.Equal(cash, Player.cash);
            Assert.Same(Player, TestBoard.At(at).owner);
            Assert.Equal(1001, TestBoard.At(at).buildingCtrlOnBlk.info.number);
            Assert.Equal(profit, TestBoard.At(at).buildingCtrlOnBlk.profitFinal);
        }
    }
}
