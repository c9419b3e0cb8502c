using UnityEngine;

/// <summary>
/// WWW加载器
/// 2016-02-29
/// </summary>
public class WwwWrapper
{
    /// <summary>
    /// Raw request handed out after a successful load; it is not cleared here.
    /// </summary>
    public WWW Request;
}

/// <summary>
/// WWW加载字符串的实现
/// </summary>
public class WwwLoader : WwwLoaderBase<WwwLoader, WwwWrapper>
{
}
