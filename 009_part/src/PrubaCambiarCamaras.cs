/*
 * Cycles GDocManager_PTW through a list of cameras on a button click and shows a label while GDOC
 * is scanning.
 */
using System.Collections.Generic;
using UnityEngine;
using Bearroll;
using System;
using System.Linq;
public class PrubaCambiarCamaras : MonoBehaviour
{
    public GDocManager_PTW GDocManager_PTW;
    public List<CamaraOclussionPTW> Camaras = new List<CamaraOclussionPTW>();
    public int camaraActiva;
    public GameObject OptimizandoLabel;

    public void CambiarCamara_Click()
    {
        // Every camera's parent object is deactivated first, then only the chosen one is
        // reactivated after rebinding.
        for (int i = 0; i < Camaras.Count; i++)
        {
            Camaras[i].gameObject.transform.parent.gameObject.SetActive(false);
        }
        camaraActiva++;
        // Wraps the index: with 3 cameras, 2 becomes 3 and resets to 0.
        if (camaraActiva >= Camaras.Count)
        {
            camaraActiva = 0;
        }
        GDocManager_PTW.Camara = Camaras[camaraActiva];

        Camaras[camaraActiva].gameObject.transform.parent.gameObject.SetActive(true);

        GDocManager_PTW.SetDinamic();
    }
    void Update()
    {
        OptimizandoLabel.SetActive(GDocManager_PTW.Optimizando);
    }
}
