// Stand-in for NGUI's NGUITools helper class (NGUI is not available here).
using UnityEngine;

public static class NGUITools
{
    /// <summary>A clone of prefab under parent (local position zero, no rotation, scale one,
    /// parent's layer). A null prefab (missing art) gives a blank placeholder child.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go;
        if (prefab == null)
        {
            go = new GameObject();
            Engine.MarkPlaceholder(go);
        }
        else go = Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (go == null || parent == null) return;
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>As NGUI's: shown, go's children are shown too (each the same way) when none of
    /// them is active.</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        go.SetActive(state);
        if (!state) return;
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) return;
        foreach (Transform child in go.transform)
            SetActive(child.gameObject, true);
    }

    /// <summary>Destroys at the end of the frame; a GameObject leaves its parent at once.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    /// <summary>Random int in [min, max], both ends included.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return Random.Range(min, max + 1);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T[] found = t.GetComponents<T>();
            if (found != null && found.Length > 0) return found[0];
        }
        return null;
    }

    /// <summary>The first T attached to go, without attaching one to a stand-in object.</summary>
    internal static T Find<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        T[] found = go.GetComponents<T>();
        return found != null && found.Length > 0 ? found[0] : null;
    }

    /// <summary>The first T on go or below it (depth first), without attaching anything.</summary>
    internal static T FindInChildren<T>(Transform t) where T : Component
    {
        if (t == null) return null;
        T[] found = t.GetComponents<T>();
        if (found != null && found.Length > 0) return found[0];
        for (int i = 0; i < t.childCount; ++i)
        {
            T c = FindInChildren<T>(t.GetChild(i));
            if (c != null) return c;
        }
        return null;
    }
}
