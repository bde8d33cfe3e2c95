// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pb_WeldVertices.WeldVertices,
// joining the shared groups of the given vertices that lie within delta of each other (they move to
// their mean position and become one group). Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
    public static class pb_WeldVertices
    {
        /// <summary>welds: one vertex of each group that took part in a weld.</summary>
        public static pb_ActionResult WeldVertices(pb_Object pb, int[] indices, float delta, out int[] welds)
        {
            welds = new int[0];
            if (indices == null || indices.Length < 2) return new pb_ActionResult(Status.NoChange, "Nothing to Weld");
            int[] lookup = pb_MeshBuilder.SharedLookup(pb);
            var shared = new List<List<int>>();
            foreach (var g in pb.sharedIndices) shared.Add(new List<int>(g.array));
            // Vertices missing from every group get one of their own.
            for (int i = 0; i < lookup.Length; i++) if (lookup[i] >= shared.Count) shared.Add(new List<int> { i });

            var groups = new List<int>();
            foreach (int i in indices) if (i >= 0 && i < lookup.Length && !groups.Contains(lookup[i])) groups.Add(lookup[i]);
            var clusterOf = new Dictionary<int, int>();
            var clusters = new List<List<int>>();
            float d2 = delta * delta;
            foreach (int g in groups)
            {
                Vector3 p = pb.vertices[shared[g][0]];
                int found = -1;
                for (int c = 0; c < clusters.Count && found < 0; c++)
                    foreach (int h in clusters[c])
                        if ((pb.vertices[shared[h][0]] - p).sqrMagnitude <= d2) { found = c; break; }
                if (found < 0) { found = clusters.Count; clusters.Add(new List<int>()); }
                clusters[found].Add(g);
                clusterOf[g] = found;
            }
            Vector3[] verts = (Vector3[])pb.vertices.Clone();
            var weldList = new List<int>();
            int welded = 0;
            var removeGroups = new HashSet<int>();
            foreach (var cluster in clusters)
            {
                if (cluster.Count < 2) continue;
                Vector3 mean = Vector3.zero;
                foreach (int g in cluster) mean += verts[shared[g][0]];
                mean /= cluster.Count;
                int into = cluster[0];
                foreach (int g in cluster)
                {
                    foreach (int i in shared[g]) verts[i] = mean;
                    if (g != into) { shared[into].AddRange(shared[g]); removeGroups.Add(g); }
                }
                welded += cluster.Count;
                weldList.Add(shared[into][0]);
            }
            if (welded == 0) return new pb_ActionResult(Status.NoChange, "Nothing to Weld");
            pb.SetVertices(verts);
            var result = new List<pb_IntArray>();
            for (int g = 0; g < shared.Count; g++) if (!removeGroups.Contains(g)) result.Add(new pb_IntArray(shared[g].ToArray()));
            pb.SetSharedIndices(result);
            welds = weldList.ToArray();
            return new pb_ActionResult(Status.Success, "Weld " + welded + (welded > 1 ? " Vertices" : " Vertex"));
        }
    }
}
