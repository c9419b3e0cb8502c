using UnityEngine;

/// <summary>
/// 日志
/// </summary>
public class Logger
{
    /// <summary>
    /// 详细日志
    /// </summary>
    public static void v(string message)
    {
        Debug.Log(message);
    }
}
