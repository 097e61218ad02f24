// Stand-in for the Unity engine's player loop and scene handling: the host API (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        internal static GameObject constructingFor;
        static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly List<string> s_sceneOrder = new List<string>();
        internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static string s_pendingScene;
        internal static string activeScene = "";
        static int s_deferAwake;
        static readonly List<MonoBehaviour> s_pendingAwake = new List<MonoBehaviour>();
        static bool s_building;

        public static bool QuitRequested { get; set; }

        // Fired once per frame, after LateUpdate (for component stand-ins: physics, animation, loaders).
        public static event Action OnFrame;

        // Fired at the end of Reset(), for stand-ins that keep static state.
        public static event Action OnReset;

        // ---- host API ----

        public static void RegisterScene(string name, Action build)
        {
            if (!s_scenes.ContainsKey(name)) s_sceneOrder.Add(name);
            s_scenes[name] = build;
        }

        public static GameObject NewSceneRoot(string name, params Type[] scripts)
        {
            GameObject go = new GameObject(name);
            go.isPlaceholder = true;
            if (s_building) s_deferAwake++;
            try { foreach (Type t in scripts) go.AddComponent(t); }
            finally { if (s_building) s_deferAwake--; }
            return go;
        }

        public static void SetDataPath(string path)
        {
            Application.persistentDataPath = Path.GetFullPath(path);
            PlayerPrefs.Load();
        }

        public static void Frame()
        {
            Time.Advance();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!Object.IsAlive(mb) || mb.started || !mb.enabledCalled) continue;
                mb.started = true;
                object r = Messages.Call(mb, "Start");
                if (r is IEnumerator && Object.IsAlive(mb) && mb.gameObject.activeInHierarchy) mb.StartCoroutine((IEnumerator)r);
            }
            CallAll("Update");
            RunCoroutines();
            CallAll("LateUpdate");

            if (OnFrame != null)
                foreach (Action a in OnFrame.GetInvocationList())
                {
                    try { a(); } catch (Exception e) { Debug.LogException(e); }
                }
            AdvanceAsyncLoads();

            double now = Time.timeAsDouble;
            List<Object> due = new List<Object>();
            s_pendingDestroy.RemoveAll(p => { if (p.Value <= now + 1e-9) { due.Add(p.Key); return true; } return false; });
            foreach (Object o in due) DestroyNow(o);

            if (s_pendingScene != null)
            {
                string s = s_pendingScene;
                s_pendingScene = null;
                SwitchScene(s);
            }
            ActivateAsyncLoad();

            behaviours.RemoveAll(mb => mb.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.frameStep - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Reset()
        {
            // Scripts may make new objects while being destroyed: a few passes, then the rest silently.
            for (int pass = 0; pass < 3 && s_roots.Count > 0; pass++)
                foreach (GameObject root in s_roots.ToArray()) DestroyNow(root);
            foreach (GameObject root in s_roots.ToArray()) MarkDestroyed(root);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if ((object)mb.gameObject != null) MarkDestroyed(mb.gameObject); else mb.destroyed = true;
            Resources.Clear();
            constructingFor = null;
            s_building = false;
            s_deferAwake = 0;
            s_roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            s_pendingDestroy.Clear();
            asyncOps.Clear();
            s_pendingAwake.Clear();
            s_pendingScene = null;
            s_scenes.Clear();
            s_sceneOrder.Clear();
            activeScene = "";
            QuitRequested = false;
            Time.Reset();
            PlayerPrefs.Load();
            if (OnReset != null) OnReset();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Object.IsAlive(mb) && mb.awoken && mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static IEnumerable<GameObject> Roots()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in s_roots) if (Object.IsAlive(go)) r.Add(go);
            return r;
        }

        // Finds an existing object by path among live objects (inactive too); never makes placeholders.
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string[] parts = path.Trim('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (GameObject root in Roots())
            {
                if (root.name != parts[0]) continue;
                Transform t = root.transform.Walk(rest, false);
                if ((object)t != null) return t.gameObject;
            }
            return null;
        }

        public static void MarkPlaceholder(GameObject go) { if ((object)go != null) go.isPlaceholder = true; }

        // For tests: a new, still empty object becomes a prefab asset as a model loaded from an
        // asset bundle is: not in the scene, the scripts put on it asleep until it is cloned.
        public static void MarkAsset(GameObject go) { if ((object)go != null) { go.isAsset = true; RemoveRoot(go); } }

        // ---- scenes ----

        internal static int SceneIndex(string name) { return s_sceneOrder.IndexOf(name); }

        internal static bool SceneExists(string name) { return s_scenes.ContainsKey(name); }

        internal static void RequestScene(string name)
        {
            if (!s_scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_pendingScene = name;
        }

        static void AdvanceAsyncLoads()
        {
            if (asyncOps.Count == 0) return;
            AsyncOperation op = asyncOps[0];
            // Unity's progress follows real loading; here it is a fixed schedule: from 0 it reads
            // 0.3, 0.6 and 0.9 after three frames, the fourth counts a ready frame, and
            // ActivateAsyncLoad can then switch the scene in that same fourth frame if
            // allowSceneActivation is set.
            if (op.m_progress < 0.9f) op.m_progress = Math.Min(0.9f, op.m_progress + 0.3f);
            else op.m_readyFrames++;
        }

        static void ActivateAsyncLoad()
        {
            if (asyncOps.Count == 0) return;
            AsyncOperation op = asyncOps[0];
            if (op.m_progress < 0.9f || op.m_readyFrames < 1 || !op.allowSceneActivation) return;
            asyncOps.RemoveAt(0);
            SwitchScene(op.sceneName);
            op.m_progress = 1f;
            op.m_isDone = true;
        }

        // Destroys the old scene's roots (not DontDestroyOnLoad ones) and builds the new scene.
        static void SwitchScene(string name)
        {
            Action build;
            if (!s_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in s_roots.ToArray())
                if (!root.dontDestroyOnLoad) DestroyNow(root);
            activeScene = name;
            Time.OnLevelLoaded();

            s_building = true;
            try { if (build != null) build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_building = false; }

            // As in Unity, the scene's scripts wake once all of the scene exists.
            MonoBehaviour[] pending = s_pendingAwake.ToArray();
            s_pendingAwake.Clear();
            foreach (MonoBehaviour mb in pending)
                if (Object.IsAlive(mb) && !mb.awoken && mb.gameObject.activeInHierarchy) Awaken(mb);

            int index = SceneIndex(name);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!Object.IsAlive(mb) || !mb.awoken || !mb.gameObject.activeInHierarchy) continue;
                System.Reflection.MethodInfo m = Messages.FindForValue(mb.GetType(), "OnLevelWasLoaded", index);
                if (m != null && m.GetParameters().Length == 1) Messages.Invoke(m, mb, new object[] { index });
            }
        }

        // ---- roots and hierarchy ----

        internal static void AddRoot(GameObject go)
        {
            if (!go.isAsset && !go.destroyed && Object.IndexOfRef(s_roots, go) < 0) s_roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { Object.RemoveRef(s_roots, go); }

        // The object and all its descendants, parents first.
        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> r = new List<GameObject>();
            AddSubtree(go.transform, r);
            return r;
        }

        static void AddSubtree(Transform t, List<GameObject> r)
        {
            r.Add(t.gameObject);
            foreach (Transform c in t.children) AddSubtree(c, r);
        }

        // ---- life cycle ----

        internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (s_deferAwake > 0) { if (Object.IndexOfRef(s_pendingAwake, mb) < 0) s_pendingAwake.Add(mb); return; }
            if (mb.awoken || !Object.IsAlive(mb)) return;
            mb.awoken = true;
            Messages.Call(mb, "Awake");
            if (Object.IsAlive(mb) && mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        // The object became active in the hierarchy: Awake (first time) / OnEnable for its scripts.
        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (!Object.IsAlive(mb) || !g.activeInHierarchy) continue;
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled && !mb.enabledCalled)
                    {
                        mb.enabledCalled = true;
                        Messages.Call(mb, "OnEnable");
                    }
                }
        }

        // The object became inactive in the hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb == null || !mb.enabledCalled || g.activeInHierarchy) continue;
                    mb.enabledCalled = false;
                    Messages.Call(mb, "OnDisable");
                }
            foreach (Coroutine co in coroutines) if (!co.OwnerAlive) co.done = true;
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || !Object.IsAlive(mb) || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.enabledCalled) { mb.enabledCalled = true; Messages.Call(mb, "OnEnable"); }
            else if (!mb.enabled && mb.enabledCalled) { mb.enabledCalled = false; Messages.Call(mb, "OnDisable"); }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Object.IsAlive(mb) && mb.started && mb.enabledCalled) Messages.Call(mb, message);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.OwnerAlive) { c.done = true; continue; }
                if (c.Ready()) c.Step();
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + Math.Max(0f, t)));
        }

        // Marks an object tree destroyed without calling any script.
        internal static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if ((object)mb != null && mb.enabledCalled) { mb.enabledCalled = false; Messages.Call(mb, "OnDisable"); }
                    }
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if ((object)mb != null && mb.awoken && !mb.destroyed) Messages.Call(mb, "OnDestroy");
                    }
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                go.transform.SetParentRaw(null);
                RemoveRoot(go);
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null && mb.enabledCalled) { mb.enabledCalled = false; Messages.Call(mb, "OnDisable"); }
                if ((object)mb != null && mb.awoken) Messages.Call(mb, "OnDestroy");
                c.destroyed = true;
                if ((object)c.gameObject != null) Object.RemoveRef(c.gameObject.components, c);
            }
            else obj.destroyed = true;
            foreach (Coroutine co in coroutines) if (!Object.IsAlive(co.owner)) co.done = true;
        }
    }
}
