// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pbVertexOps, vertex edits:
// detaching vertices from their shared group, collapsing vertices into one, and adding points on a
// face's edges. Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
    public static class pbVertexOps
    {
        /// <summary>Each given vertex gets a shared group of its own, so it moves alone.</summary>
        public static void SplitVertices(pb_Object pb, IList<int> indices)
        {
            var split = new HashSet<int>(indices);
            var groups = new List<pb_IntArray>();
            foreach (var g in pb.sharedIndices)
            {
                var rest = new List<int>();
                foreach (int i in g.array) if (!split.Contains(i)) rest.Add(i);
                if (rest.Count > 0) groups.Add(new pb_IntArray(rest.ToArray()));
            }
            foreach (int i in split) if (i >= 0 && i < pb.vertexCount) groups.Add(new pb_IntArray(new[] { i }));
            pb.SetSharedIndices(groups);
        }

        /// <summary>Moves the vertices (with their shared groups) to their mean, or to the first one's
        /// position, joins the groups and drops the triangles that collapsed. collapsedIndex: a vertex at the point.</summary>
        public static bool MergeVertices(pb_Object pb, int[] indices, out int collapsedIndex, bool collapseToFirst)
        {
            collapsedIndex = -1;
            if (indices == null || indices.Length < 2) return false;
            int[] lookup = pb_MeshBuilder.SharedLookup(pb);
            var groupSet = new List<int>();
            foreach (int i in indices) if (i >= 0 && i < lookup.Length && !groupSet.Contains(lookup[i])) groupSet.Add(lookup[i]);
            if (groupSet.Count < 2) return false;
            Vector3 target;
            if (collapseToFirst) target = pb.vertices[indices[0]];
            else
            {
                target = Vector3.zero;
                int n = 0;
                foreach (int i in indices) if (i >= 0 && i < pb.vertexCount) { target += pb.vertices[i]; n++; }
                target /= n;
            }
            var verts = (Vector3[])pb.vertices.Clone();
            var joined = new List<int>();
            for (int i = 0; i < verts.Length; i++)
                if (groupSet.Contains(lookup[i])) { verts[i] = target; joined.Add(i); }
            pb.SetVertices(verts);
            var groups = new List<pb_IntArray>();
            foreach (var g in pb.sharedIndices)
            {
                bool inJoin = false;
                foreach (int i in g.array) if (i >= 0 && i < lookup.Length && groupSet.Contains(lookup[i])) { inJoin = true; break; }
                if (!inJoin) groups.Add(g);
            }
            groups.Add(new pb_IntArray(joined.ToArray()));
            pb.SetSharedIndices(groups);

            // Triangles with two corners in one group have no area any more.
            lookup = pb_MeshBuilder.SharedLookup(pb);
            var faces = new List<pb_Face>();
            foreach (var f in pb.faces)
            {
                var keep = new List<int>();
                int[] t = f.indices;
                for (int k = 0; k + 2 < t.Length; k += 3)
                {
                    int a = lookup[t[k]], b = lookup[t[k + 1]], c = lookup[t[k + 2]];
                    if (a == b || b == c || a == c) continue;
                    keep.Add(t[k]); keep.Add(t[k + 1]); keep.Add(t[k + 2]);
                }
                if (keep.Count == 0) continue;
                f.SetIndices(keep.ToArray());
                faces.Add(f);
            }
            pb.SetFaces(faces);
            pb.RemoveUnusedVertices();
            for (int i = 0; i < pb.vertexCount; i++) if ((pb.vertices[i] - target).sqrMagnitude < 1e-12f) { collapsedIndex = i; break; }
            return true;
        }

        /// <summary>Adds the points (local space) to the face, each on the perimeter edge nearest it, and
        /// re-triangulates the face; colors colour the new vertices. newFace: the face as rebuilt.</summary>
        public static bool AppendVerticesToFace(pb_Object pb, pb_Face face, Vector3[] points, Color[] colors, ref pb_Face newFace)
        {
            if (pb == null || face == null || points == null || points.Length == 0) return false;
            var loop = new List<Vector3>(pb_MeshBuilder.LoopPositions(pb, face));
            if (loop.Count < 3) return false;
            foreach (var p in points)
            {
                int best = 0;
                float bestD = float.MaxValue;
                for (int i = 0; i < loop.Count; i++)
                {
                    float d = DistanceToSegment(p, loop[i], loop[(i + 1) % loop.Count]);
                    if (d < bestD) { bestD = d; best = i; }
                }
                loop.Insert(best + 1, p);
            }
            var created = pb_MeshBuilder.ReplaceFaces(pb, new List<pb_Face> { face }, new List<(Vector3[], pb_Face)> { (loop.ToArray(), face) });
            if (created.Count == 0 || created[0] == null) return false;
            newFace = created[0];
            if (colors != null && colors.Length > 0)
            {
                var all = pb.colors != null && pb.colors.Length == pb.vertexCount ? (Color[])pb.colors.Clone() : White(pb.vertexCount);
                foreach (int i in newFace.distinctIndices)
                    for (int k = 0; k < points.Length && k < colors.Length; k++)
                        if ((pb.vertices[i] - points[k]).sqrMagnitude < 1e-12f) all[i] = colors[k];
                pb.SetColors(all);
            }
            return true;
        }

        private static Color[] White(int n)
        {
            var c = new Color[n];
            for (int i = 0; i < n; i++) c[i] = Color.white;
            return c;
        }

        private static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            float t = len2 < 1e-12f ? 0f : Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
            return (a + ab * t - p).magnitude;
        }
    }
}
