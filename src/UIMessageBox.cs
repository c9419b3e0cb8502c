/*
 * Assembles a message box at runtime. AddButton and AddContent each attach a part component to a
 * new empty child under Buttons or Contents. Show then activates the box, makes every text content
 * and then every button under it load and fill its prefab, and scales Window by setup.Scale. Parts
 * must be added before Show, since only parts present at that moment are built.
 */
using System;
using UnityEngine;

/// <summary>
/// 信息框设置
/// </summary>
public class UIMessageBoxSetup
{
    /// <summary>
    /// 缩放
    /// </summary>
    public float Scale = 1.0f;
}

/// <summary>
/// 信息框：Show时按各部件的ResourcePath生成按钮和内容
/// </summary>
public class UIMessageBox : MonoBehaviour
{
    public GameObject Window;
    public GameObject Contents;
    public GameObject Buttons;

    public UIMessageBoxSetup setup = new UIMessageBoxSetup();

    /// <summary>
    /// 关闭事件
    /// </summary>
    public event Action OnCloseClick;

    public T AddButton<T>() where T : UIMessageBoxButton
    {
        return AddPart<T>(Buttons);
    }

    public T AddContent<T>() where T : Component
    {
        return AddPart<T>(Contents);
    }

    T AddPart<T>(GameObject parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);

        foreach (UIMessageBoxTextContent content in GetComponentsInChildren<UIMessageBoxTextContent>(true))
        {
            content.Build();
        }

        foreach (UIMessageBoxButton button in GetComponentsInChildren<UIMessageBoxButton>(true))
        {
            button.Build();
        }

        // With Scale 1, Window keeps unit scale; 0.8 shrinks it to 80 percent on every axis.
        Window.transform.localScale = Vector3.one * setup.Scale;
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    void OnReceiveCloseClichNotify()
    {
        if (OnCloseClick != null)
        {
            OnCloseClick();
        }

        Destroy(gameObject);
    }
}
