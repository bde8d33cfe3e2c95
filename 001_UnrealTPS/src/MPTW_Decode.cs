/*
 * Decodes one labelled video stream from chunks. Chunks are grouped into a JPEG key frame and
 * later binary patches. Each patch is applied to the previous frame's bytes with a binary patch
 * utility on a background coroutine, and the result becomes the new base. Finished frame bytes are
 * decoded into ReceivedTexture2D, which is shown on PreviewRawImage and passed to
 * OnReceivedTexture. ReadyToGetFrame lets only one decode start at a time, so a frame that arrives
 * during a decode is dropped. The component registers with MPTW_Manager while enabled.
 */
using FMETP;
using PorralCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BsDiff;
public class MPTW_Decode : MonoBehaviour
{
    /// <summary>
    /// Matched against each chunk's label by the receptor to choose this decoder.
    /// </summary>
    public int _meta_label;
    public RawImage PreviewRawImage = null;
    /// <summary>
    /// Seconds to wait before each decode; zero skips the wait.
    /// </summary>
    private int DecoderDelay = 0;
    
    public UnityEventTexture OnReceivedTexture;
    public Texture2D ReceivedTexture2D;    
    [Tooltip("Mono return texture format R8, otherwise it's RGB24 by default")]
    public bool Mono = false;
    public bool FastMode;
    public bool AsyncMode;

    public TextMeshProUGUI SizeFotogramaClave;
    public TextMeshProUGUI SizeParche;
    public bool AplicandoParche;
    public FrameParcheadorPTW FrameParchearActual;
    private MemoryStream input;
    private MemoryStream output;

    /// <summary>
    /// Cleared while a decode coroutine runs; ProcesarImagenJPG ignores frames until it is set
    /// again.
    /// </summary>
    private bool ReadyToGetFrame = true;

    internal void Init(RawImage screenImage)
    {
        PreviewRawImage = screenImage;
    }

    public void AplicarParcheAlFotogramaAnterior()
    {
        AplicandoParche = true;
        // The frame state and the streams are handed to this patch's callback, since the chunk path
        // nulls or replaces FrameParchearActual, and another patch replaces input and output, before
        // the background patch finishes.
        FrameParcheadorPTW frame = FrameParchearActual;
        MemoryStream entrada = input = new MemoryStream(frame.FotogramaBase.Data, true);
        MemoryStream salida = output = new MemoryStream();
        try
        {
            // The patch bytes are read now, while the caller still holds them; in the same-buffer
            // case the caller disposes the patch right after this returns.
            var ParcheActual = frame.ParcheActual.Data;
            FramebyChunksPTW parche = frame.ParcheActual;
            // The success callback captures the frame, the patch and both streams, so it works on
            // this patch's state, not on whatever the fields hold later.
            BinaryPatchUtility bs = new BinaryPatchUtility(() => ParcheAplicadoOK(frame, parche, entrada, salida), ParcheAplicadoERROR);
            // The patch is applied on a background coroutine.
            this.StartCoroutineAsync(bs.Apply(input, () => new MemoryStream(ParcheActual, true), output));
        }
        catch (Exception e)
        {
            // If the patch cannot be started, the error is logged and the busy flag is cleared, so
            // no frame is shown for it.
            Debug.LogError(e.Message);
            AplicandoParche = false;
        }
    }

    private void ParcheAplicadoERROR(string texto)
    {
        // On failure only the busy flag is cleared, so the base stays as it was and the frame is
        // not shown.
        AplicandoParche = false;
    }

    private void ParcheAplicadoOK(FrameParcheadorPTW frame, FramebyChunksPTW parche, MemoryStream input, MemoryStream output)
    {
        AplicandoParche = false;
        
        try
        {
            if (SizeParche != null && SizeParche.IsActive())
            {
                SizeParche.text = "F:"+parche.FrameID.ToString()+" :: " + parche.Data.Length.ToStringSizeMemory() + " FP";
            }
            // The output becomes the new base only while the frame still holds a current patch.
            // Otherwise the existing base bytes are decoded unchanged.
            if (!frame.CargandoFrameBase)
            {
                frame.FotogramaBase.Data = output.ToArray();
            }
            ProcesarImagenJPG(frame.FotogramaBase.Data);                
    
            // Both streams are released only after the output has been copied into the base.
            output?.Dispose(); 
            input?.Dispose(); 
        }
        catch (Exception)
        {            
        }                
    }


