/*
 * Pairs a renderer with one of its materials; UpdateMaterialFrom copies another material's state
 * onto that material.
 */
using UnityEngine;

[System.Serializable]
public struct MaterialYRenderer
{
    public Renderer Renderer;
    public Material Material;
    public MaterialYRenderer(Renderer r, Material m)
    {
        Renderer = r;
        Material = m;

    }

    internal void UpdateMaterialFrom(Material material, bool All)
    {
        Material.UpdateMaterialFrom(material, All);

    }
}
