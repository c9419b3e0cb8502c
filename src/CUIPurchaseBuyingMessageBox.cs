/*
 * Confirmation box for buying a shop product. Start writes the price question. The buy handler
 * hides the buttons and posts the member, child and product ids as JSON to the buy URL, and the
 * reply decides the outcome. On success it sends result 1 to the parameter's receiver and leaves
 * the box showing the busy text until DestroyMessageBox is called. On failure it shows the
 * server's message in an info box and closes; cancelling sends 2 and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// 商店购买框：购买成功后保持“购买中”直到DestroyMessageBox
/// </summary>
public class CUIPurchaseBuyingMessageBox : MonoBehaviour
{
    public UILabel Message;
    public GameObject Buttons;
    public UIShopConfirmBoxParameter Param;

    void Start()
    {
        Message.text = "确定花费" + Param.Attacher.UCoinPrice + "U币购买《" + Param.Attacher.Name + "》吗？";
    }

    void OnBuyClick()
    {
        Buttons.SetActive(false);
        Message.text = "购买中…";
        Dictionary<string, object> post = new Dictionary<string, object>();
        // PlayerPrefs.GetString returns an empty string for a key that was never stored.
        post["MemberID"] = PlayerPrefs.GetString("uid");
        post["ChildID"] = PlayerPrefs.GetString("cid");
        post["ProductID"] = Param.Attacher.ID;
        WwwTextLoader loader = WwwTextLoader.Create();
        loader.Setup.BaseUrl = ServerDefine.BuyProductUrl;
        loader.Setup.Post.Add("params", Json.Serialize(post));
        loader.AddExceptionHandler<UIWwwLoaderManualRetry>();
        loader.OnLoadedFinish += OnBuyResult;
        loader.Load();
    }

    void OnBuyResult(string text)
    {
        Dictionary<string, object> result = Json.Deserialize(text) as Dictionary<string, object>;
        // Only the string "1" counts as success; any other Result shows the server's Message
        // instead.
        if ((string)result["Result"] == "1")
        {
            Send(1);
            return;
        }
        // Null button text and a null action give an info box with the default OK label and
        // nothing to run.
        Daemon<CUIManager>.Instance.UIMessage(Param.Parent.transform, (string)result["Message"], null, null);
        DestroyMessageBox();
    }

    void OnCancelClick()
    {
        Send(2);
        DestroyMessageBox();
    }

    void Send(int id)
    {
        Param.EventReceiver.SendMessage(Param.CallWhenResult, new ResultPacket { m_id = id });
    }

    /// <summary>
    /// 关闭购买框
    /// </summary>
    public void DestroyMessageBox()
    {
        Destroy(gameObject);
    }
}
