/*
 * Buckets weapon clips by TipoAnimacionAnim3D. AddArma finds or creates the bucket for a clip's
 * type and adds the clip through AddIfnoExist. DameAnimacionesArma returns a bucket's clip list by
 * index, in the order in which the types were first added.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Linq;
public class AnimacionesArma
{
    public TipoAnimacionAnim3D TipoAnimacionAnim3D;
    public List<AnimationClipPTW> Animaciones = new List<AnimationClipPTW>();
    public AnimacionesArma(TipoAnimacionAnim3D Tipo)
    {
        TipoAnimacionAnim3D = Tipo;
    }
}
public class AnimacionesArmas
{
    public void AddArma(AnimationClipPTW AnimationClipPTW)
    {
        AnimacionesArma Arma = Armas.Find(e => e.TipoAnimacionAnim3D == AnimationClipPTW.TipoAnimacionAnim3D);
        if (Arma == null)
        {
            Arma = new AnimacionesArma(AnimationClipPTW.TipoAnimacionAnim3D);
            Armas.Add(Arma);
        }
        Arma.Animaciones.AddIfnoExist(AnimationClipPTW);
    }
    public List<AnimationClipPTW> DameAnimacionesArma(int ArmaSeleccionada)
    {
        // An index at or past the count returns null; a negative index reaches the list indexer
        // and throws.
        if (ArmaSeleccionada < Armas.Count)
        {
            return Armas[ArmaSeleccionada].Animaciones;

        }
        else
        {
            return null;
        }
    }
    List<AnimacionesArma> Armas = new List<AnimacionesArma>();
}
