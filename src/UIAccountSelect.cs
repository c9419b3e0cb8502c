/*
 * Runs the account-select screen. It shows the player's money, loads the account's child list and
 * builds a UIChildList from it, then runs the first-login and daily login-reward flows. The
 * sibling flow components for add child, parent center and recharge are started from here, and
 * report back through OnReceiveRestartNotifty, which rebuilds the list. The player id comes from
 * the PlayerPrefs key "uid", and the login-day markers and the reward flag are PlayerPrefs keys
 * that end with that id.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

[RequireComponent(typeof(UIAccountSelectRightBottomButton))]
[RequireComponent(typeof(UIFlowAddChild))]
[RequireComponent(typeof(UIFlowParentCenter))]
[RequireComponent(typeof(PlayerMoney))]
[RequireComponent(typeof(UIFlowRecharge))]
public class UIAccountSelect : UIFlowChildLock
{
    public UILabel StartPoint;
    public UILabel uCoinPoint;

    public GameObject photoButton;

    private PlayerMoney money 
    {
        get { return GetComponent<PlayerMoney>(); }
    }

	void Awake()
	{
        // Placeholder text shows while a load runs and is replaced by the two values when it
        // finishes. Both handlers stay subscribed, so later reloads through MoneyReload update the
        // labels too.
        money.OnLoadedFinish += (startPoint, uCoin) => 
        {
            StartPoint.text = startPoint;
            uCoinPoint.text = uCoin;
        };

        money.OnStartedLoad += () =>
        {
            StartPoint.text = "载入中";
            uCoinPoint.text = "载入中";
        };

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			photoButton.SetActive(false);
		}
		
        Daemon<CommonData>.Instance.LoadTable();
	}

    void Start()
    {
        // With the parent lock setting "0", the back key goes straight to the quit path. Any other
        // value puts the confirm dialog behind a child-lock board.
        if (ParentSetting.Setup["clientparentlock"] == "0")
        {
            UIBackKey.Push(new Action(QuitApplication));
        }
        else
        {
            UIBackKey.Push(new Action(CheckLockAndQuit));
        }


        QueryChildList();

        var uiRoot = Instantiate(Resources.Load("UIRootBackground")) as GameObject;
        var uiBackground = uiRoot.GetComponentInChildren<UIBackground>();
        uiBackground.DefaultName = "AccountSelectBackground";
    }

    void ShowUIConfirmQuitApplication()
    {
        string content = Daemon<CommonData>.Instance.UIContent(200006);

        if (MediaLoaderStorage.IsHaveLoader())
        {
            content = Daemon<CommonData>.Instance.UIContent(200007);
            
        }

        Daemon<CUIManager>.Instance.UIDialog(transform, 
                                             content, 
                                             string.Empty, 
                                             string.Empty, 
                                             EnterQuitApplication);
    }

    void QuitApplication()
    {
        // GetComponents returns this class and every flow subclass on the object. So a back press
        // first closes whichever lock board is open, one board per press, before quitting is
        // offered.
        var components = GetComponents<UIFlowChildLock>();
                
        foreach (var component in components)
        {
            if (component.IsHasUIChildLock())
            {
                component.Close();
                return;
            }
        }


        
        ShowUIConfirmQuitApplication();
    }

    void CheckLockAndQuit()
    {
        var components = GetComponents<UIFlowChildLock>();
                
        foreach (var component in components)
        {
            if (component.IsHasUIChildLock())
            {
                component.Close();
                return;
            }
        }

        // No board is open, so a new lock board opens with ShowUIConfirmQuitApplication as its
        // callback name, which puts the quit dialog behind the lock.
        GenUILock("ShowUIConfirmQuitApplication");
    }

    void EnterQuitApplication()
    {
        ChildLock.Disable();

        if (ProductName.IsChinaMobile())
        {
            ChinaMobile.Exit();
        }
        else
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Called by name through SendMessage from the add-child and parent-center flows, and after
    /// registration. Every UIChildList under this object is destroyed, the corner buttons go back
    /// to hidden, and the list is queried again.
    /// </summary>
    void OnReceiveRestartNotifty()
    {
        var ChildLists = GetComponentsInChildren<UIChildList>();
        foreach (var childList in ChildLists)
        {
            Destroy(childList.gameObject);
        }

        GetComponent<UIAccountSelectRightBottomButton>().Initial();

        QueryChildList();
    }

    void EnterParentCenter()
    {
        GetComponent<UIFlowParentCenter>().Begin();
    }

    void EnterRecharge()
    {
        GetComponent<UIFlowRecharge>().Begin();
    }

    void EnterAddChild()
    {
        GetComponent<UIFlowAddChild>().Begin();
    }

    void EnterRegister()
    {
        GameObject gameObject = new GameObject("UIRegister");
        UIRegister component = gameObject.AddComponent<UIRegister>();
        component.OnAfterRegister += () =>
        {
            OnReceiveRestartNotifty();
        };
        
        component.Begin();
    }

    void OnChildListLoadedSuccess(string content)
    {
        // Unity's overloaded equality treats a destroyed component as null, so a response that
        // arrives after this screen is gone is ignored.
        if (this == null)
        {
            return;
        }
            
        var json = Json.Deserialize(content) as Dictionary<string, object>;

        var childList = json["childList"] as List<object>;

        GetComponent<UIAccountSelectRightBottomButton>().Refresh(childList.Count);

        var uiChildListGameObject = new GameObject("ChildList");
        var uiChildList = uiChildListGameObject.AddComponent<UIChildList>();

        uiChildList.Setups = childList;
        uiChildListGameObject.transform.parent = transform;
        uiChildListGameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
        uiChildListGameObject.transform.localPosition = new Vector3(0.0f,0.0f,-10);

        // The reward flows start only after the list arrives, so they run again on every rebuild.
        FlowFirstRegisterLogin();
    }

	void QueryChildList()
	{
        var uid = PlayerPrefs.GetString("uid");
		
		var loader = IWwwLoaderBase<WwwTextLoader, string>.Create();
		loader.Setup.BaseUrl = ServerDefine.QueryChildListUrl;
		loader.Setup.Post.Add("uid", uid);
		// With the memory cache on, a repeat query for this URL can be answered from the cache.
		// Flows that change the list remove this URL's entry before they ask for a restart.
		loader.Setup.IsUsedMemoryCache = true;
		loader.AddExceptionHandler<UIWwwLoaderManualRetry>();
		loader.AddLoading<UIWwwLoading>();
		loader.OnLoadedFinish += OnChildListLoadedSuccess;
		loader.Load();
	}

    void FlowFirstRegisterLogin()
    {
        // FirstBinding "1" marks a first login. The per-uid GetFirstLoginReward key is set before
        // the reward shows, so each uid sees the reward at most once.
        if (IsFirstLogin())
        {
            var key = "GetFirstLoginReward" + PlayerPrefs.GetString("uid");
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetString(key, "1");

                var hint = Daemon<CommonData>.Instance.UIContent(300005);
                var obj = Daemon<CUIManager>.Instance.UIStarPointReward(gameObject, hint);
                // The daily check waits until the star-point dialog closes and its star animation
                // finishes, so the two rewards never overlap.
                obj.OnClose += () =>
                {
                    var starAni = Instantiate(Resources.Load("AddStarAni")) as GameObject;
                    starAni.transform.parent = NGUITools.GetRoot(gameObject).transform;
                    starAni.transform.localPosition = Vector3.zero;
                    starAni.transform.localScale = Vector3.one;
                    var starAniSrc = starAni.GetComponent<AnimationStar>();
                    starAniSrc.OnFinish += () =>
                    {
                        CheckLoginDays();
                    };
                    starAniSrc.AddStarAni(36, false);
                };
            }
            else
            {
                CheckLoginDays();
            }
        }
        else
        {
            CheckLoginDays();
        }
    }

    void MoneyReload()
    {
        money.Reload();
    }
    
    void CheckLoginDays()
    {
        var currentMemberId = PlayerPrefs.GetString("uid");

        // Example: local DayOfYear 45, with stored ServerDay and LastLoginDay both "45", means
        // today's record was already sent. The server call is skipped and only money reloads.
        // Without the ServerTime key, or on any mismatch, the login record is posted.
        if(PlayerPrefs.HasKey("ServerTime"))
        {
            var serverDayKey = "ServerDay" + currentMemberId;
            var lastLoginDayKey = "LastLoginDay"+ currentMemberId;

            var serverDay = PlayerPrefs.GetString(serverDayKey);
            var currentDay = DateTime.Now.DayOfYear.ToString();
            var lastLoginDay =  PlayerPrefs.GetString(lastLoginDayKey);

			if(serverDay == currentDay && serverDay == lastLoginDay && currentDay == lastLoginDay)
			{
                ShowLoginReward(string.Empty);
                return;
			}
        }


		var p = new Dictionary<string, string>();
		p.Add("MemberID", currentMemberId);

		var jsonString = Json.Serialize(p);
		
		var loader = IWwwLoaderBase<WwwTextLoader, string>.Create();
		loader.Setup.BaseUrl = ServerDefine.GameServerHost + "lobby/UpdateLoginRecord";
		loader.Setup.Post.Add("params", jsonString);
		loader.AddExceptionHandler<UIWwwLoaderManualRetry>();
		// The raw response goes to ShowLoginReward, which reads ReturnDay and ServerDay from it as
		// a JSON object.
		loader.OnLoadedFinish += ShowLoginReward;
		loader.AddLoading<UIWwwLoading>();
		
		loader.Load();
    }

    bool IsFirstLogin()
    {
        return PlayerPrefs.GetString("FirstBinding", "0") == "1";
    }

    void ShowLoginReward(string result)
    {
		if(this == null)
		{
			return;
		}
		
        // An empty string is the local same-day signal from CheckLoginDays, not a server reply.
        if(result == string.Empty) 
        {
            MoneyReload();
            return;
        }

        var json = Json.Deserialize(result) as Dictionary<string, object>;
        var days = Convert.ToInt32(json["ReturnDay"]);

        var rewardObject = Daemon<CUITool>.Instance.OpenWindow("AssetBundle/Prefab/UILoginReward",
                                                               gameObject, 
                                                               CUITool.WindowType.WT_WINODW, 
                                                               Vector2.zero,
                                                               Vector3.one);

        // If the window can't be opened, the day keys stay unwritten, so the next check contacts
        // the server again.
        if (rewardObject == null) { return; }

        var reward = rewardObject.GetComponent<UILoginReward>();

        // Money reloads only when the reward window closes, after its star animation starts.
        reward.OnClose += () =>
        {
            GameObject starAni = Instantiate(Resources.Load("AddStarAni")) as GameObject;
            starAni.transform.parent = NGUITools.GetRoot(gameObject).transform;
            starAni.transform.localPosition = Vector3.zero;
            starAni.transform.localScale = Vector3.one;
            starAni.GetComponent<AnimationStar>().AddStarAni(36, true);
            MoneyReload();
        };

        reward.Prepare(days);

        var serverDay = json["ServerDay"].ToString();
        var currentMemberId = PlayerPrefs.GetString("uid");
        var dbKey = "ServerDay" + currentMemberId;
        var dbKey2 = "LastLoginDay"+ currentMemberId;

        // Both keys get the server's day, so they match afterward. The next check skips the server
        // only if that value equals the local DayOfYear string.
        PlayerPrefs.SetString(dbKey, serverDay);
        PlayerPrefs.SetString(dbKey2, serverDay);
    }
}
