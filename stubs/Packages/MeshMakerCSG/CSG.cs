// Stand-in for the MeshMaker CSG package (namespace MeshMakerNamespace1): CSG, boolean operations
// (union, subtract, intersection) of a brush GameObject with a target GameObject, computed for real
// with BSP trees over the two meshes' polygons (the classic plane-splitting method). The result is a
// GameObject with the new mesh in the target's space: one submesh per material (keepSubmeshes) and
// the cut faces from the brush in customMaterial when useCustomMaterial. Written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

namespace MeshMakerNamespace1
{
    public class CSG
    {
        public enum Operation
        {
            Union,
            Subtract,
            Intersection,
        }

        /// <summary>Distance under which a point counts as on a plane.</summary>
        public static float EPSILON = 1e-5f;

        public GameObject Target;
        public GameObject Brush;
        public Operation OperationType;
        public bool keepSubmeshes;
        public bool useCustomMaterial;
        public Material customMaterial;
        public bool hideGameObjects;

        /// <summary>Makes a new GameObject with the result; ok is false when an input has no mesh.</summary>
        public GameObject PerformCSG(out bool ok)
        {
            return PerformCSG(null, out ok);
        }

        /// <summary>Puts the result in resultObject (made when null); ok is false when an input has no mesh.</summary>
        public GameObject PerformCSG(GameObject resultObject, out bool ok)
        {
            ok = false;
            var targetMaterials = new List<Material>();
            var brushMaterials = new List<Material>();
            Matrix4x4 toTargetLocal = Target != null ? Target.transform.worldToLocalMatrix : Matrix4x4.identity;
            var a = Polygons(Target, Matrix4x4.identity, targetMaterials, 0);
            if (a == null) return resultObject;
            // The brush goes into the target's space; its materials come after the target's.
            Matrix4x4 brushToTarget = Brush != null ? toTargetLocal * Brush.transform.localToWorldMatrix : Matrix4x4.identity;
            var b = Polygons(Brush, brushToTarget, brushMaterials, targetMaterials.Count);
            if (b == null) return resultObject;

            var na = new Node(a);
            var nb = new Node(b);
            List<Polygon> result;
            switch (OperationType)
            {
                case Operation.Subtract:
                    na.Invert(); na.ClipTo(nb); nb.ClipTo(na); nb.Invert(); nb.ClipTo(na); nb.Invert(); na.Build(nb.AllPolygons()); na.Invert();
                    break;
                case Operation.Intersection:
                    na.Invert(); nb.ClipTo(na); nb.Invert(); na.ClipTo(nb); nb.ClipTo(na); na.Build(nb.AllPolygons()); na.Invert();
                    break;
                default:
                    na.ClipTo(nb); nb.ClipTo(na); nb.Invert(); nb.ClipTo(na); nb.Invert(); na.Build(nb.AllPolygons());
                    break;
            }
            result = na.AllPolygons();

            var materials = new List<Material>(targetMaterials);
            if (useCustomMaterial && customMaterial != null)
                for (int i = 0; i < brushMaterials.Count; i++) materials.Add(customMaterial);
            else materials.AddRange(brushMaterials);
            Mesh mesh = ToMesh(result, materials, out Material[] used);

            if (resultObject == null)
            {
                resultObject = new GameObject(Target.name + "_CSG");
                resultObject.transform.position = Target.transform.position;
                resultObject.transform.rotation = Target.transform.rotation;
                resultObject.transform.localScale = Target.transform.lossyScale;
            }
            var filter = resultObject.GetComponent<MeshFilter>() ?? resultObject.AddComponent<MeshFilter>();
            var renderer = resultObject.GetComponent<MeshRenderer>() ?? resultObject.AddComponent<MeshRenderer>();
            filter.sharedMesh = mesh;
            renderer.sharedMaterials = used;
            if (hideGameObjects)
            {
                Target.SetActive(false);
                Brush.SetActive(false);
            }
            ok = true;
            return resultObject;
        }

