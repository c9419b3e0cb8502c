/// <summary>
/// 单例
/// </summary>
public class Daemon<T> where T : class, new()
{
    private static T mInstance = null;

    /// <summary>
    /// 每个类型一个实例
    /// </summary>
    public static T Instance
    {
        get
        {
            // Each closed type, such as Daemon<CUIManager>, has its own static field, so each type
            // gets its own instance.
            if (mInstance == null)
            {
                mInstance = new T();
            }

            return mInstance;
        }
    }
}
