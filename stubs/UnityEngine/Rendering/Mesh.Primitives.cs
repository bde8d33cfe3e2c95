// Stand-in for Unity: the built-in primitive meshes (Cube, Sphere, Capsule, Cylinder, Plane, Quad) with Unity's sizes,
// made for GameObject.CreatePrimitive (core calls Mesh.CreatePrimitiveMesh). One shared mesh a type, as Unity's
// built-in resources are; clockwise front faces, normals, uv and tangents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Mesh
    {
        static readonly Dictionary<PrimitiveType, Mesh> s_Primitives = new Dictionary<PrimitiveType, Mesh>();

        internal static Mesh CreatePrimitiveMesh(PrimitiveType type)
        {
            lock (s_Primitives)
            {
                if (s_Primitives.TryGetValue(type, out Mesh m) && m != null) return m;
                var b = new PrimitiveBuilder();
                switch (type)
                {
                    case PrimitiveType.Cube: b.Cube(); break;
                    case PrimitiveType.Sphere: b.Sphere(); break;
                    case PrimitiveType.Capsule: b.Capsule(); break;
                    case PrimitiveType.Cylinder: b.Cylinder(); break;
                    case PrimitiveType.Plane: b.Plane(); break;
                    case PrimitiveType.Quad: b.Quad(); break;
                }
                m = b.ToMesh(type.ToString());
                s_Primitives[type] = m;
                return m;
            }
        }

        sealed class PrimitiveBuilder
        {
            readonly List<Vector3> v = new List<Vector3>();
            readonly List<Vector3> n = new List<Vector3>();
            readonly List<Vector2> uv = new List<Vector2>();
            readonly List<int> t = new List<int>();

            int Add(Vector3 p, Vector3 normal, Vector2 tex) { v.Add(p); n.Add(normal); uv.Add(tex); return v.Count - 1; }

            /// <summary>A triangle wound so that its face looks along the vertices' normals (clockwise seen from outside).</summary>
            void Tri(int a, int b, int c)
            {
                Vector3 face = Vector3.Cross(v[b] - v[a], v[c] - v[a]);
                if (Vector3.Dot(face, n[a] + n[b] + n[c]) < 0f) { int s = b; b = c; c = s; }
                t.Add(a); t.Add(b); t.Add(c);
            }

            void QuadFace(Vector3 center, Vector3 u, Vector3 w, Vector3 normal)
            {
                int i0 = Add(center - u - w, normal, new Vector2(0f, 0f));
                int i1 = Add(center + u - w, normal, new Vector2(1f, 0f));
                int i2 = Add(center + u + w, normal, new Vector2(1f, 1f));
                int i3 = Add(center - u + w, normal, new Vector2(0f, 1f));
                Tri(i0, i1, i2);
                Tri(i0, i2, i3);
            }

            public void Cube()
            {
                const float h = 0.5f;
                QuadFace(new Vector3(0, 0, -h), new Vector3(h, 0, 0), new Vector3(0, h, 0), Vector3.back);
                QuadFace(new Vector3(0, 0, h), new Vector3(-h, 0, 0), new Vector3(0, h, 0), Vector3.forward);
                QuadFace(new Vector3(h, 0, 0), new Vector3(0, 0, h), new Vector3(0, h, 0), Vector3.right);
                QuadFace(new Vector3(-h, 0, 0), new Vector3(0, 0, -h), new Vector3(0, h, 0), Vector3.left);
                QuadFace(new Vector3(0, h, 0), new Vector3(h, 0, 0), new Vector3(0, 0, h), Vector3.up);
                QuadFace(new Vector3(0, -h, 0), new Vector3(h, 0, 0), new Vector3(0, 0, -h), Vector3.down);
            }

            public void Quad()
            {
                QuadFace(Vector3.zero, new Vector3(0.5f, 0, 0), new Vector3(0, 0.5f, 0), Vector3.back);
            }

            public void Plane()
            {
                const int seg = 10;
                const float size = 10f;
                for (int z = 0; z <= seg; z++)
                    for (int x = 0; x <= seg; x++)
                        Add(new Vector3(size * 0.5f - x * size / seg, 0f, size * 0.5f - z * size / seg), Vector3.up, new Vector2((float)x / seg, (float)z / seg));
                for (int z = 0; z < seg; z++)
                    for (int x = 0; x < seg; x++)
                    {
                        int a = z * (seg + 1) + x, b = a + 1, c = a + seg + 1, d = c + 1;
                        Tri(a, b, d);
                        Tri(a, d, c);
                    }
            }

            /// <summary>A ring of vertices at height y with the given radius and outward normals (with a vertical part ny).</summary>
            int Ring(int segments, float y, float radius, float ny, float vTex, float nyScale)
            {
                int start = v.Count;
                for (int i = 0; i <= segments; i++)
                {
                    float a = 2f * Mathf.PI * i / segments;
                    float cx = Mathf.Cos(a), cz = Mathf.Sin(a);
                    Vector3 normal = new Vector3(cx * nyScale, ny, cz * nyScale).normalized;
                    Add(new Vector3(cx * radius, y, cz * radius), normal, new Vector2((float)i / segments, vTex));
                }
                return start;
            }

            void Strip(int ringA, int ringB, int segments)
            {
                for (int i = 0; i < segments; i++)
                {
                    int a = ringA + i, b = ringA + i + 1, c = ringB + i, d = ringB + i + 1;
                    if (v[a] != v[b]) Tri(a, b, d);
                    if (v[c] != v[d]) Tri(a, d, c);
                }
            }

            /// <summary>Latitude rings of a sphere part, from angle lat0 to lat1 (radians, -pi/2 bottom), centred at yOffset.</summary>
            void SpherePart(int segments, int rings, float radius, float lat0, float lat1, float yOffset, float v0, float v1, int joinTo = -1)
            {
                int prev = joinTo;
                for (int r = 0; r <= rings; r++)
                {
                    float lat = lat0 + (lat1 - lat0) * r / rings;
                    float cy = Mathf.Sin(lat), cr = Mathf.Cos(lat);
                    int ring = Ring(segments, yOffset + cy * radius, cr * radius, cy, v0 + (v1 - v0) * r / rings, cr);
                    if (prev >= 0) Strip(prev, ring, segments);
                    prev = ring;
                }
                lastRing = prev;
            }

            int lastRing = -1;

            public void Sphere()
            {
                SpherePart(24, 16, 0.5f, -Mathf.PI / 2f, Mathf.PI / 2f, 0f, 0f, 1f);
            }

            public void Capsule()
            {
                const int seg = 24;
                SpherePart(seg, 8, 0.5f, -Mathf.PI / 2f, 0f, -0.5f, 0f, 0.25f);
                int bottomTop = lastRing;
                int bodyBottom = Ring(seg, -0.5f, 0.5f, 0f, 0.25f, 1f);
                int bodyTop = Ring(seg, 0.5f, 0.5f, 0f, 0.75f, 1f);
                Strip(bodyBottom, bodyTop, seg);
                SpherePart(seg, 8, 0.5f, 0f, Mathf.PI / 2f, 0.5f, 0.75f, 1f);
            }

            public void Cylinder()
            {
                const int seg = 24;
                int bottom = Ring(seg, -1f, 0.5f, 0f, 0f, 1f);
                int top = Ring(seg, 1f, 0.5f, 0f, 1f, 1f);
                Strip(bottom, top, seg);
                Cap(seg, 1f, Vector3.up);
                Cap(seg, -1f, Vector3.down);
            }

            void Cap(int segments, float y, Vector3 normal)
            {
                int c = Add(new Vector3(0f, y, 0f), normal, new Vector2(0.5f, 0.5f));
                int start = v.Count;
                for (int i = 0; i <= segments; i++)
                {
                    float a = 2f * Mathf.PI * i / segments;
                    Add(new Vector3(Mathf.Cos(a) * 0.5f, y, Mathf.Sin(a) * 0.5f), normal, new Vector2(0.5f + Mathf.Cos(a) * 0.5f, 0.5f + Mathf.Sin(a) * 0.5f));
                }
                for (int i = 0; i < segments; i++) Tri(c, start + i, start + i + 1);
            }

            public Mesh ToMesh(string name)
            {
                var m = new Mesh { name = name };
                m.vertices = v.ToArray();
                m.normals = n.ToArray();
                m.uv = uv.ToArray();
                m.triangles = t.ToArray();
                m.RecalculateTangents();
                m.RecalculateBounds();
                return m;
            }
        }
    }
}
