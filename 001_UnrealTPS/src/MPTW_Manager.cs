/*
 * Static entry point that forwards encoder and decoder registration, outgoing datagram requests
 * and incoming chunks to one emitter and one receptor. It also creates encoder and decoder objects
 * from prefab items. Every static member goes through Instancia, which is null until this
 * component's Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[DefaultExecutionOrder(666)]
public class MPTW_Manager : MonoBehaviour
{   
    public static MPTW_Manager Instancia;
    public MPTW_Emisor EmisorVideo;
    public MPTW_Encode MPTWEncodeITEM;
    public Transform EncodersParent;

    public MPTW_Receptor ReceptorVideo;
    public MPTW_Decode MPTWDecodeITEM;
    public Transform DecordersTransforms;

    private void Awake()
    {
        Instancia = this;
    }
    public static MPTW_Decode CrearDecoder(RawImage ScreenImage)
    {
        // Activating the copy runs its OnEnable, which registers it with the receptor; Init then
        // sets its preview image.
        GameObject A = Instantiate(Instancia.MPTWDecodeITEM.gameObject, Instancia.DecordersTransforms);
        A.SetActive(true);
        MPTW_Decode B = A.GetComponent<MPTW_Decode>();
        B.Init(ScreenImage);
        return B;
    }
    public static MPTW_Encode CrearEncoder(FMETP.GameViewEncoder GameViewEncoder)
    {
        // Passing true also finds the component on inactive objects. Init runs before the copy is
        // activated, so the encoder is set up before its enable callbacks.
        GameObject A = Instantiate(Instancia.MPTWEncodeITEM.gameObject, Instancia.EncodersParent);
        MPTW_Encode B = A.GetComponentInChildren<MPTW_Encode>(true);
        B.Init(GameViewEncoder);        
        A.SetActive(true);
        return B;
    }
    public static List<byte[]> DameChunksParaManadar(int numerodeChunks)
    {
       // Returns null when no datagrams are queued.
       return Instancia.EmisorVideo.DameDatagramas(numerodeChunks);
    }
    public static void DelEncoder(MPTW_Encode encoder)
    {
        Instancia.EmisorVideo.DelEncoder(encoder);
    }
    internal static void ProcesarChunks(List<byte[]> chunks)
    {        
        Instancia.ReceptorVideo.ProcesarChunks(chunks);
    }
    internal static void ProcesarChunk(byte[] chunk)
    {
        Instancia.ReceptorVideo.ProcesarChunk(chunk);
    }

    public static void AddEncoder(MPTW_Encode encoder)
    {
        Instancia.EmisorVideo.AddEncoder(encoder);
    }

    public static void DelDecoder(MPTW_Decode Decoder)
    {
        Instancia.ReceptorVideo.DelDecoder(Decoder);
    }

    public static void AddDecoder(MPTW_Decode Decoder)
    {
        Instancia.ReceptorVideo.AddDecoder(Decoder);
    }
}
