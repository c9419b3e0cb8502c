/*
 * Posts JSON in the form field params to a game server service, with a loading indicator and a
 * manual-retry handler attached, then hands the reply text to the callback wrapped in a
 * CWebServiceResult.
 */
using System;

namespace WebService
{
    /// <summary>
    /// 游戏服务器的服务
    /// </summary>
    public class CWebService
    {
        /// <summary>
        /// 以params提交postJson到服务，显示载入中，失败时手动重试
        /// </summary>
        public static void RequestWithConnectUI(string service, string postJson, bool isCache, Action<CWebServiceResult> callback)
        {
            WwwTextLoader loader = WwwTextLoader.Create();
            // The service path is appended to the host as is, e.g.
            // "lobby/GetParentDisplayListAll", the same full URL that LobbyMenuItemStorage.Clear
            // removes from the memory cache.
            loader.Setup.BaseUrl = ServerDefine.GameServerHost + service;
            loader.Setup.Post.Add("params", postJson);
            loader.Setup.IsUsedMemoryCache = isCache;
            loader.AddLoading<UIWwwLoading>();
            loader.AddExceptionHandler<UIWwwLoaderManualRetry>();
            loader.OnLoadedFinish += text => callback(new CWebServiceResult { Text = text });
            loader.Load();
        }
    }
}
