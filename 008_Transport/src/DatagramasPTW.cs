/*
 * Collects the datagrams of one channel, both for sending and for receiving. On the sending side
 * AddDatos packs message bytes into DatagramaActivo, opening or reusing another datagram when the
 * type differs, none is created yet or the active one lacks room, and writes the active struct
 * back into Datagramas by its number. On the receiving side AddDatagramaFromBytes parses raw bytes
 * and, on the client, keeps only datagrams the helper accepts by number. Dispose empties received
 * lists, drops sent or stale outgoing datagrams and clears the flattened message cache. Being a
 * struct, the changing methods return this so callers can store the updated copy, while the List
 * fields are shared by every copy.
 */
using System;
using System.Collections.Generic;
using Unity.Networking.Transport;

[Serializable]
public struct DatagramasPTW
{
    // Acceso a todos los mensajes de todos los datagramas
    private List<NetMensajeBase> _NetdataObjects;
    /// <summary>
    /// Built on first read from every datagram's messages and cached; later additions are not
    /// included until Dispose sets the cache back to null.
    /// </summary>
    public List<NetMensajeBase> NetdataObjectsFromAllDatagrams
    {
          get
        {
            if (_NetdataObjects == null)
            {
                _NetdataObjects = new List<NetMensajeBase>();
                for (int i = 0, imax = Datagramas.Count; i < imax; i++)
                {
                    _NetdataObjects.AddRange(Datagramas[i].netDataObjecs);
                }
            }

            return _NetdataObjects;
        }
    }
    // Fin acceso a todos los mensajes de todos los datagramas

    public List<DatagramaPTW> Datagramas;
    public List<DatagramaPTW> DatagramasErrorProceso;
    public TipoDatagrama Tipo;
    /// <summary>
    /// Starts at 1 in the constructor, grows with each accepted datagram and is reset to
    /// Datagramas.Count by Dispose; Bytes multiplies it by the channel's total datagram length.
    /// </summary>
    public int NumDatagramas;
    public DatagramaPTW DatagramaActivo;
    public bool Error;
    public string ErrorMSG;
    public bool IsCreated;
    public bool SonDatagramasRecibidos;

    public bool ClientSide; 

    public int LongitudDatagrama(CanalComunicacion Canal) { return HelperNetWork.NetworkSyncManagerPTW.LongitudTotalDatagrama(Canal); }
    public int Bytes(CanalComunicacion Canal) { return (NumDatagramas * LongitudDatagrama(Canal)); }
    public int LongitudDatosDatagrama(CanalComunicacion indexcanal) { return HelperNetWork.NetworkSyncManagerPTW.CanalesConfig.LogitudDatosDatagrama[(int)indexcanal]; }

    /// <summary>
    /// DatagramaActivo starts with IsCreated false, so the first AddDatos always creates a
    /// datagram.
    /// </summary>
    public DatagramasPTW(CanalComunicacion Canal, TipoDatagrama Tipo, bool DatagramasRecibidos = false)
    {
        this.Tipo = Tipo;
        Datagramas = new List<DatagramaPTW>();
        DatagramasErrorProceso = new List<DatagramaPTW>();
        NumDatagramas = 1;
        DatagramaActivo = new DatagramaPTW();
        DatagramaActivo.IsCreated = false;
        Error = false;
        IsCreated = true;
        ErrorMSG = "";
        SonDatagramasRecibidos = DatagramasRecibidos;
        _NetdataObjects = null;
        ClientSide = false;
    }

    private void CrearDatagrama(CanalComunicacion Canal, TipoDatagrama Tipo, Int64 IDusuarioSender, Int64 IDUsuarioSenderOriginal, Int64 IDUsuairoDestino)
    {
        DatagramaActivo = new DatagramaPTW(Canal, Tipo, IDusuarioSender, IDUsuarioSenderOriginal,IDUsuairoDestino);
        DatagramaActivo.IsCreated = true;
        AddDatagrama(DatagramaActivo, Canal);
    }

