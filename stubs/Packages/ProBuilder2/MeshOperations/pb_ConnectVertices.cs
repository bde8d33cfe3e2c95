// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pb_ConnectVertices.Connect,
// cutting each face that holds two or more of the vertices (not side by side) through them.
// Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
    public static class pb_ConnectVertices
    {
        /// <summary>True when a face was cut; result: the vertices now at the given vertices' positions.</summary>
        public static bool Connect(pb_Object pb, int[] indices, out int[] result)
        {
            result = new int[0];
            if (indices == null || indices.Length < 2) return false;
            int[] lookup = pb_MeshBuilder.SharedLookup(pb);
            var groups = new HashSet<int>();
            var positions = new List<Vector3>();
            foreach (int i in indices)
            {
                if (i < 0 || i >= lookup.Length) continue;
                if (groups.Add(lookup[i])) positions.Add(pb.vertices[i]);
            }
            if (pb_SplitCore.SplitAtCorners(pb, groups) == 0) return false;
            var found = new List<int>();
            for (int i = 0; i < pb.vertexCount; i++)
                foreach (var p in positions)
                    if ((pb.vertices[i] - p).sqrMagnitude < 1e-10f) { found.Add(i); break; }
            result = found.ToArray();
            return true;
        }
    }
}
