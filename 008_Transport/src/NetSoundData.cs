/*
 * Carries audio samples as one network message, and defines the 11-byte message header that every
 * message type in a datagram shares. An outgoing NetSoundData writes a sample count and the
 * samples behind its header. An incoming one is built from the body bytes and the header that
 * datagram parsing has already split apart, and decodes the samples back into an array.
 */
using static HelperNetWork;
using PorralCore;
using System;
using UIWidgets;
using UnityEngine;

/// <summary>
/// Clase para mandar audio :)
/// </summary>
[Serializable]
public struct NetSoundData
{
    public CabeceraMensaje Cabecera;
    public long IDusuario_IDRed  { get => Cabecera.IDusuario_IDRed; set => Cabecera.IDusuario_IDRed = value; }
    byte[] _bytes;
    /// <summary>
    /// Outgoing values return the writer's bytes, which already include the header; incoming ones
    /// rebuild header plus body from the reader. When neither buffer has bytes, an empty array
    /// comes back, logged only when the debug option is on.
    /// </summary>
    public byte[] Bytes
    {
        get
        {            
            if (writer.IsCreated && writer.Bytes.Length > 0)
                return writer.Bytes;
            else if (reader.IsCreated && reader.Bytes.Length > 0)
                return ArrayPTW.Add(Cabecera.Bytes, reader.Bytes);
            else
            {
                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.BufferVacionNetMensaje)
                    HelperNetWork.LogError("Mensaje " + Cabecera.Tipo.ToString() + " vacio en buffer de lectura y en el buffer de escritura!!!", CanalComunicacion.CanalAudio);

                return new byte[0];
            }
        }
    }

    public ushort LongitudDatos { get => Cabecera.LongitudDatos; set => Cabecera.LongitudDatos = value; }
        
    [UnityEngine.SerializeField]
    internal BytesWriterPTW writer;
    [UnityEngine.SerializeField]
    internal BytesReaderPTW reader;    
    private ushort longitud;
    public float[] samples;
	
	#region Buffer
	/// <summary>
    /// Total buffered Bytes for our sync
    /// </summary>
            
    public long BufferLength { get => Bytes.Length; }
    #endregion
    


    /// <summary>
    /// The count is cast to ushort and written before the samples, so FromBytes knows how many
    /// floats follow.
    /// </summary>
    public NetSoundData(float[] samples, long IDusuario)
    {
        writer = new BytesWriterPTW();
        reader = new BytesReaderPTW();
        _bytes = new byte[0];

        this.Cabecera= new CabeceraMensaje(TipoMensajeNetworkPTW.Audio, IDusuario);
        this.longitud = (ushort)samples.Length;
        this.samples = samples;

        writer = new BytesWriterPTW();

        writer.WriteBytes(longitud);
        writer.WriteBytes(samples);
        writer.EndWriteAndInsertCabecera(Cabecera);
    }    
    
    /// <summary>
    /// Every field gets a value before FromBytes runs on this; FromBytes then replaces the header,
    /// count and samples.
    /// </summary>
    public NetSoundData(byte[] bytes, CabeceraMensaje Cabecera)
    {
        writer = new BytesWriterPTW();
        reader = new BytesReaderPTW();
        _bytes = new byte[0];

        this.Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.Audio, 0);
        longitud = 0;
        this.samples = new float[0];

        this.Cabecera = Cabecera;
        FromBytes(bytes, Cabecera);
    }  
    
    /// <summary>
    /// Reads the count, then exactly that many floats, and disposes the reader afterwards.
    /// </summary>
    public void FromBytes(byte[] BytesDatos,CabeceraMensaje CabezaMensaje)
    {
        this.Cabecera = CabezaMensaje;
        reader.Load(BytesDatos);

        longitud = reader.Ushort_Read();
        samples = new float[longitud];
        for (int i = 0; i < longitud; i++)
            samples[i] = reader.Float_Read();
        
        reader.Dispose();
    }
    
    internal void Dispose()
    {
        writer.Dispose();
        reader.Dispose();
        Cabecera.Dispose();
    }

}

/// <summary>
/// Cabecera Mensaje
/// </summary>
[Serializable]
public struct CabeceraMensaje
{
    public static int TipoMensajeNetWorkPTW_UltimonumeroUsado = 6;
    public static ushort LongitudCabecera = 11;
    public TipoMensajeNetworkPTW Tipo;
    public ushort LongitudDatos;
    public long IDusuario_IDRed;
    /// <summary>
    /// Writes type (1 byte), ID (8 bytes) and total length (2 bytes) = 11 bytes. The length field
    /// counts the header too, so a 20-byte body is sent as 31.
    /// </summary>
    public byte[] Bytes
    {
        get
        {
            BytesWriterPTW writer = new BytesWriterPTW(LongitudCabecera);


            writer.WriteBytes((byte)(int)Tipo);
            writer.WriteBytes(IDusuario_IDRed);
            writer.WriteBytes((ushort)(LongitudCabecera + LongitudDatos));


            writer.EndWrite();

            return writer.Bytes;
        }
    }

    internal void Dispose()
    {

    }

    /// <summary>
    /// LongitudDatos stays 0 until a writer or a caller sets it.
    /// </summary>
    public CabeceraMensaje(TipoMensajeNetworkPTW Tipo,long IDusuario_IDRed)
    {
        this.Tipo = Tipo;
        this.IDusuario_IDRed = IDusuario_IDRed;
        LongitudDatos = 0;
    }
    /// <summary>
    /// Returns false on null input or on a read error, which is logged. The stored length has the
    /// 11 header bytes taken off, so 31 read back gives 20.
    /// </summary>
    public bool CabezaMensajeFromBytes(byte[] bytes)
    {
        try
        {
            if (bytes != null)
            {
                BytesReaderPTW reader = new BytesReaderPTW(bytes);

                Tipo = (TipoMensajeNetworkPTW)reader.Byte_Read();
                IDusuario_IDRed = reader.Long_Read();
                LongitudDatos = (ushort)(reader.Ushort_Read() - LongitudCabecera);                
                return true;
            }
            else
                return false;
        }
        catch (Exception e)
        {
            HelperNetWork.LogError("Error en CabezaMensajeFromBytes:" + e.Message, CanalComunicacion.CanalSincAvatar);
            return false;
        }
    }
}
