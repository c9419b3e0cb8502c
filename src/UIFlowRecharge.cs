/*
 * Runs the recharge flow after a child-lock check. In trial mode the user is first shown a trial
 * message box, and the recharge UI opens only once that box reports a successful registration. The
 * recharge UI reports back through three callbacks. A finished order is checked with the billing
 * server and the reply is shown to the user. A VIP finish optionally plays a star animation. An
 * error is shown as a message. Both success paths clear cached money responses and reload any
 * PlayerMoney in the scene, so the balance shown is fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using WebService;
public class UIFlowRecharge : UIFlowChildLock
{
    public void Begin()
    {
        // Every recharge, unlike a free purchase, goes through the child lock.
        GenUILock("OnReceiveRechargeValidChildLockNotify");
    }
    /// <summary>
    /// 通知充值按鈕有效的子鎖
    /// </summary>
    void OnReceiveRechargeValidChildLockNotify()
    {
        // Trial mode is the stored string "1"; any other value, including a missing key, opens the
        // recharge UI directly.
        if (PlayerPrefs.GetString("IsInTrial") == "1")
        {
            //要求更新體驗訊息
            GameObject go = new GameObject("UIInTrialMessageBox");
            UIInTrialMessageBox m = go.AddComponent<UIInTrialMessageBox>();
            m.OnRegisterSuccess += () =>
            {
                ShowUIRecharge();
            };
            m.Show();
        }
        else
        {
            ShowUIRecharge();
        }


    }

    private void ShowUIRecharge()
    {
        GameObject go = new GameObject("Recharge");
        UIRecharge ui = go.AddComponent<UIRecharge>();
        // The order id from the recharge UI is posted to the billing query, and the server's text
        // reply is shown in a message box.
        ui.OnFinishRecharge += (orderId) =>
        {
            //依照訂單編號向伺服器查詢是否驗證成功
            AfterRecharge(orderId);
        };
        ui.OnFinishVIP += (isShowStarAction) =>
        {
            if (isShowStarAction)
            {
                // The star animation is parented under the NGUI root at the origin with unit
                // scale, so it overlays the whole screen.
                GameObject AddStarAni = Instantiate(Resources.Load("AddStarAni")) as GameObject;
                AddStarAni.transform.parent = NGUITools.GetRoot(gameObject).transform;
                AddStarAni.transform.localPosition = Vector3.zero;
                AddStarAni.transform.localScale = new Vector3(1f, 1f, 1f);
                AnimationStar m = AddStarAni.GetComponent<AnimationStar>();
                m.AddStarAni(36, true);
            }
            // Removing these URLs from WwwLoaderMemoryCache matters because UILobby loads the
            // display-list URL with the memory cache enabled. Without the removal, later loads
            // could return the balance from before the recharge.
            WwwLoaderMemoryCache<string>.Remove(ServerDefine.QueryMoneyUrl);
            WwwLoaderMemoryCache<string>.Remove(ServerDefine.GameServerHost + "lobby/GetParentDisplayListAll");

            PlayerMoney pm = FindObjectOfType<PlayerMoney>();
            if (pm != null)
            {
                pm.Reload();
            }
        };
        ui.OnError += (value) =>
        {
            RechargeError(value);
        };
    }

    void AfterRecharge(string orderId)
    {
        // A loading indicator is shown while the order is verified; AfterVaild receives the raw
        // response text.
        WwwTextLoader wwl = IWwwLoaderBase<WwwTextLoader, string>.Create();
        wwl.Setup.BaseUrl = ServerDefine.BillingQuery;
        wwl.Setup.Post.Add("orderId", orderId);
        wwl.AddLoading<UIWwwLoading>();
        wwl.OnLoadedFinish += AfterVaild;
        wwl.Load();
    }

    void AfterVaild(string content)
    {
        ShowUIMessageBox(content);
    }

    void ShowUIMessageBox(string text)
    {
        UIMessageBox box = UIAlert.AddUIMessageBox("WWW/UIMessageBox");
        // Closing the result box plays the star animation with false, where the VIP path may pass
        // true. Only the money URL is dropped from the cache here, not the display list.
        box.OnCloseClick += () =>
        {
            GameObject AddStarAni = Instantiate(Resources.Load("AddStarAni")) as GameObject;
            AddStarAni.transform.parent = NGUITools.GetRoot(gameObject).transform;
            AddStarAni.transform.localPosition = Vector3.zero;
            AddStarAni.transform.localScale = new Vector3(1f, 1f, 1f);
            AnimationStar m = AddStarAni.GetComponent<AnimationStar>();
            m.AddStarAni(36, false);

            WwwLoaderMemoryCache<string>.Remove(ServerDefine.QueryMoneyUrl);

            PlayerMoney pm = FindObjectOfType<PlayerMoney>();
            if (pm != null)
            {
                pm.Reload();
            }
        };
        UIMessageBoxTextContent content = box.AddContent<UIMessageBoxTextContent>();
        content.ResourcePath = "WWW/UIMessageBoxTextContent";
        content.Text = text;
        box.Show();
    }

    void RechargeError(string message)
    {
        Daemon<CUIManager>.Instance.UIMessage(this.transform, message, null, null);
    }
}
