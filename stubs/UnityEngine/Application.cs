// Stand-in for the Unity engine's Application: the game runs as the Android player (the Unity engine is not available here).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_persistent = Path.GetFullPath("playerdata");

        public static bool isEditor { get { return false; } }

        public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "base.apk"); } }
        public static string streamingAssetsPath { get { return "jar:file://" + dataPath + "!/assets"; } }

        public static string persistentDataPath
        {
            get { return s_persistent; }
            internal set { s_persistent = value; }
        }

        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }

        public static void Quit() { Engine.QuitRequested = true; }
    }
}
