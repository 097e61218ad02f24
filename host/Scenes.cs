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
    /// with the two role atlases its inspector holds (art, blank here; the scripts index them by atlasIdx).</summary>
    static void GlobalPrefab()
    {
        globalObject global = Resources.Load<GameObject>("globalObj/global_object").AddComponent<globalObject>();
        global.roleAtlas = new UIAtlas[] { Resources.Load<UIAtlas>("atlas/role0"), Resources.Load<UIAtlas>("atlas/role1") };
    }

    /// <summary>Makes (or finds) the placeholder child at path under root.</summary>
    public static GameObject Child(GameObject root, string path)
    {
        return root.transform.FindChild(path).gameObject;
    }
}
