/*
 * Serializes one folder node of a download tree to and from a compact tagged text format handled
 * by PTW_XML. ToXML writes the name, id and expanded flag, then nests every child's own ToXML
 * output in a "cs" node, all wrapped in a "c" node. FromXML rebuilds the node in place: it clears
 * the children, adds leaf children from the "As" block, then adds one folder child for each "c"
 * node, parsing each one recursively.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class CarpetaDescargasItemData : ItemDataTreeviewBase
{
   
    public override StringBuilder ToXML()
    {
        var XML = new PTW_XML();
        XML.CrearNodo("n", this.Nombre);
        XML.CrearNodo("id", this.ID);
        XML.CrearNodo("ie", this.IsExpanded);
        StringBuilder HijosXML = new StringBuilder();
        for (var i = 0; i < Hijos.Count; i++)
        {
            HijosXML.Append(Hijos[i].ToXML());
        }
        XML.CrearNodo("cs", HijosXML);
        return XML.CrearNodoFinal("c", XML.XML);
    }

   

  
  
    /// <summary>
    /// The parent link is set and the children are cleared before parsing. Reusing an instance
    /// therefore replaces its subtree rather than adding to it.
    /// </summary>
    public override void FromXML(string xml, ItemDataTreeviewBase Padre)
    {
        this.Padre = Padre;
        this.Hijos.Clear();
        var XML = new PTW_XML(xml);
        this.Nombre = XML.Nodo("n", "");
        this.ID = XML.Nodo("id", "");
        // Leaf entries are added before the folder children, so they come first in Hijos.
        AssestFromXML(XML.Nodo("As", ""), this);
        IsExpanded = XML.Tobool(XML.Nodo("ie", ""));
        var cadena = XML.Nodo("c", "");
        // The first "c" node is read before the loop. Each pass parses the text read just before
        // it and then reads the next one, until the reader's EOF flag is set.
        while (XML.EOF == false)
        {
            var hijo = new CarpetaDescargasItemData();
            hijo.FromXML(cadena, this);
            this.Hijos.Add(hijo);
            cadena = XML.Nodo("c", "");
        }
    }

    /// <summary>
    /// Each "a" node becomes a child that holds only a name and the given parent. It is added to
    /// this instance's Hijos, not to Padre's.
    /// </summary>
    public void AssestFromXML(string xml, ItemDataTreeviewBase Padre)
    {
        var XML = new PTW_XML(xml);
        var cadena = XML.Nodo("a", "");
        while (XML.EOF == false)
        {
            var hijo = new CarpetaDescargasItemData();
            hijo.Padre = Padre;
            hijo.Nombre = cadena;
            this.Hijos.Add(hijo);
            cadena = XML.Nodo("a", "");
        }
    }

    public override int NumHijos(bool Directos)
    {

        return base.NumHijos(Directos);
    }

    public override void SetPadre(ItemDataTreeviewBase NuevoPadre, int index, List<ItemDataTreeviewBase> ItemsDataRoot, ItemDataTreeviewBase DropTarget, bool Abajo)
    {
        base.SetPadre(NuevoPadre, index, ItemsDataRoot, DropTarget, Abajo);
    }
}
