using System;
using UnityEngine;

/// <summary>
/// The scene table: what Unity would read from the four scenes. Each scene's roots with the scripts
/// the scene puts on them, and the UI events the scenes wire through the inspector.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("startPage", () => Engine.NewSceneRoot("startPage", typeof(startPage)));
        Engine.RegisterScene("loading", () => Engine.NewSceneRoot("loading", typeof(loadingPage)));
        Engine.RegisterScene("lobby", () => Engine.NewSceneRoot("Lobby_UI", typeof(mainLobby)));
        Engine.RegisterScene("game", () =>
        {
            Engine.NewSceneRoot("gameUIRoot");
            Engine.NewSceneRoot("handCards");
            Engine.NewSceneRoot("gameMain", typeof(gameScnLogic));
        });
    }
}
