/*
 * Keeps the list of folder types and the dropdown that shows them, lets the user rename the
 * selected type through an input field, and passes type and tab changes on to the mesh editor so
 * it can refresh its layers. Renaming is a two-step exchange: CambiarNombreTipo_Click opens the
 * field filled with the current option text, then CambiarNombre_OK or CambiarNombre_Cancel closes
 * it. Saving and loading go through TipoCarpetas. After a load, the dropdown texts are refreshed
 * from the loaded types.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelOpcionesLayerController : MonoBehaviour
{
    public TipoCarpetas TipoCarpetas = new TipoCarpetas();
    public TMP_Dropdown TipoCarpetasDrop;
    public TMP_InputField CambiarNombreTipo;
    public Button BotonCambiarNombre;
    private TMP_Dropdown.OptionData optionData;
    private CintaMain_MeshEditor CintaMain;
    public enum TablayerSeleccionada {_3D,_2D,_Cam };
    /// <summary>Botones de una fila de capas 2D que abren el desplegable de opciones de la fila.</summary>
    public Button BotonAbrirPanelOPciones;
    public Transform BotonAbrirPanelOPcionesPulsar;
    /// <summary>El estado de la fila cuyas opciones se abrieron (OpcionseleccionadaDropDow lo pone).</summary>
    public bool OpcionVisible, OpcionEnabledToModify, OpcionVisibleGizmo, OpcionVisibleGizmo3D, OpcionLink, OpcionVisibleinSix, OpcionVisibleGizmo3DSoloSeleccionado;
    public int OpcionSeleccionada;
    public void OpcionseleccionadaDropDow(bool Visible, bool EnabledToModify, bool VisibleGizmo, bool VisibleGizmo3D, bool Link, bool VisibleinSix, bool VisibleGizmo3DSoloSeleccionado, int Opcion)
    {
        OpcionVisible = Visible;
        OpcionEnabledToModify = EnabledToModify;
        OpcionVisibleGizmo = VisibleGizmo;
        OpcionVisibleGizmo3D = VisibleGizmo3D;
        OpcionLink = Link;
        OpcionVisibleinSix = VisibleinSix;
        OpcionVisibleGizmo3DSoloSeleccionado = VisibleGizmo3DSoloSeleccionado;
        OpcionSeleccionada = Opcion;
    }
    private void Start()
    {
        // CintaMain is only filled here, so the handlers that use it depend on Start having run;
        // OnTabSelect checks for null for that reason.
        CintaMain = helperPTW.CintaMain_MeshEditor;
    }
    /// <summary>
    /// Renames only the options that already exist and never adds new ones. For example, with 5
    /// types and 3 options, only the first 3 options get their names.
    /// </summary>
    public void RefreshTiposCarpetas()
    {
        int c = TipoCarpetas.Tipos.Count;
        for (int i = 0; i < c; i++)
        {
            if (i < TipoCarpetasDrop.options.Count)
            {
                TipoCarpetasDrop.options[i].text = TipoCarpetas.Tipos[i].Nombre;
            }
        }
    }
    public void CambiarNombreTipo_Click()
    {
        // The dropdown value is used as an index into the options, and in CambiarNombre_OK the
        // same index is used for TipoCarpetas.Tipos, so the option order must match the Tipos
        // order.
        CambiarNombreTipo.text = TipoCarpetasDrop.options[TipoCarpetasDrop.value].text;
        CambiarNombreTipo.gameObject.SetActive(true);
    }
    public void CambiarNombre_OK()
    {
        TipoCarpetasDrop.options[TipoCarpetasDrop.value].text = CambiarNombreTipo.text;
        TipoCarpetas.Tipos[TipoCarpetasDrop.value].Nombre = CambiarNombreTipo.text;
        // The caption is written here as well because changing an option's text does not by itself
        // update the caption already shown.
        TipoCarpetasDrop.captionText.text = CambiarNombreTipo.text;
        CambiarNombreTipo.gameObject.SetActive(false);
    }
    public void CambiarNombre_Cancel()
    {
        CambiarNombreTipo.gameObject.SetActive(false);
    }
    public void TipoCapeta_Change(int index)
    {
        TipoCarpetas.Seleccionada = TipoCarpetasDrop.value;
        // Type 0 cannot be renamed. It is also the type that Damecolor paints white and that the
        // type picker leaves out.
        BotonCambiarNombre.interactable = TipoCarpetasDrop.value != 0;
        CintaMain.RefreshLayers();
    }
    public StringBuilder ToXML()
    {
        return TipoCarpetas.ToXML();
    }
    public void FromXML(string xml)
    {
        // An input of "0" leaves the current types and the dropdown texts as they are.
        if (xml != "0")
        {
            TipoCarpetas.FromXML(xml);
            RefreshTiposCarpetas();
        }
    }

    public void OnTabSelect(int tabindex)
    {
        if (CintaMain != null)
        {
            // The tab index is cast straight to the enum: 0 is _3D, 1 is _2D and 2 is _Cam, so the
            // tabs must follow that order.
            CintaMain.TabLayerSeleccionada=(TablayerSeleccionada)tabindex;
            CintaMain.RefreshLayers();
        }
    }

}
