/*
 * Holds the settings and running state of the crossfade between a track and the track after it,
 * and computes both volumes. Enabled, Type and the two fractions of track length are settings.
 * Each call to UpdateTransitionOUT passes the current playback time; once that time reaches the
 * start of the out-fade, it sets TransitionOUT_Run and fills VolumenTrackOUT and VolumenTrackIN
 * according to Type. ToXML, FromXML and Clone carry these values between instances.
 */
using UnityEngine;

[System.Serializable]
public class SoundTransitionPTW
{
    public bool Enabled = true;
    public SoundTransitionPTW_Type Type = SoundTransitionPTW_Type.x;
    public float PorcentajeOut = 0.5f;
    public float PorcentajeIn = 0.5f;

    /// <summary>
    /// The constructor runs after the field initialisers and overrides them, so a new instance
    /// starts as type x with both fades at 5% instead of 50%.
    /// </summary>
    public SoundTransitionPTW()
    {
        Type = SoundTransitionPTW_Type.x;
        PorcentajeOut = 0.05f;
        PorcentajeIn = 0.05f;
    }

    /// <summary>
    /// SiguienteTipo cycles only through the values 0 to 3; none is reached only by setting Type
    /// directly or by loading it.
    /// </summary>
    public enum SoundTransitionPTW_Type
    {
        none = -1,
        v = 0,
        x = 1,
        vx = 2,
        xv = 3,
    }

    public bool TransitionOUT_Run = false;
    public float VolumenTrackOUT = 0;
    public float VolumenTrackIN = 0;

    /// <summary>
    /// Type is written as its integer value. Enabled is not written.
    /// </summary>
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        XML.CrearNodo("Type", ((int)Type).ToString(), true);
        XML.CrearNodo("PorcentajeOut", PorcentajeOut.ToString(), true);
        XML.CrearNodo("PorcentajeIn", PorcentajeIn.ToString(), true);
        XML.CrearNodo("TransitionOUT_Run", TransitionOUT_Run.ToString(), true);
        XML.CrearNodo("VolumenTrackOUT", VolumenTrackOUT.ToString(), true);
        XML.CrearNodo("VolumenTrackIN", VolumenTrackIN.ToString(), true);

