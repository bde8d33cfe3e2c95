// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): pb_Face, one polygon of a pb_Object: its
// triangles (indices into the object's vertices, three a triangle), the distinct vertices, the
// perimeter edges in winding order, its material, UV settings and groups. Written from the callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ProBuilder2.Common
{
    [Serializable]
    public class pb_Face
    {
        [SerializeField] private int[] _indices = new int[0];
        private int[] _distinctIndices;
        private pb_Edge[] _edges;

        public Material material;
        public pb_UV uv = new pb_UV();
        /// <summary>The author's texture group; -1 when the face has none.</summary>
        public int elementGroup = -1;
        public int smoothingGroup;
        /// <summary>When true RefreshUV leaves the face's UVs as they are.</summary>
        public bool manualUV;

        public pb_Face() { }

        public pb_Face(int[] indices)
        {
            SetIndices(indices);
        }

        internal pb_Face(int[] indices, Material material, pb_UV uv, int smoothingGroup, int elementGroup, bool manualUV)
        {
            SetIndices(indices);
            this.material = material;
            this.uv = new pb_UV(uv);
            this.smoothingGroup = smoothingGroup;
            this.elementGroup = elementGroup;
            this.manualUV = manualUV;
        }

        /// <summary>A copy with its own index array and UV settings.</summary>
        public pb_Face(pb_Face other)
        {
            SetIndices(other.indices);
            material = other.material;
            uv = new pb_UV(other.uv);
            elementGroup = other.elementGroup;
            smoothingGroup = other.smoothingGroup;
            manualUV = other.manualUV;
        }

        /// <summary>The triangles, three vertex indices each.</summary>
        public int[] indices { get { return _indices; } }

        public int[] distinctIndices
        {
            get
            {
                if (_distinctIndices == null)
                {
                    var seen = new List<int>();
                    foreach (int i in _indices) if (!seen.Contains(i)) seen.Add(i);
                    _distinctIndices = seen.ToArray();
                }
                return _distinctIndices;
            }
        }

        /// <summary>The perimeter edges (those of one triangle only), chained in winding order where they form a loop.</summary>
        public pb_Edge[] edges
        {
            get
            {
                if (_edges == null) _edges = PerimeterEdges(_indices);
                return _edges;
            }
        }

        public void SetIndices(int[] indices)
        {
            _indices = indices == null ? new int[0] : (int[])indices.Clone();
            _distinctIndices = null;
            _edges = null;
        }

        /// <summary>The three indices of triangle number index, or null past the last one.</summary>
        public int[] GetTriangle(int index)
        {
            if (index < 0 || index * 3 + 3 > _indices.Length) return null;
            return new[] { _indices[index * 3], _indices[index * 3 + 1], _indices[index * 3 + 2] };
        }

        /// <summary>Turns every triangle round (the face then faces the other way).</summary>
        internal void ReverseIndices()
        {
            var r = (int[])_indices.Clone();
            for (int t = 0; t + 2 < r.Length; t += 3)
            {
                int tmp = r[t + 1];
                r[t + 1] = r[t + 2];
                r[t + 2] = tmp;
            }
            SetIndices(r);
        }

        /// <summary>Renumbers the indices through the map (old index -> new index).</summary>
        internal void Remap(IDictionary<int, int> map)
        {
            var r = (int[])_indices.Clone();
            for (int i = 0; i < r.Length; i++) if (map.TryGetValue(r[i], out int n)) r[i] = n;
            SetIndices(r);
        }

        internal static pb_Edge[] PerimeterEdges(int[] tris)
        {
            var all = new List<pb_Edge>();
            for (int t = 0; t + 2 < tris.Length; t += 3)
            {
                all.Add(new pb_Edge(tris[t], tris[t + 1]));
                all.Add(new pb_Edge(tris[t + 1], tris[t + 2]));
                all.Add(new pb_Edge(tris[t + 2], tris[t]));
            }
            var perimeter = new List<pb_Edge>();
            foreach (var e in all)
            {
                int count = 0;
                foreach (var o in all) if (o.Equals(e)) count++;
                if (count == 1) perimeter.Add(e);
            }
            // Chain them: each edge followed by the one starting where it ends.
            var ordered = new List<pb_Edge>(perimeter.Count);
            var left = new List<pb_Edge>(perimeter);
            while (left.Count > 0)
            {
                var cur = left[0];
                left.RemoveAt(0);
                ordered.Add(cur);
                while (true)
                {
                    int next = left.FindIndex(e => e.x == cur.y);
                    if (next < 0) break;
                    cur = left[next];
                    left.RemoveAt(next);
                    ordered.Add(cur);
                }
            }
            return ordered.ToArray();
        }

        public override string ToString()
        {
            return "pb_Face[" + string.Join(",", _indices) + "]";
        }
    }
}
