/*
 * Popup for creating a local variable named nombreVariable for an assignment block. Show must run
 * first, to place the popup over the block and store the block and the name. Each click creates
 * the number, bool or string variable with a default value, refreshes it, hides the popup, puts a
 * matching expression into the block and rechecks it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NuevaVariableController : MonoBehaviour
{
    public string nombreVariable;

    /// <summary>
    /// Remains null until Show sets it; every click handler writes through it.
    /// </summary>
    BloqueLUA_Asignacion_Controller BloqueLua_Asignacion;


    private void Start()
    {
   
    }

    void Update()
    {
        
    }

    public void AddLocalNumeric_click()
    {
        LUA_VariableController VariableController = LUAPTW_Interprete.LuaControllers.LUAVisualScript.OpcionesVariables.AddVariableNumberLocal(nombreVariable);
        VariableController.Variable.Valor_NumeroInicial = 0;
        VariableController.ToForm();
        VariableController.UpdateReferencias();
        Hide();
        BloqueLua_Asignacion.Expresion.text = "0";
        BloqueLua_Asignacion.Check_Click();
    }

    public void AddLocalBool_click()
    {
        LUA_VariableController VariableController = LUAPTW_Interprete.LuaControllers.LUAVisualScript.OpcionesVariables.AddVariableBool_Local(nombreVariable);
        VariableController.Variable.Valor_BoolInicial = true;
        VariableController.ToForm();
        VariableController.UpdateReferencias();
        Hide();
        BloqueLua_Asignacion.Expresion.text = "true";
        BloqueLua_Asignacion.Check_Click();
    }

    /// <summary>
    /// Unlike the other two handlers, this one refreshes references before the form and leaves the
    /// expression empty.
    /// </summary>
    public void AddLocalString_click()
    {
        LUA_VariableController VariableController = LUAPTW_Interprete.LuaControllers.LUAVisualScript.OpcionesVariables.AddVariableString_Local(nombreVariable);
        VariableController.Variable.Valor_CadenaInicial = "";
        VariableController.UpdateReferencias();
        VariableController.ToForm();
        Hide();
        BloqueLua_Asignacion.Expresion.text = "";
        BloqueLua_Asignacion.Check_Click();
    }

    internal void Show(BloqueLUA_Asignacion_Controller BloqueLua_Asignacion, string nombrenuevavariable)
    {
        this.transform.position = BloqueLua_Asignacion.gameObject.transform.position;
        this.BloqueLua_Asignacion = BloqueLua_Asignacion;
        nombreVariable = nombrenuevavariable;
        this.gameObject.SetActive(true);
    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
