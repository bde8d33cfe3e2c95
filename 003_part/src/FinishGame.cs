/*
 * Defines the finish-rule data a minigame carries and how each rule is turned into bytes and back.
 * The base class writes and reads one leading byte holding Tipo. Each subclass calls the base
 * first and then appends or reads its own fields in a fixed order, so the type byte always comes
 * first. That leading byte lets a receiver pick the concrete class before it parses the rest,
 * which is what MinijuegoBase.ProcesarMensaje_MinijuegoCambiadoFin does.
 */
using PorralCore;
using System;
using UnityEngine;

[Serializable]
public class FinishGameBase_data
{

    public BytesWriterPTW writer;
    public BytesReaderPTW reader;

    public virtual byte[] ToBytes()
    {
        writer.Dispose();
        writer.WriteBytes((byte)Tipo);
        return writer._bytes;
    }
    /// <summary>
    /// Returns the reader position just after the type byte, which is where the subclass fields
    /// begin.
    /// </summary>
    public virtual int FromBytes(byte[] datos, int pos = 0)
    {
        reader.Load(datos, pos);
        Tipo = (FinishGameTipo)reader.Byte_Read();
        return reader.Position;
    }

    /// <summary>
    /// Stays Nodefinido only in a bare instance; each subclass constructor overwrites it with its
    /// own type.
    /// </summary>
    public FinishGameTipo Tipo = FinishGameTipo.Nodefinido;
}


[Serializable]
public class FinishGamePuntos : FinishGameBase_data
{
    public bool PuntuacionesIndividuales;
    public int PuntosObjetivo = 1332;

    public FinishGamePuntos()
    {
        Tipo = FinishGameTipo.Points;
        PuntosObjetivo = 1332;
    }

    /// <summary>
    /// Layout: type byte, then the int target, then the bool, and FromBytes reads them back in that
    /// same order.
    /// </summary>
    public override byte[] ToBytes()
    {
        base.ToBytes();
        writer.WriteBytes(PuntosObjetivo);
        writer.WriteBytes(PuntuacionesIndividuales);
        return writer.Bytes;
    }

    public override int FromBytes(byte[] datos, int pos = 0)
    {
        base.FromBytes(datos, pos);

        PuntosObjetivo = reader.Int_Read();
        PuntuacionesIndividuales = reader.Boolean_Read();
        return reader.Position;
    }
}
[Serializable]
public class FinishGameTime : FinishGameBase_data
{


    /// <summary>
    /// Holds the game length in seconds; SetTiempoJuego in MinijuegoBase copies it into
    /// TiempoJuegoSegundos. The default is 360.
    /// </summary>
    public float Time
    {
        set
        {
            _Time = value;
        }
        get
        {
            return _Time;
        }
    }

    [SerializeField]
    private float _Time = 360f;

    public FinishGameTime()
    {
        Tipo = FinishGameTipo.Time;
    }

    public override byte[] ToBytes()
    {
        base.ToBytes();
        writer.WriteBytes(_Time);
        return writer.Bytes;
    }

    public override int FromBytes(byte[] datos, int pos = 0)
    {
        base.FromBytes(datos, pos);

        // Layout: type byte followed by one float.
        _Time = reader.Float_Read();

        return reader.Position;
    }
}
/// <summary>
/// Meta rule carries no settings, so it serializes as the type byte alone.
/// </summary>
public class FinishMeta : FinishGameBase_data
{
    public FinishMeta()
    {
        Tipo = FinishGameTipo.Meta;
    }
}
