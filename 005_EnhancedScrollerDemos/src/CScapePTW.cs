/*
 * Keeps an editable procedural city in step with a CityRandomizer and adds save, load, undo and
 * demolition on top of it. The randomizer's GeneradoElemento and Destruir events keep one list of
 * CScapeElementoPTW wrappers per element type, and Barrios is the list the other methods search by
 * coordinate. Saving writes the city settings, every neighborhood and the root position as XML.
 * Loading parses the neighborhoods into BarriosFromXML, and the CrearBarriosFromXML coroutine then
 * applies them to the live neighborhoods. Undo and redo use the same path: each entry holds a
 * neighborhood's XML, and MakingUndoRedo stays set until the rebuild coroutine ends.
 */
using CScape;
using MovementEffects;
using RayFire;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CScapePTW : MonoBehaviour
{

    #region Variables

    /// <summary>
    /// Parent of the generated city. FromXML restores its local position from the "RLP" node, and
    /// CrearCiudad and CentrarCiudad reset and move it.
    /// </summary>
    public Transform RootCity;

    /// <summary>
    /// Prefab handed to each DerrumbarParaAbajo added by DemolicionVertical.
    /// </summary>
    public GameObject SmokeDerrumbe;
    public Material MaterialEdificios;
    public Material MaterialCalles;
    /// <summary>
    /// Created in Awake from the two materials above. It carries the city settings to and from XML
    /// and the randomizer.
    /// </summary>
    public CityDataPTW CityData;
    CScapeElementoPTW _BarrioActivo;
    /// <summary>
    /// Copied to the static CityRandomizer.StaticObjects in Awake and to isStatic on each new
    /// neighborhood object.
    /// </summary>
    public bool StaticsObjects;
    public CityRandomizer CScapeRandomizer;
    public Material Material_Seleccionado;
    public Material Material_SiluetaOver;
    public CScapeElementoPTW EdificioActivo;

    /// <summary>
    /// Enabled in Awake and again after every street generation in CrearCiudad.
    /// </summary>
    public GameObject ReLightingCam;
    /// <summary>
    /// Each entry holds a neighborhood's XML snapshot. Redo is cleared whenever a new action is
    /// recorded outside a redo.
    /// </summary>
    public Stack<ElementoUndo> Undo = new Stack<ElementoUndo>();
    public Stack<ElementoUndo> Redo = new Stack<ElementoUndo>();

    /// <summary>
    /// Explosion prefabs; ExplotarEdificio instantiates one at random.
    /// </summary>
    public List<GameObject> Explosiones = new List<GameObject>();
    /// <summary>
    /// Frame of the last recorded undo, or -1 before any. AddUndo compares against it so that at
    /// most one entry is kept per frame.
    /// </summary>
    public int FrameUndo = -1;

    /// <summary>
    /// Set by MakeUndo and MakeRedo and cleared only at the end of CrearBarriosFromXML, so the
    /// rebuild cannot record undo entries of its own.
    /// </summary>
    bool MakingUndoRedo;
    internal string XMLLoad;

    #endregion Variables

    #region Listas


    public List<CScapeElementoPTW> Barrios = new List<CScapeElementoPTW>();
    /// <summary>
    /// Neighborhoods parsed from XML that CrearBarriosFromXML will apply. FromXML_Barrios, MakeUndo
    /// and MakeRedo replace its contents.
    /// </summary>
    public List<CScapeElementoPTW> BarriosFromXML = new List<CScapeElementoPTW>();
    public List<CScapeElementoPTW> Luces = new List<CScapeElementoPTW>();
    public List<CScapeElementoPTW> Arboles = new List<CScapeElementoPTW>();
    public List<CScapeElementoPTW> Lagos = new List<CScapeElementoPTW>();
    public List<CScapeElementoPTW> DetallesTechos = new List<CScapeElementoPTW>();
    public List<CScapeElementoPTW> DetallesCalles = new List<CScapeElementoPTW>();
    public List<CScapeElementoPTW> Anuncios = new List<CScapeElementoPTW>();
    public List<CScapeElementoPTW> Balcones = new List<CScapeElementoPTW>();
    /// <summary>
    /// Filled with elements of type CScapeTipoElemento.Test.
    /// </summary>
    public List<CScapeElementoPTW> BusStop = new List<CScapeElementoPTW>();
    #endregion Listas

    #region Eventos

    public event StreetSeleccionado BarrioSeleccionado;
    public delegate void StreetSeleccionado( GameObject elemento, StreetModifier modifier, Vector2 coords);
    public event EdificioSeleccionadoDelegado SeleccionadoEdificio;
    public delegate void EdificioSeleccionadoDelegado(GameObject elemento, BuildingModifier modifier);
    public event SinParametrosDelegado Seleccionado;
    public delegate void SinParametrosDelegado();
    public event SinParametrosDelegado CiudadGenerada;
    /// <summary>
    /// Also raised by ClearUndo, so listeners can refresh whenever the stacks change.
    /// </summary>
    public event SinParametrosDelegado AddUndoEvent;
    public event SinParametrosDelegado AddRedoEvent;
    public event SinParametrosDelegado MakeUndoEvent;
    public event SinParametrosDelegado MakeRedoEvent;
    /// <summary>
    /// A handler can set cancel to true to stop CrearCiudad(string) before anything is changed.
    /// </summary>
    public event DelegadoCancel BeforeCrearCity;
    public delegate void DelegadoCancel(ref bool cancel);
    #endregion Eventos

    #region Estaticos


    /// <summary>
    /// Records a user action, which empties the redo history.
    /// </summary>
    public void AddUndo(CScapeElementoPTW elemento)
    {
        AddUndo(elemento, false);
    }

    /// <summary>
    /// Snapshots the neighborhood that holds the element. A Barrio stores its own XML, while a
    /// building or street detail stores its parent neighborhood's XML; other types get no XML.
    /// Calls made during an undo or redo rebuild are ignored, as is a second call in the same
    /// frame. When ejecutandoRedo is true, Redo is kept so the rest of the redo chain survives.
    /// </summary>
    public void AddUndo(CScapeElementoPTW elemento, bool ejecutandoRedo)
    {
        if (MakingUndoRedo)
            return;

        if (FrameUndo == Time.frameCount)
            return;

        FrameUndo = Time.frameCount;
        ElementoUndo nuevo = new ElementoUndo();
        nuevo.elemento = elemento;
        switch (elemento.TipoElemento)
        {
            case CScapeTipoElemento.Barrio:
                nuevo.XML = elemento.ToXML().ToString();
                break;

            case CScapeTipoElemento.Edificio:
            case CScapeTipoElemento.DetalleCalle:
                nuevo.XML = elemento.BarrioPadre.ToXML().ToString();
                break;
        }
        if (!ejecutandoRedo)
        {
            Redo.Clear();
        }
        Undo.Push(nuevo);
        AddUndoEvent?.Invoke();
    }

    /// <summary>
    /// Pushes the current state of a neighborhood before an undo replaces it. The last assignment
    /// overrides whatever the switch stored, so the entry holds the element's own XML. Unlike
    /// AddUndo, it has no frame or MakingUndoRedo guard.
    /// </summary>
    public void AddRedo(CScapeElementoPTW elemento)
    {
        ElementoUndo nuevo = new ElementoUndo();
        nuevo.elemento = elemento;

        switch (elemento.TipoElemento)
        {
            case CScapeTipoElemento.Barrio:
                nuevo.XML = elemento.ToXML().ToString();
                break;

            case CScapeTipoElemento.Edificio:
                nuevo.XML = elemento.BarrioPadre.ToXML().ToString();
                break;
        }
        nuevo.XML = elemento.ToXML().ToString();
        Redo.Push(nuevo);
        AddRedoEvent?.Invoke();
    }

    /// <summary>
    /// Pops the newest snapshot and rebuilds its neighborhood from it. First it looks up the live
    /// neighborhood at the entry's coordinate and pushes that neighborhood's current state onto
    /// Redo. Popping an empty stack throws, as Stack.Pop does.
    /// </summary>
    public void MakeUndo()
    {
        // Selection is cleared because the rebuild regenerates the selected objects.
        BarrioActivo = null;
        EdificioActivo = null;
        ElementoUndo U = Undo.Pop();
        switch (U.elemento.TipoElemento)
        {
            case CScapeTipoElemento.Barrio:

                // DameBarrio compares only x and y, so a building's coordinate also resolves to
                // its neighborhood.
                CScapeElementoPTW B = DameBarrio(U.elemento.Coord);

                AddRedo(B);
                // Set after AddRedo and before the rebuild, so the regeneration below adds no undo
                // entries.
                MakingUndoRedo = true;

                BarriosFromXML.Clear();

                CScapeElementoPTW barrioGuardado = new CScapeElementoPTW();
                barrioGuardado.FromXML(U.XML);

                BarriosFromXML.Add(barrioGuardado);

                // BarriosFromXML now holds only this one neighborhood, so the coroutine rebuilds
                // nothing else.
                Timing.RunCoroutine(CrearBarriosFromXML());
                break;

            // Buildings and street details were saved as their whole parent neighborhood, so they
            // are restored the same way as a Barrio.
            case CScapeTipoElemento.Edificio:
            case CScapeTipoElemento.DetalleCalle:
                B = DameBarrio(U.elemento.Coord);

                AddRedo(B);
                MakingUndoRedo = true;

                BarriosFromXML.Clear();

                barrioGuardado = new CScapeElementoPTW();
                barrioGuardado.FromXML(U.XML);

                BarriosFromXML.Add(barrioGuardado);

                Timing.RunCoroutine(CrearBarriosFromXML());
                break;
        }
        // Raised once the rebuild has been started. The coroutine yields between steps, so it may
        // still be running.
        MakeUndoEvent?.Invoke();

    }

    /// <summary>
    /// Mirror of MakeUndo. It saves the current state to Undo through AddUndo(B, true), which keeps
    /// the remaining redo entries, then rebuilds from the popped redo snapshot.
    /// </summary>
    public void MakeRedo()
    {
        BarrioActivo = null;
        EdificioActivo = null;
        ElementoUndo R = Redo.Pop();
        switch (R.elemento.TipoElemento)
        {
            case CScapeTipoElemento.Barrio:

                CScapeElementoPTW B = DameBarrio(R.elemento.Coord);
                AddUndo(B, true);
                MakingUndoRedo = true;

                BarriosFromXML.Clear();

                CScapeElementoPTW barrioGuardado = new CScapeElementoPTW();
                barrioGuardado.FromXML(R.XML);

                BarriosFromXML.Add(barrioGuardado);

                Timing.RunCoroutine(CrearBarriosFromXML());
                break;

            case CScapeTipoElemento.Edificio:
            case CScapeTipoElemento.DetalleCalle:
                B = DameBarrio(R.elemento.Coord);
                AddUndo(B, true);
                MakingUndoRedo = true;

                BarriosFromXML.Clear();

                barrioGuardado = new CScapeElementoPTW();
                barrioGuardado.FromXML(R.XML);

                BarriosFromXML.Add(barrioGuardado);

                Timing.RunCoroutine(CrearBarriosFromXML());
                break;
        }

        MakeRedoEvent?.Invoke();

    }

    #endregion Estaticos

    #region Get / Set

    public CScapeElementoPTW BarrioActivo
    {
        get { return _BarrioActivo; }
        set
        {
            _BarrioActivo = value;
        }
    }

    internal bool Visible
    {
        get
        {
            return gameObject.activeSelf;
        }

        set
        {
            gameObject.SetActive(value);
        }
    }
    /// <summary>
    /// Horizontal extent of the city, computed by CrearCiudad and used by CentrarCiudad to center
    /// the root.
    /// </summary>
    private Vector3 _size = Vector3.zero;
    public Vector3 Size { get { return _size; } }

    // transfere los datos de la ciudad a la interfaz y viceversa
    public int RandomSeed { get { return CScapeRandomizer.randomSeed; } set { CScapeRandomizer.randomSeed = value; } }

    /// <summary>
    /// This and the following properties read and write the randomizer's settings directly.
    /// </summary>
    public int BlocksX { get { return CScapeRandomizer.numberOfBuildingsX; } set { CScapeRandomizer.numberOfBuildingsX = value; } }

    public int BlocksZ { get { return CScapeRandomizer.numberOfBuildingsZ; } set { CScapeRandomizer.numberOfBuildingsZ = value; } }

    public int MinDistance { get { return CScapeRandomizer.blockDistances; } set { CScapeRandomizer.blockDistances = value; } }

    public int MaxDistance { get { return CScapeRandomizer.maxBlockDistances; } set { CScapeRandomizer.maxBlockDistances = value; } }

    /// <summary>
    /// A negative position also turns rivers off. For example, -1 sets useRivers to false and 0
    /// sets it to true.
    /// </summary>
    public int RiverPosition { get { return CScapeRandomizer.riverPosition; } set { CScapeRandomizer.riverPosition = value; CScapeRandomizer.useRivers = value >= 0; } }

    #endregion Get / Set

    /// <summary>
    /// Finds the randomizer even when it is inactive, subscribes to its element events and builds
    /// CityData. These must be in place before CrearCiudad runs, because that method relies on the
    /// events to fill Barrios.
    /// </summary>
    public void Awake()
    {
        CScapeRandomizer = GetComponentInChildren<CScape.CityRandomizer>(true);
        CScapeRandomizer.GeneradoElemento += CScapeRandomizer_GeneradoElemento;
        CScapeRandomizer.Destruir += CScapeRandomizer_Destruir;
        CityRandomizer.StaticObjects = StaticsObjects;
        ReLightingCam.SetActive(true);

        CityData = new CityDataPTW(MaterialCalles, MaterialEdificios);
    }

    /// <summary>
    /// Empties both histories, for example after a city is loaded from XML.
    /// </summary>
    public void ClearUndo()
    {
        Undo.Clear();
        Redo.Clear();
        AddUndoEvent?.Invoke();
    }

    /// <summary>
    /// MEC coroutine that loads a saved city. It clears selection and history and tells listeners
    /// with null arguments that nothing is selected. Then it parses and stages the settings,
    /// neighborhoods and root position. When crearCiudad is false, the neighborhoods stay staged in
    /// BarriosFromXML and are not applied.
    /// </summary>
    public IEnumerator<float> FromXML(string xml, bool crearCiudad)
    {

        BarrioActivo = null;
        EdificioActivo = null;
        ClearUndo();
        BarrioSeleccionado?.Invoke(null, null, Vector2.zero);
        SeleccionadoEdificio?.Invoke(null, null);
        PTW_XML XML = new PTW_XML(xml);
        // Waits one frame between parsing and applying.
        yield return 0;

        CityData.FromXML(XML.Nodo("CityData"));
        FromXML_Barrios(XML.Nodo("Barrios"));
        RootCity.localPosition = XML.Nodo("RLP").toVector3();
        // Saved because CrearCiudad resets RootCity to zero. It is put back right after
        // regeneration.
        Vector3 aux = RootCity.localPosition;
        CityData.ToCScapePTW(this);

        if (crearCiudad)
        {
            CrearCiudad();
            RootCity.localPosition = aux; 
            // Streets are regenerated first so the saved neighborhoods can be matched by
            // coordinate, then this waits for them to be rebuilt.
            yield return Timing.WaitUntilDone(Timing.RunCoroutine(CrearBarriosFromXML()));
        }
    }

    /// <summary>
    /// Applies every staged neighborhood to the live one at the same coordinate. With Crear set, an
    /// edited (Dirty) neighborhood gets its saved data and buildings and details back, while an
    /// unedited one is regenerated procedurally. With Crear unset, its buildings are removed and
    /// only the street, details and bus stops are restored. It yields one frame per created
    /// neighborhood. It ends by clearing MakingUndoRedo, which lets undo recording resume.
    /// </summary>
    public IEnumerator<float> CrearBarriosFromXML()
    {
        int length = BarriosFromXML.Count;
        Vector3 Rotacion = gameObject.transform.localEulerAngles;
        // Generation runs with this object's local rotation at zero. The saved angles are put back
        // at the end, and CrearEdificios does the same.
        gameObject.transform.localEulerAngles = Vector3.zero;
        for (int i = 0; i < length; i++)
        {
            if (BarriosFromXML[i].Crear)
            {
                CScapeElementoPTW Barrio = DameBarrio(BarriosFromXML[i].Coord);
                if (Barrio != null)
                {
                    if (BarriosFromXML[i].Dirty)
                    {

                        // A hidden street gets no buildings. Only its hidden state is pushed to
                        // the street modifier.
                        if (!BarriosFromXML[i].BarrioData.HideStreet)
                        {
                            Barrio.BarrioData.CopyFrom(BarriosFromXML[i].BarrioData);
                            Barrio.BarrioData.ToStreetModifier(Barrio);
                            // The saved elements are handed over only for this one generation and
                            // cleared afterwards, so later calls to GenerateBuildings stay
                            // procedural.
                            Barrio.ElementosFromXML = BarriosFromXML[i].Elementos;
                            Barrio.GenerateBuildingsFromXML();
                            Barrio.ElementosFromXML.Clear();
                        }
                        else
                        {
                            Barrio.BarrioData.HideStreet = true;
                            Barrio.BarrioData.ToStreetModifier(Barrio);
                        }
                        yield return 0;
                    }
                    else
                    {
                        Barrio.GenerateBuildings();
                        yield return 0;
                    }


                    if (BarriosFromXML[i].BarrioData.CrearDetalles)
                    {
                        if (BarriosFromXML[i].Dirty)
                        {
                            Barrio.GenerateDetailsFromXML(BarriosFromXML[i]);
                        }
                        else
                        {
                            Barrio.GenerateDetails();

                        }
                    }

                    if (BarriosFromXML[i].BarrioData.CrearBusStops)
                    {
                        if (BarriosFromXML[i].Dirty)
                        {
                            CScapeRandomizer.GenerarBusStop(Barrio.StreetModifier);
                        }
                        else
                        {
                            CScapeRandomizer.GenerarBusStop(Barrio.StreetModifier);
                        }
                        // Marks the flag on the live neighborhood so that the next save keeps the
                        // bus stops.
                        Barrio.BarrioData.CrearBusStops = true;
                    }

                }
            }
            else
            {
                CScapeElementoPTW Barrio = DameBarrio(BarriosFromXML[i].Coord);
                if (Barrio != null)
                {
                    // Crear is false, so this neighborhood had no buildings when it was saved.
                    Barrio.EliminarTodo(CScapeTipoElemento.Edificio);
                }

                if (BarriosFromXML[i].BarrioData.HideStreet && Barrio != null)
                {
                    Barrio.BarrioData.HideStreet = true;
                    Barrio.BarrioData.ToStreetModifier(Barrio);
                }

                if (BarriosFromXML[i].BarrioData.CrearDetalles)
                {
                    if (BarriosFromXML[i].Dirty) {
                        Barrio.GenerateDetailsFromXML(BarriosFromXML[i]);
                    } else {
                        Barrio.GenerateDetails();
                    }
                }
                else 
                {
                    if (Barrio != null)
                    {
                        Barrio.EliminarTodo(CScapeTipoElemento.DetalleCalle);
                    }
                }

                if (BarriosFromXML[i].BarrioData.CrearBusStops)
                {
                    if (BarriosFromXML[i].Dirty)
                    {
                        CScapeRandomizer.GenerarBusStop(Barrio.StreetModifier);
                    }
                    else
                    {
                        CScapeRandomizer.GenerarBusStop(Barrio.StreetModifier);
                    }
                    Barrio.BarrioData.CrearBusStops = true;
                }
                else
                {
                    if (Barrio != null)
                    {
                        // Bus stops are tracked as CScapeTipoElemento.Test, the type that feeds
                        // the BusStop list.
                        Barrio.EliminarTodo(CScapeTipoElemento.Test);
                    }
                }
               
            }
        }
        MakingUndoRedo = false;
        gameObject.transform.localEulerAngles = Rotacion;

    }

    /// <summary>
    /// Serializes the whole city under a "CSCape" root, with the nodes in the order CityData,
    /// Barrios, RLP. FromXML reads those same node names back. CityData is first refreshed from the
    /// current settings so the saved values match the live randomizer.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        CityData.FromCScapePTW(this);
        XML.XML.Append(CityData.ToXML());
        XML.XML.Append(ToXML_Barrios());
        XML.CrearNodo("RLP", RootCity.localPosition);

        return XML.CrearNodoFinal("CSCape", XML.XML);
    }

    /// <summary>
    /// Concatenates each neighborhood's XML in Barrios order inside a "Barrios" node.
    /// </summary>
    public StringBuilder ToXML_Barrios()
    {
        PTW_XML XML = new PTW_XML();

        int length = Barrios.Count;

        for (int i = 0; i < length; i++)
        {
            XML.XML.Append(Barrios[i].ToXML());
        }
        return XML.CrearNodoFinal("Barrios", XML.XML);
    }

    /// <summary>
    /// Replaces BarriosFromXML with one CScapeElementoPTW per "Br" node, reading nodes until the
    /// parser reports its end.
    /// </summary>
    public void FromXML_Barrios(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        BarriosFromXML.Clear();
        string nodo = XML.Nodo("Br");
        while (!XML.EOF)
        {
            CScapeElementoPTW Elemento = new CScapeElementoPTW();
            Elemento.FromXML(nodo);
            BarriosFromXML.Add(Elemento);

            nodo = XML.Nodo("Br");
        }
    }

    /// <summary>
    /// Drops the wrapper whose Objeto is the destroyed GameObject from the list for its type. An
    /// unmatched object or an unlisted type changes nothing.
    /// </summary>
    private void CScapeRandomizer_Destruir(GameObject elemento, CScapeTipoElemento tipoElemento)
    {
        CScapeElementoPTW remove;
        switch (tipoElemento)
        {
            case CScapeTipoElemento.Barrio:
                remove = Barrios.Find(delegate (CScapeElementoPTW e) {
                    return e.Objeto == elemento;
                });
                if (remove != null) { Barrios.Remove(remove); }
                break;

            case CScapeTipoElemento.Luz:
                remove = Luces.Find(delegate (CScapeElementoPTW e) {
                    return e.Objeto == elemento;
                });
                if (remove != null) { Luces.Remove(remove); }
                break;

            case CScapeTipoElemento.arbol:
                remove = Arboles.Find(delegate (CScapeElementoPTW e)
                {
                    return e.Objeto == elemento;
                });
                if (remove != null) { Arboles.Remove(remove); }
                break;

            case CScapeTipoElemento.Lago:
                remove = Lagos.Find(delegate (CScapeElementoPTW e) {
                    return e.Objeto == elemento;
                });
                if (remove != null) { Lagos.Remove(remove); }
                break;

            case CScapeTipoElemento.DetalleTecho:
                remove = DetallesTechos.Find(delegate (CScapeElementoPTW e) {
                    return e.Objeto == elemento;
                });
                if (remove != null) { DetallesTechos.Remove(remove); }
                break;

            case CScapeTipoElemento.DetalleCalle:
                remove = DetallesCalles.Find(delegate (CScapeElementoPTW e) {
                    return e.Objeto == elemento;
                });
                if (remove != null) { DetallesCalles.Remove(remove); }
                break;

            case CScapeTipoElemento.Anuncio:
                remove = Anuncios.Find(delegate (CScapeElementoPTW e) {
                    return e.Objeto == elemento;
                });
                if (remove != null) { Anuncios.Remove(remove); }
                break;

            case CScapeTipoElemento.Balcon:
                remove = Balcones.Find(delegate (CScapeElementoPTW e) {
                    return e.Objeto == elemento;
                });
                if (remove != null) { Balcones.Remove(remove); }
                break;

            case CScapeTipoElemento.Test:
                remove = BusStop.Find(delegate (CScapeElementoPTW e) {
                    return e.Objeto == elemento;
                });
                if (remove != null) { BusStop.Remove(remove); }
                break;
        }
    }

    /// <summary>
    /// Wraps each object the randomizer generates, keeping its grid position (x, z) as a Vector2
    /// coordinate, and files it in the list for its type. Only neighborhoods are wired for
    /// selection and get the city's CityID and static flag.
    /// </summary>
    private void CScapeRandomizer_GeneradoElemento(GameObject elemento, CScapeTipoElemento TipoElemento, int x, int z)
    {
        CScapeElementoPTW ElementoPTW = new CScapeElementoPTW(elemento, TipoElemento, new Vector2(x, z));
        switch (TipoElemento)
        {
            case CScapeTipoElemento.Barrio:
                ElementoPTW.StreetModifier = elemento.GetComponentInChildren<CScape.StreetModifier>(true);
                ElementoPTW.SeleccionadoBarrio += Barrio_Seleccionado;
                ElementoPTW.SeleccionadoEdificio += Edificio_Seleccionado;
                ElementoPTW.AfterGenerarEdificios += Barrio_AfterGenerarEdificios;
                ElementoPTW.StreetModifier.CityID = CityData.CityID;
                elemento.isStatic = StaticsObjects;
                Barrios.Add(ElementoPTW);
                break;

            case CScapeTipoElemento.Luz:
                Luces.Add(ElementoPTW);
                break;

            case CScapeTipoElemento.arbol:
                Arboles.Add(ElementoPTW);
                break;

            case CScapeTipoElemento.Lago:
                Transform[] objetos = ElementoPTW.Objeto.GetComponentsInChildren<Transform>();
                int length = objetos.Length;
                for (int i = 0; i < length; i++)
                {
                    // Every child named "NordLake" has its local height set to 0.03, and its x and
                    // z are kept.
                    if (objetos[i].name == "NordLake")
                    {
                        objetos[i].localPosition = new Vector3(objetos[i].localPosition.x, 0.03f, objetos[i].localPosition.z); 
                    }
                }
                Lagos.Add(ElementoPTW);
                break;

            case CScapeTipoElemento.DetalleTecho:
                DetallesTechos.Add(ElementoPTW);
                break;

            case CScapeTipoElemento.DetalleCalle:
                DetallesCalles.Add(ElementoPTW);
                break;

            case CScapeTipoElemento.Anuncio:
                Anuncios.Add(ElementoPTW);
                break;

            case CScapeTipoElemento.Balcon:
                Balcones.Add(ElementoPTW);
                break;

            case CScapeTipoElemento.Test:
                BusStop.Add(ElementoPTW);
                break;
        }
    }

    /// <summary>
    /// Subscribed for every neighborhood in CScapeRandomizer_GeneradoElemento but does nothing.
    /// </summary>
    private void Barrio_AfterGenerarEdificios()
    {

    }

    /// <summary>
    /// Handles a building click by clearing the previous building and forwarding the event.
    /// EdificioActivo is not assigned here. It is non-null afterwards only if a
    /// SeleccionadoEdificio handler set it, or if DeseleccionarEdificio left it because its
    /// BuildingModifier was null. In that case the neighborhood selection moves to the building's
    /// parent.
    /// </summary>
    private void Edificio_Seleccionado(GameObject elemento, BuildingModifier modifier)
    {
        DeseleccionarEdificio();
        SeleccionadoEdificio?.Invoke(elemento, modifier);
        if (EdificioActivo != null)
        {
            EdificioActivo.BuildingModifier = modifier;

            DeseleccionarBarrio();
            BarrioActivo = EdificioActivo.BarrioPadre;

        }
        Seleccionado?.Invoke();

    }

    /// <summary>
    /// The active building is released only when it has a BuildingModifier. Without one,
    /// EdificioActivo is left as it is.
    /// </summary>
    public void DeseleccionarEdificio()
    {
        if (EdificioActivo != null)
        {
            if (EdificioActivo.BuildingModifier != null)
            {
                EdificioActivo.BuildingModifier.Seleccionado = false;
                EdificioActivo = null;
            }
        }

    }

    public void DeseleccionarBarrio()
    {
        if (BarrioActivo != null)
        {
            BarrioActivo.Seleccionado = false;
        }
        BarrioActivo = null;
    }

    /// <summary>
    /// Handles a street click. It clears the old selection, forwards the event, then resolves the
    /// active neighborhood by coordinate, where a null element means deselect. Every other street
    /// modifier is then unflagged, so at most the clicked one stays selected.
    /// </summary>
    private void Barrio_Seleccionado(GameObject elemento, StreetModifier modifier, Vector2 coords)
    {
        DeseleccionarEdificio();
        DeseleccionarBarrio();
        BarrioSeleccionado?.Invoke(elemento, modifier, coords);
        if (elemento != null)
        {
            BarrioActivo = DameBarrio(coords);

        }
        else
        {
            BarrioActivo = null;
        }

        int length = Barrios.Count;
        for (int i = 0; i < length; i++)
        {
            if (Barrios[i].StreetModifier != modifier)
            {
                Barrios[i].StreetModifier.Seleccionado = false;
            }
        }
        Seleccionado?.Invoke();
    }

    /// <summary>
    /// Builds a fresh city from settings XML unless a BeforeCrearCity handler cancels. The settings
    /// are parsed into a local CityDataPTW that hides the field, so only the randomizer's settings
    /// change and the field keeps its old data.
    /// </summary>
    public void CrearCiudad(string xml)
    {
        bool Cancel = false;

        BeforeCrearCity?.Invoke(ref Cancel);
        if (!Cancel)
        {
            BarrioActivo = null;
            EdificioActivo = null;
            CityDataPTW CityData = new CityDataPTW(MaterialCalles, MaterialEdificios);
            CityData.FromXML(xml);
            CityData.ToCScapePTW(this);
            CrearCiudad();
            CentrarCiudad();
            CiudadGenerada?.Invoke();
        }
    }

    /// <summary>
    /// Centers the city on this object. For example, a Size of (300, 0, 240) moves the root by
    /// (-150, 0, -120) in world space and then lifts it 0.02 up.
    /// </summary>
    public void CentrarCiudad()
    {
        Vector3 Size = this.Size;
        RootCity.transform.localPosition = Vector3.zero;
        RootCity.transform.Translate(Size * -0.5f, Space.World);
        RootCity.transform.position += Vector3.up * 0.02f;
    }

    /// <summary>
    /// Regenerates all streets from the randomizer's current settings. Barrios is emptied first and
    /// refilled by CScapeRandomizer_GeneradoElemento as neighborhoods are reported. Size then adds
    /// three times blockDepth for indices 0, BlocksZ, 2·BlocksZ and so on, and three times
    /// blockWidth for the first BlocksX entries. For example, with BlocksZ = 4 and 12
    /// neighborhoods, depths come from indices 0, 4 and 8.
    /// </summary>
    public void CrearCiudad()
    {
        RootCity.transform.localPosition = Vector3.zero;
        Barrios.Clear();
        CScapeRandomizer.GenerateStreets();
        ReLightingCam.SetActive(true);

        int length = Barrios.Count;
        _size = Vector3.zero;
        for (int i = 0; i < length;)
        {
            _size += new Vector3(0, 0, Barrios[i].StreetModifier.blockDepth * 3);
            i += CityData.BlocksZ;
        }

        for (int i = 0; i < CityData.BlocksX; i++)
        {
            _size += new Vector3(Barrios[i].StreetModifier.blockWidth * 3, 0, 0);
        }

    }

    /// <summary>
    /// Adds bus stops to the active neighborhood and flags them for saving. Unlike the two methods
    /// below, it records no undo entry. Returns false when no neighborhood is active.
    /// </summary>
    internal bool CrearBusStop()
    {
        if (BarrioActivo!=null)
        {
            CScapeRandomizer.GenerarBusStop(BarrioActivo.StreetModifier);
            BarrioActivo.BarrioData.CrearBusStops = true;
            return true;
        }
        return false;
    }

    public bool CrearDetallesStreet()
    {
        if (BarrioActivo != null)
        {
            AddUndo(BarrioActivo);
            BarrioActivo.GenerateDetails();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Regenerates the active neighborhood's buildings procedurally after recording an undo
    /// snapshot. The stored XML elements are cleared so the saved layout does not come back.
    /// </summary>
    public bool CrearEdificios()
    {
        if (BarrioActivo != null)
        {
            AddUndo(BarrioActivo);


            Vector3 Rotacion = gameObject.transform.localEulerAngles;
            gameObject.transform.localEulerAngles = Vector3.zero;
            BarrioActivo.ElementosClear(CScapeTipoElemento.Edificio, false);
            BarrioActivo.ElementosFromXMLClear();
            BarrioActivo.GenerateBuildings();
            gameObject.transform.localEulerAngles = Rotacion; 
            return true;
        }
        return false;
    }

    /// <summary>
    /// Matches on x and y with exact float equality and ignores z. Logs an error and returns null
    /// when no neighborhood matches.
    /// </summary>
    internal CScapeElementoPTW DameBarrio(Vector3 CoordBarrio)
    {
        CScapeElementoPTW B = Barrios.Find(delegate (CScapeElementoPTW e) {
            return (e.Coord.x == CoordBarrio.x && e.Coord.y == CoordBarrio.y);
        });

        if (B != null)
        {
            return B;
        }
        else
        {
            DebugPTW.LogError("Barrio no Encontrado!!");
        }
        return null;
    }

    /// <summary>
    /// The building's coordinate with z set to zero gives its neighborhood. For example, (2, 3, 5)
    /// becomes (2, 3, 0). The building is then matched on its full coordinate among that
    /// neighborhood's elements. Returns null when either lookup fails.
    /// </summary>
    internal CScapeElementoPTW DameEdificio(BuildingModifier modifier)
    {
        Vector3 CoordBarrio = ColliderExtensions.MultiplicarComponentes(modifier.Coord, new Vector3(1, 1, 0));
        CScapeElementoPTW B = DameBarrio(CoordBarrio);
        if (B != null)
        {
            Vector3 CoordEdificio = modifier.Coord;
            CScapeElementoPTW E = B.Elementos.Find(delegate (CScapeElementoPTW e) {
                return e.TipoElemento == CScapeTipoElemento.Edificio && e.Coord == CoordEdificio;
            });
            if (E != null)
            {
                return E;
            }
            else
            {
                Debug.LogError("Edificio no encontrado!!!!");
            }
            return null;
        }
        else
        {
            return null;
        }
    }

    internal void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }

    /// <summary>
    /// Sinks the building 2 units and attaches the collapse effect with the smoke prefab. The
    /// object destroys itself after 5 seconds.
    /// </summary>
    internal void DemolicionVertical(CScapeElementoPTW edificioSeleccionado)
    {
        edificioSeleccionado.Objeto.transform.position -= Vector3.up * 2;
        edificioSeleccionado.Objeto.AddComponent<DerrumbarParaAbajo>().SmokeDerrumbe = SmokeDerrumbe;
        edificioSeleccionado.Objeto.AddComponent<AutoDestruir>().Vida = 5f;
        if (EdificioActivo==edificioSeleccionado)
        {
            DeseleccionarEdificio();
        }
    }

    /// <summary>
    /// Breaks a building into about trozos fragments with RayFire, which fade by scaling down over
    /// 5 seconds, and shows a random explosion prefab. Any exception is discarded, so an empty
    /// Explosiones list or a missing Collider ends the method quietly and leaves the steps already
    /// done in place.
    /// </summary>
    internal void ExplotarEdificio(CScapeElementoPTW edificioSeleccionado, int trozos)
    {
        try
        {
            Transform[] ChildArray = edificioSeleccionado.Objeto.GetComponentsInChildren<Transform>();
            int ChildArrayLengh = ChildArray.Length;
            // Starts at 1 because GetComponentsInChildren includes the object's own transform
            // first. Only the descendants are destroyed, so the root mesh can be fragmented.
            for (int ii = 1; ii < ChildArrayLengh; ii++)
            {
                DestroyImmediate(ChildArray[ii].gameObject);
            }
            edificioSeleccionado.Objeto.transform.SetParent(null);
            edificioSeleccionado.BuildingModifier.Demoliendo = true;
            RayfireRigid rfr = edificioSeleccionado.Objeto.AddComponent<RayfireRigid>();
            rfr.demolitionType = RayFire.DemolitionType.Runtime;
            rfr.meshDemolition.amount = trozos;
            rfr.fading.lifeTime = 5f;
            rfr.fading.fadeTime = 5f;
            rfr.fading.fadeType = RayFire.FadeType.ScaleDown;

            rfr.Demolish();
            // Integer Random.Range excludes its upper bound. With three prefabs the index is 0 or
            // 1, and with one prefab it is 0.
            int Cual = UnityEngine.Random.Range(0, Explosiones.Count - 1);
            GameObject smocke;

            smocke = GameObject.Instantiate(Explosiones[Cual]);
            Collider c = edificioSeleccionado.Objeto.GetComponent<Collider>();
            // The smoke sits at the collider's horizontal center, at this object's height, scaled
            // to 0.35 of the collider's x and z extents.
            Vector3 newPos = new Vector3(c.bounds.center.x, gameObject.transform.position.y, c.bounds.center.z);
            Vector3 newScale = new Vector3(c.bounds.extents.x, 1, c.bounds.extents.z);
            smocke.transform.position = newPos;
            smocke.transform.localScale = newScale * 0.35f;
            smocke.AddComponent<AutoDestruir>().Vida = 5f;
            if (rfr.demolitionType == DemolitionType.None)
            {
                DemolicionVertical(edificioSeleccionado);
            }
            else
            {
                edificioSeleccionado.Objeto.AddComponent<AutoDestruir>().Vida = rfr.fading.fadeTime;
            }

            if (EdificioActivo == edificioSeleccionado)
            {
                DeseleccionarEdificio();
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Picks the demolition style. Any other TipoDemolicion value does nothing.
    /// </summary>
    internal void DerrumbarEdificio(CScapeElementoPTW edificioSeleccionado, int trozos, TipoDemolicion TipoDemolicion)
    {
        switch (TipoDemolicion)
        {
            case TipoDemolicion.explosion:

                ExplotarEdificio(edificioSeleccionado, trozos);
                break;

            case TipoDemolicion.DemolicionVertical:
                DemolicionVertical(edificioSeleccionado);
                break;
        }
    }

    internal void DemolirBarrio(CScapeElementoPTW Barrio, bool deletefast)
    {
        StartCoroutine(DemolirEdificiosBarrio(Barrio, deletefast));
    }

    /// <summary>
    /// Unity coroutine. In the slow path it explodes the buildings one at a time, 0.1 seconds apart
    /// and with 25 fragments each, then removes the remaining building entries. deleteFast removes
    /// them at once with no effect. The count is read once before the loop.
    /// </summary>
    IEnumerator DemolirEdificiosBarrio(CScapeElementoPTW Barrio, bool deleteFast)
    {
        int length = Barrio.Elementos.Count;
        if (!deleteFast)
        {
            for (int i = 0; i < length; i++)
            {
                if (Barrio.Elementos[i].TipoElemento == CScapeTipoElemento.Edificio)
                {
                    DerrumbarEdificio(Barrio.Elementos[i], 25, TipoDemolicion.explosion); ;
                    yield return new WaitForSeconds(0.1f);
                }
            }
            Barrio.EliminarTodo(CScapeTipoElemento.Edificio, true);
        }
        else
        {
            Barrio.EliminarTodo(CScapeTipoElemento.Edificio, false);

        }
    }

    internal void ExitEditMode()
    {
        // Static flag, so edit mode ends for every BuildingModifier.
        BuildingModifier.ModoEdicion = false;
        DeseleccionarBarrio();
        DeseleccionarEdificio();
    }

    /// <summary>
    /// Collects the street meshes of all neighborhoods. Returns null rather than an empty array
    /// when none have a MeshFilter.
    /// </summary>
    internal MeshFilter[] DameMeshFiltersStreets()
    {
        List<MeshFilter> list = new List<MeshFilter>();
        int length = Barrios.Count;
        for (int i = 0; i < length; i++)
        {
            MeshFilter m = Barrios[i].StreetModifier.GetComponent<MeshFilter>();
            if (m != null)
            {
                list.Add(m);
            }
        }
        if (list.Count > 0)
        {
            return list.ToArray();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Streets that are inactive in the hierarchy are skipped and keep their collider state.
    /// </summary>
    internal void CollidersStreetsActivos(bool value)
    {
        int length = Barrios.Count;
        for (int i = 0; i < length; i++)
        {
            if (Barrios[i].StreetModifier.gameObject.activeInHierarchy)
            {
                Barrios[i].StreetModifier.GetComponent<MeshCollider>().enabled = value;
            }
        }
    }

    internal void ExitMakeEnviroment()
    {
        CollidersStreetsActivos(true);
    }

    /// <summary>
    /// Street colliders stay off until ExitMakeEnviroment turns them back on.
    /// </summary>
    internal void EnterMakeEnviroment()
    {
        CollidersStreetsActivos(false);
    }
}
