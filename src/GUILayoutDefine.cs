/*
 * Shared IMGUI layout values: a 400×300 window at (10,10), a window option 400 wide and a control
 * option 60 tall.
 */
using UnityEngine;

/// <summary>
/// GUI布局常量
/// </summary>
public class GUILayoutDefine
{
    public static Rect WindowRect = new Rect(10, 10, 400, 300);
    public static GUILayoutOption[] WindowOptions = new GUILayoutOption[] { GUILayout.Width(400) };
    public static GUILayoutOption[] Options = new GUILayoutOption[] { GUILayout.Height(60) };
}
