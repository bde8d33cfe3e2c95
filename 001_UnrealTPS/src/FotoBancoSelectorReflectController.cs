/*
 * Links a texture field to the FotoBancoSelectorController base. Awake forwards the base
 * OnValueChange, paired with field, to FotoCambiadaReflect, and OnDestroy removes every listener.
 * CargarFotoBancoSelector, which ToControl also runs with IDAsset -1, looks up the field's current
 * texture through SIX2D.BancoFotos.DameTexturaPTW. It selects the returned entry with Init, or
 * falls back to CargarCombo when nothing is returned.
 */
using UnityEngine;

using UnityEngine.UI;
using KWS;
using GPUInstancer;


public class FotoBancoSelectorReflectController : FotoBancoSelectorController
{

    public Text Caption;
    public FieldBaseMIMENIX field;
    public event FotoCambiadaDelegado FotoCambiadaReflect;
    public delegate void FotoCambiadaDelegado(FieldBaseMIMENIX field, TexturaEscena valor);
    

    void Awake()
    {
        OnValueChange.AddListener(FotoCambiada);
    }

    void OnDestroy()
    {
        OnValueChange.RemoveAllListeners();
    }

    private void FotoCambiada(TexturaEscena arg0)
    {
        FotoCambiadaReflect?.Invoke(field, arg0);
    }

    public void CargarFotoBancoSelector(long IDAsset)
    {
        TexturaEscena data=null;

        // field.RootObject must be a MonoBehaviour, or this cast throws.
        var GO = ((MonoBehaviour)field.RootObject).gameObject;

        // Field types other than Texture and Texture2D, and a null texture, leave data null and
        // end in CargarCombo.
        switch (field.Tipo)
        {
            case TypesMIMENIX.Texture:
                var textura = field.GetValue<Texture>();
                if (textura != null)
                    data = SIX2D.BancoFotos.DameTexturaPTW(textura, GO, IDAsset, field.Name,true);
                break;
            case TypesMIMENIX.Texture2D:
                var textura2D = (Texture2D)field.GetValue<Texture>();
                if (textura2D != null)
                    data = SIX2D.BancoFotos.DameTexturaPTW(textura2D, GO, IDAsset, field.Name, true);
                break;
        }

        if (data != null)
        {
            Init(data.ID, GO, IDAsset, field.Name);
        }
        else CargarCombo();
    }

    internal void ToControl()
    {
        CargarFotoBancoSelector(-1);
    }
}
