namespace WebService
{
    /// <summary>
    /// 服务的回复
    /// </summary>
    public class CWebServiceResult
    {
        /// <summary>
        /// 回复的文本
        /// </summary>
        public string Text;
    }
}
