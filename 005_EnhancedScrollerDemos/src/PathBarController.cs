/*
 * A Unity UI bar for editing one animation path of an asset: a cursor slider, a keys track and a
 * subkeys track, path toggles, a path-name dropdown and copy/paste of whole paths.
 * Init(PathGameObject, ...) binds a path, subscribes to its events and rebuilds both tracks
 * through Init(keys, subkeys); Refresh repeats that rebuild whenever the path reports a change.
 * Moving the cursor goes through the Cursorvalue setter, which converts the bar's own percentage
 * into the global montage percentage in helperPTW and refreshes the scene. Several actions ask for
 * confirmation through HelperCache.MsgBox_Iniciar and continue in a method named by string
 * (ClearPath_MSG, DeletePath_MSG, PegarPath). OnDisable undoes the binding: it unsubscribes,
 * clears Path and resets the cursor.
 */
using MovementEffects;
using SolvotoCore;
using RTEditor_V12;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MeshMakerPTW;
public class PathBarController : MonoBehaviour
{
    public delegate void KeyAddDelegado();

    public delegate void ValorFloat(float _Cursorvalue, float _CursorValueSobreMontaje);

    /// <summary>
    /// Handlers set Cancel to true to stop the key removal; with several subscribers the value from
    /// the last one invoked is what the caller sees.
    /// </summary>
    public delegate void KeyBeforeDeleteDelegado(Key key, out bool Cancel);
    /// <summary>
    /// Lets handlers veto a paste before the confirmation box is shown.
    /// </summary>
    public delegate void BeforePegarPathDelegado(PathGameObject Path, out bool cancel);
    public delegate void SubKeyAddDelegado1(Propiedad_BasePTW subkey, out bool Cancel);



    /// <summary>
    /// Raised after the paste with the copied path and the objects that actually received a clone.
    /// </summary>
    public delegate void AfterPegarPathDelegado(PathGameObject Path, List<DrawPoligonPTW_Controller> ObjetosSeleccionados);


    public PanelAddTimeController PanelAddTime;




    public PanelColorAmbienteController PanelColorAmbienteController;

    public PanelKeysActivasController PanelKeysActivas;

    /// <summary>
    /// Static, so it is shared by every PathBarController; it stops a subkey-percentage event from
    /// starting a second Refresh while one is already running.
    /// </summary>
    public static bool SubkeyModificandoEventoCancel;
    public GameObject PanelCore;


    public PanelOpcionesSubkeyController PanelOpcionesSubkey;


    public PanelOpcionesPathBarController PanelOpcionesPathBar;

    public PathObjectController PathObjetoController;

    public DropDownEditablePTW NombrePath;

    public Slider Zoom;

    public SliderMultikeyController KeysController;
    /// <summary>
    /// Slider data for the keys track; RefreshFranjasKeys reads it, so it must be assigned before
    /// that runs.
    /// </summary>
    public List<SliderDataPath> Keys;

    public SliderMultikeyController SubkeysController;
    /// <summary>
    /// Subkey slider data already filtered to the colors selected in PanelKeysActivas.
    /// </summary>
    public List<SliderDataPath> Subkeys;

    public Sprite NoInterpolado;
    public event KeyBeforeDeleteDelegado BeforeKeyRemove;
    public event SubKeyAddDelegado1 BeforeSubKeyRemove;
    public event KeyAddDelegado KeyAdd;
    public event KeyAddDelegado SubKeyAdd;
    public event AfterPegarPathDelegado AfterPegarPath;
    public event BeforePegarPathDelegado BeforePegarPath;

    public Toggle Asincrono;

    public Toggle PingPong;

    public Toggle Loop;

    public ScrollRect ScrollRect;
    public Scrollbar ScrollbarHorizontal;

    /// <summary>
    /// Content size recorded in Awake; Zoom_Change keeps its height and changes only the width.
    /// </summary>
    public Vector2 SizeDelta0;

    /// <summary>
    /// Path remembered by CopiarPath_Click and cloned into each selected object by PegarPath.
    /// </summary>
    public PathGameObject PathCopiado;

    /// <summary>
    /// Out targets for ToTime; they hold the parts of the last formatted time.
    /// </summary>
    public int hour, mins, seconds;

    public TextMeshProUGUI Time;

    public Slider Cursor;
    /// <summary>
    /// The cursor position as a fraction of this path's own duration, as opposed to the
    /// montage-wide percentage kept in helperPTW.Porcentaje.
    /// </summary>
    float _Cursorvalue;

    public event ValorFloat CursorCambiado;
    /// <summary>
    /// Pulls the bar cursor back from the global montage cursor without raising CursorCambiado or
    /// refreshing the scene, unlike the Cursorvalue setter; it does nothing while no path is bound.
    /// </summary>
    public void SetCursorValueFromCursorMontaje()
    {
        if (Path != null)
        {
            _Cursorvalue = CursorValueMontaje_To_CursorValue;
            Cursor.value = _Cursorvalue;
            Path._porcentaje = _Cursorvalue;
            Path.PorcentajeCamara = _Cursorvalue;
            UpdateTimeText();
        }
    }

