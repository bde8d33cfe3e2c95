/*
 * Base MonoBehaviour for one block of a visual Lua editor, pairing a BloqueLuaData model with its
 * UI element. Subclasses override the empty virtual hooks (SetBloqueData, ToData, UpdateSize,
 * DameTransformGrid and others), while this class handles selection tinting, the maximize state,
 * breakpoint layout and drag and drop. Drag state lives in static fields on LUAPTW_Interprete:
 * BeginDrag registers the dragged block, and the target's Drop detaches it from its old parent
 * through RemoveBloqueData, inserts its data and controller after the target, then clears that
 * state. Container blocks keep parallel lists of child data and child controllers, which the
 * insert and remove methods pick by the container's BloqueLuaTipo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using MoonSharp.Interpreter;






	public class BloqueLUA_Controller : MonoBehaviour
	{
		
		/// <summary>
		/// Backing field for Maximizado; serialized so the start state can be set in the inspector.
		/// </summary>
		[SerializeField]
		bool  _maximizado = true;
		public  Image              Image;
		public  Material           MaterialInicial;
		public  Toggle             Check;
		public  Toggle             BreakPoint;
		/// <summary>
		/// Both positions are captured in Awake; the debug one is the normal one shifted 8.1 units
		/// right, and EditarCodigoEnabled switches between them.
		/// </summary>
		Vector2                    PosicionBreakPoint_Normal;
		Vector2                    PosicionBreakPoint_Debug;
		public  Color              ErrorColor;
		public  Color              OKColor;
		public  CiclodeColores     CiclodeColores = new CiclodeColores();
		/// <summary>
		/// Parent GameObject recorded when a drag begins.
		/// </summary>
		GameObject                 PadreActual;
		public GameObject          DraggingBlock;
		public DropBoxSelect_Controller DropBox;
		public BloqueLuaData       _BloqueData;
		public float               AltoMinimizado = 38;
		public 	MaximizarBoton_Controller MaximizadoBoton;
		public 	BloqueLUA_Controller      BloqueControllerPadre;
		public  Image              Select_Bloque;
		internal Color             Color_Select;
		internal Color             Color_Select_Normal;
		public  Color              Color_Normal;
		public  BloqueLuaTipo      Tipo;

	/// <summary>
	/// Stores the model, then names the GameObject by Tipo; only the Asignacion case goes on to the
	/// SetBloqueData hook.
	/// </summary>
	public BloqueLuaData BloqueData 
    {
        set {

			_BloqueData = value;

			switch(Tipo)
			{
				case BloqueLuaTipo.Asignacion:

					BloqueLua_Asignacion_Data A = (BloqueLua_Asignacion_Data)value.BloqueAsignacion;
					// Falls back to a fixed name when there is no final block or no left-hand
					// side.
					if (value.BloqueAsignacion != null && A.Izquierda != null)
					{
                        gameObject.name = A.Izquierda.Nombre;
					}
					else
					{
                        gameObject.name = "Bloque Asignacion";
					}

					SetBloqueData(value);
					break;
					

				case BloqueLuaTipo.Sentencia:

					// A statement block is forced to the written-statement kind, and its final
					// block's Tipo is set to Sentencia.
					BloqueLua_Sentencia_Data Asig = (BloqueLua_Sentencia_Data)value;
					Asig.TipoSentencia = TipoSentencia.SentenciaEscrita;
					Asig.BloqueAsignacion.Tipo = BloqueLuaTipo.Sentencia;
					gameObject.name = "Sentencia " + Asig.TipoSentencia.ToString();
					break;

				default:
                    gameObject.name = Tipo.ToString();
					break;
			}
        }

        get { return _BloqueData; }

    }


	public 	virtual	void	Start () 
	{
		transform.localScale = Vector3.one;
	}


	/// <summary>
	/// Setting the value syncs the maximize button, resizes this block and then its parent
	/// container, so the change reaches one level up.
	/// </summary>
	public   virtual bool Maximizado {
		get {
			return _maximizado;
		}
		set {
			_maximizado = value;
			if (MaximizadoBoton)
			{
				MaximizadoBoton.Maximizado=value;
			}
			UpdateSize();

			if (BloqueControllerPadre)
			{
				BloqueControllerPadre.UpdateSize();
			}
		}
	}

	public virtual  void Maximizado_Toggle()
	{
		Maximizado = !Maximizado;
	}

	public virtual void PonerCheck(bool OK)
	{
		Check.isOn = OK;
		Check.targetGraphic.color = (OK)? OKColor : ErrorColor;
	}

	public 	virtual 	void  OnDrag()
	{ Debug.Log("OnDrag");}

	public virtual void 	SetBloqueData 	(BloqueLuaData Bloque)
	{}

	public virtual void 	RefreshRefactorizacion()
	{}

	/// <summary>
	/// Sets the interpreter's Cancelar_IntroducirCodigoDebug flag only while ToData runs, then
	/// restores the earlier value rather than forcing false.
	/// </summary>
	public 	virtual void   	BreakPoint_Click()
	{ 
		bool		A =	LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug;
		LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;
		ToData();
		LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = A;
	}

	/// <summary>
	/// True shows the check toggle and puts the breakpoint at its normal spot; false hides the
	/// check and moves the breakpoint to the debug spot. Nothing changes when BreakPoint is unset.
	/// </summary>
	public 	virtual void EditarCodigoEnabled(bool valor)
	{
		if (BreakPoint != null)
		{
			if (valor)
			{
				Check.gameObject.SetActive(true);
				BreakPoint.GetComponent<RectTransform>().anchoredPosition = PosicionBreakPoint_Normal;
			}
			else
			{
				Check.gameObject.SetActive(false);
				BreakPoint.GetComponent<RectTransform>().anchoredPosition = PosicionBreakPoint_Debug;
			}
		}
	}

	/// <summary>
	/// Shows the drag visual, opens every drop target and registers this block as the one being
	/// dragged.
	/// </summary>
	public   virtual void BeginDrag()
	{ 
		Debug.Log("BeginDrag");
		DraggingBlock.SetActive(true);
		LUAPTW_Interprete.EnableDrop(true);
		LUAPTW_Interprete.BloqueDragging      = this;
		PadreActual                           = gameObject.transform.parent.gameObject;
	}

	public virtual void EndDrag()
	{
		Debug.Log("EndDrag");
		DraggingBlock.SetActive(false);
		if (DropBox)
		{
			DropBox.HideItemGhost();
		}
	}

	public 	virtual 	void 		ActivarAutoCompletion(bool	valor)
	{}

	/// <summary>
	/// Runs on the target block: ends the dragged block's drag, moves it after the drop target,
	/// then clears the shared drag state and resizes the whole script.
	/// </summary>
	public virtual void Drop()
    {

        if (LUAPTW_Interprete.BloqueDragging != null)
        {
            LUAPTW_Interprete.BloqueDragging.EndDrag();
            // Dropping a block onto itself only ends the drag.
            if (LUAPTW_Interprete.BloqueDragging == this)
            {
                return;
            }
        }


        if ((LUAPTW_Interprete.DropBoxDropOver_BloqueLuaController != null)
            && (LUAPTW_Interprete.BloqueDragging != null))
        {
            Debug.Log("Drop");

            LUAPTW_Interprete.EnableDrop(false);



            if (LUAPTW_Interprete.BloqueDragging != this)
            {


                // A block with no parent is in the editor's top-level list, so it is taken out of
                // that list before being reinserted.
                if (LUAPTW_Interprete.BloqueDragging.BloqueControllerPadre == null)
                {
                    LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers.Remove(LUAPTW_Interprete.BloqueDragging);
                }

                // Detaches through the dragged block's own parent, or the editor root when it has
                // none.
                LUAPTW_Interprete.BloqueDragging.RemoveBloqueData(LUAPTW_Interprete.BloqueDragging);

                // The data goes in first, then the controller, both placed after the drop target.
                LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesData_Insert(
                    LUAPTW_Interprete.DropBoxDropOver_BloqueLuaController,
                    LUAPTW_Interprete.BloqueDragging.BloqueData);

                LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers_Insert(
                                        LUAPTW_Interprete.DropBoxDropOver_BloqueLuaController,
                                        LUAPTW_Interprete.BloqueDragging);

            }

            LUAPTW_Interprete.BloqueDragging = null;
            LUAPTW_Interprete.DropBoxDropOver_BloqueLuaController = null;
        }

        // Cleared again so a drop with no target or no dragged block also leaves no drag state
        // behind.
        LUAPTW_Interprete.BloqueDragging = null;
        LUAPTW_Interprete.DropBoxDropOver_BloqueLuaController = null;
        LUAPTW_Interprete.EnableDrop(false);
		LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.UpdateSize();

    }

    public virtual void EnableDrop(bool value) 
	{
		if (DropBox)
		{
			DropBox.SetActive(value);
		}
	}

	/// <summary>
	/// True for first-line, statement, if, for, repeat and while blocks; any other Tipo gives
	/// false.
	/// </summary>
	public 	virtual 	bool	EsBloqueFinal
	{
		get {
			return 		(Tipo 					== BloqueLuaTipo.PrimeraLinea 	||
						Tipo 					== BloqueLuaTipo.Sentencia		||
						Tipo					== BloqueLuaTipo.If				||
						Tipo					== BloqueLuaTipo.For			||
						Tipo					== BloqueLuaTipo.Repeat			||
						Tipo					== BloqueLuaTipo.While);
		}
	}

	/// <summary>
	/// Height taken from the RectTransform's sizeDelta.
	/// </summary>
	public 	virtual 	float	Alto
	{
		get {
			return GetComponent<RectTransform>().sizeDelta.y;
		}
	}
	
	public  virtual 	Transform DameTransformGrid()
	{
		return null;
	}

	/// <summary>
	/// Puts BloqueParaInsertar into the child list that InsertarEn selects, casting this to the
	/// matching container subclass, right after BloqueIndex, or at the end when BloqueIndex is not
	/// in the list.
	/// </summary>
	public 	virtual 	void 		BloqueLUAController_Insert(	BloqueLUA_Controller BloqueIndex, 
															BloqueLUA_Controller BloqueParaInsertar, 
															BloqueLuaTipo		 InsertarEn)
    {
        List<BloqueLUA_Controller>		Bloques = new List<BloqueLUA_Controller>();

		switch(InsertarEn)
		{
			case BloqueLuaTipo.Asignacion:
				Debug.LogError("No implementado!!!");
				break;

			case BloqueLuaTipo.True_Block:
				Bloques = ((Bloque_True_False_Controller)this).BloquesController;
				break;

			case BloqueLuaTipo.False_Block:
				Bloques = ((Bloque_True_False_Controller)this).BloquesController;
				break;

			case BloqueLuaTipo.For_Block:
				Bloques = ((Bloque_True_For_Controller)this).BloquesController;
				break;

			case BloqueLuaTipo.While_Block:
				Bloques = ((Bloque_True_While_Controller)this).BloquesController;
				break;

			case BloqueLuaTipo.Repeat_Block:
				Bloques = ((Bloque_True_Repeat_Controller)this).BloquesController;
				break;

			case BloqueLuaTipo.Sentencia_Block:
				Bloques = ((Bloque_True_Sentencia_Controller)this).BloquesController;
				break;


						}
						if (Bloques != null)
			{
				int    IndexBloque = Bloques.FindIndex((BloqueLUA_Controller e) => { return e==BloqueIndex;});
				if (IndexBloque!=-1)
				{
					int    IndexBloqueInsertar = Bloques.FindIndex((BloqueLUA_Controller e) => { return e==BloqueParaInsertar;});
					if (IndexBloqueInsertar==-1)
					{
						// A block with no parent controller is still in the editor's top-level
						// list, so it is removed from there once it has a container.
						Bloques.Insert(IndexBloque+1,BloqueParaInsertar);

                        if (BloqueParaInsertar.BloqueControllerPadre == null)
                        {
                            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.BloquesLUAControllers.Remove(BloqueParaInsertar);
                        }
                        }
					else
					{
						// A block already in the list is removed and the call repeats, so the
						// index is found again. With [A,B,C] and A moving after C: A is removed,
						// giving [B,C], then C is at 1 and A goes in at 2, giving [B,C,A].
						Bloques.Remove(BloqueParaInsertar);
						UpdateSize();
						BloqueLUAController_Insert(BloqueIndex,BloqueParaInsertar,InsertarEn);
						return;
					}


				}
				else
				{
					 Bloques.Add(BloqueParaInsertar);
				}

				// Reparents under the subclass's grid and sets this as the owner.
				BloqueParaInsertar.gameObject.transform.SetParent(DameTransformGrid());
                BloqueParaInsertar.BloqueControllerPadre = this;
				// Moving each child to last sibling in list order makes the hierarchy order match
				// the list.
				for(int i=0;i<Bloques.Count;i++)
				{
                    Bloques[i].gameObject.transform.SetAsLastSibling();
				}

				UpdateSize();

            }

    }

	public 	virtual 	void UnselectDropBox()
	{
		if (DropBox)
		{
			DropBox.UnselectDropBox();
		}
	}

	/// <summary>
	/// Clears every drop box and selects this one, unless this one is already the selected one.
	/// </summary>
	public 	virtual 	void SelectDropBox()
	{
		if (DropBox)
		{
			if(LUAPTW_Interprete.DropBoxSeleccionado != DropBox)
			{
				LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.UnselectAllDropBox();
				DropBox.SelectDropBox();
			}
		}
	}

	/// <summary>
	/// Same insert-after, move and append rules as BloqueLUAController_Insert, applied to the child
	/// data lists in this block's final block. There is no Sentencia_Block case, so an unmatched
	/// kind leaves Bloques as the fresh local list.
	/// </summary>
	public 	virtual 	void 		BloqueData_Insert(	BloqueLuaData BloqueIndex, 
											BloqueLuaData BloqueParaInsertar, 
											BloqueLuaTipo InsertarEn)
    {
        List<BloqueLuaData>		Bloques = new List<BloqueLuaData>();

		switch(InsertarEn)
		{
			case BloqueLuaTipo.Asignacion:
				Debug.LogError("No implementado!!!");
				break;

			case BloqueLuaTipo.True_Block:
				Bloques = ((BloqueLua_IF_DataFinal)BloqueData.BloqueAsignacion).BloqueTrue;
				break;

			case BloqueLuaTipo.False_Block:
				Bloques = ((BloqueLua_IF_DataFinal)BloqueData.BloqueAsignacion).BloqueFalse;
				break;

			case BloqueLuaTipo.For_Block:
				Bloques = ((BloqueLua_FOR_DataFinal)BloqueData.BloqueAsignacion).BloqueFOR;
				break;

			case BloqueLuaTipo.While_Block:
				Bloques = ((BloqueLua_While_DataFinal)BloqueData.BloqueAsignacion).BloqueWhile;
				break;

			case BloqueLuaTipo.Repeat_Block:
				Bloques = ((BloqueLua_Repeat_DataFinal)BloqueData.BloqueAsignacion).BloqueRepeat;
				break;
		}


		if (Bloques != null)
		{
			int    IndexBloque = Bloques.FindIndex((BloqueLuaData e) => { return e==BloqueIndex;});
			if (IndexBloque!=-1)
			{
				int    IndexBloqueInsertar = Bloques.FindIndex((BloqueLuaData e) => { return e==BloqueParaInsertar;});
				if (IndexBloqueInsertar==-1)
				{
					Bloques.Insert(IndexBloque+1,BloqueParaInsertar);
				}
				else
				{
					Bloques.Remove(BloqueParaInsertar);
					UpdateSize();
					BloqueData_Insert(BloqueIndex,BloqueParaInsertar, InsertarEn);
					return;
				}
			}
			else
			{
				Bloques.Add(BloqueParaInsertar);
			}
		}
    }

	public virtual 	bool		EsSubBloque
	{
		get {
			return false;
		}
	}

	/// <summary>
	/// Only when Image is unset: takes the component's Image and records its color and material as
	/// the normal look.
	/// </summary>
	public void InitImageFondo()
	{
		if (Image == null)
		{
			Image = GetComponent<Image>();
			if (Image)
			{
				Color_Normal	= 	Image.color;
				MaterialInicial = 	Image.material;
			}
		}
	}


	/// <summary>
	/// Records breakpoint positions and the select marker's original color, and hides the drop box
	/// until a drag enables it.
	/// </summary>
	public  virtual void Awake()
	{
		if (BreakPoint)
		{
			PosicionBreakPoint_Normal = BreakPoint.GetComponent<RectTransform>().anchoredPosition;
			PosicionBreakPoint_Debug  = BreakPoint.GetComponent<RectTransform>().anchoredPosition + new Vector2(8.1f,0);
		}

		if (Select_Bloque)
		{
			Color_Select_Normal = Select_Bloque.color;
		}

		if (DropBox)
		{
			DropBox.SetActive(false);
		}
	}

	/// <summary>
	/// First-line blocks are never deactivated; any other block's GameObject is switched off.
	/// </summary>
	public 	virtual 	void Hide()        
	{ 
		if (Tipo != BloqueLuaTipo.PrimeraLinea)  
		{ 
			gameObject.SetActive(false);
		}
		else
		{
			Debug.Log("Hide");
		}
    }

    /// <summary>
    /// Reactivates, sets up the background image if needed and resets the scale.
    /// </summary>
    public 	void Show()        
	{ 
		gameObject.SetActive(true);
		InitImageFondo();
		gameObject.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// The select marker is only restored on sub-blocks; the background goes back to Color_Normal.
	/// </summary>
	public 	virtual 	void UnSelect()
	{
		if (EsSubBloque && Select_Bloque)
		{
			Select_Bloque.color = Color_Select_Normal;
		}

		if (Image)
		{
			Image.color = Color_Normal;
		}   
	}

	internal 	void UpdateColorSelect(Color color)
	{
		if (EsSubBloque && Select_Bloque)
		{
			Select_Bloque.color = color;
		}

		if (Image)
		{
			Image.color = color;
		}
	}

	/// <summary>
	/// Tints the breakpoint only while it is toggled on.
	/// </summary>
	internal 	void UpdateColorBreakPoint(Color color)
	{
		if (BreakPoint.isOn)
		{
			BreakPoint.graphic.color = color;
		}
	}

	/// <summary>
	/// Clears every selection through the interpreter before registering and tinting this block.
	/// </summary>
	public 	virtual 	void Select()
	{
		LUAPTW_Interprete.UnselectAll();
		LUAPTW_Interprete.SelectBloque(this);

		if (Image)
		{
			Image.color = Color_Select;
		}
	}

	public 	virtual 	void AddBloqueData(BloqueLUA_Controller BloqueController,bool AddData)
	{}

	/// <summary>
	/// In the base form each call with a parent passes the block up to that parent and then
	/// destroys the block's GameObject; a block with no parent hands it to the editor's root
	/// handler.
	/// </summary>
	public 	virtual 	void DelBloqueData(BloqueLUA_Controller BloqueController)
	{
		if (BloqueControllerPadre)
		{
			BloqueControllerPadre.DelBloqueData(BloqueController);
			Destroy(BloqueController.gameObject);
		}
		else
		{
			LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.DelBloqueDataRoot(BloqueController);
		}
	}

	/// <summary>
	/// Removes BloqueEliminar from the data list and the controller list that belong to the
	/// container BloquePadre, chosen by the container's type, then resizes.
	/// </summary>
	void RemoveBloqueData (BloqueLUA_Controller BloquePadre,BloqueLUA_Controller BloqueEliminar,BloqueLuaTipo TipoBloquePadre)
	{
		switch(TipoBloquePadre)
		{
			case BloqueLuaTipo.Asignacion:
				Debug.Log("No puede ser");
				break;

			case BloqueLuaTipo.True_Block:
				Bloque_True_False_Controller True_Block_Contrller1 = (Bloque_True_False_Controller)BloquePadre;			
				True_Block_Contrller1.BloqueLUA_IF.BloqueAsignacion.BloqueTrue.Remove(BloqueEliminar.BloqueData);
				True_Block_Contrller1.BloqueLUA_IF.Bloque_True_Controller.BloquesController.Remove(BloqueEliminar);
				UpdateSize();
				break;

			case BloqueLuaTipo.False_Block:
				Bloque_True_False_Controller False_Block_Contrller1  =(Bloque_True_False_Controller)BloquePadre;
				False_Block_Contrller1.BloqueLUA_IF.BloqueAsignacion.BloqueFalse.Remove(BloqueEliminar.BloqueData);
				False_Block_Contrller1.BloqueLUA_IF.Bloque_False_Controller.BloquesController.Remove(BloqueEliminar);
				UpdateSize();
				break;

			case BloqueLuaTipo.For_Block:
				Bloque_True_For_Controller For_Block_Contrller1 = (Bloque_True_For_Controller)BloquePadre;			
				For_Block_Contrller1.BloqueLUA_For.BloqueAsignacion.BloqueFOR.Remove(BloqueEliminar.BloqueData);
				For_Block_Contrller1.BloqueLUA_For.Bloque_For_Controller.BloquesController.Remove(BloqueEliminar);
				UpdateSize();
				break;

			case BloqueLuaTipo.While_Block:
				Bloque_True_While_Controller While_Block_Contrller1 = (Bloque_True_While_Controller)BloquePadre;			
				While_Block_Contrller1.BloqueLUA_While.BloqueAsignacion.BloqueWhile.Remove(BloqueEliminar.BloqueData);
				While_Block_Contrller1.BloqueLUA_While.Bloque_While_Controller.BloquesController.Remove(BloqueEliminar);
				UpdateSize();
				break;

			case BloqueLuaTipo.Repeat_Block:
				Bloque_True_Repeat_Controller Repeat_Block_Contrller1 = (Bloque_True_Repeat_Controller)BloquePadre;			
				Repeat_Block_Contrller1.BloqueLUA_Repeat.BloqueAsignacion.BloqueRepeat.Remove(BloqueEliminar.BloqueData);
				Repeat_Block_Contrller1.BloqueLUA_Repeat.Bloque_Repeat_Controller.BloquesController.Remove(BloqueEliminar);
				UpdateSize();
				break;

			// Statement containers only hold a controller list here, so no data is removed.
			case BloqueLuaTipo.Sentencia_Block:
				Bloque_True_Sentencia_Controller Repeat_Sentencia_Contrller1 = (Bloque_True_Sentencia_Controller)BloquePadre;			
				Repeat_Sentencia_Contrller1.BloqueLUA_Sentencia.Bloque_Sentencia_Controller.BloquesController.Remove(BloqueEliminar);
				UpdateSize();
				break;
								}
	}

	/// <summary>
	/// Detaches through this block's parent, using the parent's own Tipo to choose the lists, or
	/// through the editor root when there is no parent.
	/// </summary>
	public 	virtual 	void RemoveBloqueData(BloqueLUA_Controller BloqueController)
	{
		if (BloqueControllerPadre)
		{
			BloqueControllerPadre.RemoveBloqueData(BloqueControllerPadre,BloqueController,BloqueControllerPadre.Tipo);
		}
		else
		{
			LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.RemoveBloqueDataRoot(BloqueController);
		}
	}
    

    public virtual 		void DelBloqueData()
	{ 
		DelBloqueData(this); 
	}

	public 	virtual 	void UpdateSize()
	{

    }

    public virtual 		void FromBloqueData()
	{
		
	}

	public 		virtual 	void 		Check_Expresion()
	{}

	public 		virtual 	void 		ToData()
	{}

	internal void EstablecerPadre(Transform Padre)
	{
		gameObject.transform.SetParent(Padre);
	}

	public 	virtual 	GameObject PadreDrop()
	{
		return gameObject.transform.parent.gameObject;
	}

	public 	virtual 	void 		ResetValues()
	{}


	/// <summary>
	/// Points the debug cursor at this block when its final block's SenteciaID equals SentenciaID;
	/// otherwise leaves it as is.
	/// </summary>
	public 	virtual 	void 		ResaltarLineaCodigo	(long		SentenciaID)
	{
		if (BloqueData != null)
		{
			if (BloqueData.BloqueAsignacion != null)
			{
				if (BloqueData.BloqueAsignacion.SenteciaID == SentenciaID)
				{
			        LUAPTW_Interprete.LuaControllers.LUAVisualScript.DebugCursor.BoqueController = this;
				}
			}
		}

    }
}
