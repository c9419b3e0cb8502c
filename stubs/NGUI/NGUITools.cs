// Stand-in for NGUI's NGUITools and NGUIMath: written from their callers in src/; the two
// helpers the scripts use.
using UnityEngine;

/// <summary>
/// Helpers for objects of the interface.
/// </summary>
public static class NGUITools
{
    /// <summary>
    /// The topmost ancestor of go (go itself when it has no parent).
    /// </summary>
    public static GameObject GetRoot(GameObject go)
    {
        Transform t = go.transform;
        while (t.parent != null)
        {
            t = t.parent;
        }
        return t.gameObject;
    }
}

/// <summary>
/// Measurements of the interface.
/// </summary>
public static class NGUIMath
{
    /// <summary>
    /// World bounds of the positions of the UIWidgets on t and under it (active objects only);
    /// a zero-size box at t's position when there are none.
    /// </summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform t)
    {
        UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0)
        {
            return new Bounds(t.position, Vector3.zero);
        }

        Bounds bounds = new Bounds(widgets[0].transform.position, Vector3.zero);
        for (int i = 1; i < widgets.Length; i++)
        {
            bounds.Encapsulate(widgets[i].transform.position);
        }
        return bounds;
    }
}
