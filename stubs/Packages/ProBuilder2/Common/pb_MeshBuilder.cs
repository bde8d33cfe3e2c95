// Stand-in for ProBuilder 2: internal helpers of this stand-in (not a ProBuilder type) that the
// pb_Object, the shape generators and the mesh operations share: polygon triangulation (ear
// clipping), appending polygons as faces, shared-index groups by position, vertex renumbering.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ProBuilder2.Common
{
    /// <summary>
    /// Builds and edits pb_Object meshes from point polygons: each polygon is ear-clipped in its
    /// own plane, falling back to a fan when its normal is near zero or no ear is found, then
    /// appended as a face with its own vertices and zeroed UV and extra channels. Vertices are
    /// grouped into shared-index groups by position rounded to 1e-4, and each vertex gets its own
    /// UV group. CreateObject calls append, regroup, ToMesh and Refresh in that order. ReplaceFaces
    /// copies each old face's settings onto its replacement and adds null where a polygon yields no
    /// face, so results stay aligned with inputs; it then regroups and drops unused vertices.
    /// </summary>
    internal static class pb_MeshBuilder
    {
        /// <summary>A new GameObject with MeshFilter, MeshRenderer and a pb_Object holding the polygons (each its own face), refreshed.</summary>
        internal static pb_Object CreateObject(string name, List<Vector3[]> polygons, int smoothingGroup = 0)
        {
            var go = new GameObject(name);
            go.AddComponent<MeshFilter>();
            var renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = pb_Constant.DefaultMaterial;
            var pb = go.AddComponent<pb_Object>();
            AppendPolygons(pb, polygons, pb_Constant.DefaultMaterial, smoothingGroup);
            RebuildSharedIndices(pb);
            pb.ToMesh();
            pb.Refresh();
            return pb;
        }

        /// <summary>Adds each polygon (points in winding order) as a face with its own vertices; returns the new faces.</summary>
        internal static List<pb_Face> AppendPolygons(pb_Object pb, List<Vector3[]> polygons, Material material, int smoothingGroup = 0)
        {
            var verts = new List<Vector3>(pb.vertices);
            var uvs = new List<Vector2>(pb.uv != null && pb.uv.Length == pb.vertexCount ? pb.uv : new Vector2[pb.vertexCount]);
            var colors = pb.colors != null && pb.colors.Length == pb.vertexCount ? new List<Color>(pb.colors) : null;
            var uv3 = pb.uv3 != null && pb.uv3.Count == pb.vertexCount ? new List<Vector4>(pb.uv3) : null;
            var uv4 = pb.uv4 != null && pb.uv4.Count == pb.vertexCount ? new List<Vector4>(pb.uv4) : null;
            var faces = new List<pb_Face>(pb.faces);
            var added = new List<pb_Face>();
            foreach (var poly in polygons)
            {
                int[] local = Triangulate(poly);
                if (local == null || local.Length < 3) continue;
                int start = verts.Count;
                verts.AddRange(poly);
                for (int i = 0; i < poly.Length; i++)
                {
                    uvs.Add(Vector2.zero);
                    colors?.Add(Color.white);
                    uv3?.Add(Vector4.zero);
                    uv4?.Add(Vector4.zero);
                }
                var tris = new int[local.Length];
                for (int i = 0; i < local.Length; i++) tris[i] = start + local[i];
                var face = new pb_Face(tris) { material = material, smoothingGroup = smoothingGroup };
                faces.Add(face);
                added.Add(face);
            }
            pb.SetRaw(verts.ToArray(), uvs.ToArray(), colors?.ToArray(), faces.ToArray(), uv3, uv4);
            return added;
        }

        /// <summary>Groups vertices that share a position (to 1e-4) into pb.sharedIndices.</summary>
        internal static void RebuildSharedIndices(pb_Object pb)
        {
            var groups = new Dictionary<(long, long, long), List<int>>();
            var order = new List<List<int>>();
            Vector3[] v = pb.vertices;
            for (int i = 0; i < v.Length; i++)
            {
                var key = (Round(v[i].x), Round(v[i].y), Round(v[i].z));
                if (!groups.TryGetValue(key, out var list)) { groups[key] = list = new List<int>(); order.Add(list); }
                list.Add(i);
            }
            var shared = new pb_IntArray[order.Count];
            for (int g = 0; g < order.Count; g++) shared[g] = new pb_IntArray(order[g].ToArray());
            pb.SetSharedIndices(shared);
            var uvShared = new pb_IntArray[v.Length];
            for (int i = 0; i < v.Length; i++) uvShared[i] = new pb_IntArray(new[] { i });
            pb.SetSharedIndicesUV(uvShared);
        }

        /// <summary>Keeps the existing shared groups (less indices past the end) and puts each vertex in none
        /// into the group at its position, or a new one; the UV groups become one a vertex.</summary>
        internal static void UpdateSharedIndices(pb_Object pb)
        {
            Vector3[] v = pb.vertices;
            var groups = new List<List<int>>();
            var byKey = new Dictionary<(long, long, long), int>();
            var assigned = new bool[v.Length];
            foreach (var g in pb.sharedIndices ?? new pb_IntArray[0])
            {
                var kept = new List<int>();
                foreach (int i in g.array)
                    if (i >= 0 && i < v.Length && !assigned[i]) { kept.Add(i); assigned[i] = true; }
                if (kept.Count == 0) continue;
                var key = (Round(v[kept[0]].x), Round(v[kept[0]].y), Round(v[kept[0]].z));
                if (!byKey.ContainsKey(key)) byKey[key] = groups.Count;
                groups.Add(kept);
            }
            for (int i = 0; i < v.Length; i++)
            {
                if (assigned[i]) continue;
                var key = (Round(v[i].x), Round(v[i].y), Round(v[i].z));
                if (byKey.TryGetValue(key, out int g)) groups[g].Add(i);
                else { byKey[key] = groups.Count; groups.Add(new List<int> { i }); }
            }
            var shared = new pb_IntArray[groups.Count];
            for (int g = 0; g < groups.Count; g++) shared[g] = new pb_IntArray(groups[g].ToArray());
            pb.SetSharedIndices(shared);
            var uvShared = new pb_IntArray[v.Length];
            for (int i = 0; i < v.Length; i++) uvShared[i] = new pb_IntArray(new[] { i });
            pb.SetSharedIndicesUV(uvShared);
        }

        /// <summary>Replaces faces by polygons given as point loops (with the old face's material and UV settings); drops unused vertices.
        /// Returns the new face of each polygon, in order (null where one could not be triangulated).</summary>
        internal static List<pb_Face> ReplaceFaces(pb_Object pb, List<pb_Face> remove, List<(Vector3[] loop, pb_Face like)> polygons)
        {
            var faces = new List<pb_Face>(pb.faces);
            foreach (var f in remove) faces.Remove(f);
            pb.SetFaces(faces);
            var created = new List<pb_Face>();
            foreach (var (loop, like) in polygons)
            {
                var added = AppendPolygons(pb, new List<Vector3[]> { loop }, like != null ? like.material : pb_Constant.DefaultMaterial, like != null ? like.smoothingGroup : 0);
                if (added.Count == 0) created.Add(null); // keeps the list in step with the polygons
                foreach (var f in added)
                {
                    if (like != null) { f.uv = new pb_UV(like.uv); f.elementGroup = like.elementGroup; }
                    created.Add(f);
                }
            }
            UpdateSharedIndices(pb);
            pb.RemoveUnusedVertices();
            return created;
        }

        /// <summary>The face's perimeter loop as positions.</summary>
        internal static Vector3[] LoopPositions(pb_Object pb, pb_Face face)
        {
            var loop = PerimeterLoop(face);
            var pts = new Vector3[loop.Count];
            for (int i = 0; i < pts.Length; i++) pts[i] = pb.vertices[loop[i]];
            return pts;
        }

        private static long Round(float f) { return (long)Math.Round(f * 10000.0); }

        /// <summary>Keeps the listed vertices (in that order) and renumbers faces and shared groups.</summary>
        internal static void KeepVertices(pb_Object pb, List<int> keep)
        {
            var map = new Dictionary<int, int>();
            for (int n = 0; n < keep.Count; n++) map[keep[n]] = n;
            var verts = new Vector3[keep.Count];
            var uvs = new Vector2[keep.Count];
            Color[] colors = pb.colors != null && pb.colors.Length == pb.vertexCount ? new Color[keep.Count] : null;
            List<Vector4> uv3 = pb.uv3 != null && pb.uv3.Count == pb.vertexCount ? new List<Vector4>() : null;
            List<Vector4> uv4 = pb.uv4 != null && pb.uv4.Count == pb.vertexCount ? new List<Vector4>() : null;
            bool hasUV = pb.uv != null && pb.uv.Length == pb.vertexCount;
            for (int n = 0; n < keep.Count; n++)
            {
                int o = keep[n];
                verts[n] = pb.vertices[o];
                if (hasUV) uvs[n] = pb.uv[o];
                if (colors != null) colors[n] = pb.colors[o];
                uv3?.Add(pb.uv3[o]);
                uv4?.Add(pb.uv4[o]);
            }
            foreach (var f in pb.faces) f.Remap(map);
            pb.SetRaw(verts, uvs, colors, pb.faces, uv3, uv4);
            pb.SetSharedIndices(RemapGroups(pb.sharedIndices, map));
            pb.SetSharedIndicesUV(RemapGroups(pb.sharedIndicesUV, map));
        }

        private static pb_IntArray[] RemapGroups(pb_IntArray[] groups, Dictionary<int, int> map)
        {
            var result = new List<pb_IntArray>();
            if (groups == null) return result.ToArray();
            foreach (var g in groups)
            {
                var kept = new List<int>();
                foreach (int i in g.array) if (map.TryGetValue(i, out int n)) kept.Add(n);
                if (kept.Count > 0) result.Add(new pb_IntArray(kept.ToArray()));
            }
            return result.ToArray();
        }

        /// <summary>The shared group of each vertex (vertex index -> group index).</summary>
        internal static int[] SharedLookup(pb_Object pb)
        {
            var lookup = new int[pb.vertexCount];
            for (int i = 0; i < lookup.Length; i++) lookup[i] = -1;
            var shared = pb.sharedIndices;
            for (int g = 0; g < shared.Length; g++)
                foreach (int i in shared[g].array)
                    if (i >= 0 && i < lookup.Length) lookup[i] = g;
            int next = shared.Length;
            for (int i = 0; i < lookup.Length; i++) if (lookup[i] < 0) lookup[i] = next++;
            return lookup;
        }

        /// <summary>The face's perimeter as vertex indices in winding order (one loop).</summary>
        internal static List<int> PerimeterLoop(pb_Face face)
        {
            var loop = new List<int>();
            foreach (var e in face.edges)
            {
                if (loop.Count > 0 && e.x == loop[0]) break;
                loop.Add(e.x);
            }
            return loop;
        }

        /// <summary>Ear-clipping triangulation of a simple polygon; the triangles keep the polygon's winding. Local indices.</summary>
        internal static int[] Triangulate(Vector3[] poly)
        {
            int n = poly == null ? 0 : poly.Length;
            if (n < 3) return null;
            if (n == 3) return new[] { 0, 1, 2 };
            Vector3 normal = pb_Math.Normal(poly);
            if (normal.sqrMagnitude < 1e-12f) return Fan(n);
            // 2D coordinates in the polygon's plane.
            Vector3 axisU = Mathf.Abs(normal.y) < 0.9f ? Vector3.Cross(Vector3.up, normal).normalized : Vector3.Cross(Vector3.right, normal).normalized;
            Vector3 axisV = Vector3.Cross(normal, axisU);
            var p = new Vector2[n];
            for (int i = 0; i < n; i++) p[i] = new Vector2(Vector3.Dot(poly[i], axisU), Vector3.Dot(poly[i], axisV));
            // Signed area in that frame tells the sense in which the loop runs.
            float area = 0f;
            for (int i = 0; i < n; i++) { var a = p[i]; var b = p[(i + 1) % n]; area += a.x * b.y - b.x * a.y; }
            bool ccw = area > 0f;

            var idx = new List<int>();
            for (int i = 0; i < n; i++) idx.Add(i);
            var result = new List<int>();
            int guard = 0;
            while (idx.Count > 3 && guard++ < n * n)
            {
                bool clipped = false;
                for (int k = 0; k < idx.Count; k++)
                {
                    int i0 = idx[(k + idx.Count - 1) % idx.Count], i1 = idx[k], i2 = idx[(k + 1) % idx.Count];
                    float cross = Cross(p[i1] - p[i0], p[i2] - p[i1]);
                    if (ccw ? cross <= 1e-9f : cross >= -1e-9f) continue; // reflex corner
                    bool inside = false;
                    foreach (int j in idx)
                    {
                        if (j == i0 || j == i1 || j == i2) continue;
                        if (InTriangle(p[j], p[i0], p[i1], p[i2])) { inside = true; break; }
                    }
                    if (inside) continue;
                    result.Add(i0); result.Add(i1); result.Add(i2);
                    idx.RemoveAt(k);
                    clipped = true;
                    break;
                }
                if (!clipped) break;
            }
            if (idx.Count == 3) { result.Add(idx[0]); result.Add(idx[1]); result.Add(idx[2]); }
            else if (idx.Count > 3) for (int k = 1; k + 1 < idx.Count; k++) { result.Add(idx[0]); result.Add(idx[k]); result.Add(idx[k + 1]); }
            return result.ToArray();
        }

        private static int[] Fan(int n)
        {
            var r = new List<int>();
            for (int k = 1; k + 1 < n; k++) { r.Add(0); r.Add(k); r.Add(k + 1); }
            return r.ToArray();
        }

        private static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        private static bool InTriangle(Vector2 q, Vector2 a, Vector2 b, Vector2 c)
        {
            float d1 = Cross(b - a, q - a), d2 = Cross(c - b, q - b), d3 = Cross(a - c, q - c);
            bool neg = d1 < 0 || d2 < 0 || d3 < 0, pos = d1 > 0 || d2 > 0 || d3 > 0;
            return !(neg && pos);
        }
    }
}