    internal void AddDatagrama(DatagramaPTW datagrama, CanalComunicacion Canal)
    {
        // Acknowledgement-request datagrams are appended without checking; all others are
        // rejected, with a log entry, if one with the same header number is already held.
        if ((datagrama.Tipo == TipoDatagrama.MandameAcusedeRecibo) || (datagrama.Tipo == TipoDatagrama.SyncForAll_MandarAcuseRecibo))
        {
            NumDatagramas++;
            Datagramas.Add(datagrama);
        }
        else
        {
            uint NumDatagrama = datagrama.Cabecera.NumeroDatagrana;
            if (Datagramas.FindIndex(q => q.Cabecera.NumeroDatagrana == NumDatagrama) == -1)
            {
                NumDatagramas++;
                Datagramas.Add(datagrama);
            }
            else
            {
                HelperNetWork.LogError("Datagrama numero:" + NumDatagrama.ToString() + " ya recibido. Lo ingnoro!!!", Canal);
            }
        }
    }

    internal DatagramasPTW AddDatagramaFromBytes(CanalComunicacion Canal, byte[] datosDatagrama, bool ClientSide,NetworkConnectionPTW c, CanalBase CanalBase, Int64 IDusuario)
    {

        DatagramaPTW NuevoDatagrama = new DatagramaPTW();
        NuevoDatagrama.Canal = Canal;
        this.ClientSide = ClientSide;
        NuevoDatagrama.DatagramaPTWFromBytes(datosDatagrama, ClientSide);
        // The client asks HelperNetWork whether this number is acceptable for the channel;
        // rejected datagrams are dropped and, when logging is on, reported with the number the
        // helper returned. The server side appends every parsed datagram.
        if (ClientSide)
        {
            int MaximoCliente = int.MaxValue;
            if (HelperNetWork.ClienteDatagramaRecibidoPosterior(NuevoDatagrama.Tipo, NuevoDatagrama.Cabecera.NumeroDatagrana, Canal, out MaximoCliente))
            {
                Datagramas.Add(NuevoDatagrama);
                DatagramaActivo = NuevoDatagrama;
                NumDatagramas++;
            }
            else
            {
                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDatagramasEjecucion)
                {
                    HelperNetWork.LogError("Datagrama con numero " + NuevoDatagrama.Cabecera.NumeroDatagrana.ToString() + " inferior al ultimo datagrama " + MaximoCliente.ToString() + " recibido por el canal " + Canal.ToString(), CanalBase.TipoCanal);
                }
            }
        }
        else
        {
            Datagramas.Add(NuevoDatagrama);
            DatagramaActivo = NuevoDatagrama;
            NumDatagramas++;

        }
        return this;
    }
    public DatagramasPTW AddDatos(CanalComunicacion indexCanal, NetMensajeBase Mensaje)
    {
        return AddDatos(indexCanal, Mensaje.Bytes, DatagramaActivo.Cabecera.Tipo, 0, HelperNetWork.IDUsuario, 0);
    }
    public DatagramasPTW AddDatos(CanalComunicacion indexCanal, NetMensajeBase Mensaje, TipoDatagrama Tipo)
    {
        return AddDatos(indexCanal, Mensaje.Bytes, Tipo, 0, HelperNetWork.IDUsuario, 0);
    }
    /// <summary>
    /// The overloads above pass 0 for the sender and destination ids and HelperNetWork.IDUsuario as
    /// original sender; the first also reuses the active datagram's type. Error and ErrorMSG
    /// describe only the latest call.
    /// </summary>
    public DatagramasPTW AddDatos(CanalComunicacion indexcanal, byte[] bytes, TipoDatagrama Tipo, Int64 Idusuario, Int64 IDUsuairoSenderOriginal, Int64 IDclienteDestino)
    {
        Error = false;
        ErrorMSG = "";
        int LongDatosTrasaEncrypt = bytes.Length;       
        // A payload larger than the channel's data length, e.g. 600 bytes on a 512-byte channel,
        // is logged to the server and rejected without touching any datagram.
        if (LongDatosTrasaEncrypt > LongitudDatosDatagrama(indexcanal))
        {
            string MensajeError = "Se ha intentado añadir un array de " + bytes.Length.ToString() + " bytes por el canal " + indexcanal.ToString() + " cuya longitud está definida en  " + LongitudDatosDatagrama(indexcanal).ToString() + " bytes";
            LogtoServer.Send(MensajeError, TipoMensajeColaLOG.Error);
            Error = true;
            ErrorMSG = MensajeError;
            return this;
        }
        if ((!DatagramaActivo.IsCreated) || (Tipo != DatagramaActivo.Cabecera.Tipo) || !DatagramaActivo.CanAddBytes(LongDatosTrasaEncrypt))
        {
            // When both type and destination differ, an existing datagram of the new type with
            // enough room is reused before a new one is created; every other case that reaches
            // here creates a new datagram.
            if ((Tipo != DatagramaActivo.Cabecera.Tipo) && (IDclienteDestino != DatagramaActivo.Cabecera.IDclienteDestino))
                {
                if (!DatagramaActivoTipoLibre(Tipo, LongDatosTrasaEncrypt))
                {
                    CrearDatagrama(indexcanal, Tipo, Idusuario, IDUsuairoSenderOriginal, IDclienteDestino);
                }               
            }
            else
            {
                CrearDatagrama(indexcanal, Tipo, Idusuario, IDUsuairoSenderOriginal, IDclienteDestino);
            }
        }
        try
        {
            DatagramaActivo = DatagramaActivo.AddDatos(bytes);
            // The list holds its own copy of the struct, so the changed one replaces it there (or
            // goes back in after a Dispose has taken it out).
            // Comparo por valor de numero de datagrama y no por referencia del objeto, para eliminar los repetidos, porque no me deberían llegar
            AddtoListaDatagramas(DatagramaActivo);
            return (this);
        }
        catch (Exception e)
        {
            ErrorMSG = "Error en AddDatos DatagramasPTW: " + e.Message;
            LogtoServer.Send(ErrorMSG, TipoMensajeColaLOG.Error);
            Error = true;
            return (this);
        }
    }

    // No existe en la lista, lo añadimos
    private void AddtoListaDatagramas(DatagramaPTW datagramaActivo)
    {
        int IDListPosition_Datagrama = Datagramas.FindIndex(q => q.NumeroDatagrama == datagramaActivo.NumeroDatagrama);
        if (IDListPosition_Datagrama == -1)
        {
            Datagramas.Add(datagramaActivo);
        }
        else
        {
            // Actualizo referencia
            Datagramas[IDListPosition_Datagrama] = datagramaActivo;
        }
    }

    /// <summary>
    /// Makes the first stored datagram of that type with room for length bytes the active one and
    /// returns true, so the caller writes into it instead of creating another.
    /// </summary>
    private bool DatagramaActivoTipoLibre(TipoDatagrama tipo, int length)
    {
        int Index = Datagramas.FindIndex(q => ((q.Tipo == tipo) && (q.CanAddBytes(length))));
        if (Index != (-1))
        {
            DatagramaActivo = Datagramas[Index];
            return (true);
        }
        else
        {
            return (false);
        }
    }

    public DatagramasPTW Dispose()
    {
        _NetdataObjects = null; // Nollify para recalcular.
        DatagramaActivo = DatagramaActivo.Dispose(SonDatagramasRecibidos);
        if (Datagramas != null)
        {
            if (SonDatagramasRecibidos)
            {
                Datagramas.Clear();
            }
            else
            {
                // Outgoing datagrams are removed once sent or after more than 180 frames, e.g.
                // stored at frame 800 and checked at frame 1000 (1000 > 980).
                Datagramas.RemoveAll(q => ((q.Enviado) || (HelperNetWork.NumFrame> q.NumFrame+180)));
            }
        }
        if (DatagramasErrorProceso != null)
        {
            for (int i = 0, imax = DatagramasErrorProceso.Count; i < imax; i++)
            {
                // Each failed-processing datagram is disposed as a received one before the list is
                // emptied.
                DatagramasErrorProceso[i] = DatagramasErrorProceso[i].Dispose(true);
            }
            DatagramasErrorProceso.Clear();
        }

        NumDatagramas = Datagramas.Count;
        return (this);
    }
}
