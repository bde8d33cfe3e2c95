/*
 * Edits the image filters on one camera. Init finds or adds the camera's FiltrosCameraHelperPTW
 * and hands its FiltrosFrom list to the selector. Opening a filter's properties loads its stored
 * XML into a reflected object shown in the properties panel. Each property change writes the XML
 * back to that filter, and closing the panel clears RestoreOriginalValues again.
 */
using UnityEngine;
using UnityEngine.UI;
using PorralCore;
using UnityEngine.EventSystems;

public class OpcionesFiltrosCamara : MonoBehaviour
{
    public FiltroSelectorController FiltroSelectorController;
    public CanvasReflectPropertiesController FiltrosPropiedades;
    FiltroTexturaAplicado FiltroTexturaSeleccionado;
    public GameObject PanelOpcionesFiltros;
    FiltrosCameraHelperPTW FiltrosCamera;
    void Awake()
    {
        FiltroSelectorController.AddFiltro.AddListener(AddFiltro);
        FiltroSelectorController.ChangeFiltro.AddListener(ChangeFiltro);
        FiltroSelectorController.PropiedadesFiltros.AddListener(PropiedadesFiltro_Click);
        FiltroSelectorController.UpFiltro.AddListener(UpFiltro);
        FiltroSelectorController.DownFiltro.AddListener(DownFiltro);
        FiltroSelectorController.RemoveFiltro.AddListener(RemoveFiltro);
        // Listeners are added once in Awake, so Init can run many times without adding duplicates.
        FiltrosPropiedades.PropiedadCambiada += FiltrosPropiedades_PropiedadCambiada;
    }



    public void Init(Camera Camara)
    {
        PanelOpcionesFiltros.SetActive(false);
        FiltrosCamera = Camara.GetComponent<FiltrosCameraHelperPTW>();
        // A camera without the helper gets one added, so later calls find the same helper.
        if (FiltrosCamera == null)
        {
            FiltrosCamera = Camara.gameObject.AddComponent<FiltrosCameraHelperPTW>();
        }
        FiltroSelectorController.Init(FiltrosCamera.FiltrosFrom, FiltrosCamera, true);
        gameObject.SetActive(true);
    }

    public void PropiedadesFiltro_Click(FiltroTexturaAplicado arg0)
    {
        FiltroTexturaSeleccionado = arg0;  
        ReflectedObjectPTW Reflect = FiltrosCamera.DameReflectObject(arg0.Tipo);

        Reflect.FromXML_Propiedades(arg0.PropiedadesXML);

        FiltrosPropiedades.Init(Reflect, "", "");
        PanelOpcionesFiltros.SetActive(true);
        // Stays true while the panel is open; PanelOpcionesFiltros_Close turns it off.
        FiltrosCamera.RestoreOriginalValues = true;
    }

    private void FiltrosPropiedades_PropiedadCambiada(ReflectedObjectPTW Reflect, FieldBaseMIMENIX propiedadCambiada)
    {
        // FiltroTexturaSeleccionado is the filter last opened in PropiedadesFiltro_Click, so that
        // panel must have been opened first.
        FiltroTexturaSeleccionado.PropiedadesXML = Reflect.ToXML_Propiedades().ToString();
    }

    public void PanelOpcionesFiltros_Close()
    {
        PanelOpcionesFiltros.SetActive(false);
        FiltrosCamera.RestoreOriginalValues = false;
    }

    private void RemoveFiltro(FiltroTexturaAplicado arg0)
    {
        
    }

    private void DownFiltro(FiltroTexturaAplicado arg0)
    {
        
    }

    private void UpFiltro(FiltroTexturaAplicado arg0)
    {
        
    }

    private void ChangeFiltro(FiltroTexturaAplicado arg0)
    {
        
    }

    private void AddFiltro(FiltroTexturaAplicado arg0)
    {
        
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
        PanelOpcionesFiltros.SetActive(false);
    }
}
