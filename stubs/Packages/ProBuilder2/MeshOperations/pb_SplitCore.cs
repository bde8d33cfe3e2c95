// Stand-in for ProBuilder 2: internal helper of this stand-in (not a ProBuilder type) behind
// pb_ConnectEdges, pb_Subdivide and pb_ConnectVertices: cuts faces through edge midpoints or through
// chosen corners, re-using pb_MeshBuilder to replace the faces.
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
    internal static class pb_SplitCore
    {
        private struct Corner
        {
            public Vector3 position;
            public bool marked;
        }

        /// <summary>Inserts the midpoint of every edge in cut into each face that has it; a face in
        /// connect with two or more cut edges is split through those midpoints (two: straight across,
        /// more: to the face's centre). Returns the faces the connect faces became.</summary>
        internal static List<pb_Face> SplitEdges(pb_Object pb, HashSet<(int, int)> cut, ICollection<pb_Face> connect)
        {
            var topo = new Topology(pb);
            var remove = new List<pb_Face>();
            var polygons = new List<(Vector3[], pb_Face)>();
            var fromConnect = new List<int>();
            foreach (var face in pb.faces)
            {
                var loop = pb_MeshBuilder.PerimeterLoop(face);
                var corners = new List<Corner>();
                int marked = 0;
                for (int i = 0; i < loop.Count; i++)
                {
                    int a = loop[i], b = loop[(i + 1) % loop.Count];
                    corners.Add(new Corner { position = pb.vertices[a] });
                    var key = Topology.Key((topo.lookup[a], topo.lookup[b]));
                    if (cut.Contains(key))
                    {
                        corners.Add(new Corner { position = (pb.vertices[a] + pb.vertices[b]) * 0.5f, marked = true });
                        marked++;
                    }
                }
                if (marked == 0) continue;
                remove.Add(face);
                bool split = connect != null && connect.Contains(face) && marked >= 2;
                var pieces = split ? Cut(corners) : new List<Vector3[]> { Positions(corners) };
                foreach (var piece in pieces)
                {
                    if (split) fromConnect.Add(polygons.Count);
                    polygons.Add((piece, face));
                }
            }
            if (remove.Count == 0) return new List<pb_Face>();
            var created = pb_MeshBuilder.ReplaceFaces(pb, remove, polygons);
            var result = new List<pb_Face>();
            foreach (int i in fromConnect) if (i < created.Count && created[i] != null) result.Add(created[i]);
            return result;
        }

        /// <summary>Splits each face through its corners that lie in the marked shared groups
        /// (two: straight across unless they are neighbours, more: to the centre). Returns how many faces were split.</summary>
        internal static int SplitAtCorners(pb_Object pb, HashSet<int> markedGroups)
        {
            int[] lookup = pb_MeshBuilder.SharedLookup(pb);
            var remove = new List<pb_Face>();
            var polygons = new List<(Vector3[], pb_Face)>();
            foreach (var face in pb.faces)
            {
                var loop = pb_MeshBuilder.PerimeterLoop(face);
                var corners = new List<Corner>();
                int marked = 0;
                foreach (int i in loop)
                {
                    bool m = markedGroups.Contains(lookup[i]);
                    if (m) marked++;
                    corners.Add(new Corner { position = pb.vertices[i], marked = m });
                }
                if (marked < 2) continue;
                if (marked == 2)
                {
                    int first = corners.FindIndex(c => c.marked), last = corners.FindLastIndex(c => c.marked);
                    if (last - first == 1 || (first == 0 && last == corners.Count - 1)) continue; // neighbours: nothing to cut
                }
                remove.Add(face);
                foreach (var piece in Cut(corners)) polygons.Add((piece, face));
            }
            if (remove.Count == 0) return 0;
            pb_MeshBuilder.ReplaceFaces(pb, remove, polygons);
            return remove.Count;
        }

        private static Vector3[] Positions(List<Corner> corners)
        {
            var p = new Vector3[corners.Count];
            for (int i = 0; i < p.Length; i++) p[i] = corners[i].position;
            return p;
        }

        /// <summary>Cuts a loop through its marked corners.</summary>
        private static List<Vector3[]> Cut(List<Corner> corners)
        {
            var marks = new List<int>();
            for (int i = 0; i < corners.Count; i++) if (corners[i].marked) marks.Add(i);
            var pieces = new List<Vector3[]>();
            int n = corners.Count;
            if (marks.Count == 2)
            {
                pieces.Add(Span(corners, marks[0], marks[1]).ToArray());
                pieces.Add(Span(corners, marks[1], marks[0]).ToArray());
                return pieces;
            }
            Vector3 center = Vector3.zero;
            foreach (var c in corners) center += c.position;
            center /= n;
            for (int k = 0; k < marks.Count; k++)
            {
                var span = Span(corners, marks[k], marks[(k + 1) % marks.Count]);
                span.Add(center);
                pieces.Add(span.ToArray());
            }
            return pieces;
        }

        /// <summary>The corners from index a round to index b, both included.</summary>
        private static List<Vector3> Span(List<Corner> corners, int a, int b)
        {
            var r = new List<Vector3>();
            int n = corners.Count;
            for (int i = a; ; i = (i + 1) % n)
            {
                r.Add(corners[i].position);
                if (i == b) break;
            }
            return r;
        }
    }
}
