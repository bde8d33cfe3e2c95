/*
 * Collects the datagrams that encoders produce into one first-in, first-out queue and hands them
 * out in batches. Encoders already in the static list are hooked in Awake; AddEncoder and
 * DelEncoder subscribe or unsubscribe an encoder and update the list.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
public class MPTW_Emisor : MonoBehaviour
{ 
    public Queue<byte[]> Datagramas = new Queue<byte[]>();    
    /// <summary>
    /// Static, so one list is shared by every emitter instance.
    /// </summary>
    public static List<MPTW_Encode> MPTW_Encoders= new List<MPTW_Encode>();

    private void Awake()
    {
        for (int i = 0, c = MPTW_Encoders.Count; i < c; i++)
        {
            MPTW_Encoders[i].ChunkListoEnviar += MPTW_Encode_ChunkListoEnviar;
        }
    }    

    public void AddEncoder(MPTW_Encode Encoder)
    {
        Encoder.ChunkListoEnviar += MPTW_Encode_ChunkListoEnviar;
        MPTW_Encoders.Add(Encoder);
    }
    public void DelEncoder(MPTW_Encode Encoder)
    {
        Encoder.ChunkListoEnviar -= MPTW_Encode_ChunkListoEnviar;
        MPTW_Encoders.Remove(Encoder);
    }

    private void MPTW_Encode_ChunkListoEnviar(List<byte[]> ChunkDatagramas, MPTW_Encode encoder)
    {
        for (int i = 0, c = ChunkDatagramas.Count; i < c; i++)
        {
            Datagramas.Enqueue(ChunkDatagramas[i]);
        }
        // The caller's list is emptied once its arrays are queued.
        ChunkDatagramas.Clear();
    }

    /// <summary>
    /// Returns up to numeroData of the oldest datagrams, or null when the queue is empty. Example:
    /// with five queued, a request for three returns three and leaves two.
    /// </summary>
    public List<byte[]> DameDatagramas(int numeroData)
    {           
        if (this.Datagramas.Count > 0)
        {
            List < byte[] >    a = new List<byte[]>() ;
            while (this.Datagramas.Count > 0 && numeroData > 0)
            {
                a.Add(this.Datagramas.Dequeue());
                numeroData--;
            }
            return a;
        }
        return null;
    }
}
