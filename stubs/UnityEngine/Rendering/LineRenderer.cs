// Stand-in for Unity: UnityEngine.LineRenderer (draws nothing; keeps its points, widths and flags).
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                if (value < 0) value = 0;
                if (value == m_Positions.Length) return;
                var p = new Vector3[value];
                Array.Copy(m_Positions, p, Math.Min(value, m_Positions.Length));
                m_Positions = p;
            }
        }

        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }

        internal override bool BoundsInWorldSpace => useWorldSpace;

        internal override Bounds? LocalBounds()
        {
            if (m_Positions.Length == 0) return null;
            var b = new Bounds(m_Positions[0], Vector3.zero);
            for (int i = 1; i < m_Positions.Length; i++) b.Encapsulate(m_Positions[i]);
            return b;
        }
    }
}
