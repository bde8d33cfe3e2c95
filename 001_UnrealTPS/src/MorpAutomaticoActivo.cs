/*
 * Animates a morph chosen by its value at construction: a morph at zero rises to ExpresionAmount,
 * and any other falls from its current value to zero.
 */
using MORPH3D.FOUNDATIONS;
using UnityEngine;

[System.Serializable]
public class MorpAutomaticoActivo
{
    public Morph Morph;
    public float From = 0;
    public float valor0 = -1;
    public float To = 20;
    public bool invertido;

    public void Update(float porcentaje)
    {
        if (invertido)
        {
            porcentaje = 1 - porcentaje;
        }
        var valor = 0f;

        if (From > To)
        {
            // Only the distance between From and To is used, so Pong's swap does not change this
            // result. Example: a morph at 30 gets From 30, To 0 and inverted; porcentaje 0.25
            // becomes 0.75, giving 22.5.
            valor = (From - To) * porcentaje;
        }
        else
        {
            valor = (To - From) * porcentaje;
        }
        Morph.value = valor;
    }
    public MorpAutomaticoActivo(Morph Morph, float ExpresionAmount)
    {
        this.Morph = Morph;
        valor0 = Morph.value;
        if (valor0 == 0)
        {
            To = ExpresionAmount;
            invertido = false;
        }
        else
        {
            invertido = true;
            To = 0;
            From = valor0;
        }
    }

    public void Pong()
    {
        var valor = From;
        From = To;
        To = valor;
    }

    internal void PonerValorInicial()
    {
        Morph.value = valor0;

    }

    internal void dispose(Morph3DPTW Morph3DPTW)
    {
        if (valor0 == 0)
        {
            // Only morphs this animation raised from zero are queued for detaching.
            Morph3DPTW.dirtyMorphDettachments.Add(Morph);
        }
    }
}
