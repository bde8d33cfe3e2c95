/*
 * Defines the keyframe properties of a scene timeline, one subclass per kind of animated state: a
 * Cinemachine virtual camera, a tinted zone, a sound pack, a positional sound, lip sync, 3D
 * animation clips and a material. Each subclass writes its own fields into an "Especifico" XML
 * node and reads them back. Most CopyTo and Clone methods reuse that XML round trip and keep the
 * destination's segment percentage. During playback, Interpolar_Especifico turns the receiving
 * instance into the state between a From key and a To key. AplicarTo then pushes that state onto
 * the camera, renderer, audio controller, morph or animation controller.
 */
using Cinemachine;
using UnityEngine;

/// <summary>
/// Holds a snapshot of a virtual camera's look-at and follow targets, lens, composer, transposer
/// and noise settings. The snapshot can be filled from a CinemachinePTW, written back to it, saved
/// to XML and blended between two keys.
/// </summary>
public class CineMachinePropiedadPTW : PropiedadObjetoPTW
{
    #region CinemachineAttributes
    /// <summary>
    /// -1 marks "no asset". MirandoAsset and SiguiendoAsset compare against -1, so any other value
    /// counts as a target.
    /// </summary>
    public long LookAt_AssetID = -1;
    public long Follow_AssetID = -1;
    public bool LensAttributesEnabled = true;
    public float FieldOfView = 40;
    public float DucthPlane = 0;

    public bool ComposerEnabled = true;
    public ComposerSettingsData ComposerSettingsData = new ComposerSettingsData();
    public Vector3 TrackerOffset = new Vector3(0, 0, 0);

    public bool TransposerEnabled = true;
    public CinemachineTransposer.TransposerOffsetType ModeFollow = CinemachineTransposer.TransposerOffsetType.WorldSpace;
    public Vector3 FollowOffset = new Vector3(0,0,0);
    public bool AlwaysTrySeeObject = true;
    public Vector3 Damping = new Vector3(0, 0, 0);

    public bool NoiseEnabled = true;
    public int efectoNoise;
    public float AmplitudeGain;
    public float FrecuencyGain;
    #endregion
    /// <summary>
    /// The camera that AplicarTo writes to. It is set by the constructor, replaced on every
    /// Interpolar_Especifico call with the path asset's camera, and not carried over by CopyTo.
    /// </summary>
    CinemachinePTW VCam;

    public CineMachinePropiedadPTW(PathGameObject Path, CinemachinePTW Vcam)
    {
        this.Path = Path;
        VCam = Vcam;
        TipoPropiedadObjeto = TipoPropiedadObjeto.CineMachine;
        this.enabled = true;
    }

    /// <summary>
    /// Writes each field under a short tag. Especifico_FromXML looks the fields up by the same
    /// tags, so renaming a tag on one side breaks loading of saved files.
    /// </summary>
    public override System.Text.StringBuilder Especifico_ToXML()
    {
        PTW_XML XMLSave = new PTW_XML();

        XMLSave.CrearNodo("LAID", LookAt_AssetID);
        XMLSave.CrearNodo("FAID", Follow_AssetID);
        XMLSave.CrearNodo("LAE", LensAttributesEnabled);
        XMLSave.CrearNodo("FOV", FieldOfView);
        XMLSave.CrearNodo("DP", DucthPlane);

        XMLSave.CrearNodo("CE", ComposerEnabled);
        // The composer settings build their own XML fragment and append it raw. Especifico_FromXML
        // reads that part back from the CSD node.
        XMLSave.XML.Append(ComposerSettingsData.ToXML());
        XMLSave.CrearNodo("TOS", TrackerOffset);

        XMLSave.CrearNodo("TE", TransposerEnabled);
        // The enum is saved as its integer value and cast back on load, so reordering the
        // Cinemachine offset-type values would change what saved files mean.
        XMLSave.CrearNodo("MF", (int)ModeFollow);
        XMLSave.CrearNodo("FOS", FollowOffset);
        XMLSave.CrearNodo("ASO", AlwaysTrySeeObject);
        XMLSave.CrearNodo("DAMP", Damping);

        XMLSave.CrearNodo("NE", NoiseEnabled);
        XMLSave.CrearNodo("EN", efectoNoise);
        XMLSave.CrearNodo("AG", AmplitudeGain);
        XMLSave.CrearNodo("FG", FrecuencyGain);


        return XMLSave.CrearNodoFinal("Especifico", XMLSave.XML);

    }
    /// <summary>
    /// An empty node or "0" returns at once and leaves every field at its current value, so a
    /// missing specific section does not reset the camera settings.
    /// </summary>
    public override void Especifico_FromXML(string Nodo)
    {
        if (Nodo == "" || Nodo == "0")
            return;

        PTW_XML XMLSave = new PTW_XML(Nodo);

        LookAt_AssetID = XMLSave.Nodo("LAID", "", "0", true).ToLong();
        Follow_AssetID = XMLSave.Nodo("FAID", "", "0", true).ToLong();
        LensAttributesEnabled = XMLSave.Nodo("LAE", "", "0", true).toBool();
        FieldOfView = XMLSave.Nodo("FOV", "", "0", true).ToLong();
        DucthPlane = XMLSave.Nodo("DP", "", "0", true).ToLong();

        ComposerEnabled = XMLSave.Nodo("CE", "", "0", true).toBool();
        ComposerSettingsData.FromXML(XMLSave.Nodo("CSD", "", "0", true));
        TrackerOffset = XMLSave.Nodo("TOS", "", "0", true).toVector3();

        TransposerEnabled = XMLSave.Nodo("TE", "", "0", true).toBool();
        ModeFollow = (CinemachineTransposer.TransposerOffsetType)XMLSave.Nodo("MF", "", "0", true).ToINT();
        FollowOffset = XMLSave.Nodo("FOS", "", "0", true).toVector3();
        AlwaysTrySeeObject = XMLSave.Nodo("ASO", "", "0", true).toBool();
        // Damping is written to XML as DAMP and read back here.
        Damping = XMLSave.Nodo("DAMP", "", "0", true).toVector3();

        NoiseEnabled = XMLSave.Nodo("NE", "", "0", true).toBool();
        efectoNoise = XMLSave.Nodo("EN", "", "0", true).ToINT();
        AmplitudeGain= XMLSave.Nodo("AG", "", "0", true).ToFloat();
        FrecuencyGain = XMLSave.Nodo("FG", "", "0", true).ToFloat();

    }
    /// <summary>
    /// Blends two camera keys into this instance. Switches, asset IDs, the follow mode and the
    /// noise values are discrete and jump from the From value to the To value. Lens, composer,
    /// offsets and damping are blended by the sub-segment percentage and TweenType.
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From
     , PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        var Propiedad = this;
        CineMachinePropiedadPTW FromPropiedad = (CineMachinePropiedadPTW)From;
        CineMachinePropiedadPTW ToPropiedad = (CineMachinePropiedadPTW)To;

