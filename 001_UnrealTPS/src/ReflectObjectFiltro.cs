/*
 * Pairs a camera filter type with its reflected object.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ReflectObjectFiltro
{
    public FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type Tipo;
    public ReflectedObjectPTW Reflect;
}
