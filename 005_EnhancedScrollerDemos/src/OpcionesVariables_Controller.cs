/*
 * Owns the list of variable rows. For each new variable it clones a hidden template row, registers
 * the variable with LUAPTW_Interprete, picks a free name and refreshes the grid height. Two lists
 * run side by side: VariablesController holds the rows and VariablesGlobalesYLocales holds the
 * variables they show. It also records the selected row and the child control that had focus in
 * it, so Update can move focus between rows with the arrow keys. Rows report focus changes back
 * through OnFocus and OnLostFocus.
 */
using MoonSharp.Interpreter;
using System;
using System.Collections.Generic;
using UnityEngine;

public class OpcionesVariables_Controller : MonoBehaviour
{
    /// <summary>
    /// The Tipo given to object-reference variables. These are named from the translated
    /// Referencia_a_Objeto key instead of the requested name.
    /// </summary>
    const DataType TipoReferenciaObjeto = (DataType)13;

    public LUA_VariableController VariableITEM;
    public ListaVariablesGRID_Controller ListaVariablesGrid;
    /// <summary>
    /// Variables added through AddVariableITEM. UpdateReferenciasVariables walks this list.
    /// </summary>
    List<VariableLUA> VariablesGlobalesYLocales = new List<VariableLUA>();
    public List<LUA_VariableController> VariablesController = new List<LUA_VariableController>();
    /// <summary>
    /// -1 means no row is selected; Update then ignores the arrow keys.
    /// </summary>
    public int VariableSeleccionadaIndex = -1;
    public LUA_VariableController VariableSeleccionada;
    public Color ColorEditando;
    public Color ColorOnFocus;
    public MSGVariables_Controller MSGVariables;
    /// <summary>
    /// Name of the child control that had focus in the selected row. It is empty or null when
    /// nothing is selected.
    /// </summary>
    string ObjetoConEnfoque;

    void Start()
    {
        // The template row stays inactive. AddVariableITEM switches it on only for the moment it
        // is cloned.
        VariableITEM.gameObject.SetActive(false);
    }

    public void ShowMensaje(string Mensaje, string Titulo)
    {
        MSGVariables.Show(Mensaje,Titulo);
    }

    public void AddVariable_Click()
    {
        VariableLUA var = new VariableLUA();
        AddVariableITEM(var, true);
    }
    public void AddVariableString_Global_Click()
    {
        VariableLUA var = new VariableLUA();
        var.Global = true;
        var.Tipo = DataType.String;
        AddVariableITEM(var, true);
    }

    public void AddVariableBool_Global_Click()
    {
        VariableLUA var = new VariableLUA();
        var.Global = true;
        var.Tipo = DataType.Boolean;
        AddVariableITEM(var, true);
    }

    public void AddVariableNumber_Global_Click()
    {
        VariableLUA var = new VariableLUA();
        var.Global = true;
        var.Tipo = DataType.Number;
        AddVariableITEM(var, true);
    }

    public void AddVariableString_Local_Click()
    {
        AddVariableString_Local("");
    }
    /// <summary>
    /// Returns the created row to the caller. An empty name falls back to the numbered default
    /// name.
    /// </summary>
    public LUA_VariableController AddVariableString_Local(string nombre)
    {
        VariableLUA var = new VariableLUA();
        var.Global = false;
        var.Tipo = DataType.String;
        return AddVariableITEM(var, true, nombre);
    }

    public void AddVariableBool_Local_Click()
    {
        AddVariableBool_Local("");
    }
    public LUA_VariableController AddVariableBool_Local(string nombre)
    {
        VariableLUA var = new VariableLUA();
        var.Global = false;
        var.Tipo = DataType.Boolean;
        return AddVariableITEM(var, true, nombre); ;
    }

    public void AddVariableBasixObject_Local_Click()
    {
        VariableLUA var = new VariableLUA();
        var.Global = false;
        var.Tipo = TipoReferenciaObjeto;
        AddVariableITEM(var, true);
    }

    public void AddVariableNumber_Local_Click()
    {
        AddVariableNumberLocal("");
    }

    public LUA_VariableController AddVariableNumberLocal(string nombrevariable)
    {
        VariableLUA var = new VariableLUA();
        var.Global = false;
        var.Tipo = DataType.Number;
        return AddVariableITEM(var, true, nombrevariable);
    }

