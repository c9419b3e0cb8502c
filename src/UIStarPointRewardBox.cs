/*
 * Close only raises OnClose; it neither hides nor destroys the box.
 */
using System;
using UnityEngine;

/// <summary>
/// 星星奖励框
/// </summary>
public class UIStarPointRewardBox : MonoBehaviour
{
    public event Action OnClose;

    public void Close()
    {
        if (OnClose != null)
        {
            OnClose();
        }
    }
}
