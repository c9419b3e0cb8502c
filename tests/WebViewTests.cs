/*
 * Checks the web-view loader. The posted params must reach the page, page notifications must
 * become finish or error callbacks on both the default and the iOS browser, and the browser
 * component must send notify messages and run JavaScript. Closing must follow Setup, and the
 * editor must open the URL and take typed replies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WebViewTests : GameTest
{
    static WebViewLoader Open(string url)
    {
        // Setup is filled before Load, so the uid post goes out with the page request as a JSON
        // params field.
        var loader = WebViewLoader.Create();
        loader.Setup.BaseUrl = url;
        loader.Setup.Post.Add("uid", "u1");
        loader.Load();
        return loader;
    }

    [Fact]
    public void PageGetsThePostAndAnswers()
    {
        var got = new List<string>();
        var loader = Open(ServerDefine.BuyChildUrl);
        loader.OnLoadedFinish += got.Add;
        Until(() => Requests("page/AddChild.html").Any());
        Assert.Equal("{\"uid\":\"u1\"}", Requests("page/AddChild.html")[0].Form["params"]);
        // ActAsPage plays the page's side: a success notify with Content x must reach
        // OnLoadedFinish as x.
        loader.GetComponent<UniWebView>().ActAsPage("uniwebview://OnReceiveSuccessNotify?Content=x");
        Until(() => got.Any());

        // On IPhonePlayer the loader carries an IOSWebBrowser. A fail notify without the
        // uniwebview scheme must still arrive as an error whose message is e.
        Application.platform = RuntimePlatform.IPhonePlayer;
        var ios = Open(ServerDefine.RegisterUrl);
        ios.OnLoadedError += (l, e) => got.Add(e.Message);
        Until(() => Requests("page/Register.html").Any());
        ios.GetComponent<IOSWebBrowser>().GetComponent<UniWebView>().ActAsPage("OnReceiveFailNotify?Content=e");
        Until(() => got.Count == 2);
        Assert.Equal("x e", string.Join(" ", got));
    }

    /// <summary>
    /// This component records the order of the notify messages that the browser sends to its game
    /// object.
    /// </summary>
    class Notes : MonoBehaviour
    {
        public string Got = "";
        void OnReceiveWebBrowserCompleteNotify() { Got += "C"; }
        void OnReceiveWebBrowserSuccessNotify() { Got += "S"; }
        void OnReceiveWebBrowserErrorNotify() { Got += "E"; }
    }

    [Fact]
    public void LoadsSendCompleteThenResultAndCloseObeysSetup()
    {
        var go = WebViewLoader.Create().gameObject;
        var notes = go.AddComponent<Notes>();
        var browser = go.GetComponent<WebBrowserBase>();
        var view = go.GetComponent<UniWebView>();
        browser.OpenUrl(ServerDefine.BuyChildUrl);
        Until(() => notes.Got.Length == 2);
        browser.OpenUrl(ServerDefine.GameServerHost + "none");
        Until(() => notes.Got.Length == 4);
        browser.OpenHtml("<p/>", null);
        browser.JavaScript("f()");
        // Each OpenUrl sends complete and then success or error, and OpenHtml sends complete and
        // then success, which gives CSCECS. JavaScript must be passed straight to the view.
        Assert.Equal("CSCECS", notes.Got);
        Assert.Equal("f()", view.EvaluatedJavaScripts.Single());

        // CloseByHost must return the IsWebViewShouldClose setting, and the object is destroyed a
        // frame later only when that setting is true.
        browser.Setup.IsWebViewShouldClose = false;
        Assert.False(view.CloseByHost());
        Frames(1);
        Assert.True(go);
        browser.Setup.IsWebViewShouldClose = true;
        Assert.True(view.CloseByHost());
        Frames(1);
        Assert.False(go);
    }

    [Fact]
    public void EditorOpensTheUrlAndMenuSendsTypedText()
    {
        // In the editor the URL goes to Engine.OpenedUrls with its params URL-encoded. The menu
        // turns typed text into a result: Message parses a notify string and JSON Message passes
        // the text on unchanged.
        Application.platform = RuntimePlatform.WindowsEditor;
        var got = new List<string>();
        foreach (var (typed, button) in new[] { ("OnReceiveSuccessNotify?Content=a", "Message"), ("b", "JSON Message") })
        {
            Open(ServerDefine.RegisterUrl).OnLoadedFinish += got.Add;
            // Each pass waits for its own opened URL, so OpenedUrls and got grow in step.
            Until(() => Engine.OpenedUrls.Count > got.Count);
            GUILayout.Type(typed);
            GUILayout.Press(button);
            Until(() => got.Count == Engine.OpenedUrls.Count);
        }
        Assert.StartsWith(ServerDefine.RegisterUrl + "?params=%7B", Engine.OpenedUrls[0]);
        Assert.Equal("a b", string.Join(" ", got));
    }
}
