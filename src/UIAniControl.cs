/// <summary>
/// 大厅当前的页签
/// </summary>
public class UIAniControl
{
    /// <summary>
    /// 当前页签：0教室 1儿歌 2故事 4商店
    /// </summary>
    public static int NowFocus = 0;
}
