// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pbMeshOps.ResetPbObjectWithMeshFilter,
// rebuilding a pb_Object from the mesh in its MeshFilter. Written from the callers.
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
    }
}
