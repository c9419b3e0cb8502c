/*
 * Shows pages in a UniWebView on Android and iPhone only; on other platforms OpenUrl does nothing.
 * Each page message is sent to this object's components, as a call to the method named by the
 * message path, and a request to close the view destroys the object.
 */
using UnityEngine;

/// <summary>
/// 网页：安卓和iOS上用UniWebView打开，网页消息按路径发给本物体的组件，关闭时销毁本物体
/// </summary>
public class UIWebBrowser : MonoBehaviour
{
    private UniWebView mWebView;

    void Awake()
    {
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            return;
        }

        mWebView = gameObject.AddComponent<UniWebView>();
        mWebView.autoShowWhenLoadComplete = true;
        mWebView.OnReceivedMessage += (view, message) =>
        {
            SendMessage(message.path, message, SendMessageOptions.DontRequireReceiver);
        };
        mWebView.OnWebViewShouldClose += view =>
        {
            Destroy(gameObject);
            return true;
        };
    }

    public void OpenUrl(string url)
    {
        if (mWebView != null)
        {
            mWebView.Load(url);
        }
    }
}
