// Stand-in for NGUI's UIPanel: written from its callers in src/; it only keeps the alpha that
// the scripts set to show or hide everything under it.
using UnityEngine;

/// <summary>
/// Groups the widgets under it; its alpha applies to them all.
/// </summary>
public class UIPanel : MonoBehaviour
{
    /// <summary>
    /// Opacity of the whole panel, 0 (hidden) to 1 (opaque).
    /// </summary>
    public float alpha = 1f;
}
