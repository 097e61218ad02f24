using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The lobby's pearl shop (IAPPanel): hidden until showPanel opens it (mainLobby reads
    /// whether it is open), with one item row for each of the three products it counts.</summary>
    static void LobbyStore(GameObject root)
    {
        Child(root, "IAPPanel").SetActive(false);
        for (int i = 1; i <= 3; i++)
            Child(root, "IAPPanel/iapShopWidget/iapListscrollView/grid/item" + i);
    }
}
