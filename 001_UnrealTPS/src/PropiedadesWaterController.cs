/*
 * Binds a panel of UI widgets to one WaterSystemKiptoFXData and pushes edits to the water object
 * that Init selects. Init stores the data and target, then ToForm copies the data into the
 * widgets. ToData copies the widgets back into the data, applies it through ToWatersystem, raises
 * DataChange and refreshes the widgets. ToData does nothing while the shared Cancel flag is set,
 * and ToForm and CrearTipoMeshKriptoFX hold that flag while they assign widget values. Flow map
 * painting is switched on and off through WaterSystemKriptoManager's editor mode. Leaving the flow
 * map editor marks the map dirty, and SaveFlowData or OnDisable then saves it.
 */
using System;
using System.Collections.Generic;
using KWS;
using GPUInstancer;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;


public class PropiedadesWaterController : MonoBehaviour {

	public delegate void WaterSystemKiptoFXDataDelegate(WaterSystemKiptoFXData data);

	/// <summary>
	/// Raised by ToData only after the edited data has been applied to WaterSystem, so handlers see
	/// the settings already in effect.
	/// </summary>
	public event WaterSystemKiptoFXDataDelegate DataChange;

	/// <summary>
	/// Set only when DrawFlowing_Change leaves FlowmapEditor mode, and cleared by Init.
	/// </summary>
	private bool DirtyFlowMap;
	public Toggle UseCaustic;
	public SliderPTW Caustic_Strength ;
	public SliderPTW Caustic_Scale;
	public GameObject TaparCaustic;
	public SliderPTW Transparent;
	public ColorPicker WaterColor;
	public SliderPTW Turbidity;
	public ColorPicker TurbidityColor;
	public SliderPTW WindSpeed;
	public SliderPTW WindRotation;
	public SliderPTW WindTurbulence;
	public SliderPTW TimeScale;
	public Toggle ShowInVR;
	public Toggle ReflectSun;
	public SliderPTW ReflectedSunStrength;
	public SliderPTW Refraction_Strengh;
	public SliderPTW Dispersion_Strength;
    public Toggle UseUnderwaterBlur;
    public SliderPTW UnderwaterBlurRadius;
	public Toggle DrawFlowing;
	public Toggle DibujarFlow;
	public Toggle BorrarFlow;
	public Slider FlowMapAreaSize;
	public Slider BrushSizeFlow;
	public Slider FlowMapSpeed;
	public GameObject TaparTodo;

	public WaterSystemKiptoFX_PTW WaterSystem;
	public WaterSystemKiptoFXData data;
	private void Awake() {
		CrearTipoMeshKriptoFX();
	}


	public Dropdown TipoMeshKriptoFXDrop;
	public InputField ObjectMesh;

	/// <summary>
	/// ToData casts the selected index straight to TipoMeshKriptoFX, and ToForm selects
	/// data.TipoMeshKriptoFX.ToInt(). The option order here must therefore follow the enum's
	/// numbering.
	/// </summary>
	private void CrearTipoMeshKriptoFX() {
		Cancel = true;
		List<Dropdown.OptionData> lMensaje = new List<Dropdown.OptionData>();

		TipoMeshKriptoFXDrop.ClearOptions();
		Dropdown.OptionData oMensaje = new Dropdown.OptionData("Box");
		lMensaje.Add(oMensaje);

		oMensaje = new Dropdown.OptionData("Ocean (Infinite BOX)");
		lMensaje.Add(oMensaje);
		
		oMensaje = new Dropdown.OptionData("Cilynder");
		lMensaje.Add(oMensaje);
		
		oMensaje = new Dropdown.OptionData("Object");
		lMensaje.Add(oMensaje);
		
		TipoMeshKriptoFXDrop.AddOptions(lMensaje);
		TipoMeshKriptoFXDrop.value=0;
		Cancel = false;
	}

	public GameObject TaparPanelTaparObjectMesh;
	
	public void SeleccionarAsset_Click() {
		WaterSystemKriptoManager.SeleccionarAssetParaCustomMeshRaiseEvent(SeleccionadoAssetID);
	}

	/// <summary>
	/// Callback for the asset picker. It stores the id directly because ToData does not copy
	/// IDAsset. ToData then loads the mesh when the type is Pb_Object and the id differs from the
	/// last one applied. ToForm shows the mesh name.
	/// </summary>
	private string SeleccionadoAssetID(long idasset) {
            data.IDAsset = idasset;
            ToData();
		    ToForm();
		return "";
	}


	/// <summary>
	/// Clearing DirtyFlowMap here keeps a dirty state from a previous water object from causing a
	/// save on this one.
	/// </summary>
	public void Init(WaterSystemKiptoFXData WaterSystemKiptoFXData, WaterSystemKiptoFX_PTW WaterSystem) {
		WaterSystemKriptoManager.SeleccionarAgua(WaterSystem);
		this.WaterSystem = WaterSystem;
		this.data = WaterSystemKiptoFXData;
		DirtyFlowMap = false;
		ToForm();
	}


