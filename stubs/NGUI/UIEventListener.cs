// Stand-in for NGUI's UIEventListener: written from its callers in src/; it hands the click and
// press messages of its object to delegates.
using UnityEngine;

/// <summary>
/// Turns the OnClick and OnPress messages of its object into delegate calls.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    /// <summary>
    /// Called with the object that got the event.
    /// </summary>
    public delegate void VoidDelegate(GameObject go);

    /// <summary>
    /// Called with the object that got the event and the event's state.
    /// </summary>
    public delegate void BoolDelegate(GameObject go, bool state);

    /// <summary>
    /// Called on a click.
    /// </summary>
    public VoidDelegate onClick;

    /// <summary>
    /// Called on a press (true) and a release (false).
    /// </summary>
    public BoolDelegate onPress;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    /// <summary>
    /// The listener of go, added when it has none.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
