/*
 * Shows one text-effect tag as a row in a list. Init stores the text asset and the tag, puts the
 * name of the tag's specific type into the label, and activates the row. Remove_click deletes the
 * tag from the asset's effect collection, asks the asset to reapply its text effects, and then
 * destroys the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTextEfectController : MonoBehaviour
{
    public Text Nombre;
    public EffectsTextPTW EffectsTextPTW;
    public EffectTextPTW Etiqueta;
    public Asset2DText Asset;
    public void Init(Asset2DText Asset, EffectTextPTW Etiqueta)
    {
        this.Asset = Asset;
        EffectsTextPTW = Asset.Asset2DTextData.EffectsTextPTW;
        this.Etiqueta = Etiqueta;
        ToForm();
        gameObject.SetActive(true);
    }

    public void Remove_click()
    {
        EffectsTextPTW.DelEtiqueta(Etiqueta);
        Asset.UpdateTextEffect();
        DestroyImmediate(gameObject);
    }

    public void ToForm()
    {
        switch (Etiqueta.TipoEffectTextPTW)
        {
            case TipoEffectTextPTW.TipoBehavior:
                Nombre.text = Etiqueta.TipoBehavior.ToString();
                break;
            case TipoEffectTextPTW.TipoRTF:
                Nombre.text = Etiqueta.TipoRTF.ToString();
                break;
            case TipoEffectTextPTW.TipoTypeWritter:
                Nombre.text = Etiqueta.TipoTypeWritter.ToString();
                break;
            // Any other tag type leaves the label text as it was.
            default:
                break;
        }
    }
}
