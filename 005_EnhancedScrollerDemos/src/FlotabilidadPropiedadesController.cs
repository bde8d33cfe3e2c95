/*
 * Keeps a buoyancy panel (mass, Y offset and an on/off toggle) in step with the buoyancy settings
 * of a set of assets. Show stores the assets and fills the widgets through ToForm. Any change
 * reported by the widget events wired in Awake runs ToData, which copies each widget that is not
 * marked empty onto the active key of every asset. The Cargando flag is raised while the widgets
 * are being filled, so ToData ignores any change events fired during that filling.
 */
using PorralCore;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlotabilidadPropiedadesController : MonoBehaviour {
    public AssetBase[] Assets;
    public SpinnerFloatPTW Masa, Offset_Y;
    public TogglePTW Flotabilidad;
    /// <summary>
    /// True only while CargarValores runs inside ToForm; ToData returns at once while it is set.
    /// </summary>
    bool Cargando;
    void Awake()
    {
        // Handlers are added only here; Show does not add them again when it is called for a new
        // selection.
        AssociarEventos();
    }

    internal void Show(AssetBase[] Assets)
    {
        gameObject.SetActive(true);
        // Replaces the selection before ToForm reads it; ToData later writes to this same array.
        this.Assets = Assets;
        ToForm();
    }

    public void AssociarEventos()
    {
        Masa.ValorModificadoEvent += ValorModificadoEvent;
        Offset_Y.ValorModificadoEvent += ValorModificadoEvent;
        Flotabilidad.ValorCambiado += Flotabilidad_ValorCambiado;
    }


    private void Flotabilidad_ValorCambiado(global::TogglePTWValor valor, bool IsOn)
    {
        ToData();

    }

    public void Flotabilidad_Click()
    {
        ToData();
    }

    private void ValorModificadoEvent(float Valor, float delta, SpinnerModificadoType SpinnerModificadoType)
    {
        ToData();
    }

    private void ToForm()
    {
        if (Cargando)
        {
            return;
        }
        Cargando = true;
        CargarValores();
        Cargando = false;
    }

    public void CargarValores()
    {
        // Each list gathers the values seen across the assets, and a widget shows a value only
        // when its list ends up with exactly one entry; otherwise it is marked empty. Assets
        // without an existing key add nothing to the lists.
        List<float> lisMasa = new();
        List<float> lisOffset_Y= new();
        List<TogglePTWValor> lisFlotabilidad = new();

        int Count = Assets.Length;
        Key Key;

        foreach (AssetBase asset in Assets)
        {
            Key = asset.PathActivo.DameKeyExistente();
            if (Key != null)
            {
                lisMasa.AddIfnoExist(Key.flotabiliad.Masa);
                lisOffset_Y.AddIfnoExist(Key.flotabiliad.Offset_Y);
                lisFlotabilidad.AddIfnoExist(Key.flotabiliad.Flotabilidad);
            }
        }

        // The shown values come from the first asset's key, so Assets must hold at least one
        // element. If that first asset has no key, no widget is touched at all, even when other
        // assets have keys.
        Key = Assets[0].PathActivo.DameKeyExistente();
        if (Key != null)
        {
            if (lisMasa.Count == 1)
            {
                Masa.Value = Key.flotabiliad.Masa;
            }else
            {
                Masa.Esnulo = true;
            }
            if (lisOffset_Y.Count  == 1)
            {
                Offset_Y.Value = Key.flotabiliad.Offset_Y;
            }
            else
            {
                Offset_Y.Esnulo = true;
            }
            // A mixed buoyancy toggle shows as empty, like the other fields.
            if (lisFlotabilidad.Count == 1)
            {
                Flotabilidad.Value = Key.flotabiliad.Flotabilidad;

            }
            else
            {
                Flotabilidad.Value = TogglePTWValor.Nulo;
            }
        }
    }
    private void ToData()
    {
        // Returns while the form is being filled, so loading values into the widgets does not
        // write them back to the assets.
        if (Cargando)
        {
            return;
        }

        int Count = Assets.Length;

        for (int i = 0; i < Count; i++)
        {
            // An empty (mixed) widget leaves each asset's own value untouched, so only fields that
            // hold a single value are written to every asset. Writes go to KeyActiva, not to the
            // key from DameKeyExistente that CargarValores read.
            if (!Masa.Esnulo)
            {
              Assets[i].PathActivo.KeyActiva.flotabiliad.Masa =  Masa.Value;
            }
            if (!Offset_Y.Esnulo)
            {
                Assets[i].PathActivo.KeyActiva.flotabiliad.Offset_Y = Offset_Y.Value;
            }
            if (!Flotabilidad.Esnulo)
            {
                Assets[i].PathActivo.KeyActiva.flotabiliad.Flotabilidad = Flotabilidad.isOnPTW;
            }
        }
    }


}
