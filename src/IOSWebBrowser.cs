/*
 * Wraps a UniWebView on the same GameObject behind the WebBrowserBase API, with load and script
 * calls passed directly to the view. Awake caches the view and hooks its message, load-complete
 * and close events. Start then applies the auto-show flag from Setup. Each event is relayed to
 * sibling components with SendMessage, and the close event either refuses or destroys the whole
 * GameObject, depending on Setup.
 */
using UnityEngine;

/// <summary>
/// IOS Web浏览器
/// </summary>
[RequireComponent(typeof(UniWebView))]
public class IOSWebBrowser : WebBrowserBase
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
        // Setup creates a WebBrowserSetup with default values on first access if none is attached.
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
        // Landscape puts 300 in the second and fourth inset arguments. Portrait zeroes all four.
        // Other orientations leave insets as they were.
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
        // Uses the default RequireReceiver option, so a component on this object must define
        // OnReceiveWebBrowserMessageNotify.
        SendMessage("OnReceiveWebBrowserMessageNotify", message);
    }

    // IOS 独占

    void HandleOnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        // The complete notice always precedes the success or error notice, and each is optional
        // for receivers.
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
        // When closing is disabled the view stays up. Otherwise the GameObject is destroyed and
        // true lets the view close.
        if(!Setup.IsWebViewShouldClose)
        {
            return false;
        }

        GameObject.Destroy(gameObject);

        return true;
    }
}
