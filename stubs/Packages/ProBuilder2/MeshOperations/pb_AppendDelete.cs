// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pb_AppendDelete, deleting faces
// and adding back-facing copies of faces. Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
    public static class pb_AppendDelete
    {
        /// <summary>Removes the face and the vertices nothing uses any more.</summary>
        public static void DeleteFace(pb_Object pb, pb_Face face)
        {
            DeleteFaces(pb, new[] { face });
        }

        /// <summary>Removes the faces and the vertices nothing uses any more.</summary>
        public static void DeleteFaces(pb_Object pb, IEnumerable<pb_Face> faces)
        {
            var keep = new List<pb_Face>(pb.faces);
            foreach (var f in faces) keep.Remove(f);
            pb.SetFaces(keep);
            pb.RemoveUnusedVertices();
        }

        /// <summary>Adds, for each face, a copy with its own vertices wound the other way.</summary>
        public static void DuplicateAndFlip(pb_Object pb, pb_Face[] faces)
        {
            var verts = new List<Vector3>(pb.vertices);
            var uvs = new List<Vector2>(pb.uv != null && pb.uv.Length == pb.vertexCount ? pb.uv : new Vector2[pb.vertexCount]);
            var colors = pb.colors != null && pb.colors.Length == pb.vertexCount ? new List<Color>(pb.colors) : null;
            var uv3 = pb.uv3 != null && pb.uv3.Count == pb.vertexCount ? new List<Vector4>(pb.uv3) : null;
            var uv4 = pb.uv4 != null && pb.uv4.Count == pb.vertexCount ? new List<Vector4>(pb.uv4) : null;
            var all = new List<pb_Face>(pb.faces);
            foreach (var face in faces)
            {
                if (face == null) continue;
                var map = new Dictionary<int, int>();
                foreach (int i in face.distinctIndices)
                {
                    map[i] = verts.Count;
                    verts.Add(verts[i]);
                    uvs.Add(uvs[i]);
                    colors?.Add(colors[i]);
                    uv3?.Add(uv3[i]);
                    uv4?.Add(uv4[i]);
                }
                var copy = new pb_Face(face);
                copy.Remap(map);
                copy.ReverseIndices();
                all.Add(copy);
            }
            pb.SetRaw(verts.ToArray(), uvs.ToArray(), colors?.ToArray(), all.ToArray(), uv3, uv4);
            pb_MeshBuilder.UpdateSharedIndices(pb);
        }
    }
}
