/*
 * Acts as the body container of an if block. It keeps its child block controllers in
 * BloquesController, parents their GameObjects under BloqueGrid and keeps the owning BloqueLUA_IF
 * in step. Adding or removing a child updates the IF's data through BloqueLUA_IF, changes the list
 * and then resizes. UpdateSize sums the children's heights and calls BloqueLUA_IF.UpdateSize, so
 * heights flow upward. Drop takes the block being dragged and inserts it through the visual script
 * when this is a true or false part.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


    
   public class Bloque_True_False_Controller : BloqueLUA_Controller
    {

        public BloqueLUA_IF_Controller BloqueLUA_IF;
        public GameObject BloqueGrid;
        public Text LabelParte;

        public List<BloqueLUA_Controller> BloquesController = new List<BloqueLUA_Controller>();

        public float AltoOffset = 5;
        /// <summary>
        /// Height of the grid when Awake ran; UpdateSize uses it when the children add up to zero.
        /// </summary>
        public float altoInicial;
        public override bool EsSubBloque
        {
            get
            {
                // Always a sub-block, whatever is selected.
                return true;
            }
        }
        public override float Alto
        {
            get
            {
                // Reads the grid's current height, so it reflects the last UpdateSize.
                return BloqueGrid.GetComponent<RectTransform>().sizeDelta.y;
            }

        }

        public override void Awake()
        {
            base.Awake();
            altoInicial = BloqueGrid.GetComponent<RectTransform>().rect.height;

            // The IF controller becomes the parent, so resizing and deletion go upward to it.
            BloqueControllerPadre = BloqueLUA_IF;
        }

        public override void UnSelect()
        {
            base.UnSelect();

            for (int a = 0; a < BloquesController.Count; a++)
            {
                BloquesController[a].UnSelect();
            }
        }


        public override Transform DameTransformGrid()
        {
            return BloqueGrid.transform;
        }

        public void Select_IF_Click() { BloqueLUA_IF.Select_BloqueIF(); if (GetComponent<Image>()) { GetComponent<Image>().color = Color_Select; } }



        public void Select_Else_Click() { BloqueLUA_IF.Select_BloqueElse(); if (GetComponent<Image>()) { GetComponent<Image>().color = Color_Select; } }

        /// <summary>
        /// The data goes to the IF first, then the controller is listed, reparented under the grid
        /// and given this part as its parent before the sizes are recomputed.
        /// </summary>
        public override void AddBloqueData(BloqueLUA_Controller BloqueController, bool AddData)
        {
            BloqueLUA_IF.AddBloqueDataFrom_True_False(BloqueController, AddData);

            BloquesController.Add(BloqueController);
            BloqueController.gameObject.transform.SetParent(BloqueGrid.transform);
            BloqueController.BloqueControllerPadre = this;
            UpdateSize();
        }

        public override void DelBloqueData(BloqueLUA_Controller BloqueController)
        {
                // Ordinary children are removed from the IF's data and from the list; a nested
                // true or false part has its own children deleted instead.
                if (BloqueController.Tipo != BloqueLuaTipo.False_Block && BloqueController.Tipo != BloqueLuaTipo.True_Block) {
               
                
                    BloqueLUA_IF.DelBloqueDataFromBloqueIF_Or_Else( BloqueController);
                    BloquesController.Remove(BloqueController);
                    UpdateSize();
                    
                } else
                {
                    Bloque_True_False_Controller blqueTF = (Bloque_True_False_Controller)BloqueController;
                    for (int a = 0; (a < blqueTF.BloquesController.Count); a = 1)
                    {
                        blqueTF.BloquesController[a].DelBloqueData();

                    }
                    if (blqueTF.BloquesController.Count>0) { blqueTF.BloquesController[0].DelBloqueData(); }
                    UpdateSize();
                }


        }

        public override void DelBloqueData()
        {


            DelBloqueData(this);
        }

        /// <summary>
        /// Sums the children's heights and adds AltoOffset; for example, children 60 and 40 give
        /// 100 + 5 = 105, while no children give altoInicial + 5. The same height is set on the
        /// grid and on this object.
        /// </summary>
        public override void UpdateSize()
        {
            float alto = 0;

            for(int a = 0; a < BloquesController.Count; a++)
            {
                alto = alto + BloquesController[a].Alto;
      
            
            }

            if (alto == 0) { alto = altoInicial; }
            alto = alto + AltoOffset;

            BloqueGrid.GetComponent<RectTransform>().sizeDelta = new Vector2(BloqueGrid.GetComponent<RectTransform>().sizeDelta.x, alto);
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, alto);

            // The part's label is shown only when the height exceeds 80.
            LabelParte.gameObject.SetActive((alto > 80));

            BloqueLUA_IF.UpdateSize();


        }

        public override void Drop()
        {
            // The drag is ended first. Dropping the IF block onto its own part stops here, and so
            // does having no block being dragged.
            if (LUAPTW_Interprete.BloqueDragging!=null) { LUAPTW_Interprete.BloqueDragging.EndDrag(); if (LUAPTW_Interprete.BloqueDragging == BloqueLUA_IF) return; }
            if (LUAPTW_Interprete.BloqueDragging==null) return;

            // A dragged block with no parent was at the root, so it is taken out of the root
            // controller list before being inserted here.
            if (LUAPTW_Interprete.BloqueDragging.BloqueControllerPadre==null)
            {
                LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers.Remove(LUAPTW_Interprete.BloqueDragging); 
            }
            
            
            switch (Tipo)
            {
                case BloqueLuaTipo.If:
                    return;
                case BloqueLuaTipo.True_Block:
                    LUAPTW_Interprete.EnableDrop(false);
                    // Drops are switched off everywhere, the dragged block's data is detached from
                    // its old place, and only then are its data and its controller inserted into
                    // this part.
                    LUAPTW_Interprete.BloqueDragging.RemoveBloqueData(LUAPTW_Interprete.BloqueDragging);
                    LUAPTW_Interprete.BloqueDragging.EndDrag();
                    LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesData_Insert(this, LUAPTW_Interprete.BloqueDragging.BloqueData);
                    LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers_Insert(this, LUAPTW_Interprete.BloqueDragging);
                   
                    break;
                case BloqueLuaTipo.False_Block:
                    LUAPTW_Interprete.EnableDrop(false);
                    LUAPTW_Interprete.BloqueDragging.RemoveBloqueData(LUAPTW_Interprete.BloqueDragging);
                    LUAPTW_Interprete.BloqueDragging.EndDrag();
                    LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesData_Insert(this, LUAPTW_Interprete.BloqueDragging.BloqueData);
                    LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers_Insert(this, LUAPTW_Interprete.BloqueDragging);
                    break;

                default:
                    break;
            }

        }

        public override void EnableDrop(bool value)
        {
            base.EnableDrop(value);
            for (int a = 0; a < BloquesController.Count; a++)
            {
                BloquesController[a].EnableDrop(value);

            }
        }

        public override void Maximizado_Toggle()
        {
            // Minimizing also collapses every direct child; maximizing leaves the children's state
            // as it is.
            base.Maximizado_Toggle();

            //si minimizamos todo
            if (!Maximizado)
            {
                for (int a = 0; a < BloquesController.Count; a++)
                {
                    BloquesController[a].Maximizado = false;
                }
            }
        }

        /// <summary>
        /// Dropped blocks attach to the grid, not to this object.
        /// </summary>
        public override GameObject PadreDrop()
        {
            return BloqueGrid.gameObject;
        }






    }
