/*
 * Plays a short lip-sync pulse: added phonemes ramp their morphs up from zero over
 * TiempoEjecucion0 seconds, then ramp back down at double speed, after which every morph is reset
 * and the list emptied. Update must be called once per frame; AddFonema starts the cycle and
 * ClearFonemas ends it, and nothing runs while SincronizacionLabial is false.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimacionLabiosPTW
{
    public Morph3DPTW Morph3DPTW;
    private float tiempo = 0;
    public bool Ejecutando = false;
    public float TiempoEjecucionFonemas = 0.1f;
    [Range(0, 100)]
    public float IntensidadMinimaFonema = 50;
    [Range(1, 1000)]
    public int FonemaMultiplier = 100;
    public List<Fonema> Fonemas = new List<Fonema>();
    public bool ClearingFonemas = false;
    public float TiempoEjecucion0 = 0.15f;
    public int FonemasSimultaneos = 2;
    internal bool SincronizacionLabial = true;



    public AnimacionLabiosPTW(Morph3DPTW Morph3DPTW)
    {
        this.Morph3DPTW = Morph3DPTW;
    }
    public void Update()
    {
        if (SincronizacionLabial==false)
        {
            return;
        }
        if (Ejecutando == true && ClearingFonemas==false)
        {

            tiempo += Time.deltaTime;

            // Rising phase: porcentaje grows from 0 toward 1, e.g. with the default 0.15 s, at
            // 0.075 s each phoneme sits at half its target.
            if (tiempo < TiempoEjecucion0)
            {
                var porcentaje = tiempo / TiempoEjecucion0;
                for (int i = 0; i < Fonemas.Count; i++)
                {
                    Fonemas[i].Update(porcentaje);
                }
            }
            else
            {
                // Ejecutando stays true while clearing, so the ClearingFonemas test above sends
                // later frames to the falling branch.
                ClearingFonemas = true;
            }
        }
        else
        {
            if (ClearingFonemas == true)
            {
                
                ClearingFonemas = true;
                // Time runs back twice as fast, so the default 0.15 s rise takes 0.075 s to fall.
                tiempo -= Time.deltaTime * 2;
                var porcentaje = tiempo / TiempoEjecucion0;
                for (int i = 0; i < Fonemas.Count; i++)
                {
                    Fonemas[i].Update(porcentaje);
                }
                // Once the fraction drops below zero the cycle ends, and the next AddFonema starts
                // a fresh rise.
                if (porcentaje < 0)
                {
                   ClearFonemas();
                }
            }
          
        }
    }

    public void AddFonema(Fonema Fonema)
    {
        Fonemas.Add(Fonema);
        Ejecutando = true;
    }

    public void ClearFonemas()
    {
        ClearingFonemas = false;
        for (int i = 0; i < Fonemas.Count; i++)
        {
            // Morphs are left at 0.01 before the mesh is refreshed and the list is dropped.
            Fonemas[i].Morph.value = 0.01f;
        }
        Morph3DPTW.RefreshMesh();
        Fonemas.Clear();
        tiempo = 0;
        Ejecutando = false;
    }
}
