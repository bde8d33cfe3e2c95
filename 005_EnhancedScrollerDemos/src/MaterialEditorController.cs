/*
 * Edits one MaterialItemData through UI controls. Init binds the material and its parent form, and
 * the texture pickers load a texture from a chosen file and store its ID. ToData copies every
 * control value into the material, flags the material asset cache as changed and forwards the
 * change to the parent form. Two flags share one overlay that blocks editing, with different
 * messages for incompatible materials and for an active dissolver.
 */
using GPUInstancer;
using System;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public partial class MaterialEditorController : MonoBehaviour
{
    public Toggle Emission;
    public GameObject TaparEmision;
    public ColorPicker EmissionColor;
    public CintaMain_MeshEditor CintaMain_MeshEditor;
    public FilePicker_UI FilePicker_UI;
    public MaterialPropiedad_ControllerAsset_PropiedadesFormulario Padre;
    public GameObject TaparTodo;
    public Text TaparTodoText;
    bool _MaterialesNoCompatibles;
    /// <summary>
    /// Shares TaparTodo and its text with MaterialesNoCompatiblesDisolver; whichever setter runs
    /// last decides whether the overlay is shown and which message it carries.
    /// </summary>
    public bool MaterialesNoCompatibles
    {
        get
        {
            return _MaterialesNoCompatibles;
        }
        set
        {
            _MaterialesNoCompatibles = value;
            if (_MaterialesNoCompatibles)
            {
                TaparTodo.SetActive(true);
                TaparTodoText.text = helperPTW.Traducir("No Compatible Materials :-<");
            }
            else
            {
                TaparTodo.SetActive(false);
            }
        }
    }
    bool _MaterialesNoCompatiblesDisolver;
    public bool MaterialesNoCompatiblesDisolver
    {
        get
        {
            return _MaterialesNoCompatiblesDisolver;
        }
        set
        {
            _MaterialesNoCompatiblesDisolver = value;
            if (_MaterialesNoCompatiblesDisolver)
            {
                TaparTodo.SetActive(true);
                TaparTodoText.text = helperPTW.Traducir("Disolver Active, can't edit materials :-<");
            }
            else
            {
                TaparTodo.SetActive(false);
            }
        }
    }

 

    public MaterialItemData Material;
    public ColorPicker MainColor;
    public SliderPTW Smoothness;
    public SliderPTW Metallic;
    public FotoBancoSelectorController MainTexture;
    public FotoBancoSelectorController NormalMap;
    public SpinnerFloat OffsetX;
    public SpinnerFloat OffsetY;
    public SpinnerFloat SizeX;
    public SpinnerFloat SizeY;
    bool Cancel;
    /// <summary>
    /// Must run before any edit handler, since each of them writes to Material. The picker and mesh
    /// editor references are taken from helperPTW here, replacing any set in the Inspector.
    /// </summary>
    public void Init(MaterialPropiedad_ControllerAsset_PropiedadesFormulario Padre, MaterialItemData MaterialEditando)
    {
        this.Padre = Padre;
        Material = MaterialEditando;
        CintaMain_MeshEditor = helperPTW.CintaMain_MeshEditor;
        FilePicker_UI = helperPTW.FilePicker_UI;
        Toform();
    }

 
    public void MainTexture_Quitar()
    {
        Material.IDMainTexture = -1;
        ToData();
        Toform();
    }

    public void NormalTexture_Quitar()
    {
        Material.IDNormalTexture = -1;
        ToData();
    }

    public void SelectMainTexture_Click()
    {
        // The callback is passed by name with nameof, so renaming SelectMainTexture keeps the
        // string in step.
        FilePicker_UI.Show(gameObject, nameof(SelectMainTexture), TipoFicheros.grafico);
    }
    
    public void SelectNormalMap_Click()
    {
        FilePicker_UI.Show(gameObject, nameof(SelectNormalMap), TipoFicheros.grafico);
    }

    
    public void ToData()
    {
        // Cancel guards against re-entry: a ToData call made while one is still running returns at
        // once. The flag is cleared after the catch, so a failure does not leave editing blocked.
        if (!Cancel)
        {
            HelperCache.CambiadoMaterialAsset = true;
            Cancel = true;
            try
            {
                Material.Color = MainColor.Color;
                Material.Smoothness = Smoothness.value;
                Material.Metallic = Metallic.value;
                Material.MainTextureOffset = new Vector2(OffsetX.Value, OffsetY.Value);
                Material.MainTextureScale = new Vector2(SizeX.Value, SizeY.Value);
                Material.EsModificado = true;
                Material.Emission = Emission.isOn;
                // Only the colour comes from the picker; the stored intensity is carried over
                // unchanged.
                Material.EmissionColorHDR = new ColorHDR(EmissionColor.ColorHDR, Material.EmissionColorHDR.intensidad);
                // The emission cover is shown while emission is off.
                TaparEmision.gameObject.SetActive(!Emission.isOn);
                if (Padre != null)
                {
                    Padre.ToPath();
                }
            }
            catch (Exception ex)
            {

            }
        
            Cancel = false;
        }
       

    }

    public void SelectMainTexture(FileItemDataPTW NombreTexturaEscena)
    {
        // Needs Padre set, because the texture is requested for the parent's asset ID and game
        // object under the slot label "MainTexture".
        TexturaEscena Tex = SIX2D.BancoFotos.DameTexturaPTW(NombreTexturaEscena.Fichero,Padre.Asset.IDAsset, Padre.Asset.GameObject, "MainTexture");
        SelectMainTexture(Tex);
    }

    public void SelectMainTexture(TexturaEscena Tmp)
    {
        // A null texture leaves the material and the form as they were.
        if (Tmp != null)
        {
            Material.IDMainTexture = Tmp.ID;
            ToData();
            Toform();
        }

    }

    public void SelectNormalMap(FileItemDataPTW TexturaEscena)
    {
        TexturaEscena Tmp = SIX2D.BancoFotos.DameTexturaPTW(TexturaEscena.Fichero, Padre.Asset.IDAsset, Padre.Asset.GameObject, "NormalMap");

        if (Tmp != null)
        {
            Material.IDNormalTexture = Tmp.ID;
            ToData();
            Toform();
        }
    }
}

public class MaterialItemController_1 : MonoBehaviour
{
}
