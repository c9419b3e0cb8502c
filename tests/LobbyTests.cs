/*
 * Drives the lobby prefab against the test server. The cases are balances and menus at start, the
 * first-visit welcome box, icon loading and reloading, tab switching, the app tab, the sound and
 * back keys, the scroll-to-top button, and buying products. Lobby stores a fixed uid and cid,
 * instantiates the prefab and normally waits until the store menu is filled and the coin label
 * reads 30. Small helpers find menu items by id, send OnClick down a transform path and enter the
 * child-lock code. Dispose resets the parent settings and the ProductName resource that the tests
 * change.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    /// <summary>
    /// This handler counts clicks. It is added to an item so a test can see whether the lobby
    /// passed a click on to it, and how often.
    /// </summary>
    class Clicks : UILobbyMenuItemClickHandler
    {
        public int Count;
        public override void OnItemClick() { Count++; }
    }

    public override void Dispose()
    {
        // Both parent settings go back to 0 and the ProductName replacement is cleared with null
        // before the base class resets the engine.
        ParentSetting.Setup["clientbuylock"] = ParentSetting.Setup["clientpersonalize"] = "0";
        Resources.Replace("ProductName", ".txt", null);
        base.Dispose();
    }

    UILobby Lobby(bool wait = true)
    {
        // The uid and cid set here are the MemberID and ChildID that the lobby posts.
        PlayerPrefs.SetString("uid", "u1");
        PlayerPrefs.SetString("cid", "c1");
        var lobby = ((GameObject)Object.Instantiate(Resources.Load("Lobby"))).GetComponent<UILobby>();
        // A completed store menu and a coin label of 30 mark a loaded lobby. Passing false lets a
        // test inspect the state before loading ends.
        if (wait) Until(() => lobby.StoreMenu.IsSetItemComplete && lobby.UCoinNumber.text == "30");
        return lobby;
    }

    static string[] Ids(UILobbyMenu menu)
    {
        // This returns the item ids in the child order of the menu's list.
        return menu.list.GetComponentsInChildren<UIFileName>().Select(f => f.ItemId()).ToArray();
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static GameObject Item(UILobbyMenu menu, string id)
    {
        // Items are found by child name, and the tests use the item id as that name.
        return menu.list.transform.Find(id).gameObject;
    }

    static void Send(UILobby lobby, string path)
    {
        lobby.transform.Find(path).gameObject.SendMessage("OnClick");
    }

    static void Unlock()
    {
        // The helper waits for the child-lock pad and gives it one frame before pressing Button_1
        // four times and then confirming.
        Until(() => Find<ChildLockControl>() != null);
        Frames(1);
        var keys = Find<ChildLockControl>().allbtn;
        foreach (var key in new[] { "Button_1", "Button_1", "Button_1", "Button_1", "ButtonConfirm" })
        {
            keys.First(k => k.name == key).SendMessage("OnClick");
        }
    }

    [Fact]
    public void LobbyShowsBalancesListsMenusAndTheStoredChild()
    {
        PlayerPrefs.SetString("ChildSex", "F");
        PlayerPrefs.SetString("ChildPhotoUrl", ServerDefine.GameServerHost + "photo/101.png");
        PlayerPrefs.SetString("ChildNickname", "小明");
        var lobby = Lobby(false);
        Frames(1);
        // Before the balances arrive, the star point label shows a loading text. After they arrive
        // it must read 120.
        Assert.Equal("载入中", lobby.StarPointNumber.text);
        Until(() => lobby.StoreMenu.IsSetItemComplete && lobby.UCoinNumber.text == "30");
        Frames(1);

        Assert.Equal("120", lobby.StarPointNumber.text);
        var form = Requests("lobby/GetParentDisplayListAll").Single().Form;
        Assert.Equal(("u1", "c1"), (form["MemberID"], form["ChildID"]));
        // The purchase list saved in PlayerPrefs must hold P2 after the lobby loads.
        Assert.Equal("[\"P2\"]", PlayerPrefs.GetString("YW.PurchaseList"));
        Assert.Equal(new[] { "PT1", "PT2", "Q1", "Q2" }, Ids(lobby.ClassroomMenu));
        Assert.Equal(new[] { "S1", "S2" }, Ids(lobby.SongsMenu));
        Assert.Equal(new[] { "T1", "T2" }, Ids(lobby.StoriesMenu));
        Assert.Equal(new[] { "P1", "P2", "P3" }, Ids(lobby.StoreMenu));
        foreach (UILobbyMenu menu in new UILobbyMenu[] { lobby.ClassroomMenu, lobby.SongsMenu, lobby.StoriesMenu, lobby.StoreMenu })
        {
            // Each list holds 8 children in all, more than the item ids counted above, and each
            // menu's loading indicator must be off.
            Assert.Equal(8, menu.list.transform.childCount);
            Assert.False(menu.Loading.activeSelf);
        }
        // ChildSex F shows the girl photo loaded from ChildPhotoUrl and disables the boy photo's
        // texture.
        var girl = lobby.GetComponentInChildren<UIGirlChildPhoto>().GetComponent<UITexture>();
        Until(() => girl.material.GetTexture("_MainTex") != null);
        Assert.False(lobby.GetComponentInChildren<UIBoyChildPhoto>().GetComponent<UITexture>().enabled);
        Assert.Contains("小明", Texts());

        Object.Destroy(lobby.gameObject);
        // In the second lobby, ProductName is replaced and c1 has a first-visit entry. It must
        // send no new display-list request and drop PT1 and PT2 from the classroom menu. It must
        // also set the entry to 0 and show no message box.
        Resources.Replace("ProductName", ".txt", new TextAsset(System.Text.Encoding.UTF8.GetBytes("ChinaMobile")));
        PlayerPrefs.SetString("FirstEnterLobbyChildList", "0,c1");
        lobby = Lobby();
        Assert.Single(Requests("lobby/GetParentDisplayListAll"));
        Assert.Equal(new[] { "Q1", "Q2" }, Ids(lobby.ClassroomMenu));
        Assert.Equal("0", PlayerPrefs.GetString("FirstEnterLobbyChildList"));
        Assert.Null(Find<UIMessageBox>());
    }

    [Fact]
    public void FirstVisitShowsTheWelcomeBoxOnceAndItsButtonsStartOrSkipTheTest()
    {
        // The 0,c1 entry triggers the welcome box, which must be a UILargeMessageBox whose window
        // is scaled to 1.2.
        PlayerPrefs.SetString("FirstEnterLobbyChildList", "0,c1");
        var lobby = Lobby();
        var box = Find<UIMessageBox>();
        Assert.Equal(("UILargeMessageBox(Clone)", 1.2f), (box.name, box.Window.transform.localScale.x));
        // Clicks is added to the first pre-test item so that starting the test can be counted.
        var clicks = Game.CreateLobbyItem.FirstPreTestItem.AddComponent<Clicks>();
        Click("开始测试");
        Frames(1);
        Assert.Equal(1, clicks.Count);
        Assert.False(box);

        // The entry is set again because the first visit changed it. Skipping closes the box, and
        // a third lobby opened with no new entry shows none.
        PlayerPrefs.SetString("FirstEnterLobbyChildList", "0,c1");
        Object.Destroy(lobby.gameObject);
        lobby = Lobby();
        Click("略过测试");
        Frames(1);
        Assert.Null(Find<UIMessageBox>());
        Object.Destroy(lobby.gameObject);
        lobby = Lobby();
        Frames(2);
        Assert.Null(Find<UIMessageBox>());
    }

    [Fact]
    public void IconsLoadScaleAndAFailedOneReloadsEveryFailedOne()
    {
        // Deleting s1.png makes the S1 icon fail. The test expects S1 and T2 to end in the reload
        // state while T1 loads and hides its spinner.
        File.Delete(Path.Combine(Data, "icon/s1.png"));
        var lobby = Lobby();
        var t1 = Item(lobby.StoriesMenu, "T1");
        Assert.True(t1.transform.Find("LoadingCircle").gameObject.activeSelf);
        var s1 = Item(lobby.SongsMenu, "S1").GetComponent<UILobbyMenuItemIcon>();
        var t2 = Item(lobby.StoriesMenu, "T2").GetComponent<UILobbyMenuItemIcon>();
        Until(() => s1.IsReloadIcon() && t2.IsReloadIcon() && t1.transform.Find("ImageTexture").GetComponent<UITexture>().mainTexture != null);
        Assert.False(t1.transform.Find("LoadingCircle").gameObject.activeSelf);
        var scale = t1.transform.Find("ImageTexture").localScale;
        // The loaded T1 icon must be scaled to 2 by 3.
        Assert.Equal((2f, 3f), (scale.x, scale.y));
        var clicks = t2.gameObject.AddComponent<Clicks>();
        var t1Clicks = t1.AddComponent<Clicks>();

        // Serving t1's image at icon/t2.png lets a click on the failed T2 reload it. That click
        // must reload every failed icon, so s1.png is requested a second time. The click must not
        // reach the item's own handler.
        Reply("icon/t2.png", File.ReadAllBytes(Path.Combine(Data, "icon/t1.png")));
        t2.gameObject.SendMessage("OnClick");
        Assert.True(t2.transform.Find("LoadingCircle").gameObject.activeSelf);
        Until(() => !t2.IsReloadIcon() && t2.transform.Find("ImageTexture").GetComponent<UITexture>().mainTexture != null);
        Until(() => Requests("icon/s1.png").Length == 2 && s1.IsReloadIcon());
        Assert.Equal(0, clicks.Count);
        // A loaded icon passes its click on to the item handler.
        t1.SendMessage("OnClick");
        Assert.Equal(1, t1Clicks.Count);
    }

    [Fact]
    public void TabsShowTheirContentAndAddButtonsGoToTheStoreWithThatTypeFirst()
    {
        var lobby = Lobby();
        Frames(1);
        // Each case pairs a tab with its content and the UIAniControl.NowFocus value that the tab
        // sets.
        var cases = new[] { ("SongsTab", lobby.SongsContent, 1), ("StoriesTab", lobby.StoriesContent, 2), ("StoreTab", lobby.StoreContent, 4), ("ClassroomTab", lobby.ClassroomContent, 0) };
        foreach (var (tab, content, focus) in cases)
        {
            // The scroll value is set away from 0 so that the reset to 0 on a tab switch can be
            // seen.
            lobby.ScrollBarControler.ScrollBar.scrollValue = 0.5f;
            Send(lobby, "Tabs/" + tab);
            Assert.Equal((Vector3.one, Vector3.zero, focus, 0f), (content.transform.localScale, content.transform.localPosition, UIAniControl.NowFocus, lobby.ScrollBarControler.ScrollBar.scrollValue));
            // The banner is hidden only on the store tab, whose focus value is 4.
            Assert.Equal(focus == 4 ? 0f : 1f, lobby.Banner.GetComponent<UIPanel>().alpha);
            foreach (var other in cases.Select(c => c.Item2.transform).Where(t => t != content.transform))
            {
                // Hidden content sits at x 2000 with a y scale of 0.0001.
                Assert.Equal((2000f, 0.0001f), (other.localPosition.x, other.localScale.y));
            }
        }
        // The Add buttons of songs and stories must switch to the store and put a product of their
        // type at the origin of its list.
        foreach (var (add, type) in new[] { ("Songs/Add", 1), ("Stories/Add", 2) })
        {
            Send(lobby, add);
            Assert.True(lobby.StoreTab.isChecked);
            Assert.Equal(4, UIAniControl.NowFocus);
            var first = lobby.StoreMenu.list.GetComponentsInChildren<StorelItemAttacher>().Single(a => a.transform.localPosition == Vector3.zero);
            Assert.Equal(type, first.ProductType);
        }
    }

    [Fact]
    public void AppTabSoundBoxBackKeyXAndRechargeButton()
    {
        // A no-op AccountSelect scene lets the back key's scene change be observed.
        Engine.RegisterScene("AccountSelect", () => { });
        var lobby = Lobby();
        // The first press sends the default pass with the flag false. The second press sends the
        // stored ParentPass with the flag true, because clientpersonalize is 1.
        Send(lobby, "Tabs/AppTab");
        PlayerPrefs.SetString("ParentPass", "2468");
        ParentSetting.Setup["clientpersonalize"] = "1";
        Send(lobby, "Tabs/AppTab");
        Assert.Equal(new[] { "com.plugin.AppFilter.Open(c1,1111,False)", "com.plugin.AppFilter.Open(c1,2468,True)" }, AndroidJavaClass.Calls);

        // Sound toggles the listener volume between 0 and 1, and turning it off also turns off
        // background music.
        Send(lobby, "Sound");
        Assert.Equal((0f, false), (AudioListener.volume, BackgroundMusicController.IsOn));
        Send(lobby, "Sound");
        Assert.Equal(1f, AudioListener.volume);

        // Recharge opens the child-lock pad, and Escape then loads AccountSelect two frames later.
        Send(lobby, "Recharge");
        Assert.NotNull(Find<ChildLockControl>());
        Input.PressKey(KeyCode.Escape);
        Frames(2);
        Assert.Equal("AccountSelect", Application.loadedLevelName);
        lobby = Lobby();
        Send(lobby, "Close");
        Until(() => !lobby);
    }

    [Fact]
    public void TopButtonFadesInPastATenthAndOutAtATenthAndScrollsToTheTop()
    {
        // A time scale of 20 speeds up the fades. Above a scroll value of 0.1 the button shows and
        // fades fully in. At exactly 0.1 it fades to alpha 0 and deactivates. Clicking it scrolls
        // back to 0.
        Time.timeScale = 20;
        var bar = Lobby().ScrollBarControler;
        var top = bar.TopButton;
        bar.ScrollBar.scrollValue = 0.11f;
        Until(() => top.activeSelf && top.GetComponent<UISprite>().alpha == 1);
        bar.ScrollBar.scrollValue = 0.1f;
        Until(() => !top.activeSelf);
        Assert.Equal(0f, top.GetComponent<UISprite>().alpha);
        bar.ScrollBar.scrollValue = 0.9f;
        Until(() => top.activeSelf);
        top.SendMessage("OnClick");
        Until(() => bar.ScrollBar.scrollValue == 0);
    }

    [Fact]
    public void RefusedPurchaseShowsTheServerMessageAndTheBuyLockGuardsFreeProducts()
    {
        var lobby = Lobby();
        // P2 is free, so with the buy lock off no child-lock pad opens and the confirm text names
        // a cost of 0.
        Item(lobby.StoreMenu, "P2").SendMessage("OnClick");
        Frames(1);
        Assert.Null(Find<ChildLockControl>());
        Assert.Contains("确定花费0U币购买《新故事》吗？", Texts());
        Click("购买");
        // The shipped BuyProduct reply refuses the purchase. The failure text must show, the
        // buying box must close, no display-list refresh may follow, and the stories menu must
        // keep two items.
        Until(() => Texts().Contains("购买失败"));
        Assert.Null(Find<CUIPurchaseBuyingMessageBox>());
        Assert.Contains("\"ProductID\":\"P2\"", Requests("lobby/BuyProduct").Single().Form["params"]);
        Frames(3);
        Assert.Empty(Requests("lobby/GetParentDisplayList"));
        Assert.Equal(2, Ids(lobby.StoriesMenu).Length);

        // With clientbuylock set to 1, even the free product asks for the child lock first.
        ParentSetting.Setup["clientbuylock"] = "1";
        Item(lobby.StoreMenu, "P2").SendMessage("OnClick");
        Assert.NotNull(Find<ChildLockControl>());
        Assert.Null(Find<CUIPurchaseBuyingMessageBox>());
    }

    [Fact]
    public void BoughtSongIsAppendedAndClickedOnceAndCancelBuysNothing()
    {
        // This BuyProduct reply with Result 1 makes the purchase succeed.
        Reply("lobby/BuyProduct", "{\"Result\":\"1\",\"Message\":\"\"}");
        var lobby = Lobby();
        Item(lobby.StoreMenu, "P1").SendMessage("OnClick");
        // P1 costs 10 and needs the lock code before its confirm text appears.
        Unlock();
        Until(() => Texts().Contains("确定花费10U币购买《新儿歌》吗？"));
        Click("购买");
        // A successful buy must request the display list for P1 and append S9 to the songs menu.
        // Within four frames S9 must be clicked exactly once and the new-item list must empty.
        Until(() => lobby.SongsMenu.NewBuySongItemList.Count == 1);
        Assert.Contains("\"ProductID\":\"P1\"", Requests("lobby/GetParentDisplayList").Single().Form["params"]);
        var clicks = Item(lobby.SongsMenu, "S9").AddComponent<Clicks>();
        Frames(4);
        Assert.Equal(1, clicks.Count);
        Assert.Empty(lobby.SongsMenu.NewBuySongItemList);
        Assert.Null(Find<CUIPurchaseBuyingMessageBox>());
        Assert.Equal(new[] { "S1", "S2", "S9" }, Ids(lobby.SongsMenu));

        // P3 shows a buy button first and then a confirmation. Cancelling must send no second
        // BuyProduct request and leave three songs.
        Item(lobby.StoreMenu, "P3").SendMessage("OnClick");
        Unlock();
        Until(() => Texts().Contains("购买"));
        Click("购买");
        Until(() => Texts().Contains("确定花费20U币购买《儿歌合集》吗？"));
        Click("取消");
        Frames(2);
        Assert.Single(Requests("lobby/BuyProduct"));
        Assert.Null(Find<CUIPurchaseBuyingMessageBox>());
        Assert.Equal(3, Ids(lobby.SongsMenu).Length);
    }
}
