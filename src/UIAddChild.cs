/*
 * Shows the add-child web page in portrait while this object lives, and restores landscape-only
 * orientation when it is destroyed.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UIWebBrowser))]
public class UIAddChild : MonoBehaviour 
{
	public event Action OnFinish;
	
	private UIWebBrowser mWebView;
    void Awake()
	{
        mWebView = GetComponent<UIWebBrowser>();
	}

    void OnDestroy()
    {
        ScreenOrientationController.LandscapeAndOnlyLandscape();
    }

	void Start()
	{
        ScreenOrientationController.PortraitAndOnlyPortrait();
		mWebView.OpenUrl(ServerDefine.BuyChildUrl);
	}

    /// <summary>
    /// When the page's notification arrives, OnFinish fires first and then the object is destroyed,
    /// which restores landscape.
    /// </summary>
    void OnReceiveAddChildNotify(UniWebViewMessage message)
    {
        if(OnFinish != null) 
        {
            OnFinish();
        }
        Destroy(gameObject);
    }
}
