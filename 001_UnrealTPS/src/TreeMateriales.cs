using System.Collections.Generic;
using UnityEngine;

public class TreeMateriales : MonoBehaviour
{
    public MeshRenderer PadreMateriales; // el padre de materiales
    public List<MeshRenderer> Hijos = new List<MeshRenderer>(); // Lista de hijos para no realizar busquedas

    void Awake()
    {

    }

    /// <summary>
    /// Copies the parent's material array onto every child in Hijos. Nothing happens when
    /// PadreMateriales is unset. Every entry in Hijos must be non-null.
    /// </summary>
    public void SetMateriales()
    {
        if (PadreMateriales)
        {
            var Count = Hijos.Count; // Numero de hijos a ajustar
            for (int i = 0; i < Count; i++)
            {
                Hijos[i].sharedMaterials = PadreMateriales.GetComponent<MeshRenderer>().sharedMaterials; // seteo cada materials del array igual al padre
            }
        }
    }

}
