/*
 * Each frame, shows the shared sync settings as rates on three sliders and writes throughput
 * figures into three labels. It only reads the settings and never writes them.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class LobbyOpcionesCliente : MonoBehaviour
{
    public Slider UpdateSeconds;
    public Slider TiempoSincronizacionAvatares;
    public Slider SegundosMandarTransformadaEntera;
    public Text SyncInfo;
    public Text SyncInfo1;
    public Text SyncInfo2;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Turns a period into a rate; 0.05 seconds shows as 20.
        UpdateSeconds.value = 1 / HelperNetWork.Sincronizaciones.UpdateSeconds0;
        TiempoSincronizacionAvatares.value = 1 / HelperNetWork.Sincronizaciones.TiempoSincronizacionAvatares;
        // Shows how far the current interval is below the maximum, so a shorter interval moves the
        // slider further.
        SegundosMandarTransformadaEntera.value = HelperNetWork.SegundosMaximosMandarTransformadaEntera - HelperNetWork.Sincronizaciones.SegundosMandarTransformadaEntera;


        SyncInfo.text = HelperNetWork.NetworkSyncManagerPTW.Estadisticas.CiclosPorSegundo + " TpS (" + HelperNetWork.NetworkSyncManagerPTW.Estadisticas.BytesTotaltesProcesadosPorSegundo.ToStringSizeMemory(" ") + " per client)";

        // Bytes per second equal updates per second times the avatar channel length; every 0.1
        // seconds at 100 bytes gives 1000.
        string BytesTransformadasEnteras = (1 / HelperNetWork.Sincronizaciones.TiempoSincronizacionAvatares * HelperNetWork.NetworkSyncManagerPTW.CanalesConfig.LogitudCanal(CanalComunicacion.CanalSincAvatar)).ToStringSizeMemory(" ");

        SyncInfo1.text = (1 / HelperNetWork.Sincronizaciones.TiempoSincronizacionAvatares).ToString("0.0") + " TpS (" + BytesTransformadasEnteras + " per client)";



        BytesTransformadasEnteras = (1 / HelperNetWork.Sincronizaciones.SegundosMandarTransformadaEntera * HelperNetWork.NetworkSyncManagerPTW.CanalesConfig.LogitudCanal(CanalComunicacion.Canal200)).ToStringSizeMemory(" ");

        // The rate is shown as the maximum interval divided by the current one, so a maximum of 10
        // and a current value of 2 gives 5.0.
        SyncInfo2.text = (HelperNetWork.SegundosMaximosMandarTransformadaEntera / HelperNetWork.Sincronizaciones.SegundosMandarTransformadaEntera).ToString("0.0") + " TpS (" + BytesTransformadasEnteras + " per client)";
    }
}
