/*
 * Defines the loader lifecycle shared by the WWW-style loaders. Create, CreateForAssetBundle or
 * CreateImmediate builds a GameObject under a persistent pool root, holding a starting state
 * component plus the loader. Load advances that state, and the pool or the immediate state then
 * sends OnReceiveLoadNotify. That handler either serves a memory-cached result or runs the derived
 * LoadAsync, then fires OnLoadedFinish and destroys the object. On failure it fires OnLoadedError
 * and passes the exception to every attached WwwLoaderExceptionHandler. The generic subclass
 * implements LoadAsync with a WWW request driven by WwwConnection and relays its progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Non-generic base, so exception handlers and retries can hold any loader through one type.
/// </summary>
public class WwwLoaderBase : MonoBehaviourCoroutine
{
    /// <summary>
    /// Shared by all loader types, as the field is static on this non-generic class.
    /// </summary>
    private static GameObject mRoot = null;

    protected static GameObject GetRoot()
    {
        // Unity's overloaded null check also treats a destroyed root as missing, so a new root and
        // pool are created.
        if (mRoot == null)
        {
            mRoot = new GameObject("WwwLoaderPool");

            mRoot.AddComponent<WwwLoaderPool>();

            // Keeps the root, its pool and all queued loaders alive across scene loads.
            GameObject.DontDestroyOnLoad(mRoot);
        }

        return mRoot;
    }

    public void Load()
    {
        WwwLoaderState state = GetComponent<WwwLoaderState>();

        // Delegates to whichever state component is current. After the ready state has run, this
        // is the loading state, which simply resends OnReceiveLoadNotify, and retries go through
        // this path.
        state.Load();
    }
}

/// <summary>
/// 加载相关
/// </summary>
public abstract class IWwwLoaderBase<TDerived, TResult> : WwwLoaderBase
    where TDerived : IWwwLoaderBase<TDerived, TResult>
{
    /// <summary>
    /// 异步加载
    /// </summary>
    /// <returns>The async.</returns>
    protected abstract IEnumerator LoadAsync();

    /// <summary>
    /// 加载参数
    /// </summary>
    public WwwLoaderSetup Setup = new WwwLoaderSetup();

    /// <summary>
    /// UI Loading组件
    /// </summary>
    private UIWwwLoading mUILoading = null;

    /// <summary>
    /// 加载完成事件
    /// </summary>
    public event System.Action<TResult> OnLoadedFinish;

    /// <summary>
    /// 加载失败事件
    /// </summary>
    public event System.Action<WwwLoaderBase, System.Exception> OnLoadedError;

    /// <summary>
    /// 创建包装类
    /// </summary>
    /// <returns>The create.</returns>
    public static TDerived Create()
    {
        GameObject go = new GameObject(typeof(TDerived).Name);
        // Parenting under the root lets WwwLoaderPool find the loader's state with
        // GetComponentInChildren.
        go.transform.parent = GetRoot().transform;
        // The prepare state must already be on the object when the loader is added, and it stays
        // idle until Load is called.
        go.AddComponent<WwwLoaderPrepareState>();
        return go.AddComponent<TDerived>();
    }

    public static TDerived CreateForAssetBundle()
    {
        GameObject go = new GameObject(typeof(TDerived).Name);
        go.transform.parent = GetRoot().transform;
        // Uses the AssetBundle state family, which the pool queues apart from the plain WWW
        // family, so one of each can run at the same time.
        go.AddComponent<AssetBundleLoaderPrepareState>();
        return go.AddComponent<TDerived>();
    }

    public static TDerived CreateImmediate()
    {
        GameObject go = new GameObject(typeof(TDerived).Name);
        go.transform.parent = GetRoot().transform;
        // The immediate state sends the load notice directly on Load, bypassing the pool queue and
        // the default log handler.
        go.AddComponent<WwwLoaderImmediateState>();
        return go.AddComponent<TDerived>();
    }

    /// <summary>
    /// 添加异常处理函数
    /// </summary>
    /// <returns>The exception handler.</returns>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public T AddExceptionHandler<T>() where T : WwwLoaderExceptionHandler
    {
        // Handlers added before Load stop the prepare state from adding its default
        // WwwLoaderDestroy.
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// 添加异常处理函数
    /// </summary>
    /// <returns>The exception handler.</returns>
    /// <param name="type">Type.</param>
    public WwwLoaderExceptionHandler AddExceptionHandler(System.Type type)
    {
        return gameObject.AddComponent(type) as WwwLoaderExceptionHandler;
    }

    /// <summary>
    /// 添加加载组件
    /// </summary>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    /// <param name="message">Message.</param>
    public void AddLoading<T>(string message = null) where T : UIWwwLoading
    {
        // Only one loading UI is kept. A second call replaces the reference to the first.
        mUILoading = UIAlert.AddUILoading<T>();

        if (message != null)
        {
            mUILoading.Message = message;
        }
    }

    /// <summary>
    /// Shows the ui loading.
    /// </summary>
    protected void ShowUILoading()
    {
        if (mUILoading != null)
        {
            mUILoading.Show();
        }
    }

    /// <summary>
    /// Hides the ui loading.
    /// </summary>
    protected void HideUILoading()
    {
        if (mUILoading != null)
        {
            mUILoading.Hide();
        }
    }

    /// <summary>
    /// 接受加载消息
    /// </summary>
    IEnumerator OnReceiveLoadNotify()
    {
        /// 是否使用了内存缓冲
        if (Setup.IsUsedMemoryCache && WwwLoaderMemoryCache<TResult>.IsHas(Setup.Url))
        {
            // A cache hit calls the finish event synchronously with the stored value and skips the
            // loading UI and the network.
            if (OnLoadedFinish != null)
            {
                OnLoadedFinish(WwwLoaderMemoryCache<TResult>.Get(Setup.Url));
            }

            // 立即摧毁
            GameObject.Destroy(gameObject);

            yield break;
        }

        // 显示加载的过渡
        ShowUILoading();

        // Runs the derived LoadAsync inside a wrapper whose Value is read once the coroutine has
        // finished.
        Coroutine<TResult> roution = this.StartCoroutine<TResult>(LoadAsync());

        yield return roution.coroutine;

        // Starts at the default, since assignment happens inside the try.
        TResult result = default(TResult);

        try
        {
            // Exceptions from reading Value, from the finish callback or from the cache write all
            // land in the catch.
            result = roution.Value;

            /// 处理完成的回调
            if (OnLoadedFinish != null)
            {
                OnLoadedFinish(result);
            }

            /// 使用内存缓存
            if (Setup.IsUsedMemoryCache)
            {
                // Caching happens after the callback, and Set overwrites any earlier entry for the
                // same URL.
                WwwLoaderMemoryCache<TResult>.Set(Setup.Url, result);
            }

            /// 隐藏加载的过渡
            HideUILoading();

            // Destroying the object also removes its loading state, which lets the pool start the
            // next queued loader.
            GameObject.Destroy(gameObject);
        }
        catch (System.Exception e)
        {
            // The failure path does not destroy the object. That is left to the exception
            // handlers.
            Debug.LogException(e);

            /// 处理失败的回调
            if (OnLoadedError != null)
            {
                OnLoadedError(this, e);
            }

            /// 判断有没有设定异常处理
            foreach (WwwLoaderExceptionHandler handler in GetComponents<WwwLoaderExceptionHandler>())
            {
                // Every handler runs, in GetComponents order. A retry handler and a destroy
                // handler on the same object would both act.
                handler.Execuate(this, e);
            }

            HideUILoading();
        }
    }
}

/// <summary>
/// WWW加载器
/// </summary>
[RequireComponent(typeof(WwwConnection))]
public class WwwLoaderBase<TDerived, TResult> : IWwwLoaderBase<TDerived, TResult>
    where TDerived : WwwLoaderBase<TDerived, TResult>
{
    /// <summary>
    /// WWW加载器
    /// </summary>
    private WwwConnection mLoader = null;

    /// <summary>
    /// 进度的改变
    /// </summary>
    public event System.Action<float> OnProgressChanged;

    /// <summary>
    /// Awake这个书
    /// </summary>
    void Awake()
    {
        // WwwConnection is guaranteed by RequireComponent, so it is present by Awake.
        mLoader = GetComponent<WwwConnection>();
    }

    /// <summary>
    /// 创建WWW对象
    /// </summary>
    /// <returns>The www.</returns>
    protected virtual WWW CreateWWW()
    {
        WWWForm form = null;
        // An empty Post gives a plain GET request. Any entry switches to a form POST.
        if (Setup.Post.Count != 0)
        {
            form = new WWWForm();
            // Only string, byte[] and int values are added. Entries of any other type are skipped
            // without notice.
            foreach (KeyValuePair<string, object> entry in Setup.Post)
            {
                if (entry.Value is string)
                {
                    form.AddField(entry.Key, entry.Value as string);
                }
                else if (entry.Value is byte[])
                {
                    form.AddBinaryData(entry.Key, entry.Value as byte[]);
                }
                else if (entry.Value is int)
                {
                    form.AddField(entry.Key, (int)entry.Value);
                }
            }
        }

        if (form == null)
        {
            return new WWW(Setup.Url);
        }
        else
        {
            // Headers are applied only on the form path. A GET request is built without them.
            return new WWW(Setup.Url, form.data, new Hashtable(Setup.Headers));
        }
    }

    /// <summary>
    /// 使用WWW加载所需的数据
    /// </summary>
    /// <returns><c>IEnumerator</c>, 加载的过程.</returns>
    protected override IEnumerator LoadAsync()
    {
        // Raises the System.Net limit on concurrent connections per endpoint to 100.
        System.Net.ServicePointManager.DefaultConnectionLimit = 100;

        WWW request = CreateWWW();

        // Passes TResult through so WwwConnection returns the matching text, bytes, texture,
        // bundle or wrapper.
        Coroutine<TResult> roution = this.StartCoroutine<TResult>(mLoader.Load<TResult>(request));

        yield return roution.coroutine;

        // Yields the connection's result as this enumerator's final value, the same way
        // WebViewLoader ends with its content.
        yield return roution.Value;
    }

    /// <summary>
    /// 接受进度改变事件
    /// </summary>
    void OnReceiveProgressChangedNotify(float progress)
    {
        // Receives the SendMessage that WwwConnection sends on each progress change.
        if (OnProgressChanged != null)
        {
            OnProgressChanged(progress);
        }
    }
}
