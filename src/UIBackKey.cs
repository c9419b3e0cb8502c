/*
 * Keeps a stack of back actions on a game object created when first needed, and on each Escape
 * press runs the top action without popping it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 返回键：执行最后压入的动作，随场景销毁
/// </summary>
public class UIBackKey : MonoBehaviour
{
    private static UIBackKey mInstance;

    private Stack<Action> mActions = new Stack<Action>();

    public static void Push(Action action)
    {
        if (mInstance == null)
        {
            // Created on the first Push; after the object is destroyed with its scene, Unity's
            // null check makes the next Push create a fresh one with an empty stack.
            mInstance = new GameObject("UIBackKey").AddComponent<UIBackKey>();
        }

        mInstance.mActions.Push(action);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && mActions.Count > 0)
        {
            mActions.Peek()();
        }
    }
}
