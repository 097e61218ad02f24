// Stand-in for the Unity engine's Input, Screen and SleepTimeout (there is no device here: no keys, mouse or touches).

namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyDown(string name) { return false; }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 320f; } }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
