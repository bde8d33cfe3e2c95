// Stand-in for Unity: UnityEngine.Material. Nothing is drawn, but the material keeps for real its shader, named
// properties (floats, colours/vectors, textures with offset/scale, matrices), keywords, render queue and override
// tags; a new material starts with its shader's default property values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Shader m_Shader;
        int m_RenderQueue = -1; // -1: the shader's queue
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, Vector4> m_Vectors = new Dictionary<int, Vector4>(); // colours and vectors share it, as in Unity
        readonly Dictionary<int, Texture> m_Textures = new Dictionary<int, Texture>();
        readonly Dictionary<int, Vector4> m_TextureST = new Dictionary<int, Vector4>(); // (scale.x, scale.y, offset.x, offset.y)
        readonly Dictionary<int, Matrix4x4> m_Matrices = new Dictionary<int, Matrix4x4>();
        readonly List<int> m_TextureProps = new List<int>();
        readonly List<string> m_Keywords = new List<string>();
        readonly Dictionary<string, string> m_Tags = new Dictionary<string, string>();

        internal Material() : this(Shader.Default) { }

        public Material(Shader shader)
        {
            SetShader(shader, true);
        }

        public Material(Material source)
        {
            if ((object)source == null) { SetShader(Shader.Default, true); return; }
            m_Shader = source.m_Shader;
            CopyFrom(source);
            name = source.name;
        }

        void CopyFrom(Material source)
        {
            m_RenderQueue = source.m_RenderQueue;
            m_Floats.Clear(); foreach (var kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
            m_Vectors.Clear(); foreach (var kv in source.m_Vectors) m_Vectors[kv.Key] = kv.Value;
            m_Textures.Clear(); foreach (var kv in source.m_Textures) m_Textures[kv.Key] = kv.Value;
            m_TextureST.Clear(); foreach (var kv in source.m_TextureST) m_TextureST[kv.Key] = kv.Value;
            m_Matrices.Clear(); foreach (var kv in source.m_Matrices) m_Matrices[kv.Key] = kv.Value;
            m_TextureProps.Clear(); m_TextureProps.AddRange(source.m_TextureProps);
            m_Keywords.Clear(); m_Keywords.AddRange(source.m_Keywords);
            m_Tags.Clear(); foreach (var kv in source.m_Tags) m_Tags[kv.Key] = kv.Value;
            enableInstancing = source.enableInstancing;
        }

        void SetShader(Shader shader, bool fresh)
        {
            m_Shader = shader;
            m_RenderQueue = -1;
            if ((object)shader == null) return;
            // Properties the shader declares and the material has no value for get the shader's defaults.
            foreach (var p in shader.m_Props)
            {
                int id = Shader.PropertyToID(p.name);
                if (p.value is float f) { if (!m_Floats.ContainsKey(id)) m_Floats[id] = f; }
                else if (p.value is Color c) { if (!m_Vectors.ContainsKey(id)) m_Vectors[id] = (Vector4)c; }
                else if (p.value is Vector4 v) { if (!m_Vectors.ContainsKey(id)) m_Vectors[id] = v; }
                else if (p.type == Rendering.ShaderPropertyType.Texture) MarkTexture(id);
            }
        }

        void MarkTexture(int id) { if (!m_TextureProps.Contains(id)) m_TextureProps.Add(id); }

        public Shader shader
        {
            get { return m_Shader; }
            set { SetShader(value, false); }
        }

        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : ((object)m_Shader != null ? m_Shader.renderQueue : 2000); }
            set { m_RenderQueue = value; }
        }

        public bool enableInstancing { get; set; }

        // ---- the main colour and texture ----
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        // ---- properties ----
        public bool HasProperty(string name) => HasProperty(Shader.PropertyToID(name));

        public bool HasProperty(int nameID)
        {
            if ((object)m_Shader != null && m_Shader.Declares(Shader.IDToName(nameID))) return true;
            return m_Floats.ContainsKey(nameID) || m_Vectors.ContainsKey(nameID) || m_TextureProps.Contains(nameID) || m_Matrices.ContainsKey(nameID);
        }

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) { m_Floats[nameID] = value; }
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => m_Floats.TryGetValue(nameID, out float f) ? f : 0f;

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) { m_Vectors[nameID] = (Vector4)value; }
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => m_Vectors.TryGetValue(nameID, out Vector4 v) ? (Color)v : new Color(0f, 0f, 0f, 0f);

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public void SetVector(int nameID, Vector4 value) { m_Vectors[nameID] = value; }
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));
        public Vector4 GetVector(int nameID) => m_Vectors.TryGetValue(nameID, out Vector4 v) ? v : Vector4.zero;
        public void SetMatrix(int nameID, Matrix4x4 value) { m_Matrices[nameID] = value; }

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) { m_Textures[nameID] = value; MarkTexture(nameID); }
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Texture GetTexture(int nameID) => m_Textures.TryGetValue(nameID, out Texture t) ? t : null;

        Vector4 ST(int nameID) => m_TextureST.TryGetValue(nameID, out Vector4 st) ? st : new Vector4(1f, 1f, 0f, 0f);

        public void SetTextureOffset(string name, Vector2 value) => SetTextureOffset(Shader.PropertyToID(name), value);
        public void SetTextureOffset(int nameID, Vector2 value) { Vector4 st = ST(nameID); st.z = value.x; st.w = value.y; m_TextureST[nameID] = st; MarkTexture(nameID); }
        public Vector2 GetTextureOffset(string name) => GetTextureOffset(Shader.PropertyToID(name));
        public Vector2 GetTextureOffset(int nameID) { Vector4 st = ST(nameID); return new Vector2(st.z, st.w); }

        public void SetTextureScale(string name, Vector2 value) => SetTextureScale(Shader.PropertyToID(name), value);
        public void SetTextureScale(int nameID, Vector2 value) { Vector4 st = ST(nameID); st.x = value.x; st.y = value.y; m_TextureST[nameID] = st; MarkTexture(nameID); }
        public Vector2 GetTextureScale(string name) => GetTextureScale(Shader.PropertyToID(name));
        public Vector2 GetTextureScale(int nameID) { Vector4 st = ST(nameID); return new Vector2(st.x, st.y); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if ((object)mat == null) return;
            CopyFrom(mat);
        }

        public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);

        // ---- tags and passes ----
        public void SetOverrideTag(string tag, string val)
        {
            if (string.IsNullOrEmpty(val)) m_Tags.Remove(tag); else m_Tags[tag] = val;
        }

        /// <summary>Activates a pass for GL drawing; nothing is drawn, so it only says the pass exists (one pass).</summary>
        public bool SetPass(int pass) => pass == 0;
    }
}
