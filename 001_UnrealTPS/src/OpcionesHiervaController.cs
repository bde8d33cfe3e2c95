/*
 * Edits one Voxeland grass type from a panel. Show copies its tint, specular and gloss values into
 * a color picker and four sliders. ToMaterial writes them back and reapplies all grass types to
 * the shared grass material. cargando is held while Show fills the controls, so callbacks raised
 * by those assignments don't write half-loaded values back.
 */
using UnityEngine;
using UnityEngine.UI;
using GPUInstancer;

public class OpcionesHiervaController : MonoBehaviour
{
    public ColorPicker TintColor;
    Voxeland5.GrassType Grass;
    Voxeland5.Voxeland voxeland;
    public Text Caption;
    public Slider Specular_V;
    public Slider Specular_M;
    public Slider Gloss_V;
    public Slider Gloss_M;
    bool cargando = false;
    
    public void Show(Voxeland5.GrassType Grasstype, Voxeland5.Voxeland voxeland)
    {
        cargando = true;
        gameObject.SetActive(true);
        Grass = Grasstype;
        this.voxeland = voxeland;
        Caption.text = Grasstype.name;
        TintColor.Color = Grass.colorTint;

        Specular_M.value = Grass.specularM;
        Specular_V.value = Grass.specularV;
        Gloss_M.value = Grass.glossinessM;
        Gloss_V.value = Grass.glossinessV;
        cargando = false;
    }

    void Awake()
    {
        TintColor.SetOnValueChangeCallback(UpdateDetailSettings);
    }

    private void UpdateDetailSettings(Color obj)
    {
        // ToMaterial sets the tint again from the picker, and it returns early while cargando is
        // set.
        Grass.colorTint = obj;
        ToMaterial();
    }

    public void ToMaterial()
    {
        if (cargando)
            return;
        Grass.colorTint = TintColor.Color;
        Grass.specularM = Specular_M.value;
        Grass.specularV = Specular_V.value;
        Grass.glossinessM = Gloss_M.value;
        Grass.glossinessV = Gloss_V.value;
        
        // Applies every grass type, not only the one being edited, to the grass material.
        voxeland.grassTypes.ApplyToMaterial(voxeland.grassMaterial);
    }

    public void OK_click()
    {
        gameObject.SetActive(false);
    }
    void Update()
    {

    }
}
