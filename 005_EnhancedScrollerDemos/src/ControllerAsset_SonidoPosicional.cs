/*
 * Plays a child AudioSource when a SonidoPosicionalPTW property is applied as the animation
 * percentage advances. AplicarTo decides whether to start, based on Activar, Disparar, Loop and
 * the trigger percentage of the last start or stop. On a start it copies the clip, volume, loop,
 * spatial blend and distances into the source. Update switches the source off after a non-looping
 * sound finishes. AplicarTo_old holds a different rule set for the same decision.
 */
using UnityEngine;

internal class ControllerAsset_SonidoPosicional : ControllerAssets
{
    public AudioSource AudioSource;

    /// <summary>
    /// Trigger percentage of the last start or stop. It is compared with the incoming
    /// PorcentajeDisparo to recognise a repeat of the same trigger.
    /// </summary>
    public float UltimoPorcentajeDisparo = 10;
    public override void Awake()
    {
        base.Awake();
        AudioSource = GetComponentInChildren<AudioSource>();
    }

    public override PathGameObject CreateDefaultPath(Asset Asset, bool DesdeAssetStore, bool AddtoPathObjetos, bool EsActionPath)
    {
        return null;
    }

    public override void UpdateLocalScale(Vector3 value)
    {
    }

    public override void UpdateFormulario(Propiedad_BasePTW InterpoladoValor)
    {
        base.UpdateFormulario(InterpoladoValor);
    }


    bool Disparado = false;
    bool Loop = false;
    public override void AplicarTo(PropiedadObjetoPTW PropiedadObjetoPTW)
    {
        if (helperPTW.ParandoAnimacion)
        {
            return;
        }

        if (PropiedadObjetoPTW.TipoPropiedadObjeto == TipoPropiedadObjeto.AudioSource)
        {
            SonidoPosicionalPTW Propiedad = (SonidoPosicionalPTW)PropiedadObjetoPTW;
            AudioSource Fuente = AudioSource;
            // Both Activar and Disparar must be set to start a sound.
            bool Active = Propiedad.Activar && Propiedad.Disparar;
            if (Active)
            {
                // Skips a looping sound that is already playing. It also skips a sound that is
                // playing from the same trigger, and a finished one-shot whose trigger the
                // timeline has passed. For example, with trigger 40, last 40, Porcentaje 55 and
                // the source idle, the call returns.
                if (Fuente.isPlaying && Propiedad.Loop)
                {
                    return;
                }
                else if (Fuente.isPlaying && UltimoPorcentajeDisparo == Propiedad.PorcentajeDisparo)
                {
                    return;
                }
                else if (!Fuente.isPlaying && !Propiedad.Loop && UltimoPorcentajeDisparo == Propiedad.PorcentajeDisparo && helperPTW.Porcentaje > Propiedad.PorcentajeDisparo)
                {
                    return;
                }

                Fuente.clip = Propiedad.AudioClipPTW.Clip;
                Fuente.gameObject.SetActive(true);

                // Volume, loop, blend and distances are set after Play and take effect on the
                // running source.
                Fuente.Play();
                Fuente.volume = Propiedad.Volumen;
                Fuente.loop = Propiedad.Loop;
                Fuente.spatialBlend = Propiedad.SpacialBlend;
                Fuente.minDistance = Propiedad.DistanciaMin;
                Fuente.maxDistance = Propiedad.DistanciaMax;
                UltimoPorcentajeDisparo = Propiedad.PorcentajeDisparo;
                Disparado = true;
                Loop = Propiedad.Loop;
            }
            else if (!Propiedad.Activar)
            {
                Disparado = false;
                Loop = false;
                Fuente.Stop();
                Fuente.gameObject.SetActive(false);
                UltimoPorcentajeDisparo = Propiedad.PorcentajeDisparo;
            }
        }
    }

    public void Update()
    {
        // A non-looping sound that has finished is stopped and its object deactivated, and
        // Disparado is cleared.
        if (Disparado && Loop == false && AudioSource.isPlaying == false)
        {
            AudioSource.Stop();
            AudioSource.gameObject.SetActive(false);
            Disparado = false;
        }
    }

    public void AplicarTo_old(PropiedadObjetoPTW PropiedadObjetoPTW)
    {
        if (PropiedadObjetoPTW.TipoPropiedadObjeto == TipoPropiedadObjeto.AudioSource)
        {
            SonidoPosicionalPTW Propiedad = (SonidoPosicionalPTW)PropiedadObjetoPTW;
            AudioSource Fuente = AudioSource;
            if (Propiedad.Activar == true)
            {                
                // For a one-shot whose trigger is unchanged or still ahead of the timeline, the
                // source is only hidden once it has finished; it is never started here.
                if ((UltimoPorcentajeDisparo == Propiedad.PorcentajeDisparo || Propiedad.PorcentajeDisparo > helperPTW.Porcentaje) && Propiedad.Loop == false)
                {
                    if (Fuente.isPlaying == false)
                    {
                        Fuente.Stop();
                        Fuente.gameObject.SetActive(false);
                        if (Propiedad.PorcentajeDisparo > helperPTW.Porcentaje)
                        {
                            UltimoPorcentajeDisparo = 10; //A modo de Truco rapido por que si el porcentaje de disparo es mayor a el porcentaje que se esta ejecutando significa una renderizacion hacia atras y el sonidopr eso mismo tiene que ser reseteado para que vuelva a ser disparado
                        }
                    }
                    return;
                }
                if (Fuente.isPlaying == true && Propiedad.Loop == true)
                {
                    return;
                }
                Fuente.gameObject.SetActive(true);
                Fuente.Play();
                Fuente.volume = Propiedad.Volumen;
                Fuente.loop = Propiedad.Loop;
                Fuente.minDistance = Propiedad.DistanciaMin;
                Fuente.maxDistance = Propiedad.DistanciaMax;
                UltimoPorcentajeDisparo = Propiedad.PorcentajeDisparo;
            }
            else
            {
                Fuente.Stop();
                Fuente.gameObject.SetActive(false);
                // Deactivating resets the last trigger to 10.
                UltimoPorcentajeDisparo = 10;
            }
        }
    }
}
