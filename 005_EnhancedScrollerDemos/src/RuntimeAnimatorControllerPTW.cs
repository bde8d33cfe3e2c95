/*
 * Pairs an animator controller with motion state descriptions that are looked up by name, taking
 * the first match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RuntimeAnimatorControllerPTW
{
    public RuntimeAnimatorController RuntimeAnimatorController;
    public List<EstadosMotionPTW> MotionTypes = new List<EstadosMotionPTW>();
    /// <summary>
    /// Returns 0 when no state has this name, whereas a found state whose duration was never set
    /// reports its default of -1.
    /// </summary>
    public float DameDuracionMotionType(string nombre)
    {
        var s=MotionTypes.Find((e) => { return e.nombre == nombre; });
        if(s!=null)
        {
            return s.duracion;
        }
        return 0;
    }
    /// <summary>
    /// Returns null when no state matches.
    /// </summary>
    public EstadosMotionPTW DameEstadoMotionType(string nombre)
    {
        var s = MotionTypes.Find((e) => { return e.nombre == nombre; });
        if (s != null)
        {
            return s;
        }
        return null;
    }
}

[Serializable]
public class EstadosMotionPTW
{
    public string nombre= "";
    public Vector3 RotatePivot= Vector3.zero;
    public int nombreHash;
    public float duracion= -1f;
    public bool Seleccionable = true;
    public ParametroMotion Parametro;
}

[Serializable]
public class ParametroMotion
{
    public string nombre = "";
    public ParametroMotionTipoVariable TipoVariable = ParametroMotionTipoVariable.buleano;
    public int ValorOff = 0;
}
