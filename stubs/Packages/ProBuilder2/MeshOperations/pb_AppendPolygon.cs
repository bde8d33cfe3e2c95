// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pb_AppendPolygon, a new face
// through existing vertices, and a whole object from a polygon outline (extruded into a prism).
// Written from the callers.
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
    public static class pb_AppendPolygon
    {
        /// <summary>Adds a face through the positions of the given vertices (with vertices of its own).
        /// unordered: the points are first sorted round their centre.</summary>
        public static pb_ActionResult CreatePolygon(pb_Object pb, IList<int> indices, bool unordered, out pb_Face face)
        {
            face = null;
            var points = new List<Vector3>();
            var seen = new HashSet<int>();
            int[] lookup = pb_MeshBuilder.SharedLookup(pb);
            foreach (int i in indices)
            {
                if (i < 0 || i >= pb.vertexCount || !seen.Add(lookup[i])) continue;
                points.Add(pb.vertices[i]);
            }
            if (points.Count < 3) return new pb_ActionResult(Status.Failure, "Too Few Unique Points Selected");
            Vector3[] loop = unordered ? SortAround(points) : points.ToArray();
            var added = pb_MeshBuilder.AppendPolygons(pb, new List<Vector3[]> { loop }, DefaultMaterialOf(pb));
            if (added.Count == 0) return new pb_ActionResult(Status.Failure, "Couldn't Triangulate Points");
            face = added[0];
            pb_MeshBuilder.UpdateSharedIndices(pb);
            return new pb_ActionResult(Status.Success, "Create Polygon");
        }

        /// <summary>Rebuilds the object as the outline (local points in order) extruded by extrude along the
        /// outline's normal: a cap face each end and a wall face each side; extrude 0 gives one face.</summary>
        public static pb_ActionResult CreateShapeFromPolygon(this pb_Object pb, IList<Vector3> points, float extrude, bool flipNormals)
        {
            if (points == null || points.Count < 3)
            {
                pb.Clear();
                pb.ToMesh();
                return new pb_ActionResult(Status.Failure, "Too Few Points");
            }
            var outline = new List<Vector3>(points);
            Vector3 n = pb_Math.Normal(outline.ToArray());
            if (n.sqrMagnitude < 1e-12f) return new pb_ActionResult(Status.Failure, "Points Are Colinear");
            // Extrude "up" the outline: make its normal point to +y (or +z/+x when upright).
            Vector3 dir = n;
            float ax = Mathf.Abs(n.x), ay = Mathf.Abs(n.y), az = Mathf.Abs(n.z);
            float major = ay >= ax && ay >= az ? n.y : (az >= ax ? n.z : n.x);
            if (major < 0f) { outline.Reverse(); dir = -n; }

            Material material = DefaultMaterialOf(pb);
            Vector3 centroid = Vector3.zero;
            foreach (var p in outline) centroid += p;
            centroid /= outline.Count;

            var polygons = new List<Vector3[]>();
            if (Mathf.Abs(extrude) < 1e-6f)
            {
                polygons.Add(outline.ToArray());
            }
            else
            {
                Vector3 offset = dir * extrude;
                var top = new Vector3[outline.Count];
                for (int i = 0; i < top.Length; i++) top[i] = outline[i] + offset;
                var bottom = outline.ToArray();
                System.Array.Reverse(bottom);
                // The caps face away from each other.
                if (extrude > 0f) { polygons.Add(top); polygons.Add(bottom); }
                else { System.Array.Reverse(top); polygons.Add(top); polygons.Add(outline.ToArray()); }
                Vector3 middle = centroid + offset * 0.5f;
                for (int i = 0; i < outline.Count; i++)
                {
                    Vector3 a = outline[i], b = outline[(i + 1) % outline.Count];
                    var wall = new[] { a, b, b + offset, a + offset };
                    Vector3 wn = pb_Math.Normal(wall);
                    Vector3 outward = (a + b) * 0.5f + offset * 0.5f - middle;
                    if (Vector3.Dot(wn, outward) < 0f) System.Array.Reverse(wall);
                    polygons.Add(wall);
                }
            }
            if (flipNormals) foreach (var poly in polygons) System.Array.Reverse(poly);

            pb.Clear();
            var faces = pb_MeshBuilder.AppendPolygons(pb, polygons, material);
            if (faces.Count == 0) return new pb_ActionResult(Status.Failure, "Couldn't Triangulate Points");
            pb_MeshBuilder.RebuildSharedIndices(pb);
            pb.ToMesh();
            pb.Refresh();
            return new pb_ActionResult(Status.Success, "Create Shape");
        }

        internal static Material DefaultMaterialOf(pb_Object pb)
        {
            var renderer = pb.GetComponent<MeshRenderer>();
            if (renderer != null && renderer.sharedMaterial != null) return renderer.sharedMaterial;
            return pb_Constant.DefaultMaterial;
        }

        /// <summary>The points sorted by angle round their centre, in the plane they span.</summary>
        internal static Vector3[] SortAround(List<Vector3> points)
        {
            Vector3 c = Vector3.zero;
            foreach (var p in points) c += p;
            c /= points.Count;
            // A plane normal from the spread of the points.
            Vector3 n = Vector3.zero;
            for (int i = 0; i < points.Count; i++)
                for (int j = i + 1; j < points.Count; j++)
                {
                    Vector3 cr = Vector3.Cross(points[i] - c, points[j] - c);
                    if (Vector3.Dot(cr, n) < 0f) cr = -cr;
                    n += cr;
                }
            if (n.sqrMagnitude < 1e-12f) n = Vector3.up;
            n = n.normalized;
            Vector3 u = (points[0] - c);
            u = (u - n * Vector3.Dot(u, n)).normalized;
            if (u.sqrMagnitude < 1e-12f) u = Vector3.Cross(n, Vector3.up).normalized;
            Vector3 v = Vector3.Cross(n, u);
            var sorted = new List<Vector3>(points);
            sorted.Sort((a, b) =>
            {
                float aa = Mathf.Atan2(Vector3.Dot(a - c, v), Vector3.Dot(a - c, u));
                float ab = Mathf.Atan2(Vector3.Dot(b - c, v), Vector3.Dot(b - c, u));
                return aa.CompareTo(ab);
            });
            return sorted.ToArray();
        }
    }
}
