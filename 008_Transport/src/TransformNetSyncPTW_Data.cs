/*
 * Sends a Transform's local position, Euler rotation and scale as a delta message: only components
 * that moved past a threshold since the last send go on the wire, flagged in a one-byte mask. The
 * sender calls ToBytes with current values; it compares them with the stored ones and sets mask
 * bits, and Serializar writes the mask and the flagged floats. The receiver fills only the flagged
 * fields through FromBytes, and ToTransform applies them to a Transform. A timer periodically
 * forces every component to be sent.
 */
using static HelperNetWork;
using PorralCore;
using System;
using System.Linq;
using UnityEngine;



[Serializable]
public class TransformNetSyncPTW_Data : NetMensajeBase
{
    /// <summary>
    /// Shared by all instances: the position threshold in local units, and the rotation threshold
    /// compared against Euler angles in degrees.
    /// </summary>
    public static float DistanciaMinimaExigida = 0.05f;
    public static float DistanciaMinimaExigidaRotacion = 2f;
    [UnityEngine.SerializeField]
    public float _segundosMandarTransformadaEntera0;
    float _segundosMandarTransformadaEntera;
    public float SegundosMandarTransformadaEntera { get => _segundosMandarTransformadaEntera; set => _segundosMandarTransformadaEntera = value; }


    /// <summary>
    /// Contiene los 7 bits más significativos a 0 o a 1 en función de el valor que se ha modificado 
    /// </summary>
    public byte MascaraModificacion;
    /// <summary>
    /// Local X
    /// </summary>
    public float LX;
    /// <summary>
    /// Local Y
    /// </summary>
    public float LY;
    /// <summary>
    /// Local Z
    /// </summary>
    public float LZ;

    /// <summary>
    /// Local Rotation X
    /// </summary>
    public float LRX;
    /// <summary>
    /// Local Rotation Y
    /// </summary>
    public float LRY;
    /// <summary>
    /// Local Rotation Z
    /// </summary>
    public float LRZ;

    /// <summary>
    /// Local Scale X
    /// </summary>
    public float LSX;
    /// <summary>
    /// Local Scale Y
    /// </summary>
    public float LSY;
    /// <summary>
    /// Local Scale Z
    /// </summary>
    public float LSZ;

    public UnityEngine.Vector3 LocalPosition { get => new UnityEngine.Vector3(LX, LY, LZ); set { LX = value.x; LY = value.y; LZ = value.z; } }
    public UnityEngine.Vector3 LocalRotation { get => new Vector3(LRX, LRY, LRZ); set { LRX = value.x; LRY = value.y; LRZ = value.z; } }

    /// <summary>
    /// True after Serializar produced a message, false when nothing had changed.
    /// </summary>
    public bool Dirty;

    internal override byte[] Serializar()
    {
        return Serializar(false);
    }

    /// <summary>
    /// obligar forces mask 255, so every field is written. The payload is the mask, then the
    /// flagged floats in bit order; for example, mask 160 (bits 7 and 5) writes LX then LZ. A zero
    /// mask writes nothing and returns an empty array.
    /// </summary>
    internal override byte[] Serializar(bool obligar)
    {
        if (obligar)
            MascaraModificacion = 255;

        // Reuses the existing writer, clearing it first, instead of allocating a new one on every
        // call.
        if (!writer.IsCreated)
            writer = new BytesWriterPTW(90);
        else
            writer.Clear();

        if (MascaraModificacion != 0)
        {
            writer.WriteBytes(MascaraModificacion);

            if (BitConverterPTW.GetBit(MascaraModificacion, 7) == 1)
                writer.WriteBytes(LX);
            if (BitConverterPTW.GetBit(MascaraModificacion, 6) == 1)
                writer.WriteBytes(LY);
            if (BitConverterPTW.GetBit(MascaraModificacion, 5) == 1)
                writer.WriteBytes(LZ);

            if (BitConverterPTW.GetBit(MascaraModificacion, 4) == 1)
                writer.WriteBytes(LRX);
            if (BitConverterPTW.GetBit(MascaraModificacion, 3) == 1)
                writer.WriteBytes(LRY);
            if (BitConverterPTW.GetBit(MascaraModificacion, 2) == 1)
                writer.WriteBytes(LRZ);

            if (BitConverterPTW.GetBit(MascaraModificacion, 1) == 1)
            {
                writer.WriteBytes(LSX);
                writer.WriteBytes(LSY);
                writer.WriteBytes(LSZ);
            }

            writer.EndWriteAndInsertCabecera(Cabecera);
            Dirty = true;
            return Bytes;
        }
        else
        {
            Dirty = false;
            return new byte[0];
        }
    }

