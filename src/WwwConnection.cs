/*
 * Drives one WWW request to completion as a coroutine and converts its result to the requested
 * type. Load stores the request in a field that Update polls every frame. Each progress change is
 * sent to sibling components as OnReceiveProgressChangedNotify, and the stall timer is reset. When
 * progress stays unchanged for 60 seconds a timeout flag is set, and Load sees it on its next
 * frame, disposes the request and throws.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// WWW连接器
/// </summary>
[RequireComponent(typeof(NetworkDetector))]
public class WwwConnection : MonoBehaviourCoroutine
{
    private WWW mRequest;
    private bool mIsTimeOut = false;
    private float mProgressHaltTimeSecond = 0;
    private float mProgress = 0;

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        // Runs only while Load holds a request. The result branches clear the field so tracking
        // stops.
        if(mRequest != null)
        {
            /// 判断进度停滞有没有超过1分钟
            if (NearlyEqual(mProgress, mRequest.progress, 0.00001f))
            {
                // Stalled frames add up, so 60 seconds without a change trips the timeout even if
                // the request is still open.
                mProgressHaltTimeSecond += Time.deltaTime;
            }
            else
            {
                mProgressHaltTimeSecond = 0;

                mProgress = mRequest.progress;

                // The new progress is reported only when it differs from the last value, not every
                // frame.
                SendMessage("OnReceiveProgressChangedNotify", mProgress);
            }

            if(mProgressHaltTimeSecond >= 60)
            {
                mIsTimeOut = true;
            }
        }
    }

    /// <summary>
    /// 判断两个Float是不是几乎相等
    /// </summary>
    /// <param name="a">float.</param>
    /// <param name="b">float.</param>
    /// <param name="epsilon">float.</param>
    private bool NearlyEqual(float a, float b, float epsilon)
    {
        // Compares with relative error. For 0.5 and 0.500004 the difference 0.000004 divided by
        // the sum 1.000004 is about 0.000004, below 0.00001, so they count as equal.
        float absA = System.Math.Abs(a);
        float absB = System.Math.Abs(b);
        float diff = System.Math.Abs(a - b);

        if (a == b)
        {
            return true;
        }
        else if (a == 0 || b == 0 || diff < float.Epsilon)
        {
            // When one side is zero, the bound epsilon times float.Epsilon is far smaller than any
            // nonzero float difference, so zero against a nonzero value counts as changed.
            return diff < (epsilon * float.Epsilon);
        }
        else
        {
            return diff / (absA + absB) < epsilon;
        }
    }

    /// <summary>
    /// 加载WWW
    /// </summary>
    /// <param name="request">Request.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public IEnumerator Load<T>(WWW request)
    {
        // Fails before any waiting when the sibling NetworkDetector reports no connection.
        if (!GetComponent<NetworkDetector>().IsInConnected())
        {
            throw new System.Exception("No Network Connected");
        }

        // Clears the timeout state left by an earlier request on this component.
        mIsTimeOut = false;
        mProgressHaltTimeSecond = 0;

        mRequest = request;

        while (!mRequest.isDone)
        {
            if (mIsTimeOut)
            {
                mRequest.Dispose();
                mRequest = null;

                throw new System.Exception("Connection Time Out");
            }

            yield return null;
        }

        if (mRequest.error != null)
        {
            string message = mRequest.error;

            // Logs the URL with the error text, keeping the text so it can still be thrown after
            // Dispose.
            Logger.v(string.Format("{0} => {1}", mRequest.url, message));

            mRequest.Dispose();
            mRequest = null;

            throw new System.Exception(message);
        }

        /// 【内部测试专用】
        if (typeof(WwwWrapper) == typeof(T))
        {
            WwwWrapper wrapper = new WwwWrapper();
            wrapper.Request = mRequest;
            mRequest = null;
            // The wrapper keeps the live WWW object, and only the field is cleared, so the caller
            // gets the request itself.
            yield return wrapper;
        }

        if (typeof(string) == typeof(T))
        {
            string text = mRequest.text;
            mRequest = null;
            yield return text;
        }

        if (typeof(AssetBundle) == typeof(T))
        {
            AssetBundle asset = mRequest.assetBundle;
            mRequest = null;
            yield return asset;
        }

        if (typeof(Texture2D) == typeof(T))
        {
            Texture2D texture = mRequest.texture;
            mRequest = null;
            yield return texture;
        }

        if(typeof(byte[]) == typeof(T))
        {
            byte[] bytes = mRequest.bytes;
            mRequest = null;
            yield return bytes;
        }
    }
}
