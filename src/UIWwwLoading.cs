using UnityEngine;

/// <summary>
/// 加载过渡界面
/// </summary>
public class UIWwwLoading : MonoBehaviour
{
    public UILabel Label;

    /// <summary>
    /// 显示的文字
    /// </summary>
    public string Message
    {
        get { return Label.text; }
        set { Label.text = value; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏并移除
    /// </summary>
    public void Hide()
    {
        Destroy(gameObject);
    }
}
