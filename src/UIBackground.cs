/*
 * On Start, sets the UITexture on this object to the Resources texture named DefaultName.
 */
using UnityEngine;

/// <summary>
/// 背景：显示名为DefaultName的贴图
/// </summary>
public class UIBackground : MonoBehaviour
{
    public string DefaultName;

    void Start()
    {
        GetComponent<UITexture>().mainTexture = Resources.Load(DefaultName) as Texture;
    }
}