    internal void AddChunk(MPTWChunk chunk)
    {
        bool PerteneceaotroBuffer = false;
        bool TerminadodeRecibirFotogramaBase = false;
        // With no frame in progress, only a key-frame chunk can start one; any other chunk is
        // dropped with a warning.
        if (FrameParchearActual==null)
        {
            if (chunk.SoyKeyFrame)
            {
                FrameParchearActual = new FrameParcheadorPTW();
                FrameParchearActual.AddChunk(chunk, out TerminadodeRecibirFotogramaBase, out PerteneceaotroBuffer);
            }
            else
            {
                Debug.LogWarning("Chunk deshechado!!!");
            }
        }
        else
        {
            // A false return means the chunk starts a frame other than the one being filled.
            if (!FrameParchearActual.AddChunk(chunk,out TerminadodeRecibirFotogramaBase, out PerteneceaotroBuffer))
            {
                //ya me viene un fotogrma nuevo
                if (TerminadodeRecibirFotogramaBase)
                {
                    // A key chunk of a new frame has closed the base. The base is decoded, the
                    // state is dropped and the chunk is fed again, so it opens a fresh frame
                    // through the null branch.
                    if (SizeFotogramaClave != null && SizeFotogramaClave.IsActive())
                    {
                        SizeFotogramaClave.text = "F:" + FrameParchearActual.FotogramaBase.FrameID.ToString() + " :: " + FrameParchearActual.FotogramaBase.Data.Length.ToStringSizeMemory() + " FC";
                    }

                    ProcesarImagenJPG(FrameParchearActual.FotogramaBase.Data);
                    FrameParchearActual = null;
                    AddChunk(chunk);
                }
                //termino de recibir el parche
                else if (PerteneceaotroBuffer)
                {
                    // The patch is finished and the next chunk is from another buffer. The patch
                    // is applied and the whole frame state is dropped. The chunk is fed again and
                    // is kept only if it is a key-frame chunk.
                    AplicarParcheAlFotogramaAnterior();
                    FrameParchearActual = null;
                    AddChunk(chunk);
                }
                else
                {
                    // The patch is finished within the same buffer. It is applied and disposed,
                    // and the chunk fed again opens the next patch on the same base. Example: key
                    // chunks of frame 1, then patches 2 and 3, apply 2 and then 3 on top of the
                    // patched base.
                    AplicarParcheAlFotogramaAnterior();
                    FrameParchearActual.DisposeParcheActual();
                    AddChunk(chunk); 
                }
            }
            else if(TerminadodeRecibirFotogramaBase)
            {
                //ahora tenemos el fotograma base y se debe procesar
                if (SizeFotogramaClave != null && SizeFotogramaClave.IsActive())
                {
                    SizeFotogramaClave.text = "F:" + FrameParchearActual.FotogramaBase.FrameID.ToString() + " :: " + FrameParchearActual.FotogramaBase.Data.Length.ToStringSizeMemory() + " FC";
                }

                // The first patch chunk proves the key frame is complete, so the base is decoded
                // before any patch is applied.
                ProcesarImagenJPG(FrameParchearActual.FotogramaBase.Data);
            }
        }
    }

    public void ProcesarImagenJPG(byte[] data)
    {       
        // Frames arriving while a decode runs are dropped, not queued.
        if(ReadyToGetFrame)
        StartCoroutine(ProcessImageData(data));       
    }


    TextureFormat GetTextureFormat()
    {
        // R8 is used only when Mono and FastMode are both set; every other combination yields
        // RGB24.
        if (Mono && FastMode)
        {
            return TextureFormat.R8;
        }else
        {
            return TextureFormat.RGB24;
        }
    }

