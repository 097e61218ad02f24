using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The tutorial (teach mode) a new player runs from the first start.</summary>
public class TutorialTests
{
    const string Arrow = "Lobby_UI/teachBntArrow";

    // Taps through the tutorial speech shown now, until the speech widget closes.
    static void Speak()
    {
        GameObject speech = Engine.Find("Lobby_UI/roleSpeakWg");
        Assert.True(speech.activeSelf, "no speech");
        for (int i = 0; i < 60 && speech.activeSelf; i++)
        {
            UIDriver.Click(speech);
            Engine.Run(0.5f);
        }
        Assert.False(speech.activeSelf, "the speech does not end");
    }

    // After a speech the arrow points at the one target the tutorial lets the player tap; a tap
    // elsewhere does nothing.
    static void Tap(TestGame game, string target)
    {
        Speak();
        Assert.True(game.Find(Arrow).activeSelf);
        Assert.Equal(game.Find(target).transform.position.x, game.Find(Arrow).transform.position.x);
        game.Click(target, 3f);
        Assert.False(game.Find(Arrow).activeSelf);
    }

    const string Play = "Lobby_UI/mapSelectWg/page2/cardEquipTable/page1/btnPlayGame";

    // A new player from the first start through the lobby's tutorial up to the teach stage's Play.
    static void ToPlay(TestGame game)
    {
        game.Load("startPage", 2f);
        game.Click("startPage/startWord", 3f);
        UIDriver.Type(game.Find("Lobby_UI/initSetNickNameWg/bg/nickName/Input"), "Tester");
        game.Click("Lobby_UI/initSetNickNameWg/bg/btnConfirm", 2f);
        game.Click("Lobby_UI/initRoleSelectWg/bg/roleGrid/role1", 0.5f);
        game.Click("Lobby_UI/initRoleSelectWg/bg/btnConfirm", 5f);
        Assert.True(globalObject.isTeachMode);

        // The stage tab is the only one the tutorial opens; the role tab stays shut.
        UIDriver.Click(game.Find("Lobby_UI/commonUI/funcBtnGrp/btn2"));
        Assert.False(game.Find("Lobby_UI/commonUI/funcBtnGrp/btn2").GetComponent<UIToggle>().value);
        Tap(game, "Lobby_UI/commonUI/funcBtnGrp/btn1");
        Tap(game, "Lobby_UI/mapSelectWg/page1/normalStageListScrollview/stageList/bntStage000_999");
        Assert.Equal(999u, globalObject.Instance.mapStageInfo.mapId);
        Tap(game, "Lobby_UI/mapSelectWg/page2/cardEquipTable/page1/cardListScrollview/cardsGrid/cardPackage001/bg");
        Speak();
    }

    [Fact]
    public void NewPlayerIsLedFromTheLobbyIntoTheTeachStage()
    {
        using (TestGame game = new TestGame())
        {
            ToPlay(game);
            game.Click(Play, 1.5f);

            Assert.NotNull(Engine.Find("gameMain"));
            Assert.Single(globalObject.Instance.plInfo.cardPackageBuyed);
            Assert.Equal(999u, globalObject.Instance.mapStageInfo.mapId);
        }
    }

    // The game's part of the tutorial, until the stage's result shows its OK. Each speech is tapped
    // through; then the player taps what the arrow points at: the control whose collider the
    // tutorial switched on (all others are off in teach mode; the menu button stays on once shown,
    // so the latest one), else a small hand card to open the hand. At steps 14 and 17 the taught
    // card (1003, 4010) is chosen from the open hand, and at the fork the way into the third
    // street's first tile. The main OK goes on after the opening hand, combos and summaries.
    // A test's own step (before) runs first each time; when it returns true it was the tap.
    static void PlayTeachStage(TestGame game, Func<bool> before = null)
    {
        gameScnLogic g = globalObject.Instance.mainGameLogic;
        GameObject speech = game.Find("gameUIRoot/roleSpeakWg"), arrow = game.Find("gameUIRoot/teachBntArrow");
        GameObject ok = game.Find("gameUIRoot/btnMainOK");
        for (int i = 0; i < 900 && !Shown("gameUIRoot/UIGameFinal/btnOK"); i++)
        {
            if (before != null && before()) { Engine.Run(0.5f); continue; }
            List<GameObject> on = new List<GameObject>();
            foreach (UIEventListener l in game.Find("gameUIRoot").GetComponentsInChildren<UIEventListener>())
                if (l.onClick != null && l.GetComponent<BoxCollider>() != null && l.GetComponent<BoxCollider>().enabled) on.Add(l.gameObject);
            if (speech.activeSelf) UIDriver.Click(speech);
            else if (ok.activeInHierarchy && ok.GetComponent<BoxCollider>().enabled) UIDriver.Click(ok);
            else if (arrow.activeSelf && on.Count > 0) UIDriver.Click(on[on.Count - 1]);
            else if (arrow.activeSelf || g.teachStep == 14 || g.teachStep == 17)
                PressCard(g.teachStep == 14 ? 1003 : g.teachStep == 17 ? 4010 : 0);
            else if (roleBase.curActRole != null && roleBase.curActRole.actStep == ROLE_ACT_STEP.ROLE_PATH_SELECT)
                TestBoard.At(12).GetComponentInChildren<arrowTarget>().SendMessage("OnMouseUpAsButton");
            Engine.Run(0.5f);
        }
        Assert.True(Shown("gameUIRoot/UIGameFinal/btnOK"), "the teach stage does not end");
    }

    static bool Shown(string path) { return TestGame.Shown(path); }

