using System.Collections.Generic;

/// <summary>
/// One static store per result type; entries are never evicted automatically and last for the app's
/// lifetime unless Remove or Clear is called.
/// </summary>
public class WwwLoaderMemoryCache<TContent>
{
    /// <summary>
    /// 缓冲数据
    /// </summary>
    private static Dictionary<string, TContent> mData = new Dictionary<string, TContent>();

    /// <summary>
    /// 是否包含
    /// </summary>
    /// <param name="url">URL.</param>
    public static bool IsHas(string url)
    {
        return mData.ContainsKey(url);
    }

    /// <summary>
    /// 获得缓冲数据
    /// </summary>
    /// <returns>The get.</returns>
    /// <param name="url">URL.</param>
    public static TContent Get(string url)
    {
        if (mData.ContainsKey(url))
        {
            return mData[url];
        }

        // A missing URL gives default(TContent), null for reference types; IsHas tells a miss from
        // a stored null.
        return default(TContent);
    }

    /// <summary>
    /// 设置缓冲数据
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="content">内容.</param>
    public static void Set(string url, TContent content)
    {
        // Overwrites any earlier value for the same URL.
        mData[url] = content;
    }

    /// <summary>
    /// 删除一个缓存
    /// </summary>
    /// <param name="url">URL.</param>
    public static void Remove(string url)
    {
        if (mData.ContainsKey(url))
        {
            mData.Remove(url);
        }
    }

    /// <summary>
    /// 清楚所有的缓存
    /// </summary>
    public static void Clear()
    {
        mData.Clear();
    }
}
