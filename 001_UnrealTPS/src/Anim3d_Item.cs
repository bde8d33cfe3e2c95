/*
 * Serializable data for one named animation item and its clips, with an XML round trip through
 * PTW_XML. ToXML writes N and D, then an AnimsClip node holding each clip's own XML, all wrapped
 * in an Anim3DItem node. FromXML reads N and D, then keeps pulling AnimClip nodes until the reader
 * reports EOF.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class Anim3d_Item
{
    public string Nombre;
    public string Descripcion;
    public List<AnimationClipPTW> AnimationsClip = new List<AnimationClipPTW>();
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        XML.CrearNodo("N", Nombre);
        XML.CrearNodo("D", Descripcion);
        XML.XML.Append(AnimacionesClip_ToXML());

        return XML.CrearNodoFinal("Anim3DItem", XML.XML);
    }


    private StringBuilder AnimacionesClip_ToXML()
    {
        PTW_XML XML = new PTW_XML();
        for (int i = 0; i < AnimationsClip.Count; i++)
        {
            XML.XML.Append(AnimationsClip[i].ToXML());
        }
        return XML.CrearNodoFinal("AnimsClip", XML.XML);
    }

    public void FromXML(string xml, GameObject GO)
    {
        PTW_XML xmlx = new PTW_XML(xml);
        this.Nombre = xmlx.Nodo("N", "");
        this.Descripcion = xmlx.Nodo("D", "");
        // The first AnimClip node is read before the loop. Each pass parses the node read last and
        // then reads the next one.
        string xmlKey = xmlx.Nodo("AnimClip", "");

        // The existing clip list is replaced, not appended to.
        this.AnimationsClip = new List<AnimationClipPTW>();
        // The loop stops on the reader's EOF flag, not on an empty node value.
        while (!xmlx.EOF)
        {
            AnimationClipPTW AnimationClipPTW = new AnimationClipPTW(true);
            AnimationClipPTW.FromXML(xmlKey, GO);
            this.AnimationsClip.Add(AnimationClipPTW);
            xmlKey = xmlx.Nodo("AnimClip", "");
        }
    }
}