	bool Cancel;
	public void ToForm() {
		Cancel = true;

		// An exception stops the copy at the failing widget, and Cancel is still cleared after the
		// catch.
		try {
			UseCaustic.isOn = data.UseCaustic;
			Caustic_Strength.value = data.Caustic_Strength;
			Caustic_Scale.value = data.Caustic_Scale;
			TaparCaustic.SetActive(!data.UseCaustic);
			
			
			Transparent.value = data.Transparent;
			WaterColor.Color = data.WaterColor;
			Turbidity.value = data.Turbidity;
			TurbidityColor.Color = data.TurbidityColor;
			WindSpeed.value = data.WindSpeed;
			WindRotation.value = data.WindRotation;
			WindTurbulence.value = data.WindTurbulence;
			TimeScale.value = data.TimeScale;
			ReflectSun.isOn = data.ReflectSun;
				ShowInVR.isOn = data.ShowInVR;
			ReflectedSunStrength.value = data.ReflectedSunStrength;
			Refraction_Strengh.value = data.Refraction_Strengh;
			Dispersion_Strength.value = data.Dispersion_Strength;
			UseUnderwaterBlur.isOn = data.UseUnderwaterBlur;
			UnderwaterBlurRadius.value = data.UnderwaterBlurRadius;
			FlowMapSpeed.value = data.FlowMapSpeed;
			FlowMapAreaSize.value = data.FlowMapAreaSize;
			// Follows the DrawFlowing widget rather than the data, so the cover is off only while
			// flow drawing is on.
			TaparTodo.SetActive(!DrawFlowing.isOn);
			TipoMeshKriptoFXDrop.value = data.TipoMeshKriptoFX.ToInt();
			ObjectMesh.text = WaterSystemKriptoManager.DameMeshObjetoNameRaiseEvent(data.IDAsset);
			// The mesh picker is covered unless the mesh type is Pb_Object.
			TaparPanelTaparObjectMesh.SetActive(data.TipoMeshKriptoFX != TipoMeshKriptoFX.Pb_Object);
		}
		catch (Exception e) {
			
		}
		Cancel = false;
	}

	public void MakeFoamWaver_Click() {
		WaterSystemKriptoManager.CrearOlas_RaiseEvent(WaterSystem);
	}

	public void EraseAll_Click() {
		WaterSystemKriptoManager.BeforeEraseAllFluidMapRaiseEvent(data.Sector);
	}

	/// <summary>
	/// Drawing is switched off and the manager's mode reset whenever the panel is hidden. A pending
	/// flow edit is saved only if DirtyFlowMap was set.
	/// </summary>
	private void OnDisable() {
		DrawFlowing.isOn = false;
		WaterSystemKriptoManager.WaterEditorMode= WaterEditorModeEnumPTW.Default;
		if (DirtyFlowMap)
		{
			data.SaveFlow(WaterSystem);
			
		}
	}

	public void SaveFlowData() {
		if (DirtyFlowMap) {
			data.SaveFlow(WaterSystem);
		}
	}

	/// <summary>
	/// Example: the mode was FlowmapEditor and the toggle is now off, so the mode becomes Default
	/// and DirtyFlowMap becomes true. Switching on from Default does not mark it dirty.
	/// </summary>
	public void DrawFlowing_Change() {
		ToForm();
		WaterEditorModeEnumPTW oldme = WaterSystemKriptoManager.WaterEditorMode;

		WaterSystemKriptoManager.WaterEditorMode = DrawFlowing.isOn
			? WaterEditorModeEnumPTW.FlowmapEditor
			: WaterEditorModeEnumPTW.Default;
        if (WaterSystemKriptoManager.WaterEditorMode != oldme && oldme ==
			WaterEditorModeEnumPTW.FlowmapEditor) {
            DirtyFlowMap = true;
        }
            
		// The erase toggle and brush size are re-sent on every toggle change, not only when the
		// mode changes.
		WaterSystemKriptoManager.ErasingFlow = BorrarFlow.isOn;
		WaterSystemKriptoManager.BurshSizeFlow = BrushSizeFlow.value;
	}
	
    public void ToData() {
    	if (!Cancel) {
		    try {
				// Setting Cancel before writing keeps the ToForm call below, and any nested
				// ToData, from starting a second apply.
				Cancel = true;
			    data.UseCaustic= UseCaustic.isOn;
			    data.Caustic_Strength= Caustic_Strength.value;
			    data.Caustic_Scale= Caustic_Scale.value;
			    
			    data.Transparent = Transparent.value;
			    data.WaterColor = WaterColor.Color;
			    data.Turbidity = Turbidity.value;
			    data.TurbidityColor = TurbidityColor.Color;
			    data.WindSpeed = WindSpeed.value;
			    data.WindRotation = WindRotation.value;
			    data.WindTurbulence = WindTurbulence.value;
			    data.TimeScale = TimeScale.value;
			    
			    data.ReflectSun = ReflectSun.isOn;
			    data.ShowInVR = ShowInVR.isOn;
			    
			    data.ReflectedSunStrength = ReflectedSunStrength.value;
			    data.Refraction_Strengh = Refraction_Strengh.value;
			    data.Dispersion_Strength = Dispersion_Strength.value;
			    data.UseUnderwaterBlur = UseUnderwaterBlur.isOn;
			    data.UnderwaterBlurRadius = UnderwaterBlurRadius.value;
			    data.FlowMapSpeed = FlowMapSpeed.value;
			    // The slider's float is converted to int for storage. ToWatersystem redraws the
			    // flow map only if this value changed.
			    data.FlowMapAreaSize = FlowMapAreaSize.value.ToInt();

				data.TipoMeshKriptoFX = (TipoMeshKriptoFX)TipoMeshKriptoFXDrop.value;
				
			    data.ToWatersystem(WaterSystem);
				
				DataChange?.Invoke(data);
				

				// Re-reads the data so that dependent covers such as TaparCaustic match the new
				// values. ToForm clears Cancel itself on exit.
				ToForm();
			}
			catch (Exception e) {

			}

			Cancel = false;
			
    	}
    }
}
