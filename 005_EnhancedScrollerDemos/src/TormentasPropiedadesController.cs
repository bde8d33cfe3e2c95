/*
 * Form for choosing the storm type. Init with a path loads the dropdown from the current
 * EventoAtmosferico. ToPath casts the dropdown index to TipoEventoAtmosferico and stores it in the
 * active Tormentas subkey, then refreshes and marks the environment as modified. Show and Hide
 * also switch the form's GameObject on and off.
 */
using static EnviromentPTW;


public class TormentasPropiedadesController : PropiedadesFormularioController
{
    public UnityEngine.UI.Dropdown Tormentas;

    public override void Awake() {
        base.Awake();
    }
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);

        
    }
    public override void Init(PathGameObject pathObjeto, TipoPropiedadObjeto tipoPropiedad, UnityEngine.GameObject scrollBarOpciones, float porcentaje)
    {
        base.Init(pathObjeto, tipoPropiedad, scrollBarOpciones, porcentaje);
        // The enum value becomes the dropdown index, so the dropdown options must follow the
        // enum's order.
        Tormentas.value = (int)EnviromentPTW.LluviaController.EventoAtmosferico;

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
    }
    public override void ToPath()
    {
        base.ToPath();

        ((CTormentas)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Tormentas)).TipoTormenta = (TipoEventoAtmosferico) Tormentas.value;
        // The refresh runs only after the storm type is stored in the subkey, so it works with the
        // new value.
        helperPTW.Refresh();
        ModificadasPropiedadesEnviroment= true;
    }
}
