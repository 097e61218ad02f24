using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Test data in place of the map and role models the loading scene takes from asset bundles (art
/// that is not in the repository). A board is held as the map model holds it: a root with
/// mapLogic, its child "mapTiles", one loose tile "block_start" and the streets "street1".."streetN",
/// each with the tiles "block_plate1".."block_plateK" (tileBlock; children "sheet" and "frm" with a
/// Renderer). The tiles lie on a 1-unit grid in world space round a rectangle, in the order
/// tileBlock.findNext walks them from the start tile (left first), so the board is one loop.
/// </summary>
public static class TestBoard
{
    /// <summary>
    /// The map model: streets × tilesPerStreet tiles plus the start tile. A loop on a grid has an
    /// even number of tiles, at least 8, so streets × tilesPerStreet must be odd and at least 7.
    /// </summary>
    public static GameObject Map(int streets, int tilesPerStreet)
    {
        int count = streets * tilesPerStreet + 1;
        if (count < 8 || count % 2 != 0)
            throw new ArgumentException("a loop needs an even number of tiles, at least 8");

        GameObject map = Asset("map_test");
        Transform tiles = Child(map, "mapTiles").transform;
        List<Vector3> loop = Loop(count);
        Tile(Child(tiles.gameObject, "block_start"), loop[0]);
        for (int s = 0; s < streets; s++)
        {
            GameObject street = Child(tiles.gameObject, "street" + (s + 1));
            for (int k = 0; k < tilesPerStreet; k++)
            {
                GameObject tile = Child(street, "block_plate" + (k + 1));
                Part(tile, "sheet");
                Part(tile, "frm");
                Tile(tile, loop[1 + s * tilesPerStreet + k]);
            }
        }
        map.AddComponent<mapLogic>();
        return map;
    }

    /// <summary>A role model: "character…" with roleUser, or "enemy…" with roleEnemy (or a boss).</summary>
    public static GameObject Role(string name, Type script)
    {
        GameObject role = Asset(name);
        role.AddComponent(script);
        role.AddComponent<Animator>();
        return role;
    }

    /// <summary>
    /// Hands the board and roles to the project's code where the loading scene puts the models it
    /// loaded: the player's role, and the enemy's when the stage has one.
    /// </summary>
    public static void HandOver(GameObject map)
    {
        globalObject.Instance.curMapGo = map;
        globalObject.Instance.curPlRole = Role("character" + globalObject.Instance.plSelRoleIdx, typeof(roleUser));
        if (globalObject.Instance.mapStageInfo.enemyIdx > 0)
            globalObject.Instance.curEnemyRole = Role("enemy" + globalObject.Instance.mapStageInfo.enemyIdx, typeof(roleEnemy));
    }

    /// <summary>The tile of the current match at this index of tileBlock.allTileList.</summary>
    public static tileBlock At(int index)
    {
        return tileBlock.allTileList[index].GetComponent<tileBlock>();
    }

    /// <summary>Takes the cards the match dealt onto the board off again, for rolls that should land on bare tiles.</summary>
    public static void ClearCards()
    {
        foreach (Transform t in tileBlock.allTileList) t.GetComponent<tileBlock>().removeCard();
    }

    // The rectangle's corners walked from (0,0,0): left, forward, right, then back to the start.
    static List<Vector3> Loop(int count)
    {
        int h = (count / 2 + 2) / 2, w = count / 2 + 2 - h;
        List<Vector3> loop = new List<Vector3>();
        for (int x = 0; x < w; x++) loop.Add(new Vector3(-x, 0, 0));
        for (int z = 1; z < h; z++) loop.Add(new Vector3(-(w - 1), 0, z));
        for (int x = w - 2; x >= 0; x--) loop.Add(new Vector3(-x, 0, h - 1));
        for (int z = h - 2; z >= 1; z--) loop.Add(new Vector3(0, 0, z));
        return loop;
    }

    static void Tile(GameObject tile, Vector3 pos)
    {
        tile.transform.position = pos;
        tile.AddComponent<tileBlock>();
    }

    // A visible part of a tile: a renderer with its material.
    static void Part(GameObject tile, string name)
    {
        Child(tile, name).AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
    }

    static GameObject Asset(string name)
    {
        GameObject go = new GameObject(name);
        Engine.MarkAsset(go);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
