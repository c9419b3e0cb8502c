// Stand-in for NGUI's UITweener: written from its callers in src/; the base of TweenPosition,
// TweenAlpha, TweenScale and TweenScrollValue. A tween plays whenever it is enabled.
using System;
using UnityEngine;

/// <summary>
/// Moves a value from a start to an end over duration seconds of game time. It plays while
/// enabled; at the end it disables itself and calls onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// Called with the tween when it reaches its end.
    /// </summary>
    public delegate void OnFinished(UITweener tween);

    /// <summary>
    /// Called once each time the tween reaches its end.
    /// </summary>
    public OnFinished onFinished;

    /// <summary>
    /// Seconds from start to end.
    /// </summary>
    public float duration = 1f;

    /// <summary>
    /// How far it has played: 0 is the start value (from), 1 the end value (to).
    /// </summary>
    private float mFactor = 0f;

    /// <summary>
    /// 1 plays from towards to, -1 back.
    /// </summary>
    private float mDirection = 1f;

    void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor = Math.Clamp(mFactor + mDirection * step, 0f, 1f);
        Sample(mFactor);

        bool atEnd = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
        if (atEnd)
        {
            enabled = false;
            if (onFinished != null)
            {
                onFinished(this);
            }
        }
    }

    /// <summary>
    /// Goes back to the start of the current direction and applies that value.
    /// </summary>
    public void Reset()
    {
        mFactor = mDirection > 0f ? 0f : 1f;
        Sample(mFactor);
    }

    /// <summary>
    /// Plays on from where it is, towards to (forward) or back towards from.
    /// </summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>
    /// Applies the value at factor f (0 to 1) to the object.
    /// </summary>
    protected abstract void Sample(float f);

    /// <summary>
    /// The tween of type T on go (added when missing), set to play forward from its start over
    /// duration seconds, with no onFinished.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.mFactor = 0f;
        tween.mDirection = 1f;
        tween.onFinished = null;
        tween.enabled = true;
        return tween;
    }

    /// <summary>
    /// A float between a and b at f.
    /// </summary>
    protected static float Lerp(float a, float b, float f)
    {
        return a + (b - a) * f;
    }
}
