/*
 * Collects the renderers of one drawn object and applies material items to them in shared or
 * instanced mode. Init picks the LOD group's main renderers when there is one, otherwise every
 * child renderer, and keeps only renderers whose first shared material is not already held.
 * AplicarMaterialAsset matches materials by original name and binds each match to the item.
 * SharedMaterial0 records which mode was applied last, and switching from instanced to shared
 * first rebuilds each renderer's shared materials from the bank.
 */
using SolvotoCore;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RendereresPTW
{
    public List<RendererPTW> Renderers = new List<RendererPTW>();
    public bool SharedMaterial0 = true;//por defecto las mallas tienen los materiales como shared material
    public int Count
    {
        get
        {
            return Renderers.Count;
        }
    }

    public bool ExisteMaterial(Material Mat)
    {
        // Scans the held renderers for one whose first shared material is Mat; finding none gives
        // -1 and so false.
        int ExisteMaterialIndex = Renderers.FindIndex(
               delegate (RendererPTW q)
               {
                   return q.TieneMaterial(Mat);
               }
            );
        return (ExisteMaterialIndex != -1);
    }

    bool TieneLODGroup;
    public void Init(DrawPoligonPTW_Controller DrawPoligonPTW_Controller)
    {
        TieneLODGroup = false;

        List<Renderer> Render;

        if (DrawPoligonPTW_Controller.LODGroup != null&& DrawPoligonPTW_Controller.LODGroup.LODGroup != null)
        {
            Render = DrawPoligonPTW_Controller.LODGroup.RenderersPrincipales;
            TieneLODGroup = true;
        }
        else
        {
            Render = new List<Renderer>(DrawPoligonPTW_Controller.Objeto.GetComponentsInChildren<Renderer>(true));
        }

        try
        {
            int Count = Render.Count;
            int Lodindex = 0;
            for (int i = 0; i < Count; i++)
            {
                RendererPTW R = new RendererPTW();
                if (R.Init(Render[i]))
                {
                    // The LOD index advances only for renderers that are kept, so a skipped
                    // renderer shifts the pairing: with A, B, C where B repeats A's material, A
                    // gets Lods[0] and C gets Lods[1].
                    if (!ExisteMaterial(Render[i].sharedMaterial))
                    {
                        if (TieneLODGroup)
                        {
                            R.LOD = DrawPoligonPTW_Controller.LODGroup.Lods[Lodindex];
                            R.LODRenderIndex = Lodindex;
                            Lodindex++;
                        }
                        Renderers.Add(R);
                    }
                    else
                    {
                        DebugPTW.LogWarning("Material común en varios Renderes, por lo tanto este renderer no se añade");
                    }
                }
            }
        }
        catch (Exception)
        {

            // On any failure the controller's LOD group is dropped; renderers added before the
            // failure stay in the list.
            DrawPoligonPTW_Controller.LODGroup = null;
            DebugPTW.LogWarning("Renderes con estructura compleja");
        }
    }
    public void AplicarMaterialAsset(MaterialPropiedad Mat)
    {
        Mat.AplicarTo(this);
    }

    internal void AplicarMaterialAsset(MaterialItemData materialItemData, bool SharedMaterial)
    {
        if (SharedMaterial)
        {
            // While a file is loading, the shared branch does nothing, but SharedMaterial0 is
            // still updated at the end.
            if (!helperPTW.CargandoFichero)
            {
                helperPTW.MaterialesyShaders.BancoSharedMaterials.Add(materialItemData);
                    int Count = Renderers.Count;
                    for (int i = 0; i < Count; i++)
                    {
                        // Rebuilding happens only when moving from instanced to shared mode, and
                        // it runs before the name lookup.
                        if (SharedMaterial && SharedMaterial != SharedMaterial0)
                        {
                            ReestablecerSharedMaterials(Renderers[i], materialItemData.GrupoMaterial);
                        }
                        // Null slots are dropped before matching, and only the first material
                        // whose original name equals the item's name is bound and updated.
                        var matExistente = new List<Material>(Renderers[i].SharedMateriales).FindAll(q => q != null).Find(q => q.nameOriginal() == materialItemData.Name);

                        if (matExistente != null)
                        {
                            materialItemData.material = matExistente;
                            materialItemData.AplicarTo(matExistente);
                        }
                }
            }
        }
        else
        {

            int Count = Renderers.Count;
            for (int i = 0; i < Count; i++)
            {
                // In instanced mode the lookup runs over the renderer's own material instances.
                var matExistente = new List<Material>(Renderers[i].Materiales).FindAll(q => q != null).Find(q => q.nameOriginal() == materialItemData.Name);
                if (matExistente != null)
                {
                    materialItemData.material = matExistente;
                    materialItemData.AplicarTo(matExistente);

                }
            }
        }
        SharedMaterial0 = SharedMaterial;
    }

    void ReestablecerSharedMaterials(RendererPTW rendererPTW, GrupoMaterial GrupoMaterial)
    {


        // Only asset materials are rebuilt; for other groups an error is logged and the renderer
        // is left unchanged.
        if (GrupoMaterial == GrupoMaterial.AssetMaterial)
        {
            List<Material> tmp = new List<Material>(rendererPTW.Materiales);
            List<Material> MaterialesDinamicos = new List<Material>();

            int j = tmp.Count;
            for (int jj = 0; jj < j; jj++)
            {
                // An exception on one material skips only that material.
                try
                {
                    // Each instance's original name is read as a numeric ID. "Silueta" entries and
                    // IDs with no material in the bank are left out, so the new array can be
                    // shorter: three instances with one "Silueta" give at most two.
                    if (tmp[jj].nameOriginal() != "Silueta")
                    {
                        helperPTW.MaterialesyShaders.BancoSharedMaterials.RemoveMaterialesItemDataUser(tmp[jj].nameOriginal().ToLong());

                        Material matExistente = helperPTW.MaterialesyShaders.BancoSharedMaterials.DameShared_or_User_Material(tmp[jj].nameOriginal().ToLong());

                        if (matExistente != null)                        
                        {                        
                            
                            MaterialesDinamicos.Add(matExistente);
                        }
                    }
                    

                    
                }
                catch (Exception ex)
                {

                }
            }
            rendererPTW.SharedMateriales = MaterialesDinamicos.ToArray();
        }
        else
        {
            DebugPTW.LogError("Los Materiales creados por el usurio o del sistema, son simpre SharedMaterial, no se han podido cambiar previamente a Instance material");
        }
        

      
    }

    

    internal void CloneMaterials()
    {
        int Count = Renderers.Count;
        for (int i = 0; i < Count; i++)
        {

            Renderers[i].CloneMaterials();

        }

    }
}
