// Stand-in for NGUI's TweenPosition: written from its callers in src/; moves the object's local
// position.
using UnityEngine;

/// <summary>
/// Moves localPosition from from to to.
/// </summary>
public class TweenPosition : UITweener
{
    /// <summary>
    /// Local position at the start.
    /// </summary>
    public Vector3 from;

    /// <summary>
    /// Local position at the end.
    /// </summary>
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localPosition = Vector3.Lerp(from, to, f);
    }
}
