/*
 * Runs a preview panel for virtual cameras: a dropdown lists the core's active cameras, a RawImage
 * shows the chosen camera's render texture, and toggles control main-screen display,
 * post-processing and camera gizmos. Init with a core subscribes once to camera renames, fills the
 * dropdown and selects the first camera. Init with a camera switches the preview to that camera
 * and refreshes the form through ToForm. ToForm sets Cargando while it writes the controls, so the
 * dropdown handler does not reselect a camera during that load. ToXML and FromXML store and
 * restore the dropdown index and the three toggles.
 */
using Aura2API;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using SolvotoCore;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Dropdown = UnityEngine.UI.Dropdown;

public class MonitorPreviewPanelController : MonoBehaviour
{
    public Dropdown ActiveCamera;
    public AuraCamera AuraCamera;
    public PostProcessVolume PostProcess;
    public GameObject PanelDirectorMode;
    public CinemaChineCorePTW BrainCore;

    public CinemachinePTW VCam;
    public Toggle ShowinMainScreen;
    public Toggle PostFX;
    public Toggle ShowCameraGizmos;
    public RawImage ScreenView;
    public RenderTexture RenderTexture;
    public Button DeleteCameraBoton;
    public Text ShowHide;
    public GameObject Panel;

    /// <summary>
    /// Reads activeInHierarchy, so it is false whenever a parent is inactive, even right after
    /// being set to true.
    /// </summary>
    public bool PanelActivo
    {
        get
        {
            return Panel.activeInHierarchy;
        }
        set
        {
            Panel.SetActive(value);
        }
    }
    CinemaChineCorePTW CinemachineCore;
    bool Cargando=false;
    private void Awake()
    {
        // Runs before any camera is assigned; the IsNull check in Hide covers that, and the whole
        // GameObject is deactivated.
        Hide();
        PanelActivo = false;
        // Sized from the preview image's rect, truncated to whole pixels, with no depth buffer.
        RenderTexture = new RenderTexture((int)ScreenView.rectTransform.rect.width, (int)ScreenView.rectTransform.rect.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        RenderTexture.name = "Preview Monitor";
    }


    public void FromXML(string xml)
    {
        // "0" or an empty string leaves every control as it is.
        if (xml=="0" || xml=="")
        {
            return;
        }
        PTW_XML XML = new PTW_XML(xml);
        ActiveCamera.value = XML.Nodo("ActiveCamera", "", "0").ToINT();
        ShowinMainScreen.isOn = XML.Nodo("ShowinMainScreen", "", "0").ToBool();
        PostFX.isOn = XML.Nodo("PostFX", "", "0").ToBool();
        ShowCameraGizmos.isOn = XML.Nodo("ShowCameraGizmos", "", "0").ToBool();
    }
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        // Writes the same four node names FromXML reads, wrapped in a "MonitorPreview" node.
        XML.CrearNodo("ActiveCamera", ActiveCamera.value);
        XML.CrearNodo("ShowinMainScreen", ShowinMainScreen.isOn);
        XML.CrearNodo("PostFX", PostFX.isOn);
        XML.CrearNodo("ShowCameraGizmos", ShowCameraGizmos.isOn);
        return XML.CrearNodoFinal("MonitorPreview", XML.XML);
    }
    public void Show()
    {

        if (!VCam.IsNull())
        {
            // The camera renders only while the panel itself is active.
            VCam.Camara.enabled = PanelActivo;
        }
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        if (!VCam.IsNull())
        {
            VCam.Camara.enabled = false;
        }
        gameObject.SetActive(false);
    }
    public void Init(CinemaChineCorePTW CinemachineCore)
    {

        // Only the first core passed is stored and subscribed to; later calls keep it, so the
        // dropdown is always filled from that first core.
        if (this.CinemachineCore == null)
        {
            this.CinemachineCore = CinemachineCore;
            this.CinemachineCore.NombreCambiado += CinemachineCore_NombreCambiado;
        }

        CargarComboCamaras();


        ActiveCamera.value = 0;
        // Requires at least one active camera in the passed core; index 0 of an empty list throws.
        Init(CinemachineCore.VCamsActivas[0]);
    }

    private void CinemachineCore_NombreCambiado(Asset Asset, int index)
    {
        // Renames are ignored while a file is loading; otherwise the option at the same index gets
        // the new public name.
        if (!helperPTW.CargandoFichero)
        {
            ActiveCamera.options[index].text = Asset.NombreAssetPublico;
            ActiveCamera.RefreshShownValue();
        }
    }

