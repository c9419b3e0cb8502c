/*
 * Prepare shows Taken when Day is at most NowDay, so set both first.
 */
using UnityEngine;

/// <summary>
/// 登录奖励礼盒：Day不超过NowDay时标为已领取
/// </summary>
public class UILoginRewardGiftBox : MonoBehaviour
{
    public int Day;
    public int NowDay;
    public GameObject Taken;

    public void Prepare()
    {
        Taken.SetActive(Day <= NowDay);
    }
}
