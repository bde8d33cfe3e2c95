/*
 * Copies one material's state onto another: always the name and the main and normal textures, and
 * with All set also main colour, metallic, smoothness, emission colour and the _EMISSION keyword.
 */
using UnityEngine;

public static partial class MaterialExtensions
{
    internal static void UpdateMaterialFrom(this Material Material, Material material,bool All)
    {
        Material.name = material.name;
        Material.SetTexture(SIX2D._MainTextureID, material.GetTexture(SIX2D._MainTextureID));
        Material.SetTexture(SIX2D._NormalMapID, material.GetTexture(SIX2D._NormalMapID));
        if (All)
        {
            Material.SetColor(SIX2D._MainColorID, material.GetColor(SIX2D._MainColorID));
            Material.SetFloat(SIX2D._MetallicID, material.GetFloat(SIX2D._MetallicID));
            Material.SetFloat(SIX2D._SmoothnessID, material.GetFloat(SIX2D._SmoothnessID));
            Material.SetColor(SIX2D._EmissionColorID, material.GetColor(SIX2D._EmissionColorID));
            // The keyword is mirrored both ways, so a target with emission on loses it when the
            // source has it off.
            if (material.IsKeywordEnabled("_EMISSION"))
            {
                Material.EnableKeyword("_EMISSION");
            }
            else
            {
                Material.DisableKeyword("_EMISSION");
            }

            

        }
    }
}
