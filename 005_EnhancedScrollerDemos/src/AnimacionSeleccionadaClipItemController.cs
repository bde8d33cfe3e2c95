/*
 * Row for one clip in the selected-animations list, showing its name with total duration, the
 * configured repetitions and those remaining, all taken from its AnimationClipPTWReferencia.
 * Editing the repetitions field calls ToData, which writes the value back and refreshes the row.
 * The Eliminar button raises an event with the clip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AnimacionSeleccionadaClipItemController : MonoBehaviour
{
    public delegate void AnimationClipPTWNewDelegate(AnimationClipPTWNew clip);
    public event AnimationClipPTWNewDelegate Eliminar;

    public AnimationClipPTWNew ClipPTW;
    public Slider Progreso;
    public GameObject EjecutandoseImage;
    public Text Name;
    public InputField Veces;
    public InputField VecesRestantes;
    public AnimationClipPTWReferencia AnimacionReferencia;
    private bool _ejecutandose;

    public void Init(AnimationClipPTWNew clip, AnimationClipPTWReferencia AnimacionReferencia)
    {
        ClipPTW = clip;
        this.AnimacionReferencia = AnimacionReferencia;
        ToForm();
    }

    public void Eliminar_Click()
    {
        Eliminar?.Invoke(ClipPTW);
    }

    internal void ToForm()
    {
        // Any exception while filling the fields, such as a null reference, is swallowed and can
        // leave the fields partly updated.
        try
        {
            VecesRestantes.text = AnimacionReferencia.VecesRestantes.ToString();
            Veces.text = AnimacionReferencia.Veces.ToString();
            Name.text = ClipPTW.Clip.name + " (" + AnimacionReferencia.DuracionTotal.ToTimeString() + ")";
        }
        catch (Exception error)
        {

        }
    }

    public void ToData()
    {
        // Setting Veces also resets VecesRestantes to the same count, and the refreshed name shows
        // the new total; for example, a 2 s clip set to 3 shows 6 s.
        AnimacionReferencia.Veces = Veces.text.ToINT();
        ToForm();
    }

    public bool EliminarAsociado
    {
        get
        {
            return Eliminar != null;
        }
    }

    public bool Ejecutandose
    {
        get
        {
            return _ejecutandose;
        }
        // Each change shows or hides the running indicator and resets the progress bar to zero.
        set
        {
            EjecutandoseImage.SetActive(value);
            _ejecutandose = value;
            Progreso.value = 0;
        }
    }
}
