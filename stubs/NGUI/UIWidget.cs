// Stand-in for NGUI's UIWidget: written from its callers in src/; the base of UILabel, UISprite
// and UITexture. Nothing is drawn; the values are only kept.
using UnityEngine;

/// <summary>
/// Base of every drawn element; keeps its alpha.
/// </summary>
public class UIWidget : MonoBehaviour
{
    /// <summary>
    /// Opacity, 0 (hidden) to 1 (opaque).
    /// </summary>
    public float alpha = 1f;
}
