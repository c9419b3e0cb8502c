using UnityEngine;

/// <summary>
/// WWW加载组件
/// </summary>
public abstract class WwwLoaderState : MonoBehaviour
{
    /// <summary>
    /// 装载
    /// </summary>
    public abstract void Load();
}

/// <summary>
/// 准备状态组件
/// </summary>
public class WwwLoaderPrepareState : WwwLoaderState
{
    /// <summary>
    /// AssetBundle加载组件的装载
    /// </summary>
    public override void Load()
    {
        // Ensures at least one handler so a failed loader is always cleaned up.
        if (GetComponents<WwwLoaderExceptionHandler>().Length == 0)
        {
            /// If you don not any exception handler, this gameObject instance will be destory at any time.
            gameObject.AddComponent<WwwLoaderDestroy>();
        }

        /// Write error log.
        gameObject.AddComponent<WwwLoaderWriteLog>();

        gameObject.AddComponent<WwwLoaderReadyState>();

        /// Remove self imediate!!!
        DestroyImmediate(this);
    }
}

/// <summary>
/// 准备状态
/// </summary>
public class WwwLoaderReadyState : WwwLoaderState
{
    /// <summary>
    /// AssetBundle加载组件的装载
    /// </summary>
    public override void Load()
    {
        // Starts the load before the loading state exists; the pool reads that state on later
        // frames to hold the queue.
        SendMessage("OnReceiveLoadNotify");

        gameObject.AddComponent<WwwLoaderLoadingState>();

        DestroyImmediate(this);
    }
}


/// <summary>
/// 加载状态
/// </summary>
public class WwwLoaderLoadingState : WwwLoaderState
{
    /// <summary>
    /// AssetBundle加载组件的装载
    /// </summary>
    public override void Load()
    {
        // Retry path: the loading state stays, so the queue stays blocked while the same loader
        // tries again.
        SendMessage("OnReceiveLoadNotify");
    }
}

/// <summary>
/// 立即加载状态
/// 没有准备状态和发送状态
/// </summary>
public class WwwLoaderImmediateState : WwwLoaderState
{
    /// <summary>
    /// AssetBundle加载组件的装载
    /// </summary>
    public override void Load()
    {
        // Nothing is queued or logged; failures only go to the chosen handlers or the default
        // destroy.
        if (GetComponents<WwwLoaderExceptionHandler>().Length == 0)
        {
            /// If you don not any exception handler, this gameObject instance will be destory at any time.
            gameObject.AddComponent<WwwLoaderDestroy>();
        }

        SendMessage("OnReceiveLoadNotify");
    }
}


/// <summary>
/// 准备状态组件
/// </summary>
public class AssetBundleLoaderPrepareState : WwwLoaderState
{
    /// <summary>
    /// AssetBundle加载组件的装载
    /// </summary>
    public override void Load()
    {
        if (GetComponents<WwwLoaderExceptionHandler>().Length == 0)
        {
            /// If you don not any exception handler, this gameObject instance will be destory at any time.
            gameObject.AddComponent<WwwLoaderDestroy>();
        }

        /// Write error log.
        gameObject.AddComponent<WwwLoaderWriteLog>();

        // Joins the asset bundle queue, which the pool checks apart from the ordinary one.
        gameObject.AddComponent<AssetBundleLoaderReadyState>();

        /// Remove self imediate!!!
        DestroyImmediate(this);
    }
}

/// <summary>
/// 准备状态
/// </summary>
public class AssetBundleLoaderReadyState : WwwLoaderState
{
    /// <summary>
    /// AssetBundle加载组件的装载
    /// </summary>
    public override void Load()
    {
        // Same order as the ordinary ready state: start, mark as loading, then remove self.
        SendMessage("OnReceiveLoadNotify");

        gameObject.AddComponent<AssetBundleLoaderLoadingState>();

        DestroyImmediate(this);
    }
}


/// <summary>
/// 加载状态
/// </summary>
public class AssetBundleLoaderLoadingState : WwwLoaderState
{
    /// <summary>
    /// AssetBundle加载组件的装载
    /// </summary>
    public override void Load()
    {
        SendMessage("OnReceiveLoadNotify");
    }
}
