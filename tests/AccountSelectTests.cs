using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The account screen as the start builds it, its parental flows and the start itself.</summary>
public class AccountSelectTests : GameTest
{
    /// <summary>
    /// List is both a server path and the file name read from Data in the first test, so the
    /// recorded reply and the request key stay the same string.
    /// </summary>
    const string List = "member/QueryChildList", Money = "member/QueryMoney";

    public AccountSelectTests()
    {
        // With "0" the back key asks to quit directly; the test that sets "1" expects the child
        // lock to come before the quit prompt.
        ParentSetting.Setup["clientparentlock"] = "0";
        // The call log is static, so it is cleared here; otherwise the Single() assertions would
        // see calls left by earlier tests.
        CmBillingAndroid.Instance.Calls.Clear();
        // "u1" is what the list request and the login record send (checked in the first and third
        // tests), and it is the suffix of the per-uid keys ServerDayu1 and LastLoginDayu1.
        PlayerPrefs.SetString("uid", "u1");
        Time.timeScale = 10;
        Engine.RegisterScene("AccountSelect", Example.AccountSelect);
    }

    public override void Dispose()
    {
        // Undoes the text installed by ChinaMobileEdition so the next test runs as the plain
        // edition.
        Resources.Replace("ProductName", ".txt", null);
        base.Dispose();
    }

    /// <summary>
    /// Waiting for 小明 means the child list reply has been applied, not just that the scene loaded;
    /// later calls reload the scene from scratch.
    /// </summary>
    static void Open()
    {
        Application.LoadLevel("AccountSelect");
        Frames(1);
        Shown("小明");
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// One frame after the lock appears, "1111" is typed straight into its input and checked. That
    /// is the code accepted when no ParentPass is stored, as ChildLockTests also shows.
    /// </summary>
    static void Unlock()
    {
        Until(() => Find<ChildLockControl>() != null);
        Frames(1);
        Find<ChildLockControl>().AnsInput.text = "1111";
        Find<ChildLockControl>().CheckAns();
    }

    /// <summary>
    /// Polls until a web view whose url ends with the given tail exists, taking the last match
    /// because a flow such as register-then-recharge can leave more than one view alive.
    /// </summary>
    static UniWebView Page(string url)
    {
        UniWebView page = null;
        Until(() => (page = Object.FindObjectsOfType<UniWebView>().LastOrDefault(p => p.url != null && p.url.EndsWith(url))) != null);
        return page;
    }

    static void Shown(string text) => Until(() => Texts().Contains(text));

    static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        Frames(1);
    }

    /// <summary>
    /// Closes the newest message box by sending the notification name as the box's script spells
    /// it.
    /// </summary>
    static void CloseBox() => Object.FindObjectsOfType<UIMessageBox>().Last().SendMessage("OnReceiveCloseClichNotify");

    /// <summary>
    /// A ProductName of "ChinaMobile" switches the scripts to the edition that exits and pays
    /// through CmBillingAndroid.
    /// </summary>
    static void ChinaMobileEdition() => Resources.Replace("ProductName", ".txt", new TextAsset(Encoding.UTF8.GetBytes("ChinaMobile")));

    /// <summary>
    /// Alphas of the register and add-child panels: (1,0) shows register, (0,1) shows add child,
    /// (0,0) shows neither.
    /// </summary>
    static (float, float) Buttons() => (Find<UIRegisterButton>().GetComponent<UIPanel>().alpha, Find<UIAddChildButton>().GetComponent<UIPanel>().alpha);

    /// <summary>
    /// Builds a list reply from space-separated names with ids counting from 201, so "小明 小红" gives
    /// 201 and 202, all with sex M and no photo.
    /// </summary>
    void Children(string names)
    {
        Reply(List, "{\"childList\":[" + string.Join(",", names.Split(' ').Select((n, i) => "{\"id\":\"" + (201 + i) + "\",\"nickname\":\"" + n + "\",\"sex\":\"M\",\"state\":\"A\",\"photo\":\"\"}")) + "]}");
    }

