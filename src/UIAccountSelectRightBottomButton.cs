/*
 * Shows or hides the register and add-child corner buttons by setting the alpha of each one's
 * UIPanel, found across the whole scene by marker type. Initial hides both, and Refresh is called
 * with the child count once the list loads.
 */
using UnityEngine;

public class UIAccountSelectRightBottomButton : MonoBehaviour
{
	void Start () 
    {
        Initial();
	}

	public void Initial ()
	{
        foreach(var uiObject in FindObjectsOfType<UIRegisterButton>())
        {
            var panel = uiObject.gameObject.GetComponent<UIPanel>();
            panel.alpha = 0.0f;
        }

        foreach(var uiObject in FindObjectsOfType<UIAddChildButton>())
        {
            var panel = uiObject.gameObject.GetComponent<UIPanel>();
            panel.alpha = 0.0f;
        }
	}

    public void Refresh(int childCount)
    {
        // Any IsInTrial value other than "0" takes the trial branch: register shown, add-child
        // hidden. This includes the empty default for a missing key.
        if(PlayerPrefs.GetString("IsInTrial") == "0")
        {
            foreach(var uiObject in FindObjectsOfType<UIRegisterButton>())
            {
                var panel = uiObject.gameObject.GetComponent<UIPanel>();
                panel.alpha = 0.0f;
            }
            
            // Example: 2 children shows add-child, and 3 or more hides it, which matches the three
            // entries UIChildList builds.
            if(childCount < 3)
            {
                foreach(var uiObject in FindObjectsOfType<UIAddChildButton>())
                {
                    var panel = uiObject.gameObject.GetComponent<UIPanel>();
                    panel.alpha = 1.0f;
                }
            }
            else
            {
                foreach(var uiObject in FindObjectsOfType<UIAddChildButton>())
                {
                    var panel = uiObject.gameObject.GetComponent<UIPanel>();
                    panel.alpha = 0.0f;
                }
            }
        }
        else
        {
            foreach(var uiObject in FindObjectsOfType<UIRegisterButton>())
            {
                var panel = uiObject.gameObject.GetComponent<UIPanel>();
                panel.alpha = 1.0f;
            }
            
            foreach(var uiObject in FindObjectsOfType<UIAddChildButton>())
            {
                var panel = uiObject.gameObject.GetComponent<UIPanel>();
                panel.alpha = 0.0f;
            }
        }
    }
}
