/*
 * Serialisable base for per-game options. ToBytes writes Tipo as one byte followed by the replay
 * flag, and FromBytes reads them back in the same order starting at pos. writer and reader are not
 * serialised and must be assigned before either call. Yo and EstoyMuriendo read and write the
 * static local player on MinijuegoBase rather than instance state.
 */
using System;
using UnityEngine;

[Serializable]
public class OpcionesEspecificasMinijuegoData {
    public JugadorBase Yo { get => MinijuegoBase.Yo; set => MinijuegoBase.Yo = value; }

    [NonSerialized]
    public BytesWriterPTW writer;

    [NonSerialized]
    public BytesReaderPTW reader;

    public TipoMinijuego Tipo;

    public bool ReplayWithPointsofLossPlayer = true;
    bool _muerto;
    public virtual bool EstoyMuriendo { get {
            return MinijuegoBase.Yo.EstoyMuriendo;

        }
        set {
            MinijuegoBase.Yo.EstoyMuriendo = value;

        }
    }

    public virtual byte[] ToBytes()
    {        
        writer.Dispose();
        // Tipo must fit in one byte, because it is narrowed to a byte before writing.
        writer.WriteBytes((byte)(int)Tipo);        
        writer.WriteBytes(ReplayWithPointsofLossPlayer);
        return writer._bytes;
    }

    public virtual void Init()
    {

    }
    public virtual Int32 FromBytes(byte[] datos, int pos = 0)
    {

        
        reader.Load(datos);
        reader.Position = pos;

        Tipo = (TipoMinijuego)(int)reader.Byte_Read();
        ReplayWithPointsofLossPlayer = reader.Boolean_Read();


        // The position after the last byte read is returned so that subclasses can continue
        // reading from there.
        return reader.Position;
    }
}
