using System.Collections.Generic;

/// <summary>
/// WWW加载参数
/// </summary>
public class WwwLoaderSetup
{
    /// <summary>
    /// 地址
    /// </summary>
    public string BaseUrl;

    /// <summary>
    /// 加载使用的地址
    /// </summary>
    public string Url
    {
        get { return BaseUrl; }
    }

    /// <summary>
    /// POST的参数
    /// </summary>
    public Dictionary<string, object> Post = new Dictionary<string, object>();

    /// <summary>
    /// POST的头
    /// </summary>
    public Dictionary<string, string> Headers = new Dictionary<string, string>();

    /// <summary>
    /// AssetBundle的版本
    /// </summary>
    public int Version;

    /// <summary>
    /// AssetBundle的CRC
    /// </summary>
    public uint Crc;

    /// <summary>
    /// 是否使用内存缓存
    /// </summary>
    public bool IsUsedMemoryCache = false;
}
