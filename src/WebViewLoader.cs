using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// WWW加载WebView实现
/// </summary>
[RequireComponent(typeof(WebBrowserLoader))]
public class WebViewLoader : IWwwLoaderBase<WebViewLoader, string>
{
    private WebBrowserLoader mWebView;
    private bool mIsDone = false;
    private string mError;
    private string mContent = string.Empty;

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        mWebView = GetComponent<WebBrowserLoader>();
    }

    /// <summary>
    /// 成功处理
    /// </summary>
    /// <param name="message">Message.</param>
    void OnReceiveSuccessNotify(UniWebViewMessage message)
    {
        mContent = message.args["Content"];
    }

    /// <summary>
    /// 失败处理
    /// </summary>
    /// <param name="message">Message.</param>
    void OnReceiveFailNotify(UniWebViewMessage message)
    {
        mError = message.args["Content"];
    }

    /// <summary>
    /// 浏览器消息
    /// </summary>
    /// <param name="message">Message.</param>
    void OnReceiveWebBrowserMessageNotify(UniWebViewMessage message)
    {
        // The message path names the method to call, with the default RequireReceiver option. The
        // flag is raised after dispatch, so the result fields are filled before the wait loop sees
        // it, and any message ends the wait.
        SendMessage(message.path, message);

        mIsDone = true;
    }

    /// <summary>
    /// 使用WWW加载所需的数据
    /// </summary>
    /// <returns><c>IEnumerator</c>, 加载的过程.</returns>
    protected override IEnumerator LoadAsync()
    {
        // Reset at each start so a retried load does not reuse the previous result or error.
        mIsDone = false;
        mError = null;
        mContent = string.Empty;

        mWebView.OpenUrl(Setup.Url, MiniJSON.Json.Serialize(Setup.Post));

        while (!mIsDone)
        {
            yield return null;
        }

        if (mError != null)
        {
            // An error stored by the fail handler wins over any content.
            throw new System.Exception(mError);
        }

        yield return mContent;

        yield break;
    }
}
