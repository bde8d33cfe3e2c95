// The author's own code, missing from the tree, written from its callers: the panel of the UVs of a whole
// object (one material slot of the selected object): shown for a submesh, hidden, and its cover
// (Tapartodo) that blocks it for trigger objects.
using UnityEngine;

public class UVSObjetoEnteroController : MonoBehaviour
{
	/// <summary>La tapa que bloquea el panel (p. ej. en los triggers).</summary>
	public GameObject Tapartodo;
	/// <summary>El submesh (material) que edita el panel.</summary>
	public int SubmeshIndex = -1;

	public void Show(int SubmeshIndex)
	{
		ToForm(SubmeshIndex);
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>Carga en el panel el submesh dado.</summary>
	public void ToForm(int SubmeshIndex)
	{
		this.SubmeshIndex = SubmeshIndex;
	}

	/// <summary>Enseña el panel para ese submesh, o lo oculta.</summary>
	public void Visible(int SubmeshIndex, bool Visible)
	{
		if (Visible) Show(SubmeshIndex);
		else Hide();
	}
}
