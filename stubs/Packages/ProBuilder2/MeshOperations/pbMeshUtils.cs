// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pbMeshUtils, edge loops and
// edge rings over the mesh's shared vertices (as on a quad mesh: a loop goes on straight through
// each four-edge vertex; a ring steps across each quad to the opposite edge). Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;

namespace ProBuilder2.MeshOperations
{
    public static class pbMeshUtils
    {
        /// <summary>Adds to the edges the loops through them; true when the loops add edges.</summary>
        public static bool GetEdgeLoop(pb_Object pb, pb_Edge[] edges, out pb_Edge[] loop)
        {
            var topo = new Topology(pb);
            var result = new List<pb_Edge>();
            var seen = new HashSet<(int, int)>();
            foreach (var e in edges)
            {
                var start = topo.Universal(e);
                foreach (var u in topo.Loop(start))
                    if (seen.Add(Topology.Key(u))) result.Add(topo.Local(u));
            }
            loop = result.ToArray();
            return loop.Length > edges.Length;
        }

        /// <summary>The edges and the rings through them.</summary>
        public static IEnumerable<pb_Edge> GetEdgeRing(pb_Object pb, pb_Edge[] edges)
        {
            var topo = new Topology(pb);
            var result = new List<pb_Edge>();
            var seen = new HashSet<(int, int)>();
            foreach (var e in edges)
            {
                var start = topo.Universal(e);
                foreach (var u in topo.Ring(start))
                    if (seen.Add(Topology.Key(u))) result.Add(topo.Local(u));
            }
            return result;
        }
    }

    /// <summary>Internal helper of this stand-in: edges in shared-index space ("universal" edges) and their faces.</summary>
    internal sealed class Topology
    {
        private readonly pb_Object pb;
        public readonly int[] lookup;
        private readonly Dictionary<(int, int), List<pb_Face>> facesOfEdge = new Dictionary<(int, int), List<pb_Face>>();
        private readonly Dictionary<(int, int), pb_Edge> localOf = new Dictionary<(int, int), pb_Edge>();
        private readonly Dictionary<int, List<(int, int)>> edgesAt = new Dictionary<int, List<(int, int)>>();

        public Topology(pb_Object pb)
        {
            this.pb = pb;
            lookup = pb_MeshBuilder.SharedLookup(pb);
            foreach (var f in pb.faces)
            {
                foreach (var e in f.edges)
                {
                    var u = Universal(e);
                    var k = Key(u);
                    if (!facesOfEdge.TryGetValue(k, out var list))
                    {
                        facesOfEdge[k] = list = new List<pb_Face>();
                        localOf[k] = e;
                        Add(k.Item1, k);
                        Add(k.Item2, k);
                    }
                    if (!list.Contains(f)) list.Add(f);
                }
            }
        }

        private void Add(int v, (int, int) k)
        {
            if (!edgesAt.TryGetValue(v, out var l)) edgesAt[v] = l = new List<(int, int)>();
            l.Add(k);
        }

        public (int a, int b) Universal(pb_Edge e)
        {
            int a = e.x >= 0 && e.x < lookup.Length ? lookup[e.x] : -1;
            int b = e.y >= 0 && e.y < lookup.Length ? lookup[e.y] : -1;
            return (a, b);
        }

        public static (int, int) Key((int a, int b) u) { return u.a < u.b ? (u.a, u.b) : (u.b, u.a); }

        public pb_Edge Local((int a, int b) u)
        {
            return localOf.TryGetValue(Key(u), out var e) ? e : new pb_Edge(-1, -1);
        }

        public List<pb_Face> Faces((int a, int b) u)
        {
            return facesOfEdge.TryGetValue(Key(u), out var l) ? l : new List<pb_Face>();
        }

        /// <summary>The edge and its loop both ways.</summary>
        public List<(int a, int b)> Loop((int a, int b) start)
        {
            var result = new List<(int, int)> { start };
            var seen = new HashSet<(int, int)> { Key(start) };
            Walk(start, start.b, result, seen);
            Walk(start, start.a, result, seen);
            return result;
        }

        private void Walk((int a, int b) edge, int vertex, List<(int, int)> result, HashSet<(int, int)> seen)
        {
            for (int guard = 0; guard < 100000; guard++)
            {
                if (!edgesAt.TryGetValue(vertex, out var around) || around.Count != 4) return;
                var myFaces = Faces(edge);
                (int, int) next = default;
                bool found = false;
                foreach (var k in around)
                {
                    if (k == Key(edge)) continue;
                    bool sharesFace = false;
                    foreach (var f in Faces(k)) if (myFaces.Contains(f)) { sharesFace = true; break; }
                    if (!sharesFace) { next = k; found = true; break; }
                }
                if (!found || !seen.Add(next)) return;
                result.Add(next);
                int other = next.Item1 == vertex ? next.Item2 : next.Item1;
                edge = (vertex, other);
                vertex = other;
            }
        }

        /// <summary>The edge and its ring both ways.</summary>
        public List<(int a, int b)> Ring((int a, int b) start)
        {
            var result = new List<(int, int)> { start };
            var seen = new HashSet<(int, int)> { Key(start) };
            foreach (var f0 in Faces(start))
            {
                var edge = start;
                var face = f0;
                for (int guard = 0; guard < 100000 && face != null; guard++)
                {
                    var opposite = Opposite(face, edge);
                    if (opposite == null || !seen.Add(Key(opposite.Value))) break;
                    result.Add(opposite.Value);
                    edge = opposite.Value;
                    pb_Face nextFace = null;
                    foreach (var g in Faces(edge)) if (g != face) { nextFace = g; break; }
                    face = nextFace;
                }
            }
            return result;
        }

        /// <summary>In a four-edge face, the edge that shares no vertex with the given one.</summary>
        private (int a, int b)? Opposite(pb_Face face, (int a, int b) edge)
        {
            var es = face.edges;
            if (es.Length != 4) return null;
            foreach (var e in es)
            {
                var u = Universal(e);
                if (u.a != edge.a && u.a != edge.b && u.b != edge.a && u.b != edge.b) return u;
            }
            return null;
        }
    }
}
