/*
 * Holds the failure strategies that can be attached to a loader's GameObject. When a load fails,
 * the loader calls Execuate on every one of them with itself and the exception. Strategies either
 * destroy the loader, log the error, retry after a delay, or show a message box for a manual retry
 * or a return to another scene. Retrying calls loader.Load(), which resends the load notice
 * through the loader's current state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// WWW加载器
/// 异常处理器
/// </summary>
public abstract class WwwLoaderExceptionHandler : MonoBehaviour
{
    public abstract void Execuate(WwwLoaderBase loader, System.Exception e);
}

/// <summary>
/// 加载失败时删除GameObject对象
/// </summary>
public class WwwLoaderDestroy : WwwLoaderExceptionHandler
{
    public override void Execuate(WwwLoaderBase loader, System.Exception e)
    {
        // Destroying the loader object removes its loading state, freeing the pool to start the
        // next loader.
        GameObject.Destroy(loader.gameObject);
    }
}

/// <summary>
/// 异常抛出委托
/// </summary>
public class WwwLoaderExceptionDelegate : WwwLoaderExceptionHandler
{
    public event System.Action OnException;

    public override void Execuate(WwwLoaderBase loader, System.Exception e)
    {
        if (OnException != null)
        {
            // The event fires before the loader object is destroyed.
            OnException();
        }

        GameObject.Destroy(loader.gameObject);
    }
}

/// <summary>
/// 异常写到日志
/// </summary>
[RequireComponent(typeof(NetworkDetector))]
public class WwwLoaderWriteLog : WwwLoaderExceptionHandler
{
    public override void Execuate(WwwLoaderBase loader, System.Exception e)
    {
        // Errors are written only while connected, so failures caused by having no connection are
        // not logged.
        if (GetComponent<NetworkDetector>().IsInConnected())
        {
            Game.ErrorLog.Write(e.StackTrace, e.Message, "WwwLoader");
        }
    }
}

/// <summary>
/// 自动重试
/// </summary>
public class WwwLoaderAutoRetry : WwwLoaderExceptionHandler
{
    public override void Execuate(WwwLoaderBase loader, System.Exception e)
    {
        // The coroutine runs on this handler, which sits on the loader's GameObject, so it stops
        // if that object is destroyed during the wait. A WwwLoaderDestroy on the same object would
        // do that.
        StartCoroutine(Restart(loader));
    }

    IEnumerator Restart(WwwLoaderBase loader)
    {
        Debug.Log("After 5 Second Will be Retry!!!!");

        yield return new WaitForSeconds(5);

        // Retries without limit. Each new failure reaches this handler again and schedules another
        // attempt.
        loader.Load();
    }
}

/// <summary>
/// 手动点击重试
/// </summary>
public class UIWwwLoaderManualRetry : WwwLoaderExceptionHandler
{
    /// <summary>
    /// 加载器
    /// </summary>
    private WwwLoaderBase mLoader = null;

    /// <summary>
    /// 信息
    /// </summary>
    private string mMessage = null;

    /// <summary>
    /// 忽略事件
    /// </summary>
    public event System.Action OnIngore;

    /// <summary>
    /// 加载失败
    /// 弹出信息框
    /// </summary>
    public override void Execuate(WwwLoaderBase loader, System.Exception e)
    {
        /// 保存参数
        mLoader = loader;
        // Only the message is kept, for the detail box shown in development builds.
        mMessage = e.Message;

        /// 信息框
        UIMessageBox uiMsgBox = UIAlert.AddUIMessageBox("WWW/UIMessageBox");
        var uiButtonRetry = uiMsgBox.AddButton<UIMessageBoxButton>();
        uiButtonRetry.ResourcePath = "WWW/UIMessageBoxButton";
        // The retry and content texts come from the CommonData content table by id, and the detail
        // box reuses the same retry id.
        uiButtonRetry.Text = Daemon<CommonData>.Instance.UIContent(400004);
        // Every message box built here retries both on its retry button and on its close action,
        // so closing never abandons the load.
        uiButtonRetry.OnClick += OnRetryClick;

        /// 开发版显示详情可以忽略
        if (ReleaseStore.IsDev())
        {
            // Development builds get a second button that opens a box with the raw exception
            // message.
            var uiButtonIgnore = uiMsgBox.AddButton<UIMessageBoxButton>();
            uiButtonIgnore.ResourcePath = "WWW/UIMessageBoxButton";
            uiButtonIgnore.Text = "查看";
            uiButtonIgnore.OnClick += OnDetailClick;
        }

        /// 错误信息
        var uiContent = uiMsgBox.AddContent<UIMessageBoxTextContent>();
        uiContent.ResourcePath = "WWW/UIMessageBoxTextContent";
        uiContent.Text = Daemon<CommonData>.Instance.UIContent(400003);

        /// 关闭事件
        uiMsgBox.OnCloseClick += OnRetryClick;

        uiMsgBox.Show();
    }

    /// <summary>
    /// 详情点击处理
    /// </summary>
    void OnDetailClick()
    {
        UIMessageBox uiMsgBox = UIAlert.AddUIMessageBox("WWW/UIMessageBox");
        var uiButtonRetry = uiMsgBox.AddButton<UIMessageBoxButton>();
        uiButtonRetry.ResourcePath = "WWW/UIMessageBoxButton";
        uiButtonRetry.Text = Daemon<CommonData>.Instance.UIContent(400004);
        uiButtonRetry.OnClick += OnRetryClick;

        var uiButtonIgnore = uiMsgBox.AddButton<UIMessageBoxButton>();
        uiButtonIgnore.ResourcePath = "WWW/UIMessageBoxButton";
        uiButtonIgnore.Text = "忽略";
        // Ignore is offered only in the detail box, so only development builds can drop a failed
        // load from here.
        uiButtonIgnore.OnClick += OnIngoreClick;

        var uiContent = uiMsgBox.AddContent<UIMessageBoxTextContent>();
        uiContent.ResourcePath = "WWW/UIMessageBoxTextContent";
        uiContent.Text = mMessage;

        uiMsgBox.OnCloseClick += OnRetryClick;

        uiMsgBox.Show();
    }

    /// <summary>
    /// 忽略点击
    /// </summary>
    void OnIngoreClick()
    {
        if (OnIngore != null)
        {
            OnIngore();
        }

        // Destroying the loader frees the pool queue, and this handler goes with it since it sits
        // on the same object.
        GameObject.Destroy(mLoader.gameObject);
    }

    /// <summary>
    /// 重试
    /// </summary>
    void OnRetryClick()
    {
        // Resends the load notice through the loader's state. A further failure runs this handler
        // again and builds a new box.
        mLoader.Load();
    }
}

/// <summary>
/// 重试回到主页
/// </summary>
public class UIWwwGameLoaderRetry : WwwLoaderExceptionHandler
{
    /// <summary>
    /// 加载器
    /// </summary>
    private WwwLoaderBase mLoader = null;

    /// <summary>
    /// 忽略事件
    /// </summary>
    public event System.Action OnIngore = null;

    /// <summary>
    /// 加载失败
    /// 弹出信息框
    /// </summary>
    public override void Execuate(WwwLoaderBase loader, System.Exception e)
    {
        /// 保存参数
        mLoader = loader;

        /// 信息框
        UIMessageBox uiMsgBox = UIAlert.AddUIMessageBox("WWW/UIMessageBox");

        var uiButton = uiMsgBox.AddButton<UIMessageBoxButton>();
        uiButton.ResourcePath = "WWW/UIMessageBoxButton";
        uiButton.Text = "回首页";
        // The button label depends on the fast-login flag, and OnBackClick checks the same flag to
        // choose where to go.
        if (QuizSaveData.IsFastLogin == 1)
        {
            uiButton.Text = "略过测评";
        }
        uiButton.OnClick += OnBackClick;
	
        /// 错误信息
        var uiContent = uiMsgBox.AddContent<UIMessageBoxTextContent>();
        uiContent.ResourcePath = "WWW/UIMessageBoxTextContent";
        uiContent.Text = Daemon<CommonData>.Instance.UIContent(400003);

        /// 关闭事件
        uiMsgBox.OnCloseClick += OnBackClick;

        uiMsgBox.Show();
    }

    /// <summary>
    /// 忽略点击
    /// </summary>
    void OnBackClick()
    {
        // The loader is destroyed first, so no retry is possible after this box.
        GameObject.Destroy(mLoader.gameObject);

        if (QuizSaveData.IsFastLogin == 1)
        {
            // With fast login set, sets the skip flow and goes to the pretest report. Otherwise it
            // goes to the lobby.
            QuizSaveData.flowControl = QuizFlowControl.SkipExperiencePretest;
            Teleportation.Goto("ExperiencePretestReport");
        }
        else
        {
            Teleportation.Goto("Lobby");
        }
    }
}
