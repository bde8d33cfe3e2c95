using ProBuilder2.Common;
using UnityEngine;
using static helperPTW_SA;

public static class pb_IntArrayExtensions
{
    //Usar esta para guardarin en ficheros
    public static byte[] toBytesRecord(this pb_IntArray pb_IntArray)
    {
        return BytesHelper.MakeRecord(pb_IntArray.array);
    }
}
