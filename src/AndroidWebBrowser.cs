/*
 * Wraps a UniWebView on the same GameObject behind the WebBrowserBase API, with OpenUrl, OpenHtml
 * and JavaScript passed straight to the view. Awake caches the view and subscribes to its events.
 * Start copies the auto-show flag from Setup. Web view events come back as SendMessage calls on
 * this GameObject, so sibling components can react to messages, completion, success and error
 * without a reference to this class.
 */
using UnityEngine;

/// <summary>
/// 安卓Web浏览器
/// </summary>
[RequireComponent(typeof(UniWebView))]
public class AndroidWebBrowser : WebBrowserBase
{
    protected UniWebView mWebView;

    /// <summary>
    /// 嵌入的浏览器指定
    /// </summary>
    void Awake()
    {
        mWebView = GetComponent<UniWebView>();

        mWebView.OnReceivedMessage += HandleOnReceivedMessage;
        mWebView.OnLoadComplete += HandleOnLoadComplete;
        mWebView.OnWebViewShouldClose += HandleOnWebViewShouldClose;
    }

    void Start()
    {
        // Reading Setup adds a WebBrowserSetup with its defaults (no auto-show, closing allowed)
        // when the object has none yet.
        mWebView.autoShowWhenLoadComplete = Setup.IsAutoShowWhenLoadComplete;
    }

    void Update()
    {
    }

    /// <summary>
    /// 现在spinner（布局有问题，效果不好）。
    /// </summary>
    void ChangeSize()
    {
        // Landscape sets the second and fourth inset arguments to 300. Portrait clears all four.
        // Any other orientation keeps the current insets.
        if (ScreenOrientationController.IsInLandscape())
        {
            mWebView.insets = new UniWebViewEdgeInsets(0, 300, 0, 300);
        }
        else if (ScreenOrientationController.IsInPortrait())
        {
            mWebView.insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
        }
        
    }

    // Common 

    /// <summary>
    /// 执行JavaScript代码
    /// </summary>
    public override void JavaScript(string javascript)
    {
        mWebView.EvaluatingJavaScript(javascript);
    }

    /// <summary>
    /// 打开URL地址
    /// </summary>
    public override void OpenUrl(string url)
    {
        mWebView.Load(url);
    }

    /// <summary>
    /// 加载HTML
    /// </summary>
    public override void OpenHtml(string html, string baseUrl)
    {
        mWebView.LoadHTMLString(html, baseUrl);
    }

    void HandleOnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        // The message goes as the argument, so the default RequireReceiver option applies and some
        // component on this object must implement the method.
        SendMessage("OnReceiveWebBrowserMessageNotify", message);
    }

    void HandleOnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        // Complete fires first, then exactly one of success or error. None of the three needs a
        // receiver.
        SendMessage("OnReceiveWebBrowserCompleteNotify", SendMessageOptions.DontRequireReceiver);

        if (success)
        {
            SendMessage("OnReceiveWebBrowserSuccessNotify", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessage("OnReceiveWebBrowserErrorNotify", SendMessageOptions.DontRequireReceiver);
        }
    }

    bool HandleOnWebViewShouldClose(UniWebView webView)
    {
        // Returning false keeps the view open. Otherwise the whole GameObject, this component
        // included, is destroyed before agreeing to close.
        if (!Setup.IsWebViewShouldClose)
        {
            return false;
        }

        GameObject.Destroy(gameObject);

        return true;
    }
}
