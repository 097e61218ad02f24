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
    }

    /// <summary>Makes (or finds) the placeholder child at path under root.</summary>
    public static GameObject Child(GameObject root, string path)
    {
        return root.transform.FindChild(path).gameObject;
    }
}
