// Stand-in for Unity: UnityEngine.Shader. No shader is compiled: Find gives one named Shader per name, holding the
// list of properties (with default values) a material made from it starts with. PropertyToID maps names to ids and
// back; global keywords are kept.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        // ---- property ids ----
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        static readonly List<string> s_Names = new List<string>();
        static readonly object s_Lock = new object();

        public static int PropertyToID(string name)
        {
            if (name == null) name = string.Empty;
            lock (s_Lock)
            {
                if (!s_Ids.TryGetValue(name, out int id))
                {
                    // Ids count up from 0 in the order names are first seen, so they hold only
                    // within one run; a null name is stored as the empty name.
                    id = s_Names.Count;
                    s_Names.Add(name);
                    s_Ids.Add(name, id);
                }
                return id;
            }
        }

        internal static string IDToName(int id)
        {
            lock (s_Lock) return id >= 0 && id < s_Names.Count ? s_Names[id] : "<id " + id + ">";
        }

        // ---- the shader's properties ----
        internal struct Prop
        {
            public string name;
            public ShaderPropertyType type;
            public object value; // float, Color, Vector4 or null (texture)
        }

        internal readonly List<Prop> m_Props = new List<Prop>();

        void Add(string n, ShaderPropertyType t, object v) { m_Props.Add(new Prop { name = n, type = t, value = v }); }

        internal bool Declares(string propName)
        {
            for (int i = 0; i < m_Props.Count; i++) if (m_Props[i].name == propName) return true;
            return false;
        }

        internal Shader() { }

        internal Shader(string name)
        {
            this.name = name;
            if (name == "Standard" || name == "Standard (Specular setup)" || name.StartsWith("Autodesk Interactive"))
            {
                Add("_Color", ShaderPropertyType.Color, Color.white);
                Add("_MainTex", ShaderPropertyType.Texture, null);
                Add("_Cutoff", ShaderPropertyType.Range, 0.5f);
                Add("_Glossiness", ShaderPropertyType.Range, 0.5f);
                Add("_GlossMapScale", ShaderPropertyType.Range, 1f);
                Add("_SmoothnessTextureChannel", ShaderPropertyType.Float, 0f);
                Add("_Metallic", ShaderPropertyType.Range, 0f);
                Add("_MetallicGlossMap", ShaderPropertyType.Texture, null);
                Add("_SpecularHighlights", ShaderPropertyType.Float, 1f);
                Add("_GlossyReflections", ShaderPropertyType.Float, 1f);
                Add("_BumpScale", ShaderPropertyType.Float, 1f);
                Add("_BumpMap", ShaderPropertyType.Texture, null);
                Add("_Parallax", ShaderPropertyType.Range, 0.02f);
                Add("_ParallaxMap", ShaderPropertyType.Texture, null);
                Add("_OcclusionStrength", ShaderPropertyType.Range, 1f);
                Add("_OcclusionMap", ShaderPropertyType.Texture, null);
                Add("_EmissionColor", ShaderPropertyType.Color, Color.black);
                Add("_EmissionMap", ShaderPropertyType.Texture, null);
                Add("_DetailMask", ShaderPropertyType.Texture, null);
                Add("_DetailAlbedoMap", ShaderPropertyType.Texture, null);
                Add("_DetailNormalMapScale", ShaderPropertyType.Float, 1f);
                Add("_DetailNormalMap", ShaderPropertyType.Texture, null);
                Add("_UVSec", ShaderPropertyType.Float, 0f);
                Add("_Mode", ShaderPropertyType.Float, 0f);
                Add("_SrcBlend", ShaderPropertyType.Float, 1f);
                Add("_DstBlend", ShaderPropertyType.Float, 0f);
                Add("_ZWrite", ShaderPropertyType.Float, 1f);
            }
            else
            {
                Add("_Color", ShaderPropertyType.Color, Color.white);
                Add("_MainTex", ShaderPropertyType.Texture, null);
            }
            // The queue comes from the name alone here: Transparent or Particles/ names get
            // Transparent, all others Geometry. In Unity it comes from the shader's Queue tag.
            renderQueue = name.IndexOf("Transparent") >= 0 || name.StartsWith("Particles/") ? (int)RenderQueue.Transparent : (int)RenderQueue.Geometry;
        }

        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name (one object a name); null for a null or empty name.</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Shaders)
            {
                // Any non-empty name yields a shader here, unlike Unity's Shader.Find, which
                // returns null for a shader it cannot find.
                if (!s_Shaders.TryGetValue(name, out Shader s) || s == null)
                {
                    s = new Shader(name);
                    s_Shaders[name] = s;
                }
                return s;
            }
        }

        internal static Shader Default => Find("Standard");

        /// <summary>
        /// Always true in this stub, whereas Unity's answer depends on the graphics hardware.
        /// </summary>
        public bool isSupported => true;
        internal int renderQueue { get; private set; } = (int)RenderQueue.Geometry;

        public int GetPropertyCount() => m_Props.Count;
        public ShaderPropertyType GetPropertyType(int propertyIndex) => m_Props[propertyIndex].type;
        public int GetPropertyNameId(int propertyIndex) => PropertyToID(m_Props[propertyIndex].name);

        // ---- global keywords ----
        static readonly HashSet<string> s_GlobalKeywords = new HashSet<string>();

        public static void EnableKeyword(string keyword) { lock (s_GlobalKeywords) s_GlobalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { lock (s_GlobalKeywords) s_GlobalKeywords.Remove(keyword); }
    }
}
