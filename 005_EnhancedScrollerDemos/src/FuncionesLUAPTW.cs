/*
 * Serializable wrapper that Unity stores through the private serialized list of FuncionLUAPTW
 * entries; Count, Item and Add pass straight to that list, and Funciones returns the list itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FuncionesLUAPTW
{
    public int Count
    {

        get
        {
            return _Funciones.Count;
        }
    }
    [SerializeField]
    List<FuncionLUAPTW> _Funciones = new List<FuncionLUAPTW>();

    public List<FuncionLUAPTW> Funciones
    {
        get
        {
            return _Funciones;
        }
    }

    public void Add(FuncionLUAPTW Funcion)
    {
        _Funciones.Add(Funcion);
    }
    public FuncionLUAPTW Item(int index)
    {
        return _Funciones[index];
    }

   
}
