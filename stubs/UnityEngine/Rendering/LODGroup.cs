// Stand-in for Unity: UnityEngine.LODGroup and the LOD struct (no level switching is done; the scene sets no LODs, so GetLODs is empty).
using System;

namespace UnityEngine
{
    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;
    }

    public class LODGroup : Component
    {
        LOD[] m_LODs = Array.Empty<LOD>();
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        internal override bool IsEnabledFlag { get { return m_Enabled; } }

        public float size { get; set; } = 1f;

        public LOD[] GetLODs()
        {
            var r = new LOD[m_LODs.Length];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = m_LODs[i];
                r[i].renderers = m_LODs[i].renderers == null ? Array.Empty<Renderer>() : (Renderer[])m_LODs[i].renderers.Clone();
            }
            return r;
        }
    }
}
