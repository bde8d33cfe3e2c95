/*
 * Holds one water body's settings and moves them between three places: a WaterSystemKiptoFX_PTW,
 * the editor panel and XML. FromWaterSystem reads from the water object and ToWatersystem writes
 * back. ToWatersystem also redraws the flow map and reloads the custom mesh, but only when their
 * inputs change. ToXML and FromXML store the fields under short tags. Sector is not among them and
 * keeps its value. Flow map files are named from the manager's base names plus a Sector suffix.
 * The Water field remembers the last water object passed in, for later use by EraseFlowData.
 */
using System.Text;
using KWS;
using PorralCore;
using UnityEngine;

public class WaterSystemKiptoFXData{

    /// <summary>
    /// Set true by SaveFlow and stored under the TFM tag.
    /// </summary>
    public bool TieneFlowMap;
    public bool UseCaustic=true;
    public float Caustic_Strength=0.75f;
    public float Caustic_Scale=1;
    public float Transparent;
    public Color WaterColor;
    public float Turbidity;
    public Color TurbidityColor;
    /// <summary>
    /// The Range attributes only shape Unity's inspector. FromXML and ToWatersystem pass values
    /// through unclamped.
    /// </summary>
    [Range(0.1f, 15f)] public float WindSpeed = 1.02f;
    [Range(0, 360f)] public float WindRotation = 74.8f;
    [Range(0, 1)] public float WindTurbulence;
    [Range(0, 1)] public float TimeScale;
    public bool ReflectSun = true;
    public bool ShowInVR = true;
    [Range(0, 1)] public float ReflectedSunStrength = 0.5f;
    [Range(0, 1)] public float SunCloudiness;
    [Range(0.02f, 1f)] public float Refraction_Strengh;
    [Range(0f, 1f)] public float Dispersion_Strength;
    /// <summary>
    /// Appended to every file name below. For example, a Sector of (2, -1) turns a base name into
    /// base + "_2_-1".
    /// </summary>
    public Vector2 Sector=Vector2.zero;
    public bool UseUnderwaterBlur;
    [Range(0.1f, 3)]    public float UnderwaterBlurRadius;
    public TipoMeshKriptoFX TipoMeshKriptoFX;
    public float FlowMapSpeed = 0.05f;
    public int FlowMapAreaSize = 1000;

    public string NombreCompletoFicheroFluidTexture_PathCompleto {
	    get { return WaterSystemKriptoManager.NombreCompletoFicheroFluidTexture_PathCompleto + "_"+Sector.x+"_"+Sector.y; }
    }

    public string NombreCompletoFicheroMapaData_PathCompleto {
	    get { return WaterSystemKriptoManager.NombreCompletoFicheroMapaData_PathCompleto+ "_"+Sector.x+"_"+Sector.y; }
    }
    
    public string NombreCompletoFicheroFluidTextureSinExtension {
	    get { return WaterSystemKriptoManager.NombreFicheroFluidTextureSinExtension+ "_"+Sector.x+"_"+Sector.y; }
    }

    public string NombreCompletoFicheroMapaDataSinExtension {
	    get { return WaterSystemKriptoManager.NombreFicheroMapDataSinExtension+ "_"+Sector.x+"_"+Sector.y; }
    }

    /// <summary>
    /// Replaced by every call to FromWaterSystem, SaveFlow, LoadFlow or ToWatersystem.
    /// </summary>
    WaterSystemKiptoFX_PTW Water;


    /// <summary>
    /// ShowInVR comes from Water.Data, not from the inner WaterSystem. Sector, IDAsset and
    /// TieneFlowMap are left unchanged.
    /// </summary>
    public void FromWaterSystem(WaterSystemKiptoFX_PTW Water) {
	    this.Water = Water;
	    UseCaustic = Water.WaterSystem.UseCausticEffect;
	    Caustic_Strength = Water.WaterSystem.CausticStrength;
	    Caustic_Scale = Water.WaterSystem.CausticDepthScale;
	    Transparent = Water.WaterSystem.Transparent;
	    WaterColor = Water.WaterSystem.WaterColor;
	    Turbidity = Water.WaterSystem.Turbidity;
	    TurbidityColor = Water.WaterSystem.TurbidityColor;
	    WindSpeed = Water.WaterSystem.WindSpeed;
	    WindRotation = Water.WaterSystem.WindRotation;
	    WindTurbulence = Water.WaterSystem.WindTurbulence;
	    TimeScale = Water.WaterSystem.TimeScale;
	    Refraction_Strengh = Water.WaterSystem.RefractionSimpleStrength;
	    Dispersion_Strength = Water.WaterSystem.RefractionDispersionStrength;
	    ReflectSun = Water.WaterSystem.ReflectSun;
	    ShowInVR = Water.Data.ShowInVR;
	    ReflectedSunStrength = Water.WaterSystem.ReflectedSunStrength;
	    SunCloudiness = Water.WaterSystem.ReflectedSunCloudinessStrength;
	    UseUnderwaterBlur= Water.WaterSystem.UseUnderwaterBlur;
	    UnderwaterBlurRadius = Water.WaterSystem.UnderwaterBlurRadius;
	    FlowMapSpeed = Water.WaterSystem.FlowMapSpeed;
	    FlowMapAreaSize = Water.WaterSystem.FlowMapAreaSize;
	    this.TipoMeshKriptoFX = Water.TipoMeshKriptoFX;
    }

