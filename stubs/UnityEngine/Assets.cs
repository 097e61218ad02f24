// Stand-in for the Unity engine's asset bundles and downloads (AssetBundle, WWW, Caching): the bundles are not in the repository, so their assets are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // A bundle whose files are missing: every asset asked for is a blank placeholder of that
    // name (a prefab-like GameObject kept out of the scene, or an empty object of the type asked).
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();
        bool m_unloaded;

        public static AssetBundle LoadFromFile(string path)
        {
            string file = LocalFile(path);
            if (file == null || !File.Exists(file)) return null;
            return Blank(Path.GetFileName(file));
        }

        internal static AssetBundle Blank(string name)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = name;
            return bundle;
        }

        public Object LoadAsset(string name, Type type)
        {
            if (m_unloaded || string.IsNullOrEmpty(name) || type == null) return null;
            string key = type.FullName + "|" + name;
            Object asset;
            if (m_loaded.TryGetValue(key, out asset) && asset != null) return asset;
            asset = MakeAsset(name, type);
            if ((object)asset != null) m_loaded[key] = asset;
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            m_unloaded = true;
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in m_loaded.Values)
                {
                    Component c = asset as Component;
                    Object target = c != null ? c.gameObject : asset;
                    if (target != null) DestroyImmediate(target, true);
                }
            }
            m_loaded.Clear();
        }

        static Object MakeAsset(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, false);
                go.isPlaceholder = true;
                go.isAsset = true;
                if (type == typeof(Object) || type == typeof(GameObject)) return go;
                return go.GetComponent(type);
            }
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        // The local file named by a path or a file:// URL; null for other URLs.
        static string LocalFile(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (path.StartsWith("file://")) return path.Substring("file://".Length);
            return path.Contains("://") ? null : path;
        }
    }

    // A download that is done one frame after it starts.
    public class WWW : CustomYieldInstruction
    {
        static readonly List<WWW> s_pending = new List<WWW>();

        readonly AssetBundle m_bundle;
        bool m_done;

        WWW(string url, AssetBundle bundle)
        {
            this.url = url;
            m_bundle = bundle;
            s_pending.Add(this);
            FrameHook.Add(Step);
            FrameHook.AddReset(s_pending.Clear);
        }

        // The bundle is not in the repository: it comes back blank, named after the URL's last part.
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0)
        {
            string last = url ?? "";
            int cut = Math.Max(last.LastIndexOf('/'), last.LastIndexOf('\\'));
            if (cut >= 0) last = last.Substring(cut + 1);
            return new WWW(url, AssetBundle.Blank(last));
        }

        public string url { get; private set; }
        public string error { get { return null; } }
        public AssetBundle assetBundle { get { return m_done ? m_bundle : null; } }

        public override bool keepWaiting { get { return !m_done; } }

        static void Step()
        {
            foreach (WWW w in s_pending) w.m_done = true;
            s_pending.Clear();
        }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
