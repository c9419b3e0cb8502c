/*
 * Reads the product name text from Resources on every call; only the trimmed text ChinaMobile
 * selects that edition, and anything else counts as the standard one.
 */
using UnityEngine;

/// <summary>
/// 版本：Resources/ProductName.txt为ChinaMobile时是中国移动版，否则是标准版
/// </summary>
public class ProductName
{
    public static bool IsChinaMobile()
    {
        return (Resources.Load("ProductName") as TextAsset).text.Trim() == "ChinaMobile";
    }

    /// <summary>
    /// 标准版
    /// </summary>
    public static bool IsYouwill()
    {
        return !IsChinaMobile();
    }
}
