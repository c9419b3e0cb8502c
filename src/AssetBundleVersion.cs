/*
 * Supplies per-file version data from Version.xml on the asset bundle host. The table is static,
 * so the first Load on any instance starts the only download. Every other caller waits a frame at
 * a time until OnLoadedSuccess fills the table. Each caller then sends
 * OnReceiveAssetBundleVersionLoadedNotify to its own object, with the entry for its file or a
 * default one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public	class	AssetBundleVersion : MonoBehaviourCoroutine
{
	/// <summary>
	/// Stops a second caller from starting another download while the table is still null.
	/// </summary>
	private static	bool mIsLoading;
	private	static	Dictionary<string,AssetBundleVersionInfo>	mInfo = null;

	public IEnumerator Load(string filename)
	{
		if (mInfo == null)
		{
			if(mIsLoading == false)
			{
				mIsLoading = true;
				
				var url = ServerDefine.AssetBundleHost + "Version.xml";
				var loader = WwwTextLoader.Create();
				loader.Setup.BaseUrl = url;
				loader.AddLoading<UIWwwLoading>(Daemon<CommonData>.Instance.UIContent(400002));
				loader.AddExceptionHandler<UIWwwLoaderManualRetry>();
				loader.OnLoadedFinish += OnLoadedSuccess;
				loader.Load();
			}

			while(mInfo == null) yield return null;
		}

		if(mInfo.ContainsKey(filename))
		{
			SendMessage("OnReceiveAssetBundleVersionLoadedNotify",mInfo[filename]);
		}
		else
		{
			SendMessage("OnReceiveAssetBundleVersionLoadedNotify",new AssetBundleVersionInfo());
		}
	}

	private void OnLoadedSuccess(string content)
	{
		// Expects Version/Info elements, each with Version, MD5, CRC and FileName. Non-numeric
		// Version or CRC text makes Convert throw, and a repeated FileName makes Add throw.
		mInfo = new Dictionary<string, AssetBundleVersionInfo>();
		
		var xml = new XmlDocument();
		xml.LoadXml(content);
		var nodes = xml.SelectNodes("Version/Info");
		foreach(XmlNode node in nodes)
		{
			var version = Convert.ToInt32(node.SelectSingleNode("Version").InnerText);
			var md5	 = node.SelectSingleNode("MD5").InnerText;
			var crc	 = Convert.ToUInt32(node.SelectSingleNode("CRC").InnerText);

			var info	= new AssetBundleVersionInfo();
			info.Version= version;
			info.CRC	= crc;
			info.MD5	= md5;

			var fileName = node.SelectSingleNode("FileName").InnerText;
			mInfo.Add(fileName, info);
		}
		mIsLoading = false;
	}
}

public class AssetBundleVersionInfo
{
	public		  uint		CRC;
	public		  int		Version = 1;
	public		  string	MD5 = string.Empty;
}
