/*
 * Drives the editor view of an if/else block. It owns a condition input field and two branch
 * controllers, one for the true branch and one for the false branch, and keeps them in step with
 * the block's data object. Selecting the block or one of its branches records in
 * BloqueSeleccionadoTipo where the next child's data goes, and AddBloqueDataFrom_True_False reads
 * that value to pick the true or false list. Size, drop, minimize, highlight and edit-enable
 * requests are applied to the block itself and then pushed to both branches and their children.
 * ToData copies the condition text into the data, runs its error check, then colors the field and
 * posts console messages according to the result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



[System.Serializable]
public class BloqueLUA_IF_Controller : BloqueLUA_Controller
{
    /// <summary>
    /// Text of the if condition; its AutoCompletionBehaviour component is switched on by Select and
    /// off by UnSelect, ResetValues and OnDisable.
    /// </summary>
    public InputFieldModified Condicion;
    /// <summary>
    /// Container that is shown only while the block is maximized; UpdateMaximizado toggles it.
    /// </summary>
    public GameObject IF;
    [SerializeField]
    public Bloque_True_False_Controller Bloque_False_Controller;
    public Bloque_True_False_Controller Bloque_True_Controller;
    /// <summary>
    /// Set to the chosen branch's back-reference by Select_BloqueIF or Select_BloqueElse.
    /// </summary>
    public BloqueLUA_Controller BloqueSeleccionado;
    /// <summary>
    /// General when the block itself is selected, BloqueTrue or BloqueFalse when a branch is
    /// selected, and Ninguno after UnSelect.
    /// </summary>
    public BloqueIFTipo BloqueSeleccionadoTipo;
    public Color EmptyColor = Color.white;
    public Color TipoIncorrectoColor = Color.yellow;
    /// <summary>
    /// Extra height added on top of the two branch heights when maximized.
    /// </summary>
    public float AltoOffset = 80;
    /// <summary>
    /// Line number attached to every console message that ToData posts.
    /// </summary>
    public int Linea;


    /// <summary>
    /// Typed view of the shared data slot; the cast throws if BloqueData holds a different final
    /// type.
    /// </summary>
    public BloqueLua_IF_DataFinal BloqueAsignacion
    {
        get { return (BloqueLua_IF_DataFinal)BloqueData.BloqueAsignacion; }
        set { BloqueData.BloqueAsignacion = value; }
    }

    public override bool Maximizado
    {
        get => base.Maximizado; set
        {
            base.Maximizado = value;

        }
    }

    /// <summary>
    /// True for every state except General, including Ninguno after UnSelect.
    /// </summary>
    public override bool EsSubBloque => !(BloqueSeleccionadoTipo == BloqueIFTipo.General);

    /// <summary>
    /// Minimized height is AltoMinimizado; maximized height is the sum of both branches plus
    /// AltoOffset, e.g. 120 + 60 + 80 = 260.
    /// </summary>
    public override float Alto {
        get
        {
            if (!Maximizado)
            {
                return AltoMinimizado;
            }
            else
            {
                return Bloque_True_Controller.Alto + Bloque_False_Controller.Alto + AltoOffset;
            }
        }
    }


    public override void Awake()
    {
        base.Awake();
        Tipo = BloqueLuaTipo.If;
    }

    /// <summary>
    /// While this block is being dragged, drop targets are switched off on it and on both branches.
    /// </summary>
    public override void BeginDrag()
    {
        base.BeginDrag();
        EnableDrop(false);
        Bloque_False_Controller.EnableDrop(false);
        Bloque_True_Controller.EnableDrop(false);
    }
    
    /// <summary>
    /// Clears selection on both branches too, and resets the selection type to Ninguno, which makes
    /// EsSubBloque report true.
    /// </summary>
    public override void UnSelect()
    {
        base.UnSelect();
        Bloque_True_Controller.UnSelect();
        Bloque_False_Controller.UnSelect();
        Condicion.GetComponent<AutoCompletionBehaviour>().enabled = false; 
        BloqueSeleccionadoTipo = BloqueIFTipo.Ninguno;
    }

    /// <summary>
    /// When maximized, the block takes the same height that Alto computes and then asks its
    /// container to relayout. UpdateMaximizado runs in both cases so the IF container's visibility
    /// always matches the state.
    /// </summary>
    public override void UpdateSize ()
    {
        base.UpdateSize();
        if (Maximizado)
        {
            float AltoTotal = Bloque_True_Controller.Alto + Bloque_False_Controller.Alto + AltoOffset;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, AltoTotal);
            // Unity's bool conversion treats an unassigned or destroyed parent as false, so a
            // top-level block asks the interpreter to relayout instead.
            if (BloqueControllerPadre)
            {
                BloqueControllerPadre.UpdateSize();
            }
            else
            {
                LUAPTW_Interprete.UpdateSize();
            }
            UpdateMaximizado();
        }
        else
        {
             UpdateMaximizado();
        }
    }

    /// <summary>
    /// Hides the IF container when minimized and snaps the height back to AltoMinimizado; when
    /// maximized it only shows the container, because the height is set by UpdateSize.
    /// </summary>
    public void UpdateMaximizado()
    {
        if (Maximizado)
        {
            IF.SetActive(true);

        }
        else
        {
            IF.SetActive(false);
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, AltoMinimizado);

        }
    }
    /// <summary>
    /// Each branch flips its own state, so the branches follow this block only if they started in
    /// the same state.
    /// </summary>
    public override void Maximizado_Toggle()
    {
        base.Maximizado_Toggle();
        Bloque_False_Controller.Maximizado_Toggle();
        Bloque_True_Controller.Maximizado_Toggle();
    }
    /// <summary>
    /// Applies the flag to this block, to each branch and to each direct child of each branch.
    /// </summary>
    public override void EnableDrop(bool value)
    {
        base.EnableDrop(value);
         Bloque_True_Controller.EnableDrop(value);
        for (int i = 0; i < this.Bloque_True_Controller.BloquesController.Count; i++)
        {
            this.Bloque_True_Controller.BloquesController[i].EnableDrop(value);
        }
        Bloque_False_Controller.EnableDrop(value);
        for (int i = 0; i < this.Bloque_False_Controller.BloquesController.Count; i++)
        {
            this.Bloque_False_Controller.BloquesController[i].EnableDrop(value);
        }
    }





    /// <summary>
    /// Clears every selection first, then marks the true branch so that later additions go to
    /// BloqueTrue.
    /// </summary>
    public void Select_BloqueIF()
    {
        LUAPTW_Interprete.UnselectAll();
        BloqueSeleccionadoTipo = BloqueIFTipo.BloqueTrue;
        BloqueSeleccionado = Bloque_True_Controller.BloqueLUA_IF;
        LUAPTW_Interprete.SelectBloque(Bloque_True_Controller);
        
    }

    /// <summary>
    /// Same as Select_BloqueIF but targets the false branch, so additions go to BloqueFalse.
    /// </summary>
    public void Select_BloqueElse()
    {
        LUAPTW_Interprete.UnselectAll();
        BloqueSeleccionadoTipo = BloqueIFTipo.BloqueFalse;
        BloqueSeleccionado = Bloque_False_Controller.BloqueLUA_IF;
        LUAPTW_Interprete.SelectBloque(Bloque_False_Controller);
    }



    

    /// <summary>
    /// Marks the whole block as selected; AddBloqueDataFrom_True_False then places new data in the
    /// true list.
    /// </summary>
    public override void Select()
    {
        base.Select();
        BloqueSeleccionadoTipo = BloqueIFTipo.General;
        ActivarAutoCompletion(true);

    }

    /// <summary>
    /// Does nothing when AddData is false. General or BloqueTrue appends to BloqueTrue; any other
    /// state, Ninguno included, appends to BloqueFalse.
    /// </summary>
    public void AddBloqueDataFrom_True_False(BloqueLUA_Controller BloqueController, bool AddData)
    {
        if (AddData)
        {
             //Almacenar en los datos el sitio donde añadir el bloque.
            if (BloqueSeleccionadoTipo == BloqueIFTipo.General || BloqueSeleccionadoTipo== BloqueIFTipo.BloqueTrue)
            {
                BloqueAsignacion.BloqueTrue.Add(BloqueController.BloqueData);

            }
            else
            {

                BloqueAsignacion.BloqueFalse.Add(BloqueController.BloqueData);

            }



        }


    }


    /// <summary>
    /// Adding to the if block itself is always routed to the true branch controller.
    /// </summary>
    public override void AddBloqueData(BloqueLUA_Controller BloqueController,bool AddData)
    {
            Bloque_True_Controller.AddBloqueData(BloqueController, AddData);
    }

    /// <summary>
    /// List.Remove just returns false when the item is absent, so removing from both lists is
    /// harmless whichever branch held the data.
    /// </summary>
    public void DelBloqueDataFromBloqueIF_Or_Else(BloqueLUA_Controller BloqueController)
    {
        BloqueAsignacion.BloqueTrue.Remove(BloqueController.BloqueData);
        BloqueAsignacion.BloqueFalse.Remove(BloqueController.BloqueData);

    }


    /// <summary>
    /// Each child of both branches first deletes its own data, then the given block is detached
    /// from its parent. At top level it is this if block, not the argument, that is removed from
    /// the visual script root.
    /// </summary>
    public override void DelBloqueData(BloqueLUA_Controller BloqueController)
    {
        for (int i = 0; i < Bloque_False_Controller.BloquesController.Count; i++)
        {
            Bloque_False_Controller.BloquesController[i].DelBloqueData((Bloque_False_Controller.BloquesController[i]));


        }

        for (int i = 0; i < Bloque_True_Controller.BloquesController.Count; i++)
        {
            Bloque_True_Controller.BloquesController[i].DelBloqueData((Bloque_True_Controller.BloquesController[i]));

        }
        if (BloqueController.BloqueControllerPadre)
        {
            BloqueController.BloqueControllerPadre.DelBloqueData(BloqueController);

            // Unity defers Destroy to the end of the frame, so the parent's UpdateSize on the next
            // line still runs with the object present.
            Destroy(BloqueController.gameObject);
            BloqueController.BloqueControllerPadre.UpdateSize();
        }
        else
        {
            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.DelBloqueFromRoot(this);

        }

    }
    public override void ActivarAutoCompletion(bool valor)
    {
        base.ActivarAutoCompletion(valor);
        Condicion.GetComponent<AutoCompletionBehaviour>().enabled = valor;
    }
    /// <summary>
    /// Clears the condition, stops any autocompletion coroutines, and disables both the
    /// autocompletion and the input field.
    /// </summary>
    public override void ResetValues()
    {
        Condicion.text = "";
        Condicion.GetComponent<AutoCompletionBehaviour>().StopAllCoroutines();
        Condicion.GetComponent<AutoCompletionBehaviour>().enabled = false;
        Condicion.enabled = false;
       

    }

    /// <summary>
    /// Unity calls this when the GameObject is deactivated; autocompletion is turned off so it
    /// stops reacting to the field.
    /// </summary>
    public void OnDisable()
    {
        Condicion.GetComponent<AutoCompletionBehaviour> ().enabled = false;
    }

    public void OnApplicationQuit()
    {


    }  
    
    
    

    /// <summary>
    /// Stores this controller in the data as a back-reference, then fills the condition text and
    /// the breakpoint toggle from the data.
    /// </summary>
    public override void FromBloqueData()
    {

        base.FromBloqueData();
        BloqueAsignacion.BloqueController = this;
        Condicion.text = BloqueAsignacion.Condicion;
        BreakPoint.isOn = BloqueAsignacion.hasBreakPoint;
       
    }

    /// <summary>
    /// After a rename, reloads base fields and the condition text, then refreshes every child in
    /// both branches.
    /// </summary>
    public override void RefreshRefactorizacion()
    {

        base.FromBloqueData();
        Condicion.text = BloqueAsignacion.Condicion;
        for (int i = 0; i < Bloque_False_Controller.BloquesController.Count; i++)
        {
            Bloque_False_Controller.BloquesController[i].RefreshRefactorizacion();

        }

        for (int i = 0; i < Bloque_True_Controller.BloquesController.Count; i++)
        {
            Bloque_True_Controller.BloquesController[i].RefreshRefactorizacion();

        }

    }

    /// <summary>
    /// Passes the statement ID to this block and to every child of both branches.
    /// </summary>
    public override void ResaltarLineaCodigo(long SentenciaID)
    {
        base.ResaltarLineaCodigo(SentenciaID);

        for (int i = 0; i < Bloque_False_Controller.BloquesController.Count; i++)
        {
            Bloque_False_Controller.BloquesController[i].ResaltarLineaCodigo(SentenciaID);
           
        }

        for (int i = 0; i < Bloque_True_Controller.BloquesController.Count; i++)
        {
            Bloque_True_Controller.BloquesController[i].ResaltarLineaCodigo(SentenciaID);
        }
    }

    /// <summary>
    /// After the base stores the data, the final data is reassigned through the typed property; the
    /// cast fails if Bloque1 is not an if block.
    /// </summary>
    public override void SetBloqueData(BloqueLuaData Bloque1)
    {
        base.SetBloqueData(Bloque1);
        BloqueAsignacion = (BloqueLua_IF_DataFinal) Bloque1.BloqueAsignacion;
    }
    /// <summary>
    /// Locks or unlocks the condition field and the select button, hides the button when editing is
    /// disabled, and applies the same flag to every child.
    /// </summary>
    public override void EditarCodigoEnabled(bool valor)
    {
        base.EditarCodigoEnabled(valor);
        Condicion.interactable = valor;
        Select_Bloque.GetComponent<Button>().interactable = valor;
        Select_Bloque.gameObject.SetActive(valor);
        for (int i = 0; i < Bloque_False_Controller.BloquesController.Count; i++)
        {
            Bloque_False_Controller.BloquesController[i].EditarCodigoEnabled(valor);

        }

        for (int i = 0; i < Bloque_True_Controller.BloquesController.Count; i++)
        {
            Bloque_True_Controller.BloquesController[i].EditarCodigoEnabled(valor);
        }
    }

    /// <summary>
    /// The console is cleared first, so only messages from this check remain. An empty condition
    /// skips CheckError and is recorded as a SyntaxError directly.
    /// </summary>
    public override void ToData()
    {
        LUAPTW_Interprete.Consola.Clear();
        if (Condicion.text != "")
        {
           
            BloqueAsignacion.Condicion = Condicion.text;
            Condicion.text = BloqueAsignacion.Condicion;
            BloqueAsignacion.hasBreakPoint = BreakPoint.isOn;
            
            // The field starts with OKColor, and only the error cases repaint it; the default case
            // keeps OKColor but clears the check mark.
            Condicion.GetComponent<Image>().color =OKColor;
            switch (BloqueData.BloqueAsignacion.CheckError())
                {
                    case TipoErroresBloqueAsignacion.NoError:
                        PonerCheck(true);
                        Condicion.GetComponent<Image>().color = OKColor;


                        break;

                    case TipoErroresBloqueAsignacion.VariableNoDefinida:
                        PonerCheck(false);
                        Condicion.GetComponent<Image>().color = ErrorColor;
                        LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Warning, helperPTW.Traducir("Debes seleccionar una variable"),Linea);

                        break;

                    case TipoErroresBloqueAsignacion.SyntaxError:
                        PonerCheck(false);
                        Condicion.GetComponent<Image>().color = ErrorColor;
                        LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Error en la Condición :: " +
                      BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea);

                    break;

                    // A type mismatch gets its own color but posts no console message.
                    case TipoErroresBloqueAsignacion.CastError:
                        PonerCheck(false);
                        Condicion.GetComponent<Image>().color = TipoIncorrectoColor;


                        break;

                    default:
                        PonerCheck(false);
                        break;
                }
        }
        else
        {
           
            LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Debes introducir una condicion"),Linea);
            Condicion.GetComponent<Image>().color = ErrorColor;

            // Set directly on BloqueData, because CheckError is never reached for an empty
            // condition.
            BloqueData.TipoError = TipoErroresBloqueAsignacion.SyntaxError;
        }
    }

    /// <summary>
    /// For the duration of the check, console clearing is off and debug code injection is
    /// cancelled. Afterwards the debug flag gets its previous value back, while BorrarConsola is
    /// set to true whatever it was before.
    /// </summary>
    public void Check_Click()
    {
        LUAPTW_Interprete.Consola.Clear();
        LUAPTW_Interprete.BorrarConsola = false;
        bool value = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug; 
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;
        this.Check_Expresion();
        LUAPTW_Interprete.BorrarConsola = true;
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = value;
    }
     /// <summary>
     /// Saves and restores the debug-cancel flag around ToData and the variable-reference refresh,
     /// so a nested call from Check_Click leaves the outer value intact.
     /// </summary>
     public override void Check_Expresion()
    {
        bool value = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug ;
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;
        this.ToData();
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.UpdateReferenciasVariables();
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = value;
    }
}
