/*
 * Lists users in an EnhancedScroller and serves as its delegate, in the same way as the
 * notification list. Init stores a Usuarios list and can reset paging, and Show reloads the
 * scroller from index 0. Each row is a UsuarioItemController, and its profile icon's VerSIXs event
 * is passed on through this class's own VerSIXs event. Requests for more rows go out through
 * DameElementos.
 */
using EnhancedUI.EnhancedScroller;
using PorralCore;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CentroUsuariosController : MonoBehaviour, IEnhancedScrollerDelegate
{


    /// <summary>
    /// Set by Show to the number of rows the scroller can display.
    /// </summary>
    public int CeldasVisibles;
    public Usuarios Usuarios;


    public UsuarioItemController UsuarioItem;



    private bool inicializado;


    public UnityEngine.Events.UnityEvent Aceptar_click;


    public UnityEngine.Events.UnityEvent MasInfo_click;


    public UnityEngine.Events.UnityEvent Cancel_click;


    public EnhancedScroller EnhancedScroller;


    public GameObject TaparTodo;


    public delegate void ProfileIconDataDelegate(ProfileIconData data);
    public event ProfileIconDataDelegate VerSIXs;

    public event DameElementosDelegate DameElementos;
    public bool DirtyAddDatos
    {
        get
        {
            return EnhancedScroller.DirtyAddDatos;
        }

        set
        {
            EnhancedScroller.DirtyAddDatos = value;
        }
    }

    public void Awake()
    {
        if (!this.inicializado)
        {
            this.inicializado = true;
            this.EnhancedScroller.Delegate = this;
        }
    }



    /// <summary>
    /// Pass true for a fresh search result. Show runs in both cases and reloads from index 0.
    /// </summary>
    public void Init(Usuarios Usuarios, bool ResetPaginadorVirtual)
    {
        Awake();
        if (ResetPaginadorVirtual)
        {
            this.EnhancedScroller.ResetPaginadorVirtual();
        }
        this.Usuarios = Usuarios;
        Show();
    }

    internal void TaparTodoVisible(bool value)
    {
        TaparTodo.SetActive(value);
    }

    public void Refresh()
    {
        this.EnhancedScroller.Refresh();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        this.EnhancedScroller.ReloadData(0, false);
        CeldasVisibles = this.EnhancedScroller.NumeroCeldasVisibles;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }



    /// <summary>
    /// Returns 0 when reading the count throws, for example before any Usuarios list has been set.
    /// </summary>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        try
        {
            return this.Usuarios.Count;
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {

        return this.UsuarioItem.Alto;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        UsuarioItemController cellView = scroller.GetCellView(this.UsuarioItem) as UsuarioItemController;
        var usuario = this.Usuarios.DameAmigo(dataIndex);
        cellView.name = "Aviso_" + dataIndex;
        // The handler is attached only when the cell's ProfileIcon does not already report a
        // subscription, so a reused cell view is not wired twice.
        if (!cellView.VerSixsAsociado)
        {
            cellView.ProfileIcon.VerSIXs += ProfileIcon_VerSIXs;
        }
        cellView.selected = CellViewSelected;
        cellView.SetData(dataIndex, usuario, this);
        return cellView;

    }


    public void DameMasElementos(EnhancedScroller scroller, int LastCellIndex, int numeroelementos)
    {
        DameElementos?.Invoke(LastCellIndex, numeroelementos);
    }

    /// <summary>
    /// Paging is active only while something is subscribed to DameElementos.
    /// </summary>
    public bool PaginadorVirtualActivo()
    {
        return DameElementos != null;
    }

    void ProfileIcon_VerSIXs(ProfileIconData data)
    {
        VerSIXs?.Invoke(data);
    }

    /// <summary>
    /// Sets Selected on every user, and only the user at the cell's DataIndex gets true.
    /// </summary>
    private void CellViewSelected(EnhancedScrollerCellView cellView)
    {
        if (cellView != null)
        {
            int dataIndex = (cellView as UsuarioItemController).DataIndex;

            for (int i = 0; i < this.Usuarios.Count; i++)
            {
                this.Usuarios.DameAmigo(i).Selected = dataIndex == i;
            }
        }
    }


}
