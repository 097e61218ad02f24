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

    static GameObject BlockPanel(string tip)
    {
        return globalObject.Instance.remoteActBlockPanel.transform.FindChild("infoBG/" + tip).gameObject;
    }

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

            game.Click(Items + "1/btnbuy");
            Assert.Equal(0, globalObject.Instance.plInfo.pearlCnts);

            UnityPurchasing.StandInAnswerPaid(true);
            try
            {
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
            Assert.Equal(222, cloudSaveData.loadFromLocal().pearlCnts);
        }
    }

    [Fact]
    public void WithoutSignInTheShopIsBlockedAndFailedCloudWorkCanBeRetriedOrGivenUp()
    {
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
                Click(BlockPanel("tip4/btnRetry"));
                Assert.False(globalObject.Instance.remoteActBlockPanel.activeSelf);
                Assert.Contains("\"pearlCnts\":5", File.ReadAllText(Path.Combine(game.DataPath, "cloud", "iw-remoteSaveData")));

                Social.StandInSignInFails(true);
                globalObject.Instance.plInfo.writePlData();
                Click(BlockPanel("tip4/btnGiveup"));
                Engine.Run(1f);
                Assert.NotNull(Engine.Find("startPage"));
                Assert.Null(Engine.Find("Lobby_UI"));
            }
        }
        finally
        {
            Social.StandInSignInFails(false);
        }
    }

    [Fact]
    public void CloudSaveKeepsTheSaveAndLoadsItBack()
    {
        using (TestGame game = new TestGame())
        {
            game.SavePlayer();
            game.Load("lobby", 3f);
            playerInfo pl = globalObject.Instance.plInfo;
            pl.pearlCnts = 7;
            pl.writePlData();
            Assert.Equal(7, cloudSaveData.loadFromLocal().pearlCnts);

            PlayerPrefs.DeleteKey(cloudSaveData.localKey);
            pl.pearlCnts = 0;
            googlePlayManager.Instance.loadFromCloud("iw-remoteSaveData");
            Assert.Equal(7, pl.pearlCnts);
            Assert.Equal(7, cloudSaveData.loadFromLocal().pearlCnts);
        }
    }

    [Fact]
    public void RankedStageLeaderboardListsPostedScores()
    {
        using (TestGame game = new TestGame())
        {
            string board = maps.rankInfos[0].lbName;
            game.SavePlayer();
            globalObject.Instance.curScore = 1234;
            googlePlayManager.Instance.postScore(board);
            game.Restart();
            googlePlayManager.Instance.getHighScoreFromLeaderboard(board);
            Assert.Equal(1234u, globalObject.Instance.plInfo.curHighScore);

            game.Load("lobby", 3f);
            game.Click("Lobby_UI/commonUI/funcBtnGrp/btn1", 2f);
            game.Click("Lobby_UI/mapSelectWg/page1/boardStageAreaSelect/btnStageArea3", 2f);
            game.Click("Lobby_UI/mapSelectWg/page1/rankStagelistScrollview/stageList/bntStage001_1001", 2f);
            game.Click("Lobby_UI/mapSelectWg/page2/cardEquipTable/btnTabs/btnTab2");
            string row = "Lobby_UI/mapSelectWg/page2/cardEquipTable/page2/scoreScrollView/grid/scoreItem001/";
            Assert.Equal("1", game.Text(row + "place"));
            Assert.Equal("Player", game.Text(row + "nickname"));
            Assert.Equal("1234", game.Text(row + "scoreLab/num"));
        }
    }
}
