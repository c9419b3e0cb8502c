/*
 * Message reads and writes Label's text; the object destroys itself when its TweenPosition
 * finishes.
 */
using UnityEngine;

/// <summary>
/// 提示，移动结束后移除
/// </summary>
public class UIWwwLoaderToast : MonoBehaviour
{
    public UILabel Label;

    public string Message
    {
        get { return Label.text; }
        set { Label.text = value; }
    }

    void Awake()
    {
        GetComponent<TweenPosition>().onFinished = tween => Destroy(gameObject);
    }
}
