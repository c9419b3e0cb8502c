using UnityEngine;

/// <summary>
/// WWW加载图片实现
/// </summary>
public class WwwTextureLoader : WwwLoaderBase<WwwTextureLoader, Texture2D>
{
}
