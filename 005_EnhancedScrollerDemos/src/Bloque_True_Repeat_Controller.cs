/*
 * Body area of a Repeat block. It holds the nested block controllers, places their GameObjects
 * under BloqueGrid, and sizes itself from their heights. Adding and removing go through the owning
 * BloqueLUA_Repeat's data list and this controller's BloquesController list. Each resize ends by
 * asking the owning block to resize. Unselecting, drop enabling and minimizing are passed down to
 * the nested controllers.
 */
using MoonSharp.Interpreter;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Bloque_True_Repeat_Controller : BloqueLUA_Controller
{
    public BloqueLUA_Repeat_Controller BloqueLUA_Repeat;

    public List<BloqueLUA_Controller> BloquesController = new List<BloqueLUA_Controller>();

    public override bool EsSubBloque
    {
        get
        {
            return true;
        }

        
    }

    public GameObject BloqueGrid;
    public override float Alto
    {
        get
        {
            // Height comes from the grid, which UpdateSize keeps in step with this object.
            return BloqueGrid.GetComponent<RectTransform>().sizeDelta.y; 
        }
    }

    public Text LabelParte;

    /// <summary>
    /// Grid height captured in Awake and used when the body is empty.
    /// </summary>
    public float altoInicial;

    public override void Awake()
    {
        base.Awake();

        altoInicial = BloqueGrid.GetComponent<RectTransform>().rect.height;

        // The owning Repeat block is the parent of this body.
        BloqueControllerPadre = BloqueLUA_Repeat;
    }

    public override void UnSelect()
    {
        base.UnSelect();

        for (int i = 0; i < BloquesController.Count; i++)
        {
            BloquesController[i].UnSelect();
        }
    }    

    public override UnityEngine.Transform DameTransformGrid()
    {
        return BloqueGrid.transform;
    }

    public void Select_IF_Click()
    {
        // The owning block handles the selection first, then this body is coloured as selected;
        // the Image component is optional.
        BloqueLUA_Repeat.Select_BloqueIF();
        Select_Bloque.color = Color_Select;
        if(GetComponent<Image>())
            GetComponent<Image>().color = Color_Select;
    }

    public void Select_Else_Click()
    {
        BloqueLUA_Repeat.Select_BloqueElse();
        Select_Bloque.color = Color_Select;
        if (GetComponent<Image>())
            GetComponent<Image>().color = Color_Select;
    }
    
    public override void AddBloqueData(BloqueLUA_Controller BloqueController, bool AddData)
    {
        // Data is handed to the owner's AddBloqueDataFrom_True_False, while the controller here is
        // always added, moved under BloqueGrid and resized.
        BloqueLUA_Repeat.AddBloqueDataFrom_True_False(BloqueController, AddData);

        BloquesController.Add(BloqueController);

        BloqueController.gameObject.transform.SetParent(BloqueGrid.transform);

        BloqueController.BloqueControllerPadre = this;

        UpdateSize();
    }

    public override void DelBloqueData(BloqueLUA_Controller BloqueController)
    {
        // A child other than Repeat_Block is unlinked from the owner's data and from the local
        // list. A Repeat_Block argument is treated as a body, and its children delete themselves.
        if (BloqueController.Tipo != BloqueLuaTipo.Repeat_Block)
        {
            // Borra de la clase BloqueIF_Else a la que esta asociada
            BloqueLUA_Repeat.DelBloqueDataFromBloqueIF_Or_Else(BloqueController);

            // Borra de la clase BloqueTrue_Else_Controller
            BloquesController.Remove(BloqueController);

            UpdateSize();
        }
        else
        {
            Bloque_True_Repeat_Controller BloqueIFTest = (Bloque_True_Repeat_Controller)BloqueController;

            for (int i = 0; i < BloqueIFTest.BloquesController.Count; i = 1)
            {
                BloqueIFTest.BloquesController[i].DelBloqueData();                
            }

            if (BloqueIFTest.BloquesController.Count > 0)
            {
                BloqueIFTest.BloquesController[0].DelBloqueData();
            }

            UpdateSize();
        }
    }

    public override void DelBloqueData()
    {
        // The parameterless delete treats this body as the block to delete.
        DelBloqueData(this);
    }

    public float AltoOffset = 5;

    public override void UpdateSize()
    {
        // Sums the children's heights, uses altoInicial when the sum is 0, then adds AltoOffset.
        // For example, children of 60 and 40 give 105, and an empty body with altoInicial 50 gives
        // 55.
        float alto = 0;

        for (int i = 0; i < BloquesController.Count; i++)
        {
            alto += BloquesController[i].Alto;
        }

        if (alto == 0)
        {
            alto = altoInicial;
        }

        alto += AltoOffset;

        BloqueGrid.GetComponent<RectTransform>().sizeDelta = new Vector2(BloqueGrid.GetComponent<RectTransform>().sizeDelta.x, alto);

        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, alto);

        // The label is shown only when the body is taller than 80.
        LabelParte.gameObject.SetActive(alto > 80);

        // The owner is resized last so that the change reaches the blocks above.
        BloqueLUA_Repeat.UpdateSize();
    }

    public override void Drop()
    {
        // Ends the current drag; dropping the owning Repeat block onto its own body stops here.
        if(LUAPTW_Interprete.BloqueDragging != null )
        {
            LUAPTW_Interprete.BloqueDragging.EndDrag();

            if (LUAPTW_Interprete.BloqueDragging == BloqueLUA_Repeat)
            {
                return;
            }
        }

        

        if (LUAPTW_Interprete.BloqueDragging == null)
        {
            return;
        }

        // Borrar el bloque que cae de la lista del LuaVoiceScript si viene del, por decirlo de alguna forma, root.
        if ( LUAPTW_Interprete.BloqueDragging.BloqueControllerPadre == null )
        {
            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers.Remove(LUAPTW_Interprete.BloqueDragging);
        }

        // Runs only when this controller's Tipo is Repeat_Block. Drops are disabled everywhere,
        // the dragged block's data is removed from its old place, and both data and controller are
        // inserted at this block's position in the visual script.
        if (Tipo == BloqueLuaTipo.Repeat_Block)
        {
            LUAPTW_Interprete.EnableDrop(false);

            LUAPTW_Interprete.BloqueDragging.RemoveBloqueData(LUAPTW_Interprete.BloqueDragging);

            LUAPTW_Interprete.BloqueDragging.EndDrag();

            // Añadimos el bloque de datos en la lista de bloques de datos insertandolo en la posición del bloque en el que hacemos drop            
            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesData_Insert(this,LUAPTW_Interprete.BloqueDragging.BloqueData );
            
            // Añadimos el bloque controller en la lista de controllers de bloque insertandolo en la posición del bloque en el que hacemos drop            
            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers_Insert(this, LUAPTW_Interprete.BloqueDragging);
        }
    }

    public override void EnableDrop(bool value)
    {
        base.EnableDrop(value);

        // Each nested controller gets the same drop setting.
        for (int i = 0; i < BloquesController.Count; i++)
        {
            BloquesController[i].EnableDrop(value);
        }
    }
    
    public override void Maximizado_Toggle()
    {
        base.Maximizado_Toggle();

        // Minimizing the body also sets every nested controller's Maximizado to false; maximizing
        // leaves them unchanged.
        if ( Maximizado == false)
        {
            for (int i = 0; i < BloquesController.Count; i++)
            {
                BloquesController[i].Maximizado = false;
            }
        }
    }

}
