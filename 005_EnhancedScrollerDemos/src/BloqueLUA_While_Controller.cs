/*
 * Drives the editor UI of a While block, which is a condition input field plus one body controller
 * (Bloque_While_Controller) that holds the nested block controllers. Most overrides run the base
 * behaviour first and then pass the same call to the body controller. For drop, editing,
 * highlighting and refactor refreshes, the call also goes to each nested controller, so one call
 * on the While block reaches the whole subtree. The data lives in the BloqueLua_While_DataFinal
 * reached through BloqueData.BloqueAsignacion. FromBloqueData copies that data into the UI, and
 * ToData copies the UI back and shows the CheckError result. Check_Expresion runs this validation
 * over the subtree and restores Cancelar_IntroducirCodigoDebug afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BloqueLUA_While_Controller : BloqueLUA_Controller
{
    public InputFieldModified Condicion;

    public GameObject IF;    

    /// <summary>
    /// Typed view of BloqueData.BloqueAsignacion. The getter casts, so it throws
    /// InvalidCastException if the data holds a different final type.
    /// </summary>
    public BloqueLua_While_DataFinal BloqueAsignacion { get { return (BloqueLua_While_DataFinal)BloqueData.BloqueAsignacion; } set { BloqueData.BloqueAsignacion = value; } }

    [SerializeField]
    public Bloque_True_While_Controller Bloque_While_Controller;

    /// <summary>
    /// Indica que el bloque está maximizado
    /// </summary>
    public override bool Maximizado
    {
        // Both accessors only forward to the base property.
        get
        {
            return base.Maximizado;
        }
        set
        {
            base.Maximizado = value;
        }
    }

    /// <summary>
    /// Set by Select_BloqueIF from the body controller's BloqueLUA_While field; UnSelect does not
    /// clear it.
    /// </summary>
    public BloqueLUA_Controller BloqueSeleccionado;

    /// <summary>
    /// Which part is selected: General after Select, BloqueTrue after Select_BloqueIF, and Ninguno
    /// after UnSelect.
    /// </summary>
    public BloqueIFTipo BloqueSeleccionadoTipo;

    /// <summary>
    /// Line number attached to each console message that ToData writes.
    /// </summary>
    public int Linea;

    public override bool EsSubBloque
    {
        get
        {
            // True for any selection except General, including Ninguno after UnSelect.
            return (BloqueSeleccionadoTipo != BloqueIFTipo.General);
        }
    }

    /// <summary>
    /// Extra height added to the body's height when maximized; for example, a body of 120 gives
    /// 200.
    /// </summary>
    public float AltoOffset = 80;

    public override float Alto
    {
        get
        {
            // A maximized block is as tall as its body plus AltoOffset; a minimized one uses
            // AltoMinimizado.
            if (Maximizado)
                return Bloque_While_Controller.Alto + AltoOffset;
            else
                return AltoMinimizado;
        }
    }


    public Color EmptyColor = Color.white;
    public Color TipoIncorrectoColor = Color.yellow;

    public override void Awake()
    {
        base.Awake();

        // Set after base.Awake so that the block reports itself as While.
        Tipo = BloqueLuaTipo.While;
    }

    public override void BeginDrag()
    {
        base.BeginDrag();
        // Disables drops on this block and its body, so neither accepts drops while this block is
        // being dragged.
        EnableDrop(false);

        Bloque_While_Controller.EnableDrop(false);

    }

    public override void UnSelect()
    {
        base.UnSelect();


        Bloque_While_Controller.UnSelect();

        // Autocompletion on the condition field stays off until Select or
        // ActivarAutoCompletion(true) turns it back on.
        Condicion.GetComponent<AutoCompletionBehaviour>().enabled = false;
        BloqueSeleccionadoTipo = BloqueIFTipo.Ninguno;

    }

    public override void UpdateSize()
    {
        base.UpdateSize();

        // When maximized, resizes this RectTransform to body height plus AltoOffset, then asks the
        // parent block to resize, or the interpreter when this is a root block, so the height
        // change travels upward.
        if (Maximizado)
        {
            float alto = Bloque_While_Controller.Alto + AltoOffset;

            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, alto);

            if (BloqueControllerPadre)
                BloqueControllerPadre.UpdateSize();
            else
                LUAPTW_Interprete.UpdateSize();
        }

        // Runs in both cases; when minimized it hides the IF part and shrinks to AltoMinimizado.
        UpdateMaximizado();
    }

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
    
    public override void Maximizado_Toggle()
    {
        base.Maximizado_Toggle();

        // Toggles this block first, then its body.
        Bloque_While_Controller.Maximizado_Toggle();
    }

    

    // Al poner el bloque en modo edicion llama a esta función
    public override void EnableDrop(bool value)
    {
        base.EnableDrop(value);
        Bloque_While_Controller.EnableDrop(value);

        // Each nested controller gets the same value, so the whole subtree agrees on whether drops
        // are accepted.
        for (int i = 0; i < Bloque_While_Controller.BloquesController.Count; i++)
        {
            Bloque_While_Controller.BloquesController[i].EnableDrop(value);
        }
    }

    public void Select_BloqueIF()
    {
        // Clears every selection through the interpreter first, so that only the body is marked
        // selected afterwards.
        LUAPTW_Interprete.UnselectAll();
        BloqueSeleccionadoTipo = BloqueIFTipo.BloqueTrue;
        BloqueSeleccionado = Bloque_While_Controller.BloqueLUA_While;

        LUAPTW_Interprete.SelectBloque(Bloque_While_Controller);
    }

    public void Select_BloqueElse()
    {
        // The else entry point selects the same body as Select_BloqueIF.
        Select_BloqueIF();
    }

    public override void Select()
    {
        base.Select();

        BloqueSeleccionadoTipo = BloqueIFTipo.General;


        ActivarAutoCompletion(true);
    }

    public void AddBloqueDataFrom_True_False(BloqueLUA_Controller BloqueController, bool AddData)
    {
        if (AddData)
        {
            // Records the child's data in BloqueWhile only when AddData is true and the selection
            // is General or BloqueTrue; with Ninguno, for example after UnSelect, nothing is
            // recorded.
            if (BloqueSeleccionadoTipo == BloqueIFTipo.General || BloqueSeleccionadoTipo == BloqueIFTipo.BloqueTrue)
            {
                BloqueAsignacion.BloqueWhile.Add(BloqueController.BloqueData);
            }
        }
    }

    public override void AddBloqueData(BloqueLUA_Controller BloqueController, bool AddData)
    {
        // Adding to the While block is forwarded to the body controller, which owns the nested
        // controllers.
        Bloque_While_Controller.AddBloqueData(BloqueController, AddData);
    }

    public void DelBloqueDataFromBloqueIF_Or_Else(BloqueLUA_Controller BloqueController)
    {
        // List.Remove leaves BloqueWhile unchanged if the data is not in it.
        BloqueAsignacion.BloqueWhile.Remove(BloqueController.BloqueData);
    }    

    public override void DelBloqueData(BloqueLUA_Controller BloqueController)
    {                
        // Recorridmos todos los bloques que estén dentro y los borramos de la clase BloqueIF
        for (int i = 0; i < Bloque_While_Controller.BloquesController.Count; i++)
        {
            // Each nested controller is asked to delete itself before this block is removed.
            Bloque_While_Controller.BloquesController[i].DelBloqueData(Bloque_While_Controller.BloquesController[i]);
        }        

        // With a parent, the parent unlinks the data, the GameObject is destroyed and the parent
        // resizes. Unity defers Destroy to the end of the frame, so reading BloqueControllerPadre
        // afterwards still works. A root block is removed through the visual script's root list
        // instead.
        if (BloqueController.BloqueControllerPadre) // Tiene Padre, lo normal
        {            
            BloqueController.BloqueControllerPadre.DelBloqueData(BloqueController);

            // Destruimos el GameObject
            Destroy(BloqueController.gameObject);

            // Actualizamos el area de drop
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

    public override void ResetValues()
    {
        // Clears the condition, stops any pending autocompletion coroutines, and disables both the
        // behaviour and the input field itself.
        Condicion.text = "";

        Condicion.GetComponent<AutoCompletionBehaviour>().StopAllCoroutines();
        Condicion.GetComponent<AutoCompletionBehaviour>().enabled = false;

        Condicion.enabled = false;
    }

    public void OnDisable()
    {
        Condicion.GetComponent<AutoCompletionBehaviour>().enabled = false;
    }

    public void OnApplicationQuit()
    {
        
    }

    public override void RefreshRefactorizacion()
    {
        // Calls base.FromBloqueData instead of this class's override, so BloqueController and the
        // breakpoint are not re-linked here; only the condition text is re-read before each nested
        // controller refreshes.
        base.FromBloqueData();

        Condicion.text = BloqueAsignacion.Condicion;

        for (int i = 0; i < Bloque_While_Controller.BloquesController.Count; i++)
        {
            Bloque_While_Controller.BloquesController[i].RefreshRefactorizacion();
        }
    }

    /// <summary>
    /// Resalta en el código la frase de la linea que debe ser o esta/fue ejecutada.
    /// </summary>
    public override void ResaltarLineaCodigo(long SentenciaID)
    {
        base.ResaltarLineaCodigo(SentenciaID);

        // Passes the same statement ID to every nested controller, so a match anywhere in the body
        // gets highlighted.
        for (int i = 0; i < Bloque_While_Controller.BloquesController.Count; i++)
        {
            Bloque_While_Controller.BloquesController[i].ResaltarLineaCodigo(SentenciaID);
        }
    }

    // Conecta las variables de la instanciación del prefab con el c# de unity
    public override void FromBloqueData()
    {
        base.FromBloqueData();

        // Links the data back to this controller so that the data object can reach its UI.
        BloqueAsignacion.BloqueController = this;

        Condicion.text = BloqueAsignacion.Condicion;

        BreakPoint.isOn = BloqueAsignacion.hasBreakPoint;
    }

    public override void SetBloqueData(BloqueLuaData Bloque1)
    {
        base.SetBloqueData(Bloque1);
        
        // Casts the incoming final data to the While type, so data from any other block type
        // throws InvalidCastException here.
        BloqueAsignacion = (BloqueLua_While_DataFinal)Bloque1.BloqueAsignacion; 
    }

    public override void EditarCodigoEnabled(bool valor)
    {
        base.EditarCodigoEnabled(valor);

        Condicion.interactable = valor;


        Select_Bloque.GetComponent<Button>().interactable = valor;

        Select_Bloque.gameObject.SetActive(valor);


        // Editing is switched on or off for the whole subtree.
        for (int i = 0; i < Bloque_While_Controller.BloquesController.Count; i++)
        {
            Bloque_While_Controller.BloquesController[i].EditarCodigoEnabled(valor);
        }
    }


    public override void ToData()
    {
        // Clears the console before validating.
        LUAPTW_Interprete.Consola.Clear();

        // An empty condition is neither stored nor checked; instead the field turns ErrorColor, an
        // error is logged and TipoError is set to SyntaxError.
        if (Condicion.text != "")
        {
            BloqueAsignacion.Condicion = Condicion.text;

            // Writes the stored value back into the field so that it shows the form the data
            // object kept.
            Condicion.text = BloqueAsignacion.Condicion;

            BloqueAsignacion.hasBreakPoint = BreakPoint.isOn;

            Condicion.GetComponent<Image>().color = OKColor;

            // Each CheckError result sets the check mark, the field colour and a console message;
            // CastError only colours the field TipoIncorrectoColor and logs nothing.
            switch ( BloqueData.BloqueAsignacion.CheckError())
            {
                case TipoErroresBloqueAsignacion.NoError: PonerCheck(true); Condicion.GetComponent<Image>().color = OKColor; break;
                case TipoErroresBloqueAsignacion.VariableNoDefinida: PonerCheck(false); Condicion.GetComponent<Image>().color = ErrorColor; LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Warning, helperPTW.Traducir("Debes seleccionar una variable"), Linea); break;
                case TipoErroresBloqueAsignacion.SyntaxError: PonerCheck(false); Condicion.GetComponent<Image>().color = ErrorColor; LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Sintax Error en la expresion de asignacion la parte derecha derecha :: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea); break;
                case TipoErroresBloqueAsignacion.CastError: PonerCheck(false); Condicion.GetComponent<Image>().color = TipoIncorrectoColor; break;
                case TipoErroresBloqueAsignacion.ExecuteError: PonerCheck(false);  Condicion.GetComponent<Image>().color = ErrorColor; LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Execute Error en la condición de salida:: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea); break;
                default: PonerCheck(false); Condicion.GetComponent<Image>().color = ErrorColor; LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Unknow Error en la condición de salida:: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea); break;
            }
        }
        else
        {
            Condicion.GetComponent<Image>().color = EmptyColor;

            LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Debes introducir una condicion en el bloque While"), Linea);

            Condicion.GetComponent<Image>().color = ErrorColor;

            BloqueData.TipoError = TipoErroresBloqueAsignacion.SyntaxError;
        }
    }

    // Botón par apulsar
    public void Check_Click()
    {
        // Button handler: clears the console, sets BorrarConsola to false during the check and
        // back to true after, and saves and restores Cancelar_IntroducirCodigoDebug around
        // Check_Expresion.
        LUAPTW_Interprete.Consola.Clear();

        LUAPTW_Interprete.BorrarConsola = false;

        bool AntiguoCancelar_IntroducirCodigoDebug = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug;

        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;

        Check_Expresion();

        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = AntiguoCancelar_IntroducirCodigoDebug;

        LUAPTW_Interprete.BorrarConsola = true;
    }

    public override void Check_Expresion()
    {
        // The flag is restored to its previous value, so nested calls that do the same leave it as
        // they found it.
        bool AntiguoCancelar_IntroducirCodigoDebug = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug;

        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;

        // Validates this block first, then each nested controller in order, then refreshes
        // variable references once for the whole subtree.
        ToData();
        
        for (int i = 0; i < Bloque_While_Controller.BloquesController.Count; i++)
        {
            Bloque_While_Controller.BloquesController[i].Check_Expresion();
        }

        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.UpdateReferenciasVariables();

        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = AntiguoCancelar_IntroducirCodigoDebug;
    }
}
