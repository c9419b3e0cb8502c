/*
 * Runs on the persistent root that holds all loaders and serves as their scheduler. While the
 * connection flag is set, each frame it starts at most one ready loader of the plain WWW family
 * and one of the AssetBundle family, waiting until no loader of that family is still in its
 * loading state. On start it checks connectivity once and shows a retry box if offline. Only the
 * retry box updates the flag after that. Once connected, a 3G connection gets a short toast.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// WWW加载器容器
/// 容器通过状态激活加载器。
/// </summary>
[RequireComponent(typeof(NetworkDetector))]
public class WwwLoaderPool : MonoBehaviour
{
    /// <summary>
    /// 网络探测器
    /// </summary>
    private NetworkDetector mDetector = null;

    /// <summary>
    /// 连接状态
    /// </summary>
    private bool mIsInConnected = true;

    /// <summary>
    /// 状态
    /// </summary>
    private static bool mIsOffLineMode = false;

    /// <summary>
    /// 获得状态
    /// </summary>
    /// <value><c>true</c> if this instance is off line mode; otherwise, <c>false</c>.</value>
    public static bool IsOffLineMode
    {
        get
        {
            // Static, so the flag survives loss of the pool instance.
            return mIsOffLineMode;
        }
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        mDetector = GetComponent<NetworkDetector>();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // While offline every queued loader waits. The flag changes only through Start and the
        // retry box, not by polling each frame.
        if (!mIsInConnected)
        {
            return;
        }

        /// 1. 处理同时只能加载一个，待加载完成后再加载。
        WwwLoaderLoadingState loadingState = GetComponentInChildren<WwwLoaderLoadingState>();
        // A loader keeps its loading state until its GameObject is destroyed, so one unfinished
        // load blocks all others of its family.
        if (loadingState == null)
        {
            WwwLoaderReadyState readyState = GetComponentInChildren<WwwLoaderReadyState>();
            if (readyState != null)
            {
                // Picks the first ready loader the hierarchy search finds, and its ready state
                // turns into a loading state.
                readyState.Load();
            }
        }

        /// 1. 处理同时只能加载一个，待加载完成后再加载。
        AssetBundleLoaderLoadingState abLoadingState = GetComponentInChildren<AssetBundleLoaderLoadingState>();
        if (abLoadingState == null)
        {
            AssetBundleLoaderReadyState abReadyState = GetComponentInChildren<AssetBundleLoaderReadyState>();
            if (abReadyState != null)
            {
                abReadyState.Load();
            }
        }
    }

    private IEnumerator Start()
    {
        DetectConnectedAndShowUI();

        // Waits frame by frame until a retry finds a connection, so the 3G check runs only once
        // online.
        while (!mIsInConnected)
        {
            yield return null;
        }

        if (mDetector.IsIn3G())
        {
            ShowIn3GToast();
        }
    }

    private void ShowIn3GToast()
    {
        UIWwwLoaderToast toast = UIAlert.AddToast();
        toast.Message = Daemon<CommonData>.Instance.UIContent(400005);

        // The toast starts 200 units below centre at depth -300, and the tween moves it up to the
        // centre over 5 seconds.
        toast.transform.localPosition = new Vector3(0, -200, -300);

        TweenPosition tween = toast.GetComponent<TweenPosition>();
        tween.from = new Vector3(0, -200, -300);
        tween.to = new Vector3(0,0, -300);
        tween.duration = 5;
    }

    /// <summary>
    /// 检测链接并显示界面
    /// </summary>
    void DetectConnectedAndShowUI()
    {
        /// 判断连接状态
        mIsInConnected = mDetector.IsInConnected();

        /// 如果未连接状态下，就弹出重连消息框。
        if (!mIsInConnected)
        {
            ShowRetryMessageBox();
        }
    }

    /// <summary>
    /// Detects the connected and show UIY.
    /// </summary>
    /// <returns>The connected and show UIY.</returns>
    IEnumerator DetectConnectedAndShowUIYield()
    {
        // The check runs one frame after the click instead of inside the click handler.
        yield return null;

        /// 判断连接状态
        mIsInConnected = mDetector.IsInConnected();

        /// 如果未连接状态下，就弹出重连消息框。
        if (!mIsInConnected)
        {
            // Each failed retry builds a new box, so the user stays in this loop until a
            // connection is found.
            ShowRetryMessageBox();
        }
    }

    /// <summary>
    /// 重试点击
    /// </summary>
    void OnRetryClick()
    {
        StartCoroutine(DetectConnectedAndShowUIYield());
    }

    /// <summary>
    /// 无网点击
    /// </summary>
    void OnOffLineVersion()
    {
        mIsOffLineMode = true;

        Teleportation.Goto("Lobby");
    }

    /// <summary>
    /// Show Retry MessageBox.
    /// </summary>
    void ShowRetryMessageBox()
    {
        UIMessageBox uiMsgBox = UIAlert.AddUIMessageBox("WWW/UIMessageBox");

        /// 右边按钮（重试）
        var uiButtonRetry = uiMsgBox.AddButton<UIMessageBoxButton>();
        uiButtonRetry.ResourcePath = "WWW/UIMessageBoxButton";
        uiButtonRetry.Text = Daemon<CommonData>.Instance.UIContent(400004);
        // Both the retry button and the close action retry, so this box cannot be dismissed
        // without a new check.
        uiButtonRetry.OnClick += OnRetryClick;

        /// 错误内容
        var uiContent = uiMsgBox.AddContent<UIMessageBoxTextContent>();
        uiContent.ResourcePath = "WWW/UIMessageBoxTextContent";
        uiContent.Text = Daemon<CommonData>.Instance.UIContent(400003);

        /// 关闭事件
        uiMsgBox.OnCloseClick += OnRetryClick;

        uiMsgBox.Show();
    }
}
