// Stand-in for NGUI's UIGrid: written from its callers in src/; it places its active children in
// cells of a fixed size, row by row.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lays its active children out in a grid, ordered by name.
/// </summary>
public class UIGrid : MonoBehaviour
{
    /// <summary>
    /// Cells per row; 0 puts every child in one row.
    /// </summary>
    public int maxPerLine = 0;

    /// <summary>
    /// Width of a cell.
    /// </summary>
    public float cellWidth = 200f;

    /// <summary>
    /// Height of a cell.
    /// </summary>
    public float cellHeight = 200f;

    /// <summary>
    /// When set, the next Update lays the children out and clears it.
    /// </summary>
    public bool repositionNow = false;

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// Puts each active child, sorted by name, in the next cell: rows go down, cells go right.
    /// A child keeps its own z.
    /// </summary>
    public void Reposition()
    {
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }

        int x = 0;
        int y = 0;
        foreach (Transform child in children.OrderBy(c => c.name, StringComparer.Ordinal))
        {
            float z = child.localPosition.z;
            child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);

            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
