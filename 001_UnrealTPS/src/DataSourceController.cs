/*
 * Subscribes to the dropdown's CambiadoNombre event in Awake; that handler and Variable_Change
 * have empty bodies, so neither has any effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DataSourceController : MonoBehaviour
{
    public DropdownPTW VariableAsociada;
    public InputField AssetAsociado;
   
    public void Awake()
    {
        VariableAsociada.CambiadoNombre += VariableAsociada_CambiadoNombre;
    }

   

    private void VariableAsociada_CambiadoNombre(string nuevonombre)
    {
        
    }

    public void Variable_Change(int index)
    {
       
    }
}
