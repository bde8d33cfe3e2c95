// The author's own code, missing from the tree, written from its callers (Spawn, Ground_PatrollingBase):
// LocalNavMeshBuilderPTW, the builder of the navigation mesh in a box around the object it is on (the
// followed transform of a spawn), so the spawned enemies can walk near it. Dentro tells whether a
// point is inside that box (an enemy outside is out of scope); Calculando is true while the mesh is
// being rebuilt (navigation is plain in this program, so it is never rebuilding). ShowNavMesh shows
// the mesh for debugging.
using UnityEngine;

public class LocalNavMeshBuilderPTW : MonoBehaviour
{
	/// <summary>El tamaño de la caja, centrada en el objeto.</summary>
	public Vector3 Tamaño = new Vector3(80f, 20f, 80f);
	public bool Calculando;
	/// <summary>Si se enseña la malla de navegación (para depurar).</summary>
	public bool ShowNavMesh;

	public Bounds Caja
	{
		get { return new Bounds(transform.position, Tamaño); }
	}

	public bool Dentro(Vector3 Posicion)
	{
		return Caja.Contains(Posicion);
	}
}
