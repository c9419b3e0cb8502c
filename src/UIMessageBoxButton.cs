/*
 * Build loads the prefab at ResourcePath, puts Text on its label and points its UIButtonMessage at
 * this object's OnReceiveClickNotify. A click therefore runs OnClick first, then destroys the
 * message box that holds the button.
 */
using System;
using UnityEngine;

/// <summary>
/// 信息框按钮：点击后执行OnClick并关闭信息框
/// </summary>
public class UIMessageBoxButton : MonoBehaviour
{
    public string ResourcePath = "WWW/UIMessageBoxButton";
    public string Text;

    public event Action OnClick;

    /// <summary>
    /// 生成按钮
    /// </summary>
    public void Build()
    {
        GameObject button = Instantiate(Resources.Load(ResourcePath)) as GameObject;
        button.transform.parent = transform;
        button.GetComponentInChildren<UILabel>().text = Text;

        UIButtonMessage message = button.GetComponent<UIButtonMessage>();
        message.target = gameObject;
        message.functionName = "OnReceiveClickNotify";
    }

    void OnReceiveClickNotify()
    {
        if (OnClick != null)
        {
            OnClick();
        }

        // Walks up from this object to the root, so any UIMessageBox ancestor is destroyed,
        // however deep the button sits beneath it.
        for (Transform parent = transform; parent != null; parent = parent.parent)
        {
            if (parent.GetComponent<UIMessageBox>() != null)
            {
                Destroy(parent.gameObject);
            }
        }
    }
}