    public void ShowHide_Click()
    {
        PanelActivo = !PanelActivo;
        ShowPanel(PanelActivo);
    }
    public void ShowPanel(bool PanelActivo)
    {
        this.PanelActivo = PanelActivo;
        // The label reads "Hide" while the panel is inactive and "Show" while it is active.
        ShowHide.text = !PanelActivo ? "Hide" : "Show";
        VCam.Camara.enabled = PanelActivo;
    }
    public void AddCamera_Click()
    {

        // Named from the count before adding, e.g. two cameras give "Camera 3"; it starts at the
        // main camera's position and looks 3 units along its forward axis.
        DrawCamara_Controller VCAM = helperPTW.CintaMain_MeshEditor.CrearCamara("Camera " + (CinemachineCore.VCamsActivas.Count + 1).ToString(), true);
        VCAM.Asset.VirtualCamara.FollowOffset = helperPTW.CamaraPrincipalTransformada.position;
        VCAM.Asset.VirtualCamara.TrackerOffset = helperPTW.CamaraPrincipalTransformada.position + (helperPTW.CamaraPrincipalTransformada.forward * 3);

        // Both offsets then have the asset's height subtracted from their y, so they are stored
        // relative to the asset's Position.y.
        VCAM.Asset.VirtualCamara.FollowOffset = new Vector3(VCAM.Asset.VirtualCamara.FollowOffset.x, VCAM.Asset.VirtualCamara.FollowOffset.y - VCAM.Asset.Position.y, VCAM.Asset.VirtualCamara.FollowOffset.z);
        VCAM.Asset.VirtualCamara.TrackerOffset = new Vector3(VCAM.Asset.VirtualCamara.TrackerOffset.x, VCAM.Asset.VirtualCamara.TrackerOffset.y - VCAM.Asset.Position.y, VCAM.Asset.VirtualCamara.TrackerOffset.z);

        if (helperPTW.CintaMain_MeshEditor.TabLayerSeleccionada == PanelOpcionesLayerController.TablayerSeleccionada._Cam)
        {
            helperPTW.CintaMain_MeshEditor.RefreshLayers();
        }
        CargarComboCamaras();
        helperPTW.CineMachineCorePTW.CalcularCamaraPosition(VCAM.Asset.VirtualCamara);
        // Selects the last entry in the rebuilt list.
        ActiveCamera.value = CinemachineCore.VCamsActivas.Count - 1;
    }
    public void DelCamara_Click()
    {
        // The two method names are what the message box calls on this GameObject for the answer.
        HelperCache.MsgBox_Iniciar(gameObject, helperPTW.Traducir("Delete Cam"), helperPTW.Traducir("Are you sure delete this Camera?"), MsgboxIcon.Question, MsgboxButtons.Yes_No, "DeleteCam_Yes", "DeleteCam_No");
    }
    public void DeleteCam_Yes()
    {
        helperPTW.CintaMain_MeshEditor.BorrarCamara(VCam, true);
    }
    public void DeleteCam_No()
    {
    }
    public void CargarComboCamaras()
    {
        int cuantos = CinemachineCore.VCamsActivas.Count;
        List<Dropdown.OptionData> Menu = new List<Dropdown.OptionData>();
        // Rebuilds the dropdown from scratch and resets it to the first camera.
        ActiveCamera.ClearOptions();

        for (int i = 0; i < cuantos; i++)
        {
            Dropdown.OptionData Item = new Dropdown.OptionData();
            Item.text = CinemachineCore.VCamsActivas[i].Asset.NombreAssetPublico;
            Menu.Add(Item);
        }

        ActiveCamera.AddOptions(Menu);
        ActiveCamera.value = 0;
        // With a single camera the delete button is disabled, so the last camera cannot be deleted
        // from this panel.
        DeleteCameraBoton.interactable = cuantos > 1;
    }
    public void Refresh()
    {
        Init(CinemachineCore.VCamsActivas[ActiveCamera.value]);
    }
    public void CloseEscena()
    {
    }

