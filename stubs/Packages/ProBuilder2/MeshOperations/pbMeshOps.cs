// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pbMeshOps.ResetPbObjectWithMeshFilter,
// rebuilding a pb_Object from the mesh in its MeshFilter, and Extrude, pushing faces out along their
// normals with side walls on their border. Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
    public static class pbMeshOps
    {
        /// <summary>Takes vertices, UVs and colours from the MeshFilter's mesh; the faces are kept when
        /// preserveFaces and they fit the mesh, else one face a triangle (material of its submesh).</summary>
        public static void ResetPbObjectWithMeshFilter(this pb_Object pb, bool preserveFaces = false)
        {
            var filter = pb.GetComponent<MeshFilter>();
            if (filter == null || filter.sharedMesh == null) return;
            Mesh m = filter.sharedMesh;
            Vector3[] verts = m.vertices;
            Vector2[] uv = m.uv;
            if (uv == null || uv.Length != verts.Length) uv = new Vector2[verts.Length];
            Color[] colors = m.colors;
            if (colors != null && colors.Length != verts.Length) colors = null;

            pb_Face[] faces = null;
            if (preserveFaces)
            {
                bool fits = true;
                foreach (var f in pb.faces) foreach (int i in f.indices) if (i < 0 || i >= verts.Length) fits = false;
                if (fits) faces = pb.faces;
            }
            if (faces == null)
            {
                var renderer = pb.GetComponent<MeshRenderer>();
                Material[] mats = renderer != null ? renderer.sharedMaterials : new Material[0];
                var list = new List<pb_Face>();
                for (int s = 0; s < m.subMeshCount; s++)
                {
                    int[] tris = m.GetTriangles(s);
                    Material mat = mats != null && s < mats.Length ? mats[s] : pb_Constant.DefaultMaterial;
                    for (int t = 0; t + 2 < tris.Length; t += 3)
                        list.Add(new pb_Face(new[] { tris[t], tris[t + 1], tris[t + 2] }) { material = mat, manualUV = true });
                }
                faces = list.ToArray();
            }
            pb.SetRaw(verts, uv, colors, faces, null, null);
            pb_MeshBuilder.RebuildSharedIndices(pb);
        }
    
        /// <summary>
        /// Moves the faces extrudeDistance along their normals and joins them to where they were with a
        /// quad wall on each border edge. As a group, faces that share an edge stay joined (one wall on
        /// the group's border; shared vertices move along the average normal); otherwise each face is
        /// pushed out on its own. appendedFaces are the walls.
        /// </summary>
        public static bool Extrude(this pb_Object pb, pb_Face[] faces, float extrudeDistance, bool extrudeAsGroup, out pb_Face[] appendedFaces)
        {
            appendedFaces = new pb_Face[0];
            if (pb == null || faces == null || faces.Length == 0) return false;
            int[] lookup = pb_MeshBuilder.SharedLookup(pb);
            var verts = new List<Vector3>(pb.vertices);
            Vector2[] uv0 = pb.uv != null && pb.uv.Length == pb.vertexCount ? pb.uv : new Vector2[pb.vertexCount];
            var uvs = new List<Vector2>(uv0);
            var colors = pb.colors != null && pb.colors.Length == pb.vertexCount ? new List<Color>(pb.colors) : null;
            var uv3 = pb.uv3 != null && pb.uv3.Count == pb.vertexCount ? new List<Vector4>(pb.uv3) : null;
            var uv4 = pb.uv4 != null && pb.uv4.Count == pb.vertexCount ? new List<Vector4>(pb.uv4) : null;

            // The normal of each face and, per shared vertex, the sum of the normals that move it.
            var normalOf = new Dictionary<pb_Face, Vector3>();
            var sumAt = new Dictionary<int, Vector3>();
            var edgeCount = new Dictionary<(int, int), int>();
            foreach (var f in faces)
            {
                if (f == null || normalOf.ContainsKey(f)) continue;
                int[] t = f.indices;
                Vector3 n = t.Length >= 3 ? Vector3.Cross(verts[t[1]] - verts[t[0]], verts[t[2]] - verts[t[0]]).normalized : Vector3.up;
                normalOf[f] = n;
                foreach (int i in f.distinctIndices)
                {
                    int k = extrudeAsGroup ? lookup[i] : i;
                    sumAt[k] = (sumAt.TryGetValue(k, out var s0) ? s0 : Vector3.zero) + n;
                }
                foreach (var e in f.edges)
                {
                    var key = Key(lookup[e.x], lookup[e.y]);
                    edgeCount[key] = (edgeCount.TryGetValue(key, out int c) ? c : 0) + 1;
                }
            }

            var walls = new List<pb_Face>();
            foreach (var f in normalOf.Keys)
            {
                // The face moves onto copies of its vertices; the old ones stay for the walls.
                var map = new Dictionary<int, int>();
                foreach (int i in f.distinctIndices)
                {
                    Vector3 dir = sumAt[extrudeAsGroup ? lookup[i] : i].normalized;
                    map[i] = verts.Count;
                    verts.Add(verts[i] + dir * extrudeDistance);
                    uvs.Add(uvs[i]);
                    colors?.Add(colors[i]);
                    uv3?.Add(uv3[i]);
                    uv4?.Add(uv4[i]);
                }
                Vector3 center = Vector3.zero;
                foreach (int i in f.distinctIndices) center += verts[i];
                center /= Mathf.Max(1, f.distinctIndices.Length);

                foreach (var e in f.edges)
                {
                    if (extrudeAsGroup && edgeCount[Key(lookup[e.x], lookup[e.y])] > 1) continue;
                    int a = verts.Count;
                    verts.Add(verts[e.x]); verts.Add(verts[e.y]); verts.Add(verts[map[e.y]]); verts.Add(verts[map[e.x]]);
                    uvs.Add(uvs[e.x]); uvs.Add(uvs[e.y]); uvs.Add(uvs[e.y]); uvs.Add(uvs[e.x]);
                    if (colors != null) { colors.Add(colors[e.x]); colors.Add(colors[e.y]); colors.Add(colors[e.y]); colors.Add(colors[e.x]); }
                    if (uv3 != null) { uv3.Add(uv3[e.x]); uv3.Add(uv3[e.y]); uv3.Add(uv3[e.y]); uv3.Add(uv3[e.x]); }
                    if (uv4 != null) { uv4.Add(uv4[e.x]); uv4.Add(uv4[e.y]); uv4.Add(uv4[e.y]); uv4.Add(uv4[e.x]); }
                    int[] tris = { a, a + 1, a + 2, a, a + 2, a + 3 };
                    // The wall faces away from the face's centre.
                    Vector3 outward = (verts[a] + verts[a + 1]) * 0.5f - center;
                    Vector3 wn = Vector3.Cross(verts[a + 1] - verts[a], verts[a + 2] - verts[a]);
                    if (Vector3.Dot(wn, outward) < 0f) tris = new[] { a, a + 2, a + 1, a, a + 3, a + 2 };
                    var wall = new pb_Face(tris);
                    wall.material = f.material;
                    wall.smoothingGroup = f.smoothingGroup;
                    walls.Add(wall);
                }
                f.Remap(map);
            }

            var all = new List<pb_Face>(pb.faces);
            all.AddRange(walls);
            pb.SetRaw(verts.ToArray(), uvs.ToArray(), colors?.ToArray(), all.ToArray(), uv3, uv4);
            pb_MeshBuilder.UpdateSharedIndices(pb);
            appendedFaces = walls.ToArray();
            return true;
        }

        private static (int, int) Key(int a, int b) { return a < b ? (a, b) : (b, a); }
}
}
