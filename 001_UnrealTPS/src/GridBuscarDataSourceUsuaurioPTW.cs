/*
 * Shows a panel with a grid of users from a DataSourcePTW and filters it on "User Name" as the
 * search text changes. Init must run before BuscarUsuario_Change, because the handler uses the
 * stored DataSource.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class GridBuscarDataSourceUsuaurioPTW : MonoBehaviour
{
    bool Inicializado = false;
    public GameObject PanelBuscarDataSourceUsuario;
    public GridRecordSetController GridBuscarUsuario;
    public InputField BuscarUsuario;
    DataSourcePTW DataSource;
    string BuscarUsuariotext0 = "";
    public void Awake()
    {
        if (!Inicializado)
        {
            BuscarUsuariotext0 = "";
        }

    }

    public void Hide()
    {
        PanelBuscarDataSourceUsuario.SetActive(false);
    }

    public void Init(DataSourcePTW DataSource)
    {
        Awake();
        Show();
        this.DataSource = DataSource;
        GridBuscarUsuario.Init(DataSource);
    }

    /// <summary>
    /// When the new text no longer contains the previous text, for example going from "ana" to
    /// "an", the old filter is removed before the new one is applied. Extending "an" to "ana" keeps
    /// the existing filter in place. Empty text removes the filter.
    /// </summary>
    public void BuscarUsuario_Change()
    {
        if (BuscarUsuario.text == "")
        {
            DataSource.QuitarFiltro();
        }
        else
        {
            if (!BuscarUsuario.text.Contains(BuscarUsuariotext0))
            {
                DataSource.QuitarFiltro();
            }
            DataSource.Filtrar("User Name", BuscarUsuario.text, DataSourceFilter.Contiene);
        }
        BuscarUsuariotext0 = BuscarUsuario.text;
        GridBuscarUsuario.Refresh();
    }

    public void Show()
    {
        PanelBuscarDataSourceUsuario.SetActive(true);
    }
}
