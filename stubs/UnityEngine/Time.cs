// Stand-in for the Unity engine's Time: a fixed step of 1/30 s per frame, never the wall clock (the Unity engine is not available here).
namespace UnityEngine
{
    public static class Time
    {
        internal const float frameStep = 1f / 30f;
        static double s_time, s_levelLoad;

        public static float time { get { return (float)s_time; } }
        internal static double timeAsDouble { get { return s_time; } }
        public static float deltaTime { get { return frameStep; } }
        public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelLoad); } }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            s_time += frameStep;
        }

        internal static void OnLevelLoaded() { s_levelLoad = s_time; }

        internal static void Reset()
        {
            s_time = s_levelLoad = 0;
            frameCount = 0;
        }
    }
}
