// Stand-in for the Unity engine's Resources: the project's resource art is not here, so loads give blank placeholders (the Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // A GameObject asset is a blank placeholder prefab (not in the scene); another type is a blank
        // instance of that type named after the path's last part. One asset per path and type.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(GameObject);
            if (type == typeof(Object)) type = typeof(GameObject);
            string key = type.FullName + "|" + path;
            Object o;
            if (s_cache.TryGetValue(key, out o) && Object.IsAlive(o)) return o;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject))
            {
                GameObject go = new GameObject(last, false);
                go.isAsset = true;
                go.isPlaceholder = true;
                o = go;
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(last, false);
                go.isAsset = true;
                go.isPlaceholder = true;
                o = go.GetComponent(type);
            }
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); }
                catch (Exception) { return null; }
                o.name = last;
            }
            s_cache[key] = o;
            return o;
        }

        internal static void Clear()
        {
            foreach (Object o in s_cache.Values)
            {
                if (o is GameObject) Engine.MarkDestroyed((GameObject)o);
                else if (o is Component && (object)((Component)o).gameObject != null) Engine.MarkDestroyed(((Component)o).gameObject);
                else o.destroyed = true;
            }
            s_cache.Clear();
        }
    }
}
