// Stand-in for UniWebView, the device web view plug-in: written from its callers in src/. Nothing
// is shown; Load fetches the page over HTTP with WWW, and the host acts as the page by handing the
// view uniwebview:// URLs (ActAsPage) or closing it (CloseByHost).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A web view: loads pages, runs scripts and passes the page's uniwebview:// messages on.
/// </summary>
public class UniWebView : MonoBehaviour
{
    /// <summary>
    /// Handles a message from the page.
    /// </summary>
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

    /// <summary>
    /// Handles the end of a load; errorMessage is null on success.
    /// </summary>
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    /// <summary>
    /// Answers whether the view may close.
    /// </summary>
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    /// <summary>
    /// Raised for each uniwebview:// URL the page opens.
    /// </summary>
    public event ReceivedMessageDelegate OnReceivedMessage;

    /// <summary>
    /// Raised when a load ends, well or not.
    /// </summary>
    public event LoadCompleteDelegate OnLoadComplete;

    /// <summary>
    /// Asked when the view is about to close; false keeps it open.
    /// </summary>
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    /// <summary>
    /// Whether the view shows itself once a load completes.
    /// </summary>
    public bool autoShowWhenLoadComplete;

    /// <summary>
    /// Space kept free around the view.
    /// </summary>
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

    /// <summary>
    /// The address loaded last (the base URL for an HTML string).
    /// </summary>
    public string url;

    /// <summary>
    /// Every script handed to EvaluatingJavaScript, in order.
    /// </summary>
    public List<string> EvaluatedJavaScripts = new List<string>();

    /// <summary>
    /// Fetches the page at url, then raises OnLoadComplete.
    /// </summary>
    public void Load(string url)
    {
        this.url = url;
        StartCoroutine(LoadPage(url));
    }

    private IEnumerator LoadPage(string pageUrl)
    {
        var www = new WWW(pageUrl);
        while (!www.isDone)
        {
            yield return null;
        }
        RaiseLoadComplete(www.error == null, www.error);
    }

    /// <summary>
    /// Shows the given HTML; it completes at once.
    /// </summary>
    public void LoadHTMLString(string htmlString, string baseUrl)
    {
        url = baseUrl;
        RaiseLoadComplete(true, null);
    }

    /// <summary>
    /// Runs a script in the page; here it is only recorded.
    /// </summary>
    public void EvaluatingJavaScript(string javaScript)
    {
        EvaluatedJavaScripts.Add(javaScript);
    }

    /// <summary>
    /// For the host: the page opens messageUrl (uniwebview://path?key=value), raising
    /// OnReceivedMessage.
    /// </summary>
    public void ActAsPage(string messageUrl)
    {
        if (OnReceivedMessage != null)
        {
            OnReceivedMessage(this, new UniWebViewMessage(messageUrl));
        }
    }

    /// <summary>
    /// For the host: the user closes the view. Returns OnWebViewShouldClose's answer, true when
    /// nobody listens.
    /// </summary>
    public bool CloseByHost()
    {
        if (OnWebViewShouldClose == null)
        {
            return true;
        }
        return OnWebViewShouldClose(this);
    }

    private void RaiseLoadComplete(bool success, string errorMessage)
    {
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, success, errorMessage);
        }
    }
}
