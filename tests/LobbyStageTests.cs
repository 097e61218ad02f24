/*
 * Drives the lobby's stage selection through TestGame, with every test starting from Lobby(),
 * which saves a player and starts the program up to the lobby. Taps go by hierarchy path, and
 * results are read back from object positions, label texts, UIToggle values and the shared
 * globalObject state. The stage lists live under page1, and the chosen stage's preview and
 * card-package table live under page2. Most tests therefore pick stage 0 with two taps and then
 * work inside page2, and the last one follows Play through loading until gameMain exists.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The lobby's tabs, stage selection, card packages and Play.</summary>
public class LobbyStageTests
{
    const string Page1 = "Lobby_UI/mapSelectWg/page1/";
    const string Page2 = "Lobby_UI/mapSelectWg/page2/";
    const string Table = Page2 + "cardEquipTable/page1/";
    const string Stage0 = Page1 + "normalStageListScrollview/stageList/bntStage001_000";

    static TestGame Lobby()
    {
        TestGame game = new TestGame();
        // The saved stage record maps stage key "0" to "2", which is why stage 0 shows star2 lit
        // and star3 unlit in both the list and the preview.
        StartSteps.SavePassedPlayer(game, "{\"0\":\"2\"}");
        StartSteps.StartToLobby(game);
        return game;
    }

    /// <summary>Picks stage 0 (a first tap centres it in the list, a second opens it).</summary>
    static void PickStage0(TestGame game)
    {
        game.Click(Stage0, 0f);
        game.Click(Stage0, 1f);
    }

    /// <summary>
    /// Tabs show a widget by moving its bg to local x 0 and hide it at 1280, so the tests compare
    /// this value with a one-decimal tolerance.
    /// </summary>
    static float X(TestGame game, string path) { return game.Find(path).transform.localPosition.x; }

    [Fact]
    public void TabsOpenStageSelectionRoleSelectionAndCollections()
    {
        using (TestGame game = Lobby())
        {
            // Each tab button moves the widget shown before it back out: after btn3 the role
            // select returns to 1280, and btn1 sends the collection away and shows the normal
            // stage list again.
            game.Click("Lobby_UI/commonUI/funcBtnGrp/btn2", 1.5f);
            Assert.False(game.Find(Page1).activeInHierarchy);
            Assert.Equal(0f, X(game, "Lobby_UI/roleSelectWg/bg"), 1);

            game.Click("Lobby_UI/commonUI/funcBtnGrp/btn3", 1.5f);
            Assert.Equal(1280f, X(game, "Lobby_UI/roleSelectWg/bg"), 1);
            Assert.Equal(0f, X(game, "Lobby_UI/collectionWg/bg"), 1);

            game.Click("Lobby_UI/commonUI/funcBtnGrp/btn1", 1.5f);
            Assert.Equal(1280f, X(game, "Lobby_UI/collectionWg/bg"), 1);
            Assert.True(game.Find(Page1 + "normalStageListScrollview").activeInHierarchy);
        }
    }

    [Fact]
    public void AreasSwitchAndTheListPages()
    {
        using (TestGame game = Lobby())
        {
            string board = Page1 + "boardStageAreaSelect/";
            // The area reached depends on the current one: the first press of btnStageArea2 gives
            // the special list, a second press gives the rank list, and btnStageArea3 then goes
            // back to special.
            game.Click(board + "btnStageArea2", 1f);
            Assert.Equal("特殊關卡", game.Text(board + "curArea"));
            Assert.True(game.Find(Page1 + "specialStagelistScrollview").activeInHierarchy);
            game.Click(board + "btnStageArea2", 1f);
            Assert.Equal("排行關卡", game.Text(board + "curArea"));
            Assert.True(game.Find(Page1 + "rankStagelistScrollview/stageList/bntStage001_1001").activeInHierarchy);
            game.Click(board + "btnStageArea3", 1f);
            Assert.Equal("特殊關卡", game.Text(board + "curArea"));

            // Special list: 1010 1002 1003 1011 1004 and the locked 1005; paging moves by three.
            UICenterOnChild center = game.Find(Page1 + "specialStagelistScrollview/stageList").GetComponent<UICenterOnChild>();
            // The centred child's name marks the current page, so pressing next and then previous
            // must return to the same name.
            string first = center.centeredObject.name;
            game.Click(Page1 + "btnListNext", 1f);
            Assert.NotEqual(first, center.centeredObject.name);
            game.Click(Page1 + "btnListPre", 1f);
            Assert.Equal(first, center.centeredObject.name);
        }
    }

    [Fact]
    public void PickedStageShowsItsPreviewConditionAndStarsAndBackReturns()
    {
        using (TestGame game = Lobby())
        {
            Assert.True(game.Find(Stage0 + "/stateClear/starsGrid/star2").GetComponent<UIToggle>().value);
            PickStage0(game);
            // Picking stage 0 stores it as the global stage info, which the Play test later finds
            // unchanged at loading.
            Assert.Equal(0u, globalObject.Instance.mapStageInfo.mapId);
            Assert.Equal("草原都市-1", game.Text(Page2 + "stagePreView/infoBG/stageName"));
            Assert.Equal("淨賺 2000", game.Text(Page2 + "stagePreView/infoBG/condition/labText"));
            Assert.True(game.Find(Page2 + "stagePreView/stateClear/starsGrid/star2").GetComponent<UIToggle>().value);
            Assert.False(game.Find(Page2 + "stagePreView/stateClear/starsGrid/star3").GetComponent<UIToggle>().value);
            Assert.False(game.Find(Page1).activeInHierarchy);

            game.Click(Page2 + "btnPreLevel", 1f);
            Assert.False(game.Find(Page2).activeInHierarchy);
            Assert.True(game.Find(Page1 + "normalStageListScrollview").activeInHierarchy);
        }
    }

    [Fact]
    public void PackagesAreBoughtWithinTheCapAndSlotsRefundedAndShown()
    {
        using (TestGame game = Lobby())
        {
            PickStage0(game);
            string grid = Table + "cardListScrollview/cardsGrid/";
            game.Click(grid + "cardPackage001/bg", 0f);    // 3 cards for 300 medals
            game.Click(grid + "cardPackage007/bg", 0f);    // 3 cards for 3 pearls
            game.Click(grid + "cardPackage002/bg", 0f);    // 3 more would pass the cap of 8
            // package001 and package007 give 3 + 3 = 6 cards; package002 is refused because 6 + 3
            // = 9 would exceed the cap of 8.
            Assert.Equal("6", game.Text(Table + "cardsOwnInfo/cntsOwn"));
            game.Click(grid + "cardPackage008/bg", 0f);    // a single card for 2 pearls
            // These balances imply a start of 5000 medals and 10 pearls: 300 medals leave 4700,
            // and 3 + 2 pearls leave 5.
            Assert.Equal("4700", game.Text("Lobby_UI/commonUI/userInfo/medal_pearl/medal/num"));
            Assert.Equal("5", game.Text("Lobby_UI/commonUI/userInfo/medal_pearl/pearl/num"));
            game.Click(grid + "cardPackage008/bg", 0f);    // the three slots are full
            Assert.Equal("7", game.Text(Table + "cardsOwnInfo/cntsOwn"));
            // cardpackageBuyed holds one entry per slot, three here, so the second package008 tap
            // adds nothing and the count stays at 6 + 1 = 7.
            Assert.Equal(3, game.Find(Page2 + "cardEquipTable").GetComponent<cardEquipTable>().cardpackageBuyed.Count);

            game.Click(Table + "cardEquipGrid/equip1", 0f);  // removed for a refund
            // Removing equip1 refunds package001's 300 medals and its 3 cards (7 - 3 = 4), after
            // which equip1 shows another package, whose name is checked.
            Assert.Equal("5000", game.Text("Lobby_UI/commonUI/userInfo/medal_pearl/medal/num"));
            Assert.Equal("4", game.Text(Table + "cardsOwnInfo/cntsOwn"));
            Assert.Equal("特殊卡包", game.Find(Table + "cardEquipGrid/equip1").GetComponent<cardPackageEquipItem>().info.packageName);

            game.Click(grid + "cardPackage008/btnDesc", 0.5f);
            string detail = Page2 + "cardPackageDetailInfo/";
            // btnDesc opens the detail panel for that package; package008's single card shows as a
            // count of 1 and one tcard entry.
            Assert.True(game.Find(detail).activeSelf);
            Assert.Equal("1", game.Text(detail + "leftListBG/cardCnts/num"));
            Assert.NotNull(game.Find(detail + "cpd_scrollView/grid/tcard_1021"));
            game.Click(detail + "rightDetailBG/btnClose", 0f);
            Assert.False(game.Find(detail).activeSelf);

            // A tapped card of a larger package fills the description.
            game.Click(grid + "cardPackage002/btnDesc", 0.5f);
            // Tapping a card entry in the detail grid replaces the right-hand description with
            // that card's effect text.
            game.Click(detail + "cpd_scrollView/grid/tcard_1005", 0f);
            Assert.Equal("我方的生產類的收益率all+5%(效果8回合)", game.Text(detail + "rightDetailBG/info_description"));
        }
    }

    [Fact]
    public void PlayGoesThroughLoadingWithTheStageAndPackagesTowardTheGame()
    {
        using (TestGame game = Lobby())
        {
            PickStage0(game);
            game.Click(Table + "cardListScrollview/cardsGrid/cardPackage001/bg", 0f);
            game.Click(Table + "btnPlayGame", 0f);
            // RunUntil steps the engine until its condition holds; the stage and packages are
            // checked once the loading object exists, before gameMain appears.
            StartSteps.RunUntil(() => globalObject.sceneAfterLoading == "game");
            StartSteps.RunUntil(() => Engine.Find("loading") != null);
            Assert.Equal(0u, globalObject.Instance.mapStageInfo.mapId);
            // The enemy index only has to fall within 1 to 3, so the test checks its range rather
            // than a single value.
            Assert.InRange(globalObject.Instance.mapStageInfo.enemyIdx, 1, 3);
            // Only package001 was bought, so exactly one package must reach the player info.
            Assert.Equal("綜合卡包", Assert.Single(globalObject.Instance.plInfo.cardPackageBuyed).packageName);

            StartSteps.RunUntil(() => Engine.Find("gameMain") != null);
            Assert.NotNull(globalObject.Instance.curMapGo);
            Assert.NotNull(globalObject.Instance.curPlRole);
            Assert.NotNull(globalObject.Instance.curEnemyRole);
        }
    }
}
