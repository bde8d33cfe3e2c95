using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using ProBuilder2.Common;

/// <summary>
/// Links a scene object to its asset, path, controller and property panels.
/// </summary>
public class AssetMoverYGenerarPath : MonoBehaviour
{
   
    public bool RotandodesdelPivotedelObjeto= false ;
    public Transform PivotRotation;
    
    public Transform PivotOffset_y_Escala;
    public PathGameObject PathActivo;

    public Asset Asset;
    public ControllerAssets ControllerAssets;

    public TipoGameObject TipoElemento;
   
    public bool SeleccionableConRaton;

    public BasixObject BasixObject;

    public List<TipoPropiedadObjeto> PanelesPropiedades;
    public Transform PivotEscala;
    public GameObject ObjetoPadre;
    /// <summary>Los renderers del objeto con su material normal y su copia de resalte.</summary>
    public List<RenderesYMateriales> RenderesYMateriales = new List<RenderesYMateriales>();

    /// <summary>Vuelve a poner el material normal en cada renderer resaltado.</summary>
    public void DesResaltar()
    {
        for (int i = 0; i < RenderesYMateriales.Count; i++)
        {
            RenderesYMateriales[i].AplicarMaterialNormal();
        }
    }

    /// <summary>
    /// Al soltar el ratón sobre el objeto (o sobre un hijo, AssetMoveryGenerarHijo) su asset pasa a
    /// ser el activo del editor, si se puede seleccionar con el ratón.
    /// </summary>
    public void OnMouseUp()
    {
        if (SeleccionableConRaton && Asset != null)
        {
            helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo = Asset.DrawPoligonPTW_Controller;
        }
    }
}

/// <summary>
/// Keeps a renderer's normal material and a highlight copy of the outline material so the two can
/// be swapped.
/// </summary>
[System.Serializable]
public class RenderesYMateriales
{
    Material MaterialNormal;
    Renderer Renderer;
    Material MaterialResalte;

    public  void Add(Renderer Render)
    {
        MaterialNormal = Render.material;
        Renderer = Render;
        CrearMaterialdeResalte();
    }

    public void CrearMaterialdeResalte()
    {
        // The highlight copies the normal material's texture and color so the object stays
        // recognisable.
        MaterialResalte = new Material(helperPTW.CintaMain.OutLineMaterial);
        MaterialResalte.mainTexture = MaterialNormal.mainTexture;
        MaterialResalte.color = MaterialNormal.color;        
    }

    internal void AplicarMaterialResalte()
    {
        Renderer.sharedMaterial = MaterialResalte;
    }
    internal void AplicarMaterialNormal()
    {
        Renderer.sharedMaterial = MaterialNormal;
    }
}
#if false // second copy of MaterialesObjeto (another version, unused); MaterialesObjeto is built from 001_UnrealTPS/src/MaterialesObjeto.cs
/// <summary>
/// Saves a material's shader, keywords and color so a highlight shader can be put on and taken off
/// the same material.
/// </summary>
[System.Serializable]
public class MaterialesObjeto
{
    string[] shaderKeywords;
    Shader MaterialNormal;
    Color MainColorNormal;
    Material Material;
    public  void Add(Material Material)
    {
        try
        {
            shaderKeywords = Material.shaderKeywords;
            MaterialNormal = Material.shader;
            if (Material.HasProperty("_Color"))
            { 
                MainColorNormal = Material.color;
            }
            this.Material = Material;
            CrearMaterialdeResalte(Material);
        }
        catch(System.Exception)
        {

        }
    }

    public void CrearMaterialdeResalte(Material MaterialNormal)
    {
        
    }

    internal Material AplicarMaterialResalte(Material Material)
    {
        if (this.Material.shader.name.IndexOf("Particles/") == -1)
        {
            // Only materials with no keywords, or just _NORMALMAP, get the shader swap, so
            // restoring them later loses no other keyword.
            if (shaderKeywords.Length == 0 || (shaderKeywords.Length == 1 && shaderKeywords[0] == "_NORMALMAP"))
            {

                this.Material.shader = Material.shader;
                Material.SetFloat("_Outline",0.1f );                
            }            
        }
        
        return this.Material;
    }
    internal void AplicarMaterialNormal()
    {
        if (shaderKeywords.Length == 0 || (shaderKeywords.Length == 1 && shaderKeywords[0] =="_NORMALMAP" ))
        {
            
            Material.shader = MaterialNormal;
            if (Material.HasProperty("_Color"))
            { 
                Material.color = MainColorNormal;
            }
            for (var cont=0;cont<shaderKeywords.Length;cont++ )
            {
                Material.EnableKeyword(shaderKeywords[cont]);
            }
            
        }
    }
}
#endif


/// <summary>
/// Remembers a collider's enabled state so it can be turned off for a while and restored.
/// </summary>
public class ColliderActivo
{
    public Collider Collider;
    public bool EstadoActual;
    public bool ModificadoEstado;
   

    internal void DesactivarCollider()
    {
        // Only the first disable records the state, so repeated calls never save "off" as the
        // state to restore.
        if (ModificadoEstado== false)
        {            
                EstadoActual = Collider.enabled;
                Collider.enabled = false;
                ModificadoEstado = true;            
        }
    }

    internal void ReactivarCollideraEstadoAnterior()
    {        
        Collider.enabled = EstadoActual;
        ModificadoEstado = false;        
    }        
}
