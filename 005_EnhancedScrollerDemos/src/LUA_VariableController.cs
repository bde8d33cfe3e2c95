/*
 * Binds one VariableLUA to a row of UI controls and keeps the two in step. ToForm copies the
 * variable into the name field, type dropdown, global toggle and value views, and ToVariable
 * copies the controls back into the variable. Init or Show link the variable back to this row, and
 * OnDisable unlinks it. While ToForm fills the controls, a CancelOnEdit flag makes OnEdit and
 * ToVariable ignore the change events that the filling raises. The row tells its owning
 * OpcionesVariables_Controller about every focus gain and loss, so the owner can track the
 * selected row.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class LUA_VariableController : MonoBehaviour
{
    public Button Del;
    public Color DelDisbledColor;
    public Color DelEnabledColor;
    public InputField Referencias;
    public Dropdown TipoVariable;
    public ValorVariableController ValorVariable;
    public ValorVariableController ValorVariableActual;
    public InputFieldModified NombreVariable;
    public VariableLUA Variable;
    public Toggle Global;
    public OpcionesVariables_Controller OpcionesVariables;
    public Image BackGround;

    Color ColorFondoInicial;
    Color ColorEditando;
    bool CancelOnEdit = false;
    public bool ToVariable_ChangeGlobal_Cancel = false;
    bool ToVariable_ChangeName_Cancel = false;

    /// <summary>
    /// Reads the starting colours from the scene graphics so that LostFocus can restore the
    /// background and UpdateReferencias can re-enable the delete button. A DelEnabledColor set in
    /// the inspector is replaced by the button's current colour.
    /// </summary>
    private void Awake()
    {
        if (BackGround)
        {
            ColorFondoInicial = BackGround.color;
        }

        if (Del)
        {
            DelEnabledColor = Del.targetGraphic.color;
        }

    }

    public void Show()
    {
        Variable.LUA_VariableController = this;
        Show(Variable);
    }

    /// <summary>
    /// Must run before Show, because Show and ToForm read OpcionesVariables and Variable. It also
    /// sets the back-link that lets the owner reach this row from the variable.
    /// </summary>
    internal void Init(VariableLUA variable, OpcionesVariables_Controller opcionesVariables_Controller, Color ColorEditando)
    {
        this.Variable = variable;
        variable.LUA_VariableController = this;
        OpcionesVariables = opcionesVariables_Controller;
        this.ColorEditando = ColorEditando;
        Show();
    }

    /// <summary>
    /// With the back-link cleared, the owner's UpdateReferenciasVariables skips this row, because
    /// it only visits variables whose LUA_VariableController is set.
    /// </summary>
    public void OnDisable()
    {
        if (Variable != null)
        {
            Variable.LUA_VariableController = null;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(VariableLUA Variable)
    {
        // The public flag stays true while the form is filled and the row is activated, and goes
        // back to false afterwards.
        ToVariable_ChangeGlobal_Cancel = true;
        ToForm(Variable);
        gameObject.SetActive(true);
        ToVariable_ChangeGlobal_Cancel = false;
        UpdateReferencias();
    }

    public virtual void ToForm()
    {
        ToForm(Variable);
    }

    public virtual void ToForm(VariableLUA Variable)
    {
        // Stays set for the whole fill. Change events raised by writing the controls then neither
        // mark the row as edited nor write half-filled values back into the variable.
        CancelOnEdit = true;
        this.Variable = Variable;
        ValorVariableActual.Set(Variable, this);
        ValorVariable.Set(Variable, this);
        if (TipoVariable)
        {
            TipoVariable.value = LUAPTW_Interprete.Typo2DropDown(Variable.Tipo);
        }
        gameObject.name = Variable.Nombre;

        if (NombreVariable)
        {
            NombreVariable.text = Variable.Nombre;
        }
        Global.isOn = Variable.Global;

        CancelOnEdit = false;
    }


    internal bool ComprobarCambioVariableGlobal()
    {
        return false;
    }


    public void ToVariable_ChangeGlobal()
    {
    }

    /// <summary>
    /// Shows the count as text and dims the delete button for any value other than "0". For
    /// example, a variable used in two scripts shows "2" and gets DelDisbledColor.
    /// </summary>
    public void UpdateReferencias()
    {
        if (Referencias)
        {
            
            Referencias.text = LUAPTW_Interprete.VariableReferencias(this.Variable).ToString();
            
            if (Referencias.text != "0")
            {
                Del.targetGraphic.color = DelDisbledColor;
            }
            else
            {
                Del.targetGraphic.color = DelEnabledColor;
            }

        }
    }

    public void DelVaraible_Click()
    {
        // Refreshes the count first, so the delete decision uses the current script references and
        // not the text from the last display.
        UpdateReferencias();
        if (Referencias.text == "0")
        {
            OpcionesVariables.DelVariable(this);
        }
        else
        {
            OpcionesVariables.ShowMensaje("No se puede eliminar una variable que tiene referencias en algún Script. Revisa los Scripts, para quitar de èstos, la variable que estás intentando eliminar.", helperPTW.Traducir("Intento de eliminación de variable con Referencias"));
        }
    }

    public void ToVariable_ChangeName()
    {
        try
        {
            // Guards against re-entry, because writing NombreVariable.text below can raise change
            // events that call this method again.
            if (ToVariable_ChangeName_Cancel)
            {
                return;
            }
            ToVariable_ChangeName_Cancel = true;

            NombreVariable.text = LUAPTW_Interprete.ParserNombreVariable(NombreVariable.text);
            if (NombreVariable.text != Variable.Nombre)
            {
                if (NombreVariable.text == Variable.Nombre || (!OpcionesVariables.ExisteVariable(NombreVariable.text)))
                {
                    if (Variable.NombreCorrecto(NombreVariable.text))
                    {
                        NombreVariable.text = LUAPTW_Interprete.ParserNombreVariable(NombreVariable.text);
                        // Refactorizar runs before ToVariable because it needs the old name, which
                        // is still held in Variable.Nombre. ToVariable then overwrites that name
                        // with the field text.
                        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.Refactorizar(Variable.Nombre, NombreVariable.text);
                        ToVariable();
                        LUAPTW_Interprete.LuaControllers.LUAVisualScript.ReCargarScript(false);
                    }
                    else
                    {
                        NombreVariable.text = Variable.Nombre;
                        OpcionesVariables.MSGVariables.Show(helperPTW.Traducir("Error en el nombre de la variable, las variables no pueden contener caracteres especiales ni comenzar por un número."), helperPTW.Traducir("Nombre de Variable"));
                    }
                }
                else
                {
                    NombreVariable.text = Variable.Nombre;
                    OpcionesVariables.MSGVariables.Show(helperPTW.Traducir("Ya existe una Variable o una Clase con este nombre, debes seleccionar otro nombre para esta variable, pues ya existe una variable con este nombre"), helperPTW.Traducir("Variable duplicada"));
                }
            }

            ToVariable_ChangeName_Cancel = false;
        }
        catch (System.Exception)
        {
            // Resets the guard on any exception so that later renames are not blocked.
            ToVariable_ChangeName_Cancel = false;
        }

    }
    public virtual void ToVariable()
    {
        if (CancelOnEdit)
        {
            return;
        }
        if (NombreVariable)
        {
            Variable.Nombre = NombreVariable.text;
            NombreVariable.text = Variable.Nombre;
        }
        if (TipoVariable)
        {
            Variable.Tipo = LUAPTW_Interprete.DropDown2Typo(TipoVariable.value);
        }
        gameObject.name = Variable.Nombre;
        Variable.Global = Global.isOn;
        ValorVariable.Set(Variable, this);
        ValorVariableActual.Set(Variable, this);
        // Ends by taking focus for this row, which tells the owner that this row is now selected.
        OnFocus(gameObject);
    }

    /// <summary>
    /// The owner calls this through SendMessage after arrow-key navigation, passing the name of the
    /// child that had focus on the previous row. The same column, name or value, then gets focus
    /// here.
    /// </summary>
    public void AcivarControl(string ObjetoConEnfoqueNombre)
    {
        if (!NombreVariable)
        {
            return;
        }
        if (ObjetoConEnfoqueNombre == NombreVariable.name)
        {
            NombreVariable.Select();
        }
        if (ObjetoConEnfoqueNombre == ValorVariable.name)
        {
            ValorVariable.Select();
        }
    }

    /// <summary>
    /// OpcionesVariables.OnFocus calls LostFocus on every row, this one included, which resets the
    /// background and clears ObjetoConEnfoque. That is why the focus colour and the focused object
    /// are set only afterwards.
    /// </summary>
    public void OnFocus(GameObject Sender)
    {
        OpcionesVariables.OnFocus(this, Sender.name);
        if (BackGround)
        {
            BackGround.color = OpcionesVariables.ColorOnFocus;
        }
        ObjetoConEnfoque = Sender;
    }


    /// <summary>
    /// Does nothing while ToForm is filling the controls or before an owner is set. Otherwise it
    /// marks the row as changed and paints it with the owner's editing colour.
    /// </summary>
    public void OnEdit()
    {
        if (!CancelOnEdit)
        {
            if (OpcionesVariables != null)
            {
                CambiadoAlgo = true;
                if (BackGround)
                {
                    BackGround.color = OpcionesVariables.ColorEditando;
                }
            }
        }
    }
    /// <summary>
    /// Restores the colour captured in Awake and notifies the owner, which clears its selection
    /// only if this row was the selected one.
    /// </summary>
    public void LostFocus()
    {
        CambiadoAlgo = false;
        if (BackGround)
        {
            BackGround.color = ColorFondoInicial;
        }
        OpcionesVariables.OnLostFocus(this);
        ObjetoConEnfoque = null;
    }

    GameObject ObjetoConEnfoque;
    bool CambiadoAlgo;
}
