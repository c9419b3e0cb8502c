/*
 * Builds every server address from a host string, read from the Resources text ServerHost and
 * trimmed on every access. Each endpoint is that host with a fixed relative path appended
 * directly. With a host ending in "/", QueryMoneyUrl is host + "member/QueryMoney"; without the
 * trailing slash the segments would run together. The page/ entries point at HTML pages rather
 * than services.
 */
using UnityEngine;

/// <summary>
/// 服务器地址，主机在Resources/ServerHost.txt
/// </summary>
public class ServerDefine
{
    /// <summary>
    /// 游戏服务器
    /// </summary>
    public static string GameServerHost
    {
        // Nothing is cached: each property read loads and trims the asset again.
        get { return (Resources.Load("ServerHost") as TextAsset).text.Trim(); }
    }

    public static string AssetBundleHost { get { return GameServerHost + "AssetBundle/"; } }
    public static string QueryChildListUrl { get { return GameServerHost + "member/QueryChildList"; } }
    public static string QueryMoneyUrl { get { return GameServerHost + "member/QueryMoney"; } }
    public static string BuyProductUrl { get { return GameServerHost + "lobby/BuyProduct"; } }
    public static string BillingQuery { get { return GameServerHost + "billing/Query"; } }
    public static string LogChinaMobileBillingRequest { get { return GameServerHost + "billing/ChinaMobileRequest"; } }
    public static string LogChinaMobileBillingResponse { get { return GameServerHost + "billing/ChinaMobileResponse"; } }
    public static string MockOauthBilling { get { return GameServerHost + "billing/MockOauth"; } }
    public static string ErrorLogUrl { get { return GameServerHost + "log/Error"; } }
    public static string BuyChildUrl { get { return GameServerHost + "page/AddChild.html"; } }
    public static string RegisterUrl { get { return GameServerHost + "page/Register.html"; } }
    public static string ParentCenterUrl { get { return GameServerHost + "page/ParentCenter.html"; } }
    public static string RechargeUrl { get { return GameServerHost + "page/Recharge.html"; } }
    public static string ModifyChildUrl { get { return GameServerHost + "page/ModifyChild.html"; } }
}
