// Stand-in for the Unity engine's UnityEngine.Object (the Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        int m_id;
        string m_name = "";
        internal bool destroyed;

        public Object() { m_id = ++s_nextId; }

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public override int GetHashCode() { return m_id; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Unity's "fake null": a destroyed object compares equal to null.
        internal static bool IsAlive(Object o) { return (object)o != null && !o.destroyed; }

        public static implicit operator bool(Object o) { return IsAlive(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aa = IsAlive(a), ba = IsAlive(b);
            if (!aa || !ba) return aa == ba;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            Engine.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub. Unity refuses to destroy an asset unless
        /// it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj)) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).gameObject;
            // This stub marks any GameObject it gets. Unity only keeps root GameObjects and logs a
            // warning for the rest.
            if (IsAlive(go)) go.dontDestroyOnLoad = true;
        }

        // ---- Find ----

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, Vector3.zero, Quaternion.identity, false, typeof(T));
        }

        // List removal by reference (Equals treats all destroyed objects as equal, as Unity does).
        internal static bool RemoveRef<T>(List<T> list, T item) where T : Object
        {
            int i = IndexOfRef(list, item);
            if (i < 0) return false;
            list.RemoveAt(i);
            return true;
        }

        internal static int IndexOfRef<T>(List<T> list, T item) where T : Object
        {
            for (int i = 0; i < list.Count; i++) if (ReferenceEquals(list[i], item)) return i;
            return -1;
        }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_id = ++s_nextId;
            copy.destroyed = false;
            return copy;
        }
    }

    // Copies GameObject trees and their components the way Unity's serializer would.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool hasPose, Vector3 pos, Quaternion rot,
                                     bool worldStays, Type wanted = null)
        {
            // A null or destroyed original gives a placeholder in this stub. Unity's Instantiate
            // throws an ArgumentException instead.
            if (!Object.IsAlive(original)) return Missing(wanted ?? typeof(GameObject), parent);

            GameObject srcGo = original as GameObject;
            if ((object)srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
            if ((object)srcGo == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(srcGo, map, pairs);
            clone.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);

            Transform st = srcGo.transform, ct = clone.transform;
            Vector3 scale = st.localScale;
            if (hasPose)
            {
                ct.SetParentRaw(parent);
                ct.position = pos;
                ct.rotation = rot;
                ct.localScale = scale;
            }
            else if ((object)parent != null && !worldStays)
            {
                ct.SetParentRaw(parent);
                ct.localPosition = st.localPosition;
                ct.localRotation = st.localRotation;
                ct.localScale = scale;
            }
            else
            {
                Vector3 wp = st.position;
                Quaternion wr = st.rotation;
                ct.SetParentRaw(parent);
                ct.position = wp;
                ct.rotation = wr;
                ct.localScale = scale;
            }
            if ((object)parent == null) Engine.AddRoot(clone);

            if (clone.activeInHierarchy) Engine.Activate(clone);
            if (original is Component) return (Object)map[original];
            return clone;
        }

        // Instantiate of a null original: a blank placeholder (missing art).
        static Object Missing(Type wanted, Transform parent)
        {
            if (!typeof(GameObject).IsAssignableFrom(wanted) && !typeof(Component).IsAssignableFrom(wanted)
                && wanted != typeof(Object))
            {
                try { return (Object)Activator.CreateInstance(wanted); } catch { return null; }
            }
            GameObject go = new GameObject("Missing Prefab(Clone)");
            go.isPlaceholder = true;
            if ((object)parent != null) go.transform.SetParent(parent, false);
            if (typeof(Component).IsAssignableFrom(wanted)) return go.GetComponent(wanted);
            return go;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, false);
            map[src] = go;
            go.isPlaceholder = src.isPlaceholder;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            go.SetActiveRaw(src.activeSelf);
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || !Object.IsAlive(c)) continue;
                Component n = go.AttachRaw(c.GetType());
                if (c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            for (int i = 0; i < st.childCount; i++)
            {
                GameObject child = CloneTree(st.GetChild(i).gameObject, map, pairs);
                child.transform.SetParentRaw(t);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized].
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] r;
            if (s_fields.TryGetValue(type, out r)) return r;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour)
                 && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            r = list.ToArray();
            s_fields[type] = r;
            return r;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = f.GetValue(src);
                bool ok;
                object c = CopyValue(v, f.FieldType, map, 0, out ok);
                if (ok) f.SetValue(dst, c);
            }
        }

        // ok=false means Unity would not serialize this value: the clone keeps its own initial value.
        static object CopyValue(object v, Type declared, Dictionary<object, object> map, int depth, out bool ok)
        {
            ok = true;
            if (v == null)
            {
                if (declared.IsArray || IsList(declared) || typeof(Object).IsAssignableFrom(declared) || declared == typeof(string))
                    return null;
                ok = IsSerializableClass(declared) ? false : true;
                return null;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return v;
            if (v is Object)
            {
                object m;
                return map.TryGetValue(v, out m) ? m : v;
            }
            if (t.IsValueType) return v;
            if (depth > 7) { ok = false; return null; }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    bool eok;
                    object e = CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1, out eok);
                    if (eok) n.SetValue(e, i);
                }
                return n;
            }
            if (IsList(t))
            {
                IList a = (IList)v;
                IList n = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (object item in a)
                {
                    bool eok;
                    object e = CopyValue(item, et, map, depth + 1, out eok);
                    n.Add(eok ? e : null);
                }
                return n;
            }
            if (IsSerializableClass(t))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); } catch { ok = false; return null; }
                CopyFieldsDeep(v, n, map, depth + 1);
                return n;
            }
            ok = false;
            return null;
        }

        static void CopyFieldsDeep(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                bool ok;
                object c = CopyValue(f.GetValue(src), f.FieldType, map, depth, out ok);
                if (ok) f.SetValue(dst, c);
            }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                   && !typeof(IDictionary).IsAssignableFrom(t) && !t.IsAbstract
                   && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }
    }
}
