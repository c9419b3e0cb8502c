/*
 * Runs the purchase flow for the store item in SelectedItem. Begin decides whether a child-lock
 * check comes first. For a package item, the flow then shows the package detail box before the
 * purchase confirmation box. The boxes report back by naming methods on this GameObject:
 * OnReceiveBuyingPackageNotify, then OnReceiveBuyingOKNotify. A confirmed purchase is passed up
 * the hierarchy, and OnReceiveBuyingFinishNotify tears the flow down.
 */
using UnityEngine;

public class UIFlowBuyingProduct : UIFlowChildLock
{
    public GameObject SelectedItem;

    /// <summary>
    /// 需要的星星數量
    /// </summary>
    public int StarPointNumber = 0;

    //購買訊息
    CUIPurchaseBuyingMessageBox messageBox;

    /// <summary>
    /// Looked up on SelectedItem on every access, so SelectedItem must hold an object with a
    /// StorelItemAttacher while the flow runs.
    /// </summary>
    StorelItemAttacher attacher
    {
        get
        {
            return SelectedItem.GetComponent<StorelItemAttacher>();
			}
		}

    /// <summary>
    /// Two cases go through GenUILock: a parent buy lock, or any U-coin price other than the string
    /// "0". Either way GenUILock receives the name of the next step. A free item with no buy lock,
    /// where UCoinPrice is "0", goes straight to the next step.
    /// </summary>
    public void Begin()
    {

        //判斷是否是特待生
        if (ParentSetting.IsBuyLock())
        {
            GenUILock("OnReceiveBuyingProductValidChildLockNotify");
            return;
        }

        if (attacher.UCoinPrice != "0")
        {
            GenUILock("OnReceiveBuyingProductValidChildLockNotify");
            return;
        }
        OnReceiveBuyingProductValidChildLockNotify();

    }



    /// <summary>
    /// 接收購買的産品有效的子鎖通知
    /// </summary>
    void OnReceiveBuyingProductValidChildLockNotify()
    {
        if (attacher.IsPackage)
        {
            // The detail box is attached under the NGUI root of this object, not under the item
            // itself.
            GameObject parent = NGUITools.GetRoot(gameObject);

            UIShopConfirmBoxParameter param = new UIShopConfirmBoxParameter();
            param.Attacher = attacher;
            param.Parent = parent;
            param.EventReceiver = gameObject;
            param.CallWhenResult = "OnReceiveBuyingPackageNotify";
            Daemon<CUIManager>.Instance.UIPackageDetailBox(param);
        }
        else
        {
            OnReceiveBuyingPackageNotify();
        }

    }

    //遊戲套餐(由兩樣以上的遊戲組合而成)
    void OnReceiveBuyingPackageNotify()
    {
        GameObject parent = NGUITools.GetRoot(gameObject);

        UIShopConfirmBoxParameter param = new UIShopConfirmBoxParameter();
        param.Attacher = attacher;
        param.Parent = parent;
        param.EventReceiver = gameObject;
        param.CallWhenResult = "OnReceiveBuyingOKNotify";
        // The returned box is kept so that OnReceiveBuyingFinishNotify can destroy it later.
        messageBox = Daemon<CUIManager>.Instance.UIShopConfirmBox(param);

    }

    //1購買2取消
    void OnReceiveBuyingOKNotify(ResultPacket resultOK)
    {
        //接收購買結果
        switch (resultOK.m_id)
        {
            // Only result id 1 passes the item upwards as UpdateItemListID; every other id,
            // including 2, does nothing here.
            case 1:
                this.SendMessageUpwards("UpdateItemListID", SelectedItem);
                break;
        }
    }

    /// <summary>
    /// Destroys the confirmation box if one is still open and forgets the selected item, so the
    /// next purchase starts clean.
    /// </summary>
    void OnReceiveBuyingFinishNotify()
    {
        if (messageBox != null)
        {
            messageBox.DestroyMessageBox();
            messageBox = null;
        }

        SelectedItem = null;
    }


}