    /// <summary>
    /// Changes only the reset period; the running countdown continues and picks the new value up at
    /// its next reset.
    /// </summary>
    internal void SetSegundosMandarTransformadaEntera(float updateSeconds0)
    {
        _segundosMandarTransformadaEntera0 = updateSeconds0;
    }

    /// <summary>
    /// Starts from the Transform's current values and replaces only the flagged components, so
    /// unflagged ones keep whatever the Transform already has.
    /// </summary>
    public void ToTransform(Transform T)
    {
        var LocalPos = T.localPosition;
        var LocalRot = T.localEulerAngles;
        var localScale = T.localScale;

        if (BitConverterPTW.GetBit(MascaraModificacion, 7) == 1)
            LocalPos = new Vector3(LX, LocalPos.y, LocalPos.z);
        if (BitConverterPTW.GetBit(MascaraModificacion, 6) == 1)
            LocalPos = new Vector3(LocalPos.x, LY, LocalPos.z);
        if (BitConverterPTW.GetBit(MascaraModificacion, 5) == 1)
            LocalPos = new Vector3(LocalPos.x, LocalPos.y, LZ);


        if (BitConverterPTW.GetBit(MascaraModificacion, 4) == 1)
            LocalRot = new Vector3(LRX, LocalRot.y, LocalRot.z);
        if (BitConverterPTW.GetBit(MascaraModificacion, 3) == 1)
            LocalRot = new Vector3(LocalRot.x, LRY, LocalRot.z);
        if (BitConverterPTW.GetBit(MascaraModificacion, 2) == 1)
            LocalRot = new Vector3(LocalRot.x, LocalRot.y, LRZ);

        if (BitConverterPTW.GetBit(MascaraModificacion, 1) == 1)
            localScale = new Vector3(this.LSX, LSY, LSZ);

        T.localPosition = LocalPos;
        T.localEulerAngles = LocalRot;
        T.localScale = localScale;
    }
    public byte[] ToBytes()
    {
        return ToBytes(LX, LY, LZ,
                            LRX, LRY, LRZ,
                            LSX, LSY, LSZ);
    }