        return XML.CrearNodoFinal("SoundTransitionPTW", XML.XML);
    }

    /// <summary>
    /// The tag names match those that ToXML writes. Enabled is not read, so it keeps its current
    /// value after a load.
    /// </summary>
    public void FromXML(System.Text.StringBuilder XML1)
    {
        PTW_XML XML = new PTW_XML(XML1);

        Type = (SoundTransitionPTW_Type)XML.Nodo("Type", "", "0", true).ToINT();
        PorcentajeOut = XML.Nodo("PorcentajeOut", "", "0", true).ToFloat();
        PorcentajeIn = XML.Nodo("PorcentajeIn", "", "0", true).ToFloat();
        TransitionOUT_Run = XML.Nodo("TransitionOUT_Run", "", "0", true).toBool();
        VolumenTrackOUT = XML.Nodo("VolumenTrackOUT", "", "0", true).ToFloat();
        VolumenTrackIN = XML.Nodo("VolumenTrackIN", "", "0", true).ToFloat();
    }

    /// <summary>
    /// The new instance's constructor defaults are overwritten, because every one of the seven
    /// public fields, Enabled included, is copied.
    /// </summary>
    public SoundTransitionPTW Clone()
    {
        var clon = new SoundTransitionPTW();
        clon.Enabled = Enabled;
        clon.Type = Type;
        clon.PorcentajeOut = PorcentajeOut;
        clon.PorcentajeIn = PorcentajeIn;
        clon.TransitionOUT_Run = TransitionOUT_Run;
        clon.VolumenTrackOUT = VolumenTrackOUT;
        clon.VolumenTrackIN = VolumenTrackIN;
        return clon;
    }

    public float InicioTransitionOUT(TrackPTW TrackPTW)
    {
        // The out-fade starts when only the PorcentajeOut share of Segundos is left. For example,
        // inicio 10, Segundos 60 and 0.05 give 10 + (60 − 3) = 67.
        return TrackPTW.inicio + (TrackPTW.Segundos - ((TrackPTW.Segundos) * PorcentajeOut));
    }

    public float FinalTransicionIN(TrackPTW TrackPTW)
    {
        return TrackPTW.inicio + (TrackPTW.Cancion.length * PorcentajeIn);
    }

    /// <summary>
    /// Returns whether a fade is running at time tiempo. Before InicioTransitionOUT, and for type
    /// none, it clears the flag and sets both volumes to −1.
    /// </summary>
    internal bool UpdateTransitionOUT(float tiempo, TrackPTW trackPTW)
    {

        if (tiempo >= InicioTransitionOUT(trackPTW))
        {
            TransitionOUT_Run = true;
            switch (Type)
            {
                case SoundTransitionPTW_Type.none:
                    TransitionOUT_Run = false;
                    VolumenTrackOUT = -1;
                    VolumenTrackIN = -1;
                    break;
                case SoundTransitionPTW_Type.v:
                    VolumenTrackOUT = VolumenTrackOUT_V(tiempo, trackPTW);
                    VolumenTrackIN = VolumenTrackIN_V(trackPTW);
                    break;
                // Type x: the out volume falls linearly over the out and in spans together, and
                // the in volume is 1 minus the out volume.
                case SoundTransitionPTW_Type.x:
                    VolumenTrackOUT = VolumenTrackOUT_X(tiempo, trackPTW);
                    VolumenTrackIN = 1 - VolumenTrackOUT;
                    break;
                // Type vx: the out volume falls over the out span alone, so it falls faster, while
                // the in volume follows the complement of the slower x ramp.
                case SoundTransitionPTW_Type.vx:
                    VolumenTrackOUT = VolumenTrackOUT_V(tiempo, trackPTW);
                    var VolumenTrackIN_x = VolumenTrackOUT_X(tiempo, trackPTW);
                    VolumenTrackIN = (1 - VolumenTrackIN_x);
                    break;
                // Type xv: the in volume ramps on the next track's own clock, while the out volume
                // uses the long x ramp.
                case SoundTransitionPTW_Type.xv:
                    VolumenTrackIN = VolumenTrackIN_V(trackPTW);
                    VolumenTrackOUT = VolumenTrackOUT_X(tiempo, trackPTW);
                    break;
                default:
                    break;
            }
        }
        else
        {
            TransitionOUT_Run = false;
            VolumenTrackOUT = -1;
            VolumenTrackIN = -1;
        }
        return TransitionOUT_Run;

    }

    /// <summary>
    /// Example: Segundos 60 with PorcentajeOut 0.05 gives a 3 s span, and a 40 s next track with
    /// PorcentajeIn 0.05 gives 2 s, so the total is 5 s. At 2.5 s past TiempoinicioOUT, a
    /// VolumenTrack of 1 becomes 0.5. Without a next track, only the out span is used.
    /// </summary>
    private float VolumenTrackOUT_X(float tiempo, TrackPTW trackPTW)
    {
        float tiempoOUT = trackPTW.Segundos * PorcentajeOut;
        float tiempoIN = 0;
        TrackPTW SiguienteTrack = trackPTW.SiguienteTrack;
        if (SiguienteTrack != null)
        {
            tiempoIN = SiguienteTrack.Segundos * PorcentajeIn;
        }
        var TotalSegundos = tiempoIN + tiempoOUT;

        var tiempoActualOUT = (tiempo - trackPTW.TiempoinicioOUT()) / TotalSegundos;

        return trackPTW.VolumenTrack - (trackPTW.VolumenTrack * tiempoActualOUT);
    }
    private float VolumenTrackOUT_V(float tiempo, TrackPTW trackPTW)
    {
        float tiempoOUT = trackPTW.Segundos * PorcentajeOut;
        // The same linear ramp as the X form, but it is divided only by the out span. At 1.5 s
        // into a 3 s span, volume 1 becomes 0.5.
        var tiempoActualOUT = (tiempo - trackPTW.TiempoinicioOUT()) / tiempoOUT;
        return trackPTW.VolumenTrack - (trackPTW.VolumenTrack * tiempoActualOUT);
    }
    private float VolumenTrackIN_V(TrackPTW trackPTW)
    {
        float tiempoIN = 0;
        TrackPTW SiguienteTrack = trackPTW.SiguienteTrack;
        if (SiguienteTrack != null)
        {
            tiempoIN = SiguienteTrack.Segundos * PorcentajeIn;
            // The elapsed time is read from the next track's AudioSource, so that track's
            // controller must already be linked to it. Without a next track, the result is 0.
            var tiempoActualIN = (SiguienteTrack.WaveSoundTrackPTWController.AudioSource.time - trackPTW.TiempoinicioIN(SiguienteTrack)) / tiempoIN;

            return SiguienteTrack.VolumenTrack * tiempoActualIN;
        }
        return 0;
    }


    internal void SiguienteTipo()
    {
        // Adds 1 and wraps modulo 4: v→x→vx→xv→v. From none (−1), the result is 0, which is v.
        Type = (SoundTransitionPTW_Type)(((int)(Type + 1) % 4));
    }
}