    IEnumerator ProcessImageData(byte[] inputByteData)
    {
        if (DecoderDelay > 0)
            yield return new WaitForSeconds(DecoderDelay);

        ReadyToGetFrame = false;

        // The texture is reused between frames and rebuilt only when it is missing or its format
        // no longer matches, for example when Mono changes while FastMode is on.
        if (ReceivedTexture2D == null)
        {
            ReceivedTexture2D = new Texture2D(0, 0, GetTextureFormat(), false);
        }
        else
        {
            if (ReceivedTexture2D.format != GetTextureFormat())
            {
                Destroy(ReceivedTexture2D);
                ReceivedTexture2D = new Texture2D(0, 0, GetTextureFormat(), false);
            }
        }

        if (FastMode)
        {
           
            // Decoding moves to a worker thread only when Loom has a free thread; otherwise the
            // synchronous fast loader below is used.
            if (AsyncMode && (Loom.numThreads < Loom.maxThreads))
            {
                // Starts at one byte, so a failed worker decode, which leaves it unchanged, is
                // caught by the length check below.
                byte[] RawTextureData = new byte[1];
                int _width = 0;
                int _height = 0;
                byte[] inputData = new byte[inputByteData.Length];
                System.Buffer.BlockCopy(inputByteData, 0, inputData, 0, inputByteData.Length);
                bool AsyncDecoding = true;
                Loom.RunAsync(() =>
                {
                    try
                    {
                        inputByteData.FMJPGToRawTextureData(ref RawTextureData, ref _width, ref _height, Mono ? TextureFormat.R8 : TextureFormat.RGB24);
                    }
                    catch { }

                    AsyncDecoding = false;
                });

                while (AsyncDecoding) yield return null;

                // The frame is reached only after the worker clears AsyncDecoding. Output of eight
                // bytes or fewer is treated as a failed decode and the frame is skipped.
                if (RawTextureData.Length <= 8)
                {
                    ReadyToGetFrame = true;
                    yield break;
                }

                #region Modify Texture Resolution
                try
                {
                    // The texture is resized to the decoded size, filled with the raw pixels and
                    // uploaded with Apply.
                    ReceivedTexture2D.FMMatchResolution(ref ReceivedTexture2D, _width, _height);
                    ReceivedTexture2D.LoadRawTextureData(RawTextureData);
                    ReceivedTexture2D.Apply();

                }
                catch { Destroy(ReceivedTexture2D); GC.Collect(); ReadyToGetFrame = true; yield break; }
                #endregion
            }
            else
            {
                try
                {
                    ReceivedTexture2D.FMLoadJPG(ref ReceivedTexture2D, inputByteData);
                }
                catch { Destroy(ReceivedTexture2D); GC.Collect(); ReadyToGetFrame = true; yield break; }
            }
        }
        else
        {
            try
            {
                // Texture2D.LoadImage decodes PNG or JPG bytes and resizes the texture itself.
                ReceivedTexture2D.LoadImage(inputByteData);
            }
            catch { Destroy(ReceivedTexture2D); GC.Collect(); ReadyToGetFrame = true; yield break; }
        }

        // A decoded width of eight pixels or less is rejected as bad data.
        if (ReceivedTexture2D.width <= 8)
        {
            Debug.LogError("texture is smaller than 8 x 8, wrong data");
            ReadyToGetFrame = true;
            yield break;
        }

        if (PreviewRawImage != null)
        {
            PreviewRawImage.texture = ReceivedTexture2D;
        }
        // Listeners receive the same texture object each frame unless it had to be rebuilt, so
        // they see it updated in place.
        OnReceivedTexture.Invoke(ReceivedTexture2D);


        ReadyToGetFrame = true;
        yield return null;
    }

    private void OnDisable()
    {
        // Unregistering stops the receptor from routing this label's chunks here while disabled.
        MPTW_Manager.DelDecoder(this);
        // Stopping coroutines also ends any pending decode, so ReadyToGetFrame is reset here.
        StopAllCoroutines();
        ReadyToGetFrame = true;
    }
    private void OnEnable()
    {
        // Registering makes the receptor route chunks with this decoder's label here.
        MPTW_Manager.AddDecoder(this);
        StopAllCoroutines();
    }
}
