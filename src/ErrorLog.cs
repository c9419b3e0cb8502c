/*
 * Posts an error's stack, message and tag as form fields to the error log URL.
 */
namespace Game
{
    /// <summary>
    /// 错误日志
    /// </summary>
    public class ErrorLog
    {
        /// <summary>
        /// 把错误发送到服务器
        /// </summary>
        public static void Write(string stack, string message, string tag)
        {
            // Uses CreateImmediate rather than Create, and attaches no handler, so the reply and
            // any failure go unhandled here.
            WwwTextLoader loader = WwwTextLoader.CreateImmediate();
            loader.Setup.BaseUrl = ServerDefine.ErrorLogUrl;
            loader.Setup.Post.Add("stack", stack);
            loader.Setup.Post.Add("message", message);
            loader.Setup.Post.Add("tag", tag);
            loader.Load();
        }
    }
}
