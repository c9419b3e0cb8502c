// Stand-in for NGUI's UILabel: written from its callers in src/; it keeps the text, nothing is
// drawn.
using UnityEngine;

/// <summary>
/// A text element.
/// </summary>
public class UILabel : UIWidget
{
    /// <summary>
    /// The text shown.
    /// </summary>
    public string text = string.Empty;

    /// <summary>
    /// Whether the text is shown masked.
    /// </summary>
    public bool password;
}
