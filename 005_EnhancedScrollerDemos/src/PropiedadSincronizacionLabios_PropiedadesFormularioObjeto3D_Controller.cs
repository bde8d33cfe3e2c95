/*
 * Form controller for lip-sync properties: Init finds the Morph3DPTW under the path asset and
 * refreshes the view, Disabled only defers to the base, and refreshes from the path do nothing.
 * EliminarTalk removes a song's clip from the scene's song bank.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropiedadSincronizacionLabios_PropiedadesFormularioObjeto3D_Controller : PropiedadesFormularioController
{
    public Morph3DPTW Morph3DPTW;
    public ContentPackManager_Controller ContentPackManager;
    public BancodeSonidosPTW BancoSonidos;
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);

        Morph3DPTW = Path.GameObject.GetComponentInChildren<Morph3DPTW>(true);

            Morph3DPTW = Path.Asset.GameObject.GetComponentInChildren<Morph3DPTW>(true);
    
        helperPTW.Refresh();
    }

    public override void Disabled()
    {
        base.Disabled();
        return;
    }

    void EliminarTalk(CancionPTW CancionPTW)
    {
        helperPTW.escena.BancoCanciones.DelCancion(CancionPTW.Clip);
    }

    public override void ToForm_FromPathGameobjectRefresh(Propiedad_BasePTW PropiedadActual)
    {
        return;
    }
}
