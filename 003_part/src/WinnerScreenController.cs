/*
 * Runs the end-of-minigame screen. Init hides the overlay canvases and the main camera, fills a
 * ring graph with team scores and sends a result to the server. ToForm then starts the ShowGrafico
 * coroutine, which waits for the ring animation and then starts a zoom tween. When that tween
 * finishes, GraficoFin calls ShowWinner, which runs once: it plays a random win animation on the
 * FX camera's avatar and slides in the top-ten list. OnDisable, which Hide triggers, reverses this
 * by destroying the graph, restoring the avatar's position and animator, the sync flag and the
 * hidden canvases.
 */
using PorralCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class WinnerScreenController : MonoBehaviour
{
    /// <summary>
    /// Records the canvases this screen disabled, so ActivarCanvasesDesactivados turns back on only
    /// those.
    /// </summary>
    private List<Canvas> CanvasDesactivados = new List<Canvas>();
    public ListaPuntuacionesMinijuegoBase ListaTopTen;
    public AudioSource AudioSource;

    public EaseType Ease = EaseType.zoom_ease;
    public RuntimeAnimatorController[] AnimacionesWin;
    public Transform AvatarWinnerTransform;
    RuntimeAnimatorController AvatarRuntimeAnimator0;
    public Vector3 MiAvatarPosition0 { get; private set; }
    public AudioClip[] Audios;
    public PanelLogController PanelLog;
    public GameObject CanvasBotonesReplay;
    public GameObject ExitMiniGame;
    public GameObject PanelFoto;
    public Transform GraficoPosicionInicial;
    public CamaraCampeonesController CamaraCampeones;
    public CamaraFXCampeones FXCamera;
    public GameObject CanvasWinner;
    public TextMeshProUGUI EquipoCampeonLabel;
    public TextMeshProUGUI WinnerLabel;
    public Transform GraficoParent;
    public GameObject ZeroPoints;
    public Transform Estrellas;
    public Transform Particulas;
    public GameObject GraficoAnilloPrefab;
    [HideInInspector]
    public WMG_Ring_Graph GraficoAnillo;
    Canvas[] Canvases;
    MinijuegoBase Minijuego;
    public PTWZoomSync Zoom;
    bool Inicializado;
    bool SincronizarTransformadaEnteraAvatars0 = true;
    private void Awake()
    {
        // Passing true to FindObjectsOfType includes inactive canvases in the list that
        // DesactivarCanvas scans.
        if (!Inicializado)
            Canvases=UnityEngine.Object.FindObjectsOfType<Canvas>(true);

    }

    internal void HideWinner()
    {
        CanvasWinner.SetActive(false);
    }

    public void Init(MinijuegoBase Minijuego)
    {
        // Cleared first, so OnDisable moves an avatar only when this run set one in the champion
        // branch below.
        AvatarWinnerTransform = null;
        DesactivarCanvas();
        this.Minijuego = Minijuego;
        this.Minijuego.CalculaPuntuaciones();
        Minijuego.SoloQuedaUno(out JugadorBase Campeon);



        // A new ring graph is created on every Init; Dispose destroys it.
        GraficoAnillo = Instantiate(GraficoAnilloPrefab, GraficoParent).gameObject.GetComponent<WMG_Ring_Graph>();
        ToForm();
        Show();
        ListaTopTen.Init(Minijuego);
        ListaTopTen.UpdateListaTopTen();

        if (Minijuego.EquipoCampeon.Campeon == MinijuegoBase.Yo && Minijuego.MiAvatar != null)
        {
            MiAvatarPosition0 = Minijuego.MiAvatar.transform.position;
            // Moves the local winner's avatar 1000 units up; OnDisable puts it back at
            // MiAvatarPosition0.
            Minijuego.MiAvatar.transform.position += new Vector3(0, 1000, 0);
            AvatarWinnerTransform = Minijuego.MiAvatar.transform;
            AddVictoriaToServer();
        }
        else
        {
            AddPartidaToServer();
        }
        // The list is hidden here and shown later by ShowWinner.
        ListaTopTen.Hide();
        // The cursor is freed so the replay and exit buttons can be clicked.
        CursorPTW.visible = true;
        CursorPTW.lockState = CursorLockMode.None;

    }


    public void AddVictoriaToServer()
    {
        // Posts the user id, the minigame type and the time played as form fields.
        HTTPPTW HTTP = new HTTPPTW(HelperNetWork.ServidorURL + "/Formularios/Account/MiniJuegos/AddVictoria.aspx");
        HTTP.AddField("IDU", HelperNetWork.IDUsuario);
        HTTP.AddField("IDM", (int)Minijuego.Tipo);
        HTTP.AddField("IDM", Minijuego.TiempoJugado);
        HTTP.Send();
    }

    public void AddPartidaToServer()
    {
        HTTPPTW HTTP = new HTTPPTW(HelperNetWork.ServidorURL + "/Formularios/Account/MiniJuegos/AddVictoria.aspx");
        HTTP.AddField("IDU", HelperNetWork.IDUsuario);
        HTTP.AddField("IDM", (int)Minijuego.Tipo);
        HTTP.AddField("IDM", Minijuego.TiempoJugado);
        HTTP.Send();
    }
    public void DesactivarCanvas()
    {
        // Calling Awake again refreshes Canvases with every canvas that exists now.
        Awake();
        HelperNetWork.MainCamera.gameObject.SetActive(false);


        CanvasDesactivados.Clear();
        // Only screen-space overlay canvases that are active in the hierarchy are disabled and
        // recorded.
        for (int i = 0; i < Canvases.Length; i++)
            if (Canvases[i].renderMode == RenderMode.ScreenSpaceOverlay)
                if (Canvases[i].gameObject.activeInHierarchy)
                {
                    Canvases[i].enabled = false;
                    CanvasDesactivados.Add(Canvases[i]);
                }

    }
        public void ActivarCanvasesDesactivados()
    {
        HelperNetWork.MainCamera.gameObject.SetActive(true);

        // An exception on one entry, such as a destroyed canvas, is swallowed so the rest are
        // still re-enabled.
        for (int i = 0; i < CanvasDesactivados.Count; i++)
            try
            {
                CanvasDesactivados[i].enabled = true;

            }
            catch (Exception e)
            {
            }
    }


    private void ToForm()
    {
        AvatarRuntimeAnimator0 = null;
        CanvasBotonesReplay.SetActive(false);
        PanelFoto.SetActive(false);
        // Stays true only when every team has a PuntacionTotalNormalizada of 0.
        bool ermpate = true;

        GraficoAnillo.Start();
        GraficoAnillo.values.Clear();
        GraficoAnillo.labels.Clear();
        GraficoAnillo.bandColors.Clear();

        // Teams are sorted by index so the bands keep a fixed order.
        List<EquipoBase> Resultado = Minijuego.Equipos.OrderBy(w => w.index).ToList();

        for (int i = 0; i < Resultado.Count; i++)
        {
            EquipoBase equipo = Resultado[i];
            if (equipo.PuntacionTotalNormalizada != 0)
                ermpate = false;

            // The score is multiplied by 360, so 0.25 becomes 90.
            GraficoAnillo.values.Add(equipo.PuntacionTotalNormalizada * 360);
            GraficoAnillo.labels.Add(equipo.Nombre);
            GraficoAnillo.bandColors.Add(equipo.ColorEquipo.Color);
        }

        if (ermpate)
        {
            // With all scores at zero, the graph is not refreshed, ShowGrafico waits zero seconds,
            // and ZeroPoints is shown.
            GraficoAnillo.animDuration = 0;
            ZeroPoints.SetActive(true);
        }
        else
        {
            GraficoAnillo.animDuration = 5;
            ZeroPoints.SetActive(false);
            GraficoAnillo.Refresh();
        }
        // The object must be active before StartCoroutine, because Unity cannot start a coroutine
        // on an inactive GameObject.
        gameObject.SetActive(true);
        StartCoroutine(ShowGrafico());
    }


    public IEnumerator ShowGrafico()
    {
        AudioSource.clip = Audios[0];
        AudioSource.Play();
        GraficoAnillo.transform.position = GraficoPosicionInicial.position;
        GraficoAnillo.transform.localScale = Vector3.one * 2;
        // Waits for the ring animation, which is 5 seconds or 0 in the all-zero case.
        yield return new WaitForSeconds(GraficoAnillo.animDuration);
        // The tween reports progress to ValorCambiadoGrafico and ends in GraficoFin, which calls
        // ShowWinner.
        Zoom = new PTWZoomSync(0, 1, 1.0f, Ease, backandforth: false, 1, new PTWZoomSync.OnChangeValue(ValorCambiadoGrafico), new PTWZoomSync.OnFinishDelegate(GraficoFin));
    }

    private void ShowWinner()
    {
        // This guard makes later calls do nothing until OnDisable clears the flag.
        if (!ShowWinnerEjecutado)
        {
            HelperNetWork.ObligarMostrarAvatar = true;
            ShowWinnerEjecutado = true;
            ExitMiniGame.SetActive(Minijuego.HagoYoElMinijuego);

            // The previous value is saved here and restored in OnDisable.
            SincronizarTransformadaEnteraAvatars0 = HelperNetWork.SincronizarTransformadaEnteraAvatars;
            HelperNetWork.SincronizarTransformadaEnteraAvatars = false;
            PanelFoto.SetActive(true);
            CanvasBotonesReplay.SetActive(true);
            FXCamera.StartWin(Minijuego);
            // When FXCamera.Avatar is null, only the panels and buttons appear, with no animation,
            // label, sound or list.
            if (FXCamera.Avatar != null)
            {

                // The original controller is kept so Dispose can put it back.
                AvatarRuntimeAnimator0 = FXCamera.Avatar.GetComponentInChildren<Animator>().runtimeAnimatorController;
                // Seeding with the rendered frame count before choosing the win animation gives a
                // different pick on different frames.
                UnityEngine.Random.InitState(Time.renderedFrameCount);
                FXCamera.Avatar.GetComponentInChildren<Animator>().runtimeAnimatorController = AnimacionesWin[UnityEngine.Random.Range(0, AnimacionesWin.Length)];
                EquipoCampeonLabel.text = Minijuego.EquipoCampeon.Nombre;
                AudioSource.clip = Audios[1];
                AudioSource.Play();
                ListaTopTen.Show();
                // Tweens from 0 to 888; ToptepSaliendo applies each value as the list's y
                // position.
                Zoom = new PTWZoomSync(0, 666 + 222, 2f, Ease, backandforth: false, 1, new PTWZoomSync.OnChangeValue(ToptepSaliendo), new PTWZoomSync.OnFinishDelegate(ToptepSaliendoFin));
            }
        }
    }

    private void ToptepSaliendoFin(PTWZoomSync PTWZoom)
    {
    }

    private void ToptepSaliendo(float valor, PTWZoomSync PTWZoom)
    {

        // Keeps the current x and replaces only the y position.
        ListaTopTen.Myrect.anchoredPosition = new Vector2(ListaTopTen.Myrect.anchoredPosition.x, valor);
    }
    private void GraficoFin(PTWZoomSync PTWZoom)
    {
        ShowWinner();
    }

    private bool ShowWinnerEjecutado;

    public void Replay()
    {
        Hide();
        PanelLog.InitJuego();
    }
    public void Replay_Click()
    {
        MinijuegoBase.Replay_click_RaiseEvent();
        Replay();
    }


    public void Exit_Click()
    {
        if (Minijuego.HagoYoElMinijuego)
        {
            MinijuegoBase.ExitMinijuego_click_RaiseEvent();
            ExitMinijuegos();
        }
        else
            HelperNetWork.MsgBox_Iniciar(null, "Exit MiniGames", "Only the Creator can close this Screen... ;-) ", MsgboxIcon.Info, MsgboxButtons.OK, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
    }

    public void ExitMinijuegos()
    {
        Hide();
        PanelLog.DestroyMinijuegoCanvasinGameBaseACTIVO();
        MinijuegoBase.Activo = null;
    }

    private void ValorCambiadoGrafico(float valor, PTWZoomSync PTWZoom)
    {
        // A value of 0 gives scale 2 at the start position, 0.5 gives scale 1.5 halfway, and 1
        // gives scale 1 at the local origin.
        GraficoAnillo.transform.localScale = Vector3.one * (2 - valor);
        GraficoAnillo.transform.localPosition = Vector3.Lerp(GraficoPosicionInicial.localPosition, Vector3.zero, valor);
    }


    private void OnDisable()
    {
        // Dispose runs first, destroying the graph and restoring the avatar's animator.
        Dispose();
        // Each null check guards the next member access, so a missing minigame or champion skips
        // the move.
        if (Minijuego != null)
            if (Minijuego.EquipoCampeon != null)
                if (Minijuego.EquipoCampeon.Campeon == MinijuegoBase.Yo)
                    if (Minijuego.MiAvatar != null)
                        Minijuego.MiAvatar.transform.position = MiAvatarPosition0;
        if (AvatarWinnerTransform != null)
            AvatarWinnerTransform.position = MiAvatarPosition0;

        CanvasBotonesReplay.SetActive(false);
        HelperNetWork.SincronizarTransformadaEnteraAvatars = SincronizarTransformadaEnteraAvatars0;
        ShowWinnerEjecutado = false;
        HelperNetWork.ObligarMostrarAvatar = false;
        // Also reactivates the main camera that DesactivarCanvas turned off.
        ActivarCanvasesDesactivados();
    }

    public void Dispose()
    {
        if (GraficoAnillo != null)
            Destroy(GraficoAnillo.gameObject);


        // A missing avatar or Animator throws here, and the exception is swallowed.
        try
        {
            if (AvatarRuntimeAnimator0 != null)
                FXCamera.Avatar.GetComponentInChildren<Animator>().runtimeAnimatorController = AvatarRuntimeAnimator0;
        }
        catch (Exception e)
        {
        }

    }

    public void Show()
    {
        gameObject.SetActive(true);
        CanvasWinner.SetActive(true);
    }


    public void ShowforFX(Canvas CanvasParaAplicarEfectos)
    {
        Show();
        // CanvasWinner is hidden again after Show. The given canvas is rendered by the FX camera,
        // and because it is no longer overlay, DesactivarCanvas leaves it enabled.
        CanvasWinner.SetActive(false);
        CanvasParaAplicarEfectos.renderMode = RenderMode.ScreenSpaceCamera;
        CanvasParaAplicarEfectos.worldCamera = FXCamera.CamaraFX;
        DesactivarCanvas();
    }

    public void Hide()
    {
        // Deactivating the object raises OnDisable, which runs the restore steps.
        gameObject.SetActive(false);
        CanvasWinner.SetActive(false);
    }
}
