// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pb_ConnectEdges.Connect, cutting
// each face that holds two or more of the edges through the edges' midpoints (see pb_SplitCore).
// Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;

namespace ProBuilder2.MeshOperations
{
    public static class pb_ConnectEdges
    {
        public static pb_ActionResult Connect(pb_Object pb, IList<pb_Edge> edges, out pb_Face[] faces)
        {
            faces = new pb_Face[0];
            if (edges == null || edges.Count < 2) return new pb_ActionResult(Status.Failure, "Must Select 2+ Edges");
            var topo = new Topology(pb);
            var cut = new HashSet<(int, int)>();
            foreach (var e in edges) cut.Add(Topology.Key(topo.Universal(e)));
            var connect = new HashSet<pb_Face>();
            foreach (var f in pb.faces)
            {
                int count = 0;
                foreach (var e in f.edges) if (cut.Contains(Topology.Key(topo.Universal(e)))) count++;
                if (count >= 2) connect.Add(f);
            }
            if (connect.Count == 0) return new pb_ActionResult(Status.NoChange, "No Faces Hold 2+ Selected Edges");
            faces = pb_SplitCore.SplitEdges(pb, cut, connect).ToArray();
            return new pb_ActionResult(Status.Success, "Connected " + edges.Count + " Edges");
        }
    }
}
