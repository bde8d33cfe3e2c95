/*
 * Holds the scene's water state: the sea volume, the lagoon volumes, floating objects and shaders.
 * FixedUpdate steps every lagoon, then the sea, then every floating object. Refresh and
 * UpdateRenderQueueFOG push material and render-queue changes to the sea and to each lagoon.
 * LagunasAdd and LagunasRemove maintain the lagoon list, and CloseEscena empties it along with the
 * floaters. ToXML/FromXML save and load only the sea level and the sea volume. _Mar must be
 * assigned before most of these methods run, since they dereference it without a check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class AguasPTW
{
 public Texture2D normalMap_WaterDropsIME;

    

    public List<Shader> Shaders = new List<Shader>();
    public List<Buoyancy> ObjetosFlotantes = new List<Buoyancy>();

    public AguaVolumetricaPTW AguaRedondaItem;

    public AguaVolumetricaPTW BoxWater;

    /// <summary>
    /// Private lagoon list, changed only through LagunasAdd, LagunasRemove and CloseEscena, and
    /// read by index through Lagunas.
    /// </summary>
    List<AguaVolumetricaPTW> Lagunasint = new List<AguaVolumetricaPTW>();
    // Entornos Volumétricos
    [ Tooltip("Se rellena al iniciar el script AguaVolumetricaPTW")]
    public AguaVolumetricaPTW _Mar;


    /// <summary>
    /// An index outside 0 to LagunasCount-1 throws ArgumentOutOfRangeException.
    /// </summary>
    public AguaVolumetricaPTW Lagunas(int index)
    {
        return Lagunasint[index];
    }

    [HideInInspector]    public LuxWater_UnderWaterRenderingPTW LuxWater_UnderWaterRenderingPTW;
    /// <summary>
    /// Points the underwater renderer at the camera and starts the camera if its drop effect is
    /// missing. A missing normal map is filled from the controller's Aguas before the camera is
    /// marked active.
    /// </summary>
    public void SetCamUnderWaterActiva(CamaraUnderWaterPTW CamaraUnderWaterPTW)
    {
        LuxWater_UnderWaterRenderingPTW.SetCam(CamaraUnderWaterPTW);
        if (CamaraUnderWaterPTW.WaterDropsIME==null)
        {
            CamaraUnderWaterPTW.Start();
        }
        if (CamaraUnderWaterPTW.WaterDropsIME.NormalMap == null)
        {
            CamaraUnderWaterPTW.WaterDropsIME.NormalMap = EnviromentPTW.EnviromentPTW_Controller.Aguas.normalMap_WaterDropsIME;
        }
        EnviromentPTW.CamaraUnderWaterActiva = CamaraUnderWaterPTW;
    }
    /// <summary>
    /// Returns the first lagoon with a matching AssetID, or null if there is none; the sea is not
    /// searched.
    /// </summary>
    internal AguaVolumetricaPTW DameAgua(long AssetID)
    {
        return Lagunasint.Find (e => e.AssetID == AssetID); 
    }

    /// <summary>
    /// Names must match exactly; returns null when no shader matches.
    /// </summary>
    public Shader DameShader(string nombre)
    {
        return Shaders.Find(e => e.name == nombre);
    }


    public float NivelMar 
        { 
        get { return _Mar.NivelMar; } 
        set { _Mar.NivelMar = value;  } 
    }



    public int LagunasCount { get { return Lagunasint.Count; } }


    #region IMPTW

    public void FixedUpdate()
    {
        //LAGUNAS
        int count = Lagunasint.Count;
        // The count is taken before the loop, so the list must not shrink while lagoons update.
        for ( int i=0;i<count;i++)
        {
            Lagunasint[i].FixedUpdatePTW() ;
        }
        _Mar.FixedUpdatePTW();


        count = ObjetosFlotantes.Count;
        for (int i = 0; i < count; i++)
        {
            ObjetosFlotantes[i].FixedUpdatePTW();
        }
    }


    internal void CloseEscena()
    {
        Lagunasint.Clear();
        ObjetosFlotantes.Clear();
    }
    #endregion

    #region XML
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        // The level is written separately from the sea's own XML, and FromXML reads both back by
        // node name.
        XML.CrearNodo("NivelMar", NivelMar);
        XML.CrearNodo("Mar", _Mar.ToXML());




        return XML.CrearNodoFinal("Aguas", XML.XML);
    }
    public void FromXML(string xml)
    {
        // Any error is logged as a warning and swallowed. If the sea's load fails, the level
        // already set stays in place.
        try
        {

            PTW_XML XML = new PTW_XML(xml);
            NivelMar = XML.Nodo("NivelMar").ToFloat();
            _Mar.FromXML(XML.Nodo("Mar"));


        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("Error en AguasPTW.FromXML:" + ex.Message);
        }
    }
    #endregion



    public void Refresh()
    {
        try
        {
            // Each property set writes back to its material. The first exception stops the
            // remaining lagoons.
            _Mar.AguaVolumetricaPropiedades.ToMaterial();

            int count2 = Lagunasint.Count;
            for (int i = 0; i < count2; i++)
            {
                Lagunasint[i].AguaVolumetricaPropiedades.ToMaterial();
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("Error en AguasPTW.Refresh: " + ex.Message);
        }

    }

    /// <summary>
    /// Last fog state applied. It starts false, so a first call with false does nothing, and
    /// repeated calls with the same value are skipped.
    /// </summary>
    bool FogEnable;
    internal void UpdateRenderQueueFOG(bool enabled)
    {
        if (enabled!= FogEnable)
        {
            FogEnable = enabled;
            _Mar.AguaMeshCollider.UpdateRenderQueueConFog(enabled);
            int count2 = Lagunasint.Count;
            for (int i = 0; i < count2; i++)
            {
                Lagunasint[i].AguaMeshCollider.UpdateRenderQueueConFog(enabled);
            }
        }
    }

    /// <summary>
    /// Forwards the render callback to each floating object in list order.
    /// </summary>
    internal void OnRenderObject()
    {
        int count = ObjetosFlotantes.Count;
        for (int i = 0; i < count; i++)
        {
            ObjetosFlotantes[i].OnRenderObjectPTW();
        }
    }

    /// <summary>
    /// Removes the first matching reference; a lagoon not in the list is ignored.
    /// </summary>
    internal void LagunasRemove(AguaVolumetricaPTW aguaMeshCollider)
    {
        Lagunasint.Remove(aguaMeshCollider);
    }

    /// <summary>
    /// There is no duplicate check, so a lagoon added twice is updated and refreshed twice per
    /// call.
    /// </summary>
    internal void LagunasAdd(AguaVolumetricaPTW aguaMeshCollider)
    {
        Lagunasint.Add(aguaMeshCollider);
    }
}
