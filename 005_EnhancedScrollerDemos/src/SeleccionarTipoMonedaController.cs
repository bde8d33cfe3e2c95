/*
 * Dialog for choosing whether a store asset is paid with pesetas or diamonds. PonerTile fills the
 * dialog from a TileAssetStore, comparing each price with the balance shown in AssetStore's labels
 * and revealing a "get more" prompt when the balance is short. Both click handlers mark the tile
 * as pending purchase, set its currency and pass it to AssetStore.AddToCarrito. The AssetComprado
 * coroutine posts a cart addition to the server behind the ConectandoServidor overlay. An
 * "OK#count" reply stores the cart count and closes the dialog; any other reply or error leaves a
 * message and a button that calls AceptarErrorConexion_Click.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SeleccionarTipoMonedaController : MonoBehaviour
{
    public GameObject Obtenerpesetas;
    public GameObject ObtenerDiamantes;
    public Text NecesitasPesetas;
    public Text NecesitasDiamantes;

    [SerializeField]
    TileAssetStore Tile;
    [SerializeField]
    Image Icono;
    [SerializeField]
    Text SaldoPesetas;
    [SerializeField]
    Text SaldoDiamantes;
    [SerializeField]
    ValoracionController Valoracion;
    [SerializeField]
    Text NombreAsset;
    [SerializeField]
    CanvasGroup DiamantesIcono;
    [SerializeField]
    GameObject ConectandoServidor;
    [SerializeField]
    AssetStoreController AssetStore;


    public void Awake()
    {
        // The connection overlay always starts hidden, whatever state the scene saved it in.
        ConectandoServidor.SetActive(false);

    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Stopping the coroutines abandons a pending AssetComprado request, so its reply is never
        // applied after the dialog closes.
        ConectandoServidor.SetActive(false);
        StopAllCoroutines();
    }

    public void Diamantes_Click()
    {
        // The second argument to AddToCarrito is false for diamonds and true for pesetas, matching
        // Pesetas_Click.
        Tile.comprado = TileAssetStore.EstadoCompra.PendienteCompra;
        Tile.Moneda = TipoMoneda.Diamantes;
        AssetStore.AddToCarrito(Tile, false);
    }

    public void Pesetas_Click()
    {
        Tile.comprado = TileAssetStore.EstadoCompra.PendienteCompra;
        Tile.Moneda = TipoMoneda.Pesetas;
        AssetStore.AddToCarrito(Tile, true);
    }

    IEnumerator AssetComprado(bool EnPesetas)
    {
        ConectandoServidor.SetActive(true);
        ConectandoServidor.GetComponent<ConectandoServidorController>().Boton.gameObject.SetActive(false);
        string p1 = helperPTW.ServidorURL + "/Formularios/Account/AssetStoreaddCarrito.aspx";
        string p2;
        // The price in the currency not chosen is sent as 0, so only one of preciopesetas or
        // preciodiamantes carries a value.
        if (EnPesetas)       p2 = "idasset=" + Tile.idassetDB + "&idusuario=" + Ologin.IDUsuario + "&preciopesetas=" + Tile.preciopesetas + "&preciodiamantes=0&descuento=" + Tile.descuento;
        else p2 = "idasset=" + Tile.idassetDB + "&idusuario=" + Ologin.IDUsuario + "&preciopesetas=0&preciodiamantes=" + Tile.preciodiamantes + "&descuento=" + Tile.descuento;
        HttpwebrequestPTW http = new HttpwebrequestPTW(p1, p2, true, false, 0, true);







        // The request is polled once per frame until it finishes.
        while (!http.Finalizado())
        {
            yield return null;
        }
        if (http.error == "")
        {
            // Replies are split on '#': "OK#<cart count>" on success, otherwise
            // "<code>#<message>".
            if (http.Respuesta.Split("#".ToCharArray())[0] == "OK")
            {
                ElementosCarrito = http.Respuesta.Split("#".ToCharArray())[1].ToINT();
                ConectandoServidor.SetActive(false);
                AssetStore.AddToCarrito(Tile, EnPesetas);
                Tile.comprado = TileAssetStore.EstadoCompra.PendienteCompra;
                Hide();
            }
            else
            {
                // The button is shown so the user can dismiss the overlay through
                // AceptarErrorConexion_Click.
                ConectandoServidor.GetComponent<ConectandoServidorController>().Texto.text = http.Respuesta.Split("#".ToCharArray())[1];
                ConectandoServidor.GetComponent<ConectandoServidorController>().Boton.gameObject.SetActive(true);
            }
        }
        else
        {
            // A transport error goes to the first Text found under the overlay rather than to the
            // controller's Texto field.
            ConectandoServidor.GetComponentInChildren<Text>().text = http.error;
            ConectandoServidor.GetComponent<ConectandoServidorController>().Boton.gameObject.SetActive(true);

        }
        http = null;
    }

    int ElementosCarrito;





    //llamado desde el boton de ACEPTAR dentro de ConectandoServidor cuando hay un ERROR DE CONEXIOn
    public void AceptarErrorConexion_Click()
    {
        ConectandoServidor.SetActive(false);
    }

    public void PonerTile(TileAssetStore Tile)
    {
        this.Tile = Tile;
        Icono.sprite = Tile.Sprite;
        SaldoPesetas.text = Tile.preciopesetas.ToString();

        // Both prompts are reset first because the same dialog is reused for successive tiles.
        Obtenerpesetas.SetActive(false);
        ObtenerDiamantes.SetActive(false);
        if (helperPTW.ToFloat(AssetStore.Pesetas.text, -1, "") < Tile.preciopesetas)
        {
            // The shortfall is shown as balance minus price, so a balance of 30 against a price of
            // 50 displays -20.
            NecesitasPesetas.text = (helperPTW.ToFloat(AssetStore.Pesetas.text, -1, "") - Tile.preciopesetas).ToString(); ;
            Obtenerpesetas.SetActive(true);
        }


        // A diamond price of -1 marks the asset as not sold for diamonds: the price reads "---"
        // and the diamond option is faded and not clickable.
        if (Tile.preciodiamantes != -1)
        {
            SaldoDiamantes.text = Tile.preciodiamantes.ToString();
            DiamantesIcono.alpha = 1;
            DiamantesIcono.interactable = true;
            if (helperPTW.ToFloat(AssetStore.Diamantes.text, -1, "") < Tile.preciodiamantes)
            {
                NecesitasDiamantes.text = (helperPTW.ToFloat(AssetStore.Diamantes.text, -1, "") - Tile.preciodiamantes).ToString(); ;
                ObtenerDiamantes.SetActive(true);
            }
        }
        else
        {
            SaldoDiamantes.text = "---";
            DiamantesIcono.alpha = 0.5f;
            DiamantesIcono.interactable = false;
        }



        Valoracion.PonerValoracion(Tile.valoracion, Tile.NumeroValoraciones, Tile.Publicador);
        NombreAsset.text = Tile.Name;
    }




    void Start()
    {

    }
    void Update()
    {

    }
}
