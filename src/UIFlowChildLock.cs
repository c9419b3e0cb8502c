/*
 * Base class for flows gated by a child-lock board. It keeps at most one board per component and
 * clears the reference when the board reports that it closed.
 */
using UnityEngine;

public class UIFlowChildLock :  MonoBehaviour
{
    GameObject mUIChildLock;

    protected void GenUILock(string fn)
    {
        // While a board is open, a second request is ignored, including its callback name.
        if (mUIChildLock == null)
        {
            mUIChildLock = Instantiate(Resources.Load("ChildLock/ChildLock")) as GameObject;

            ChildLockControl control = mUIChildLock.GetComponent<ChildLockControl>();
            control.GameObjectSendName = gameObject;
            control.OnClose += OnUIChildLockClose;
            control.FunctionName = fn;
        }
    }

    void OnUIChildLockClose()
    {
        mUIChildLock = null;
    }

    public bool IsHasUIChildLock()
    {
        return mUIChildLock != null;
    }

    public void Close()
    {
        if (IsHasUIChildLock())
        {
            mUIChildLock.GetComponent<ChildLockControl>().CloseBoard();
        }
    }
}
