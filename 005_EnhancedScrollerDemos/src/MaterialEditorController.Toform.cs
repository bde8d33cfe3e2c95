// The author's own code, missing from the tree: the piece of MaterialEditorController that fills the
// form from the material being edited (Toform), written from its callers (Init, SelectMainTexture,
// MainTexture_Quitar) and ToData beside it, which it mirrors.
using UnityEngine;

public partial class MaterialEditorController : MonoBehaviour
{
    /// <summary>
    /// Pone en el formulario los valores de Material: color, suavidad, metalizado, desplazamiento y
    /// tamaño de la textura, emisión y las dos texturas (principal y normal map). Cancel evita que
    /// los controles, al cambiar, escriban de vuelta en el material (ToData).
    /// </summary>
    public void Toform()
    {
        if (Material == null)
        {
            return;
        }
        bool CancelAnterior = Cancel;
        Cancel = true;
        try
        {
            MainColor.Color = Material.Color;
            Smoothness.value = Material.Smoothness;
            Metallic.value = Material.Metallic;
            OffsetX.Value = Material.MainTextureOffset.x;
            OffsetY.Value = Material.MainTextureOffset.y;
            SizeX.Value = Material.MainTextureScale.x;
            SizeY.Value = Material.MainTextureScale.y;
            Emission.isOn = Material.Emission;
            if (Material.EmissionColorHDR != null)
            {
                EmissionColor.Color = Material.EmissionColorHDR.color;
            }
            TaparEmision.gameObject.SetActive(!Material.Emission);
            if (Padre != null && Padre.Asset != null)
            {
                MainTexture.Init(Material.IDMainTexture, Padre.Asset.GameObject, Padre.Asset.IDAsset, "MainTexture");
                NormalMap.Init(Material.IDNormalTexture, Padre.Asset.GameObject, Padre.Asset.IDAsset, "NormalMap");
            }
        }
        finally
        {
            Cancel = CancelAnterior;
        }
    }
}
