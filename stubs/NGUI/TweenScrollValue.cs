// Stand-in for TweenScrollValue, listed among the NGUI replacements: written from its callers in
// src/; scrolls the UIScrollBar on the object.
using UnityEngine;

/// <summary>
/// Changes the scrollValue of the object's UIScrollBar from from to to.
/// </summary>
public class TweenScrollValue : UITweener
{
    /// <summary>
    /// Scroll value at the start.
    /// </summary>
    public float from;

    /// <summary>
    /// Scroll value at the end.
    /// </summary>
    public float to;

    protected override void Sample(float f)
    {
        UIScrollBar bar = GetComponent<UIScrollBar>();
        if (bar != null)
        {
            bar.scrollValue = Lerp(from, to, f);
        }
    }

    /// <summary>
    /// Scrolls the bar on go from where it is to value over duration seconds.
    /// </summary>
    public static TweenScrollValue Begin(GameObject go, float duration, float value)
    {
        TweenScrollValue tween = Begin<TweenScrollValue>(go, duration);
        UIScrollBar bar = go.GetComponent<UIScrollBar>();
        tween.from = bar != null ? bar.scrollValue : 0f;
        tween.to = value;
        return tween;
    }
}
