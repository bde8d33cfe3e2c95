// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): pb_Object, the editable mesh component.
// It holds the vertices (each face owns its own), UVs, colours, faces and the shared-index groups of
// coincident vertices; ToMesh builds the UnityEngine.Mesh of the MeshFilter (one submesh a material)
// and the Refresh* calls project UVs, compute normals/tangents and update the MeshCollider.
// Written from the callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ProBuilder2.Common
{
    /// <summary>
    /// Keeps the geometry in serialized arrays, and the Set methods store copies of what they are
    /// given. A null argument gives an empty array, except for colours, tangents and the extra UV
    /// channels, which become null. ToMesh writes these arrays into the MeshFilter's mesh and
    /// projects UVs first when their count does not match the vertices. It groups the face
    /// triangles into one submesh per material, using the renderer's or the default material for
    /// faces without one. The Refresh calls then write to the mesh only while its vertex count
    /// still matches the vertex array, so ToMesh has to run before them after any change in vertex
    /// count.
    /// </summary>
    public class pb_Object : MonoBehaviour
    {
        private static int meshCounter;

        [SerializeField] private Vector3[] _vertices = new Vector3[0];
        [SerializeField] private Vector2[] _uv = new Vector2[0];
        [SerializeField] private Color[] _colors;
        [SerializeField] private pb_Face[] _faces = new pb_Face[0];
        [SerializeField] private pb_IntArray[] _sharedIndices = new pb_IntArray[0];
        [SerializeField] private pb_IntArray[] _sharedIndicesUV = new pb_IntArray[0];
        [SerializeField] private List<Vector4> _uv3;
        [SerializeField] private List<Vector4> _uv4;
        [SerializeField] private Vector4[] _tangents;
        // Which pb_Object writes each mesh: a copy (Instantiate) that still shares its original's mesh
        // gets a mesh of its own on its first ToMesh, so the two never overwrite each other.
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Mesh, pb_Object> meshOwner = new System.Runtime.CompilerServices.ConditionalWeakTable<Mesh, pb_Object>();

        public Vector3[] vertices { get { return _vertices; } }
        public Vector2[] uv { get { return _uv; } }
        public Color[] colors { get { return _colors; } }
        public pb_Face[] faces { get { return _faces; } }
        public pb_IntArray[] sharedIndices { get { return _sharedIndices; } }
        public pb_IntArray[] sharedIndicesUV { get { return _sharedIndicesUV; } }
        public List<Vector4> uv3 { get { return _uv3; } }
        public List<Vector4> uv4 { get { return _uv4; } }
        public int vertexCount { get { return _vertices.Length; } }
        public int faceCount { get { return _faces.Length; } }

        /// <summary>The mesh of the MeshFilter (made when missing).</summary>
        public Mesh msh
        {
            get
            {
                var filter = GetComponent<MeshFilter>();
                if (filter == null) filter = gameObject.AddComponent<MeshFilter>();
                if (filter.sharedMesh == null)
                {
                    var m = new Mesh();
                    m.name = "pb_Mesh" + (++meshCounter);
                    filter.sharedMesh = m;
                }
                return filter.sharedMesh;
            }
            set
            {
                var filter = GetComponent<MeshFilter>();
                if (filter == null) filter = gameObject.AddComponent<MeshFilter>();
                filter.sharedMesh = value;
            }
        }

        public void SetVertices(Vector3[] vertices)
        {
            _vertices = vertices == null ? new Vector3[0] : (Vector3[])vertices.Clone();
        }

        public void SetUV(Vector2[] uvs)
        {
            _uv = uvs == null ? new Vector2[0] : (Vector2[])uvs.Clone();
        }

        public void SetColors(Color[] colors)
        {
            _colors = colors == null ? null : (Color[])colors.Clone();
        }

        /// <summary>Sets UV channel 2 (uv3) or 3 (uv4).</summary>
        public void SetUVs(int channel, List<Vector4> uvs)
        {
            var copy = uvs == null ? null : new List<Vector4>(uvs);
            if (channel == 2) _uv3 = copy;
            else if (channel == 3) _uv4 = copy;
        }

        /// <summary>Fills the list with UV channel 0 (uv, z and w 0), 2 (uv3) or 3 (uv4); empty when the channel is unset.</summary>
        public void GetUVs(int channel, List<Vector4> uvs)
        {
            uvs.Clear();
            if (channel == 0)
            {
                if (_uv != null) foreach (var v in _uv) uvs.Add(new Vector4(v.x, v.y, 0f, 0f));
            }
            else if (channel == 2) { if (_uv3 != null) uvs.AddRange(_uv3); }
            else if (channel == 3) { if (_uv4 != null) uvs.AddRange(_uv4); }
        }

        public void SetTangents(Vector4[] tangents)
        {
            _tangents = tangents == null ? null : (Vector4[])tangents.Clone();
        }

        public void SetFaces(IEnumerable<pb_Face> faces)
        {
            _faces = faces == null ? new pb_Face[0] : new List<pb_Face>(faces).ToArray();
        }

        public void SetSharedIndices(IEnumerable<pb_IntArray> sharedIndices)
        {
            _sharedIndices = sharedIndices == null ? new pb_IntArray[0] : new List<pb_IntArray>(sharedIndices).ToArray();
        }

        public void SetSharedIndicesUV(IEnumerable<pb_IntArray> sharedIndicesUV)
        {
            _sharedIndicesUV = sharedIndicesUV == null ? new pb_IntArray[0] : new List<pb_IntArray>(sharedIndicesUV).ToArray();
        }

        /// <summary>Empties the geometry (and the mesh).</summary>
        public void Clear()
        {
            _vertices = new Vector3[0];
            _uv = new Vector2[0];
            _colors = null;
            _faces = new pb_Face[0];
            _sharedIndices = new pb_IntArray[0];
            _sharedIndicesUV = new pb_IntArray[0];
            _uv3 = null;
            _uv4 = null;
            _tangents = null;
            var filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null) filter.sharedMesh.Clear();
        }

        public void SetFaceMaterial(pb_Face[] faces, Material material)
        {
            if (faces == null) return;
            foreach (var f in faces) if (f != null) f.material = material;
        }

        /// <summary>Colours every vertex of the face.</summary>
        public void SetFaceColor(pb_Face face, Color color)
        {
            if (face == null) return;
            if (_colors == null || _colors.Length != _vertices.Length)
            {
                _colors = new Color[_vertices.Length];
                for (int i = 0; i < _colors.Length; i++) _colors[i] = Color.white;
            }
            foreach (int i in face.distinctIndices) _colors[i] = color;
        }

        /// <summary>Moves every vertex of shared group sharedIndex to position.</summary>
        public void SetSharedVertexPosition(int sharedIndex, Vector3 position)
        {
            if (sharedIndex < 0 || sharedIndex >= _sharedIndices.Length) return;
            foreach (int i in _sharedIndices[sharedIndex].array)
                if (i >= 0 && i < _vertices.Length) _vertices[i] = position;
        }

        /// <summary>Drops the vertices no face uses and renumbers the rest.</summary>
        public void RemoveUnusedVertices()
        {
            var used = new bool[_vertices.Length];
            foreach (var f in _faces) foreach (int i in f.indices) if (i >= 0 && i < used.Length) used[i] = true;
            var keep = new List<int>();
            for (int i = 0; i < used.Length; i++) if (used[i]) keep.Add(i);
            if (keep.Count == _vertices.Length) return;
            pb_MeshBuilder.KeepVertices(this, keep);
        }

        /// <summary>Per-vertex normals: each face's own normal, averaged over a smoothing group (> 0) across shared vertices.</summary>
        public Vector3[] GetNormals()
        {
            var normals = new Vector3[_vertices.Length];
            var faceOf = new int[_vertices.Length];
            for (int i = 0; i < faceOf.Length; i++) faceOf[i] = -1;
            for (int f = 0; f < _faces.Length; f++)
            {
                Vector3 n = pb_Math.Normal(this, _faces[f]);
                foreach (int i in _faces[f].distinctIndices)
                {
                    if (i < 0 || i >= normals.Length) continue;
                    normals[i] = n;
                    faceOf[i] = f;
                }
            }
            foreach (var group in _sharedIndices)
            {
                var bySmoothing = new Dictionary<int, List<int>>();
                foreach (int i in group.array)
                {
                    if (i < 0 || i >= normals.Length || faceOf[i] < 0) continue;
                    int s = _faces[faceOf[i]].smoothingGroup;
                    if (s <= 0) continue;
                    if (!bySmoothing.TryGetValue(s, out var list)) bySmoothing[s] = list = new List<int>();
                    list.Add(i);
                }
                foreach (var list in bySmoothing.Values)
                {
                    if (list.Count < 2) continue;
                    Vector3 sum = Vector3.zero;
                    foreach (int i in list) sum += normals[i];
                    sum = sum.normalized;
                    foreach (int i in list) normals[i] = sum;
                }
            }
            return normals;
        }

        /// <summary>Builds the mesh: vertices, UVs, colours, extra UV channels, one submesh a material.</summary>
        public void ToMesh()
        {
            Mesh m = msh;
            if (meshOwner.TryGetValue(m, out var owner) && owner != this && owner != null)
            {
                var own = new Mesh();
                own.name = m.name;
                msh = own;
                m = own;
            }
            meshOwner.AddOrUpdate(m, this);
            m.Clear();
            m.vertices = _vertices;
            if (_uv == null || _uv.Length != _vertices.Length) ProjectUVs(_faces, true);
            m.uv = _uv;
            if (_colors != null && _colors.Length == _vertices.Length) m.colors = _colors;
            if (_uv3 != null && _uv3.Count == _vertices.Length) m.SetUVs(2, _uv3);
            if (_uv4 != null && _uv4.Count == _vertices.Length) m.SetUVs(3, _uv4);

            var renderer = GetComponent<MeshRenderer>();
            Material fallback = renderer != null && renderer.sharedMaterial != null ? renderer.sharedMaterial : pb_Constant.DefaultMaterial;
            var materials = new List<Material>();
            var tris = new List<List<int>>();
            foreach (var f in _faces)
            {
                Material mat = f.material != null ? f.material : fallback;
                int slot = materials.IndexOf(mat);
                if (slot < 0) { slot = materials.Count; materials.Add(mat); tris.Add(new List<int>()); }
                tris[slot].AddRange(f.indices);
            }
            m.subMeshCount = Math.Max(1, materials.Count);
            for (int s = 0; s < tris.Count; s++) m.SetTriangles(tris[s].ToArray(), s);
            if (_tangents != null && _tangents.Length == _vertices.Length) m.tangents = _tangents;
            m.RecalculateBounds();
            if (renderer != null && materials.Count > 0) renderer.sharedMaterials = materials.ToArray();
        }

        public void Refresh()
        {
            Refresh(RefreshMask.All);
        }

        public void Refresh(RefreshMask mask)
        {
            if ((mask & RefreshMask.UV) != 0) RefreshUV();
            if ((mask & RefreshMask.Colors) != 0) RefreshColors();
            if ((mask & RefreshMask.Normals) != 0) RefreshNormals();
            if ((mask & RefreshMask.Tangents) != 0) RefreshTangents();
            if ((mask & RefreshMask.Collisions) != 0) RefreshCollisions();
        }

        /// <summary>Projects the UVs of every face that is not manualUV.</summary>
        public void RefreshUV()
        {
            RefreshUV(_faces);
        }

        public void RefreshUV(IEnumerable<pb_Face> faces)
        {
            ProjectUVs(faces, false);
            var m = msh;
            if (m.vertexCount == _uv.Length) m.uv = _uv;
        }

        public void RefreshColors()
        {
            var m = msh;
            if (m.vertexCount != _vertices.Length) return;
            if (_colors != null && _colors.Length == _vertices.Length) m.colors = _colors;
            else
            {
                var white = new Color[_vertices.Length];
                for (int i = 0; i < white.Length; i++) white[i] = Color.white;
                m.colors = white;
            }
        }

        public void RefreshNormals()
        {
            var m = msh;
            if (m.vertexCount == _vertices.Length) m.normals = GetNormals();
        }

        public void RefreshTangents()
        {
            var m = msh;
            if (m.vertexCount != _vertices.Length) return;
            if (m.uv == null || m.uv.Length != m.vertexCount) return;
            m.RecalculateTangents();
        }

        /// <summary>Gives the MeshCollider (if any) the current mesh.</summary>
        public void RefreshCollisions()
        {
            var collider = GetComponent<MeshCollider>();
            if (collider == null) return;
            var m = msh;
            collider.sharedMesh = null;
            collider.sharedMesh = m;
        }

        private void ProjectUVs(IEnumerable<pb_Face> faces, bool all)
        {
            if (_uv == null || _uv.Length != _vertices.Length)
            {
                var grown = new Vector2[_vertices.Length];
                if (_uv != null) Array.Copy(_uv, grown, Math.Min(_uv.Length, grown.Length));
                _uv = grown;
                all = true;
            }
            foreach (var f in faces)
            {
                if (f == null || (f.manualUV && !all)) continue;
                pb_UVProjection.Project(this, f, _uv);
            }
        }

        internal void SetRaw(Vector3[] vertices, Vector2[] uvs, Color[] colors, pb_Face[] faces, List<Vector4> uv3, List<Vector4> uv4)
        {
            _vertices = vertices;
            _uv = uvs;
            _colors = colors;
            _faces = faces;
            _uv3 = uv3;
            _uv4 = uv4;
            _tangents = null;
        }
    }
}
