using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The inspector wiring of the lobby's widgets (role select, shop, collections, menus).</summary>
    static void LobbyWidgets(GameObject root)
    {
    }
}
