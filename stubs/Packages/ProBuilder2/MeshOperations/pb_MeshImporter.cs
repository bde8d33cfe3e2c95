// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pb_MeshImporter, turning a
// UnityEngine.Mesh into the pb_Object's faces: one face a triangle with vertices of its own,
// optionally joining pairs of coplanar triangles into quads. Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
    public class pb_MeshImporter
    {
        public class Settings
        {
            /// <summary>Join two triangles that share an edge and lie in one plane into a quad.</summary>
            public bool quads = true;
            /// <summary>Put every face in smoothing group 1 (normals averaged across shared vertices).</summary>
            public bool smoothing = true;
        }

        private readonly pb_Object pb;

        public pb_MeshImporter(pb_Object target)
        {
            pb = target;
        }

        /// <summary>Imports the GameObject's MeshFilter mesh with its renderer's materials.</summary>
        public bool Import(GameObject go, Settings settings)
        {
            if (go == null) return false;
            var filter = go.GetComponent<MeshFilter>();
            if (filter == null || filter.sharedMesh == null) return false;
            var renderer = go.GetComponent<MeshRenderer>();
            return Import(filter.sharedMesh, renderer != null ? renderer.sharedMaterials : new Material[0], settings);
        }

        public bool Import(Mesh mesh, Material[] materials, Settings settings)
        {
            if (mesh == null || pb == null) return false;
            settings = settings ?? new Settings();
            Vector3[] mv = mesh.vertices;
            Vector2[] muv = mesh.uv;
            bool hasUV = muv != null && muv.Length == mv.Length;
            Color[] mc = mesh.colors;
            bool hasColor = mc != null && mc.Length == mv.Length;

            var verts = new List<Vector3>();
            var uvs = new List<Vector2>();
            var colors = hasColor ? new List<Color>() : null;
            var faces = new List<pb_Face>();
            for (int s = 0; s < mesh.subMeshCount; s++)
            {
                int[] tris = mesh.GetTriangles(s);
                Material mat = materials != null && s < materials.Length && materials[s] != null ? materials[s] : pb_Constant.DefaultMaterial;
                var triangles = new List<int[]>();
                for (int t = 0; t + 2 < tris.Length; t += 3) triangles.Add(new[] { tris[t], tris[t + 1], tris[t + 2] });
                var used = new bool[triangles.Count];
                for (int a = 0; a < triangles.Count; a++)
                {
                    if (used[a]) continue;
                    used[a] = true;
                    int[] corners = triangles[a];
                    if (settings.quads)
                    {
                        for (int b = a + 1; b < triangles.Count; b++)
                        {
                            if (used[b]) continue;
                            int[] quad = QuadOf(mv, triangles[a], triangles[b]);
                            if (quad == null) continue;
                            used[b] = true;
                            corners = quad;
                            break;
                        }
                    }
                    int start = verts.Count;
                    foreach (int i in corners)
                    {
                        verts.Add(mv[i]);
                        uvs.Add(hasUV ? muv[i] : Vector2.zero);
                        colors?.Add(mc[i]);
                    }
                    int[] faceTris = corners.Length == 3
                        ? new[] { start, start + 1, start + 2 }
                        : new[] { start, start + 1, start + 2, start, start + 2, start + 3 };
                    faces.Add(new pb_Face(faceTris) { material = mat, manualUV = hasUV, smoothingGroup = settings.smoothing ? 1 : 0 });
                }
            }
            pb.SetRaw(verts.ToArray(), uvs.ToArray(), colors?.ToArray(), faces.ToArray(), null, null);
            pb.SetSharedIndices(new pb_IntArray[0]);
            pb_MeshBuilder.RebuildSharedIndices(pb);
            pb.ToMesh();
            pb.Refresh();
            return true;
        }

        /// <summary>The four corners (in winding order) when the triangles share an edge, wind alike and lie in one plane; else null.</summary>
        private static int[] QuadOf(Vector3[] v, int[] t1, int[] t2)
        {
            for (int i = 0; i < 3; i++)
            {
                int a = t1[i], b = t1[(i + 1) % 3], c = t1[(i + 2) % 3];
                for (int j = 0; j < 3; j++)
                {
                    // t2 must run b -> a on the shared edge.
                    if (t2[j] != b || t2[(j + 1) % 3] != a) continue;
                    int d = t2[(j + 2) % 3];
                    Vector3 n1 = Vector3.Cross(v[b] - v[a], v[c] - v[a]).normalized;
                    Vector3 n2 = Vector3.Cross(v[a] - v[b], v[d] - v[b]).normalized;
                    if (Vector3.Dot(n1, n2) < 0.999f) return null;
                    // Loop: a, d, b, c (d sits across the edge a-b from c).
                    var quad = new[] { a, d, b, c };
                    return IsConvex(v, quad, n1) ? quad : null;
                }
            }
            return null;
        }

        private static bool IsConvex(Vector3[] v, int[] q, Vector3 n)
        {
            for (int i = 0; i < 4; i++)
            {
                Vector3 e1 = v[q[(i + 1) % 4]] - v[q[i]], e2 = v[q[(i + 2) % 4]] - v[q[(i + 1) % 4]];
                if (Vector3.Dot(Vector3.Cross(e1, e2), n) <= 0f) return false;
            }
            return true;
        }
    }
}
