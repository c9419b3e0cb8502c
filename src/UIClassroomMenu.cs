/*
 * Classroom lobby menu that adds items through CreateLobbyItem.Add and keeps them in
 * ClassroomItemList; for a pre-test list it also records the first new item as FirstPreTestItem.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 教室：测评项目和游戏
/// </summary>
public class UIClassroomMenu : UILobbyMenu
{
    public UIClassroomMenu()
    {
        PrefabName = "LobbyItem";
    }

    public void RefreshItem(List<object> list)
    {
        ClassroomItemList.AddRange(Game.CreateLobbyItem.Add(this, ItemPrefab, list, null));
    }

    public void RefreshPreTestItem(List<object> list)
    {
        List<GameObject> items = Game.CreateLobbyItem.Add(this, ItemPrefab, list, null);
        ClassroomItemList.AddRange(items);
        // An empty list resets FirstPreTestItem to null.
        Game.CreateLobbyItem.FirstPreTestItem = items.Count > 0 ? items[0] : null;
    }
}
