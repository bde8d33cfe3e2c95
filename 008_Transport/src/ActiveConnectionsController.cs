/*
 * Lists the server's avatar-sync connections and edits the sync timing settings that the server
 * broadcasts to clients. Awake builds a pool of row objects and subscribes to the server's
 * late-update event. On each late update, Init rebuilds the rows when the connections change, and
 * then every row is re-bound and refreshed. ToForm copies settings into the sliders while Cancel
 * blocks ToData. ToData turns slider values back into settings and sends them to all clients on
 * Canal200.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActiveConnectionsController : MonoBehaviour
{
    public List2_GameObjects_PollingPTW ClientesItems;
    public List<ActiveConnectionItemController> Clientes;
    public GameObject ActiveConnectionItem;
    public NetCoreServerPTW Servidor;
    public float UpdateCadaFotogramas = 0.15f;
    public Slider UpdateSeconds;
    public Slider SegundosMandarTransformadaEntera;
    public Slider TiempoSincronizacionAvatares;
    public Text SyncInfo;
    public Text SyncInfo1;
    public Text SyncInfo2;
    /// <summary>
    /// Guards Awake so that a later call from Init does not recreate the pool or subscribe twice.
    /// </summary>
    private bool Inicializado = false;
    /// <summary>
    /// Is true only while ToForm writes the sliders, so ToData does nothing during that time.
    /// </summary>
    private bool Cancel;

    private void Awake()
    {
        if (!Inicializado)
        {
            ClientesItems = new List2_GameObjects_PollingPTW(ActiveConnectionItem, ActiveConnectionItem.transform.parent);
            Clientes = new List<ActiveConnectionItemController>();
            Inicializado = true;
            HelperNetWork.NetworkControllerPTW.LateUpdateServer += LateUpdateServer;
            SyncInfo.text = "";
        }
    }

    private void OnDestroy()
    {
        if (Inicializado)
        {
            // Unsubscribes only if Awake subscribed, so the static event keeps no handle to a
            // destroyed object.
            HelperNetWork.NetworkControllerPTW.LateUpdateServer -= LateUpdateServer;
        }
    }

    private void LateUpdateServer()
    {
        if (gameObject.activeInHierarchy)
        {
            if (HelperNetWork.NetworkSyncManagerPTW.Estadisticas.BytesTotaltesProcesadosPorSegundo != 0)
            {
                SyncInfo.text = HelperNetWork.NetworkSyncManagerPTW.Estadisticas.CiclosPorSegundo + " Times per Second (" + HelperNetWork.NetworkSyncManagerPTW.Estadisticas.BytesTotaltesProcesadosPorSegundo.ToStringSizeMemory(" ") + ")";
            }
            // Runs before the loop so that Clientes.Count matches Conexiones.Count, which the
            // loop's indexing relies on.
            Init(Servidor);
            for (int i = Clientes.Count, j = 0; j < i; j++)
            {
                // Re-binds each row every update, so it shows the current connection object at
                // index j.
                Clientes[j].Init(Servidor.Canales[CanalComunicacion.CanalSincAvatar].Conexiones[j], Servidor);
                Clientes[j].UpdatePTW();
            }
        }
    }

    /// <summary>
    /// Carga y actualiza los datos de las conexiones
    /// </summary>
    /// <param name="Servidor"></param>
    public void Init(NetCoreServerPTW Servidor)
    {
        var Conexiones = Servidor.Canales[CanalComunicacion.CanalSincAvatar].Conexiones;
        this.Servidor = Servidor;
        // Rows are rebuilt when the server marks the connection data dirty or the connection count
        // differs. Otherwise the existing rows are kept.
        if (Servidor.Canales.ConexionDatosDirty || Conexiones.Count != Clientes.Count)
        {
            // Makes sure the pool and list exist even if Init runs before Unity's Awake. After the
            // first run it does nothing.
            Awake();
            // Returns every pooled row before new ones are taken for each current connection.
            ClientesItems.ReleaseObjects(true);
            Clientes.Clear();
            for (int i = Conexiones.Count, j = 0; j < i; j++)
            {
                var Crear = ClientesItems.DameObjetoLibre<ActiveConnectionItemController>(false);
                Crear.Init(Conexiones[j], Servidor);
                Clientes.Add(Crear);
            }
        }

        ToForm();
    }

    /// <summary>
    /// Actualiza los componentes del formalario a partir de los datos en memoria.
    /// </summary>
    public void ToForm()
    {
        Cancel = true;
        // The slider shows a rate, not a period. For example, UpdateSeconds0 = 0.05 shows as 20.
        UpdateSeconds.value = 1 / HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.UpdateSeconds0;
        TiempoSincronizacionAvatares.value = 1 / HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.TiempoSincronizacionAvatares;
        // This slider is inverted. If the maximum were 10 and the setting 2, the slider would show
        // 8.
        SegundosMandarTransformadaEntera.value = (HelperNetWork.SegundosMaximosMandarTransformadaEntera - HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.SegundosMandarTransformadaEntera);
        Cancel = false;
        UpdateLabels();
    }

    public void ToData()
    {
        if (!Cancel)
        {
            // Applies the inverses of the ToForm mappings. For example, a slider at 20 gives 0.05
            // s and 20 cycles per second.
            HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.UpdateSeconds0 = 1 / UpdateSeconds.value;
            HelperNetWork.NetworkSyncManagerPTW.Estadisticas.CiclosPorSegundo = 1 / HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.UpdateSeconds0;

            HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.TiempoSincronizacionAvatares = 1 / TiempoSincronizacionAvatares.value;

            HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.SegundosMandarTransformadaEntera = HelperNetWork.SegundosMaximosMandarTransformadaEntera - SegundosMandarTransformadaEntera.value;
            UpdateLabels();

            // Addressed from the server ID to every destination, and it requests an
            // acknowledgement.
            DatagramaPTW Informacion = new DatagramaPTW(CanalComunicacion.Canal200, TipoDatagrama.MandameAcusedeRecibo, HelperNetWork.IDUsuarioServidor, HelperNetWork.IDUsuarioServidor, HelperNetWork.IDDestinoTodos);


            MensajeDatosSincronizacionServer InfoMensaje = new MensajeDatosSincronizacionServer(
                  HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.UpdateSeconds0
                , HelperNetWork.NetworkSyncManagerPTW.Estadisticas.CiclosPorSegundo
                , HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.TiempoSincronizacionAvatares

                , HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.SegundosMandarTransformadaEntera

                );
            // AddDatos returns the datagram, and the result is reassigned.
            Informacion = Informacion.AddDatos(InfoMensaje);

            Servidor.SendDatagramaATodos(CanalComunicacion.Canal200, Informacion);
        }
    }

    public void UpdateLabels()
    {
        SyncInfo.text = HelperNetWork.NetworkSyncManagerPTW.Estadisticas.CiclosPorSegundo + " TpS (" + HelperNetWork.NetworkSyncManagerPTW.Estadisticas.BytesTotaltesProcesadosPorSegundo.ToStringSizeMemory(" ") + " per client)";

        // Per-client bytes per second are the sync rate times the channel length. For example, 0.1
        // s and length 100 give 10 TpS and 1000 bytes.
        var tempo = (1 / HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.TiempoSincronizacionAvatares * HelperNetWork.NetworkSyncManagerPTW.CanalesConfig.LogitudCanal(CanalComunicacion.CanalSincAvatar)).ToStringSizeMemory(" ");
        SyncInfo1.text = (1 / HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.TiempoSincronizacionAvatares).ToString("0.0") + " TpS (" + tempo + " per client)";

        tempo = (1 / HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.SegundosMandarTransformadaEntera * HelperNetWork.NetworkSyncManagerPTW.CanalesConfig.LogitudCanal(CanalComunicacion.Canal200)).ToStringSizeMemory(" ");
        // The rate shown is the maximum divided by the current interval, while the byte figure
        // uses 1 divided by the interval.
        SyncInfo2.text = (HelperNetWork.SegundosMaximosMandarTransformadaEntera / HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.SegundosMandarTransformadaEntera).ToString("0.0") + " TpS (" + tempo + " per client)";
    }
}