        // All three keys are pointed at the path asset's virtual camera, so a later AplicarTo on
        // any of them drives the same camera.
        Propiedad.VCam = ((Asset)Path.Asset).VirtualCamara;
        FromPropiedad.VCam = Propiedad.VCam;
        ToPropiedad.VCam = Propiedad.VCam;

        // The snap happens only at exactly 1. At 0.99 every discrete field still carries the From
        // value, and only at the end of the sub-segment do they all switch to To.
        if (PorcentajeSUBsegmento == 1)
        {
            Propiedad.LensAttributesEnabled = ToPropiedad.LensAttributesEnabled;
            /*Rig*/
            Propiedad.ComposerEnabled = ToPropiedad.ComposerEnabled;
            Propiedad.TransposerEnabled = ToPropiedad.TransposerEnabled;
            Propiedad.AlwaysTrySeeObject = ToPropiedad.AlwaysTrySeeObject;
            Propiedad.NoiseEnabled = ToPropiedad.NoiseEnabled;
            /*Integers/Float/Enums Aletorios1 o 2*/
            Propiedad.LookAt_AssetID = ToPropiedad.LookAt_AssetID;
            Propiedad.Follow_AssetID = ToPropiedad.Follow_AssetID;
            Propiedad.ModeFollow = ToPropiedad.ModeFollow;
            Propiedad.FrecuencyGain = ToPropiedad.FrecuencyGain;
            Propiedad.efectoNoise = ToPropiedad.efectoNoise;
            Propiedad.AmplitudeGain = ToPropiedad.AmplitudeGain;
        }
        else
        {
            Propiedad.LensAttributesEnabled = FromPropiedad.LensAttributesEnabled;
            /*Rig*/
            Propiedad.ComposerEnabled = FromPropiedad.ComposerEnabled;
            Propiedad.TransposerEnabled = FromPropiedad.TransposerEnabled;
            Propiedad.AlwaysTrySeeObject = FromPropiedad.AlwaysTrySeeObject;
            Propiedad.NoiseEnabled = FromPropiedad.NoiseEnabled;
            /*Integers/Float/Enums Aletorios1 o 2*/
            Propiedad.Follow_AssetID = FromPropiedad.Follow_AssetID;
            Propiedad.efectoNoise = FromPropiedad.efectoNoise;
            Propiedad.LookAt_AssetID = FromPropiedad.LookAt_AssetID;
            Propiedad.ModeFollow = FromPropiedad.ModeFollow;
            Propiedad.FrecuencyGain = FromPropiedad.FrecuencyGain;
            Propiedad.AmplitudeGain = FromPropiedad.AmplitudeGain;
        }

        // These values move from the From value toward the To value as PorcentajeSUBsegmento goes
        // from 0 to 1, shaped by TweenType. For example, a field of view keyed at 40 and 60 moves
        // within that range.
        FieldOfView = FromPropiedad.FieldOfView.Lerp(ToPropiedad.FieldOfView, PorcentajeSUBsegmento, TweenType);
        DucthPlane = FromPropiedad.DucthPlane.Lerp(ToPropiedad.DucthPlane, PorcentajeSUBsegmento, TweenType);
        Propiedad.ComposerSettingsData = Propiedad.ComposerSettingsData.Interpolar(FromPropiedad.ComposerSettingsData, ToPropiedad.ComposerSettingsData, (float)PorcentajeSUBsegmento, TweenType);
        Propiedad.TrackerOffset = Vector3PTW.Lerp(FromPropiedad.TrackerOffset, ToPropiedad.TrackerOffset, (float)PorcentajeSUBsegmento, TweenType);
        Propiedad.FollowOffset = Vector3PTW.Lerp(FromPropiedad.FollowOffset, ToPropiedad.FollowOffset, (float)PorcentajeSUBsegmento, TweenType);
        Propiedad.Damping = Vector3PTW.Lerp(FromPropiedad.Damping, ToPropiedad.Damping, (float)PorcentajeSUBsegmento, TweenType);

