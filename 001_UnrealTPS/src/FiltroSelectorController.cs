/*
 * Shows the FiltrosMagicos camera filters as a list of UI items cloned from a template, and lets
 * the user add, reorder, edit and remove them. Each action raises its UnityEvent before the model
 * changes, so listeners still see the old state. Up and Down reorder the model and then force a
 * full rebuild through Init. Update shows the helper's average render time, tinted from green
 * toward red as it grows.
 */
using System.Collections.Generic;

using static SIX2D;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using UnityEngine.Events;

public class FiltroSelectorController : MonoBehaviour
{
    public UnityEvent<FiltroTexturaAplicado> AddFiltro = new UnityEvent<FiltroTexturaAplicado>();
    public UnityEvent<FiltroTexturaAplicado> ChangeFiltro = new UnityEvent<FiltroTexturaAplicado>();
    public UnityEvent<FiltroTexturaAplicado> PropiedadesFiltros = new UnityEvent<FiltroTexturaAplicado>();
    public UnityEvent<FiltroTexturaAplicado> UpFiltro = new UnityEvent<FiltroTexturaAplicado>();
    public UnityEvent<FiltroTexturaAplicado> DownFiltro = new UnityEvent<FiltroTexturaAplicado>();
    public UnityEvent<FiltroTexturaAplicado> RemoveFiltro = new UnityEvent<FiltroTexturaAplicado>();


    public DropdownPTW FiltrosCamara;
    public Text TimeLabel;

    /// <summary>
    /// Template item; each clone is placed under the template's parent, and the template itself
    /// never enters FiltrosItems.
    /// </summary>
    public FiltroItemController FiltroItem;
    public FiltrosMagicos Filtros;


    public List<FiltroItemController> FiltrosItems = new List<FiltroItemController>();
    public FiltrosCameraHelperPTW FiltrosCameraHelperPTW;

    /// <summary>
    /// Rebuilds only for a different FiltrosMagicos instance or when obligar is set, and the helper
    /// is replaced only in that case. The dropdown is filled from the catalog only while it has no
    /// options.
    /// </summary>
    public void Init(FiltrosMagicos Filtros, FiltrosCameraHelperPTW FiltrosCameraHelperPTW, bool obligar = false)
    {
        if (obligar || this.Filtros != Filtros)
        {
            this.FiltrosCameraHelperPTW = FiltrosCameraHelperPTW;
            Dispose();
            this.Filtros = Filtros;

            if (FiltrosCamara.options.Count == 0)
                Canvas2D.Camaras_Filtros_Fotos.CargarComboFiltrosCamara(FiltrosCamara);

            int c = this.Filtros.Filtros_CameraFilterPack.Count;

            for (int i = 0; i < c; i++)
            {
                // The true argument lets the search find the controller on an inactive clone.
                FiltroItemController instancia = Instantiate(FiltroItem.gameObject, FiltroItem.gameObject.transform.parent).GetComponentInChildren<FiltroItemController>(true);
                instancia.Init(this.Filtros.Filtros_CameraFilterPack[i]);
                instancia.Show();
                FiltrosItems.Add(instancia);
            }
        }
    }

    internal void Down(FiltroTexturaAplicado filtro)
    {
        DownFiltro?.Invoke(filtro);
        Filtros.Down(filtro);
        // Forces a rebuild because Init skips its work for the same Filtros instance.
        Init(Filtros, FiltrosCameraHelperPTW, true);
    }

    public void Propiedades_Click(FiltroItemController filtro)
    {
        PropiedadesFiltros?.Invoke(filtro.Filtro);
    }

    internal void Up(FiltroTexturaAplicado filtro)
    {
        UpFiltro?.Invoke(filtro);
        Filtros.Up(filtro);
        Init(Filtros, FiltrosCameraHelperPTW, true);
    }

    public void Add_Click()
    {
        // The type comes from the dropdown's visible text; a name not in the catalog yields
        // CameraFilterPack_None.
        FiltroTexturaAplicado f = new FiltroTexturaAplicado(Canvas2D.Camaras_Filtros_Fotos.DameTipo(FiltrosCamara.valueText));

        // Filters already present are ignored. A null result from Add creates no item, but
        // AddFiltro has already fired by then.
        if (!Filtros.ExisteFiltro(f))
        {
            AddFiltro?.Invoke(f);
            FiltroTexturaAplicado p = Filtros.Add(f);
            if (p != null)
            {
                FiltroItemController instancia = Instantiate(FiltroItem.gameObject, FiltroItem.gameObject.transform.parent).GetComponentInChildren<FiltroItemController>(true);
                instancia.Show();
                instancia.Init(p);
                FiltrosItems.Add(instancia);
            }
        }

    }

    public void ChageFiltro_Click(FiltroItemController filtro)
    {
        ChangeFiltro?.Invoke(filtro.Filtro);
    }

    public void RemoveFiltro_Click(FiltroItemController filtro)
    {
        RemoveFiltro?.Invoke(filtro.Filtro);
        // Takes the item out of the list first, then the filter out of the model.
        FiltrosItems.Remove(filtro);
        Filtros.Remove(filtro.Filtro);
    }

    /// <summary>
    /// Destroys every cloned item and leaves the template in place.
    /// </summary>
    public void Dispose()
    {
        int c = FiltrosItems.Count;

        for (int i = 0; i < c; i++)
            DestroyImmediate(FiltrosItems[i].gameObject);

        FiltrosItems.Clear();

    }

    void Update()
    {
        if (FiltrosCameraHelperPTW != null)
        {
            TimeLabel.text = "(" + FiltrosCameraHelperPTW.OnRenderTimeMs.TiempoPromedioSTR + ")";
            // The red channel is the average value and green its complement, e.g. 0.25 gives
            // (0.25, 0.75, 0).
            TimeLabel.color = new Color(FiltrosCameraHelperPTW.OnRenderTimeMs.TiempoPromedio_MS, 1 - FiltrosCameraHelperPTW.OnRenderTimeMs.TiempoPromedio_MS, 0, 1);
        }
        else
        {
            TimeLabel.text = "(0 ms)";
            TimeLabel.color = new Color(0, 1, 0, 1);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
