/*
 * Drives a material editing panel. Init stores the material and its id, copies the material's
 * name, textures and emission colour into the form widgets, puts the material on the preview
 * meshes and shows the panel while disabling the runtime editor object. ToMaterial writes the
 * form's name and textures back into the same material and raises MaterialModificado; the Cancel
 * flag stops that write while ToForm is filling the form. Hide re-enables the runtime editor,
 * deletes the cached photo for the material id, raises Descargado and then clears the material
 * reference, so Init must run again before another edit.
 */
using GPUInstancer;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaterialPropertiesPTW_Controller : MonoBehaviour
{
    public ScreenMaterialController ScreenMaterialController;
    public List<MeshRenderer> Primitivas = new List<MeshRenderer>();
    public Dropdown PrimitivasDrop;
    public InputField Name;
    public FotoBancoSelectorController MainTexture;
    public FotoBancoSelectorController NormalMap;
    public ColorPicker MainColor;
    public SliderPTW Metallic;
    public SliderPTW Smoothness;
    public ColorPicker EmissionColor;
    public Toggle Emission;
    public GameObject TaparEmission;
    public GameObject RTEditorRuntimeEditorApplication;

    public Material Material = null;
    /// <summary>
    /// Set to true while ToForm fills the widgets, so that any ToMaterial call made in the meantime
    /// leaves the material untouched.
    /// </summary>
    bool Cancel = false;

    public delegate void DescargadoDelegado();
    public event DescargadoDelegado Descargado;

    public delegate void MaterialModificadoDelegado(Material mat, long IDMaterial,ColorHDR EmissionColor);
    public event MaterialModificadoDelegado MaterialModificado;

    /// <summary>
    /// Numeric id that ToMaterial appends to the material name after a '#', and that Hide uses to
    /// name the cached photo.
    /// </summary>
    public long IDMaterial;

    void Awake()
    {
    }

    public void Init(Material Mat, long IDMaterial, ColorHDR EmissionColor)
    {

        Material = Mat;
        this.IDMaterial = IDMaterial;
        ToForm(EmissionColor);
        UpdatePrimitivaVisible();
        Show();
    }

    public void Close_click()
    {
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        RTEditorRuntimeEditorApplication.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Deletes the cache entry named after the material id; for example, id 42 gives "42.jpg"
        // in "FotosMateriales".
        HelperCache.BorrarFicheroCache(IDMaterial +  ".jpg", "FotosMateriales");

        RTEditorRuntimeEditorApplication.SetActive(true);

        if (Descargado != null)
        {
            Descargado();
        }
        // The reference is cleared last so that Descargado handlers still see the material; after
        // this, ToForm or ToMaterial need a new Init.
        Material = null;
    }

    public void ToForm(ColorHDR EmissionColor1)
    {
        Cancel = true;

        // Shows only the text before the first '#'; for example, "Madera#42" becomes "Madera",
        // which drops the id suffix that ToMaterial appends.
        Name.text = Material.name.Split('#')[0];
        Texture Tex = Material.GetTexture("_MainTex");
        TexturaEscena tex = SIX2D.BancoFotos.DameTexturaPTW(Tex);
        if (tex != null)
        {
            MainTexture.Init(tex.ID);
        }
        else
        {
            // Passed when the photo bank returns no entry for the material's texture.
            MainTexture.Init(-1);
        }
        Tex = Material.GetTexture("_NormalMap");
        tex = SIX2D.BancoFotos.DameTexturaPTW(Tex);
        if (tex != null)
        {
            NormalMap.Init(tex.ID);
        }
        else
        {
            NormalMap.Init(-1);
        }

        // Only the colour goes into the picker; the intensity of the given ColorHDR is not used
        // here.
        EmissionColor.Color = EmissionColor1.color;

        Cancel = false;
    }

    public void Primitiva_Click()
    {
        UpdatePrimitivaVisible();
    }

    /// <summary>
    /// Puts the edited material on every preview mesh but activates only the one whose index
    /// matches the dropdown value, and makes that one the drag rotation target. If the dropdown
    /// value is out of range, all previews are hidden and the rotation target stays as it was.
    /// </summary>
    public void UpdatePrimitivaVisible()
    {
        int m = Primitivas.Count;
        for (int a = 0; a < m; a++)
        {
            Primitivas[a].sharedMaterial = Material;

            Primitivas[a].gameObject.SetActive((a == PrimitivasDrop.value));
            if ((a == PrimitivasDrop.value))
            {
                this.ScreenMaterialController.ObjetoMaterialActivo = Primitivas[a].transform;
            }
        }
    }

    public void ToMaterial()
    {
        if (!Cancel)
        {
            // Rebuilds the name as text#id; for example, "Madera" with id 42 gives "Madera#42",
            // which ToForm splits back apart.
            Material.name = Name.text + "#" + IDMaterial;
            if (MainTexture.FotoPTW != null)
            {
                // The main texture takes the processed texture of the selected photo, while the
                // normal map below takes the raw Textura; with no selection, the slot is cleared.
                Material.SetTexture(SIX2D._MainTextureID, MainTexture.FotoPTW.TexturaProcesada);
            }
            else
            {
                Material.SetTexture(SIX2D._MainTextureID, null);
            }


            if (NormalMap.FotoPTW != null)
            {
                Material.SetTexture(SIX2D._NormalMapID, NormalMap.FotoPTW.Textura);
            }
            else
            {
                Material.SetTexture(SIX2D._NormalMapID, null);
            }


            if (MaterialModificado != null)
            {
                // Listeners receive the emission picker's HDR colour wrapped with intensity 0.
                MaterialModificado(Material, IDMaterial, new ColorHDR(EmissionColor.ColorHDR, 0));
            }
        }
    }
}
