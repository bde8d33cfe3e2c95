/*
 * Moves scene-wide environment state held on EnviromentPTW (sky, fog, wind, sun and moon, horizon,
 * date and location, storms, ambient light) into and out of data objects such as CCielo,
 * CHorizonte, CDateyGPS, CTormentas and CSceneIlumination. Each From method takes a snapshot of
 * the live scene into a data object. Each To method writes the data back and then calls the update
 * or refresh method that makes the change visible, so those calls must stay after the assignments
 * they depend on. The XML overrides return empty output and read nothing, so this controller adds
 * no XML of its own.
 */
using static EnviromentPTW;
using System.Text;
using UnityEngine;


public class EnviromentAssetController:ControllerAssets
{
    public float hora {
        get {
            return EnviromentPTW.Cielo.Hora;
        }
        set {
            // The hour is scaled by about 1/24 before it goes to the colour panel cursor, so 12
            // gives about 0.5002 and 24 gives about 1.0004.
            float A = value * 0.041684035f;
            helperPTW.PanelColorAmbienteController.SetCursorValue(A);
            // The cursor is set before the sky hour is changed, and the getter reads the hour back
            // from the sky.
            EnviromentPTW.Cielo.SetHora(value);
        }
    }

    public string  HoraString {
        get {
            return EnviromentPTW.HoraString;
        }
    }

