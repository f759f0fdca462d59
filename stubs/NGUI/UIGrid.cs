// Replacement for NGUI's UIGrid (NGUI is not part of this project): lays its children out in cells of cellWidth x
// cellHeight, filling lines of maxPerLine (0 = one endless line) along x (Horizontal) or down y (Vertical), in child
// order or sorted. Reposition does it at once; repositionNow makes the next Update do it (and it runs on Start).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // Inactive children take no cell.
    public bool hideInactive = true;
    public bool repositionNow;

    public static int SortByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }

    static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }

    static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

    // The children that take a cell, in layout order.
    List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t == null || (hideInactive && !t.gameObject.activeSelf)) continue;
            list.Add(t);
        }
        if (sorting == Sorting.Alphabetic) StableSort(list, SortByName);
        else if (sorting == Sorting.Horizontal) StableSort(list, SortHorizontal);
        else if (sorting == Sorting.Vertical) StableSort(list, SortVertical);
        return list;
    }

    static void StableSort(List<Transform> list, Comparison<Transform> cmp)
    {
        Transform[] items = list.ToArray();
        int[] order = new int[items.Length];
        for (int i = 0; i < order.Length; i++) order[i] = i;
        Array.Sort(order, delegate (int x, int y)
        {
            int c = cmp(items[x], items[y]);
            return c != 0 ? c : x.CompareTo(y);
        });
        list.Clear();
        foreach (int i in order) list.Add(items[i]);
    }

    void Start()
    {
        Reposition();
        repositionNow = false;
    }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // Puts child n of the layout at column n % maxPerLine, row n / maxPerLine (swapped for Vertical): x = column *
    // cellWidth, y = -row * cellHeight; z is kept.
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            int col = arrangement == Arrangement.Horizontal ? along : across;
            int row = arrangement == Arrangement.Horizontal ? across : along;
            Transform t = list[i];
            t.localPosition = new Vector3(col * cellWidth, -row * cellHeight, t.localPosition.z);
        }
    }
}
