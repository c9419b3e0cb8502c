// Stand-in for NGUI's TweenScale: written from its callers in src/; scales the object.
using UnityEngine;

/// <summary>
/// Changes localScale from from to to.
/// </summary>
public class TweenScale : UITweener
{
    /// <summary>
    /// Local scale at the start.
    /// </summary>
    public Vector3 from = Vector3.one;

    /// <summary>
    /// Local scale at the end.
    /// </summary>
    public Vector3 to = Vector3.one;

    protected override void Sample(float f)
    {
        transform.localScale = Vector3.Lerp(from, to, f);
    }

    /// <summary>
    /// Scales go from its current scale to scale over duration seconds, reusing its TweenScale.
    /// </summary>
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}
