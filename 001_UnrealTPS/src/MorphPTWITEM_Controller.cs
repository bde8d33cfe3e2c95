// The author's own code, missing from the tree, written from its callers (PanelMorph3d_Controller,
// MorphGroupPTW_View, SubGrupoMorphPTWItem_Controller): MorphPTWITEM_Controller, the row of one morph
// in the morph panel: its name and a slider with its value. Moving the slider above zero makes the
// morph active on the model (Morph3DPTW.Add_MorphActivo), zero takes it off, and the mesh is rebuilt.
using UnityEngine;
using UnityEngine.UI;

public class MorphPTWITEM_Controller : MonoBehaviour
{
	public Text Nombre;
	public Slider Slider;
	public MorphPTW morphPTW;
	public Morph3DPTW Morph3DPTW;

	private bool Actualizando;

	private void Awake()
	{
		if (Slider == null)
			Slider = GetComponentInChildren<Slider>(true);
		if (Slider != null)
			Slider.onValueChanged.AddListener(Slider_ValueChanged);
	}

	/// <summary>El valor del morph en el modelo: el de sus morphs activos (0 si no está activo).</summary>
	public float Valor(Morph3DPTW Morph3DPTW)
	{
		if (Morph3DPTW == null || morphPTW == null || Morph3DPTW.PropiedadMorph == null)
			return 0f;
		MorphPTW activo = Morph3DPTW.PropiedadMorph.MorphsActivos.Find(e => e.MorphName == morphPTW.MorphName);
		return activo != null ? activo.value : 0f;
	}

	/// <summary>Muestra el nombre y el valor del morph en ese modelo.</summary>
	public void ToForm(Morph3DPTW Morph3DPTW)
	{
		this.Morph3DPTW = Morph3DPTW;
		if (morphPTW == null)
			return;
		Actualizando = true;
		if (Nombre == null)
			Nombre = GetComponentInChildren<Text>(true);
		if (Nombre != null)
			Nombre.text = string.IsNullOrEmpty(morphPTW.displayName) ? morphPTW.MorphName : morphPTW.displayName;
		if (Slider != null)
			Slider.value = Valor(Morph3DPTW);
		Actualizando = false;
	}

	private void Slider_ValueChanged(float valor)
	{
		if (Actualizando || morphPTW == null || Morph3DPTW == null)
			return;
		if (valor > 0f)
		{
			morphPTW.value = valor;
			Morph3DPTW.Add_MorphActivo(morphPTW);
			Morph3DPTW.RefreshMesh();
		}
		else
		{
			Morph3DPTW.Del_MorphActivo(morphPTW);
		}
	}
}
