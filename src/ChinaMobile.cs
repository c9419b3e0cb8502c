/*
 * Reads ChinaMobileSdk.txt from streaming assets on first use of Sdk and caches the text. Its
 * second character selects channel mode ("9") or common mode ("1"). The remaining methods forward
 * to CmBillingAndroid.Instance.
 */
using System;
using System.IO;
using UnityEngine;

public class ChinaMobile
{
	private static	string	_sdk = null;
	public static	string Sdk
	{
		get {return _sdk == null ? (_sdk = LoadFile()) : _sdk;}
	}

	public static	string SdkHuman
	{
		get {return IsChannel() ? "Channel" : "Common";}
	}
	
	public static bool IsChannel()
	{
		// Sdk must have at least two characters. For example, "19" makes IsChannel true.
		return Sdk.Substring(1,1) == "9";
	}
	
	public static bool IsCommon()
	{
		return Sdk.Substring(1,1) == "1";
	}

	public static void Initial(string gameObject, string runtimeScriptMethod)
	{
		CmBillingAndroid.Instance.InitializeApp(null, null, null, null, gameObject, runtimeScriptMethod);
	}
	
	public static void Initial()
	{
		CmBillingAndroid.Instance.InitializeApp();
	}
	
	public static void Exit()
	{
		CmBillingAndroid.Instance.Exit();
	}

	private static string LoadFile()
	{
		var path = Path.Combine(Application.streamingAssetsPath, "ChinaMobileSdk.txt");
		
		// A path with a URL scheme cannot be read through File, so WWW is used instead. The empty
		// loop blocks until the request is done.
		if(path.Contains("://"))
		{
			var iter = new WWW(path);
			while(!iter.isDone) {}
			return iter.text;
		}
		else
		{
			return File.ReadAllText(path);
		}
	}
}