        //Asignacion comun
        Propiedad.PorcentajeSegmento = PorcentajeSegmento;
        // Flags the instance as an interpolated in-between key rather than a stored keyframe.
        Propiedad.InterPolarSubkey = true;
        // The enabled state is never blended, so it follows the From key for the whole
        // sub-segment.
        Propiedad.enabled = FromPropiedad.enabled;


        return Propiedad;
    }
    public override void FromAsset(AssetBase Asset)
    {
        FromVCamera(((Asset)Asset).VirtualCamara);
    }
    public void ToCamera(AssetBase Asset)
    {
        ToVCamera(((Asset)Asset).VirtualCamara);
    }
    /// <summary>
    /// Copies the base keyframe fields and every camera field into Destino but leaves the
    /// destination's VCam alone, so the copy keeps driving its own camera.
    /// </summary>
    public void CopyTo(ref CineMachinePropiedadPTW Destino)
    {
        // The destination's segment percentage is saved here and written back at the end, so a
        // copy never moves the destination to a different place in the timeline.
        float PorcentajeSegmento = Destino.PorcentajeSegmento;
        Destino.Activa = Activa;
        Destino.enabled = enabled;
        Destino.EsTrigger = EsTrigger;
        Destino.index = index;
        Destino.KeyFrom = KeyFrom;
        Destino.KeyTo = KeyTo;
        Destino.PorcentajeSubSegmentoValorInterpolado = PorcentajeSubSegmentoValorInterpolado;
        Destino.TipoPropiedadObjeto = TipoPropiedadObjeto;
        Destino.TweenType = TweenType;

        Destino.LookAt_AssetID = LookAt_AssetID;
        Destino.Follow_AssetID = Follow_AssetID;

        Destino.LensAttributesEnabled = LensAttributesEnabled;
        Destino.FieldOfView = FieldOfView;
        Destino.DucthPlane = DucthPlane;
        Destino.ComposerEnabled = ComposerEnabled;

        // The composer data is copied into the destination's own ComposerSettingsData rather than
        // assigned by reference, so later changes to either key do not leak into the other.
        ComposerSettingsData.CopyTo(ref Destino.ComposerSettingsData);
        Destino.TrackerOffset = TrackerOffset;

        Destino.TransposerEnabled = TransposerEnabled;
        Destino.FollowOffset = FollowOffset;
        Destino.ModeFollow = ModeFollow;
        Destino.AlwaysTrySeeObject = AlwaysTrySeeObject;
        Destino.Damping = Damping;

        Destino.NoiseEnabled = NoiseEnabled;
        Destino.efectoNoise = efectoNoise;
        Destino.AmplitudeGain = AmplitudeGain;
        Destino.FrecuencyGain = FrecuencyGain;


        Destino.PorcentajeSegmento = PorcentajeSegmento;

    }
    /// <summary>
    /// Creates a key bound to the camera of the path's asset and fills it through CopyTo. The clone
    /// keeps the constructor's segment percentage because CopyTo preserves it.
    /// </summary>
    public CineMachinePropiedadPTW Clone(PathGameObject Path)
    {
        var Clon = new CineMachinePropiedadPTW(Path, ((Asset)Path.Asset).VirtualCamara);
        this.CopyTo(ref Clon);

        return Clon;
    }
    /// <summary>
    /// True when either target ID differs from -1. For example, LookAt -1 with Follow 5 returns
    /// true.
    /// </summary>
    internal bool Mirando_o_SiguiendoAsset()
    {
        return MirandoAsset() || SiguiendoAsset();
    }

    internal bool MirandoAsset()
    {
        return LookAt_AssetID != -1;
    }

    internal bool SiguiendoAsset()
    {
        return Follow_AssetID != -1;
    }
    /// <summary>
    /// Captures the camera's current state into this property, the reverse of ToVCamera. FromAsset
    /// uses it to seed a key from an asset's virtual camera.
    /// </summary>
    internal void FromVCamera(CinemachinePTW Vcamara)
    {
        LookAt_AssetID = Vcamara.LookAt_AssetID;
        Follow_AssetID = Vcamara.Follow_AssetID;
        LensAttributesEnabled = Vcamara.LensAttributesEnabled;
        FieldOfView = Vcamara.FieldOfView;
        DucthPlane = Vcamara.DucthPlane;
        ComposerEnabled = Vcamara.ComposerEnabled;
        var t = this;
        t.ComposerSettingsData.FromComposer(Vcamara.Composer);
        t.TrackerOffset = Vcamara.TrackerOffset;
        t.TransposerEnabled = Vcamara.TransposerEnabled;
        t.FollowOffset = Vcamara.FollowOffset;
        t.ModeFollow = Vcamara.ModeFollow;
        t.AlwaysTrySeeObject = Vcamara.AlwaysTrySeeObject;
        t.Damping = Vcamara.Damping;
        t.NoiseEnabled = Vcamara.NoiseEnabled;
        t.efectoNoise = Vcamara.efectoNoise;
        t.AmplitudeGain = Vcamara.AmplitudeGain;
        t.FrecuencyGain = Vcamara.FrecuencyGain;
    }
    
    /// <summary>
    /// Objeto is not used; the state goes to the VCam bound by the constructor or by the last
    /// interpolation.
    /// </summary>
    public override void AplicarTo(GameObject Objeto)
    {
        ToVCamera(this.VCam);
    }

    /// <summary>
    /// Pushes the stored state onto the given camera, field by field, in the same groups as the XML
    /// layout.
    /// </summary>
    internal void ToVCamera(CinemachinePTW Vcamara)
    {
        var Propiedad = this;

        Vcamara.LookAt_AssetID = Propiedad.LookAt_AssetID;
        Vcamara.Follow_AssetID = Propiedad.Follow_AssetID;

        Vcamara.LensAttributesEnabled = Propiedad.LensAttributesEnabled;
        Vcamara.FieldOfView = Propiedad.FieldOfView;
        Vcamara.DucthPlane = Propiedad.DucthPlane;
        Vcamara.ComposerEnabled = Propiedad.ComposerEnabled;

        // The composer settings are applied directly to the camera's Composer object rather than
        // through a property of the camera.
        ComposerSettingsData.ToComposer(Vcamara.Composer);
        Vcamara.TrackerOffset = Propiedad.TrackerOffset;

        Vcamara.TransposerEnabled = Propiedad.TransposerEnabled;
        Vcamara.FollowOffset = Propiedad.FollowOffset;
        Vcamara.ModeFollow = Propiedad.ModeFollow;

        // Reads the follow offset back after assigning it. If the camera holds a different value
        // after the assignment, the property takes that value so key and camera stay in step.
        if(Propiedad.FollowOffset != Vcamara.FollowOffset)
        {
            Propiedad.FollowOffset = Vcamara.FollowOffset;
        }

        Vcamara.AlwaysTrySeeObject = false;
        Vcamara.Damping = Propiedad.Damping;

        Vcamara.NoiseEnabled = Propiedad.NoiseEnabled;
        Vcamara.efectoNoise = Propiedad.efectoNoise;
        Vcamara.AmplitudeGain = Propiedad.AmplitudeGain;
        Vcamara.FrecuencyGain = Propiedad.FrecuencyGain;

    }
}

