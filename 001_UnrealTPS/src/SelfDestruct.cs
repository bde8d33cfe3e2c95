/*
 * Destroys its GameObject lifeTime seconds after the timer starts. With MatarHijos, it removes
 * direct children when time is up instead, keeping HumoLibre children until they report
 * Finalizado, and destroys itself only once no children remain and MorirAlMataraLosHijos is set.
 * Setting that property restarts the timer, collects HumoLibre components, and makes Update fade
 * them by the elapsed fraction.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
    public AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller;



    public float lifeTime;
    public bool MatarHijos;
    public bool _MorirAlMataraLosHijos;
    public List<HumoLibre> HumosLibres;
    float Porcentaje;
    /// <summary>
    /// Setting true restarts the timer and rebuilds the list from this object and all its
    /// descendants, inactive ones included.
    /// </summary>
    public bool MorirAlMataraLosHijos
    {
        get
        {
            return _MorirAlMataraLosHijos;
        }

        set
        {
            _MorirAlMataraLosHijos = value;
            if (value)
            {
                InitTime();

                Transform[] Hijos = GetComponentsInChildren<Transform>(true);

                HumosLibres = new List<HumoLibre>();
                for (int i = 0; i < Hijos.Length; i++)
                {
                    var GHijo = Hijos[i].GetComponent<HumoLibre>();
                    if (GHijo)
                    {
                        HumosLibres.Add(GHijo);
                    }
                }
            }
        }
    }
    void Start()
    {
        InitTime();
    }

    float dieTime;
    void Update()
    {
        if (MorirAlMataraLosHijos)
        {
            if (HumosLibres != null)
            {
                // Fraction of lifeTime elapsed since the timer was last started, rising from 0 to 1.
                Porcentaje = lifeTime > 0 ? (Time.time - (dieTime - lifeTime)) / lifeTime : 1;
                // With lifeTime 2 and one second elapsed, Porcentaje is 0.5; after lifeTime passes
                // it is held at 1.
                if (Porcentaje > 1)
                {
                    Porcentaje = 1;
                }
                for (int e = 0; e < HumosLibres.Count; e++)
                {
                    HumosLibres[e].MainColorToBlack(Porcentaje);
                }
            }
        }

        // Once reached, this runs every frame, retrying children that are not yet finished.
        if (Time.time >= dieTime)
        {

            if (MatarHijos)
            {
                Transform[] Hijos = GetComponentsInChildren<Transform>(true);

                // Index 0 is skipped because it holds this object's own Transform, and only direct
                // children are destroyed.
                for (int i = 1; i < Hijos.Length; i++)
                {

                    if (Hijos[i].transform.parent.gameObject==gameObject)
                    {
                        var GHijo = Hijos[i].GetComponent<HumoLibre>();
                        if (!GHijo)
                        {
                            if (Hijos[i].gameObject != gameObject)
                            {
                                Destroy(Hijos[i].gameObject);
                            }
                        }
                        else
                        {
                            if (GHijo.Finalizado)
                            {
                                if (HumosLibres != null)
                                {
                                    HumosLibres.Remove(GHijo);
                                }
                                Destroy(Hijos[i].gameObject);
                            }

                        }
                    }
                 


                }

                // A length of 1 means no children were left at this frame's scan; destroyed
                // children disappear only at frame end, so self-destruction happens on a later
                // frame.
                if (Hijos.Length == 1 && MorirAlMataraLosHijos)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }



    }

    /// <summary>
    /// Start calls this, so a lifeTime set right after AddComponent, as Bala_Controller.Muerte
    /// does, is used for the timer.
    /// </summary>
    internal void InitTime()
    {
        dieTime = Time.time + lifeTime;
    }
}
