/*
 * Base class for actions that run when a lobby item icon is clicked.
 */
using UnityEngine;

public class UILobbyMenuItemClickHandler : MonoBehaviour
{
	protected UINewTag uiNewTag
	{
		get
		{
			return GetComponent<UINewTag>();
		}
	}

	public virtual void OnItemClick()
	{
	}
}
