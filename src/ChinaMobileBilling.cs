/*
 * Runs a billing request for BillingIndex and OrderId and reports the outcome through OnSuccess,
 * OnFail or OnCancel. In normal mode it posts a log of the request to a server and then calls
 * CmBillingAndroid with this object's name and "OnBillingResult". That result is parsed as a
 * pipe-separated string. In mock mode it posts OrderId to a mock endpoint and reports success once
 * that request finishes.
 */
using System;
using UnityEngine;

public class ChinaMobileBilling : MonoBehaviour
{
	public bool			IsMockMode;
	public string		OrderId;
	public string		BillingIndex;
	
	public event Action<string>	OnSuccess;
	public event Action			OnCancel;
	public event Action			OnFail;

	public void DoBilling()
	{
		if(IsMockMode)
		{
			DoMockBilling();
			return;
		}

		var loader1 = WwwTextLoader.CreateImmediate();
		loader1.Setup.BaseUrl = ServerDefine.LogChinaMobileBillingRequest;
		loader1.Setup.Post.Add("BillingIndex",BillingIndex);
		loader1.Setup.Post.Add("OrderId", OrderId); 
		loader1.Load();
		
		CmBillingAndroid.Instance.DoBilling(true, true, BillingIndex, OrderId, name, "OnBillingResult");
	}

	private void OnBillingResult(string result)
	{
		var loader = WwwTextLoader.CreateImmediate();
		loader.Setup.BaseUrl = ServerDefine.LogChinaMobileBillingResponse;
		loader.Setup.Post.Add("Result",result); 
		loader.Load();

		Debug.Log("BillingResult="+result);
		var rs = result.Split('|');
		// Results for a different BillingIndex are ignored. The second field selects the event:
		// "1" success, "2" failure, "3" cancel. With BillingIndex "5", the result "5|1" raises
		// OnSuccess(OrderId).
		if(rs[0] == BillingIndex)
		{
			if("1" == rs[1])
			{
				if(OnSuccess != null) OnSuccess(OrderId);
			}
			else if("2" == rs[1])
			{
				if(OnFail != null)	OnFail();
			}
			else if("3" == rs[1])
			{
				if(OnCancel != null) OnCancel();
			}
		}
	}
	
	private void DoMockBilling()
	{
		var loader = WwwTextLoader.Create();
		loader.Setup.BaseUrl = ServerDefine.MockOauthBilling;
		loader.Setup.Post.Add("cpParam",OrderId);
		loader.OnLoadedFinish += OnMockBillingResult;
		loader.Load();
	}
	
	private void OnMockBillingResult(string result)
	{
		// The mock response content is not inspected; any finished request counts as success.
		if(OnSuccess != null) OnSuccess(OrderId);
	}
}
