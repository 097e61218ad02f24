using System;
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

    [Fact]
    public void NewPlayerIsLedFromTheLobbyIntoTheTeachStage()
    {
        using (TestGame game = new TestGame())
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
            game.Click("Lobby_UI/mapSelectWg/page2/cardEquipTable/page1/btnPlayGame", 1.5f);

            Assert.NotNull(Engine.Find("gameMain"));
            Assert.Single(globalObject.Instance.plInfo.cardPackageBuyed);
            Assert.Equal(999u, globalObject.Instance.mapStageInfo.mapId);
        }
    }
}
