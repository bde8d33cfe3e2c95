// The author's own code, missing from the tree, written from its callers (Spawn, GridMono,
// Ground_PatrollingBase): two Vector3 extensions of the author's core library.
// FromMeshVertexToTransform: a point given in the local space of T (as a mesh vertex) to world space.
// IsInfinity: any component infinite (a NavMeshAgent with no destination reports one so).
using UnityEngine;

public static class Vector3ExtensionsBasics
{
	/// <summary>
	/// El punto, local a T como un vértice de su malla, en coordenadas del mundo (posición, giro y escala de T).
	/// </summary>
	public static Vector3 FromMeshVertexToTransform(this Vector3 Vertice, Transform T)
	{
		return T.TransformPoint(Vertice);
	}

	/// <summary>
	/// True si alguna componente es infinita; NaN no cuenta.
	/// </summary>
	public static bool IsInfinity(this Vector3 V)
	{
		return float.IsInfinity(V.x) || float.IsInfinity(V.y) || float.IsInfinity(V.z);
	}
}
