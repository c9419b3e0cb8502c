using UnityEngine;

/// <summary>
/// 场景跳转
/// </summary>
public class Teleportation
{
    /// <summary>
    /// 跳转场景
    /// </summary>
    public static void Goto(string scene)
    {
        Application.LoadLevel(scene);
    }
}
