/*
 * Drives the lobby screen. Awake binds the PlayerMoney component to the star and U-coin labels,
 * optionally wipes PlayerPrefs and loads the common data table. Start loads the balance, requests
 * the parent's display list and registers the back key. The display-list reply fills the
 * classroom, song, story and store menus, saves the purchased list to PlayerPrefs and may show a
 * first-visit test prompt. Tab handlers show one content panel at a time. When the store hands
 * back new songs or stories, Update waits until all four menus report complete, then simulates
 * clicks on the newly bought items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WebService;
using MiniJSON;

[RequireComponent(typeof(UIFlowRecharge))]
[RequireComponent(typeof(PlayerMoney))]
public class UILobby : MonoBehaviour
{
    /// <summary>
    /// While true, all PlayerPrefs are deleted on the next Awake or Update, and the flag is then
    /// reset, so the wipe happens once.
    /// </summary>
    public bool PlayerPrefsClear = true;

    /// <summary>
    /// RequireComponent guarantees this component exists; it is looked up on each access.
    /// </summary>
    public PlayerMoney Money
    {
        get
        {
            return GetComponent<PlayerMoney>();
        }
    }

    /// <summary>
    /// 進入此頁後，先取得USER的UID、Token，才能進行其他動作
    /// </summary>
    public string UID = string.Empty;
    public string ChildID = string.Empty;

    private DateTime StartTime = DateTime.Now;
    public string FileName = string.Empty;
    public string GetFileName = string.Empty;

    public GameObject ClassroomContent;
    public GameObject SongsContent;
    public GameObject StoriesContent;
    public GameObject AppContent;
    public GameObject StoreContent;
    public GameObject Banner;
    public UIClassroomMenu ClassroomMenu;
    public UISongsMenu SongsMenu;
    public UIStoriesMenu StoriesMenu;
    public UIAppMenu AppMenu;
    public UIStoreMenu StoreMenu;
    public UILabel StarPointNumber;
    public UILabel UCoinNumber;
    // 設定一個Tag用以顯示當前頁
    public UICheckbox SongsTab;
    public UICheckbox StoriesTab;
    public UICheckbox StoreTab;
    public UICheckbox AppTab;
    public UILobbyScrollBarControler ScrollBarControler;
    public UICheckbox SoundCheckBox;

    void Awake()
    {
        // The handlers are attached here in Awake, before Money.Load in Start, so the first load
        // already updates the labels and shows the loading placeholder text.
        Money.OnLoadedFinish += (string starPoint, string uCoin) =>
        {
            StarPointNumber.text = starPoint;
            UCoinNumber.text = uCoin;
        };
        Money.OnStartedLoad += () =>
        {
            StarPointNumber.text = "载入中";
            UCoinNumber.text = "载入中";
        };

        if (PlayerPrefsClear)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefsClear = false;
        }
        SoundCheckBox.startsChecked = BackgroundMusicController.IsOn;

        Daemon<CommonData>.Instance.LoadTable();
    }
	
	// Use this for initialization
	void Start ()
	{

        //目前體驗測試結果紀錄
        QuizSaveData.InitialAll();
        Money.Load();
        GetParentDisplayList();
        // OnXClick is pushed so that the back key leaves for account selection.
        UIBackKey.Push(OnXClick);
        ///切換畫面需重繪子母邊界框
        GameObject root = Instantiate(Resources.Load("UIRootBackground")) as GameObject;
        root.GetComponentInChildren<UIBackground>().DefaultName = "LobbyBackground";
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (PlayerPrefsClear)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefsClear = false;
        }

        //這個寫法很爛!!!!!!!!!!
        if (TriggerAllSetItemComplete &&
            ClassroomMenu.IsSetItemComplete &&
            SongsMenu.IsSetItemComplete &&
            StoriesMenu.IsSetItemComplete &&
            StoreMenu.IsSetItemComplete)
        {
            TriggerAllSetItemComplete = false;

            StartCoroutine(AutoClick());
        }
    }

    bool TriggerAllSetItemComplete = false;

    /// <summary>
    /// Sends OnClick to each newly bought song, then each new story, one item per frame; both lists
    /// are emptied once their items have been clicked.
    /// </summary>
    IEnumerator AutoClick()
    {
        foreach (GameObject Item in SongsMenu.NewBuySongItemList)
        {
            Item.SendMessage("OnClick");
            yield return null;
        }
        SongsMenu.NewBuySongItemList.Clear();

        foreach (GameObject Item in StoriesMenu.NewBuyStoryItemList)
        {
            Item.SendMessage("OnClick");
            yield return null;
        }
        StoriesMenu.NewBuyStoryItemList.Clear();

    }

    void GetParentDisplayList()
    {
        WwwTextLoader wwl = IWwwLoaderBase<WwwTextLoader, string>.Create();
        wwl.Setup.BaseUrl = ServerDefine.GameServerHost + "lobby/GetParentDisplayListAll";
        // Member and child ids come from PlayerPrefs "uid" and "cid". With the memory cache on, a
        // repeated request can be answered from memory until the URL is removed from the cache, as
        // UIFlowRecharge does.
        wwl.Setup.Post.Add("MemberID", GetUID);
        wwl.Setup.Post.Add("ChildID", GetChildID);
        wwl.Setup.IsUsedMemoryCache = true;
        wwl.OnLoadedFinish += ParentDisplayCallBack;
        wwl.Load();
    }

    void ParentDisplayCallBack(string result)
    {
        // Unity's overloaded == is true once this component is destroyed, for example when the
        // scene changed before the reply came back.
        if (this == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(result))
        {
            return;
        }
        Dictionary<string, object> dictResult = Json.Deserialize(result) as Dictionary<string, object>;
        Debug.Log(result);
        // Each of these keys must be present in the reply, since the Dictionary indexer throws for
        // a missing key.
        var songList = dictResult["SongList"];
        var storyList = dictResult["StoryList"];
        var gameList = dictResult["QuizGameList"];
        var appList = dictResult["AppList"];
        var productList = dictResult["PurchaseList"];
        var buyedProductList = dictResult["BuyedPurchaseList"];
        var deletedSongAndStoryList = dictResult["DeletedSongAndStoryList"];
        var preTestList = dictResult["ChildPreTestList"];

        string G_BuyedPurchaseList = Json.Serialize(buyedProductList);

        // The purchased list is saved as JSON under "YW.PurchaseList" for readers elsewhere.
        PlayerPrefs.SetString("YW.PurchaseList", G_BuyedPurchaseList);

        if (!ProductName.IsChinaMobile())
            ClassroomMenu.RefreshPreTestItem((List<object>)preTestList);
        ClassroomMenu.RefreshItem((List<object>)gameList);
        SongsMenu.RefreshItem((List<object>)songList, (List<object>)deletedSongAndStoryList);
        StoreMenu.RefreshItem((List<object>)productList);
        StoriesMenu.RefreshItem((List<object>)storyList, (List<object>)deletedSongAndStoryList);

        //第一次進入Lobby的小孩名單
        List<string> firstEnterLobbyList = new List<string>(PlayerPrefs.GetString("FirstEnterLobbyChildList", "0").Split(",".ToCharArray()));

        if (firstEnterLobbyList.Contains(GetChildID))
        {
            firstEnterLobbyList.Remove(GetChildID);
            // The id is removed whatever the product, so the prompt below can appear at most once
            // per child, and only for the Youwill product.
            PlayerPrefs.SetString("FirstEnterLobbyChildList", string.Join(",", firstEnterLobbyList.ToArray()));

            if(ProductName.IsYouwill())
            {
                UIMessageBox box = UIAlert.AddUIMessageBox("WWW/UILargeMessageBox");
                UIMessageBoxTextContent content = box.AddContent<UIMessageBoxTextContent>();
                content.Text = "亲爱的家长，宝贝的账号已添加成功！\n几分钟游戏测试即可了解孩子各方面能力发展水平，\n并与全国同龄儿童对比，快让孩子来测试吧！";
                content.ResourcePath = "WWW/UIMessageBoxTextContent";

                UIMessageBoxButton btn1 = box.AddButton<UIMessageBoxButton>();
                btn1.Text = "开始测试";
                btn1.OnClick += () =>
                {
                    // Starts the first pre-test item by sending it a click.
                    Game.CreateLobbyItem.FirstPreTestItem.SendMessage("OnClick");
                };

                UIMessageBoxButton btn2 = box.AddButton<UIMessageBoxButton>();
                btn2.Text = "略过测试";
                btn2.OnClick += () =>
                {
                    box.SendMessage("OnReceiveCloseClichNotify");
                };
                box.setup.Scale = 1.2f;
                box.Show();
            }
        }

    }


    public string GetUID
    {
        get
        {
            return PlayerPrefs.GetString("uid");
        }
    }

    public string GetChildID
    {
        get
        {
            return PlayerPrefs.GetString("cid");
        }
    }

    /// <summary>
    /// Each tab handler repositions its grid and then shows or hides its panel. A hidden panel is
    /// flattened to near-zero height and moved to x = 2000 instead of being deactivated. The focus
    /// index is 0 for classroom, 1 for songs and 2 for stories.
    /// </summary>
    void OnClassroomChecked(bool mChecked)
    {
        ClassroomMenu.GridRePosition();
        if (mChecked)
        {
            Banner.GetComponent<UIPanel>().alpha = 1f;
            ClassroomContent.transform.localScale = new Vector3(1, 1, 1);
            ClassroomContent.transform.localPosition = new Vector3(0, 0, 0);
            ScrollBarControler.ScrollBar.scrollValue = 0;
            UIAniControl.NowFocus = 0;

        }
        else
        {
            ClassroomContent.transform.localScale = new Vector3(1, 0.0001f, 1);
            ClassroomContent.transform.localPosition = new Vector3(2000, 0, 0);
        }
    }

    void OnSongsChecked(bool mChecked)
    {
        SongsMenu.GridRePosition();
        if (mChecked)
        {
            Banner.GetComponent<UIPanel>().alpha = 1f;
            SongsContent.transform.localScale = new Vector3(1, 1, 1);
            SongsContent.transform.localPosition = new Vector3(0, 0, 0);
            ScrollBarControler.ScrollBar.scrollValue = 0;
            UIAniControl.NowFocus = 1;

        }
        else
        {
            SongsContent.transform.localScale = new Vector3(1, 0.0001f, 1);
            SongsContent.transform.localPosition = new Vector3(2000, 0, 0);
        }
    }

    void OnStoriesChecked(bool mChecked)
    {
        StoriesMenu.GridRePosition();
        if (mChecked)
        {
            Banner.GetComponent<UIPanel>().alpha = 1f;
            StoriesContent.transform.localScale = new Vector3(1, 1, 1);
            StoriesContent.transform.localPosition = new Vector3(0, 0, 0);
            ScrollBarControler.ScrollBar.scrollValue = 0;
            UIAniControl.NowFocus = 2;

        }
        else
        {
            StoriesContent.transform.localScale = new Vector3(1, 0.0001f, 1);
            StoriesContent.transform.localPosition = new Vector3(2000, 0, 0);
        }
    }

    void OnAppTagClick()
    {
        AndroidAppFilter androidAppFilter = new AndroidAppFilter();
        androidAppFilter.SetKid(GetChildID);
        // The stored parent password is passed, with a built-in default used when none is saved.
        androidAppFilter.SetPassword(PlayerPrefs.GetString("ParentPass", "1111"));
        androidAppFilter.SetPersonal(ParentSetting.IsClientPersonalize());
        androidAppFilter.Open();
    }

    /// <summary>
    /// The store is the only tab that hides the banner (alpha 0); it sets focus index 4.
    /// </summary>
    void OnStoreChecked(bool mChecked)
    {
        StoreMenu.GridRePosition();
        if (mChecked)
        {
            Banner.GetComponent<UIPanel>().alpha = 0f;
            StoreContent.transform.localScale = new Vector3(1, 1, 1);
            StoreContent.transform.localPosition = new Vector3(0, 0, 0);
            ScrollBarControler.ScrollBar.scrollValue = 0;
            UIAniControl.NowFocus = 4;

        }
        else
        {
            StoreContent.transform.localScale = new Vector3(1, 0.0001f, 1);
            StoreContent.transform.localPosition = new Vector3(2000, 0, 0);
        }
    }

    void OnSongAddButtonClicked()
    {
        GoStore();
        // Order 1 is used for the song add button and 2 for the story add button.
        StoreMenu.ChangeProductOrder(1);
    }

    void OnStoryAddButtonClicked()
    {
        GoStore();
        StoreMenu.ChangeProductOrder(2);
    }

    /// <summary>
    /// Unchecks the song and story tabs and checks the store tab.
    /// </summary>
    void GoStore()
    {
        SongsTab.isChecked = false;
        StoriesTab.isChecked = false;
        StoreTab.isChecked = true;
    }

    #region 外部呼叫使用的Method

    /// <summary>
    /// Marks the menu of the given type to fetch again on its next SetItem; an unlisted type
    /// changes nothing.
    /// </summary>
    public void SetNeedAppend(EItemType ItemType)
    {
        switch (ItemType)
        {
            case EItemType.classroom:
                ClassroomMenu.IsNeedAppend = true;
                break;
            case EItemType.song:
                SongsMenu.IsNeedAppend = true;
                break;
            case EItemType.story:
                StoriesMenu.IsNeedAppend = true;
                break;
            case EItemType.app:
                AppMenu.IsNeedAppend = true;
                break;
            case EItemType.store:
                StoreMenu.IsNeedAppend = true;
                break;

        }
    }

    public bool IsNeedAppend(EItemType ItemType)
    {
        switch (ItemType)
        {
            case EItemType.classroom:
                return ClassroomMenu.IsNeedAppend;
            case EItemType.song:
                return SongsMenu.IsNeedAppend;
            case EItemType.story:
                return StoriesMenu.IsNeedAppend;
            case EItemType.app:
                return AppMenu.IsNeedAppend;
            case EItemType.store:
                return StoreMenu.IsNeedAppend;
        }

        // Reached only for a type without a case above.
        return false;
    }

    /// <summary>
    /// Only "song" and "story" refresh a menu; any other string still sets the trigger, so Update
    /// will still wait for all menus and then run AutoClick.
    /// </summary>
    public void SetItemForStore(List<object> ItemList, string BuyingType)
    {

        Debug.Log(ItemList.Count);
        switch (BuyingType)
        {
            case "song":
                SongsMenu.RefreshItem(ItemList);
                break;
            case "story":
                StoriesMenu.RefreshItem(ItemList);
                break;

        }

        TriggerAllSetItemComplete = true;
    }

    #endregion

    #region Menu

    public void OnXClick()
    {
        GotoAccountSelect();
    }

    void GotoAccountSelect()
    {
        Teleportation.Goto("AccountSelect");
    }

    public void OnRechargeClick()
    {
        GetComponent<UIFlowRecharge>().Begin();
    }

    public void OnSoundClick(bool mChecked)
    {
        // The music level is binary: 1 when checked, 0 otherwise.
        BackgroundMusicController.Value = mChecked ? 1 : 0;
    }
    #endregion
}
