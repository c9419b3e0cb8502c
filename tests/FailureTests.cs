/*
 * Checks how text loaders fail and what the exception handlers added to them do. The cases are
 * offline, timeout and 404 errors, the error log post, automatic and manual retry, and the scene
 * the game retry box chooses. Most tests run a loader through Fail, which points it at a failing
 * URL, waits for OnLoadedError and returns the exception. The engine is then stepped with Frames
 * or Until so the handlers can act before the assertions. Some tests raise Time.timeScale so that
 * waits measured in Time.time pass in few steps.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FailureTests : GameTest
{
    /// <summary>
    /// The URL and the error handler are set before Load, so an error raised during Load is still
    /// caught. The wait limit is 30 instead of the default 10. If no error arrives, Until's
    /// assertion fails the test.
    /// </summary>
    Exception Fail(WwwTextLoader loader, string url)
    {
        Exception error = null;
        loader.Setup.BaseUrl = url;
        // The handler stores the error it receives, and the first one stored ends the wait.
        loader.OnLoadedError += (l, e) => error = e;
        loader.Load();
        Until(() => error != null, 30);
        return error;
    }

    [Fact]
    public void OfflineTimeoutAnd404GiveTheirErrorsAndAnUnhandledLoaderIsRemoved()
    {
        // Reachability is turned off only around this first load and restored right after it. Only
        // this case sees the no-network error.
        Application.internetReachability = NetworkReachability.NotReachable;
        var offline = WwwTextLoader.CreateImmediate();
        Assert.Equal("No Network Connected", Fail(offline, ServerDefine.QueryMoneyUrl).Message);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        using (var silent = new LoaderTests.SilentServer())
        {
            // A time scale of 2000 lets the timeout pass quickly, although the assertion below
            // requires at least 60 units of Time.time to elapse. The scale goes back to 1 before
            // the silent server is disposed.
            Time.timeScale = 2000;
            var start = Time.time;
            Assert.Equal("Connection Time Out", Fail(WwwTextLoader.CreateImmediate(), silent.Url).Message);
            Assert.True(Time.time - start >= 60);
            Time.timeScale = 1;
        }

        var missing = WwwTextLoader.CreateImmediate();
        Assert.StartsWith("404", Fail(missing, ServerDefine.GameServerHost + "none").Message);
        // One frame lets the loader's removal take effect, after which the UnityEngine.Object bool
        // conversion reads false.
        Frames(1);
        Assert.False(missing);
    }

    [Fact]
    public void ExceptionDelegateFiresAndRemovesTheLoader()
    {
        var loader = WwwTextLoader.CreateImmediate();
        bool fired = false;
        // AddExceptionHandler returns the handler component, so its event can be hooked before the
        // load fails.
        loader.AddExceptionHandler<WwwLoaderExceptionDelegate>().OnException += () => fired = true;
        Fail(loader, ServerDefine.GameServerHost + "none");
        Frames(1);
        Assert.True(fired);
        Assert.False(loader);
    }

    [Fact]
    public void WriteLogPostsTheErrorOnlyWhileOnline()
    {
        // The failed load must post exactly one form to log/Error, whose message field holds the
        // error text and whose tag field holds WwwLoader.
        Fail(WwwTextLoader.Create(), ServerDefine.GameServerHost + "none");
        Until(() => Requests("log/Error").Length == 1);
        var log = Requests("log/Error").Single().Form;
        Assert.Equal(("404 Not Found", "WwwLoader"), (log["message"], log["tag"]));

        // The load is left hanging for two frames, and the network then goes offline before the
        // server drops the connection. The failure therefore happens offline, and the count at
        // log/Error must stay at one.
        var silent = new LoaderTests.SilentServer();
        var loader = WwwTextLoader.Create();
        loader.Setup.BaseUrl = silent.Url;
        loader.Load();
        Frames(2);
        Application.internetReachability = NetworkReachability.NotReachable;
        silent.Dispose();
        // The test waits for the loader to be destroyed, then gives three more frames for any late
        // log post to arrive.
        Until(() => !loader);
        Frames(3);
        Assert.Single(Requests("log/Error"));
    }

    [Fact]
    public void AutoRetryLoadsAgainAfterFiveSeconds()
    {
        var loader = WwwTextLoader.CreateImmediate();
        loader.AddExceptionHandler<WwwLoaderAutoRetry>();
        Fail(loader, ServerDefine.GameServerHost + "none");
        var failedAt = Time.time;
        // A time scale of 100 shortens the retry delay. The second request to none proves the
        // retry happened, and the elapsed Time.time of at least 5 proves the delay.
        Time.timeScale = 100;
        Until(() => Requests("none").Length == 2);
        Assert.True(Time.time - failedAt >= 5);
    }

    [Fact]
    public void ManualRetryBoxRetriesAndInADevelopmentBuildShowsDetailsThatIgnore()
    {
        // This turns on the development build branch, which must offer the details button after a
        // failed retry.
        Debug.isDebugBuild = true;
        var loader = WwwTextLoader.CreateImmediate();
        var retry = loader.AddExceptionHandler<UIWwwLoaderManualRetry>();
        bool ignored = false;
        retry.OnIngore += () => ignored = true;
        Fail(loader, ServerDefine.GameServerHost + "none");
        Frames(1);
        // Both content 400003 and content 400004 must be shown. Clicking the 400004 one retries,
        // which gives a second request to none.
        Assert.Contains(Daemon<CommonData>.Instance.UIContent(400003), Texts());
        Assert.Contains(Daemon<CommonData>.Instance.UIContent(400004), Texts());

        Click(Daemon<CommonData>.Instance.UIContent(400004));
        Until(() => Requests("none").Length == 2);
        // Once the retry has failed again, the details button appears, and clicking it lists the
        // 404 message.
        Until(() => Texts().Contains("查看"));

        Click("查看");
        Frames(1);
        Assert.Contains("404 Not Found", Texts());
        // Ignoring must raise OnIngore, remove the loader and hide the details text.
        Click("忽略");
        Frames(1);
        Assert.True(ignored);
        Assert.False(loader);
        Assert.DoesNotContain("404 Not Found", Texts());
    }

    [Fact]
    public void GameLoaderRetryGoesToTheLobbyOrInFastLoginSkipsThePretest()
    {
        // The loop runs once with normal login (0) and once with fast login (1). The label clicked
        // and the scene expected differ between the passes.
        foreach (var fast in new[] { 0, 1 })
        {
            QuizSaveData.IsFastLogin = fast;
            var loader = WwwTextLoader.CreateImmediate();
            loader.AddExceptionHandler<UIWwwGameLoaderRetry>();
            Fail(loader, ServerDefine.GameServerHost + "none");
            Frames(1);
            Click(fast == 1 ? "略过测评" : "回首页");
            Frames(1);
            Assert.Equal(fast == 1 ? "ExperiencePretestReport" : "Lobby", Application.loadedLevelName);
        }
        // This is checked only once, after both passes, so it holds whichever pass set the flow
        // control.
        Assert.Equal(QuizFlowControl.SkipExperiencePretest, QuizSaveData.flowControl);
    }
}
