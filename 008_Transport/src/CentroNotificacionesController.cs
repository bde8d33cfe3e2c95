/*
 * Lists server notices in an EnhancedScroller and acts as the scroller's data delegate. The
 * scroller asks it for the row count, one row height for all rows, and a filled
 * NotificacionItemController for each index. When the scroller needs more rows it calls
 * DameMasElementos, which passes the request on to subscribers of DameElementos. Init must supply
 * the AvisosServidor list and the badge before the scroller reloads. Each click handler raises its
 * UnityEvent and then sets the badge to the list's current count.
 */
using EnhancedUI.EnhancedScroller;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class CentroNotificacionesController : MonoBehaviour, IEnhancedScrollerDelegate
{


    public AvisosServidor AvisosServidor;








    public NotificacionItemController NotificacionItem;
    public BolaAvisosController Bola;

    private bool inicializado;


    public UnityEngine.Events.UnityEvent Aceptar_click;


    public UnityEngine.Events.UnityEvent MasInfo_click;


    public UnityEngine.Events.UnityEvent Cancel_click;


    public EnhancedScroller EnhancedScroller;


    public GameObject TaparTodo;
    public event DameElementosDelegate DameElementos;
    /// <summary>
    /// Forwards to the scroller's own flag; owners set it to true after appending a page to
    /// AvisosServidor.
    /// </summary>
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
        // Guarded so Init can call it first; this gives the scroller its delegate before
        // ReloadData asks for cells.
        if (!this.inicializado)
        {
            this.inicializado = true;
            this.EnhancedScroller.Delegate = this;
        }
    }



    public void AceptarClick()
    {
        if (Aceptar_click != null)
        {
            Aceptar_click.Invoke();
        }

        if (this.Bola != null)
        {
            this.Bola.Init(this.AvisosServidor.Count);
        }
        EnhancedScroller.Refresh();
    }


    public void MasInfoClick()
    {
        if (MasInfo_click != null)
        {
            MasInfo_click.Invoke();
        }

        if (this.Bola != null)
        {
            this.Bola.Init(this.AvisosServidor.Count);
        }
    }

    public void CancelClick()
    {
        if (Cancel_click != null)
        {
            Cancel_click.Invoke();
        }

        if (this.Bola != null)
        {
            this.Bola.Init(this.AvisosServidor.Count);
        }
    }


    /// <summary>
    /// Resets the scroller's paging state and reloads from index 0, so a new list is shown from the
    /// top.
    /// </summary>
    public void Init(AvisosServidor AvisosServidor, BolaAvisosController Bola)
    {
        this.Awake();
        this.Bola = Bola;
        this.AvisosServidor = AvisosServidor;
        this.EnhancedScroller.ResetPaginadorVirtual();
        this.EnhancedScroller.ReloadData(0, false);
    }

    internal void TaparTodoVisible(bool value)
    {
        this.TaparTodo.SetActive(value);
    }

    public void Refresh()
    {

    }



    public void Show()
    {
        gameObject.SetActive(true);
        Refresh();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes the row's notice from the shared list, which is the list GetNumberOfCells counts.
    /// </summary>
    internal void QuitarAviso(NotificacionItemController notificacionItemController)
    {
        AvisosServidor.RemoveAviso(notificacionItemController.avisoServidor);
        Refresh();
    }



    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return this.AvisosServidor.Count;
    }

    /// <summary>
    /// Every row uses the prefab's height, so NotificacionItem must stay assigned.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return this.NotificacionItem.Alto;

    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // The prefab must be a NotificacionItemController; otherwise the as-cast yields null and
        // the following lines throw.
        NotificacionItemController cellView = scroller.GetCellView(this.NotificacionItem) as NotificacionItemController;
        var AvisoServidor = this.AvisosServidor.DameAviso(dataIndex);
        cellView.name = "Aviso_" + dataIndex;

        cellView.selected = CellViewSelected;
        cellView.SetData(dataIndex, AvisoServidor, this);
        return cellView;

    }



    /// <summary>
    /// Marks only the chosen notice as selected. With 4 notices and DataIndex 2, index 2 becomes
    /// true and indexes 0, 1 and 3 become false.
    /// </summary>
    private void CellViewSelected(EnhancedScrollerCellView cellView)
    {
        if (cellView != null)
        {
            int dataIndex = (cellView as NotificacionItemController).DataIndex;

            for (int i = 0; i < this.AvisosServidor.Count; i++)
            {
                this.AvisosServidor[i].Selected = dataIndex == i;
            }
        }
    }

    public void DameMasElementos(EnhancedScroller scroller, int LastCellIndex, int numeroelementos)
    {
        DameElementos?.Invoke(LastCellIndex, numeroelementos);
    }

    /// <summary>
    /// Always reports paging as active, while CentroUsuariosController reports it only when a
    /// subscriber exists.
    /// </summary>
    public bool PaginadorVirtualActivo()
    {
        return true;
    }
}
