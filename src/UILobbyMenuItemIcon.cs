/*
 * Shows one lobby item's icon texture and tracks its loading state. Start asks
 * LobbyMenuItemIconLoader for the texture; OnReceiveLoadedFinishNotify and
 * OnReceiveLoadedErrorNotify deliver the result. Setting the icon to null shows the spinner and
 * disables the collider. A texture resizes the image to its pixel size and enables clicks. On a
 * load error the shared reload icon is shown. Clicking any reload icon retries every failed icon
 * in the scene. Otherwise a click is passed to each UILobbyMenuItemClickHandler on the object.
 */
using UnityEngine;

public class UILobbyMenuItemIcon : MonoBehaviour
{
	/// <summary>
	/// Loaded once for the whole class; failed icons are recognised by reference equality with this
	/// texture.
	/// </summary>
	private static Texture2D reloadIcon = Resources.Load("btn_icon_reload") as Texture2D;
	private UITexture _uiTexture;
	private Texture _icon;
	
	private Transform loadingCircle;
	private Transform background;

	public float Alpha = 1f;

	public string IconName = string.Empty;

	private UITexture uiTexture
	{
		get
		{
			if (_uiTexture == null)
			{
				_uiTexture = transform.FindChild("ImageTexture").GetComponent<UITexture>();
			}
			return _uiTexture;
		}
	}

	private Texture icon
	{
		get
		{
			return uiTexture.mainTexture;
		}
		set
		{
			uiTexture.mainTexture = value;
			if (value == null)
			{
				//換成載入中
				ShowLoading();
				uiTexture.alpha = 0f;
				GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				// The texture is sized to its pixel dimensions, for example 128 × 96 for a 128×96
				// image, keeping the existing z scale.
				uiTexture.transform.localScale = new Vector3(value.width, value.height, uiTexture.transform.localScale.z);
				uiTexture.alpha = Alpha;
				HideLoading();
				GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	void Awake()
	{
		loadingCircle = transform.FindChild("LoadingCircle");
		background = transform.FindChild("BG");
	}

	// Use this for initialization
	void Start()
	{
		LobbyMenuItemIconLoader.Load(this);
	}

	void ShowLoading()
	{
		if (loadingCircle != null)
		{
			loadingCircle.gameObject.SetActive(true);
		}
		if (background != null)
		{
			background.gameObject.SetActive(true);
		}
	}

	void HideLoading()
	{
		if (loadingCircle != null)
		{
			loadingCircle.gameObject.SetActive(false);
		}
		if (background != null)
		{
			background.gameObject.SetActive(false);
		}
	}

	void Reload()
	{
		// Clearing the icon first puts the item back into its loading state before the new
		// request.
		icon = null;
		LobbyMenuItemIconLoader.Load(this);
	}

	void OnClick()
	{
		if (IsReloadIcon())
		{
			var icons = FindObjectsOfType<UILobbyMenuItemIcon>();
			foreach (UILobbyMenuItemIcon i in icons)
			{
				if (i.IsReloadIcon())
				{
					i.Reload();
				}
			}
			return;
		}
		UILobbyMenuItemClickHandler[] components = GetComponents<UILobbyMenuItemClickHandler>();
		foreach (UILobbyMenuItemClickHandler component in components)
		{
			component.OnItemClick();
		}
	}

	void OnReceiveLoadedErrorNotify()
	{
		icon = reloadIcon;
	}

	void OnReceiveLoadedFinishNotify(Texture2D pic)
	{
		icon = pic;
	}

	/// <summary>
	/// Compares references, so the result is true only while the texture is the shared reload icon.
	/// </summary>
	public bool IsReloadIcon()
	{
		return uiTexture.mainTexture == reloadIcon;
	}
}
