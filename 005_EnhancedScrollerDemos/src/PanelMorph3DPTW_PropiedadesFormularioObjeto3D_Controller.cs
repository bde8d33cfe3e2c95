/*
 * Form controller for morph properties. Init unhooks the previous Morph3DPTW's events, finds the
 * morph under the path asset, initialises it with the content pack manager and its own
 * ContentsPackPTW_Controller, hooks its events and loads the morph panel. Morph events add
 * BipedoMorphBRANELOR subkeys to the path at the current percentage, and refreshes from the path
 * reload the panel when the number of content packs has changed.
 */
using UnityEngine;

public class PanelMorph3DPTW_PropiedadesFormularioObjeto3D_Controller : PropiedadesFormularioController
{
    public PanelMorph3d_Controller PanelMorph3d_Controller;

    public Morph3DPTW Morph3DPTW;

    public ContentPackManager_Controller ContentPackManager;
    /// <summary>
    /// Stays false until the panel is first loaded; once true, Update refreshes the panel every
    /// frame.
    /// </summary>
    bool update = false;
    /// <summary>
    /// Content pack count seen at the last panel load, compared on refresh to detect added or
    /// removed packs.
    /// </summary>
    public int ContentsPackCount;
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);

        if (Morph3DPTW != null)
        {
            // Unsubscribing first keeps a reused controller from leaving handlers on an old morph
            // or adding them twice.
            Morph3DPTW.ToPathEvent -= ToPathEvent;
            Morph3DPTW.ToPasteSubkey -= ToPasteSubkeyEvent;
        }


        Morph3DPTW = Path.Asset.GameObject.GetComponentInChildren<Morph3DPTW>(true);
        Morph3DPTW.Init(ContentPackManager, Morph3DPTW.GetComponentInChildren<ContentsPackPTW_Controller>(true));

        Morph3DPTW.ToPathEvent += ToPathEvent;
        Morph3DPTW.ToPasteSubkey += ToPasteSubkeyEvent;


        CargarPanelMorph();
    }

    public void ToPathEvent(PropiedadMorph PropiedadMorph)
    {
        // Adds a subkey at the current path percentage holding a clone of the morph state, then
        // refreshes.
        BipedoMorphBRANELOR Morphbip = new BipedoMorphBRANELOR(Morph3DPTW);
        Morphbip.PropiedadMorph = PropiedadMorph.Clone();
        Morphbip.PorcentajeSegmento = helperPTW.Porcentaje;
        Path.CrearSubKey_PropObjeto(Morphbip);

        helperPTW.Refresh();
    }

    public void ToPasteSubkeyEvent(PropiedadMorph PropiedadMorph, int PropiedadSeleccinada, bool HastaelFinal)
    {
        // Every later morph subkey takes the selected part of the pasted state before a new subkey
        // is added at the current point.
        var BIP_MotionCaptura = Path.DameTodosLosSubkeys(TipoPropiedadObjeto.BipedoMorphBRANELOR);

        for (int i = 0; i < BIP_MotionCaptura.Count; i++)
        {
            // Only subkeys strictly after the current percentage change; one at the same
            // percentage keeps its state.
            if (BIP_MotionCaptura[i].PorcentajeSegmento > helperPTW.Porcentaje)
            {
                var MorphPTW = ((BipedoMorphBRANELOR)BIP_MotionCaptura[i]).PropiedadMorph;
                // 0 copies morphs, 1 clothes, 2 eyes and 3 skin; any other value leaves the subkey
                // unchanged.
                switch (PropiedadSeleccinada)
                {
                    case 0:
                        MorphPTW.MorphsFrom(PropiedadMorph, Morph3DPTW);
                        break;
                    case 1:
                        MorphPTW.ClothsFrom(PropiedadMorph, helperPTW.CintaMain.ContentPackManager);
                        break;
                    case 2:
                        MorphPTW.EyesFrom(PropiedadMorph, Morph3DPTW);
                        break;
                    case 3:
                        MorphPTW.SkinFrom(PropiedadMorph, Morph3DPTW);
                        break;
                    default:
                        break;
                }

            }
        }

        BipedoMorphBRANELOR Morphbip = new BipedoMorphBRANELOR(Morph3DPTW);
        Morphbip.PropiedadMorph = PropiedadMorph.Clone();
        Morphbip.PorcentajeSegmento = helperPTW.Porcentaje;
        Path.CrearSubKey_PropObjeto(Morphbip);

        helperPTW.Refresh();
    }

    public void CargarPanelMorph()
    {
        ContentsPackCount = ContentPackManager.ContentsPack.Count;
        PanelMorph3d_Controller.Init(Morph3DPTW);
        update = true;
    }

    public override void ToForm_FromPathGameobjectRefresh(Propiedad_BasePTW PropiedadActual)
    {
        // Other property types are ignored; if the pack count went from 4 to 5 since the last
        // load, the panel is rebuilt before the form refresh.
        if (PropiedadActual.TipoPropiedadObjeto == TipoPropiedadObjeto.BipedoMorphBRANELOR)
        {
            if (ContentsPackCount != ContentPackManager.ContentsPack.Count)
                CargarPanelMorph();
            base.ToForm_FromPathGameobjectRefresh(PropiedadActual);
            PanelMorph3d_Controller.ToForm();


        }
    }



    private void Update()
    {
        if (update)
        {
            PanelMorph3d_Controller.ToForm();
        }
    }

}
