/*
 * Opens the parent center behind the child lock and handles what it reports. A child-list change
 * triggers the same cache drop and restart as adding a child, and a finished recharge has its
 * order id checked with the billing URL. The billing reply is shown as text in a message box, and
 * closing the box plays the star animation and reloads money.
 */
using UnityEngine;

public class UIFlowParentCenter : UIFlowChildLock
{
    public void Begin()
    {
        GenUILock("OnReceiveParentCenterValidChildLockNotify");
    }

    void OnReceiveParentCenterValidChildLockNotify()
    {
        ShowUIParentSenter();
    }

    void ShowUIParentSenter()
    {
        GameObject obj = new GameObject("ParentCenter");
        var uiParentSenter = obj.AddComponent<UIParentCenter>();

        uiParentSenter.OnRefreshChildList += OnRefreshChildList;
        uiParentSenter.OnFinishRecharge += AfterRecharge;
    }

    void OnRefreshChildList()
    {
        // Removing the cached child-list response and all cached textures makes the rebuild load
        // fresh data.
        WwwLoaderMemoryCache<string>.Remove(ServerDefine.QueryChildListUrl);
        WwwLoaderMemoryCache<Texture2D>.Clear();

        this.SendMessage("OnReceiveRestartNotifty");
    }

    void AfterRecharge(string orderId)
    {
        var loader = IWwwLoaderBase<WwwTextLoader, string>.Create();
        loader.Setup.BaseUrl = ServerDefine.BillingQuery;
        loader.Setup.Post.Add("orderId", orderId);
        loader.AddLoading<UIWwwLoading>();
        loader.OnLoadedFinish += AfterVaild;
        loader.Load();
    }

    void AfterVaild(string content)
    {        
        ShowUIMessageBox(content);
    }

    void ShowUIMessageBox(string text)
    {
        var messageBox = UIAlert.AddUIMessageBox("WWW/UIMessageBox");
        messageBox.OnCloseClick += () =>
        {
            var starAni = Instantiate(Resources.Load("AddStarAni")) as GameObject;
            starAni.transform.parent = NGUITools.GetRoot(this.gameObject).transform;
            starAni.transform.localPosition = Vector3.zero;
            starAni.transform.localScale = Vector3.one;
            starAni.GetComponent<AnimationStar>().AddStarAni(36, false);
            // The cached money response is removed first. If no PlayerMoney exists in the scene,
            // the reload is skipped.
            WwwLoaderMemoryCache<string>.Remove(ServerDefine.QueryMoneyUrl);
            var playerMoney = FindObjectOfType<PlayerMoney>();
            if (playerMoney != null)
            {
                playerMoney.Reload();
            }
        };

        var uiMessageBoxTextContent = messageBox.AddContent<UIMessageBoxTextContent>();
        uiMessageBoxTextContent.ResourcePath = "WWW/UIMessageBoxTextContent";
        uiMessageBoxTextContent.Text = text;
        messageBox.Show();
    }
}
