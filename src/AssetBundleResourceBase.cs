/*
 * Holds state shared by every resource component and the parameter bag that
 * AssetBundleManager.AddResource copies into it. This covers the loader parameters, the
 * name-to-type map of assets to load, and whether assets are loaded once the download completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AssetBundleResourceBase : MonoBehaviourCoroutine
{
	public AssetBundleLoaderParameters	LoaderParamters = new AssetBundleLoaderParameters();
	public Dictionary<string,Type>		Requires = new Dictionary<string, Type>();
	public bool							IsAutoLoad = true;
	public abstract void				Load();
}

public class AssetBundleResourceParameters
{
	public AssetBundleLoaderParameters	LoadParam = new AssetBundleLoaderParameters();
	public Dictionary<string,Type>		Requires = new Dictionary<string, Type>();
	public bool							IsAutoLoad = true;
}