    public void FromCielo( CCielo Cielo )
    {
        Cielo.MoonAutomaticFase  = EnviromentPTW.Cielo.SunMoon.MoonAutomaticFase ;
        // Cloud data and, at the end, sun and moon aura data are assigned whole, while fog, aura
        // camera and lens flare data are copied field by field.
        Cielo.CloudsData = EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW;
        Cielo.SunSize = EnviromentPTW.Cielo.SunSize;
        Cielo._SkySaturation =  EnviromentPTW.Cielo._SkySaturation;
        Cielo.AtmosphereThickness = EnviromentPTW.Cielo.AtmosphereThickness;
        Cielo.Exposure = EnviromentPTW.Cielo.Exposure;
        Cielo.CloudsColor = EnviromentPTW.Cielo.ColorNubes;
        Cielo.TintColor = EnviromentPTW.Cielo.SkyTint;
        Cielo.NaturalSkyColor = EnviromentPTW.Cielo.NaturalSkyColor;
        Cielo.GroundColor = EnviromentPTW.Cielo.GroundColor;
        Cielo.FogData.lightColor = EnviromentPTW.Cielo.FogData.lightColor;
        Cielo.FogData.Density = EnviromentPTW.Cielo.FogData.Density;
        Cielo.FogData.distance = EnviromentPTW.Cielo.FogData.distance;
        Cielo.FogData.To = EnviromentPTW.Cielo.FogData.To;
        Cielo.FogData.From = EnviromentPTW.Cielo.FogData.From;
        Cielo.FogData.enabled = EnviromentPTW.Cielo.FogData.enabled ;
        Cielo.FogData.noiseStrength = EnviromentPTW.Cielo.FogData.noiseStrength;
        Cielo.FogData.noiseScale = EnviromentPTW.Cielo.FogData.noiseScale;
        Cielo._StarsDensity = EnviromentPTW.Cielo._StarsDensity;
        Cielo.Viento.VelocidadViento = EnviromentPTW.Viento.VelocidadViento;
        Cielo.Viento.Rotacion = EnviromentPTW.Viento.Rotacion;
        Cielo.FaseLunar = EnviromentPTW.Cielo.SunMoon.FaseLunar;
        Cielo.MoonSize = EnviromentPTW.Cielo.SunMoon.MoonSize;
        Cielo.MoonColor = EnviromentPTW.Cielo.SunMoon.MoonColor;
        Cielo.AuraCameraData.ApplyVolumetricligth = EnviromentPTW.Cielo.AuraCameraData.ApplyVolumetricligth;
        Cielo.AuraCameraData.density = EnviromentPTW.Cielo.AuraCameraData.density;
        Cielo.AuraCameraData.Scattering = EnviromentPTW.Cielo.AuraCameraData.Scattering;
        Cielo.AuraCameraData.AmbientLigth = EnviromentPTW.Cielo.AuraCameraData.AmbientLigth;
        Cielo.AuraCameraData.EffectIntensity = EnviromentPTW.Cielo.AuraCameraData.EffectIntensity;
        Cielo.AuraCameraData.GlobalLigthStrength = EnviromentPTW.Cielo.AuraCameraData.GlobalLigthStrength;
        Cielo.AuraCameraData.UseGlobalLigth = EnviromentPTW.Cielo.AuraCameraData.UseGlobalLigth;
        Cielo.AuraCameraData.GlobalLigthColor = EnviromentPTW.Cielo.AuraCameraData.GlobalLigthColor;
        Cielo.AuraCameraData.Aura_Quality = EnviromentPTW.Cielo.AuraCameraData.Aura_Quality;

		// Only four lens flare fields are captured, and ToCielo restores those same four.
		LensFlareProPTW lensFlareProPTW = EnviromentPTW.Cielo.SunMoon.LensFlareProPTW;
		Cielo.LensFlareProPTW.enabled = lensFlareProPTW.enabled;
		Cielo.LensFlareProPTW.MultiplicadorScale = lensFlareProPTW.MultiplicadorScale;
		Cielo.LensFlareProPTW.Tipo = lensFlareProPTW.Tipo;
		Cielo.LensFlareProPTW.GlobalMaxDistance = lensFlareProPTW.GlobalMaxDistance;

        Cielo.AuraSundata =   EnviromentPTW.Cielo.SunMoon.SunAuraPTW;
        Cielo.AuraMoonData =  EnviromentPTW.Cielo.SunMoon.MoonAuraPTW;
	}
    internal void ToCielo( CCielo Cielo )
    {
        EnviromentPTW.Cielo.SunMoon.SunAuraPTW  =   Cielo.AuraSundata;
        EnviromentPTW.Cielo.SunMoon.MoonAuraPTW =   Cielo.AuraMoonData;
        EnviromentPTW.Cielo.SunMoon.MoonAutomaticFase  = Cielo.MoonAutomaticFase;
        // Cloud data goes to the clouds controller rather than to the sky object, and FromData is
        // then called so the controller applies it.
        EnviromentPTW.EnviromentPTW_Controller.CieloMassivecloudsController.CieloMassiveCloudsData = Cielo.CloudsData;
        EnviromentPTW.EnviromentPTW_Controller.CieloMassivecloudsController.FromData(Cielo.MoonSize);
        EnviromentPTW.Cielo.SunSize = Cielo.SunSize;
        EnviromentPTW.Cielo._SkySaturation = Cielo._SkySaturation;
        EnviromentPTW.Cielo.AtmosphereThickness = Cielo.AtmosphereThickness;
        EnviromentPTW.Cielo.Exposure = Cielo.Exposure;
        EnviromentPTW.Cielo.ColorNubes = Cielo.CloudsColor;
        EnviromentPTW.Cielo.SkyTint = Cielo.TintColor;
        EnviromentPTW.Cielo.NaturalSkyColor = Cielo.NaturalSkyColor;
        EnviromentPTW.Cielo.GroundColor = Cielo.GroundColor;
        EnviromentPTW.Cielo.FogData.lightColor = Cielo.FogData.lightColor;
        EnviromentPTW.Cielo.FogData.Density = Cielo.FogData.Density;
        EnviromentPTW.Cielo.FogData.distance = Cielo.FogData.distance;
        EnviromentPTW.Cielo.FogData.To = Cielo.FogData.To;
        EnviromentPTW.Cielo.FogData.From = Cielo.FogData.From;
        // Fog is switched on only when the saved flag and helperPTW.AplicarFiltrosaCamaraPrincipal
        // are both true. If the helper flag is false, a later FromCielo reads false even though
        // true was saved.
        EnviromentPTW.Cielo.FogData.enabled = Cielo.FogData.enabled && helperPTW.AplicarFiltrosaCamaraPrincipal;
        EnviromentPTW.Cielo.FogData.noiseStrength = Cielo.FogData.noiseStrength;
        EnviromentPTW.Cielo.FogData.noiseScale = Cielo.FogData.noiseScale;
        EnviromentPTW.Cielo._StarsDensity = Cielo._StarsDensity;
        EnviromentPTW.Viento.VelocidadViento = Cielo.Viento.VelocidadViento;
        EnviromentPTW.Viento.Rotacion = Cielo.Viento.Rotacion;
        // The sea is optional. When it exists, its water properties are told about the new wind
        // speed and rotation just written.
        if (EnviromentPTW.Mar != null)
        {
            EnviromentPTW.Mar.AguaVolumetricaPropiedades.UpdateViento();
        }
        
        EnviromentPTW.Cielo.SunMoon.FaseLunar = Cielo.FaseLunar;

        // Moon size is set through MoonSizeFromCielo, not by a direct assignment as in FromCielo.
        EnviromentPTW.Cielo.SunMoon.MoonSizeFromCielo(Cielo.MoonSize); 
        EnviromentPTW.Cielo.SunMoon.MoonColor = Cielo.MoonColor;
        EnviromentPTW.Cielo.AuraCameraData.ApplyVolumetricligth = Cielo.AuraCameraData.ApplyVolumetricligth;
        EnviromentPTW.Cielo.AuraCameraData.density = Cielo.AuraCameraData.density;
        EnviromentPTW.Cielo.AuraCameraData.Scattering = Cielo.AuraCameraData.Scattering;
        EnviromentPTW.Cielo.AuraCameraData.AmbientLigth = Cielo.AuraCameraData.AmbientLigth;
        EnviromentPTW.Cielo.AuraCameraData.EffectIntensity = Cielo.AuraCameraData.EffectIntensity;
        EnviromentPTW.Cielo.AuraCameraData.UseGlobalLigth = Cielo.AuraCameraData.UseGlobalLigth;
        EnviromentPTW.Cielo.AuraCameraData.GlobalLigthColor = Cielo.AuraCameraData.GlobalLigthColor;
        EnviromentPTW.Cielo.AuraCameraData.GlobalLigthStrength = Cielo.AuraCameraData.GlobalLigthStrength;
        EnviromentPTW.Cielo.AuraCameraData.Aura_Quality = Cielo.AuraCameraData.Aura_Quality;

        // The sky update runs after every sky, fog, wind, moon and aura field is written. The lens
        // flare fields below get their own UpdateProFlare call.
        EnviromentPTW.Cielo.Update();
		
        LensFlareProPTW lensFlareProPTW = EnviromentPTW.Cielo.SunMoon.LensFlareProPTW;
        lensFlareProPTW.enabled = Cielo.LensFlareProPTW.enabled;
        lensFlareProPTW.MultiplicadorScale = Cielo.LensFlareProPTW.MultiplicadorScale;
        lensFlareProPTW.Tipo = Cielo.LensFlareProPTW.Tipo;
        lensFlareProPTW.GlobalMaxDistance = Cielo.LensFlareProPTW.GlobalMaxDistance;
        EnviromentPTW.Cielo.SunMoon.UpdateProFlare();

    }
    public void FromHorizon( CHorizonte subkey  )
    {
        subkey.enabled = EnviromentPTW.Horizon.Activo;
        subkey.CameraFarView = EnviromentPTW.CamarasFarView ;
        // Displacement and offset are read through getter methods and written back through setters
        // in ToHorizon.
        subkey.Displacement = EnviromentPTW.Horizon.GetDisplacement();
        subkey.Offset = EnviromentPTW.Horizon.GetOffsetDisplacement();
    }
    public void ToHorizon(CHorizonte subkey)
    {
        EnviromentPTW.Horizon.Activo = subkey.enabled;
        EnviromentPTW.CamarasFarView = subkey.CameraFarView;
        EnviromentPTW.Horizon.SetDisplacement(subkey.Displacement);
        // The offset is rebuilt as a Vector2 from its x and y components.
        EnviromentPTW.Horizon.SetOffsetDisplacement(new Vector2(subkey.Offset.x, subkey.Offset.y));
        // The refresh runs last so the horizon redraws once with activation, far view,
        // displacement and offset all applied.
        EnviromentPTW.Horizon.Refresh();
    }
    public void FromDateyGPS( CDateyGPS dateyGPS )
    {
        dateyGPS.Date = EnviromentPTW.Cielo.SunMoon.Date ;
        dateyGPS.latitud = EnviromentPTW.Cielo.SunMoon.latitud ;
        dateyGPS.longitud = EnviromentPTW.Cielo.SunMoon.longitud ;
        dateyGPS.TimeZone = EnviromentPTW.Cielo.SunMoon.TimeZone ;
        dateyGPS.isCustomTimezone = EnviromentPTW.Cielo.SunMoon.isCustomTimezone;
    }
    public void ToDateyGPS(CDateyGPS subkey)
    {
        // Date, latitude, longitude, time zone and custom time zone flag are passed together in
        // one SetDate call, so the sun and moon position is set from a full set of values.
        EnviromentPTW.Cielo.SetDate(subkey.Date,subkey.latitud,subkey.longitud,subkey.TimeZone,subkey.isCustomTimezone);
    }
    public void FromTormenta( CTormentas  subkey )
    {   
        subkey.TipoTormenta =  EnviromentPTW.LluviaController.EventoAtmosferico ;
    }
    public void ToTormenta(CTormentas subkey)
    {
        // The storm type is applied through SetClima. FromTormenta reads it back from
        // EventoAtmosferico.
        EnviromentPTW.LluviaController.SetClima(subkey.TipoTormenta);
    }
    public void FromVoxelLand( CSceneIlumination  subkey )
    {
        subkey.AmbienOclussionVoxelland = EnviromentPTW.Voxeland.landTypes.ambientOcclusion ;
        subkey.AmbientSkyColorIntensity_InDoor =  EnviromentPTW.Cielo.AmbientSkyColorIntensity_InDoor ;
        subkey.AmbientSkyColorIntensity_OutDoor =  EnviromentPTW.Cielo.AmbientSkyColorIntensity_OutDoor ;
    }
    public void ToVoxelland( CSceneIlumination subkey)
    {
        EnviromentPTW.Voxeland.landTypes.ambientOcclusion = subkey.AmbienOclussionVoxelland;
        // Changing ambientOcclusion alone does not reach the material, so the land types are
        // re-applied to the Voxeland material straight after.
        EnviromentPTW.Voxeland.landTypes.ApplyToMaterial(EnviromentPTW.Voxeland.material, false);

        EnviromentPTW.Cielo.AmbientSkyColorIntensity_InDoor = subkey.AmbientSkyColorIntensity_InDoor;
        EnviromentPTW.Cielo.AmbientSkyColorIntensity_OutDoor = subkey.AmbientSkyColorIntensity_OutDoor ;
        // The indoor and outdoor intensities are both set before this single update call applies
        // them.
        EnviromentPTW.Cielo.Update_ambientSkyColorIntensity();

    }
    public override StringBuilder ToXML_Especifico()
    {
        // An empty builder is returned, and FromXML_Especifico below ignores its input.
        return new StringBuilder("");
    }
    public override void FromXML_Especifico(StringBuilder xml)
    {

    }
}
