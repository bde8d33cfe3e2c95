/*
 * Base in-game canvas for a minigame. Init hands this canvas's timer to the minigame and
 * initializes the score list, and Dispose clears that list. A coroutine spawns a timed burst of
 * death effects at a position. Opciones and PreReplayMinijuego are virtual so that subclasses can
 * supply their own options and replay steps.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MinijuegoCanvasinGameBase : MonoBehaviour
{
    public TipoMinijuego Tipo;
    public TemporizadorMinijuego TemporizadorMinijuego;
    public ListaPuntuacionesMinijuegoBase ListaPuntuaciones = new ListaPuntuacionesMinijuegoBase();
    public GameObject EfectoMuertoPrefab;

    OpcionesEspecificasMinijuegoData _opciones;

    public virtual OpcionesEspecificasMinijuegoData Opciones
    {
        get
        {
            return _opciones;
        }

        set
        {
            _opciones = value;
        }
    }
    public MinijuegoBase minijuego;

    public JugadorBase Jugador
    {
        get
        {
            return MinijuegoBase.Yo;
        }

    }

    public virtual void PreReplayMinijuego()
    {

    }

    public virtual void Init(MinijuegoBase minijuego)
    {
        this.minijuego = minijuego;
        // The minigame takes its timer from this canvas, so the timer must be assigned before Init
        // runs.
        minijuego.TemporizadorMinijuego = this.TemporizadorMinijuego;
        if (ListaPuntuaciones != null)
        {
            ListaPuntuaciones.Init(minijuego);
        }
    }

    internal virtual void Dispose()
    {
        ListaPuntuaciones.Dispose();
    }

    public virtual void CrearSistemaParticulasMuerte(Vector3 posicionMuerto)
    {
        StartCoroutine(CrearParticulas(posicionMuerto));
    }
    /// <summary>
    /// Spawns ten copies of EfectoMuertoPrefab 0.35 seconds apart, about 3.5 seconds in all. Each
    /// copy is shifted by one random amount between -0.5 and 0.5 applied to both x and z, so the
    /// copies scatter along a diagonal through the death point.
    /// </summary>
    public IEnumerator CrearParticulas(Vector3 posicionMuerto)
    {
        int nEfectos = 10;
        for (int i = 0; i < nEfectos; i++)
        {
            GameObject efecto = Instantiate(EfectoMuertoPrefab);
            efecto.transform.position = posicionMuerto + new Vector3(1, 0, 1) * UnityEngine.Random.Range(-0.5f, 0.5f);
            yield return new WaitForSeconds(0.35f);
        }

    }
}
