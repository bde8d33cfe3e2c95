// The author's own code, missing from the tree, written from its callers (CintaMain_MeshEditor): 
// TranslationGizmoCotasPTW, the dimension lines (cotas) shown with the transform gizmo: which axes
// show (X, Y, Z), whether they follow the object's own axes (Local), and whether they show at all.
// Recalcular asks for the measures to be worked out again on the next frame (the scale gizmo sets
// it on every drag step); the measures are the size of the gizmo's target bounds.
using UnityEngine;

public class TranslationGizmoCotasPTW : MonoBehaviour
{
	public bool X = true;
	public bool Y = true;
	public bool Z = true;
	public bool Local;
	public bool Activo;
	public bool Recalcular;
	/// <summary>El objeto que se mide.</summary>
	public Transform Objetivo;
	/// <summary>Las medidas del objetivo en cada eje (0 en los ejes que no se muestran).</summary>
	public Vector3 Medidas;

	public void EnabledGizmos(bool X, bool Y, bool Z, bool Local, bool Activo)
	{
		this.X = X;
		this.Y = Y;
		this.Z = Z;
		this.Local = Local;
		this.Activo = Activo;
		Recalcular = true;
	}

	private void LateUpdate()
	{
		if (!Recalcular)
			return;
		Recalcular = false;
		Medidas = Vector3.zero;
		if (!Activo || Objetivo == null)
			return;
		Renderer[] Renderers = Objetivo.GetComponentsInChildren<Renderer>();
		if (Renderers.Length == 0)
			return;
		Bounds b = Renderers[0].bounds;
		for (int i = 1; i < Renderers.Length; i++)
			b.Encapsulate(Renderers[i].bounds);
		Vector3 tam = b.size;
		if (Local)
		{
			Vector3 escala = Objetivo.lossyScale;
			tam = new Vector3(Mathf.Abs(escala.x), Mathf.Abs(escala.y), Mathf.Abs(escala.z));
			Bounds local = new Bounds();
			MeshFilter mf = Objetivo.GetComponentInChildren<MeshFilter>();
			if (mf != null && mf.sharedMesh != null)
			{
				local = mf.sharedMesh.bounds;
				tam = Vector3.Scale(local.size, tam);
			}
			else
			{
				tam = b.size;
			}
		}
		Medidas = new Vector3(X ? tam.x : 0f, Y ? tam.y : 0f, Z ? tam.z : 0f);
	}
}
