/*
 * Defines keyframe properties for animated objects and cameras. Each class extends
 * PropiedadObjetoPTW, writes its own fields into an "Especifico" XML node, reads them back in
 * Especifico_FromXML, and builds an in-between state in Interpolar_Especifico by writing into
 * itself from the From and To keys around the current position. The goto key switches between
 * whole keys instead of blending them. The focal, zoom and motion blur keys blend their numbers
 * with FloatPTW or float Lerp using the key's TweenType. Clone and CopyTo copy a key by a
 * ToXML/FromXML round trip, so any field left out of the XML is not copied.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using TMPro;
using UIWidgets;
using System;
using System.Text;
using Aura2API;
using GPUInstancer;
using Input = UnityEngine.Input;


/// <summary>
/// A discrete key that holds jump settings (target, key, repeat count, ping-pong, gosub) for a
/// path. Its values are copied whole from one neighbouring key and never blended.
/// </summary>
public class GotoSIXkey : PropiedadObjetoPTW
{

    /// <summary>
    /// A PathIDToGoto of -1, the default, is the same value that Especifico_FromXML falls back to
    /// for that node.
    /// </summary>
    public GotoSIXkey(long PathIDToGoto = -1)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.GotoSIXSubkey;
        this.PathIDToGoto = PathIDToGoto;
    }
    public bool GotoSIX;
    public long SIXtoGOTO;
    public int GotoKEY;
    public long PathIDToGoto = -1;
    public int Times = 1;
    public bool PingPong = true;
    public bool GosubBehaviour = true;
    /// <summary>
    /// PorcentajeDisparo and EjecutarGoTO are not written by Especifico_ToXML. Only
    /// Interpolar_Especifico sets them, so after a clone or reload they keep their defaults.
    /// </summary>
    public float PorcentajeDisparo;
    public bool EjecutarGoTO;

    /// <summary>
    /// Writes the seven jump settings as child nodes of one "Especifico" node. Especifico_FromXML
    /// reads the same node names, so a name changed here must also be changed there.
    /// </summary>
    public override System.Text.StringBuilder Especifico_ToXML()
    {
        PTW_XML CrearXML = new PTW_XML();



        CrearXML.CrearNodo("GotoSIX", GotoSIX);
        CrearXML.CrearNodo("SIXtoGOTO", SIXtoGOTO);
        CrearXML.CrearNodo("GotoKEY", GotoKEY);
        CrearXML.CrearNodo("Times", Times);
        CrearXML.CrearNodo("PingPong", PingPong);
        CrearXML.CrearNodo("GosubBehaviour", GosubBehaviour);
        CrearXML.CrearNodo("PathIDToGoto", PathIDToGoto);


       

        return CrearXML.CrearNodoFinal("Especifico", CrearXML.XML);
    }
    public override void Especifico_FromXML(string Nodo)
    {
        PTW_XML NodoXML = new PTW_XML(Nodo);

        GotoSIX  = helperPTW.buleano(NodoXML.Nodo("GotoSIX", "", "true", true, false, false));
        SIXtoGOTO  = helperPTW.ToLong(NodoXML.Nodo("SIXtoGOTO", "", "true", true, false, false));
        GotoKEY  = NodoXML.Nodo("GotoKEY", "", "true", true, false, false).ToINT();
        Times  = NodoXML.Nodo("Times", "", "true", true, false, false).ToINT();
        PingPong = helperPTW.buleano(NodoXML.Nodo("PingPong", "", "true", true, false, false));
        GosubBehaviour = helperPTW.buleano(NodoXML.Nodo("GosubBehaviour", "", "true", true, false, false));
        PathIDToGoto = helperPTW.ToLong(NodoXML.Nodo("PathIDToGoto", "", "-1", true, false, false));
    }
    /// <summary>
    /// Always returns this, filled from To or From. Nothing is blended, because every field is
    /// either copied or a flag.
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        GotoSIXkey Destino = this;

        GotoSIXkey from = (GotoSIXkey)From;
        GotoSIXkey to = (GotoSIXkey)To;

        Destino.PorcentajeSegmento = PorcentajeSegmento;
        Destino.InterPolarSubkey = true;

        // To's values win when the global helperPTW.Porcentaje lies just around To's position:
        // from 0.002 before it to 0.005 after it, both ends excluded. With To at 0.5, a position
        // of 0.499 falls inside the window (0.498 < 0.499 < 0.505), but 0.497 does not.
        if ((to.PorcentajeSegmento == helperPTW.Porcentaje) || ((to.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje) && (to.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje)))
        {
            Destino.InterPolarSubkey = to.InterPolarSubkey;
            Destino.GotoSIX = to.GotoSIX;
            Destino.SIXtoGOTO = to.SIXtoGOTO;
            Destino.GotoKEY = to.GotoKEY;
            Destino.Times = to.Times;
            Destino.PingPong = to.PingPong;
            Destino.GosubBehaviour = to.GosubBehaviour;
            Destino.enabled = to.enabled;
            // The trigger position is taken from To's own segment position, so the key records
            // where the jump fired.
            Destino.PorcentajeDisparo = to.PorcentajeSegmento;
            Destino.PathIDToGoto = to.PathIDToGoto;
        }
        else
        {
            // A non-zero sub-segment fraction means the position is part way between keys. In that
            // case EjecutarGoTO is cleared and PorcentajeDisparo keeps its current value.
            if (PorcentajeSUBsegmento != 0)
            {
                Destino.InterPolarSubkey = from.InterPolarSubkey;
                Destino.GotoSIX = from.GotoSIX;
                Destino.SIXtoGOTO = from.SIXtoGOTO;
                Destino.GotoKEY = from.GotoKEY;
                Destino.Times = from.Times;
                Destino.PingPong = from.PingPong;
                Destino.GosubBehaviour = from.GosubBehaviour;
                Destino.enabled = from.enabled;
                Destino.PathIDToGoto = from.PathIDToGoto;
                Destino.EjecutarGoTO = false;
                Destino.enabled = from.enabled;
            }
            else
            {
                // At exactly zero sub-segment the position sits on From itself. There, From's
                // EjecutarGoTO and segment position are carried over as the trigger state.
                Destino.InterPolarSubkey = from.InterPolarSubkey;
                Destino.GotoSIX = from.GotoSIX;
                Destino.SIXtoGOTO = from.SIXtoGOTO;
                Destino.GotoKEY = from.GotoKEY;
                Destino.Times = from.Times;
                Destino.PingPong = from.PingPong;
                Destino.GosubBehaviour = from.GosubBehaviour;
                Destino.EjecutarGoTO = from.EjecutarGoTO;
                Destino.enabled = from.enabled;
                Destino.PathIDToGoto = from.PathIDToGoto;
                Destino.PorcentajeDisparo = from.PorcentajeSegmento;
            }

        }

        return Destino;
    }


}
/// <summary>
/// A property type for 2D text meshes. It stores no specific data: its XML node is empty and
/// reading it back does nothing.
/// </summary>
public class PropiedadTexhMesh2D : PropiedadObjetoPTW
{
    /// <summary>
    /// Both constructor arguments are ignored; only the property type is set.
    /// </summary>
    public PropiedadTexhMesh2D(GameObject GameObject, bool CargandoFromXML)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.TextMesh2D;
    }
    /// <summary>
    /// The texture and material number are ignored. The only effect is calling DesResaltar on the
    /// AssetMoverYGenerarPath component of the property's GameObject.
    /// </summary>
    public override void AplicarTextura(Texture2D Textura, int MaterialNumero)
    {
        GameObject.GetComponent<AssetMoverYGenerarPath>().DesResaltar();
    }
    public override void AplicarTo(GameObject Objeto)
    {

    }

    /// <summary>
    /// Returns this unchanged. The casts throw InvalidCastException if either key is of another
    /// type, and the reassignments of From and To change only the local parameters.
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento1, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        From = (PropiedadTexhMesh2D)From;
        To = (PropiedadTexhMesh2D)To;
        if (!(From as PropiedadTexhMesh2D).InterPolarSubkey) To = From;
        if (PorcentajeSegmento == 1f) From = To;

        return this;
    }
    public TMP_Text textComponent;
    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML CrearXML = new PTW_XML();


        return CrearXML.CrearNodoFinal("Especifico", CrearXML.XML);
    }
    public override void Especifico_FromXML(string XML1)
    {

    }
}

/// <summary>
/// Depth-of-field settings for a camera: focus distance, aperture, focal length and autofocus. They
/// are read from a PostProcessVolumePTW on the camera and applied back through it. A new key starts
/// disabled.
/// </summary>
public class FocalCameraPTW : PropiedadObjetoPTW
{
    public FocalCameraPTW(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.FocalsCamera;
        enabled = false;
        this.Path = Path;
    }

    public float focusDistance;
    public float aperture;
    public float focalLength;
    public bool AutoFocus;
    /// <summary>
    /// SpeedFocus is stored as 2 divided by the volume's autofocus speed; see FromCamera.
    /// </summary>
    public float SpeedFocus = 5;

    /// <summary>
    /// Wraps the base XML in an extra "FocalCamera" node, so this XML nests one level deeper than
    /// that of the other key types.
    /// </summary>
    public override StringBuilder ToXML()
    {
        PTW_XML Crear = new PTW_XML();
        Crear.XML = base.ToXML();
        return Crear.CrearNodoFinal("FocalCamera", Crear.XML);
    }

    public override System.Text.StringBuilder Especifico_ToXML()
    {
        PTW_XML CrearXML = new PTW_XML();


        CrearXML.XML.Append(CrearNodoEnfoque());
        return CrearXML.CrearNodoFinal("Especifico", CrearXML.XML);
    }
    /// <summary>
    /// Uses short tag names (At, Sp, fd, ap, fl), which Especifico_FromXML must match. When a tag
    /// is missing, FromXML falls back to "0" for At and "5" for each of the others.
    /// </summary>
    public System.Text.StringBuilder CrearNodoEnfoque()
    {
        PTW_XML CrearXML = new PTW_XML();

        CrearXML.CrearNodo("At", AutoFocus);
        CrearXML.CrearNodo("Sp", SpeedFocus);
        CrearXML.CrearNodo("fd", focusDistance);
        CrearXML.CrearNodo("ap", aperture);
        CrearXML.CrearNodo("fl", focalLength);

        return CrearXML.XML;
    }
    public override void Especifico_FromXML(string Nodo)
    {
        PTW_XML NodoXML = new PTW_XML(Nodo);

        AutoFocus = NodoXML.Nodo("At", "", "0", true, false, false).toBool();
        SpeedFocus = NodoXML.Nodo("Sp", "", "5", true, false, false).ToFloat();
        focusDistance = NodoXML.Nodo("fd", "", "5", true, false, false).ToFloat();
        aperture = NodoXML.Nodo("ap", "", "5", true, false, false).ToFloat();
        focalLength = NodoXML.Nodo("fl", "", "5", true, false, false).ToFloat();
    }

    /// <summary>
    /// Chooses the flags from one neighbour, then either blends the four numbers or holds From's
    /// numbers, depending on the InterPolarSubkey just chosen.
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        FocalCameraPTW Destino = this;

        FocalCameraPTW from = (FocalCameraPTW)From;
        FocalCameraPTW to = (FocalCameraPTW)To;

        Destino.PorcentajeSegmento = PorcentajeSegmento;
        Destino.InterPolarSubkey = true;

        // A segment position of 0.9999 or more counts as the end of the segment, so a value such
        // as 0.99995 still takes To's flags and enabled state despite float rounding.
        if (PorcentajeSegmento >= 0.9999f)
        {
            Destino.InterPolarSubkey = to.InterPolarSubkey;

            Destino.AutoFocus = to.AutoFocus;
            Destino.SpeedFocus = to.SpeedFocus;
            Destino.focusDistance = to.focusDistance;
            Destino.aperture = to.aperture;
            Destino.focalLength = to.focalLength;
            Destino.enabled = to.enabled;
        }
        else
        {
            Destino.InterPolarSubkey = from.InterPolarSubkey;
            Destino.AutoFocus = from.AutoFocus;
            Destino.enabled = from.enabled;
        }

        // With To's InterPolarSubkey false, even at the segment end the numbers fall through to
        // the else branch and hold From's values rather than To's.
        if (Destino.InterPolarSubkey == true)
        {
            // SpeedFocus goes through FloatPTW.Lerp while the other three use
            // floatExtensions.Lerp. All four get the same fraction and TweenType.
            Destino.SpeedFocus = FloatPTW.Lerp(from.SpeedFocus, to.SpeedFocus, (float)PorcentajeSUBsegmento, TweenType);
            Destino.focusDistance = floatExtensions.Lerp(from.focusDistance, to.focusDistance, PorcentajeSUBsegmento, TweenType);
            Destino.aperture = floatExtensions.Lerp(from.aperture, to.aperture, PorcentajeSUBsegmento, TweenType);
            Destino.focalLength = floatExtensions.Lerp(from.focalLength, to.focalLength, PorcentajeSUBsegmento, TweenType);
        }
        else
        {
            Destino.SpeedFocus = from.SpeedFocus;
            Destino.focusDistance = from.focusDistance;
            Destino.aperture = from.aperture;
            Destino.focalLength = from.focalLength;
        }



        return Destino;
    }
    /// <summary>
    /// Adds nothing to the base interpolation.
    /// </summary>
    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW Key1, float PorcentajeSegmento, PathGameObject Path)
    {
        return base.Interpolar(Key1, PorcentajeSegmento, Path);
    }    
    /// <summary>
    /// The copy shares this key's Path reference and gets every field that survives the XML round
    /// trip.
    /// </summary>
    public FocalCameraPTW Clone()
    {
        FocalCameraPTW nuevopath1 = new FocalCameraPTW(Path);
        nuevopath1.FromXML(this.ToXML());
        return nuevopath1;
    }
    public override void FromAsset(AssetBase asset)
    { FromCamera(((Asset)asset).Camara); }
    /// <summary>
    /// Applying goes from the asset to its Camara, then to the first PostProcessVolumePTW found
    /// among the camera's children, inactive ones included. That volume does the actual work in
    /// DepthOfFieldToCamera.
    /// </summary>
    internal void ToCamera(Asset Asset)
    {
        ToCamera(Asset.Camara);
    }
    internal void ToCamera(Camera Camara)
    {
        ToCamera(Camara.GetComponentInChildren<PostProcessVolumePTW>(true));
    }
    /// <summary>
    /// A camera with no such volume leaves the argument null. Any exception raised by the call is
    /// rethrown unchanged.
    /// </summary>
    void ToCamera(PostProcessVolumePTW PostProcessVolumePTW)
    {
        try
        {
            PostProcessVolumePTW.DepthOfFieldToCamera(this);
        }
        catch (System.Exception)
        {
            throw;
        }
    }
    /// <summary>
    /// Reads the live depth-of-field state into this key, the reverse of ToCamera. The key's
    /// enabled flag mirrors whether the effect is active.
    /// </summary>
    public void FromCamera(Camera Camara)
    {

        try
        {
            // The volume is searched for in children, including inactive ones. ToCamera searches
            // the same way, so a volume placed on a child is found both here and when applying.
            PostProcessVolumePTW ppv = Camara.GetComponentInChildren<PostProcessVolumePTW>(true);
            var dof = ppv.DepthOfField;

            enabled = dof.active;
            focusDistance = dof.focusDistance.value;
            aperture = dof.aperture.value;
            focalLength = dof.focalLength.value;
            AutoFocus = ppv.Autofocus;
            // Converts the volume's speed into SpeedFocus as 2 divided by it: a speed of 0.5 gives
            // 4, and a speed of 4 gives 0.5. Because this is float division, a speed of 0 gives
            // infinity, not an exception.
            SpeedFocus = (2.0f) / ppv.VelocidadAutofocos;
        }
        catch (System.Exception)
        {
            throw;
        }
    }


}
/// <summary>
/// A key holding a single zoom value, which defaults to 59.9 and is blended between keys.
/// </summary>
public class CZoom : PropiedadObjetoPTW
{

    public CZoom()
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Zoom;
    }
    public float Value = 59.9f;
    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML CrearXML = new PTW_XML();



        CrearXML.CrearNodo("Val", this.Value);
        return CrearXML.CrearNodoFinal("Especifico", CrearXML.XML);
    }


    public override void Especifico_FromXML(string Nodo)
    {
        PTW_XML NodoXML = new PTW_XML(Nodo);

        // Reads the "Val" node written by Especifico_ToXML and converts it with helperPTW.ToFloat.
        this.Value = helperPTW.ToFloat(NodoXML.Nodo("Val", "60", "0", true, false, false));
    }


    /// <summary>
    /// Always blends, whatever the From key's InterPolarSubkey is, and writes into this.
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        CZoom Destino = this;

        CZoom from = (CZoom)From;
        CZoom to = (CZoom)To;

        Destino.PorcentajeSegmento = PorcentajeSegmento;
        Destino.InterPolarSubkey = true;

        Destino.Value = FloatPTW.Lerp(from.Value, to.Value, PorcentajeSUBsegmento, TweenType);

        return Destino;

    }
    /// <summary>
    /// Makes a new key between this one and To from an absolute segment position. It first turns
    /// that position into a local fraction: with this at 0.2, To at 0.6 and a position of 0.3, the
    /// fraction is 0.1 / 0.4 = 0.25. The result stores that fraction, not the position, as its
    /// PorcentajeSegmento.
    /// </summary>
    public CZoom Interpolar(CZoom To, float PorcentajeSegmento)
    {
        CZoom Destino = new CZoom();

        float PercentageSub = 0;

        float A = PorcentajeSegmento - this.PorcentajeSegmento;
        float B = To.PorcentajeSegmento - this.PorcentajeSegmento;

        // If both keys share a segment position, B is zero and the float division yields NaN or
        // infinity, which then goes into Lerp.
        PercentageSub = A / B;
        Destino.PorcentajeSegmento = PercentageSub;
        Destino.InterPolarSubkey = true;


        Destino.Value = FloatPTW.Lerp(Value, To.Value, PercentageSub, TweenType);

        return Destino;
    }
    /// <summary>
    /// Copies every serialized field into Destino but keeps Destino's own segment position. That
    /// position is saved before the XML round trip and restored afterwards, since FromXML would
    /// replace it.
    /// </summary>
    public void CopyTo(ref CZoom Destino)
    {
        float Porcentaje = Destino.PorcentajeSegmento;
        Destino.FromXML(this.ToXML());
        Destino.PorcentajeSegmento = Porcentaje;
    }
    internal CZoom Clone()
    {
        var zoom = new CZoom();
        zoom.FromXML(this.ToXML());
        return zoom;
    }
}
/// <summary>
/// Motion blur settings, disabled by default, blended number by number between keys.
/// </summary>
public class CMotionBlur : PropiedadObjetoPTW
{
    public CMotionBlur()
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.MotionBlur;
        enabled = false;
    }
    public float QualitySteps = 6;
    public float MotionScale = 6;
    public float MinVelocity = 1;
    public float MaxVelocity = 10;
    public float ShutterAngle = 270;
    public int SampleCount = 10;
    public float FrameBlending = 0.25f;



    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML CrearXML = new PTW_XML();



        CrearXML.CrearNodo("qs", QualitySteps); ;
        CrearXML.CrearNodo("Ms", MotionScale); ;
        CrearXML.CrearNodo("Minv", MinVelocity); ;
        CrearXML.CrearNodo("Maxv", MaxVelocity); ;
        CrearXML.CrearNodo("SA", ShutterAngle); ;
        CrearXML.CrearNodo("SC", SampleCount);
        CrearXML.CrearNodo("FB", FrameBlending);
        return CrearXML.CrearNodoFinal("Especifico", CrearXML.XML);
    }
    public override void Especifico_FromXML(string Nodo)
    {
        PTW_XML NodoXML = new PTW_XML(Nodo);



        // Missing nodes fall back to the fixed strings shown here for the first four values. The
        // last three fall back to their current field values, so a partial node keeps whatever the
        // key already held.
        QualitySteps = helperPTW.ToFloat(NodoXML.Nodo("qs", "6", "0", true, false, false));
        MotionScale = helperPTW.ToFloat(NodoXML.Nodo("Ms", "6", "0", true, false, false));
        MinVelocity = helperPTW.ToFloat(NodoXML.Nodo("Minv", "0.2", "0", true, false, false));
        MaxVelocity = helperPTW.ToFloat(NodoXML.Nodo("Maxv", "45", "0", true, false, false));
        ShutterAngle = NodoXML.Nodo("SA", ShutterAngle.ToString()).ToFloat();
        SampleCount = NodoXML.Nodo("SC", SampleCount.ToString()).ToINT();
        FrameBlending = NodoXML.Nodo("FB", FrameBlending.ToString()).ToFloat();

    }

    /// <summary>
    /// The enabled state always comes from From, so a blur switched on at To takes effect only once
    /// To becomes the From key.
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        CMotionBlur Destino = this;

        CMotionBlur from = (CMotionBlur)From;
        CMotionBlur to = (CMotionBlur)To;

        Destino.PorcentajeSegmento = PorcentajeSegmento;
        Destino.InterPolarSubkey = true;

        Destino.enabled = from.enabled;

        Destino.QualitySteps = FloatPTW.Lerp(from.QualitySteps, to.QualitySteps, PorcentajeSUBsegmento, TweenType);
        Destino.MotionScale = FloatPTW.Lerp(from.MotionScale, to.MotionScale, PorcentajeSUBsegmento, TweenType);
        Destino.MinVelocity = FloatPTW.Lerp(from.MinVelocity, to.MinVelocity, PorcentajeSUBsegmento, TweenType);
        Destino.MaxVelocity = FloatPTW.Lerp(from.MaxVelocity, to.MaxVelocity, PorcentajeSUBsegmento, TweenType);
        Destino.ShutterAngle = FloatPTW.Lerp(from.ShutterAngle, to.ShutterAngle, PorcentajeSUBsegmento, TweenType);
        // SampleCount is blended as a float and the cast truncates it toward zero. For example, a
        // blended 11.5 becomes 11.
        Destino.SampleCount = (int)FloatPTW.Lerp(from.SampleCount, to.SampleCount, PorcentajeSUBsegmento, TweenType);
        Destino.FrameBlending = FloatPTW.Lerp(from.FrameBlending, to.FrameBlending, PorcentajeSUBsegmento, TweenType);
        return Destino;
    }
    /// <summary>
    /// Works like CZoom.Interpolar: a new key at the local fraction (position − this) / (To −
    /// this), with the same zero-width risk when both positions are equal.
    /// </summary>
    public CMotionBlur Interpolar(CMotionBlur To, float PorcentajeSegmento)
    {
        CMotionBlur Destino = new CMotionBlur();

        float PercentageSub = 0;

        float A = PorcentajeSegmento - this.PorcentajeSegmento;
        float B = To.PorcentajeSegmento - this.PorcentajeSegmento;

        PercentageSub = A / B;
        Destino.PorcentajeSegmento = PercentageSub;
        Destino.InterPolarSubkey = true;

        Destino.QualitySteps = FloatPTW.Lerp(QualitySteps, To.QualitySteps, PercentageSub, TweenType);
        Destino.MotionScale = FloatPTW.Lerp(MotionScale, To.MotionScale, PercentageSub, TweenType);
        Destino.MinVelocity = FloatPTW.Lerp(MinVelocity, To.MinVelocity, PercentageSub, TweenType);
        Destino.MaxVelocity = FloatPTW.Lerp(MaxVelocity, To.MaxVelocity, PercentageSub, TweenType);
        Destino.ShutterAngle = FloatPTW.Lerp(ShutterAngle, To.ShutterAngle, PercentageSub, TweenType);
        Destino.SampleCount = (int)FloatPTW.Lerp(SampleCount, To.SampleCount, PercentageSub, TweenType);
        Destino.FrameBlending = FloatPTW.Lerp(FrameBlending, To.FrameBlending, PercentageSub, TweenType);
        return Destino;
    }
    public void ToCamera(UnityEngine.Rendering.PostProcessing.PostProcessVolume PostEffect)
    {
    }
    public void ToCamera(UnityEngine.Camera Camara, UnityEngine.Rendering.PostProcessing.PostProcessVolume PostEffect)
    {
        ToCamera(this, Camara, PostEffect);
    }
    public void ToCamera(CMotionBlur mB, UnityEngine.Camera Camara, UnityEngine.Rendering.PostProcessing.PostProcessVolume PostEffect)
    {
    }
    /// <summary>
    /// Keeps Destino's segment position across the XML copy, as CZoom.CopyTo does.
    /// </summary>
    public void CopyTo(ref CMotionBlur Destino)
    {
        float Porcentaje = Destino.PorcentajeSegmento;
        Destino.FromXML(this.ToXML());
        Destino.PorcentajeSegmento = Porcentaje;
    }
    internal CMotionBlur Clone()
    {
        var zoom = new CMotionBlur();
        zoom.FromXML(this.ToXML());
        return zoom;
    }
}
