// Stand-in for NGUI's UIScrollBar: written from its callers in src/; it only keeps the scroll
// position.
using System;
using UnityEngine;

/// <summary>
/// A scroll bar; its value is the scroll position from 0 (top) to 1 (bottom).
/// </summary>
public class UIScrollBar : MonoBehaviour
{
    private float mValue;

    /// <summary>
    /// The scroll position, kept between 0 and 1.
    /// </summary>
    public float scrollValue
    {
        get { return mValue; }
        set { mValue = Math.Clamp(value, 0f, 1f); }
    }
}
