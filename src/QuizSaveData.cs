/// <summary>
/// 测评数据
/// </summary>
public class QuizSaveData
{
    /// <summary>
    /// 是否快速登录
    /// </summary>
    public static int IsFastLogin = 0;

    /// <summary>
    /// 测评流程
    /// </summary>
    public static QuizFlowControl flowControl = QuizFlowControl.None;

    /// <summary>
    /// 初始化
    /// </summary>
    public static void InitialAll()
    {
        IsFastLogin = 0;
        flowControl = QuizFlowControl.None;
    }
}
