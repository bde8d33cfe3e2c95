/*
 * Edits one horizon layer. Init fills the combo's icon list with one entry per Voxeland land type,
 * stores the layer and texture index, and calls ToForm. ToForm shows the chosen list texture, or
 * the texture on the horizon material for index -1, plus the tiling and tint. Picking an icon, or
 * changing the tint through the callback set in Awake, calls ToHorizon. ToHorizon writes texture,
 * tiling and tint to EnviromentPTW.Horizon and refreshes its material. The cargando flag stops
 * ToForm's own widget updates from triggering it.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using GPUInstancer;

public class LeyerHorizonModifierController : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until Init assigns the layer this editor controls.
    /// </summary>
    public int LayerIndex = -1;
    private ListViewIcons ListviewIcons;
    public RawImage Imagen;
    public ComboboxIcons Combo;
    public SliderPTW Tiling_X;
    public SliderPTW Tiling_Y;
    public GPUInstancer.ColorPicker TintColor;

    private bool cargando;
    private int IndexTexture;
    private void Awake()
    {
        TintColor.SetOnValueChangeCallback(ToHorizon);
    }
    public void onTextureSelected()
    {
        if (cargando)
            return;
    }

    public void ListviewIcons_onSelect(int index, ListViewItem Item)
    {
        if (cargando)
            return;
        IndexTexture = index;
        Imagen.texture = ((ListViewIconsItemComponent)Item).Icon.mainTexture;
        ToHorizon();
    }

    public void ToForm()
    {
        cargando = true;
        if (IndexTexture != -1)
        {
            Combo.Set(ListviewIcons.DataSource[IndexTexture]);
            Imagen.texture = ListviewIcons.DataSource[IndexTexture].Icon.texture;
        }
        else
        {
            Imagen.texture = EnviromentPTW.Horizon.GetTextura(LayerIndex);
        }
        Vector2 Tiling = EnviromentPTW.Horizon.GetTilingLayer(LayerIndex);
        Tiling_X.value = Tiling.x;
        Tiling_Y.value = Tiling.y;
        TintColor.Color = EnviromentPTW.Horizon.GetTinColorLayer(LayerIndex);
        cargando = false;
    }

    public void ToHorizon()
    {
        if (cargando)
            return;

        EnviromentPTW.Horizon.SetTexura(LayerIndex, IndexTexture);

        EnviromentPTW.Horizon.SetTilingLayer(LayerIndex, new Vector2(Tiling_X.value, Tiling_Y.value));
        EnviromentPTW.Horizon.SetTinColorLayer(LayerIndex, TintColor.Color);
        EnviromentPTW.Horizon.UpdateMaterial();
    }
    public void Init(int LayerIndex, int IndexTexture)
    {
        ListviewIcons = Combo.ListView;

        this.LayerIndex = LayerIndex;
        // The list is cleared first, so repeated Init calls, one on each accordion reopen, do not
        // duplicate entries.
        ListviewIcons.Clear();
        var TL = EnviromentPTW.Voxeland.landTypes;
        int Length = EnviromentPTW.Voxeland.landTypes.array.Length;
        for (int i = 0; i < Length; i++)
        {
            ListViewIconsItemDescription LVID = new ListViewIconsItemDescription();
            Texture T = EnviromentPTW.DameTexturaEnviromentIcon(i);
            // The icon must be a Texture2D for this cast, and the sprite spans the whole texture
            // with a centred pivot. The entry name is the texture name plus the land index, so
            // texture X at index 3 gives X_3.
            LVID.Icon = Sprite.Create((Texture2D)T, new Rect(0, 0, T.width, T.height), new Vector2(0.5f, 0.5f));
            LVID.Name = T.name + "_" + i;
            ListviewIcons.Add(LVID);
        }
        this.IndexTexture = IndexTexture; 
        ToForm();
    }
}
