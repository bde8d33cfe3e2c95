/*
 * Maps a percentage from an old segment onto a new segment linearly, keeping its relative
 * position, and rounds the result to four decimals.
 */
using System;
using UnityEngine;

internal class PorcentajePTW
{
    private Vector2 SegmentoAntiguo = new(0f, 1f);
    private Vector2 SegmentoNuevo = new(0f, 1f);

    public PorcentajePTW(Vector2 Inicio_Fin_SegmentoAntiguo)
    {
        SegmentoAntiguo = Inicio_Fin_SegmentoAntiguo;
    }

    public float Antiguo_InicioSegmento
    {
        get => SegmentoAntiguo.x;
    }

    public float Antiguo_Finsegmento
    {
        get => SegmentoAntiguo.y;
    }

    public float TamanoSegmentoAntiguo
    {
        get => Antiguo_Finsegmento - Antiguo_InicioSegmento;
    }

    public float PorcentajeNuevo(Vector2 Inicio_Fin_SegmentoNuevo, float AntiguoPorcentaje)
    {
        try
        {
            if (TamanoSegmentoAntiguo != 0)
            {
                // Example: old segment (0.2, 0.6), new (0.5, 0.7) and value 0.4 give a relative
                // 0.5, then 0.5*0.2 + 0.2 + (0.5 - 0.2) = 0.6.
                var Porcentaje = (AntiguoPorcentaje - Antiguo_InicioSegmento) / TamanoSegmentoAntiguo;
                var TamañoSegmentoNuevo = Inicio_Fin_SegmentoNuevo.y - Inicio_Fin_SegmentoNuevo.x;
                var ValorNUEVO =
                    Porcentaje * TamañoSegmentoNuevo + Antiguo_InicioSegmento +
                    (Inicio_Fin_SegmentoNuevo.x - Antiguo_InicioSegmento);

                return helperPTW.Round(ValorNUEVO, 4);
            }

            // A zero-length old segment has no relative position, so the end of the new segment is
            // returned.
            return helperPTW.Round(Inicio_Fin_SegmentoNuevo.y, 4);
        }
        catch (Exception)
        {
            Debug.LogError("Error en PorcentajeNuevo");
            return 0;
        }
    }
}
