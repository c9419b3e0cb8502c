/*
 * Builds one entry per child from the server's child list, up to three, and lays them out in a
 * UIGrid. The grid uses one column in portrait and three per row in landscape. Each entry's
 * buttons carry the child's data in a ChildProperty and call back by name into EnterLobby, or into
 * ModifyDefaultChild for state "C". Layout runs through the Reposition coroutine whenever entries
 * are built or the orientation changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
[RequireComponent(typeof(UICenterChildren))]
public class UIChildList : MonoBehaviour 
{
    private UIGrid mGrid;
    private UICenterChildren mCenter;
     
    /// <summary>
    /// Filled by UIAccountSelect right after the component is added, before Start runs. Each item
    /// is read as a dictionary parsed from JSON.
    /// </summary>
    public List<object> Setups = new List<object>();

	void Awake()
	{
        mGrid = GetComponent<UIGrid>();
        mCenter = GetComponent<UICenterChildren>();
	}

    void Start()
    {
        int index = 0;
        foreach (var setup in Setups)
        {
            // Indexes 0, 1 and 2 are built, so with five entries the last two are skipped.
            if(index > 2)
            {
                break;
            }
            
            var item = setup as Dictionary<string, object>;

            GenChildObject(item);
            ++index;
        }

        StartCoroutine(Reposition());
	}

    void Update()
    {
        if(ScreenOrientationController.IsInPortrait())
        {
            // Compared first, so the layout and its repositioning change only when the orientation
            // flips, not every frame.
            if(mGrid.maxPerLine != 1)
            {
                mGrid.maxPerLine = 1;
                mGrid.cellWidth = 250;
                mGrid.cellHeight = 250;  
                
                StartCoroutine(Reposition());
            }
        }
        else if(ScreenOrientationController.IsInLandscape())
        {
            if(mGrid.maxPerLine != 3)
            {
                mGrid.maxPerLine = 3;
                mGrid.cellWidth = 220;
                mGrid.cellHeight = 200;
                
                StartCoroutine(Reposition());
            }
        }
    }

    IEnumerator Reposition()
    {
        // Each step waits a frame. The grid lays out the new entries first, and centering then
        // measures the bounds after they have moved.
        yield return null;
        mGrid.repositionNow = true;
        yield return null;
        mCenter.repositionNow = true;
    }

    void GenChildObject(Dictionary<string, object> param)
    {
        var photo = param["photo"].ToString();
        var sex = "M";
        // A null sex defaults to "M" and a null state to empty, which later pick the boy photo and
        // the EnterLobby callback.
        if(param["sex"] != null)
        {
            sex = param["sex"].ToString();
        }
        var state = string.Empty;
        if(param["state"] != null)
        {
            state = param["state"].ToString();
        }
        var nickname = param["nickname"].ToString();
        var id = param["id"].ToString();

        var childObject = Instantiate(Resources.Load("AssetBundle/Prefab/Child")) as GameObject;
        childObject.transform.parent = transform;
        childObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        childObject.transform.localPosition = new Vector3(0.0f, 0.0f, -10);

        var labels = childObject.GetComponentsInChildren<UILabel>();
        foreach(var label in labels)
        {
            // Every label in the entry gets the same text, and the nickname "Default" gets a fixed
            // placeholder instead.
            if(nickname == "Default")
            {
                label.text = "修改小孩";
            }
            else
            {
                label.text = nickname;
            }
        }

        var uiButtonMessages = childObject.GetComponentsInChildren<UIButtonMessage>();
        foreach(var buttonMessage in uiButtonMessages)
        {
            var property = buttonMessage.gameObject.AddComponent<ChildProperty>();
            property.Id = id;
            property.PhotoUrl = photo;
            property.Nickname = nickname;
            property.Sex = sex;

            buttonMessage.target = gameObject;
            if(state == "C")
            {
                buttonMessage.functionName = "ModifyDefaultChild";
                
                // The stored list is comma-separated and starts from "0" when absent. Example:
                // "0,12" with id 15 becomes "0,12,15", and an id already present leaves the list
                // unchanged.
                var newChildList = new List<string>(PlayerPrefs.GetString("FirstEnterLobbyChildList", "0").Split(",".ToCharArray()));
                
                if(!newChildList.Contains(property.Id))
                {
                    newChildList.Add(property.Id);

                    PlayerPrefs.SetString("FirstEnterLobbyChildList", string.Join(",", newChildList.ToArray()));
                }
                
                Debug.Log(PlayerPrefs.GetString("FirstEnterLobbyChildList", string.Empty));
            }
            else
            {
                buttonMessage.functionName = "EnterLobby";
            }
        }

        var childPhoto = childObject.AddComponent<UIChildPhoto>();
        childPhoto.Sex = sex;
        childPhoto.Url = photo;

    }

    public void EnterLobby(GameObject sender)
    {
        var childProperty = sender.GetComponent<ChildProperty>();

        // The chosen child's details are stored under fixed PlayerPrefs keys before the lobby menu
        // storage is cleared and the scene switches.
        PlayerPrefs.SetString("cid", childProperty.Id);
        PlayerPrefs.SetString("ChildNickname", childProperty.Nickname);
		PlayerPrefs.SetString("ChildSex", childProperty.Sex);
        PlayerPrefs.SetString("ChildPhotoUrl", childProperty.PhotoUrl);

        LobbyMenuItemStorage.Clear();
        Teleportation.Goto("Lobby");
    }

    public void ModifyDefaultChild(GameObject sender)
    {
        var childProperty = sender.GetComponent<ChildProperty>();

        var uiModifyDefaultChild = new GameObject("UIModifyDefaultChild");
        var uiModifyDefaultChildScript = uiModifyDefaultChild.AddComponent<UIModifyDefaultChild>();
        uiModifyDefaultChildScript.Cid = childProperty.Id;
    }
}
