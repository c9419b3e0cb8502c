/*
 * Downloads one asset bundle through the required AssetBundleLoader and extracts assets from it.
 * When the bundle arrives, the coroutine waits a frame. It then merges the types listed in the
 * bundle's XML "Manifest" text asset into Requires. Each required asset is loaded by name and type
 * and sent up the hierarchy as a name–object pair. Finishing, a load error, and IsAutoLoad being
 * false all end with OnReceiveFinishLoadedNotify sent upward, so the manager can advance this
 * resource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

[RequireComponent(typeof(AssetBundleLoader))]
public class AssetBundleResource : AssetBundleResourceBase
{
	private AssetBundleLoader	mLoader;
	private AssetBundleProgress mProgress;
	
	private void Awake()
	{
        mLoader    = GetComponent<AssetBundleLoader>();		
	}
		
	private void OnDestroy()
	{
		Destroy(mLoader);
	}
	
	public override void Load()
	{
		// The progress component is only needed when IsAutoLoad is true, which is also the only
		// case in which the asset loop that writes it runs.
		if(IsAutoLoad){mProgress = gameObject.AddComponent<AssetBundleProgress>();}
		mLoader.Parameters = LoaderParamters;
		mLoader.Load();
	}
	
	private void LoadManifest(AssetBundle bundle)
	{
		if(!bundle.Contains("Manifest"))
			return;

		var assetText = bundle.Load("Manifest",typeof(TextAsset)) as TextAsset;
		var xml = new XmlDocument();
		xml.LoadXml(assetText.text);
		
		// Expects an AssetBundle root holding Manifest elements, each with name and type children.
		// A missing child throws, and an unknown type name throws with the name in the message.
		var nodes = xml.SelectNodes("AssetBundle/Manifest");
		foreach(XmlNode node in nodes)
		{
			var name	= node.SelectSingleNode("name").InnerText;
			var typeName = node.SelectSingleNode("type").InnerText;
			var type	= Type.GetType(typeName);
			if(type == null)
			{
				throw new Exception(string.Format("AssetBundle : Require Type Not Found : {0}",typeName));
			}
            Requires[name] = type;
		}
	}
	
	private void UnLoad(AssetBundle bundle)
	{
		// Unload(false) releases the bundle itself while keeping assets already loaded from it.
		bundle.Unload(false);
		SendMessageUpwards("OnReceiveFinishLoadedNotify",this);
	}
	
	private void OnReceiveAssetBundleLoadedErrorNotify()
	{
		SendMessageUpwards("OnReceiveFinishLoadedNotify",this);
	}
	
	private IEnumerator OnReceiveAssetBundleLoadedNotify(AssetBundle bundle)
	{
		yield return null;

		if(!IsAutoLoad)
		{
			UnLoad(bundle);
			yield break;
		}

		LoadManifest(bundle);

		var count = 0;
		foreach(KeyValuePair<string,System.Type> pair in Requires)
		{
			var asset = bundle.Load(pair.Key,pair.Value);
			SendMessageUpwards("OnReceiveResourceLoadedNotify", new KeyValuePair<string, UnityEngine.Object>(pair.Key, asset));
	
			count ++;
			mProgress.Value = (float)count / Requires.Count;
			
			// Yields a frame after the 2nd, 5th, 8th and later assets. With six assets it pauses
			// after the second and the fifth.
			if(count % 3 == 2)
				yield return null;
		}
		UnLoad(bundle);
	}
}
