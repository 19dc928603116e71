// Stand-in for NGUI's UIWidgetContainer, UIGrid and UITable: containers that lay their children
// out in order, on Reposition (also at Start and when repositionNow is set).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
    /// <summary>The direct children to lay out, sorted: by name when alphabetic, else by
    /// onCustomSort when set, else in sibling order.</summary>
    internal List<Transform> GetChildList(bool hideInactive, bool alphabetic, Comparison<Transform> onCustomSort)
    {
        var list = new List<Transform>();
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform t = trans.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        if (alphabetic) list.Sort((a, b) => string.Compare(a.name, b.name));
        else if (onCustomSort != null) list.Sort(onCustomSort);
        return list;
    }
}

/// <summary>Places children in cells of cellWidth by cellHeight, left to right and top to bottom
/// (or top to bottom, then left to right when vertical), starting a new line after maxPerLine
/// (0: never).</summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public enum Sorting
    {
        None,
        Alphabetic
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool repositionNow;
    public Comparison<Transform> onCustomSort;

    private void Start()
    {
        Reposition();
    }

    private void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        int x = 0, y = 0;
        foreach (Transform t in GetChildList(hideInactive, sorting == Sorting.Alphabetic, onCustomSort))
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

/// <summary>Places children in rows of <c>columns</c> (0: one row), each column as wide and each
/// row as tall as its largest child's widgets, with padding around every cell.</summary>
public class UITable : UIWidgetContainer
{
    public enum Sorting
    {
        None,
        Alphabetic
    }

    public int columns;
    public Vector2 padding = Vector2.zero;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public bool repositionNow;
    public Comparison<Transform> onCustomSort;

    private void Start()
    {
        Reposition();
    }

    private void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        List<Transform> children = GetChildList(hideInactive, sorting == Sorting.Alphabetic, onCustomSort);
        int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
        int rows = (children.Count + cols - 1) / cols;
        var bounds = new Bounds[children.Count];
        var colWidth = new float[cols];
        var rowHeight = new float[rows];
        for (int i = 0; i < children.Count; i++)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
        }
        float y = 0f;
        for (int row = 0; row < rows; row++)
        {
            float x = 0f;
            for (int col = 0; col < cols && row * cols + col < children.Count; col++)
            {
                int i = row * cols + col;
                Transform t = children[i];
                t.localPosition = new Vector3(x + padding.x - bounds[i].min.x, -(y + padding.y) - bounds[i].max.y, t.localPosition.z);
                x += colWidth[col] + padding.x * 2f;
            }
            y += rowHeight[row] + padding.y * 2f;
        }
    }
}
