/*
 * Plays matches on a TestBoard map through the game UI. StartMatch saves a player, picks stage 0
 * and the role, and hands over the built board. It then loads the game scene, waits for the match
 * logic and reseeds Random so that the dice repeat. One test checks that landing adds BY_SELF_MOVE
 * to a tile and that the start of turn five lowers bare, quiet tiles by one. The other casts role
 * 4's skill at 100 points and follows its rethrow prompt to the tile the player lands on.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Tile popularity and the role's special skill in a match on the test board.</summary>
public class SkillPopularityTests
{
    /// <summary>
    /// Paths of UI objects under the game scene's root, which the tests check with Shown and click.
    /// </summary>
    const string OK = "gameUIRoot/btnMainOK";
    const string Action = "gameUIRoot/UIPLControl/actBeforeWg/btnAction";
    const string Throw1 = "gameUIRoot/UIPLControl/actThrowDiceWg/btnThrowDice1";
    const string End = "gameUIRoot/UIPLControl/actAfterWg/btnGrp/btnEnd";
    const string GoldFrame = "gameUIRoot/UIGameInfo/plInfo_wg0/head/goldFrame";
    const string SkillWg = "gameUIRoot/popupWg/specialskillUseWg/";

    // Stage 0 on the test board of 3 streets of 5 tiles, the player with role roleIdx.
    static gameScnLogic StartMatch(TestGame game, int roleIdx)
    {
        game.SavePlayer();
        globalObject.Instance.mapStageInfo = maps.getInfoByIdx(0);
        globalObject.Instance.plSelRoleIdx = roleIdx;
        TestBoard.HandOver(TestBoard.Map(3, 5));
        UnityEngine.SceneManagement.SceneManager.LoadScene("game");
        while (globalObject.Instance.mainGameLogic == null) Engine.Frame();
        UnityEngine.Random.InitState(3);   // after Start's seed, before the match deals
        return globalObject.Instance.mainGameLogic;
    }

    static bool Shown(string path) { return TestGame.Shown(path); }

    static void Until(Func<bool> done, float seconds = 30f) { TestGame.Until(done, seconds); }

    static roleBase Player { get { return globalObject.Instance.leadingRole; } }

    [Fact]
    public void LandingRaisesPopularityAndEveryFourthTurnUpdatesIt()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = StartMatch(game, 1);
            Until(() => Shown(OK));
            // With the dealt cards removed, the roll lands on a bare tile, so only the move's
            // popularity change is measured.
            TestBoard.ClearCards();
            game.Click(OK);
            Until(() => Shown(Action));
            // A snapshot taken before the roll, indexed like tileBlock.allTileList.
            int[] before = Popularity();
            game.Click(Action);
            game.Click(Throw1);
            Until(() => Shown(End));

            // The tile landed on gains 5; its label under popularValueWg shows the new value.
            tileBlock landed = Player.curBlock;
            Assert.Equal(before[landed.index] + (int)PART_INFO_POPULAR_ADD.BY_SELF_MOVE, landed.popular);
            Assert.Contains(game.Find("gameUIRoot/UITileInfoWg/popularValueWg").GetComponentsInChildren<UILabel>(),
                l => l.text == landed.popular.ToString());

            // Turns end until the fifth begins: its popularity update takes 1 from every bare tile
            // without owner that no building within two tiles changes.
            int[] atTurn4 = null;
            // The loop is bounded at 30*600 = 18000 frames. Every 15th frame it clicks the first
            // shown button in the order End, Action, Throw1, OK, so the turns advance.
            for (int i = 0; i < 30 * 600 && g.curTurns < 5; i++)
            {
                if (i % 15 == 0)
                    foreach (string b in new[] { End, Action, Throw1, OK })
                        if (Shown(b)) { UIDriver.Click(Engine.Find(b)); break; }
                // This is recorded before each frame, so when curTurns reaches 5 it holds the
                // popularity from just before the frame that started turn five.
                atTurn4 = Popularity();
                Engine.Frame();
            }
            // Lets the fifth turn's update finish before the tiles are compared.
            Engine.Run(3f);
            int bare = 0;
            foreach (Transform t in tileBlock.allTileList)
            {
                tileBlock tile = t.GetComponent<tileBlock>();
                // Only normal tiles with no owner, no building and no role on them are checked.
                if (tile.blockType != BLOCK_TYPE.BT_NORMAL || tile.owner != null || tile.buildingCtrlOnBlk != null || tile.isAnyRoleOn()) continue;
                // Quiet within 2 steps leaves out tiles that a nearby building could change.
                if (!Quiet(tile, 2)) continue;
                Assert.Equal(atTurn4[tile.index] - 1, tile.popular);
                bare++;
            }
            // Keeps the test from passing when no tile qualifies.
            Assert.True(bare > 0);
        }
    }

    /// <summary>
    /// Walks up to steps tiles backwards and forwards, recursively. A building on any tile it
    /// reaches, the tile itself included, gives false. With steps 2 it visits the neighbours of
    /// neighbours and may visit some tiles twice.
    /// </summary>
    static bool Quiet(tileBlock tile, int steps)
    {
        if (tile.buildingCtrlOnBlk != null) return false;
        if (steps == 0) return true;
        foreach (tileBlock n in tile.preBlocks) if (!Quiet(n, steps - 1)) return false;
        foreach (tileBlock n in tile.nextBlocks) if (!Quiet(n, steps - 1)) return false;
        return true;
    }

    static int[] Popularity()
    {
        int[] p = new int[tileBlock.allTileList.Count];
        for (int i = 0; i < p.Length; i++) p[i] = TestBoard.At(i).popular;
        return p;
    }

    const string Rethrow = "gameUIRoot/askRethrow/";

    [Fact]
    public void SpecialSkillAtHundredPointsIsCastAndItsRethrowOffered()
    {
        using (TestGame game = new TestGame())
        {
            // Role 4's skill: the dice may be thrown again.
            StartMatch(game, 4);
            Until(() => Shown(OK));
            TestBoard.ClearCards();
            // Setting 100 points before the first action makes the skill usable from the gold
            // frame's popup.
            Player.specialSkillPt = 100;
            game.Click(OK);
            Until(() => Shown(Action));
            game.Click(GoldFrame);
            game.Click(SkillWg + "btnUse", 3f);
            // Using the skill spends all of its points.
            Assert.Equal(0, Player.specialSkillPt);
            Until(() => Player.checkIsSpecialSkillOn(4));
            Until(() => Shown(Action));
            game.Click(Action);
            game.Click(Throw1);
            Until(() => Shown(Rethrow + "btnRethrow"));
            game.Click(Rethrow + "btnRethrow");
            Until(() => Shown(Rethrow + "btnOK"));
            game.Click(Rethrow + "btnOK");
            Until(() => Shown(End));
            // The player is expected on the tile whose index in allTileList equals the dice total
            // stored under gameDiceTotalPt.
            Assert.Same(TestBoard.At(PlayerPrefs.GetInt("gameDiceTotalPt")), Player.curBlock);
        }
    }
}
