// Stand-in for the Unity engine's rendering types (Renderer, Material, Shader, Texture, Mesh, TextMesh, lightmaps); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_found = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader here. An unknown name makes a new blank one, which later calls
        /// return again, whereas Unity's Shader.Find returns null for a shader it can't find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_found.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                s_found[name] = shader;
            }
            return shader;
        }
    }

    // Keeps the values it is given, by property name.
    public class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        // The renderer this copy was made for by Renderer.material.
        internal Renderer owner;

        public Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (var kv in source.m_colors) m_colors[kv.Key] = kv.Value;
            foreach (var kv in source.m_textures) m_textures[kv.Key] = kv.Value;
            foreach (var kv in source.m_floats) m_floats[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
    }

    public class Texture : Object
    {
        int m_width = 1;
        int m_height = 1;

        public virtual int width { get { return m_width; } set { m_width = value; } }
        public virtual int height { get { return m_height; } set { m_height = value; } }
    }

    // A blank texture: only its size is kept.
    public class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_mesh;

        /// <summary>
        /// A mesh already assigned is returned as it is here, whereas Unity's mesh getter first
        /// makes a copy of a shared mesh for this filter. Only a missing mesh is made new by this
        /// getter.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (m_mesh == null)
                {
                    m_mesh = new Mesh();
                    m_mesh.name = gameObject != null ? gameObject.name : "Mesh";
                }
                return m_mesh;
            }
            set { m_mesh = value; }
        }
    }

    // A renderer holding its materials; its bounds are a unit box through the transform.
    public class Renderer : Component
    {
        [SerializeField] Material[] m_shared;

        [SerializeField] int m_lightmapIndex = -1;
        public int lightmapIndex { get { return m_lightmapIndex; } set { m_lightmapIndex = value; } }
        [SerializeField] Vector4 m_lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        public Vector4 lightmapScaleOffset { get { return m_lightmapScaleOffset; } set { m_lightmapScaleOffset = value; } }

        public Bounds bounds { get { return WorldBox.Of(transform, Vector3.zero, Vector3.one); } }

        public Material[] sharedMaterials
        {
            get
            {
                if (m_shared == null)
                {
                    Material m = new Material();
                    m.name = "Default-Material";
                    m_shared = new Material[] { m };
                }
                return (Material[])m_shared.Clone();
            }
            set { m_shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get
            {
                Material[] all = sharedMaterials;
                return all.Length > 0 ? all[0] : null;
            }
            set
            {
                Material[] all = sharedMaterials;
                if (all.Length == 0) all = new Material[1];
                all[0] = value;
                m_shared = all;
            }
        }

        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m == null) return null;
                Material own = Own(m);
                if (!ReferenceEquals(own, m)) sharedMaterial = own;
                return own;
            }
            set { sharedMaterial = value; }
        }

        Material Own(Material m)
        {
            if (m == null || ReferenceEquals(m.owner, this)) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            copy.owner = this;
            return copy;
        }
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_text = "";
        public string text { get { return m_text; } set { m_text = value; } }
    }

    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }

    public enum LightmapsMode { NonDirectional = 0 }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.NonDirectional;
    }
}
