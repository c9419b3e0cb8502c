/*
 * Opens the parent-center page for the uid saved in PlayerPrefs. UIWebBrowser delivers each page
 * message to the method named by its path, and this class turns those messages into events: a
 * child-list refresh, and a finished recharge that carries the orderId argument.
 */
using System;
using UnityEngine;

/// <summary>
/// 家长中心页
/// </summary>
[RequireComponent(typeof(UIWebBrowser))]
public class UIParentCenter : MonoBehaviour
{
    public event Action OnRefreshChildList;
    public event Action<string> OnFinishRecharge;

    void Start()
    {
        GetComponent<UIWebBrowser>().OpenUrl(ServerDefine.ParentCenterUrl + "?uid=" + PlayerPrefs.GetString("uid"));
    }

    void OnReceiveRefreshChildListNotify()
    {
        if (OnRefreshChildList != null)
        {
            OnRefreshChildList();
        }
    }

    void OnReceiveRechargeNotify(UniWebViewMessage message)
    {
        if (OnFinishRecharge != null)
        {
            OnFinishRecharge(message.args["orderId"]);
        }
    }
}
