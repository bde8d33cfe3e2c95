/*
 * Holds fixed Unity layer numbers used by other code; Terrain and LayerMaskSuelo both hold layer
 * 27.
 */
using UnityEngine;

public static class LayersPTW
{
    public static int Terrain = 27;
    public static int LayerLuz = 25;
    public static int LayerMaskIgnoreSelection = 2;
    public static int LayerMaskSuelo = 27;
    public static int LayerMaskObjeto = 29; 
    public static int LayerDefault = 0;
}
