/*
 * Runs the add-child flow behind the child lock. Trial accounts must register first, then the web
 * page is shown. When it finishes, the cached child list and photos are dropped and a restart is
 * requested.
 */
using UnityEngine;

public class UIFlowAddChild : UIFlowChildLock
{
    public void Begin()
    {
        GenUILock("OnReceiveAddChildValidChildLockNotify");
    }

    void OnReceiveAddChildValidChildLockNotify()
    {
        if (PlayerPrefs.GetString("IsInTrial") == "1")
        {
            GameObject uiInTrialMessageBoxObject = new GameObject("UIInTrialMessageBox");
            var uiInTrialMessageBox = uiInTrialMessageBoxObject.AddComponent<UIInTrialMessageBox>();
            uiInTrialMessageBox.OnRegisterSuccess += ShowUIAddChild;
            uiInTrialMessageBox.Show();
        }
        else
        {
            ShowUIAddChild();
        }
    }

    void ShowUIAddChild()
    {
        var obj = new GameObject("AddChild");
        var uiAddChild = obj.AddComponent<UIAddChild>();
        uiAddChild.OnFinish += () =>
        {
            WwwLoaderMemoryCache<string>.Remove(ServerDefine.QueryChildListUrl);
            WwwLoaderMemoryCache<Texture2D>.Clear();

            // SendMessage reaches every component on this GameObject, where UIAccountSelect
            // rebuilds the list.
            SendMessage("OnReceiveRestartNotifty");
        };
    }
}
