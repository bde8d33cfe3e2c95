/*
 * Keeps a Unity AudioSource in step with an AudioSourcePropiedad and saves that property to and
 * from XML. Assigning PropiedadActiva swaps the clip, starts playback if audio is enabled, and
 * hands the property to ToController. Play seeks to the start of Range, which is stored as
 * fractions of the clip length, and registers a periodic ComprobarAudio check through
 * PorralCore.TimingPTW. That check restarts or stops the sound once the play time passes the end
 * of Range. While the 3D gizmo is visible, LateUpdate draws the min and max hearing distances.
 */
using System;
using System.Text;
using UnityEngine;

public class AudioSource_ControllerAsset : ControllerAssets
{
    public AudioSource AudioSource;
    public PorralCore.TimingPTW.PorralCoroutineHandle PorralCoroutineHandle;

    /// <summary>
    /// Hides the base property. The getter creates a property with a null argument when none exists
    /// and stores it through the setter. The setter applies a value only when it differs from the
    /// current one (by Equals), when there is none, or when scene loading or a forced apply is
    /// flagged. It then clears both flags and isDirty, so an equal value assigned later is skipped.
    /// </summary>
    new public AudioSourcePropiedad PropiedadActiva
    {
        get
        {
            if (base.PropiedadActiva == null)
            {
                AudioSourcePropiedad AudioSourcePropiedad = new AudioSourcePropiedad(null);
                PropiedadActiva = AudioSourcePropiedad;
            }
            return (AudioSourcePropiedad)base.PropiedadActiva;
        }
        set
        {
            if (FinalizandoCargadeEscena || ObligarAplicarPropiedad || base.PropiedadActiva == null || !base.PropiedadActiva.Equals(value))
            {
                base.PropiedadActiva = value;
                RefreshPropiedadActiva();
                FinalizandoCargadeEscena = false;
                base.PropiedadActiva.isDirty = false;
                ObligarAplicarPropiedad = false;
            }
        }
    }
    /// <summary>
    /// Turns a 0..1 fraction into seconds of the current clip. For example, a 120 s clip with 0.25
    /// gives 30 s. With no clip it gives 0.
    /// </summary>
    public float InicioFinalAudio(float IniciooFinal)
    {
        if (AudioSource.clip != null)
            return AudioSource.clip.length * IniciooFinal;
        return 0;
    }
    /// <summary>
    /// Only moves the playhead forward. With time at 10 s, valueMin 0.25 and a 120 s clip, time
    /// becomes 30 s. A playhead already past the new start stays where it is.
    /// </summary>
    internal void SetInicioCancion(float valueMin)
    {
        if (AudioSource.time < InicioFinalAudio(valueMin))
        {
            AudioSource.time = InicioFinalAudio(valueMin);
        }
    }

    public override void PostClonado()
    {
        CrearCanvasGizmoController(Asset, Gizmos2DType.Sonido);
    }

    private void RefreshPropiedadActiva()
    {
        AudioSourcePropiedad AS = (AudioSourcePropiedad)base.PropiedadActiva;

        // The clip is reassigned only when it differs from the property's clip.
        if (AudioSource.clip != AS.Clip)
            AudioSource.clip = AS.Clip;

        // Playback starts only when audio is enabled and the source is idle, so a sound that is
        // already playing is not restarted.
        if (AS.AudioData.AudioEnabled && !AudioSource.isPlaying)
        {
            Play();
        }

        AS.ToController(this);
    }

    public void Play()
    {
        AudioSourcePropiedad A = (AudioSourcePropiedad)base.PropiedadActiva;
        AudioSource.time = InicioFinalAudio(A.Range.x);
        AudioSource.Play();
        // The previous periodic handle is killed before a new one is registered, so repeated Play
        // calls do not stack checks.
        PorralCore.TimingPTW.KillCoroutines(PorralCoroutineHandle);
        PorralCoroutineHandle = PorralCore.TimingPTW.CallPeriodically(100000, 0.5f, ComprobarAudio);

    }
    public void Stop()
    {
        AudioSource.Stop();
        PorralCore.TimingPTW.KillCoroutines(PorralCoroutineHandle);
    }

    /// <summary>
    /// Runs periodically while playing. Reaching the Range end either loops by calling Play (which
    /// seeks back to Range.x) or stops the sound. The second block restarts a looping, enabled
    /// sound that has stopped on its own, for example when the clip ended before Range.y. Any
    /// exception ends that tick silently.
    /// </summary>
    void ComprobarAudio()
    {
        try
        {
            AudioSourcePropiedad A = (AudioSourcePropiedad)base.PropiedadActiva;
            if (AudioSource.isPlaying)
            {
                if (AudioSource.time >= InicioFinalAudio(A.Range.y))
                {
                    if (A.Loop)
                    {
                        Play();
                    }
                    else
                    {
                        Stop();
                    }
                }
            }


            if (A.AudioData.AudioEnabled && !AudioSource.isPlaying)
            {
                if (A.Loop)
                {
                    Play();
                }
            }
        }
        catch (Exception)
        {

        }
    }

