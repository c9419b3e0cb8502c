/*
 * Wraps an iterator so Unity can run it while a result is captured. Run steps the inner routine
 * itself and forwards each yielded value to the scheduler until a value of type T appears; that
 * value becomes Value and ends the run. An exception from the inner routine is stored and rethrown
 * when Value is read, instead of escaping into the scheduler. Until the run ends, Value is
 * default(T).
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 带返回值的协程：第一个T类型的yield作为结果并结束，内部异常在读取Value时抛出。
/// </summary>
public class Coroutine<T>
{
    /// <summary>
    /// 可以被yield等待的协程
    /// </summary>
    public Coroutine coroutine;

    private T mValue;
    private System.Exception mException;

    /// <summary>
    /// 结果
    /// </summary>
    public T Value
    {
        get
        {
            if (mException != null)
            {
                throw mException;
            }

            return mValue;
        }
    }

    /// <summary>
    /// 运行协程
    /// </summary>
    public IEnumerator Run(IEnumerator routine)
    {
        while (true)
        {
            try
            {
                // Only MoveNext sits in the try, because C# allows no yield return inside a try
                // block that has a catch.
                if (!routine.MoveNext())
                {
                    yield break;
                }
            }
            catch (System.Exception e)
            {
                mException = e;
                yield break;
            }

            // A null yield, such as a plain wait for the next frame, never matches T and is passed
            // through.
            if (routine.Current is T)
            {
                mValue = (T)routine.Current;
                yield break;
            }

            yield return routine.Current;
        }
    }
}