    float _CursorValue2CursorValueMontaje;
    /// <summary>
    /// Maps the local cursor onto the montage timeline: the value is rescaled with
    /// CambiarBasePorcentual from the followed path's duration to the active montage's duration,
    /// and then the path's InicioOffset is added.
    /// </summary>
    public float CursorValue_To_CursorValueMontaje
    {
        get
        {
            var PathActivo = Path.PathAssetFollow;
            float DuracionMontaje = helperPTW.SixActivo.SixMontajeActivo.Duracion;

            _CursorValue2CursorValueMontaje = _Cursorvalue.CambiarBasePorcentual(PathActivo.duracion, DuracionMontaje) + PathActivo.InicioOffset;
            return _CursorValue2CursorValueMontaje;
        }
    }

    internal float _CursorValueMontaje_To_CursorValue;
    /// <summary>
    /// The reverse mapping: the global helperPTW.Porcentaje and the path's InicioOffset are both
    /// rescaled from the montage duration to the path duration, and the offset is subtracted, so a
    /// path that starts later gets a smaller local value.
    /// </summary>
    public float CursorValueMontaje_To_CursorValue
    {
        get
        {
            var PathActivo = Path.PathAssetFollow;
            float DuracionMontaje = helperPTW.SixActivo.SixMontajeActivo.Duracion;
            float i = helperPTW.Porcentaje.CambiarBasePorcentual(DuracionMontaje, PathActivo.duracion) - PathActivo.InicioOffset.CambiarBasePorcentual(DuracionMontaje, PathActivo.duracion);

            _CursorValueMontaje_To_CursorValue = i;
            return _CursorValueMontaje_To_CursorValue;
        }
    }

    public void UpdateCursorFromCursorGeneral()
    {
        if (Path != null)
        {

            SetCursorValueFromCursorMontaje();
        }
    }
    public float Cursorvalue
    {
        get
        {
            return _Cursorvalue;
        }
        // Order matters here: the local value is stored and shown first, then converted and
        // published as the global percentage, and only after that are the cursor, form, time text,
        // listeners, scene and path drawing updated, so each of them reads the new position.
        set
        {
            _Cursorvalue = value;
            Cursor.value = value;

            _CursorValue2CursorValueMontaje = CursorValue_To_CursorValueMontaje;

            helperPTW.Porcentaje = _CursorValue2CursorValueMontaje;

            helperPTW.CintaMain_MeshEditor.CursorGeneral.ShowCursor();

            helperPTW.FormularioPropiedadesController.UpdateFormularioActivo();


            UpdateTimeText();

            CursorCambiado?.Invoke(_Cursorvalue, _CursorValue2CursorValueMontaje);

            helperPTW.Refresh(true);

            RedrawPath();

        }
    }

    /// <summary>
    /// For a normal path the text is a time (cursor fraction times the path duration, formatted by
    /// ToTime); for a camera asset it is a percentage with two decimals, for example 0.4567 shows
    /// "45.67%", and the camera percentage is synced too.
    /// </summary>
    public void UpdateTimeText()
    {
        if (Asset == null || !Asset.EsCamara)
        {
            Time.text = ToTime(((float)Cursor.value * Path.duracion), out hour, out mins, out seconds);
        }
        else
        {
            Path.PorcentajeCamara = Cursor.value;
            Time.text = (Cursor.value * 100.0f).ToString("0.00") + "%";
        }
    }
    public PathGameObject Path
    {
        get
        {
            return _path;
        }
        set
        {
            _path = value;
        }
    }
    /// <summary>
    /// Makes sure the scene's list of active paths is filled before a drag starts.
    /// </summary>
    public void Cursor_BeginDrag()
    {
        if (helperPTW.escena.PathActivosCount == 0)
        {
            helperPTW.escena.UpdatePathActivos();
        }

    }
    /// <summary>
    /// Set while code writes Cursor.value itself, so that Cursor_Drag ignores those writes and does
    /// not feed them back into the Cursorvalue setter.
    /// </summary>
    bool ModificandoCursor;
    /// <summary>
    /// True between a cursor drag and Cursor_Enddrag; it is mirrored into
    /// helperPTW.CancelModoRealizador.
    /// </summary>
    bool ArrastrandoCursor;
    /// <summary>
    /// Starts playback and listens to Ejecutado so that playback progress moves the cursor slider.
    /// </summary>
    public void Play_Click()
    {
        Path.Play();
        Path.PathAsincronoEjecutandose.Ejecutado += PathAsincronoEjecutandose_Ejecutado;

    }

    /// <summary>
    /// Playback updates only the slider and the time text; ModificandoCursor keeps Cursor_Drag from
    /// treating these writes as user input. Errors are swallowed so playback is not interrupted.
    /// </summary>
    private void PathAsincronoEjecutandose_Ejecutado(float valor)
    {
        ModificandoCursor = true;
        try
        {
            Cursor.value = valor;

            Time.text = ToTime(Cursor.value * Path.duracion, out hour, out mins, out seconds);

        }
        catch (Exception)
        {

        }

        ModificandoCursor = false;
    }

