/*
 * Drives the active minigame from Unity's update loops and hides its own GameObject as soon as no
 * minigame is active. Update forwards to UpdateMinijuego and FixedUpdate to the minigame's
 * FixedUpdate. InitMinijuego marks the game as playing and shows the canvas.
 */
using PorralCore;
using UnityEngine;

public class CanvasPuntosMinijuegoPlayMode : MonoBehaviour
{
    public Camera CamaraFX;
    public MinijuegoBase Minijuego
    {
        get
        {
            return MinijuegoBase.Activo;
        }
    }

    public void Update()
    {
        if (Minijuego != null)
        {
            Minijuego.UpdateMinijuego();
        }
        else
        {

            Hide();
        }
    }

    public void FixedUpdate()
    {
        if (Minijuego != null)
        {
            Minijuego.FixedUpdate();
        }
        else
        {

            Hide();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Needs MinijuegoBase.Activo to be set, because it writes JugandoJuego on it before showing.
    /// </summary>
    internal void InitMinijuego()
    {
        Minijuego.JugandoJuego = true;
        Show();
    }
}
