// The engine stand-in's frame loop, for the host (not a Unity API): objects in the scene, pending
// Starts, Updates, coroutines, OnGUI, end-of-frame destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Object> mPendingDestroys = new List<Object>();
        static readonly List<Coroutine> mCoroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> mScenes = new Dictionary<string, Action>();
        static readonly Stopwatch mClock = Stopwatch.StartNew();
        static double mLastFrame;
        static string mPendingLevel;

        /// <summary>URLs handed to Application.OpenURL, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>How many times Application.Quit was called.</summary>
        public static int QuitCount;

        /// <summary>Registers the code that builds a scene's root objects for Application.LoadLevel.</summary>
        public static void RegisterScene(string name, Action build)
        {
            mScenes[name] = build;
        }

        /// <summary>Runs one frame: Starts, Updates, coroutines, OnGUI, then destroys and scene loads.</summary>
        public static void Step()
        {
            var now = mClock.Elapsed.TotalSeconds;
            // Unlike Unity, which caps deltaTime at Time.maximumDeltaTime, this stub passes the
            // whole real gap between frames through, so a long pause between Step calls gives one
            // large deltaTime.
            Time.deltaTime = (float)(now - mLastFrame) * Time.timeScale;
            Time.time += Time.deltaTime;
            mLastFrame = now;
            Time.frameCount++;
            WWW.Publish();

            foreach (var b in Behaviours().Where(b => b.awoken && !b.started && b.enabled).ToArray())
            {
                if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Messages.Call(b, "Start");
            }
            // Unity also calls FixedUpdate and LateUpdate each frame, but this stub calls neither,
            // so code in those methods never runs here.
            foreach (var b in Behaviours().Where(b => b.started && b.enabled).ToArray())
            {
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Messages.Call(b, "Update");
            }
            foreach (var c in mCoroutines.ToArray())
            {
                if (c.frame < Time.frameCount && c.IsReady()) Advance(c);
            }
            // This stub calls OnGUI once per frame, while Unity calls it once for each GUI event,
            // so at least a layout and a repaint pass per frame.
            foreach (var b in Behaviours().Where(b => b.started && b.enabled).ToArray())
            {
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Messages.Call(b, "OnGUI");
            }
            GUILayout.EndFrame();
            Input.EndFrame();

            while (mPendingDestroys.Count > 0)
            {
                var pending = mPendingDestroys.ToArray();
                mPendingDestroys.Clear();
                foreach (var o in pending) DestroyNow(o);
            }
            if (mPendingLevel != null)
            {
                var level = mPendingLevel;
                mPendingLevel = null;
                foreach (var go in Objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToArray()) DestroyNow(go);
                Application.loadedLevelName = level;
                if (mScenes.TryGetValue(level, out var build)) build();
            }
        }

        /// <summary>Steps frames until the condition holds or the real-time limit passes; true if it held.</summary>
        public static bool StepUntil(Func<bool> condition, double seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                Step();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>Clears the scene and the engine's state, as at a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.Where(o => o.transform.parent == null).ToArray()) DestroyNow(go);
            Objects.Clear();
            mPendingDestroys.Clear();
            mCoroutines.Clear();
            mPendingLevel = null;
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.Android;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.loadedLevelName = string.Empty;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Debug.isDebugBuild = false;
            OpenedUrls.Clear();
            QuitCount = 0;
            AndroidJavaClass.Calls.Clear();
            WWW.ClearCache();
            Input.EndFrame();
            GUILayout.EndFrame();
        }

        internal static void LoadLevel(string name)
        {
            mPendingLevel = name;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>());
        }

        internal static void Awake(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null || behaviour.awoken) return;
            behaviour.awoken = true;
            // Only Awake is called here, while Unity calls OnEnable right after Awake on an
            // enabled behaviour; this stub never calls OnEnable.
            Messages.Call(behaviour, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Awake(c);
            foreach (var child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj) mPendingDestroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyNow(c);
                go.transform.parent = null;
                go.destroyed = true;
                Objects.Remove(go);
                return;
            }
            var component = obj as Component;
            if (component == null) { obj.destroyed = true; return; }
            var behaviour = component as MonoBehaviour;
            // Unity calls OnDisable on an enabled behaviour before OnDestroy, but this stub calls
            // OnDestroy alone.
            if (behaviour != null && behaviour.awoken) Messages.Call(behaviour, "OnDestroy");
            if (!(component is Transform)) component.gameObject.components.Remove(component);
            component.destroyed = true;
            if (behaviour != null) StopCoroutines(behaviour);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine, frame = Time.frameCount };
            mCoroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in mCoroutines.Where(c => c.owner == (object)owner).ToArray()) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            mCoroutines.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
            try
            {
                if (!c.routine.MoveNext()) { Finish(c); return; }
            }
            catch (Exception e)
            {
                Finish(c);
                Debug.LogException(e);
                return;
            }
            c.current = c.routine.Current;
            c.frame = Time.frameCount;
            var wait = c.current as WaitForSeconds;
            if (wait != null) c.resumeAt = Time.time + wait.seconds;
        }
    }

    public partial class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object current;
        internal int frame;
        internal float resumeAt;
        internal bool done;

        internal bool IsReady()
        {
            if (current is WaitForSeconds) return Time.time >= resumeAt;
            if (current is Coroutine inner) return inner.done;
            if (current is WWW www) return www.isDone;
            return true;
        }
    }

    /// <summary>Waits the given seconds of game time.</summary>
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