    [Fact]
    public void ChildListShowsThreeChildrenWithPhotosAndEntersTheLobbyOrTheModifyPage()
    {
        // Appends a fourth child with null sex and state to the recorded three; the screen must
        // leave it out while the recorded child 102, 小红, is a girl.
        Reply(List, File.ReadAllText(Path.Combine(Data, List)).Replace("]}", ",{\"id\":\"104\",\"nickname\":\"小四\",\"sex\":null,\"state\":null,\"photo\":\"\"}]}"));
        Open();
        Assert.Equal("u1", Requests(List).Single().Form["uid"]);
        Assert.DoesNotContain("小四", Texts());
        var list = Find<UIChildList>();
        var girl = list.GetComponentsInChildren<UIChildPhoto>()[1];
        var photo = girl.GetComponentInChildren<UIGirlChildPhoto>().GetComponent<UITexture>();
        // The girl's photo arrives by download, so the test waits for its texture before checking
        // which of the two photo widgets is enabled.
        Until(() => photo.material.GetTexture("_MainTex") != null);
        Assert.True(photo.enabled && !girl.GetComponentInChildren<UIBoyChildPhoto>().GetComponent<UITexture>().enabled);
        Assert.Equal(3, list.GetComponent<UIGrid>().maxPerLine);
        // The grid is centred: the absolute bounds of the list have their centre at x 0, to three
        // decimals.
        Assert.Equal(0, NGUIMath.CalculateAbsoluteWidgetBounds(list.transform).center.x, 3);
        // Turning to portrait makes the grid relayout to one child per line; three frames leave it
        // time to react.
        Screen.orientation = ScreenOrientation.Portrait;
        Frames(3);
        Assert.Equal(1, list.GetComponent<UIGrid>().maxPerLine);

        Click("修改小孩");
        // The modify page reports back, after which the list is fetched a second time and
        // FirstEnterLobbyChildList holds "0,103".
        Page("ModifyChild.html?cid=103").ActAsPage("OnReceiveModifyChildNotify");
        Until(() => Requests(List).Length == 2);
        Shown("修改小孩");
        Assert.Equal("0,103", PlayerPrefs.GetString("FirstEnterLobbyChildList"));

        var lobby = ServerDefine.GameServerHost + "lobby/GetParentDisplayListAll";
        // Seeds a cached lobby reply so the test can check that entering the lobby drops it.
        WwwLoaderMemoryCache<string>.Set(lobby, "{}");
        Click("小红");
        Frames(1);
        Assert.Equal("Lobby", Application.loadedLevelName);
        // The clicked child's id, nickname, sex and photo url are saved to PlayerPrefs for the
        // lobby, with the photo url built from the game server host.
        Assert.Equal("102 小红 F " + ServerDefine.GameServerHost + "photo/102.png", string.Join(" ", "cid ChildNickname ChildSex ChildPhotoUrl".Split(' ').Select(k => PlayerPrefs.GetString(k))));
        Assert.False(WwwLoaderMemoryCache<string>.IsHas(lobby));
    }

    [Fact]
    public void ButtonsWaitForTheCountThenShowRegisterToATrialElseAddChildUnderThree()
    {
        // Loads without Open so the buttons can be checked before the list arrives: both stay
        // hidden until the count is known.
        Application.LoadLevel("AccountSelect");
        Frames(2);
        Assert.Equal((0f, 0f), Buttons());
        Shown("小明");
        // With IsInTrial unset the register button shows once 小明 appears.
        Assert.Equal((1f, 0f), Buttons());

        PlayerPrefs.SetString("IsInTrial", "0");
        Open();
        // Not a trial and three children from the recorded list, so neither button shows.
        Assert.Equal((0f, 0f), Buttons());
        Children("小明 小红");
        // Clearing the memory cache makes the next Open fetch the two-child list instead of
        // reusing the three-child list, so add child appears.
        WwwLoaderMemoryCache<string>.Clear();
        Open();
        Assert.Equal((0f, 1f), Buttons());
    }

