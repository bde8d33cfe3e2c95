/*
 * Shows a sponsored item. CargarPromocion fills the base item from the promotion's XML, stores the
 * promotion and its type (the Video type creates the player), starts the thumbnail load, and shows
 * the promote button only to the publisher. When the thumbnail is ready, video promotions put it
 * into the player's image and load the promotion's URL.
 */
using UnityEngine;
using UnityEngine.UI;
using LightShaft.Scripts;
using SolvotoCore;

public class RecienteItemControllerPatrocinado : RecienteItemController
{

    public GameObject PromocionarBoton;
  	/// <summary>
  	/// FromXML runs first because it replaces the data the thumbnail load reads. The type is set
  	/// before the coroutine starts so that, for Video, YoutubePlayer exists when FinCargaMiniatura
  	/// uses it.
  	/// </summary>
  	internal void CargarPromocion(PromocionBase promocionBase, RecientesController Recientes)
    {
        FromXML(promocionBase.RecienteItemDataXML);
        this.Recientes = Recientes;
        this.Promocion = promocionBase;
        this.TipoPromocion = promocionBase.Tipo;
		switch (promocionBase.Tipo)
        {
            case TipoPromocion.Normal:
                {
                    var Normal = (PromocionNormal)promocionBase;
                    base.StartCoroutine(CargarMiniaturaDesdePromocion(FinCargaMiniatura));
                }
                break;
            case TipoPromocion.Video:
                {
                    base.StartCoroutine(CargarMiniaturaDesdePromocion(FinCargaMiniatura));
                }
                break;
            case TipoPromocion.NoDefinida:
                break;
            default:
                break;
        }
        TipoPromocion = promocionBase.Tipo;
        // Both the publisher id and the login id are compared as long values.
        this.PromocionarBoton.SetActive(promocionBase.idusuariopublicador == StringExtensions.ToLong(Ologin.IDUsuario));
    }

	public void FinCargaMiniatura()
	{
		switch(Promocion.Tipo)
		{
            case TipoPromocion.Normal:
                {
                    var normal = (PromocionNormal)Promocion;
                }
				break;
                case TipoPromocion.Video:
				{

					var aspect = this.YoutubePlayer.transform.parent.GetComponentInChildren<RawImage>();
					if (aspect != null)
						aspect.texture = this.RecienteItem_Data.IconoPresentacion;
                    PromocionVideo t=(PromocionVideo)Promocion;
					// The URL is loaded when nothing is playing or a different URL is playing; if
					// the same URL is already playing, it is left alone.
					if (!YoutubePlayer.videoPlayer.isPlaying || (YoutubePlayer.videoPlayer.isPlaying &&  YoutubePlayer.youtubeUrl !=t.URLYoutube))
						YoutubePlayer.LoadUrl(t.URLYoutube);
				}
				break;
            default:
				break;
		}
	}
}
