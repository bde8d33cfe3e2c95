/*
 * Drives the editor widget for a Lua for block. It binds a BloqueLua_FOR_DataFinal, which holds
 * the index, start, limit, step, breakpoint and body list BloqueFOR, to the Condicion fields and
 * to the nested body container Bloque_For_Controller. Drop enabling, checking, highlighting,
 * refreshing and edit locking are done on this block and then repeated on each controller in
 * Bloque_For_Controller.BloquesController. ToData writes the fields into the data, runs CheckError
 * and turns the result into colors, the check mark and console messages.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class BloqueLUA_FOR_Controller : BloqueLUA_Controller
{
    /// <summary>
    /// Reads and writes the shared BloqueData.BloqueAsignacion as FOR data, so the controller and
    /// BloqueData hold one object; the cast throws InvalidCastException for any other final data
    /// type.
    /// </summary>
    public BloqueLua_FOR_DataFinal BloqueAsignacion { get { return (BloqueLua_FOR_DataFinal)BloqueData.BloqueAsignacion; } set { BloqueData.BloqueAsignacion = value; } }
    public CondicionFOR_Controller Condicion;
    
    public GameObject IF;

    [SerializeField]
    public Bloque_True_For_Controller Bloque_For_Controller;

    public BloqueLUA_Controller BloqueSeleccionado = null;
    /// <summary>
    /// Select sets this to General, Select_BloqueFirst sets it to BloqueTrue, and UnSelect resets
    /// it to Ninguno; body data is added only for General or BloqueTrue.
    /// </summary>
    public BloqueIFTipo BloqueSeleccionadoTipo = BloqueIFTipo.Ninguno;

    public Color EmptyColor = Color.white;
    public Color TipoIncorrectoColor = Color.yellow;

    public int Linea=0;

    public float AltoOffset = 80;

    public override bool Maximizado { get { return base.Maximizado; } set { base.Maximizado = value; } }

    /// <summary>
    /// True for every selection state except General, Ninguno included.
    /// </summary>
    public override bool EsSubBloque => ((BloqueSeleccionadoTipo == BloqueIFTipo.General) ? false : true);


    /// <summary>
    /// Maximized height follows the body: a body Alto of 200 with AltoOffset 80 gives 280;
    /// minimized it is AltoMinimizado.
    /// </summary>
    public override float Alto
    {
        get
        {

            if (Maximizado)
            {
                return Bloque_For_Controller.Alto + AltoOffset;
            }
            return AltoMinimizado;
        }
    }

    public override void Awake()
    {
        base.Awake();
        Tipo = BloqueLuaTipo.For;

    }

    /// <summary>
    /// Turns off drop targets on this block, its body and each of the body's child blocks while it
    /// is dragged.
    /// </summary>
    public override void BeginDrag()
    {
        base.BeginDrag();
        
        EnableDrop(false);
        Bloque_For_Controller.EnableDrop(false);

    }

    /// <summary>
    /// Clears the body's selection as well and resets BloqueSeleccionadoTipo to Ninguno.
    /// </summary>
    public override void UnSelect()
    {
        base.UnSelect();
        Bloque_For_Controller.UnSelect();
        
        BloqueSeleccionadoTipo = BloqueIFTipo.Ninguno;
    }

    public override void UpdateSize()
    {
        // When maximized, the height is reset from the body, and the resize is passed up to the
        // parent block or the interpreter so that enclosing blocks grow too.
        base.UpdateSize();

        if (Maximizado)
        {
            float Alto = Bloque_For_Controller.Alto + AltoOffset;


            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, Alto);
            if (BloqueControllerPadre)
                BloqueControllerPadre.UpdateSize();
            else
                LUAPTW_Interprete.UpdateSize();

        }
        UpdateMaximizado();
    }

    /// <summary>
    /// When maximized, shows the IF object; when minimized, hides it and shrinks the height to
    /// AltoMinimizado, keeping the width.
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



    public override void Maximizado_Toggle()
    {
        base.Maximizado_Toggle();
        Bloque_For_Controller.Maximizado_Toggle();
    }

    public override void EnableDrop(bool value)
    {

        // Sets drop on this block, its body and each direct child; deeper levels are reached only
        // through each child's own EnableDrop.
        base.EnableDrop(value);
        Bloque_For_Controller.EnableDrop(value);
        for (int i = 0; i < Bloque_For_Controller.BloquesController.Count; i++)
        {
            Bloque_For_Controller.BloquesController[i].EnableDrop(value);
        }
    }

    public void Select_BloqueFirst()
    {
        // Clears all selections first, then records the body as selected and passes it to the
        // interpreter as the selected block.
        LUAPTW_Interprete.UnselectAll();
        BloqueSeleccionadoTipo = BloqueIFTipo.BloqueTrue;
        BloqueSeleccionado = 
            Bloque_For_Controller.BloqueLUA_For
            ;
        LUAPTW_Interprete.SelectBloque(Bloque_For_Controller);
    }

    public override void Select()
    {
        base.Select();

        BloqueSeleccionadoTipo = BloqueIFTipo.General;

        ActivarAutoCompletion(true);

    }



    /// <summary>
    /// Appends to BloqueFOR only when AddData is true and the whole block or the body is selected;
    /// no duplicate check is made.
    /// </summary>
    public void AddBloqueDataFrom_True_False(BloqueLUA_Controller BloqueController, bool AddData)
    {
        if (AddData)
        {
            if (BloqueSeleccionadoTipo==BloqueIFTipo.General ||BloqueSeleccionadoTipo == BloqueIFTipo.BloqueTrue)
            {
                BloqueAsignacion.BloqueFOR.Add(BloqueController.BloqueData);
            }
        }

    }

    public override void AddBloqueData(BloqueLUA_Controller BloqueController,bool AddData)
    {
        Bloque_For_Controller.AddBloqueData(BloqueController, AddData);
    }

    public void DelBloqueDataFromBloqueIF_Or_Else(BloqueLUA_Controller BloqueController)
    {
        BloqueAsignacion.BloqueFOR.Remove(BloqueController.BloqueData);
    }

    /// <summary>
    /// Asks each body child to delete itself first. BloqueController is then removed from its
    /// parent, destroyed, and the parent is resized; with no parent, this block is removed from the
    /// root instead.
    /// </summary>
    public override void DelBloqueData(BloqueLUA_Controller BloqueController)
    {
        for (int i = 0; i < Bloque_For_Controller.BloquesController.Count; i++)
        {
            Bloque_For_Controller.BloquesController[i].DelBloqueData(Bloque_For_Controller.BloquesController[i]);
        }

        if (BloqueController.BloqueControllerPadre)
        {
            BloqueController.BloqueControllerPadre.DelBloqueData(BloqueController);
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
    }

    public void ActivarAutoCompletion_Variable(bool valor)
    {
    }

    /// <summary>
    /// Switches the AutoCompletionBehaviour on the start field; the Final and Step versions do the
    /// same for their fields.
    /// </summary>
    public void ActivarAutoCompletion_Inicio(bool valor)
    {
        Condicion.Inicio.GetComponent<AutoCompletionBehaviour>().enabled = valor;
    }

    public void ActivarAutoCompletion_Final(bool valor)
    {
        Condicion.Final.GetComponent<AutoCompletionBehaviour>().enabled = valor;
    }

    public void ActivarAutoCompletion_Step(bool valor)
    {
        Condicion.Step.GetComponent<AutoCompletionBehaviour>().enabled = valor;
    }
    public override void ResetValues()
    {

    }


    public void OnDisable()
    {

    }

    public void OnApplicationQuit()
    {


    }

    /// <summary>
    /// Reloads the fields from the data, then refreshes each body child; it does not set the
    /// back-reference or the breakpoint the way FromBloqueData does.
    /// </summary>
    public override void RefreshRefactorizacion()
    {
        base.FromBloqueData();
        Condicion.FromData(BloqueAsignacion);
        for (int i = 0; i < Bloque_For_Controller.BloquesController.Count; i++)
        {
            Bloque_For_Controller.BloquesController[i].RefreshRefactorizacion();
        }
    }

    /// <summary>
    /// Fills the fields, points the data back at this controller and syncs the breakpoint toggle.
    /// </summary>
    public override void FromBloqueData()
    {
        base.FromBloqueData();
        Condicion.FromData(BloqueAsignacion);
        BloqueAsignacion.BloqueController = this;
        BreakPoint.isOn= BloqueAsignacion.hasBreakPoint;
    }

    public override void SetBloqueData(BloqueLuaData Bloque1)
    {
        base.SetBloqueData(Bloque1);
        BloqueAsignacion = (BloqueLua_FOR_DataFinal)Bloque1.BloqueAsignacion;
    }


    /// <summary>
    /// Copies the index, start, limit, step and breakpoint into the data and resets the three field
    /// colors to OKColor before acting on CheckError.
    /// </summary>
    public override void ToData()
    {
        LUAPTW_Interprete.Consola.Clear();

        BloqueAsignacion.VariableIndice=Condicion.VariableIndice.text;
        BloqueAsignacion.hasBreakPoint = BreakPoint.isOn;
        BloqueAsignacion.Inicio = Condicion.Inicio.text;
        BloqueAsignacion.Final = Condicion.Final.text;
        BloqueAsignacion.Step = Condicion.Step.text;

        Condicion.PonerColor(OKColor, OKColor, OKColor);

        switch (BloqueData.BloqueAsignacion.CheckError())
        {
            case TipoErroresBloqueAsignacion.NoError:
                PonerCheck(true);
                Condicion.PonerColor(OKColor, OKColor, OKColor);
                break;
            case TipoErroresBloqueAsignacion.VariableNoDefinida:
                PonerCheck(false);
                Condicion.PonerColor(ErrorColor, ErrorColor, ErrorColor);
                LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Warning, helperPTW.Traducir("Debes seleccionar una variable"), Linea);
                break;
            case TipoErroresBloqueAsignacion.SyntaxError:
                PonerCheck(false);

                // Searches the error text for 'for' initial, 'for' limit and 'for' step to color
                // the start, limit or step field, so a limit error gives OK, Error, OK. More than
                // one can match; with no match the fields stay OK while the check is off.
                if (BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError.IndexOf("'for' initial")!=-1)
                {
                    Condicion.PonerColor(ErrorColor, OKColor, OKColor);
                    LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Error en la condición del bucle FOR :: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError+"'"), Linea);

                }

                if (BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError.IndexOf("'for' limit") != -1)
                {
                    Condicion.PonerColor(OKColor, ErrorColor, OKColor);
                    LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Error en la condición del bucle FOR :: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea);

                }

                if (BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError.IndexOf("'for' step") != -1)
                {
                    Condicion.PonerColor(OKColor, OKColor, ErrorColor);
                    LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Error en la condición del bucle FOR :: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea);

                }

                break;
            // A cast error only colors the fields; the check mark and the console are left
            // unchanged.
            case TipoErroresBloqueAsignacion.CastError:
                Condicion.PonerColor(ErrorColor, ErrorColor, ErrorColor);
                break;
            // Execute and unknown errors color the condition's Image rather than the single
            // fields.
            case TipoErroresBloqueAsignacion.ExecuteError:
                PonerCheck(false);
                Condicion.GetComponent<Image>().color = ErrorColor;
                LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Execute Error en la condición de salida:: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea);

                break;
            default:
                PonerCheck(false);
                Condicion.GetComponent<Image>().color = ErrorColor;
                LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Unknow Error en la condición de salida:: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea);

                break;
        }
    }

    public void Check_Click()
    {
        // The console is cleared once here; BorrarConsola is false during the check and set to
        // true afterwards, not restored.
        LUAPTW_Interprete.Consola.Clear();
        LUAPTW_Interprete.BorrarConsola = false;
        Check_Expresion();
        LUAPTW_Interprete.BorrarConsola = true;

    }

    public override void Check_Expresion()
    {

        // The earlier flag value is saved and restored, so nested FOR checks leave the caller's
        // setting intact.
        bool CancelarIntroducirCodigo = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug;
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;
        
        ToData();

        for (int i = 0; i < Bloque_For_Controller.BloquesController.Count; i++)
        {
            Bloque_For_Controller.BloquesController[i].Check_Expresion();
        }

        // Variable references are updated once, after this block and all body children have been
        // checked.
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.UpdateReferenciasVariables();
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = CancelarIntroducirCodigo;
    }

    public override void ResaltarLineaCodigo(long SentenciaID)
    {
        base.ResaltarLineaCodigo(SentenciaID);

        for (int i = 0; i < Bloque_For_Controller.BloquesController.Count; i++)
        {
            Bloque_For_Controller.BloquesController[i].ResaltarLineaCodigo(SentenciaID);
        }
    }

    internal void RenombrarVariableInidice()
    {
       
       FromBloqueData();
    }

    public override void EditarCodigoEnabled(bool valor)
    {
        // Locks or unlocks the start, limit and step fields but not the index field, hides
        // Select_Bloque when disabled, then repeats this on each body child.
        base.EditarCodigoEnabled(valor);

        Condicion.Inicio.interactable =valor;
        Condicion.Final.interactable = valor;
        Condicion.Step.interactable = valor;

        Select_Bloque.GetComponent<Button>().interactable = valor;
        Select_Bloque.gameObject.SetActive(valor);

        for (int i = 0; i < Bloque_For_Controller.BloquesController.Count; i++)
        {
            Bloque_For_Controller.BloquesController[i].EditarCodigoEnabled(valor);
        }

    }


}
