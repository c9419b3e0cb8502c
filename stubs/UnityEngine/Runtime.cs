// Part of the engine stand-in: Time, Application, PlayerPrefs (in memory), Debug, Screen, Input,
// AudioListener and the device plug-in bridge (AndroidJavaClass), which only records its calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class Time
    {
        /// <summary>Real seconds since the last frame times timeScale.</summary>
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }

        public static float timeScale = 1;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static partial class Application
    {
        /// <summary>Android unless the host sets another.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        /// <summary>Set by the host.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static void LoadLevel(string name) { Engine.LoadLevel(name); }

        /// <summary>
        /// Only counts the call, where a Unity player would exit.
        /// </summary>
        public static void Quit() { Engine.QuitCount++; }

        /// <summary>
        /// Only records the URL, where Unity would hand it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
    }

    public static partial class PlayerPrefs
    {
        static readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public static string GetString(string key, string defaultValue = "")
        {
            return mValues.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) { mValues[key] = value; }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return mValues.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value) { mValues[key] = value; }

        public static bool HasKey(string key) { return mValues.ContainsKey(key); }

        public static void DeleteAll() { mValues.Clear(); }
    }

    public static partial class Debug
    {
        /// <summary>Whether this is a development build; set by the host.</summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3,
    }

    public static partial class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown;
        public static bool autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> mDown = new HashSet<KeyCode>();

        /// <summary>The host presses a key; GetKeyDown sees it during the next frame.</summary>
        public static void PressKey(KeyCode key) { mDown.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return mDown.Contains(key); }

        internal static void EndFrame() { mDown.Clear(); }
    }

    public static partial class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>The device plug-in bridge: no Java here, so each call is recorded.</summary>
    public partial class AndroidJavaClass : IDisposable
    {
        /// <summary>Calls made, as "class.method(args)".</summary>
        public static readonly List<string> Calls = new List<string>();

        readonly string mClassName;

        public AndroidJavaClass(string className) { mClassName = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Calls.Add(mClassName + "." + methodName + "(" + string.Join(",", args) + ")");
        }

        /// <summary>Releases the class reference; nothing is held here.</summary>
        public void Dispose() { }
    }
}
