// Stand-in for NGUI's UIGrid (NGUI is not available here): lays out its children in cells of
// cellWidth x cellHeight, maxPerLine to a line (0: one line), first cell at the grid's origin,
// rows going down. Repositions on Start, and on the next Update after repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }
    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public OnReposition onReposition;
    public System.Comparison<Transform> onCustomSort;

    [System.NonSerialized] public bool repositionNow = false;

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (repositionNow) Reposition();
    }

    public static int SortByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }
    public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
    public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

    /// <summary>The children to lay out (the active ones when hideInactive), sorted.</summary>
    public List<Transform> GetChildList()
    {
        Transform t = transform;
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform c = t.GetChild(i);
            if (!hideInactive || c.gameObject.activeSelf) children.Add(c);
        }
        System.Comparison<Transform> cmp = null;
        switch (sorting)
        {
            case Sorting.Alphabetic: cmp = SortByName; break;
            case Sorting.Horizontal: cmp = SortHorizontal; break;
            case Sorting.Vertical: cmp = SortVertical; break;
            case Sorting.Custom: cmp = onCustomSort; break;
        }
        if (cmp != null) StableSort(children, cmp);
        return children;
    }

    static void StableSort(List<Transform> list, System.Comparison<Transform> cmp)
    {
        for (int i = 1; i < list.Count; ++i)
        {
            Transform x = list[i];
            int j = i - 1;
            while (j >= 0 && cmp(list[j], x) > 0) { list[j + 1] = list[j]; --j; }
            list[j + 1] = x;
        }
    }

    public virtual void Reposition()
    {
        repositionNow = false;
        List<Transform> children = GetChildList();
        for (int i = 0; i < children.Count; ++i)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            Transform c = children[i];
            float z = c.localPosition.z;
            c.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * along, 0f - cellHeight * line, z)
                : new Vector3(cellWidth * line, 0f - cellHeight * along, z);
        }
        if (onReposition != null) onReposition();
    }
}
