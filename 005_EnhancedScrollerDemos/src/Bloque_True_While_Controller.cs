/*
 * Unity UI controller for the body area of a while block, holding the controllers of the blocks
 * placed inside it under BloqueGrid. Adding and removing go through BloqueLUA_While so the data
 * model stays in step with the UI, and each size change propagates upward by calling
 * BloqueLUA_While.UpdateSize. Selection clearing, drop enabling and collapsing cascade down to the
 * child controllers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Bloque_True_While_Controller : BloqueLUA_Controller
{
	public List<BloqueLUA_Controller> BloquesController = new List<BloqueLUA_Controller>();

	public BloqueLUA_While_Controller BloqueLUA_While;

	public GameObject BloqueGrid;

	public Text LabelParte;

	public float AltoOffset = 5f;

	public float altoInicial;

	public override bool EsSubBloque => true;

	/// <summary>
	/// The reported height is the grid's sizeDelta.y, which UpdateSize sets.
	/// </summary>
	public override float Alto => BloqueGrid.GetComponent<RectTransform>().sizeDelta.y;

	public override void Awake()
	{
		base.Awake();
		// The grid's starting height is kept as the height of an empty body.
		altoInicial = BloqueGrid.GetComponent<RectTransform>().rect.height;
		// The owning while controller acts as this body's parent.
		BloqueControllerPadre = BloqueLUA_While;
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

	public void Select_IF_Click()
	{
		BloqueLUA_While.Select_BloqueIF();
		Select_Bloque.color = Color_Select;
		if (GetComponent<Image>() != null)
		{
			GetComponent<Image>().color = Color_Select;
		}
	}

	public void Select_Else_Click()
	{
		BloqueLUA_While.Select_BloqueElse();
		Select_Bloque.color = Color_Select;
		if (GetComponent<Image>() != null)
		{
			GetComponent<Image>().color = Color_Select;
		}
	}

	public override void AddBloqueData(BloqueLUA_Controller BloqueController, bool AddData)
	{
		// The data is added through the while controller first; then the child is recorded,
		// reparented under the grid and the sizes recomputed.
		BloqueLUA_While.AddBloqueDataFrom_True_False(BloqueController, AddData);
		BloquesController.Add(BloqueController);
		BloqueController.gameObject.transform.SetParent(BloqueGrid.transform);
		BloqueController.BloqueControllerPadre = this;
		UpdateSize();
	}

	public override void DelBloqueData(BloqueLUA_Controller BloqueController)
	{
		// Ordinary blocks are removed from the while data and from this list; a While_Block
		// argument is treated as a body controller whose children are told to delete themselves.
		if (BloqueController.Tipo != BloqueLuaTipo.While_Block)
		{
			BloqueLUA_While.DelBloqueDataFromBloqueIF_Or_Else(BloqueController);
			BloquesController.Remove(BloqueController);
			UpdateSize();
			return;
		}
		Bloque_True_While_Controller bloque_True_While_Controller = (Bloque_True_While_Controller)BloqueController;
		for (int i = 0; i < bloque_True_While_Controller.BloquesController.Count; i = 1)
		{
			bloque_True_While_Controller.BloquesController[i].DelBloqueData();
		}
		if (bloque_True_While_Controller.BloquesController.Count != 0)
		{
			bloque_True_While_Controller.BloquesController[0].DelBloqueData();
		}
		UpdateSize();
	}

	public override void DelBloqueData()
	{
		DelBloqueData(this);
	}

	public override void UpdateSize()
	{
		// Example: children of height 40 and 30 give 70 + 5 = 75; an empty body gives altoInicial
		// + 5.
		float alto = 0f;
		for (int i = 0; i < BloquesController.Count; i++)
		{
			alto += BloquesController[i].Alto;
		}
		if (alto == 0f)
		{
			alto = altoInicial;
		}
		alto += AltoOffset;
		BloqueGrid.GetComponent<RectTransform>().sizeDelta = new Vector2(BloqueGrid.GetComponent<RectTransform>().sizeDelta.x, alto);
		// The grid and this object get the same height, and the label shows only above 80.
		base.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(base.gameObject.GetComponent<RectTransform>().sizeDelta.x, alto);
		LabelParte.gameObject.SetActive(alto > 80f);
		BloqueLUA_While.UpdateSize();
	}

	public override void Drop()
	{
		// Any active drag is ended first; dropping the owning while block into its own body is
		// ignored.
		if (LUAPTW_Interprete.BloqueDragging != null)
		{
			LUAPTW_Interprete.BloqueDragging.EndDrag();
			if (LUAPTW_Interprete.BloqueDragging == BloqueLUA_While)
			{
				return;
			}
		}
		if (LUAPTW_Interprete.BloqueDragging == null)
		{
			return;
		}
		// A dragged block without a parent sits in the editor's top-level controller list, so it
		// is taken out of that list.
		if (LUAPTW_Interprete.BloqueDragging.BloqueControllerPadre == null)
		{
			LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers.Remove(LUAPTW_Interprete.BloqueDragging);
		}
		// Only a While_Block body accepts the drop: drops are disabled, the block leaves its old
		// place, and its data and controller are inserted at this body.
		if (Tipo == BloqueLuaTipo.While_Block)
		{
			LUAPTW_Interprete.EnableDrop(value: false);
			LUAPTW_Interprete.BloqueDragging.RemoveBloqueData(LUAPTW_Interprete.BloqueDragging);
			LUAPTW_Interprete.BloqueDragging.EndDrag();
			LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesData_Insert(this, LUAPTW_Interprete.BloqueDragging.BloqueData);
			LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers_Insert(this, LUAPTW_Interprete.BloqueDragging);
		}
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
		// Expanding leaves the children as they are; collapsing also marks every child as not
		// maximized.
		if (Maximizado)
		{
			return;
		}
		for (int i = 0; i < BloquesController.Count; i++)
		{
			BloquesController[i].Maximizado = false;
		}
	}
}
