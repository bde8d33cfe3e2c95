// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): pb_ShapeGenerator, new GameObjects with a
// pb_Object of a primitive shape (cube, prism, plane, cone, cylinder, pipe, arch, door, stairs,
// curved stairs, torus). The geometry is this stand-in's own: quads and polygons wound so they face
// outwards, each face with its own vertices. Written from the callers.
using System.Collections.Generic;
using UnityEngine;

namespace ProBuilder2.Common
{
    /// <summary>
    /// Each generator gathers polygons in a private Shape and ends with Build, which passes them to
    /// pb_MeshBuilder.CreateObject with an optional smoothing group. Shape.Add drops polygons whose
    /// normal from pb_Math.Normal is degenerate and reverses any whose normal points against a
    /// rough outward hint. Counts are clamped before any points are laid out: at least three sides,
    /// and at least one segment, row or step. Angles are in degrees, and Ring places points on a
    /// circle in the x-z plane. CylinderGenerator alone builds its sides and caps as separate
    /// shapes, so that only the sides take the smoothing group. It then appends the caps, rebuilds
    /// the shared indices, and calls ToMesh and Refresh itself.
    /// </summary>
    public static class pb_ShapeGenerator
    {
        private sealed class Shape
        {
            public readonly List<Vector3[]> polygons = new List<Vector3[]>();

            /// <summary>Adds the polygon, turned round if its normal points against outward.</summary>
            public void Add(Vector3 outward, params Vector3[] points)
            {
                Vector3 n = pb_Math.Normal(points);
                if (n.sqrMagnitude < 1e-12f) return;
                if (Vector3.Dot(n, outward) < 0f) System.Array.Reverse(points);
                polygons.Add(points);
            }

            /// <summary>The six sides of the box between min and max (skip: sides to leave out, as outward directions).</summary>
            public void Box(Vector3 min, Vector3 max, params Vector3[] skip)
            {
                var s = new List<Vector3>(skip);
                Vector3 a = min, b = max;
                if (!s.Contains(Vector3.left)) Add(Vector3.left, new Vector3(a.x, a.y, a.z), new Vector3(a.x, b.y, a.z), new Vector3(a.x, b.y, b.z), new Vector3(a.x, a.y, b.z));
                if (!s.Contains(Vector3.right)) Add(Vector3.right, new Vector3(b.x, a.y, a.z), new Vector3(b.x, b.y, a.z), new Vector3(b.x, b.y, b.z), new Vector3(b.x, a.y, b.z));
                if (!s.Contains(Vector3.down)) Add(Vector3.down, new Vector3(a.x, a.y, a.z), new Vector3(b.x, a.y, a.z), new Vector3(b.x, a.y, b.z), new Vector3(a.x, a.y, b.z));
                if (!s.Contains(Vector3.up)) Add(Vector3.up, new Vector3(a.x, b.y, a.z), new Vector3(b.x, b.y, a.z), new Vector3(b.x, b.y, b.z), new Vector3(a.x, b.y, b.z));
                if (!s.Contains(Vector3.back)) Add(Vector3.back, new Vector3(a.x, a.y, a.z), new Vector3(b.x, a.y, a.z), new Vector3(b.x, b.y, a.z), new Vector3(a.x, b.y, a.z));
                if (!s.Contains(Vector3.forward)) Add(Vector3.forward, new Vector3(a.x, a.y, b.z), new Vector3(b.x, a.y, b.z), new Vector3(b.x, b.y, b.z), new Vector3(a.x, b.y, b.z));
            }

            public pb_Object Build(string name, int smoothingGroup = 0)
            {
                return pb_MeshBuilder.CreateObject(name, polygons, smoothingGroup);
            }
        }

        private static Vector3 Ring(float radius, float degrees, float y)
        {
            float r = degrees * Mathf.Deg2Rad;
            return new Vector3(Mathf.Cos(r) * radius, y, Mathf.Sin(r) * radius);
        }

        /// <summary>A box of the given size centred on the origin.</summary>
        public static pb_Object CubeGenerator(Vector3 size)
        {
            var s = new Shape();
            s.Box(-size * 0.5f, size * 0.5f);
            return s.Build("Cube");
        }

        /// <summary>A triangular prism (a gable) of the given size centred on the origin, ridge along z.</summary>
        public static pb_Object PrismGenerator(Vector3 size)
        {
            var s = new Shape();
            Vector3 h = size * 0.5f;
            Vector3 l0 = new Vector3(-h.x, -h.y, -h.z), r0 = new Vector3(h.x, -h.y, -h.z), t0 = new Vector3(0f, h.y, -h.z);
            Vector3 l1 = new Vector3(-h.x, -h.y, h.z), r1 = new Vector3(h.x, -h.y, h.z), t1 = new Vector3(0f, h.y, h.z);
            s.Add(Vector3.back, l0, r0, t0);
            s.Add(Vector3.forward, l1, r1, t1);
            s.Add(Vector3.down, l0, r0, r1, l1);
            s.Add(new Vector3(-size.y, size.x * 0.5f, 0f), l0, t0, t1, l1);
            s.Add(new Vector3(size.y, size.x * 0.5f, 0f), r0, t0, t1, r1);
            return s.Build("Prism");
        }

