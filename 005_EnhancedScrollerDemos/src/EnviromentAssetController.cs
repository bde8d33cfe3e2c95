using static EnviromentPTW;
using System.Text;
using UnityEngine;


/// <summary>
/// Copies environment settings between the live scene environment and its saved subkeys (sky,
/// horizon, date and location, storms, lighting). The From methods read the scene and the To
/// methods apply to it.
/// </summary>
public class EnviromentAssetController:ControllerAssets
{
    /// <summary>
    /// The setter moves the ambient colour cursor before setting the sky hour.
    /// </summary>
    public float hora {
        get {
            return EnviromentPTW_Controller.Cielo.Hora;
        }
        set {
            // Scales the hour to about 0..1 for the cursor, roughly value / 24: an hour of 12
            // gives about 0.5.
            float A = value * 0.041684035f;
            helperPTW.PanelColorAmbienteController.SetCursorValue(A);
            EnviromentPTW_Controller.Cielo.SetHora(value);
        }
    }

    public string  HoraString {
        get {
            return EnviromentPTW_Controller.HoraString;
        }
    }

    /// <summary>
    /// Snapshot of the live sky into Cielo. CloudsData and the Aura sun and moon data are assigned
    /// by reference, while fog, Aura camera and lens flare are copied field by field.
    /// </summary>
    public void FromCielo( CCielo Cielo )
    {
        Cielo.MoonAutomaticFase  = EnviromentPTW_Controller.Cielo.SunMoon.MoonAutomaticFase ;
        Cielo.CloudsData = EnviromentPTW_Controller.Cielo.CieloMassiveCloudsDataPTW;
        Cielo.SunSize = EnviromentPTW_Controller.Cielo.SunSize;
        Cielo._SkySaturation =  EnviromentPTW_Controller.Cielo._SkySaturation;
        Cielo.AtmosphereThickness = EnviromentPTW_Controller.Cielo.AtmosphereThickness;
        Cielo.Exposure = EnviromentPTW_Controller.Cielo.Exposure;
        Cielo.CloudsColor = EnviromentPTW_Controller.Cielo.ColorNubes;
        Cielo.TintColor = EnviromentPTW_Controller.Cielo.SkyTint;
        Cielo.NaturalSkyColor = EnviromentPTW_Controller.Cielo.NaturalSkyColor;
        Cielo.GroundColor = EnviromentPTW_Controller.Cielo.GroundColor;
        Cielo.FogData.lightColor = EnviromentPTW_Controller.Cielo.FogData.lightColor;
        Cielo.FogData.Density = EnviromentPTW_Controller.Cielo.FogData.Density;
        Cielo.FogData.distance = EnviromentPTW_Controller.Cielo.FogData.distance;
        Cielo.FogData.To = EnviromentPTW_Controller.Cielo.FogData.To;
        Cielo.FogData.From = EnviromentPTW_Controller.Cielo.FogData.From;
        Cielo.FogData.enabled = EnviromentPTW_Controller.Cielo.FogData.enabled ;
        Cielo.FogData.noiseStrength = EnviromentPTW_Controller.Cielo.FogData.noiseStrength;
        Cielo.FogData.noiseScale = EnviromentPTW_Controller.Cielo.FogData.noiseScale;
        Cielo._StarsDensity = EnviromentPTW_Controller.Cielo._StarsDensity;
        Cielo.Viento.VelocidadViento = EnviromentPTW_Controller.Viento.VelocidadViento;
        Cielo.Viento.Rotacion = EnviromentPTW_Controller.Viento.Rotacion;
        Cielo.FaseLunar = EnviromentPTW_Controller.Cielo.SunMoon.FaseLunar;
        Cielo.MoonSize = EnviromentPTW_Controller.Cielo.SunMoon.MoonSize;
        Cielo.MoonColor = EnviromentPTW_Controller.Cielo.SunMoon.MoonColor;
        Cielo.AuraCameraData.ApplyVolumetricligth = EnviromentPTW_Controller.Cielo.AuraCameraData.ApplyVolumetricligth;
        Cielo.AuraCameraData.density = EnviromentPTW_Controller.Cielo.AuraCameraData.density;
        Cielo.AuraCameraData.Scattering = EnviromentPTW_Controller.Cielo.AuraCameraData.Scattering;
        Cielo.AuraCameraData.AmbientLigth = EnviromentPTW_Controller.Cielo.AuraCameraData.AmbientLigth;
        Cielo.AuraCameraData.EffectIntensity = EnviromentPTW_Controller.Cielo.AuraCameraData.EffectIntensity;
        Cielo.AuraCameraData.GlobalLigthStrength = EnviromentPTW_Controller.Cielo.AuraCameraData.GlobalLigthStrength;
        Cielo.AuraCameraData.UseGlobalLigth = EnviromentPTW_Controller.Cielo.AuraCameraData.UseGlobalLigth;

		LensFlareProPTW lensFlareProPTW = EnviromentPTW_Controller.Cielo.SunMoon.LensFlareProPTW;
		Cielo.LensFlareProPTW.enabled = lensFlareProPTW.enabled;
		Cielo.LensFlareProPTW.MultiplicadorScale = lensFlareProPTW.MultiplicadorScale;
		Cielo.LensFlareProPTW.Tipo = lensFlareProPTW.Tipo;
		Cielo.LensFlareProPTW.GlobalMaxDistance = lensFlareProPTW.GlobalMaxDistance;

        Cielo.AuraSundata =   EnviromentPTW_Controller.Cielo.SunMoon.SunAuraPTW;
        Cielo.AuraMoonData =  EnviromentPTW_Controller.Cielo.SunMoon.MoonAuraPTW;
	}
    /// <summary>
    /// Applies a saved Cielo to the live sky. Clouds are set before the individual sky values, and
    /// Cielo.Update runs before the lens flare so the flare is applied last.
    /// </summary>
    internal void ToCielo( CCielo Cielo )
    {
        EnviromentPTW_Controller.Cielo.SunMoon.SunAuraPTW  =   Cielo.AuraSundata;
        EnviromentPTW_Controller.Cielo.SunMoon.MoonAuraPTW =   Cielo.AuraMoonData;
        EnviromentPTW_Controller.Cielo.SunMoon.MoonAutomaticFase  = Cielo.MoonAutomaticFase;
        EnviromentPTW_Controller.EnviromentPTW_Controller.CieloMassivecloudsController.CieloMassiveCloudsData = Cielo.CloudsData;
        EnviromentPTW_Controller.EnviromentPTW_Controller.CieloMassivecloudsController.FromData(Cielo.MoonSize);
        EnviromentPTW_Controller.Cielo.SunSize = Cielo.SunSize;
        EnviromentPTW_Controller.Cielo._SkySaturation = Cielo._SkySaturation;
        EnviromentPTW_Controller.Cielo.AtmosphereThickness = Cielo.AtmosphereThickness;
        EnviromentPTW_Controller.Cielo.Exposure = Cielo.Exposure;
        EnviromentPTW_Controller.Cielo.ColorNubes = Cielo.CloudsColor;
        EnviromentPTW_Controller.Cielo.SkyTint = Cielo.TintColor;
        EnviromentPTW_Controller.Cielo.GroundColor = Cielo.GroundColor;
        EnviromentPTW_Controller.Cielo.FogData.lightColor = Cielo.FogData.lightColor;
        EnviromentPTW_Controller.Cielo.FogData.Density = Cielo.FogData.Density;
        EnviromentPTW_Controller.Cielo.FogData.distance = Cielo.FogData.distance;
        EnviromentPTW_Controller.Cielo.FogData.To = Cielo.FogData.To;
        EnviromentPTW_Controller.Cielo.FogData.From = Cielo.FogData.From;
        // Fog is only switched on when filters are applied to the main camera, so a saved
        // "enabled" can still leave fog off.
        EnviromentPTW_Controller.Cielo.FogData.enabled = Cielo.FogData.enabled && helperPTW.AplicarFiltrosaCamaraPrincipal;
        EnviromentPTW_Controller.Cielo.FogData.noiseStrength = Cielo.FogData.noiseStrength;
        EnviromentPTW_Controller.Cielo.FogData.noiseScale = Cielo.FogData.noiseScale;
        EnviromentPTW_Controller.Cielo._StarsDensity = Cielo._StarsDensity;
        EnviromentPTW_Controller.Viento.VelocidadViento = Cielo.Viento.VelocidadViento;
        EnviromentPTW_Controller.Viento.Rotacion = Cielo.Viento.Rotacion;
        // The sea is optional. When it exists, it rereads the wind that was just set.
        if (EnviromentPTW_Controller.Mar != null)
        {
            EnviromentPTW_Controller.Mar.AguaVolumetricaPropiedades.UpdateViento();
        }
        
        EnviromentPTW_Controller.Cielo.SunMoon.FaseLunar = Cielo.FaseLunar;

        EnviromentPTW_Controller.Cielo.SunMoon.MoonSizeFromCielo(Cielo.MoonSize); 
        EnviromentPTW_Controller.Cielo.SunMoon.MoonColor = Cielo.MoonColor;
        EnviromentPTW_Controller.Cielo.AuraCameraData.ApplyVolumetricligth = Cielo.AuraCameraData.ApplyVolumetricligth;
        EnviromentPTW_Controller.Cielo.AuraCameraData.density = Cielo.AuraCameraData.density;
        EnviromentPTW_Controller.Cielo.AuraCameraData.Scattering = Cielo.AuraCameraData.Scattering;
        EnviromentPTW_Controller.Cielo.AuraCameraData.AmbientLigth = Cielo.AuraCameraData.AmbientLigth;
        EnviromentPTW_Controller.Cielo.AuraCameraData.EffectIntensity = Cielo.AuraCameraData.EffectIntensity;
        EnviromentPTW_Controller.Cielo.AuraCameraData.UseGlobalLigth = Cielo.AuraCameraData.UseGlobalLigth;
        EnviromentPTW_Controller.Cielo.AuraCameraData.GlobalLigthColor = Cielo.AuraCameraData.GlobalLigthColor;
        EnviromentPTW_Controller.Cielo.AuraCameraData.GlobalLigthStrength = Cielo.AuraCameraData.GlobalLigthStrength;
        EnviromentPTW_Controller.Cielo.AuraCameraData.Aura_Quality = Cielo.AuraCameraData.Aura_Quality;

        // Pushes the values assigned above to the sky before the lens flare settings are applied.
        EnviromentPTW_Controller.Cielo.Update();
		
        LensFlareProPTW lensFlareProPTW = EnviromentPTW_Controller.Cielo.SunMoon.LensFlareProPTW;
        lensFlareProPTW.enabled = Cielo.LensFlareProPTW.enabled;
        lensFlareProPTW.MultiplicadorScale = Cielo.LensFlareProPTW.MultiplicadorScale;
        lensFlareProPTW.Tipo = Cielo.LensFlareProPTW.Tipo;
        lensFlareProPTW.GlobalMaxDistance = Cielo.LensFlareProPTW.GlobalMaxDistance;
        // The flare fields above only take effect after this call.
        EnviromentPTW_Controller.Cielo.SunMoon.UpdateProFlare();

    }
    /// <summary>
    /// Reads the horizon state into subkey. ToHorizon writes the same four values back and then
    /// refreshes.
    /// </summary>
    public void FromHorizon( CHorizonte subkey  )
    {
        subkey.enabled = EnviromentPTW_Controller.Horizon.Activo;
        subkey.CameraFarView = EnviromentPTW_Controller.CamarasFarView ;
        subkey.Displacement = EnviromentPTW_Controller.Horizon.GetDisplacement();
        subkey.Offset = EnviromentPTW_Controller.Horizon.GetOffsetDisplacement();
    }
    public void ToHorizon(CHorizonte subkey)
    {
        EnviromentPTW_Controller.Horizon.Activo = subkey.enabled;
        EnviromentPTW_Controller.CamarasFarView = subkey.CameraFarView;
        EnviromentPTW_Controller.Horizon.SetDisplacement(subkey.Displacement);
        // Only the x and y of the stored offset are used.
        EnviromentPTW_Controller.Horizon.SetOffsetDisplacement(new Vector2(subkey.Offset.x, subkey.Offset.y));
        EnviromentPTW_Controller.Horizon.Refresh();
    }
    public void FromDateyGPS( CDateyGPS dateyGPS )
    {
        dateyGPS.Date = EnviromentPTW_Controller.Cielo.SunMoon.Date ;
        dateyGPS.latitud = EnviromentPTW_Controller.Cielo.SunMoon.latitud ;
        dateyGPS.TimeZone = EnviromentPTW_Controller.Cielo.SunMoon.TimeZone ;
        dateyGPS.isCustomTimezone = EnviromentPTW_Controller.Cielo.SunMoon.isCustomTimezone;
    }
    public void ToDateyGPS(CDateyGPS subkey)
    {
        // The date, latitude, longitude, time zone and custom-time-zone flag are applied together
        // in one call.
        EnviromentPTW_Controller.Cielo.SetDate(subkey.Date,subkey.latitud,subkey.longitud,subkey.TimeZone,subkey.isCustomTimezone);
    }
    public void FromTormenta( CTormentas  subkey )
    {   
        subkey.TipoTormenta =  EnviromentPTW_Controller.LluviaController.EventoAtmosferico ;
    }
    public void ToTormenta(CTormentas subkey)
    {
        EnviromentPTW_Controller.LluviaController.SetClima(subkey.TipoTormenta);
    }
    public void FromVoxelLand( CSceneIlumination  subkey )
    {
        subkey.AmbienOclussionVoxelland = EnviromentPTW_Controller.Voxeland.landTypes.ambientOcclusion ;
        subkey.AmbientSkyColorIntensity_InDoor =  EnviromentPTW_Controller.Cielo.AmbientSkyColorIntensity_InDoor ;
    }
    /// <summary>
    /// The material is reapplied so the new ambient occlusion shows, and the sky intensity is
    /// recomputed after both indoor and outdoor values are set.
    /// </summary>
    public void ToVoxelland( CSceneIlumination subkey)
    {
        EnviromentPTW_Controller.Voxeland.landTypes.ambientOcclusion = subkey.AmbienOclussionVoxelland;
        EnviromentPTW_Controller.Voxeland.landTypes.ApplyToMaterial(EnviromentPTW_Controller.Voxeland.material, false);

        EnviromentPTW_Controller.Cielo.AmbientSkyColorIntensity_InDoor = subkey.AmbientSkyColorIntensity_InDoor;
        EnviromentPTW_Controller.Cielo.AmbientSkyColorIntensity_OutDoor = subkey.AmbientSkyColorIntensity_OutDoor ;
        EnviromentPTW_Controller.Cielo.Update_ambientSkyColorIntensity();

    }
    /// <summary>
    /// This controller writes nothing to the XML itself. The subkeys it fills carry the saved
    /// environment data.
    /// </summary>
    public override StringBuilder ToXML_Especifico()
    {
        return new StringBuilder("");
    }
    public override void FromXML_Especifico(StringBuilder xml)
    {

    }
}
