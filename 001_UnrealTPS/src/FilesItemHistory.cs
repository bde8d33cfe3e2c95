/*
 * Holds one history entry: a timestamp, its tick count, a description and a list of typed file
 * paths, written to and read from XML through PTW_XML. init stamps the entry and records its first
 * file, and Add records further files. ToXML nests the file list under the entry's own fields, and
 * FromXML reads the same node names back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class FilesItemHistory
{
    public DateTime Date;
    public System.Int64 Tick;
    public string Descripcion;


    List<FileItemHistory> Ficheros = new List<FileItemHistory>();

    /// <summary>
    /// Uses the first file whose type matches. If none matches, it logs and returns null, so
    /// callers must check for null.
    /// </summary>
    public byte[] DameFichero(TipoFileItemHistory Tipo)
    {
        FileItemHistory fiTipo = Ficheros.Find(e => e.Tipo == Tipo);
        if (fiTipo != null)
        {
            return System.IO.File.ReadAllBytes(fiTipo.Path);
        }
        DebugPTW.LogError("Fichero del historial no encontrado");
        return null;
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("D", Date);
        xml.CrearNodo("T", Tick);
        xml.CrearNodo("D--T", Descripcion);
        xml.XML.Append(Fichero_ToXML());
        // Wraps the date, tick, description and file-list nodes in a single "FI" node.
        return xml.CrearNodoFinal("FI", xml.XML);
    }

    public StringBuilder Fichero_ToXML()
    {
        PTW_XML xml = new PTW_XML();

        int count = Ficheros.Count;
        for (int j = 0; j < count; j++)
        {
            xml.XML.Append(Ficheros[j].ToXML());
        }

        return xml.CrearNodoFinal("Fis", xml.XML);
    }

    public void Fichero_FromXML(string xml)
    {
        PTW_XML Mensajes = new PTW_XML(xml);
        string xml2 = Mensajes.Nodo("FHI", "", "0");
        // Each "FHI" node becomes a file entry, which is added to the existing list rather than
        // replacing it.
        while (!Mensajes.EOF)
        {
            FileItemHistory fih = new FileItemHistory();
            fih.FromXML(xml2);
            Ficheros.Add(fih);
            xml2 = Mensajes.Nodo("FHI", "", "0");
        }
    }

    public void FromXML(string xml)
    {
        PTW_XML xml2 = new PTW_XML(xml);
        Date = xml2.Nodo("D", "", "0").ToDateTime();
        Tick = xml2.Nodo("T", "", "0").ToLong();
        Descripcion = xml2.Nodo("D--T", "", "0");
        // Calling FromXML twice on the same instance leaves duplicate files in the list.
        Fichero_FromXML(xml2.Nodo("Fis", "", "0"));
    }




    internal void init(DateTime tick, TipoFileItemHistory tipo, string fullpath, string descripcion)
    {
        var fi = new FileItemHistory();
        fi.Path = fullpath;
        fi.Tipo = tipo;
        Date = tick;
        // Tick is taken from Date, so the two fields describe the same instant.
        Tick = tick.Ticks;
        Descripcion = descripcion;
        Ficheros.Add(fi);
    }



    internal void Add(string fullpath, TipoFileItemHistory tipo)
    {
        var fi = new FileItemHistory();
        fi.Path = fullpath;
        fi.Tipo = tipo;
        Ficheros.Add(fi);
    }
}
