/*
 * Keeps one set of cloud settings in CieloMassiveCloudsDataPTW next to the
 * MassiveCloudsPhysicsCloud held by the camera effect on the same GameObject, and copies values
 * between them in both directions. Start looks up the camera effect and the clouds once. Refresh,
 * FromXML and FromData push the data into the clouds, and ToData reads the clouds' current values
 * back. The data class also writes itself to short-tagged XML and reads it back, blends two
 * settings with an easing type, and clones itself through that XML.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Mewlist.MassiveClouds;
using UIWidgets;

public class CieloMassiveCloudsController : MonoBehaviour
{

    public Mewlist.MassiveClouds.MassiveCloudsPhysicsCloud MassiveClouds;
    public Mewlist.MassiveClouds.MassiveCloudsCameraEffect MassiveCloudsCameraEffect;

    public CieloMassiveCloudsDataPTW CieloMassiveCloudsData =new CieloMassiveCloudsDataPTW();
    /// <summary>
    /// Guards AwakeInt so that the component lookup and the cast run only once.
    /// </summary>
    public bool inicializado;

    private void AwakeInt()
    {
        if (inicializado)
            return;

        inicializado = true;
        MassiveCloudsCameraEffect = GetComponent<Mewlist.MassiveClouds.MassiveCloudsCameraEffect>();
        // The cast needs the camera effect's MassiveClouds to be a MassiveCloudsPhysicsCloud; any
        // other type throws InvalidCastException here, and Start does not catch it.
        MassiveClouds = (Mewlist.MassiveClouds.MassiveCloudsPhysicsCloud)MassiveCloudsCameraEffect.MassiveClouds;
    }

    // Start is called before the first frame update
    public void Start()
    {
        AwakeInt();
    }

    /// <summary>
    /// Applies the data as it stands to the clouds. MoonSizeSlider only feeds the moon intensity.
    /// </summary>
    internal void Refresh(float MoonSizeSlider)
    {
        CieloMassiveCloudsData.ToMassiceClouds(MassiveClouds,MoonSizeSlider);
    }

    /// <summary>
    /// Does nothing when either side is null. Otherwise it overwrites the data with the values the
    /// clouds are using now.
    /// </summary>
    internal void ToData()
    {
        if((MassiveClouds != null) && (CieloMassiveCloudsData!= null))
            CieloMassiveCloudsData.FromMassiveCloudsPhysicsCloud(MassiveClouds);
    }

    public StringBuilder ToXML()
    {
        return (CieloMassiveCloudsData.ToXML());
    }
        
    /// <summary>
    /// Applies the loaded values right away, so the clouds match the XML as soon as this returns.
    /// </summary>
    public void FromXML(string xml,float MoonSizeSlider)
    {
        CieloMassiveCloudsData.FromXML(xml);
        CieloMassiveCloudsData.ToMassiceClouds(MassiveClouds,MoonSizeSlider);
    }

    public void FromData(float MoonSizeSlider)
    {
        CieloMassiveCloudsData.ToMassiceClouds(MassiveClouds, MoonSizeSlider);
    }
}

/// <summary>
/// Plain settings object that is copied into and out of a MassiveCloudsPhysicsCloud. The Range
/// attributes only limit the inspector sliders and are not enforced in code.
/// </summary>
public class CieloMassiveCloudsDataPTW {

    /// <summary>
    /// Scroll velocity of the physics pass. ToMassiceClouds gives the layered pass five times this
    /// value.
    /// </summary>
    public Vector3 Velocidad = Vector3.zero;

    [Range(-1f, 1f)]
    public float densityAdjustment;

    [Range(-0.99f, 1f)]
    public float CottonClouds= 0.8f;


    [Range(-1f, 1f)]
    public float Phase;//Free floats one to minus one.unit_scale

    [Range(0f, 0.85f)]
    public float Transparency = 0.8f;
    
    public float FromHeight = 950f;

    public float ToHeight = 1000f;
    
    [Range(-0.05f, 0.45f)]
    public float S_densityAdjustment = -0.05f;//unit_scale

    [Range(0f, 1f)]
    public float atmosphere;//Free floats one to zero

    [Range(0f, 1f)]
    public float CloudsShadows;//Free floats one to zero

    [Range(0f, 1f)]
    public float SunShaft = 0.5f;//Free floats one to zero

    [Range(0f, 1f)]
    public float GodRay = 1f;//Free floats one to zero

    public Color ColorMoon=Color.white;

    public float MoonIntensitySlider = .36f;

    /// <summary>
    /// The result is MoonIntensitySlider × MoonSizeSlider × 0.1. For example, slider 0.36 and size
    /// 5 give 5×10 = 50, then 50×0.01 = 0.5, then 0.5×0.36 = 0.18.
    /// </summary>
    public float MoonIntensity(float MoonSizeSlider)
    {
        return MoonIntensitySlider*( (MoonSizeSlider * 10.0f) * 0.01f);
    }

    /// <summary>
    /// Writes every field under a short tag. The tags have to match the ones FromXML reads, or the
    /// value is lost on load and in Clone.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        XML.CrearNodo("da", densityAdjustment);
        XML.CrearNodo("v", Velocidad);
        XML.CrearNodo("f", Phase);
        XML.CrearNodo("sd", S_densityAdjustment);
        XML.CrearNodo("cc", CottonClouds);
        XML.CrearNodo("a", atmosphere);
        XML.CrearNodo("cs", CloudsShadows);
        XML.CrearNodo("ss", SunShaft);
        XML.CrearNodo("gr", GodRay);
        XML.CrearNodo("fh", FromHeight);
        XML.CrearNodo("th", ToHeight);
        XML.CrearNodo("cm", ColorMoon);
        XML.CrearNodo("mi", MoonIntensitySlider);
        XML.CrearNodo("T", Transparency);
        
        return XML.CrearNodoFinal("MClouds", XML.XML);
    }

    

    /// <summary>
    /// Reads the same tags as ToXML. The values passed to ToFloat are 700 for FromHeight, 750 for
    /// ToHeight and the current Transparency for Transparency.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        densityAdjustment = XML.Nodo("da").ToFloat();
        Velocidad = XML.Nodo("v").toVector3();
        Phase = XML.Nodo("f").ToFloat();
        S_densityAdjustment = XML.Nodo("sd").ToFloat();
        CottonClouds = XML.Nodo("cc").ToFloat();
        atmosphere = XML.Nodo("a").ToFloat();
        CloudsShadows = XML.Nodo("cs").ToFloat();
        SunShaft = XML.Nodo("ss").ToFloat();
        GodRay = XML.Nodo("gr").ToFloat();
        FromHeight = XML.Nodo("fh").ToFloat(700);
        ToHeight = XML.Nodo("th").ToFloat(750);
        ColorMoon = XML.Nodo("cm").toColor();
        MoonIntensitySlider = XML.Nodo("mi").ToFloat();
        Transparency = XML.Nodo("T").ToFloat((Transparency));
    }

    /// <summary>
    /// Despite the class-like name, this is an ordinary method. It copies the given controller's
    /// MassiveClouds into this data.
    /// </summary>
    public void CieloMassiveCloudsController(CieloMassiveCloudsController CieloMassiveCloudsController)
    {
       
        FromMassiveCloudsPhysicsCloud(CieloMassiveCloudsController.MassiveClouds);
    }

    /// <summary>
    /// Any exception is swallowed. Fields assigned before the failing read keep their new values
    /// and the rest keep their old ones. MoonIntensitySlider is never read here, so it keeps its
    /// last value.
    /// </summary>
    public void FromMassiveCloudsPhysicsCloud(MassiveCloudsPhysicsCloud clouds)
    {
        try
        {
            densityAdjustment = clouds.physicsCloudPass.DensityAdjustment;
            Velocidad = clouds.physicsCloudPass.Animation.ScrollVelocity;
            Phase = clouds.physicsCloudPass.Animation.Phase;

            S_densityAdjustment = clouds.layeredCloudPass.DensityAdjustment;
            CottonClouds = clouds.cloudIntensityAdjustment;

            atmosphere = clouds.atmospherePass.atmosphere.atmosphere;
            CloudsShadows = clouds.atmospherePass.atmosphere.shadow;
            SunShaft= clouds.atmospherePass.atmosphere.sunShaft;
            GodRay = clouds.atmospherePass.atmosphere.godRay;

            ColorMoon = clouds.Moon.Color;

            FromHeight = clouds.physicsCloudPass.Profile.HorizontalShape.FromHeight;
            ToHeight = clouds.physicsCloudPass.Profile.HorizontalShape.ToHeight;

            // Transparency is read from the pass parameter only, while ToMassiceClouds writes both
            // the parameter and the profile lighting.
            Transparency = clouds.physicsCloudPass.parameter.Transparency;
        }
        catch (System.Exception) { }
    }

    /// <summary>
    /// As with the read direction, an exception stops the copy partway: earlier assignments stay
    /// applied and later ones are skipped.
    /// </summary>
    public void ToMassiceClouds(MassiveCloudsPhysicsCloud clouds,float MoonSizeSlider)
    {
        try
        {
            clouds.physicsCloudPass.DensityAdjustment = densityAdjustment;
            clouds.physicsCloudPass.Animation.ScrollVelocity = Velocidad;
            clouds.physicsCloudPass.Animation.Phase = Phase;
            clouds.physicsCloudPass.parameter.Transparency = Transparency;
            clouds.physicsCloudPass.Profile.Lighting.Transparency = Transparency;
            
            clouds.layeredCloudPass.DensityAdjustment = S_densityAdjustment;
            // The layered pass scrolls five times faster. For example, (1,0,0) becomes (5,0,0).
            clouds.layeredCloudPass.Animation.ScrollVelocity = Velocidad*5f;
            
            clouds.cloudIntensityAdjustment = CottonClouds;

            clouds.atmospherePass.atmosphere.atmosphere= atmosphere;
            clouds.atmospherePass.atmosphere.shadow = CloudsShadows;

            clouds.physicsCloudPass.Profile.HorizontalShape.FromHeight = FromHeight;
            clouds.physicsCloudPass.Profile.HorizontalShape.ToHeight = ToHeight;

            clouds.Moon.Color = ColorMoon;
            clouds.Moon.Intensity = MoonIntensity(MoonSizeSlider); ;
        }
        catch (System.Exception) { }
    }

    /// <summary>
    /// Returns a new instance and changes neither this object nor To. Each field is eased
    /// separately with the same position and tweenType.
    /// </summary>
    public CieloMassiveCloudsDataPTW Interpolar(CieloMassiveCloudsDataPTW To,float porcentajeSUBsegmento,EaseType tweenType)
    {
        return new CieloMassiveCloudsDataPTW()
        {
            densityAdjustment = floatExtensions.Lerp(densityAdjustment, To.densityAdjustment, porcentajeSUBsegmento, tweenType),
            Velocidad = Vector3Extensions.Lerp(Velocidad, To.Velocidad, porcentajeSUBsegmento, tweenType),
            Phase = floatExtensions.Lerp(Phase, To.Phase, porcentajeSUBsegmento, tweenType),
            S_densityAdjustment = floatExtensions.Lerp(S_densityAdjustment, To.S_densityAdjustment, porcentajeSUBsegmento, tweenType),
            CottonClouds = floatExtensions.Lerp(CottonClouds, To.CottonClouds, porcentajeSUBsegmento, tweenType),
            atmosphere = floatExtensions.Lerp(atmosphere, To.atmosphere, porcentajeSUBsegmento, tweenType),
            CloudsShadows = floatExtensions.Lerp(CloudsShadows, To.CloudsShadows, porcentajeSUBsegmento, tweenType),
            SunShaft = floatExtensions.Lerp(SunShaft, To.SunShaft, porcentajeSUBsegmento, tweenType),
            GodRay = floatExtensions.Lerp(GodRay, To.GodRay, porcentajeSUBsegmento, tweenType),
            FromHeight = floatExtensions.Lerp(FromHeight, To.FromHeight, porcentajeSUBsegmento, tweenType),
            ToHeight = floatExtensions.Lerp(ToHeight, To.ToHeight, porcentajeSUBsegmento, tweenType),
            ColorMoon = ColorExtensions.Lerp(ColorMoon, To.ColorMoon, porcentajeSUBsegmento, tweenType),
            MoonIntensitySlider = floatExtensions.Lerp(MoonIntensitySlider, To.MoonIntensitySlider, porcentajeSUBsegmento, tweenType),
            Transparency = floatExtensions.Lerp(Transparency, To.Transparency, porcentajeSUBsegmento, tweenType)
        };
    }
    
    /// <summary>
    /// The copy is made through an XML round trip, so a field added later survives cloning only if
    /// both ToXML and FromXML handle it.
    /// </summary>
    public CieloMassiveCloudsDataPTW Clone()
    {
        CieloMassiveCloudsDataPTW tmp = new CieloMassiveCloudsDataPTW();
        tmp.FromXML(ToXML().ToString());
        return tmp;
    }
    
}
