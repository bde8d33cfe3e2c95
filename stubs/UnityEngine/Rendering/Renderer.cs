// Stand-in for Unity: UnityEngine.Renderer (base of MeshRenderer, SkinnedMeshRenderer, LineRenderer, SpriteRenderer ...).
// Draws nothing. Keeps its materials with Unity's rules: sharedMaterial(s) are the assets themselves, material(s) make
// a per-renderer copy ("name (Instance)") the first time they are read. bounds is the world box of what it shows
// (the MeshFilter's mesh for a MeshRenderer).
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = Array.Empty<Material>();
        readonly List<Material> m_Instances = new List<Material>(); // copies made by .material/.materials for this renderer

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        internal override bool IsEnabledFlag { get { return m_Enabled; } }

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public bool castShadows
        {
            get { return shadowCastingMode != ShadowCastingMode.Off; }
            set { shadowCastingMode = value ? ShadowCastingMode.On : ShadowCastingMode.Off; }
        }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
        public Transform probeAnchor { get; set; }
        public MotionVectorGenerationMode motionVectorGenerationMode { get; set; } = MotionVectorGenerationMode.Object;
        public bool allowOcclusionWhenDynamic { get; set; } = true;

        // ---- materials ----
        // scene-made: one blank material placeholder (the scene's art is not here)
        internal override void SceneDefaults()
        {
            if (m_Materials.Length == 0) m_Materials = new[] { new Material() { name = gameObject.name } };
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                else m_Materials = (Material[])m_Materials.Clone();
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? Array.Empty<Material>() : (Material[])value.Clone(); }
        }

        Material Instanced(int i)
        {
            Material m = m_Materials[i];
            if (m == null) return null;
            if (m_Instances.Contains(m)) return m;
            Material copy = new Material(m) { name = m.name + " (Instance)" };
            m_Instances.Add(copy);
            m_Materials = (Material[])m_Materials.Clone();
            m_Materials[i] = copy;
            return copy;
        }

        public Material material
        {
            get { return m_Materials.Length > 0 ? Instanced(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Instanced(i);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        // ---- bounds ----
        /// <summary>The box of what the renderer shows, in its own space (null: nothing to show).</summary>
        internal virtual Bounds? LocalBounds() => null;

        /// <summary>True when LocalBounds is already in world space (a LineRenderer using world space).</summary>
        internal virtual bool BoundsInWorldSpace => false;

        public Bounds bounds
        {
            get
            {
                Bounds? lb = LocalBounds();
                Transform t = transform;
                if (lb == null) return new Bounds(t != null ? t.position : Vector3.zero, Vector3.zero);
                if (BoundsInWorldSpace || t == null) return lb.Value;
                return TransformBounds(lb.Value, t.localToWorldMatrix);
            }
        }

        internal static Bounds TransformBounds(Bounds b, Matrix4x4 m)
        {
            Vector3 c = m.MultiplyPoint3x4(b.center);
            Vector3 e = b.extents;
            // extents of the transformed box: |M| * e
            Vector3 ne = new Vector3(
                Math.Abs(m.m00) * e.x + Math.Abs(m.m01) * e.y + Math.Abs(m.m02) * e.z,
                Math.Abs(m.m10) * e.x + Math.Abs(m.m11) * e.y + Math.Abs(m.m12) * e.z,
                Math.Abs(m.m20) * e.x + Math.Abs(m.m21) * e.y + Math.Abs(m.m22) * e.z);
            return new Bounds(c, ne * 2f);
        }
    }
}
