/*
 * Builds and manages the row of property-type tabs, taking item objects from a pool created from
 * the PropiedadItem template. Release returns every item to the pool and unsubscribes it; on its
 * first call it instead creates the pool and records the template's width and height. AddPropiedad
 * then takes items one by one. A tab click, or a Seleccionar call from code, is forwarded as the
 * Seleccionada event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class TipoPropiedadesController : MonoBehaviour
{
    public delegate void PropiedadSeleccionada(TipoPropiedadObjeto tipoPropiedadObjeto);
    public event PropiedadSeleccionada Seleccionada;

    public PropiedadItemController PropiedadItem;
    public List1_GameObjects_PollingPTW Items;
    internal float PropiedadItemAncho;
    internal float PropiedadItemAlto;
    public List<RectTransform> Rects = new List<RectTransform>();
    public HorizontalLayoutGroup Content;

    /// <summary>
    /// Runs while AddPropiedad has the component enabled and reapplies the stored item size to
    /// every tab. If the layout group controls child height, it turns that off first; on a frame
    /// where it is already off, the component disables itself.
    /// </summary>
    private void Update()
    {

        if (Content.childControlHeight)
        {
            Content.childControlHeight = false;
            for (int i = Rects.Count, e = 0; e < i; e++)
            {
                Rects[e].sizeDelta = new Vector2(PropiedadItemAncho, PropiedadItemAlto);
            }
        }
        else
        {
            enabled = false;
            Content.childScaleHeight = false;
            for (int i = Rects.Count, e = 0; e < i; e++)
            {
                Rects[e].sizeDelta = new Vector2(PropiedadItemAncho, PropiedadItemAlto);
            }
        }
    }

    

    /// <summary>
    /// Release must have run first, since it creates Items and records the item size.
    /// </summary>
    internal void AddPropiedad(TipoPropiedadObjeto tipoPropiedadObjeto)
    {
        var prop = Items.DameObjetoLibre().GetComponent<PropiedadItemController>();

        prop.Init(tipoPropiedadObjeto);
        prop.GetComponent<RectTransform>().sizeDelta = new Vector2(PropiedadItemAncho, PropiedadItemAlto);
        Rects.Add(prop.GetComponent<RectTransform>());
        // Release unsubscribes each pooled item, so reusing it does not add a second handler.
        prop.Seleccionada += Prop_Seleccionada;
        enabled = true;
    }

    private void Prop_Seleccionada(TipoPropiedadObjeto tipoPropiedadObjeto)
    {
        Seleccionada?.Invoke(tipoPropiedadObjeto);
    }

    internal void Release()
    {
        // On the first call Items is null, so only the pool and sizes are set up and nothing is
        // released.
        if (Items != null)
        {
            Rects.Clear();
            for (int i = Items.Count, e = 0; e < i; e++)
            {
                var prop = Items.Objetos[e].GetComponent<PropiedadItemController>();
                if(prop)
                    prop.Seleccionada -= Prop_Seleccionada;
            }
            Items.ReleaseObjects(true);
        }
        else
        {
            Items = new List1_GameObjects_PollingPTW(PropiedadItem.gameObject, PropiedadItem.gameObject.transform.parent);
            PropiedadItemAncho = PropiedadItem.gameObject.GetComponentInChildren<RectTransform>(true).rect.width;
            PropiedadItemAlto = PropiedadItem.gameObject.GetComponentInChildren<RectTransform>(true).rect.height;
        }
    }

    /// <summary>
    /// Turns on the matching tab's toggle and raises Seleccionada directly.
    /// </summary>
    internal void Seleccionar(TipoPropiedadObjeto tipoPropiedadObjeto, bool SeleccionarPrimeraSiNoExistelaPropiedad)
    {
        bool Encontrada = false;
        for (int i = Items.Objetos.Count, e = 0; e < i; e++)
        {
            var prop = Items.Objetos[e].GetComponent<PropiedadItemController>();
            if (prop != null && prop.tipoPropiedadObjeto == tipoPropiedadObjeto)
            {
                Encontrada = true;
                prop.GetComponent<Toggle>().isOn = true;
                Prop_Seleccionada(tipoPropiedadObjeto);
                break;
            }
        }

        // The fallback raises the first item's type without turning its toggle on, and needs at
        // least one item in the pool.
        if(!Encontrada && SeleccionarPrimeraSiNoExistelaPropiedad)
        {
            Prop_Seleccionada(Items.Objetos[0].GetComponent<PropiedadItemController>().tipoPropiedadObjeto);
        }        
    }
}
