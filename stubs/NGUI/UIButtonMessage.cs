// Stand-in for NGUI's UIButtonMessage: written from its callers in src/; on a click it sends a
// named message to a target object.
using UnityEngine;

/// <summary>
/// On a click, sends functionName to target (its own object when none), with the clicked object
/// as the argument.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    /// <summary>
    /// The object the message goes to; null means this object.
    /// </summary>
    public GameObject target;

    /// <summary>
    /// The method called on the target.
    /// </summary>
    public string functionName;

    void OnClick()
    {
        // A disabled button sends nothing, though the click still reaches it.
        if (!enabled || string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
