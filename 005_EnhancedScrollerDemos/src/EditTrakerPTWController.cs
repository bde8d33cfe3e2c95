/*
 * Plays a row of audio tracks laid end to end on a zoomable timeline. AddTrack clones a hidden
 * template view for each TrackPTW and keeps the clones in WaveSoundTracks in play order.
 * UpdateTrackPositions then places them side by side, chains each model to the next and totals the
 * mix length. Loading runs as a MEC coroutine that loads one song after another before refreshing
 * layout and options. Play maps a global time in seconds onto the track whose cumulative span
 * contains it. ActivarSiguienteTrack and PlaySiguienteTrack hand playback to the following track.
 * Zoom sets TiempoTimeLine, the number of seconds visible, to TiempoTimeLineSIX divided by the
 * zoom factor, and every assignment pushes that value to all tracks and re-lays them out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MovementEffects;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class EditTrakerPTWController : MonoBehaviour
{
    public PanelMontajeEscenaController PanelMontajeEscena;
    public Scrollbar ScrollBar;
    public Transform Padre;
    public Text TextZoom;
    public Image FillCursor;
    public Image PanelTiempo;

    /// <summary>
    /// Truncates TiempoTimeLineSIX × 0.017 to an integer with a floor of 1. For example, 30 s gives
    /// 0, which becomes 1, and 180 s gives 3. Each read also sets the scroll sensitivity to ten
    /// times the result, so Refresh, ResetZoom_Click and Zoom_Drag all update it.
    /// </summary>
    public float MultiplicadorZoom
    {
        get
        {
            float temp = (int)(TiempoTimeLineSIX * 0.017f);
            if (temp <= 0) temp = 1;
            TrackContentScrollScrollRect.scrollSensitivity = temp * 10f;

            return temp;
        }
    }


    /// <summary>
    /// Seconds of audio that fit across the visible timeline width.
    /// </summary>
    [SerializeField] private float _TiempoTimeLine = 30;

    private float TiempoTimeLine
    {
        get { return _TiempoTimeLine; }
        // Mirroring the value into TiempoTimeLine0 lets Update detect a write to _TiempoTimeLine
        // that skipped this setter and re-run it. Each assignment refreshes every track here and
        // again inside UpdateTrackPositions.
        set
        {
            TiempoTimeLine0 = value;
            _TiempoTimeLine = value;
            for (var i = 0; i < WaveSoundTracks.Count; i++)
            {
                WaveSoundTracks[i].TiempoTimeLine = value;
                WaveSoundTracks[i].RefreshTrack();
            }

            LongitudTimeLine.GetComponent<RectTransform>().sizeDelta =
                new Vector2(GetComponent<RectTransform>().rect.width, LongitudTimeLine.GetComponent<RectTransform>().sizeDelta.y);

            UpdateTrackPositions();
        }
    }

    /// <summary>
    /// Returns null when no track is active (-1) or when TrackActivo points past the end of the
    /// list, for example after tracks were removed.
    /// </summary>
    public AudioSource AudiosourceActivo
    {
        get
        {
            if (TrackActivo == -1 || WaveSoundTracks.Count <= TrackActivo) return null;
            return WaveSoundTracks[TrackActivo].AudioSource;
        }
    }

    public GameObject NoDibujarPanel;
    public Slider Zoom;
    public GameObject AvisarA;
    public String Mensaje = "SeleccionarCancionMSG";
    public Text TotalTime;
    public Toggle ShowFX;
    public Toggle ShowCursor;
    public CursorGeneralController CursorGeneral;
    public Toggle Mute;
    public GameObject Procesando;
    public WaveSoundTrackPTWController WaveSoundTrackPTW;
    public List<Sprite> SpritesFXBoton = new List<Sprite>();
    public List<WaveSoundTrackPTWController> WaveSoundTracks = new List<WaveSoundTrackPTWController>();
    public BancoCancionesPTW BancoCanciones;
    /// <summary>
    /// Index into WaveSoundTracks of the track being played, or -1 when none is.
    /// </summary>
    public int TrackActivo = -1;
    public float DuracionTotalMezcla;
    public float _TiempoTimeLineSIX = 30;
    /// <summary>
    /// The full, unzoomed span in seconds. Setting it also resets TiempoTimeLine to the same value,
    /// so the view shows everything until Zoom_Drag rescales it.
    /// </summary>
    public float TiempoTimeLineSIX
    {
        get { return _TiempoTimeLineSIX; }
        set
        {
            TiempoTimeLine = value;
            _TiempoTimeLineSIX = value;
        }
    }

    public RectTransform TrackContentScroll;
    public ScrollRect TrackContentScrollScrollRect;
    public Slider Cursor;
    public int TrackActivoSiguiente = 0;

    private TrackPTW TrackCancionSeleccionada;
    /// <summary>
    /// True while CargarTracks runs; Cursor_Drag ignores cursor moves meanwhile.
    /// </summary>
    public bool CargandoTracks;
    public bool ScrollbarTracksDrag;
    /// <summary>
    /// Re-entrancy guard so a nested Zoom_Drag call returns early while one is already applying the
    /// zoom.
    /// </summary>
    private bool CancelZoomDrag;
    public RectTransform LongitudTimeLine;
    float TiempoTimeLine0 = 0;
    public Slider VolumenGeneralSlider;
    public float VolumenGeneral;
    internal bool visible;
    public bool NoDibujar;

    public void Mute_Click()
    {
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].Mute(Mute.isOn);
        }
    }

    /// <summary>
    /// Hides the template so that only its clones are visible.
    /// </summary>
    private void Start()
    {
        WaveSoundTrackPTW.gameObject.SetActive(false);
        Procesando.SetActive(false);
        BancoCanciones = helperPTW.escena.BancoCanciones;
    }

    /// <summary>
    /// Only recolors the cursor fill and the time panel red; no audio is started here.
    /// </summary>
    public void Play_Click()
    {
        FillCursor.color = new Color(1, 0, 0, 1);
        PanelTiempo.color = new Color(1, 0, 0, 1);

    }

    public void Stop_click()
    {
        FillCursor.color = new Color(0, 1, 0, 1);
        PanelTiempo.color = new Color(0, 0, 0, 1);
    }

    /// <summary>
    /// An index of -1 appends. List.Insert throws when the index is greater than the current count.
    /// </summary>
    public int AddTrack(TrackPTW Track1, int index)
    {
        if (index == -1) index = WaveSoundTracks.Count;

        Track1.Index = index;
        // Deactivating the template first makes the clone start inactive, so Init runs before the
        // clone's own Awake and OnEnable.
        WaveSoundTrackPTW.gameObject.SetActive(false);
        var newTrackGO = Instantiate(WaveSoundTrackPTW);
        var newTrackSound = newTrackGO.gameObject.GetComponent<WaveSoundTrackPTWController>();

        newTrackSound.Init();
        // Parenting under the template's parent puts the new view in the same container as its
        // siblings. Its x position is set later by UpdateTrackPositions.
        newTrackSound.gameObject.transform.SetParent(WaveSoundTrackPTW.transform.parent);

        newTrackSound.gameObject.SetActive(true);
        newTrackSound.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        newTrackSound.gameObject.transform.localScale = new Vector3(1, 1, 1);

        newTrackSound.Track = Track1;
        newTrackSound.FXBoton.Init(SpritesFXBoton, Track1);

        newTrackSound.Stop();
        // Only the new track's Index is set here. The Index values of the tracks after it stay
        // stale until UpdateTrackPositions renumbers them.
        WaveSoundTracks.Insert(index, newTrackSound);
        WaveSoundTrackPTW.NoDibujar = this.NoDibujar;
        // Registers the model with the active montage as well, so the model appears both there and
        // in this view list.
        helperPTW.SixActivo.SixMontajeActivo.Track_Add(Track1);
        return Track1.Index;
    }


    /// <summary>
    /// Clearing CargadosGraficos makes the next CargarPathTrack call with graphics rebuild
    /// everything. DestroyImmediate removes the views at once, so the list can be refilled in the
    /// same frame.
    /// </summary>
    public void Dispose()
    {
        CargadosGraficos = false;
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].Dispose();
            DestroyImmediate(WaveSoundTracks[i].gameObject);
        }
        WaveSoundTracks.Clear();
    }

    /// <summary>
    /// Links each model back to its view. TrackPTW.VolumenTrack and FXBotonController reach the
    /// view through this link.
    /// </summary>
    public void AsociarTracks()
    {
        gameObject.SetActive(true);
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].Track.WaveSoundTrackPTWController = WaveSoundTracks[i];
            WaveSoundTracks[i].Track.WaveSoundTrackPTWController.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Index -1 loads every track; any other value loads only that one. Each track starts its song
    /// load, is polled once per frame until CargandoCancion clears, and is then refreshed with a
    /// frame of delay on each side.
    /// </summary>
    public IEnumerator<float> CargarTracks(bool CargarGraficos, int Index = -1, bool IniciarPlay = true)
    {
        CargandoTracks = true;
        // The first yield puts off the work by one frame after CargandoTracks is raised.
        yield return Timing.WaitForOneFrame;

        Procesando.SetActive(true);
        var i = 0;
        if (Index == -1)
        {
            for (i = 0; i < WaveSoundTracks.Count; i++)
            {
                WaveSoundTracks[i].gameObject.name = "Track " + i;
                WaveSoundTracks[i].CargarCancion_new(CargarGraficos);
                while (WaveSoundTracks[i].CargandoCancion) yield return Timing.WaitForOneFrame;
                yield return Timing.WaitForOneFrame;
                WaveSoundTracks[i].RefreshTrack();
                yield return Timing.WaitForOneFrame;
            }
        }
        else
        {
            i = Index;
            WaveSoundTracks[i].gameObject.name = "Track " + i;
            WaveSoundTracks[i].CargarCancion_new(CargarGraficos);
            while (WaveSoundTracks[i].CargandoCancion) yield return Timing.WaitForOneFrame;
            yield return Timing.WaitForOneFrame;
            WaveSoundTracks[i].RefreshTrack();
            yield return Timing.WaitForOneFrame;
        }

        // Runs on every track, even when only one was loaded.
        for (var w = 0; w < WaveSoundTracks.Count; w++)
        {
            WaveSoundTracks[w].SetInicioCancion();
        }

        Procesando.SetActive(false);
        CursorGeneral.Cursor.value = 0;
        CargandoTracks = false;
        InitOptions();
        // The full re-layout and zoom run only when graphics were loaded.
        if (CargarGraficos)
            Refresh(true);

        yield return 0;
    }

    /// <summary>
    /// Re-applies both toggles so that views created since the last click match them.
    /// </summary>
    public void InitOptions()
    {
        ShowCursor_Click();
        ShowFX_Click();
    }

    /// <summary>
    /// Makes the visible span equal to the summed track durations. The second assignment goes
    /// through the same setter, so the layout runs twice.
    /// </summary>
    public void MostrarTodo()
    {
        TiempoTimeLine = DuracionTotalMezcla;
        TiempoTimeLineSIX = DuracionTotalMezcla;
    }

    public void MostarCursor()
    {
        CursorGeneral.Show();
    }


    /// <summary>
    /// Concatenates each track's XML under an unnamed node. Tracks without a song add an empty
    /// string.
    /// </summary>
    public StringBuilder Tracks_ToXML()
    {
        PTW_XML NodoTemporal = new PTW_XML();
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            NodoTemporal.CrearNodo("", WaveSoundTracks[i].Track.ToXML());
        }
        return NodoTemporal.XML;
    }

    public void Refresh(bool UpdateZoombool)
    {
        // Re-assigning the current value forces the setter to propagate and lay out again even
        // though the value is unchanged.
        TiempoTimeLine = _TiempoTimeLine;

        UpdateTrackPositions();
        if (UpdateZoombool)
            UpdateZoom(Zoom.value * MultiplicadorZoom);
    }


    /// <summary>
    /// Zoom_Drag already resizes the panel from the slider; the panel is then resized again with
    /// the value passed in.
    /// </summary>
    public void UpdateZoom(float ZoomConMultiplicadorZoom)
    {
        Zoom_Drag();
        PanelMontajeEscena.UpdateSizeZoom(ZoomConMultiplicadorZoom);
    }

    /// <summary>
    /// Sets the slider to 1/M so that slider × M equals 1. For example, with M = 3 the slider
    /// becomes 0.333, the zoom is 1, and TiempoTimeLine equals TiempoTimeLineSIX.
    /// </summary>
    public void ResetZoom_Click()
    {
        Zoom.value = 1f / MultiplicadorZoom;
        UpdateZoom(Zoom.value * MultiplicadorZoom);
    }

    /// <summary>
    /// Does nothing with no tracks. Otherwise it redoes hierarchy order, x positions, next-track
    /// links, indices and total duration, then content width, cursor range, options and the time
    /// label.
    /// </summary>
    public void UpdateTrackPositions()
    {
        if (WaveSoundTracks.Count == 0) return;
        var ancho = 0f;
        // Walking backwards and moving each view to the end leaves the sibling order reversed.
        // With 3 tracks it ends as 2, 1, 0, so track 0 is drawn last and on top.
        for (var i = WaveSoundTracks.Count - 1; i >= 0; i--)
        {
            WaveSoundTracks[i].gameObject.name = "Track " + i;
            WaveSoundTracks[i].gameObject.transform.SetAsLastSibling();
        }
        // Every track keeps the first track's y, so only x changes.
        var y = WaveSoundTracks[0].GetComponent<RectTransform>().anchoredPosition.y;
        var x = 0f;
        DuracionTotalMezcla = 0;
        
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            // x is the sum of the widths of all earlier tracks. Widths of 100 and 150 place the
            // third track at x = 250.
            if (i > 0)
            {
                x += WaveSoundTracks[i - 1].GetComponent<RectTransform>().rect.width;
            }
            WaveSoundTracks[i].GetComponent<RectTransform>().anchoredPosition =
                new Vector2(x, y);
            ancho += WaveSoundTracks[i].GetComponent<RectTransform>().rect.width;

            DuracionTotalMezcla += WaveSoundTracks[i].Track.Segundos;
            // Rebuilds the SiguienteTrack chain used by EsUltimo and FinalTransitionOUT_Offset;
            // the last track gets null.
            if (i < WaveSoundTracks.Count - 1)
                WaveSoundTracks[i].Track.SiguienteTrack = WaveSoundTracks[i + 1].Track;
            else
                WaveSoundTracks[i].Track.SiguienteTrack = null;

            WaveSoundTracks[i].Track.Index = i;
            WaveSoundTracks[i].RefreshRecuadroFX();
            WaveSoundTracks[i].RefreshTrack();
        }

        if (ancho < GetComponent<RectTransform>().rect.width)
        {
            ancho = GetComponent<RectTransform>().rect.width;
        }

        // The scroll content width finally follows the montage panel's width.
        ancho = PanelMontajeEscena.Rect.sizeDelta.x;

        TrackContentScroll.sizeDelta = new Vector2(ancho, TrackContentScroll.sizeDelta.y); 


        UpdateCursorMaxValue();
        InitOptions();
        LongitudTimeLine.GetComponent<RectTransform>().sizeDelta =
                new Vector2(GetComponent<RectTransform>().rect.width, LongitudTimeLine.GetComponent<RectTransform>().sizeDelta.y);
       
        UpdatetotalTime();
    }

    /// <summary>
    /// The cursor is measured in visible-span units. A 90 s mix with 30 s visible gives a maximum
    /// of 3, and anything that fits on screen gives 1. Cursor_Drag turns the value back into
    /// seconds.
    /// </summary>
    public void UpdateCursorMaxValue()
    {
        if (TiempoTimeLine < DuracionTotalMezcla)
            Cursor.maxValue = DuracionTotalMezcla / TiempoTimeLine;
        else Cursor.maxValue = 1;

    }

    /// <summary>
    /// Updates the hovered track every frame, and re-applies the span when _TiempoTimeLine no
    /// longer matches TiempoTimeLine0.
    /// </summary>
    private void Update()
    {
        if (WaveSoundTrackOver != null) WaveSoundTrackOver.UpdateSobre();
        if (TiempoTimeLine0 != TiempoTimeLine)
            TiempoTimeLine = _TiempoTimeLine;
    }

    public void ShowCursor_Click()
    {
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].VerCursorParcial = ShowCursor.isOn;
        }
    }

    public void ShowFX_Click()
    {
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].ShowFX(ShowFX.isOn);
        }
    }
    public void Cursor_Drag()
    {
        if (!CargandoTracks)
        {
            // Slider value times visible seconds: for example, 2.5 × 30 = 75 s.
            var tiempo = Cursor.value * _TiempoTimeLine; 
        Play(tiempo); 
        }
    }

    /// <summary>
    /// Seeks to a fraction of the active montage's duration, for example 0.5 of 120 s = 60 s.
    /// StopAll then silences everything, leaving TrackActivo and the cursor at that time with no
    /// track playing.
    /// </summary>
    public void PlayAndStopPorcentaje(float porcentaje)
    {
        CursorGeneral.SetPorcentaje(porcentaje);
        Play(porcentaje*helperPTW.SixActivo.Duracion);
        StopAll();
    }

    public void Cursor_DragEnd()
    {
    }


    public void ScrollbarTracks_Drag()
    {
        ScrollbarTracksDrag = true;
    }

    public void ScrollbarTracks_EndDrag()
    {
        ScrollbarTracksDrag = false;
    }


    /// <summary>
    /// Durations are summed until they pass tiempo. With tracks of 10, 20 and 15 s and tiempo = 25,
    /// the running sum reaches 30 at track 1, which plays from 25 − 10 = 15 s. The comparison is
    /// strict, so tiempo = 10 starts track 1 at 0. A time beyond 45 s plays nothing and leaves
    /// TrackActivo unchanged, but the panel is still shown.
    /// </summary>
    public void Play(float tiempo)
    {
        CursorGeneral.UpdateTiempo(tiempo);

        var limiteTracks = 0f;
        int trackActivo = -1;

        //Detener todos los tracks
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].Stop();
        }

        //caluclar track activo y ejecutar el track
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            limiteTracks = limiteTracks + WaveSoundTracks[i].Track.Segundos;
            if (limiteTracks > tiempo)
            {
                trackActivo = i;
                limiteTracks = limiteTracks - WaveSoundTracks[i].Track.Segundos;
                break;
            }
        }
        if (trackActivo != -1)
        {
            WaveSoundTracks[trackActivo].Play(tiempo - limiteTracks);
            TrackActivo = trackActivo;
        }
        Show();
    }

    /// <summary>
    /// Stores the index after TrackIndex in TrackActivoSiguiente and returns that view, or null
    /// past the end.
    /// </summary>
    public WaveSoundTrackPTWController DameSiguienteTrack(int TrackIndex)
    {
        TrackActivoSiguiente = TrackIndex;
        TrackActivoSiguiente++;
        if (TrackActivoSiguiente < WaveSoundTracks.Count) return WaveSoundTracks[TrackActivoSiguiente];
        else return null;
    }
    /// <summary>
    /// The track under the pointer, if any. Update calls its UpdateSobre every frame while it is
    /// non-null.
    /// </summary>
    internal WaveSoundTrackPTWController WaveSoundTrackOver;

    public void Awake()
    {
        // Unity's implicit bool on objects skips this when the panel is not assigned. The panel is
        // shown only when drawing is allowed.
        if (NoDibujarPanel)
        {
            NoDibujarPanel.SetActive(!NoDibujar);
        }
    }

    internal void ShowHide()
    {
        // Uses activeInHierarchy, so an inactive parent makes this choose Show even when this
        // object itself is already active.
        if (gameObject.activeInHierarchy)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        visible = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        visible = false;
    }

    /// <summary>
    /// Works on the track after TrackActivo and does nothing when there is none. If that track is
    /// idle and starts mid-song (inicio ≠ 0), it is started at minus the time left in the current
    /// track. Otherwise it starts at 0 only once the current time passes Final.
    /// </summary>
    public void ActivarSiguienteTrack(float TIME_TrackActual, TrackPTW TrackActual, float VolumenTrackSiguiente)
    {
        TrackActivoSiguiente = TrackActivo;
        TrackActivoSiguiente++;
        if (TrackActivoSiguiente < WaveSoundTracks.Count)
        {
            var TrackSiguiente = WaveSoundTracks[TrackActivoSiguiente].Track;

            if (!WaveSoundTracks[TrackActivoSiguiente].IsPlaying())
            {
                if (TrackSiguiente.inicio != 0)
                {
                    // Time left is Final − (out-transition start + time already spent in it). For
                    // example, Final 60, start 57 and 1 s elapsed gives Play(-2).
                    var tiempoQueFaltaParaLlegarAlFinal1 =

                                TrackActual.Final -
                                (
                                    TrackActual.TiempoinicioOUT()
                                    + TrackActual.SoundTransitionOUT_TiempoEjecutado(TIME_TrackActual)
                                );

                    WaveSoundTracks[TrackActivoSiguiente].Play(-tiempoQueFaltaParaLlegarAlFinal1);

                }
                else
                {
                    if (TIME_TrackActual > TrackActual.Final)
                        WaveSoundTracks[TrackActivoSiguiente].Play(0);
                }

            }
            // Runs on every call, even when the next track is already playing, so its volume
            // follows VolumenTrackSiguiente each time.
            WaveSoundTracks[TrackActivoSiguiente].AudioSource.volume =
                WaveSoundTracks[TrackActivoSiguiente].Track.VolumenTrack * VolumenTrackSiguiente;
        }
    }

    /// <summary>
    /// Requires TrackActivo to be a valid index. At the end of the list the index is stepped back
    /// so it stays on the last track.
    /// </summary>
    public void PlaySiguienteTrack()
    {
        WaveSoundTracks[TrackActivo].Stop();
        TrackActivo++;
        if (TrackActivo < WaveSoundTracks.Count)
        {
            if (!WaveSoundTracks[TrackActivo].IsPlaying())
            {
                WaveSoundTracks[TrackActivo].Play(0);
            }
        }
        else
        {
            TrackActivo--;  
        }
    }

    /// <summary>
    /// The model is unregistered from the montage before its view is destroyed. Refresh(false) then
    /// renumbers and re-chains the remaining tracks.
    /// </summary>
    internal void DeleteTrack(WaveSoundTrackPTWController waveSoundTrackPTWController)
    {
        helperPTW.SixActivo.SixMontajeActivo.Track_Del(waveSoundTrackPTWController.Track);
        WaveSoundTracks.Remove(waveSoundTrackPTWController);
        waveSoundTrackPTWController.Dispose();
        DestroyImmediate(waveSoundTrackPTWController.gameObject);
        System.GC.Collect();
        Refresh(false);
    }

    /// <summary>
    /// Inserts the copy right after its source and loads only that index.
    /// </summary>
    internal void CloneTrack_click(TrackPTW TrackPTW)
    {
        StopAll();
        var track = TrackPTW.Clone();
        var indexNewTrack = AddTrack(track, TrackPTW.Index + 1);
        Timing.RunCoroutine(CargarTracks(true, indexNewTrack));
    }

    internal void AddTrack_Click(TrackPTW TrackPTW)
    {
        StopAll();

        // Clearing the song on the stored copy releases its reference. The copy waits here until
        // AddTrackFromCancionSeleccionada receives the chosen song.
        TrackCancionSeleccionada = TrackPTW.Clone();
        TrackCancionSeleccionada.Cancion = null;

        // SendMessage calls the method named in Mensaje on AvisarA.
        AvisarA.SendMessage(Mensaje);
    }


    public void CargarPathTrackForPresentacion()
    {
        // Loads without graphics and asks for playback to start.
        CargarPathTrack(helperPTW.SixActivo.SixMontajeActivo.Tracks, helperPTW.SixActivo.Duracion, false, true);

    }

    private List<TrackPTW> Tracks;
    bool CargadosGraficos = false;

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the list is rebuilt only when there are tracks and
    /// either graphics are requested for the first time or no views exist yet. It then returns true
    /// while loading continues in the coroutine. Otherwise the existing views are only refreshed
    /// and false is returned.
    /// </summary>
    public bool CargarPathTrack(List<TrackPTW> Tracks, float duracion, bool CargarGraficos, bool IniciarPlay)
    {
        if (Tracks != null && (CargarGraficos==true && CargadosGraficos==false) ||  (Tracks != null && WaveSoundTracks.Count == 0))
        {
            this.Tracks = Tracks;
            Dispose();
            for (var i = 0; i < Tracks.Count; i++)
            {
                AddTrack(Tracks[i], -1);
            }
            TiempoTimeLineSIX = duracion; //en pantalla y en clase
            TiempoTimeLine = duracion;

            CargadosGraficos = CargarGraficos;
            Timing.RunCoroutine(CargarTracks(CargarGraficos, -1, IniciarPlay));
            return true;
        }
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].RefreshTrack();
            WaveSoundTracks[i].SetInicioCancion();
        }
        return false;
    }

    /// <summary>
    /// The new track takes TrackActivo as its Index, so it is inserted right after the active
    /// track. With no tracks that index is -1, which makes the insert index 0. It defaults to 6 s
    /// with 5% transitions.
    /// </summary>
    public void AddTrack_ClicK()
    {
        var track = new TrackPTW(0, 0, null);

        if (WaveSoundTracks.Count == 0) TrackActivo = -1;
        track.Index = TrackActivo;

        track.inicio = 0;
        track.Final = 6;

        track.SoundTransition.PorcentajeOut = 0.05f;
        track.SoundTransition.PorcentajeIn = 0.05f;

        AddTrack_Click(track);
    }

    /// <summary>
    /// Requires AddTrack_Click to have run first. Final is clamped to the song length: for example,
    /// the default 6 s with a 4 s song becomes 4.
    /// </summary>
    internal void AddTrackFromCancionSeleccionada(CancionPTW Cancion)
    {
        TrackCancionSeleccionada.Cancion = Cancion;
        TrackCancionSeleccionada.inicio = 0;
        if (TrackCancionSeleccionada.Final > Cancion.length) TrackCancionSeleccionada.Final = Cancion.length;
        var indexNewTrack = AddTrack(TrackCancionSeleccionada, TrackCancionSeleccionada.Index + 1);
        Timing.RunCoroutine(CargarTracks(true, indexNewTrack));
    }

    public void StopAll()
    {
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].Stop();
        }
    }

    internal void MoveLeft(WaveSoundTrackPTWController WaveSoundTrackPTWController)
    {
        WaveSoundTracks.Remove(WaveSoundTrackPTWController);
        // Track.Index still holds the old position, since only UpdateTrackPositions renumbers it.
        // Calling this on the first track inserts at -1, and List.Insert throws.
        var index = WaveSoundTrackPTWController.Track.Index - 1;
        WaveSoundTracks.Insert(index, WaveSoundTrackPTWController);
        UpdateTrackPositions();
    }

    internal void MoveRight(WaveSoundTrackPTWController WaveSoundTrackPTWController)
    {

        WaveSoundTracks.Remove(WaveSoundTrackPTWController);
        // Calling this on the last track inserts past the end of the shortened list, which throws.
        var index = WaveSoundTrackPTWController.Track.Index + 1;
        WaveSoundTracks.Insert(index, WaveSoundTrackPTWController);
        UpdateTrackPositions();
    }

    /// <summary>
    /// Formats the mix length as mm:ss, for example 125 s → "02:05".
    /// </summary>
    public void UpdatetotalTime()
    {

        var textInfo = CultureInfo.InvariantCulture;
        var min = DuracionTotalMezcla / 60;
        var seg = DuracionTotalMezcla % 60;
        TotalTime.text = ((int)min).ToString("00") + ":" + ((int)seg).ToString("00");
    }

    public void VolumenGeneralSlider_Drag()
    {
        // TrackPTW.VolumenTrack multiplies by this value.
        VolumenGeneral = VolumenGeneralSlider.value;
    }

    internal void PlaySix()
    {
        // SetParent(null) moves the panel to the root of the scene hierarchy while it plays.
        this.transform.SetParent(null);
        Show();
        CargarPathTrackForPresentacion();
    }

    internal void StopSix()
    {

        this.transform.SetParent(Padre);
        gameObject.ZOrder(0);
        StopAll();
    }

    public void ZoomDrag_Begin()
    {
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].ZoomDrag_Begin();
        }
    }

    public void Zoom_Drag()
    {
        // Visible seconds = full span / zoom. For example, 120 s at zoom 4 shows 30 s.
        var zoom = Zoom.value * MultiplicadorZoom;
        if (CancelZoomDrag) return;
        CancelZoomDrag = true;
        PanelMontajeEscena.UpdateSizeZoom(zoom);
        TiempoTimeLine = TiempoTimeLineSIX * (1f / zoom);
        CancelZoomDrag = false;

        TrackContentScroll.sizeDelta = new Vector2( PanelMontajeEscena.Rect.sizeDelta.x, TrackContentScroll.sizeDelta.y);
        TextZoom.text = "Reset";

        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].ZoomDrag();
        }

        // A Scrollbar clamps its value to 0..1, so cursor values above 1 pin it at the end.
        ScrollBar.value = Cursor.value;
    }


    public void ZoomDrag_End()
    {
        for (var i = 0; i < WaveSoundTracks.Count; i++)
        {
            WaveSoundTracks[i].ZoomDrag_End();
        }
    }
}
