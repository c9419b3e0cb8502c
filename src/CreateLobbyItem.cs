/*
 * Fills a lobby menu's list with one prefab instance per server entry. Each instance is tagged
 * with its ID and icon name, and its button is routed to the menu's OnClick; the list is then
 * padded, and the menu is told it is done. SetItemForStore parses a server reply and passes its
 * ItemList and BuyingType to the lobby. FirstPreTestItem is static state written by the classroom
 * menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using WebService;

namespace Game
{
    /// <summary>
    /// 生成大厅菜单的项目
    /// </summary>
    public class CreateLobbyItem
    {
        /// <summary>
        /// 第一个测评项目
        /// </summary>
        public static GameObject FirstPreTestItem;

        /// <summary>
        /// 每个项目（略过skip的ID）生成一个，补满行后通知菜单完成
        /// </summary>
        public static List<GameObject> Add(UILobbyMenu menu, GameObject prefab, List<object> list, Predicate<string> skip)
        {
            List<GameObject> items = new List<GameObject>();
            // Each entry must be a dictionary holding string values under ID and Icon.
            foreach (Dictionary<string, object> entry in list)
            {
                string id = (string)entry["ID"];
                // A null skip keeps every entry.
                if (skip != null && skip(id))
                {
                    continue;
                }
                GameObject item = UnityEngine.Object.Instantiate(prefab) as GameObject;
                // Naming the instance after its id lets the clicked object be told apart by name.
                item.name = id;
                item.transform.parent = menu.list.transform;
                // Scale and position are reset after parenting, because parenting keeps the
                // prefab's world transform.
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.AddComponent<UIFileName>().Id = id;
                item.AddComponent<UILobbyMenuItemIcon>().IconName = (string)entry["Icon"];
                // The prefab must already carry a UIButtonMessage, or GetComponent returns null
                // here.
                UIButtonMessage message = item.GetComponent<UIButtonMessage>();
                message.target = menu.gameObject;
                message.functionName = "OnClick";
                items.Add(item);
            }
            // The count covers every UIFileName under the list, including items from earlier
            // calls, not just this batch.
            int count = menu.list.GetComponentsInChildren<UIFileName>().Length;
            menu.AutoAddTempItem(ref count, 2, prefab, menu.list);
            menu.list.repositionNow = true;
            menu.ItemCallBackComplete();
            return items;
        }

        /// <summary>
        /// 把新购买的列表交给大厅
        /// </summary>
        public static void SetItemForStore(UILobbyMenu menu, CWebServiceResult result)
        {
            Dictionary<string, object> dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
            // The reply must parse to an object with an ItemList array and a BuyingType string.
            menu.Lobby.SetItemForStore((List<object>)dict["ItemList"], (string)dict["BuyingType"]);
        }
    }
}
