// The author's own code, missing from the tree, written from its callers (CotaController, the angle
// measurement): ProBuilderMeshOps, mesh geometry helpers of the editor. Only Angulo.
using UnityEngine;

public static class ProBuilderMeshOps
{
	/// <summary>
	/// El ángulo en el vértice Apex entre las rectas Apex-Desde y Apex-Hasta (0 a 180): en grados,
	/// o en radianes con EnRadianes.
	/// </summary>
	public static float Angulo(Vector3 Apex, Vector3 Desde, Vector3 Hasta, bool EnRadianes)
	{
		float grados = Vector3.Angle(Desde - Apex, Hasta - Apex);
		return EnRadianes ? grados * Mathf.Deg2Rad : grados;
	}
}
