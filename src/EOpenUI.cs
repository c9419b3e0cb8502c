/// <summary>
/// 打开的界面
/// </summary>
public enum EOpenUI
{
    None,
}
