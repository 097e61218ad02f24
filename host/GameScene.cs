using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The "game" scene: gameMain with gameScnLogic, and the UI and hand-card roots.</summary>
    static void Game()
    {
        GameObject ui = Engine.NewSceneRoot("gameUIRoot");
        Engine.NewSceneRoot("handCards");
        // gameMain also carries the plain roleBase that gameScnLogic takes as the system (bank) role.
        GameObject main = Engine.NewSceneRoot("gameMain", typeof(gameScnLogic), typeof(roleBase));

        // The music is not in the repository: three blank clips, as many as the code plays
        // (BGMusic[0] teach maps, [1] other maps, [2] the game set).
        main.GetComponent<gameScnLogic>().BGMusic = new AudioClip[] { new AudioClip() { name = "bgm0" }, new AudioClip() { name = "bgm1" }, new AudioClip() { name = "bgm2" } };

        // The texture boxes. Their art is not in the repository: each box holds one blank texture
        // under the name its lookup falls back to, so every card, package and building shows blank.
        GameObject boxes = Engine.NewSceneRoot("textureBoxes", typeof(cardTextures), typeof(cardpackageTextures), typeof(buildingTextures));
        cardTextures cards = boxes.GetComponent<cardTextures>();
        cards.cardBackTextureBox = new Texture[] { Blank("cardback") };
        cards.trickCardsTextureBox = new Texture[] { Blank("trickcard_1001") };
        cards.destinyTextureBox = new Texture[] { Blank("destinycard_1") };
        boxes.GetComponent<cardpackageTextures>().cardPackageTextureBox = new Texture[] { Blank("cardpackage") };
        buildingTextures buildings = boxes.GetComponent<buildingTextures>();
        buildings.buildTextureBox = new Texture[] { Blank("build_1001") };
        buildings.buildMeshBox = new Mesh[] { new Mesh() { name = "build_1001" } };

        // Scene scripts that set themselves up in their own Start.
        Child(ui, "UISystemPanel/menuWg").AddComponent<systemMenuWg>();
        Child(ui, "UITipsInfo/situationTips").AddComponent<situationTips>();

        // comboEffect.Awake tells its two words apart by their children: the small one has "word"
        // and "light" and no "wordBgU". It is made with those two before it becomes a placeholder,
        // so Awake does not make a "wordBgU" there.
        GameObject small = new GameObject("effectWordSmall");
        small.transform.SetParent(Child(ui, "UIComboEffect").transform, false);
        foreach (string name in new string[] { "word", "light" })
        {
            GameObject part = new GameObject(name);
            part.transform.SetParent(small.transform, false);
            Engine.MarkPlaceholder(part);
        }
        small.AddComponent<comboEffect>();
        Engine.MarkPlaceholder(small);

        // The exit dialog starts hidden: exitGameWg.showWidget does nothing while it is shown.
        Child(ui, "UISystemPanel/exitGameWg").SetActive(false);

        // The special-skill widgets: the end of the portrait's slide (roleImg's TweenPosition)
        // tells the widget, which then plays the skill effect and fades out.
        foreach (string w in new[] { "roleSpecialSkillWidget", "enemySpecialSkillWidget" })
        {
            roleSpecialSkillWidget skill = Child(ui, "roleSpecialSkillPanel/" + w).AddComponent<roleSpecialSkillWidget>();
            EventDelegate.Add(Child(ui, "roleSpecialSkillPanel/" + w + "/roleImg").AddComponent<TweenPosition>().onFinished, skill.onImgMoveFinished);
        }

        // plCtrlWg.initWg indexes the control panel's children by name; the panels start hidden
        // until plCtrlWg.showWidget shows one.
        foreach (string name in new string[] { "actBeforeWg", "actAfterWg", "actThrowDiceWg", "buyEstate_wg", "negotiation_wg" })
            Child(ui, "UIPLControl/" + name).SetActive(false);

        // smallMap.initData counts the small map's streets and their tiles, one per board tile;
        // the largest board the stage tables fill (maps.initSpecBuildingNum, stage 1011) has five
        // streets of up to seven tiles.
        for (int s = 1; s <= 5; s++)
            for (int t = 1; t <= 7; t++)
                Child(ui, "UISmallMap/sMap001/street" + s + "/tile0" + t);

        // The small map starts hidden until a map button or card 4012 shows it; its three toggles
        // (on at the start: the values are shown) tell smallMap to show or hide each value.
        smallMap sMap = Child(ui, "UISmallMap").AddComponent<smallMap>();
        string[] shows = { "btnShowCost", "btnShowPofit", "btnShowPopular" };
        EventDelegate.Callback[] onShow = { sMap.onShowCosBtnPress, sMap.onShowProfitBtnPress, sMap.onShowPopularBtnPress };
        for (int i = 0; i < 3; i++)
        {
            UIToggle show = Child(ui, "UISmallMap/" + shows[i]).AddComponent<UIToggle>();
            show.startsActive = true;
            EventDelegate.Add(show.onChange, onShow[i]);
        }
        sMap.gameObject.SetActive(false);

        // Building details (small map, buy list): hidden until shown, with its 3D preview rig.
        GameObject detail = Child(ui, "popupWg/UIBuildingDetailWg");
        detail.SetActive(false);
        detail.AddComponent<buildingDetailWg>().building3DShowObj = Engine.NewSceneRoot("building3DShow");

        // buffIconGridWg.Start counts each buff grid's icon slots; the scene's number is not in the
        // code: ten each, more than the effects one role or the world carries at once here.
        foreach (string grid in new[] { "gridSelfIcon", "gridEnemyIcon", "gridWorldIcon" })
            for (int i = 1; i <= 10; i++)
                Child(ui, "UIGameInfo/bufIconWidget/" + grid + "/icon" + i);
    }

    static Texture Blank(string name)
    {
        return new Texture2D(1, 1) { name = name };
    }
}
