/*
 * Holds the three parent settings as string flags, each starting at "0"; the checks treat exactly
 * "1" as on.
 */
using System.Collections.Generic;

/// <summary>
/// 家长设置，"1"为开启
/// </summary>
public class ParentSetting
{
    /// <summary>
    /// 家长锁、购买锁、个性化
    /// </summary>
    public static Dictionary<string, string> Setup = new Dictionary<string, string>
    {
        { "clientparentlock", "0" },
        { "clientbuylock", "0" },
        { "clientpersonalize", "0" },
    };

    public static bool IsBuyLock()
    {
        // Any other value, such as "true", counts as off; if the key is removed from Setup, the
        // lookup throws.
        return Setup["clientbuylock"] == "1";
    }

    public static bool IsClientPersonalize()
    {
        return Setup["clientpersonalize"] == "1";
    }
}
