/*
 * Downloads a lobby item's icon texture from the URL in its IconName, using the memory cache, and
 * reports either the texture or an error back to the icon with SendMessage.
 */
using UnityEngine;

/// <summary>
/// 大厅项目图标的加载
/// </summary>
public class LobbyMenuItemIconLoader
{
    /// <summary>
    /// 加载图标（内存缓存），结果通知图标
    /// </summary>
    public static void Load(UILobbyMenuItemIcon icon)
    {
        WwwTextureLoader loader = WwwTextureLoader.Create();
        loader.Setup.BaseUrl = icon.IconName;
        loader.Setup.IsUsedMemoryCache = true;
        loader.OnLoadedFinish += pic =>
        {
            // The icon may be destroyed before the download ends; Unity's overloaded null check
            // makes a destroyed icon compare equal to null, so no message is sent to it.
            if (icon != null)
            {
                icon.SendMessage("OnReceiveLoadedFinishNotify", pic);
            }
        };
        loader.AddExceptionHandler<WwwLoaderExceptionDelegate>().OnException += () =>
        {
            if (icon != null)
            {
                icon.SendMessage("OnReceiveLoadedErrorNotify");
            }
        };
        loader.Load();
    }
}
