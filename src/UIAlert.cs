/*
 * Instantiates pop-up prefabs from Resources and returns a component of the requested type from
 * the new object; loading screens are found by their type name under WWW/.
 */
using UnityEngine;

/// <summary>
/// 弹出的界面
/// </summary>
public class UIAlert
{
    /// <summary>
    /// 加载过渡界面（WWW/类型名）
    /// </summary>
    public static T AddUILoading<T>() where T : UIWwwLoading
    {
        // For example, T = UIWwwLoading loads WWW/UIWwwLoading.
        return Add<T>("WWW/" + typeof(T).Name);
    }

    /// <summary>
    /// 信息框
    /// </summary>
    public static UIMessageBox AddUIMessageBox(string path)
    {
        return Add<UIMessageBox>(path);
    }

    /// <summary>
    /// 提示
    /// </summary>
    public static UIWwwLoaderToast AddToast()
    {
        return Add<UIWwwLoaderToast>("WWW/UIWwwLoaderToast");
    }

    static T Add<T>(string path) where T : Component
    {
        GameObject go = Object.Instantiate(Resources.Load(path)) as GameObject;
        // The new instance stays at the scene root; callers move it under a parent, as CUIManager
        // does.
        return go.GetComponent<T>();
    }
}
