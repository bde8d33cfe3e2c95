// The author's own code, missing from the tree, written from its callers (ScrollView_Sky,
// LucesPTWFormularioController): PanelLensFlareController, the panel of a lens flare (of the sun or
// of a light): on/off, kind and scale. ToForm shows a flare's values; a change by the user raises
// Modificado, and the owner then calls ToData to copy the panel into its saved flare settings.
using UnityEngine;
using UnityEngine.UI;

public class PanelLensFlareController : MonoBehaviour
{
	public delegate void SinParametros();
	public event SinParametros Modificado;

	public Toggle Enabled;
	public Dropdown Tipo;
	public Slider Escala;

	private bool Cargando;

	private void Awake()
	{
		if (Enabled != null) Enabled.onValueChanged.AddListener(v => Cambiado());
		if (Tipo != null) Tipo.onValueChanged.AddListener(v => Cambiado());
		if (Escala != null) Escala.onValueChanged.AddListener(v => Cambiado());
	}

	private void Cambiado()
	{
		if (!Cargando && Modificado != null)
			Modificado();
	}

	/// <summary>Enseña los valores de ese destello (nada si no hay).</summary>
	public void ToForm(ProFlare Flare)
	{
		if (Flare == null)
			return;
		Cargando = true;
		if (Enabled != null) Enabled.isOn = Flare.enabled;
		if (Tipo != null) Tipo.value = Flare.Tipo;
		if (Escala != null) Escala.value = Flare.MultiplicadorScale;
		Cargando = false;
	}

	/// <summary>Copia el panel a los datos del destello.</summary>
	public void ToData(LensFlareProPTW Datos)
	{
		if (Datos == null)
			return;
		if (Enabled != null) Datos.enabled = Enabled.isOn;
		if (Tipo != null) Datos.Tipo = Tipo.value;
		if (Escala != null) Datos.MultiplicadorScale = Escala.value;
	}
}
