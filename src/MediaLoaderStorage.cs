using UnityEngine;

/// <summary>
/// 媒体下载
/// </summary>
public class MediaLoaderStorage
{
    /// <summary>
    /// 是否有媒体（Bytes）正在下载
    /// </summary>
    public static bool IsHaveLoader()
    {
        return Object.FindObjectOfType<WwwBytesLoader>() != null;
    }
}
