/*
 * Returns false for a fixed set of twelve TipodeMayaMeshMaker values, including audio, video,
 * city, water, light, folder and player, and true for every other value. The parameter lacks this,
 * so the method is called as a plain static method.
 */
using UnityEngine;

public static class TipodeMayaMeshMakerExtensions
{
    public static bool TipoMayaSinMeshRenderer(TipodeMayaMeshMaker TipoMaya)
    {
        return (TipoMaya != TipodeMayaMeshMaker.AudioSource && TipoMaya != TipodeMayaMeshMaker.SoundElement &&
            TipoMaya != TipodeMayaMeshMaker.VideoPlayer && TipoMaya != TipodeMayaMeshMaker.VideoPlayer360 &&
            TipoMaya != TipodeMayaMeshMaker.City && TipoMaya != TipodeMayaMeshMaker.Water &&
            TipoMaya != TipodeMayaMeshMaker.AguaHQ && TipoMaya != TipodeMayaMeshMaker.OlasHQ &&
            TipoMaya != TipodeMayaMeshMaker.DisolverUnico && TipoMaya != TipodeMayaMeshMaker.Luz &&
            TipoMaya != TipodeMayaMeshMaker.Carpeta && TipoMaya != TipodeMayaMeshMaker.Player);
    }
}
