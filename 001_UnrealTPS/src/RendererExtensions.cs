/*
 * Renderer helpers that set shared materials, copy a renderer to another GameObject through the
 * type-specific copiers, and test it against a camera's frustum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class RendererExtensions
{
    public static void SetsharedMaterials1(this Renderer R, Material[] materiales)
    {
        R.sharedMaterials = materiales;
    }

    public static Renderer CopyTo(this Renderer R, GameObject GO)
    {
        // These are exact type checks. Any other renderer type copies nothing and returns the
        // source R itself.
        if (R.GetType() == typeof(MeshRenderer))
        {
            return ((MeshRenderer)R).CopyTo(GO);
        }else
        if (R.GetType() == typeof(SkinnedMeshRenderer))
        {
            return ((SkinnedMeshRenderer)R).CopyTo(GO);
        }
        return R;
    }


/// <summary>
/// Devuelve si un objeto es visible o no 
/// </summary>
/// <param name="camera">Vista de la cámara.</param>
public static bool EsVisibleDesde(this Renderer renderer, Camera camera)    {        
    try
        {
            // True when the world bounding box intersects the frustum, even if something hides the
            // object. Any exception yields false.
            Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(camera);
            return GeometryUtility.TestPlanesAABB(frustumPlanes, renderer.bounds);                    
        }
        catch (Exception ex)
        {
            return false;
        }    


}

}