    /// <summary>
    /// The map is written to the cache before the manager reloads fluid maps, so the reload picks
    /// up the new data.
    /// </summary>
    public void SaveFlow(WaterSystemKiptoFX_PTW WaterSystemKiptoFX_PTW) {
	    Water = WaterSystemKiptoFX_PTW;
	    TieneFlowMap = true;
	    Water.SaveFlowMapToCache();
	    WaterSystemKriptoManager.RecargarFluidMaps(Water);
    }
    public void LoadFlow(WaterSystemKiptoFX_PTW WaterSystemKiptoFX_PTW) {
	    Water = WaterSystemKiptoFX_PTW;
	    Water.LoadFlowMapFromCache();
    }

    /// <summary>
    /// Holds the id last applied to CustomMesh. Both values start at -1, so no mesh is loaded until
    /// IDAsset is given a different id.
    /// </summary>
    private long IDAsset0 = -1;
    public long IDAsset = -1;
    
    public void ToWatersystem(WaterSystemKiptoFX_PTW WaterSystemKiptoFX_PTW) {
	    Water = WaterSystemKiptoFX_PTW;
	    Water.WaterSystem.UseCausticEffect= UseCaustic;
	    Water.WaterSystem.CausticStrength= Caustic_Strength;
	    Water.WaterSystem.CausticDepthScale= Caustic_Scale;
	    Water.WaterSystem.Transparent = Transparent;
	    Water.WaterSystem.WaterColor= WaterColor;
	    Water.WaterSystem.Turbidity= Turbidity;
	    Water.WaterSystem.TurbidityColor= TurbidityColor;
	    Water.WaterSystem.WindSpeed= WindSpeed;
	    Water.WaterSystem.WindRotation= WindRotation;
	    Water.WaterSystem.WindTurbulence= WindTurbulence;
	    Water.WaterSystem.TimeScale= TimeScale;
	    
	    Water.WaterSystem.RefractionSimpleStrength = Refraction_Strengh;
	    Water.WaterSystem.RefractionDispersionStrength = Dispersion_Strength;
	    
	    Water.WaterSystem.ReflectSun = ReflectSun;
	    // ReflectionMode is changed only while VR is active. Otherwise the water keeps whatever
	    // mode it already had.
	    if (HelperNetWork.VRPTWActiva) {
		    if (!ShowInVR) {
			    Water.WaterSystem.ReflectionMode = WaterSystem.ReflectionModeEnum.ReflectSkyBoxAndSun;    
		    }
		    else
			    Water.WaterSystem.ReflectionMode = WaterSystem.ReflectionModeEnum.ReflectSkyBoxAndSunAndRealtimeReflections;    
	    }
	    
	    Water.WaterSystem.ReflectedSunStrength = ReflectedSunStrength;
	    Water.WaterSystem.ReflectedSunCloudinessStrength = SunCloudiness;
	    Water.WaterSystem.UseUnderwaterBlur= UseUnderwaterBlur;
	    Water.WaterSystem.UnderwaterBlurRadius = UnderwaterBlurRadius;
	    Water.WaterSystem.FlowMapSpeed = FlowMapSpeed;
	    // Example: a change from 1000 to 2000 assigns the size and calls RedrawFlowMap(2000).
	    // Applying 1000 again skips the redraw.
	    if (Water.WaterSystem.FlowMapAreaSize != FlowMapAreaSize) {
		    Water.WaterSystem.FlowMapAreaSize = FlowMapAreaSize;
		    Water.WaterSystem.RedrawFlowMap(Water.WaterSystem.FlowMapAreaSize);
	    }
	    Water.TipoMeshKriptoFX = this.TipoMeshKriptoFX;
	    // A custom mesh is fetched and reinitialized only for Pb_Object and only when IDAsset has
	    // changed since the last apply.
	    if (this.TipoMeshKriptoFX == TipoMeshKriptoFX.Pb_Object) {
		    if (IDAsset0 != IDAsset) {
			 Water.WaterSystem.CustomMesh= WaterSystemKriptoManager.DameMeshObjetoRaiseEvent(IDAsset);
			 IDAsset0 = IDAsset;
			 Water.WaterSystem.InitializeOrUpdateCustomMesh();
		    }
	    }

    }

