/*
 * Build loads the prefab at ResourcePath, places it under this object and shows Text in the first
 * UILabel found there; UIMessageBox.Show calls it.
 */
using UnityEngine;

/// <summary>
/// 信息框文字内容
/// </summary>
public class UIMessageBoxTextContent : MonoBehaviour
{
    public string ResourcePath = "WWW/UIMessageBoxTextContent";
    public string Text;

    /// <summary>
    /// 生成内容
    /// </summary>
    public void Build()
    {
        GameObject content = Instantiate(Resources.Load(ResourcePath)) as GameObject;
        content.transform.parent = transform;
        content.GetComponentInChildren<UILabel>().text = Text;
    }
}
