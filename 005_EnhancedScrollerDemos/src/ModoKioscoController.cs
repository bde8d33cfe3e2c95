/*
 * Drives kiosk mode by switching panels and play state in every frame it is enabled. Awake
 * registers the controller as helperPTW.ModoKiosko and disables it. Update does nothing while the
 * autoplay options panel is showing. When helperPTW.EsMioelSIX is set and there is no lobby or
 * metaverse connection, it shows the options and kiosk forms. Otherwise it hides the kiosk forms
 * and either starts play by itself under AutoRun, shows a waiting label, or asks the user to pick
 * a play mode.
 */
using PorralCore;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;


public  class ModoKioscoController : MonoBehaviourPTW
{
    public PanelOpcionesModoAutoPlayController PanelOpcionesModoAutoPlayController;
    public List<GameObject> FormulariosModoKiosko_Ocular_Mostrar;
    public GameObject PanelOverAll, TipoControllerPlayerDropDown;
    public GameObject PanelOpciones;
    public TextMeshProUGUI LabelKioskoMode;
    /// <summary>
    /// Is false only when EsMioelSIX is set and there is no connection. In that case the fallback
    /// reads AutoRun &amp;&amp; !EsMioelSIX, which is false because EsMioelSIX is true there. Every
    /// other case returns true.
    /// </summary>
    public bool Activo
    {
        get
        {
            if (helperPTW.EsMioelSIX)
            {
                if (helperPTW.EsMioelSIX && HelperNetWork.ConectadoaLobby_o_Metaverso)
                {
                    return true;
                }
                else
                    return helperPTW.escenaMM.GameOptions.AutoRun && !helperPTW.EsMioelSIX;
            }
            else
                return true;
        }
    }

    public override void Awake()
    {
        helperPTW.ModoKiosko = this;
        base.Awake();
        // Starts disabled, so Update runs only after the component is enabled again.
        enabled = false;
    }
    public void Update()
    {
        if (PanelOpcionesModoAutoPlayController.gameObject.activeInHierarchy) return;
        if (helperPTW.EsMioelSIX && !HelperNetWork.ConectadoaLobby_o_Metaverso)
        {
            if (helperPTW.CintaMain_MeshEditor.ModoSeleccionActiva != HelperCache.TipoModoSeleccion.PlayMode)
            {
                PanelOpciones.SetActive(true);
                helperPTW.CintaMain_MeshEditor.TPCamera.enabled = false;
                // With the third-person camera off outside play mode, audio goes to the main
                // camera's listener.
                AudioListenerExtensions.activeAudioListener = HelperCache.MainCameraAudioListener;
            }
            PanelOverAll.SetActive(false);
            foreach (var item in FormulariosModoKiosko_Ocular_Mostrar)
            {
                item.SetActive(true);
            }

            PanelOpcionesModoAutoPlayController.PanelPlay.SetActive(true);


        }
        else
        {
            if (helperPTW.CintaMain_MeshEditor.ModoSeleccionActiva != HelperCache.TipoModoSeleccion.PlayMode)
            {
                PanelOverAll.SetActive(true);
            }
            foreach (var item in FormulariosModoKiosko_Ocular_Mostrar)
            {
                item.SetActive(false);
            }

            TipoControllerPlayerDropDown.gameObject.SetActive(ArgumentosSIX.OpcionesJuego.CambiarJugador);

            // While the initial environment is still being created, the options are hidden and a
            // waiting text is shown. The return skips the auto-start until creation ends.
            if (helperPTW.escenaMM.GameOptions.AutoRun || helperPTW.CreandoEnviromentInicial)
            {
                if (helperPTW.CreandoEnviromentInicial)
                {
                    PanelOpciones.SetActive(false);
                    LabelKioskoMode.text = helperPTW.Traducir("Wait for Ending Loading...");
                    return;
                }
                if (helperPTW.CintaMain_MeshEditor.ModoSeleccionActiva != HelperCache.TipoModoSeleccion.PlayMode)
                {
                    // Play_Click is retried each frame until play mode is active, and it waits
                    // while the avatar is downloading.
                    if (!MetaversoController.CargandoMiAvatar)
                        helperPTW.CintaMain_MeshEditor.Play_Click(false);
                    else
                        LabelKioskoMode.text = helperPTW.Traducir("Downloading Avatar... Please Wait ;-)");
                }

            }
            else
            {
                if (helperPTW.CintaMain_MeshEditor.ModoSeleccionActiva != HelperCache.TipoModoSeleccion.PlayMode)
                {
                    PanelOpciones.SetActive(true);
                    PanelOverAll.SetActive(true);
                    LabelKioskoMode.text = helperPTW.Traducir("Select Play Mode and Enjoy");
                }
                else
                {
                    PanelOpciones.SetActive(false);
                    PanelOverAll.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Always reports true once the base update has run.
    /// </summary>
    public override bool UpdatePTW()
    {
        base.UpdatePTW();
        return true;
    }


    internal void OpcionesAutoPlayShow()
    {
        PanelOpcionesModoAutoPlayController.Init();
    }

    internal void Dispose()
    {
        enabled = false;
        // Marks the environment as being created again, so a later enabled Update shows the
        // waiting label instead of starting play.
        helperPTW.CreandoEnviromentInicial = true;
    }
}
