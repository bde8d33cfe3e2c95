// The author's own code, missing from the tree, written from its callers: one button of the pager bar
// (a page, or a folder of the breadcrumb): its index, its ID and its text; a click tells the bar.
using UnityEngine;
using UnityEngine.UI;

public class PaginadorITEMPTW_Controller : MonoBehaviour
{
	/// <summary>La posición del botón en la barra (el número de página empezando en 0).</summary>
	public int Index;
	/// <summary>El ID de lo que representa (la carpeta en la ruta; la página como texto).</summary>
	public string ID = "";
	public string Nombre = "";
	public Text Texto;
	public Button Boton;
	public PaginadorPTWController Paginador;
	private bool _Seleccionado;

	public bool Seleccionado
	{
		get { return _Seleccionado; }
		set
		{
			_Seleccionado = value;
			if (Boton != null) Boton.interactable = !value;
		}
	}

	public void Init(PaginadorPTWController Paginador, int Index, string Nombre, string ID)
	{
		this.Paginador = Paginador;
		this.Index = Index;
		this.Nombre = Nombre;
		this.ID = ID;
		if (Texto == null) Texto = GetComponentInChildren<Text>(true);
		if (Texto != null) Texto.text = Nombre;
		if (Boton == null) Boton = GetComponent<Button>();
		if (Boton != null)
		{
			Boton.onClick.RemoveListener(Click);
			Boton.onClick.AddListener(Click);
		}
	}

	/// <summary>El botón pulsado.</summary>
	public void Click()
	{
		if (Paginador != null) Paginador.ItemClick(this);
	}
}