    // A tap on a shown hand card (any when sno is 0) whose collider is on.
    static void PressCard(int sno)
    {
        foreach (card c in Engine.Find("handCards/cardGrps").GetComponentsInChildren<card>())
            if ((sno == 0 || c.sno == sno) && c.GetComponent<BoxCollider>().enabled)
            {
                c.SendMessage("OnMouseDown");
                return;
            }
    }

    // The teach board as the script walks it: the taught card 4010 on the first street's sixth
    // tile, a fork within six steps of it whose one way ends on the third street's first tile
    // (tile 12), and six more tiles before the loop ends.
    static void ToTeachStage(TestGame game)
    {
        ToPlay(game);
        GameObject map = TestBoard.Map(new[] { 6, 5, 5, 5 });
        TestBoard.Shortcut(map);
        UIDriver.Click(game.Find(Play));
        TestBoard.HandOverOnLoading(map);
        for (int i = 0; i < 100 && Engine.Find("gameMain") == null; i++) Engine.Frame();
        Engine.Frame();
        UnityEngine.Random.InitState(1);   // the enemy's rolls
    }

    [Fact]
    public void TeachStagePlaysItsScriptAndTheLobbyTutorialEnds()
    {
        using (TestGame game = new TestGame())
        {
            ToTeachStage(game);
            PlayTeachStage(game);
            Assert.True(globalObject.isBackLbAfterTeach);
            roleBase player = globalObject.Instance.leadingRole;
            foreach (int t in new[] { 2, 3, 6, 12, 18 }) Assert.Same(player, TestBoard.At(t).owner);
            Assert.Equal(3, globalObject.Instance.mapStageInfo.curStarCnts);

            // Back in the lobby: the reward, shop item 3, the role tab, the collections' achievement.
            game.Click("gameUIRoot/UIGameFinal/btnOK");
            for (int i = 0; i < 300 && !Shown("Lobby_UI/rewardWg/bg/btnOK"); i++) Engine.Frame();
            game.Click("Lobby_UI/rewardWg/bg/btnOK");
            Tap(game, "Lobby_UI/commonUI/btnShop");
            Speak();
            game.Click("Lobby_UI/topPanel/shopWidget/BG/page1/shopListScrollview1/grid/item3/bg/btnUnlock");
            Assert.True(game.Find(Arrow).activeSelf);
            game.Click("Lobby_UI/topPanel/confirmWg/btnGrp1/btnOK", 2f);
            Tap(game, "Lobby_UI/commonUI/funcBtnGrp/btn2");
            Speak();
            game.Click("Lobby_UI/roleSelectWg/bg/roleListScrollview/grid/rolesSelectItem001");
            Tap(game, "Lobby_UI/commonUI/funcBtnGrp/btn3");
            Tap(game, "Lobby_UI/collectionWg/bg/btnTabs/btnTab2");
            Tap(game, "Lobby_UI/collectionWg/bg/page2/p2_scrollView/grid/0achievementItem_0000/rewardIcon");
            Speak();   // speeches 42 and 43

            // Speech 43 ends teach mode and reloads the lobby, where the day's login reward saves the
            // player: the next start is out of teach mode.
            Assert.False(globalObject.isTeachMode);
            Engine.Run(8f);
            Assert.Equal(1, cloudSaveData.loadFromLocal().isPassTeachMode);
            Assert.Contains(3, globalObject.Instance.plInfo.ownShopItemList);
        }
    }

    // In the teach stage a wrong card at steps 14 and 17 and the wrong way at the fork (step 19)
    // are refused: the step is spoken again and the choice stays open, until the taught one.
    [Fact]
    public void TeachStageRefusesTheWrongCardsAndTheWrongWay()
    {
        using (TestGame game = new TestGame())
        {
            ToTeachStage(game);
            gameScnLogic g = globalObject.Instance.mainGameLogic;
            GameObject speech = game.Find("gameUIRoot/roleSpeakWg");
            List<int> refused = new List<int>();
            PlayTeachStage(game, () =>
            {
                int step = g.teachStep, at = step;
                card[] hand = Engine.Find("handCards/cardGrps").GetComponentsInChildren<card>();
                card wrong = Array.Find(hand, c => c.sno == 2005);
                if (speech.activeSelf || refused.Contains(step)) return false;
                if ((step == 14 || step == 17) && wrong.st == CARD_ST.INHAND_BIG)
                {
                    wrong.SendMessage("OnMouseDown");
                    Assert.False(wrong.selected);
                    Assert.All(hand, c => Assert.True(c.GetComponent<BoxCollider>().enabled));
                }
                else if (step == 19 && roleBase.curActRole.actStep == ROLE_ACT_STEP.ROLE_PATH_SELECT)
                {
                    arrowTarget right = TestBoard.At(12).GetComponentInChildren<arrowTarget>();
                    Array.Find(TestBoard.At(12).transform.parent.parent.GetComponentsInChildren<arrowTarget>(), a => a != right).SendMessage("OnMouseUpAsButton");
                    Engine.Run(0.5f);
                    Assert.Equal(ROLE_ACT_STEP.ROLE_PATH_SELECT, roleBase.curActRole.actStep);
                    Assert.NotNull(TestBoard.At(12).GetComponentInChildren<arrowTarget>());
                    step = 20;   // it is set back to step 20, which takes only this way too
                }
                else return false;
                Assert.Equal(step, g.teachStep);
                Assert.True(speech.activeSelf);
                refused.Add(at);
                return true;
            });
            Assert.Equal(new[] { 14, 17, 19 }, refused);
            Assert.Same(globalObject.Instance.leadingRole, TestBoard.At(12).owner);
        }
    }
}
