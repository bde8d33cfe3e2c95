/*
 * Keeps a list of numeric IDs. It writes each ID as an id node inside a PD node and rebuilds the
 * list from that XML; isDefault tests whether an ID is in the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PathDefault
{
    public List<long> SixID = new List<long>();
    public StringBuilder ToXML()
    {
        PTW_XML PTW_XML = new PTW_XML();
        for (int i = 0, l = SixID.Count; i < l; i++)
        {
            PTW_XML.CrearNodo("id",SixID[i]);
        }
        return PTW_XML.CrearNodoFinal("PD", PTW_XML.XML);
    }
    public void FromXML(string xml)
    {
        // The list is cleared first, so loading replaces the current IDs rather than merging with
        // them.
        SixID.Clear();
        var PTW_XML = new PTW_XML(xml);
       
        while (!PTW_XML.EOF)
        {
            SixID.Add(PTW_XML.Nodo("id", "", "0", true).ToLong());
        }

    }

    internal bool isDefault(long sixID)
    {
        return SixID.FindIndex(e=>e==sixID)!=-1;
    }

    internal void Add(Int64 sixID)
    {
        SixID.AddIfnoExist(sixID);
    }
    /// <summary>
    /// List.Remove drops only the first matching ID and does nothing when the ID is absent.
    /// </summary>
    internal void Remove(Int64 sixID)
    {
        SixID.Remove(sixID);
    }
}