    /// <summary>
    /// Finds the row by IdVariable and re-binds it to the given variable object, which refreshes
    /// its form. If no row matches, nothing changes.
    /// </summary>
    public void UpdateValorVariable(VariableLUA var)
    {
      var LUA_VariableController =  VariablesController.Find(e=> e.Variable.IdVariable == var.IdVariable);
      if (LUA_VariableController!=null)
      {
            LUA_VariableController.Init(var,this, ColorEditando);
        }
    }

    /// <summary>
    /// With AddData true, the variable is registered with the interpreter and renamed to a free
    /// name; with false, it is only shown. A non-empty NombreVariable is tried as-is first, while
    /// an empty one becomes the translated Nueva_Variable with a numeric suffix.
    /// </summary>
    public LUA_VariableController AddVariableITEM(VariableLUA variable, bool AddData, string NombreVariable ="")
    {
        bool forzarActual = true;

        if (NombreVariable == "")
        {
            NombreVariable = helperPTW.Traducir("Nueva_Variable");
            forzarActual = false;
        }

        LUA_VariableController LUA_VariableController;
        // An existing row with the same name and scope is reused and re-bound instead of cloning a
        // second one. In that case the variable list is not extended.
        if (!ExisteVariableITEM(variable))
        {
            // A clone copies the template's active state, so the template is switched on first and
            // switched off again at the end.
            VariableITEM.gameObject.SetActive(true);
            LUA_VariableController = Instantiate(VariableITEM);
            // Stays true until the row is fully set up at the end of this method.
            LUA_VariableController.ToVariable_ChangeGlobal_Cancel = true;
            LUA_VariableController.gameObject.SetActive(true);
            LUA_VariableController.gameObject.transform.SetParent(ListaVariablesGrid.transform);
            VariablesController.Add(LUA_VariableController);
            LUA_VariableController.Init(variable, this, ColorEditando);
            VariablesGlobalesYLocales.Add(LUA_VariableController.Variable);
        }
        else
        {
            LUA_VariableController = variable.LUA_VariableController;
            LUA_VariableController.Init(variable, this, ColorEditando);
        }
        // Both branches leave the row in the variable's back-link, set either by Init or by
        // ExisteVariableITEM.
        LUA_VariableController = variable.LUA_VariableController;
        if (AddData)
        {
            LUAPTW_Interprete.AddVariable(variable);
            // The suffix starts from the list size. For example, with three variables listed, an
            // unnamed variable is first tried as the parsed default name plus 3.
            int IndexVariable = VariablesGlobalesYLocales.Count;
            string IndiceNumerico;

            if (variable.Tipo != TipoReferenciaObjeto)
            {
                if (forzarActual==false)
                {
                    IndiceNumerico = LUAPTW_Interprete.ParserNombreVariable(NombreVariable) + IndexVariable;
                }
                else
                {
                    IndiceNumerico = LUAPTW_Interprete.ParserNombreVariable(NombreVariable);
                }

            }
            else
            {
                IndiceNumerico = LUAPTW_Interprete.ParserNombreVariable(helperPTW.Traducir("Referencia_a_Objeto")) + IndexVariable;
            }

            // Keeps counting up until the interpreter has no variable of that name: if suffix 3 is
            // taken, 4 is tried, and so on. A requested name that is already taken gets the list
            // size plus one as its first suffix.
            while (LUAPTW_Interprete.DameVariable(IndiceNumerico) != null)
            {
                IndexVariable++;
                if (variable.Tipo != TipoReferenciaObjeto)
                {
                    IndiceNumerico = LUAPTW_Interprete.ParserNombreVariable(NombreVariable) + IndexVariable;
                }
                else
                {
                    IndiceNumerico = LUAPTW_Interprete.ParserNombreVariable(helperPTW.Traducir("Referencia_a_Objeto")) + IndexVariable;
                }
  
            }
            LUA_VariableController.Variable.Nombre = IndiceNumerico;

        }
        // Rewrites the controls from the final name, then resizes the grid and rebuilds the active
        // object's variable table.
        LUA_VariableController.ToForm();
        ListaVariablesGrid.UpdateGrid(VariablesController);
        VariableITEM.gameObject.SetActive(false);
        LUA_VariableController.ToVariable_ChangeGlobal_Cancel = false;
        LUAPTW_Interprete.BasixObjectActivo.ReinitTablaVariables(true);
        return LUA_VariableController;
    }