    /// <summary>
    /// The tag names here must match those read in FromXML. Sector is not written.
    /// </summary>
    public StringBuilder ToXML() {
		PTW_XML oXML=new PTW_XML();

		oXML.CrearNodo("Tr", Transparent);
		oXML.CrearNodo("WC", WaterColor);
		oXML.CrearNodo("Trd", Turbidity);
		oXML.CrearNodo("TrdC", TurbidityColor);
		oXML.CrearNodo("Ws", WindSpeed);
		oXML.CrearNodo("Wr", WindRotation);
		oXML.CrearNodo("Wt", WindTurbulence);
		oXML.CrearNodo("Ts", TimeScale);
		oXML.CrearNodo("Rs", ReflectSun);
		oXML.CrearNodo("SVR", ShowInVR);
		oXML.CrearNodo("RSS", ReflectedSunStrength);
		oXML.CrearNodo("RES", Refraction_Strengh);
		oXML.CrearNodo("DS", Dispersion_Strength);
		oXML.CrearNodo("Sc", SunCloudiness);
		oXML.CrearNodo("Ub", UseUnderwaterBlur);
		oXML.CrearNodo("Ubr", UnderwaterBlurRadius);
		oXML.CrearNodo("FMs", FlowMapSpeed);
		oXML.CrearNodo("FMAS", FlowMapAreaSize);
		oXML.CrearNodo("TFM", TieneFlowMap);
		oXML.CrearNodo("TMK", TipoMeshKriptoFX.ToInt());
		oXML.CrearNodo("IDAM", IDAsset);
		oXML.CrearNodo("UseC", UseCaustic);
		oXML.CrearNodo("Cstr", Caustic_Strength);
		oXML.CrearNodo("Csc", Caustic_Scale);
		
		return oXML.CrearNodoFinal("WaterSystemKiptoFXData",oXML.XML);
	}

	/// <summary>
	/// Every field listed in ToXML is overwritten. IDAsset0 is not reset, so the next ToWatersystem
	/// loads the mesh if the restored id differs from the last one applied.
	/// </summary>
	public void FromXML(string xml) {
		PTW_XML oXML=new PTW_XML(xml);

		Transparent = oXML.Nodo("Tr","","0").ToFloat();
		WaterColor = oXML.Nodo("WC","","0").ToColor();
		Turbidity = oXML.Nodo("Trd","","0").ToFloat();
		TurbidityColor = oXML.Nodo("TrdC","","0").ToColor();
		WindSpeed = oXML.Nodo("Ws","","0").ToFloat();
		WindRotation = oXML.Nodo("Wr","","0").ToFloat();
		WindTurbulence = oXML.Nodo("Wt","","0").ToFloat();
		TimeScale = oXML.Nodo("Ts","","0").ToFloat();
		ReflectSun = oXML.Nodo("Rs","","0").toBool();
		ShowInVR = oXML.Nodo("SVR","","0").Tobool();
		ReflectedSunStrength = oXML.Nodo("RSS","","0").ToFloat();
		Refraction_Strengh = oXML.Nodo("RES","","0").ToFloat();
		Dispersion_Strength = oXML.Nodo("DS","","0").ToFloat();
		SunCloudiness = oXML.Nodo("Sc","","0").ToFloat();
		UseUnderwaterBlur = oXML.Nodo("Ub","","0").toBool();
		UnderwaterBlurRadius = oXML.Nodo("Ubr","","0").ToFloat();
		FlowMapSpeed = oXML.Nodo("FMs","","0").ToFloat();
		FlowMapAreaSize = oXML.Nodo("FMAS","","0").ToINT();
		TieneFlowMap = oXML.Nodo("TFM","","0").Tobool();
		// The stored integer is cast straight back to the enum, matching the ToInt() written by
		// ToXML.
		TipoMeshKriptoFX = (TipoMeshKriptoFX) oXML.Nodo("TMK","","0").ToInt(0);
		IDAsset= oXML.Nodo("IDAM","","0").ToLong();
		UseCaustic= oXML.Nodo("UseC","","0").Tobool ();
		Caustic_Strength= oXML.Nodo("Cstr","","0").ToFloat();
		Caustic_Scale= oXML.Nodo("Csc","","0").ToFloat();
	}

	/// <summary>
	/// Uses the water object from an earlier FromWaterSystem, SaveFlow, LoadFlow or ToWatersystem
	/// call, so one of them must run first.
	/// </summary>
	internal void EraseFlowData() {
		Water.EraseFlowData();
	}
}
