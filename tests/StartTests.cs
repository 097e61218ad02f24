/*
 * StartSteps holds the steps that the start and lobby tests share. These are tapping through the
 * start page, waiting on a condition, and writing a player past the tutorial with the game's own
 * playerInfo code before a restart. StartTests uses them to check the start word's delay, the
 * first-run nickname and role set-up, and a saved player's lobby. The lobby check includes a stage
 * area choice that outlasts a quit.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Steps shared by the start and lobby tests.</summary>
public static class StartSteps
{
    /// <summary>Taps "startWord" once it shows and waits for the lobby.</summary>
    public static void StartToLobby(TestGame game)
    {
        // Runs 1.6 s so that startWord, hidden at first, shows before the click, then gives the
        // click 3 s to reach the lobby.
        game.Load("startPage", 1.6f);
        game.Click("startPage/startWord", 3f);
    }

    /// <summary>Runs frames until done() holds, at most seconds of game time.</summary>
    public static void RunUntil(Func<bool> done, float seconds = 5f) { TestGame.Until(done, seconds); }

    /// <summary>A player past the tutorial, saved through the game's own load and save code.</summary>
    public static void SavePassedPlayer(TestGame game, string stars = "")
    {
        cloudSaveData csd = new cloudSaveData();
        // isPassTeachMode 1 marks the tutorial as done, so the lobby opens stage selection instead
        // of the first-run set-up.
        csd.isPassTeachMode = 1;
        // exp 400 shows in the lobby as "Rank 3", as the test below expects.
        csd.exp = 400;
        csd.medalCnts = 5000;
        csd.pearlCnts = 10;
        csd.cardsOwnMaxCnts = 8;
        csd.jsonStr_eachStageStarCnts = stars;
        playerInfo pl = globalObject.Instance.plInfo;
        pl.initLoadPlayerData(csd);
        pl.nickname = "Anna";
        pl.cardsCanGet.Add(1021);
        // writePlData stores the loaded player, and Restart then clears memory so the next start
        // reads it back.
        pl.writePlData();
        game.Restart();
    }
}

/// <summary>The start: start page, loading, the first-run set-up and a saved player's lobby.</summary>
public class StartTests
{
    static void StartToLobby(TestGame game) { StartSteps.StartToLobby(game); }

    [Fact]
    public void StartWordShowsAfterADelayAndLeadsThroughLoadingToTheLobby()
    {
        using (TestGame game = new TestGame())
        {
            game.Load("startPage", 1.3f);
            Assert.False(game.Find("startPage/startWord").activeSelf);
            // startWord is still hidden at 1.3 s, and 0.3 s more makes it clickable, so it appears
            // between 1.3 and 1.6 s.
            Engine.Run(0.3f);
            game.Click("startPage/startWord", 0f);
            StartSteps.RunUntil(() => Engine.Find("loading") != null);
            StartSteps.RunUntil(() => Engine.Find("Lobby_UI") != null);
        }
    }

    [Fact]
    public void FirstRunAsksNicknameAndRoleForTheLobby()
    {
        using (TestGame game = new TestGame())
        {
            StartToLobby(game);
            Assert.True(globalObject.isTeachMode);
            // A nickname of one space is refused: the nickname stays empty and the role selection
            // stays hidden.
            UIDriver.Type(game.Find("Lobby_UI/initSetNickNameWg/bg/nickName/Input"), " ");
            game.Click("Lobby_UI/initSetNickNameWg/bg/btnConfirm", 1f);
            Assert.Equal("", globalObject.Instance.plInfo.nickname);
            Assert.False(game.Find("Lobby_UI/initRoleSelectWg").activeSelf);

            // "An;na" is shown as "Anna", so the semicolon is dropped from the nickname.
            UIDriver.Type(game.Find("Lobby_UI/initSetNickNameWg/bg/nickName/Input"), "An;na");
            game.Click("Lobby_UI/initSetNickNameWg/bg/btnConfirm", 2f);
            // role2 selects plSelRoleIdx 2.
            game.Click("Lobby_UI/initRoleSelectWg/bg/roleGrid/role2", 0f);
            game.Click("Lobby_UI/initRoleSelectWg/bg/btnConfirm", 3f);
            Assert.Equal("Anna", game.Text("Lobby_UI/commonUI/userInfo/name_rank/name"));
            Assert.Equal(2, globalObject.Instance.plSelRoleIdx);
        }
    }

    [Fact]
    public void PassedPlayerEntersStageSelectionWithCountsAndQuitKeepsPrefs()
    {
        using (TestGame game = new TestGame())
        {
            StartSteps.SavePassedPlayer(game);
            StartToLobby(game);
            Assert.Equal("Anna", game.Text("Lobby_UI/commonUI/userInfo/name_rank/name"));
            Assert.Equal("Rank 3", game.Text("Lobby_UI/commonUI/userInfo/name_rank/rank"));
            Assert.Equal("5000", game.Text("Lobby_UI/commonUI/userInfo/medal_pearl/medal/num"));
            Assert.Equal("10", game.Text("Lobby_UI/commonUI/userInfo/medal_pearl/pearl/num"));
            Assert.True(game.Find("Lobby_UI/mapSelectWg/page1/normalStageListScrollview").activeInHierarchy);

            // The area switch is kept in PlayerPrefs, written to the file when the program quits.
            game.Click("Lobby_UI/mapSelectWg/page1/boardStageAreaSelect/btnStageArea2", 1f);
            Engine.Quit();
            game.Restart();
            StartToLobby(game);
            // The special stage list shows after the restart, so the second area was kept.
            Assert.True(game.Find("Lobby_UI/mapSelectWg/page1/specialStagelistScrollview").activeInHierarchy);
        }
    }
}
