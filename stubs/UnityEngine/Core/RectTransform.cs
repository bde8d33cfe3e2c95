// Stand-in for Unity: UnityEngine.RectTransform. Keeps anchors, pivot, sizeDelta and anchoredPosition as Unity stores
// them; rect and the local x/y follow from the parent's rect (a non-rect parent counts as a zero-size rect).
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public delegate void ReapplyDrivenProperties(RectTransform driven);
        public static event ReapplyDrivenProperties reapplyDrivenProperties;

        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition = Vector2.zero;
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public RectTransform() { }

        internal void CopyRectFrom(RectTransform src)
        {
            m_AnchorMin = src.m_AnchorMin;
            m_AnchorMax = src.m_AnchorMax;
            m_AnchoredPosition = src.m_AnchoredPosition;
            m_SizeDelta = src.m_SizeDelta;
            m_Pivot = src.m_Pivot;
        }

        RectTransform ParentRect { get { return m_Parent as RectTransform; } }

        Vector2 ParentSize
        {
            get
            {
                RectTransform p = ParentRect;
                return p != null ? p.rect.size : Vector2.zero;
            }
        }

        // Where anchoredPosition (0,0) lies in the parent's space.
        Vector2 AnchorReference
        {
            get
            {
                RectTransform p = ParentRect;
                if (p == null) return Vector2.zero;
                Rect pr = p.rect;
                Vector2 a = new Vector2(
                    m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x,
                    m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y);
                return new Vector2(pr.xMin + pr.width * a.x, pr.yMin + pr.height * a.y);
            }
        }

        internal override Vector3 GetLocalPositionInternal()
        {
            Vector2 r = AnchorReference;
            return new Vector3(r.x + m_AnchoredPosition.x, r.y + m_AnchoredPosition.y, m_LocalPosition.z);
        }

        internal override void SetLocalPositionInternal(Vector3 v)
        {
            Vector2 r = AnchorReference;
            m_AnchoredPosition = new Vector2(v.x - r.x, v.y - r.y);
            m_LocalPosition = v;
        }

        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize;
                float w = ps.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x;
                float h = ps.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { if (m_AnchorMin == value) return; m_AnchorMin = value; hasChanged = true; DimensionsChanged(); }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { if (m_AnchorMax == value) return; m_AnchorMax = value; hasChanged = true; DimensionsChanged(); }
        }

        public Vector2 anchoredPosition
        {
            get { return m_AnchoredPosition; }
            set { m_AnchoredPosition = value; hasChanged = true; }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_LocalPosition.z); }
            set
            {
                m_AnchoredPosition = new Vector2(value.x, value.y);
                m_LocalPosition.z = value.z;
                hasChanged = true;
            }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { if (m_SizeDelta == value) return; m_SizeDelta = value; hasChanged = true; DimensionsChanged(); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; hasChanged = true; }
        }

        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
                hasChanged = true;
                if (offset != Vector2.zero) DimensionsChanged();
            }
        }

        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
                hasChanged = true;
                if (offset != Vector2.zero) DimensionsChanged();
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 ps = ParentSize;
            Vector2 sd = m_SizeDelta;
            sd[i] = size - ps[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = sd;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 amin = m_AnchorMin, amax = m_AnchorMax, sd = m_SizeDelta, ap = m_AnchoredPosition;
            amin[axis] = anchor;
            amax[axis] = anchor;
            sd[axis] = size;
            ap[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
            m_AnchorMin = amin;
            m_AnchorMax = amax;
            m_SizeDelta = sd;
            m_AnchoredPosition = ap;
            hasChanged = true;
            DimensionsChanged();
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        /// <summary>
        /// Empty in this stub: rect and the local position are worked out again on every read here.
        /// Unity recomputes its cached rect data in this call.
        /// </summary>
        public void ForceUpdateRectTransforms() { }

        static int s_DimensionsDepth;

        // OnRectTransformDimensionsChange to this object, and to the children whose size follows it (stretched anchors).
        void DimensionsChanged()
        {
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || s_DimensionsDepth > 8) return;
            s_DimensionsDepth++;
            try
            {
                SendToObject(this, "OnRectTransformDimensionsChange");
                foreach (Transform c in m_Children.ToArray())
                    if (c is RectTransform rc && (rc.m_AnchorMin.x != rc.m_AnchorMax.x || rc.m_AnchorMin.y != rc.m_AnchorMax.y))
                        rc.DimensionsChanged();
            }
            finally { s_DimensionsDepth--; }
        }

        internal override void OnParentChangedInternal()
        {
            if (m_AnchorMin != m_AnchorMax) DimensionsChanged();
        }
    }
}
