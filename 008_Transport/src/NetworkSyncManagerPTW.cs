using System;
using System.Collections.Generic;
using PorralCore;
using UnityEngine;

#if false // second copy of TipoMensajeColaLOG; TipoMensajeColaLOG is built from 008_Transport/src/Network.cs
public enum TipoMensajeColaLOG { Error, OK, Informacion, RepetirMensaje, Crashed, None }
#endif

[System.Serializable]

public class NetworkSyncManagerPTW
{
    public long DatagramasCreados = 0;

    #region COMUNES

    public CanalComunicacion CanalSync = CanalComunicacion.Canal200;
    public DatagramasPTW DatagramasNetSync;
    public Sincronizaciones Sincronizaciones;
    public CanalesConfig CanalesConfig = new CanalesConfig();

    public bool SimularErrorRecepcionACK = false;
    public int SegundosHombreVivo = 10;

    public int LongitudTotalDatagrama(CanalComunicacion Canal)
    {
        return CanalesConfig.LogitudDatosDatagrama[(int)Canal] + DatagramaPTW.LongitudBytesControls;
    }
    public int LongitudTotalDatagamaMasGrande { get { return CanalesConfig.LogitudDatosDatagrama[(int)CanalComunicacion.CanalServidorCliente] + DatagramaPTW.LongitudBytesControls; } }
    public int LongitudBytesControlDatagramaAudio { get { return DatagramaPTW.LongitudBytesControls + CabeceraMensaje.LongitudCabecera + 2; } }

    public List<NetSyncBasePTW> NetSyncElements = new List<NetSyncBasePTW>();
    public List<MonoBehaviourNetPTW> MonoBehavioursNetPTW = new List<MonoBehaviourNetPTW>();

    public NetStadisticsPTW Estadisticas = new NetStadisticsPTW();

    #endregion

    #region OBJETOS NET MIRROR


    public void AddElement(NetSyncBasePTW Elemento)
    {
        int index = NetSyncElements.FindIndex(q => q.IDRed == Elemento.IDRed);

        if (index == -1)
        {
            NetSyncElements.Add(Elemento);
        }
        else
        {
            Debug.LogError("Elemento ya existente!!!");
            NetSyncElements[index] = Elemento;
        }
    }
    public void RemoveElement(NetSyncBasePTW Elemento)
    {
        if (!NetSyncElements.Remove(Elemento))
        {
            Debug.LogError("Elemento no encontrado para su eliminación!!!");
        }
    }
    #endregion

    #region Gestion SYNC


    public float DistanciaUpdateAvatar = 0.0025000002f;
    public float GiroUpateAvatar = 1f;

    float UpdateSeconds = float.MinValue;
    public void AwakePTW()
    {
        UpdateSeconds = Sincronizaciones.UpdateSeconds0;
        DatagramasNetSync = new DatagramasPTW(CanalSync, TipoDatagrama.Inicial);

    }
    public void ProcesarElementosNetSyncBase(ushort ClientID)
    {

        DatagramasNetSync.Dispose();
        DatagramasNetSync.Tipo = TipoDatagrama.Sync;

        UpdateSeconds -= Time.deltaTime;

        if (UpdateSeconds < 0)
        {
            UpdateSeconds = Sincronizaciones.UpdateSeconds0;
            Estadisticas.CiclosPorSegundo = 1f / UpdateSeconds;

            Estadisticas.BytesProcesadosCiclo = 0;
            Estadisticas.TiempoProcesoMS = Time.realtimeSinceStartup;

            // Calculamos los bits procesados y subsanamos el posible error en caso de no ser igual lo que enviamos net y lo que se procesa en los datagramas
            long BitsProcesados = 0;

            int nElementos = NetSyncElements.Count;

            for (int i = 0; i < nElementos; i++)
            {
                NetSyncElements[i].UpdatePTW();
                if (NetSyncElements[i].Dirty)
                {
                    BitsProcesados += NetSyncElements[i].BytesProcesados;
                }
                NetSyncElements[i].LateUpdatePTW();
            }

            Estadisticas.BytesProcesadosCiclo = BitsProcesados;
            Estadisticas.BytesProcesadosSyncPorSegundo = BitsProcesados * Estadisticas.CiclosPorSegundo;

            //Con el número de bytes necesarios creamos los datagramas necesarios     
            for (int i = 0; i < nElementos; i++)
            {
                try
                {
                    if (NetSyncElements[i].Dirty)
                    {
                        if (NetSyncElements[i].Bytes.Length == NetSyncElements[i].BytesProcesados)
                        {
                            DatagramasNetSync = DatagramasNetSync.AddDatos(CanalSync, NetSyncElements[i].Bytes, NetSyncElements[i].TipoDatagrama, ClientID, HelperNetWork.IDUsuario, 0);
                            BitsProcesados -= NetSyncElements[i].BytesProcesados;
                        }
                        else
                        {
                            HelperNetWork.LogError("Bytes buffer y bitsprocesados distintos.!!!", CanalComunicacion.CanalSincAvatar);
                        }
                    }
                }
                catch (Exception e)
                {
                    HelperNetWork.LogError("Error en ProcesarElemnetosNetSyncBase:" + e.Message, CanalComunicacion.CanalSincAvatar);
                }
            }
            Estadisticas.TiempoProcesoMS = (Time.realtimeSinceStartup - Estadisticas.TiempoProcesoMS) * 1000f;
        }
    }

    internal void UpdateTransformada(TransformNetSyncPTW_Data TR)
    {
        NetSyncBasePTW Origen = NetSyncElements.Find(q => q.IDRed == TR.IDusuario_IDRed);
        if (Origen != null)
        {
            TransformNetSyncPTW TN = (TransformNetSyncPTW)Origen;
            Origen.FromData(TR);
        }
    }
    #endregion

    public int MaximasConexionesAlServidor = 16;
    public bool BufferBlockCopy = true; // Usamos el blockcopy de .Net para copiar los bytes de la transferencia en caso de ser true o puntero a arrays en caso de ser false


    #region Informacion De Transferencia Y Controles
    public int FramesReenviarDatagramasSinAcuseRecivo = 10;

    #endregion    


    #region MonoBehaviourNetPTW

    internal void ADD_MonoBehaviorNetPTW(MonoBehaviourNetPTW monoBehaviourNetPTW)
    {
        MonoBehavioursNetPTW.AddIfnoExist(monoBehaviourNetPTW);
    }

    internal void Remove_MonoBehaviorNetPTW(MonoBehaviourNetPTW monoBehaviourNetPTW)
    {
        MonoBehavioursNetPTW.Remove(monoBehaviourNetPTW);
    }
    #endregion
}
