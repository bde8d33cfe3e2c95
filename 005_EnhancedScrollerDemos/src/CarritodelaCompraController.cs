/*
 * Keeps a shopping cart of TileAssetStore items and shows one page at a time through a pool of
 * invoice-line objects, with a running total for each currency. Show recalculates the totals and
 * draws page 0. Comprar_Click opens the download-folder tree and an instructions panel, and that
 * panel calls back by message name. SeleccionadoDirectorio stores the chosen folder.
 * OK_DirectorioMSG then turns the cart into XML and starts the Comprar coroutine, which posts it
 * to the server and applies the returned balances.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class CarritodelaCompraController : MonoBehaviour
{
	/// <summary>
	/// Cart contents in insertion order, which is also the paging order; ADDLinea keeps each tile
	/// here at most once.
	/// </summary>
	public List<TileAssetStore> CuerpoFactura = new List<TileAssetStore>();
	public PanelInstruccionesCarpetaDescargasController PanelInstruccionesCarpetaDescargas;

	public PanelCarpetasDescargasController PanelCarpetasDescargas;

	public Text RangoActivoText;

	public ScrollViewSmoothWhelMousePTWController ScrollViewSmoothWhelMousePTWController;
	public GameObject ListavaciaCartel;
	public ConectandoServidorController CartelCargando;
    public GameObject LineaFactura;
    public GameObject Grid;
	/// <summary>
	/// Pool built in Awake from the LineaFactura template and its parent; PaginaClick reuses its
	/// objects for each page.
	/// </summary>
	public List1_GameObjects_PollingPTW LineasFactura1;

    public BotonCarritoController BotonCarrito;
    public AssetStoreController AssetStore;
    public Text TotalDiamantes;
    public Text TotalPesetas;
    public Text Pesetas;
    public Text Diamantes;
    public MsGboxStoreController Msgbox;
    public ScrollRect CarritodelaCompraScroll;
    public GameObject PanelOpcionesCarritodelaCompra;

    /// <summary>
    /// Last page drawn; DelFromCarrito redraws this page and Comprar sends it to the server.
    /// </summary>
    private int PaginaActiva;
	private Transform PanelCarpetasDescargasPadreAnterior;

	/// <summary>
	/// Null until SeleccionadoDirectorio runs; once set, reopening the folder panel reselects it
	/// instead of the first folder.
	/// </summary>
	CarpetaDescargasItemData DirectorioSeleccionado;

    void Awake()
    {
        // Pager clicks always scroll back to the top of the list.
        ScrollViewSmoothWhelMousePTWController.PaginadorClick_Event += PaginadorClick;

		LineasFactura1 = new List1_GameObjects_PollingPTW(LineaFactura, LineaFactura.transform.parent);
		// The template is hidden after the pool is built from it, so only pooled copies are ever
		// shown.
		LineaFactura.SetActive(false);

		 PanelCarpetasDescargasPadreAnterior = PanelCarpetasDescargas.transform.parent;




    }

    void PaginadorClick(PaginadorITEMPTW_Controller obj)
    {
        PaginaClick(obj.Index,true);
    }
    public void PaginaClick(int PaginaIndex,bool desplazarsealPrincipio)
    {




		PaginaActiva = PaginaIndex;
		ScrollViewSmoothWhelMousePTWController.PaginadorInit(CuerpoFactura.Count, PaginaIndex);


		int ElementosPorPagina = ScrollViewSmoothWhelMousePTWController.Paginador.PaginadorDataPTW.ElementosPorPagina;

		int IndexInicioPagina = PaginaActiva * ElementosPorPagina;

		int IndexFinPagina = IndexInicioPagina + ElementosPorPagina;

		IndexFinPagina = IndexFinPagina > CuerpoFactura.Count ? CuerpoFactura.Count : IndexFinPagina;



		// Every pooled line is released before reuse, and OcultarlosNoUsados later hides the ones
		// this page did not take.
		LineasFactura1.ReleaseObjects();

        RangoActivoText.text = IndexInicioPagina.ToString() + " - " + IndexFinPagina.ToString() + helperPTW.Traducir(" of ") + CuerpoFactura.Count.ToString();

		for (int i = IndexInicioPagina; i < IndexFinPagina; i++)
		{

			// Assigning Tile fills in the whole line's UI.
			LineasFactura1.DameObjetoLibre().GetComponent<LineaFacturaController>().Tile = CuerpoFactura[i];

		}

		LineasFactura1.OcultarlosNoUsados();
        ScrollViewSmoothWhelMousePTWController.UpdateContentSize(desplazarsealPrincipio);

    }

    void Start()
    {
        LineaFactura.gameObject.SetActive(false);
    }
    public void Show()
    {
        gameObject.SetActive(true);
        PanelOpcionesCarritodelaCompra.gameObject.SetActive(true);
        Grid.SetActive(true);
        CalcularTotales();
		PaginaClick(0,true);
     
    }
    /// <summary>
    /// Turns the store's add-to-cart button back on when the cart closes.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        AssetStore.AddCarrito.interactable = true;
        PanelOpcionesCarritodelaCompra.gameObject.SetActive(false);
    }

    public void Close_click()
    {
        Hide();
        AssetStore.Home.SetActive(true);
        AssetStore.Black.SetActive(true);
        AssetStore.PestanaActiva = PestanaTiendaController.PestanasTiendaType.Home;
        AssetStore.Pestana.Pestana = AssetStore.PestanaActiva;      
    }

    void Update()
    {
    }

    /// <summary>
    /// Adds the tile only if no entry compares equal with ==. It does not update totals or the
    /// page, so the caller must do that.
    /// </summary>
    public void ADDLinea(int index, TileAssetStore tile)
    {

        TileAssetStore busqueda = CuerpoFactura.Find(e => e == tile);

        if (busqueda == null)
        {
            CuerpoFactura.Add(tile);
        }

    }

    public void OcultarCesta()
    {
    }

    public void SeguiComprando_Click()
    {
        this.gameObject.SetActive(false);
        AssetStore.PestanaActiva = PestanaTiendaController.PestanasTiendaType.Home;
    }


    public void CambiarMoneda_Click(TileAssetStore tile)
    {

        // Swaps the underlying enum value: 0 becomes 1 and any other value becomes 0.
        tile.Moneda = (TipoMoneda)((int)tile.Moneda != 0 ? 0 : 1);



     CalcularTotales();



    }

    public void DelFromCarrito(TileAssetStore tile)
    {

        // Remove returns false when the tile is not in the cart, so the counter, totals and redraw
        // change only on a real removal. The redraw keeps the scroll position.
        if (CuerpoFactura.Remove(tile))
        {

			tile.comprado = TileAssetStore.EstadoCompra.NoComprado;
            AssetStore.ElementosCarrito--;
            CalcularTotales();
            this.PaginaClick(PaginaActiva,false);
        }

    }

    /// <summary>
    /// Sums each item's price in its chosen currency and ignores any other currency value. The
    /// scroll content is sized to count + 1 line heights: 3 items give 4.
    /// </summary>
    public void CalcularTotales()
    {

        bool ahihaelementos = false;
        float sumapesetas = 0, sumadiamantes = 0;




        int numhijoshastaelmomento = 1;
        for (int i = 0; i < CuerpoFactura.Count; i++)
        {
            ahihaelementos = true;
            numhijoshastaelmomento++;

            switch (CuerpoFactura[i].Moneda)
            {
                case TipoMoneda.Pesetas:
                    sumapesetas += CuerpoFactura[i].preciopesetas;
                    break;
                case TipoMoneda.Diamantes:
                    sumadiamantes += CuerpoFactura[i].preciodiamantes;
                    break;
                default:
                    break;
            }
        }

        TotalPesetas.text = sumapesetas.ToString();
        TotalDiamantes.text = sumadiamantes.ToString();

        CarritodelaCompraScroll.content.gameObject.Alto(numhijoshastaelmomento * LineaFactura.Alto());

        // The empty-cart notice is shown only when the list has no items.
        ListavaciaCartel.SetActive(ahihaelementos == false);



    }
    public void Comprar_Click()
    {

        SeleccionarDirectorioDescarga();

    }

    /// <summary>
    /// The instructions panel gets this gameObject as its target, so its buttons reach
    /// OK_DirectorioMSG or KO_DirectorioMSG by name. Init(true) runs only when no folder has been
    /// chosen yet.
    /// </summary>
    private void SeleccionarDirectorioDescarga()
    {
        AssetStore.SeleccionandoCarpteDescarga = true;
        PanelInstruccionesCarpetaDescargas.Show("Selecciona el directorio donde quieres descargar los 'Assets'  y pulsa sobre 'Finalizar Compra'", gameObject, " Finalizar Compra ", "Finalizando la Compra");
		PanelCarpetasDescargas.Init(DirectorioSeleccionado==null);
		if(!PanelCarpetasDescargas.MenuVisible)PanelCarpetasDescargas.Show();
		if(DirectorioSeleccionado!=null) AssetStore.PanelCarpetasDescargas.SeleccionarItemEnTreeView(DirectorioSeleccionado, true, true);

	}

    /// <summary>
    /// Called with the folder picked in the tree; it records the folder and enables the Finalizar
    /// button.
    /// </summary>
    public void SeleccionadoDirectorio(CarpetaDescargasItemData DirectorioSeleccionado)
    {
		this.DirectorioSeleccionado = DirectorioSeleccionado;
		PanelInstruccionesCarpetaDescargas.Ponerdirectorio(DirectorioSeleccionado.Nombre);
		PanelInstruccionesCarpetaDescargas.Finalizar.interactable = true;

		

    }


    /// <summary>
    /// Reached through Finalizar, which stays disabled until a folder is chosen, so
    /// DirectorioSeleccionado is set by the time its ID is read. Each tile's XML is appended and
    /// the whole list is wrapped in a "Tiles" node.
    /// </summary>
    public void OK_DirectorioMSG()
    {

		PanelInstruccionesCarpetaDescargas.Hide();
		AssetStore.SeleccionandoCarpteDescarga = false;


		PTW_XML ListaTiles = new PTW_XML();


		for (int i = 0; i < CuerpoFactura.Count; i++)
		{
			ListaTiles.XML.Append(CuerpoFactura[i].ToXML());
		}
		ListaTiles.XML = ListaTiles.CrearNodoFinal("Tiles", ListaTiles.XML);


		StartCoroutine(Comprar(ListaTiles.XML, DirectorioSeleccionado.ID));

    }
	/// <summary>
	/// Every field except idusuario is base64-encoded, and the request is polled once per frame. A
	/// reply of "OK#x" decodes x into "OK#pesetas#diamantes" or "FaltaDinero#pesetas#diamantes".
	/// Any other first field shows the decoded second field as a message.
	/// </summary>
	IEnumerator Comprar(StringBuilder ListaTiles, string idDirectorioPadre1)
	{

		CartelCargando.Show("Finalizando Compra", "Aceptar", false, false);
		// The dialog button stays hidden while the request runs. It comes back only for the
		// insufficient-balance and transport-error cases.
		CartelCargando.Boton.gameObject.SetActive(false);
		OcultarCesta();

		string URL = helperPTW.ServidorURL + "/Formularios/Account/AssetStore_Comprar1.aspx";
		WWWForm w = new WWWForm();

		w.AddField("idusuario", Ologin.IDUsuario);
		w.AddField("ListaTiles", helperPTW.Encode64(ListaTiles.ToString()));
		w.AddField("PaginaActiva", helperPTW.Encode64(PaginaActiva.ToString()));
		w.AddField("idDirectorioPadre1", helperPTW.Encode64(idDirectorioPadre1));

		HttpwebrequestPTW HttpwebrequestPTW = new HttpwebrequestPTW(URL, w);

		while (!HttpwebrequestPTW.Finalizado())
		{
			yield return null;
		}

		if (HttpwebrequestPTW.error == "")
		{
			if (HttpwebrequestPTW.Respuesta.Split("#".ToCharArray())[0] == "OK")
			{
				string Resultado = helperPTW.Decode64toString(HttpwebrequestPTW.Respuesta.Split("#".ToCharArray())[1]);
                var strings = Resultado.Split("#".ToCharArray());
				if (strings[0] == "OK")
				{
                    Ologin.Pesetas = strings[1].ToINT();
                    Ologin.Diamantes = strings[2].ToINT();
                    AssetStore.Pesetas.text = Ologin.Pesetas.ToString();
					AssetStore.Diamantes.text = Ologin.Diamantes.ToString();
					// On success the cart is emptied and the store switches to tab 1.
					Vaciar_Click();
					AssetStore.Pestana_Click(1,true);
				}
				else if (strings[0] == "FaltaDinero")
				{
                    CartelCargando.ShowMsg("Saldo insuficiente para realizar la compra", "Aceptar", gameObject, "OKFaltaSaldo", false);
                    Ologin.Pesetas = strings[1].ToINT();
					Ologin.Diamantes = strings[2].ToINT();
					AssetStore.Pesetas.text = Ologin.Pesetas.ToString();
					AssetStore.Diamantes.text = Ologin.Diamantes.ToString();
					CartelCargando.Boton.gameObject.SetActive(true);
				}
				// Totals are recalculated after both the success and the insufficient-balance
				// replies.
				CalcularTotales();
			}
			else
			{
                CartelCargando.Show(HttpwebrequestPTW.Respuesta.Split("#".ToCharArray())[1].Decode64toString(), "Aceptar", false, false);
			}
		}
		else
		{
			CartelCargando.Show(HttpwebrequestPTW.error, "Aceptar", false, false);
			CartelCargando.Boton.gameObject.SetActive(true);
		}


	}

    public void KO_DirectorioMSG()
    {
		PanelInstruccionesCarpetaDescargas.Hide();
	}



	internal void BorrarGrid()
	{
		
		if (LineasFactura1 != null) LineasFactura1.ReleaseObjects(true);
	}

	/// <summary>
	/// Tells the store to empty its cart and then clears the list; it does not redraw the page.
	/// </summary>
	public void Vaciar_Click()
	{
		AssetStore.VaciarCestadelaCompra(false);
		CuerpoFactura.Clear();
	}
}
