/*
 * Runs the director screen for one MontajeEscena. Show sends the main 3D camera into a render
 * texture shown by MonitorSalida, fills the camera monitor strip, loads the montage tracks into
 * the shared EditTrakerPTWController and copies duration and name into the form; Hide undoes this.
 * Cursor moves from PanelMontajeEscenaController update helperPTW and the key options. Play_Click
 * starts a PTWZoom that Update advances each frame until it finishes. Duration and name edits go
 * back through ToSix, and ToForm re-reads them.
 */
using PorralCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GUI_Realizacion_Controller : MonoBehaviour
{
    public Slider GeneralAnimationSpeed;
    public Text GeneralAnimationSpeedText;
    public GameObject PlayBoton;
    public GameObject PanelTaparKeyOptions;

    public Image FadeImage;
    public RectTransform Panel;

    public Color ColorModoRelizador;
    public Color ColorNormal;

    public PanelOpcionesKeyMontaje_Controller PanelOpcionesKeyMontaje;
    public PanelMontajeEscenaController PanelMontajeEscenaController;

    public GameObject Gui_SIX;
    public MonitorSalida_Controller MonitorSalida;
    public MonitoresCamara_Scrollview_Controller MonitoresCamara_Scrollview_Controller;
    public Transform TimeLineRoot;


    [HideInInspector]
    public EditTrakerPTWController EditTrakcerPTW;
    public MontajeEscena MontajeEscena;

    public Slider Cursor;
    public Vector2 AnchoredPosition_PathBar_Up;
    public Transform Padre_ParhBar_Up;
    public Vector2 SizeDelta_PathBar_Up;
    public Vector2 AnchorMAX_PathBar_Up;
    public Vector2 AnchorMin_PathBar_Up;
    public TextMeshProUGUI Tiempo;

    RenderTexture rendertexture;
    public Camera CamaraPrincipal;
    public bool _ejecutandoSix;
    /// <summary>
    /// Set while ToForm is filling the form; ToForm and GeneralAnimationSpeed_Change ignore calls
    /// made while it is true.
    /// </summary>
    bool Cargando = false;
    /// <summary>
    /// Every assignment calls Play_Click or Stop_click on the tracker, even when the value is
    /// unchanged, so the per-frame assignment in UpdateAnimacion repeats Play_Click each frame
    /// while playing.
    /// </summary>
    bool EjecutandoSIX
    {
        get
        {
            return _ejecutandoSix;
        }
        set
        {
            _ejecutandoSix = value;
            if (value)
            {
                EditTrakcerPTW.Play_Click();
            }
            else
            {
                EditTrakcerPTW.Stop_click();
            }
        }
    }




    public InputField Minutes, Seconds, Name;
    /// <summary>
    /// Created by Play_Click; it runs from the cursor value at play time up to 1.
    /// </summary>
    private PTWZoom PorcentajeAnimacion;

    public KeyMontaje Keymontaje0 { get; private set; }

    void Awake()
    {
        // Subscribed once in Awake; the handler keeps helperPTW and the key panel in step with the
        // montage cursor.
        PanelMontajeEscenaController.CursorCambiado += PanelMontajeEscenaController_CursorCambiado;

        PanelTaparKeyOptions.SetActive(true);
    }

    public void PanelMontajeEscenaController_CursorCambiado(float _CursorValor, float _CursorValueSobreMontaje)
    {
        // While a presentation plays, the stored percentages are left alone, but the key panel is
        // still refreshed below.
        if (helperPTW.IsPlayingPresentacion == false)
        {
            //Posicionar Key
            if (EjecutandoSIX == false)
            {
                // Seeks the tracker only when this screen's own playback is stopped.
                EditTrakcerPTW.PlayAndStopPorcentaje(_CursorValueSobreMontaje);
            }


            helperPTW.PorcentajeMontaje = _CursorValueSobreMontaje;
            helperPTW.Porcentaje = _CursorValor;

            helperPTW.Refresh(true);
        }

        UpdateCursores(helperPTW.KeyMontajeActiva);
    }

    public void CambiarDuracion_Click()
    {
        // Valor keeps the old duration so the cursor can be passed through CambiarBasePorcentual
        // with the old and new durations. Example: Minutes "2" and Seconds "30" give 2 * 60 + 30 =
        // 150.
        float Valor = helperPTW.SixActivo.Duracion;
        helperPTW.SixActivo.Duracion = (Minutes.text).ToINT() * 60 + (Seconds.text).ToINT();
        ToSix();
        Cursor.value = Cursor.value.CambiarBasePorcentual(Valor, helperPTW.SixActivo.Duracion);


    }
    public void ToSix()
    {
        helperPTW.SixActivo.SixMontajeActivo.Nombre = Name.text;        
        helperPTW.CintaMain_MeshEditor.CursorGeneral.ToForm();
        ToForm(true);
    }
    public void ToForm(bool CargadosTracks)
    {
        if (!Cargando)
        {
            Cargando = true;
            // Only the minutes and seconds parts go to the fields, each formatted with two digits,
            // so 5 becomes "05".
            PathBarController.ToTime(helperPTW.SixActivo.SixMontajeActivo.Duracion, out int h, out int m, out int s, out int ms);
            Minutes.text = m.ToString("00");
            Seconds.text = s.ToString("00");

            Name.text = helperPTW.SixActivo.SixMontajeActivo.Nombre;

            UpdateTiempo();
            PanelMontajeEscenaController.Refresh(true);
            UpdateCursores(helperPTW.KeyMontajeActiva);

            EditTrakcerPTW.TiempoTimeLineSIX = helperPTW.SixActivo.Duracion;

            // Show passes the result of CargarPathTrack here, so the tracker is refreshed only
            // when tracks were loaded.
            if (CargadosTracks)
            {
                EditTrakcerPTW.Refresh(true);
            }

            EditTrakcerPTW.Zoom_Drag();
            Cargando = false;
        }      
    }

    public void MarcarMonitorComoSeleccionado(long AssetID)
    {
        MonitoresCamara_Scrollview_Controller.MarcarMonitorComoSeleccionado(AssetID);
    }

    public void GenralAnimationSpeed_Reset()
    {
        GeneralAnimationSpeed.value = 1;
        GeneralAnimationSpeed_Change();
    }
    public void GeneralAnimationSpeed_Change()
    {
        if (!Cargando)
        {
            helperPTW.SixActivo.SixMontajeActivo.SpeedGeneral = GeneralAnimationSpeed.value;
            GeneralAnimationSpeedText.text = helperPTW.SixActivo.SixMontajeActivo.SpeedGeneralText;
        }
    }

    public void Show(MontajeEscena SixMontaje)
    {
        gameObject.SetActive(true);
        helperPTW.escenaMM.UpdatePathActivos();



        // A new montage gets full setup. Showing the same montage again only re-shows the tracker
        // and refreshes the form, reusing the camera and render texture set by an earlier Show.
        if (MontajeEscena != SixMontaje)
        {
            MontajeEscena = SixMontaje;

            //Cursor
            PanelMontajeEscenaController.Init(MontajeEscena);
            // Cursor is rebound to the panel's slider, and UpdateTiempo and Play_Click read it
            // from then on.
            PanelMontajeEscenaController.Cursor.value = helperPTW.PorcentajeMontaje;
            Cursor = PanelMontajeEscenaController.Cursor;

            //RenderTexture
            CamaraPrincipal = helperPTW.CamaraPrincipal_3D;
            // Created once at 600 x 350 with a 24-bit depth buffer, then reused for every later
            // montage.
            if (rendertexture == null)
            {
                rendertexture = new RenderTexture(600, 350, 24);
            }
            Panel.sizeDelta = new Vector2(Screen.width, Screen.height);
            CrearArrayMonitores(rendertexture);

            EditTrakcerPTW = helperPTW.EditTrakerPTWController;
            EditTrakcerPTW.Show();
            bool CargadosTracks = EditTrakcerPTW.CargarPathTrack(MontajeEscena.Tracks, MontajeEscena.Duracion, true, false);
            EditTrakcerPTW.gameObject.ZOrder(0);
            EditTrakcerPTW.transform.localScale = Vector3.one;

            EditTrakcerPTW.TiempoTimeLineSIX = MontajeEscena.Duracion;
            helperPTW.Refresh();

            ToForm(CargadosTracks);
            EditTrakcerPTW.ResetZoom_Click();
        }
        else
        {
            EditTrakcerPTW = helperPTW.EditTrakerPTWController;
            EditTrakcerPTW.Show();
            EditTrakcerPTW.gameObject.ZOrder(0);
            EditTrakcerPTW.transform.localScale = Vector3.one;

            ToForm(true);
        }

        rendertexture.name = "renderTexure Cam";
        // The main camera now renders into the texture shown by MonitorSalida instead of the
        // screen; Hide sets it back to null.
        CamaraPrincipal.targetTexture = rendertexture;
        helperPTW.ModoRealizador = true;
        Gui_SIX.SetActive(false);

    }

    public void Hide()
    {
        // Stops playback and resets the cursor before the camera output returns to the screen.
        Stop_Click();
        CamaraPrincipal.targetTexture = null;
        Gui_SIX.SetActive(true);
        gameObject.SetActive(false);
        helperPTW.ModoRealizador = false;
        helperPTW.Refresh();
    }

    void Update()
    {
        if (EjecutandoSIX)
        {
            UpdateAnimacion();
        }
    }


    #region Botones
    public void Play_Click()
    {
        var Valor = Cursor.value;
        PlayBoton.SetActive(false);
        // Runs from the cursor to 1 over the remaining time. Example: cursor 0.25 with duration
        // 120 gives 0.75 * 120 = 90 seconds, and playback starts at 0.25 * 120 = 30.
        PorcentajeAnimacion = new PTWZoom(Valor, 1, (1 - Valor) * helperPTW.SixActivo.Duracion, EaseType.Linear);
        helperPTW.EditTrakerPTWController.Play(Valor * helperPTW.SixActivo.Duracion);
        EditTrakcerPTW.Play(Cursor.value * helperPTW.SixActivo.Duracion);
        EjecutandoSIX = true;
    }

    public void UpdateAnimacion()
    {
        PorcentajeAnimacion.Update(helperPTW.SpeedEscena);
        PanelMontajeEscenaController.UpdateCursor(PorcentajeAnimacion.Valor);
        helperPTW.EditTrakerPTWController.ScrollBar.value = PorcentajeAnimacion.Valor;
        // Once TerminadoTotal is true, assigning false stops the tracker and ends the per-frame
        // calls from Update.
        EjecutandoSIX = (!PorcentajeAnimacion.TerminadoTotal);
    }

    public void Stop_Click()
    {
        Pause_Click();
        // Returning the cursor to 0 and refreshing the panel puts the montage back at its start.
        Cursor.value = 0;
        PanelMontajeEscenaController.Refresh(true);
        Pause_Click();
    }
    public void Pause_Click()
    {
        PlayBoton.SetActive(true);
        EditTrakcerPTW.StopAll();
        EjecutandoSIX = false;
        EditTrakcerPTW.StopAll();
    }
    public void ClearMontaje_Click()
    {

    }
    public void ClearMontajeFrom_Click()
    {

    }
    #endregion
    private void CrearArrayMonitores(RenderTexture rt)
    {
        // The strip gets one tile per scene camera and a back-reference to this controller for
        // selection callbacks; the output monitor shows rt.
        MonitoresCamara_Scrollview_Controller.CrearArrayMonitores(MontajeEscena);
        MonitoresCamara_Scrollview_Controller.GUI_Realizacion_Controller = this;
        MonitorSalida.Screen.texture = rt;
    }


    #region Cursores
    public void UpdateCursores(KeyMontaje Keymontaje)
    {
        Keymontaje0 = Keymontaje;
        UpdataPanelOpcionesMontaje(MontajeEscena, Keymontaje);
        PanelOpcionesKeyMontaje.UpdateCursores(Keymontaje);

        UpdateTiempo();
        PanelTaparKeyOptions.SetActive(Keymontaje == null);
    }

    public void UpdateTiempo()
    {
        // Cursor is a 0 to 1 fraction of the montage. For example, 0.5 of a 90-second montage
        // shows 45 seconds, including milliseconds.
        Tiempo.text = (Cursor.value * MontajeEscena.Duracion).ToTimeString(floatExtensions.TipoTimeToString.Milisegundos);
    }

    internal void UpdataPanelOpcionesMontaje(MontajeEscena Montaje, KeyMontaje KeyMontaje)
    {
        PanelOpcionesKeyMontaje.Init(Montaje, KeyMontaje);
        // Only a real key highlights its camera's monitor; with null, the monitor highlights stay
        // as they were.
        if (KeyMontaje != null)
        {
            MarcarMonitorComoSeleccionado(KeyMontaje.AssetID);
        }
    }

    public void EliminarKey()
    {
        PanelOpcionesKeyMontaje.EliminarKey_Click();
    }



    #endregion
}
