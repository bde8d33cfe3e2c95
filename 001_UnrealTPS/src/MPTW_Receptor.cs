/*
 * Turns raw datagrams into MPTWChunk values and sends each one to the registered decoder whose
 * _meta_label matches the chunk's label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MPTW_Receptor : MonoBehaviour
{
    public List<MPTW_Decode> MPTW_Decoders = new List<MPTW_Decode>();
     public List<MPTWChunk> ChunksRecibidos = new List<MPTWChunk>();

    private void Awake()
    {
    }

    public void AddDecoder(MPTW_Decode Decoder)
    {
       MPTW_Decoders.Add(Decoder);
    }
    public void DelDecoder(MPTW_Decode Decoder)
    {
        MPTW_Decoders.Remove(Decoder);
    }

    internal void ProcesarChunks(List<byte[]> chunks)
    {       
        for (int i = 0,c= chunks.Count; i <c; i++)
        {
            ProcesarChunk(chunks[i]);            
        }
    }

    public void ProcesarChunk(byte[] chunk)
    {                
        // Each byte array is parsed into a chunk before routing.
        MPTWChunk procesado = new MPTWChunk(chunk);
        RepartirChunk(procesado);        
    }

    private void RepartirChunk(MPTWChunk chunk)
    {
        // Find returns the first match, so with duplicate labels only the earliest registered
        // decoder receives chunks. With no match, the chunk is logged as an error and dropped.
        MPTW_Decode ReceptorDestino = MPTW_Decoders.Find(q => q._meta_label == chunk._meta_label);
        if(ReceptorDestino!=null)
        {
            ReceptorDestino.AddChunk(chunk);
        }
        else
        {
            Debug.LogError("Chunk recibido y no encuetro el decode asociado!!!!");
        }        
    }
}
