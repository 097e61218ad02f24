/*
 * Drives the lobby's pearl shop, the handling of failed sign-in, the cloud save and a stage's
 * ranking. It sets UnityPurchasing to answer paid or Social to fail sign-in, and writes score and
 * user files into game.DataPath. A test that changes these settings puts them back in finally, so
 * the change does not outlast the test. The ranked test plays one match through MatchTests with
 * the turn limit cut to 1, then reads the reward screen and the ranking rows.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The pearl shop, the sign-in failure panel, the cloud save and the leaderboard, through
/// the store and sign-in stand-ins.</summary>
public class StoreTests
{
    const string Items = "Lobby_UI/IAPPanel/iapShopWidget/iapListscrollView/grid/item";
    const string LobbyPearls = "Lobby_UI/commonUI/userInfo/medal_pearl/pearl/num";

    /// <summary>
    /// Returns the tip under the panel's infoBG, and a missing tip fails here with a null
    /// reference.
    /// </summary>
    static GameObject BlockPanel(string tip)
    {
        return globalObject.Instance.remoteActBlockPanel.transform.FindChild("infoBG/" + tip).gameObject;
    }

    /// <summary>
    /// Asserts that the object is active first, so a hidden button fails with its name, then runs
    /// 0.5 s for the response.
    /// </summary>
    static void Click(GameObject go)
    {
        Assert.True(go.activeInHierarchy, "not shown: " + go.name);
        UIDriver.Click(go);
        Engine.Run(0.5f);
    }

    [Fact]
    public void PearlShopShowsPricesAndOnlyAPaidPurchaseAddsPearls()
    {
        using (TestGame game = new TestGame())
        {
            game.SavePlayer();
            game.Load("lobby", 3f);
            game.Click("Lobby_UI/commonUI/userInfo/medal_pearl/btnPearlAdd");
            for (int i = 1; i <= 3; i++) Assert.Equal(UnityPurchasing.StandInPrice, game.Text(Items + i + "/priceFrm/num"));
            Assert.False(globalObject.Instance.remoteActBlockPanel.activeSelf);

            // Before StandInAnswerPaid(true) a purchase is not paid, so the pearls stay at 0.
            game.Click(Items + "1/btnbuy");
            Assert.Equal(0, globalObject.Instance.plInfo.pearlCnts);

            UnityPurchasing.StandInAnswerPaid(true);
            try
            {
                // Running totals after buying items 1, 2 and 3 in turn: 10, then +52 = 62, then
                // +160 = 222, shown in the shop and in the lobby header.
                string[] totals = { "10", "62", "222" };
                for (int i = 0; i < 3; i++)
                {
                    game.Click(Items + (i + 1) + "/btnbuy");
                    Assert.Equal(totals[i], game.Text("Lobby_UI/IAPPanel/bg/medal_pearl/pearl/num"));
                    Assert.Equal(totals[i], game.Text(LobbyPearls));
                }
            }
            finally
            {
                UnityPurchasing.StandInAnswerPaid(false);
            }
            // The total also reached the local save, read back through loadFromLocal.
            Assert.Equal(222, cloudSaveData.loadFromLocal().pearlCnts);
        }
    }

    [Fact]
    public void WithoutSignInTheShopIsBlockedAndFailedCloudWorkCanBeRetriedOrGivenUp()
    {
        // Set before TestGame starts, so sign-in fails from the game's start onwards.
        Social.StandInSignInFails(true);
        try
        {
            using (TestGame game = new TestGame())
            {
                game.SavePlayer();
                game.Load("lobby", 3f);
                game.Click("Lobby_UI/commonUI/userInfo/medal_pearl/btnPearlAdd");
                Assert.True(BlockPanel("tip2").activeInHierarchy);
                Assert.False(game.Find("Lobby_UI/IAPPanel").activeSelf);

                // A save the cloud cannot take shows the retry tip; the retry saves once signed in.
                globalObject.Instance.plInfo.pearlCnts = 5;
                globalObject.Instance.plInfo.writePlData();
                Social.StandInSignInFails(false);
                // Retrying with sign-in working closes the panel and writes the save to the cloud
                // file under DataPath/cloud.
                Click(BlockPanel("tip4/btnRetry"));
                Assert.False(globalObject.Instance.remoteActBlockPanel.activeSelf);
                Assert.Contains("\"pearlCnts\":5", File.ReadAllText(Path.Combine(game.DataPath, "cloud", "iw-remoteSaveData")));

                // Failing again and then giving up returns to startPage and leaves the lobby.
                Social.StandInSignInFails(true);
                globalObject.Instance.plInfo.writePlData();
                Click(BlockPanel("tip4/btnGiveup"));
                Engine.Run(1f);
                Assert.NotNull(Engine.Find("startPage"));
                Assert.Null(Engine.Find("Lobby_UI"));

                // Starting again loads the save anew: the player is past the tutorial.
                Engine.Run(1f);
                game.Click("startPage/startWord", 3f);
                Assert.False(globalObject.isTeachMode);
            }
        }
        finally
        {
            Social.StandInSignInFails(false);
        }
    }

    [Fact]
    public void TheStartBringsBackTheCloudSaveOnANewDeviceAndKeepsANewerLocalSave()
    {
        using (TestGame game = new TestGame())
        {
            StartSteps.SavePassedPlayer(game);
            // Deleting playerprefs.json leaves only the cloud copy, and the start restores the
            // name and pearls from it.
            File.Delete(Path.Combine(game.DataPath, "playerprefs.json"));
            game.Restart();
            StartSteps.StartToLobby(game);
            Assert.Equal("Anna", game.Text("Lobby_UI/commonUI/userInfo/name_rank/name"));
            Assert.Equal("10", game.Text(LobbyPearls));

            // A save the cloud did not take (sign-in refused) is newer than the cloud's and stays.
            Social.StandInSignInFails(true);
            globalObject.Instance.plInfo.pearlCnts = 3;
            globalObject.Instance.plInfo.writePlData();
            Social.StandInSignInFails(false);
            game.Restart();
            StartSteps.StartToLobby(game);
            // The lobby shows 3, the local value, not the cloud's 10.
            Assert.Equal("3", game.Text(LobbyPearls));
        }
    }

    // A ranked match reads the player's best before it begins and posts its score at its end; the
    // reward screen shows a new record only when the best was beaten, and the stage's ranking lists
    // the players with their names (the stand-in's files, as a reader would add other players).
    [Theory]
    [InlineData(100, true)]
    [InlineData(100000, false)]
    public void RankedMatchPostsItsScoreAndTheRankingListsThePlayers(long best, bool newRecord)
    {
        using (TestGame game = new TestGame())
        {
            // The score file maps this stage's leaderboard to users: local-user has best, p2 has
            // 5000 and p3 has 50. The users file names p2 and p3.
            string board = maps.rankInfos[0].lbName;
            File.WriteAllText(Path.Combine(game.DataPath, "social-scores.json"),
                "{\"" + board + "\":{\"local-user\":" + best + ",\"p2\":5000,\"p3\":50}}");
            File.WriteAllText(Path.Combine(game.DataPath, "social-users.json"), "{\"p2\":\"Bob\",\"p3\":\"Cid\"}");
            MatchTests.StartMatch(game, 1001);
            mapInfo stage = globalObject.Instance.mapStageInfo;
            uint limit = stage.turnsLimit;
            // A limit of 1 ends the match after its first turn, and finally puts the stage's limit
            // back.
            stage.turnsLimit = 1;
            try
            {
                MatchTests.FirstRoll(game);
                // The player's best, read before the match, equals the local-user entry in the
                // score file.
                Assert.Equal(best, (long)globalObject.Instance.plInfo.curHighScore);
                globalObject.Instance.leadingRole.cash = 2000;
                game.Click(MatchTests.After + "btnEnd");
                TestGame.Until(() => TestGame.Shown("gameUIRoot/UIGameFinal/btnOK"), 60f);
            }
            finally { stage.turnsLimit = limit; }
            int score = globalObject.Instance.curScore;
            game.Click("gameUIRoot/UIGameFinal/btnOK");
            TestGame.Until(() =>
            {
                // Dismisses any lobby OK prompt on the way until the reward panel's OK shows.
                if (TestGame.Shown("Lobby_UI/commonUI/btnOK")) UIDriver.Click(Engine.Find("Lobby_UI/commonUI/btnOK"));
                return TestGame.Shown("Lobby_UI/rewardWg/bg/btnOK");
            }, 30f);
            Assert.Equal(newRecord, TestGame.Shown("Lobby_UI/rewardWg/bg/info/scoreLine/newRecord"));

            game.Click("Lobby_UI/rewardWg/bg/btnOK", 2f);
            game.Click("Lobby_UI/mapSelectWg/page2/cardEquipTable/btnTabs/btnTab2");
            string rows = "Lobby_UI/mapSelectWg/page2/cardEquipTable/page2/scoreScrollView/grid/scoreItem00";
            // Rows follow the scores. With best 100 the new score places the player second, after
            // Bob's 5000. With best 100000 the player is first. Cid with 50 is third in both
            // cases.
            int self = newRecord ? 2 : 1;
            // The local user is listed as "Player", and the other players take their names from
            // social-users.json.
            Assert.Equal("Player", game.Text(rows + self + "/nickname"));
            Assert.Equal((newRecord ? score : best).ToString(), game.Text(rows + self + "/scoreLab/num"));
            Assert.Equal("Bob", game.Text(rows + (3 - self) + "/nickname"));
            Assert.Equal("Cid", game.Text(rows + "3/nickname"));
        }
    }
}
