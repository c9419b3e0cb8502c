/*
 * Asks the money query URL for the star and coin balances of the stored uid, using the memory
 * cache. It raises OnStartedLoad first, and raises OnLoadedFinish with both values as strings when
 * the reply arrives.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// 星星和U币：按uid查询QueryMoneyUrl（内存缓存）
/// </summary>
public class PlayerMoney : MonoBehaviour
{
    /// <summary>
    /// 开始加载
    /// </summary>
    public event Action OnStartedLoad;

    /// <summary>
    /// 加载完成（星星，U币）
    /// </summary>
    public event Action<string, string> OnLoadedFinish;

    public void Load()
    {
        if (OnStartedLoad != null)
        {
            OnStartedLoad();
        }

        var loader = IWwwLoaderBase<WwwTextLoader, string>.Create();
        loader.Setup.BaseUrl = ServerDefine.QueryMoneyUrl;
        loader.Setup.Post.Add("uid", PlayerPrefs.GetString("uid"));
        loader.Setup.IsUsedMemoryCache = true;
        loader.OnLoadedFinish += OnMoneyLoaded;
        loader.Load();
    }

    /// <summary>
    /// 重新加载
    /// </summary>
    public void Reload()
    {
        // Reload is the same call as Load, so it goes through the same cache setting.
        Load();
    }

    void OnMoneyLoaded(string content)
    {
        // this == null is Unity's test for a destroyed behaviour; a reply that arrives after the
        // object is gone, or when no listener is attached, raises nothing.
        if (this == null || OnLoadedFinish == null)
        {
            return;
        }

        var json = Json.Deserialize(content) as Dictionary<string, object>;
        // ToString turns a JSON number such as 12 into "12".
        OnLoadedFinish(json["StarPoint"].ToString(), json["UCoin"].ToString());
    }
}
