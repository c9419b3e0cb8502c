/*
 * Drives the download of one asset bundle on its GameObject. Load starts the coroutine of the
 * AssetBundleVersion component for FileName. That component answers by SendMessage to
 * OnReceiveAssetBundleVersionLoadedNotify, which copies version, CRC and MD5 into Parameters. It
 * then hands those values, the URL and the exception handler types to a new WwwAssetBundleLoader.
 * Download progress goes into an AssetBundleProgress component added in Awake. Success is passed
 * on by a Unity message to this object, and failure up the parent chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AssetBundleVersion))]
public class AssetBundleLoader : MonoBehaviourCoroutine
{
	private AssetBundleProgress		mProgress;
	private	AssetBundleVersion		mVersion;
	public	AssetBundleLoaderParameters	Parameters = new AssetBundleLoaderParameters();
	
	private void Awake()
	{
		mProgress = gameObject.AddComponent<AssetBundleProgress>();
		mVersion = GetComponent<AssetBundleVersion>();
	}
	
	private void OnDestroy()
	{
		Destroy(mVersion);
	}
	
	public void Load()
	{
		StartCoroutine(mVersion.Load(Parameters.FileName));
	}
	
	/// <summary>
	/// Reached by SendMessage from AssetBundleVersion.Load. When the file has no entry in the
	/// version table, info holds the defaults: version 1, CRC 0 and an empty MD5.
	/// </summary>
	private void OnReceiveAssetBundleVersionLoadedNotify(AssetBundleVersionInfo info)
	{
		Parameters.Version = info.Version;
		Parameters.Crc	   = info.CRC;
		Parameters.Md5	   = info.MD5;
		
		var loader = WwwAssetBundleLoader.CreateForAssetBundle();
		loader.OnLoadedFinish   += OnLoadedFinish;
		loader.OnProgressChanged+= OnProgressChanged;
		loader.OnLoadedError	+= OnLoadedError;
		
		loader.Setup.BaseUrl = Parameters.RealUrl;
		loader.Setup.Version = Parameters.Version;
		loader.Setup.Crc	 = Parameters.Crc;

        foreach (var handler in Parameters.ExceptionHandlers)
        {
            loader.AddExceptionHandler(handler);
        }
       
		loader.Load();
	}
	
	private void OnProgressChanged(float progress)
	{
		mProgress.Value = progress;
	}
	
	private void OnLoadedError(WwwLoaderBase loader, Exception e)
	{
        // The Unity null check is true once this component has been destroyed, so a callback that
        // arrives afterwards is dropped instead of sending messages from a dead object.
        if (this == null) return; 

		SendMessageUpwards("OnReceiveAssetBundleLoadedErrorNotify");
	}
	
	private void OnLoadedFinish(AssetBundle bundle)
	{
        if (this == null) return;

		SendMessage("OnReceiveAssetBundleLoadedNotify", bundle);
	}
}

public class AssetBundleLoaderParameters
{
	public string	Url;
	public int		Version;
	public	uint	Crc;
	public	string	Md5;
    public List<Type> ExceptionHandlers = new List<Type>();

	/// <summary>
	/// Removes the asset bundle host from Url wherever it appears. For example, host + "ui.bundle"
	/// gives "ui.bundle", the key looked up in the version table.
	/// </summary>
	public string FileName	
	{
		get {return Url==null? null : Url.Replace(ServerDefine.AssetBundleHost,string.Empty);}
	}

	public string RealUrl
	{
		// Returns Url unchanged, including null.
		get { return Url == null ? null : Url; }
	}
}
