/*
 * Property form whose overrides all just call the base form, except that Disabled also drops the
 * asset array; a separate before-delete handler hides the form.
 */
using UnityEngine;
using PorralCore;
using TMPro;
using UnityEngine.UI;

public class PBObjectPropertiesController : PropiedadesFormularioController
{

    public Color ColorLinea = Color.green;
    public override void Awake()
    {
        base.Awake();
    }


    public override void ToPath()
    {
        base.ToPath();
    }

    public override void Start()
    {
        base.Start();
        
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
    }


    void Asset_BeforeDeleteEvent()
    {
        Hide();
    }
    public override void Hide()
    {
        base.Hide();
    }


    public override void Disabled()
    {
        base.Disabled();
        Assets = null;
    }

    public override void OnPostRenderPTW()
    {
        base.OnPostRenderPTW();
    }

}
