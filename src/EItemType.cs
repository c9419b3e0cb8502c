/// <summary>
/// 大厅项目的类别
/// </summary>
public enum EItemType
{
    classroom,
    song,
    story,
    app,
    store,
}
