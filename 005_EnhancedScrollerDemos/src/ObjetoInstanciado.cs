/*
 * Builds a GameObject hierarchy from an XML description and a downloaded asset bundle. ParsearXML
 * turns FileXML into ListaLineal, a flat list of nodes that each name their parent. The three
 * Instanciar methods walk that list in order. Plain nodes become empty GameObjects and nodes
 * flagged isPF become instances of bundle prefabs; each result is then parented and given its
 * stored transform. ObjetosInstanciadosCargaAsincrona holds the objects created so far, so later
 * nodes can find their parent by name, and it is emptied at the start and end of each run. FileXML
 * and AssetBundleDescargado must be set through Init or CargarXML before instancing, and the first
 * node becomes Objeto.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MovementEffects;
using UnityEngine;

public class ObjetoInstanciado
{
    public string FileXML;

    public Bundle AssetBundleDescargado;
    private GameObject _objeto;

    /// <summary>
    ///     Porcentaje de la instanciación en curso
    /// </summary>
    public float PorcentajeInstanciacion;

    public ProgresoPTW ProgresoSlider;

    /// <summary>
    /// Returns the root built by the last instancing run if it is set and not destroyed (Unity's
    /// bool check). Otherwise it falls back to ObjetoBundle's GameObjeto, or null when ObjetoBundle
    /// is null.
    /// </summary>
    public GameObject Objeto
    {
        get
        {
            if (_objeto) return _objeto;
            return ObjetoBundle?.GameObjeto;
        }
        set => _objeto = value;
    }

    /// <summary>
    /// Stays -1 only until a constructor overwrites it.
    /// </summary>
    public long IDAssetDB = -1;

    /// <summary>
    /// Only plain nodes are added here, not instantiated prefabs, so a prefab can act as a parent
    /// only when it is the root GO matched directly by name.
    /// </summary>
    public List<GameObject> ObjetosInstanciadosCargaAsincrona = new List<GameObject>();

    /// <summary>
    ///     Jerarquia para busqueda de padres y poner los Transform según toque
    /// </summary>
    public List<AssetBundle_A> ListaLineal = new List<AssetBundle_A>();

    public List<string> ListadePadres = new List<string>();

    internal ObjetosBundle ObjetoBundle;

    public ObjetoInstanciado(long IDAssetDB)
    {
        Constructor(IDAssetDB);
    }

    /// <summary>
    /// Convert.ToInt64 throws FormatException for non-numeric text and gives 0 for a null string.
    /// </summary>
    public ObjetoInstanciado(string IDAssetDB)
    {
        Constructor(Convert.ToInt64(IDAssetDB));
    }

    private void Constructor(long IDAssetDB)
    {
        this.IDAssetDB = IDAssetDB;
    }

    /// <summary>
    /// ProgresoSlider is assigned by the Instanciar methods, so this reads null before the first
    /// run.
    /// </summary>
    public float Progreso => ProgresoSlider.value;

    /// <summary>
    /// Replaces ListaLineal with the parsed nodes. Nodes with no parent are pointed at the scene's
    /// slide root by name, and each parent name is passed to ListadePadres.AddPTW.
    /// </summary>
    public void ParsearXML(string XML1)
    {
        AssetBundle_A rr = new AssetBundle_A();
        ListaLineal = rr.FromXML(XML1);
        for (int i = 0; i < ListaLineal.Count; i++)
        {
            // Giving parentless nodes the root's name lets DameObjetoInstanciadoCargaAsincrona
            // resolve them to the slide root GameObject.
            if (ListaLineal[i].Padre == null) ListaLineal[i].Padre = helperPTW.escenaMM.DiapositivaROOT._GameObject.name;
            ListadePadres.AddPTW(ListaLineal[i].Padre);
        }
    }

    public void CargarXML(UnityEngine.Object Objeto)
    {
        // The direct cast throws InvalidCastException if the object is not a TextAsset.
        FileXML = ((TextAsset) Objeto).text;
    }


    /// <summary>
    /// MEC coroutine that runs for one frame step per node. It also waits on each asynchronous
    /// prefab load, so large bundles do not stall a single frame.
    /// </summary>
    public IEnumerator<float> Instanciar_Async(ProgresoPTW ProgresoSlider, string NombreAssetEscena,
        AssetMMLoad asset)
    {
        ObjetosInstanciadosCargaAsincrona.Clear();
        var XML = this;
        XML.ParsearXML(XML.FileXML);
        this.ProgresoSlider = ProgresoSlider;
        int TamañoJerarquia = XML.ListaLineal.Count;
        // The bar's maximum is 1, so progress is written as a fraction between 0 and 1.
        ProgresoSlider.Init($"Progress Asset", 1, TipoBarraProgreso.Instant);
        GameObject GO = null;
        for (int i = 0; i < TamañoJerarquia; i++)
        {
            if (!XML.ListaLineal[i].isPF)
            {
                var OBJAUX = new GameObject();
                OBJAUX.name = XML.ListaLineal[i].Name;

                ObjetosInstanciadosCargaAsincrona.Add(OBJAUX);
                // The first node is the root. A plain root is hidden while children attach, unless
                // the asset is a container or is placed freely, and it is shown again after the
                // loop.
                if (i == 0)
                {
                    GO = OBJAUX;
                    Objeto = GO;
                    if (asset.TipoGameObject != TipoGameObject.Contenedor && !asset.InstanciarPosicionLibre)
                        GO.SetActive(false);
                }
                else
                {
                    // Checks the root by name first and only then searches the created objects. If
                    // neither matches, the object stays at the scene top level.
                    if (GO != null && XML.ListaLineal[i].Padre == GO.name)
                        OBJAUX.transform.parent = GO.transform;
                    else
                    {
                        var Aux = DameObjetoInstanciadoCargaAsincrona(XML.ListaLineal[i].Padre);
                        if (Aux) OBJAUX.transform.parent = Aux.transform;
                    }
                }

                // The stored transform is applied after parenting, so it acts on the object in its
                // final place in the hierarchy.
                XML.ListaLineal[i].Transformada.TrasnformadaToTransform(ref OBJAUX);
            }
            else
            {
                AssetBundleRequest aux =
                    AssetBundleDescargado.AssetBundle.LoadAssetAsync(XML.ListaLineal[i].Name);
                // Suspends the coroutine until the bundle request finishes, after which aux.asset
                // holds the loaded object or null.
                yield return Timing.WaitUntilDone(aux);


                var Aux2 = aux.asset;
                if (Aux2)
                {
                    var Prefab = (GameObject) GameObject.Instantiate(Aux2);
                    // Every prefab instance is renamed to NombreAssetEscena rather than the node
                    // name, so children naming the node's own name will not find it by lookup.
                    Prefab.name = NombreAssetEscena;
                    // A prefab root is never deactivated, unlike a plain root.
                    if (i == 0)
                    {
                        GO = Prefab;
                        Objeto = GO;
                    }

                    if (GO != null &&  XML.ListaLineal[i].Padre == GO.name)
                        Prefab.transform.parent = GO.transform;
                    else
                    {
                        var d = DameObjetoInstanciadoCargaAsincrona(XML.ListaLineal[i].Padre);
                        if (d) Prefab.transform.parent = d.transform;
                    }

                    XML.ListaLineal[i].Transformada.TrasnformadaToTransform(ref Prefab);
                }
                else
                {
                    // A missing asset is logged and skipped. Its children then find no parent and
                    // remain at the scene top level.
                    DebugPTW.LogError("Prefab Null: " + XML.ListaLineal[i].Name);
                }
            }

            // Reports the share of nodes finished before this one. With 4 nodes it reads 0, 0.25,
            // 0.5 and 0.75, and then 1 after the loop.
            ProgresoSlider.value = (float) (i) / TamañoJerarquia;
            yield return 0;
        }

        if (GO) GO.SetActive(true);
        ProgresoSlider.value = 1f;
        // Empties the lookup list once the hierarchy is built, so it does not keep references to
        // the created objects.
        ObjetosInstanciadosCargaAsincrona.Clear();
    }

    /// <summary>
    /// Same steps as Instanciar_Async, but it loads prefabs with the blocking LoadAsset and never
    /// yields. The whole hierarchy is built within this single call.
    /// </summary>
    public void Instanciar_Sync(ProgresoPTW ProgresoSlider, string NombreAssetEscena,
        AssetMMLoad asset)
    {
        ObjetosInstanciadosCargaAsincrona.Clear();
        var XML = this;
        XML.ParsearXML(XML.FileXML);
        this.ProgresoSlider = ProgresoSlider;
        int TamañoJerarquia = XML.ListaLineal.Count;
        ProgresoSlider.Init($"Progress Asset", 1, TipoBarraProgreso.Instant);
        GameObject GO = null;
        for (int i = 0; i < TamañoJerarquia; i++)
        {
            if (!XML.ListaLineal[i].isPF)
            {
                var OBJAUX = new GameObject();
                OBJAUX.name = XML.ListaLineal[i].Name;

                ObjetosInstanciadosCargaAsincrona.Add(OBJAUX);
                if (i == 0)
                {
                    GO = OBJAUX;
                    Objeto = GO;
                    if (asset.TipoGameObject != TipoGameObject.Contenedor && !asset.InstanciarPosicionLibre)
                        GO.SetActive(false);
                }
                else
                {
                    if (GO != null && XML.ListaLineal[i].Padre == GO.name)
                        OBJAUX.transform.parent = GO.transform;
                    else
                    {
                        var Aux = DameObjetoInstanciadoCargaAsincrona(XML.ListaLineal[i].Padre);
                        if (Aux) OBJAUX.transform.parent = Aux.transform;
                    }
                }

                XML.ListaLineal[i].Transformada.TrasnformadaToTransform(ref OBJAUX);
            }
            else
            {
                var Aux2 = AssetBundleDescargado.AssetBundle.LoadAsset(XML.ListaLineal[i].Name);

                if (Aux2)
                {
                    var Prefab = (GameObject) GameObject.Instantiate(Aux2);
                    Prefab.name = NombreAssetEscena;
                    if (i == 0)
                    {
                        GO = Prefab;
                        Objeto = GO;
                    }

                    if (GO != null && XML.ListaLineal[i].Padre == GO.name)
                        Prefab.transform.parent = GO.transform;
                    else
                    {
                        var d = DameObjetoInstanciadoCargaAsincrona(XML.ListaLineal[i].Padre);
                        if (d) Prefab.transform.parent = d.transform;
                    }

                    XML.ListaLineal[i].Transformada.TrasnformadaToTransform(ref Prefab);
                }
                else
                {
                    DebugPTW.LogError("Prefab Null: " + XML.ListaLineal[i].Name);
                }
            }

            ProgresoSlider.value = (float) (i) / TamañoJerarquia;
        }

        if (GO) GO.SetActive(true);
        ProgresoSlider.value = 1f;
        ObjetosInstanciadosCargaAsincrona.Clear();
    }

    /// <summary>
    /// Same as Instanciar_Async except that plain nodes yield an extra time right after their
    /// transform is applied, so they take two frame steps each instead of one.
    /// </summary>
    public IEnumerator<float> Instanciar_Async_Fast(ProgresoPTW ProgresoSlider, string NombreAssetEscena,
        AssetMMLoad asset)
    {
        ObjetosInstanciadosCargaAsincrona.Clear();
        var XML = this;
        XML.ParsearXML(XML.FileXML);
        this.ProgresoSlider = ProgresoSlider;
        int TamañoJerarquia = XML.ListaLineal.Count;
        ProgresoSlider.Init($"Progress Asset", 1, TipoBarraProgreso.Instant);
        GameObject GO = null;
        for (int i = 0; i < TamañoJerarquia; i++)
        {
            if (!XML.ListaLineal[i].isPF)
            {
                var OBJAUX = new GameObject();
                OBJAUX.name = XML.ListaLineal[i].Name;

                ObjetosInstanciadosCargaAsincrona.Add(OBJAUX);
                if (i == 0)
                {
                    GO = OBJAUX;
                    Objeto = GO;
                    if (asset.TipoGameObject != TipoGameObject.Contenedor && !asset.InstanciarPosicionLibre)
                        GO.SetActive(false);
                }
                else
                {
                    if (GO != null && XML.ListaLineal[i].Padre == GO.name)
                        OBJAUX.transform.parent = GO.transform;
                    else
                    {
                        var Aux = DameObjetoInstanciadoCargaAsincrona(XML.ListaLineal[i].Padre);
                        if (Aux) OBJAUX.transform.parent = Aux.transform;
                    }
                }

                XML.ListaLineal[i].Transformada.TrasnformadaToTransform(ref OBJAUX);
                yield return 0;
            }
            else
            {
                AssetBundleRequest aux =
                    AssetBundleDescargado.AssetBundle.LoadAssetAsync(XML.ListaLineal[i].Name);
                yield return Timing.WaitUntilDone(aux);


                var Aux2 = aux.asset;
                if (Aux2)
                {
                    var Prefab = (GameObject) GameObject.Instantiate(Aux2);
                    Prefab.name = NombreAssetEscena;
                    if (i == 0)
                    {
                        GO = Prefab;
                        Objeto = GO;
                    }

                    if (GO != null && XML.ListaLineal[i].Padre == GO.name)
                        Prefab.transform.parent = GO.transform;
                    else
                    {
                        var d = DameObjetoInstanciadoCargaAsincrona(XML.ListaLineal[i].Padre);
                        if (d) Prefab.transform.parent = d.transform;
                    }

                    XML.ListaLineal[i].Transformada.TrasnformadaToTransform(ref Prefab);
                }
                else
                {
                    DebugPTW.LogError("Prefab Null: " + XML.ListaLineal[i].Name);
                }
            }

            ProgresoSlider.value = (float) (i) / TamañoJerarquia;
            yield return 0;
        }

        if (GO) GO.SetActive(true);
        ProgresoSlider.value = 1f;
        ObjetosInstanciadosCargaAsincrona.Clear();
    }

    /// <summary>
    /// The slide root is tested first, so it wins over a created object with the same name.
    /// Otherwise this returns the first created object with that name, or null when none matches.
    /// </summary>
    public GameObject DameObjetoInstanciadoCargaAsincrona(string Name)
    {
        if (Name == helperPTW.escenaMM.DiapositivaROOT._GameObject.name)
            return helperPTW.escenaMM.DiapositivaROOT._GameObject;
        return ObjetosInstanciadosCargaAsincrona.Find(e => e.name == Name);
    }

    /// <summary>
    /// ProgresoSlider must already be set, because the slider is reset to 0 here.
    /// </summary>
    internal void Init(Bundle assetBundle, string text)
    {
        this.AssetBundleDescargado = assetBundle;
        this.FileXML = text;
        ProgresoSlider.value = 0;
    }
}
