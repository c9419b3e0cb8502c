/*
 * Loads every entry in Requires from Resources instead of from a bundle. Each loaded asset, and
 * then completion, is reported to parent objects through SendMessageUpwards, while a progress
 * component tracks the fraction done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 内置资源(Resource://)：所需资源从Resources加载
/// </summary>
public class AssetBundleBuildInResource : AssetBundleResourceBase
{
	private AssetBundleProgress mProgress;

	public override void Load()
	{
		mProgress = gameObject.AddComponent<AssetBundleProgress>();
		StartCoroutine(LoadAsync());
	}
	
	private IEnumerator LoadAsync()
	{
		// 等一帧：管理器在Load返回后才添加执行状态
		yield return null;

		var count = 0;
		foreach(KeyValuePair<string,Type> pair in Requires)
		{
			// If the path is not found, Resources.Load gives null, and that null asset is still
			// reported upward.
			var asset = Resources.Load(pair.Key,pair.Value);
			SendMessageUpwards("OnReceiveResourceLoadedNotify", new KeyValuePair<string, UnityEngine.Object>(pair.Key, asset));

			count ++;
			// Progress is items done over total: the 2nd of 4 assets gives 0.5, and the last gives
			// 1.
			mProgress.Value = (float)count / Requires.Count;
		}
		SendMessageUpwards("OnReceiveFinishLoadedNotify",this);
	}
}