    /// <summary>
    /// Matches on the name shown in the row and on the Global toggle, not on IdVariable. A match
    /// also links the variable and the row to each other.
    /// </summary>
    public bool ExisteVariableITEM(VariableLUA variable)
    {
        var LUA_VariableController = this.VariablesController.Find(e => e.NombreVariable.text == variable.Nombre && e.Global.isOn == variable.Global);
        if (LUA_VariableController != null)
        {
            variable.LUA_VariableController = LUA_VariableController;
            variable.LUA_VariableController.Variable = variable;
        }
        return (LUA_VariableController!=null);
    }

    public void DelVariable(LUA_VariableController variableController)
    {
        DelVariable(variableController, true);
    }


    /// <summary>
    /// FindAll returns a separate list, so removing rows inside the loop does not shift it. Only
    /// the rows and their scene objects are removed; the interpreter and VariablesGlobalesYLocales
    /// are not touched.
    /// </summary>
    public void ClearVariablesLocales()
    {
        List<LUA_VariableController> ListVarControll = this.VariablesController.FindAll(e => e.Global.isOn == false);
        if (ListVarControll != null)
        {
            int Count = ListVarControll.Count;
            for (int i = 0; i < Count; i++)
            {
                DelVariableController(ListVarControll[i]);
            }
        }
    }


