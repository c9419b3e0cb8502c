// Stand-in for NGUI's UICheckbox: written from its callers in src/; a toggle (or, with a radio
// root, one of a group of tabs) that tells a receiver about each change of its state.
using UnityEngine;

/// <summary>
/// A checkbox. A change of state is sent as functionName(bool) to eventReceiver. With a
/// radioButtonRoot, checking it unchecks every other checkbox under that root (inactive ones too).
/// </summary>
public class UICheckbox : MonoBehaviour
{
    /// <summary>
    /// The state applied in Start.
    /// </summary>
    public bool startsChecked = true;

    /// <summary>
    /// Root of the radio group this checkbox belongs to; null for a plain checkbox.
    /// </summary>
    public Transform radioButtonRoot;

    /// <summary>
    /// The object told about each change.
    /// </summary>
    public GameObject eventReceiver;

    /// <summary>
    /// The method called on eventReceiver with the new state.
    /// </summary>
    public string functionName = "OnActivate";

    private bool mChecked;
    private bool mStarted;

    /// <summary>
    /// The current state. Before Start, setting it only changes the state Start applies.
    /// </summary>
    public bool isChecked
    {
        get { return mChecked; }
        set { Set(value); }
    }

    void Start()
    {
        // The start state counts as a change, so the receiver learns it, checked or not.
        mStarted = true;
        mChecked = !startsChecked;
        Set(startsChecked);
    }

    void OnClick()
    {
        if (!enabled)
        {
            return;
        }
        // A checked radio button stays checked; another one of its group unchecks it.
        if (mChecked && radioButtonRoot != null)
        {
            return;
        }
        isChecked = !mChecked;
    }

    private void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            return;
        }
        if (mChecked == state)
        {
            return;
        }

        if (state && radioButtonRoot != null)
        {
            foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
            {
                if (other != this && other.mChecked)
                {
                    other.Set(false);
                }
            }
        }

        mChecked = state;

        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
        {
            eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
        }
    }
}
