/*
 * Begin opens the registration page. When the page reports success, IsInTrial is saved as 0,
 * OnAfterRegister runs and the object is destroyed.
 */
using System;
using UnityEngine;

/// <summary>
/// 注册页：注册后结束体验，执行OnAfterRegister并关闭
/// </summary>
[RequireComponent(typeof(UIWebBrowser))]
public class UIRegister : MonoBehaviour
{
    public event Action OnAfterRegister;

    public void Begin()
    {
        GetComponent<UIWebBrowser>().OpenUrl(ServerDefine.RegisterUrl);
    }

    void OnReceiveRegisterNotify()
    {
        PlayerPrefs.SetString("IsInTrial", "0");

        if (OnAfterRegister != null)
        {
            OnAfterRegister();
        }

        Destroy(gameObject);
    }
}
