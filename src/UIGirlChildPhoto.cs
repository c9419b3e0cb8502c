using UnityEngine;

/// <summary>
/// Marker UIChildPhoto uses to find the girl picture texture.
/// </summary>
public class UIGirlChildPhoto : MonoBehaviour
{
}
