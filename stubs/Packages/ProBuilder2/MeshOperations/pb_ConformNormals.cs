// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pb_ConformNormals, making
// neighbouring faces wind the same way (a shared edge runs opposite ways in the two faces); in each
// connected patch the way most faces already face wins. Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;

namespace ProBuilder2.MeshOperations
{
    public static class pb_ConformNormals
    {
        public static pb_ActionResult ConformNormals(pb_Object pb, IEnumerable<pb_Face> faces)
        {
            var list = new List<pb_Face>(faces);
            int[] lookup = pb_MeshBuilder.SharedLookup(pb);
            // Directed perimeter edges of each face in shared-index space.
            var edgesOf = new Dictionary<pb_Face, List<(int a, int b)>>();
            foreach (var f in list)
            {
                var e = new List<(int, int)>();
                foreach (var edge in f.edges) e.Add((lookup[edge.x], lookup[edge.y]));
                edgesOf[f] = e;
            }
            var visited = new HashSet<pb_Face>();
            int flippedTotal = 0;
            foreach (var start in list)
            {
                if (visited.Contains(start)) continue;
                var patch = new List<pb_Face>();
                var flip = new Dictionary<pb_Face, bool> { [start] = false };
                var queue = new Queue<pb_Face>();
                queue.Enqueue(start);
                visited.Add(start);
                while (queue.Count > 0)
                {
                    var f = queue.Dequeue();
                    patch.Add(f);
                    foreach (var g in list)
                    {
                        if (visited.Contains(g)) continue;
                        int relation = Relation(edgesOf[f], edgesOf[g]);
                        if (relation == 0) continue;
                        // Same direction on a shared edge: g winds against f.
                        flip[g] = relation > 0 ? !flip[f] : flip[f];
                        visited.Add(g);
                        queue.Enqueue(g);
                    }
                }
                int flips = 0;
                foreach (var f in patch) if (flip[f]) flips++;
                bool invert = flips * 2 > patch.Count;
                foreach (var f in patch)
                {
                    if (flip[f] != invert) { f.ReverseIndices(); flippedTotal++; }
                }
            }
            return flippedTotal > 0
                ? new pb_ActionResult(Status.Success, "Reversed " + flippedTotal + " Faces")
                : new pb_ActionResult(Status.NoChange, "Faces Uniform");
        }

        /// <summary>+1 when the faces share an edge running the same way, -1 when it runs opposite ways, 0 when they share none.</summary>
        private static int Relation(List<(int a, int b)> f, List<(int a, int b)> g)
        {
            foreach (var e in f)
                foreach (var o in g)
                {
                    if (e.a == o.a && e.b == o.b) return 1;
                    if (e.a == o.b && e.b == o.a) return -1;
                }
            return 0;
        }
    }
}
