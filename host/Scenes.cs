using System;
using UnityEngine;

/// <summary>
/// The scene table: what Unity would read from the four scenes. Each scene's roots with the scripts
/// the scene puts on them, the few children whose number the scripts count, and the UI events the
/// scenes wire through the inspector.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("startPage", () => Engine.NewSceneRoot("startPage", typeof(startPage)));
        Engine.RegisterScene("loading", () => Engine.NewSceneRoot("loading", typeof(loadingPage)));
        Engine.RegisterScene("lobby", Lobby);
        Engine.RegisterScene("game", Game);
        GlobalPrefab();
    }

    /// <summary>The prefab "globalObj/global_object" that globalObject.Instance makes: globalObject
    /// with the two role atlases its inspector holds (art, blank here; the scripts index them by atlasIdx)
    /// and the block panel prefab the scenes copy.</summary>
    static void GlobalPrefab()
    {
        globalObject global = Resources.Load<GameObject>("globalObj/global_object").AddComponent<globalObject>();
        global.roleAtlas = new UIAtlas[] { Resources.Load<UIAtlas>("atlas/role0"), Resources.Load<UIAtlas>("atlas/role1") };
        global.m_remoteActBlockPanelTmp = BlockPanelPrefab();
    }

    /// <summary>The block panel prefab: what remoteActBlockPanel and the scenes find in it (the log
    /// label, four tips, tip4's two buttons); each tip is one widget (art, blank here: a sprite
    /// under the tip's name), so the tip that is up shows.</summary>
    static GameObject BlockPanelPrefab()
    {
        GameObject panel = Resources.Load<GameObject>("remoteActBlockPanel");
        Child(panel, "Label");
        for (int i = 1; i <= 4; i++)
            Child(panel, "infoBG/tip" + i).AddComponent<UISprite>().spriteName = "tip" + i;
        Child(panel, "infoBG/tip4/btnRetry");
        Child(panel, "infoBG/tip4/btnGiveup");
        return panel;
    }

    /// <summary>Makes (or finds) the placeholder child at path under root.</summary>
    public static GameObject Child(GameObject root, string path)
    {
        return root.transform.FindChild(path).gameObject;
    }
}
