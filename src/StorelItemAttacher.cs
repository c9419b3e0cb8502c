using UnityEngine;

/// <summary>
/// 商店项目的产品资料
/// </summary>
public class StorelItemAttacher : MonoBehaviour
{
    public string ID;
    public string Name;
    public string UCoinPrice;
    public bool IsPackage;

    /// <summary>
    /// 1儿歌 2故事
    /// </summary>
    public int ProductType;
}
