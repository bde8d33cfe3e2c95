/*
 * Drives one morph from zero to valorfinal; Mathf.Lerp clamps the fraction, so below 0 gives 0 and
 * above 1 gives valorfinal.
 */
using MORPH3D.FOUNDATIONS;
using UnityEngine;

[System.Serializable]
public class Fonema
{
    public Morph Morph;
    public float valorfinal = 100;
    public Fonema(Morph Morph, float ValorFinal)
    {
        this.Morph = Morph;
        valorfinal = ValorFinal;
    }
    public void Update(float porcentaje)
    {
        Morph.value = Mathf.Lerp(0, valorfinal, porcentaje);
    }
}