/// <summary>
/// A zone keyframe with a tint colour and an interactivity flag. The colour is applied to the
/// object's renderer as the _TintColor shader property.
/// </summary>
public class ZonaPTW : PropiedadObjetoPTW
{
    [SerializeField]
    Color _color;
    public Color Color { get => _color; set => _color = value; }
    public bool EsInteractivo = true;
    public ZonaPTW()
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.ZonaPTW;
    }
    public override System.Text.StringBuilder Especifico_ToXML()
    {

        PTW_XML XMLSave = new PTW_XML();

        XMLSave.CrearNodo("EI", EsInteractivo);
        XMLSave.CrearNodo("C", Color);

        return XMLSave.CrearNodoFinal("Especifico", XMLSave.XML);

    }
    /// <summary>
    /// Unlike the camera property, this method has no guard for an empty node, so it always builds
    /// a parser from whatever string it receives.
    /// </summary>
    public override void Especifico_FromXML(string Nodo)
    {


        PTW_XML XMLSave = new PTW_XML(Nodo);

        EsInteractivo = XMLSave.Nodo("EI", "0", "0", true).toBool();
        // The colour is turned into text with the helper's ColorToXML and parsed back with
        // XMLtoColor, so both sides must stay in the helper's colour format.
        Color = XMLSave.XMLtoColor(XMLSave.Nodo("C", XMLSave.ColorToXML(Color), "0", true));
    }
    /// <summary>
    /// Propiedad is this instance, so the segment percentage assignment below keeps its current
    /// value. The colour blend uses that percentage and the From key's tween type, not
    /// PorcentajeSUBsegmento.
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From
     , PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        var Propiedad = this;
        ZonaPTW FromPropiedad = (ZonaPTW)From;
        ZonaPTW ToPropiedad = (ZonaPTW)To;


        //Asignacion comun
        Propiedad.PorcentajeSegmento = PorcentajeSegmento;
        Propiedad.InterPolarSubkey = true;
        Propiedad.EsInteractivo = FromPropiedad.EsInteractivo;
        // Colour is blended as a Vector4 of RGBA and cast back to Color, so alpha is interpolated
        // along with the colour channels.
        Propiedad.Color = (Color)Vector4PTW.Lerp((Vector4)FromPropiedad.Color, (Vector4)ToPropiedad.Color, PorcentajeSegmento, FromPropiedad.TweenType);


        return Propiedad;
    }
    public override void AplicarTo(GameObject Objeto, PathGameObject Path)
    {
        // Unity's Renderer.material returns a material instance for this renderer, so the tint
        // affects only this object and not other users of the shared material.
        Objeto.GetComponent<Renderer>().material.SetColor("_TintColor",Color);
        
    }

    /// <summary>
    /// Builds a new key whose percentage is the relative position of PorcentajeSegmento between
    /// this key and To. For example, this key at 0.2, To at 0.6 and a request at 0.3 give
    /// (0.3-0.2)/(0.6-0.2) = 0.25. Only EsInteractivo is carried over, and the colour stays at its
    /// default.
    /// </summary>
    public ZonaPTW Interpolar(ZonaPTW To, float PorcentajeSegmento)
    {
        var NuevoPropiedad = new ZonaPTW();
        float SubMasDesKey = 0;

        float Animacion1 = PorcentajeSegmento - this.PorcentajeSegmento;
        float Animacion2 = To.PorcentajeSegmento - this.PorcentajeSegmento;
        SubMasDesKey = Animacion1 / Animacion2;

        NuevoPropiedad.PorcentajeSegmento = SubMasDesKey;
        NuevoPropiedad.InterPolarSubkey = true;
        NuevoPropiedad.EsInteractivo = EsInteractivo;
    

        return NuevoPropiedad;
    }
    /// <summary>
    /// Copies through an XML round trip and restores the destination's own segment percentage
    /// afterwards, so only the serialised state moves across.
    /// </summary>
    public void CopyTo(ref ZonaPTW Destino)
    {
        float PorcentajeSegmento = Destino.PorcentajeSegmento;

        Destino.FromXML(this.ToXML());

        Destino.PorcentajeSegmento = PorcentajeSegmento;
    }

    internal ZonaPTW Clone()
    {
        var Clon = new ZonaPTW();
        Clon.FromXML(this.ToXML());
        return Clon;
    }

}

