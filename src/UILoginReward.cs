/*
 * Shows the login reward window. Prepare hands the current day count to every gift box inside it.
 * Closing shrinks the window over 0.3 seconds, then raises OnClose and destroys the object.
 */
using UnityEngine;
using System;

public class UILoginReward : MonoBehaviour
{
    public GameObject Window;
    public UILabel Title;
    public event Action OnClose;
    // Use this for initialization
    void Start()
    {
        Title.text = Daemon<CommonData>.Instance.UIContent(600001);
    }

    public void Prepare(int Days)
    {
        var Boxes = GetComponentsInChildren<UILoginRewardGiftBox>();
        foreach (UILoginRewardGiftBox item in Boxes)
        {
            item.NowDay = Days;
            item.Prepare();
        }
    }

    void OnXClick()
    {
        TweenScale.Begin(Window, 0.3f, new Vector3(0.001f, 0.001f, 0.001f));
        // The close event and destruction wait for the shrink tween to finish.
        Window.GetComponent<TweenScale>().onFinished = a =>
        {
            if (OnClose != null) { OnClose(); }
            Destroy(gameObject);
        };
    }
}
