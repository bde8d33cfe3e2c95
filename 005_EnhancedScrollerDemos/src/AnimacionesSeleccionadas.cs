/*
 * Holds a list of clip references with repetition counts. Each reference's duration is its clip
 * length times its repetitions, and the list's TotalTime is the sum of those durations.
 */
using PorralCore;
using RTEditor_V12;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimacionesSeleccionadas
{
    public float TotalTime = 0;
    public List<AnimationClipPTWReferencia> Animaciones = new List<AnimationClipPTWReferencia>();
    public bool InfiniteLoop = true;
    public bool LinealExecution = true;

    /// <summary>
    /// Recomputes from scratch, and an empty list gives 0; for example, a 2 s clip ×3 plus a 1.5 s
    /// clip ×2 gives 9 s.
    /// </summary>
    public void UpdateTotalTime()
    {
        float TotalTime = 0;
        for (int i = Animaciones.Count, e = 0; e < i; e++)
        {
            TotalTime += Animaciones[e].DuracionTotal;
        }
        this.TotalTime = TotalTime;
    }
}



public class AnimationClipPTWReferencia
{
    public long ID;
    public float Length = 0;
    private int _veces = 1;
    [PTWXML_HideField]
    public int VecesRestantes = 1;
    public TipoAnimacion Tipo;

    [PTWXML_HideField]
    public float DuracionTotal
    {
        get
        {
            return Length * Veces;
        }
    }

    /// <summary>
    /// Setting the count also restarts the remaining counter; Reset does the same without changing
    /// the count.
    /// </summary>
    public int Veces {
        get { return _veces; }
        set { _veces = value; VecesRestantes = value; }
    }

    public void Reset()
    {
        VecesRestantes = Veces;
    }
}
