/*
 * Turns JPEG-encoded frames from a GameViewEncoder into network datagrams: a whole keyframe
 * followed by binary patches against earlier frames. With AsStream set, each frame is handled as
 * it arrives. Every FramesTotales-th frame goes out whole and the rest are diffed against the
 * previous frame. Otherwise MPTWFrames collects frames into fixed-size buffers, which are queued
 * and worked through one at a time: the base frame first, then one patch per consecutive pair.
 * Patch creation runs as a coroutine and resumes the chain through TerminadoParche or
 * ErrorCreandoParche, and every finished datagram list leaves through ChunkListoEnviar.
 */
using System.Collections;
using System.Collections.Generic;
using SolvotoCore;
using UnityEngine;
using BsDiff;
using Debug = UnityEngine.Debug;
using FMETP;

//Scriptable para codificar y mandar grabaciones del GameViewEncoder.cs
//pasarle los datos de CodificarJPG del GameViewEncoder
//recibe los bytes de la aplicación maestra y crea paquetes para mandar 

public class MPTW_Encode : MonoBehaviour
{
    public delegate void MPTWChuncksDelegate(List<byte[]> ChuncksDatagramas, MPTW_Encode encoder);
    /// <summary>
    /// Raised with a list of datagrams built by MPTWChuncks.CrearChuncks, holding either a keyframe
    /// or a patch.
    /// </summary>
    public event MPTWChuncksDelegate ChunkListoEnviar;

    public GameViewEncoder GameViewEncoder;

    //trama que toca
    public byte RawImageID;
    public int BufferID;
    public int FrameID;

    /// <summary>
    /// Patch builder created on first use; its constructor receives the completion and error
    /// handlers that continue the pipeline.
    /// </summary>
    BsDiff.ParchearBytes TMP;
    int FramesProcesados;
    /// <summary>
    /// Last frame seen in stream mode; the next patch is made from it to the new frame.
    /// </summary>
    byte[] FotogramaAnterior;
    int FotogramasIguales;
    public bool AsStream = true;
    public int ChunkSize = 1024;
    public int BufferesMaximosParaProcesar = 5;
    public int FramesTotales = 1;


    public bool CreandoParche;
    public MPTW_Decode MPTW_DecodePruebas;
    public Queue<BufferFotogramasPreproceso> BufferesaProcesar = new Queue<BufferFotogramasPreproceso>();
    public BufferFotogramasPreproceso BufferFotogramaActivo;
    MPTWFrames MPTWFrames;
    bool ProcesandoBuffer;

    public void Init(GameViewEncoder GameViewEncoder)
    {
        // The current FramesTotales, RawImageID and ChunkSize are copied here, so changing those
        // fields later has no effect on buffered mode until Init runs again.
        MPTWFrames = new MPTWFrames(FramesTotales, RawImageID, ChunkSize);
        MPTWFrames.ProcesarBuffer += MPTWFrames_ProcesarBuffer;
        this.GameViewEncoder = GameViewEncoder;
        // Removing before adding keeps a single subscription when both Init and OnEnable run.
        GameViewEncoder.FotoGramaCodificadoenJPG.RemoveListener(FotogramaCodificadoenJPG_MSG);
        GameViewEncoder.FotoGramaCodificadoenJPG.AddListener(FotogramaCodificadoenJPG_MSG);
    }

    void OnDisable()
    {
        MPTW_Manager.DelEncoder(this);
        GameViewEncoder.FotoGramaCodificadoenJPG.RemoveListener(FotogramaCodificadoenJPG_MSG);
        GameViewEncoder.enabled = false;
        ProcesandoBuffer = false;
        CreandoParche = false;
        StopAllCoroutines();
    }

    void OnEnable()
    {
        MPTW_Manager.AddEncoder(this);
        GameViewEncoder.enabled = true;
        GameViewEncoder.FotoGramaCodificadoenJPG.RemoveListener(FotogramaCodificadoenJPG_MSG);
        GameViewEncoder.FotoGramaCodificadoenJPG.AddListener(FotogramaCodificadoenJPG_MSG);
        ProcesandoBuffer = false;
        StopAllCoroutines();
    }

    void MPTWFrames_ProcesarBuffer(BufferFotogramasPreproceso Frames)
    {
        // Buffers wait in arrival order. Processing starts here only when no buffer is being
        // worked on; otherwise the running chain picks this one up when it returns to
        // ComenzaraProcesarBufferFotograma.
        BufferesaProcesar.Enqueue(Frames);
        if (!ProcesandoBuffer)
            ProcesarBuffer();
    }

    public void ResetBuffer_MSG(bool MonitorCambiado)
    {
        FrameID = 0;
    }