    void LateUpdate()
    {
        // Set on every frame, so the asset always reports that it has a 3D gizmo.
        Asset.TieneGizmo3D = true;

        if (Asset.VisibleGizmo3D)
        {
            AudioData AD = PropiedadActiva.AudioData;
            if (PropiedadActiva.AudioData.Is3D)
            {
                Vector3 posicion = (Objeto.transform.position);

                // Fill alpha scales with volume: Volumen 0.6 gives alpha 0.3. The wire outlines
                // stay fully opaque.
                IMDraw.Sphere3D(posicion, AD.MinDistance, new Color(1, 0, 0, 0.5f * AD.Volumen), 0);
                IMDraw.WireSphere3D(posicion, AD.MinDistance, new Color(1, 0, 0, 1), 0);

                IMDraw.Sphere3D(posicion, AD.MaxDistance, new Color(1, 1, 0, 0.5f * AD.Volumen), 0);
                IMDraw.WireSphere3D(posicion, AD.MaxDistance, new Color(1, 1, 0, 1), 0);
            }
        }
    }


    #region Metodos Internos----------------------------------------------------------------------------
    internal void Init(GameObject objeto)
    {
        Objeto = objeto;
        Inicializado = true;
        // Adds a new AudioSource each time Init is called. Doppler is disabled and rolloff is
        // linear.
        AudioSource = objeto.AddComponent<AudioSource>();

        AudioSource.dopplerLevel = 0;
        AudioSource.rolloffMode = AudioRolloffMode.Linear;
    }


    internal void FromAsset(PropiedadObjetoPTW SonidoPropiedad_Prop)
    {
        ((AudioSourcePropiedad)SonidoPropiedad_Prop).FromController(this);
    }


    public override void FinCargaEscena()
    {
        base.FinCargaEscena();
        // Reapplies the active property. While FinalizandoCargadeEscena is set, the setter applies
        // the property even if it is equal to the current one.
        AplicarTo(PropiedadActiva);
        FinalizandoCargadeEscena = false;
    }

    internal void ToAsset(AudioSourcePropiedad Propiedad)
    {
        PropiedadActiva = Propiedad;
    }


    internal AudioSourcePropiedad FromAsset()
    {
        if (PropiedadActiva == null) PropiedadActiva = new AudioSourcePropiedad(null);
        FromAsset(PropiedadActiva);
        return PropiedadActiva;
    }


    public override System.Text.StringBuilder ToXML_Especifico()
    {
        PTW_XML xml = new PTW_XML();

        if (PropiedadActiva != null)
        {
            xml.CrearNodo("PropActiva", PropiedadActiva.ToXML(), true);
            return xml.CrearNodoFinal("SonidoPosicional_Esp", xml.XML);
        }
        return xml.CrearNodoFinal("SonidoPosicional_Esp");
    }


    public override void FromXML_Especifico(StringBuilder xml)
    {
        base.FromXML_Especifico(xml);

        PTW_XML xml_ = new PTW_XML(xml);
        // "0" is the default returned when a node is missing, so it marks an absent section.
        string subXML = xml_.Nodo("SonidoPosicional_Esp", "", "0", true, false, false);
        if (subXML != "0")
        {
            subXML = new PTW_XML(subXML).Nodo("PropActiva", "", "0", true, false, false);
            if (subXML != "0")
            {
                // Loads into the existing property instance, then passes it back through the
                // setter via ToAsset.
                PropiedadActiva.FromXML(new StringBuilder(subXML));
                PropiedadActiva.isDirty = true;
                ToAsset(PropiedadActiva);
            }
        }
    }

    /// <summary>
    /// Sets the force flag and then reapplies the current PropiedadActiva through the one-argument
    /// overload. The setter therefore skips its equality check.
    /// </summary>
    public override void AplicarTo(PropiedadObjetoPTW propiedad, bool Obligar)
    {
        ObligarAplicarPropiedad = Obligar;
        AplicarTo(PropiedadActiva);
    }


    public override void AplicarTo(PropiedadObjetoPTW propiedad)
    {
        base.AplicarTo(propiedad);
        // The cast throws if the property is not an AudioSourcePropiedad.
        PropiedadActiva = (AudioSourcePropiedad)propiedad;

    }

    #endregion
}
