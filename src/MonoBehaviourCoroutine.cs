/*
 * Starts a routine through Coroutine<T>.Run on this behaviour; callers yield the returned object's
 * coroutine field and then read Value.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 可以启动带返回值协程的MonoBehaviour
/// </summary>
public class MonoBehaviourCoroutine : MonoBehaviour
{
    /// <summary>
    /// 启动带返回值的协程
    /// </summary>
    public Coroutine<T> StartCoroutine<T>(IEnumerator routine)
    {
        Coroutine<T> coroutine = new Coroutine<T>();
        coroutine.coroutine = StartCoroutine(coroutine.Run(routine));
        return coroutine;
    }
}
