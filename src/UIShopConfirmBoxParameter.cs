/*
 * Groups an item attacher, a parent, an event receiver and a callback name, with no logic.
 */
using UnityEngine;

/// <summary>
/// 商店购买框的参数
/// </summary>
public class UIShopConfirmBoxParameter
{
    public StorelItemAttacher Attacher;
    public GameObject Parent;
    public GameObject EventReceiver;
    public string CallWhenResult;
}
