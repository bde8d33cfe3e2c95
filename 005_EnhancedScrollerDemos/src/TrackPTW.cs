/*
 * Describes a slice of a song played from inicio to Final seconds, with its own volume, transition
 * settings and a link to the following slice. It registers itself with its song under its numeric
 * ID, and that reference is released when the song changes or on Dispose. ToXML and FromXML store
 * and restore it through PTW_XML, resolving songs by name through the scene's song bank.
 */
using System;
using System.Text;
using PorralCore;
using Object = UnityEngine.Object;

[Serializable]
public class TrackPTW
{
    /// <summary>
    /// Position on the timeline, or -1 before the track is placed.
    /// </summary>
    public int Index = -1;

    private CancionPTW _Cancion = null;


    public CancionPTW Cancion
    {
        get
        {
            return _Cancion;
        }
        set
        {
            // References are keyed by ID and change only when the song really changes; the old
            // song is released before the new one is registered.
            if (_Cancion != value)
            {
                if (_Cancion != null) _Cancion.RemoveReferenciado(ID.ToString());
                _Cancion = value;
                if (value != null) _Cancion.AddReferenciado(ID.ToString());
            }
        }
    }
    public float _inicio;

    public float inicio { get { return _inicio; } set { _inicio = value; } }

    /// <summary>
    /// -1 means unset; the first read of Segundos resolves it to the song length.
    /// </summary>
    public float _Final = -1;
    public float Final { get { return _Final; } set { _Final = value; } }

    public SoundTransitionPTW SoundTransition;
    /// <summary>
    /// Not serialized; the timeline layout rebuilds it.
    /// </summary>
    [NonSerialized] public TrackPTW SiguienteTrack;

    internal WaveSoundTrackPTWController WaveSoundTrackPTWController;

    /// <summary>
    /// The field initializer runs before the constructor body, so the ID exists when the
    /// constructor registers the song.
    /// </summary>
    public long ID = helperPTW.DameKeyNumerica();
    public float _VolumenTrack = 1;

    public StringBuilder ToXML()
    {
        PTW_XML NodoTemporal = new PTW_XML();
        // A track without a song serializes to an empty string and drops out of the saved list.
        if (Cancion != null)
        {
            NodoTemporal.CrearNodo("Cancion", Cancion.name);
            NodoTemporal.CrearNodo("Inicio", inicio.ToString());
            NodoTemporal.CrearNodo("Final", Final.ToString());
            NodoTemporal.CrearNodo("Volumen", _VolumenTrack.ToString());
            NodoTemporal.CrearNodo("", SoundTransition.ToXML().ToString());

            NodoTemporal.CrearNodo("ID", ID);

            return NodoTemporal.CrearNodoFinal("Track", NodoTemporal.XML);
        }
        else return new StringBuilder("");
    }

    public void FromXML(StringBuilder XML1)
    {
        PTW_XML NodoTemporal = new PTW_XML(XML1);

        string cancion = NodoTemporal.Nodo("Cancion", "");
        inicio = helperPTW.ToFloat(NodoTemporal.Nodo("Inicio", ""));
        Final = helperPTW.ToFloat(NodoTemporal.Nodo("Final", ""));
        _VolumenTrack = helperPTW.ToFloat(NodoTemporal.Nodo("Volumen", ""));
        SoundTransition.FromXML(NodoTemporal.NodotoStringBuilder("SoundTransitionPTW", ""));

        // A missing ID node keeps the current generated ID. The current song is released first and
        // the loaded song is set after the ID (written last), so it is registered under the loaded ID.
        Cancion = null;
        ID = NodoTemporal.Nodo("ID", "", ID.ToString()).ToLong();
        Cancion = helperPTW.escena.BancoCanciones.DameCancion(cancion);
    }

    public float VolumenTrack
    {
        // Scales by the timeline's global volume once the track is linked to a view, for example
        // 0.8 × 0.5 = 0.4. The setter stores the raw value.
        get { return _VolumenTrack * (WaveSoundTrackPTWController != null ? WaveSoundTrackPTWController.EditTrakerPTW.VolumenGeneral : 1f); }
        set { _VolumenTrack = value; }
    }

