/*
 * Button handlers for the toolbar of a visual Lua script editor. AddBloqueInstruccion_Controller
 * passes the statement type set on it in the Inspector to the editor's options panel, which turns
 * it into a new statement block. OpcionesLuaVisualScript_Controller mostly delegates to
 * LUAVisualScript to add, copy, paste and delete blocks. It also toggles two popup panels, one for
 * loops and one for functions, and places each over the button that opened it. The loop and
 * statement adders close their popup afterwards by calling the same toggle again, so they expect
 * the popup to be open when they run.
 */
using static LUAPTW_Interprete;
using UnityEngine;
using UnityEngine.UI;

public class AddBloqueInstruccion_Controller : MonoBehaviour
{
    public TipoSentencia TipoSentencia;
    void Start()
    {
    }
    public void ADDBloqueInstruccion_Click()
    {
        // The options panel is looked up through LuaControllers at click time, and this button's
        // TipoSentencia decides which kind of statement is added.
        LuaControllers.LuaPTW_EditorController.OpcionesLuaVisualScript.AddFunctions_Click(TipoSentencia);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

public class OpcionesLuaVisualScript_Controller : MonoBehaviour
{
    public GameObject Content;
    public Color ColorEditando;
    public Color ColorOnFocus;
    public MSGVariables_Controller MSGVariables;
    public LUAVisualScript_Controller LUAVisualScript;
    public LuaPTW_EditorController LuaPTWEditor;
    public GameObject PanelBucle;
    public GameObject AddBucle;
    public GameObject PanelFunction;
    public GameObject AddFunctions;
    public Button StartDebug;

    void Start()
    {
        
    }
    public void ShowMensaje(string Mensaje,string Titulo)
    {
        MSGVariables.Show(Mensaje, Titulo);
    }    
    public void AddBloqueAsignacion_Click()
    {
        LUAVisualScript.AddBloque(BloqueLuaTipo.Asignacion);
    }
    public void EditarCodigoEnabled(bool valor)
    {
        // Editing and debugging exclude each other: the code content is active exactly when the
        // debug panel is inactive.
        Content.SetActive(valor);
        LuaControllers.LuaPTW_EditorController.PanelDebug.SetActive(!valor);
        // The caption names the next action, so it reads "Hide" right after the debug panel has
        // been shown.
        if (!valor) {
            StartDebug.GetComponentInChildren<Text>().text = helperPTW.Traducir("Hide Debug Panel");
        }
        else
        {
            StartDebug.GetComponentInChildren<Text>().text = helperPTW.Traducir("Show Debug Panel");
        }
    }

    public void         CheckSintax_Click()
    {
        LUAVisualScript.CheckSintax();
    }

    public void CopyAll_click()
    {
        LUAVisualScript.CopyAllData();
    }

    public void CopyBlock_click()
    {
        LUAVisualScript.CopyBlockData();
    }
    public void DellAll_Click()
    {        
        // The word list goes back to its original parent before the blocks are cleared;
        // DelBloque_Click does the same before it removes a block.
        LuaPTWEditor.WordList.SetOriginalParent();
        LUAVisualScript.DellAll();
    }

    public void Paste_click()
    {
        // Pasting is skipped while the shared interpreter clipboard is null.
        if (LUAPTW_Interprete.ClipBoard != null)
        {
            LUAVisualScript.PasteBlockData();
        }
    }
    public void AddBloqueIF_Click()
    {
        LUAVisualScript.AddBloque(BloqueLuaTipo.If);
    }
    public void AddBucle_Click()
    {
        // A second call hides the panel again, which is how the loop adders below close it.
        PanelBucle.SetActive(!PanelBucle.activeInHierarchy);
        PanelBucle.transform.position = AddBucle.transform.position;
    }
    public void AddFunctions_Click()
    {
        PanelFunction.SetActive(!PanelFunction.activeInHierarchy);
        PanelFunction.transform.position = AddFunctions.transform.position;
    }
    public void AddBloqueFOR_Click()
    {
        // A FOR loop needs an index variable, so a local numeric variable with prefix "i_" is
        // created first and its name is copied into the new block's condition. The condition is
        // written to data and the block reloaded from it, the loop popup is closed, and the
        // variable's references are updated last, once the block exists.
        var Variable = LUAPTW_Interprete.LuaControllers.LUAVisualScript.OpcionesVariables.AddVariableNumberLocal("i_");

        VariableLUA VariableLocal = Variable.Variable;
        var data = (BloqueLUA_FOR_Controller)LUAVisualScript.AddBloque(BloqueLuaTipo.For);
        data.Condicion.VariableIndice.text = VariableLocal.Nombre;
        data.Condicion.ToData();
        data.FromBloqueData();
        AddBucle_Click();
        Variable.UpdateReferencias();
    }

    public void AddBloqueWhile_Click()
    {
        LUAVisualScript.AddBloque(BloqueLuaTipo.While);
        AddBucle_Click();
    }
    public void AddBloqueRepeat_Click()
    {
        LUAVisualScript.AddBloque(BloqueLuaTipo.Repeat);
        AddBucle_Click();
    }
    public void AddFunctions_Click(TipoSentencia TipoSentencia)
    {
        // Break is refused unless the editor allows it: the console is cleared and shows a
        // translated warning, and the return skips the toggle, so the function popup stays open.
        if (TipoSentencia== TipoSentencia.Break && !LuaPTWEditor.AddBreakPosible)
        {
            LUAPTW_Interprete.Consola.Clear();
            LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Warning, helperPTW.Traducir("La sentencia Break tiene que estar dentro de un bloque For, While o Repeat"), 0);
            return;
        }
        var NuevoBloque=(BloqueLUA_Sentencia_Controller)LUAVisualScript.AddBloque(BloqueLuaTipo.Sentencia);
        NuevoBloque.TipoSentencia = TipoSentencia;
        // The selected block, if there is one, is resized after the new statement has been added
        // to it.
        if(LUAPTW_Interprete.BloqueSeleccionado)LUAPTW_Interprete.BloqueSeleccionado.UpdateSize();
        AddFunctions_Click();
    }
    public void DelBloque_Click()
    {
        // Order of deletion: restore the word list, remove the block's data, remove its view, then
        // reload the trigger dropdown and refresh the variable reference counts.
        LuaPTWEditor.WordList.SetOriginalParent();
        LUAVisualScript.DelBloqueData();
        LUAVisualScript.DelBloque();
        LuaControllers.LuaPTW_EditorController.CargarEventoDisparadorDropDown();
        LuaControllers.LuaPTW_EditorController.UpdateReferenciasVariables();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
