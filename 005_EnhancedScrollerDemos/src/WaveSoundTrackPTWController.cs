/*
 * One track row of a timeline editor. It plays the track's clip through its AudioSource, draws the
 * clip's waveform into tiled textures, and lines the waveform up with the track's start time and
 * the current zoom. It also turns drags into changes of start, length and crossfade width. Loading
 * runs as CargarCancion_new(bool) → coroutine CargarCancion_new, which reads all samples and
 * averages them into waveForm, then → Dibujar, which builds the textures and RawImages and then
 * frees the buffers. CargandoCancion stays true until drawing ends. Awake disables the component,
 * and Play enables it, so Update only runs during playback. While this track is the editor's
 * active track, Update sets the volume, feeds the crossfade into the next track and asks
 * EditTrakerPTW to move on at the end. The resolution computed while loading is shared by drawing,
 * cursor placement and pixel-to-time conversion.
 */
using SolvotoCore;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WaveSoundTrackPTWController : MonoBehaviour
{
    /// <summary>
    /// In RefreshTrack, the optional controls are shown only while the track's width in pixels is
    /// above this value.
    /// </summary>
    public float AnchoMinimo = 150;
    public bool CalcularEscalaX = true;
    public float WaveSoundTrack_Y = -18;
    /// <summary>
    /// The track start last applied to the layout. RefreshTrack compares it with Track.inicio to
    /// decide whether to relayout.
    /// </summary>
    public float InicioCancion0 = 1;
    public float EscalaX = 1;
    /// <summary>
    /// The number of seconds that the editor panel's full width represents. It sets both EscalaX
    /// and SegundosPorPixel.
    /// </summary>
    public float TiempoTimeLine = 1;

    public float _OndaRectAnchoredPositionX;

    //sliders de volumen
    public GameObject TaparTodo, OpcionesOcultarsiEstrecho, PanelRoot;
    public Slider VolumenTrack;
    public CaptionTrackController CaptionTrack;
    public GameObject AddTrack;
    public bool _VerCursorParcial;
    public FXBotonController FXBoton;
    //Para la onda
    public Image VolumenLine;
    public Image InicioTrackImage;
    public Image RecuadroFX;
    public RectTransform WaveSoundTrackPTW;
    public ScrollRect PanelPadreOnda;
    public Image PanelPadreOndaImage;
    public RectTransform FormadeOnda;
    public RectTransform PanelPadreEditTrakerPTW;
    public EditTrakerPTWController EditTrakerPTW;
    public RectTransform PaneltiempoOnda;
    public RectTransform Mascara;
    public Text Tiempo;
    public Text Centesimas;
    public Text TrackLabel;
    public GameObject RawImageITEM;
    public GameObject Onda;
    public RectTransform OndaRect;
    /// <summary>
    /// Sample frames per waveform column. The load coroutine recomputes it as frequency /
    /// resolution0, for example 44100 / 30 = 1470.
    /// </summary>
    private int resolution = 30;
    private int resolution0 = 30;
    /// <summary>
    /// The timeline span last applied. RefreshTrack restores it when a span of zero or less is set.
    /// </summary>
    private float TiempoTimeLine0;

    public Image Cursor;
    /// <summary>
    /// SegundosPorPanel is set by UpdateEscalaX. SegundosPorPixel and TrackSegundos are set by
    /// RefreshTrack when the layout changes.
    /// </summary>
    private float SegundosPorPanel, SegundosPorPixel, TrackSegundos;
    public float _WidthTexturas = 1024;


    public int size;


    /// <summary>
    /// Per-column mean absolute amplitude. It lives only between loading and drawing.
    /// </summary>
    private float[] waveForm;
    private float[] samples;
    public RawImage[] rawimage;
    public AudioSource AudioSource;
    public Color ColorNoPlay;

    public TrackPTW _Track;
    public bool PlayDelayOn;
    bool _IsPlaying;
    bool Dibujando;
    public bool CargandoCancion;

    public int height = 150;

    public Color backgroundColor = Color.black;

    public bool VerCursorParcial
    {
        get
        {
            return _VerCursorParcial;
        }
        set
        {
            _VerCursorParcial = value;
            // Showing the time panel also requires this track to be the active one. Hiding it
            // always applies.
            if (value)
            {
                if (EditTrakerPTW.TrackActivo == Track.Index)
                {
                    PaneltiempoOnda.gameObject.SetActive(value);
                }
            }
            if (value == false)
            {
                PaneltiempoOnda.gameObject.SetActive(false);
            }
        }
    }

    public float WidthTexturas
    {
        get
        {
            return _WidthTexturas;
        }
        set
        {
            // The width goes onto the template's LayoutElement, so each RawImage that Dibujar
            // instantiates from it gets one tile's width.
            RawImageITEM.GetComponentInChildren<LayoutElement>().minWidth = value;
            _WidthTexturas = value;
        }
    }

    internal void Mute(bool mute)
    {
        AudioSource.mute = mute;
    }

    //PUBLICS PROPERTYS
    public TrackPTW Track
    {
        get { return _Track; }
        set
        {
            _Track = value;
            // Assigning a track also swaps the AudioSource clip, so Track must not be null here.
            // A track without a song leaves no clip.
            Audio = value.Cancion?.Clip;
        }
    }

    //PUBLICS PROPERTYS
    public AudioClip Audio
    {
        get { return AudioSource.clip; }
        set
        {
            AudioSource.clip = value;
        }
    }

    public bool NoDibujar
    {
        get { return _noDibujar; }
        // Hiding the row also deactivates PanelRoot.
        set { _noDibujar = value; PanelRoot.SetActive(!value); }
    }

    /// <summary>
    /// Disabling the component stops Update. Clearing PlayDelayOn makes IsPlaying return false.
    /// </summary>
    public void Stop()
    {
        AudioSource.Stop();
        VolumenLine.gameObject.SetActive(false);
        _IsPlaying = false;
        this.enabled = false;
        PaneltiempoOnda.gameObject.SetActive(false);
        Cursor.gameObject.SetActive(false);

        PanelPadreOnda.horizontalScrollbar.targetGraphic.color = ColorNoPlay;

        PlayDelayOn = false;
        CaptionTrack.Enabled(false);

    }

    public Material Material;
    public int _EmissionID = 0;
    public PTWZoom MaterialEmisison;
    bool GraficosCargados = false;
    public bool _noDibujar = false;

    //MonoBehaviours
    void Awake()
    {
        MaterialEmisison = new SolvotoCore.PTWZoom(0, 10, .5f, EaseType.easeOutExpo, true, -1);
        Material = PanelPadreOndaImage.material;
        // The component starts disabled, so Update stays off until Play. The _Emission property ID
        // is cached for UpdateSobre.
        this.enabled = false;
        _EmissionID = Shader.PropertyToID("_Emission");
    }



    public void Init()
    {
        // Must run before SetInicioCancion or Wave_Drag, which move OndaRect. Passing true also
        // searches inactive children.
        OndaRect = Onda.GetComponentInChildren<RectTransform>(true);
    }

    public void RefreshRecuadroFX()
    {
        // The effect box starts as this row's width times PorcentajeOut and is moved left by half
        // that width. With a next track, it grows by the next row's width times this transition's
        // PorcentajeIn and moves right by half of that growth. For example, 600 × 0.05 = 30 px at
        // −15, then + 400 × 0.05 = 20 px gives 50 px at −5.
        float anchoUnRecuadroFX = GetComponent<RectTransform>().rect.width * Track.SoundTransition.PorcentajeOut;

        RectTransform Recuadro = RecuadroFX.GetComponent<RectTransform>();

        Recuadro.sizeDelta = new Vector2(
             anchoUnRecuadroFX,
             Recuadro.sizeDelta.y);
        Recuadro.anchoredPosition = new Vector2(
          -(anchoUnRecuadroFX / 2),
          Recuadro.anchoredPosition.y);


        //siguiente track =========

        WaveSoundTrackPTWController SiguienteTrack =
        EditTrakerPTW.DameSiguienteTrack(Track.Index);
        if (SiguienteTrack != null)
        {
            anchoUnRecuadroFX = SiguienteTrack.gameObject.GetComponent<RectTransform>().rect.width * Track.SoundTransition.PorcentajeIn;
            Recuadro.sizeDelta += new Vector2(anchoUnRecuadroFX, 0);
            Recuadro.anchoredPosition += new Vector2(anchoUnRecuadroFX / 2, 0);

        }

        RecuadroFX.GetComponent<RecuadroFXController>().Activo(Track.SoundTransition.Enabled);
    }

    //PUBLIC FUNCTIONS
    public bool IsPlaying()
    { return _IsPlaying || PlayDelayOn; }

    public void PanelPadreOnda_MouseEnter()
    {
        // Registers this row as the hovered one with the editor. UpdateSobre only acts while the
        // flag is set.
        PanelPadreOndaImage.gameObject.SetActive(true);
        EditTrakerPTW.WaveSoundTrackOver = this;
        Sobre_PanelPadreOnda = true;
    }

    public void PanelPadreOnda_MouseExit()
    {
        PanelPadreOndaImage.gameObject.SetActive(false);
        EditTrakerPTW.WaveSoundTrackOver = null;
        Sobre_PanelPadreOnda = false;
    }
    public bool Sobre_PanelPadreOnda = false;

    /// <summary>
    /// While the pointer is over the waveform, each call re-places the waveform and advances the
    /// emission ease into the material.
    /// </summary>
    public void UpdateSobre()
    {
        if (Sobre_PanelPadreOnda)
        {
            SetInicioCancion();
            MaterialEmisison.Update();
            Material.SetFloat(_EmissionID, MaterialEmisison.Valor);
        }
    }

    /// <summary>
    /// The offset is relative to the track start, and the result is clamped at 0. For example,
    /// inicio 12 and offset −15 give −3, which becomes 0. A failing AudioSource.Play is only
    /// logged, and the component is still enabled.
    /// </summary>
    public void Play(float tiempoOffset)
    {
        AudioSource.enabled = true;
        var posSec = Track.inicio + tiempoOffset;
        posSec = posSec < 0 ? 0 : posSec;
        AudioSource.time = posSec;
        _IsPlaying = true;

        PaneltiempoOnda.gameObject.gameObject.SetActive(VerCursorParcial);

        VolumenLine.gameObject.SetActive(true);

        try
        {
            AudioSource.Play();

        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error Audiosource.play() " + e.Message);
        }

        this.enabled = true;

        Cursor.gameObject.SetActive(true);
        UpdateCursor();


        PanelPadreOnda.horizontalScrollbar.targetGraphic.color = new Color(0, 1, 0, 1);

        CaptionTrack.Enabled(true);
        TrackLabel.text = _Track.Index.ToString("00");



    }



    public void FX_click()
    {

    }

    public void CargarCancion_new(bool CargarGraficos)
    {
        // Reassigning Track runs its setter, which puts the song's clip on the AudioSource. The
        // back link is needed because the in-volume code reads this AudioSource.
        Track = Track;
        Track.WaveSoundTrackPTWController = this;

        AudioSource.time = Track.inicio;

        GraficosCargados = CargarGraficos;
        // Without graphics or without a song, nothing is loaded and CargandoCancion is cleared at
        // once.
        if (CargarGraficos && Track.Cancion != null)
        {
            StartCoroutine(CargarCancion_new(Track, CargarGraficos));
        }
        else
        {
            CargandoCancion = false;
        }


    }

    IEnumerator CargarCancion_new(TrackPTW Track, bool CargarGraficos)
    {
        // Reassigning the width pushes it to the template's layout before any tiles are made.
        WidthTexturas = _WidthTexturas;

        CargandoCancion = true;

        var tiempoinicio = Track.inicio;

        // Converts the start in seconds to an index into the interleaved sample buffer.
        int posSampleInicio = (int)((float)tiempoinicio * Audio.frequency * Audio.channels);

        // chanel is 1 for stereo and 0.5 for mono. Either way, the result is 2 × resolution0
        // columns per second. Example, 10 s at 44100 Hz: stereo has 882000 samples / 1470 = 600
        // columns, and mono has 441000 / 1470 × 2 = 600.
        float chanel = Audio.channels == 2 ? 1 : .5f;

        resolution = Audio.frequency / resolution0;


        int lenghtSamples = Audio.samples * Audio.channels;

        if (CargarGraficos)
        {
            samples = new float[lenghtSamples];
            // The whole clip is copied into memory here.
            Audio.GetData(samples, 0);
        }

        if (posSampleInicio != 0)
        {
            AudioSource.time = Track.inicio;
        }

        Stop();
        if (CargarGraficos)
        {
            int anchofinal = (int)(lenghtSamples / resolution * (1 / chanel));

            // The waveform is rebuilt only if neither a buffer nor this song's textures already
            // exist. Otherwise, Dibujar reuses Track.texture.
            if (waveForm == null && !Track.Cancion.CreadasTexturas)
            {
                waveForm = new float[anchofinal];
                var wave0 = waveForm.Length;
                for (int i = 0; i < wave0; i++)
                {
                    waveForm[i] = 0;
                    for (int j = 0; j < resolution; j++)
                    {
                        // Stereo: column i averages interleaved block i, both channels mixed.
                        // Mono: only even i run here. Column i reads block i/2 and is copied into
                        // column i+1, so, for example, i = 4 reads block 2 and fills columns 4 and
                        // 5.
                        var pos1 = ((int)(i * chanel)) * resolution + j;

                        waveForm[i] += (samples[pos1] > 0) ? samples[pos1] : samples[pos1] * -1;
                    }
                    waveForm[i] /= resolution;
                    if (Audio.channels == 1)
                    {
                        i++;
                        waveForm[i] = waveForm[i - 1];
                    }
                }
            }

            DibujarSincrono(anchofinal);

        }

        // Loading counts as finished only once the drawing coroutine has cleared Dibujando.
        while (Dibujando)
        {
            yield return new WaitForEndOfFrame();
        }

        CargandoCancion = false;

    }

    void OnAudioRead(float[] data)
    {

    }
    void OnAudioSetPosition(int newPosition)
    {

    }

    public void Dispose()
    {

        // Only the tile GameObjects are destroyed, and errors are ignored one by one. The textures
        // stay on Track, so a later Dibujar reuses them.
        for (int i = 0; i < rawimage.Length; i++)
        {
            try
            {
                DestroyImmediate(rawimage[i].gameObject);

            }
            catch (Exception e)
            {

            }
        }
        if (waveForm != null)
        {
            waveForm = null;
        }
        if (samples != null)
        {
            samples = null;
        }
        System.GC.WaitForPendingFinalizers();
    }

    public void Delete_ClicK()
    {
        EditTrakerPTW.DeleteTrack(this);
    }

    public void DibujarSincrono(int length)
    {
        // Starts the drawing coroutine and returns at once. Callers wait on Dibujando.
        StartCoroutine(Dibujar(length));

    }

    IEnumerator Dibujar(int length)
    {
        Dibujando = true;
        // Drawing begins at the end of the current frame.
        yield return new WaitForEndOfFrame();

        int anchoTexture = (int)WidthTexturas;

        Dibujando = true;
        this.size = length;
        samples = null;
        // Tile count is size / tile width + 1 in integer division. For example, 2500 columns at
        // 1024 px gives 3 tiles.
        int anchoTotal = (int)Mathf.Floor(size / anchoTexture) + 1;


        bool YaHayTexturasGeneradas = true;
        // Textures are created, cleared to backgroundColor and drawn only when the track has none.
        // Otherwise, only new RawImages are made for the existing ones.
        if (Track.texture == null)
        {
            Track.texture = new Texture2D[anchoTotal];
            YaHayTexturasGeneradas = false;
        }
        else
        {
            YaHayTexturasGeneradas = true;
        }

        rawimage = new RawImage[anchoTotal];
        var colorArray = new Color[anchoTexture * height];
        for (int i = 0; i < colorArray.Length; i++)
        {
            colorArray[i] = backgroundColor;
        }

        // The scroll content width is zeroed while the tiles are added, then set to the waveform's
        // column count.
        PanelPadreOnda.content.sizeDelta = new Vector2(0, PanelPadreOnda.content.sizeDelta.y);

        for (int i = 0; i < Track.texture.Length; i++)
        {
            if (YaHayTexturasGeneradas == false)
            {
                Track.texture[i] = new Texture2D(anchoTexture, height);

                Track.texture[i].SetPixels(colorArray, 0);

                Track.texture[i].name = "Textura " + i;
            }

            rawimage[i] = Instantiate(RawImageITEM).GetComponent<RawImage>();
            rawimage[i].gameObject.transform.SetParent(RawImageITEM.transform.parent);
            rawimage[i].gameObject.transform.localScale = Vector3.one;
            rawimage[i].texture = Track.texture[i];

            rawimage[i].gameObject.SetActive(true);
            if (YaHayTexturasGeneradas == false)
            {
                Track.texture[i].Apply();

            }
        }
        PanelPadreOnda.content.sizeDelta = new Vector2(size, 0);
        if (YaHayTexturasGeneradas == false)
        {


            for (int i = 0; i < size - 1; i++)
            {
                if (i > size - 2)
                {
                    break;
                }

                // Column i goes to tile i / anchoTexture, at x = i minus that tile's start. For
                // example, i = 1500 with 1024-px tiles goes to tile 1 at x 476.
                int textureSelect = (int)Mathf.Floor(i / anchoTexture);
                try
                {
                    DrawAmplitud(Track.texture[textureSelect], i - (textureSelect * anchoTexture), waveForm[i]);
                }
                catch (Exception e)
                {
                    throw;
                }


            }

            //Apply sync...
            for (int i = 0; i < Track.texture.Length; i++)
            {
                Track.texture[i].Apply();
            }
        }

        // The sample buffers are freed before the row is refreshed, so a new load must rebuild
        // them.
        DisposeTemporalDibujo();
        RefreshTrack();

        Dibujando = false;
    }

    public void DisposeTemporalDibujo()
    {
        waveForm = null;
        samples = null;

    }


    public void InicioCancion_Click(bool iniciarPlay)
    {
        // Lets the editor handle the cursor first when playback is requested. Recording the
        // current start then keeps RefreshTrack from treating it as a change.
        if (iniciarPlay)
        {
            EditTrakerPTW.Cursor_Drag();
        }

        InicioCancion0 = Track.inicio;
        SetInicioCancion();
    }

    public void SetInicioCancion()
    {
        OndaRect.anchoredPosition = new Vector3(OndaRectAnchoredPositionX, 0, EscalaX);
    }

    public float OndaRectAnchoredPositionX
    {
        get
        {
            // The waveform is shifted left by the start time expressed in tiles. For example, a
            // 1200-px tile at resolution0 30 covers 20 s, so inicio 5 gives −0.25 tiles, which is
            // −300 px at EscalaX 1.
            UpdateEscalaX();
            var ancho = WidthTexturas * EscalaX;
            var Busy = (Track.inicio) / (SegundosPorPanel * -1);
            _OndaRectAnchoredPositionX = ancho * Busy;

            return _OndaRectAnchoredPositionX;
        }
    }


    bool ZoomDragging = false;

    public void Wave_Drag(bool play)
    {

        try
        {
            // Ignored until graphics are loaded, and while the editor is loading tracks or
            // dragging its track scrollbar.
            if (!GraficosCargados || EditTrakerPTW.CargandoTracks || EditTrakerPTW.ScrollbarTracksDrag)
            {
                return;
            }


            // Inverse of OndaRectAnchoredPositionX: x −300 with 20 s per 1200-px tile gives a
            // start of 5 s. Starts below 0 are clamped.
            float inicio = -(SegundosPorPanel * (OndaRect.anchoredPosition.x / (WidthTexturas * EscalaX)));
            if (inicio < 0)
            {
                inicio = 0;
            }


            // A new start is only taken if the track's length still fits in the song. Final moves
            // with it, so the length is kept. Exceptions are swallowed.
            if (inicio + TrackSegundos < Track.Cancion.length)
            {
                Track.inicio = inicio;
                Track.Final = Track.inicio + TrackSegundos;
                InicioCancion_Click(play);
            }
            InicioTrackImage.transform.position = new Vector3(Onda.transform.position.x, InicioTrackImage.transform.position.y);
        }
        catch (Exception)
        {
        }

    }

    public void Wave_Click()
    {
        InicioCancion_Click(true);
    }

    public void Wave_Drag()
    {
        Wave_Drag(true);
    }

    public void Wave_DragEnd()
    {

    }

    void Update()
    {
        RefreshTrack();
        UpdateCursor();
    }

    public void ShowFX(bool valor)
    {
        RecuadroFX.GetComponent<RecuadroFXController>().ShowFX(valor);
    }

    public void UpdateCursor()
    {
        // timeSamples / resolution gives 30 units per second, and doubling it matches the 2 ×
        // resolution0 columns per second of the waveform. For example, 2 s at 44100 Hz gives 88200
        // / 1470 × 2 = 120 px.
        int LenghtSamples = AudioSource.timeSamples;
        LenghtSamples = LenghtSamples / resolution;
        LenghtSamples *= 2;

        Vector3 newPosition = new Vector3(LenghtSamples, 0, 0);
        Cursor.GetComponent<RectTransform>().anchoredPosition = newPosition;
        if (GraficosCargados)
        {
            if (VerCursorParcial)
            {
                PaneltiempoOnda.gameObject.gameObject.SetActive(true);
                PaneltiempoOnda.position = new Vector2(Cursor.transform.position.x, PaneltiempoOnda.position.y);

                // sec holds minutes and mili holds seconds. For example, 125.4 s shows as 02:05
                // with .4.
                float sec = AudioSource.time / 60;
                float mili = AudioSource.time % 60;

                Tiempo.text =
               ((int)sec).ToString("00") + ":" + ((int)mili).ToString("00");

                Centesimas.text =
                     (mili - System.Math.Truncate(mili)).ToString(".##");
            }
        }

        // Only the active track sets its own volume and decides when to move to the next one.
        if (EditTrakerPTW.TrackActivo == Track.Index)
        {
            VolumenLine.color = Color.red;
            //Transiciones


            if (Track.SoundTransition != null)
            {
                if (Track.SoundTransition.Type != SoundTransitionPTW.SoundTransitionPTW_Type.none)
                {
                    if (Track.SoundTransition.Enabled)
                    {
                        // With a live transition, the volume comes from the track's transition
                        // curve. While the fade runs, the editor also feeds the in volume to the
                        // next track, and it moves on only after Final plus the out offset.
                        AudioSource.volume = Track.VolumenTransicionOUT(AudioSource.time);

                        if (Track.SoundTransition.TransitionOUT_Run)
                        {
                            EditTrakerPTW.ActivarSiguienteTrack(AudioSource.time, Track, Track.SoundTransition.VolumenTrackIN);


                        }

                        if (AudioSource.time >= Track.Final + Track.FinalTransitionOUT_Offset)
                        {
                            EditTrakerPTW.PlaySiguienteTrack();
                        }



                    }
                    else
                    {
                        AudioSource.volume = Track.VolumenTrack;
                        if (AudioSource.time >= Track.Final)
                        {

                            EditTrakerPTW.PlaySiguienteTrack();

                        }
                    }
                }
                else
                {
                    AudioSource.volume = Track.VolumenTrack;
                    if (AudioSource.time >= Track.Final)
                    {

                        EditTrakerPTW.PlaySiguienteTrack();

                    }
                }
            }
            else
            {
                AudioSource.volume = Track.VolumenTrack;
                if (AudioSource.time >= Track.Final)
                {

                    EditTrakerPTW.PlaySiguienteTrack();

                }
            }
        }
        else
        {
            VolumenLine.color = Color.green;
        }

        VolumenLine.GetComponent<RectTransform>().anchoredPosition =
        new Vector2(VolumenLine.GetComponent<RectTransform>().anchoredPosition.x,
        FormadeOnda.rect.height * AudioSource.volume - FormadeOnda.rect.height);

    }

    public void TransitionFX_Click()
    {
        // Toggles the crossfade and replays from the cursor, so the change is heard at once.
        Track.SoundTransition.Enabled = !Track.SoundTransition.Enabled;
        RecuadroFX.GetComponent<RecuadroFXController>().Activo(Track.SoundTransition.Enabled);
        InicioCancion_Click(true);
    }

    public void UpdateEscalaX()
    {
        // A tile covers WidthTexturas / (2 × resolution0) seconds. EscalaX then makes
        // TiempoTimeLine seconds fill the panel. For example, a 1200-px tile is 20 s, so an 800-px
        // panel with a 40-s span gives (800/1200) / (40/20) ≈ 0.333, and 2400 columns × 0.333 =
        // 800 px.
        SegundosPorPanel = WidthTexturas / (resolution0 * 2);

        float PanelAncho = PanelPadreEditTrakerPTW.rect.width;
        float width2 = WidthTexturas;

        var scale = PanelAncho / width2;

        if (this.TiempoTimeLine < 0)
        {
            this.TiempoTimeLine = .5f;
        }

        if (CalcularEscalaX)
        {
            EscalaX = scale / (this.TiempoTimeLine / SegundosPorPanel);
        }
    }

    public void RefreshTrack()
    {
        try
        {
            // No layout is done without a clip. Any exception below is swallowed.
            if (Audio == null)
            {
                return;
            }


            CaptionTrack.UdateCaption(Track);


            UpdateEscalaX();
            Onda.transform.localScale = new Vector3(EscalaX, 1, 1);

            // Relayout happens only when the start, the timeline span or the track length changed.
            // A span of zero or less is reverted to the last good value, and the method stops.
            if (InicioCancion0 != Track.inicio ||
                (TiempoTimeLine0 != TiempoTimeLine || Track.Segundos != TrackSegundos))
            {
                if (TiempoTimeLine <= 0)
                {
                    TiempoTimeLine = TiempoTimeLine0;
                    return;
                }

                if (Track.inicio < 0)
                {
                    Track.inicio = 0;
                }

                // A start past the clip's end is pulled back to one second before the end.
                if (Track.inicio > Audio.length)
                {
                    Track.inicio = Audio.length - 1;
                }

                TiempoTimeLine0 = TiempoTimeLine;
                SegundosPorPixel = TiempoTimeLine / PanelPadreEditTrakerPTW.rect.width;

                //Primero seria actualizar la anchura si fuera necesario...
                WaveSoundTrackPTW.sizeDelta = new Vector2(Track.Segundos / SegundosPorPixel, WaveSoundTrackPTW.sizeDelta.y);

                WaveSoundTrackPTW.anchoredPosition = new Vector2(WaveSoundTrackPTW.anchoredPosition.x, WaveSoundTrack_Y);
                //No necesario si no actualizamos si no editamos el track
                TrackSegundos = Track.Segundos;

                if (NoDibujar)
                {
                    PanelRoot.gameObject.SetActive(false);
                }
                else
                {
                    OpcionesOcultarsiEstrecho.gameObject.SetActive(WaveSoundTrackPTW.sizeDelta.x > AnchoMinimo);
                }

            }//end==Update
        }
        catch (System.Exception)
        {

        }
    }

    public void UpdateTimeFromDeltaSize_EndDrag()
    {

        InicioCancion_Click(true);
        EditTrakerPTW.Refresh(false);
        Wave_Drag();

    }

    public void UpdateTimeFromDeltaSize(Vector2 Delta)
    {


        if (Delta.x != 0)
        {
            // The new length is the dragged width times seconds per pixel. For example, 200 + 20
            // px at 0.05 s/px gives 11 s. Playback is stopped after the resize.
            var anchoNew = WaveSoundTrackPTW.sizeDelta.x + Delta.x;
            RefreshTrack();
            Track.Segundos = anchoNew * SegundosPorPixel;
        }
        RefreshTrack();
        EditTrakerPTW.Refresh(false);
        Stop();
    }

    internal void ZoomDrag()
    {

        SetInicioCancion();
    }

    public void Scrollbar_Change()
    {

    }

    internal void ZoomDrag_Begin()
    {
        ZoomDragging = true;
        Scrollbar0 = PanelPadreOnda.horizontalScrollbar.value;
    }
    float Scrollbar0;
    internal void ZoomDrag_End()
    {
        ZoomDragging = false;
    }

    public void UpdateTimeRecuadroFXFromDeltaSize(Vector2 Delta, bool derecha)
    {

        //bool derecha está a la izquierda
        if (Delta.x != 0)
        {
            if (derecha == false)
            {
                // Dragging the left edge changes PorcentajeIn, and dragging the right edge changes
                // PorcentajeOut with the delta reversed. The new share is the old one plus the
                // dragged time divided by Segundos. It is applied only when strictly between 0 and
                // 1.
                var anchoNew = Track.SoundTransition.PorcentajeIn + Track.PixelesToSegundos((int)Delta.x, resolution) / Track.Segundos;
                if (anchoNew > 0 && anchoNew < 1)
                {
                    Track.SoundTransition.PorcentajeIn = anchoNew;
                }




                RefreshRecuadroFX();
            }
            else
            {
                var anchoNew = Track.SoundTransition.PorcentajeOut + Track.PixelesToSegundos((int)-Delta.x, resolution) / Track.Segundos;
                if (anchoNew > 0 && anchoNew < 1)
                {
                    Track.SoundTransition.PorcentajeOut = anchoNew;
                }
                RefreshRecuadroFX();
            }
        }

    }

    public void UpdateTimeRecuadroFX_EndDrag()
    {
        InicioCancion_Click(true);
    }

    public void Posicion(float Porcentaje)
    {

        //Lo ideal es que la duracion del audio sea mas pequeno que la duracion del Track

        AudioSource.time = Track.inicio + (Porcentaje * TiempoTimeLine);
    }

    //DRAW INIT

    void DrawAmplitud(Texture2D tex, int x, float Amplitud)
    {
        // Half-height is amplitude × height, truncated, then doubled. For example, 0.1 × 150 gives
        // 15 × 2 = 30, so the line runs from y 105 to 45. Near-silent columns are drawn red and 2
        // px longer at each end, so they stay visible.
        Amplitud = (Amplitud < 0) ? Amplitud * -1 : Amplitud;
        int _y1 = 0, _y2 = 0;
        var valor = (int)(Amplitud * height) * 2;
        _y1 = (height / 2) + valor;
        _y2 = (height / 2) - valor;
        if (Amplitud > .003f)
        {
            DrawLine(tex, x, _y1, x, _y2, new Color(0, 1, 0, 1));
        }
        else
        {

            DrawLine(tex, x, _y1 + 2, x, _y2 - 2, new Color(1, 0, 0, 1));
        }
    }

    void DrawLine(Texture2D tex, int x1, int y1, int x2, int y2, Color col)
    {
        // Integer line stepping from (x2, y2) toward (x1, y1) using doubled deltas, stepping along
        // the longer axis. For the vertical lines drawn here, dx is 0, so each step moves one
        // pixel in y.
        int dy = y1 - y2;
        int dx = x1 - x2;
        int stepx, stepy;

        if (dy < 0) { dy = (-dy); stepy = -1; }
        else stepy = 1;
        if (dx < 0) { dx = (-dx); stepx = -1; }
        else stepx = 1;
        dy <<= 1;                                                        // dy is now 2*dy
        dx <<= 1;                                                        // dx is now 2*dx

        float fraction = 0;
        tex.SetPixel(x2, y2, col);
        if (dx > dy)
        {
            fraction = dy - (dx >> 1);                        // same as 2*dy - dx
            while (Mathf.Abs(x2 - x1) > 1)
            {
                if (fraction >= 0)
                {
                    y2 += stepy;
                    fraction -= dx;                                       // same as fraction -= 2*dx
                }
                x2 += stepx;
                fraction += dy;                                           // same as fraction += 2*dy
                tex.SetPixel(x2, y2, col);
            }
        }
        else
        {
            fraction = dx - (dy >> 1);
            while (Mathf.Abs(y2 - y1) > 1)
            {
                if (fraction >= 0)
                {
                    x2 += stepx;
                    fraction -= dy;
                }
                y2 += stepy;
                fraction += dx;
                tex.SetPixel(x2, y2, col);
            }
        }
    }
    //DRAW END

    public void CloneTrack_Click()
    {
        // These row actions pass this track or this row to EditTrakerPTW.
        EditTrakerPTW.CloneTrack_click(Track);
    }

    public void AddTrack_Click()
    {
        EditTrakerPTW.AddTrack_Click(Track);

    }

    public void MoveLeft_Click()
    {
        EditTrakerPTW.MoveLeft(this);
    }

    public void VolumenTrack_Drag()
    {
        // UpdateCursor applies this value as the AudioSource volume while the track is active
        // without a transition.
        Track.VolumenTrack = VolumenTrack.value;
    }

    public void MoveRight_Click()
    {
        EditTrakerPTW.MoveRight(this);
    }

}//end==class

//=======end
