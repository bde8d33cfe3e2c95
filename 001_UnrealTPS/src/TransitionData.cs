// The author's own code, missing from the tree, written from its callers: TransitionData, the data of
// one row of the photo-transition list (SelectTransitionController / TransitionCellView).
using System;

public class TransitionData
{
	public string itemName = "";
	/// <summary>El alto de la fila en la lista.</summary>
	public float Alto;
	public TransicionFotosPTW Transicion = new TransicionFotosPTW();
	/// <summary>La fila del shader de disolver, la única con parámetros.</summary>
	public bool DisolveShader;
	public bool Enabled = true;
	public bool Visible = true;
	public bool MostarArribaAbajo;
	/// <summary>"U" o "D": la fila pide subir o bajar en el orden.</summary>
	public string OrdenarFiltro = "";

	/// <summary>Avisa cuando cambia Selected.</summary>
	public SelectedChangedDelegate selectedChanged;

	private bool _Selected;
	public bool Selected
	{
		get { return _Selected; }
		set
		{
			if (_Selected == value) return;
			_Selected = value;
			if (selectedChanged != null) selectedChanged(_Selected);
		}
	}
}
