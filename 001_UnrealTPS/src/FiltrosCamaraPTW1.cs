/*
 * Builds a catalog of the camera filter scripts found under the FiltrosCamara object, giving each
 * one a readable public name and a filter type. The catalog is built once, either in Awake or on
 * first use by CargarComboFiltrosCamara, and feeds dropdowns and the name-to-type lookups.
 * FiltrosCamaraPTW1 is an empty component.
 */
using static SIX2D;
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class Camaras_Filtros_FotosController : MonoBehaviour
{
    public GameObject FiltrosCamara;
    bool inicializado;


    /// <summary>
    /// Gives each controller below this object, inactive ones included, its index in hierarchy
    /// order.
    /// </summary>
    internal void OrdenarCamarasPhotoShop()
    {
        PhotoshopRealTimeController[] Shops = gameObject.GetComponentsInChildren<PhotoshopRealTimeController>(true);



        for (int i = 0; i < Shops.Length; i++)
        {
            Shops[i].Posicion(i);

        }
    }

    public void CargarComboFiltrosCamara(DropdownPTW combo)
    {


        // Awake may not have run yet on an inactive object, so it is called directly; its flag
        // keeps the catalog from being built twice.
        if (!inicializado)
            Awake();

        combo.ClearOptions();
        List<Dropdown.OptionData> l = new List<Dropdown.OptionData>();

        int C = Filtros.Count;
        for (int i = 0; i < C; i++)
        {
            Dropdown.OptionData nuevo = new Dropdown.OptionData(Filtros[i].PublicName);
            l.Add(nuevo);
        }



        combo.AddOptions(l);
    }

    public List<FiltroCamara> Filtros = new List<FiltroCamara>();

    void Awake()
    {
        if (!inicializado)
        {
            inicializado = true;
            MonoBehaviour[] M = FiltrosCamara.GetComponentsInChildren<MonoBehaviour>();
            int C = M.Length;
            for (int i = 0; i < C; i++)
            {
                FiltroCamara N = new FiltroCamara();
                N.InternalName = M[i].GetType().FullName;
                // For example, a type named CameraFilterPack_Blur_Focus becomes "  Blur Focus",
                // with two leading spaces.
                N.PublicName = toName(N.InternalName);
                N.Tipo = FiltrosCameraHelperPTW.DameTipo(N.InternalName);
                N.Script = M[i];
                Filtros.Add(N);
            }
        }




    }

    public string toName(string name)
    {
        return name.Replace("CameraFilterPack", " ").Replace("_", " ");
    }

    public string DameNombreInterno(string nombrepublico)
    {
        // Find returns null for an unknown name, so reading InternalName then throws
        // NullReferenceException.
        return Filtros.Find(e => e.PublicName == nombrepublico).InternalName;
    }

    public FiltroCamara DameFiltro(string value)
    {
        return Filtros.Find(e => e.PublicName == value);
    }

    public FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type DameTipo(string NombrePublico)
    {
        FiltroCamara F = DameFiltro(NombrePublico);
        if (F != null)
            return F.Tipo;

        // Unknown names map to CameraFilterPack_None, so a lookup never returns null.
        return FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type.CameraFilterPack_None;
    }
}

public class FiltrosCamaraPTW1 : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