    internal bool EsPrimero()
    {
        return Index == 0;
    }

    internal bool EsUltimo()
    {
        return SiguienteTrack == null;
    }

    /// <summary>
    /// Delegates to the song, so it requires one.
    /// </summary>
    internal UnityEngine.Texture2D[] texture { get => Cancion.texture; set => Cancion.texture = value; }

    public float FinalTransitionOUT_Offset
    {
        get
        {
            // This track's PorcentajeIn times the next track's duration, for example 0.05 × 40 s =
            // 2 s; the last track gives 0.
            if (SiguienteTrack != null)
                return SoundTransition.PorcentajeIn * (SiguienteTrack.Segundos - 0f);
            else return 0;
        }
    }

    public float Segundos
    {
        get
        {
            // A Final of -1 or 0 is treated as the whole song, which requires a song. The result
            // is Final − inicio, for example 10 to 70 gives 60 s.
            if (Final == -1 || Final == 0)
                Final = Cancion.length;
            return Final - inicio;
        }
        set
        {
            // Applies only when the new length is positive and the current one is positive. Final
            // is clamped to the song length: inicio 10 and value 80 with a 75 s song gives Final
            // 75.
            var segundos = inicio + value;
            if (segundos > inicio)
            {
                if (Segundos > 0)
                {
                    Final = segundos;
                    if (Cancion.length < Final) Final = Cancion.length;
                }
            }
        }
    }

    internal TrackPTW Clone()
    {
        // The copy gets a fresh ID, registers with the same song, and receives its own transition
        // clone. SiguienteTrack and the view link are not copied.
        return new TrackPTW(inicio, Final, Cancion)
        { SoundTransition = SoundTransition.Clone(), Index = Index, _VolumenTrack = _VolumenTrack };
    }

    #region Funciones de TRACK
    public TrackPTW(float inicio, float final, CancionPTW Cancion)
    {
        // An inicio of -1 becomes 0. A final of -1 becomes the song length, which requires a
        // non-null song.
        this.inicio = inicio == -1 ? 0 : inicio;
        this.Final = final == -1 ? Cancion.length : final;
        this.Cancion = Cancion;
        VolumenTrack = 1;
        SoundTransition = new SoundTransitionPTW();
    }
    public int SegundosToPixeles(float Segundos, float Resolucion)
    {
        // Seconds → samples → pixels. For example, 44100 Hz × 2 s / 441 = 200 pixels;
        // PixelesToSegundos reverses it.
        return (int)(Cancion.frequency * Segundos / Resolucion);
    }
    public float PixelesToSegundos(int Pixeles, float Resolucion)
    {
        return (Pixeles * Resolucion) / Cancion.frequency;
    }
    #endregion


    internal float VolumenTransicionOUT(float time)
    {
        // Returns the transition volume while the transition reports itself active, otherwise the
        // normal track volume.
        if (UpdateTransitionOUT(time))
        {
            return SoundTransition.VolumenTrackOUT;
        }
        else return VolumenTrack;
    }

    internal float SoundTransitionOUT_TiempoEjecutado(float tIME_TrackActual)
    {
        // Returns the seconds elapsed since the out-transition began, or 0 before it.
        SoundTransition.UpdateTransitionOUT(tIME_TrackActual, this);
        if (tIME_TrackActual > SoundTransition.InicioTransitionOUT(this))
        {
            return tIME_TrackActual - SoundTransition.InicioTransitionOUT(this);
        }
        else return 0;
    }
    private bool UpdateTransitionOUT(float tiempo)
    {
        return SoundTransition.UpdateTransitionOUT(tiempo, this);
    }

    public void Dispose()
    {
        Cancion = null;
    }

    internal float TiempoinicioOUT()
    {
        // Final minus PorcentajeOut of the duration, for example 60 − 0.05 × 60 = 57.
        return Final - SoundTransition.PorcentajeOut * (Segundos);
    }

    internal float TiempoinicioIN(TrackPTW TrackSiguiente)
    {
        return TrackSiguiente.inicio;
    }
}
