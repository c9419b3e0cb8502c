// Part of the engine stand-in: SendMessage and the engine's callbacks find a method by name on
// every MonoBehaviour of an object (any access level, the most derived declaration), as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static partial class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> mCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The method of that name taking no argument (argCount 0) or one (argCount 1).</summary>
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (mCache.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount);
            }
            return mCache[key] = found;
        }

        /// <summary>Calls the method, starting a returned IEnumerator as a coroutine.</summary>
        internal static object Invoke(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                var result = method.Invoke(target, args);
                if (result is IEnumerator routine) return target.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Call(MonoBehaviour target, string name)
        {
            var method = Find(target.GetType(), name, 0);
            if (method != null) Invoke(target, method, null);
        }

        internal static bool Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.destroyed) continue;
                MethodInfo method = null;
                if (hasValue)
                {
                    method = Find(behaviour.GetType(), name, 1);
                    var type = method?.GetParameters()[0].ParameterType;
                    if (method != null && (value == null ? type.IsValueType : !type.IsInstanceOfType(value))) method = null;
                }
                method = method ?? Find(behaviour.GetType(), name, 0);
                if (method == null) continue;
                received = true;
                Invoke(behaviour, method, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
            return received;
        }

        internal static void SendUpwards(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            for (var t = go.transform; t != null; t = t.parent)
            {
                received |= Send(t.gameObject, name, value, hasValue, SendMessageOptions.DontRequireReceiver);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }
    }
}