    /// <summary>
    /// Unsubscribes before stopping; any exception, for example with no path bound, is ignored.
    /// </summary>
    public void Stop_Click()
    {
        try
        {
            Path.PathAsincronoEjecutandose.Ejecutado -= PathAsincronoEjecutandose_Ejecutado;
            Path.Stop();
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Camera paths get a key at the main camera's current position and are refreshed explicitly;
    /// other paths create their key through DameKeyFromPathBar.
    /// </summary>
    public void MakeShotKey_click()
    {
        if (!Path.Escamara)
        {

            Path.DameKeyFromPathBar();
        }
        else
        {

            Path.AddCamaraKey(helperPTW.CamaraPrincipalTransformada.position);
            Path.RefreshFromPathBar();

        }

        RefreshPath();
    }

    /// <summary>
    /// Redraws only while this bar is active in the hierarchy and its path controller exists.
    /// </summary>
    public void RedrawPath()
    {
        if (this.gameObject.activeInHierarchy && !MethodExtenders.IsNull(this.PathObjetoController))
        {
            this.PathObjetoController.Redraw();
        }
    }

    /// <summary>
    /// Slider value changes count as user input only while the path is not playing; during playback
    /// the cursor follows Ejecutado instead.
    /// </summary>
    public void Cursor_Change()
    {
        if (!Path.IsPlaying)
        {
            Cursor_Drag();
        }

    }


    /// <summary>
    /// Applies the slider value through the Cursorvalue setter. It then clears any selection of
    /// orange keys and gives the mesh editor the path's own polygon as active, and tells an active
    /// gizmo to cancel while the drag lasts. If anything fails, the guard flag is reset so later
    /// drags still work.
    /// </summary>
    public void Cursor_Drag()
    {
        try
        {
            if (!ModificandoCursor)
            {
                helperPTW.RefreshSoloSeleccionados = true;
                ModificandoCursor = true;
                Cursorvalue = Cursor.value;

                ModificandoCursor = false;
                ArrastrandoCursor = true;
                helperPTW.CancelModoRealizador = ArrastrandoCursor;
                if (PathObjetoController.SeleccionadaKeyNaranja)
                {
                    PathObjetoController.DeseleccionarKeysNaranjas();
                    helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo = Path.Asset.DrawPoligonPTW_Controller;
                }
                if (helperPTW.CintaMain_MeshEditor.ActiveGizmo != null)
                {
                    Gizmo.Cancel = true;
                }
            }
        }
        catch (Exception)
        {
            ModificandoCursor = false;
        }


    }

    /// <summary>
    /// Ends the drag state that Cursor_Drag set: the gizmo is allowed again and
    /// CancelModoRealizador is cleared.
    /// </summary>
    public void Cursor_Enddrag()
    {
        if ((helperPTW.CintaMain_MeshEditor.ActiveGizmo != null))
        {
            Gizmo.Cancel = false;
        }
        ArrastrandoCursor = false;
        helperPTW.CancelModoRealizador = ArrastrandoCursor;


    }
    /// <summary>
    /// Runs once: wires the dropdown and slider events, links the subkeys slider to the keys
    /// slider, stores the base content size for zooming and registers this bar in helperPTW's list
    /// of bars.
    /// </summary>
    private void Awake()
    {
        RegistrarVentosFormulario();

        KeysController.Hijo = SubkeysController;

        SizeDelta0 = ScrollRect.content.sizeDelta;

        ThisRect = GetComponentInChildren<RectTransform>(true);
        helperPTW.PathBarController_Activos.AddIfnoExist(this);
    }
    /// <summary>
    /// Closing is delayed by 0.1 seconds so the pointer can move from the subkey into the options
    /// panel; CerrarOpcionesSubkeys_Invoke then closes it only if the pointer is not over the
    /// panel.
    /// </summary>
    void SubkeysController_OnPointerExit_InKey(SliderKeyItemController item)
    {
        if (PanelOpcionesSubkey != null)
        {
            SubkeyExit = item;
            Invoke("CerrarOpcionesSubkeys_Invoke", 0.1f);
        }
    }

    void SubkeysController_OnPointerEnter_InKey(SliderKeyItemController item)
    {
        if (PanelOpcionesSubkey != null)
        {
            List<SliderDataPath> listado = item.datas.OfType<SliderDataPath>().ToList();

            PanelOpcionesSubkey.Show(item, listado);
        }
    }
    public void CerrarOpcionesSubkeys_Invoke()
    {
        if (PanelOpcionesSubkey != null && !PanelOpcionesSubkey.SobreEl)
        {
            PanelOpcionesSubkey.Hide(SubkeyExit);
        }
    }
    /// <summary>
    /// A right click deletes every subkey grouped under the clicked item and rebuilds the tracks. A
    /// left click moves the cursor to the item and, for camera paths, recomputes the virtual camera
    /// position and the gizmo rotation.
    /// </summary>
    void SubkeysController_OnPointerClick_InKey(SliderKeyItemController item)
    {
        if (item.BotonDerecho_click)
        {
            List<SliderDataPath> subkeys = item.datas.OfType<SliderDataPath>().ToList();
            for (int i = 0, len = subkeys.Count; i < len; i++)
                Path.SubKeys.DeleteKeyPropiedad(subkeys[i].Subkey);
            Refresh();
            Path.RefreshFromPathBar();
        }
        else
        {
            Cursorvalue = item.value;

            if (Path.Escamara)
            {
                helperPTW.CineMachineCorePTW.CalcularCamaraPosition(((Asset)Path.Asset).VirtualCamara);
                helperPTW.CintaMain_MeshEditor.UpdateRotacionGizmo();
            }

        }
    }

    /// <summary>
    /// A right click removes every key under the item from the path, the slider and the scene
    /// drawing, then refreshes; a left click only moves the cursor there.
    /// </summary>
    private void KeysController_OnPointerClick_InKey(SliderKeyItemController item)
    {
        if (item.BotonDerecho_click)
        {
            List<SliderDataPath> keys = item.datas.OfType<SliderDataPath>().ToList();
            for (int i = 0, len = keys.Count; i < len; i++)
                Path.KeysRemove(keys[i].key);
            Refresh();
            PathObjetoController.KeysRemove(keys);
            Path.RefreshFromPathBar();
            helperPTW.CintaMain_MeshEditor.UpdateRotacionGizmo();
        }
        else
        {
            Cursorvalue = item.value;
        }
    }

    void Subkeys_ReinitBeforeEvent()
    {

        RefreshFranjasSubKeys();
    }

    private void Keys_ReinitBeforeEvent()
    {
        RefreshFranjasKeys();
    }

    /// <summary>
    /// Zoom widens the scroll content to Zoom.value and sets the horizontal scrollbar to the cursor
    /// fraction, so the view stays near the cursor.
    /// </summary>
    public void Zoom_Change()
    {
        ScrollRect.content.sizeDelta = new Vector2(Zoom.value, SizeDelta0.y);
        ScrollbarHorizontal.value = (float)Cursor.value;
    }

    private void Keys_OnPointerExit_InKey(SliderKeyItemController item)
    {
        SubkeysController.SetFranjasColorNormal();
        SubkeysController.ControlColor = false;
    }

    /// <summary>
    /// Holding Left Control while hovering a key switches the subkeys track to its control colors;
    /// leaving the key restores them.
    /// </summary>
    private void Keys_OnPointerEnter_InKey(SliderKeyItemController item)
    {
        if (Input.GetKey(KeyCode.LeftControl))
        {
            SubkeysController.SetFranjasControlColor();
            SubkeysController.ControlColor = true;
        }
    }

    /// <summary>
    /// Splits seconds into parts through whole milliseconds. For 75.5: millisecs 75500, hours 0,
    /// mins 1, seconds 15, remainder 500, giving "01:15:500". Hours are computed but not shown, and
    /// the remainder is padded to at least two digits.
    /// </summary>
    public static string ToTime(float duracion, out int hours, out int mins, out int seconds, out int millisecs)
    {
        millisecs = (int)((float)duracion * 1000);
        hours = millisecs / 3600000;
        mins = ((millisecs % 3600000) / 60000);
        seconds = ((millisecs % 60000) / 1000);
        millisecs = millisecs - ((hours * 3600000) + (mins * 60000) + (seconds * 1000));
        return mins.ToString("D2") + ":" +
            seconds.ToString("D2") + ":" +
            millisecs.ToString("D2");
    }
    /// <summary>
    /// Shorter overload: the seconds part is computed but dropped, and the last out parameter
    /// receives the millisecond remainder.
    /// </summary>
    public static string ToTime(float duracion, out int hours, out int mins, out int millisecs)
    {
        int seconds;
        return ToTime(duracion, out hours, out mins, out seconds, out millisecs);
    }
    public void AddPathTime_Click()
    {
        PanelAddTime.Init(Path, this);
    }
    private void Subkeys_KeyItemModificado(SliderKeyItemController item, ref bool cancel)
    {
        ToPath();
    }

    public void Asincrono_Click()
    {
        Path.Asincrono = Asincrono.isOn;
        ToPath();


    }


    public void PingPong_Click()
    {
        Path.PingPong = PingPong.isOn;
        ToPath();
    }


    public void Loop_click()
    {
        Path.Loop = Loop.isOn;

        ToPath();
    }
    /// <summary>
    /// Pushes the path toggle changes into the scene by a general helperPTW refresh.
    /// </summary>
    public void ToPath()
    {
        helperPTW.Refresh();
    }
    /// <summary>
    /// Copies the path flags into the toggles. PingPong is enabled only while Asincrono is enabled
    /// and on; with no path both are effectively disabled.
    /// </summary>
    public void ToForm()
    {
        if (Path != null)
        {
            Asincrono.isOn = Path.Asincrono;
            Asincrono.interactable = true;
            PingPong.isOn = Path.PingPong;
            Asincrono.interactable = true;
            PingPong.interactable = (Asincrono.interactable && Asincrono.isOn);
        }
        else
        {
            Asincrono.interactable = false;
            PingPong.interactable = (Asincrono.interactable && Asincrono.isOn);
        }
    }


    /// <summary>
    /// Objects hidden while this bar is enabled and shown again when it is disabled.
    /// </summary>
    public List<UnityEngine.GameObject> ObjetosOcultar = new List<UnityEngine.GameObject>();

    private PathGameObject _path;

    private AssetBase Asset;

    private SliderKeyItemController SubkeyExit;

    /// <summary>
    /// Besides hiding ObjetosOcultar, it raises the bottom edge of the debug log screen by this
    /// bar's height so the two do not overlap.
    /// </summary>
    private void OnEnable()
    {
        Ocultar(true);
        if (HelperCache.DebugLogScreen != null)
        {
            HelperCache.DebugLogScreen.offsetMin = new Vector2(HelperCache.DebugLogScreen.offsetMin.x, ThisRect.rect.height);
        }
    }


    /// <summary>
    /// Reverses the binding done by Init: unsubscribes from the path, clears Path, resets the
    /// cursor and shows the hidden objects again.
    /// </summary>
    private void OnDisable()
    {
        if (HelperCache.DebugLogScreen != null)
        {
            HelperCache.DebugLogScreen.offsetMin = new Vector2(HelperCache.DebugLogScreen.offsetMin.x, 0);
        }
        RegistrarEventos(false);

        Path = null;
        Cursor.value = 0;
        Activo = false;
        Ocultar(false);
    }

    public void Ocultar(bool value)
    {

        int i, len;
        for (i = 0, len = ObjetosOcultar.Count; i < len; i++)
        {
            ObjetosOcultar[i].SetActive(!value);
        }

    }

    internal bool Activo;
    public void Hide()
    {
        Hide(false);
    }
    /// <summary>
    /// While Cinemachine gizmos are being edited only the general cursor is hidden. Otherwise the
    /// bar closes if forced or currently active, unless orange keys are selected; Saliendo blocks
    /// nested closing.
    /// </summary>
    public void Hide(bool obligar)
    {
        if (helperPTW.CintaMain_MeshEditor.CinemachineEditandoGizmos)
        {
            helperPTW.CintaMain_MeshEditor.CursorGeneral.Hide();
        }
        else
        {
            Activo = false;
            helperPTW.CintaMain_MeshEditor.CursorGeneral.UpdatePathActivoItem();
            if (obligar || this.gameObject.activeInHierarchy)
            {
                if (!helperPTW.SeleccionadasKeysNaranjas && !Saliendo)
                {
                    Saliendo = true;
                    // Captured before SetActive(false) because that runs OnDisable, which sets
                    // Path to null.
                    var PathSaliendo = Path;
                    this.gameObject.SetActive(false);
                    PathObjetoController.DeseleccionarKeysNaranjas();
                    PathObjetoController.Hide();
                    try
                    {
                        // A path left without content is removed from its asset when the bar
                        // closes; errors here are ignored so the rest of the closing still runs.
                        if (PathSaliendo != null && PathSaliendo.EsPathVacio())
                        {
                            PathSaliendo.Asset.RemovePath(PathSaliendo);
                            Path = null;
                        }
                    }
                    catch (System.Exception)
                    {
                    }


                    helperPTW.CintaMain_MeshEditor.EscapeKey_Click();
                    PanelColorAmbienteController.Hide();
                    Saliendo = false;
                }
            }
        }
    }

    public void RegistrarVentosFormulario()
    {
        NombrePath.DelElemento += new DropDownEditablePTW.DelElementoDelegado(this.NombrePath_DelElemento);
        NombrePath.AddElemento += new DropDownEditablePTW.ElementoDelegado(this.NombrePath_AddElemento);
        NombrePath.ElementoSeleccionado += new DropDownEditablePTW.ElementoSeleccionadoDelegado(this.NombrePath_ElementoSeleccionado);
        NombrePath.Renombrado += new DropDownEditablePTW.RenameElementoDelegado(this.NombrePath_Renombrado);

        // The handler names say "Before", but they are attached to ReinitAfterEvent, so the
        // stripes are repainted after each slider rebuild.
        KeysController.KeyItemModificado += new SliderMultikeyController.KeyItemModificadoDelegado(this.Keys_KeyItemModificado);
        KeysController.OnPointerEnter_InKey += new SliderMultikeyController.KeyItemModificadoDelegado1(this.Keys_OnPointerEnter_InKey);
        KeysController.OnPointerExit_InKey += new SliderMultikeyController.KeyItemModificadoDelegado1(this.Keys_OnPointerExit_InKey);
        KeysController.ReinitAfterEvent += new SliderMultikeyController.ReinitDelegado(Keys_ReinitBeforeEvent);

        KeysController.OnPointerClick_InKey += new SliderMultikeyController.KeyItemModificadoDelegado1(this.KeysController_OnPointerClick_InKey);

        SubkeysController.ReinitAfterEvent += new SliderMultikeyController.ReinitDelegado(Subkeys_ReinitBeforeEvent);
        SubkeysController.KeyItemModificado += new SliderMultikeyController.KeyItemModificadoDelegado(this.Subkeys_KeyItemModificado);
        SubkeysController.OnPointerClick_InKey += new SliderMultikeyController.KeyItemModificadoDelegado1(this.SubkeysController_OnPointerClick_InKey);
        SubkeysController.OnPointerEnter_InKey += new SliderMultikeyController.KeyItemModificadoDelegado1(this.SubkeysController_OnPointerEnter_InKey);
        SubkeysController.OnPointerExit_InKey += new SliderMultikeyController.KeyItemModificadoDelegado1(this.SubkeysController_OnPointerExit_InKey);

    }

    public void ClearPath_Click()
    {
        HelperCache.MsgBox_Iniciar(gameObject, helperPTW.Traducir("Clear Path"), helperPTW.Traducir("Do you want clear path?")
                                , MsgboxIcon.Warning, MsgboxButtons.OKCancelCustom1, "ClearPath_MSG");

    }

    /// <summary>
    /// Called by name from the confirmation box; it clears the path and rebinds it with the
    /// dropdown reloaded.
    /// </summary>
    public void ClearPath_MSG()
    {
        Path.Clear();
        Init(Path, true);
    }


    /// <summary>
    /// With true it subscribes only when the path reports EventosAsociados as false; with false it
    /// always unsubscribes. Without a bound path it does nothing.
    /// </summary>
    public void RegistrarEventos(bool valor)
    {
        if (Path != null)
        {
            if (valor)
            {
                if (!Path.EventosAsociados)
                {
                    Path.KeyCreada += Path_KeyCreada;
                    Path.SubkeyModificadoPorcentaje += Path_SubkeyModificadoPorcentaje;
                    Path.BeforeSubkeyEliminada += Path_BeforeSubkeyEliminada;
                    Path.BeforeKeyEliminada += Path_BeforeKeyEliminada;

                }
            }
            else
            {
                Path.KeyCreada -= Path_KeyCreada;
                Path.SubkeyModificadoPorcentaje -= Path_SubkeyModificadoPorcentaje;
                Path.BeforeSubkeyEliminada -= Path_BeforeSubkeyEliminada;
                Path.BeforeKeyEliminada -= Path_BeforeKeyEliminada;

            }
        }
    }

    private void NombrePath_Renombrado(string NombreAntiguo, string NombreNuevo, ref bool Cancel)
    {
        Path.PathName = NombreNuevo;
    }

    /// <summary>
    /// Makes the chosen path the asset's active one at 0 percent and binds it. Sincrono is turned
    /// off only for the Asset.Refresh call and then restored.
    /// </summary>
    private void NombrePath_ElementoSeleccionado(DropDownDataPTW item)
    {
        PathOptionData pathOptionData = (PathOptionData)item;
        pathOptionData.Path.Asset.SetPathActivo_Basix(pathOptionData.Path);
        pathOptionData.Path.Porcentaje = 0;

        Init(pathOptionData.Path, false);

        var suno = pathOptionData.Path.Sincrono;
        pathOptionData.Path.Sincrono = false;
        Asset.Refresh(pathOptionData.Path, true);
        pathOptionData.Path.Sincrono = suno;
    }

    /// <summary>
    /// New paths are named from the asset's public name and the new count, for example the third
    /// path becomes "Name _ 3"; the dropdown then selects the last entry.
    /// </summary>
    private void NombrePath_AddElemento()
    {
        PathGameObject path = new PathGameObject(Asset);
        Asset.Paths.Add(path);
        path.PathName = Asset.NombreAssetPublico + " _ " + Asset.Paths.Count;
        Asset.PathActivo = path;
        Init(path, true);
        NombrePath.Select(Asset.Paths.Count - 1);
    }

    /// <summary>
    /// The dropdown never removes the item itself, because Cancel is always set. With more than one
    /// path a confirmation box runs DeletePath_MSG; the only path cannot be deleted.
    /// </summary>
    private void NombrePath_DelElemento(DropDownDataPTW item, ref bool Cancel)
    {
        if (Asset.Paths.Count > 1)
        {
            HelperCache.MsgBox_Iniciar(gameObject, helperPTW.Traducir("Delete Path"), helperPTW.Traducir("Do you want Delete path?")
                         , MsgboxIcon.Warning, MsgboxButtons.OKCancelCustom1, "DeletePath_MSG");
            Cancel = true;
        }
        else
        {
            Cancel = true;
        }
    }

    /// <summary>
    /// If the removed path was the default, the first remaining path becomes the default, and that
    /// first path is then bound.
    /// </summary>
    public void DeletePath_MSG()
    {
        Asset.Paths.Remove(Path);
        if (Path.IsDefault)
        {
            Asset.Paths.Paths[0].SetDefaultPath(helperPTW.SixActivo);
        }
        Init(Asset.Paths.Paths[0], true);
    }

    private void Keys_KeyItemModificado(SliderKeyItemController item, ref bool cancel)
    {
        if (!cancel)
        {
            ToPath();
        }
    }
    public void Dispose()
    {
        PathObjetoController.Dispose();
    }
    /// <summary>
    /// Rebuilds both tracks from slider data, then the path drawing, the scene's active paths and
    /// the toggles. Subkeys of unselected colors are dropped first.
    /// </summary>
    public void Init(List<SliderDataPath> Keys, List<SliderDataPath> Subkeys)
    {
        this.Keys = Keys;
        this.Subkeys = QuitarLasSubkeysNoSeleccionadas(Subkeys);

        KeysController.Init(Keys.OfType<SliderData>());
        RefreshFranjasKeys();

        SubkeysController.Init(this.Subkeys);
        RefreshFranjasSubKeys();

        RefreshPath();
        helperPTW.escena.UpdatePathActivos();

        ToForm();
    }

    /// <summary>
    /// Works on the given list in place. When a color is missing from the selection, every subkey
    /// of that color is removed and i = -1 restarts the scan. Example: colors A, B, A, C with only
    /// A selected leave A, A. An empty list is returned unchanged.
    /// </summary>
    private List<SliderDataPath> QuitarLasSubkeysNoSeleccionadas(List<SliderDataPath> subkeys)
    {
        var kas = PanelKeysActivas.Seleccionadas();
        for (int i = 0; i < subkeys.Count; i++)
        {
            var color = subkeys[i].color;
            if (!kas.Contains(color))
            {
                subkeys.RemoveAll(e => e.color == color);
                i = -1;
            }
        }
        return subkeys;
    }
    public void RefreshPath()
    {
        PathObjetoController.Init(Path, false);
    }

    public void RefreshPathifAssetSelected(Asset Asset)
    {
        if (Path != null && Path.Asset == Asset)
        {
            Init(Path.KeysToSliderPath(), Path.SubKeysToSliderPath());
        }
    }

    /// <summary>
    /// Interpolated keys get no sprite on their stripe and the others get NoInterpolado; the last
    /// key's stripe is hidden because nothing follows it. An empty list changes nothing.
    /// </summary>
    private void RefreshFranjasKeys()
    {
        for (int i = 0, len = Keys.Count; i < len; i++)
        {
            KeysController.SetFranjaSprite(Keys[i], Keys[i].Interpolado ? null : NoInterpolado);
            if (i + 1 == len)
            {
                KeysController.HideFranja(Keys[i].porcentaje);
            }
        }
    }

    /// <summary>
    /// Same stripe rule as RefreshFranjasKeys, applied to the filtered subkeys.
    /// </summary>
    private void RefreshFranjasSubKeys()
    {
        for (int i = 0, len = Subkeys.Count; i < len; i++)
        {
            SubkeysController.SetFranjaSprite(Subkeys[i], Subkeys[i].Interpolado ? null : NoInterpolado);
            if (i + 1 == len)
            {
                SubkeysController.HideFranja(Subkeys[i].porcentaje);
            }
        }
    }

    public void SetDefaultPath_Click()
    {

        Asset.Paths.SetDefaultPath(Path);
        Init(Path, true);
    }


    private bool Cargando;
    private bool Saliendo;

    private RectTransform ThisRect;

    internal void Init(PathGameObject Path, bool CargarComboPaths)
    {
        Init(Path, CargarComboPaths, false);

    }

    /// <summary>
    /// Cargando blocks a nested Init while the body runs. The old path is unsubscribed only when a
    /// different PathID is bound; Path and Asset are set before RegistrarEventos(true), which reads
    /// Path. Any exception is logged and swallowed.
    /// </summary>
    internal void Init(PathGameObject Path, bool CargarComboPaths, bool LlamadoalSeleccionarenJerarquia)
    {
        if (!Cargando)
        {
            try
            {
                Cargando = true;
                Activo = true;
                this.gameObject.SetActive(true);

                if (this.Path != null && this.Path.PathID != Path.PathID)
                {
                    RegistrarEventos(false);

                }
                PanelKeysActivas.Init(Path.Asset);
                this.Path = Path;

                PanelOpcionesPathBar.Init(Path.IsPlaying);


                this.Asset = Path.Asset;
                RegistrarEventos(true);

                Init(Path.KeysToSliderPath(), Path.SubKeysToSliderPath());

                if (CargarComboPaths)
                {
                    CargarPaths(Path);
                }


                // After the tracks are rebuilt, the bar cursor is synced from the global montage
                // cursor rather than reset.
                UpdateCursorFromCursorGeneral();

                ToTime(Path.duracion,out hour, out mins, out seconds);

                helperPTW.escenaMM.PathsActivos.AddIfnoExist(Path);
                helperPTW.CintaMain_MeshEditor.CursorGeneral.UpdatePathActivoItem();

              
            }
            catch (Exception)
            {
                DebugPTW.LogError("Error en PathBarController.Init()!!!");
            }
        }
        Cargando = false;
    }

    /// <summary>
    /// Fills the dropdown with all paths of the path's asset and selects this path by name.
    /// </summary>
    public void CargarPaths(PathGameObject Path)
    {

        NombrePath.Init(Path.Asset.ListaPaths.OfType<DropDownDataPTW>().ToList());
        NombrePath.Select(Path.PathName);


    }

    /// <summary>
    /// Reverses both keys and subkeys, then rebuilds this bar and refreshes the scene.
    /// </summary>
    public void ReversePath_click()
    {
        Path.ReverseKeys();
        Path.ReverseSubkeys();

        Refresh();
        helperPTW.Refresh();
    }

    private void Path_SubkeyModificadoPorcentaje(Propiedad_BasePTW subkey)
    {
        if (!SubkeyModificandoEventoCancel)
        {
            SubkeyModificandoEventoCancel = true;
            Refresh();
            SubkeyModificandoEventoCancel = false;
        }
    }

    /// <summary>
    /// Cancel starts false, so a removal goes ahead when nobody subscribes to BeforeKeyRemove.
    /// </summary>
    private void Path_BeforeKeyEliminada(Key key, out bool Cancel)
    {
        Cancel = false;
        BeforeKeyRemove?.Invoke(key, out Cancel);
    }

    private void Path_BeforeSubkeyEliminada(Propiedad_BasePTW subkey, out bool Cancel)
    {
        Cancel = false;

        BeforeSubKeyRemove?.Invoke(subkey, out Cancel);
    }

    /// <summary>
    /// Listeners hear of the new key before the tracks are rebuilt.
    /// </summary>
    private void Path_KeyCreada(Key key)
    {

        KeyAdd?.Invoke();
        Refresh();
    }

    /// <summary>
    /// Rebuilds the tracks from the bound path's current keys and subkeys; without a path it does
    /// nothing.
    /// </summary>
    public void Refresh()
    {
        if (Path != null)
        {
            Init(Path.KeysToSliderPath(), Path.SubKeysToSliderPath());
        }

    }

    internal void ActualizarKeysNaranjasDrag(Vector3 deltaTraslationDrag)
    {
        PathObjetoController.ActualizarKeysNaranjasDrag(deltaTraslationDrag);
        Asset.Refresh();
    }

    /// <summary>
    /// When EsEnviroment is false, PanelCore is shown only when one object is selected; otherwise
    /// it is always shown. The subkeys track is moved to a different fixed height in each case.
    /// </summary>
    internal void UpdatePanelCore(bool soloUnoSeleccionado, bool EsEnviroment)
    {
        if (!EsEnviroment)
        {
            PanelCore.SetActive(soloUnoSeleccionado);
            SubkeysController.GetComponent<RectTransform>().anchoredPosition = new Vector2(SubkeysController.GetComponent<RectTransform>().anchoredPosition.x, 70.6f);

        }
        else
        {
            SubkeysController.GetComponent<RectTransform>().anchoredPosition = new Vector2(SubkeysController.GetComponent<RectTransform>().anchoredPosition.x, 92.5f);
            PanelCore.SetActive(true);
        }
        PanelOpcionesPathBar.UpdateOpciones(soloUnoSeleccionado);
    }

    public void CopiarPath_Click()
    {
        PathCopiado = Path;
    }

    /// <summary>
    /// Does nothing until a path has been copied; BeforePegarPath can cancel before the
    /// confirmation box, which calls PegarPath by name.
    /// </summary>
    public void Pegar_Click()
    {
        if (PathCopiado != null)
        {
            var Cancelar = false;
            BeforePegarPath?.Invoke(PathCopiado, out Cancelar);

            if (!Cancelar) HelperCache.MsgBox_Iniciar(gameObject, "Paste Path", "Do you want Paste path into selected objects?",
                MsgboxIcon.Warning, MsgboxButtons.OKCancelCustom1, "PegarPath");
        }
    }

    internal void UpdateSubkeysPathBar()
    {
        Refresh();
    }

    /// <summary>
    /// Gives every selected object that has an asset its own clone of the copied path; objects
    /// without an asset are skipped. When exactly one object received a clone, that clone is bound
    /// and the bar is rebuilt for its asset.
    /// </summary>
    public void PegarPath()
    {
        List<DrawPoligonPTW_Controller> ObjetosSeleccionados = new List<DrawPoligonPTW_Controller>();
        var DrawPoligonPTW = helperPTW.CintaMain_MeshEditor.ObjetosSeleccionados;

        for (int i = 0, len = DrawPoligonPTW.Count; i < len; i++)
        {
            if (DrawPoligonPTW[i] != null && DrawPoligonPTW[i].Asset != null)
            {
                var Asset = DrawPoligonPTW[i].Asset;

                PathGameObject Pathtemp = new PathGameObject(Asset);
                Pathtemp = PathCopiado.Clone(Asset, true);

                Asset.PathsAdd(Pathtemp);

                ObjetosSeleccionados.Add(DrawPoligonPTW[i]);
            }
        }

        AfterPegarPath?.Invoke(PathCopiado, ObjetosSeleccionados);

        if (ObjetosSeleccionados.Count == 1)
        {
            Path = ObjetosSeleccionados[0].Asset.UltimoPathAñadido;
            RefreshPathifAssetSelected(ObjetosSeleccionados[0].Asset);
        }
    }

    internal void DeseleccionarKeysNaranjas()
    {
        if (PathObjetoController != null)
        {
            PathObjetoController.DeseleccionarKeysNaranjas();
        }
    }
}
