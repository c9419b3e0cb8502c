/*
 * Adds the browser for the running platform, with EditorWebBrowser for every platform other than
 * Android and iPhone. OpenUrl passes the JSON as one escaped params value.
 */
using UnityEngine;

/// <summary>
/// 浏览器加载器：添加本平台的浏览器，页面消息发到同一对象上的加载器
/// </summary>
public class WebBrowserLoader : MonoBehaviour
{
    private WebBrowserBase mBrowser;

    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mBrowser = gameObject.AddComponent<AndroidWebBrowser>();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            mBrowser = gameObject.AddComponent<IOSWebBrowser>();
        }
        else
        {
            mBrowser = gameObject.AddComponent<EditorWebBrowser>();
        }
    }

    /// <summary>
    /// 打开URL，POST的JSON作为params参数
    /// </summary>
    public void OpenUrl(string url, string postJson)
    {
        // EscapeDataString turns {"a":1} into %7B%22a%22%3A1%7D, so any & or = inside the JSON
        // cannot split the query.
        mBrowser.OpenUrl(url + "?params=" + System.Uri.EscapeDataString(postJson));
    }
}
