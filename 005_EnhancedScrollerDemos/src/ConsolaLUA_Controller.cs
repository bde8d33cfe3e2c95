/*
 * Holds the console message list: a hidden template row is cloned under its own parent for each
 * message and tracked in Items, and the scroll content height is set to the sum of the row
 * heights. Clearing honours the interpreter's BorrarConsola flag unless it is forced.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConsolaLUA_Controller : MonoBehaviour
{
    public List<ConsolaITEM_Controller> Items = new List<ConsolaITEM_Controller>();
    public ConsolaITEM_Controller ConsolaITEM;
    public RectTransform Content;

    void Start()
    {
        ConsolaITEM.gameObject.SetActive(false);
    }

    void Update()
    {
        
    }
    /// <summary>
    /// Warnings count as errors here, so any warning row makes this return true.
    /// </summary>
    public bool HayErrores()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            if(Items[i].TipoMensaje == TipoMensajeConsola.Error || Items[i].TipoMensaje == TipoMensajeConsola.Warning)
            {
                return true;
            }
        }
        return false;
    }
    public void Clear(bool ObligaraBorrar)
    {
        // Forces a clear by setting the flag to true for the duration of Clear and then restoring
        // its previous value.
        bool tmp = LUAPTW_Interprete.BorrarConsola;
        LUAPTW_Interprete.BorrarConsola = true;
        Clear();
        LUAPTW_Interprete.BorrarConsola = tmp;
    }
    public void Clear()
    {
        if (!LUAPTW_Interprete.BorrarConsola)
        {
            return;
        }
        for (int i = 0; i < Items.Count; i++)
        {
            Destroy(Items[i].gameObject);
        }
        Items.Clear();
    }

    public void DelElemento(ConsolaITEM_Controller item)
    {
        Items.Remove(item);
        Destroy(item.gameObject);
    }
    public void AddMensaje(TipoMensajeConsola TipoMensaje, string Texto, int linea)
    {
        // The clone is parented next to the template, so it lands in the same list container.
        ConsolaITEM_Controller c = Instantiate(ConsolaITEM, ConsolaITEM.transform.parent);
        c.Init(TipoMensaje, Texto, linea);

        Items.Add(c);

        UpdateLista();
    }

    public void UpdateLista()
    {
        // For example, three rows each 30 high give a content height of 90.
        float contentSize = 0;
        for (int i = 0; i < Items.Count; i++)
        {
            contentSize += Items[i].GetComponent<RectTransform>().sizeDelta.y;
        }

        Content.sizeDelta = new Vector2(Content.sizeDelta.x, contentSize);
    }
}
