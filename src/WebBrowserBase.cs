using UnityEngine;

/// <summary>
/// 浏览器设置
/// </summary>
public class WebBrowserSetup : MonoBehaviour
{
    /// <summary>
    /// 是否自动显示
    /// </summary>
    public bool IsAutoShowWhenLoadComplete = false;

    /// <summary>
    /// 当Destory时是否销毁浏览器
    /// </summary>
    public bool IsWebViewShouldClose = true;
}

/// <summary>
/// WEB浏览器的基类。
/// 该基类封装了一些Web浏览器的通用方法
/// </summary>
public abstract class WebBrowserBase : MonoBehaviour
{
    /// <summary>
    /// 设置内容
    /// </summary>
    /// <value>The setup.</value>
    public WebBrowserSetup Setup
    {
        get
        {
            // Creates the settings component on first access, so Setup is never null and later
            // reads return the same instance.
            WebBrowserSetup setup = GetComponent<WebBrowserSetup>();
            if (setup == null)
            {
                setup = gameObject.AddComponent<WebBrowserSetup>();
            }

            return setup;
        }
    }

    /// <summary>
    /// 打开URL
    /// </summary>
    /// <param name="url">URL.</param>
    public abstract void OpenUrl(string url);

    /// <summary>
    /// 打开HTML
    /// </summary>
    /// <param name="html">Html.</param>
    /// <param name="baseUrl">Base URL.</param>
    public abstract void OpenHtml(string html, string baseUrl);

    /// <summary>
    /// 执行JS脚本
    /// </summary>
    /// <param name="javascript">Javascript.</param>
    public abstract void JavaScript(string javascript);
}
