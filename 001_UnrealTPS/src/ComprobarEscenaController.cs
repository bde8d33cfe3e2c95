/*
 * The scene-check panel. A timer created in Start counts down between map checks, and UpdatePTW
 * shows the remaining time with the check button enabled. UpdateCargaEscena shows regeneration
 * progress and the worker queue, and keeps the button disabled until the queue is empty. ReStart
 * resets the timer and reports the result and the number of areas checked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComprobarEscenaController : MonoBehaviour
{

    #region Fields--------------------------------------------------------------
    /// <summary>
    /// Timer length, passed to TimerPTW in Start and again in ReStart.
    /// </summary>
    public float TiempoComprobacionMapa = 15000;
    public TimerPTW ComprobarMapa;

    public Text TiempoControlarEscena;
    public Text EstadoComprobacion;
    public Slider ProgresoCreacionEscena;
    public Text HilosdeTrabajo;
    public Button CheckEscena;

    [HideInInspector]
    public byte[] MapaOK;
    #endregion Fields

    #region Unity CallBacks-----------------------------------------------------
    void Start()
    {
        EstadoComprobacion.text = "Escena no Comprobada";
        ComprobarMapa = new TimerPTW(TiempoComprobacionMapa, true);
        CheckEscena.interactable = true;
    }
    #endregion Unity CallBacks

    public void UpdatePTW()
    {
        TiempoControlarEscena.text = ComprobarMapa.TiempoRestanteString;
        ProgresoCreacionEscena.gameObject.SetActive(false);
        CheckEscena.interactable = true;
    }

    internal void ReStart(bool TodoOK, int AreasComprobadas)
    {
        // The timer exists only once Start has run; before that, ReStart only updates the status
        // text.
        if (ComprobarMapa != null)
            ComprobarMapa.ReStart(TiempoComprobacionMapa);
        EstadoComprobacion.text = "Estado: " + (TodoOK ? "OK" : "Error") + " Areas: " + AreasComprobadas;
    }

    internal void UpdateCargaEscena(string Texto)
    {
        TiempoControlarEscena.text = Texto;
        ProgresoCreacionEscena.value = EnviromentPTW.EnviromentPTW_Controller.RegenerandoPorcentaje;
        HilosdeTrabajo.text = "Worker Threats: " + EnviromentPTW.EnviromentPTW_Controller.ThreadWorkerqueueCount;
        ProgresoCreacionEscena.gameObject.SetActive(true);
        CheckEscena.interactable = false;
        // The button is re-enabled as soon as the worker queue count reaches 0.
        if (EnviromentPTW.EnviromentPTW_Controller.ThreadWorkerqueueCount == 0)
        {
            CheckEscena.interactable = true;
        }
    }
}
