/*
 * A debug panel that types a message into a UI Text one character at a time over a given duration,
 * using a Timing coroutine on the fixed-update segment. Showing or hiding the panel also switches
 * the interpreter's debugging flag, and on start the step-by-step control is made
 * non-interactable.
 */
using MovementEffects;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelDebugController : MonoBehaviour
{
    public Text Texto;

    string Mensaje;
    float TiempoMostrarMensajeSegundos;
    CoroutineHandle Handle;

    private void Start()
    {
        LUAPTW_Interprete.LuaControllers.LUAVisualScript.StepByStep.interactable = false;
    }
    public void MostarMensaje(string Mensaje, Color Color, float TiempoMostrarMensajeSegundos = 0.5f)
    {
        Texto.text = "";

        this.TiempoMostrarMensajeSegundos = TiempoMostrarMensajeSegundos;
        this.Mensaje = Mensaje;
        // While the panel is inactive the text is still cleared and the message stored, but the
        // colour is not applied and nothing is typed. Otherwise any running typing coroutine is
        // killed first, so two never append to the same text.
        if (gameObject.activeInHierarchy)
        {
            Texto.color = Color;
            Timing.KillCoroutines(Handle);
            Handle = Timing.RunCoroutine(MensajeAsync(Mensaje, TiempoMostrarMensajeSegundos), Segment.FixedUpdate);
        }
    }

    IEnumerator<float> MensajeAsync(string Mensaje, float TiempoMostrarMensajeSegundos)
    {

        Texto.text = "";

        // The total time is spread evenly across the characters: 0.5 seconds over a 10-character
        // message waits 0.05 seconds after each one.
        float retardoCaracter = TiempoMostrarMensajeSegundos / Mensaje.Length;

        for (int i = 0; i < Mensaje.Length; i++)
        {
            Texto.text += Mensaje.ToCharArray()[i];
            yield return Timing.WaitForSeconds(retardoCaracter);

        }

    }



    void Update()
    {
      
    }

    internal void SetActive(bool v)
    {
        gameObject.SetActive(v);

        LUAPTW_Interprete.DepurandoCodigo = v;

    }
}
