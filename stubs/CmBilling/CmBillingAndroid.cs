// Stand-in for the China Mobile billing SDK's CmBillingAndroid (a billing service): written from
// its callers in src/. It records each call and always answers a billing as unpaid
// ("<billingIndex>|2") unless a test sets ResultCode itself.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The billing SDK: initialisation, exit and payment requests, whose result is sent to a named
/// object as "&lt;billingIndex&gt;|&lt;code&gt;" (1 paid, 2 unpaid, 3 cancelled).
/// </summary>
public class CmBillingAndroid
{
    private static CmBillingAndroid instance;

    /// <summary>
    /// The one SDK object.
    /// </summary>
    public static CmBillingAndroid Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CmBillingAndroid();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every call made, in order, e.g. "InitializeApp", "Exit", "DoBilling(index,order)".
    /// </summary>
    public List<string> Calls = new List<string>();

    /// <summary>
    /// The code DoBilling answers with: "2" (unpaid). Only a test's own code sets it to "1"
    /// (paid) or "3" (cancelled).
    /// </summary>
    public string ResultCode = "2";

    /// <summary>
    /// Starts the SDK.
    /// </summary>
    public void InitializeApp()
    {
        Calls.Add("InitializeApp");
    }

    /// <summary>
    /// Starts the SDK, naming the object and method it reports to.
    /// </summary>
    public void InitializeApp(string appName, string company, string telephone, string contentProvider,
                              string gameObject, string method)
    {
        Calls.Add("InitializeApp(" + gameObject + "," + method + ")");
    }

    /// <summary>
    /// Closes the SDK.
    /// </summary>
    public void Exit()
    {
        Calls.Add("Exit");
    }

    /// <summary>
    /// Asks to pay for billingIndex and sends "&lt;billingIndex&gt;|&lt;ResultCode&gt;" to
    /// method on the object named objectName.
    /// </summary>
    public void DoBilling(bool useSms, bool isRepeated, string billingIndex, string orderId,
                          string objectName, string method)
    {
        Calls.Add("DoBilling(" + billingIndex + "," + orderId + ")");

        string answer = billingIndex + "|" + ResultCode;
        GameObject receiver = GameObject.Find(objectName);
        if (receiver == null)
        {
            Debug.Log("CmBillingAndroid: no object named " + objectName + " for " + answer);
            return;
        }
        receiver.SendMessage(method, answer);
    }
}