        private Mesh ToMesh(List<Polygon> polygons, List<Material> materials, out Material[] used)
        {
            var verts = new List<Vector3>();
            var normals = new List<Vector3>();
            var uvs = new List<Vector2>();
            var bySlot = new SortedDictionary<int, List<int>>();
            foreach (var p in polygons)
            {
                int slot = keepSubmeshes ? p.shared : 0;
                if (!bySlot.TryGetValue(slot, out var tris)) bySlot[slot] = tris = new List<int>();
                int start = verts.Count;
                foreach (var v in p.vertices) { verts.Add(v.pos); normals.Add(v.normal); uvs.Add(v.uv); }
                for (int k = 1; k + 1 < p.vertices.Count; k++) { tris.Add(start); tris.Add(start + k); tris.Add(start + k + 1); }
            }
            var mesh = new Mesh();
            mesh.name = "CSG Result";
            mesh.vertices = verts.ToArray();
            mesh.normals = normals.ToArray();
            mesh.uv = uvs.ToArray();
            mesh.subMeshCount = System.Math.Max(1, bySlot.Count);
            var usedList = new List<Material>();
            int s = 0;
            foreach (var pair in bySlot)
            {
                mesh.SetTriangles(pair.Value.ToArray(), s++);
                usedList.Add(pair.Key < materials.Count ? materials[pair.Key] : (materials.Count > 0 ? materials[0] : null));
            }
            mesh.RecalculateBounds();
            used = usedList.ToArray();
            return mesh;
        }

        /// <summary>The GameObject's mesh as polygons through the matrix; shared = material slot (offset by slotBase).</summary>
        private static List<Polygon> Polygons(GameObject go, Matrix4x4 matrix, List<Material> materials, int slotBase)
        {
            if (go == null) return null;
            var filter = go.GetComponent<MeshFilter>();
            if (filter == null || filter.sharedMesh == null) return null;
            Mesh m = filter.sharedMesh;
            var renderer = go.GetComponent<MeshRenderer>();
            if (renderer != null) materials.AddRange(renderer.sharedMaterials);
            while (materials.Count < m.subMeshCount) materials.Add(materials.Count > 0 ? materials[materials.Count - 1] : null);
            Vector3[] v = m.vertices;
            Vector3[] n = m.normals;
            Vector2[] uv = m.uv;
            bool hasN = n != null && n.Length == v.Length, hasUV = uv != null && uv.Length == v.Length;
            var result = new List<Polygon>();
            for (int s = 0; s < m.subMeshCount; s++)
            {
                int[] t = m.GetTriangles(s);
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    var vs = new List<Vertex>(3);
                    for (int k = 0; k < 3; k++)
                    {
                        int idx = t[i + k];
                        vs.Add(new Vertex(matrix.MultiplyPoint3x4(v[idx]), hasN ? matrix.MultiplyVector(n[idx]).normalized : Vector3.zero, hasUV ? uv[idx] : Vector2.zero));
                    }
                    var p = new Polygon(vs, slotBase + s);
                    if (p.plane.normal.sqrMagnitude > 0.5f) result.Add(p);
                }
            }
            return result;
        }

        private struct Vertex
        {
            public Vector3 pos, normal;
            public Vector2 uv;

            public Vertex(Vector3 pos, Vector3 normal, Vector2 uv) { this.pos = pos; this.normal = normal; this.uv = uv; }

            public Vertex Flipped() { return new Vertex(pos, -normal, uv); }

            public Vertex Lerp(Vertex other, float t)
            {
                return new Vertex(pos + (other.pos - pos) * t, (normal + (other.normal - normal) * t).normalized, uv + (other.uv - uv) * t);
            }
        }

        private struct PlaneCSG
        {
            public Vector3 normal;
            public float w;

            public static PlaneCSG From(Vector3 a, Vector3 b, Vector3 c)
            {
                Vector3 n = Vector3.Cross(b - a, c - a).normalized;
                return new PlaneCSG { normal = n, w = Vector3.Dot(n, a) };
            }

            public PlaneCSG Flipped() { return new PlaneCSG { normal = -normal, w = -w }; }

            private const int Coplanar = 0, Front = 1, Back = 2, Spanning = 3;

