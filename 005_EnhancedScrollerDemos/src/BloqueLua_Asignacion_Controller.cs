/*
 * Edits one Lua assignment block: the left input names the target variable and the right input
 * holds the expression, and both are copied into the block's BloqueLua_Asignacion_Data. ToData
 * writes the expression first and the variable second, so the error check in ToData_Izquierda sees
 * the new right-hand side. That check colours the inputs, sets the icon and check mark, and posts
 * console messages tagged with Linea. FromBloqueData goes the other way, filling the inputs from
 * the data and linking this controller to it. Check_Expresion wraps ToData with the interpreter's
 * debug flag raised, then refreshes variable references in the editor.
 */
using MoonSharp.Interpreter;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class BloqueLUA_Asignacion_Controller : BloqueLUA_Controller
{
    /// <summary>
    /// Cached cast of BloqueData.BloqueAsignacion; SetBloqueData and both ToData methods refresh it
    /// before they use it.
    /// </summary>
    [SerializeField]
    public BloqueLua_Asignacion_Data BloqueAsignacion;

    public InputFieldModified Izquierda;
    public InputFieldModified Expresion;
    /// <summary>
    /// Background for an input left blank, shown by the ToData methods instead of the OK or error
    /// colours.
    /// </summary>
    public Color EmptyColor = Color.white;
    /// <summary>
    /// Left input background when CheckError reports a cast error between the variable's type and
    /// the expression's type.
    /// </summary>
    public Color TipoIncorrectoColor = Color.yellow;
    public Image IconoVariable;
    public NuevaVariableController NuevaVariable;
    public Button CrearVariable;
    /// <summary>
    /// Line number attached to every console message this block posts.
    /// </summary>
    public int Linea;

    public override void Awake()
    {
        base.Awake();
        // Marks the block as an assignment once base initialisation has run.
        Tipo = BloqueLuaTipo.Asignacion;
    }

    public void CrearVariable_Click()
    {
        // Toggles the new-variable panel; when it opens, it gets this block and the current left
        // text.
        if (NuevaVariable.gameObject.activeInHierarchy)
        {
            NuevaVariable.Hide();
        }
        else
        {
            NuevaVariable.Show(this, Izquierda.text);
        }
    }
    public void CargarAutoCompletion()
    {
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.CargarAutoCompletion();
    }

    public override void Select()
    {
        base.Select();
        // Selecting the block turns autocompletion on for both inputs; ResetValues is where it is
        // turned off again.
        ActivarAutoCompletion(true);
    }

    public override void ActivarAutoCompletion(bool valor)
    {
        Izquierda.GetComponent<AutoCompletionBehaviour>().enabled = valor;
        Expresion.GetComponent<AutoCompletionBehaviour>().enabled = valor;
    }

    public override void ResetValues()
    {
        base.ResetValues();
        Expresion.text = "";
        // Coroutines are stopped before the behaviours are disabled, because disabling a
        // MonoBehaviour does not stop coroutines it has already started.
        Expresion.GetComponent<AutoCompletionBehaviour>().StopAllCoroutines();
        Expresion.GetComponent<AutoCompletionBehaviour>().enabled = false;
        Expresion.enabled = false;
        Izquierda.text = "";
        Izquierda.GetComponent<AutoCompletionBehaviour>().StopAllCoroutines();
        Izquierda.GetComponent<AutoCompletionBehaviour>().enabled = false;
        Izquierda.enabled = false;
    }

    public void ToData_Izquierda()
    {

        // The console is cleared on entry; in a ToData pass this runs after ToData_Expresion, and
        // a syntax error is posted again in the SyntaxError case below.
        LUAPTW_Interprete.Consola.Clear();
        if (Izquierda.text != "")
        {
            // The trimmed name is normalised by ParserNombreVariable and written back, so the
            // input shows the same form that is used for the lookup.
            Izquierda.text = LUAPTW_Interprete.ParserNombreVariable(Izquierda.text.Trim());
            BloqueAsignacion = (BloqueLua_Asignacion_Data)BloqueData.BloqueAsignacion;
            // Lookup by name; a null result gets the error icon instead of a type icon.
            BloqueAsignacion.Izquierda = LUAPTW_Interprete.DameVariable(Izquierda.text);
            if (BloqueAsignacion.Izquierda != null)
            {
                IconoVariable.sprite = LUAPTW_Interprete.LuaControllers.LUAVisualScript.DameIconoTipoVariable(BloqueAsignacion.Izquierda.Tipo);
            }
            else
            {
                IconoVariable.sprite = LUAPTW_Interprete.LuaControllers.LUAVisualScript.DameIconoError();
            }
            // Both inputs and the create button are reset before the check, so only the matching
            // case below sets an error colour or shows the button again.
            Izquierda.GetComponent<Image>().color = OKColor;
            Expresion.GetComponent<Image>().color = OKColor;
            CrearVariable.gameObject.SetActive(false);
            NuevaVariable.Hide();
            // A missing variable colours the left input and offers CrearVariable; a syntax error
            // colours the right input; a cast error uses TipoIncorrectoColor and the warning icon;
            // NoError sets the check mark. Any other value only clears the check mark.
            switch (BloqueData.BloqueAsignacion.CheckError())
            {
                case TipoErroresBloqueAsignacion.VariableNoDefinida:
                    PonerCheck(false);
                    Izquierda.GetComponent<Image>().color = ErrorColor;
                    LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Warning, helperPTW.Traducir("La variable '" + Izquierda.text + "' de la parte izquieda de la asignacón, no existe, debes seleccionar una variable que exista o crear una nueva variable con el nombre '" + Izquierda.text + "'"), Linea);
                    CrearVariable.gameObject.SetActive(true);
                    break;
                case TipoErroresBloqueAsignacion.SyntaxError:
                    PonerCheck(false);
                    LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Sintax Error en la expresion de asignacion la parte derecha derecha :: '" + BloqueAsignacion.Expresion.SintaxisError + "'"), Linea);
                    Expresion.GetComponent<Image>().color = ErrorColor;
                    break;
                case TipoErroresBloqueAsignacion.CastError:
                    PonerCheck(false);
                    Izquierda.GetComponent<Image>().color = TipoIncorrectoColor;
                    LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("La variable '" + BloqueAsignacion.Izquierda.Nombre + "' Es del tipo" + BloqueAsignacion.Izquierda.Tipo.ToString() + " y se le está asignando un valor del tipo " + BloqueAsignacion.Expresion.Type.ToString()), Linea);
                    IconoVariable.sprite = LUAPTW_Interprete.LuaControllers.LUAVisualScript.DameIconoWarning();
                    break;
                case TipoErroresBloqueAsignacion.NoError:
                    PonerCheck(true);
                    Izquierda.GetComponent<Image>().color = OKColor;
                    break;
                default:
                    PonerCheck(false);
                    break;
            }

        }
        else
        {
            // Blank left input: no lookup or check runs, and the check mark and create button keep
            // their previous state.
            Izquierda.GetComponent<Image>().color = EmptyColor;
            IconoVariable.sprite = LUAPTW_Interprete.LuaControllers.LUAVisualScript.DameIconoWarning();
            LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Warning, helperPTW.Traducir("Variable vacía, debes seleccionar una variable"), Linea);
        }
    }

    public override void SetBloqueData(BloqueLuaData Bloque)
    {
        base.SetBloqueData(Bloque);
        // The base keeps Bloque, and the assignment payload is cast and cached here.
        BloqueAsignacion = (BloqueLua_Asignacion_Data)Bloque.BloqueAsignacion;
    }

    public void ToData_Expresion()
    {
        if (Expresion.text != "")
        {
            BloqueAsignacion = (BloqueLua_Asignacion_Data)BloqueData.BloqueAsignacion;
            // Capitalised True and False are lowercased anywhere in the text, e.g. x == True
            // becomes x == true, the form Lua uses for booleans.
            Expresion.text = Expresion.text.Replace("True", "true");
            Expresion.text = Expresion.text.Replace("False", "false");
                // The text is stored in the data first and then read back into the input, and the
                // syntax state checked below refers to this stored value.
                BloqueAsignacion.Expresion.valor = Expresion.text;
            Expresion.text = BloqueAsignacion.Expresion.valor;
            if (!BloqueAsignacion.Expresion.SintaxisOK)
            {
                Expresion.GetComponent<Image>().color = ErrorColor;
                LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Sintax Error en la expresion de asignacion la parte derecha derecha :: '" + BloqueAsignacion.Expresion.SintaxisError + "'"), Linea);

            }
            else
            {
                Expresion.GetComponent<Image>().color = OKColor;
            }
            

        }
        else
        {
            // An empty expression is not stored, so the data keeps its previous expression.
            Expresion.GetComponent<Image>().color = EmptyColor;
        }
    }

    public override void FromBloqueData()
    {
        // Without an assignment payload nothing is loaded and the inputs keep their current text.
        if (BloqueData.BloqueAsignacion != null)
        {
            BloqueLua_Asignacion_Data bloque = (BloqueLua_Asignacion_Data)BloqueData.BloqueAsignacion;

            if (bloque.Izquierda != null)
            {
                Izquierda.text = bloque.Izquierda.Nombre;
            }
            if (bloque.Expresion != null)
            {
                Expresion.text = bloque.Expresion.valor;
            }
            BreakPoint.isOn = bloque.hasBreakPoint;
            // Links the data back to this controller.
            bloque.BloqueController = this;
        }
    }

    public void Check_Click()
    {
        // The console is cleared once here, and BorrarConsola is held false during the check and
        // set to true afterwards.
        LUAPTW_Interprete.Consola.Clear();
        LUAPTW_Interprete.BorrarConsola = false;
        Check_Expresion();
        LUAPTW_Interprete.BorrarConsola = true;

    }

    public override void Check_Expresion()
    {
        // The debug flag's previous value is saved and put back at the end, so the check runs with
        // the flag true without changing the caller's setting.
        bool b = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug;
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;
        base.Check_Expresion();
        ToData();
        // Runs after ToData so the assignment check sees the freshly written variable and
        // expression.
        BloqueAsignacion.CheckErrorAsignacion();
        // Variable references are rebuilt because the left side may now name a different variable.
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.UpdateReferenciasVariables();
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = b;
    }

    public override void ToData()
    {
        // The expression goes first, so ToData_Izquierda's console clear and CheckError come after
        // it.
        ToData_Expresion();
        ToData_Izquierda();
        BloqueData.BloqueAsignacion.hasBreakPoint = BreakPoint.isOn;
    }

    public override void EditarCodigoEnabled(bool valor)
    {
        base.EditarCodigoEnabled(valor);
        Izquierda.interactable = valor;
        Expresion.interactable = valor;
        // While editing is off, Select_Bloque is hidden as well as made non-interactive.
        Select_Bloque.GetComponent<Button>().interactable = valor;
        Select_Bloque.gameObject.SetActive(valor);
    }

    public override void RefreshRefactorizacion()
    {
        base.RefreshRefactorizacion();
        // Re-reads the names from the data so renamed variables show in the inputs.
        FromBloqueData();
    }

}
