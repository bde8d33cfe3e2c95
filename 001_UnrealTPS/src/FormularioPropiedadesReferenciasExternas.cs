using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable so Unity saves and edits these scene references as part of the component that holds
/// this object.
/// </summary>
[System.Serializable]
public class FormularioPropiedadesReferenciasExternas
{
	public ColorRangePicker ColorAmbiente;

	public PadreContenedorController PanelPadreExpandido;

	public GameObject PanelInterPolarFlotProperty;

	public GameObject MonitorPreviewPanel;

	public Toggle ShowMainScreen;

	public SliderPTW AmbientOcclusionVolexlandController;

	public SliderPTW AmbientSkyColorIntensity_InDoor_Voxelland;

	public SliderPTW AmbientSkyColorIntensity_OutDoor_Voxelland;

	public GameObject UVsObjetoEntero;

	public GameObject Basix;
}
