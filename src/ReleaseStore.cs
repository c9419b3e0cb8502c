using UnityEngine;

/// <summary>
/// 发布版本
/// </summary>
public class ReleaseStore
{
    /// <summary>
    /// 是否是开发版
    /// </summary>
    public static bool IsDev()
    {
        return Debug.isDebugBuild;
    }
}
