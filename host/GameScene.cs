using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The "game" scene: gameMain with gameScnLogic, and the UI and hand-card roots.</summary>
    static void Game()
    {
        Engine.NewSceneRoot("gameUIRoot");
        Engine.NewSceneRoot("handCards");
        Engine.NewSceneRoot("gameMain", typeof(gameScnLogic));
    }
}
