/*
 * A single material cell in the thumbnail grid, owned by a MateriaslItemRow. Init binds a
 * MaterialItemData to the cell, showing its thumbnail, a tooltip and, for user materials only, the
 * edit button. A click hands the data back to the PanelMaterialesController that was passed in,
 * and the PonerFoto overloads let the panel or the row swap the thumbnail once it has been
 * rendered.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using PorralCore;

public class MaterialItemController : EnhancedScrollerCellView
{
    [HideInInspector]
    public PanelMaterialesController PanelMaterialesController;
    public MaterialItemData MaterialItemData;
    public RawImage Foto;
    public ToolTipBlack ToolTip;
    public GameObject EditarMaterial;
    public Camera CameraMaterialPreview;
    public MeshRenderer Esfera;
    public delegate void SelectedChangedDelegate(bool val);
    public SelectedChangedDelegate selectedChanged;
    private bool _selected;
    public bool ItemControllerSolo;
    /// <summary>
    /// The setter raises selectedChanged only when the value actually changes, so assigning the
    /// same value twice fires nothing.
    /// </summary>
    public bool Selected
    {
        get { return _selected; }
        set
        {
            if (_selected != value)
            {
                _selected = value;
                if (selectedChanged != null)
                {
                    selectedChanged(_selected);
                }
            }
        }
    }
    public int DataIndex { get; private set; }

    public void Awake()
    {

    }
    /// <summary>
    /// A null panel leaves any previously assigned controller in place, so clicks keep going to the
    /// earlier panel.
    /// </summary>
    public void Init(MaterialItemData MaterialItemData,PanelMaterialesController PanelMaterialesController)
    {
        if(PanelMaterialesController != null)
        {
            this.PanelMaterialesController = PanelMaterialesController;
        }
        this.MaterialItemData = MaterialItemData;
        if (ToolTip == null) ToolTip = GetComponentInChildren<ToolTipBlack>(true);
        // The tooltip shows only the text before the first '#'; for example, "Brick#12" displays
        // "Brick".
        ToolTip.Mensaje = MaterialItemData.Name.Split("#".ToCharArray())[0];
        Foto.texture = MaterialItemData.Foto;

        if (EditarMaterial)
        {
            // The edit control is shown only for materials in the User group.
            EditarMaterial.SetActive(MaterialItemData.GrupoMaterial == GrupoMaterial.User);
        }

    }
    public void Seleccionado_Click()
    {
        if(PanelMaterialesController != null)
        {
            PanelMaterialesController.MaterialSeleccionado(MaterialItemData);

        }
    }

    /// <summary>
    /// Copies the render texture into a new ARGB32 Texture2D of the same size on the GPU with
    /// Graphics.CopyTexture, so the thumbnail stays valid after the render texture is reused; the
    /// new texture is also returned to the caller.
    /// </summary>
    internal Texture PonerFoto(RenderTexture targetTexture)
    {
        Texture2D Foto1;

        Foto1 = new Texture2D(targetTexture.width, targetTexture.height, TextureFormat.ARGB32, false);

        Graphics.CopyTexture(targetTexture, Foto1);
        this.Foto.texture = Foto1;
        return Foto1;
    }
    internal void PonerFoto(Texture2D Foto1)
    {

        this.Foto.texture = Foto1;

    }


    internal void PonerFoto(Texture Foto1)
    {
        this.Foto.texture = Foto1;

    }

    internal void Visible(bool v)
    {
        gameObject.SetActive(v);
    }

    /// <summary>
    /// When ItemControllerSolo is set, the preview camera is shut off as well, so a hidden
    /// standalone cell does not keep rendering.
    /// </summary>
    internal void Hide()
    {
        Visible(false);
        if (ItemControllerSolo)
            CameraMaterialPreview.gameObject.SetActive(false);
    }

    internal void Show()
    {
        Visible(true);
    }
}
