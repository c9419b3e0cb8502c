/*
 * Instantiates a prefab from Resources under a parent, at a local 2D position and with a given
 * scale, and returns null when the path loads nothing.
 */
using UnityEngine;

/// <summary>
/// 界面工具
/// </summary>
public class CUITool
{
    public enum WindowType
    {
        WT_WINODW,
    }

    /// <summary>
    /// 在parent下打开窗口（预制件path），没有预制件时返回null
    /// </summary>
    public GameObject OpenWindow(string path, GameObject parent, WindowType type, Vector2 position, Vector3 scale)
    {
        var prefab = Resources.Load(path);
        if (prefab == null)
        {
            return null;
        }

        var window = Object.Instantiate(prefab) as GameObject;
        // In Unity, setting transform.parent keeps the world position, so the local position and
        // scale are assigned afterwards; local z is always 0.
        window.transform.parent = parent.transform;
        window.transform.localPosition = new Vector3(position.x, position.y, 0);
        window.transform.localScale = scale;
        return window;
    }
}