    /// <summary>
    /// Trabaja DIRECTAMETNE SOBRE LOCAL
    /// </summary>
    public byte[] ToBytes(float LocalX, float LocalY, float LocalZ,
                                     float LrX, float LrY, float LrZ,
                                     float LsX, float LsY, float LsZ)
    {
        //SEGUNDOS PARA FORZAR EL ENVIO DE TODA LA TRANSFORMADA
        SegundosMandarTransformadaEntera -= Time.deltaTime;
        // When the countdown drops below zero, the stored values are set to float.MinValue, so
        // every difference below exceeds its threshold and all bits get set; the countdown then
        // restarts from the reset period. With a reset period of 0, as the Vector3 and Transform
        // constructors give, this happens on every call while Time.deltaTime is positive.
        if (SegundosMandarTransformadaEntera < 0)
        {
            this.LX = float.MinValue;
            this.LY = float.MinValue;
            this.LZ = float.MinValue;


            this.LRX = float.MinValue;
            this.LRY = float.MinValue;
            this.LRZ = float.MinValue;


            this.LSX = float.MinValue;
            this.LSY = float.MinValue;
            this.LSZ = float.MinValue;

            SegundosMandarTransformadaEntera = _segundosMandarTransformadaEntera0;
        }

        // Each component is compared with the last value sent, not the last one seen. With LX at
        // 1.00, a new 1.04 sets nothing and LX stays 1.00, while 1.06 sets bit 7 (adds 128) and
        // stores 1.06. Adding distinct powers of two gives the same result as OR-ing them.
        MascaraModificacion = 0;
        if (this.LX - LocalX > DistanciaMinimaExigida ||
            LocalX - this.LX > DistanciaMinimaExigida)
        {
            this.LX = LocalX;
            MascaraModificacion += 1 << 7;
        }
        if (this.LY - LocalY > DistanciaMinimaExigida ||
            LocalY - this.LY > DistanciaMinimaExigida)
        {
            this.LY = LocalY;
            MascaraModificacion += 1 << 6;
        }
        if (this.LZ - LocalZ > DistanciaMinimaExigida ||
            LocalZ - this.LZ > DistanciaMinimaExigida)
        {
            this.LZ = LocalZ;
            MascaraModificacion += 1 << 5;
        }


        if (this.LRX - LrX > DistanciaMinimaExigidaRotacion ||
            LrX - this.LRX > DistanciaMinimaExigidaRotacion)
        {
            this.LRX = LrX;
            MascaraModificacion += 1 << 4;
        }
        if (this.LRY - LrY > DistanciaMinimaExigidaRotacion ||
            LrY - this.LRY > DistanciaMinimaExigidaRotacion)
        {
            this.LRY = LrY;
            MascaraModificacion += 1 << 3;
        }
        if (this.LRZ - LrZ > DistanciaMinimaExigidaRotacion ||
            LrZ - this.LRZ > DistanciaMinimaExigidaRotacion)
        {
            this.LRZ = LrZ;
            MascaraModificacion += 1 << 2;
        }

        // Any changed scale component sends all three, matching the single scale bit.
        if (this.LSX - LsX > DistanciaMinimaExigidaRotacion ||
            LsX - this.LSX > DistanciaMinimaExigidaRotacion ||
            this.LSY - LsY > DistanciaMinimaExigida ||
            LsY - this.LSY > DistanciaMinimaExigida ||
            this.LSZ - LsZ > DistanciaMinimaExigida ||
            LsZ - this.LSZ > DistanciaMinimaExigida)
        {
            this.LSX = LsX;
            this.LSY = LsY;
            this.LSZ = LsZ;
            MascaraModificacion += 1 << 1;
        }

        // Returns an empty array when nothing moved past its threshold.
        return Serializar();
    }




    /// <summary>
    /// Reads a copy of the body: the mask, then the floats for set bits in the order Serializar
    /// wrote them. Fields whose bit is clear keep their previous values.
    /// </summary>
    public override void FromBytes(byte[] BytesDatos,CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        this.Cabecera = CabezaMensaje;

        if (BytesDatos != null)
        {
            reader.Dispose();
            reader.Load(BytesDatos.ToArray());
            MascaraModificacion = reader.Byte_Read();

            if (BitConverterPTW.GetBit(MascaraModificacion, 7) == 1)
                LX = reader.Float_Read();
            if (BitConverterPTW.GetBit(MascaraModificacion, 6) == 1)
                LY = reader.Float_Read();
            if (BitConverterPTW.GetBit(MascaraModificacion, 5) == 1)
                LZ = reader.Float_Read();

            if (BitConverterPTW.GetBit(MascaraModificacion, 4) == 1)
                LRX = reader.Float_Read();
            if (BitConverterPTW.GetBit(MascaraModificacion, 3) == 1)
                LRY = reader.Float_Read();
            if (BitConverterPTW.GetBit(MascaraModificacion, 2) == 1)
                LRZ = reader.Float_Read();

            if (BitConverterPTW.GetBit(MascaraModificacion, 1) == 1)
            {
                LSX = reader.Float_Read();
                LSY = reader.Float_Read();
                LSZ = reader.Float_Read();
            }
        }
    }

