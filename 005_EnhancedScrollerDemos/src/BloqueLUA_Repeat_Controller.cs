/*
 * Drives the editor view of a repeat block. The view has an input field for the exit condition and
 * a body controller, Bloque_Repeat_Controller, which owns the child block controllers. Most
 * overrides run the base behaviour first and then pass the same call to the body and to each entry
 * in its BloquesController list, so selection, dropping, editing, highlighting and checks reach
 * the whole subtree. The block's data is a BloqueLua_Repeat_DataFinal reached through
 * BloqueData.BloqueAsignacion. FromBloqueData copies that data into the UI, and ToData writes the
 * condition back, validates it and reports problems to the interpreter console. Heights flow
 * upward: UpdateSize takes the body's height plus AltoOffset and then asks the parent block, or
 * the interpreter when the block sits at the root, to resize.
 */
using System;
using System.Collections.Generic;
using MoonSharp.Interpreter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

 
 
   [Serializable]
   public class BloqueLUA_Repeat_Controller : BloqueLUA_Controller
    {

    
        /// <summary>
        /// Input field for the exit condition; its AutoCompletionBehaviour component is switched on
        /// by Select and switched off by UnSelect, OnDisable and ResetValues.
        /// </summary>
        public InputFieldModified Condicion;

        /// <summary>
        /// Container that is active only while the block is maximized; UpdateMaximizado switches
        /// it.
        /// </summary>
        public GameObject IF;
        [SerializeField]
        public Bloque_True_Repeat_Controller Bloque_Repeat_Controller;
        /// <summary>
        /// Part of the block the user selected. Select sets General, Select_BloqueIF sets
        /// BloqueTrue, and UnSelect sets Ninguno; EsSubBloque and AddBloqueDataFrom_True_False
        /// decide on it.
        /// </summary>
        public BloqueLUA_Controller BloqueSeleccionado;
        public BloqueIFTipo BloqueSeleccionadoTipo;

        public Color EmptyColor = Color.white;
        public Color TipoIncorrectoColor = Color.yellow;
        /// <summary>
        /// Line number attached to every console message that ToData emits.
        /// </summary>
        public int Linea;

        /// <summary>
        /// Typed view of BloqueData.BloqueAsignacion; reading it throws an InvalidCastException if
        /// the assigned data is of another final type.
        /// </summary>
        public BloqueLua_Repeat_DataFinal BloqueAsignacion { get => (BloqueLua_Repeat_DataFinal)BloqueData.BloqueAsignacion; set => BloqueData.BloqueAsignacion = value; }

        /// <summary>
        /// Extra height added to the body's height when maximized; for example, a body 120 high
        /// gives a block 120 + 80 = 200 high.
        /// </summary>
        public float AltoOffset = 80;

        public override bool Maximizado
        {
            get => base.Maximizado; set
            {
                base.Maximizado = value;
            }
        }

        /// <summary>
        /// Anything other than General counts as a sub-block, including Ninguno after UnSelect.
        /// </summary>
        public override bool EsSubBloque
        {
            get
            {
                if (BloqueSeleccionadoTipo == BloqueIFTipo.General)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// Maximized height follows the body, so it only changes when the body's Alto has already
        /// been updated; minimized height is the fixed AltoMinimizado.
        /// </summary>
        public override float Alto
        {
            get
            {
                if (Maximizado)
                {
                    return Bloque_Repeat_Controller.Alto + AltoOffset;
                }
                else
                {
                    return AltoMinimizado;
                }
            }
        }

        public override void Awake()
        {
            base.Awake();
            // Set after base.Awake so this value wins over anything the base assigns.
            Tipo = BloqueLuaTipo.Repeat;
        }

        public override void BeginDrag()
        {
            base.BeginDrag();


            // Dropping is switched off on this block, its body and its direct children for the
            // duration of the drag.
            EnableDrop(false);
            Bloque_Repeat_Controller.EnableDrop(false);
        }


        /// <summary>
        /// Clears the body's selection and autocompletion and resets the selected part to Ninguno,
        /// which makes EsSubBloque report true.
        /// </summary>
        public override void UnSelect()
        {
            base.UnSelect();
            Bloque_Repeat_Controller.UnSelect();
            Condicion.GetComponent<AutoCompletionBehaviour>().enabled = false;
            BloqueSeleccionadoTipo = BloqueIFTipo.Ninguno;

        }








        //         <summary>
        //Actualiza el tamaño
        //</summary>
        public override void UpdateSize()
        {

            // Sets its own RectTransform height and propagates upward only when maximized. In both
            // cases UpdateMaximizado then runs, which in the minimized case forces the height to
            // AltoMinimizado instead.
            base.UpdateSize();
            if (Maximizado)
            {


                float alto = Bloque_Repeat_Controller.Alto + AltoOffset;
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, alto);


                // Unity's object truth test treats a destroyed parent like a missing one, so a
                // block whose parent is gone resizes the interpreter view instead.
                if (BloqueControllerPadre)
                {
                    BloqueControllerPadre.UpdateSize();
                }
                else
                {
                    LUAPTW_Interprete.UpdateSize(); //Así el scroll se actualiza
                }
            }
            UpdateMaximizado();
        }

        public void UpdateMaximizado()
        {
            // Toggles only the container and, when minimized, the height; the maximized height is
            // set by UpdateSize.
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
        /// Toggles the body as well, so the block and its body change state together.
        /// </summary>
        public override void Maximizado_Toggle()
        {
            base.Maximizado_Toggle();

            Bloque_Repeat_Controller.Maximizado_Toggle();
        }



        /// <summary>
        /// Forwards the flag to the body and then to each direct child of the body; deeper levels
        /// receive it through the children's own overrides.
        /// </summary>
        public override void EnableDrop(bool value)
        {

            base.EnableDrop(value);



            Bloque_Repeat_Controller.EnableDrop(value);


            for (int a = 0; a < Bloque_Repeat_Controller.BloquesController.Count; a++)
            {
                Bloque_Repeat_Controller.BloquesController[a].EnableDrop(value);

            }



        }




        /// <summary>
        /// Clears every selection in the interpreter first, then records the body as the selected
        /// part and selects the body controller.
        /// </summary>
        public void Select_BloqueIF()
        {
            LUAPTW_Interprete.UnselectAll();

            BloqueSeleccionadoTipo = BloqueIFTipo.BloqueTrue;
            BloqueSeleccionado = Bloque_Repeat_Controller.BloqueLUA_Repeat;
            LUAPTW_Interprete.SelectBloque(Bloque_Repeat_Controller);
        }



        /// <summary>
        /// A repeat block has no else part, so this behaves exactly like Select_BloqueIF.
        /// </summary>
        public void Select_BloqueElse()
        {
            Select_BloqueIF();
        }

        /// <summary>
        /// Selecting the block itself marks the whole block (General) and enables condition
        /// autocompletion.
        /// </summary>
        public override void Select()
        {
            base.Select();
            BloqueSeleccionadoTipo = BloqueIFTipo.General;
            ActivarAutoCompletion(true);
        }







        /// <summary>
        /// Appends the child's data to BloqueRepeat only when AddData is true and the selected part
        /// is General or BloqueTrue; with Ninguno, or with AddData false, nothing is recorded.
        /// </summary>
        public void AddBloqueDataFrom_True_False(BloqueLUA_Controller BloqueController, bool AddData)
        {
            if (AddData)
            {
                if (BloqueSeleccionadoTipo == BloqueIFTipo.General || BloqueSeleccionadoTipo == BloqueIFTipo.BloqueTrue)
                {
                    BloqueAsignacion.BloqueRepeat.Add(BloqueController.BloqueData);
                }

            }
        }
        //Según donde lo metas te lo añade en la ruta correcta, es un poco agarrao, prefiero más visual
        public override void AddBloqueData(BloqueLUA_Controller BloqueController, bool AddData)
        {

            // The body controller decides where the child goes and reports the data back through
            // AddBloqueDataFrom_True_False.
            Bloque_Repeat_Controller.AddBloqueData(BloqueController, AddData);

        }

        public void DelBloqueDataFromBloqueIF_Or_Else(BloqueLUA_Controller BloqueController)
        {

            // List.Remove drops only the first matching entry and does nothing if the data is not
            // in BloqueRepeat.
            BloqueAsignacion.BloqueRepeat.Remove(BloqueController.BloqueData);
        }

        /// <summary>
        /// Each child of the body is first asked to delete itself. Then the given block is removed
        /// from its parent's data, its GameObject is destroyed and the parent is resized; at the
        /// root, this block is removed from the visual script instead.
        /// </summary>
        public override void DelBloqueData(BloqueLUA_Controller BloqueController)
        {
           
                //Esto no funciona si detro del bucle hay otros grupos


            for (int a = 0; a < Bloque_Repeat_Controller.BloquesController.Count; a++)
            {
                Bloque_Repeat_Controller.BloquesController[a].DelBloqueData(Bloque_Repeat_Controller.BloquesController[a]);
            }

            if (BloqueController.BloqueControllerPadre)
            {
                BloqueController.BloqueControllerPadre.DelBloqueData(BloqueController);


                // Unity defers Destroy to the end of the frame, so the parent's UpdateSize on the
                // next line still runs normally.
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
        /// Empties the condition, stops any running autocompletion coroutines and disables both the
        /// autocompletion component and the input field.
        /// </summary>
        public override void ResetValues()
        {

            
            Condicion.text = "";
            
            Condicion.GetComponent<AutoCompletionBehaviour>().StopAllCoroutines();
            Condicion.GetComponent<AutoCompletionBehaviour>().enabled = false;
            Condicion.enabled = false;
        }

        /// <summary>
        /// Unity calls this when the object is disabled; it keeps autocompletion from staying
        /// active on a hidden block.
        /// </summary>
        public void OnDisable()
        {
            Condicion.GetComponent<AutoCompletionBehaviour>().enabled = false;


        }

        public void OnApplicationQuit()
        {
        }

        /// <summary>
        /// Reloads the base data and the condition text, which a rename may have rewritten, and
        /// then refreshes each child of the body the same way.
        /// </summary>
        public override void RefreshRefactorizacion()
        {
            base.FromBloqueData();
            Condicion.text = BloqueAsignacion.Condicion;
            for (int a = 0; a < Bloque_Repeat_Controller.BloquesController.Count; a++)
            {
                         Bloque_Repeat_Controller.BloquesController[a].RefreshRefactorizacion();
            }
          
        }

        public override void ResaltarLineaCodigo(long SentenciaID)
        {
            // Each child of the body receives the same statement ID so the matching statement is
            // highlighted wherever it sits in the subtree.
            base.ResaltarLineaCodigo(SentenciaID);
            for (int a = 0; a < Bloque_Repeat_Controller.BloquesController.Count; a++)
            {
                Bloque_Repeat_Controller.BloquesController[a].ResaltarLineaCodigo(SentenciaID);
            }
        }

        public override void FromBloqueData()
        {
            base.FromBloqueData();

            // Links the data back to this controller before copying the condition and the
            // breakpoint state into the UI.
            BloqueAsignacion.BloqueController = this;

            Condicion.text = BloqueAsignacion.Condicion;
            BreakPoint.isOn = BloqueAsignacion.hasBreakPoint;
        }

        public override void SetBloqueData(BloqueLuaData Bloque1)
        {
            base.SetBloqueData(Bloque1);
            // Writes through the BloqueAsignacion property into BloqueData; the cast throws unless
            // the assignment is a repeat final block.
            BloqueAsignacion = (BloqueLua_Repeat_DataFinal)Bloque1.BloqueAsignacion;
        }

        /// <summary>
        /// Locks or unlocks the condition field and hides the select button, then applies the same
        /// state to every child of the body.
        /// </summary>
        public override void EditarCodigoEnabled(bool valor)
        {
            base.EditarCodigoEnabled(valor);
            Condicion.interactable = valor;
            Select_Bloque.GetComponent<Button>().interactable = valor;
            Select_Bloque.gameObject.SetActive(valor);


            for (int a = 0; a < Bloque_Repeat_Controller.BloquesController.Count; a++)
            {
                Bloque_Repeat_Controller.BloquesController[a].EditarCodigoEnabled(valor);

            }

        }

        public override void ToData()
        {
            // Clears the console first, so only messages from this check remain afterward.
            LUAPTW_Interprete.Consola.Clear();


            // An empty condition skips CheckError and is marked as SyntaxError directly; the
            // breakpoint state is saved only when a condition is present.
            if (Condicion.text != "")
            {
                BloqueAsignacion.Condicion = Condicion.text;
                Condicion.text = BloqueAsignacion.Condicion;  //Para que saque el formato que pilla de override cuando existe
                BloqueAsignacion.hasBreakPoint = BreakPoint.isOn;
                Condicion.GetComponent<Image>().color = OKColor;

                // The field was already painted OKColor; each case below sets the check mark and
                // recolors the field or logs a message only where needed.
                TipoErroresBloqueAsignacion dale = BloqueData.BloqueAsignacion.CheckError();

                switch (dale)
                {
                    case TipoErroresBloqueAsignacion.NoError:
                        PonerCheck(true);
                        Condicion.GetComponent<Image>().color = OKColor;
                        break;
                    // An undefined variable only removes the check mark and leaves the field
                    // OKColor, with no console message.
                    case TipoErroresBloqueAsignacion.VariableNoDefinida:
                        PonerCheck(false);
                        break;
                    case TipoErroresBloqueAsignacion.SyntaxError:
                        PonerCheck(false);
                        
                        Condicion.GetComponent<Image>().color = ErrorColor; LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Sintax Error en la condicion de salida :: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea);
                        break;
                    // A type mismatch paints the field TipoIncorrectoColor (yellow by default) and
                    // logs nothing.
                    case TipoErroresBloqueAsignacion.CastError:
                        PonerCheck(false);
                        Condicion.GetComponent<Image>().color = TipoIncorrectoColor;
                        break;
                    case TipoErroresBloqueAsignacion.ExecuteError:
                        PonerCheck(false);
                        
                        Condicion.GetComponent<Image>().color = ErrorColor; LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Execute Error en la condición de salida:: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea);
                        break;
                    default:
                        PonerCheck(false);
                        
                        Condicion.GetComponent<Image>().color = ErrorColor; LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Unknow Error en la condición de salida:: '" + BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea);
                        break;
                }

            }
            else
            {
                Condicion.GetComponent<Image>().color = ErrorColor;
                LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir("Debes introducir una condición de salida"), Linea);
                BloqueData.TipoError = TipoErroresBloqueAsignacion.SyntaxError;
            }

        }



        /// <summary>
        /// Clears the console once and holds BorrarConsola false for the whole check of this block
        /// and its subtree, setting it to true afterward.
        /// </summary>
        public void Check_Click()
        {
            LUAPTW_Interprete.Consola.Clear();
            LUAPTW_Interprete.BorrarConsola = false;
            Check_Expresion();
            LUAPTW_Interprete.BorrarConsola = true;
        }

        /// <summary>
        /// Saves Cancelar_IntroducirCodigoDebug and holds it true while this block and each child
        /// of the body are converted and checked. It then updates variable references and restores
        /// the saved value.
        /// </summary>
        public override void Check_Expresion()
        {
            bool originalval = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug;
            LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;
            ToData();



            for (int a = 0; a < Bloque_Repeat_Controller.BloquesController.Count; a++)
            {
                Bloque_Repeat_Controller.BloquesController[a].Check_Expresion();
            }

            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.UpdateReferenciasVariables();


            LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = originalval;
        }




    }
