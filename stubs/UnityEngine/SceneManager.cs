// Stand-in for the Unity engine's SceneManager and AsyncOperation (the Unity engine is not available here).
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_isDone;
        internal int m_readyFrames;
        internal string sceneName;

        public bool isDone { get { return m_isDone; } }
        public float progress { get { return m_progress; } }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The switch happens at the end of the current frame, as in Unity.
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }

        // Progress climbs over a few frames to 0.9; the switch happens once allowSceneActivation is true,
        // then isDone is true and progress 1.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Engine.SceneExists(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.sceneName = sceneName;
            Engine.asyncOps.Add(op);
            return op;
        }
    }
}
