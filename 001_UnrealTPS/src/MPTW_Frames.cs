/*
 * Defines the data shapes for buffering and chunking frames: a buffer of raw frames, each frame's
 * processed bytes, and the split of any byte array into datagrams with a 15-byte header.
 * MPTWFrames fills a BufferFotogramasPreproceso until it holds FramesTotales frames, hands the
 * full buffer out through ProcesarBuffer and starts a new one. The encoder then walks the buffer
 * with FotogramaActual and MoveNext. It stores each frame's patch through SetRawDataProcesado,
 * which turns the patch into datagrams via MPTWChuncks.CrearChuncks. MPTWChunk also parses a
 * received datagram back into its header fields and payload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BsDiff;
using SolvotoCore;
using UnityEngine;
using Debug = UnityEngine.Debug;

//para crear el buffer de chunks
public struct MPTWFrame
{
    /// <summary>
    /// Position within its buffer; position 0 makes the frame a keyframe.
    /// </summary>
    int index;
    public int FrameID;
    public int BufferID;
    public byte RawImageID;
    public MPTWChuncks Chunks;    
    public byte[] RawData;
    byte[] _RawDataProcesado;

    public bool SoyFotogramaClave { get => index == 0; }

    /// <summary>
    /// A keyframe reports its raw data as processed data, so it is sent whole. Other frames report
    /// whatever patch was stored, or null.
    /// </summary>
    public byte[] RawDataProcesado { get => index == 0 ? RawData : _RawDataProcesado; set => _RawDataProcesado = value; }


    public int SizeDataRaw => RawData.Length;
    /// <summary>
    /// Is 0 for a non-key frame until a patch has been stored.
    /// </summary>
    public int SizeDataParcheado => RawDataProcesado == null ? 0 : RawDataProcesado.Length;

    public bool IsEmpty;
    public MPTWFrame(int FrameID, int BufferID, byte RawImageID, int index, int ChunkSize)
    {
        this.FrameID = FrameID;
        this.BufferID = BufferID;
        this.RawImageID = RawImageID;
        Chunks = new MPTWChuncks(ChunkSize);
        IsEmpty = false;
        this.index = index;
        RawData = null;
        _RawDataProcesado = null;
        RawDataProcesado = null;
    }

    public void Dispose()
    {
        Chunks.Dispose();
        IsEmpty = true;
        FrameID = 0;
    }

    public void PreEncoded()
    {
    }

    internal void AddRawData(byte[] data, int index)
    {
        this.index = index;
        RawData = data;
    }
    internal bool CrearChuncks()
    {
        // Rebuilds Chunks.Datagramas from the processed data; false means CrearChuncks caught an
        // exception and returned null.
        return Chunks.Add(this);
    }
}


//un chunk estructurado
[Serializable]
public struct MPTWChunk
{
    //label(1)-Byte(FrameId)(4)-Byte(Lon)-Int16(orden en el batch(2))-BufferId(4)
    public const int LongitudCabecera = 1 + 4 + 4 + 2 + 4;

    /// <summary>
    /// Header fields in wire order; _meta_label carries the RawImageID of the source.
    /// </summary>
    public byte _meta_label;
    public int _meta_FrameID;
    /// <summary>
    /// Total size of the whole frame's payload, not of this slice; it is negative on the wire for
    /// keyframes.
    /// </summary>
    public int _meta_length;
    public short _meta_order;
    public int BufferID;
    /// <summary>
    /// ChunkBytes does not write this field; it travels only as the sign of _meta_length.
    /// </summary>
    public bool SoyKeyFrame;


    public byte[] Datos;

    public MPTWChunk(byte[] chunkdata)
    {
        BytesReaderPTW R = new BytesReaderPTW(chunkdata);
        _meta_label = R.Byte_Read();
        _meta_FrameID = R.Int_Read();
        _meta_length = R.Int_Read();

        // A keyframe is marked by a negative total length, which is read back here and made
        // positive.
        SoyKeyFrame = _meta_length < 0;
        if (SoyKeyFrame)
            _meta_length *= -1;

        _meta_order = R.Int16_Read();
        BufferID = R.Int_Read();
        // Everything after the 15 header bytes is payload.
        Datos = R.Bytes_ReadToEnd();
    }

    public MPTWChunk(int longitud)
    {
        Datos = new byte[longitud];
        _meta_label = 0;
        _meta_FrameID = 0;
        _meta_length = 0;
        _meta_order = 0;
        BufferID = 0;
        SoyKeyFrame = false;
    }

    public byte[] ChunkBytes()
    {
        // Capacity is the payload plus the 15-byte header. Fields are written in the same order
        // the parsing constructor reads them.
        BytesWriterPTW W = new BytesWriterPTW(Datos.Length + LongitudCabecera);
        W.WriteBytes(_meta_label);
        W.WriteBytes(_meta_FrameID);
        W.WriteBytes(_meta_length);
        W.WriteBytes(_meta_order);
        W.WriteBytes(BufferID);
        W.WriteBytes(Datos);
        return W.Bytes;
    }
}


//Buffer de chunks por fotograma
public struct MPTWChuncks
{
    public List<byte[]> Datagramas;
    int ChunkSize;
    public MPTWChuncks(int Chunksize)
    {
        ChunkSize = Chunksize;
        Datagramas = new List<byte[]>();
    }

    /// <summary>
    /// Splits a frame's bytes into datagrams of at most ChunkSize payload bytes, each carrying the
    /// full header. Example: 2500 bytes with ChunkSize 1024 gives ceil(2.44) = 3 datagrams of 1024,
    /// 1024 and 452 bytes at offsets 0, 1024 and 2048, each 15 bytes longer on the wire.
    /// </summary>
    public static List<byte[]> CrearChuncks(byte RawImageID, int BufferID, int FrameID, bool SoyFotogramaClave, int ChunkSize, byte[] RawDataProcesado)
    {
        List<byte[]> PackgesBuffer = new List<byte[]>();
        byte[] RawData = RawDataProcesado;
        int DataLength = RawData.Length;
        int offset = 0;
        byte _meta_label = RawImageID;
        int _meta_FrameID = FrameID;
        int _meta_length = SoyFotogramaClave ? -DataLength : DataLength;
        // Empty input gives zero datagrams and an empty, non-null list.
        int numeroDatagramas = Mathf.CeilToInt(DataLength / (float)ChunkSize);

        for (int i = 1; i <= numeroDatagramas; i++)
        {
            try
            {
                // Only the last slice can be shorter, and only when the length is not a multiple
                // of ChunkSize; 2048 bytes gives two full 1024-byte slices.
                int currChunkSize = i == numeroDatagramas && DataLength % ChunkSize != 0 ? DataLength % ChunkSize : ChunkSize;
                // The order field holds the slice's byte offset, not its index, narrowed to a
                // short by the cast.
                short _meta_order = (short)offset;
                MPTWChunk Datagrama = new MPTWChunk(currChunkSize);
                Datagrama._meta_label = _meta_label;
                Datagrama._meta_FrameID = _meta_FrameID;
                Datagrama._meta_length = _meta_length;
                Datagrama._meta_order = _meta_order;
                Datagrama.BufferID = BufferID;
                
                byte[] Chunk = new byte[currChunkSize];
                Buffer.BlockCopy(RawData, offset, Chunk, 0, currChunkSize);
                Datagrama.Datos = Chunk;

                offset += ChunkSize;

                PackgesBuffer.Add(Datagrama.ChunkBytes());
            }
            catch (System.Exception e)
            {
                // Any failure discards the partial list and returns null, which Add reports as
                // false.
                return null;
            }
        }

        return PackgesBuffer;
    }

    public bool Add(MPTWFrame Frame)
    {
        Datagramas = CrearChuncks(Frame.RawImageID, Frame.BufferID, Frame.FrameID, Frame.SoyFotogramaClave, ChunkSize, Frame.RawDataProcesado);
        return Datagramas != null;
    }

    public bool AddOLD(MPTWFrame Frame)
    {
        byte[] RawData = Frame.RawDataProcesado;
        int DataLength = RawData.Length;
        int offset = 0;

        byte[] RawImageID = BitConverter.GetBytes((Int16)Frame.RawImageID);
        byte[] FrameID = BitConverter.GetBytes(Frame.FrameID);
        byte[] _meta_length = BitConverter.GetBytes(Frame.SoyFotogramaClave ? -DataLength : DataLength);

        int numeroDatagramas = Mathf.CeilToInt(DataLength / (float)ChunkSize);
      
        for (int i = 1; i <= numeroDatagramas; i++)
        {
            try
            {
                int currChunkSize = i == numeroDatagramas ? DataLength % ChunkSize : ChunkSize;
                byte[] _meta_order = BitConverter.GetBytes(offset);
                byte[] Packagedata = new byte[currChunkSize + 1 + 4 + 4 + 2 + 4];

                Buffer.BlockCopy(RawImageID, 0, Packagedata, 0, 1);
                Buffer.BlockCopy(FrameID, 0, Packagedata, 4, 4);
                Buffer.BlockCopy(_meta_length, 0, Packagedata, 8, 4);
                Buffer.BlockCopy(_meta_order, 0, Packagedata, 12, 4);
                Buffer.BlockCopy(RawData, offset, Packagedata, 15, currChunkSize);

                offset += ChunkSize;
                Datagramas.Add(Packagedata);
            }
            catch (System.Exception e)
            {
                return false;
            }
        }
        return true;
    }

    internal void Dispose()
    {
        Datagramas.Clear();
    }
}

public struct BufferFotogramasPreproceso
{
    /// <summary>
    /// Static counters shared by every buffer; the encoder's stream mode also draws IDs from
    /// BufferID.
    /// </summary>
    public static int BufferID;
    /// <summary>
    /// Numbers frames across all buffers; MPTWFrames.AddData advances it.
    /// </summary>
    public static int FrameID;
    public int NumeroFotogramasBuffer;
    public byte RawImageID;
    public List<MPTWFrame> Frames;
    public int FotogramaActualIndex;
    int BufferIDPropio;
    public int SizeDataParcheado
    {
        get
        {
            int l = 0;
            for (int i = 0, c = Frames.Count; i < c; i++)
            {
                l += Frames[i].SizeDataParcheado;
            }
            return l;
        }
    }

    public int SizeDataRaw
    {
        get
        {
            int l = 0;
            for (int i = 0, c = Frames.Count; i < c; i++)
            {
                l += Frames[i].SizeDataRaw;
            }
            return l;
        }
    }

    public MPTWFrame FotogramaBase => Frames[0];

    /// <summary>
    /// Buffers handed out by MPTWFrames are full, so NumeroFotogramasBuffer equals Frames.Count
    /// there.
    /// </summary>
    public bool Eof => FotogramaActualIndex >= NumeroFotogramasBuffer;

    /// <summary>
    /// Advances first, then reads, so past the last frame it returns a default MPTWFrame whose
    /// RawData is null.
    /// </summary>
    public MPTWFrame MoveNext { get { FotogramaActualIndex++; return FotogramaActual; } }

    /// <summary>
    /// Frames holds struct copies, so a modified frame persists in the list only when written back
    /// through this setter.
    /// </summary>
    public MPTWFrame FotogramaActual { get => Eof ? default(MPTWFrame) : Frames[FotogramaActualIndex]; set => Frames[FotogramaActualIndex] = value; }
    public bool AddData(byte[] data, int FrameID, int ChunkSize)
    {
        // Returns false once full instead of growing; the caller treats that as the signal to hand
        // the buffer off.
        if (Frames.Count < NumeroFotogramasBuffer)
        {
            int index = Frames.Count;
            MPTWFrame Frame = new MPTWFrame(FrameID, BufferIDPropio, RawImageID, index, ChunkSize);
            Frame.AddRawData(data, index);
            Frames.Add(Frame);
            return true;
        }
        else
            return false;
    }

    public BufferFotogramasPreproceso(int NumeroFotogramasBuffer, byte RawImageID)
    {
        BufferID++;
        // Pre-increments the shared counter and keeps the new value as this buffer's ID for its
        // frames.
        BufferIDPropio = BufferID;
        this.NumeroFotogramasBuffer = NumeroFotogramasBuffer;
        this.RawImageID = RawImageID;
        Frames = new List<MPTWFrame>();
        FotogramaActualIndex = 0;
    }

    internal MPTWChuncks SetRawDataProcesado(byte[] data, bool ProcesarFotogramaBase, out bool Creado, out MPTWFrame FotogramaProcesado)
    {
        // Frame is a struct copy, so it is assigned back to FotogramaActual to keep the stored
        // patch in the list.
        MPTWFrame Frame = ProcesarFotogramaBase ? FotogramaBase : FotogramaActual;

        Frame.RawDataProcesado = data;

        FotogramaActual = Frame;
        Creado = Frame.CrearChuncks();
        FotogramaProcesado = Frame;
        // On failure, callers get a default MPTWChuncks whose Datagramas is null.
        return Creado ? Frame.Chunks : default(MPTWChuncks);
    }
}



public class MPTWFrames
{
    public delegate void ListaFotogramasDelegate(BufferFotogramasPreproceso Frames);
    public event ListaFotogramasDelegate ProcesarBuffer;

    /// <summary>
    /// Frames per buffer; the constructor overwrites the default of 2.
    /// </summary>
    int FramesTotales = 2;
    int ChunkSize;
    byte RawImageID;
    public BufferFotogramasPreproceso Frames;

    public MPTWFrames(int FramesTotales, byte RawImageID, int ChunkSize)
    {
        this.FramesTotales = FramesTotales;
        this.RawImageID = RawImageID;
        this.ChunkSize = ChunkSize;
        // Here Dispose just creates the first empty buffer.
        Dispose();
    }

    public void Dispose()
    {
        Frames = new BufferFotogramasPreproceso(FramesTotales, RawImageID);
    }

    /// <summary>
    /// A full buffer is detected only when the next frame arrives. With FramesTotales 3, frames 0
    /// to 2 fill it and frame 3 is refused. The buffer is then handed off, and through the
    /// recursive retry frame 3 becomes index 0, the keyframe, of a fresh buffer.
    /// </summary>
    void AddData(byte[] data, int FrameID)
    {
        if (!Frames.AddData(data, FrameID, ChunkSize))
        {
            // Subscribers receive a struct copy that shares this Frames list; Dispose then
            // replaces the field with a new buffer rather than clearing that list.
            ProcesarBuffer?.Invoke(Frames);
            Dispose();
            AddData(data, FrameID);
        }
    }


    public void AddData(byte[] data)
    {
        // The post-increment numbers frames from the shared static counter.
        AddData(data, BufferFotogramasPreproceso.FrameID++);
    }
}
