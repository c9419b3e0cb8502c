/*
 * Opens the child-editing page for Cid. When the page reports a change, the object drops the
 * cached child list and all cached textures, asks UIAccountSelect to restart and destroys itself.
 */
using UnityEngine;

/// <summary>
/// 修改小孩页：修改后刷新选择账号界面的孩子列表并关闭
/// </summary>
[RequireComponent(typeof(UIWebBrowser))]
public class UIModifyDefaultChild : MonoBehaviour
{
    public string Cid;

    void Start()
    {
        GetComponent<UIWebBrowser>().OpenUrl(ServerDefine.ModifyChildUrl + "?cid=" + Cid);
    }

    void OnReceiveModifyChildNotify()
    {
        WwwLoaderMemoryCache<string>.Remove(ServerDefine.QueryChildListUrl);
        WwwLoaderMemoryCache<Texture2D>.Clear();
        FindObjectOfType<UIAccountSelect>().SendMessage("OnReceiveRestartNotifty");
        Destroy(gameObject);
    }
}
