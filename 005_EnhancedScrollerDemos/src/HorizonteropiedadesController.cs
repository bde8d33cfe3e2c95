/*
 * Property form for horizon settings that forwards its lifecycle calls to the base form and to an
 * embedded HorizonModifierController. Only the array-based Init subscribes to the modifier's
 * ToPath; when it fires, the base form saves to the path and the active horizon sub-key is
 * refreshed from the asset.
 */
using UnityEngine;
using PorralCore;
using TMPro;
using UnityEngine.UI;
using MoonSharp.Interpreter;

public class HorizonteropiedadesController : PropiedadesFormularioController
{
    public HorizonModifierController Horizonte;

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);

        Horizonte.Init();
        Horizonte.ToPath += ToPath;
    }

    public override void Init(PathGameObject pathObjeto, TipoPropiedadObjeto tipoPropiedad, GameObject scrollBarOpciones, float porcentaje)
    {
        base.Init(pathObjeto, tipoPropiedad, scrollBarOpciones, porcentaje);
        Horizonte.Init();
    }

    public override void Show()
    {

        base.Show();
        gameObject.SetActive(true);

     }

    public override void Hide()
    {

        base.Hide();
        gameObject.SetActive(false);
    }
    public override void ToForm()
    {
        base.ToForm();
        Horizonte.ToForm();
    }

    public override void ToPath()
    {

        // Skipped while the modifier is loading, so filling its controls does not save back to the
        // path.
        if (!Horizonte.Cargando)
        {
            base.ToPath();
            ((CHorizonte)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Horizonte)).FromAsset(Asset);
        }
    }

}
