/*
 * Stands in for the embedded browser inside the editor. OpenUrl hands the address to the system
 * browser and reports completion at once, while HTML and JavaScript calls do nothing. An OnGUI
 * window lets a developer type text and send it to sibling components as a simulated web view
 * message.
 */
using UnityEngine;

/// <summary>
/// 编辑器浏览器(点击 “输入框时”, 弹出输入法会导致UI界面缩放, 使UI移动.)
/// 与手机平台的输入法交互频繁, 会使编辑器失去响应.
/// </summary>
public class EditorWebBrowser : WebBrowserBase
{
    /// <summary>
    /// 模拟行为参数.
    /// </summary>
    private string mContent = "uniwebview://";

    /// <summary>
    /// 打塑URL
    /// 编辑器使用自动打开的浏览器
    /// </summary>
    public override void OpenUrl(string url)
    {
        Application.OpenURL(url);

        // Only completion is reported. Success and error never fire here because the external
        // browser gives no result back.
        SendMessage("OnReceiveWebBrowserCompleteNotify", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 根据Html加载
    /// </summary>
    public override void OpenHtml(string html, string baseUrl)
    {

    }

    /// <summary>
    /// JS存在
    /// </summary>
    public override void JavaScript(string javascript)
    {

    }

    /// <summary>
    /// GUI的编辑器
    /// </summary>
    void OnGUI()
    {
        // Window id 0 is fixed, and EditorMenu draws its contents every GUI pass.
        GUILayout.Window(0, GUILayoutDefine.WindowRect, EditorMenu, "Editor Menu", GUILayoutDefine.WindowOptions);
    }

    void EditorMenu(int id)
    {
        mContent = GUILayout.TextField(mContent, GUILayoutDefine.Options);

        if (GUILayout.Button("Message", GUILayoutDefine.Options))
        {
            SendMessage("OnReceiveWebBrowserMessageNotify", new UniWebViewMessage(mContent.Replace("uniwebview://", string.Empty)));
        }

        if (GUILayout.Button("JSON Message", GUILayoutDefine.Options))
        {
            // Keeps the whole text, prefix included, as the Content argument of a message aimed at
            // OnReceiveSuccessNotify, the handler name WebViewLoader dispatches on.
            SendMessage("OnReceiveWebBrowserMessageNotify",
                new UniWebViewMessage("OnReceiveSuccessNotify?Content=" + mContent));
        }
    }
}
