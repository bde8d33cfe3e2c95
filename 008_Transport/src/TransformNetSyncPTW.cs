/*
 * Syncs a Unity Transform's local position, rotation and scale over the network. Init snapshots
 * the transform into TransformNetSyncPTW_Data bound to IDRed. Each sync cycle, UpdatePTW
 * reserializes when Unity reports a change and reports the byte count the manager checks against
 * Bytes. LateUpdatePTW then clears hasChanged so the next cycle sees only new changes. FromData
 * applies received data, overwriting only the components flagged in its mask.
 */
using UnityEngine;
public class TransformNetSyncPTW : NetSyncBasePTW
{
    public Transform TransformadaaSerializar;
    public TransformNetSyncPTW_Data T;
    Vector3 LP, LR, LS;
    public override bool Dirty
    {
        get { return T.Dirty; }
        set { T.Dirty = value; }
    }
    public override byte[] Bytes { get { return T.Bytes; } }
    public override void Awake()
    {
        base.Awake();
        TransformadaaSerializar = GetComponent<Transform>();
    }
    public override void Init(string NameForHash)
    {
        base.Init(NameForHash);

        LP = TransformadaaSerializar.localPosition;
        LR = TransformadaaSerializar.localEulerAngles;
        LS = TransformadaaSerializar.localScale;

        T = new TransformNetSyncPTW_Data(LP.x, LP.y, LP.z, LR.x, LR.y, LR.z, LS.x, LS.y, LS.z, IDRed);
    }
    public override void FromData(NetMensajeBase data)
    {
        T = (TransformNetSyncPTW_Data)data;


        byte mask = T.MascaraModificacion;
        Vector3 L = TransformadaaSerializar.localPosition;
        Vector3 LR = TransformadaaSerializar.localEulerAngles;
        Vector3 LS = TransformadaaSerializar.localScale;

        // Mask bits 7–5 select position x/y/z, bits 4–2 rotation x/y/z, and bit 1 the whole scale;
        // e.g. 0b10010000 updates only position x and rotation x.
        if (BitConverterPTW.GetBit(mask, 7) == 1) L.x = T.LX;
        if (BitConverterPTW.GetBit(mask, 6) == 1) L.y = T.LY;
        if (BitConverterPTW.GetBit(mask, 5) == 1) L.z = T.LZ;
        if (BitConverterPTW.GetBit(mask, 4) == 1) LR.x = T.LRX;
        if (BitConverterPTW.GetBit(mask, 3) == 1) LR.y = T.LRY;
        if (BitConverterPTW.GetBit(mask, 2) == 1) LR.z = T.LRZ;
        if (BitConverterPTW.GetBit(mask, 1) == 1) LS = new Vector3(T.LSX, T.LSY, T.LSZ);


        TransformadaaSerializar.localPosition = L;
        TransformadaaSerializar.localEulerAngles = LR;
        TransformadaaSerializar.localScale = LS;
    }
    public override void UpdatePTW()
    {
        if (TransformadaaSerializar.hasChanged)
        {
            // A zero network id means T was never bound to IDRed, so it is rebuilt from the last
            // snapshot before serializing.
            if (T.IDusuario_IDRed == 0)
            {
                T = new TransformNetSyncPTW_Data(LP.x, LP.y, LP.z, LR.x, LR.y, LR.z, LS.x, LS.y, LS.z, IDRed);
            }
            LP = TransformadaaSerializar.localPosition;
            LR = TransformadaaSerializar.localEulerAngles;
            LS = TransformadaaSerializar.localScale;
            T.ToBytes(LP.x, LP.y, LP.z, LR.x, LR.y, LR.z, LS.x, LS.y, LS.z);
            // The manager sends the element only when Dirty and Bytes.Length equals
            // BytesProcesados, so this must report T.BufferLength exactly.
            if (Dirty)
            {
                BytesProcesados = T.BufferLength;
            }
            else
            {
                BytesProcesados = 0;
            }
        }
        else
        {
            // An unchanged transform reports zero bytes and is not dirty, so the manager skips it
            // this cycle.
            T.ClearBuffer();
            BytesProcesados = 0;
            Dirty = false;
        }
    }
    public override void LateUpdatePTW()
    {
        // Must run after UpdatePTW has read hasChanged in the same cycle; otherwise every cycle
        // would see a change again.
        TransformadaaSerializar.hasChanged = false;
    }
}
