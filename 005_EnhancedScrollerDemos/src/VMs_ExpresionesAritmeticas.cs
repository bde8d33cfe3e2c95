/*
 * Holds a set of arithmetic expressions and runs or disposes them together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class VMs_ExpresionesAritmeticas
{
    public bool Errores = false;
    public List<VM_ExpresionAritmetica> ExpresionesAritmeticas = new List<VM_ExpresionAritmetica>();

    public void Add(VM_ExpresionAritmetica expresion)
    {
        // An expression already in the list as the same reference is not added again.
        if (ExpresionesAritmeticas.Find(e=> e==expresion)==null)
        { 
         ExpresionesAritmeticas.Add(expresion);
        }
    }
    public void Dispose()
    {
        for (int i = 0; i < ExpresionesAritmeticas.Count; i++)
        {
            ExpresionesAritmeticas[i].Dispose();
        }
    }
    internal void Calcular()
    {
        for (int i = 0; i < ExpresionesAritmeticas.Count; i++)
        {
            // Errores is only ever raised here. Because || short-circuits, once it is true
            // Ejecutar is no longer called, neither for the remaining expressions nor in later
            // Calcular calls.
            Errores = Errores||!( ExpresionesAritmeticas[i].Ejecutar());
        }
    }
}