    /// <summary>
    /// Globals go through DelVariable, which also removes them from the interpreter and from the
    /// variable list.
    /// </summary>
    public void ClearVariablesGlobales()
    {
        List<LUA_VariableController> ListVarControll = this.VariablesController.FindAll(e => e.Global.isOn == true);
        if (ListVarControll != null)
        {
            int Count = ListVarControll.Count;
            for (int i = 0; i < Count; i++)
            {
                DelVariable(ListVarControll[i]);
            }
        }
    }
    /// <summary>
    /// With a row selected, Down moves focus to the next row and wraps from the last row to the
    /// first. Up moves to the previous row and wraps from the first row to the last. Down acts only
    /// when a focused control name is stored. Any exception raised here is swallowed.
    /// </summary>
    private void Update()
    {
        try
        {
            if (VariableSeleccionadaIndex == -1) { return; }
            if (Input.GetKeyDown(KeyCode.DownArrow) && VariablesController.Count != 0)
            {
                if(VariableSeleccionadaIndex<VariablesController.Count-1)
                { 
                    if (ObjetoConEnfoque != null)
                    {
                        // OnFocus has already moved VariableSeleccionadaIndex, so the index on the
                        // next lines refers to the new row.
                        OnFocus(VariablesController[VariableSeleccionadaIndex + 1], ObjetoConEnfoque);
                        if (ObjetoConEnfoque != null)
                        {
                            VariablesController[VariableSeleccionadaIndex].SendMessage("AcivarControl", ObjetoConEnfoque, SendMessageOptions.DontRequireReceiver);
                        }
                    }

                }
                else
                {
                    if (ObjetoConEnfoque != null)
                    {
                        OnFocus(VariablesController[0], ObjetoConEnfoque);
                        if (ObjetoConEnfoque != null)
                        {
                            VariablesController[0].SendMessage("AcivarControl", ObjetoConEnfoque, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }

            if (Input.GetKeyDown(KeyCode.UpArrow) && VariablesController.Count!=0)
            {
                if(VariableSeleccionadaIndex > 0)
                {
                    OnFocus(VariablesController[ VariableSeleccionadaIndex - 1], ObjetoConEnfoque);
                    if (ObjetoConEnfoque != null)
                    {
                        VariablesController[VariableSeleccionadaIndex].SendMessage("AcivarControl", ObjetoConEnfoque, SendMessageOptions.DontRequireReceiver);
                    }

                }
                else
                {
                    OnFocus(VariablesController[VariablesController.Count-1], ObjetoConEnfoque);
                    if (ObjetoConEnfoque != null)
                    {
                        VariablesController[VariablesController.Count - 1].SendMessage("AcivarControl", ObjetoConEnfoque, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// LostFocus runs on every row first and can reset the selection through OnLostFocus. The new
    /// index, row and control name are therefore stored only after the loop, so they survive. If
    /// the row is not in the list, the index falls back to 0.
    /// </summary>
    internal void OnFocus(LUA_VariableController lUA_VariableController, string ObjetoConEnfoque)
    {
        int index = 0;
        for (int i = 0; i < VariablesController.Count; i++)
        {
            VariablesController[i].LostFocus();
            if (lUA_VariableController == VariablesController[i])
            {
                index = i;
            }
        }


        VariableSeleccionadaIndex = index;
        VariableSeleccionada = lUA_VariableController;
        this.ObjetoConEnfoque = ObjetoConEnfoque;
    }

    /// <summary>
    /// Only the selected row clears the selection. Setting the index to -1 stops arrow-key
    /// navigation in Update.
    /// </summary>
    internal void OnLostFocus(LUA_VariableController lUA_VariableController)
    {
        if(VariableSeleccionada == lUA_VariableController)
        {
            VariableSeleccionada = lUA_VariableController;
            VariableSeleccionadaIndex = -1;
            ObjetoConEnfoque = "";
        }

    }


    /// <summary>
    /// Adds the row to VariablesController only when the interpreter accepts the variable.
    /// </summary>
    internal bool AddVariableGlobal(LUA_VariableController LUA_VariableController)
    {
        
        
        if(LUAPTW_Interprete.AddVariableGlobal(LUA_VariableController.Variable))
        {
            VariablesController.Add(LUA_VariableController);
            return true;
        }
        return false;

    }

    /// <summary>
    /// Skips variables with no linked row, such as those whose row has been disabled.
    /// </summary>
    internal void UpdateReferenciasVariables()
    {
        for (int i = 0; i < VariablesGlobalesYLocales.Count; i++)
        {
            if(VariablesGlobalesYLocales[i].LUA_VariableController!=null)
            {
                VariablesGlobalesYLocales[i].LUA_VariableController.UpdateReferencias();
            }
        }
    }

    /// <summary>
    /// Removes the row from the list, destroys its GameObject, drops the selected row and shrinks
    /// the grid.
    /// </summary>
    internal void DelVariableController(LUA_VariableController LUA_VariableController)
    {
        VariablesController.Remove(LUA_VariableController);
        GameObject.Destroy(LUA_VariableController.gameObject);
        VariableSeleccionada = null;
        ListaVariablesGrid.UpdateGrid(VariablesController);
    }

    /// <summary>
    /// With DelITEM false, the variable is removed from the interpreter and the list, but its row
    /// stays in the scene.
    /// </summary>
    internal void DelVariable(LUA_VariableController LUA_VariableController, bool DelITEM)
    {
        LUAPTW_Interprete.DelVariable(LUA_VariableController.Variable);
        VariablesGlobalesYLocales.Remove(LUA_VariableController.Variable);
        if (DelITEM)
        {
            DelVariableController(LUA_VariableController);
        }
    }

    internal bool AddVariableLocal(LUA_VariableController lUA_VariableController)
    {
        return AddVariableLocal(lUA_VariableController, LUAPTW_Interprete.ScriptActivo.ScriptClassID);
    }

    /// <summary>
    /// On success, adds the row and rebuilds the active object's variable table.
    /// </summary>
    internal bool AddVariableLocal(LUA_VariableController lUA_VariableController, long ScriptID)
    {
        if (LUAPTW_Interprete.AddVariableLocal(lUA_VariableController.Variable))
        {
            VariablesController.Add(lUA_VariableController);
            LUAPTW_Interprete.BasixObjectActivo.ReinitTablaVariables(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes the variable from the interpreter and the row from the list. The scene object and
    /// VariablesGlobalesYLocales are left as they are.
    /// </summary>
    internal void DelVariableGlobal(LUA_VariableController lUA_VariableController)
    {
        LUAPTW_Interprete.DelVariableGlobal(lUA_VariableController.Variable);
        VariablesController.Remove(lUA_VariableController);
        
    }


    /// <summary>
    /// The interpreter check also covers class names, which is why ToVariable_ChangeName's
    /// duplicate message mentions classes.
    /// </summary>
    internal bool ExisteVariable(string NuevoNombre)
    {
        return LUAPTW_Interprete.ExisteVariableOClaseConNuevoNombre(NuevoNombre, false);
    }
}
