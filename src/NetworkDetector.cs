using UnityEngine;

/// <summary>
/// 网络探测器
/// </summary>
public class NetworkDetector : MonoBehaviour
{
    /// <summary>
    /// 是否连接网络
    /// </summary>
    public bool IsInConnected()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// 是否使用运营商数据网络
    /// </summary>
    public bool IsIn3G()
    {
        return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
    }
}
