/*
 * Builds the store list and starts purchases. RefreshItem copies each JSON entry's ID, name,
 * price, package flag and product type onto a StorelItemAttacher on its created item.
 * ChangeProductOrder renames items so that one type comes first. OnClick hands the pressed item to
 * the required UIFlowBuyingProduct. UpdateItemListID posts the bought product to its type's menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// 商店：点选产品后开始购买
/// </summary>
[RequireComponent(typeof(UIFlowBuyingProduct))]
public class UIStoreMenu : UILobbyMenu
{
    public UIStoreMenu()
    {
        PrefabName = "LobbyItem";
    }

    public void RefreshItem(List<object> list)
    {
        List<GameObject> items = Game.CreateLobbyItem.Add(this, ItemPrefab, list, null);
        // Pairs items[i] with list[i] by index, so Add must return one item per entry, in the same
        // order.
        for (int i = 0; i < items.Count; i++)
        {
            Dictionary<string, object> entry = (Dictionary<string, object>)list[i];
            StorelItemAttacher attacher = items[i].AddComponent<StorelItemAttacher>();
            attacher.ID = (string)entry["ID"];
            attacher.Name = (string)entry["Name"];
            attacher.UCoinPrice = (string)entry["UCoinPrice"];
            attacher.IsPackage = (bool)entry["IsPackage"];
            // Convert.ToInt32 is used because a direct int cast would throw if the number arrives
            // boxed as a long.
            attacher.ProductType = Convert.ToInt32(entry["ProductType"]);
        }
    }

    /// <summary>
    /// 该类别（1儿歌 2故事）的产品排在前面
    /// </summary>
    public void ChangeProductOrder(int productType)
    {
        foreach (StorelItemAttacher attacher in list.GetComponentsInChildren<StorelItemAttacher>())
        {
            // With productType 1, song 12 becomes 0_12 and story 7 becomes 1_7 before
            // GridRePosition runs.
            attacher.gameObject.name = (attacher.ProductType == productType ? "0_" : "1_") + attacher.ID;
        }
        GridRePosition();
    }

    public override void OnClick(GameObject button)
    {
        UIFlowBuyingProduct flow = GetComponent<UIFlowBuyingProduct>();
        flow.SelectedItem = button;
        flow.Begin();
    }

    /// <summary>
    /// 购买成功：所买类别的菜单加入新项目，购买框随后关闭
    /// </summary>
    void UpdateItemListID(GameObject item)
    {
        StorelItemAttacher attacher = item.GetComponent<StorelItemAttacher>();
        // Any product type other than 1 is treated as a story.
        EItemType type = attacher.ProductType == 1 ? EItemType.song : EItemType.story;
        Lobby.SetNeedAppend(type);
        UILobbyMenu menu = type == EItemType.song ? (UILobbyMenu)Lobby.SongsMenu : Lobby.StoriesMenu;
        Dictionary<string, object> post = new Dictionary<string, object>();
        post["MemberID"] = Lobby.GetUID;
        post["ChildID"] = Lobby.GetChildID;
        post["ProductID"] = attacher.ID;
        menu.PostJson = Json.Serialize(post);
        CUIPurchaseBuyingMessageBox box = FindObjectOfType<CUIPurchaseBuyingMessageBox>();
        foreach (UILobbyMenu m in Lobby.GetComponentsInChildren<UILobbyMenu>())
        {
            m.SetItem(box);
        }
    }
}
