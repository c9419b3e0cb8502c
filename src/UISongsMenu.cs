/*
 * RefreshItem passes the list to Game.CreateLobbyItem.Add with either deleted.Contains or
 * IsInChildren as the last argument. The second form keeps the created items in
 * NewBuySongItemList. Server results go to SetItemForStore.
 */
using System.Collections.Generic;
using WebService;

/// <summary>
/// 儿歌
/// </summary>
public class UISongsMenu : UILobbyMenu
{
    public UISongsMenu()
    {
        PrefabName = "LobbyItem";
    }

    public void RefreshItem(List<object> list, List<object> deleted)
    {
        Game.CreateLobbyItem.Add(this, ItemPrefab, list, deleted.Contains);
    }

    /// <summary>
    /// 加入新购买的儿歌
    /// </summary>
    public void RefreshItem(List<object> list)
    {
        NewBuySongItemList.AddRange(Game.CreateLobbyItem.Add(this, ItemPrefab, list, IsInChildren));
    }

    public override void fnCallBack(CWebServiceResult result)
    {
        Game.CreateLobbyItem.SetItemForStore(this, result);
    }
}
