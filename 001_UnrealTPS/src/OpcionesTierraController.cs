/*
 * Edits one Voxeland land block type. Show loads its color, specular, gloss and height into a
 * color picker and five sliders. ToLandBlock copies them back and reapplies the land types to the
 * terrain material. Color changes arrive through the picker's CambiandoColor event, subscribed in
 * Start, and are ignored while cargando is set during Show.
 */
using UnityEngine;
using UnityEngine.UI;
using GPUInstancer;

public class OpcionesTierraController : MonoBehaviour
{
    
    public ColorPicker TintColor;
    Voxeland5.BlockType LandBlock;
    Voxeland5.Voxeland voxeland;
    public Text Caption;
    
    public SliderPTW Specular_V;
    public SliderPTW Specular_M;
    public SliderPTW Gloss_V;
    public SliderPTW Gloss_M;
    public SliderPTW height;
    bool cargando = false;
    
    void Start()
    {
        TintColor.CambiandoColor+= TintColor_CambiandoColor;
    }

    private void TintColor_CambiandoColor()
    {
        if (cargando) return;
        ToLandBlock();
    }

    public void Show(Voxeland5.BlockType LandBlock, Voxeland5.Voxeland voxeland)
    {
        // Set before the picker's color is assigned, so a CambiandoColor raised by that assignment
        // returns early.
        cargando = true;
        TintColor.Color = LandBlock.color;
        
        gameObject.SetActive(true);
        this.LandBlock = LandBlock;
        this.voxeland = voxeland;
        Caption.text = LandBlock.name;

        Specular_M.value = LandBlock.specularM;
        Specular_V.value = LandBlock.specularV;
        Gloss_M.value = LandBlock.glossinessM;
        Gloss_V.value = LandBlock.glossinessV;

        height.value = LandBlock.height;
        cargando = false;
    }

    void Awake()
    {
    }

    private void UpdateDetailSettings(Color obj)
    {
        ToLandBlock();
    }

    public void ToLandBlock()
    {
        if (cargando)
            return;
        LandBlock.specularM = Specular_M.value;
        LandBlock.specularV = Specular_V.value;
        LandBlock.glossinessM = Gloss_M.value;
        LandBlock.glossinessV = Gloss_V.value;
        LandBlock.color = TintColor.Color;

        LandBlock.height = height.value;
        // Reapplies all land types to voxeland.material once the block is updated, so slider edits
        // show on the terrain.
        voxeland.landTypes.ApplyToMaterial(voxeland.material, false);
    }

    public void OK_click()
    {
        gameObject.SetActive(false);
    }
}