/// <summary>
/// A sound-pack key marked as a trigger. It has volume, loop and distance fields but writes none of
/// them to its specific XML node.
/// </summary>
public class PackSonidosPTW : PropiedadObjetoPTW
{
    public bool Disparar;
    public bool EsInteractivo = true;

    [SerializeField]
    public bool Activar = true;
    public bool Loop = true;
    public float Volumen = 1;

    public float PorcentajeDisparo = 10;
    public float DistanciaMin = 1f;
    public float DistanciaMax = 50f;
    internal int SpacialBlend = 1;
    public PackSonidosPTW()
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.PackSonidosPTW;
        // Marks this property as a trigger key rather than a continuously blended one.
        EsTrigger = true;
    }
    /// <summary>
    /// The specific node is empty, so CopyTo and Clone, which go through ToXML and FromXML, carry
    /// none of this class's own fields.
    /// </summary>
    public override System.Text.StringBuilder Especifico_ToXML()
    {
        PTW_XML XMLSave = new PTW_XML();

        return XMLSave.CrearNodoFinal("Especifico", XMLSave.XML);

    }
    public override void Especifico_FromXML(string Nodo)
    {
    }
    /// <summary>
    /// Records only the segment percentage and the interpolated sub-segment value in the base class
    /// and returns this instance unchanged otherwise.
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From
     , PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        var Propiedad = this;

        Propiedad.PorcentajeSegmento = PorcentajeSegmento;
        base.PorcentajeSubSegmentoValorInterpolado = PorcentajeSUBsegmento;
        return this;
    }
    public override void AplicarTo(GameObject Objeto, PathGameObject Path)
    {
    }



    public void CopyTo(ref PackSonidosPTW Destino)
    {
        float PorcentajeSegmento = Destino.PorcentajeSegmento;
        Destino.FromXML(this.ToXML());
        Destino.PorcentajeSegmento = PorcentajeSegmento;
    }

    internal PackSonidosPTW Clone()
    {
        var Clon = new PackSonidosPTW();
        Clon.FromXML(this.ToXML());
        return Clon;
    }

}


/// <summary>
/// A positional audio key with play switches, volume, distance range, spatial blend and an
/// AudioClipPTW. It is a trigger whose Disparar flag is set near both ends of the segment.
/// </summary>
public class SonidoPosicionalPTW : PropiedadObjetoPTW
{
    public bool Disparar;
    public float DistanciaMin
    {
        get { return _distanciamin; }
        set { _distanciamin = value; }
    }
    
    public bool EsInteractivo = true;
    [SerializeField]
    public bool Activar = true;
    public bool Loop = true;
    public float Volumen = 1;

