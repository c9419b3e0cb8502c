/*
 * Builds the request through Unity's cache keyed by URL, version and CRC, so Post and Headers go
 * unused.
 */
using UnityEngine;

/// <summary>
/// WWW加载AssetBundle实现
/// </summary>
public class WwwAssetBundleLoader : WwwLoaderBase<WwwAssetBundleLoader, AssetBundle>
{
    protected override WWW CreateWWW()
    {
        return WWW.LoadFromCacheOrDownload(Setup.Url, Setup.Version, Setup.Crc);
    }
}
