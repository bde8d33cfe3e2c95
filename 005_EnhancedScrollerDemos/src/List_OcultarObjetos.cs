/*
 * Hides and restores a set of GameObjects as a group. Hide records each object's current
 * activeInHierarchy state before deactivating it, and Show reactivates only the objects recorded
 * as active.
 */
using System;
using System.Collections.Generic;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Rendering;
using static AssetBase;
[Serializable]
public class ObjetoaOcultar
{

    public bool Visible0 = true;
    public GameObject Objeto;

    public void Hide()
    {
        // Calls must alternate with Show: a second Hide in a row records false, so Show would then
        // leave the object off.
        Visible0 = Objeto.activeInHierarchy;
        Objeto.SetActive(false);
    }
    public void Show()
    {
        Objeto.SetActive(Visible0);
    }
}

[Serializable] public class List_OcultarObjetos
{
    public List<ObjetoaOcultar> Objetos = new List<ObjetoaOcultar>();

    public void Show()
    {
        for (int i = 0; i < Objetos.Count; i++)
        {
            Objetos[i].Show();
        }
    }
    public void Hide()
    {
        for (int i = 0; i < Objetos.Count; i++)
        {
            Objetos[i].Hide();
        }
    }

}