    public float PorcentajeDisparo = 10;
    public float DistanciaMax = 50f;
    private float _distanciamin = 1f;
    internal int SpacialBlend = 1;
    public AudioClipPTW AudioClipPTW = new AudioClipPTW();
    public SonidoPosicionalPTW()
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.SonidoPosicionalPTW;
        EsTrigger = true;
    }
    /// <summary>
    /// Writes the playback settings under short tags and appends the clip's own XML fragment.
    /// Disparar and PorcentajeDisparo are not written.
    /// </summary>
    public override System.Text.StringBuilder Especifico_ToXML()
    {
        PTW_XML XMLSave = new PTW_XML();

        XMLSave.CrearNodo("A", Activar);
        XMLSave.CrearNodo("L", Loop);
        XMLSave.CrearNodo("V", Volumen);
        XMLSave.CrearNodo("mind", DistanciaMin);
        XMLSave.CrearNodo("maxd", DistanciaMax);
        XMLSave.CrearNodo("sb", SpacialBlend);
        XMLSave.XML.Append(AudioClipPTW.ToXML());

        
        return XMLSave.CrearNodoFinal("Especifico", XMLSave.XML);

    }
    /// <summary>
    /// Each Nodo call passes a literal ("1" or "50") next to the tag, matching the field
    /// initialisers Activar = true, Volumen = 1, DistanciaMin = 1 and DistanciaMax = 50.
    /// </summary>
    public override void Especifico_FromXML(string Nodo)
    {

        PTW_XML XMLSave = new PTW_XML(Nodo);

        Activar = XMLSave.Nodo("A", "1", "0", true).buleano();
        Loop = XMLSave.Nodo("L", "1", "0", true).buleano();
        Volumen = XMLSave.Nodo("V", "1", "0", true).ToFloat(-1);
        DistanciaMin = XMLSave.Nodo("mind", "1", "0", true).ToFloat(-1);
        DistanciaMax = XMLSave.Nodo("maxd", "50", "0", true).ToFloat(-1);
        SpacialBlend = XMLSave.Nodo("sb", "1", "0", true).ToINT();

        // The clip is read back from its own AudioClipPTW node, the fragment appended in
        // Especifico_ToXML.
        AudioClipPTW.FromXML(XMLSave.NodotoStringBuilder("AudioClipPTW","","", true));

        


    }
    /// <summary>
    /// Every playback setting comes from the From key, so a positional sound does not blend between
    /// keys. The instance also remembers the To key and decides whether it fires.
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From
     , PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        var Propiedad = this;
        var CopiaFrom = (SonidoPosicionalPTW)From;
        var CopiaTo = (SonidoPosicionalPTW)To;

        //Asignacion comun
        Propiedad.PorcentajeSegmento = PorcentajeSegmento;
        Propiedad.PorcentajeSubSegmentoValorInterpolado = PorcentajeSUBsegmento;
        Propiedad.InterPolarSubkey = true;
        // Keeps a reference to the To key, not a copy, so later edits to that key are visible
        // through KeyTo.
        Propiedad.KeyTo = CopiaTo;





        Propiedad.Activar = CopiaFrom.Activar;
        Propiedad.Loop = CopiaFrom.Loop;
        Propiedad.PorcentajeDisparo = CopiaFrom.PorcentajeSegmento;
        Propiedad.Volumen = CopiaFrom.Volumen;
        Propiedad.DistanciaMin = CopiaFrom.DistanciaMin;
        Propiedad.DistanciaMax = CopiaFrom.DistanciaMax;
        Propiedad.SpacialBlend = CopiaFrom.SpacialBlend;

        Propiedad.AudioClipPTW = CopiaFrom.AudioClipPTW;

        // Fires only inside the first or last 9% of the segment. For example, 0.05 and 0.95 set
        // Disparar to true, while 0.5 and 0.90 set it to false.
        if ((PorcentajeSegmento >= 0 && PorcentajeSegmento <= 0.09f) || (PorcentajeSegmento >= 0.91f && PorcentajeSegmento <= 1))
        {
            Propiedad.Disparar = true;
        }
        else
            Propiedad.Disparar = false;


        return Propiedad;
    }
    /// <summary>
    /// Hands the whole property to the ControllerAsset_SonidoPosicional on the object. The object
    /// must carry that component for the call to succeed.
    /// </summary>
    public override void AplicarTo(GameObject Objeto, PathGameObject Path)
    {
        Objeto.GetComponent<ControllerAsset_SonidoPosicional>().AplicarTo(this);
    }



    public void CopyTo(ref SonidoPosicionalPTW Destino)
    {
        float PorcentajeSegmento = Destino.PorcentajeSegmento;
        Destino.FromXML(this.ToXML());
        Destino.PorcentajeSegmento = PorcentajeSegmento;
    }

    internal SonidoPosicionalPTW Clone()
    {
        var Clon = new SonidoPosicionalPTW();
        Clon.FromXML(this.ToXML());
        return Clon;
    }

}

/// <summary>
/// A lip-sync key that drives a Morph3DPTW from the path's trigger state. It stores nothing in its
/// specific XML node.
/// </summary>
public class SincronizarLabiosMorph3DPTW : PropiedadObjetoPTW
{
    public Morph3DPTW Morph3DPTW;
    /// <summary>
    /// Searches the object and its children, inactive ones included because of the true argument,
    /// for the morph component that the sync will drive.
    /// </summary>
    public SincronizarLabiosMorph3DPTW(GameObject GO)
    {
        Init(GO.GetComponentInChildren<Morph3DPTW>(true));
    }
    public SincronizarLabiosMorph3DPTW(Morph3DPTW Morph3DPTW)
    {
        Init(Morph3DPTW);
    }

    public void Init(Morph3DPTW Morph3DPTW)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.SincronizarLabiosMorph3DPTW;
        this.Morph3DPTW = Morph3DPTW;
    }
    public override System.Text.StringBuilder Especifico_ToXML()
    {
        PTW_XML XMLSave = new PTW_XML();

        return XMLSave.CrearNodoFinal("Especifico", XMLSave.XML);

    }
    public override void Especifico_FromXML(string Nodo)
    {

        PTW_XML XMLSave = new PTW_XML(Nodo);
    }
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From
     , PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {

        var Propiedad = this;
        SincronizarLabiosMorph3DPTW FromPropiedad = (SincronizarLabiosMorph3DPTW)From;
        SincronizarLabiosMorph3DPTW ToPropiedad = (SincronizarLabiosMorph3DPTW)To;

        // The path computes the trigger state between the two keys at the scene percentage, and
        // AplicarTo later reads that state's Ejecutar flag.
        PropiedadTrigger PropiedadTrigger = Path.UpdatePropiedadTrigger(From, To, PorcentajeEscena);
        Propiedad.PropiedadTrigger = PropiedadTrigger;
        Propiedad.PorcentajeSegmento = PorcentajeSegmento;
        Propiedad.InterPolarSubkey = true;

        return Propiedad;
    }
    /// <summary>
    /// Turns talking on or off in the morph according to the trigger computed during the last
    /// interpolation, so interpolation must run before the first AplicarTo.
    /// </summary>
    public override void AplicarTo(GameObject Objeto, PathGameObject Path)
    {
        Morph3DPTW.RefreshTalkFromAplicarTo(this.PropiedadTrigger.Ejecutar);
    }

    public void CopyTo(ref SincronizarLabiosMorph3DPTW Destino)
    {
        float PorcentajeSegmento = Destino.PorcentajeSegmento;
        Destino.FromXML(this.ToXML());
        Destino.PorcentajeSegmento = PorcentajeSegmento;
    }

    internal SincronizarLabiosMorph3DPTW Clone()
    {
        // The clone looks up its morph component from this key's GameObject, then copies the XML
        // state on top.
        var Clon = new SincronizarLabiosMorph3DPTW(this.GameObject);
        Clon.FromXML(this.ToXML());
        return Clon;
    }

}

