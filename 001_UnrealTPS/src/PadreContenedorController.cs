/*
 * Keeps a single active child in a container and tells the previous child to close before a new
 * one takes its place.
 */
using UnityEngine;

public class PadreContenedorController : MonoBehaviour
{
    public GameObject HijoActivo;

    private string MensajeAlForzarSalir;

    internal void SetHijo(GameObject Hijo, string MensajeAlForzarSalir)
    {
        if (Hijo != HijoActivo)
        {
            // Runs before the message name is overwritten, so the old child receives its own
            // closing message.
            DelHijo(HijoActivo);
        }
        this.MensajeAlForzarSalir = MensajeAlForzarSalir;
        HijoActivo = Hijo;
        gameObject.SetActive(true);
    }

    internal void DelHijo(GameObject Hijo)
    {
        if (Hijo != null && HijoActivo == Hijo)
        {
            Hijo.SendMessage(MensajeAlForzarSalir, true);
            HijoActivo = null;
            gameObject.SetActive(false);
        }
    }
}
