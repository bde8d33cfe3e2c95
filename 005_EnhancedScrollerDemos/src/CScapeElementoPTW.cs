/*
 * Wraps one generated CScape city element, either a neighbourhood street (Barrio), a building, a
 * street detail, a bus stop or a roof or facade part, as a node in a tree. Each node holds its
 * GameObject, type, coordinate and flags, plus a child list Elementos. Assigning StreetModifier or
 * BuildingModifier subscribes to that modifier's events, so children created during generation are
 * wrapped, named and added to Elementos, and selection events are forwarded upward. ToXML and
 * FromXML save and load the tree through PTW_XML, and GenerateBuildingsFromXML rebuilds buildings
 * from saved children held in ElementosFromXML. Coord must be set before the modifiers are
 * assigned, because it is copied into them and used to derive child coordinates.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CScapeElementoPTW
{
    /// <summary>
    /// Taken from the GameObject's name in the constructor; building, detail and bus stop children
    /// get the generated name.
    /// </summary>
    public string name = "";
    public BarrioDataPTW BarrioData = new BarrioDataPTW();
    public BuildingDataPTW Building = new BuildingDataPTW();
    /// <summary>
    /// For a Barrio this holds the buildings, details and bus stops its street generated; for a
    /// building it holds its roof and facade parts.
    /// </summary>
    public List<CScapeElementoPTW> Elementos = new List<CScapeElementoPTW>();
    public delegate void StreetSeleccionado(GameObject elemento, CScape.StreetModifier modifier, Vector2 coords);
    /// <summary>
    /// Raised from _StreetModifier_Seleccionado with the modifier that reported the selection.
    /// </summary>
    public event StreetSeleccionado SeleccionadoBarrio;
    public delegate void EdificioSeleccionado(GameObject elemento, CScape.BuildingModifier modifier);
    public event EdificioSeleccionado SeleccionadoEdificio;
    public delegate void SinArgumentos();
    /// <summary>
    /// Raised once the post-generation pass over every building child has finished.
    /// </summary>
    public event SinArgumentos AfterGenerarEdificios;


    private bool _crear = false;
    public bool Crear
    {
        set
        {
            _crear = value;
        }
        get
        {
            return _crear;
        }
    }

    private bool _visible = true;
    public bool Visible
    {
        set
        {
            _visible = value;
        }
        get
        {
            return _visible;
        }
    }

    /// <summary>
    /// Decides whether ToXML writes the full payload; a building's payload is also written when its
    /// BarrioPadre is dirty.
    /// </summary>
    public bool _dirty = false;
    public bool Dirty
    {
        get
        {
            return _dirty;
        }
        set
        {
            _dirty = value;
        }
    }

    public GameObject Objeto = null;
    public CScape.CScapeTipoElemento TipoElemento = CScape.CScapeTipoElemento.Nada;

    public Vector3 Coord;

    private CScape.BuildingModifier _BuildingModifier;
    /// <summary>
    /// Each assignment adds another pair of event subscriptions and copies the current Coord into
    /// the modifier, so Coord has to be set before this.
    /// </summary>
    public CScape.BuildingModifier BuildingModifier
    {
        get
        {
            return _BuildingModifier;
        }
        set
        {
            _BuildingModifier = value;
            _BuildingModifier.ModificadoEdificio += _BuildingModifier_ModificadoEdificio;
            _BuildingModifier.Destruir += _BuildingModifier_Destruir;
            _BuildingModifier.Coord = Coord;
        }
    }

    private CScape.CSCapeLadoCalle CSCapeLadoCalle;

    private bool _Seleccionado = false;
    /// <summary>
    /// The setter only pushes the value to the modifier matching TipoElemento and does not write
    /// _Seleccionado; element types other than Barrio and Edificio ignore it.
    /// </summary>
    public bool Seleccionado
    {
        get
        {
            return _Seleccionado;
        }
        set
        {
            switch (TipoElemento)
            {
                case CScape.CScapeTipoElemento.Barrio:
                    if (StreetModifier != null)
                    {
                        StreetModifier.Seleccionado = value;
                    }
                    break;
                case CScape.CScapeTipoElemento.Edificio:
                    BuildingModifier.Seleccionado = value;
                    break;
            }


        }
    }

    /// <summary>
    /// Set on building children at creation; ToXML reads its Dirty flag, so it must be non-null for
    /// any building that gets serialized.
    /// </summary>
    public CScapeElementoPTW BarrioPadre = null;
    /// <summary>
    /// Snapshot of the building's data taken right after generation; ResetValues restores the
    /// modifier from it.
    /// </summary>
    public BuildingDataPTW BuildingOriginal = null;

    private CScape.StreetModifier _BarrioSeleccionado = null;
    public CScape.StreetModifier BarrioSeleccionado
    {

        get
        {
            return _BarrioSeleccionado;
        }
        set
        {
            _BarrioSeleccionado = value;
        }
    }

    private CScape.StreetModifier _StreetModifier;
    /// <summary>
    /// Also records the modifier as BarrioData.BarrioActivo and subscribes five handlers; it has to
    /// be assigned before the street generates, or generated children never reach this node.
    /// </summary>
    public CScape.StreetModifier StreetModifier
    {
        get
        {
            return _StreetModifier;
        }
        set
        {
            BarrioData.BarrioActivo = value;
            _StreetModifier = value;
            _StreetModifier.GeneradoElemento += _StreetModifier_GeneradoElemento;
            _StreetModifier.Destruir += _StreetModifier_Destruir;
            _StreetModifier.PrefabChoice += _StreetModifier_PrefabChoice;
            _StreetModifier.SeleccionadoEvento += _StreetModifier_Seleccionado;
            _StreetModifier.AfterGeneradosEdificios += _StreetModifier_AfterGeneradosEdificios;
        }
    }

    /// <summary>
    /// Saved children used by DameElementoFromXML and GenerateBuildingsFromXML; both dereference
    /// it, so it must be assigned first.
    /// </summary>
    internal List<CScapeElementoPTW> ElementosFromXML = null;

    /// <summary>
    /// FindIndex returns -1 when no child has the type, giving false.
    /// </summary>
    public bool TieneElementosdelTipo(CScape.CScapeTipoElemento tipo)
    {
        int Index = Elementos.FindIndex(e => e.TipoElemento == tipo);
        return Index != -1;
    }

    private void _StreetModifier_PrefabChoice(CScape.CScapeTipoElemento tipoElemento, ref int index)
    {
    }

    /// <summary>
    /// Runs after the street finishes generating buildings: each building child gets a fresh
    /// BuildingOriginal snapshot, and modifiers flagged DirtyFromLoad get their saved Building data
    /// reapplied before AfterGenerarEdificios fires.
    /// </summary>
    private void _StreetModifier_AfterGeneradosEdificios()
    {
        int Count = Elementos.Count;
        for (int e = 0; e < Count; e++)
        {
            if (Elementos[e].TipoElemento == CScape.CScapeTipoElemento.Edificio)
            {
                Elementos[e].BuildingOriginal = new BuildingDataPTW();
                Elementos[e].BuildingOriginal.FromBuildingModifier(Elementos[e]);

                Elementos[e].Crear = Elementos[e].Crear;

                if (Elementos[e].BuildingModifier.DirtyFromLoad)
                {
                    // Rooftops are woken before AwakeCity so the rebuild below includes them.
                    if (Elementos[e].BuildingModifier.hasRooftops)
                    {
                        var rooftop = Elementos[e].Objeto.GetComponent<CScape.CSRooftops>();
                        if (rooftop != null)
                        {
                            rooftop.AwakeMe();
                        }

                    }
                    // AwakeCity, then applying the saved data, then UpdateCity: the data lands on
                    // an awake modifier and the geometry is refreshed with it.
                    Elementos[e].BuildingModifier.AwakeCity(true);
                    Elementos[e].Building.ToBuildingModifier(Elementos[e]);
                    Elementos[e].BuildingModifier.UpdateCity();
                }

                // Cleared for every building, loaded or not, so a later generation does not
                // reapply stale saved data.
                Elementos[e].BuildingModifier.DirtyFromLoad = false;

            }
        }

        if (AfterGenerarEdificios != null) AfterGenerarEdificios();
    }

    private void _StreetModifier_Seleccionado(GameObject elemento, CScape.StreetModifier modifier, Vector2 coords)
    {
        // Remembered before forwarding, so handlers of SeleccionadoBarrio can already read
        // BarrioSeleccionado.
        this.BarrioSeleccionado = modifier;
        SeleccionadoBarrio(elemento, modifier, coords);
    }

    private void _StreetModifier_Destruir(GameObject elemento, CScape.CScapeTipoElemento tipoElemento)
    {
        // Matches by GameObject reference; if no child wraps the destroyed object nothing changes.
        CScapeElementoPTW Eliminar = Elementos.Find(e => e.Objeto == elemento);
        if (Eliminar != null)
        {
            Elementos.Remove(Eliminar);
        }
    }

    /// <summary>
    /// Searches the saved children by coordinate; Unity's Vector3 == compares approximately, so
    /// near-equal coordinates also match.
    /// </summary>
    public CScapeElementoPTW DameElementoFromXML(Vector3 coord, bool MostrarMensaje)
    {
        CScapeElementoPTW ret = ElementosFromXML.Find(e => e.Coord == coord);
        if (ret != null) return ret;
        else
        {
            if (MostrarMensaje)
                DebugPTW.LogError("Elemento no Encontrado!!!");
            return null;
        }
    }

    /// <summary>
    /// Same lookup as DameElementoFromXML, but over the live children.
    /// </summary>
    public CScapeElementoPTW DameElemento(Vector3 coord, bool MostrarMensaje)
    {
        CScapeElementoPTW ret = Elementos.Find(e => e.Coord == coord);
        if (ret != null) return ret;
        else
        {
            if (MostrarMensaje)
                DebugPTW.LogError("Elemento no Encontrado!!!");
            return null;
        }
    }

    /// <summary>
    /// Counts children created through the generation path and is only reset by a full clear or
    /// FromXML, so coordinates keep growing across type-specific clears and destructions.
    /// </summary>
    private int ElementosCount = 0;
    private Vector3 CoordElemento;
    /// <summary>
    /// Child coordinates step along Z from the parent: with Coord (3,5,0), the third generated
    /// child gets (3,5,3). For types other than Edificio, DetallesCalle and BusStop, the counter
    /// still advances and null is returned.
    /// </summary>
    private CScapeElementoPTW StreetModifier_GeneradoElemento(GameObject elemento, CScape.CScapeTipoElemento TipoElemento, CScape.CSCapeLadoCalle CSCapeLadoCalle)
    {
        ElementosCount++;
        CoordElemento = Coord + Vector3.forward * ElementosCount;

        CScapeElementoPTW e = new CScapeElementoPTW(elemento, TipoElemento, CoordElemento);
        e.CSCapeLadoCalle = CSCapeLadoCalle;

        switch (TipoElemento)
        {
            case CScape.CScapeTipoElemento.Edificio:
                e.BuildingModifier = elemento.GetComponentInChildren<CScape.BuildingModifier>(true);
                e.BuildingModifier.CityID = StreetModifier.CityID;

                e.Crear = true;
                // Uses the child count before the Add, so the first building on a street at Coord
                // (3,5) is named Edificio000_03_05.
                elemento.name = "Edificio" + Elementos.Count.ToString("000") + "_" + Coord.x.ToString("00") + "_" + Coord.y.ToString("00");
                elemento.isStatic = CScape.CityRandomizer.StaticObjects;
                elemento.layer = 0;
                e.name = elemento.name;

                // Creating a building also marks the parent street as Crear, so the street is
                // flagged as having generated content.
                e.BarrioPadre = this;
                e.BarrioPadre.Crear = true;
                // Building selection is forwarded through this street's SeleccionadoEdificio,
                // while the building's own generated parts go to the child's handler and land in
                // the child's Elementos.
                e.BuildingModifier.SeleccionadoEvento += BuildingModifier_SeleccionadoEvento;
                e.BuildingModifier.GeneradoElemento += e.BuildingModifier_GeneradoElemento;

                // Requires Objeto to be set on the street node; every kept child is parented under
                // it.
                elemento.transform.SetParent(Objeto.transform);

                Elementos.Add(e);
                return e;

            case CScape.CScapeTipoElemento.DetallesCalle:
                elemento.name = "DetallesCalle" + Elementos.Count.ToString("000") + "_" + Coord.x.ToString("00") + "_" + Coord.y.ToString("00");
                elemento.isStatic = CScape.CityRandomizer.StaticObjects;
                e.name = elemento.name;

                elemento.transform.SetParent(Objeto.transform);

                Elementos.Add(e);
                return e;

            case CScape.CScapeTipoElemento.BusStop:
                elemento.name = "BusStop_" + Elementos.Count.ToString("000") + "_" + Coord.x.ToString("00") + "_" + Coord.y.ToString("00");
                elemento.isStatic = CScape.CityRandomizer.StaticObjects;
                e.name = elemento.name;

                elemento.transform.SetParent(Objeto.transform);

                Elementos.Add(e);
                return e;
        }
        return null;
    }

    private void _StreetModifier_GeneradoElemento(GameObject elemento, CScape.CScapeTipoElemento TipoElemento, CScape.CSCapeLadoCalle CSCapeLadoCalle)
    {
        // The event signature returns nothing, so the created wrapper is discarded here.
        StreetModifier_GeneradoElemento(elemento, TipoElemento, CSCapeLadoCalle);
    }

    internal void ElementosClear()
    {
        // Nada acts as a wildcard: every child is destroyed and removed.
        ElementosClear(CScape.CScapeTipoElemento.Nada, false);
    }

    /// <summary>
    /// VoyADemolir true skips DestroyImmediate and leaves the GameObjects in the scene, but the
    /// wrappers are still dropped. Matches are collected first and removed afterwards, so the list
    /// is not changed while it is being indexed.
    /// </summary>
    internal void ElementosClear(CScape.CScapeTipoElemento TipoElemento, bool VoyADemolir)
    {
        List<CScapeElementoPTW> Eliminar = new List<CScapeElementoPTW>();
        int Count = Elementos.Count;
        for (int e = 0; e < Count; e++)
        {
            if (TipoElemento == CScape.CScapeTipoElemento.Nada || Elementos[e].TipoElemento == TipoElemento)
            {
                if (!VoyADemolir)
                    Object.DestroyImmediate(Elementos[e].Objeto);

                Eliminar.Add(Elementos[e]);
            }
        }

        // Only the full clear resets ElementosCount; type-specific clears keep the coordinate
        // counter running.
        if (TipoElemento == CScape.CScapeTipoElemento.Nada)
        {
            ElementosCount = 0;
            Elementos.Clear();
        }
        else
        {
            Count = Eliminar.Count;
            for (int e = 0; e < Count; e++)
            {
                Elementos.Remove(Eliminar[e]);
            }
        }

        // On a street, the matching BarrioData Crear flags are turned off so saved data no longer
        // claims that content exists.
        if (this.TipoElemento == CScape.CScapeTipoElemento.Barrio)
        {
            switch (TipoElemento)
            {
                case CScape.CScapeTipoElemento.Nada:
                    BarrioData.CrearDetalles = false;
                    BarrioData.CrearEdificios = false;
                    BarrioData.CrearBusStops = false;
                    break;
                case CScape.CScapeTipoElemento.Edificio:
                    BarrioData.CrearEdificios = false;
                    break;
                case CScape.CScapeTipoElemento.DetallesCalle:
                    BarrioData.CrearDetalles = false;
                    break;
                case CScape.CScapeTipoElemento.BusStop:
                    BarrioData.CrearBusStops = false;
                    break;
            }
        }

    }

    /// <summary>
    /// Wraps roof and facade parts reported by this building's modifier; the coordinate uses the
    /// count before the Add, so with Coord (3,5,1) and two parts present, the next part gets
    /// (3,5,3). Other types are ignored.
    /// </summary>
    private void BuildingModifier_GeneradoElemento(GameObject elemento, CScape.CScapeTipoElemento TipoElemento)
    {
        CScapeElementoPTW e;
        switch (TipoElemento)
        {
            case CScape.CScapeTipoElemento.EdificioTopRoof:

                e = new CScapeElementoPTW(elemento, TipoElemento, Coord + Vector3.forward * Elementos.Count);
                e.TipoElemento = CScape.CScapeTipoElemento.EdificioTopRoof;
                Elementos.Add(e);
                break;


            case CScape.CScapeTipoElemento.EdificioRoof3:
                e = new CScapeElementoPTW(elemento, TipoElemento, Coord + Vector3.forward * Elementos.Count);
                e.TipoElemento = CScape.CScapeTipoElemento.EdificioRoof4;
                Elementos.Add(e);
                break;

            case CScape.CScapeTipoElemento.EdificioRoof4:
                e = new CScapeElementoPTW(elemento, TipoElemento, Coord + Vector3.forward * Elementos.Count);
                e.TipoElemento = CScape.CScapeTipoElemento.EdificioRoof4;
                Elementos.Add(e);
                break;

            case CScape.CScapeTipoElemento.EdificioFachada:
                e = new CScapeElementoPTW(elemento, TipoElemento, Coord + Vector3.forward * Elementos.Count);
                e.TipoElemento = CScape.CScapeTipoElemento.EdificioFachada;
                Elementos.Add(e);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Used by FromXML_Elementos, which fills the empty node from XML.
    /// </summary>
    public CScapeElementoPTW()
    {

    }

    public CScapeElementoPTW(GameObject obj, CScape.CScapeTipoElemento tipo, Vector3 Coord)
    {
        this.name = obj.name;
        this.Objeto = obj;
        this.TipoElemento = tipo;
        this.Coord = Coord;
    }

    /// <summary>
    /// Every element reads the header tags C, D, Mk, V and T; a Barrio then reads BrD and its
    /// nested children, an Edificio reads EdData, and other types stop after the header. The
    /// coordinate counter is reset for the loaded node.
    /// </summary>
    public void FromXML(string xml)
    {
        ElementosCount = 0;
        PTW_XML xmlClass = new PTW_XML(xml);
        Coord = xmlClass.Nodo("C").toVector3();

        Dirty = xmlClass.Nodo("D").toBool();
        Crear = xmlClass.Nodo("Mk").toBool();
        Visible = xmlClass.Nodo("V").toBool();
        TipoElemento = (CScape.CScapeTipoElemento)xmlClass.Nodo("T").ToINT();

        switch (TipoElemento)
        {
            case CScape.CScapeTipoElemento.Barrio:
                BarrioData.FromXML(xmlClass.Nodo("BrD"));
                FromXML_Elementos(xmlClass.Nodo("Elementos"));
                break;
            case CScape.CScapeTipoElemento.Edificio:
                Building.FromXML(xmlClass.Nodo("EdData"));
                break;
        }
    }

    /// <summary>
    /// Existing children are dropped first; El nodes are read and parsed recursively until the
    /// reader reports EOF.
    /// </summary>
    public void FromXML_Elementos(string xml)
    {
        Elementos.Clear();
        PTW_XML xmlClass = new PTW_XML(xml);
        string elemento = xmlClass.Nodo("El");
        while (!xmlClass.EOF)
        {
            CScapeElementoPTW el = new CScapeElementoPTW();
            el.FromXML(elemento);
            Elementos.Add(el);
            elemento = xmlClass.Nodo("El");
        }
    }

    /// <summary>
    /// Appends each child's serialized node and wraps them all in one Elementos node.
    /// </summary>
    public StringBuilder ToXML_Elementos()
    {
        PTW_XML xmlClass = new PTW_XML();
        int Count = Elementos.Count;
        for (int i = 0; i < Count; i++)
        {
            xmlClass.XML.Append(Elementos[i].ToXML());
        }
        return xmlClass.CrearNodoFinal("Elementos", xmlClass.XML);

    }

    /// <summary>
    /// The header is always written; the payload only when dirty. A street's payload is rebuilt
    /// from the live StreetModifier rather than from the stored BarrioData. Types other than Barrio
    /// and Edificio return null.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML xmlClass = new PTW_XML();
        xmlClass.CrearNodo("C", Coord);
        xmlClass.CrearNodo("D", Dirty);
        xmlClass.CrearNodo("Mk", Crear);
        xmlClass.CrearNodo("V", Visible);
        xmlClass.CrearNodo("T", (int)TipoElemento);

        switch (TipoElemento)
        {
            case CScape.CScapeTipoElemento.Barrio:
                if (Dirty)
                {
                    BarrioDataPTW datos = new BarrioDataPTW();
                    datos.FromStreetModifier(this);
                    xmlClass.XML.Append(datos.ToXML());

                    xmlClass.XML.Append(ToXML_Elementos());
                }
                return xmlClass.CrearNodoFinal("Br", xmlClass.XML);
            case CScape.CScapeTipoElemento.Edificio:
                if (Dirty || BarrioPadre.Dirty)
                {
                    BuildingDataPTW datos = new BuildingDataPTW();
                    datos.FromBuildingModifier(this);
                    xmlClass.XML.Append(datos.ToXML());
                }
                return xmlClass.CrearNodoFinal("El", xmlClass.XML);
        }

        return null;
    }

    /// <summary>
    /// Null-checked, so a building can be selected with no listeners attached.
    /// </summary>
    private void BuildingModifier_SeleccionadoEvento(GameObject elemento, CScape.BuildingModifier modifier)
    {
        if (SeleccionadoEdificio != null)
            SeleccionadoEdificio(elemento, modifier);
    }

    /// <summary>
    /// A street resets only when it has no children; a building needs BuildingOriginal, which is
    /// only set after the post-generation pass.
    /// </summary>
    public void ResetValues()
    {
        switch (TipoElemento)
        {
            case CScape.CScapeTipoElemento.Barrio:
                if (Elementos.Count == 0)
                {
                    StreetModifier.Reset();
                    Dirty = false;
                }
                break;
            case CScape.CScapeTipoElemento.Edificio:
                BuildingOriginal.ToBuildingModifier(this);
                Dirty = false;
                break;
        }
    }

    private void _BuildingModifier_ModificadoEdificio(CScape.BuildingModifier elemento)
    {

    }

    private void _BuildingModifier_Destruir(GameObject elemento, CScape.CScapeTipoElemento TipoElemento)
    {

    }

    internal void GenerateDetailsFromXML(CScapeElementoPTW cScapeElementoPTW)
    {
        this.GenerateDetails();
    }

    /// <summary>
    /// The street generates details, reported back through GeneradoElemento; then the node is
    /// flagged and BarrioData is refreshed from the modifier.
    /// </summary>
    internal void GenerateDetails()
    {
        this.StreetModifier.GenerateDetails();
        this.Crear = true;
        this.Dirty = true;

        this.BarrioData.CrearDetalles = true;
        this.BarrioData.FromStreetModifier(this);

    }

    /// <summary>
    /// Same pattern as GenerateDetails, but for buildings, with CrearEdificios set.
    /// </summary>
    internal void GenerateBuildings()
    {
        this.StreetModifier.GenerateBuildings();
        //guardar en barrio
        this.Dirty = true;
        this.Crear = true;

        this.BarrioData.CrearEdificios = true;
        this.BarrioData.FromStreetModifier(this);
    }
    /// <summary>
    /// Destroys all current children, then rebuilds each saved child flagged Crear from its saved
    /// prefab index. Each one is registered through the normal generation path on the Izquierda
    /// side, its saved data is applied, and the saved list is emptied.
    /// </summary>
    internal void GenerateBuildingsFromXML()
    {
        ElementosClear();

        int Count = ElementosFromXML.Count;
        for (int e = 0; e < Count; e++)
        {
            if (ElementosFromXML[e].Crear)
            {
                GameObject bp = DamePrefab(ElementosFromXML[e].Building.PrefabIndex);
                bp.transform.SetParent(StreetModifier.transform);

                CScapeElementoPTW NuevoEdificio = this.StreetModifier_GeneradoElemento(bp, CScape.CScapeTipoElemento.Edificio, CScape.CSCapeLadoCalle.Izquierda);
                // The saved building data is round-tripped through XML, so the new child is filled
                // by parsing instead of referencing the saved object.
                NuevoEdificio.Building.FromXML(ElementosFromXML[e].Building.ToXML().ToString());


                // Same AwakeCity, apply, UpdateCity order as the load pass in
                // _StreetModifier_AfterGeneradosEdificios.
                NuevoEdificio.BuildingModifier.AwakeCity(true);
                NuevoEdificio.Building.ToBuildingModifier(NuevoEdificio, true);
                NuevoEdificio.BuildingModifier.UpdateCity();

            }
        }
        ElementosFromXML.Clear();
        this.Dirty = true;
        this.Crear = true;
    }

    /// <summary>
    /// Delegates to the street modifier, which owns the prefab list.
    /// </summary>
    private GameObject DamePrefab(int index)
    {
        return StreetModifier.DamePrefab(index);
    }

    /// <summary>
    /// Tolerates a null list, unlike the methods that read ElementosFromXML.
    /// </summary>
    internal void ElementosFromXMLClear()
    {
        if (ElementosFromXML != null)
        {
            ElementosFromXML.Clear();
        }
    }

    internal void EliminarTodo(CScape.CScapeTipoElemento tipoElemento)
    {
        EliminarTodo(tipoElemento, false);
    }

    /// <summary>
    /// Marks the node dirty so the next ToXML writes the full payload for what remains.
    /// </summary>
    internal void EliminarTodo(CScape.CScapeTipoElemento tipoElemento, bool VoyaDemolir)
    {
        ElementosClear(tipoElemento, VoyaDemolir);
        Dirty = true;
    }
}


/// <summary>
/// Pairs an element with an XML string for undo.
/// </summary>
public class ElementoUndo
{
    public CScapeElementoPTW elemento = null;
    public string XML;
}
