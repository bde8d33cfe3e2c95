/*
 * Stores the keys attached to one key of a path, split into three collections: local rotations,
 * local scales, and every other object property in PropsObj. Each key has a segment percentage and
 * belongs either to the synchronous or to the asynchronous timeline. Queries for next, previous or
 * exact keys ask each collection in turn and combine the answers by percentage. Bulk edits such as
 * rescaling, shifting, reversing and deleting work on the merged list from DameTodaslasSubkeys.
 * DamePropiedades(bool) caches one list per timeline and rebuilds it only while a collection's
 * dirty flag is set. The #define below is a C# preprocessor symbol and applies to this file only.
 */
#define PTW_Pro //comentar esta linea para compilar la version BASIC del asset
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SubKeys
{

    //---- - Blooms
    public CBlooms Blooms = new CBlooms();

    //---- - Zooms
    public CZooms Zooms = new CZooms();


    //---- - Propiedades del objeto
    public PropiedadesObjetoPTW PropsObj = new PropiedadesObjetoPTW();

    //---- - Fin subkeys
    internal float FinalSubKeysAsincronos = 1.0f;
    /// <summary>
    /// Chooses how the asynchronous percentage repeats: PingPong runs every second cycle backwards,
    /// and any other value simply wraps. It is stored as its integer value in node "A".
    /// </summary>
    internal TipoRebote AsincronoTipoRebote = TipoRebote.PingPong;


    //---- - Distinta forma de gestionar el mecanismo de optimizacion
    private List<Propiedad_BasePTW> Propiedades = null;
    private List<Propiedad_BasePTW> Propiedades_Asincronas = null;

    /// <summary>
    /// True while any of the three collections has changed its synchronous keys since
    /// DamePropiedades(false) last rebuilt and cleared the flags.
    /// </summary>
    public bool Dirty_DamePropiedades
    {
        get
        {
            return (LocalRotations.DirtyPropiedades || LocalScales.DirtyPropiedades || PropsObj.DirtyPropiedades);
        }
    }
    /// <summary>
    /// Asynchronous counterpart of Dirty_DamePropiedades; DamePropiedades(true) reads it and clears
    /// it.
    /// </summary>
    public bool Dirty_DamePropiedades_Asincronas
    {
        get
        {
            return (LocalRotations.DirtyPropiedades_Asincronas || LocalScales.DirtyPropiedades_Asincronas || PropsObj.DirtyPropiedades_Asincronas);
        }
    }

    #region variables internas

    /// <summary>
    /// Passed unchanged to the FromXML calls of all three collections.
    /// </summary>
    public int Keyindex;

    /// <summary>
    /// HideInInspector keeps Unity's inspector from drawing this field. Path supplies the asset,
    /// the ControllerAssets and the GameObject that the loaders and delete calls need.
    /// </summary>
    [HideInInspector]
    public PathGameObject Path;

    /// <summary>
    /// Unity frame number of the last PorcentajeToPorcentajeAsincrono computation; together with
    /// PorcentajeAnterior it forms a cache that lasts one frame.
    /// </summary>
    private int FrameCount = 0;

    #endregion

    #region constructor y variables locales

    public CLocalRotations LocalRotations;
    public CLocalScales LocalScales;

    /// <summary>
    /// Result of the last PorcentajeToPorcentajeAsincrono computation, returned again for later
    /// calls in the same frame.
    /// </summary>
    private float PorcentajeAnterior = 0;

    /// <summary>
    /// Path must not be null, because Path.Asset is read right away. Objeto2D is copied only when
    /// an asset exists and stays false otherwise. The rotation and scale collections are bound to
    /// Path here, while PropsObj comes from its field initializer.
    /// </summary>
    public SubKeys(PathGameObject Path, int KeyIndex)
    {
        this.Path = Path;
        if (Path.Asset != null)
        {
            Objeto2D = Path.Asset.Objeto2D;
        }
        LocalRotations = new CLocalRotations(Path);
        LocalScales = new CLocalScales(Path);

    }

    #endregion

    #region Importar Exportar
    /// <summary>
    /// Full export: a null selection means every property type is written, and the clone/paste flag
    /// is passed as true.
    /// </summary>
    public StringBuilder ToXML()
    {
        return this.ToXML(null, true);
    }

    /// <summary>
    /// Writes the child nodes in a fixed order (rotations, scales, Props, F, A) and then wraps them
    /// in a SubKey element. With a selection list, rotations and scales are written only when their
    /// type is listed, and the list is passed on to PropsObj so it can filter too. With no list,
    /// missing collections are created first so both nodes are always present.
    /// </summary>
    public  StringBuilder ToXML(List<TipoPropiedadObjeto> PropiedadesSeleccionadas, bool Clonar_o_PegarPath)
    {
        PTW_XML Datos = new PTW_XML();

        if (PropiedadesSeleccionadas != null)
        {
              if (PropiedadesSeleccionadas.FindIndex(delegate(TipoPropiedadObjeto e) { return e == TipoPropiedadObjeto.LocalRotation; }) != -1)
                 Datos.XML.Append(LocalRotations.ToXML());
        }
        else
        {
            if (LocalRotations == null)
              LocalRotations = new CLocalRotations(Path);
            Datos.XML.Append(LocalRotations.ToXML());
        }
      

        if (PropiedadesSeleccionadas != null)
        {
            if (PropiedadesSeleccionadas.FindIndex(delegate(TipoPropiedadObjeto e) { return e == TipoPropiedadObjeto.LocalScale; }) != -1)
                Datos.XML.Append(LocalScales.ToXML(Clonar_o_PegarPath)); 
           
        }
        else
        {
            if (LocalScales == null)
             LocalScales = new CLocalScales(Path);
            Datos.XML.Append(LocalScales.ToXML(Clonar_o_PegarPath));
        }

        if (PropsObj != null)
            Datos.XML.Append(PropsObj.ToXML(PropiedadesSeleccionadas));

        // F and A are appended to the same buffer as the collection nodes, so they end up inside
        // the SubKey wrapper next to them.
        Datos.CrearNodo("F", new StringBuilder((FinalSubKeysAsincronos).ToString()));
        Datos.CrearNodo("A", new  StringBuilder (((int)AsincronoTipoRebote).ToString()));

        // Wraps the accumulated child nodes in a SubKey element and returns the result to the
        // caller.
        return Datos.CrearNodo_sinGuardar("SubKey", Datos.XML);
    }


    /// <summary>
    /// A null node leaves everything as it is. During a normal load each collection reloads from
    /// its node, even an empty one. When pasting, a collection is reloaded only if its node is
    /// present and not empty, so pasting a partial selection keeps the existing keys of the
    /// properties left out.
    /// </summary>
    public void FromXML(StringBuilder Nodo, bool PegandoPath)
    {
        if (Nodo != null)
        {
            PTW_XML Datos = new PTW_XML();
            Datos.XML = Nodo;
            StringBuilder NodoRotacion = new StringBuilder();
            // The result of this call replaces the empty builder from the line above. The same
            // variable is reused for the scales node further down.
            NodoRotacion = Datos.NodotoStringBuilder("LocalRotations", "", "0", true, false);
            if (!PegandoPath  || (PegandoPath && NodoRotacion != null && NodoRotacion.ToString() != ""))
            { 
                if (LocalRotations == null)
                LocalRotations = new CLocalRotations(Path);
             LocalRotations.FromXML(NodoRotacion, Path, Keyindex);
            }
            NodoRotacion = Datos.NodotoStringBuilder("LocalScales", "", "0", true, false);
            if (!PegandoPath || (PegandoPath && NodoRotacion != null && NodoRotacion.ToString() != ""))
            {
                if (LocalScales == null)
                LocalScales = new CLocalScales(Path);
            LocalScales.FromXML(NodoRotacion, Path, Keyindex);
            }

            // The Props node arrives as a string, and CargarPropiedadesObjeto ignores it when it
            // is empty.
            CargarPropiedadesObjeto(Datos.Nodo("Props", "", "0", true, false), PegandoPath);

            // Missing F or A nodes fall back to the string "1" before conversion.
            FinalSubKeysAsincronos = helperPTW.ToFloat(Datos.Nodo("F", "", "1", true, false));
            AsincronoTipoRebote = (TipoRebote)helperPTW.ToINT(Datos.Nodo("A", "", "1", true, false));
        }
    }

    /// <summary>
    /// An empty node leaves PropsObj untouched, in both load and paste mode. Otherwise PropsObj is
    /// created if needed and loads with the path's GameObject and the paste flag.
    /// </summary>
    private void CargarPropiedadesObjeto(string Nodo, bool PegandoPath)
    {
        if (Nodo != "")
        {
            PTW_XML Datos = new PTW_XML();

            Datos.XML = new StringBuilder(Nodo);

            if (PropsObj == null)
                PropsObj = new PropiedadesObjetoPTW();
            PropsObj.FromXML(Datos.XML, Path, Keyindex,Path.GameObject, PegandoPath);
        }
    }

    #endregion

    #region Get and Set

    #region delete

    /// <summary>
    /// Path is told about the removal first, and then the key is removed from its own collection
    /// using its type, percentage and timeline.
    /// </summary>
    public void DeleteKeyPropiedad(Propiedad_BasePTW Subkey)
    {
        #region Destruir el asset
        Path.DeletedSubkey(Subkey);
        #endregion

        DeleteKeyPropiedad(Subkey.TipoPropiedadObjeto, Subkey.PorcentajeSegmento, Subkey.Asincrona);
    }

    /// <summary>
    /// Rotation and scale keys go to their own collections, and every other type goes to PropsObj.
    /// PropsObj receives the path's ControllerAssets, or null when there is no path.
    /// </summary>
    public void DeleteKeyPropiedad(TipoPropiedadObjeto propiedad, float porcentaje, bool Asincrona)
    {
        switch (propiedad)
        {
            case TipoPropiedadObjeto.LocalRotation:
                LocalRotations.Delete(porcentaje, Asincrona);
                break;
            case TipoPropiedadObjeto.LocalScale:
                LocalScales.Delete(porcentaje, Asincrona);
                break;
            default:
                ControllerAssets CA = null;
                if (Path != null)
                {
                    CA = Path.ControllerAssets;
                }
                  PropsObj.Delete(porcentaje, propiedad, Asincrona, CA);
                break;
        }
    }


    /// <summary>
    /// Removes the keys at one percentage on one timeline from all three collections, whatever
    /// their type.
    /// </summary>
    public void DeleteALL(float porcentaje, bool Asincrona)
    {
        LocalRotations.Delete(porcentaje, Asincrona);
        LocalScales.Delete(porcentaje, Asincrona);
        PropsObj.Delete(porcentaje, Asincrona);
    }

    /// <summary>
    /// Clears every collection through DeleteAll with the ControllerAssets, or null when there is
    /// no path. For PropsObj, the types come from DamePropiedades(), which can list a type once per
    /// timeline and also contains rotation and scale entries, so PropsObj.DeleteAll can run more
    /// than once for the same type.
    /// </summary>
    public void DeleteAll()
    {
        ControllerAssets CA = null;
        if (Path != null)
        {
            CA = Path.ControllerAssets;
        }

        LocalRotations.DeleteAll(TipoPropiedadObjeto.LocalRotation, CA);
        LocalScales.DeleteAll(TipoPropiedadObjeto.LocalScale, CA);

        // This local list hides the cached field of the same name.
        List<Propiedad_BasePTW> Propiedades = DamePropiedades();
        for (int i = 0; i < Propiedades.Count; i++)
        {
            PropsObj.DeleteAll(Propiedades[i].TipoPropiedadObjeto, CA);
        }
    }

    #endregion

    #region dame subkeys
    /// <summary>
    /// A null list means no filter, so every type counts as present. A non-null list matches when
    /// any entry has the requested type.
    /// </summary>
    private bool EstaEnLaLista(List<Propiedad_BasePTW> Propiedades, TipoPropiedadObjeto tipo)
    {
        if (Propiedades != null)
        {
            if (Propiedades.Find(delegate(Propiedad_BasePTW e) { return e.TipoPropiedadObjeto == tipo; }) != null)
            {
                return true;
            }
        }
        else
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Asks each collection that passes the filter for its next key and keeps the candidate with
    /// the highest percentage, since a candidate replaces the current one only when Porcentaje &lt;
    /// PorcentajeEncontrado. For example, rotation next at 0.4 and scale next at 0.6 give
    /// Porcentaje 0.6. The index returned points into the items of whichever collection produced
    /// the winner. Porcentaje stays -1 and the index stays -1 when nothing is found.
    /// </summary>
    internal int DameSubkeyIndex_Siguiente(float PorcentajeSegmento, bool Asincrona, out float Porcentaje, List<Propiedad_BasePTW> Propiedades,bool SincronasYAsincronas, bool siguiente_o_igual)
    {
        Porcentaje = -1;
        int SubkeyEncontrada = -1;
        float PorcentajeEncontrado = -1;

        int SubkeyEncontrada_temp;
        if (EstaEnLaLista(Propiedades,TipoPropiedadObjeto.LocalRotation))
        {
            SubkeyEncontrada_temp = LocalRotations.DameSubkeyIndex_Siguiente(PorcentajeSegmento, Asincrona, SincronasYAsincronas, siguiente_o_igual);
            if (SubkeyEncontrada_temp != -1)
            {
                PorcentajeEncontrado = LocalRotations.items[SubkeyEncontrada_temp].PorcentajeSegmento;
            }
            if (Porcentaje < PorcentajeEncontrado)
            {
                Porcentaje = PorcentajeEncontrado;
                SubkeyEncontrada = SubkeyEncontrada_temp;
            }
        }

        if (EstaEnLaLista(Propiedades, TipoPropiedadObjeto.LocalScale))
        {
            int SubkeyEncontrada_temp_1 = LocalScales.DameSubkeyIndex_Siguiente(PorcentajeSegmento, Asincrona, SincronasYAsincronas, siguiente_o_igual);
            if (SubkeyEncontrada_temp_1 != -1)
            {
                PorcentajeEncontrado = LocalScales.items[SubkeyEncontrada_temp_1].PorcentajeSegmento;
            }
            if (Porcentaje < PorcentajeEncontrado)
            {
                Porcentaje = PorcentajeEncontrado;
                SubkeyEncontrada = SubkeyEncontrada_temp_1;
            }
        }


        // Each filter entry is looked up in PropsObj by its type, including entries whose type is
        // rotation or scale.
        for (int i = 0; i < Propiedades.Count; i++)
        {
            int SubkeyEncontrada_temp_2 = PropsObj.DameSubkeyIndex_Siguiente(PorcentajeSegmento, Asincrona, Propiedades[i].TipoPropiedadObjeto, SincronasYAsincronas, siguiente_o_igual);
            if (SubkeyEncontrada_temp_2 != -1)
            {
                PorcentajeEncontrado = PropsObj.items[SubkeyEncontrada_temp_2].PorcentajeSegmento;
            }
            if (Porcentaje < PorcentajeEncontrado)
            {
                Porcentaje = PorcentajeEncontrado;
                SubkeyEncontrada = SubkeyEncontrada_temp_2;
            }
        }
        return SubkeyEncontrada;
    }


    /// <summary>
    /// Starts Porcentaje at 2, above any percentage in range, and keeps the lowest candidate at or
    /// above PorcentajeSegmento whose type is allowed; "todas" allows every type. For example, a
    /// query at 0.3 with rotation at 0.5 and scale at 0.35 gives index into LocalScales.items,
    /// Porcentaje 0.35 and TipoPropiedad LocalScale. When nothing is found the result is -1 and
    /// nulo, and Porcentaje stays 2.
    /// </summary>
    internal int DameSubkeyIndex_Siguiente(float PorcentajeSegmento, out float Porcentaje, out TipoPropiedadObjeto TipoPropiedad, bool Asincrona, bool SincronasYAsincronas, TipoPropiedadObjeto SolodeEsteTipoPropiedad, bool siguiente_o_Igual)
    {
        Porcentaje = 2;
        int SubkeyEncontrada = -1;
        TipoPropiedad = TipoPropiedadObjeto.nulo;
        float PorcentajeEncontrado = -1;

        int SubkeyEncontrada_temp;


        SubkeyEncontrada_temp = LocalRotations.DameSubkeyIndex_Siguiente(PorcentajeSegmento, Asincrona, SincronasYAsincronas, siguiente_o_Igual);

        if (SubkeyEncontrada_temp != -1)
        {
            PorcentajeEncontrado = LocalRotations.items[SubkeyEncontrada_temp].PorcentajeSegmento;
        }

        if (PorcentajeSegmento <= PorcentajeEncontrado && Porcentaje > PorcentajeEncontrado)
        {
            if (SolodeEsteTipoPropiedad == TipoPropiedadObjeto.todas || SolodeEsteTipoPropiedad == TipoPropiedadObjeto.LocalRotation)
            {
                Porcentaje = PorcentajeEncontrado;
                SubkeyEncontrada = SubkeyEncontrada_temp;
                TipoPropiedad = TipoPropiedadObjeto.LocalRotation;
            }
        }

        int SubkeyEncontrada_temp_1 = LocalScales.DameSubkeyIndex_Siguiente(PorcentajeSegmento, Asincrona, SincronasYAsincronas, siguiente_o_Igual);
        if (SubkeyEncontrada_temp_1 != -1)
        {
            PorcentajeEncontrado = LocalScales.items[SubkeyEncontrada_temp_1].PorcentajeSegmento;
        }

        if (PorcentajeSegmento <= PorcentajeEncontrado && Porcentaje > PorcentajeEncontrado)
        {
            if (SolodeEsteTipoPropiedad == TipoPropiedadObjeto.todas || SolodeEsteTipoPropiedad == TipoPropiedadObjeto.LocalScale)
            {
                Porcentaje = PorcentajeEncontrado;
                SubkeyEncontrada = SubkeyEncontrada_temp_1;
                TipoPropiedad = TipoPropiedadObjeto.LocalScale;
            }
        }

        // Runs once for each item rather than once for each type, so a type with several keys is
        // queried several times with the same arguments.
        for (int i = 0; i < PropsObj.items.Count; i++)
        {
            int SubkeyEncontrada_temp_2 = PropsObj.DameSubkeyIndex_Siguiente(PorcentajeSegmento, Asincrona, PropsObj.items[i].TipoPropiedadObjeto, SincronasYAsincronas, siguiente_o_Igual);
            if (SubkeyEncontrada_temp_2 != -1)
            {
                PorcentajeEncontrado = PropsObj.items[SubkeyEncontrada_temp_2].PorcentajeSegmento;
            }

            if (PorcentajeSegmento <= PorcentajeEncontrado && Porcentaje > PorcentajeEncontrado)
            {
                if (SolodeEsteTipoPropiedad == TipoPropiedadObjeto.todas || SolodeEsteTipoPropiedad == PropsObj.items[i].TipoPropiedadObjeto)
                {

                    Porcentaje = PorcentajeEncontrado;
                    SubkeyEncontrada = SubkeyEncontrada_temp_2;
                    TipoPropiedad = PropsObj.items[i].TipoPropiedadObjeto;
                }
            }
        }
        return SubkeyEncontrada;
    }

    /// <summary>
    /// Both Porcentaje and PorcentajeEncontrado start at 2, and the lowest candidate percentage is
    /// kept. A leftover 2 is turned into -1 at the end, so "not found" reads the same as in the
    /// other overloads.
    /// </summary>
    internal int DameSubkeyIndex_Anterior(float PorcentajeSegmento, bool Asincrona, out float Porcentaje,List<Propiedad_BasePTW> Propiedades, bool SincronasYAsincronas)
    {
        Porcentaje = 2;
        int SubkeyEncontrada = -1;
        float PorcentajeEncontrado = 2;

        int SubkeyEncontrada_temp;


        if (EstaEnLaLista(Propiedades, TipoPropiedadObjeto.LocalRotation))
        {
            SubkeyEncontrada_temp = LocalRotations.DameSubkeyIndex_Anterior(PorcentajeSegmento, Asincrona, SincronasYAsincronas);
            if (SubkeyEncontrada_temp != -1)
            {
                PorcentajeEncontrado = LocalRotations.items[SubkeyEncontrada_temp].PorcentajeSegmento;
            }
            if (Porcentaje > PorcentajeEncontrado)
            {
                Porcentaje = PorcentajeEncontrado;
                SubkeyEncontrada = SubkeyEncontrada_temp;
            }
        }

        if (EstaEnLaLista(Propiedades, TipoPropiedadObjeto.LocalScale))
        {
            int SubkeyEncontrada_temp_1 = LocalScales.DameSubkeyIndex_Anterior(PorcentajeSegmento, Asincrona, SincronasYAsincronas);
            if (SubkeyEncontrada_temp_1 != -1)
            {
                PorcentajeEncontrado = LocalScales.items[SubkeyEncontrada_temp_1].PorcentajeSegmento;
            }
            if (Porcentaje > PorcentajeEncontrado)
            {
                Porcentaje = PorcentajeEncontrado;
                SubkeyEncontrada = SubkeyEncontrada_temp_1;
            }
        }

        for (int i = 0; i < Propiedades.Count; i++)
        {
            int SubkeyEncontrada_temp_2 = PropsObj.DameSubkeyIndex_Anterior(PorcentajeSegmento, Asincrona, Propiedades[i].TipoPropiedadObjeto, SincronasYAsincronas);
            if (SubkeyEncontrada_temp_2 != -1)
            {
                PorcentajeEncontrado = PropsObj.items[SubkeyEncontrada_temp_2].PorcentajeSegmento;
            }
            if (Porcentaje > PorcentajeEncontrado)
            {
                Porcentaje = PorcentajeEncontrado;
                SubkeyEncontrada = SubkeyEncontrada_temp_2;
            }
        }

        if (Porcentaje == 2)
            Porcentaje = -1;
        return SubkeyEncontrada;
    }


    /// <summary>
    /// Keeps the highest candidate strictly below PorcentajeSegmento whose type is allowed. For
    /// example, a query at 0.5 with rotation at 0.2 and scale at 0.4 gives the scale index with
    /// Porcentaje 0.4. When nothing is found the result is -1, nulo and -1.
    /// </summary>
    internal int DameSubkeyIndex_Anterior(float PorcentajeSegmento, out float Porcentaje, out TipoPropiedadObjeto TipoPropiedad, bool Asincrona, bool SincronasYAsincronas, TipoPropiedadObjeto SolodeEsteTipoPropiedad)
    {
        Porcentaje = -1;
        int SubkeyEncontrada = -1;
        TipoPropiedad = TipoPropiedadObjeto.nulo;
        float PorcentajeEncontrado = -1;


        int SubkeyEncontrada_temp;
        SubkeyEncontrada_temp = LocalRotations.DameSubkeyIndex_Anterior(PorcentajeSegmento, Asincrona, SincronasYAsincronas);
        if (SubkeyEncontrada_temp != -1)
        {
            PorcentajeEncontrado = LocalRotations.items[SubkeyEncontrada_temp].PorcentajeSegmento;
        }
        if (PorcentajeSegmento > PorcentajeEncontrado && Porcentaje < PorcentajeEncontrado)
        {
            if (SolodeEsteTipoPropiedad == TipoPropiedadObjeto.todas || SolodeEsteTipoPropiedad == TipoPropiedadObjeto.LocalRotation)
            {
                Porcentaje = PorcentajeEncontrado;
                SubkeyEncontrada = SubkeyEncontrada_temp;
                TipoPropiedad = TipoPropiedadObjeto.LocalRotation;
            }
        }

        int SubkeyEncontrada_temp_1 = LocalScales.DameSubkeyIndex_Anterior(PorcentajeSegmento, Asincrona, false);
        if (SubkeyEncontrada_temp_1 != -1)
        {
            PorcentajeEncontrado = LocalScales.items[SubkeyEncontrada_temp_1].PorcentajeSegmento;
        }

        if (PorcentajeSegmento > PorcentajeEncontrado && Porcentaje < PorcentajeEncontrado)
        {
            if (SolodeEsteTipoPropiedad == TipoPropiedadObjeto.todas || SolodeEsteTipoPropiedad == TipoPropiedadObjeto.LocalScale)
            {
                Porcentaje = PorcentajeEncontrado;
                SubkeyEncontrada = SubkeyEncontrada_temp_1;
                TipoPropiedad = TipoPropiedadObjeto.LocalScale;
            }
        }

        for (int i = 0; i < PropsObj.items.Count; i++)
        {
            int SubkeyEncontrada_temp_2 = PropsObj.DameSubkeyIndex_Anterior(PorcentajeSegmento, Asincrona, PropsObj.items[i].TipoPropiedadObjeto, SincronasYAsincronas);
            if (SubkeyEncontrada_temp_2 != -1)
            {
                PorcentajeEncontrado = PropsObj.items[SubkeyEncontrada_temp_2].PorcentajeSegmento;
            }
            if (PorcentajeSegmento > PorcentajeEncontrado && Porcentaje < PorcentajeEncontrado)
            {
                if (SolodeEsteTipoPropiedad == TipoPropiedadObjeto.todas || SolodeEsteTipoPropiedad == PropsObj.items[i].TipoPropiedadObjeto)
                {
                    Porcentaje = PorcentajeEncontrado;
                    SubkeyEncontrada = SubkeyEncontrada_temp_2;
                    TipoPropiedad = PropsObj.items[i].TipoPropiedadObjeto;
                }
            }
        }

        return SubkeyEncontrada;
    }

    /// <summary>
    /// Uses the index search only to learn which type holds the nearest previous key, then asks
    /// that type's collection for the key object itself. Returns null when no type qualifies.
    /// </summary>
    internal Propiedad_BasePTW DameSubkey_Anterior(float PorcentajeSegmento,  bool Asincrona, bool SincronasYAsincronas, TipoPropiedadObjeto SolodeEsteTipoPropiedad)
    {
        TipoPropiedadObjeto TP;
        float Porcentaje = 0;
        DameSubkeyIndex_Anterior(PorcentajeSegmento, out  Porcentaje, out TP, Asincrona, SincronasYAsincronas, SolodeEsteTipoPropiedad);

        if (TP != TipoPropiedadObjeto.nulo)
        {
            switch (TP)
            {
                case TipoPropiedadObjeto.LocalRotation:
                    return LocalRotations.DameSubKeyAnterior(PorcentajeSegmento, TP, Asincrona, SincronasYAsincronas);

                case TipoPropiedadObjeto.LocalScale:
                    return LocalScales.DameSubKeyAnterior(PorcentajeSegmento,  TP,  Asincrona, SincronasYAsincronas);

                default:
                    return PropsObj.DameSubKeyAnterior(PorcentajeSegmento, TP, Asincrona, SincronasYAsincronas);    
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Strict variant: a key at exactly PorcentajeSegmento is not returned.
    /// </summary>
    internal Propiedad_BasePTW DameSubkey_Siguiente(float PorcentajeSegmento, bool Asincrona, bool SincronasYAsincronas, TipoPropiedadObjeto SolodeEsteTipoPropiedad)
    {
        return DameSubkey_Siguiente(PorcentajeSegmento, Asincrona, SincronasYAsincronas, SolodeEsteTipoPropiedad, false);
    }

    /// <summary>
    /// Walks forward from the percentage of each key found until none is left. The lookup must be
    /// strict (false): with "or equal" the same key would come back every time and the loop would
    /// never end.
    /// </summary>
    internal List<Propiedad_BasePTW> DameSubkeys_Siguientes(float PorcentajeSegmento, bool Asincrona, bool SincronasYAsincronas, TipoPropiedadObjeto SolodeEsteTipoPropiedad)
    {
        List<Propiedad_BasePTW> Keys = new List<Propiedad_BasePTW>();
        bool Salir = false;

        while (!Salir)
        {
            Propiedad_BasePTW S = DameSubkey_Siguiente(PorcentajeSegmento, Asincrona, SincronasYAsincronas, SolodeEsteTipoPropiedad, false);
            if (S != null)
            {
                Keys.Add(S);
                PorcentajeSegmento = S.PorcentajeSegmento;
            }
            else
            {
                Salir = true;
            }
        }

        return Keys;
    }

    /// <summary>
    /// Inclusive variant: a key exactly at PorcentajeSegmento counts.
    /// </summary>
    internal Propiedad_BasePTW DameSubkey_Siguiente_o_igual(float PorcentajeSegmento, bool Asincrona, bool SincronasYAsincronas, TipoPropiedadObjeto SolodeEsteTipoPropiedad)
    {
        return DameSubkey_Siguiente(PorcentajeSegmento, Asincrona, SincronasYAsincronas, SolodeEsteTipoPropiedad, true);
    }

    /// <summary>
    /// Exact lookup: takes the inclusive next key and accepts it only if its percentage is exactly
    /// equal as a float. For example, with keys at 0.25 and 0.5, a query at 0.3 finds 0.5, which
    /// does not match, so the result is null.
    /// </summary>
    internal Propiedad_BasePTW DameSubkey(float PorcentajeSegmento, bool Asincrona, bool SincronasYAsincronas, TipoPropiedadObjeto SolodeEsteTipoPropiedad)
    {
        Propiedad_BasePTW Subkey = DameSubkey_Siguiente(PorcentajeSegmento, Asincrona, SincronasYAsincronas, SolodeEsteTipoPropiedad, true);
        if (Subkey != null)
        {
            if (Subkey.PorcentajeSegmento == PorcentajeSegmento)
            {
                return Subkey;
            }
            else
            {
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// Starts with an inclusive lookup at 0 and then steps strictly forward, collecting the keys of
    /// Tipo on one timeline in the order the lookups return them. Keys below 0 are never reached.
    /// </summary>
    internal List<Propiedad_BasePTW> DameListadePropiedades(TipoPropiedadObjeto Tipo, bool Asincrona, bool SincronasYAsincronas)
    {
        List<Propiedad_BasePTW> PropiedadesExistentes = new List<Propiedad_BasePTW>();
        float PorcentajeSegmento = 0;
        for (Propiedad_BasePTW Subkey = DameSubkey_Siguiente_o_igual(PorcentajeSegmento, Asincrona, SincronasYAsincronas,Tipo); Subkey != null; Subkey = DameSubkey_Siguiente(Subkey.PorcentajeSegmento, Asincrona, SincronasYAsincronas, Tipo, false))
        {
            PropiedadesExistentes.Add(Subkey);
        }

        return PropiedadesExistentes;
    }

    /// <summary>
    /// With "todas" the collections are tried in a fixed order (rotations, scales, PropsObj), and
    /// the first one with any hit wins, even when a later one has a nearer key. For example,
    /// rotation next at 0.9 and scale next at 0.2 return the rotation key. A nulo type always
    /// returns null, and any other type goes directly to its collection.
    /// </summary>
    internal Propiedad_BasePTW DameSubkey_Siguiente(float PorcentajeSegmento, bool Asincrona, bool SincronasYAsincronas, TipoPropiedadObjeto SolodeEsteTipoPropiedad, bool Siguiente_O_Igual)
    {
        switch (SolodeEsteTipoPropiedad)
        {
            case TipoPropiedadObjeto.todas:
                Propiedad_BasePTW Subkey = LocalRotations.DameSubkeySiguiente_o_Igual(PorcentajeSegmento, TipoPropiedadObjeto.LocalRotation, Asincrona, Siguiente_O_Igual, true);
                if (Subkey != null)
                    return Subkey;

                Subkey = LocalScales.DameSubkeySiguiente_o_Igual(PorcentajeSegmento, TipoPropiedadObjeto.LocalScale, Asincrona, Siguiente_O_Igual,true);
                if (Subkey != null)
                    return Subkey;
                if (Subkey != null)
                    return Subkey;

                Subkey = PropsObj.DameSubkeySiguiente_o_Igual(PorcentajeSegmento, SolodeEsteTipoPropiedad, Asincrona, Siguiente_O_Igual,true);

                return Subkey;

            case TipoPropiedadObjeto.LocalRotation:
                return LocalRotations.DameSubkeySiguiente_o_Igual(PorcentajeSegmento, SolodeEsteTipoPropiedad, Asincrona, Siguiente_O_Igual,true);
                
            case TipoPropiedadObjeto.LocalScale:
                return LocalScales.DameSubkeySiguiente_o_Igual(PorcentajeSegmento, SolodeEsteTipoPropiedad,  Asincrona, Siguiente_O_Igual, true);
            
            case TipoPropiedadObjeto.nulo:
                return null;

            default:

                return PropsObj.DameSubkeySiguiente_o_Igual(PorcentajeSegmento, SolodeEsteTipoPropiedad, Asincrona, Siguiente_O_Igual,true);
                
        }
    }
    #endregion

    /// <summary>
    /// Adjusts the percentages of every key on both timelines when the duration changes from
    /// duracion to NuevaDuracion. Only Alfinal and AlPrincipio move keys; the other modes leave
    /// them unchanged.
    /// </summary>
    internal void ModificarDuracion(TipoAddTime tipoAddTime, float NuevaDuracion, float duracion)
    {
        float diferencia = NuevaDuracion - duracion;
        List<Propiedad_BasePTW> Subkeys = DameTodaslasSubkeys();
        int max = Subkeys.Count;

        for (int i = 0; i < max; i++)
        {
            switch (tipoAddTime)
            {
                case TipoAddTime.NoDefinido:
                    break;
                case TipoAddTime.AdaptarPath:
                    break;
                case TipoAddTime.QuitarTiempoExtra:
                    break;
                case TipoAddTime.Alfinal:
                    Subkeys[i].PorcentajeSegmento = floatExtensions.CabiarBase_ObtenerPorcentajeSobrenuevaDuracion( Subkeys[i].PorcentajeSegmento , NuevaDuracion);
                    break;
                case TipoAddTime.AlPrincipio:
                    // AlPrincipio converts the key to seconds with the old duration, adds the
                    // extra time in front and divides by the new duration, so each key keeps its
                    // distance from the end. For example, duration 10 to 15 with a key at 0.5
                    // gives 5 s + 5 = 10, and 10/15 ≈ 0.667.
                    float segundo = Subkeys[i].PorcentajeSegmento * duracion;
                    Subkeys[i].PorcentajeSegmento = ((segundo + diferencia) / NuevaDuracion);
                    break;
            }
        }

    }

    /// <summary>
    /// Shifts every key on both timelines down by the same amount. Nothing is clamped, so keys can
    /// drop below 0.
    /// </summary>
    internal void RestarPorcentaje(float porcentaje)
    {
        List<Propiedad_BasePTW> Subkeys = this.DameTodaslasSubkeys();
        int max = Subkeys.Count;
        for (int i = 0; i < max; i++)
        {
            Subkeys[i].PorcentajeSegmento -= porcentaje;
        }
    }

    /// <summary>
    /// Returns the first entry of the sorted merged list. An empty list gives float.MaxValue, so
    /// the result never wins a minimum comparison.
    /// </summary>
    internal float PorcetajePrimeraSubkey()
    {
        List<Propiedad_BasePTW> Subkeys = this.DameTodaslasSubkeys();
        if (Subkeys != null && Subkeys.Count > 0)
        {
            return Subkeys[0].PorcentajeSegmento;
        }

        return float.MaxValue;
    }

    /// <summary>
    /// Returns the last entry of the sorted merged list. An empty list gives float.MinValue, so the
    /// result never wins a maximum comparison.
    /// </summary>
    internal float PorcetajeUltimaSubkey()
    {
        List<Propiedad_BasePTW> Subkeys = this.DameTodaslasSubkeys();
        if (Subkeys != null && Subkeys.Count > 0)
        {
            return Subkeys[Subkeys.Count - 1].PorcentajeSegmento;
        }

        return float.MinValue;
    }

    /// <summary>
    /// Calls OrdenarSubkeys on each collection; SubkeysSort further down calls Sort instead.
    /// </summary>
    internal void Ordenar()
    {
        LocalRotations.OrdenarSubkeys();
        LocalScales.OrdenarSubkeys();
        PropsObj.OrdenarSubkeys();
    }
    #endregion


    #region OBTENER PROPIEDADES
    /// <summary>
    /// Takes the lowest minSubkey of the collections on one timeline. A combined result of 2
    /// becomes 0, so the caller cannot tell an empty timeline from a key at 0.
    /// </summary>
    internal float minSubkey(bool Asincrona)
    {
        float min = 2;
        float temp = 2;

        min = LocalRotations.minSubkey(Asincrona);

        temp = LocalScales.minSubkey(Asincrona);
        if (temp < min) min = temp;

        temp = LocalScales.minSubkey(Asincrona);
        if (temp < min) min = temp;

        temp = PropsObj.minSubkey(Asincrona);
        if (temp < min) min = temp;

        if (min == 2)
            min = 0;

        return min;
    }

    /// <summary>
    /// Takes the highest maxSubkey of the collections on one timeline. A combined result of -1
    /// becomes 0.
    /// </summary>
    internal float maxSubkey(bool Asincrona)
    {
        float Max = -1;
        float Mtemp = -1;

        Max = LocalRotations.maxSubkey(Asincrona);

        Mtemp = LocalScales.maxSubkey(Asincrona);
        if (Mtemp > Max) Max = Mtemp;

        Mtemp = LocalScales.maxSubkey(Asincrona);
        if (Mtemp > Max) Max = Mtemp;

        Mtemp = PropsObj.maxSubkey(Asincrona);
        if (Mtemp > Max) Max = Mtemp;

        if (Max == -1)
            Max = 0;
        return Max;
    }

    #region DamePropiedades
    /// <summary>
    /// When the requested timeline is not dirty, the cached list object itself is returned, so
    /// every caller shares it. Rebuilding clears that timeline's dirty flags on all three
    /// collections and stores the new list in the matching cache field.
    /// </summary>
    internal List<Propiedad_BasePTW> DamePropiedades(bool Asincrona)
    {
        if (!Asincrona && !Dirty_DamePropiedades) return Propiedades;
        if (Asincrona && !Dirty_DamePropiedades_Asincronas) return Propiedades_Asincronas;

        Propiedad_BasePTW temp;
        List<Propiedad_BasePTW> PropiedadesExistentes = new List<Propiedad_BasePTW>();




        // When ExisteSubkey finds a scale key on this timeline, every item of LocalScales.items is
        // added, whatever its own timeline; rotations are handled the same way below.
        temp = LocalScales.ExisteSubkey(Asincrona);
        if (temp != null)
        {
            for (int i = 0; i < LocalScales.items.Count; i++)
            {
                PropiedadesExistentes.Add(LocalScales.items[i]);
            }
        }

        if (Asincrona)
        {
            LocalScales.DirtyPropiedades_Asincronas = false;
        }
        else
        {
            LocalScales.DirtyPropiedades = false;
        }

        temp = LocalRotations.ExisteSubkey(Asincrona);
        if (temp != null)
        {
            for (int i = 0; i < LocalRotations.items.Count; i++)
            {
                PropiedadesExistentes.Add(LocalRotations.items[i]);
            }
        }

        if (Asincrona)
        {
            LocalRotations.DirtyPropiedades_Asincronas = false;
        }
        else
        {
            LocalRotations.DirtyPropiedades = false;
        }

        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }

        if (Asincrona)
        {
            PropsObj.DirtyPropiedades_Asincronas = false;
        }
        else
        {
            PropsObj.DirtyPropiedades = false;
        }

        for (int i = 0; i < PropsObj.items.Count; i++)
        {
            temp = PropsObj.ExisteSubkey(Asincrona, PropsObj.items[i].TipoPropiedadObjeto);
            if (temp != null)
            {
                // Deduplicates by type and timeline, so each object-property type adds at most one
                // entry even when it has many keys.
                if (PropiedadesExistentes.Find(delegate(Propiedad_BasePTW e) { return (e.TipoPropiedadObjeto == PropsObj.items[i].TipoPropiedadObjeto && e.Asincrona == Asincrona); }) == null)
                {
                    PropiedadesExistentes.Add(temp);
                }
            }
        }

        if (Asincrona)
        {
            Propiedades_Asincronas = PropiedadesExistentes;
        }
        else
        {
            Propiedades = PropiedadesExistentes;
        }

        return PropiedadesExistentes;
    }

    /// Dame todas la subkeys (incluidas desactivadas)
    internal List<Propiedad_BasePTW> DameTodaslasSubkeys()
    {
        // Gathers the keys of both timelines, the asynchronous ones first, and creates missing
        // rotation or scale collections on the way. The result is then sorted with the default
        // comparer of Propiedad_BasePTW, which the first, last and reverse helpers depend on.
        List<Propiedad_BasePTW> temp;
        List<Propiedad_BasePTW> PropiedadesExistentes = new List<Propiedad_BasePTW>();
        bool Asincrona = true;

        if (LocalScales == null)
        {
            LocalScales = new CLocalScales(this.Path);
        }
        temp = LocalScales.DameSubkeys(Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.AddRange(temp);
        }

        if (LocalRotations == null)
        {
            LocalRotations = new CLocalRotations(this.Path);
        }
        temp = LocalRotations.DameSubkeys(Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.AddRange(temp);
        }



        int i = 0;
        for (i = 0; i < PropsObj.items.Count; i++)
        {
            temp = PropsObj.DameSubkeys(Asincrona, PropsObj.items[i].TipoPropiedadObjeto);
            // A type's keys from PropsObj are added only the first time that type is met on this
            // timeline; later items of the same type find it already present, so the same list is
            // not added twice.
            if (temp != null && PropiedadesExistentes.Find(delegate(Propiedad_BasePTW e) { return (e.TipoPropiedadObjeto == PropsObj.items[i].TipoPropiedadObjeto && e.Asincrona == Asincrona); }) == null)
            {
                PropiedadesExistentes.AddRange(temp);
            }
        }
        Asincrona = false;

        temp = LocalScales.DameSubkeys(Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.AddRange(temp);
        }
        temp = LocalRotations.DameSubkeys(Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.AddRange(temp);
        }

        for (i = 0; i < PropsObj.items.Count; i++)
        {
            temp = PropsObj.DameSubkeys(Asincrona, PropsObj.items[i].TipoPropiedadObjeto);
            if (temp != null && PropiedadesExistentes.Find(delegate(Propiedad_BasePTW e) { return (e.TipoPropiedadObjeto == PropsObj.items[i].TipoPropiedadObjeto && e.Asincrona == Asincrona); }) == null)
            {
                PropiedadesExistentes.AddRange(temp);
            }
        }
        // List.Sort with no arguments uses Propiedad_BasePTW's own comparison to order the result.
        PropiedadesExistentes.Sort();
        return PropiedadesExistentes;
    }

    /// <summary>
    /// Filters the merged, sorted list of both timelines down to one type, keeping the order.
    /// </summary>
    public List<Propiedad_BasePTW> DameTodaslasSubkeys(TipoPropiedadObjeto Tipo)
    {
        List<Propiedad_BasePTW> PS = this.DameTodaslasSubkeys();

        if (PS != null)
        {
            return PS.FindAll(delegate(Propiedad_BasePTW e) { return (e.TipoPropiedadObjeto == Tipo); });
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Not cached and leaves the dirty flags alone. It collects whatever ExisteSubkey returns for
    /// each type on each timeline, at most one entry per object-property type per timeline,
    /// asynchronous first.
    /// </summary>
    internal List<Propiedad_BasePTW> DamePropiedades()
    {
        Propiedad_BasePTW temp;
        List<Propiedad_BasePTW> PropiedadesExistentes = new List<Propiedad_BasePTW>();
        bool Asincrona = true;

        temp = LocalScales.ExisteSubkey(Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }

        temp = LocalRotations.ExisteSubkey(Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }



        int i = 0;
        for (i = 0; i < PropsObj.items.Count; i++)
        {
            temp = PropsObj.ExisteSubkey(Asincrona, PropsObj.items[i].TipoPropiedadObjeto);
            if (temp != null && PropiedadesExistentes.Find(delegate(Propiedad_BasePTW e) { return (e.TipoPropiedadObjeto == PropsObj.items[i].TipoPropiedadObjeto && e.Asincrona == Asincrona); }) == null)
            {
                PropiedadesExistentes.Add(temp);
            }
        }
        Asincrona = false;

        temp = LocalScales.ExisteSubkey(Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }
        temp = LocalRotations.ExisteSubkey(Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }

        for (i = 0; i < PropsObj.items.Count; i++)
        {
            temp = PropsObj.ExisteSubkey(Asincrona, PropsObj.items[i].TipoPropiedadObjeto);
            if (temp != null && PropiedadesExistentes.Find(delegate(Propiedad_BasePTW e) { return (e.TipoPropiedadObjeto == PropsObj.items[i].TipoPropiedadObjeto && e.Asincrona == Asincrona); }) == null)
            {
                PropiedadesExistentes.Add(temp);
            }
        }

        return PropiedadesExistentes;
    }
    /// <summary>
    /// Returns the keys sitting exactly at one percentage on one timeline. The query is first
    /// rounded to four decimals with helperPTW.Round, and each object-property type is added at
    /// most once.
    /// </summary>
    internal List<Propiedad_BasePTW> DamePropiedades(float PorcentajeSegmento, bool Asincrona)
    {
        Propiedad_BasePTW temp;
        List<Propiedad_BasePTW> PropiedadesExistentes = new List<Propiedad_BasePTW>();
        PorcentajeSegmento = helperPTW.Round(PorcentajeSegmento, 4);

        temp = LocalScales.ExisteSubkey(PorcentajeSegmento, Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }

        temp = LocalRotations.ExisteSubkey(PorcentajeSegmento, Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }

        for (int i = 0; i < PropsObj.items.Count; i++)
        {
            temp = PropsObj.ExisteSubkey(PorcentajeSegmento, PropsObj.items[i].TipoPropiedadObjeto, Asincrona);
            if (temp != null)
            {
                if (PropiedadesExistentes.Find(delegate(Propiedad_BasePTW e) { return (e.TipoPropiedadObjeto == PropsObj.items[i].TipoPropiedadObjeto && e.Asincrona == Asincrona); }) == null)
                {
                    PropiedadesExistentes.Add(temp);
                }
            }
        }

        return PropiedadesExistentes;
    }

    /// <summary>
    /// Same lookup as the overload above, but covers both timelines, asynchronous first, after the
    /// same four-decimal rounding.
    /// </summary>
    internal List<Propiedad_BasePTW> DamePropiedades(float PorcentajeSegmento)
    {
        Propiedad_BasePTW temp;
        List<Propiedad_BasePTW> PropiedadesExistentes = new List<Propiedad_BasePTW>();
        PorcentajeSegmento = helperPTW.Round(PorcentajeSegmento, 4);

        bool Asincrona = true;

        temp = LocalScales.ExisteSubkey(PorcentajeSegmento, Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }

        temp = LocalRotations.ExisteSubkey(PorcentajeSegmento, Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }



        int i = 0;
        for (i = 0; i < PropsObj.items.Count; i++)
        {
            temp = PropsObj.ExisteSubkey(PorcentajeSegmento, PropsObj.items[i].TipoPropiedadObjeto, Asincrona);
            if (temp != null && PropiedadesExistentes.Find(delegate(Propiedad_BasePTW e) { return (e.TipoPropiedadObjeto == PropsObj.items[i].TipoPropiedadObjeto && e.Asincrona == Asincrona); }) == null)
            {
                PropiedadesExistentes.Add(temp);
            }
        }
        Asincrona = false;

        temp = LocalScales.ExisteSubkey(PorcentajeSegmento, Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }
        temp = LocalRotations.ExisteSubkey(PorcentajeSegmento, Asincrona);
        if (temp != null)
        {
            PropiedadesExistentes.Add(temp);
        }

        for (i = 0; i < PropsObj.items.Count; i++)
        {
            temp = PropsObj.ExisteSubkey(PorcentajeSegmento, PropsObj.items[i].TipoPropiedadObjeto, Asincrona);
            if (temp != null && PropiedadesExistentes.Find(delegate(Propiedad_BasePTW e) { return (e.TipoPropiedadObjeto == PropsObj.items[i].TipoPropiedadObjeto && e.Asincrona == Asincrona); }) == null)
            {
                PropiedadesExistentes.Add(temp);
            }
        }

        return PropiedadesExistentes;
    }
    #endregion


    /// <summary>
    /// Moves every key of one type to the chosen timeline by setting its Asincrona flag. For object
    /// properties, only the PropsObj items with a matching type are changed.
    /// </summary>
    internal void PoneSubkeyAsincrona(bool asincrona, TipoPropiedadObjeto TipoPropiedadObjeto)
    {
        switch (TipoPropiedadObjeto)
        {
            case TipoPropiedadObjeto.LocalRotation:
                for (int i = 0; i < LocalRotations.items.Count; i++)
                {
                    LocalRotations.items[i].Asincrona = asincrona;
                }
                break;
            case TipoPropiedadObjeto.LocalScale:
                for (int i = 0; i < LocalScales.items.Count; i++)
                {
                    LocalScales.items[i].Asincrona = asincrona;
                }
                break;
            default:
                for (int i = 0; i < PropsObj.items.Count; i++)
                {
                    if (PropsObj.items[i].TipoPropiedadObjeto == TipoPropiedadObjeto)
                    {
                        PropsObj.items[i].Asincrona = asincrona;
                    }

                }
                break;
        }

    }

    /// <summary>
    /// Latest key of one timeline across rotations, scales and object properties.
    /// </summary>
    internal Propiedad_BasePTW DameultimaSubkey(bool Asincrona)
    {
        // Only a strictly higher percentage replaces the current result, so on a tie the earlier
        // source wins: rotations, then scales, then PropsObj. Returns null when no source has a
        // key on this timeline.
        Propiedad_BasePTW Ultima = LocalRotations.DameultimaSubkey(Asincrona);

        Propiedad_BasePTW temp;

        temp = LocalScales.DameultimaSubkey(Asincrona);
        if (Ultima == null)
        {
            Ultima = temp;
        }
        else
        {
            if (temp != null)
            {
                if (Ultima.PorcentajeSegmento < temp.PorcentajeSegmento)
                {
                    Ultima = temp;
                }
            }
        }
        temp = PropsObj.DameultimaSubkey(Asincrona);

        if (Ultima != null)
        {
            if (temp != null)
            {
                if (Ultima.PorcentajeSegmento < temp.PorcentajeSegmento)
                {
                    Ultima = temp;
                }
            }
        }
        else
        {
            Ultima = temp;
        }
        return Ultima;
    }

    /// <summary>
    /// Works on the merged list of both timelines for one type. It saves the sorted percentages and
    /// hands them back in reverse, so the first key takes the last percentage. For example, keys at
    /// 0.1, 0.3 and 0.9 become 0.9, 0.3 and 0.1. The collections are then sorted again so their
    /// order matches the new percentages.
    /// </summary>
    internal void ReverseSubkeys(TipoPropiedadObjeto tipoPropiedadObjeto)
    {
        List<Propiedad_BasePTW> Subkeys = this.DameTodaslasSubkeys(tipoPropiedadObjeto);
        if (Subkeys != null)
        {
            List<float> ListaPorcentajes = new List<float>();
            int max = Subkeys.Count;
            for (int i = 0; i < max; i++)
            {
                ListaPorcentajes.Add(Subkeys[i].PorcentajeSegmento);
            }

            int invertido = max - 1;
            for (int i = 0; i < max; i++)
            {
                Subkeys[i].PorcentajeSegmento = ListaPorcentajes[invertido];
                invertido = invertido - 1;
            }

            SubkeysSort();
        }
    }

    /// <summary>
    /// Creates missing rotation or scale collections before sorting and skips PropsObj when it is
    /// null.
    /// </summary>
    private void SubkeysSort()
    {
        if (LocalScales == null)
        {
            LocalScales = new CLocalScales(this.Path);
        }
        LocalScales.Sort();

        if (LocalRotations == null)
        {
            LocalRotations = new CLocalRotations(this.Path);
        }
        LocalRotations.Sort();

        if (PropsObj != null)
        {
            PropsObj.Sort();
        }
    }

    /// <summary>
    /// Rotation and scale collections are used without a null check, while PropsObj is checked
    /// first.
    /// </summary>
    internal void ClearAll()
    {
        LocalRotations.Clear();
        LocalScales.Clear();
        if (PropsObj != null)
        {
            PropsObj.Clear();
        }

    }

    /// <summary>
    /// The result is computed only once per Unity frame: later calls in the same frame get the
    /// first result back, even with a different Porcentaje. The modulus wraps the percentage into
    /// one cycle, and PingPong mirrors every second cycle. For example, with FinalSubKeysAsincronos
    /// 0.4, an input of 0.5 wraps to 0.1, lies in the second half of 0.8, and becomes 0.4 - 0.1 =
    /// 0.3.
    /// </summary>
    public float PorcentajeToPorcentajeAsincrono(float Porcentaje)
    {
        if (this.FrameCount == Time.frameCount)
        {
            return PorcentajeAnterior;
        }
        this.FrameCount = Time.frameCount;
        float Porcentajefinal = Porcentaje % FinalSubKeysAsincronos;
        if (AsincronoTipoRebote == TipoRebote.PingPong)
        {
            // The two remainders match only in the first half of the double-length cycle; any
            // difference means the percentage lies in the mirrored half.
            if (Porcentaje % (FinalSubKeysAsincronos * 2) != Porcentajefinal)
            {
                Porcentajefinal = (FinalSubKeysAsincronos - Porcentajefinal);
            }
        }
        PorcentajeAnterior = Porcentajefinal;
        return Porcentajefinal;
    }

    /// <summary>
    /// Set from the path's asset in the constructor when one exists, and false otherwise.
    /// </summary>
    public bool Objeto2D = false;
    #endregion
}