/// <summary>
/// A key selecting which animation clips a 3D asset plays. The selection is serialised,
/// re-interpolated only when the trigger reports a segment change, and run through the asset's
/// AnimacionesAnim3d_Controller.
/// </summary>
public class Asset3DAnimationPTW : PropiedadObjetoPTW
{
    public AnimationClipsSeleccionados AnimationClipsSeleccionados;
    public AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller;
    /// <summary>
    /// The clip selection starts as null here, and Init replaces it with a fresh
    /// AnimationClipsSeleccionados(1).
    /// </summary>
    public Asset3DAnimationPTW(GameObject GO, PathGameObject Path)
    {
        Init(GO, null, GO.GetComponentInChildren<AnimacionesAnim3d_Controller>(true));
    }
    public Asset3DAnimationPTW(GameObject GO, AnimationClipsSeleccionados AnimationClipsSeleccionados
        , AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller)
    {
        Init(GO,AnimationClipsSeleccionados, AnimacionesAnim3d_Controller);
    }
    public Asset3DAnimationPTW(Asset3DAnimationPTW Asset3DAnimationPTW)
    {
        Init(Asset3DAnimationPTW.GameObject, Asset3DAnimationPTW.AnimationClipsSeleccionados, Asset3DAnimationPTW.AnimacionesAnim3d_Controller);
    }
    public void Init(GameObject GO, AnimationClipsSeleccionados AnimationClipsSeleccionados, AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Asset3DAnimationPTW;
        this.AnimationClipsSeleccionados = AnimationClipsSeleccionados;

        this.AnimacionesAnim3d_Controller = AnimacionesAnim3d_Controller;

        // Guarantees a non-null selection, so ToXML and interpolation can use it without checks.
        if (this.AnimationClipsSeleccionados == null)
        {
            this.AnimationClipsSeleccionados = new AnimationClipsSeleccionados(1);
        }

    }
    #region Especifico

    public override System.Text.StringBuilder Especifico_ToXML()
    {
        PTW_XML XMLSave = new PTW_XML();


        XMLSave.XML.Append(AnimationClipsSeleccionados.ToXML());


        return XMLSave.CrearNodoFinal("Especifico", XMLSave.XML);

    }
    public override void Especifico_FromXML(string Nodo)
    {
        PTW_XML XMLSave = new PTW_XML(Nodo);
        if (AnimationClipsSeleccionados == null)
        {
            AnimationClipsSeleccionados = new AnimationClipsSeleccionados(1);
        }

        // Loading needs a controller, because the clips are resolved against the controller's
        // GameObject.
        AnimationClipsSeleccionados.FromXML(AnimacionesAnim3d_Controller.gameObject, XMLSave.NodotoStringBuilder("ACSs"));

    }
    #endregion Especifico
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From
     , PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        Asset3DAnimationPTW FromPropiedad = (Asset3DAnimationPTW)From;
        var Propiedad = this;
        Asset3DAnimationPTW ToPropiedad = (Asset3DAnimationPTW)To;

        PropiedadTrigger PropiedadTrigger = Path.UpdatePropiedadTrigger(From, To, PorcentajeEscena);
        Propiedad.PropiedadTrigger = PropiedadTrigger;
        Propiedad.PorcentajeSegmento = PorcentajeSegmento;
        Propiedad.InterPolarSubkey = true;

        // Clips are re-interpolated and marked dirty only when the trigger reports that the
        // segment changed. Within one segment the last selection is kept as is.
        if (PropiedadTrigger.CambiadoSegmento)
        {
            Propiedad.AnimationClipsSeleccionados.Interpolar_Especifico(FromPropiedad.AnimationClipsSeleccionados, ToPropiedad.AnimationClipsSeleccionados, PorcentajeSUBsegmento, TweenType, PropiedadTrigger.CambiadoSegmento);
            Propiedad.AnimationClipsSeleccionados.SetDirtytrue();
        }

