// Stand-in for the Unity engine's Application: the game runs as the Android player (the Unity engine is not available here).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, Android = 11, IPhonePlayer = 8 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        static string s_persistent = Path.GetFullPath("playerdata");

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Every Debug message (Unity's Application.logMessageReceived).
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback h = logMessageReceived;
            if (h != null) h(condition, stackTrace, type);
        }

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string version { get { return "1.0"; } }

        public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "base.apk"); } }
        public static string streamingAssetsPath { get { return "jar:file://" + dataPath + "!/assets"; } }

        public static string persistentDataPath
        {
            get { return s_persistent; }
            internal set { s_persistent = value; }
        }

        public static string temporaryCachePath { get { return Path.Combine(s_persistent, "cache"); } }

        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }

        public static string loadedLevelName { get { return Engine.activeScene; } }
        public static int loadedLevel { get { return Engine.SceneIndex(Engine.activeScene); } }

        public static void Quit() { Engine.QuitRequested = true; }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
