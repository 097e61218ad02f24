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
    /// The map model: streets × tilesPerStreet tiles plus the start tile, and with jail a loose tile
    /// "block_jail" last in the loop (just before the start). A loop on a grid has an even number of
    /// tiles, at least 8.
    /// </summary>
    public static GameObject Map(int streets, int tilesPerStreet, bool jail = false)
    {
        int[] tilesInStreets = new int[streets];
        for (int s = 0; s < streets; s++) tilesInStreets[s] = tilesPerStreet;
        return Map(tilesInStreets, jail);
    }

    /// <summary>The same with streets of these numbers of tiles, in the loop's order.</summary>
    public static GameObject Map(int[] tilesInStreets, bool jail = false)
    {
        int streets = tilesInStreets.Length, first = 1;
        int count = first + (jail ? 1 : 0);
        foreach (int k in tilesInStreets) count += k;
        if (count < 8 || count % 2 != 0)
            throw new ArgumentException("a loop needs an even number of tiles, at least 8");

        GameObject map = Asset("map_test");
        Transform tiles = Child(map, "mapTiles").transform;
        List<Vector3> loop = Loop(count);
        Tile(Child(tiles.gameObject, "block_start"), loop[0]);
        for (int s = 0; s < streets; s++)
        {
            GameObject street = Child(tiles.gameObject, "street" + (s + 1));
            for (int k = 0; k < tilesInStreets[s]; k++)
            {
                GameObject tile = Child(street, "block_plate" + (k + 1));
                Part(tile, "sheet");
                Part(tile, "frm");
                Tile(tile, loop[first++]);
            }
        }
        if (jail) Tile(Child(tiles.gameObject, "block_jail"), loop[count - 1]);
        map.AddComponent<mapLogic>();
        return map;
    }

    /// <summary>
    /// Adds a street "street{N+1}" across the middle of a board from its left side to its right
    /// side, so the walk forks on the left side where it starts. Its end tile on the right side keeps
    /// to the loop's way down (tileBlock.m_onlyDirect, as a map model sets it at a junction).
    /// </summary>
    public static void Shortcut(GameObject map)
    {
        Transform tiles = map.transform.FindChild("mapTiles");
        tileBlock[] all = tiles.GetComponentsInChildren<tileBlock>(true);
        int left = 0, top = 0, streets = 0;
        foreach (tileBlock t in all)
        {
            left = Math.Min(left, (int)t.transform.position.x);
            top = Math.Max(top, (int)t.transform.position.z);
        }
        foreach (Transform t in tiles) if (t.name.StartsWith("street")) streets++;
        int z = (top + 1) / 2;
        if (z < 2 || z > top - 2)
            throw new ArgumentException("the board is too low for a street across it");
        GameObject street = Child(tiles.gameObject, "street" + (streets + 1));
        for (int x = left + 1; x < 0; x++)
        {
            GameObject tile = Child(street, "block_plate" + (x - left));
            Part(tile, "sheet");
            Part(tile, "frm");
            Tile(tile, new Vector3(x, 0, z));
        }
        foreach (tileBlock t in all)
            if (t.transform.position == new Vector3(0, 0, z)) t.m_onlyDirect = Vector3.back;
    }

    /// <summary>A role model: "character…" with roleUser, or "enemy…" with roleEnemy (or a boss).</summary>
    public static GameObject Role(string name, Type script)
    {
        GameObject role = Asset(name);
        role.AddComponent(script);
        role.AddComponent<Animator>();
        // The model's jump tweens (roleBase.driectMoveRoleTo, runDirectMove): group 1 lifts it, group 2 lands it.
        for (int group = 1; group <= 2; group++)
        {
            TweenPosition jump = role.AddComponent<TweenPosition>();
            jump.tweenGroup = group;
            jump.from = jump.to = new Vector3(0, 3, 0);
            jump.duration = 0.3f;
            jump.enabled = false;
        }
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

    /// <summary>
    /// After a tap that leaves for the game through the loading scene: runs frames until loading
    /// has set the models it loaded (blank, missing art), then hands over the board and roles in
    /// their place, before the game scene starts.
    /// </summary>
    public static void HandOverOnLoading(GameObject map)
    {
        for (int i = 0; i < 600 && (Engine.Find("loading/loadingPercent") == null || globalObject.Instance.onAssetBundleDownloadFinish != null); i++)
            Engine.Frame();
        if (Engine.Find("gameMain") != null || globalObject.Instance.curMapGo == null)
            throw new InvalidOperationException("the loading scene set no models before the game started");
        HandOver(map);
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
