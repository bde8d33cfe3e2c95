/*
 * Controls the body area of a for block in the editor: a grid holding the controllers of the
 * blocks placed inside the loop. Adding or removing a child calls back into the owning for
 * controller to update its data, reparents the child under the grid, and resizes. Resizing sets
 * the grid to the sum of its children's heights and then asks the for controller to resize. The
 * class also handles drops onto the body and passes unselect, drop enabling and minimizing down to
 * its children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bloque_True_For_Controller : BloqueLUA_Controller
    {
        /// <summary>
        /// Child controllers in the order they were added.
        /// </summary>
        public List<BloqueLUA_Controller> BloquesController = new List<BloqueLUA_Controller>();
        public BloqueLUA_FOR_Controller BloqueLUA_For;
        public GameObject BloqueGrid;
        public Text LabelParte;
        public float AltoOffset = 5f;

    public override bool EsSubBloque => true;


    /// <summary>
    /// Grid height captured in Awake; it is used as the body height while the body is empty.
    /// </summary>
    public float altoInicial;

    public override float Alto => BloqueGrid.GetComponent<RectTransform>().sizeDelta.y;
      
        


    public override void Awake ()
    {
        base.Awake();
        altoInicial  = BloqueGrid.GetComponent<RectTransform>().rect.height;
        // Upward calls such as parent resizing reach the owning for controller.
        BloqueControllerPadre = BloqueLUA_For;
    }

    public override void UnSelect()
    {
        base.UnSelect();
        for (int i = 0; i < BloquesController.Count; i++)
        {
            BloquesController[i].UnSelect();
        }
    }

    public override Transform DameTransformGrid()
    {
        return (BloqueGrid.transform);

    }
    public void Select_BloqueFirst_Click()
    {

        BloqueLUA_For.Select_BloqueFirst();
        Select_Bloque.color = Color_Select;
        
        if(GetComponent<Image>()) { GetComponent<Image>().color = Color_Select; }
    }

    /// <summary>
    /// Data goes to the for controller first, where its current selection decides the list. The
    /// child is then tracked, moved under the grid, parented to this body, and the size is updated.
    /// </summary>
    public override void AddBloqueData(BloqueLUA_Controller BloqueController, bool AddData)
    {

        BloqueLUA_For.AddBloqueDataFrom_True_False(BloqueController, AddData);
        BloquesController.Add(BloqueController);
        BloqueController.gameObject.transform.SetParent(BloqueGrid.transform);
        BloqueController.BloqueControllerPadre = this;
        UpdateSize();

    }
    /// <summary>
    /// A normal child has its data removed from the for controller and is dropped from the list. A
    /// For_Block argument instead has each of its remaining children delete itself, starting from
    /// the first, before the resize.
    /// </summary>
    public override void DelBloqueData(BloqueLUA_Controller BloqueController)
    {
        if (BloqueController.Tipo != BloqueLuaTipo.For_Block)
        {
            BloqueLUA_For.DelBloqueDataFromBloqueIF_Or_Else(BloqueController);
            BloquesController.Remove(BloqueController);
            UpdateSize();
        }
        else
        {
            Bloque_True_For_Controller b = (Bloque_True_For_Controller)BloqueController;

            for (int i = 0; i < b.BloquesController.Count; i++)
            {
                b.BloquesController[i].DelBloqueData();
                i = 0;
            }
            if (b.BloquesController.Count != 0)
            {
                b.BloquesController[0].DelBloqueData();
            }

            UpdateSize();
        }
    }

    public override void DelBloqueData()
    {
        DelBloqueData(this);
    }
    /// <summary>
    /// Children of 100 and 60 give 160 + 5 = 165; an empty body gives altoInicial + 5. The part
    /// label is shown only when the result exceeds 80.
    /// </summary>
    public override void UpdateSize ()
    {
        float AltoTotal = 0;
        for (int i = 0; i < BloquesController.Count; i++)
        {
            AltoTotal = AltoTotal + BloquesController[i].Alto;

        }
        if(AltoTotal==0)
        {
            AltoTotal = altoInicial;
        }
        AltoTotal = AltoTotal + AltoOffset;

        BloqueGrid.GetComponent<RectTransform>().sizeDelta = new Vector2((BloqueGrid.GetComponent<RectTransform>().sizeDelta.x), AltoTotal);
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, AltoTotal);
        LabelParte.gameObject.SetActive(AltoTotal > 80);
        BloqueLUA_For.UpdateSize();
    }

    public override void Drop ()
    {
        if (LUAPTW_Interprete.BloqueDragging != null)
        {              
            LUAPTW_Interprete.BloqueDragging.EndDrag();

            // Dropping the owning for block into its own body is ignored.
            if (LUAPTW_Interprete.BloqueDragging == BloqueLUA_For) { return; }
                    
        }
        if (LUAPTW_Interprete.BloqueDragging == null) { return; }
        // A dragged block with no parent sits at top level, so it is taken out of the root
        // controller list before being reinserted.
        if (LUAPTW_Interprete.BloqueDragging.BloqueControllerPadre == null)
        {
            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers.Remove(LUAPTW_Interprete.BloqueDragging);
        }

        // The drag's data and controller are inserted relative to this body, and drop targets are
        // switched off first.
        if (Tipo == BloqueLuaTipo.For_Block)
        {

          
                LUAPTW_Interprete.EnableDrop(false);
                LUAPTW_Interprete.BloqueDragging.RemoveBloqueData(LUAPTW_Interprete.BloqueDragging);               
                LUAPTW_Interprete.BloqueDragging.EndDrag();
                LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesData_Insert(this, LUAPTW_Interprete.BloqueDragging.BloqueData);
                LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers_Insert(this, LUAPTW_Interprete.BloqueDragging);


        }
       
    }
    // Use this for initialization
    void Start ()
    {

    }

    public override void EnableDrop(bool value)
    {
        base.EnableDrop(value);
        for (int i = 0; i < this.BloquesController.Count; i++)
        {
            this.BloquesController[i].EnableDrop(value);
        }
    }

    /// <summary>
    /// Minimizing forces every child to minimize; maximizing leaves the children in whatever state
    /// they were.
    /// </summary>
    public override void Maximizado_Toggle()
    {
        base.Maximizado_Toggle();
        if (!this.Maximizado)
        {
            for (int i = 0; i < this.BloquesController.Count; i++)
            {
                this.BloquesController[i].Maximizado = false;
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {

    }


}
