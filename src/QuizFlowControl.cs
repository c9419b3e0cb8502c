/// <summary>
/// 测评流程
/// </summary>
public enum QuizFlowControl
{
    None,
    SkipExperiencePretest,
}
