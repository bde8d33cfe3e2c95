/*
 * Wraps one renderer, or one entry of an LOD wrapper, and routes material access to whichever
 * applies. When LOD holds any MR entries, reads and writes go to it at LODRenderIndex; otherwise
 * they go to Renderer.
 */
using SolvotoCore;
using System;
using UnityEngine;

[Serializable]
public class RendererPTW
{
     
    public Renderer Renderer;
    public LODPTW LOD;
    internal int LODRenderIndex;
    public bool TieneLOD { get

        {
            return (LOD != null && LOD.MR.Count>0);
        
        }
    }
    

    public Material[] SharedMateriales { get
        {

            if (TieneLOD)
            {
                return LOD.sharedMaterials(LODRenderIndex);

            }
            else
            {

                return Renderer.sharedMaterials;
            }
            
        }
        set
        {
            if (TieneLOD)
            {
                 LOD.SetsharedMaterials(LODRenderIndex,value);

            }
            else
            {
                // Without an LOD and without a Renderer, nothing is assigned and an error is
                // logged.
                if (Renderer!=null)
                {
                    Renderer.sharedMaterials = value;
                }
                else
                {
                    DebugPTW.logError("RedererPTW sin Renderer definido, no se pueden establecer los Sharedmaterials.!!!");
                }
                


            }
        }
    }
    public Material[] Materiales
    {
        get
        {
            if (TieneLOD)
            {
                return LOD.materials(LODRenderIndex);

            }
            else
            {

                // Renderer.materials hands back per-renderer instances rather than the shared
                // assets.
                return Renderer.materials;
            }

        }
        

    }
    public bool Init(Renderer Renderer)
    {
        var Resultado = true;
        this.Renderer = Renderer;
        return Resultado;
    }

 
    /// <summary>
    /// Compares only the renderer's first shared material.
    /// </summary>
    internal bool TieneMaterial(Material mat)
    {
        return Renderer.sharedMaterial==mat;
    }

    internal void CloneMaterials()
    {
        if (TieneLOD)
        {
            LOD.Clonematerials(LODRenderIndex);

        }
        else
        {

            var mats = Renderer.materials;
            for (int i = 0; i < mats.Length; i++)
            {
                // Each slot gets a new copy, and the whole array is assigned back, since changing
                // the returned array alone does not update the renderer.
                mats[i] = new Material(mats[i]);
            }
            Renderer.materials = mats;
        }
    }
}