    [Fact]
    public void FirstLoginStarsOncePerUidThenTheDailyRewardThenBalances()
    {
        // FirstBinding "1" leads to the first-login reward, and nothing is recorded until it is
        // claimed.
        PlayerPrefs.SetString("FirstBinding", "1");
        Open();
        Shown("恭喜获得首次登录奖励！");
        Assert.Empty(Requests("lobby/UpdateLoginRecord"));
        Click("领取");
        Assert.Contains("+36", Texts());
        Shown("每日登录奖励");
        Assert.Equal("{\"MemberID\":\"u1\"}", Requests("lobby/UpdateLoginRecord").Single().Form["params"]);
        Assert.Equal(3, Texts().Count(t => t == "已领取"));
        // Both per-uid day keys end up holding "348", as their concatenation shows.
        Assert.Equal("348348", PlayerPrefs.GetString("ServerDayu1") + PlayerPrefs.GetString("LastLoginDayu1"));

        var screen = Find<UIAccountSelect>();
        GameObject.Find("AccountSelect/UILoginReward(Clone)/Window/X").SendMessage("OnClick");
        // After the window closes, the balances read 载入中 until the money reply fills in 120 and
        // 30.
        Until(() => screen.StartPoint.text == "载入中" && screen.uCoinPoint.text == "载入中");
        Assert.Null(Find<UILoginReward>());
        Assert.Contains("+36", Texts());
        Until(() => screen.StartPoint.text == "120" && screen.uCoinPoint.text == "30");

        // Setting both day keys to today's day of year, with a ServerTime, makes the reopen skip
        // both rewards, so the single UpdateLoginRecord from before stays the only one.
        var today = DateTime.Now.DayOfYear.ToString();
        PlayerPrefs.SetString("ServerTime", "1");
        PlayerPrefs.SetString("ServerDayu1", today);
        PlayerPrefs.SetString("LastLoginDayu1", today);
        Open();
        Until(() => Find<UIAccountSelect>().StartPoint.text == "120");
        Assert.DoesNotContain("恭喜获得首次登录奖励！", Texts());
        Assert.Single(Requests("lobby/UpdateLoginRecord"));
    }

    [Fact]
    public void BackKeyClosesAnOpenLockElseAsksToQuitThenQuits()
    {
        Open();
        Click("家长中心");
        Until(() => Find<ChildLockControl>() != null);
        Back();
        Frames(1);
        Assert.Null(Find<ChildLockControl>());
        Assert.DoesNotContain("确定要退出吗？", Texts());

        // A live WwwBytesLoader changes the quit prompt to the downloading warning; destroying it
        // brings back the plain prompt.
        var media = WwwBytesLoader.Create();
        Back();
        Assert.Contains("正在下载内容，确定要退出吗？", Texts());
        Click("取消");
        Object.Destroy(media.gameObject);
        Frames(1);
        Back();
        Click("确定");
        Assert.Equal(1, Engine.QuitCount);
        // Quitting also disables the native child lock through the plugin call.
        Assert.Contains("com.QualeZa.UnityPlugin.ChildLock.Setup.Disable()", AndroidJavaClass.Calls);
    }

    [Fact]
    public void WithTheParentLockTheChildLockComesFirstAndChinaMobileExitsThroughItsSdk()
    {
        ParentSetting.Setup["clientparentlock"] = "1";
        ChinaMobileEdition();
        Open();
        // With the parent lock on, the back key opens the child lock instead of the quit prompt.
        // After it is unlocked, confirming exits through the SDK's Exit, and the engine quit count
        // stays 0.
        Back();
        Assert.DoesNotContain("确定要退出吗？", Texts());
        Unlock();
        Click("确定");
        Assert.Equal(0, Engine.QuitCount);
        Assert.Equal("Exit", CmBillingAndroid.Instance.Calls.Single());
    }

    [Fact]
    public void AddChildRegistersATrialUserThenOpensThePageInPortraitAndShowsTheNewList()
    {
        PlayerPrefs.SetString("IsInTrial", "1");
        Open();
        Click("添加孩子");
        Unlock();
        Shown("您正在使用体验账号，请先注册。");
        Click("立即注册");
        Page("Register.html").ActAsPage("OnReceiveRegisterNotify");
        Assert.Equal("0", PlayerPrefs.GetString("IsInTrial"));
        var page = Page("AddChild.html");
        // The add-child page opens in portrait; after it reports back, the orientation returns to
        // landscape.
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);

