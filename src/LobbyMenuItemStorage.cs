/// <summary>
/// 大厅列表缓存
/// </summary>
public class LobbyMenuItemStorage
{
    /// <summary>
    /// 清除缓存的大厅列表，下一个孩子的列表重新获取
    /// </summary>
    public static void Clear()
    {
        WwwLoaderMemoryCache<string>.Remove(ServerDefine.GameServerHost + "lobby/GetParentDisplayListAll");
    }
}
