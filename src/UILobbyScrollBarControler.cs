/*
 * Fades a "back to top" button in when the scroll bar passes 0.1 and out when it returns to 0.1 or
 * below. A tweening flag blocks new fades until the current one reports finished. The button is
 * activated before fading in and deactivated only when fading out ends.
 */
using UnityEngine;

public class UILobbyScrollBarControler : MonoBehaviour
{
	public GameObject TopButton;
	public UIScrollBar ScrollBar;
	public TweenAlpha BtnTweenAlpha;

	private bool tweening = false;

	void Start()
	{
	}

	void Update()
	{
		// Checks wait while a fade runs, so a value that crosses 0.1 mid-fade is handled on the
		// first frame after the fade finishes.
		if (ScrollBar.scrollValue > 0.1f && !tweening)
		{
			if (!TopButton.activeSelf)
			{
				ShowTopButton();
			}
		}
		else if (ScrollBar.scrollValue <= 0.1f && !tweening)
		{
			if (TopButton.activeSelf)
			{
				HideTopButton();
			}
		}
	}

	private void ShowTopButton()
	{
		tweening = true;
		BtnTweenAlpha.onFinished = a =>
		{
			tweening = false;
		};
		BtnTweenAlpha.from = 0;
		BtnTweenAlpha.to = 1;
		BtnTweenAlpha.Reset();
		BtnTweenAlpha.Play(true);
		TopButton.SetActive(true);
	}

	private void HideTopButton()
	{
		tweening = true;
		BtnTweenAlpha.onFinished = a =>
		{
			TopButton.SetActive(false);
			tweening = false;
		};
		BtnTweenAlpha.from = 1;
		BtnTweenAlpha.to = 0;
		BtnTweenAlpha.Reset();
		BtnTweenAlpha.Play(true);
	}

	public void OnTopBtnClick()
	{
		// Scrolls back to the top (value 0) over 0.2 seconds.
		TweenScrollValue.Begin(ScrollBar.gameObject, 0.2f, 0);
	}
}
