/*
 * Tests the lobby's other widgets from a player stored with SavePlayer, optionally changed by a
 * lambda before saving, and reached through Start, which loads the start page and taps through to
 * the lobby. Results are read from label texts and active flags, from PlayerPrefs, and from the
 * stored data through Saved, which loads the local save anew on each call. Persistence is checked
 * in two ways: by comparing Saved() values after actions, and by Restart followed by a second
 * Start, with some tests calling Engine.Quit first.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The lobby's role select, shop, collections, daily login reward and system menu.</summary>
public class LobbyWidgetTests
{
    const string Info = "Lobby_UI/commonUI/userInfo/";
    const string Shop = "Lobby_UI/topPanel/shopWidget/BG/";
    const string Confirm = "Lobby_UI/topPanel/confirmWg/";
    const string Coll = "Lobby_UI/collectionWg/bg/";
    const string Menu = "Lobby_UI/commonUI/systemMenuPanel/";

    /// <summary>The program's start on the saved player: the start page, then the lobby.</summary>
    static void Start(TestGame game)
    {
        game.Load("startPage", 2f);
        game.Click("startPage/startWord", 4f);
    }

    static cloudSaveData Saved()
    {
        // Because the save is loaded on every call, each assertion sees what has been written by
        // that moment.
        return cloudSaveData.loadFromLocal();
    }

    [Fact]
    public void ChosenRoleShowsItsSkillAndIsKept()
    {
        using (TestGame game = new TestGame())
        {
            game.SavePlayer();
            Start(game);
            game.Click("Lobby_UI/commonUI/funcBtnGrp/btn2", 2f);
            game.Click("Lobby_UI/roleSelectWg/bg/roleListScrollview/grid/rolesSelectItem002", 2f);
            // Selecting rolesSelectItem002 shows role index 2's skill name in the large panel, and
            // its list entry reads LV 1.
            Assert.Equal(characters.infos[2].skillName, game.Text("Lobby_UI/roleSelectWg/bg/roleBig/image/skillInfoWg/labSkill/skillName"));
            Assert.Equal("LV 1", game.Text("Lobby_UI/roleSelectWg/bg/roleListScrollview/grid/rolesSelectItem002/level"));

            // After quitting and restarting, the selection must come back through the PlayerPrefs
            // key characterSelectIdx, with the item toggled on and role 2's skill description
            // shown.
            Engine.Quit();
            game.Restart();
            Start(game);
            game.Click("Lobby_UI/commonUI/funcBtnGrp/btn2", 2f);
            Assert.Equal(2, PlayerPrefs.GetInt("characterSelectIdx"));
            Assert.Equal(characters.infos[2].skillDesc, game.Text("Lobby_UI/roleSelectWg/bg/roleBig/image/skillInfoWg/desc"));
            Assert.True(game.Find("Lobby_UI/roleSelectWg/bg/roleListScrollview/grid/rolesSelectItem002").GetComponent<UIToggle>().value);
        }
    }

    [Fact]
    public void RoleLevelUpShowsAfterAMatchsRewards()
    {
        using (TestGame game = new TestGame())
        {
            game.SavePlayer();
            Start(game);
            // Back from a match of role 1 that raised its exp past level 2's need (mapLogic adds it).
            globalObject.curScene = SCENE.GAME_SCN;
            // The lobby load reads these globals: scene GAME_SCN, stage maps.infos[2] with one
            // star, and role 1's raised exp.
            globalObject.Instance.mapStageInfo = maps.infos[2];
            globalObject.Instance.mapStageInfo.curStarCnts = 1;
            globalObject.Instance.plInfo.characterExpList[1] += (int)characterInfo.levelsNeedExp[1];
            game.Load("lobby", 5f);
            Assert.True(game.Find("Lobby_UI/topPanel/roleLvUpWg").activeSelf);
            Assert.Equal(characters.infos[1].roleName, game.Text("Lobby_UI/topPanel/roleLvUpWg/name"));
            Assert.Equal("LV 2", game.Text("Lobby_UI/topPanel/roleLvUpWg/level"));
        }
    }

    [Fact]
    public void RoleLevelUpPanelOfAMaxLevelRoleFadesOut()
    {
        using (TestGame game = new TestGame())
        {
            // Exp of levelsNeedExp[7] puts role 1 at LV 8, matching how levelsNeedExp[1] gives LV
            // 2 in the test above.
            game.SavePlayer("tester", pl => pl.characterExpList[1] = (int)characterInfo.levelsNeedExp[7]);
            Start(game);
            // Back from a match of role 1 at level 8: no bar to fill, so the panel fades out at once.
            globalObject.curScene = SCENE.GAME_SCN;
            globalObject.Instance.mapStageInfo = maps.infos[2];
            globalObject.Instance.mapStageInfo.curStarCnts = 1;
            globalObject.Instance.plInfo.characterExpList[1] += 100;
            game.Load("lobby", 5f);
            Assert.Equal("LV 8", game.Text("Lobby_UI/topPanel/roleLvUpWg/level"));
            // The fade's end gives the panel back to its anchor.
            Assert.True(game.Find("Lobby_UI/topPanel/roleLvUpWg").GetComponent<UIAnchor>().enabled);
        }
    }

    [Fact]
    public void ShopSellsForMedalsOrPearlsTellsAShortfallAndOwnedItemsStayOwned()
    {
        using (TestGame game = new TestGame())
        {
            // Starting from 1500 medals and 15 pearls, item4 costs 1000 medals (1500 to 500) and
            // adds building 1009. item11 cannot be rented with the 500 medals left, but unlocking
            // it costs 10 pearls (15 to 5).
            game.SavePlayer("tester", pl => { pl.medalCnts = 1500; pl.pearlCnts = 15; });
            Start(game);
            game.Click("Lobby_UI/commonUI/btnShop");
            game.Click(Shop + "btnGrid/btn2");
            game.Click(Shop + "page2/shopListScrollview2/grid/item4/bg/btnRent");
            game.Click(Confirm + "btnGrp1/btnOK", 2f);
            Assert.Equal("500", game.Text(Info + "medal_pearl/medal/num"));
            Assert.False(game.Find(Shop + "page2/shopListScrollview2/grid/item4").activeSelf);
            Assert.Contains(1009, globalObject.Instance.plInfo.ownBuildingList);

            game.Click(Shop + "page2/shopListScrollview2/grid/item11/bg/btnRent");
            // A shortfall opens the one-button group btnGrp3, while a purchase asks for
            // confirmation through btnGrp1.
            Assert.Equal("[000000]所持徽章不足，無法購買[-]", game.Text(Confirm + "msg"));
            game.Click(Confirm + "btnGrp3/btnOK");
            game.Click(Shop + "page2/shopListScrollview2/grid/item11/bg/btnUnlock");
            game.Click(Confirm + "btnGrp1/btnOK", 2f);
            Assert.Equal("5", game.Text(Info + "medal_pearl/pearl/num"));
            // Item 3 is already owned in the saved player, so the saved list becomes 3, 4, 11.
            Assert.Equal(new[] { 3, 4, 11 }, Saved().ownShopItemList);
            Assert.Equal(500, Saved().medalCnts);

            game.Restart();
            Start(game);
            game.Click("Lobby_UI/commonUI/btnShop");
            // After a restart the bought items stay hidden and item12 is still offered, and the
            // building list rebuilt from the save contains 2009.
            Assert.False(game.Find(Shop + "page2/shopListScrollview2/grid/item4").activeSelf);
            Assert.False(game.Find(Shop + "page2/shopListScrollview2/grid/item11").activeSelf);
            Assert.True(game.Find(Shop + "page2/shopListScrollview2/grid/item12").activeSelf);
            Assert.Contains(2009, globalObject.Instance.plInfo.ownBuildingList);
        }
    }

    [Fact]
    public void CollectionsMarkNewBuildingsShowDetailsAndPayAnAchievementOnce()
    {
        using (TestGame game = new TestGame())
        {
            game.SavePlayer("tester", pl =>
            {
                // Achievement 0 is put in state 0 and building 1002 is marked new, which lights
                // the stateNew marks on tab1 and on the 1002 icon.
                pl.achievementItemStateDict[0].state = 0;
                pl.collectNewBuildingNumList.Add(1002);
                pl.writePlBuildingCollectData();
            });
            Start(game);
            game.Click("Lobby_UI/commonUI/funcBtnGrp/btn3", 2f);
            Assert.True(game.Find(Coll + "btnTabs/btnTab1/stateNew").activeSelf);
            Assert.True(game.Find(Coll + "page1/p1_scrollView/grid/icon_1_build_1002/stateNew").activeSelf);
            game.Click(Coll + "page1/p1_scrollView/grid/icon_1_build_1002");
            // Opening the icon's detail clears tab1's new mark and deletes the PlayerPrefs key
            // buildingsNewCollect.
            Assert.Equal(buildingInfo.getBuildingInfobyNum(1002).name, game.Text("Lobby_UI/UIBuildingDetailWg/bg/infoLabels/name"));
            Assert.False(game.Find(Coll + "btnTabs/btnTab1/stateNew").activeSelf);
            Assert.False(PlayerPrefs.HasKey("buildingsNewCollect"));
            game.Click("Lobby_UI/UIBuildingDetailWg/bg/btnCancel");

            game.Click(Coll + "btnTabs/btnTab2");
            Assert.True(game.Find(Coll + "btnTabs/btnTab2/stateNew").activeSelf);
            string reward = Coll + "page2/p2_scrollView/grid/0achievementItem_0000/rewardIcon";
            Assert.Equal("100", game.Text(reward + "/medal_pearl/num"));
            // The first tap only toggles the reward icon on. The second pays 100 medals, saved at
            // once, and stores state 1 for achievement 0, which also clears tab2's new mark.
            game.Click(reward);
            Assert.True(game.Find(reward).GetComponent<UIToggle>().value);
            game.Click(reward);
            Assert.Equal("100", game.Text(Info + "medal_pearl/medal/num"));
            Assert.Equal(100, Saved().medalCnts);
            Assert.Contains("\"0\":1", Saved().jsonStr_achievementSt);
            Assert.False(game.Find(Coll + "btnTabs/btnTab2/stateNew").activeSelf);
        }
    }

    [Fact]
    public void DailyLoginRewardIsAddedOnceOnTheDaysFirstStart()
    {
        using (TestGame game = new TestGame())
        {
            // A last login one day back makes today's first Start add a reward and store today's
            // date before the panel is ever tapped.
            game.SavePlayer("tester", pl => pl.lastLoginDate = DateTime.Now.AddDays(-1));
            Start(game);
            int got = Saved().medalCnts + Saved().pearlCnts;
            Assert.True(got > 0);
            Assert.Equal(DateTime.Now.Date, Saved().lastLoginDate.Date);
            Assert.Equal(Saved().medalCnts.ToString(), game.Text(Info + "medal_pearl/medal/num"));

            // Tapping the panel closes it without changing the totals, and a second start on the
            // same day shows no panel and pays nothing.
            game.Click("Lobby_UI/loginRewardWg", 4f);
            Assert.False(game.Find("Lobby_UI/loginRewardWg").activeSelf);
            Assert.Equal(got, Saved().medalCnts + Saved().pearlCnts);

            game.Restart();
            Start(game);
            Assert.False(game.Find("Lobby_UI/loginRewardWg").activeSelf);
            Assert.Equal(got, Saved().medalCnts + Saved().pearlCnts);
        }
    }

    [Fact]
    public void SystemMenuSetsTheNicknameShowsRulePagesAndKeepsVolumes()
    {
        using (TestGame game = new TestGame())
        {
            game.SavePlayer();
            Start(game);
            game.Click(Menu + "menuWg/btnMainMenu", 1f);
            game.Click(Menu + "menuWg/subMenuGrid/menuItem1");
            // The semicolon is dropped, so "new;name" becomes "newname" both on screen and in the
            // save.
            UIDriver.Type(game.Find(Menu + "setNickNameWg/bg/nickName/Input"), "new;name");
            game.Click(Menu + "setNickNameWg/bg/btnConfirm");
            Assert.Equal("newname", game.Text(Info + "name_rank/name"));
            Assert.Equal("newname", Saved().nickname);

            game.Click(Menu + "menuWg/subMenuGrid/menuItem2");
            // Rule tab vGrpBtn04 has more than one page, so next moves to page 2; a horizontal tab
            // then swaps in a different text.
            game.Click(Menu + "ruleDescWg/bg/vBtnGrpScrollview/tabBtnGrp_V/vGrpBtn04");
            game.Click(Menu + "ruleDescWg/bg/contentBG/contentPage/btnPageNext");
            Assert.Equal("2", game.Text(Menu + "ruleDescWg/bg/contentBG/contentPage/curPageNum"));
            Assert.StartsWith("　技術點", game.Text(Menu + "ruleDescWg/bg/contentBG/content"));
            game.Click(Menu + "ruleDescWg/bg/tabBtnGrp_H/tabBtn3");
            Assert.StartsWith("　站在自己的一棟建物上時，可以選擇花", game.Text(Menu + "ruleDescWg/bg/contentBG/content"));

            game.Click(Menu + "menuWg/subMenuGrid/menuItem3");
            // Typing on a slider sets its value: item1 feeds the sound volume and item2 the music
            // volume, and both are read back after the restart to three decimals.
            UIDriver.Type(game.Find(Menu + "optionSetWg/itemGrid/item1/sliderBar"), "0.3");
            UIDriver.Type(game.Find(Menu + "optionSetWg/itemGrid/item2/sliderBar"), "0.6");
            game.Click(Menu + "optionSetWg/btnClose");
            // Tapping the black background closes the menu and hides its sub-items.
            game.Click(Menu + "menuWg/blackbg", 2f);
            Assert.False(game.Find(Menu + "menuWg/subMenuGrid/menuItem1").activeSelf);

            Engine.Quit();
            game.Restart();
            Assert.Equal(0.3f, globalObject.Instance.sndVolume, 3);
            Assert.Equal(0.6f, globalObject.Instance.musicVolume, 3);
        }
    }

    [Fact]
    public void ANicknameOfOnlySeparatorsIsRefused()
    {
        using (TestGame game = new TestGame())
        {
            game.SavePlayer();
            Start(game);
            game.Click(Menu + "menuWg/btnMainMenu", 1f);
            game.Click(Menu + "menuWg/subMenuGrid/menuItem1");
            // A name made only of spaces and separators is refused: the dialog stays open and the
            // save keeps "tester".
            UIDriver.Type(game.Find(Menu + "setNickNameWg/bg/nickName/Input"), " ;,:/ ");
            game.Click(Menu + "setNickNameWg/bg/btnConfirm");
            Assert.True(game.Find(Menu + "setNickNameWg").activeSelf);
            Assert.Equal("tester", Saved().nickname);
        }
    }
}
