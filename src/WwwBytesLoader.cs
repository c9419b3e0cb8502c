using UnityEngine;

/// <summary>
/// WWW加载Bytes实现
/// </summary>
public class WwwBytesLoader : WwwLoaderBase<WwwBytesLoader, byte[]>
{
}
