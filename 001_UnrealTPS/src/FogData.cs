/*
 * Holds the settings for a volumetric fog effect. It copies them into a VolumetricFog component,
 * clones them, saves and loads them as XML by node name, and blends two sets of settings. The From
 * and To setters keep height and baselineHeight in step with the vertical range, but direct writes
 * to those two fields replace the derived values. Wind speed and direction for the fog come from
 * the shared EnviromentPTW state when the settings are applied, not from this object.
 */
using System;
using Aura2API;
using UnityEngine;
using VolumetricFogAndMist;

public class FogData {
    /// <summary>
    /// Every assignment recomputes height and baselineHeight from the current range.
    /// </summary>
    public float From {
        get => _from;
        set {
            _from = value;
            CalcularAlturas();
        }
    }

    public float To {
        get => _to;
        set {
            _to = value;
            CalcularAlturas();
        }
    }

    [SerializeField]
    [Range(0, 1.25f)]
    public float Density = 0.5f;

    [SerializeField]
    [Range(0, 1000f)]
    public float distance = 2f;

    [SerializeField]
    [Range(0.0001f, 500f)]
    public float height = 4f;

    [SerializeField]
    public float baselineHeight;

    public Color lightColor = Color.white;
    public bool    enabled;
    public float   noiseScale    = 7.36f;
    public float   noiseStrength = 0.5f;
    public float   windspeed     = 0.1f;
    public float   windTurbulence= 0.1f;
    public LIGHTING_MODEL lightingModel;
    /// <summary>
    /// Defaults give a range from -2 to 2, which matches the default height of 4.
    /// </summary>
    float _from = -2;
    float _to = 2;

    /// <summary>
    /// Height is the range size whatever the order of the ends, and the baseline lies half a height
    /// below To. From -2 and To 2 give a height of 4 and a baseline of 0.
    /// </summary>
    public void CalcularAlturas() {
        height = Math.Abs(_to - _from);
        baselineHeight = _to - height * 0.5f;
    }

    public void ToVolumetricFog(VolumetricFog VolumetricFog) {
        VolumetricFog.density = Density;
        VolumetricFog.distance = distance;
        VolumetricFog.height = height;
        VolumetricFog.baselineHeight = baselineHeight;
        VolumetricFog.lightColor = lightColor;
        // The light colour's alpha sets the intensity, scaled by 3, so an alpha of 0.5 gives 1.5.
        VolumetricFog.lightIntensity = lightColor.a * 3;
        VolumetricFog.enabled = enabled;
        VolumetricFog.noiseScale = noiseScale;
        VolumetricFog.noiseStrength = noiseStrength;
        // Speed is the current wind speed as a fraction of the maximum, so 5 against a maximum of
        // 20 gives 0.25.
        VolumetricFog.speed = EnviromentPTW.Viento.VelocidadViento / EnviromentPTW.VelocidadMaximaViento;
        VolumetricFog.windDirection = (EnviromentPTW.Viento.DireccionViento);
        VolumetricFog.turbulenceStrength = windTurbulence;
        VolumetricFog.lightingModel = lightingModel;
    }

    public FogData Clone() {
        // Initialisers run in written order. From and To first recompute height and baseline, then
        // the explicit height and baselineHeight replace them with this object's values.
        return new FogData {
            From= From,
            To =To,
            Density        = Density,
            distance       = distance,
            height         = height,
            baselineHeight = baselineHeight,
            lightColor     = lightColor,
            enabled        = enabled,
            noiseScale     = noiseScale,
            noiseStrength  = noiseStrength,
            windspeed      = windspeed,
            windTurbulence = windTurbulence,
            lightingModel  = lightingModel
        };
    }
    
    public System.Text.StringBuilder ToXML() {
        var XMLPTW = new PTW_XML();
        XMLPTW.CrearNodo("From",From,true);
        XMLPTW.CrearNodo("To",To,true);
        XMLPTW.CrearNodo("Density",Density,true);
        XMLPTW.CrearNodo("distance",distance,true);
        XMLPTW.CrearNodo("height",height,true);
        XMLPTW.CrearNodo("baselineHeight",baselineHeight,true);
        XMLPTW.CrearNodo("lightColor",lightColor,true);
        XMLPTW.CrearNodo("enabled",enabled,true);
        XMLPTW.CrearNodo("noiseScale",noiseScale,true);
        XMLPTW.CrearNodo("noiseStrength",noiseStrength,true);
        XMLPTW.CrearNodo("windspeed",windspeed,true);
        XMLPTW.CrearNodo("windTurbulence",windTurbulence,true);
        XMLPTW.CrearNodo("lightingModel",(int)lightingModel,true);
        return XMLPTW.CrearNodoFinal("FogData",XMLPTW.XML);
    }
    public void FromXML(string xml) {
        var XMLPTW = new PTW_XML(xml);
        // As in Clone, the loaded From and To derive height and baseline, which the stored height
        // and baselineHeight nodes then overwrite.
        From= XMLPTW.Nodo("From","","0").ToFloat();
        To= XMLPTW.Nodo("To","","0").ToFloat();
        Density= XMLPTW.Nodo("Density","","0").ToFloat();
        distance= XMLPTW.Nodo("distance","","0").ToFloat();
        height= XMLPTW.Nodo("height","","0").ToFloat();
        baselineHeight= XMLPTW.Nodo("baselineHeight","","0").ToFloat();
        lightColor= XMLPTW.Nodo("lightColor","","0").ToColor();
        enabled= XMLPTW.Nodo("enabled","","0").ToBool();
        noiseScale= XMLPTW.Nodo("noiseScale","","0").ToFloat();
        noiseStrength= XMLPTW.Nodo("noiseStrength","","0").ToFloat();
        windspeed= XMLPTW.Nodo("windspeed","","0").ToFloat();
        windTurbulence= XMLPTW.Nodo("windTurbulence","","0").ToFloat();
        // The lighting model is stored as its integer value and cast back here.
        lightingModel= (LIGHTING_MODEL)XMLPTW.Nodo("lightingModel","","0").ToINT();
    }

    /// <summary>
    /// Blends each numeric field and the light colour toward the target with the given ease.
    /// enabled and lightingModel are kept from this object. From and To are not set, so the result
    /// keeps the default range while height and baselineHeight are interpolated.
    /// </summary>
    public FogData Interpolar(FogData to, float porcentajeSegmento, EaseType tweenType) {
        return new FogData() {
            Density = Density.Lerp(to.Density, porcentajeSegmento, tweenType),
            distance = distance.Lerp(to.distance, porcentajeSegmento, tweenType),
            height = height.Lerp(to.height, porcentajeSegmento, tweenType),
            baselineHeight = baselineHeight.Lerp(to.baselineHeight, porcentajeSegmento, tweenType),
            lightColor = lightColor.Lerp(to.lightColor, porcentajeSegmento, tweenType),
            enabled = enabled,
            noiseScale = noiseScale.Lerp(to.noiseScale, porcentajeSegmento, tweenType),
            noiseStrength = noiseStrength.Lerp(to.noiseStrength, porcentajeSegmento, tweenType),
            windspeed = windspeed.Lerp(to.windspeed, porcentajeSegmento, tweenType),
            windTurbulence = windTurbulence.Lerp(to.windTurbulence, porcentajeSegmento, tweenType),
            lightingModel = lightingModel
        };
}
}