            public void Split(Polygon polygon, List<Polygon> coplanarFront, List<Polygon> coplanarBack, List<Polygon> front, List<Polygon> back)
            {
                int type = 0;
                var types = new int[polygon.vertices.Count];
                for (int i = 0; i < types.Length; i++)
                {
                    float t = Vector3.Dot(normal, polygon.vertices[i].pos) - w;
                    int ty = t < -EPSILON ? Back : (t > EPSILON ? Front : Coplanar);
                    type |= ty;
                    types[i] = ty;
                }
                switch (type)
                {
                    case Coplanar:
                        (Vector3.Dot(normal, polygon.plane.normal) > 0 ? coplanarFront : coplanarBack).Add(polygon);
                        break;
                    case Front: front.Add(polygon); break;
                    case Back: back.Add(polygon); break;
                    default:
                        var f = new List<Vertex>();
                        var b = new List<Vertex>();
                        int n = polygon.vertices.Count;
                        for (int i = 0; i < n; i++)
                        {
                            int j = (i + 1) % n;
                            int ti = types[i], tj = types[j];
                            Vertex vi = polygon.vertices[i], vj = polygon.vertices[j];
                            if (ti != Back) f.Add(vi);
                            if (ti != Front) b.Add(ti != Back ? vi : vi);
                            if ((ti | tj) == Spanning)
                            {
                                float t = (w - Vector3.Dot(normal, vi.pos)) / Vector3.Dot(normal, vj.pos - vi.pos);
                                Vertex v = vi.Lerp(vj, t);
                                f.Add(v);
                                b.Add(v);
                            }
                        }
                        if (f.Count >= 3) front.Add(new Polygon(f, polygon.shared, polygon.plane));
                        if (b.Count >= 3) back.Add(new Polygon(b, polygon.shared, polygon.plane));
                        break;
                }
            }
        }

        private sealed class Polygon
        {
            public readonly List<Vertex> vertices;
            public readonly int shared;
            public PlaneCSG plane;

            public Polygon(List<Vertex> vertices, int shared)
            {
                this.vertices = vertices;
                this.shared = shared;
                plane = PlaneCSG.From(vertices[0].pos, vertices[1].pos, vertices[2].pos);
            }

            public Polygon(List<Vertex> vertices, int shared, PlaneCSG plane)
            {
                this.vertices = vertices;
                this.shared = shared;
                this.plane = plane;
            }

            public Polygon Flipped()
            {
                var vs = new List<Vertex>(vertices.Count);
                for (int i = vertices.Count - 1; i >= 0; i--) vs.Add(vertices[i].Flipped());
                return new Polygon(vs, shared, plane.Flipped());
            }
        }

        private sealed class Node
        {
            private PlaneCSG? plane;
            private Node front, back;
            private List<Polygon> polygons = new List<Polygon>();

            public Node(List<Polygon> list)
            {
                Build(list);
            }

            private Node() { }

            public void Invert()
            {
                for (int i = 0; i < polygons.Count; i++) polygons[i] = polygons[i].Flipped();
                if (plane.HasValue) plane = plane.Value.Flipped();
                front?.Invert();
                back?.Invert();
                var tmp = front; front = back; back = tmp;
            }

            private List<Polygon> ClipPolygons(List<Polygon> list)
            {
                if (!plane.HasValue) return new List<Polygon>(list);
                var f = new List<Polygon>();
                var b = new List<Polygon>();
                foreach (var p in list) plane.Value.Split(p, f, b, f, b);
                f = front != null ? front.ClipPolygons(f) : f;
                b = back != null ? back.ClipPolygons(b) : new List<Polygon>();
                f.AddRange(b);
                return f;
            }

            public void ClipTo(Node other)
            {
                polygons = other.ClipPolygons(polygons);
                front?.ClipTo(other);
                back?.ClipTo(other);
            }

            public List<Polygon> AllPolygons()
            {
                var all = new List<Polygon>(polygons);
                if (front != null) all.AddRange(front.AllPolygons());
                if (back != null) all.AddRange(back.AllPolygons());
                return all;
            }

            public void Build(List<Polygon> list)
            {
                if (list == null || list.Count == 0) return;
                if (!plane.HasValue) plane = list[0].plane;
                var f = new List<Polygon>();
                var b = new List<Polygon>();
                foreach (var p in list) plane.Value.Split(p, polygons, polygons, f, b);
                if (f.Count > 0) { if (front == null) front = new Node(); front.Build(f); }
                if (b.Count > 0) { if (back == null) back = new Node(); back.Build(b); }
            }
        }
    }
}
