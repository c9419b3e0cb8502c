using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ChinaMobileTests : GameTest
{
    readonly List<string> mEvents = new();

    public ChinaMobileTests() { CmBillingAndroid.Instance.Calls.Clear(); }

    public override void Dispose()
    {
        CmBillingAndroid.Instance.ResultCode = "2";
        Sdk(null);
        base.Dispose();
    }

    /// <summary>
    /// The kind is private and static, so it is written by reflection; null lets ChinaMobile.Sdk
    /// fall back to the "01" seen in the first test.
    /// </summary>
    static void Sdk(string kind) => typeof(ChinaMobile).GetField("_sdk", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, kind);

    ChinaMobileBilling Billing(bool mock)
    {
        var billing = new GameObject("billing").AddComponent<ChinaMobileBilling>();
        billing.IsMockMode = mock;
        billing.BillingIndex = "006";
        billing.OrderId = "o7";
        billing.OnSuccess += id => mEvents.Add("success " + id);
        billing.OnFail += () => mEvents.Add("fail");
        billing.OnCancel += () => mEvents.Add("cancel");
        return billing;
    }

    [Fact]
    public void SdkKindFollowsTheSecondCharacterAndCallsReachTheSdk()
    {
        Assert.Equal("01", ChinaMobile.Sdk);
        Assert.Equal((true, false, "Common"), (ChinaMobile.IsCommon(), ChinaMobile.IsChannel(), ChinaMobile.SdkHuman));
        Sdk("09");
        Assert.Equal((false, true, "Channel"), (ChinaMobile.IsCommon(), ChinaMobile.IsChannel(), ChinaMobile.SdkHuman));

        ChinaMobile.Initial();
        ChinaMobile.Initial("sdk", "OnInit");
        ChinaMobile.Exit();
        Assert.Equal(new[] { "InitializeApp", "InitializeApp(sdk,OnInit)", "Exit" }, CmBillingAndroid.Instance.Calls);
    }

    [Fact]
    public void BillingLogsRequestAndAnswerAndFiresByTheAnswer()
    {
        var billing = Billing(false);
        billing.DoBilling();
        // Each DoBilling logs one request carrying index and order, and one response "index|code".
        Until(() => Requests("billing/ChinaMobileResponse").Length + Requests("billing/ChinaMobileRequest").Length == 2);
        Assert.Equal(new[] { "DoBilling(006,o7)" }, CmBillingAndroid.Instance.Calls);
        var request = Requests("billing/ChinaMobileRequest")[0].Form;
        Assert.Equal(("006", "o7"), (request["BillingIndex"], request["OrderId"]));
        Assert.Equal("006|2", Requests("billing/ChinaMobileResponse")[0].Form["Result"]);

        CmBillingAndroid.Instance.ResultCode = "1";
        billing.DoBilling();
        CmBillingAndroid.Instance.ResultCode = "3";
        billing.DoBilling();
        billing.SendMessage("OnBillingResult", "005|1");
        // Code 2 fires fail, 1 fires success with the order id, and 3 fires cancel. The answer
        // "005|1" carries another billing index, so it fires nothing.
        Assert.Equal(new[] { "fail", "success o7", "cancel" }, mEvents);
    }

    [Fact]
    public void MockModePaysOnlyWhenTheMockServerAnswers()
    {
        Billing(true).DoBilling();
        Until(() => Requests("billing/MockOauth").Length == 1);
        // With no MockOauth reply set, thirty frames pass without any event, and the SDK is never
        // called in mock mode.
        Frames(30);
        Assert.Empty(mEvents);
        Assert.Equal("o7", Requests("billing/MockOauth")[0].Form["cpParam"]);
        Assert.Empty(CmBillingAndroid.Instance.Calls);

        Reply("billing/MockOauth", "OK");
        Billing(true).DoBilling();
        Until(() => mEvents.Count == 1);
        Assert.Equal("success o7", mEvents[0]);
    }
}
