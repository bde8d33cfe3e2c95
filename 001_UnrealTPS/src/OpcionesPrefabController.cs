/*
 * Edits the material settings of a prefab properties object from a panel with three color pickers
 * and a cutoff slider. Show fills the controls only for TipoObjectType.Arbol. For any other type,
 * or if filling throws, it hides the panel. Changes from the pickers call ToMaterial, which writes
 * the control values back to the properties object for the Arbol type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GPUInstancer;

public class OpcionesPrefabController : MonoBehaviour
{
    public ColorPicker TintColor;
    public ColorPicker BarkColor;
    public ColorPicker _TranslucencyColor;
    AssetsPrefabsProperties Objectype;
    Voxeland5.Voxeland voxeland;
    public Text Caption;
    public Slider Cutoff;
    bool cargando = false;
    private Material Mat;
    private Material MatBark;
    public void Show(AssetsPrefabsProperties ObjectYpe, Voxeland5.Voxeland voxeland)
    {
        // cargando is cleared only in the Arbol branch, so for hidden types ToMaterial stays
        // blocked.
        cargando = true;
        gameObject.SetActive(true);
        Objectype = ObjectYpe;
        this.voxeland = voxeland;
        Caption.text = ObjectYpe.name;

        try
        {
            switch (ObjectYpe.TipoObjectType)
            {
                case TipoObjectType.NoDefinido:
                    gameObject.SetActive(false);
                    break;

                case TipoObjectType.Arbol:
                    TintColor.Color = ObjectYpe.MatColor;
                    _TranslucencyColor.Color = ObjectYpe.TranslucencyColor;
                    // The slider shows the inverse of the cutoff; e.g. _Cutoff 0.3 shows as 0.7,
                    // and ToMaterial reverses it.
                    Cutoff.value = 1 - ObjectYpe._Cutoff;
                    BarkColor.Color = ObjectYpe.CortezaColor;
                    cargando = false;
                    break;

                default:
                    gameObject.SetActive(false);
                    break;
            }
        }
        catch (Exception)
        {
            // Any exception while filling the controls hides the panel instead of showing partial
            // values.
            gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        TintColor.SetOnValueChangeCallback(UpdateDetailSettings);
        BarkColor.SetOnValueChangeCallback(UpdateDetailSettings);
        _TranslucencyColor.SetOnValueChangeCallback(UpdateDetailSettings);
    }

    private void UpdateDetailSettings(Color obj)
    {
        ToMaterial();
    }

    public void ToMaterial()
    {
        // Skipped while Show is filling the controls, so picker callbacks don't overwrite the
        // loaded values.
        if (cargando)
            return;
        // Only Arbol has settings; NoDefinido and other types write nothing.
        switch (Objectype.TipoObjectType)
        {
            case TipoObjectType.NoDefinido:
                break;

            case TipoObjectType.Arbol:
                Objectype.MatColor = TintColor.Color;
                Objectype.TranslucencyColor = _TranslucencyColor.Color;
                Objectype._Cutoff = 1 - Cutoff.value;
                Objectype.CortezaColor = BarkColor.Color;
                break;
        }
    }


    public void OK_click()
    {
        gameObject.SetActive(false);
    }
    void Update()
    {

    }
}
