// Stand-in for the Unity engine's GameObject (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform m_transform;
        bool m_activeSelf = true;
        internal bool isPlaceholder;      // made by the stand-in (scene roots, on-demand children, missing art)
        internal bool isAsset;            // a prefab asset (Resources): not in the scene
        internal bool dontDestroyOnLoad;

        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool sceneRoot)
        {
            base.name = name;
            m_transform = (Transform)AttachRaw(typeof(Transform));
            if (sceneRoot) Engine.AddRoot(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !m_activeSelf) return false;
                Transform p = m_transform.parent;
                return (object)p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || m_activeSelf == value) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (before == after) return;
            if (after) Engine.Activate(this); else Engine.Deactivate(this);
        }

        internal void SetActiveRaw(bool value) { m_activeSelf = value; }

        // ---- components ----

        // Creates the component and attaches it, without life-cycle calls.
        internal Component AttachRaw(Type type)
        {
            GameObject prev = Engine.constructingFor;
            Engine.constructingFor = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Engine.constructingFor = prev; }
            c.m_gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                // As Unity's serializer does, a serialized array, list or string is never null.
                foreach (System.Reflection.FieldInfo f in Cloner.SerializedFields(type))
                    if (f.GetValue(c) == null)
                    {
                        if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                        else if (f.FieldType == typeof(string)) f.SetValue(c, "");
                        else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                            f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
                Engine.Register(mb);
            }
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            Component c = AttachRaw(componentType);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && activeInHierarchy) Engine.Awaken(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // Looks up an attached component; never attaches one.
        internal Component FindComponent(Type type)
        {
            foreach (Component c in components)
                if (IsAlive(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(Type type)
        {
            Component c = FindComponent(type);
            if ((object)c != null || !isPlaceholder || destroyed) return c;
            // A placeholder stands for scene content that was not written: it has whatever is asked of it.
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface
                || type == typeof(Transform) || type.ContainsGenericParameters
                || type.IsDefined(typeof(ScriptAddedAttribute), true)) return null;
            if (type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            return AddComponent(type);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in components)
                if (IsAlive(c) && c is T) r.Add((T)(object)c);
            return r.ToArray();
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                Component c = go.FindComponent(type);
                if ((object)c != null) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (IsAlive(c) && c is T) r.Add((T)(object)c);
            }
            return r.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- find ----

        // A name finds any active object; a path "root/a/b" starts at a root of that name.
        // Under a placeholder, missing children on the path are made.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (GameObject root in Engine.Roots())
            {
                if (root.name != parts[0] || !root.activeInHierarchy) continue;
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(rest);
                if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (rootOnly) return null;
            foreach (GameObject root in Engine.Roots())
                foreach (GameObject go in Engine.Subtree(root))
                {
                    if (go == root || go.name != parts[0] || !go.activeInHierarchy) continue;
                    Transform t = parts.Length == 1 ? go.transform : go.transform.Find(rest);
                    if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            return null;
        }
    }
}
