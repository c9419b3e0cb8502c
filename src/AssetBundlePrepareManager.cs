/*
 * Tracks each resource as a child GameObject whose stage is shown by the manager component it
 * carries: prepare, then executing, then done. AssetBundleManager adds children with AddResource,
 * and Load starts every child still in the prepare stage. When a child reports
 * OnReceiveFinishLoadedNotify, the manager moves it to done. If no executing child remains, it
 * raises OnFinishLoaded. Clear destroys only children in the done stage, and Progress averages the
 * AssetBundleProgress values found under the manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundlePrepareManager : MonoBehaviour
{
	public void Load()
	{
		var resource = GetComponent<AssetBundleResourceBase>();
		resource.Load();
		
		gameObject.AddComponent<AssetBundleExecutingManager>();
		// DestroyImmediate drops the prepare marker at once, so a later call to
		// AssetBundleManager.Load does not start this resource a second time.
		DestroyImmediate(this);
	}
}

public class AssetBundleExecutingManager : MonoBehaviour
{
	public void Done()
	{
		gameObject.AddComponent<AssetBundleDoneManager>();
		Destroy(GetComponent<AssetBundleResourceBase>());
		
		// Removed immediately so the executing count taken right after in
		// OnReceiveFinishLoadedNotify no longer includes this child.
		DestroyImmediate(this);
	}
}

public class AssetBundleDoneManager : MonoBehaviour
{
	public void Leave()
	{
		Destroy(gameObject);
	}
}

public class AssetBundleManager : MonoBehaviourCoroutine
{
	public event Action<string,UnityEngine.Object>	OnResourceLoaded;
	public event Action								OnFinishLoaded;
	
	public GameObject AddResource(AssetBundleResourceParameters param)
	{
		if(param.LoadParam.Url.StartsWith("Resource://"))
		{
			return AddResource<AssetBundleBuildInResource>(param);
		}
		else
		{
			return AddResource<AssetBundleResource>(param);
		}
	}

	public GameObject AddResource<T>(AssetBundleResourceParameters param) where T : AssetBundleResourceBase
	{
		var resource = new GameObject(param.LoadParam.FileName);
		resource.transform.parent = transform;
		resource.AddComponent<AssetBundlePrepareManager>();
		
		var downloader = resource.AddComponent<T>();
		downloader.LoaderParamters	= param.LoadParam;
		downloader.Requires			= param.Requires;
		downloader.IsAutoLoad		= param.IsAutoLoad;

		return resource;
	}
	
	public void Clear()
	{
		var doneManagers = GetComponentsInChildren<AssetBundleDoneManager>();
		foreach(var doneManager in doneManagers)
		{
			doneManager.Leave();
		}
	}
	
	public float Progress()
	{
		var sum = 0f;
		var progressItems = GetComponentsInChildren<AssetBundleProgress>();
		// An empty set returns 0 rather than dividing by zero. With two items at 0.5 and 1.0 the
		// result is 0.75.
		if(progressItems.Length == 0) return 0;
		
		foreach(var progressItem in progressItems)
		{
			sum += progressItem.Value;
		}
		return (sum / progressItems.LongLength);
	}

	public void Load()
	{
		var prepareManagers = GetComponentsInChildren<AssetBundlePrepareManager>();
		foreach(var prepareManager in prepareManagers)
		{
			prepareManager.Load();
		}
	}
	
	private void OnReceiveResourceLoadedNotify(KeyValuePair<string,UnityEngine.Object> resource)
	{
		if(OnResourceLoaded != null) OnResourceLoaded(resource.Key, resource.Value);
	}
	
	private void OnReceiveFinishLoadedNotify(AssetBundleResourceBase resource)
	{		
		resource.GetComponent<AssetBundleExecutingManager>().Done();

		var excutingManagers = GetComponentsInChildren<AssetBundleExecutingManager>();
		// The reporting child lost its executing marker just above, so a count of zero means no
		// started resource is still running.
		if(excutingManagers.Length == 0 && OnFinishLoaded != null)
		{
			OnFinishLoaded();
		}
	}
}

public class AssetBundleProgress : MonoBehaviour
{
	public float Value;
}