        /// <summary>A flat grid facing axis, width x height, cut into (widthCuts+1) x (heightCuts+1) quads.</summary>
        public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
        {
            Vector3 normal, u, v;
            switch (axis)
            {
                case Axis.Right: normal = Vector3.right; u = Vector3.forward; v = Vector3.up; break;
                case Axis.Left: normal = Vector3.left; u = Vector3.forward; v = Vector3.up; break;
                case Axis.Down: normal = Vector3.down; u = Vector3.right; v = Vector3.forward; break;
                case Axis.Forward: normal = Vector3.forward; u = Vector3.right; v = Vector3.up; break;
                case Axis.Backward: normal = Vector3.back; u = Vector3.right; v = Vector3.up; break;
                default: normal = Vector3.up; u = Vector3.right; v = Vector3.forward; break;
            }
            int nu = Mathf.Max(0, widthCuts) + 1, nv = Mathf.Max(0, heightCuts) + 1;
            var s = new Shape();
            for (int i = 0; i < nu; i++)
                for (int j = 0; j < nv; j++)
                {
                    float u0 = -width * 0.5f + width * i / nu, u1 = -width * 0.5f + width * (i + 1) / nu;
                    float v0 = -height * 0.5f + height * j / nv, v1 = -height * 0.5f + height * (j + 1) / nv;
                    s.Add(normal, u * u0 + v * v0, u * u1 + v * v0, u * u1 + v * v1, u * u0 + v * v1);
                }
            return s.Build("Plane", smooth ? 1 : 0);
        }

        /// <summary>A cone with its base circle (subdivAxis sides) at y 0 and its tip at y height.</summary>
        public static pb_Object ConeGenerator(float radius, float height, int subdivAxis)
        {
            int n = Mathf.Max(3, subdivAxis);
            var s = new Shape();
            var tip = new Vector3(0f, height, 0f);
            var basePoly = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                Vector3 a = Ring(radius, 360f * i / n, 0f), b = Ring(radius, 360f * (i + 1) / n, 0f);
                basePoly[i] = a;
                s.Add((a + b) * 0.5f + Vector3.up * radius * radius / Mathf.Max(1e-4f, height), a, b, tip);
            }
            s.Add(Vector3.down, basePoly);
            return s.Build("Cone");
        }

