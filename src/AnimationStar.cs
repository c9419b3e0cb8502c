/*
 * Shows "+count" on a label, then after 1.5 seconds raises OnFinish and destroys its own game
 * object.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 加星动画：显示“+数量”，结束时执行OnFinish并移除
/// </summary>
public class AnimationStar : MonoBehaviour
{
    public UILabel Label;

    public event Action OnFinish;

    public void AddStarAni(int count, bool flag)
    {
        Label.text = "+" + count;
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        // OnFinish listeners run before Destroy, and Destroy removes the object at the end of the
        // frame.
        yield return new WaitForSeconds(1.5f);

        if (OnFinish != null)
        {
            OnFinish();
        }

        Destroy(gameObject);
    }
}
