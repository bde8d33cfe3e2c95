// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): pb_Object_Utility, lookups on a pb_Object
// (world-space vertices, the face that holds a triangle). Written from the callers.
using UnityEngine;

namespace ProBuilder2.Common
{
    public static class pb_Object_Utility
    {
        public static Vector3[] VerticesInWorldSpace(this pb_Object pb)
        {
            Vector3[] local = pb.vertices;
            var world = new Vector3[local.Length];
            for (int i = 0; i < local.Length; i++) world[i] = pb.transform.TransformPoint(local[i]);
            return world;
        }

        /// <summary>The world positions of the given vertices.</summary>
        public static Vector3[] VerticesInWorldSpace(this pb_Object pb, int[] indices)
        {
            var world = new Vector3[indices.Length];
            for (int i = 0; i < indices.Length; i++) world[i] = pb.transform.TransformPoint(pb.vertices[indices[i]]);
            return world;
        }

        /// <summary>Finds the face that holds the triangle (three vertex indices, any rotation).</summary>
        public static bool FaceWithTriangle(pb_Object pb, int[] triangle, out pb_Face face)
        {
            int index = -1;
            bool found = FaceWithTriangle(pb, triangle, ref index);
            face = found ? pb.faces[index] : null;
            return found;
        }

        /// <summary>Finds the index of the face that holds the triangle.</summary>
        public static bool FaceWithTriangle(pb_Object pb, int[] triangle, ref int faceIndex)
        {
            if (triangle == null || triangle.Length < 3) return false;
            var faces = pb.faces;
            for (int f = 0; f < faces.Length; f++)
            {
                int[] t = faces[f].indices;
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    for (int r = 0; r < 3; r++)
                    {
                        if (t[i + r] == triangle[0] && t[i + (r + 1) % 3] == triangle[1] && t[i + (r + 2) % 3] == triangle[2])
                        {
                            faceIndex = f;
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
