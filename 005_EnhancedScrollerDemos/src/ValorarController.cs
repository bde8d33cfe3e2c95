/*
 * Dialog where the user rates a store asset with stars, a title and a text. Show resets the
 * fields, stores the tile and the calling MasInformacionAssetController, and starts
 * RecuperarValoracion, which fills the dialog with the user's existing rating. Star clicks set
 * miVoto, whose setter redraws the stars. EnviarValoraion_click refuses a zero vote; otherwise
 * EnviarValoracion posts the rating. On success it refreshes the parent's tile and review list,
 * notifies AssetStore and closes. Both coroutines share the ConectandoServidor overlay and read
 * replies as "OK#payload" or "code#message".
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ValorarController : MonoBehaviour
{
    public ValoracionController Valoracion;
    public TileAssetStore Tile;
    public Image Icono;

    public InputField Titulo;

    public MasInformacionAssetController Padre;

    public GameObject ConectandoServidor;

    public InputField ValoracionTEXT;
    public AssetStoreController AssetStore;
    public MsGboxStoreController Msgbox;

    public int _miVoto;
    public int miVoto
    {

        get { return _miVoto; }
        set
        {
            _miVoto = value;
            // The stars are redrawn with the chosen vote as the value, while the review count and
            // publisher come from the tile.
            Valoracion.PonerValoracion(value, Tile.NumeroValoraciones, Tile.Publicador);

        }
    }

    //llamado desde el estrellas Prefab
    public void Valoracion_click(int valor)
    {
        miVoto = valor;
    }

    public void EnviarValoraion_click()
    {
        // A vote of 0 means no star has been picked, so a translated message is shown and nothing
        // is sent.
        if (miVoto == 0)
        {
            Msgbox.Show(helperPTW.Traducir("debesvotar"));            return;
        }
        StartCoroutine(EnviarValoracion(miVoto));
    }

    void Start()
    {

    }
    void Update()
    {

    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Show(TileAssetStore tile, MasInformacionAssetController Padre)
    {
        ValoracionTEXT.text = "";                       //limpiar la Valoracion ya que puede ser la 

        // Resetting through the property also clears the drawn stars.
        miVoto = 0;
        ConectandoServidor.SetActive(false);
        Tile = tile;
        gameObject.SetActive(true);
        Icono.sprite = Tile.Sprite;
        StartCoroutine(RecuperarValoracion());       //recuperar mi valoracion del asset (si no existe ponerla en 0
        this.Padre = Padre;
    }




    IEnumerator EnviarValoracion(int Valor)
    {
        ConectandoServidor.SetActive(true);
        ConectandoServidor.GetComponent<ConectandoServidorController>().Boton.gameObject.SetActive(false);
        string p1 = helperPTW.ServidorURL + "/Formularios/Account/ValorarAsset.aspx";
        // The values go Base64 encoded here (and are not encoded again below), so characters such
        // as '&' or '=' in the title or text stay inside their own form fields.
        string p2 = "idusuario=" + helperPTW.Encode64(Ologin.IDUsuario ?? "") + "&NombreFichero=" + helperPTW.Encode64(Tile.NombreFichero ?? "") + "&valoracion=" + helperPTW.Encode64(Valor.ToString()) + "&texto=" + helperPTW.Encode64(ValoracionTEXT.text) + "&idioma=" + helperPTW.Encode64(Ologin.IdiomaActual ?? "") + "&nombre=" + helperPTW.Encode64(Ologin.NombreUsuario_Login ?? "") + "&Titulovaloracion=" + helperPTW.Encode64(Titulo.text) + "&PaisISOCode=" +  helperPTW.Encode64(Ologin.PaisISOCode_3166_1 ?? "");

        HttpwebrequestPTW http = new HttpwebrequestPTW(p1, p2, true, false,0,true, "", 0, false);
        // The request is polled once per frame until it finishes.
        while (!http.Finalizado())
        {
            yield return null;
        }
        if (http.error == "")
        {
            if (http.Respuesta.Split("#".ToCharArray())[0] == "OK")
            {
                // The second reply field is read as XML into the parent's tile, and the first page
                // of reviews is reloaded so the new rating shows.
                Padre.Tile.ValoracionFromXML(http.Respuesta.Split("#".ToCharArray())[1]);
                Padre.RecuperarValoraciones_Pagina(0);
                AssetStore.FinValoracion(Padre.Tile);
                Hide();
            }
            else
            {
                // On a rejected reply the overlay stays up with the server's message and a button
                // to dismiss it.
                ConectandoServidor.GetComponent<ConectandoServidorController>().Texto.text = http.Respuesta.Split("#".ToCharArray())[1];
                ConectandoServidor.GetComponent<ConectandoServidorController>().Boton.gameObject.SetActive(true);
            }
        }
        else
        {
            ConectandoServidor.GetComponentInChildren<Text>().text = http.error;
            ConectandoServidor.GetComponent<ConectandoServidorController>().Boton.gameObject.SetActive(true);
        }
        http = null;
    }


    IEnumerator RecuperarValoracion()
    {
        ConectandoServidor.SetActive(true);
        ConectandoServidor.GetComponent<ConectandoServidorController>().Texto.text = helperPTW.Traducir("Contectando al Servidor");
        ConectandoServidor.GetComponent<ConectandoServidorController>().Boton.gameObject.SetActive(false);
        string p1 = helperPTW.ServidorURL + "/Formularios/Account/ValorarAsset_Recuperar.aspx";
        // Unlike the send request, these fields go as plain text, not Base64.
        string p2 = "idusuario=" + Ologin.IDUsuario + "&NombreFichero=" + Tile.NombreFichero + "&idioma=" + Ologin.IdiomaActual;

        HttpwebrequestPTW http = new HttpwebrequestPTW(p1, p2, true, false, 0, true);
        while (!http.Finalizado())
        {
            yield return null;
        }
        if (http.error == "")
        {
            if (http.Respuesta.Split("#".ToCharArray())[0] == "OK")
            {
                ConectandoServidor.SetActive(false);
                // The overlay is hidden only on an "OK" reply; errors leave it showing the message
                // and its button.
                PonerValoracion(http.Respuesta.Split("#".ToCharArray())[1]);
            }
            else
            {
                ConectandoServidor.GetComponent<ConectandoServidorController>().Texto.text = http.Respuesta.Split("#".ToCharArray())[1];
                ConectandoServidor.GetComponent<ConectandoServidorController>().Boton.gameObject.SetActive(true);
            }
        }
        else
        {
            ConectandoServidor.GetComponentInChildren<Text>().text = http.error;
            ConectandoServidor.GetComponent<ConectandoServidorController>().Boton.gameObject.SetActive(true);
        }
        http = null;
    }

    private void PonerValoracion(string respuesta)
    {

        PTW_XML XML = new PTW_XML();
        XML.XML = new StringBuilder(respuesta);

        // Nodes "e", "f", "t" and "tl" supply the tile's rating, rating date, review text and
        // title.
        Tile.valoracion = XML.Nodo("e", "", "0", true, false, false).ToINT();
        Tile.FechaValoracion = XML.Nodo("f", "", "22/09/1974", true, false, false);
        Tile.texto = XML.Nodo("t", "", "", true, false, false);
        Tile.Titulo = XML.Nodo("tl", "", "", true, false, false);

        // The stored rating becomes the current vote, so if the reply gives 0 the send button
        // refuses until a star is picked.
        miVoto = (int)Tile.valoracion;
        ValoracionTEXT.text = Tile.texto;
        Titulo.text = Tile.Titulo;
    }
}
