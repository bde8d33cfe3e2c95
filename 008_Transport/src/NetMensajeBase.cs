/*
 * Shared base for the network messages, holding the header, a writer for outgoing payloads and a
 * reader for incoming ones. Subclasses fill the writer in their sending constructors and load the
 * reader in FromBytes. Bytes then returns either the writer's output or the header followed by the
 * read payload. The ID and length properties read and write straight through to the header.
 */
using System;
using PorralCore;
using Unity.Collections;
using UnityEngine;

[Serializable]
public class NetMensajeBase
{
    private byte[] _bytes = new byte[0];
    public CabeceraMensaje Cabecera;
    [SerializeField]
    public BytesWriterPTW writer;
    [SerializeField]
    public BytesReaderPTW reader;

    public TipoMensajeNetworkPTW Tipo
    {
        get
        {
            return Cabecera.Tipo;
        }
    }

    public long IDusuario_IDRed
    {
        get
        {
            return Cabecera.IDusuario_IDRed;
        }
        set
        {
            Cabecera.IDusuario_IDRed = value;
        }
    }

    /// <summary>
    /// IDusuario and IDusuario_IDRed are the same header field under two names.
    /// </summary>
    public long IDusuario
    {
        get
        {
            return Cabecera.IDusuario_IDRed;
        }
        set
        {
            Cabecera.IDusuario_IDRed = value;
        }
    }

    public byte[] Bytes
    {
        get
        {
            // The writer wins when it holds bytes. For a message built from received data, the
            // header's bytes are prepended to the reader's payload instead.
            if (writer.IsCreated && writer.Bytes.Length > 0)
            {
                return writer.Bytes;
            }else if(reader.IsCreated && reader.Bytes.Length > 0)
            {
                return Cabecera.Bytes.Add(reader.Bytes);
            }
            else
            {
                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.BufferVacionNetMensaje)
                {
                    HelperNetWork.LogError("Mensaje " + Cabecera.Tipo.ToString()+" vacio en buffer de lectura y en el buffer de escritura!!!", CanalComunicacion.CanalSincAvatar);
                }
                // With both buffers empty, an empty array is returned after an optional log, so
                // BufferLength reports 0.
                return new byte[0];
            }          
        }
    }

    public UInt16 LongitudDatos
    {
        get
        {
            return Cabecera.LongitudDatos;
        }
        set
        {
            Cabecera.LongitudDatos = value;
        }
    }

    internal virtual void ClearBuffer()
    {
        
    }

    public long BufferLength
    {
        get
        {
            return Bytes.Length;
        }
    }

    /// <summary>
    /// Does nothing here; each subclass overrides it to read its fields in their write order.
    /// </summary>
    public virtual void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        
    }

    internal virtual byte[] Serializar()
    {
        
        return null;
    }
  
    internal virtual byte[] Serializar(bool obligar)
    {
       
        return null;
    }

    /// <summary>
    /// Frees the writer, reader and header together; the message should not be used afterwards.
    /// </summary>
    internal virtual void Dispose()
    {
        writer.Dispose();
        reader.Dispose();
        Cabecera.Dispose();
    }
}
