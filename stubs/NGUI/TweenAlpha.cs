// Stand-in for NGUI's TweenAlpha: written from its callers in src/; fades the widget, or else the
// panel, on the object.
using UnityEngine;

/// <summary>
/// Changes the alpha of the object's UIWidget (or, with none, its UIPanel) from from to to.
/// </summary>
public class TweenAlpha : UITweener
{
    /// <summary>
    /// Alpha at the start.
    /// </summary>
    public float from = 1f;

    /// <summary>
    /// Alpha at the end.
    /// </summary>
    public float to = 1f;

    protected override void Sample(float f)
    {
        float value = Lerp(from, to, f);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = value;
            return;
        }
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.alpha = value;
        }
    }
}
