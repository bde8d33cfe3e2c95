/*
 * Holds one keyframe of sky settings: sun, atmosphere, colors, stars and moon. It also owns cloud,
 * fog, wind, camera aura, lens flare, and sun and moon aura sub-objects. FromAsset captures values
 * from an EnviromentAssetController, and AplicarTo pushes them back to one. ToXML and FromXML save
 * and restore the key as a CSky XML node. Interpolar builds a fresh CCielo for each sample between
 * two keys and leaves both keys unchanged.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;

public class CCielo : PropiedadObjetoPTW
{
    /// <summary>
    /// Set by AplicarTo on its first call and reused on every later call.
    /// </summary>
    EnviromentAssetController C;
    internal bool MoonAutomaticFase;

    internal Color TintColor,
        GroundColor;

    internal float SunSize,
        _SkySaturation,
        AtmosphereThickness,
        Exposure;

    internal Color CloudsColor;
    public bool NaturalSkyColor = true;

    internal float _StarsDensity;
    internal int FaseLunar;

    internal Color MoonColor;

    internal float MoonSize;

    public CieloMassiveCloudsDataPTW CloudsData;
    public FogData FogData;

    public VientoPTW
        Viento;

    public AuraCameraData AuraCameraData;
    public LensFlareProPTW LensFlareProPTW;

    internal AuraPTW AuraMoonData;

    public AuraPTW AuraSundata;

    /// <summary>
    /// The constructor creates every sub-object so ToXML, Clone and Interpolar can call into them
    /// right away. Scalar and color fields keep their defaults (zero, false, or an all-zero Color)
    /// until FromAsset or FromXML fills them. NaturalSkyColor is the exception and starts true.
    /// </summary>
    public CCielo(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Cielo;
        CloudsData = new CieloMassiveCloudsDataPTW();
        FogData = new FogData();
        Viento = new VientoPTW();
        AuraCameraData = new AuraCameraData();
        LensFlareProPTW = new LensFlareProPTW();

        AuraMoonData = new AuraPTW();
        AuraSundata = new AuraPTW();
        this.Path = Path;
    }



    /// <summary>
    /// The asset's ControllerAsset must be an EnviromentAssetController; any other type makes the
    /// cast throw InvalidCastException.
    /// </summary>
    public override void FromAsset(AssetBase Asset)
    {
        ((EnviromentAssetController)Asset.ControllerAsset).FromCielo(this);
    }

    /// <summary>
    /// The controller is fetched from the first GameObject passed and cached in C. Later calls
    /// reuse it, so applying this key to a different object still drives the first object's
    /// controller.
    /// </summary>
    public override void AplicarTo(GameObject Objeto)
    {
        if (C.IsNull())
            C = Objeto.GetComponent<EnviromentAssetController>();
        C.ToCielo(this);
    }

    public override StringBuilder ToXML()
    {
        PTW_XML X = new PTW_XML();
        // The base class XML comes first, then short-tagged scalar nodes, then each sub-object's
        // own XML, all wrapped in a CSky node. FromXML looks these tags up by name, so a renamed
        // tag here needs the same change there.
        X.XML = base.ToXML();
        X.CrearNodo("MAF", MoonAutomaticFase);
        X.CrearNodo("SS", SunSize);
        X.CrearNodo("SST", _SkySaturation);
        X.CrearNodo("AT", AtmosphereThickness);
        X.CrearNodo("EX", Exposure);
        X.CrearNodo("CC", CloudsColor);
        X.CrearNodo("TC", TintColor);
        X.CrearNodo("GC", GroundColor);
        X.CrearNodo("SD", _StarsDensity);
        X.CrearNodo("FL", FaseLunar);
        X.CrearNodo("MC", MoonColor);
        X.CrearNodo("MS", MoonSize);
        // Sub-objects serialize themselves, and their output is appended as-is without an extra
        // wrapper node.
        X.XML.Append(FogData.ToXML());
        X.XML.Append(Viento.ToXML());
        X.XML.Append(AuraCameraData.ToXML());
        X.XML.Append(LensFlareProPTW.ToXML());
        X.XML.Append(CloudsData.ToXML());
        X.XML.Append(AuraSundata.ToXML());
        X.XML.Append(AuraMoonData.ToXML());
        X.CrearNodo("NSC", NaturalSkyColor);

        return X.CrearNodo_sinGuardar("CSky", X.XML);
    }

    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML X = new PTW_XML();
        // Each value is read by its tag with an empty fallback. What an absent tag turns into is
        // decided by the ToFloat, ToColor and toBool helpers.
        X.XML = Nodo;
        MoonAutomaticFase = X.Nodo("MAF", "").toBool();
        SunSize = X.Nodo("SS", "").ToFloat();
        _SkySaturation = X.Nodo("SST", "").ToFloat();
        AtmosphereThickness = X.Nodo("AT", "").ToFloat();
        Exposure = X.Nodo("EX", "").ToFloat();
        CloudsColor = X.Nodo("CC", "").ToColor();
        TintColor = X.Nodo("TC", "").ToColor();
        GroundColor = X.Nodo("GC", "").ToColor();
        _StarsDensity = X.Nodo("SD", "").ToFloat();
        FaseLunar = X.Nodo("FL", "").ToINT();
        MoonColor = X.Nodo("MC", "").ToColor();
        MoonSize = X.Nodo("MS", "").ToFloat();
        // Sub-objects are located by their own node names rather than by the short tags used for
        // the scalar fields.
        FogData.FromXML(X.Nodo("FogData", ""));
        Viento.FromXML(X.Nodo("VientoPTW", ""));
        AuraCameraData.FromXML(X.Nodo("AuraCameraData", ""));
        LensFlareProPTW.FromXML(X.Nodo("LPF", ""));
        CloudsData.FromXML(X.Nodo("MClouds", ""));
        AuraSundata.FromXML(X.Nodo("APTW", ""));
        AuraMoonData.FromXML(X.Nodo("APTW", ""));
        NaturalSkyColor = X.Nodo("NSC", "").toBool();

        base.FromXML(Nodo);
    }

    public CCielo Clone()
    {
        // Builds a new key on the same Path. Scalars and colors are copied directly, while each
        // sub-object is replaced by the result of its own Clone instead of the field being
        // assigned.
        return new CCielo(Path)
        {
            MoonAutomaticFase = this.MoonAutomaticFase,
            SunSize = this.SunSize,
            _SkySaturation = this._SkySaturation,
            AtmosphereThickness = this.AtmosphereThickness,
            Exposure = this.Exposure,
            CloudsColor = this.CloudsColor,
            TintColor = this.TintColor,
            NaturalSkyColor= this.NaturalSkyColor,
            GroundColor = this.GroundColor,
            _StarsDensity = this._StarsDensity,
            FaseLunar = this.FaseLunar,
            MoonColor = this.MoonColor,
            MoonSize = this.MoonSize,
            CloudsData = this.CloudsData.Clone(),
            FogData = this.FogData.Clone(),
            Viento = this.Viento.Clone(),
            AuraCameraData = this.AuraCameraData.Clone(),
            LensFlareProPTW = this.LensFlareProPTW.Clone(),
            AuraSundata = this.AuraSundata.Clone(),
            AuraMoonData = this.AuraMoonData.Clone()
        };
    }

    /// <summary>
    /// Produces a new key for position PorcentajeSegmento between this key and To. The local
    /// fraction is measured from this key's PorcentajeSegmento, not From's. Example: this key at
    /// 0.2, To at 0.6, sample at 0.3 gives (0.3-0.2)/(0.6-0.2) = 0.25. If From and To differ but To
    /// sits at this key's position, P_To is 0 and float division yields infinity or NaN rather than
    /// throwing.
    /// </summary>
    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento,
        PathGameObject Path)
    {
        CCielo To_P = (CCielo)To;
        CCielo From_P = (CCielo)From;

        CCielo P = new CCielo(Path);

        P.EsSubkeyInterpolado = true;

        float Porcentaje = 0;

        // When From and To compare equal there is nothing to blend, so the fraction is forced to 1
        // and To's values are taken.
        if (From != To)
        {
            float P_From = PorcentajeSegmento - this.PorcentajeSegmento;
            float P_To = To.PorcentajeSegmento - this.PorcentajeSegmento;

            Porcentaje = P_From / P_To;
        }
        else
        {
            Porcentaje = 1;
        }

        // From's InterPolarSubkey selects the mode. When it is set, values are eased. When it is
        // not, values step: they hold From until the fraction is exactly 1, then jump to To.
        if (From_P.InterPolarSubkey)
        {
            // The exact comparison means only a sample landing exactly on To, or From equal to To,
            // takes the copy branch. A fraction of 0.999 still blends.
            if (Porcentaje != 1)
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                // Booleans and the integer moon phase are not blended and keep From's value for
                // the whole segment.
                P.MoonAutomaticFase = From_P.MoonAutomaticFase;
                // Every numeric and color field is eased with this key's TweenType, so a
                // non-linear tween reshapes the whole sky transition the same way.
                P.SunSize = From_P.SunSize.Lerp(To_P.SunSize, Porcentaje, TweenType);
                P._SkySaturation = From_P._SkySaturation.Lerp(To_P._SkySaturation, Porcentaje, TweenType);
                P.AtmosphereThickness = From_P.AtmosphereThickness.Lerp(To_P.AtmosphereThickness, Porcentaje, TweenType);
                P.Exposure = From_P.Exposure.Lerp(To_P.Exposure, Porcentaje, TweenType);
                P.CloudsColor = From_P.CloudsColor.Lerp(To_P.CloudsColor, Porcentaje, TweenType);
                P.TintColor = From_P.TintColor.Lerp(To_P.TintColor, Porcentaje, TweenType);
                P.NaturalSkyColor = From_P.NaturalSkyColor;
                P.GroundColor = From_P.GroundColor.Lerp(To_P.GroundColor, Porcentaje, TweenType);
                P._StarsDensity = From_P._StarsDensity.Lerp(To_P._StarsDensity, Porcentaje, TweenType);
                P.FaseLunar = From_P.FaseLunar;
                P.MoonColor = From_P.MoonColor.Lerp(To_P.MoonColor, Porcentaje, TweenType);
                P.MoonSize = From_P.MoonSize.Lerp(To_P.MoonSize, Porcentaje, TweenType);
                // Sub-objects blend themselves using the same fraction and tween.
                P.CloudsData = From_P.CloudsData.Interpolar(To_P.CloudsData, Porcentaje, TweenType);
                P.FogData = From_P.FogData.Interpolar(To_P.FogData, Porcentaje, TweenType);
                P.Viento = From_P.Viento.Interpolar(To_P.Viento, Porcentaje, TweenType);
                P.AuraCameraData = From_P.AuraCameraData.Interpolar(To_P.AuraCameraData, Porcentaje, TweenType);
                P.LensFlareProPTW = From_P.LensFlareProPTW.Interpolar(To_P.LensFlareProPTW, Porcentaje, TweenType);
                P.AuraSundata = From_P.AuraSundata.Interpolar(To_P.AuraSundata, Porcentaje, TweenType);
                P.AuraMoonData = From_P.AuraMoonData.Interpolar(To_P.AuraMoonData, Porcentaje, TweenType);
            }
            else
            {
                // At the end point every field is taken from To, except NaturalSkyColor, which is
                // kept from From.
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.MoonAutomaticFase = To_P.MoonAutomaticFase;
                P.SunSize = To_P.SunSize;
                P._SkySaturation = To_P._SkySaturation;
                P.AtmosphereThickness = To_P.AtmosphereThickness;
                P.Exposure = To_P.Exposure;
                P.CloudsColor = To_P.CloudsColor;
                P.TintColor = To_P.TintColor;
                P.NaturalSkyColor = From_P.NaturalSkyColor;
                P.GroundColor = To_P.GroundColor;
                P._StarsDensity = To_P._StarsDensity;
                P.FaseLunar = To_P.FaseLunar;
                P.MoonColor = To_P.MoonColor;
                P.MoonSize = To_P.MoonSize;
                P.CloudsData = To_P.CloudsData;
                P.FogData = To_P.FogData;
                P.Viento = To_P.Viento;
                P.AuraCameraData = To_P.AuraCameraData;
                P.LensFlareProPTW = To_P.LensFlareProPTW;
                P.AuraSundata = To_P.AuraSundata;
                P.AuraMoonData = To_P.AuraMoonData;
            }
        }
        else
        {
            // In step mode, before the end of the segment, the result copies From unchanged.
            if (Porcentaje != 1)
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.MoonAutomaticFase = From_P.MoonAutomaticFase;
                P.SunSize = From_P.SunSize;
                P._SkySaturation = From_P._SkySaturation;
                P.AtmosphereThickness = From_P.AtmosphereThickness;
                P.Exposure = From_P.Exposure;
                P.CloudsColor = From_P.CloudsColor;
                P.TintColor = From_P.TintColor;
                P.NaturalSkyColor = From_P.NaturalSkyColor;
                P.GroundColor = From_P.GroundColor;
                P._StarsDensity = From_P._StarsDensity;
                P.FaseLunar = From_P.FaseLunar;
                P.MoonColor = From_P.MoonColor;
                P.MoonSize = From_P.MoonSize;
                P.CloudsData = From_P.CloudsData;
                P.FogData = From_P.FogData;
                P.Viento = From_P.Viento;
                P.AuraCameraData = From_P.AuraCameraData;
                P.LensFlareProPTW = From_P.LensFlareProPTW;
                P.AuraSundata = From_P.AuraSundata;
                P.AuraMoonData = From_P.AuraMoonData;
            }
            else
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.MoonAutomaticFase = To_P.MoonAutomaticFase;
                P.SunSize = To_P.SunSize;
                P._SkySaturation = To_P._SkySaturation;
                P.AtmosphereThickness = To_P.AtmosphereThickness;
                P.Exposure = To_P.Exposure;
                P.CloudsColor = To_P.CloudsColor;
                P.TintColor = To_P.TintColor;
                P.NaturalSkyColor = To_P.NaturalSkyColor;
                P.GroundColor = To_P.GroundColor;
                P._StarsDensity = To_P._StarsDensity;
                P.FaseLunar = To_P.FaseLunar;
                P.MoonColor = To_P.MoonColor;
                P.MoonSize = To_P.MoonSize;
                P.CloudsData = To_P.CloudsData;
                P.FogData = To_P.FogData;
                P.Viento = To_P.Viento;
                P.AuraCameraData = To_P.AuraCameraData;
                P.LensFlareProPTW = To_P.LensFlareProPTW;
                P.AuraSundata = To_P.AuraSundata;
                P.AuraMoonData = To_P.AuraMoonData;
            }
        }

        return P;
    }
}
