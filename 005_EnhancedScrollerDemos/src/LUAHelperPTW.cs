/*
 * Finds a clip by name in mainLUAVB.Sonidos, which must be assigned first.
 */
using UnityEngine;

public static class LUAHelperPTW
{

 public static  mainLUAVB mainLUAVB;
    internal static AudioClip DameSonido(string nombreSonido)
    {
        
        return  mainLUAVB.Sonidos.Find((e) => e.name == nombreSonido);   
    }
}
