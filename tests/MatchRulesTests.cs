using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The match rules (trick and destiny cards, negotiation, combos, popularity, skills, the enemy AI
/// and bosses) through the project's own code.
/// </summary>
public class MatchRulesTests
{
    [Fact]
    public void TrickDrawsKeepToTheOwnersUnlocksAndTheAskedType()
    {
        using (TestGame game = new TestGame())
        {
            playerInfo pl = globalObject.Instance.plInfo;
            pl.initLoadPlayerData(new cloudSaveData());
            pl.cardsCanGet.AddRange(playerInfo.unlockCardNum[6]);
            globalObject.Instance.mapStageInfo = maps.getInfoByIdx(0);   // enemy rank 1
            new GameObject("enemy").AddComponent<roleEnemy>().initEnemyLimitBymapId();
            Assert.DoesNotContain(playerInfo.unlockCardNum[6][0], roleEnemy.cardUnlockList);

            trickCardLogic cards = new trickCardLogic();
            cards.init();
            bool userGotRankCard = false;
            for (int i = 0; i < 200; i++)
            {
                trickCardInfo u = cards.takeOneTrickCard(ROLE_TYPE.USER, -1, TRICK_CARD_TYPE.NONE, TRICK_CARD_TYPE.NONE);
                Assert.Contains(u.serNum, pl.cardsCanGet);
                userGotRankCard |= playerInfo.unlockCardNum[6].Contains(u.serNum) && !playerInfo.unlockCardNum[0].Contains(u.serNum);
                Assert.Contains(cards.takeOneTrickCard(ROLE_TYPE.ENEMY, -1, TRICK_CARD_TYPE.NONE, TRICK_CARD_TYPE.NONE).serNum, roleEnemy.cardUnlockList);
                Assert.Equal(TRICK_CARD_TYPE.MOVE, cards.takeOneTrickCard(ROLE_TYPE.USER, -1, TRICK_CARD_TYPE.MOVE, TRICK_CARD_TYPE.NONE).type);
                Assert.NotEqual(TRICK_CARD_TYPE.ATTACK, cards.takeOneTrickCard(ROLE_TYPE.USER, -1, TRICK_CARD_TYPE.NONE, TRICK_CARD_TYPE.ATTACK).type);
                trickCardInfo low = cards.takeOneTrickCard(ROLE_TYPE.ENEMY, TRICK_CARD_TYPE.ATTACK, 2);
                Assert.True(low.type == TRICK_CARD_TYPE.ATTACK && low.star <= 2);
            }
            Assert.True(userGotRankCard);
        }
    }

    // Stage mapId on the test board, as the lobby's Play and the loading scene leave it.
    // With jail, a board of 2 streets of 4 tiles and a jail; Random seeded after the scene's Start.
    static gameScnLogic StartMatch(TestGame game, uint mapId, bool jail = false)
    {
        game.SavePlayer();
        globalObject.Instance.plInfo.initLoadPlayerData(cloudSaveData.loadFromLocal());
        globalObject.Instance.mapStageInfo = maps.getInfoByIdx(mapId);
        globalObject.Instance.plSelRoleIdx = 1;
        TestBoard.HandOver(jail ? TestBoard.Map(2, 4, true) : TestBoard.Map(3, 5));
        game.Load("game", 0.1f);
        UnityEngine.Random.InitState(7);
        return game.Find("gameMain").GetComponent<gameScnLogic>();
    }

    const string Card1 = "handCards/cardGrps/card1";
    const string CardUseWg = "gameUIRoot/UIPLControl/cardUseWg/";

    // The player's first turn: the hand waits for a card or the dice.
    static roleBase PlayerTurn(gameScnLogic g)
    {
        for (int i = 0; i < 20 && roleBase.curActRole.actStep != ROLE_ACT_STEP.ROLE_WAIT_SELECT_BEFORE; i++)
            Engine.Run(0.5f);
        Engine.Run(1f);   // the hand slides in and turns face up
        Assert.Same(globalObject.Instance.leadingRole, roleBase.curActRole);
        return roleBase.curActRole;
    }

    static void GiveCard(gameScnLogic g, roleBase role, int sno)
    {
        g.roleAddCard(role, sno);
        g.arrangeCardsInHand(role);
    }

    // A tap on the 3D card in the hand (the mouse on its collider).
    static void PressCard(string path)
    {
        Engine.Find(path).SendMessage("OnMouseDown");
        Engine.Run(0.5f);
    }

    [Fact]
    public void TrickCardFromTheHandCanBeDroppedOrUsedOncePerType()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = StartMatch(game, 0);
            Engine.Run(0.5f);
            GiveCard(g, globalObject.Instance.leadingRole, 1002);
            roleBase player = PlayerTurn(g);
            PressCard(Card1);
            game.Click(CardUseWg + "btnDrop", 2f);
            Assert.Empty(player.cardsOwn);
            Assert.False(player.usedTypeFlagCheck(TRICK_CARD_TYPE.MANAGE));

            GiveCard(g, player, 1001);
            PressCard(Card1);
            game.Click(CardUseWg + "descBg/btnUse", 3f);
            Assert.Empty(player.cardsOwn);
            Assert.True(player.usedTypeFlagCheck(TRICK_CARD_TYPE.MANAGE));
            Assert.Contains("\"1001\":\"8\"", PlayerPrefs.GetString("worldTrickData"));

            // A second card of the same type cannot be used this turn.
            GiveCard(g, player, 1002);
            PressCard(Card1);
            Assert.False(game.Find(Card1).GetComponent<card>().canBeUse);
        }
    }

    const string OK = "gameUIRoot/btnMainOK";
    const string Action = "gameUIRoot/UIPLControl/actBeforeWg/btnAction";
    const string After = "gameUIRoot/UIPLControl/actAfterWg/btnGrp/";
    const string NegoWg = "gameUIRoot/UIPLControl/negotiation_wg/";

    static bool Shown(string path) { return TestGame.Shown(path); }

    static void Until(Func<bool> done, float seconds = 60f) { TestGame.Until(done, seconds); }

    // A card given to the player and used with btnUse, until the player may act again.
    static void Use(TestGame game, gameScnLogic g, roleBase player, int sno)
    {
        GiveCard(g, player, sno);
        PressCard(Card1);
        game.Click(CardUseWg + "descBg/btnUse");
        Until(() => Shown(Action));
    }

    // Tile index as a continued match restores it from its saved state (e.g. "cardSernumOn", "ownerOrder").
    static tileBlock Lay(int index, string key, object value)
    {
        tileBlock tile = TestBoard.At(index);
        tile.loadTileSaveData(new Dictionary<string, object> { { key, value } });
        tile.setTileLastStateInGame();
        return tile;
    }

    // The move card 4005 (one step) and a roll: the player stops on tile 1.
    static void StepOntoTile1(TestGame game, gameScnLogic g, roleBase player)
    {
        Use(game, g, player, 4005);
        game.Click(Action);
        Until(() => player.curBlock == TestBoard.At(1));
    }

    [Fact]
    public void TrickCardsOfEachKindTakeEffect()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = StartMatch(game, 0);
            Engine.Run(0.5f);
            TestBoard.ClearCards();
            roleBase player = PlayerTurn(g), enemy = player.otherRole;
            int skill = player.skillPoint;
            Use(game, g, player, 5001);   // special: 20 skill points
            Assert.Equal(skill + 20, player.skillPoint);
            Use(game, g, player, 2005);   // attack: the other role rests a turn
            Assert.Equal(1, enemy.restTimes);
            Use(game, g, player, 4006);   // move: the next move is two steps
            game.Click(Action);
            Until(() => player.curBlock == TestBoard.At(2));
        }
    }

    [Fact]
    public void DefenceCardAnswersOnlyTheAttacksInItsTable()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = StartMatch(game, 0);
            Engine.Run(0.5f);
            roleBase player = PlayerTurn(g), enemy = player.otherRole;
            enemy.cardsOwn.Clear();
            GiveCard(g, enemy, 3006);   // answers 2016 only
            GiveCard(g, enemy, 3003);   // answers 2005
            Use(game, g, player, 2005);
            Assert.Equal(0, enemy.restTimes);
            Assert.Equal(new List<int> { 3006 }, enemy.cardsOwn.ConvertAll(c => c.sno));
        }
    }

    [Fact]
    public void OngoingEffectsTickAtTurnOverAndAreSaved()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = StartMatch(game, 0);
            Engine.Run(0.5f);
            TestBoard.ClearCards();
            Lay(1, "cardSernumOn", 3);   // destiny: all incomes +5% for 4 turns
            roleBase player = PlayerTurn(g), enemy = player.otherRole;
            Use(game, g, player, 1001);   // manage: catering income for 8 turns
            Use(game, g, player, 2006);   // attack: the other role can't use manage cards for 4 turns
            StepOntoTile1(game, g, player);
            Engine.Run(2f);
            game.Click(OK);
            Until(() => Shown(After + "btnEnd"));
            game.Click(After + "btnEnd");
            Until(() => g.curTurns == 2 && Shown(Action));
            Assert.Contains("\"1001\":\"7\"", PlayerPrefs.GetString("worldTrickData"));
            Assert.Contains("\"3\":\"3\"", PlayerPrefs.GetString("worldDestinyData"));
            Assert.Equal(3, enemy.trickEffects[2006].effectRnds);
        }
    }

    [Fact]
    public void AStoreBuffLastsThroughATurnOverActedByARoleWithoutStores()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = StartMatch(game, 0);
            Engine.Run(0.5f);
            TestBoard.ClearCards();
            roleBase player = PlayerTurn(g);
            tileBlock tile = TestBoard.At(3);
            tile.addBuildingOn(player, buildingInfo.getBuildingInfobyNum(1001), false);
            tile.updateBuildingCombo(player, tile.buildingCtrlOnBlk, false, false);
            Use(game, g, player, 1014);   // manage: a store of each type +2% for 8 turns
            Use(game, g, player, 2005);   // attack: the enemy, with no stores, rests a turn
            StepOntoTile1(game, g, player);
            Until(() => Shown(After + "btnEnd"));
            game.Click(After + "btnEnd");
            int leastBuf = 2;
            Until(() =>
            {
                leastBuf = Math.Min(leastBuf, tile.buildingCtrlOnBlk.trickProfitBuf);
                return g.curTurns == 2 && Shown(Action);
            });
            Assert.Equal(2, leastBuf);
            Assert.Equal(0, player.otherRole.ownStoreCnts);   // resting, it had no round to buy one
        }
    }

    // The player's first turn, stepping onto destiny card sno laid on tile 1 and opening it with the main OK.
    static roleBase OpenDestiny(TestGame game, int sno)
    {
        gameScnLogic g = StartMatch(game, 0, true);
        Engine.Run(0.5f);
        TestBoard.ClearCards();
        Lay(1, "cardSernumOn", sno);
        roleBase player = PlayerTurn(g);
        StepOntoTile1(game, g, player);
        Engine.Run(2f);   // the card turns face up
        game.Click(OK, 3f);
        return player;
    }

    [Fact]
    public void LandingOnADestinyCardOpensAndRunsIt()
    {
        using (TestGame game = new TestGame())
        {
            roleBase player = OpenDestiny(game, 6);   // a prize of 500
            Assert.Equal(500, player.cash);
            Assert.Null(TestBoard.At(1).cardOn);
        }
    }

    [Theory]
    [InlineData(35)]   // the street's popularity +30
    [InlineData(1)]    // back to the start, rest a turn
    [InlineData(21)]   // no 400 to pay: jail for 2 turns
    [InlineData(33)]   // a meteor: rest a turn
    [InlineData(32)]   // kidnapped for a turn
    public void DestinyCardEffects(int sno)
    {
        using (TestGame game = new TestGame())
        {
            roleBase player = OpenDestiny(game, sno);
            Engine.Run(3f);
            switch (sno)
            {
                case 35: Assert.Equal(TestBoard.At(7).popular + 30, TestBoard.At(3).popular); break;   // streets 1 and 2
                case 1: Assert.Same(tileBlock.startBlock, player.curBlock); Assert.Equal(1, player.restTimes); break;
                case 21: Assert.Same(tileBlock.jailBlock, player.curBlock); Assert.True(player.isInJail); Assert.Equal(2, player.restTimes); break;
                case 33: Assert.True(player.isMeteor); Assert.Equal(1, player.restTimes); Assert.True(player.destinyEffects.ContainsKey(33)); break;
                case 32: Assert.True(player.isKidnapped); Assert.True(player.destinyEffects.ContainsKey(32)); break;
            }
        }
    }

    [Fact]
    public void AJailedRoleLosesItsHoldAndTheOtherRoleMovesOnceATurn()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = StartMatch(game, 0, true);
            Engine.Run(0.5f);
            TestBoard.ClearCards();
            Lay(1, "cardSernumOn", 21);   // no 400 to pay: jail for 2 turns
            roleBase player = PlayerTurn(g), enemy = player.otherRole;
            StepOntoTile1(game, g, player);
            player.trickEffects.Add(2007, new trickCardInfo(trickCardInfo.allTrickCardsDictionary[2007]));   // one step a turn for 3 turns
            Engine.Run(2f);
            game.Click(OK);
            const string RestOK = "gameUIRoot/popupWg/textMsg/btnGrp1/btnOK";
            Until(() => !player.isFirstRoundRest);   // the jail popup is up
            game.Click(RestOK);
            int enemyMoves = 0;
            bool moving = false;
            Until(() =>
            {
                if (enemy.actStep == ROLE_ACT_STEP.ROLE_MOVE && !moving) enemyMoves++;
                moving = enemy.actStep == ROLE_ACT_STEP.ROLE_MOVE;
                return g.curTurns == 2;
            });
            Assert.Equal(1, enemyMoves);
            Assert.False(player.trickEffects.ContainsKey(2007));
        }
    }

    [Fact]
    public void AnEarthquakeIndemnifiesEveryHolderOfTheIndemnityCard()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = StartMatch(game, 0, true);
            Engine.Run(0.5f);
            TestBoard.ClearCards();
            Lay(1, "cardSernumOn", 19);   // destiny: an earthquake levels a building of each owner
            roleBase player = PlayerTurn(g), enemy = player.otherRole;
            StepOntoTile1(game, g, player);
            foreach (roleBase role in new[] { player, enemy })
            {
                tileBlock tile = TestBoard.At(role.order + 2);
                tile.addBuildingOn(role, buildingInfo.getBuildingInfobyNum(1001), false);
                tile.updateBuildingCombo(role, tile.buildingCtrlOnBlk, false, false);
                GiveCard(g, role, 3010);   // defence: 2000 for a building lost to a disaster
            }
            Engine.Run(2f);
            game.Click(OK, 3f);
            Until(() => enemy.cash == 2000, 30f);
            Assert.Equal(2000, player.cash);
            Assert.False(enemy.isIndemnity);
        }
    }

    // The enemy's tile 1 (bare land, or with building bd, laid as the match lays a role's starting
    // building), the player with this cash (and trick effect, if any) on it, and the negotiation
    // asked for.
    static tileBlock Negotiate(TestGame game, int bd, int cash, int effect = 0)
    {
        gameScnLogic g = StartMatch(game, 0);
        Engine.Run(0.5f);
        TestBoard.ClearCards();
        roleBase enemy = globalObject.Instance.leadingRole.otherRole;
        tileBlock tile = TestBoard.At(1);
        if (bd == 0)
            Lay(1, "ownerOrder", enemy.order);
        else
        {
            tile.addBuildingOn(enemy, buildingInfo.getBuildingInfobyNum(bd), false);
            tile.updateBuildingCombo(enemy, tile.buildingCtrlOnBlk, false, false);
        }
        roleBase player = PlayerTurn(g);
        g.roleCashAdd(player, cash);
        if (effect != 0)
            player.trickEffects.Add(effect, new trickCardInfo(trickCardInfo.allTrickCardsDictionary[effect]));
        StepOntoTile1(game, g, player);
        Until(() => Shown(After + "btnBuy_negotiate"));
        game.Click(After + "btnBuy_negotiate", 1f);
        return tile;
    }

    [Fact]
    public void BuildingBoughtByNegotiation()
    {
        using (TestGame game = new TestGame())
        {
            tileBlock tile = Negotiate(game, 1001, 5000);
            roleBase player = globalObject.Instance.leadingRole, enemy = player.otherRole;
            negotiationWg wg = game.Find(NegoWg).GetComponent<negotiationWg>();
            Assert.Equal(10, wg.oppsiteCnts);
            // Each raise of the offer wins one opponent over; with none left the deal is made.
            while (wg.oppsiteCnts > 0) game.Click(NegoWg + "mainWidget/dealInfo/btnAddMoney", 1f);
            Until(() => tile.owner == player);
            Assert.Equal(5000, player.cash + enemy.cash);
            Assert.InRange(enemy.cash, 1000, 1500);
            Assert.Equal(1, player.negotiationCnts);
        }
    }

    [Fact]
    public void DoubledPricesLimitTheRaisesToWhatTheBuyerCanPay()
    {
        using (TestGame game = new TestGame())
        {
            // 2014 doubles the price: the offer of 375 for 1001 costs 750, and 1300 covers four
            // raises, not ten.
            tileBlock tile = Negotiate(game, 1001, 1300, 2014);
            roleBase player = globalObject.Instance.leadingRole;
            negotiationWg wg = game.Find(NegoWg).GetComponent<negotiationWg>();
            for (int i = 0; i < 10; i++) game.Click(NegoWg + "mainWidget/dealInfo/btnAddMoney", 1f);
            Engine.Run(3f);
            Assert.Equal(6, wg.oppsiteCnts);
            Assert.NotSame(player, tile.owner);
            Assert.Equal(1300, player.cash);
        }
    }

    [Fact]
    public void NegotiationBuysBareLandOutrightAndFailsWithOpponentsLeft()
    {
        using (TestGame game = new TestGame())
        {
            tileBlock tile = Negotiate(game, 0, 5000);
            roleBase player = globalObject.Instance.leadingRole, enemy = player.otherRole;
            Assert.Same(player, tile.owner);
            Assert.Equal(tile.landCost, enemy.cash);
            Assert.Equal(5000 - tile.landCost, player.cash);
        }
        using (TestGame game = new TestGame())
        {
            // 20 opponents against 4009, no cash to raise the offer of 450: three rolls win at most 18.
            tileBlock tile = Negotiate(game, 4009, 500);
            roleBase player = globalObject.Instance.leadingRole;
            for (int i = 0; i < 3; i++) game.Click(NegoWg + "mainWidget/diceGrp", 5f);
            Until(() => roleBase.curActRole != player);
            Assert.NotSame(player, tile.owner);
            Assert.Equal(500, player.cash);
            Assert.Equal(0, player.negotiationCnts);
        }
    }
}
