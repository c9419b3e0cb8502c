/*
 * Opens the recharge page and turns its messages into recharge, VIP and error events. A recharge
 * message finishes at once with its orderId unless ProductName.IsChinaMobile() holds. In that case
 * a ChinaMobileBilling component pays for the order first, and its success, failure or cancel
 * callback leads to OnFinishRecharge or OnError.
 */
using System;
using UnityEngine;

/// <summary>
/// 充值页；中国移动版用ChinaMobileBilling支付订单
/// </summary>
[RequireComponent(typeof(UIWebBrowser))]
public class UIRecharge : MonoBehaviour
{
    public event Action<string> OnFinishRecharge;
    public event Action<bool> OnFinishVIP;
    public event Action<string> OnError;

    void Start()
    {
        GetComponent<UIWebBrowser>().OpenUrl(ServerDefine.RechargeUrl);
    }

    void OnReceiveRechargeNotify(UniWebViewMessage message)
    {
        var orderId = message.args["orderId"];
        if (!ProductName.IsChinaMobile())
        {
            FinishRecharge(orderId);
            return;
        }

        var billing = GetComponent<ChinaMobileBilling>();
        // The billing component and its handlers are added only once, so a second recharge reuses
        // them and does not subscribe FinishRecharge twice.
        if (billing == null)
        {
            billing = gameObject.AddComponent<ChinaMobileBilling>();
            billing.OnSuccess += FinishRecharge;
            billing.OnFail += () => Error("支付失败");
            billing.OnCancel += () => Error("支付已取消");
        }

        billing.OrderId = orderId;
        billing.BillingIndex = message.args["billingIndex"];
        billing.DoBilling();
    }

    void OnReceiveVIPNotify()
    {
        if (OnFinishVIP != null)
        {
            OnFinishVIP(true);
        }
    }

    void OnReceiveRechargeErrorNotify(UniWebViewMessage message)
    {
        Error(message.args["Content"]);
    }

    void FinishRecharge(string orderId)
    {
        if (OnFinishRecharge != null)
        {
            OnFinishRecharge(orderId);
        }
    }

    void Error(string text)
    {
        if (OnError != null)
        {
            OnError(text);
        }
    }
}
