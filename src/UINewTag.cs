using UnityEngine;

/// <summary>
/// 新项目的标记
/// </summary>
public class UINewTag : MonoBehaviour
{
}
