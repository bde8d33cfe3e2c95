/*
 * One cart line. Assigning Tile fills the name, price, currency icon, description, photo and
 * summary panel, or blanks them when the tile is null. Buttons forward to the store or cart for
 * the shown tile.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using UnityEngine;
using UnityEngine.UI;

public class LineaFacturaController : MonoBehaviour
{

	public PanelResumenController Panelresumen;

	public Text NombreAssetText;
    public Text PrecioText;
    public Image DiamanteIcon;
    public Image PesetaIcon;
    public Image Foto;



    public CarritodelaCompraController CarritodelaCompra;
    public AssetStoreController AssetStore;
    public Text Descripcion;

	public TileAssetStore _Tile;
	[SerializeField]
	public TileAssetStore Tile
	{
        get { return _Tile; }
        set {
            _Tile = value;

			// The summary panel is cleared on every assignment, null included, before being
			// refilled.
			Panelresumen.Clear(true);

            if (value != null)
            {

                NombreAssetText.text = Tile.Name;

				RefreshMoneda();


				Panelresumen.FromTile(value);

                Descripcion.text = Tile.texto;
                Foto.sprite = Tile.Sprite;
            }
            else
            {
				Descripcion.text = "";
				PrecioText.text = "";
				DiamanteIcon.gameObject.SetActive(false);
				PesetaIcon.gameObject.SetActive(false);
				NombreAssetText.text = "";
            }

        }
	}

	public void MasInfo_click()
	{
		AssetStore.Masinfo_click(Tile);
	}

	/// <summary>
	/// Needs a non-null Tile. Any currency other than Pesetas or Diamantes leaves the price and
	/// icons as they were.
	/// </summary>
	public void RefreshMoneda()
	{
		switch (Tile.Moneda)
		{
			case TipoMoneda.Pesetas:
				PrecioText.text = Tile.preciopesetas.ToString();
				DiamanteIcon.gameObject.SetActive(false);
				PesetaIcon.gameObject.SetActive(true);
				break;
			case TipoMoneda.Diamantes:
				PrecioText.text = Tile.preciodiamantes.ToString();
				DiamanteIcon.gameObject.SetActive(true);
				PesetaIcon.gameObject.SetActive(false);
				break;
			default:
				break;
		}

	}



    public void Borrar_click()
    {
		AssetStore.DelFromCarrito(Tile);
  
    }

    /// <summary>
    /// The cart flips the currency and recalculates the totals; this line then redraws only its own
    /// price.
    /// </summary>
    public void CambiarMoneda_Click()
    {

		AssetStore.CarritodelaCompra.CambiarMoneda_Click(Tile);
		RefreshMoneda();

	}

	public void Descargar_Click()
	{
		AssetStore.Descargar(Tile.idassetDB, Ologin.IDUsuario,false);

	}
	internal bool isActive()
	{
		return gameObject.activeSelf;
	}
}
