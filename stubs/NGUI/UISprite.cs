// Stand-in for NGUI's UISprite: written from its callers in src/; it keeps the sprite's name,
// nothing is drawn.
using UnityEngine;

/// <summary>
/// An element showing one sprite of an atlas, chosen by name.
/// </summary>
public class UISprite : UIWidget
{
    /// <summary>
    /// Name of the sprite shown.
    /// </summary>
    public string spriteName = string.Empty;
}
