// Stand-in for NGUI's UIGrid (NGUI is not available here): lays out its active children in
// cells of cellWidth x cellHeight, maxPerLine to a line (0: one line), first cell at the grid's
// origin, rows going down. Repositions on Start.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    protected virtual void Start() { Reposition(); }

    public static int SortByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }

    public virtual void Reposition()
    {
        Transform t = transform;
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
            if (t.GetChild(i).gameObject.activeSelf) children.Add(t.GetChild(i));
        for (int i = 0; i < children.Count; ++i)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            Transform c = children[i];
            c.localPosition = new Vector3(cellWidth * along, 0f - cellHeight * line, c.localPosition.z);
        }
    }
}
