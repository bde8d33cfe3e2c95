/*
 * Holds one keyframe of camera post-processing effects plus a lights flag, saves and loads it as
 * XML, and copies its FXPTW settings to or from a camera's PostProcessVolumePTW. Interpolation
 * blends FXPTW between two keys by the sub-segment percentage and switches the lights flag only at
 * the segment's end. When read from an asset, the asset must be an Asset, and a null camera leaves
 * the settings untouched.
 */
using System.Collections.Generic;
using UnityEngine;


public class FXyLuces : PropiedadObjetoPTW
{
    public bool EnabledLights;

    /// <summary>
    /// Turns lights off while keeping effects enabled, unlike the constructor, which starts with
    /// lights on.
    /// </summary>
    public void Reset()
    {

        FXPTW.Enabled = true;
        FXPTW.Reset();

        EnabledLights = false;
    }

    public override void Especifico_FromXML(string XML)
    {
        PTW_XML pTW_XML = new PTW_XML(XML);
        PorcentajeSegmento = helperPTW.ToFloat(pTW_XML.Nodo("P"));
        // The "Enabled" node holds InterPolarSubkey, matching what Especifico_ToXML writes under
        // the same name.
        InterPolarSubkey = helperPTW.buleano(pTW_XML.Nodo("Enabled"));
        EnabledLights = helperPTW.buleano(pTW_XML.Nodo("EnabledLights"));
        FXPTW.FromXML(pTW_XML.Nodo("FXPTW"));
    }

    public override System.Text.StringBuilder Especifico_ToXML()
    {
        PTW_XML pTW_XML = new PTW_XML();
        pTW_XML.CrearNodo("P", PorcentajeSegmento, true);
        pTW_XML.CrearNodo("Enabled", InterPolarSubkey, true);
        pTW_XML.CrearNodo("EnabledLights", EnabledLights, true);
        pTW_XML.CrearNodo(FXPTW.ToXML(), true);
        pTW_XML.CrearNodoFinal("FXyLuces", pTW_XML.XML);

        return pTW_XML.CrearNodoFinal("Especifico", pTW_XML.XML);
    }

    public FXPTW FXPTW = new FXPTW();

    public FXyLuces()
    {
        InterPolarSubkey = true;
        EnabledLights = true;
        FXPTW = new FXPTW();
        FXPTW.Enabled = true;
        FXPTW.ColorGrading = new ColorGradingPTW();

        TipoPropiedadObjeto = TipoPropiedadObjeto.FXyLuces;

    }

    public void ToCamera(Camera Camara)
    {
        // A camera without a PostProcessVolumePTW still goes through, so the private overload
        // receives null.
        PostProcessVolumePTW PostProcesing = Camara != null ? Camara.GetComponent<PostProcessVolumePTW>() : null;
        if (Camara != null)
        {
            ToCamera(PostProcesing);
        }
    }

    public override void FromAsset(AssetBase Asset)
    {
        Camera Camara = ((global::Asset)Asset).Camara;
        PostProcessVolumePTW PostProcesing = Camara != null ? Camara.GetComponent<PostProcessVolumePTW>() : null;
        if (Camara != null)
        {
            FromCamera(Camara, PostProcesing);
        }
    }
    public void Desactivar(Camera Camara)
    {

        // Any failure here, including a null camera, is logged rather than thrown, so callers
        // carry on.
        try
        {
            UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion BL = Camara.GetComponent<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion>();
            if (BL)
            {
                BL.enabled = false;
            }

            UnityStandardAssets.ImageEffects.Tonemapping component = Camara.GetComponent<UnityStandardAssets.ImageEffects.Tonemapping>();
            if (component)
            {
                component.enabled = false;
            }
        }
        catch (System.Exception o)
        {
            Debug.LogError("Error en FXyLuces.Desactivar :: " + o.Message);
        }

    }

    public void ToCamera(FXyLuces subkey1, float PorcentajeSegmento, out FXyLuces BloomInterpolado, PostProcessVolumePTW PostProcesing)
    {
        try
        {
            // Applies a newly built FXyLuces with constructor defaults and hands that same
            // instance back through BloomInterpolado.
            FXyLuces bloomInterpolado = new FXyLuces();
            bloomInterpolado.InterPolarSubkey = true;
            BloomInterpolado = bloomInterpolado;



            bloomInterpolado.ToCamera(PostProcesing);

        }
        catch (System.Exception)
        {
            throw;
        }
    }

    private void ToCamera(PostProcessVolumePTW PostProcesing)
    {
        try
        {
            FXPTW.ToCamera(PostProcesing);
        }
        catch (System.Exception)
        {
            throw;
        }
    }

    public void FromCamera(Camera Camara, PostProcessVolumePTW PostProcesing)
    {

        try
        {
            FXPTW.FromCamera(Camara, PostProcesing);

        }
        catch (System.Exception)
        {
            throw;
        }
    }

    internal void DesactivarBloomCamara()
    {
    }

    public void CopyTo(ref FXyLuces Destino)
    {
        // The destination's segment position is saved first and restored at the end, so it keeps
        // its own place on the timeline whatever the FXPTW copy does.
        float tmpPorcentajeSegmento = Destino.PorcentajeSegmento;
        Destino.EnabledLights = EnabledLights;
        FXPTW.CopyTo(ref Destino.FXPTW);
        Destino.PorcentajeSegmento = tmpPorcentajeSegmento;
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        FXyLuces To1 = (FXyLuces)To;
        FXyLuces From1 = (FXyLuces)From;

        {
            InterPolarSubkey = true;
            // Exact comparison on this instance's own percentage: the lights flag takes the target
            // key's value only at the segment's end and otherwise keeps its current value.
            if (PorcentajeSegmento == 1)
            {
                EnabledLights = To1.EnabledLights;
            }
            // The blend is computed from the current FXPTW object, and its result replaces that
            // object.
            FXPTW = FXPTW.Interpolar(From1.FXPTW, To1.FXPTW, PorcentajeSUBsegmento, TweenType);

        }

        return this;
    }

    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW Key1, float PorcentajeSegmento, PathGameObject Path)
    {
        return base.Interpolar(Key1, PorcentajeSegmento, Path);
    }
}
