using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The "lobby" scene: Lobby_UI with mainLobby.</summary>
    static void Lobby()
    {
        GameObject root = Engine.NewSceneRoot("Lobby_UI", typeof(mainLobby));
        mainLobby lobby = root.GetComponent<mainLobby>();

        // The function buttons: three toggles of one group, each telling mainLobby.
        for (int i = 1; i <= 3; i++)
        {
            UIToggle tab = Child(root, "commonUI/funcBtnGrp/btn" + i).AddComponent<UIToggle>();
            tab.group = 1;
            EventDelegate.Add(tab.onChange, lobby.onFuncBtnToogleValueChanged);
        }
        LobbyWidgets(root);
    }
}