        /// <summary>A cylinder centred on the origin: axisDivisions sides, heightCuts rings, caps; smoothing &gt;= 0 smooths the sides.</summary>
        public static pb_Object CylinderGenerator(int axisDivisions, float radius, float height, int heightCuts, int smoothing)
        {
            int n = Mathf.Max(3, axisDivisions), rows = Mathf.Max(0, heightCuts) + 1;
            var sides = new Shape();
            var caps = new Shape();
            var top = new Vector3[n];
            var bottom = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                float d0 = 360f * i / n, d1 = 360f * (i + 1) / n;
                top[i] = Ring(radius, d0, height * 0.5f);
                bottom[i] = Ring(radius, d0, -height * 0.5f);
                for (int r = 0; r < rows; r++)
                {
                    float y0 = -height * 0.5f + height * r / rows, y1 = -height * 0.5f + height * (r + 1) / rows;
                    Vector3 a = Ring(radius, d0, y0), b = Ring(radius, d1, y0);
                    sides.Add(Ring(1f, (d0 + d1) * 0.5f, 0f), a, b, Ring(radius, d1, y1), Ring(radius, d0, y1));
                }
            }
            caps.Add(Vector3.up, top);
            caps.Add(Vector3.down, bottom);
            var pb = sides.Build("Cylinder", smoothing >= 0 ? Mathf.Max(1, smoothing) : 0);
            pb_MeshBuilder.AppendPolygons(pb, caps.polygons, pb_Constant.DefaultMaterial);
            pb_MeshBuilder.UpdateSharedIndices(pb);
            pb.ToMesh();
            pb.Refresh();
            return pb;
        }

        /// <summary>A tube: outer radius, wall thickness, from y 0 to height, subdivAxis sides, subdivHeight rings.</summary>
        public static pb_Object PipeGenerator(float radius, float height, float thickness, int subdivAxis, int subdivHeight)
        {
            int n = Mathf.Max(3, subdivAxis), rows = Mathf.Max(0, subdivHeight) + 1;
            float inner = Mathf.Max(0f, radius - thickness);
            var s = new Shape();
            for (int i = 0; i < n; i++)
            {
                float d0 = 360f * i / n, d1 = 360f * (i + 1) / n;
                Vector3 radial = Ring(1f, (d0 + d1) * 0.5f, 0f);
                for (int r = 0; r < rows; r++)
                {
                    float y0 = height * r / rows, y1 = height * (r + 1) / rows;
                    s.Add(radial, Ring(radius, d0, y0), Ring(radius, d1, y0), Ring(radius, d1, y1), Ring(radius, d0, y1));
                    s.Add(-radial, Ring(inner, d0, y0), Ring(inner, d1, y0), Ring(inner, d1, y1), Ring(inner, d0, y1));
                }
                s.Add(Vector3.up, Ring(inner, d0, height), Ring(radius, d0, height), Ring(radius, d1, height), Ring(inner, d1, height));
                s.Add(Vector3.down, Ring(inner, d0, 0f), Ring(radius, d0, 0f), Ring(radius, d1, 0f), Ring(inner, d1, 0f));
            }
            return s.Build("Pipe");
        }

        /// <summary>An arch in the x-y plane from 0 to angle degrees: outer radius radius, band width width,
        /// depth along z (0..depth), radialCuts segments; each group of sides can be left out.</summary>
        public static pb_Object ArchGenerator(float angle, float radius, float width, float depth, int radialCuts,
            bool insideFaces, bool outsideFaces, bool frontFaces, bool backFaces, bool endCaps)
        {
            int n = Mathf.Max(1, radialCuts);
            float inner = Mathf.Max(0f, radius - width);
            var s = new Shape();
            Vector3 P(float r, float deg, float z) { float a = deg * Mathf.Deg2Rad; return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z); }
            for (int i = 0; i < n; i++)
            {
                float d0 = angle * i / n, d1 = angle * (i + 1) / n, dm = (d0 + d1) * 0.5f;
                Vector3 radial = P(1f, dm, 0f);
                if (outsideFaces) s.Add(radial, P(radius, d0, 0f), P(radius, d1, 0f), P(radius, d1, depth), P(radius, d0, depth));
                if (insideFaces && inner > 0f) s.Add(-radial, P(inner, d0, 0f), P(inner, d1, 0f), P(inner, d1, depth), P(inner, d0, depth));
                if (frontFaces) s.Add(Vector3.back, P(inner, d0, 0f), P(radius, d0, 0f), P(radius, d1, 0f), P(inner, d1, 0f));
                if (backFaces) s.Add(Vector3.forward, P(inner, d0, depth), P(radius, d0, depth), P(radius, d1, depth), P(inner, d1, depth));
            }
            if (endCaps)
            {
                s.Add(-P(1f, 90f, 0f), P(inner, 0f, 0f), P(radius, 0f, 0f), P(radius, 0f, depth), P(inner, 0f, depth));
                s.Add(P(1f, angle + 90f, 0f), P(inner, angle, 0f), P(radius, angle, 0f), P(radius, angle, depth), P(inner, angle, depth));
            }
            return s.Build("Arch");
        }

        /// <summary>A door frame: two legs of legWidth and a lintel of ledgeHeight on top, totalWidth x
        /// totalHeight, depth along z, standing on y 0 and centred on x.</summary>
        public static pb_Object DoorGenerator(float totalWidth, float totalHeight, float ledgeHeight, float legWidth, float depth)
        {
            var s = new Shape();
            float w = totalWidth * 0.5f, legTop = Mathf.Max(0f, totalHeight - ledgeHeight);
            s.Box(new Vector3(-w, 0f, 0f), new Vector3(-w + legWidth, legTop, depth), Vector3.up);
            s.Box(new Vector3(w - legWidth, 0f, 0f), new Vector3(w, legTop, depth), Vector3.up);
            s.Box(new Vector3(-w, legTop, 0f), new Vector3(w, totalHeight, depth));
            return s.Build("Door");
        }

        /// <summary>Straight stairs along +z: steps steps over height and depth, width along x (centred).</summary>
        public static pb_Object StairGenerator(int steps, float width, float height, float depth, bool sidesGoToFloor, bool generateBack, bool platformsOnly)
        {
            int n = Mathf.Max(1, steps);
            float hs = height / n, ds = depth / n, w = width * 0.5f;
            var s = new Shape();
            for (int i = 0; i < n; i++)
            {
                float y0 = i * hs, y1 = (i + 1) * hs, z0 = i * ds, z1 = (i + 1) * ds;
                if (platformsOnly)
                {
                    s.Box(new Vector3(-w, y0, z0), new Vector3(w, y1, z1));
                    continue;
                }
                float bottom = sidesGoToFloor ? 0f : y0;
                s.Add(Vector3.back, new Vector3(-w, y0, z0), new Vector3(w, y0, z0), new Vector3(w, y1, z0), new Vector3(-w, y1, z0));
                s.Add(Vector3.up, new Vector3(-w, y1, z0), new Vector3(w, y1, z0), new Vector3(w, y1, z1), new Vector3(-w, y1, z1));
                s.Add(Vector3.left, new Vector3(-w, bottom, z0), new Vector3(-w, y1, z0), new Vector3(-w, y1, z1), new Vector3(-w, bottom, z1));
                s.Add(Vector3.right, new Vector3(w, bottom, z0), new Vector3(w, y1, z0), new Vector3(w, y1, z1), new Vector3(w, bottom, z1));
                if (sidesGoToFloor) { if (i == 0) s.Add(Vector3.down, new Vector3(-w, 0f, 0f), new Vector3(w, 0f, 0f), new Vector3(w, 0f, depth), new Vector3(-w, 0f, depth)); }
                else s.Add(Vector3.down, new Vector3(-w, y0, z0), new Vector3(w, y0, z0), new Vector3(w, y0, z1), new Vector3(-w, y0, z1));
            }
            if (generateBack && !platformsOnly)
                s.Add(Vector3.forward, new Vector3(-w, sidesGoToFloor ? 0f : height - hs, depth), new Vector3(w, sidesGoToFloor ? 0f : height - hs, depth), new Vector3(w, height, depth), new Vector3(-w, height, depth));
            return s.Build("Stairs");
        }

        /// <summary>Stairs winding round the y axis over circumference degrees: steps steps, from radius
        /// innerRadius out by stairWidth, up to height; buildSides closes the inner and outer sides.</summary>
        public static pb_Object CurvedStairGenerator(float stairWidth, float height, float innerRadius, float circumference, int steps, bool buildSides)
        {
            int n = Mathf.Max(1, steps);
            float hs = height / n, outer = innerRadius + stairWidth;
            var s = new Shape();
            for (int i = 0; i < n; i++)
            {
                float d0 = circumference * i / n, d1 = circumference * (i + 1) / n, y0 = i * hs, y1 = (i + 1) * hs;
                Vector3 radial = Ring(1f, (d0 + d1) * 0.5f, 0f);
                Vector3 tangentBack = -Ring(1f, d0 + 90f, 0f);
                s.Add(Vector3.up, Ring(innerRadius, d0, y1), Ring(outer, d0, y1), Ring(outer, d1, y1), Ring(innerRadius, d1, y1));
                s.Add(tangentBack, Ring(innerRadius, d0, y0), Ring(outer, d0, y0), Ring(outer, d0, y1), Ring(innerRadius, d0, y1));
                s.Add(Vector3.down, Ring(innerRadius, d0, 0f), Ring(outer, d0, 0f), Ring(outer, d1, 0f), Ring(innerRadius, d1, 0f));
                if (buildSides)
                {
                    s.Add(radial, Ring(outer, d0, 0f), Ring(outer, d1, 0f), Ring(outer, d1, y1), Ring(outer, d0, y1));
                    if (innerRadius > 1e-4f) s.Add(-radial, Ring(innerRadius, d0, 0f), Ring(innerRadius, d1, 0f), Ring(innerRadius, d1, y1), Ring(innerRadius, d0, y1));
                }
            }
            return s.Build("Curved Stairs");
        }

        /// <summary>A torus round the y axis: rows segments round the ring (radius innerRadius) over
        /// horizontalCircumference degrees, columns round the tube (radius tubeRadius) over verticalCircumference.</summary>
        public static pb_Object TorusGenerator(int rows, int columns, float innerRadius, float tubeRadius, bool smooth, float horizontalCircumference, float verticalCircumference)
        {
            int nr = Mathf.Max(3, rows), nc = Mathf.Max(3, columns);
            var s = new Shape();
            Vector3 P(int i, int j)
            {
                float a = horizontalCircumference * i / nr * Mathf.Deg2Rad, b = verticalCircumference * j / nc * Mathf.Deg2Rad;
                float r = innerRadius + tubeRadius * Mathf.Cos(b);
                return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(b) * tubeRadius, Mathf.Sin(a) * r);
            }
            for (int i = 0; i < nr; i++)
                for (int j = 0; j < nc; j++)
                {
                    float a = horizontalCircumference * (i + 0.5f) / nr * Mathf.Deg2Rad;
                    Vector3 tubeCenter = new Vector3(Mathf.Cos(a) * innerRadius, 0f, Mathf.Sin(a) * innerRadius);
                    Vector3 q0 = P(i, j), q1 = P(i + 1, j), q2 = P(i + 1, j + 1), q3 = P(i, j + 1);
                    s.Add((q0 + q1 + q2 + q3) * 0.25f - tubeCenter, q0, q1, q2, q3);
                }
            return s.Build("Torus", smooth ? 1 : 0);
        }
    }
}