        return Propiedad;
    }
    public override void AplicarTo(GameObject Objeto, PathGameObject Path)
    {
        // The braceless outer if covers only the inner if. A reset happens when the cursor is
        // moving backwards and the segment changed, while the selected clips below run on every
        // call.
        if(Path.CursorAtras)
        if (PropiedadTrigger.CambiadoSegmento) //nos vemos en la necesidad de hacer un reset parcial de las animaciones de este personaje
        {
            AnimacionesAnim3d_Controller.Reset(GameObject,"");

        }

        AnimacionesAnim3d_Controller.EjecutarAnimationClipsSeleccionados(AnimationClipsSeleccionados);

    }

    public void CopyTo(ref Asset3DAnimationPTW Destino)
    {
        float PorcentajeSegmento = Destino.PorcentajeSegmento;
        Destino.FromXML(this.ToXML());
        Destino.PorcentajeSegmento = PorcentajeSegmento;
    }

    /// <summary>
    /// The copy constructor shares the GameObject, the selection object and the controller with
    /// this key. FromXML then loads the saved clip state into that shared selection.
    /// </summary>
    internal Asset3DAnimationPTW Clone()
    {
        var Clon = new Asset3DAnimationPTW(this);
        Clon.FromXML(this.ToXML());
        return Clon;
    }

}

/// <summary>
/// A material key holding the current material and the From and To materials, plus Glow and
/// AddEffect switches. The asset applies it as a texture.
/// </summary>
public class MaterialPropiedadPTW : PropiedadObjetoPTW
{
    public MaterialPTW Material;
    public MaterialPTW MaterialFrom;
    public MaterialPTW MaterialTo;
    public bool Glow;
    public bool AddEffect;

    public MaterialPropiedadPTW(Asset Asset)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Material;

    }
    public MaterialPropiedadPTW()
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Material;

    }
    public override System.Text.StringBuilder Especifico_ToXML()
    {
        PTW_XML XMLSave = new PTW_XML();

        // The material writes its own XML, which is stored inside the Mat node and read back from
        // it with NodotoStringBuilder.
        XMLSave.CrearNodo("Mat", Material.ToXML());
        XMLSave.CrearNodo("Glow", Glow);
        XMLSave.CrearNodo("Add", AddEffect);

        return XMLSave.CrearNodoFinal("Especifico", XMLSave.XML);

    }
    public override void Especifico_FromXML(string Nodo)
    {
        PTW_XML XMLSave = new PTW_XML(Nodo);
        if (Material == null)
            Material = new MaterialPTW();
        // The material is rebuilt from XML together with this key's Asset, and a MaterialPTW is
        // created first if none exists yet.
        Material.FromXML(XMLSave.NodotoStringBuilder("Mat"), this.Asset);

        Glow = XMLSave.Nodo("Glow", "", Glow.ToString(), true).toBool();
        AddEffect = XMLSave.Nodo("Add", "", AddEffect.ToString(), true).toBool();
    }
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From
     , PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1,float PorcentajeEscena, PathGameObject Path)
    {
        var PropiedadDestino = this;
        MaterialPropiedadPTW FromPropiedad = (MaterialPropiedadPTW)From;
        MaterialPropiedadPTW ToPropiedad = (MaterialPropiedadPTW)To;

        //Asignacion comun
        PropiedadDestino.PorcentajeSegmento = PorcentajeSegmento;
        PropiedadDestino.PorcentajeSubSegmento = PorcentajeSUBsegmento;
        PropiedadDestino.InterPolarSubkey = true;

        //Cuarteta From
        PropiedadDestino.MaterialFrom = FromPropiedad.Material;
        Asset Asset = (Asset)Path.Asset;
        // A key whose material has no main texture gets one looked up by texture name from the
        // scene helper for the path's asset. This fills in the texture once, on the shared
        // material object of the From key.
        if (FromPropiedad.Material.Material.mainTexture == null)
            FromPropiedad.Material.Material.mainTexture = helperPTW.escena.DameTextura(FromPropiedad.Material.NombreTextura, Asset);

        //Cuarteta To
        PropiedadDestino.MaterialTo = ToPropiedad.Material;
        if (ToPropiedad.Material.Material.mainTexture == null)
            ToPropiedad.Material.Material.mainTexture = helperPTW.escena.DameTextura(ToPropiedad.Material.NombreTextura, Asset);

        // Materials do not blend; the whole material and both switches jump from From to To only
        // when the sub-segment reaches exactly 1.
        if (PorcentajeSUBsegmento == 1)
        {
            //Cuarteta
            PropiedadDestino.Material = ToPropiedad.Material;
            PropiedadDestino.Glow = ToPropiedad.Glow;
            PropiedadDestino.AddEffect = ToPropiedad.AddEffect;
        }
        else
        {
            //Cuarteta
            PropiedadDestino.Glow = FromPropiedad.Glow;
            PropiedadDestino.Material = FromPropiedad.Material;
            PropiedadDestino.AddEffect = FromPropiedad.AddEffect;
        }


        return PropiedadDestino;
    }
    /// <summary>
    /// Runs the base application first, then lets the path's asset apply this key's material and
    /// texture.
    /// </summary>
    public override void AplicarTo(GameObject Objeto, PathGameObject Path)
    {
        base.AplicarTo(Objeto, Path);
        ((Asset)Path.Asset).AplicarTextura(this);
    }

    public void CopyTo(ref MaterialPropiedadPTW Destino)
    {
        float PorcentajeSegmento = Destino.PorcentajeSegmento;
        Destino.FromXML(this.ToXML());
        Destino.PorcentajeSegmento = PorcentajeSegmento;
    }

    internal MaterialPropiedadPTW Clone()
    {
        var Clon = new MaterialPropiedadPTW();
        Clon.FromXML(this.ToXML());
        return Clon;
    }
}
