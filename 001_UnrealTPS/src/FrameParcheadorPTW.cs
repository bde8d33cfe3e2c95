/*
 * Groups streamed chunks into frames. FramebyChunksPTW collects chunks that share one frame ID and
 * joins their payloads into Data when Data is first read. FrameParcheadorPTW holds one key-frame
 * base and one current patch. Its AddChunk sends key-frame chunks to the base and other chunks to
 * the patch. It returns false when a chunk begins a different frame, and its out flags report
 * whether the base has just finished and whether the chunk belongs to another buffer. The caller
 * must dispose the current patch before a new patch can start on the same base.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public struct FramebyChunksPTW
{
    public bool SoyKeyFrame;
    public int FrameID;
    public int BufferID;
    public List<MPTWChunk> chunks;
    [SerializeField]
    byte[] _data;
    public byte[] Data
    {
        get
        {
            // The join is cached on first read, and AddChunk does not clear the cache, so read
            // Data only after every chunk of the frame is in.
            if (_data == null)
            {
                using (var output = new MemoryStream())
                using (var output2 = new BinaryWriter(output))
                {
                    int numbytes = 0;
                    for (int i = 0, c = chunks.Count; i < c; i++)
                    {
                        // Summing the lengths checks the stream result. Example: chunks of 1000
                        // and 500 bytes must give exactly 1500 bytes.
                        numbytes += chunks[i].Datos.Length;
                        output2.Write(chunks[i].Datos);
                    }
                    _data = output.ToArray();
                    if (_data.Length != numbytes)
                    {
                        Debug.LogError("FramebyChunksPTW size erroneo, usa output.ToArray() en lugar de  Output.GetBuffer()!!!");
                    }
                }
            }
            return _data;
        }
        // Lets the decoder replace the base bytes with the patched output.
        set { _data = value; }
    }

    public FramebyChunksPTW(MPTWChunk chunck)
    {
        FrameID = chunck._meta_FrameID;
        BufferID = chunck.BufferID;
        SoyKeyFrame = chunck.SoyKeyFrame;
        chunks = new List<MPTWChunk>();
        chunks.Add(chunck);
        _data = null;
    }

    public bool AddChunk(MPTWChunk chunk, out bool PerteneceaotroBuffer)
    {
        PerteneceaotroBuffer = false;
        
        // A chunk of a different frame is refused. The flag is set only if its buffer ID also
        // differs. Example: for frame 7 in buffer 2, a chunk of frame 8 in buffer 2 gives false
        // with the flag false, while frame 8 in buffer 3 sets the flag.
        if (chunk._meta_FrameID != FrameID)
        {
            PerteneceaotroBuffer = chunk.BufferID != BufferID;
            return false;
        }

        chunks.Add(chunk);
        return true;
    }
}

[Serializable]
public class FrameParcheadorPTW
{
    /// <summary>
    /// Both are structs, so a null chunks list means no base or no patch has started yet.
    /// </summary>
    public FramebyChunksPTW FotogramaBase,ParcheActual;
    public bool ProcesadoFotogramaBase;

    public bool CargandoFrameBase {
        get
        {
            // True while no patch chunk is held, including after DisposeParcheActual.
            return (ParcheActual.chunks == null || ParcheActual.chunks.Count == 0);
        }       
    }    

    internal bool AddChunk(MPTWChunk chunk, out bool TerminadodeRecibirFotogramaBase, out bool PerteneceaotroBuffer)
    {
        TerminadodeRecibirFotogramaBase = false;
        PerteneceaotroBuffer = false;
        if (chunk.SoyKeyFrame)
        {
            // The first key-frame chunk opens the base frame.
            if (FotogramaBase.chunks == null)
            {
                FotogramaBase = new FramebyChunksPTW(chunk);
                return true;
            }
            else
            {                
                var a = FotogramaBase.AddChunk(chunk, out PerteneceaotroBuffer);
                if (!a)
                {
                    // A key-frame chunk of another frame means the base is complete. The chunk is
                    // not stored, and the caller must start a new parcheador for it.
                    TerminadodeRecibirFotogramaBase = true;
                }
                return a;
            }
        }
        else
        {
            if (ParcheActual.chunks == null)
            {
                // The first patch chunk marks the base as finished, but only once per parcheador,
                // as ProcesadoFotogramaBase guards it.
                TerminadodeRecibirFotogramaBase = !ProcesadoFotogramaBase; 
                ProcesadoFotogramaBase = true;
                ParcheActual = new FramebyChunksPTW(chunk);
                return true;
            }
            else
            {
                return ParcheActual.AddChunk(chunk,out PerteneceaotroBuffer);
            }
        }        
    }

    internal void DisposeParcheActual()
    {
        // Clear empties the list object itself, which copies of this struct still reference.
        // Nulling it lets the next non-key chunk open a new patch.
        ParcheActual.chunks.Clear();
        ParcheActual.chunks = null;
    }
}
