/*
 * Base component shared by the lobby's item menus. It owns the grid, the loading and banner
 * objects, the new-purchase lists and the IsNeedAppend and IsSetItemComplete flags that UILobby
 * reads. SetItem fetches fresh data only when IsNeedAppend is set. The fetch keeps
 * IsSetItemComplete false until the reply has been passed to the subclass's fnCallBack. The base
 * also pads the grid with placeholder items to fill whole rows, clears items and tracks presses
 * for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using WebService;

public class UILobbyMenu : MonoBehaviour
{
    public UILobby Lobby;
    protected GameObject ItemPrefab;
    public UIGrid list;

    public GameObject Banner;
    public GameObject Loading;

    protected string PrefabName = string.Empty;

    public List<GameObject> ClassroomItemList = new List<GameObject>();
    public List<GameObject> NewBuySongItemList = new List<GameObject>();
    public List<GameObject> NewBuyStoryItemList = new List<GameObject>();
    public List<GameObject> AppItemList = new List<GameObject>();

    public List<string> NewBuySongList = new List<string>();
    public List<string> NewBuyStoryList = new List<string>();

    public bool ShowBanner = true;
    public bool IsNeedAppend = false;
    public bool IsSetItemComplete = false;

    protected void Awake()
    {
        // PrefabName must be set by the subclass before this protected Awake runs, otherwise the
        // empty name loads from the folder path itself.
        ItemPrefab = (GameObject)Resources.Load("AssetBundle/UIContentItem/" + PrefabName);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    CUIPurchaseBuyingMessageBox BuyingMessageBoxFromStore;

    /// <summary>
    /// Does nothing unless IsNeedAppend is set. ServiceName is initialised non-empty, so a flagged
    /// menu always sends the request. IsNeedAppend is cleared at once, so a second call before the
    /// reply does not send again.
    /// </summary>
    public void SetItem(CUIPurchaseBuyingMessageBox BuyingMessageBox)
    {
        if (IsNeedAppend)
        {
            if (ServiceName != string.Empty)
            {
                IsSetItemComplete = false;
                BuyingMessageBoxFromStore = BuyingMessageBox;
                // The request is sent with the connecting UI; the store's buying box passed in is
                // kept until the reply arrives.
                CWebService.RequestWithConnectUI(ServiceName, PostJson, false,
                                                 result => SetItemCallBack(result));
            }
            IsNeedAppend = false;
        }
    }

    private void SetItemCallBack(CWebServiceResult result)
    {
        if (Loading.activeSelf)
        {
            Loading.SetActive(false);
        }
        // The subclass handles the data before IsSetItemComplete flips, so UILobby.Update never
        // sees a half-filled menu as complete. The store's buying box is destroyed last.
        fnCallBack(result);
        IsSetItemComplete = true;
        BuyingMessageBoxFromStore.DestroyMessageBox();
    }

    /// <summary>
    /// Lets a subclass mark itself complete and hide Loading without going through SetItem.
    /// </summary>
    public void ItemCallBackComplete()
    {
        if (Loading.activeSelf)
        {
            Loading.SetActive(false);
        }
        IsSetItemComplete = true;
    }

    string ServiceName = "lobby/GetParentDisplayList";

    public string PostJson = string.Empty;

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so childCount stays fixed during the
    /// loop and every child from startIndex on is removed.
    /// </summary>
    public void ListItemClear(int startIndex)
    {
        for (int i = startIndex; i < list.transform.childCount; i++)
        {
            Destroy(list.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Removes only the placeholder items that AutoAddTempItem names "z_TempItem".
    /// </summary>
    public void CleanTempItem()
    {
        for (int i = 0; i < list.transform.childCount; i++)
        {
            if (list.transform.GetChild(i).name == "z_TempItem")
            {
                Destroy(list.transform.GetChild(i).gameObject);
            }
        }
    }


    public void GridRePosition()
    {
        list.Reposition();

    }

    public virtual void fnCallBack(CWebServiceResult result)
    {

    }

    public virtual void OnClick(GameObject button)
    {
        Debug.Log("ItemID is " + button.name);
    }

    private string _pressedItemID = string.Empty;

    /// <summary>
    /// Records the pressed item's name, resets the press timer and marks a press in progress.
    /// </summary>
    public virtual void OnPress(GameObject button)
    {
        _pressTime = 0;
        _pressedItemID = button.name;
        _isPress = true;
    }

    protected bool _isPress = false;
    protected float _pressTime = 0;

    /// <summary>
    /// Adds placeholder items until ItemCount is at least maxPerLine × DefaultRow and a whole
    /// multiple of maxPerLine. With maxPerLine 4 and DefaultRow 2, a count of 5 gets 3 placeholders
    /// and ends at 8, and 9 also gets 3 and ends at 12. maxPerLine must be positive, since 0 makes
    /// the modulo throw. ItemCount is passed by ref, so the caller sees the padded count.
    /// </summary>
    public void AutoAddTempItem(ref int ItemCount, int DefaultRow,
                                GameObject ItemPrefabm, UIGrid List)
    {
        if (List == null)
        {
            return;
        }

        // Old placeholders are removed first, so repeated calls do not stack them.
        CleanTempItem();
        while (ItemCount < List.maxPerLine * DefaultRow || ItemCount % List.maxPerLine != 0)
        {

            // Each placeholder is an instance of ItemPrefab with New hidden, Prepare shown and
            // button messages disabled, so it cannot be clicked. BG and LoadingCircle are hidden
            // only if they exist.
            GameObject Item = Instantiate(ItemPrefab) as GameObject;
            if (Item)
            {
                Item.name = "z_TempItem";
                Item.transform.parent = List.transform;
                Item.transform.localScale = Vector3.one;
                Item.transform.localPosition = Vector3.zero;
                Item.transform.FindChild("New").gameObject.SetActive(false);
                Item.transform.FindChild("Prepare").gameObject.SetActive(true);
                Item.GetComponent<UIButtonMessage>().enabled = false;
                Transform itemBG = Item.transform.FindChild("BG");
                Transform itemLoadingCircle = Item.transform.FindChild("LoadingCircle");
                if (itemBG)
                    itemBG.gameObject.SetActive(false);
                if (itemLoadingCircle)
                    itemLoadingCircle.gameObject.SetActive(false);
            }
            ItemCount++;
        }
    }

    /// <summary>
    /// Needs a "0_PlayAll" child in the grid with "BG" and "PlayAll" sprites, and fades both
    /// together.
    /// </summary>
    protected void SetPlayBtnAlpha(float Alpha)
    {
        Transform PlayBtn = list.transform.FindChild("0_PlayAll");
        UISprite BG = PlayBtn.FindChild("BG").gameObject.GetComponent<UISprite>();
        UISprite Text = PlayBtn.FindChild("PlayAll").gameObject.GetComponent<UISprite>();
        BG.alpha = Alpha;
        Text.alpha = Alpha;
    }

    /// <summary>
    /// True when any UIFileName under the grid reports the given item id.
    /// </summary>
    protected bool IsInChildren(string itemID)
    {
        foreach (var uiname in list.GetComponentsInChildren<UIFileName>())
        {
            if (uiname.ItemId() == itemID) { return true; }
        }
        return false;
    }
}
