/*
 * Plays matches through the game's own scene and logic, then checks combo flags, shop income, the
 * enemy AI's moves and the bosses' speech and turns. StartMatch fills globalObject.Instance with
 * the stage, map and role models before loading the game scene, then seeds the random generator.
 * Only after that do Player and Enemy, read from roleBase.allRoleArr, refer to the match's two
 * roles. Build puts shops down directly. Play and Round run frames and tap through speeches and
 * the OK dialog, with stepLock fixing how far each role moves so the enemy lands on known tiles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Building combos, the enemy AI and the bosses, on the test board of MatchTests, through the
/// project's own code.
/// </summary>
public class EnemyComboTests
{
    /// <summary>
    /// Widget paths shared with MatchTests. OK is a whole path handed to Engine.Find, while After
    /// and BuyWg are prefixes that a child name is appended to.
    /// </summary>
    const string OK = MatchTests.OK;
    const string After = MatchTests.After;
    const string BuyWg = MatchTests.BuyWg;

    // Stage mapId with the enemy model carrying this script, as the loading scene hands the models
    // over; the random generator seeded after the scene's Start.
    static void StartMatch(TestGame game, uint mapId, Type enemy)
    {
        // The globals are filled before game.Load so the scene finds this stage and both role
        // models when it loads. The enemy model's name comes from the stage, so a stage with
        // enemyIdx 2 needs a model called "enemy2".
        game.SavePlayer();
        globalObject.Instance.mapStageInfo = maps.getInfoByIdx(mapId);
        globalObject.Instance.plSelRoleIdx = 1;
        globalObject.Instance.curMapGo = TestBoard.Map(3, 5);
        globalObject.Instance.curPlRole = TestBoard.Role("character1", typeof(roleUser));
        globalObject.Instance.curEnemyRole = TestBoard.Role("enemy" + globalObject.Instance.mapStageInfo.enemyIdx, enemy);
        game.Load("game", 0.1f);
        // Seeded only after the load, so the draws made during the turns come out the same on
        // every run, whatever start-up used.
        UnityEngine.Random.InitState(8);
    }

    /// <summary>
    /// Index 0 is taken as the player and 1 as the enemy. Both are read anew on each use and mean
    /// nothing until StartMatch has loaded the scene.
    /// </summary>
    static roleBase Player { get { return roleBase.allRoleArr[0]; } }
    static roleBase Enemy { get { return roleBase.allRoleArr[1]; } }

    // A shop put on a tile as the map's starting buildings are (gameScnLogic.initLoadMap).
    static buildingCtrl Build(roleBase owner, int tile, int number)
    {
        // isOnInitLoading is set only for the placing and the combo update, then cleared, so the
        // rest of the match does not run as if the map were still loading.
        tileBlock t = TestBoard.At(tile);
        globalObject.isOnInitLoading = true;
        t.addBuildingOn(owner, buildingInfo.getBuildingInfobyNum(number), false);
        // Combos are updated right away, so flags and profitFinal are current when a test reads
        // them, both on this shop and on earlier shops it combines with, as the street tests
        // check.
        t.updateBuildingCombo(owner, t.buildingCtrlOnBlk);
        globalObject.isOnInitLoading = false;
        return t.buildingCtrlOnBlk;
    }

    static bool Has(buildingCtrl b, PROFIT_COMBO_FLAG flag) { return b.isHaveProfitComboFlags(flag); }
    const string Speech = "gameUIRoot/roleSpeakWg";

    // Runs frames until done, tapping through the boss's speeches once each is typed out (the
    // lines spoken are kept in spoken) and the main OK (month summary, cards dealt).
    static void Play(Func<bool> done, List<string> spoken = null, float seconds = 60f)
    {
        MatchTests.Until(() =>
        {
            // A line is read only once nextMark shows it is fully typed. The colour tags
            // "[000000]" and "[-]" are removed so the text compares equal to the plain lines in
            // speakInfoList.
            if (MatchTests.Shown(Speech + "/textFrame/nextMark"))
            {
                if (spoken != null) spoken.Add(Engine.Find(Speech + "/textFrame/content").GetComponent<UILabel>().text.Replace("[000000]", "").Replace("[-]", ""));
                UIDriver.Click(Engine.Find(Speech));
            }
            if (MatchTests.Shown(OK)) UIDriver.Click(Engine.Find(OK));
            // done is checked after that frame's taps, so a speech or OK that shows on the frame
            // the condition comes true is still tapped.
            return done();
        }, seconds);
    }

    // A turn of each: the player goes forward playerSteps and ends the turn, then the enemy moves
    // enemySteps (as a locked-step card makes them) and plays on until the player's next turn.
    static void Round(TestGame game, int playerSteps, int enemySteps, List<string> spoken = null)
    {
        // Starts only once it is the player's turn and the action button shows, so a Round can
        // follow any earlier step without acting during the previous turn.
        Play(() => roleBase.curActRole == Player && MatchTests.Shown(MatchTests.Action), spoken);
        TestBoard.ClearCards();
        // Set just before the action button starts the move, so the player moves exactly
        // playerSteps; every Round in these tests uses 1.
        Player.stepLock = playerSteps;
        game.Click(MatchTests.Action);
        MatchTests.Until(() => MatchTests.Shown(After + "btnEnd"));
        // The enemy's lock is set while the player's turn is still open, so it is in place before
        // the enemy moves. After Round(game, 1, 3) at the start, the enemy stands on tile 3.
        Enemy.stepLock = enemySteps;
        game.Click(After + "btnEnd");
        // Waiting first for the enemy's turn and then for the player's keeps the second wait from
        // passing at once, before the turn has changed hands.
        Play(() => roleBase.curActRole == Enemy, spoken);
        Play(() => roleBase.curActRole == Player && MatchTests.Shown(MatchTests.Action), spoken);
    }

    [Fact]
    public void CateringBossSpeaksAndPlaysItsScriptedTurns()
    {
        using (TestGame game = new TestGame())
        {
            // Map 1004 with roleBoss1. Before the first action, only the first line of
            // boss1Infos[0] may have been spoken.
            StartMatch(game, 1004, typeof(roleBoss1));
            List<string> spoken = new List<string>();
            Play(() => MatchTests.Shown(MatchTests.Action), spoken);
            Assert.Equal(new[] { speakInfoList.boss1Infos[0].roleSpeak[0] }, spoken);

            // Turn 5, while it leads: the starter (line 2), then card 1003 on its catering shops.
            globalObject.Instance.mainGameLogic.roleCashAdd(Enemy, 10000);
            // The match starts on turn 1 and each Round adds one, so after four rounds the boss's
            // scripted turn 5 falls in the fifth Round.
            for (int turn = 1; turn <= 4; turn++)
                Round(game, 1, 1, spoken);
            // Collected before the fifth round, so the card is checked on the catering shops the
            // enemy already owned when it played.
            List<buildingCtrl> catering = Enemy.ownBuildingsArr.FindAll(b => b.info.type == BUILDING_TYPE.CATERING);
            // Checking for absence first pins the starter line to the fifth round and not to any
            // earlier one.
            Assert.DoesNotContain(speakInfoList.boss1Infos[2].roleSpeak[0], spoken);
            Round(game, 1, 1, spoken);
            Assert.Contains(speakInfoList.boss1Infos[2].roleSpeak[0], spoken);
            Assert.NotEmpty(catering);
            foreach (buildingCtrl b in catering)
                Assert.True(b.trickEffects.ContainsKey(1003));
        }
    }

    [Theory]
    [InlineData(1005u, typeof(roleBoss2))]
    [InlineData(1006u, typeof(roleBoss3))]
    [InlineData(9u, typeof(roleBoss0))]
    public void OtherBossesOpenTheirStagesAndPlayTheirTurns(uint mapId, Type boss)
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, mapId, boss);
            List<string> spoken = new List<string>();
            Play(() => MatchTests.Shown(MatchTests.Action), spoken);
            // Stage 1005 speaks boss2Infos and 1006 speaks boss3Infos. Stage 9 with roleBoss0 has
            // no lines, so nothing may be spoken before the first action.
            speakInfo[] lines = mapId == 1005 ? speakInfoList.boss2Infos : mapId == 1006 ? speakInfoList.boss3Infos : null;
            if (lines == null) Assert.Empty(spoken);
            else Assert.Equal(lines[0].roleSpeak[0], spoken[0]);
            for (int turn = 1; turn <= 3; turn++)
                Round(game, 1, 1, spoken);
            // Turn 1 plus three rounds gives 4.
            Assert.Equal(4, globalObject.Instance.mainGameLogic.curTurns);
            Assert.NotEmpty(Enemy.ownBlocksArr);
        }
    }

    [Fact]
    public void GameInfoAndRoleStatusShowTheMatchState()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0, typeof(roleEnemy));
            MatchTests.Until(() => MatchTests.Shown(OK));
            game.Click(OK);
            Round(game, 1, 3);
            // Two more seconds of frames run before the panel texts are read below.
            Engine.Run(2f);
            const string Info = "gameUIRoot/UIGameInfo/";
            Assert.Equal(Player.cash.ToString(), game.Text(Info + "plInfo_wg0/pl_asset/num"));
            Assert.True(Enemy.cash < 0);
            // Negative cash is shown as "貸款 " followed by the amount without its sign: cash of
            // -1200 shows "貸款 1200".
            Assert.Equal("貸款 " + -Enemy.cash, game.Text(Info + "plInfo_wg1/pl_asset/num"));
            Assert.Equal(Player.skillPoint.ToString(), game.Text(Info + "plInfo_wg0/pl_skillPts/num"));
            Assert.Equal(Enemy.skillPoint.ToString(), game.Text(Info + "plInfo_wg1/pl_skillPts/num"));
            Assert.Equal((48 - 2).ToString(), game.Text(Info + "gameTime_wg/bg/timeLeftBG/num"));
            Assert.Equal("1月2周", game.Text(Info + "gameTime_wg/bg/dateTime"));

            // Opens the main menu, waits a second, then opens menuItem4, whose roleStatusWg table
            // is read below.
            game.Click("gameUIRoot/UISystemPanel/menuWg/btnMainMenu", 1f);
            game.Click("gameUIRoot/UISystemPanel/menuWg/subMenuGrid/menuItem4");
            const string Status = "gameUIRoot/UISystemPanel/roleStatusWg/bg/table1/";
            Assert.Equal("tester", game.Text(Status + "item1/roleHead/nickname"));
            Assert.Equal("RANK1", game.Text(Status + "item2/roleHead/rank"));
            // item2 is the enemy's row, ranked first. Its net profit is total income minus total
            // spending.
            Assert.Equal((Enemy.totalIncomeStack - Enemy.totalSpendStack).ToString(), game.Text(Status + "item2/netProfit/num"));
        }
    }

    [Fact]
    public void EnemyBuildsWithinItsStageLimits()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0, typeof(roleEnemy));
            MatchTests.Until(() => MatchTests.Shown(OK));
            game.Click(OK);
            Round(game, 1, 3);
            tileBlock tile = TestBoard.At(3);
            Assert.Same(tile, Enemy.curBlock);
            Assert.Same(Enemy, tile.owner);
            // Its first shop is of the stage's main kind, among the buildings its rank unlocks.
            Assert.Contains(tile.buildingCtrlOnBlk.info.number, roleEnemy.m_buildingUnlockList);
            Assert.Equal(globalObject.Instance.mapStageInfo.bdTypeMajor, tile.buildingCtrlOnBlk.info.type);
        }
    }

    [Fact]
    public void EnemyUpgradesItsShopBuysBareLandAndLeavesShopsOnStageZero()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0, typeof(roleEnemy));
            MatchTests.Until(() => MatchTests.Shown(OK));
            game.Click(OK);

            // Its own shop below the top level: it builds it up one level.
            buildingCtrl own = Build(Enemy, 3, 1001);
            // The enemy's 3 steps end on tile 3, its own shop, which must be one level higher
            // afterwards.
            Round(game, 1, 3);
            Assert.Equal(1u, own.curLevel);

            // The player's bare land, with cash to pay: it buys the land from the player.
            tileBlock land = TestBoard.At(5);
            // The land is handed to the player directly, both as the tile's owner and in the
            // player's own list, without a purchase.
            land.owner = Player;
            Player.addOwnBlock(land);
            // Extra cash so the enemy can pay. Its next 2 steps take it from tile 3 to tile 5.
            globalObject.Instance.mainGameLogic.roleCashAdd(Enemy, 5000);
            // Read before the round, so after the sale the player's cash must equal this plus
            // landCost.
            int playerCash = Player.cash;
            Round(game, 1, 2);
            Assert.Same(Enemy, land.owner);
            Assert.Equal(playerCash + land.landCost, Player.cash);

            // The player's shop: stage 0 allows no negotiation, so the shop stays the player's.
            buildingCtrl shop = Build(Player, 7, 2001);
            // Two more steps take the enemy from tile 5 to tile 7, the player's shop, which stage
            // 0 leaves in the player's hands.
            Round(game, 1, 2);
            Assert.Same(TestBoard.At(7), Enemy.curBlock);
            Assert.Same(Player, shop.blockOn.owner);
        }
    }

    [Fact]
    public void ThirdShopOfAKindMakesAChainAndRaisesIncome()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0, typeof(roleEnemy));
            MatchTests.FirstRoll(game);
            // Two shops of model 1001 are placed directly on tiles 12 and 14. rate is read before
            // the third, so the rise checked below comes from the chain alone.
            buildingCtrl first = Build(Player, 12, 1001), second = Build(Player, 14, 1001);
            int rate = first.profitFinal;

            // The third shop is bought through the UI: the buy button, the icon of model 1001,
            // then the buy panel's confirm button.
            game.Click(After + "btnBuy");
            UIDriver.Click(MatchTests.Icon(game, 1001));
            game.Click(BuyWg + "bgDetail/btnBuy");
            MatchTests.Until(() => MatchTests.Shown(OK));
            // The third shop is the one now standing on the player's current tile, the one just
            // bought.
            buildingCtrl third = Player.curBlock.buildingCtrlOnBlk;
            foreach (buildingCtrl b in new[] { first, second, third })
            {
                Assert.True(Has(b, PROFIT_COMBO_FLAG.FLAG_CHAINS));
                // Each of the three gains 2, so a rate of 10 before reads 12.
                Assert.Equal(rate + 2, b.profitFinal);
            }
            Assert.Equal("comboeffect_chains", game.Find("gameUIRoot/UIComboEffect/effectWord").GetComponent<UISprite>().spriteName);

            // The word waits for the main OK; then the buildings light up and the turn passes on.
            game.Click(OK);
            MatchTests.Until(() => roleBase.curActRole == Enemy);
        }
    }

    [Fact]
    public void StreetCombosSetTheirFlagsAndBreakWhenAShopGoes()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0, typeof(roleEnemy));
            MatchTests.Until(() => MatchTests.Shown(OK));

            // Affiliates: one shop of each of the four kinds on street 1, +5 each.
            buildingCtrl[] street1 = { Build(Player, 1, 1001), Build(Player, 2, 2001), Build(Player, 3, 3001), null };
            // Read while only three of the four kinds stand, so the +5 checked below is the
            // affiliates bonus alone.
            int rate = street1[1].profitFinal;
            street1[3] = Build(Player, 4, 4001);
            foreach (buildingCtrl b in street1)
                Assert.True(Has(b, PROFIT_COMBO_FLAG.FLAG_AFFILIATES));
            Assert.Equal(rate + 5, street1[1].profitFinal);

            // Contention: three shops of one model on street 2, whoever owns them, -3 each.
            buildingCtrl[] street2 = { Build(Enemy, 6, 1002), Build(Enemy, 7, 1002), null };
            // Read before the player's shop makes three of model 1002. Contention counts shops
            // whoever owns them and takes 3 off, so 8 becomes 5.
            rate = street2[0].profitFinal;
            street2[2] = Build(Player, 8, 1002);
            foreach (buildingCtrl b in street2)
                Assert.True(Has(b, PROFIT_COMBO_FLAG.FLAG_CONTEND));
            Assert.Equal(rate - 3, street2[0].profitFinal);

            // Predominance: three different catering shops on street 3 halve the rival's service
            // there.
            buildingCtrl service = Build(Enemy, 11, 2002);
            // Read before any catering shop is built on street 3.
            int serviceRate = service.profitFinal;
            buildingCtrl[] street3 = { Build(Player, 12, 1003), Build(Player, 13, 1004), Build(Player, 14, 1006) };
            foreach (buildingCtrl b in street3)
                Assert.True(Has(b, PROFIT_COMBO_FLAG.FLAG_PREDOMINANT));
            Assert.True(Has(service, PROFIT_COMBO_FLAG.FLAG_PREDOMINANT_OPP));
            // Integer halving: a rate of 7 becomes 3.
            Assert.Equal(serviceRate / 2, service.profitFinal);

            // Selling a shop breaks what it held up.
            TestBoard.At(4).roleSellThis(true);
            TestBoard.At(13).roleSellThis(true);
            foreach (buildingCtrl b in new[] { street1[0], street1[1], street1[2] })
                Assert.False(Has(b, PROFIT_COMBO_FLAG.FLAG_AFFILIATES));
            Assert.False(Has(street3[0], PROFIT_COMBO_FLAG.FLAG_PREDOMINANT));
            Assert.False(Has(service, PROFIT_COMBO_FLAG.FLAG_PREDOMINANT_OPP));
            Assert.Equal(serviceRate, service.profitFinal);
        }
    }

    [Fact]
    public void ContentionEndsWhenTheThirdShopIsSold()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0, typeof(roleEnemy));
            MatchTests.Until(() => MatchTests.Shown(OK));
            buildingCtrl first = Build(Enemy, 6, 1002);
            // Read with a single shop of model 1002, before any contention.
            int rate = first.profitFinal;
            Build(Enemy, 7, 1002);
            Build(Player, 8, 1002);
            // Selling the player's shop on tile 8 leaves two shops of the model, one fewer than
            // contention needs.
            TestBoard.At(8).roleSellThis(true);
            Assert.False(Has(first, PROFIT_COMBO_FLAG.FLAG_CONTEND));
            Assert.Equal(rate, first.profitFinal);
        }
    }

    [Fact]
    public void EightShopsOfAKindMakeAMonopoly()
    {
        using (TestGame game = new TestGame())
        {
            StartMatch(game, 0, typeof(roleEnemy));
            MatchTests.Until(() => MatchTests.Shown(OK));
            buildingCtrl rival = Build(Enemy, 15, 2001);
            // Read before any of the eight shops exists.
            int rivalRate = rival.profitFinal;
            List<buildingCtrl> catering = new List<buildingCtrl>();
            for (int i = 0; i < 8; i++)
            {
                // Checked before each build, so the rival's flag stays absent with 0 to 7 shops
                // built and may appear only with the eighth.
                Assert.False(Has(rival, PROFIT_COMBO_FLAG.FLAG_MONOPOLY_OPP));
                // Tiles 1 to 8 get models 1001 to 1008, one each, all owned by the player.
                catering.Add(Build(Player, 1 + i, 1001 + i));
            }
            foreach (buildingCtrl b in catering)
                Assert.True(Has(b, PROFIT_COMBO_FLAG.FLAG_MONOPOLY));
            Assert.Equal(rivalRate - 3, rival.profitFinal);

            // Selling the eighth shop brings the count down to 7, so the monopoly ends and the
            // rival's rate returns to rivalRate.
            catering[7].blockOn.roleSellThis(true);
            Assert.False(Has(catering[0], PROFIT_COMBO_FLAG.FLAG_MONOPOLY));
            Assert.Equal(rivalRate, rival.profitFinal);
        }
    }
}
