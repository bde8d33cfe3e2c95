/*
 * Fills a pooled list with sponsored promotions read from an XML string. Awake builds the pool
 * from the prefab under Content, and CargarPromos needs it. CargarPromos resets the collection and
 * frees every pooled item. It reads each Promo node, adds a promotion typed by its Tipo, and then
 * gives one pooled item to each promotion along with the Recientes controller. Any exception is
 * logged rather than thrown.
 */
using UnityEngine;
using PorralCore;
using TMPro;

public class PatrocinadosController : MonoBehaviour
{
    public Promociones promociones;

    public RecienteItemControllerPatrocinado RecienteItemPrefab;
    public Transform Content;
    public List1_GameObjects_PollingPTW Items;
    private void Awake()
    {
        Items = new List1_GameObjects_PollingPTW(RecienteItemPrefab.gameObject, Content);
    }

    internal void CargarPromos(string xml, RecientesController Recientes)
    {
        try
        {
            promociones = new Promociones();
            Items.ReleaseObjects(true);

            PTW_XML Xml;
            Xml = new PTW_XML(xml);
            string Nodo;
            Nodo = Xml.Nodo("Promo", "", "0");
            int i;
            // The loop stops at the end of the XML or when the last node read was null.
            while (!Xml.EOF && !Xml.UltimoNodonulo)
            {

                PromocionBase Promocion;
                Promocion = new PromocionBase();
                // The node is read first as a base promotion only to learn its Tipo, and then read
                // again into the matching subtype.
                Promocion.FromXML(Nodo);



                switch (Promocion.Tipo)
                {
                    case TipoPromocion.Normal:
                        Promocion = new PromocionNormal();
                        Promocion.FromXML(Nodo);
                        break;
                    case TipoPromocion.Video:
                        Promocion = new PromocionVideo();
                        Promocion.FromXML(Nodo);
                        break;
                    case TipoPromocion.NoDefinida: break;


                    default: break;
                }

                // NoDefinida and unknown types keep the base object, which is still added.
                promociones.AddPromo(Promocion);

                Nodo = Xml.Nodo("Promo", "", "0");

            }


            for (i = 0; i < promociones.Promos.Count; i++)
            {
                Items.DameObjetoLibre<RecienteItemControllerPatrocinado>().CargarPromocion(promociones.Promos[i], Recientes);
            }
        }
        catch (System.Exception e) { DebugPTW.LogError("Error en CargarPromos: " + e.Message); }



    }
}