    public void FotogramaCodificadoenJPG_MSG(byte[] data)
    {
        // While a patch is being built, each incoming frame is dropped and FotogramaAnterior stays
        // at the frame the patch started from.
        if (CreandoParche)
            return;

        if (TMP == null)
            TMP = new BsDiff.ParchearBytes(TerminadoParche, ErrorCreandoParche);

        if (!AsStream)
        {
            MPTWFrames.AddData(data);
        }
        else
        {
            // Example with FramesTotales 5: FrameID 0, 5 and 10 are sent whole and the rest as
            // patches. With the default of 1, every frame is a keyframe.
            if (FrameID % FramesTotales == 0)
            {
                // Takes the shared static counter's current value and then advances it; the
                // patches that follow reuse this BufferID.
                BufferID = BufferFotogramasPreproceso.BufferID++;
                List<byte[]> Chuncks = MPTWChuncks.CrearChuncks(RawImageID, BufferID, FrameID, true, ChunkSize, data);
                ChunkListoEnviar?.Invoke(Chuncks, this);
                FrameID++;
            }
            else
            {
                // This compares array references, so any newly allocated array counts as a changed
                // frame.
                if (FotogramaAnterior != data)
                {
                    CrearParcheFromStream(FotogramaAnterior, data);
                    FrameID++;
                }
                else
                {
                    FotogramasIguales++;
                }
            }
            FotogramaAnterior = data;
        }
    }

    //actualiza el frames buffer
    //procesar buffer
    //actualiza los chunks
    //los envia
    public void ProcesarBuffer()
    {
        ProcesandoBuffer = true;
        if (TMP == null)
            TMP = new BsDiff.ParchearBytes(TerminadoParche, ErrorCreandoParche);

        ComenzaraProcesarBufferFotograma();
    }

    public void ComenzaraProcesarBufferFotograma()
    {
        if (BufferesaProcesar.Count > 0)
        {
            BufferFotogramaActivo = BufferesaProcesar.Dequeue();
            // Keyframe first: FotogramaActualIndex is still 0, so CrearChunks stores and sends the
            // base frame's raw JPEG unchanged.
            CrearChunks(true, BufferFotogramaActivo.FotogramaBase.RawData);
            CrearParcheFotogramaFromBuffer();
        }
        else
            ProcesandoBuffer = false;
    }

    public void CrearParcheFromStream(byte[] FotogramaAnterior, byte[] NuevoFotograma)
    {
        if (!CreandoParche)
        {
            CreandoParche = true;
            this.StartCoroutineAsync(TMP.Create(FotogramaAnterior, NuevoFotograma));
        }
    }

    //crea un parche
    //pasa a procesar ese parche, y recibe un fotograma final que lo devuelve por callback o evento
    //pasar el callback a crear el chunk y enviarlo
    public void CrearParcheFotogramaFromBuffer()
    {
        // Each pass patches the current frame against the next one. MoveNext advances the index
        // before the coroutine starts, so TerminadoParche attaches the patch to the destination
        // frame.
        if (!BufferFotogramaActivo.Eof)
        {
            byte[] Origen = BufferFotogramaActivo.FotogramaActual.RawData;
            byte[] Destino = BufferFotogramaActivo.MoveNext.RawData;
            // A null destination appears once MoveNext passes the end and returns a default frame;
            // the recursive call then sees Eof and moves on to the next queued buffer.
            if (Destino != null)
            {
                this.StartCoroutineAsync(TMP.Create(Origen, Destino));
            }
            else
                CrearParcheFotogramaFromBuffer();
        }
        else
            ComenzaraProcesarBufferFotograma();
    }

    public void CrearChunks(bool ProcesarFotogramaBase, byte[] rawdataProcesado)
    {
        bool Creado;
        MPTWFrame Fotograma;
        // The literal false selects the frame at FotogramaActualIndex, which is the base frame
        // only at the start of a buffer.
        MPTWChuncks Chunks = BufferFotogramaActivo.SetRawDataProcesado(rawdataProcesado, false, out Creado, out Fotograma);
        if (Creado)
        {
            ChunkListoEnviar?.Invoke(Chunks.Datagramas, this);
        }
        else Debug.LogError("Error Crendo Chunk!!!");
    }

    private void TerminadoParche(byte[] data)
    {
        CreandoParche = false;


        if (!AsStream)
        {
            // A null result sends nothing for that frame but still advances to the next pair.
            if (data != null)
            {
                CrearChunks(false, data);
            }
            CrearParcheFotogramaFromBuffer();
        }
        else
        {
            // Stream patches reuse the keyframe's BufferID and the FrameID value current at the
            // moment the patch finishes.
            List<byte[]> Chunks = MPTWChuncks.CrearChuncks(RawImageID, BufferID, FrameID, false, ChunkSize, data);
            ChunkListoEnviar?.Invoke(Chunks, this);
        }
    }

    /// <summary>
    /// On failure the busy flag is cleared and a buffer being processed moves on to its next frame.
    /// </summary>
    void ErrorCreandoParche(string texto)
    {
        CreandoParche = false;
        if (!AsStream)
            CrearParcheFotogramaFromBuffer();
    }
}
