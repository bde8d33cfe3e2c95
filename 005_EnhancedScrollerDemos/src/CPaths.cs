/*
 * Keeps the PathGameObject entries owned by one asset and offers lookups by ID or name, adding and
 * removing, a default path, dropdown data and an XML round trip. The list is made by the
 * constructor only when the program is playing and the asset is not null. Otherwise Add, Remove,
 * DameDefaultPath or FromXML create it on first use, while several other members read Paths
 * directly and need it to exist. Add ignores repeated PathIDs and takes the default flag off a
 * newcomer when an earlier default is already present. Replacing paths or removing all of them
 * also updates the scene's collection of active paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;

public class CPaths
{
    public List<PathGameObject> Paths;
    GameObject GO;
    [NonSerialized]
    public AssetBase Asset;
    /// <summary>
    /// Returns 0 instead of failing when the list was never created.
    /// </summary>
    public int Count
    {
        get
        {
            if (Paths != null)
            {
                return Paths.Count;
            }
            return 0;
        }
    }
    /// <summary>
    /// Builds a new dropdown entry for each path in list order, with Index equal to its position in
    /// Paths; default paths get a different icon from the others.
    /// </summary>
    public List<PathOptionData> ListaPaths
    {
        get
        {
            List<PathOptionData> list = new List<PathOptionData>();

            var count = Paths.Count;
            for (int i = 0; i < count; i++)
            {
                PathOptionData op = new PathOptionData();
                op.text = Paths[i].PathName;
                op.Index = i;
                op.Path = Paths[i];
                op.image = Paths[i].IsDefault?helperPTW.MaterialesyShaders.IconoPathDefault:helperPTW.MaterialesyShaders.IconoPathNormal;
                list.Add(op);
            }
            return list;
        }
    }
    /// <summary>
    /// True when any path is flagged as default.
    /// </summary>
    public bool TengoPathDefault
    {
        get
        {
            return Paths.Find(e => e.IsDefault == true) != null;
        }
    }
    /// <summary>
    /// When the program is not playing or Asset is null, Paths, GO and Asset all stay null.
    /// </summary>
    public CPaths(AssetBase Asset)
    {
        if (helperPTW.isPlayingPrograma&& Asset!=null)
        {
            Paths = new List<PathGameObject>();
            GO = Asset._GameObject;
            this.Asset = Asset;
        }
    }
    /// <summary>
    /// Returns the first path flagged as default. If there is none and CrearSiNoExiste is true, it
    /// builds one with a translated name and zero Porcentaje and stores it through Add; otherwise
    /// it returns null.
    /// </summary>
    public PathGameObject DameDefaultPath(bool CrearSiNoExiste)
    {
        if (Paths == null)
        {
            Paths = new List<PathGameObject>();
        }
        var pathdefault = Paths.Find((e) => { return e.IsDefault;  });
        if (pathdefault == null)
        {
            if (CrearSiNoExiste)
            {
                pathdefault=new PathGameObject(Asset);
                pathdefault.PathName = helperPTW.Traducir("Default Path");
                pathdefault.Porcentaje = 0;
                pathdefault.SetDefaultPath(helperPTW.SixActivo);
                Add(pathdefault);

            }
        }
        return pathdefault;
    }
    public void Remove(PathGameObject Path)
    {
        if(Paths==null)
            Paths = new List<PathGameObject>();
        Paths.Remove(Path);
    }
    /// <summary>
    /// Returns false and leaves the list unchanged when a path with the same PathID is already
    /// present.
    /// </summary>
    public bool Add(PathGameObject Pathgameobject)
    {
        if (Paths == null)
            Paths = new List<PathGameObject>();
        if (Paths.Find((e) => { return e.PathID == Pathgameobject.PathID;  }) == null)
        {
            
            Paths.Add(Pathgameobject);
            // The newcomer is already in the list, so TengoPathDefault is true here, and
            // DameDefaultPath(false) returns the first default in list order. Example: the list
            // holds A (default), and adding B (default) finds A first, so B loses its flag; if B
            // is the only default, it keeps the flag.
            if(Pathgameobject.IsDefault&&TengoPathDefault)
            {
                if(DameDefaultPath(false)!=Pathgameobject)
                    Pathgameobject.IsDefault = false;
            }
            return true;
        }
        return false;
    }
    internal void PreStopDiapositiva()
    {
        if (Paths != null)
        {
            for (int i = 0; i < Paths.Count; i++)
            {
                Paths[i].PreStopDiapositiva();
            }
        }
    }

#region XML
    /// <summary>
    /// Joins each path's own XML in list order and wraps the result in one Paths node; with no
    /// paths, the wrapper holds empty content.
    /// </summary>
    internal StringBuilder ToXML()
    {
        StringBuilder sb = new StringBuilder("");
        if (Paths != null)
        {
            var count= Paths.Count;
            for (int i = 0; i < count; i++)
            {
                sb.Append(Paths[i].ToXML());
            }
            
        }
        PTW_XML xml = new PTW_XML(sb);
        return xml.CrearNodoFinal("Paths", xml.XML);

    }
    public void FromXML(StringBuilder xml)
    {
        FromXML(xml.ToString());
    }
    /// <summary>
    /// Replaces the whole list: existing entries are dropped, then each Path node is loaded into a
    /// new PathGameObject and kept only when its FromXML reports success. Unlike Add, this checks
    /// neither PathIDs nor default flags.
    /// </summary>
    public void FromXML(string xml)
    {
        if (Paths == null)
            Paths = new List<PathGameObject>();
        Paths.Clear();
        
        PTW_XML xml2 = new PTW_XML(xml);
        // The first node is read before the loop and each later one at the end of the loop body,
        // so EOF is checked after every read.
        var Path = xml2.Nodo("Path", "", "0", true, false, false);
        while (!xml2.EOF)
        {
            PathGameObject path = new PathGameObject(Asset);
            if (path.FromXML(Path,Asset))
            {
                Paths.Add(path);
                
            }
            Path = xml2.Nodo("Path", "", "0", true, false, false);
        }

    }
    #endregion

    internal void AntesCambiarPadre(Asset PadreAntiguo)
    {
    }
    internal void DespuesCambiarPadre()
    {
        var s = helperPTW.EditandoMeshMaker;
    }

    /// <summary>
    /// Sets IsDefault on every path whose PathID matches and clears it on all the others.
    /// </summary>
    internal void SetDefaultPath(PathGameObject path)
    {
        var count= Paths.Count;
        for (int i = 0; i < count; i++)
        {
            Paths[i].IsDefault =(Paths[i].PathID== path.PathID)?true:false;
        }
    }

    /// <summary>
    /// Each path is removed from the scene's active paths and cleared before the list itself is
    /// emptied.
    /// </summary>
    internal void RemoveAllPaths()
    {
        if(Paths!=null)
        {
            var count= Paths.Count;
            for (int i = 0; i < count; i++)
            {
                helperPTW.escenaMM.PathActivos_Remove(Paths[i]);
                Paths[i].Clear();
            }
            Paths.Clear();
        }
    }

    /// <summary>
    /// Both lookups return the first match or null.
    /// </summary>
    internal PathGameObject DamePath(long iD)
    {
        return Paths.Find((e) => { return e.PathID == iD; });
    }
    internal PathGameObject DamePath(string nombrePath)
    {
        return Paths.Find((e) => { return e.PathName == nombrePath; });
    }

    /// <summary>
    /// When a path with the same PathID exists, it is updated in place from pathGO's XML and a
    /// separate copy of its previous state is returned. The entry is taken out of the scene's
    /// active paths before loading and put back afterwards. Otherwise pathGO is added and returned
    /// as is.
    /// </summary>
    internal PathGameObject Remplace(PathGameObject pathGO)
    {
        var s= Paths.FindIndex((e) => { return e.PathID== pathGO.PathID;});
        if (s != -1)
        {
            PathGameObject path = new PathGameObject(Paths[s].Asset);
            // The XML round trip builds the returned copy as its own object before the entry is
            // overwritten.
            path.FromXML(Paths[s].ToXML().ToString(),Paths[s].Asset);
            helperPTW.escenaMM.PathsActivos.Remove(Paths[s]);
            Paths[s].FromXML(pathGO.ToXML().ToString(), pathGO.Asset);
            helperPTW.escenaMM.PathsActivos.Add(Paths[s]);
            return path;
        }
        else
        {
            Add(pathGO);
            return pathGO;
        }
        
    }

    /// <summary>
    /// Collects one clone record for each path, in list order, from that path's PostClonado.
    /// </summary>
    internal List<ClonadoDataBase> PostClonado()
    {
        List<ClonadoDataBase> list_new=new List<ClonadoDataBase>();
        var count= Paths.Count;
        for (int i = 0; i < count; i++)
        {
            ClonadoDataBase item = Paths[i].PostClonado();
            list_new.Add(item);
        }
        return list_new;
    }
}


public class PathOptionData:DropDownDataPTW
{
    public PathGameObject Path;
}
