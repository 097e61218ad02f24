// Stand-in for the Unity engine's PlayerPrefs: values in memory, kept in <persistentDataPath>/playerprefs.json (the Unity engine is not available here).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value is an int, a float or a string, kept distinct as Unity does.
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
        static bool s_loaded;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get { if (!s_loaded) Load(); return s_values; }
        }

        // (Re)reads the file of the current data path; no file means no keys.
        internal static void Load()
        {
            s_loaded = true;
            s_values.Clear();
            if (!File.Exists(FilePath)) return;
            try
            {
                JsonObject root = JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject;
                if (root == null) return;
                Read(root, "ints", n => n.GetValue<int>());
                Read(root, "floats", n => n.GetValue<float>());
                Read(root, "strings", n => n.GetValue<string>());
            }
            catch (System.Exception e) { Debug.LogError("PlayerPrefs file unreadable: " + e.Message); }
        }

        static void Read(JsonObject root, string section, System.Func<JsonNode, object> get)
        {
            JsonObject o = root[section] as JsonObject;
            if (o == null) return;
            foreach (KeyValuePair<string, JsonNode> kv in o) if (kv.Value != null) s_values[kv.Key] = get(kv.Value);
        }

        /// <summary>
        /// Values reach the file only through this call. Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            JsonObject ints = new JsonObject(), floats = new JsonObject(), strings = new JsonObject();
            List<string> keys = new List<string>(Values.Keys);
            keys.Sort(System.StringComparer.Ordinal);
            foreach (string k in keys)
            {
                object v = s_values[k];
                if (v is int) ints[k] = (int)v;
                else if (v is float) floats[k] = float.IsFinite((float)v) ? (float)v : 0f;
                else strings[k] = (string)v;
            }
            JsonObject root = new JsonObject { ["ints"] = ints, ["floats"] = floats, ["strings"] = strings };
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
    }
}
