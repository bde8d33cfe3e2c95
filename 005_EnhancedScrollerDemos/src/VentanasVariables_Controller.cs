/*
 * Reuses the window already made for an Asset, or clones VentanaVariableITEM for a new one, and
 * then shows it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VentanasVariables_Controller : MonoBehaviour
{
    private List<VentanaVariable_Controller> VentanasVariables=new List<VentanaVariable_Controller>();
    public VentanaVariable_Controller VentanaVariableITEM;
    void Start()
    {
        
    }

    public void Show(Asset Asset)
    {
        AddVentanaVariables(Asset);
    }

    public void AddVentanaVariables(Asset Asset)
    {
        // Windows are matched to the Asset by reference.
        VentanaVariable_Controller ventanaVariable_Controller = VentanasVariables.Find(e => e.Asset == Asset);
        if (ventanaVariable_Controller == null)
        {

            ventanaVariable_Controller = Instantiate(VentanaVariableITEM);
            // New windows are placed under the template's parent.
            ventanaVariable_Controller.gameObject.transform.parent = VentanaVariableITEM.gameObject.transform.parent;
            VentanasVariables.Add(ventanaVariable_Controller);
        }
        ventanaVariable_Controller.Show(Asset);

    }

    void Update()
    {
        
    }
}
