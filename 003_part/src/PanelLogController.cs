/*
 * Message and countdown overlay. Showlog shows text on a coloured background and hides it after 10
 * seconds. StartCountDown spawns an effect, shows the winner screen for effects and runs one
 * PTWZoomSync animation per number from InicioCuentaAtras down to zero. Each animation's change
 * callback scales and fades the number, and its finish callback starts the next animation or, at
 * zero, tears down the overlay and starts the game on the instance that runs it.
 * IniciarPartidaPorMensaje starts play directly, and cancelling restores the canvas and can raise
 * the cancel event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using PorralCore;

public class PanelLogController : MonoBehaviour
{
    public MiniJuegosController MinijuegosController;
    public Canvas Canvas;
    public TextMeshProUGUI Caption;
    public TextMeshProUGUI NumerosCuenta;
    public WinnerScreenController WinScreenController;
    public Button Cancel;

    public Image Fondo;

    public int InicioCuentaAtras = 6;
    int Numero;
    public PTWZoomSync Zoom;



    public AudioSource Audio;
    public AudioSource AudioFanfarria;
    public AudioClip[] AudiosCuentraAtras;
    public EaseType EaseType = EaseType.OutBounce;
    public GameObject CountDownEffectPrefab;
    GameObject CountDownEffect;


    public void Showlog(string Texto, Color ColorFondo)
    {

        
        Show();
        Caption.text = Texto;
        Caption.gameObject.SetActive(true);
        NumerosCuenta.gameObject.SetActive(false);
        Fondo.color = ColorFondo;

        StartCoroutine(Finalizar());
    }
    IEnumerator Finalizar() {

        yield return new WaitForSeconds(10f);
        Hide();
    }

    public void Hide() {
        this.gameObject.SetActive(false);
        Caption.gameObject.SetActive(false);
        NumerosCuenta.gameObject.SetActive(false);
        Caption.text = "";

    }
    public void Show() {
        this.gameObject.SetActive(true);
    }

    public void Cancel_click() {
        CancelCountDown(true);
    }
    public void CancelCountDown( bool SendMensaje) {
        // This also stops a pending Finalizar hide started by Showlog.
        StopAllCoroutines();
        if (Zoom != null) Zoom.Dispose();
        Canvas.renderMode = RenderMode.ScreenSpaceOverlay;

        // Cancel_click passes true; a false argument skips raising the cancel event.
        if (SendMensaje)  MinijuegoBase.CancelCountDown_click_RaiseEvent();

        WinScreenController.Hide();
        Destroy(CountDownEffect);

        this.Hide();


    }

    internal void StartCountDown ()
    {
        CountDown();
    }

  
    void CountDown() {

        CountDownEffect = Instantiate(CountDownEffectPrefab, WinScreenController.Particulas);
        Show();
        WinScreenController.ShowforFX(Canvas);

        
        // Numero counts down once per finished animation; its value selects the text shown.
        Numero = InicioCuentaAtras;

        Audio.clip = AudiosCuentraAtras[0];
        Audio.Play();

        NumerosCuenta.gameObject.SetActive(false);

        Zoom = new PTWZoomSync(0, 1f, 1f, EaseType, false, 1, NumeroValorCambiado, NumeroValorFinish );
      
    }

    public void IniciarPartidaPorMensaje()
    {
        // Zoom must already exist, meaning a countdown was started before this message arrives.
        Zoom.Dispose();
        PreinitMinijuego();

        InitJuego();
    }

    private void PreinitMinijuego()
    {
        Canvas.renderMode = RenderMode.ScreenSpaceOverlay;

        WinScreenController.Hide();

        Destroy(CountDownEffect);

        this.Hide();
        this.MinijuegosController.Hide();
    }

    public void InitJuego() {
        this.MinijuegosController.InitJuego();

        // The start event is raised only after the in-game canvas and game are set up.
        MinijuegoBase.StartGameRaiseEvent();

    }

    public void DestroyMinijuegoCanvasinGameBaseACTIVO()
    {
        if(MinijuegosController != null) MinijuegosController.DestroyMinijuegoCanvasinGameBaseACTIVO();
    }

    private void NumeroValorFinish(PTWZoomSync PTWZoom)
    {
        // With InicioCuentaAtras at 6, seven animations run showing 6, 5, 4, 3, 2, 1 and then "GO,
        // GO, GO!!!". The game starts when the animation with Numero at 0 finishes.
        if (Numero == 0)
        {
            PreinitMinijuego();
            // Only the instance that runs the game calls InitJuego here; the others just close the
            // overlay.
            if (MinijuegoBase.Activo.HagoYoElMinijuego)
            {
                InitJuego();
            }
        }
        else
        {
            Numero--;
            Audio.Play();
            // The second clip starts once Numero reaches 2 or below and is not restarted while it
            // is still playing.
            if (Numero <= 2 && !AudioFanfarria.isPlaying)
            {
                AudioFanfarria.clip = AudiosCuentraAtras[1];
                AudioFanfarria.Play();
            }
            Zoom = new PTWZoomSync(0, 1f, 1f, EaseType, false, 1, NumeroValorCambiado, NumeroValorFinish);
        }
    }

    void NumeroValorCambiado(float valor, PTWZoomSync PTWZoom)
    {
        NumerosCuenta.gameObject.SetActive(true);
        NumerosCuenta.text = Numero == 0 ? "GO, GO, GO!!!" : Numero.ToString();
        // valor drives both scale and fade, so at 0.5 the number is drawn at 0.75 scale with half
        // opacity.
        NumerosCuenta.transform.localScale = Vector3.one * (valor * 1.5f);
        NumerosCuenta.color = new Color(NumerosCuenta.color.r, NumerosCuenta.color.g, NumerosCuenta.color.b, 1 - valor);
    }
}
