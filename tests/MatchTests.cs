using System;
using UnityEngine;
using Xunit;

/// <summary>
/// A match on a small test board (TestBoard), handed to the game scene where the loading scene
/// hands it the models, and driven by frames and clicks as a player would.
/// </summary>
public class MatchTests
{
    internal const string OK = "gameUIRoot/btnMainOK";
    internal const string Action = "gameUIRoot/UIPLControl/actBeforeWg/btnAction";
    internal const string Throw1 = "gameUIRoot/UIPLControl/actThrowDiceWg/btnThrowDice1";
    internal const string After = "gameUIRoot/UIPLControl/actAfterWg/btnGrp/";
    internal const string BuyWg = "gameUIRoot/UIPLControl/buyEstate_wg/";

    // Stage mapId with the packages bought, as the lobby's Play leaves it and the loading scene
    // hands over its models: here the test board of 3 streets of 5 tiles and the start.
    internal static void StartMatch(TestGame game, uint mapId, params int[] packages)
    {
        game.SavePlayer();
        globalObject.Instance.mapStageInfo = maps.getInfoByIdx(mapId);
        globalObject.Instance.plSelRoleIdx = 1;
        foreach (int p in packages) globalObject.Instance.plInfo.cardPackageBuyed.Add(cardPackagesList.infos[p]);
        TestBoard.HandOver(TestBoard.Map(3, 5));
        game.Load("game", 0.1f);
    }

    internal static bool Shown(string path) { return TestGame.Shown(path); }

    internal static void Until(Func<bool> done, float seconds = 20f) { TestGame.Until(done, seconds); }

    internal static roleBase Player { get { return globalObject.Instance.leadingRole; } }

    // From the opening hand to the player's first roll onto a bare tile, stopped on its actions.
    internal static void FirstRoll(TestGame game)
    {
        Until(() => Shown(OK));
        TestBoard.ClearCards();
        game.Click(OK);
        Until(() => Shown(Action));
        game.Click(Action);
        game.Click(Throw1);
        Until(() => Shown(After + "btnEnd"));
    }

    [Fact]
    public void MatchStartsOnTheBoard()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0, 0, 2);
            Until(() => Shown(OK));
            Assert.Equal(16, tileBlock.allTileList.Count);
            Assert.Equal(2, roleBase.allRoleArr.Count);
            foreach (roleBase r in roleBase.allRoleArr)
            {
                Assert.Same(tileBlock.startBlock, r.curBlock);
                Assert.Equal(0, r.cash);
            }
            // Three cards from each of the two packages bought.
            Assert.Equal(6, Player.cardsOwn.Count);
        }
    }

    [Fact]
    public void SingleCardsAloneAreDealtAndTheMatchStarts()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0, 7, 8);
            // The deal turns up the two cards, and the package goes, for OK.
            const string Dealt = "handCards/cardInitGetWg/";
            Until(() => Shown(Dealt + "Cards/card2") && !Shown(Dealt + "CardsPackage/card_package"));
            Assert.False(Shown(Dealt + "Cards/card3"));
            game.Click(OK);
            Until(() => Shown(Action));
            Assert.Equal(new[] { 1021, 1023 }, Player.cardsOwn.ConvertAll(c => c.sno));
        }
    }

    [Fact]
    public void PlayerRollsAndMoves()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0);
            FirstRoll(game);
            int pt = PlayerPrefs.GetInt("gameDiceTotalPt");
            Assert.InRange(pt, 1, 6);
            Assert.Same(TestBoard.At(pt), Player.curBlock);
            Assert.True(Shown(After + "btnBuy"));
        }
    }

    [Fact]
    public void BuyingLandAndBuilding()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0);
            FirstRoll(game);
            tileBlock tile = Player.curBlock;
            Player.skillPoint = 10;
            game.Click(After + "btnBuy");
            Assert.True(Shown(BuyWg + "bgDetail/btnBuy"));

            // 2002 needs 20 skill points, more than the player has: the buy button takes no tap.
            UIDriver.Click(Icon(game, 2002));
            game.Click(BuyWg + "bgDetail/btnBuy");
            Assert.Null(tile.owner);

            UIDriver.Click(Icon(game, 1001));
            game.Click(BuyWg + "bgDetail/btnBuy");
            Until(() => Player.cash != 0);
            Assert.Same(Player, tile.owner);
            Assert.Equal(1001, tile.buildingCtrlOnBlk.info.number);
            Assert.Equal(-250 - tile.landCost, Player.cash);
        }
    }

    [Fact]
    public void DoubledCostFlashesAndThePlainCostKeepsItsColour()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0);
            FirstRoll(game);
            UILabel minus = game.Find(BuyWg + "bgDetail/infoLabels/total/minus").GetComponent<UILabel>();
            Color plain = minus.color;
            // Trick 2014 doubles the cost: the buy screen opens on "x2" in red.
            Player.trickEffects.Add(2014, new trickCardInfo(trickCardLogic.getTrickCardInfo(2014)));
            game.Click(After + "btnBuy");
            Assert.Equal("x2", minus.text);
            Assert.Equal(Color.red, minus.color);

            Player.trickEffects.Remove(2014);
            UIDriver.Click(Icon(game, 1001));
            Assert.StartsWith("-", minus.text);
            Assert.Equal(plain, minus.color);
        }
    }

    [Fact]
    public void TurnEndsEnemyPlaysNewTurnStarts()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0);
            FirstRoll(game);
            gameScnLogic logic = globalObject.Instance.mainGameLogic;
            game.Click(After + "btnEnd");
            Until(() => roleBase.curActRole != Player);
            roleBase enemy = roleBase.curActRole;
            Until(() => enemy.curBlock != tileBlock.startBlock);
            Until(() => roleBase.curActRole == Player && Shown(Action), 60f);
            Assert.Equal(2, logic.curTurns);
            Assert.Equal(2, PlayerPrefs.GetInt("curTurns"));
        }
    }

    [Fact]
    public void ExitMatchToLobby()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0);
            Until(() => Shown(OK));
            game.Click(OK);
            Until(() => Shown(Action));
            game.Click("gameUIRoot/UISystemPanel/menuWg/btnMainMenu", 1f);
            game.Click("gameUIRoot/UISystemPanel/menuWg/subMenuGrid/menuItem5");
            game.Click("gameUIRoot/UISystemPanel/exitGameWg/bg/btnOK");
            Until(() => Engine.Find("Lobby_UI") != null);
            Assert.False(globalObject.Instance.isContinueGame);
            Assert.Equal(1, PlayerPrefs.GetInt("lastScene"));
            Assert.False(PlayerPrefs.HasKey("gameRoleData"));
        }
    }

    // The buy list's icon of a building.
    internal static GameObject Icon(TestGame game, int number)
    {
        foreach (Transform t in game.Find(BuyWg + "bgList/be_scrollView/UIGrid1").transform)
            if (t.GetComponent<buildingIcon>().bdInfo.number == number) return t.gameObject;
        throw new Exception("no icon " + number);
    }
}
