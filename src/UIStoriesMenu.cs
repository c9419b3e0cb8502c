/*
 * RefreshItem passes the list to Game.CreateLobbyItem.Add with either deleted.Contains or
 * IsInChildren as the last argument. The second form keeps the created items in
 * NewBuyStoryItemList. Server results go to SetItemForStore.
 */
using System.Collections.Generic;
using WebService;

/// <summary>
/// 故事
/// </summary>
public class UIStoriesMenu : UILobbyMenu
{
    public UIStoriesMenu()
    {
        PrefabName = "LobbyItem";
    }

    public void RefreshItem(List<object> list, List<object> deleted)
    {
        Game.CreateLobbyItem.Add(this, ItemPrefab, list, deleted.Contains);
    }

    /// <summary>
    /// 加入新购买的故事
    /// </summary>
    public void RefreshItem(List<object> list)
    {
        NewBuyStoryItemList.AddRange(Game.CreateLobbyItem.Add(this, ItemPrefab, list, IsInChildren));
    }

    public override void fnCallBack(CWebServiceResult result)
    {
        Game.CreateLobbyItem.SetItemForStore(this, result);
    }
}
