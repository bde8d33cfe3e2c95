/*
 * Wraps each material of an object's MeshRenderer in MaterialVolumetricoPTW so that one tiling can
 * be set on all of them at once.
 */
using RTEditor_V12;
using System.Collections.Generic;
using UnityEngine;

public class MaterialesObjeto
{
    public List<MaterialVolumetricoPTW> Materiales=new List<MaterialVolumetricoPTW>();

    public void Init(GameObject Objeto)
    {
        // Renderer.materials returns this renderer's own material instances, so tiling changes do
        // not reach other objects that share the materials.
        Material[] sharedMaterials = Objeto.GetComponent<MeshRenderer>().materials;

        Materiales.Clear();

        for (int i=0;i< sharedMaterials.Length;i++)
        {
            MaterialVolumetricoPTW M = new MaterialVolumetricoPTW();

            M.Material = sharedMaterials[i];
            Materiales.Add(M);
        } 
    }

    internal void AplicarTilling(Vector3 NuevoTiling, Vector2 Multiplicador)
    {
        // Max with a single value returns that value, so this only drops z. Example: scale (2,3,1)
        // times multipliers (0.5,2) sets tiling (1,6) on every material.
        NuevoTiling = new Vector2( Mathf.Max(NuevoTiling.x), Mathf.Max(NuevoTiling.y));
        for (int i = 0; i < Materiales.Count; i++)
        {
            Materiales[i].SetTiling(new Vector2( NuevoTiling.x * Multiplicador.x, NuevoTiling.y * Multiplicador.y));
        }
    }
}
