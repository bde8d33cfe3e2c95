// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pb_Subdivide.Subdivide, cutting
// each face through the midpoints of all its edges to its centre (a quad becomes four quads); the
// neighbouring faces get the midpoints too. Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;

namespace ProBuilder2.MeshOperations
{
    public static class pb_Subdivide
    {
        public static pb_ActionResult Subdivide(this pb_Object pb, IList<pb_Face> faces, out pb_Face[] result)
        {
            result = new pb_Face[0];
            if (faces == null || faces.Count == 0) return new pb_ActionResult(Status.NoChange, "No Faces Selected");
            var topo = new Topology(pb);
            var cut = new HashSet<(int, int)>();
            var connect = new HashSet<pb_Face>();
            foreach (var f in faces)
            {
                if (f == null) continue;
                connect.Add(f);
                foreach (var e in f.edges) cut.Add(Topology.Key(topo.Universal(e)));
            }
            result = pb_SplitCore.SplitEdges(pb, cut, connect).ToArray();
            return new pb_ActionResult(Status.Success, "Subdivide " + connect.Count + " Faces");
        }
    }
}