        var photo = ServerDefine.GameServerHost + "photo/101.png";
        // The first child's photo must be cached before the add, so the assertion after the notify
        // shows the add dropped it.
        Until(() => WwwLoaderMemoryCache<Texture2D>.IsHas(photo));
        Children("小明 小新");
        page.ActAsPage("OnReceiveAddChildNotify");
        Assert.False(WwwLoaderMemoryCache<Texture2D>.IsHas(photo));
        Shown("小新");
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
    }

    [Fact]
    public void RegisterEndsTheTrialAndShowsTheCachedListAgain()
    {
        Children("小明 小红");
        Open();
        Click("注册");
        Page("Register.html").ActAsPage("OnReceiveRegisterNotify");
        // Registering ends the trial and shows add child for two children, using the list already
        // fetched: only one list request is made and no web view stays open.
        Until(() => Buttons() == (0f, 1f));
        Assert.Single(Requests(List));
        Assert.Empty(Object.FindObjectsOfType<UniWebView>());
    }

    [Fact]
    public void ParentCenterBehindTheLockRefreshesTheListAndShowsTheRechargeReply()
    {
        Open();
        Click("家长中心");
        Unlock();
        var page = Page("ParentCenter.html?uid=u1");
        Children("小强");
        page.ActAsPage("OnReceiveRefreshChildListNotify");
        Shown("小强");

        // A recharge notify queries billing/Query with the order id. The unpaid answer is shown,
        // and closing the box gives the +36 star and a money query.
        page.ActAsPage("OnReceiveRechargeNotify?orderId=7");
        Shown("订单未支付");
        Assert.Equal("7", Requests("billing/Query").Single().Form["orderId"]);
        CloseBox();
        Assert.Contains("+36", Texts());
        Until(() => Requests(Money).Length == 1);
    }

    [Fact]
    public void RechargeRegistersATrialUserThenShowsOrderVipAndErrorResults()
    {
        PlayerPrefs.SetString("IsInTrial", "1");
        Open();
        Click("充值");
        Unlock();
        Shown("立即注册");
        Click("立即注册");
        Page("Register.html").ActAsPage("OnReceiveRegisterNotify");
        var page = Page("Recharge.html");

        page.ActAsPage("OnReceiveRechargeNotify?orderId=8");
        Shown("订单未支付");
        CloseBox();
        Assert.Contains("+36", Texts());
        // The next notify is sent only after the star animation is gone and the balance has been
        // requested once, so each later money request can be counted.
        Until(() => Requests(Money).Length == 1 && Find<AnimationStar>() == null);

        page.ActAsPage("OnReceiveVIPNotify");
        Assert.Contains("+36", Texts());
        Until(() => Requests(Money).Length == 2);
        // The error text comes from the Content parameter of the notify url.
        page.ActAsPage("OnReceiveRechargeErrorNotify?Content=%E5%85%85%E5%80%BC%E5%A4%B1%E8%B4%A5");
        Assert.Contains("充值失败", Texts());
    }

    [Fact]
    public void ChinaMobileRechargePaysThroughTheSdkWhichAnswersUnpaid()
    {
        ChinaMobileEdition();
        Open();
        Click("充值");
        Unlock();
        // In the China Mobile edition the billingIndex and orderId go to the SDK as
        // DoBilling(001,9); the SDK's unpaid answer shows 支付失败, and billing/Query is never asked.
        Page("Recharge.html").ActAsPage("OnReceiveRechargeNotify?orderId=9&billingIndex=001");
        Assert.Contains("支付失败", Texts());
        Assert.Equal("DoBilling(001,9)", CmBillingAndroid.Instance.Calls.Single());
        Assert.Empty(Requests("billing/Query"));
    }

    [Fact]
    public void TheStartShowsTheServersChildrenAndAClickEntersTheLobby()
    {
        var output = "";
        // Runs the built program from the test output directory, with both of its streams
        // redirected, so the test can read its printed scene tree and send it commands.
        using var start = Process.Start(new ProcessStartInfo("dotnet", "Example.dll") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true });
        start.OutputDataReceived += (s, e) => output += e.Data + "\n";
        start.BeginOutputReadLine();
        // Polls the collected output for up to 30 seconds.
        Func<string, bool> shown = text => SpinWait.SpinUntil(() => output.Contains(text), 30000);
        Assert.True(shown("AccountSelect/ChildList/Child(Clone)[0]/Name = 小明"));
        // Writing an object path makes the program click that object, which enters the lobby.
        start.StandardInput.WriteLine("AccountSelect/ChildList/Child(Clone)[0]");
        Assert.True(shown("scene Lobby"));
        start.StandardInput.WriteLine("quit");
        Assert.True(start.WaitForExit(10000));
        // Started for real, the program sends the uid 10001 rather than the "u1" that the tests
        // set.
        Assert.Equal("10001", Requests(List).First().Form["uid"]);
    }
}
