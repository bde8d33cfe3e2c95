/*
 * Panel that loads server notices in pages and feeds them to a CentroNotificacionesController. A
 * load starts from Init or a tab change: it shows the overlay and asks AvisosServidorObtener for
 * rows from index 0. Later pages are requested when the list raises DameElementos. Replies arrive
 * in AvisosServidor_AvisoOK, which either restarts the list or appends to it.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class PanelCentroNotificaciones : MonoBehaviour
{

    public CentroNotificacionesController CentroNotificaciones;

    public Material MaterialFondo;

    public BolaAvisosController Bola;
    public int TabSelected;
    public AvisosServidorObtener AvisosServidor;
    public GameObject TaparTodo;
    public ProfileIconData profileIconData;

    void Start()
    {

    }

    private void Awake()
    {

        // The first Image found on this object or its children gets the background material.
        this.GetComponentInChildren<Image>().material = MaterialFondo;
        this.AvisosServidor = new AvisosServidorObtener();
        // Wired here so the scroller's paging requests reach the fetcher with the current tab.
        CentroNotificaciones.DameElementos += CentroNotificaciones_DameElementos;
    }

    /// <summary>
    /// A first page is copied into a new AvisosServidor through its XML form and shown through
    /// ShowCentroNotificaciones. A later page is appended to the list the scroller already shows,
    /// and DirtyAddDatos tells the scroller to pick up the new rows.
    /// </summary>
    private void AvisosServidor_AvisoOK(AvisosServidor Avisos, bool PaginaInicial)
    {
        AvisosServidor aviso;
        if (PaginaInicial)
        {
            aviso = new AvisosServidor();
            aviso.FromXML(Avisos.ToXML());
            ShowCentroNotificaciones(aviso);
        }
        else
        {
            var avisosserv = CentroNotificaciones.AvisosServidor;
            avisosserv.AddRange(Avisos);
            CentroNotificaciones.AvisosServidor = avisosserv;
            CentroNotificaciones.DirtyAddDatos = true;
        }
    }



    /// <summary>
    /// Hides the overlay and reloads the list from the top with the given notices.
    /// </summary>
    public void ShowCentroNotificaciones(AvisosServidor Avisos)
    {



        this.CentroNotificaciones.TaparTodoVisible(false);
        this.CentroNotificaciones.Init(Avisos, this.Bola);
        this.CentroNotificaciones.Show();
    }

    public void Tabs_Change(int index)
    {

        this.TabSelected = index;
        CargarAvisos();



    }



    public void Close_Click()
    {
        this.Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The page size is the number of rows the scroller can show.
    /// </summary>
    private void CargarAvisos()
    {
        CargarAvisos(0, CentroNotificaciones.EnhancedScroller.NumeroCeldasVisibles);
    }

    public void CargarAvisos(int index, int numeroelementos)
    {
        CentroNotificaciones.TaparTodoVisible(true);
        // Tab 0 passes false to DameAvisos; any other tab passes true.
        if (this.TabSelected != 0)
        {
            this.AvisosServidor.DameAvisos(true, this.AvisosServidor_AvisoOK, this.AvisosServidor_AvisoKO, index, numeroelementos);
        }
        else
        {
            this.AvisosServidor.DameAvisos(false, this.AvisosServidor_AvisoOK, this.AvisosServidor_AvisoKO, index, numeroelementos);
        }

    }

    /// <summary>
    /// On failure, the overlay is hidden and the paging flag is set again so the scroller can
    /// retry; no message is shown.
    /// </summary>
    private void AvisosServidor_AvisoKO()
    {
        CentroNotificaciones.TaparTodoVisible(false);
        CentroNotificaciones.DirtyAddDatos = true;
    }

    private void CentroNotificaciones_DameElementos(int index, int numeroelementos)
    {
        this.AvisosServidor.DameAvisos(this.TabSelected != 0, this.AvisosServidor_AvisoOK, this.AvisosServidor_AvisoKO, index, numeroelementos);
    }

    /// <summary>
    /// Shows the panel before loading, then requests the first page sized to the scroller's visible
    /// row count.
    /// </summary>
    public void Init(ProfileIconData profileIconData, BolaAvisosController Bola)
    {
        this.Show();
        this.profileIconData = profileIconData;
        this.Bola = Bola;
        CargarAvisos(0, CentroNotificaciones.EnhancedScroller.NumeroCeldasVisibles);
    }
}