    public void ActiveCamera_Cambiada()
    {
        // Cargando is true only inside ToForm, so its programmatic index change does not reselect
        // a camera.
        if (!Cargando)
        {
            helperPTW.SeleccionarCamara(CinemachineCore.VCamsActivas[ActiveCamera.value]);
        }
    }
    public void Init(CinemachinePTW VCam)
    {
        // Lets Init run before Unity has called Awake; note that Awake also hides the panel.
        if (RenderTexture ==null)
        {
            Awake();
        }
        // Disables and unhooks the previous camera so only one preview renders and its frustum
        // changes no longer refresh this form.
        if (this.VCam != null)
        {
            this.VCam.Camara.enabled = false;
            this.VCam.ShowCameraFrustrumChange -= VCAM_ShowCameraFrustrumChange;
        }
        this.VCam = VCam;
        VCam.Camara.enabled= PanelActivo;
        // A camera without a target gets the shared RenderTexture and is disabled; a camera with
        // its own target keeps it and the enabled state from PanelActivo.
        if (VCam.Camara.targetTexture ==null)
        {
            VCam.Camara.targetTexture = RenderTexture;
            VCam.Camara.enabled = false;
        }
        ScreenView.texture = VCam.Camara.targetTexture;
        BrainCore.SetCamaraPrimaria(VCam, 1f);
        this.VCam.ShowCameraFrustrumChange += VCAM_ShowCameraFrustrumChange;
        ToForm();
    }

    private void VCAM_ShowCameraFrustrumChange()
    {
        ToForm();
    }

    public void ToForm()
    {
        // Any exception while filling the controls is swallowed, and Cargando is cleared afterward
        // in either case.
        Cargando = true;
        try
        {
            ShowinMainScreen.isOn = VCam.ActualizarPosicionCamaraPrincipaloSecundaria;
            ShowCameraGizmos.isOn = VCam.ShowCameraFrustrum;
            PanelDirectorMode.SetActive(!ShowinMainScreen.isOn);
            PostFX.gameObject.SetActive(!ShowinMainScreen.isOn);
            ActiveCamera.value = CinemachineCore.DameVCamIndex(VCam);
        }
        catch (Exception)
        {

        }
        Cargando = false;
    }

    /// <summary>
    /// Reverse of ToForm: pushes the toggle states into the current camera and refreshes the camera
    /// layer list if that tab is open.
    /// </summary>
    public void ToVcam()
    {
        VCam.ShowCameraFrustrum = ShowCameraGizmos.isOn;
        VCam.ActualizarPosicionCamaraPrincipaloSecundaria = ShowinMainScreen.isOn;
        ApplyColorKeys();

        if (helperPTW.CintaMain_MeshEditor.TabLayerSeleccionada == PanelOpcionesLayerController.TablayerSeleccionada._Cam)
        {
            helperPTW.CintaMain_MeshEditor.LayersAssetMeshNew.RefreshVisibleItems();
        }
    }
    public void ShowGizmos_Click()
    {
      
        VCam.ShowCameraFrustrum = ShowCameraGizmos.isOn;
        if (helperPTW.CintaMain_MeshEditor.TabLayerSeleccionada == PanelOpcionesLayerController.TablayerSeleccionada._Cam)
        {
            helperPTW.CintaMain_MeshEditor.LayersAssetMeshNew.RefreshVisibleItems();
        }
    }
    public void ShowinMainScreen_Change()
    {
        VCam.ActualizarPosicionCamaraPrincipaloSecundaria = ShowinMainScreen.isOn;
        PanelDirectorMode.SetActive(!ShowinMainScreen.isOn);
        PostFX.gameObject.SetActive(!ShowinMainScreen.isOn);
        ApplyColorKeys();

    }
    public void ApplyColorKeys()
    {
        // Post-processing is forced on during a presentation or when shown in the main screen;
        // otherwise it follows the PostFX toggle.
        if (helperPTW.IsPlayingPresentacion || ShowinMainScreen.isOn)
        {
            helperPTW.PostFxEnabled = true;
            PostProcess.enabled = true;
        }
        else
        {
            helperPTW.PostFxEnabled = PostFX.isOn;
            PostProcess.enabled = PostFX.isOn;
        }
        helperPTW.CintaMain_MeshEditor.EnviromentContoller.Cielo.UpdateTodaslasAuroras();
    }
    public void EnterPlayMode()
    {
        ApplyColorKeys();
        Hide();
    }
    public void ExitPlayMode()
    {
        ApplyColorKeys();
        Show();
    }
    public void Update()
    {
        if (!helperPTW.IsPlayingPresentacion)
        {
            // Outside a presentation, any wheel scroll, middle-button drag or drag with both left
            // and right buttons turns the main-screen toggle off.
            bool IsMoving = InputPTW.Mouse_X != 0 || InputPTW.Mouse_Y != 0;
            bool EstoyRotando = (InputPTW.GetMouseButton(2) && IsMoving);
            bool EstoyMoviendo = ((InputPTW.GetMouseButton(0) && InputPTW.GetMouseButton(1))) && IsMoving;
            if (InputPTW.MouseWheel.x != 0 || InputPTW.MouseWheel.y != 0 || EstoyMoviendo || EstoyRotando)
            {
                ShowinMainScreen.isOn = false;
            }
        }
    }
}
