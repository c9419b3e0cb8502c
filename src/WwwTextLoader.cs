using UnityEngine;

/// <summary>
/// WWW加载文本实现
/// </summary>
public class WwwTextLoader : WwwLoaderBase<WwwTextLoader, string>
{
}
