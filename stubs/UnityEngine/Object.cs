// Stand-in for UnityEngine.Object (the engine itself is not rebuilt): a destroyed object compares
// equal to null, Destroy waits for the end of the frame, Instantiate builds prefabs afresh.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        internal bool destroyed;

        string mName;

        /// <summary>A component's name is its GameObject's name, as in Unity.</summary>
        public string name
        {
            get { var c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : mName; }
            set { var c = this as Component; if (c != null && c.gameObject != null) c.gameObject.name = value; else mName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.ScheduleDestroy(obj);
        }

        /// <summary>Removes the object at once.</summary>
        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static Object Instantiate(Object original)
        {
            // Only prefabs read by the stub's prefab loader can be cloned, and any other object
            // throws NotSupportedException; Unity's Instantiate also copies scene objects and
            // components.
            return Prefab.Instantiate(original);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }
}
