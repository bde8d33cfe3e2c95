/*
 * One camera tile in the monitor strip. Its button tint shows selection, and the Eliminar button
 * is visible only on the selected tile. A click clears every tile's tint through the parent list,
 * highlights this tile and asks the parent to add a key for its camera.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// SE ASIGNA DESDE MONITORES CAMARA SCROLLVIEW CONTROLLER A UN GAMEOBJECT SCROLLRECT/VIEWPORT/CONTENT/MONITORENTRADA_ITEM
/// </summary>
public class MonitorEntrada_Controller : MonoBehaviour
{
    public GameObject Eliminar;
    public RawImage Screen;
    public Text Nombre;
    /// <summary>
    /// Reads and writes through CameraController, so CameraController must be assigned first, as
    /// CrearArrayMonitores does.
    /// </summary>
    public long AssetID { get { return CameraController.Asset.IDAsset; } set { CameraController.Asset.IDAsset = value; } }
    internal DrawCamara_Controller CameraController;
    public Button SeleccionarCamara;
    internal MonitoresCamara_Scrollview_Controller MonitoresCamara_Scrollview_Controller;

    public Color ColorNormal;
    public Color ColorSeleccionado;

    //////// FUNCIONES /////////
    public void Show()
    {
        Eliminar.SetActive(false);
    }


    
    public void SeleccionarCamara_Click()
    {
        MonitoresCamara_Scrollview_Controller.DeseleccionarBotones();
        SeleccionarBoton();
        MonitoresCamara_Scrollview_Controller.Monitor_Seleccionado(this);
    }

    internal void SeleccionarBoton()
    {
        SeleccionarCamara.image.color = ColorSeleccionado;
    }

    public void EliminarKey_Click()
    {
    }

    internal void DeseleccionarBoton()
    {
        SeleccionarCamara.image.color = ColorNormal;
    }

    internal void MarcarComoSeleccionad(bool valor)
    {
        if (valor)
        {
            SeleccionarBoton();
        }
        else
        {
            DeseleccionarBoton();
        }

        // Eliminar follows the selection, while Show hides it on a freshly placed tile.
        Eliminar.SetActive(valor);

    }
}
