/*
 * Panel for the user's own voice settings. ToForm loads the avatar's min/max distance and sphere
 * toggle into the controls. ToData sends them as a NetAudioConfig and reinitialises the selected
 * microphone. The Cancel flag keeps ToForm's control writes from sending. Show gives this panel's
 * AudioListener control, and Hide hands it back to the avatar.
 */
using System;
using UnityEngine;
using PorralCore;
using UnityEngine.UI;

public class PanelSoundAvatarController : PanelNetworkBase
{
    public PanelMicroController PanelMicro;
    public Slider MinDistance;
    public Text MinText;
    public Slider MaxDistance;
    public Text MaxText;

public Toggle ShowAudioSpheres;
public Toggle ShowAudioAllSpheres;
    AudioListener AudioListener;
    /// <summary>
    /// Called from Show rather than Unity's Awake. GetComponentInChildren(true) also finds inactive
    /// children; if none exists, the next line throws.
    /// </summary>
    public void AwakeINT()
    {
        if (!Inicializado)
        {
            AudioListener = GetComponentInChildren<AudioListener>(true);
            AudioListener.enabled = false;
            PanelMicro.MicrofonoCambiado += PanelMicro_MicrofonoCambiado;
            // As in the chat panel, a missing controller is logged and rethrown, leaving
            // Inicializado false.
            try
            {
                HelperNetWork.NetworkControllerPTW.MensajeRecibido += NetworkControllerPTW_MensajeRecibido;
            }
            catch (Exception)
            {
                Debug.LogError("El Script NetworkControllerPTW.cs tiene que ejecutarse en el orden -666. Configuralo en el Project Settings -> Script Execution Order");
                throw;
            }
     Inicializado = true;
        }

    }

    private void OnDestroy()
    {
        if (Inicializado)
            HelperNetWork.NetworkControllerPTW.MensajeRecibido -= NetworkControllerPTW_MensajeRecibido;
    }

    private void NetworkControllerPTW_MensajeRecibido(NetMensajeBase Mensaje, DatagramaPTW DatagramaContenedor, CanalBase Canal)
    {
        
        if (Mensaje.Tipo == TipoMensajeNetworkPTW.AudioConfig)
        {
            NetAudioConfig MensajeVivo = (NetAudioConfig)Mensaje;
            var Avatar = HelperNetWork.DameAvatar(Mensaje.IDusuario);
            if (Avatar != null)
                Avatar.MensajeRecibidoRaise(Mensaje, DatagramaContenedor, Canal);

        }
    }

    /// <summary>
    /// Re-entrancy guard: ToData does nothing while it is set, and both ToData and ToForm set it
    /// around their own work.
    /// </summary>
    bool Cancel;
    private void PanelMicro_MicrofonoCambiado(string NombreNuevoMicrofono, bool obligar)
    {
        ToData();
    }

    public void ShowAllAudioSpheres_Click()
    {
        HelperNetWork.ShowAllAudioSPheres = ShowAudioAllSpheres.isOn;
    }
    
    public void ToData()
    {
        if (!Cancel)
        {
            Cancel = true;
            try{
// Keeps max above min; with min 5 and max 3, max becomes 5.1. Any callback into ToData from that
// assignment returns at once because Cancel is set.
if(MinDistance.value>MaxDistance.value)
            {
                MaxDistance.value = MinDistance.value + 0.1f;
            }
            


            // The microphone is reinitialised with the current selection every time settings are
            // sent.
            HelperNetWork.NetworkControllerPTW.InitMicrofono(PanelMicro.MicrofonoSeleccionado);
            NetAudioConfig Mensaje = new NetAudioConfig(HelperNetWork.IDUsuario, ShowAudioSpheres.isOn,MinDistance.value
                ,MaxDistance.value);

            // Labels update only if everything before succeeds. Exceptions are swallowed, and
            // Cancel is released below either way.
            this.Cliente.SendMensaje(Mensaje, CanalEnvio, TipoDatagrama.MandameAcusedeRecibo);
            updateLabels();
            } catch (Exception)
            {
            }
            Cancel = false;
        }
    }




    public override void Show()
    {
        // Must run first so AudioListener exists before it is enabled.
        AwakeINT();
        AudioListener.enabled = true;
        AudioListenerExtensions.activeAudioListener = AudioListener;
        this.gameObject.SetActive(true);
        PanelMicro.Init();
        PanelMicro.EnabledMicro.isOn = HelperNetWork.NetworkControllerPTW.ActivarMicrofono;
        // base.Show sets CanalEnvio and, when missing, Cliente, both of which ToData needs to
        // send.
        base.Show();
        ToForm();
    }

    public override void Hide()
    {
        base.Hide();
        AudioListener.enabled = false;
        // The panel's listener turns off immediately while the slide-out is still running, and the
        // avatar's listener is reactivated.
        HelperNetWork.NetworkControllerPTW.MiAvatarSyncController.ActivarAudioListener();

    }

    void updateLabels()
    {
        MinText.text = "My voice Min. Distance " + (MinDistance.value).ToString("0.00") + " meters";
        MaxText.text = "My voice Max. Distance " + (MaxDistance.value).ToString("0.00") + " meters";
    }
    public void ToForm()
    {
        try
        {

        
        // Writing the sliders must not send a config; a failure is logged and Cancel is cleared
        // afterwards in both cases.
        Cancel = true;

        MinDistance.value = HelperNetWork.NetworkControllerPTW.MiAvatarSyncController.Mindistance;
        MaxDistance.value = HelperNetWork.NetworkControllerPTW.MiAvatarSyncController.MaxDistance;
        ShowAudioSpheres.isOn= HelperNetWork.NetworkControllerPTW.MiAvatarSyncController.ShowAudioSpheres;
        ShowAudioAllSpheres.isOn = HelperNetWork.ShowAllAudioSPheres;
            updateLabels();
        }
        catch (Exception e)
        {

            Debug.LogError("Error en PanelSoundAvatarController.ToForm "+e.Message);
        }
        Cancel = false;
    }


    void ValorCambiado(float valor, PTWZoomSync PTWZoom)
    {
        Rect.anchoredPosition = new Vector2(Rect.anchoredPosition.x, valor);
    }
}
