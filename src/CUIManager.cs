/*
 * Builds the common pop-ups. Most of them instantiate the WWW/UIMessageBox prefab through UIAlert,
 * move it under the caller's transform, give it a text content and one or two buttons, and then
 * show it. A button whose text is null or empty gets a default label. The shop purchase box
 * instead instantiates its own prefab and is handed the parameter object.
 */
using System;
using UnityEngine;

/// <summary>
/// 通用界面：对话框、星星奖励框、信息框、套餐详情框、商店购买框（按钮文字为空时用默认文字）
/// </summary>
public class CUIManager
{
    /// <summary>
    /// 对话框：确定执行onOk，取消关闭
    /// </summary>
    public void UIDialog(Transform parent, string content, string okText, string cancelText, Action onOk)
    {
        var box = Box(parent, content);
        // A null onOk adds no handler. The cancel button gets no handler from this method.
        Button(box, okText, "确定").OnClick += onOk;
        Button(box, cancelText, "取消");
        box.Show();
    }

    /// <summary>
    /// 星星奖励框：关闭时执行OnClose
    /// </summary>
    public UIStarPointRewardBox UIStarPointReward(GameObject go, string hint)
    {
        var box = Box(go.transform, hint);
        var reward = box.gameObject.AddComponent<UIStarPointRewardBox>();
        // Both the box's close click and the claim button call reward.Close.
        box.OnCloseClick += reward.Close;
        Button(box, null, "领取").OnClick += reward.Close;
        box.Show();
        return reward;
    }

    /// <summary>
    /// 信息框：确定执行onOk
    /// </summary>
    public void UIMessage(Transform parent, string content, string okText, Action onOk)
    {
        var box = Box(parent, content);
        Button(box, okText, "确定").OnClick += onOk;
        box.Show();
    }

    /// <summary>
    /// 套餐详情框：购买通知参数的接收者
    /// </summary>
    public void UIPackageDetailBox(UIShopConfirmBoxParameter param)
    {
        var box = Box(param.Parent.transform, "套餐《" + param.Attacher.Name + "》");
        // Buying sends CallWhenResult to the receiver with no argument, unlike the purchase box,
        // which sends a ResultPacket.
        Button(box, null, "购买").OnClick += () => param.EventReceiver.SendMessage(param.CallWhenResult);
        box.Show();
    }

    /// <summary>
    /// 商店购买框
    /// </summary>
    public CUIPurchaseBuyingMessageBox UIShopConfirmBox(UIShopConfirmBoxParameter param)
    {
        // Show is not called here. Param is assigned right after Instantiate, and Unity runs Start
        // later, before the object's first Update, so the box's Start already sees Param.
        var go = GameObject.Instantiate(Resources.Load("WWW/UIShopConfirmBox")) as GameObject;
        go.transform.parent = param.Parent.transform;
        var box = go.GetComponent<CUIPurchaseBuyingMessageBox>();
        box.Param = param;
        return box;
    }

    UIMessageBox Box(Transform parent, string content)
    {
        var box = UIAlert.AddUIMessageBox("WWW/UIMessageBox");
        box.transform.parent = parent;
        box.AddContent<UIMessageBoxTextContent>().Text = content;
        return box;
    }

    UIMessageBoxButton Button(UIMessageBox box, string text, string defaultText)
    {
        var button = box.AddButton<UIMessageBoxButton>();
        // For example, passing null or "" for okText makes the button read the defaultText passed
        // in, such as "确定".
        button.Text = string.IsNullOrEmpty(text) ? defaultText : text;
        return button;
    }
}
