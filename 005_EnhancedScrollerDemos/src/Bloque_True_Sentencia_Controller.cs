/*
 * Drives one nested branch area of a statement block in the visual Lua editor. It owns the child
 * block controllers placed in its grid and forwards data adds and removals to the owning
 * BloqueLUA_Sentencia controller. Whenever the child list changes, it resizes itself and then the
 * parent. Unselecting, drop enabling and minimizing cascade to the children. Dropping a dragged
 * block here moves its data and then its controller into this area through the editor's
 * LUAVisualScript.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bloque_True_Sentencia_Controller : BloqueLUA_Controller
{
    [SerializeField]
    public BloqueLUA_Sentencia_Controller BloqueLUA_Sentencia;
    public GameObject BloqueGrid;

    public float AltoOffset = 5;

    public Text LabelParte;

    public List<BloqueLUA_Controller> BloquesController = new List<BloqueLUA_Controller>();

    public float altoInicial;

    public override bool EsSubBloque
    {
        get { return true; }
    }

    /// <summary>
    /// The height is the grid's sizeDelta.y, which UpdateSize sets to the children's total height
    /// plus AltoOffset.
    /// </summary>
    public override float Alto
    {
        get
        {
            RectTransform rt = BloqueGrid.GetComponent<RectTransform>();
            return rt.sizeDelta.y;
        }
    }

    public override void Awake()
    {
        base.Awake();
     
        RectTransform rt = BloqueGrid.GetComponent<RectTransform>();
        // The grid's starting height is kept as the height used when the area has no content.
        altoInicial = rt.rect.height;
        BloqueControllerPadre = BloqueLUA_Sentencia;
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
        return BloqueGrid.transform;
    }

    /// <summary>
    /// Tells the owning statement which branch is selected, then highlights this area and its Image
    /// if it has one.
    /// </summary>
    public void Select_IF_Click()
    {
        BloqueLUA_Sentencia.Select_BloqueIF();
        Select_Bloque.color = Color_Select;
        if (gameObject.GetComponent<Image>())
        {
            gameObject.GetComponent<Image>().color = Color_Select;
        }
    }

    public void Select_Else_Click()
    {
        BloqueLUA_Sentencia.Select_BloqueElse();
        Select_Bloque.color = Color_Select;
        if (gameObject.GetComponent<Image>())
        {
            gameObject.GetComponent<Image>().color = Color_Select;
        }
    }

    public override void AddBloqueData(BloqueLUA_Controller BloqueController, bool AddData)
    {
       // The data goes through the owning statement first; then the controller is reparented into
       // the grid and its BloqueControllerPadre is set to this area so that it resolves this grid.
       BloqueLUA_Sentencia.AddBloqueDataFrom_True_False(BloqueController, AddData);

        BloquesController.Add(BloqueController);
        BloqueController.gameObject.transform.SetParent(BloqueGrid.transform);
        BloqueController.BloqueControllerPadre = this; //para que en el MAXIMIZE pueda darme el TransformGrid
        UpdateSize();
    }
    public override void DelBloqueData(BloqueLUA_Controller BloqueController)
    {
        // Non-statement children are removed one at a time; a statement-type block is emptied by
        // deleting its own children.
        if (BloqueController.Tipo != BloqueLuaTipo.Sentencia)
        {

            BloqueLUA_Sentencia.DelBloqueDataFromBloqueIF_Or_Else(BloqueController);
            BloquesController.Remove(BloqueController);
            UpdateSize();
        }
        else //Bloques de Sentencia los cogemos en bloque para eliminarlos
        {
            Bloque_True_Sentencia_Controller MyController = (Bloque_True_Sentencia_Controller)BloqueController;
            for (int i = 0; i < MyController.BloquesController.Count; i = 1)
            {
                MyController.BloquesController[i].DelBloqueData();
            }
            if (MyController.BloquesController.Count != 0)
            {
                MyController.BloquesController[0].DelBloqueData();
            }
            UpdateSize();
        }
    }

    public override void DelBloqueData()
    {

        DelBloqueData(this);
    }

    /// <summary>
    /// For example, children of heights 40 and 30 with AltoOffset 5 give 75, and no children give
    /// altoInicial + 5. The label shows only above 80, and the parent is resized last so the change
    /// propagates upward.
    /// </summary>
    public override void UpdateSize()
    {
        float newAlto = 0;
        for (int i = 0; i < BloquesController.Count; i++)
        {
            newAlto += BloquesController[i].Alto;
        }
        if (newAlto == 0)
        {
            newAlto = altoInicial;
        }
        newAlto += AltoOffset;

        BloqueGrid.GetComponent<RectTransform>().sizeDelta = new Vector2(BloqueGrid.GetComponent<RectTransform>().sizeDelta.x, newAlto);
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, newAlto);


        LabelParte.gameObject.SetActive(newAlto > 80);

        BloqueLUA_Sentencia.UpdateSize();
    }


    //añadida para cuando están maximizados
    public override void Drop()
    {
        // Nothing happens when no drag is in progress; the drag is ended first, and a block
        // dropped onto its own owning statement is ignored.
        if (LUAPTW_Interprete.BloqueDragging != null) //el bloque en la fila está maximizado
        {
            LUAPTW_Interprete.BloqueDragging.EndDrag();
            if(LUAPTW_Interprete.BloqueDragging == BloqueLUA_Sentencia)
            {
                return;
            }
        }
        else
        {
            return;
        }
        // A block without a parent came from the editor's top-level list, so it is taken out of
        // that list.
        if (LUAPTW_Interprete.BloqueDragging.BloqueControllerPadre == null) //es porque estaba en el editor
        {
            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers.Remove(LUAPTW_Interprete.BloqueDragging);
        }
        // Drop targets are disabled and the data is removed from its old place before the data,
        // and then the controller, are inserted into this area.
        LUAPTW_Interprete.EnableDrop(false);
        LUAPTW_Interprete.BloqueDragging.RemoveBloqueData(LUAPTW_Interprete.BloqueDragging);
        LUAPTW_Interprete.BloqueDragging.EndDrag();
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesData_Insert(this, LUAPTW_Interprete.BloqueDragging.BloqueData); //cuando se pone en una FilaDrop
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers_Insert(this, LUAPTW_Interprete.BloqueDragging);
    }

    public override void EnableDrop(bool value)
    {
        base.EnableDrop(value);
        for (int i = 0; i < BloquesController.Count; i++)
        {
            BloquesController[i].EnableDrop(value);
        }
    }

    public override void Maximizado_Toggle()
    {
        base.Maximizado_Toggle();
        // Only minimizing cascades to the children; maximizing leaves their state as it is.
        if(!Maximizado)//Para minimizar los hijos tambien
        {
            for (int i = 0; i < BloquesController.Count; i++)
            {
              BloquesController[i].Maximizado = false;
            }
        }
    }
}