    /// <summary>En el origen y sin IDRed, hasta que llegue el HelloServer con la del jugador.</summary>
    public TransformNetSyncPTW_Data() : this(Vector3.zero, 0) { }
    public TransformNetSyncPTW_Data(Vector3 Posicion,long IDRed)
    {
        // Rotation 0, scale 1 and a reset period of 0.
        Init(Posicion.x, Posicion.y, Posicion.z, 0, 0, 0, 1, 1, 1, IDRed,0);
    }
    public TransformNetSyncPTW_Data(Vector3 Posicion, Vector3 Rotacion,long IDRed)
    {
        Init(Posicion.x, Posicion.y, Posicion.z, Rotacion.x, Rotacion.y, Rotacion.z, 1, 1, 1, IDRed, 0);
    }

    public TransformNetSyncPTW_Data(Transform T,long IDRed)
    {
        Init(T.localPosition.x, T.localPosition.y, T.localPosition.z,
                          T.localEulerAngles.x, T.localEulerAngles.y, T.localEulerAngles.z,
                          T.localScale.x, T.localScale.y, T.localScale.z, IDRed, 0);
    }
    public TransformNetSyncPTW_Data(float LocalX, float LocalY, float LocalZ,
                                    float LrX, float LrY, float LrZ,
                                    float LsX, float LsY, float LsZ, long IDRed, float MilisegundosEnviarTransformadaEntera)
    {
        Init(LocalX, LocalY, LocalZ, LrX, LrY, LrZ, LsX, LsY, LsZ, IDRed, MilisegundosEnviarTransformadaEntera);
    }

    public TransformNetSyncPTW_Data(float LocalX, float LocalY, float LocalZ,
                                    float LrX, float LrY, float LrZ,
                                    float LsX, float LsY, float LsZ, long IDRed)

    {
        // Takes the reset period from the shared HelperNetWork.Sincronizaciones setting.
        Init(LocalX, LocalY, LocalZ, LrX, LrY, LrZ, LsX, LsY, LsZ, IDRed, HelperNetWork.Sincronizaciones.SegundosMandarTransformadaEntera);


    }

    /// <summary>
    /// Sets every field, flags every bit and serializes at once, so Bytes holds a full message
    /// right after construction. The value passed as MilisegundosEnviarTransformadaEntera becomes
    /// both the reset period and the starting countdown, which ToBytes decrements by
    /// Time.deltaTime.
    /// </summary>
    public void Init(float LocalX, float LocalY, float LocalZ,
                                    float LrX, float LrY, float LrZ,
                                    float LsX, float LsY, float LsZ, long IDRed, float MilisegundosEnviarTransformadaEntera)
    {
        Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.TransformNetSyncPTW_Data, IDRed);
        this.IDusuario_IDRed = IDRed;
        this.LX = LocalX;
        this.LY = LocalY;
        this.LZ = LocalZ;
        this.LRX = LrX;
        this.LRY = LrY;
        this.LRZ = LrZ;
        this.LSX = LsX;
        this.LSY = LsY;
        this.LSZ = LsZ;

        this.writer = new BytesWriterPTW(true);
        this.reader = new BytesReaderPTW();

        Dirty = true;
        MascaraModificacion = 255;//Todo Modificado

        _segundosMandarTransformadaEntera0 = MilisegundosEnviarTransformadaEntera;
        SegundosMandarTransformadaEntera = _segundosMandarTransformadaEntera0;

        Serializar(true);
    }

    /// <summary>
    /// Builds the received form straight from body and header, without going through Init.
    /// </summary>
    public TransformNetSyncPTW_Data(byte[] bytesDatos,CabeceraMensaje CabezaMensaje)
    {
        FromBytes(bytesDatos,CabezaMensaje);
    }

    internal override void Dispose()
    {
        base.Dispose();
    }
}
