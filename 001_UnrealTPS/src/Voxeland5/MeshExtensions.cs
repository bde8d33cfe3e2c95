/*
 * Returns a new Mesh holding copies of the source's vertices, four UV channels, submesh indices,
 * normals, tangents and colors, named with a "_clone" suffix.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Voxeland5
{
	public static class MeshExtensions
	{

		public static Mesh Clone (this Mesh Mesh) 
		{
			var mesh = new Mesh();

			var subMeshCount = Mesh.subMeshCount;

			mesh.vertices = Mesh.vertices;
			// The submesh count is set before indices so that every slot i exists when SetIndices
			// writes it.
			mesh.subMeshCount = subMeshCount;
			mesh.SetUVs(0, new List<Vector2>(Mesh.uv));
			mesh.SetUVs(1, new List<Vector2>(Mesh.uv2));
			mesh.SetUVs(2, new List<Vector2>(Mesh.uv3));
			mesh.SetUVs(3, new List<Vector2>(Mesh.uv4));
			mesh.name = Mesh.name + "_clone";

			for (int i=0; i<subMeshCount; i++)
			{
				var indices = Mesh.GetIndices(i);
				mesh.SetIndices(indices, Mesh.GetTopology(i), i);
			}

			for (int i=0; i<subMeshCount; i++)
			{
				// Only triangle submeshes are written again through SetTriangles; other topologies
				// keep the indices from the first loop.
				if (Mesh.GetTopology(i) != MeshTopology.Triangles) continue;
				var triangles = Mesh.GetTriangles(i);
				mesh.SetTriangles(triangles, i);
			}

			mesh.normals = Mesh.normals;
			mesh.tangents = Mesh.tangents;
			mesh.colors = Mesh.colors;

			return mesh;
		}
	}
}
