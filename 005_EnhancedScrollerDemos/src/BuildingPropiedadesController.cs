/*
 * Keeps a form of sliders and toggles in step with the building selected in cScape, in both
 * directions. ToForm loads the building into the shared Datos object and then into the controls.
 * ToPath reads the controls back into Datos and applies them to the building. The move, rotate,
 * reset and delete buttons each push an undo entry before they change anything. The Cargando flag
 * makes ToForm, ToPath and the prefab handler return at once while one of them is already running,
 * and Init must run first because cScape is only set there.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BuildingPropiedadesController: MonoBehaviour
{


	/// <summary>
	/// Each slider matches a Datos field of the same name; ToPath casts its float value to int, so
	/// a value of 3.7 is stored as 3.
	/// </summary>
	public SliderPTW FloorLevelShape;
	public SliderPTW FrontFacadeShape;
	public SliderPTW LateralFacadeShape;
	public SliderPTW SubdivisionShape;
	public SliderPTW HeightSubdivision;
	public SliderPTW WidthSubdivision;
	public SliderPTW FacadeMat1;
	public SliderPTW FacadeMat2;
	public SliderPTW FacadeLateral1;
	public SliderPTW FacadeLateralMat2;
	public SliderPTW RoottopMat;
	public SliderPTW BuildingColor;
	public SliderPTW WindowsBorderColor;
	public SliderPTW WindowsGlassColor;
	public SliderPTW BlindsOpen;
	public SliderPTW FloorNumber;
	public SliderPTW BuildingWidth;
	public SliderPTW BuildingDepth;
	public SliderPTW SkewAmount;
	public SliderPTW PrefabIndex;
	public SliderPTW ShopSingsDensity;
	public Toggle  NoFloorlevel;
	public Toggle UseGraffiti;
	public Toggle UseAdvertisingPanels;

	/// <summary>
	/// ToForm sets this label to "Delete" or "Restore" from the building's Crear flag.
	/// </summary>
	public Text DeleteText;

	/// <summary>
	/// Step distance for the four move buttons: a value of 5 moves the building 5 units along the
	/// chosen local axis.
	/// </summary>
	public SliderPTW AmountTraslate;
	/// <summary>
	/// Set only while ToForm or ToPath is writing; while it is true those methods and
	/// PrefrabIndex_Change return without doing anything.
	/// </summary>
	public bool Cargando;
	CScapePTW cScape;

	/// <summary>
	/// Reads and writes the selection stored on cScape, so it needs Init to have run; null means no
	/// building is selected.
	/// </summary>
	public CScapeElementoPTW EdificioSeleccionado { get{ return cScape.EdificioActivo; } set{ cScape.EdificioActivo = value; } }
	public PanelOpcionesCScape PanelOpcionesCScape;


	/// <summary>
	/// Shown by ToForm when nothing is selected and hidden when a building is.
	/// </summary>
	public GameObject TaparTodo;

	/// <summary>
	/// Caps PrefabIndex at the prefab count of the first building style minus one (6 prefabs give 0
	/// to 5), then fills the form.
	/// </summary>
	public void Init(CScapePTW cScape,PanelOpcionesCScape PanelOpcionesCScape){
		this.cScape = cScape;
		this.PanelOpcionesCScape = PanelOpcionesCScape;
		this.PrefabIndex.maxValue = cScape.CScapeRandomizer.buildingStyles [0].prefabs.Length - 1;
		ToForm ();
	}
	/// <summary>
	/// One working copy shared by every method; it is overwritten for each selection, not created
	/// again.
	/// </summary>
	BuildingDataPTW Datos = new BuildingDataPTW();



	/// <summary>
	/// The undo entry is added before the move so that it holds the old position; the new pose is
	/// then copied into Datos.
	/// </summary>
	public void Delante_Click(){
		if (EdificioSeleccionado != null) {
			cScape.AddUndo (EdificioSeleccionado);
			EdificioSeleccionado.Objeto.transform.localPosition += Vector3.forward * AmountTraslate.value;
			Datos.LocalRot = EdificioSeleccionado.Objeto.transform.localEulerAngles;
			Datos.LocalPos =  EdificioSeleccionado.Objeto.transform.localPosition;
		}

	}

	public void Detras_Click(){
		if (EdificioSeleccionado != null) {
			cScape.AddUndo (EdificioSeleccionado);
			EdificioSeleccionado.Objeto.transform.localPosition += Vector3.back * AmountTraslate.value;
			Datos.LocalRot =  EdificioSeleccionado.Objeto.transform.localEulerAngles;
			Datos.LocalPos =  EdificioSeleccionado.Objeto.transform.localPosition;
		}
	}

	public void Izquierda_Click(){
		if (EdificioSeleccionado != null) {
			cScape.AddUndo (EdificioSeleccionado);
			EdificioSeleccionado.Objeto.transform.localPosition += Vector3.left * AmountTraslate.value;
			Datos.LocalRot  = EdificioSeleccionado.Objeto.transform.localEulerAngles;
			Datos.LocalPos =  EdificioSeleccionado.Objeto.transform.localPosition;
		}
	}

	public void Derecha_Click(){
		if (EdificioSeleccionado != null) {
			cScape.AddUndo (EdificioSeleccionado);
			EdificioSeleccionado.Objeto.transform.localPosition += Vector3.right * AmountTraslate.value;
			Datos.LocalRot =  EdificioSeleccionado.Objeto.transform.localEulerAngles;
			Datos.LocalPos =  EdificioSeleccionado.Objeto.transform.localPosition;
		}
	}

	/// <summary>
	/// Adds 45 degrees around Y, so eight clicks turn the building a full circle.
	/// </summary>
	public void Rotate_Click(){
		if (EdificioSeleccionado != null) {
			cScape.AddUndo (EdificioSeleccionado);
			EdificioSeleccionado.Objeto.transform.localEulerAngles += new Vector3 (0, 45, 0);
			Datos.LocalRot =  EdificioSeleccionado.Objeto.transform.localEulerAngles;
			Datos.LocalPos =  EdificioSeleccionado.Objeto.transform.localPosition;
		}
	}
		
	void ToForm(){
		if (Cargando)
			return;
		Cargando = true;
		if (EdificioSeleccionado != null) {
			// Datos is loaded from the building first, so every control below reads fresh values.
			Datos.FromBuildingModifier (EdificioSeleccionado);
			FloorLevelShape.value = Datos.FloorLevelShape ;
			FrontFacadeShape.value = Datos.FrontFacadeShape ;
			LateralFacadeShape.value = Datos.LateralFacadeShape ;
			SubdivisionShape.value = Datos.SubdivisionShape ;
			HeightSubdivision.value = Datos.HeightSubdivision ;
			WidthSubdivision.value = Datos.WidthSubdivision ;
			FacadeMat1.value = Datos.FacadeMat1 ;
			FacadeMat2.value = Datos.FacadeMat2 ;
			FacadeLateral1.value = Datos.FacadeLateral1 ;
			FacadeLateralMat2.value = Datos.FacadeLateralMat2 ;
			RoottopMat.value = Datos.RoottopMat ;
			BuildingColor.value = Datos.BuildingColor ;
			WindowsBorderColor.value = Datos.WindowsBorderColor ;
			WindowsGlassColor.value = Datos.WindowsGlassColor ;
			BlindsOpen.value = Datos.BlindsOpen ;
			ShopSingsDensity.value = Datos.ShopSingsDensity;
			UseGraffiti.isOn = Datos.UseGraffiti;
			UseAdvertisingPanels.isOn = Datos.UseAdvertisingPanels;
			BuildingDepth.value = Datos.BuildingDepth ;
			FloorNumber.value = Datos.FloorNumber ;
			SkewAmount.value = Datos.SkewAmount ;
			BuildingWidth.value = Datos.BuildingWidth ;
			NoFloorlevel.isOn = Datos.NoFloorlevel;
			DeleteText.text = EdificioSeleccionado.Crear ? "Delete" : "Restore";
			PrefabIndex.value = Datos.PrefabIndex;
			TaparTodo.SetActive (false);
		} else {
			TaparTodo.SetActive (true);
		}
		Cargando = false;
	}

	/// <summary>
	/// Applies the form with undo but without rebuilding the building, then regenerates the whole
	/// parent group: it serializes it to XML, parses that into a new element list, clears it and
	/// generates it again.
	/// </summary>
	public void PrefrabIndex_Change(){
		if (Cargando == false) {
			ToPath (false,true);
			CScapeElementoPTW elementos = new CScapeElementoPTW();
			EdificioSeleccionado.BarrioPadre.Dirty = true;
			elementos.FromXML (EdificioSeleccionado.BarrioPadre.ToXML ().ToString ());
			EdificioSeleccionado.BarrioPadre.ElementosFromXML = elementos.Elementos;
			EdificioSeleccionado.BarrioPadre.ElementosClear ();
			EdificioSeleccionado.BarrioPadre.GenerateBuildingsFromXML ();
			// Regeneration replaces the elements, so the building is selected again by its Coord.
			EdificioSeleccionado = EdificioSeleccionado.BarrioPadre.DameElemento( EdificioSeleccionado.Coord,true);
		}
	}
	/// <summary>
	/// The overload wired to the UI, which rebuilds the building and records undo.
	/// </summary>
	public void ToPath(){
		ToPath (true,true);
	}
	public void ToPath(bool UpdateBuilding,bool Addundo){
		if (Cargando)
			return;
		if (EdificioSeleccionado == null)
			return;
		// The undo entry is pushed before Datos is applied, so it captures the state before the
		// change.
		if (Addundo)
			cScape.AddUndo (EdificioSeleccionado);
		Cargando = true;
		// If any step throws, the exception is discarded and Cargando is cleared; assignments
		// after the failing line are not applied.
		try{
			Datos.FloorLevelShape = (int)FloorLevelShape.value ;
			Datos.FrontFacadeShape = (int)FrontFacadeShape.value ;
			Datos.LateralFacadeShape = (int)LateralFacadeShape.value ;
			Datos.SubdivisionShape = (int)SubdivisionShape.value ;
			Datos.HeightSubdivision = (int)HeightSubdivision.value ;
			Datos.WidthSubdivision = (int)WidthSubdivision.value ;
			Datos.FacadeMat1 = (int)FacadeMat1.value ;
			Datos.FacadeMat2 = (int)FacadeMat2.value ;
			Datos.FacadeLateral1 = (int)FacadeLateral1.value ;
			Datos.FacadeLateralMat2 = (int)FacadeLateralMat2.value ;
			Datos.RoottopMat = (int)RoottopMat.value ;
			Datos.BuildingColor = (int)BuildingColor.value ;
			Datos.WindowsBorderColor = (int)WindowsBorderColor.value ;
			Datos.WindowsGlassColor = (int)WindowsGlassColor.value ;
			Datos.BlindsOpen = (int)BlindsOpen.value;
			Datos.ShopSingsDensity = (int) ShopSingsDensity.value;
			Datos.UseGraffiti = UseGraffiti.isOn;
			Datos.UseAdvertisingPanels = UseAdvertisingPanels.isOn;
			Datos.BuildingDepth =(int)BuildingDepth.value ;
			Datos.FloorNumber = (int)FloorNumber.value ;
			Datos.SkewAmount =(int)SkewAmount.value ;
			Datos.BuildingWidth = (int)BuildingWidth.value ;
			Datos.NoFloorlevel = NoFloorlevel.isOn;
			Datos.PrefabIndex = (int)PrefabIndex.value;

			// The pose is read from the transform, so applying the form keeps the building's
			// current placement.
			Datos.LocalRot = EdificioSeleccionado.Objeto.transform.localEulerAngles;
			Datos.LocalPos =  EdificioSeleccionado.Objeto.transform.localPosition;
			Datos.ToBuildingModifier(EdificioSeleccionado,UpdateBuilding);

		}catch(Exception){Cargando = false;}
		Cargando = false;
	}

	public void Reset_Click(){
		if (EdificioSeleccionado != null) {
			cScape.AddUndo (EdificioSeleccionado);
			EdificioSeleccionado.ResetValues ();
			// Reloads the form so that the controls show the reset values.
			ToForm ();

		}

	}

	public void Delete_Click(){
		if (EdificioSeleccionado != null) {
			cScape.AddUndo (EdificioSeleccionado);
			// Flipping Crear lets the same button both delete and restore; the form is then
			// refreshed through the panel.
			EdificioSeleccionado.Crear = !EdificioSeleccionado.Crear;
			cScape.DerrumbarEdificio (EdificioSeleccionado,150,TipoDemolicion.explosion);
			PanelOpcionesCScape.UpdateFormulariosPropiedades();
		}
	}



}
