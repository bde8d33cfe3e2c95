/*
 * Keeps an in-memory list of history entries that are read from and written to a history.xml file
 * for each user and scene, under a subfolder picked by TipoFileHistory. Either constructor
 * resolves the file and reads every FI node into Items. Add then groups new entries by exact
 * DateTime ticks, and Save rewrites the whole file from Items wrapped in a History node. Save
 * writes to the path remembered by the last load. DeleteAllFileHistory and Existe build the same
 * folder path statically.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using System.IO;

/// <summary>
/// El path debe ser una parte de la ruta estatica: HelperCache.CacheFolderPathFileHistory();
/// </summary>
public class FileHistory
{
    string fichero;
    public List<FilesItemHistory> Items = new List<FilesItemHistory>();

    public FileHistory(string fichero)
    {
        LoadFromFichero(fichero);

    }

    public FileHistory(string idusuario, string IDEscena, TipoFileHistory CacheFolderHistory)
    {
        Load(idusuario,IDEscena,CacheFolderHistory);
    }

    public void Load(string idusuario, string IDEscena, TipoFileHistory CacheFolderHistory)
    {
      
        string file = HelperCache.CrearPathFichero(HelperCache.CrearPathFichero(HelperCache.CacheFolderPathFileHistory(idusuario, Subdirectorio(CacheFolderHistory)), IDEscena), "history.xml");
        LoadFromFichero(file);
    }


    public static void DeleteAllFileHistory(string idusuario, string IDEscena, TipoFileHistory Tipo)
    {
        // Deletes the whole scene folder recursively, not only history.xml; a missing folder is
        // skipped.
        string file = HelperCache.CrearPathFichero(HelperCache.CacheFolderPathFileHistory(idusuario, Subdirectorio( Tipo)), IDEscena);
        
        if (Directory.Exists(file))
            Directory.Delete(file,true);

        
    }

    public void LoadFromFichero(string PathCompleto)
    {
        // Items is not cleared here, so loading twice into one instance appends duplicate entries.
        fichero = PathCompleto;

        PTW_XML xml = new PTW_XML();
        xml.FromFile(fichero);

        string Cache_history = xml.Nodo("FI", "", "0", true, false, false);

        // Nodo is read once before the loop and again after each item, so every FI node returned
        // before EOF becomes one entry.
        while (xml.EOF == false)
        {
            FilesItemHistory i = new FilesItemHistory();

            i.FromXML(Cache_history);
            Items.Add(i);

            Cache_history = xml.Nodo("FI", "", "0", true, false, false);
        }
    }

    public void Save()
    {
        string nuevoxml = ToXML().ToString();
        File.WriteAllText(fichero, nuevoxml);
    }

    private StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();

        for (int i = 0, j = Items.Count; i < j; i++)
        {
            xml.XML.Append(Items[i].ToXML());
        }

        return xml.CrearNodoFinal("History", xml.XML);
    }

    internal void Add(DateTime tick, TipoFileItemHistory tipo, string fullpath, string descripcion)
    {
        long code = tick.Ticks;
        // Example: two Add calls with the same DateTime put both paths on one entry, while a tick
        // that differs by one creates a second entry.
        FilesItemHistory Item = Items.Find(e => e.Tick == code);

        if (Item != null)
        {
            Item.Add(fullpath, tipo);
        }
        else
        {
            Item = new FilesItemHistory();

            Item.init(tick, tipo, fullpath, descripcion);
            Items.Add(Item);
        }
    }

    public static bool Existe(string subdirectorio, string IDUsuario, string iDSix1)
    {
        return System.IO.File.Exists(HelperCache.CrearPathFichero(HelperCache.CrearPathFichero(HelperCache.CacheFolderPathFileHistory(IDUsuario, subdirectorio), iDSix1), "history.xml"));
    }

    internal static string Subdirectorio(TipoFileHistory tipoFileHistory)
    {
        switch (tipoFileHistory)
        {
            case TipoFileHistory.FileHistory:
                return "FileHistory";
            case TipoFileHistory.AutoSave:
                return "AutoSave";
            default:
                return "FileHistory";
        }
    }
}
