/*
 * Keeps a catalogue of placeable assets, each stored as its own XML, and shows it as a filterable
 * grid of item tiles that the user picks from to create scene objects. Show marks the panel
 * visible and starts the Refresh coroutine, which rebuilds the tiles when the catalogue or the
 * active object-type filter has changed, then hands off to Buscar for text and bundle-type
 * filtering. Picking a tile runs InstanciarAsset_Click, which either wires a sound into an audio
 * element, raises AssetInventarioSeleccionadoEvent after an asynchronous instantiation, or
 * instantiates at once and parents the result to the root. The Dirty flag, the shared helperPTW
 * state and the InstanciandoAsset flag link these steps, and ToXML and FromXML persist the
 * catalogue.
 */
using CielaSpike;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using MovementEffects;
using static helperPTW;
using PorralCore;

namespace Inventario
{
    /// <summary>
    /// Scrollable inventory panel: owns the asset catalogue, the pooled tile controllers, show/hide
    /// state and the placement helpers used while an instantiated asset follows the mouse.
    /// </summary>
    public class InventarioController : MonoBehaviour
    {
        //[Editar]
        public List<AssetInventario> AssetsInventario = new List<AssetInventario>();
        /// <summary>
        /// Tile pool indexed in step with the filtered asset list; tiles are reused by index and
        /// only ever added, never removed.
        /// </summary>
        public List<ItemInventario_Controller> Items = new List<ItemInventario_Controller>();
        public float TiempoHide = 1;
        public LeanTweenType HideTween = LeanTweenType.linear;
        //[Asignar]
        public GameObject Panel;
        public Transform Pool;
        public Transform Content;
        public GameObject Cargando;
        public MMtype TiposElementosAsset;
        public ProgresoPTW Progreso;
        public InputField BuscarInput;
        public ScrollRect ScrollView;
        public Scrollbar ScrollBar;
        public ItemInventario_Controller Item;
        ////[Hide]
        private RectTransform RectTransform;
        /// <summary>
        /// Oculto and MostrandoOcultando together guard Show and Hide against running twice or
        /// while a transition is in progress.
        /// </summary>
        private bool Oculto = true;
        private bool MostrandoOcultando;
        /// <summary>
        /// True when the tiles no longer match AssetsInventario; starts true so the first Show
        /// builds the grid, and is set again by Dispose, AddAssetInventario and a filter-type
        /// change.
        /// </summary>
        private bool Dirty = true;
        /// <summary>
        /// Object-type filter from the last Show; NoDefinido means every asset is listed and
        /// changes how a picked sound is routed.
        /// </summary>
        private TipoGameObject TipoGameObjectActivo = TipoGameObject.NoDefinido;
        public GameObject PunteroColisionTierra;
        public Toggle MirarACamara;
        private Vector3 PuntoColision0 = Vector3.zero;
        //Eventos
        public delegate void AssetInventarioSeleccionado(AssetInventario item, Texture Icono);
        public event InventarioController.AssetInventarioSeleccionado AssetInventarioSeleccionadoEvent;
        public delegate void AssetInventarioSonidoSeleccinado(string IDAssetDB);
        public event InventarioController.AssetInventarioSonidoSeleccinado SonidoSeleccionado;
        /// <summary>
        /// Subscribers receive the new asset and may assign the controller through the ref
        /// parameter, which is how the Instanciado field gets its value.
        /// </summary>
        public delegate void AssetInstanciado(AssetMMLoad Asset, ref DrawPoligonPTW_Controller Instanciado);
        public event InventarioController.AssetInstanciado AssetInstanciadoEvent;
        /// <summary>
        /// Raised while any instantiation path runs; the selection coroutine polls it to know when
        /// helperPTW.AssetInstanciado can be read.
        /// </summary>
        bool InstanciandoAsset;
        /// <summary>
        /// Controller handed back through AssetInstanciadoEvent; puntoColision hides its Objeto
        /// during raycasts.
        /// </summary>
        private DrawPoligonPTW_Controller Instanciado;



        //Propiedades
        public List<AssetInventarioSA> AssetsInventarioSA
        {
            // Builds a fresh list on every read, so changes to the returned list do not reach the
            // catalogue.
            get
            {
                List<AssetInventarioSA> AssetsInventarioSA = new List<AssetInventarioSA>();
                int n = AssetsInventario.Count;
                for (int i = 0; i < n; i++) {
                    AssetsInventarioSA.Add(AssetsInventario[i].ToAssetInventarioSA());
                }
                return AssetsInventarioSA;
            }
        }

        //Start
        private void Start()
        {
            RectTransform = GetComponent<RectTransform>();
        }

        //Update
        private void Update()
        {
            // Escape closes the panel, filtered through InputPTW so only the active input module
            // reacts.
            if (InputPTW.GetKeyDown(KeyCode.Escape, name, false, true))
                Hide();
        }



        //Otras
        private void OnDisable()
        {
            // If the panel closes while an asset is being placed, placement is cancelled and the
            // panel reshown so the editor is not left in placement mode.
            if(helperPTW.CintaMain_MeshEditor.ColocandoAsset)
            {
                helperPTW.CintaMain_MeshEditor.ColocandoAsset = false;
                helperPTW.CintaMain_MeshEditor.RefreshLayers();
                PuntoColision0 = Vector3.zero;
                Panel.SetActive(true);
            }
            // Always hands back input focus claimed by Show.
            InputPTW.ReleaseModuloActivo(name);
        }

        /// <summary>
        /// Tiles stay in Items for reuse by DameItem; only the catalogue is emptied, and Dirty
        /// forces the next Refresh to rebuild.
        /// </summary>
        public void Dispose()
        {
            int n = Items.Count;
            for (int i = 0; i < n; i++)
            {
                Items[i].gameObject.SetActive(false);
                Items[i].Dispose();
            }
            AssetsInventario.Clear();
            Dirty = true;
        }

        public void InstanciarAsset_Click(AssetInventario Asset,Texture Icono)
        {
            // Nothing is placed until the editor reports a loaded version.
            if (!helperPTW.CintaMain_MeshEditor.ComprobarVersionCargada())
                return;
            
            // Sounds are reused instead of duplicated: an object already in the scene for this
            // AssetDB is used, otherwise one is instantiated and parented to the root.
            if (Asset.TipoGameObject == TipoGameObject.AudioSource)
            {
                DrawPoligonPTW_Controller InstanciadoTMP = helperPTW.CintaMain_MeshEditor.DameObjeto(Asset.AssetDB);
                if (InstanciadoTMP == null)
                {
                    InstanciadoTMP = InstanciarAsset_Sync(Asset, true);
                    if (InstanciadoTMP != null)
                        InstanciadoTMP.SetParentRoot();
                }
                
                // Falls back to the catalogue's own ID when instantiation returned null.
                string IDSonido = InstanciadoTMP != null ? InstanciadoTMP.Asset.AssetDB.IDAssetDB : Asset.AssetDB.IDAssetDB;
                // With a type filter active the panel acts as a picker and only reports the sound
                // ID; without one a new sound element is created, given the ID and selected.
                if (TipoGameObjectActivo != TipoGameObject.NoDefinido)
                    SonidoSeleccionado?.Invoke(IDSonido);
                else
                {
                    AudioSource_ControllerAsset HLineaSonido = helperPTW.CintaMain_MeshEditor.CrearSoundElement_ClickINT().Asset.DameController<AudioSource_ControllerAsset>();
                    HLineaSonido.PropiedadActiva.IDAssetDB = IDSonido;
                    HLineaSonido.AplicarTo(HLineaSonido.PropiedadActiva, true);
                    helperPTW.CintaMain_MeshEditor.SeleccionarPropiedad(TipoPropiedadObjeto.AudioSource);
                }
                Hide();
            }
            else if (AssetInventarioSeleccionadoEvent != null)
                StartCoroutine(InstanciarAsset_y_AssetInventarioSeleccionadoEvent(Asset, Icono));
            else
            {
                // Default path when nobody listens for selection: instantiate immediately with
                // events raised.
                DrawPoligonPTW_Controller AssetInstanciado = InstanciarAsset_Sync(Asset, true);
                if(AssetInstanciado!=null)
                    AssetInstanciado.SetParentRoot();
            }
            
            InputPTW.ReleaseModuloActivo(name);
        }
        IEnumerator InstanciarAsset_y_AssetInventarioSeleccionadoEvent(AssetInventario Asset, Texture Icono)
        {
            // The loading indicator covers the wait; an asset already instantiated is reused
            // without waiting.
            Cargando.SetActive(true);
            if (Asset.AssetInstanciado == null)
            {
                Timing.RunCoroutine(InstanciarAsset(Asset, false));
                // Polls each end of frame until InstanciarAsset clears the flag, then takes the
                // result from helperPTW.AssetInstanciado.
                while (InstanciandoAsset)
                    yield return wait;
                Asset.AssetInstanciado = helperPTW.AssetInstanciado;
            }
            // Selection is only reported when an icon was supplied.
            if (Icono != null)
                AssetInventarioSeleccionadoEvent(Asset, Icono);
            Cargando.SetActive(false);
        }

        public AssetInventario DameAssetInventarioFromIDBundle(string AssetDB_Bundle_IDBundle)
        {
            // First catalogue entry whose bundle IDBundle matches; null when none does.
            return AssetsInventario.Find(e => (e.AssetDB.Bundle.IDBundle == AssetDB_Bundle_IDBundle));
        }
        public GameObject InstanciarAsset(string AssetDB_Bundle_IDBundle)
        {
            AssetInventario AssetsInventario = DameAssetInventarioFromIDBundle(AssetDB_Bundle_IDBundle);

            // The instance is created once per catalogue entry and cached in AssetInstanciado;
            // later calls reuse it.
            if (AssetsInventario.AssetInstanciado == null)
            {
                StringBuilder AssetXMLTMP = new StringBuilder(AssetsInventario.XMLAssetDB);
                helperPTW.CintaMain.PreClonarRename(ref AssetXMLTMP, false);
                helperPTW.CintaMain.InstanciarAsset_Sync(AssetXMLTMP, helperPTW.Progreso3, true, null);
                AssetsInventario.AssetInstanciado = helperPTW.AssetInstanciado;
            }

            GameObject Objeto = AssetsInventario.AssetInstanciado.GameObjectParaSplineArray;
            // Includes inactive renderers so hidden parts are also remapped.
            Renderer[] _Renderers = Objeto.GetComponentsInChildren<Renderer>(true);
            int Max_i = _Renderers.Length;
            for (int i = 0; i < Max_i; i++)
            {
                Material[] mats = _Renderers[i].sharedMaterials;
                int Max_j = mats.Length;
                bool Renderer_ConRefMaterial = false;
                for (int j = 0; j < Max_j; j++)
                {
                    // The search is limited to the first two characters, so only names that begin
                    // with "_#" match; for "_#Madera" the referenced material "Madera" is fetched
                    // and swapped in.
                    if (mats[j] != null && mats[j].name.IndexOf("_#", 0, 2, StringComparison.InvariantCulture) != -1)
                    {
                        Renderer_ConRefMaterial = true;
                        mats[j] = MaterialesReferenciados.DameMaterialReferenciado(mats[j].name.Replace("_#", ""));
                    }

                }
                // Only renderers that had a replaced slot get their material array written back.
                if (Renderer_ConRefMaterial)
                    _Renderers[i].SetsharedMaterials(mats);
            }
            return Objeto;
        }
        /// <summary>
        /// Synchronous instantiation used by clicks; closes the panel when events are raised and
        /// returns whatever a subscriber put into Instanciado, which may be null or left from an
        /// earlier call.
        /// </summary>
        public DrawPoligonPTW_Controller InstanciarAsset_Sync(AssetInventario Asset, bool RaiseEvent)
        {
            InstanciandoAsset = true;
            StringBuilder AssetXMLTMP = new StringBuilder(Asset.XMLAssetDB);
            // The XML copy is renamed before cloning so the catalogue's stored XML is left
            // untouched.
            helperPTW.CintaMain.PreClonarRename(ref AssetXMLTMP, true);
            helperPTW.CintaMain.InstanciarAsset_Sync(AssetXMLTMP, Progreso, true, null);
            helperPTW.Refresh();
            Asset.AssetInstanciado = helperPTW.AssetInstanciado;
            if (RaiseEvent && AssetInstanciadoEvent != null)
            {
                AssetInstanciadoEvent(helperPTW.AssetInstanciado, ref Instanciado);
            }
            InstanciandoAsset = false;
            // Scene materials are applied to every renderer of the new object, inactive ones
            // included.
            helperPTW.escenaMM.AplicarMateriales(new List<Renderer>(Asset.AssetInstanciado._GameObject.GetComponentsInChildren<Renderer>(true)));
            if (RaiseEvent)
                Panel.SetActive(false);
            return Instanciado;
        }
        /// <summary>
        /// Same as InstanciarAsset_Sync but, with RaiseEvent, switches the editor into placement
        /// mode and tells the user how to place the asset; it applies no materials and returns
        /// nothing.
        /// </summary>
        public void InstanciarAsset_SYNC(AssetInventario Asset, bool RaiseEvent)
        {
            InstanciandoAsset = true;
            StringBuilder AssetXMLTMP = new StringBuilder(Asset.XMLAssetDB);
            helperPTW.CintaMain.PreClonarRename(ref AssetXMLTMP, true);
            helperPTW.CintaMain.InstanciarAsset_Sync(AssetXMLTMP, Progreso, true, null);
            helperPTW.Refresh();
            Asset.AssetInstanciado = helperPTW.AssetInstanciado;
            if (RaiseEvent && AssetInstanciadoEvent != null)
                AssetInstanciadoEvent(helperPTW.AssetInstanciado, ref Instanciado);
            InstanciandoAsset = false;
           
            if (RaiseEvent)
            {
                Panel.SetActive(false);
                helperPTW.CintaMain_MeshEditor.ColocandoAsset = true;
                helperPTW.CintaMain_MeshEditor.AddLog("press left mouse button for position the asset in the scene. Hold Ctrl key for duplicate element");
            }
        }

        /// <summary>
        /// Coroutine form for the MEC Timing scheduler: waits for the scene's instantiation
        /// coroutine and then for escenaMM.InstanciandoAsset to clear before reading the result.
        /// </summary>
        public IEnumerator<float> InstanciarAsset(AssetInventario Asset, bool RaiseEvent)
        {
            InstanciandoAsset = true;
            StringBuilder AssetXMLTMP = new StringBuilder(Asset.XMLAssetDB);
            helperPTW.CintaMain.PreClonarRename(ref AssetXMLTMP, true);
            yield return Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.CintaMain.InstanciarAsset(AssetXMLTMP, Progreso, Progreso, Progreso, true, null)));
            while(helperPTW.escenaMM.InstanciandoAsset)
                yield return 0;
            helperPTW.Refresh();
            Asset.AssetInstanciado = helperPTW.AssetInstanciado;
            if (RaiseEvent && AssetInstanciadoEvent != null)
                AssetInstanciadoEvent(helperPTW.AssetInstanciado, ref Instanciado);
            InstanciandoAsset = false;
            if (RaiseEvent)
            {
                Panel.SetActive(false);
                helperPTW.CintaMain_MeshEditor.ColocandoAsset = true;
                helperPTW.CintaMain_MeshEditor.AddLog("press left mouse button for position the asset in the scene. Hold Ctrl key for duplicate element");
            }
        }

        /// <summary>
        /// Positions an object relative to the view; when not grounded it sits in front of the
        /// camera at a distance equal to its own depth.
        /// </summary>
        public void ObjetoEnfrenteCamara(Transform CamaraTransform, Camera cam, GameObject itemObject, bool PegadoAlSuelo, LayerMask terrainMask, Quaternion Rotacion, bool Clonado)
        {
            if (!PegadoAlSuelo)
            {
                float size;
                size = GetGameObjectSize(itemObject).z;
                itemObject.transform.position = CamaraTransform.position + (CamaraTransform.forward * size);
                // Keeps only the y and w parts of the camera rotation, dropping pitch and roll
                // components.
                itemObject.transform.rotation = new Quaternion(0, CamaraTransform.rotation.y, 0, CamaraTransform.rotation.w);
            }
            else//Pegado al suelo
            {
                Vector3 directionS = puntoColision(cam, itemObject, terrainMask);
                itemObject.transform.position = directionS;
                // Cloned objects keep the given rotation even when facing the camera is enabled;
                // either way the result is flattened to yaw only.
                if (!MirarACamara.isOn | Clonado)
                {
                    itemObject.transform.rotation = Rotacion;
                    itemObject.transform.eulerAngles = new Vector3(0, itemObject.transform.eulerAngles.y, 0);
                }
                else
                {
                    itemObject.transform.LookAt(cam.transform);
                    itemObject.transform.eulerAngles = new Vector3(0, itemObject.transform.eulerAngles.y, 0);
                }
            }
        }

        /// <summary>
        /// Returns the terrain point under the mouse; the instantiated object is hidden during the
        /// cast so it cannot block the ray.
        /// </summary>
        public Vector3 puntoColision(Camera cam, GameObject itemObject, LayerMask terrainMask)
        {
            Vector3 mousePosition = Input.mousePosition;
            Instanciado.Objeto.SetActive(false);
            Ray ray = cam.ScreenPointToRay(mousePosition);
            RaycastHit hit;

            
            if (Physics.Raycast(ray, out hit, 10000, terrainMask))
            {
                Instanciado.Objeto.SetActive(true);
                return hit.point;
            }
            else
            {
                // On a miss the point lies along the ray at 1.5 times the object depth, e.g. depth
                // 2 gives 3 units, or 1.5 units with no object.
                float size = itemObject != null ? GetGameObjectSize(itemObject).z : 1f;
                Instanciado.Objeto.SetActive(true);
                return ray.GetPoint(size * 1.5f);
            }
        }

        /// <summary>
        /// Measures the renderer bounds with the object moved to the origin and unrotated, so the
        /// size is in its own orientation, then restores position and rotation.
        /// </summary>
        public Vector3 GetGameObjectSize(GameObject dummy)
        {
            Vector3 p = dummy.transform.position;
            Quaternion rot = dummy.transform.rotation;
            Renderer[] _Renderer = dummy.GetComponentsInChildren<Renderer>();
            if (_Renderer.Length >= 1)
            {
                dummy.transform.position = Vector3.zero;
                dummy.transform.rotation = Quaternion.identity;
                // The bounds start as a zero-size box at the origin, so the origin is always
                // inside the measured box.
                Bounds dummyBounds = new Bounds(Vector3.zero, Vector3.zero);
                foreach (Renderer rend in _Renderer)
                    dummyBounds.Encapsulate(rend.bounds);
                dummy.transform.rotation = rot;
                dummy.transform.position = p;
                return dummyBounds.size;
            }
            else
                return Vector3.zero;
        }

        // Metodos
        public void Buscar()
        {
            List<AssetInventario> AssetsTMP;

            // The candidate set follows the object-type filter chosen in Show.
            if (TipoGameObjectActivo != TipoGameObject.NoDefinido)
                AssetsTMP = AssetsInventario.FindAll(q => q.TipoGameObject == TipoGameObjectActivo);
            else
                AssetsTMP = AssetsInventario;

            int elementos = 0;
            for (int i = 0; i < AssetsTMP.Count; i++)
            {
                // Case-insensitive substring match on the tile caption; matched items still count
                // toward the height even when hidden by the bundle-type filter.
                if (Items[i].Caption.text.IndexOf(BuscarInput.text, StringComparison.InvariantCultureIgnoreCase) != -1) {
                    if (TiposElementosAsset == MMtype.NoDefinido || TiposElementosAsset == Items[i].Asset.AssetDB.Bundle.mm)
                    {
                        Items[i].Show();
                        // Visible tiles go under Content so the grid lays out only them; hidden
                        // ones are parked under Pool.
                        Items[i].transform.SetParent(Content);
                    } else
                    {
                        Items[i].Hide();
                        Items[i].transform.SetParent(Pool);
                    }
                    elementos++;
                }
                else
                {
                    Items[i].Hide();
                    Items[i].transform.SetParent(Pool);
                }
            }
            StartCoroutine(RefreshBuscar(elementos));
        }
        /// <summary>
        /// Spreads layout work over frames: size the content, then nudge its height by one pixel to
        /// force a relayout and refresh which tiles are visible, then force the rect update and
        /// reset the scrollbar.
        /// </summary>
        internal IEnumerator RefreshBuscar(int elementos)
        {
            AnchoContent(elementos);
            yield return 0;
            ScrollView.content.sizeDelta = new Vector2(ScrollView.content.sizeDelta.x, ScrollView.content.sizeDelta.y + 1);
            ScrollView.GetComponent<ScrollViewSmoothWhelMousePTWController>().UpdateVisibilidadElementos();
            yield return 0;
            ScrollView.content.ForceUpdateRectTransforms();
            ScrollBar.value = 1f;
            yield return 0;
        }
        public void TipoElementos_Click(int Index)
        {
            // Option index 1 maps to MMtype value 0, so index 0 gives value -1.
            TiposElementosAsset = (MMtype)(Index - 1);
            Buscar();
        }
        public void Buscar_Clear()
        {
            BuscarInput.text = "";
            // Shows as many tiles as the type-filtered catalogue has, ignoring the bundle-type
            // filter.
            int elementos = TipoGameObjectActivo != TipoGameObject.NoDefinido ? AssetsInventario.FindAll(q => q.TipoGameObject == TipoGameObjectActivo).Count : AssetsInventario.Count;
            for (int i = 0; i < elementos; i++)
            {
                Items[i].Show();
                Items[i].transform.SetParent(Content);
            }
            AnchoContent(elementos);
            ScrollBar.value = 1f;
        }

        public void Hide()
        {
            if (Oculto || MostrandoOcultando) return;
            MostrandoOcultando = true;
            // Deactivates the panel and then runs the OnDisable cleanup directly.
            FinHide();
            OnDisable();
        }

        public void Show(TipoGameObject tipo)
        {
            if (!Oculto || MostrandoOcultando) return;
            MostrandoOcultando = true;
            gameObject.SetActive(true);
            Panel.SetActive(true);
            // The loading indicator only appears when the grid will be rebuilt.
            Cargando.gameObject.SetActive(Dirty);
            // Claims input focus so Escape reaches this panel; released in OnDisable.
            InputPTW.SetModuloActivo(name);
            FinShow(tipo);
        }
        void FinShow(TipoGameObject tipo)
        {
            MostrandoOcultando = false;
            Oculto = false;
            StartCoroutine(Refresh(AssetsInventario, tipo));
        }

        public void ShowHide()
        {
            if (!Oculto) Hide();
            else Show(TipoGameObject.NoDefinido);
        }



        // Privadss
        private void FinHide()
        {
            gameObject.SetActive(false);
            MostrandoOcultando = false;
            Oculto = true;
        }

        private void UpdateHide(float Porcentaje)
        {
            // Offsets the panel vertically by a fraction of its height, e.g. 0.25 with a height of
            // 400 moves it to y = 100.
            RectTransform.anchoredPosition = new Vector2(RectTransform.anchoredPosition.x, RectTransform.rect.height * Porcentaje);
        }

        /// <summary>
        /// Returns the tile for a grid slot, reusing an existing one or cloning the template Item
        /// beside it and wiring it to this controller and scroll view.
        /// </summary>
        public ItemInventario_Controller DameItem(int index, AssetInventario asset)
        {
            if (index < Items.Count)
            {
                Items[index].Show();
                Items[index].Asset = asset;
                return Items[index];
            }
            else
            {
                ItemInventario_Controller NuevoItem = GameObject.Instantiate(Item.gameObject, Item.transform.parent).GetComponent<ItemInventario_Controller>();
                NuevoItem.Show();
                NuevoItem.Asset = asset;
                NuevoItem.InventarioController = this;
                NuevoItem.ScrollView = ScrollView;
                Items.Add(NuevoItem);
                return NuevoItem;
            }
        }

        /// <summary>
        /// Shared wait object reused by the selection coroutine instead of allocating one per
        /// frame.
        /// </summary>
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        internal IEnumerator Refresh(List<AssetInventario> AssetsTMP, TipoGameObject tipo)
        {
            // A new filter type invalidates the current grid even if the catalogue is unchanged.
            if(TipoGameObjectActivo!=tipo)
            {
                TipoGameObjectActivo = tipo;
                Dirty = true;
            }
            if (Dirty)
            {
                // Tiles are hidden first and a frame passes before rebuilding, so stale tiles are
                // not shown mixed with new ones.
                for (int i = 0; i < Items.Count; i++)
                    Items[i].gameObject.SetActive(false);
                yield return new WaitForEndOfFrame();

                // Re-adding each entry from its XML is idempotent, since AddAssetInventario
                // returns the existing entry for a known IDBundle.
                for (int j = 0; j < AssetsTMP.Count; j++)
                    AddAssetInventario(new StringBuilder(AssetsTMP[j].XMLAssetDB));

                List<AssetInventario> AssetsInventario;
                if(TipoGameObjectActivo!=TipoGameObject.NoDefinido)
                    AssetsInventario = this.AssetsInventario.FindAll(q=>q.TipoGameObject== TipoGameObjectActivo);
                else
                    AssetsInventario = this.AssetsInventario;
                AnchoContent(AssetsInventario.Count);
                yield return new WaitForEndOfFrame();

                for (int i = 0; i < AssetsInventario.Count; i++)
                {
                    DameItem(i, AssetsInventario[i]).CargarTextura(AssetsInventario[i]);
                    // Yields after tiles 0, 10, 20 and so on, loading textures in batches so a
                    // large catalogue does not stall one frame.
                    if (i % 10 == 0)
                        yield return new WaitForEndOfFrame();
                }
                AnchoContent(AssetsInventario.Count);
                Dirty = false;
                Cargando.gameObject.SetActive(false);
            }
            else
                yield return null;

            // Filtering runs after every refresh, rebuilt or not, to apply the current search
            // text.
            Buscar();
        }

        /// <summary>
        /// Sizes the content for a four-column grid with one extra row: 9 items give 9/4 + 1 = 3
        /// rows, 8 items also 3, none gives 1.
        /// </summary>
        public void AnchoContent(int elementos)
        {
            int colum = 4;
            elementos = (elementos / colum) + 1;
            ScrollView.content.gameObject.Alto(elementos * (Item.gameObject.Alto() + ScrollView.content.GetComponent<GridLayoutGroup>().spacing.y));
            ScrollView.GetComponent<ScrollViewSmoothWhelMousePTWController>().UpdateVisibilidadElementos();            
        }

        public AssetInventario DameAssetInventario(string IDAssetDB)
        {
            return AssetsInventario.Find(e => e.AssetDB.IDAssetDB == IDAssetDB);
        }

        public string dameXMLAssetDB(string IDAssetDB,ref TipodeBundle TipodeBundle)
        {
            // IDs containing a hyphen are handled as system bundles: the ID is converted with
            // helperPTW.ToINT, cast to TipodeBundle, and its built-in XML returned.
            if (IDAssetDB.IndexOf("-") != -1)
            {
                int I = helperPTW.ToINT(IDAssetDB);
                TipodeBundle = (TipodeBundle)I;
                return XMLAssetDB_Sistema(TipodeBundle);
            }
            else
            {
                AssetInventario Asset = AssetsInventario.Find(e => (e.AssetDB.IDAssetDB == IDAssetDB));
                // An unknown ID is logged and yields an empty string rather than null.
                if (Asset == null) DebugPTW.Log("IDAssetDB 0");
                if (Asset == null)
                    return "";
                return Asset.XMLAssetDB;
            }
        }

        /// <summary>
        /// Returns the built-in XML for system bundle types; the Cota and Carpeta templates pass
        /// through UpdateXMLAssetDB_Version first, and store bundles or unknown types give an empty
        /// string.
        /// </summary>
        public string XMLAssetDB_Sistema(TipodeBundle TipodeBundle)
        {
            switch (TipodeBundle)
            {
                case TipodeBundle.Cota:
                    StringBuilder AssetCotaXMLAssetDB = new StringBuilder(helperPTW.CintaMain.AssetCotaXMLAssetDB.text);
                    helperPTW.CintaMain.UpdateXMLAssetDB_Version(ref AssetCotaXMLAssetDB);
                    return AssetCotaXMLAssetDB.ToString();
                case TipodeBundle.Carpeta:
                    StringBuilder AssetCarpetaXMLAssetDB = new StringBuilder(helperPTW.CintaMain.AssetCarpetaXMLAssetDB.text);
                    helperPTW.CintaMain.UpdateXMLAssetDB_Version(ref AssetCarpetaXMLAssetDB);
                    return AssetCarpetaXMLAssetDB.ToString();
                case TipodeBundle.DiapositivaRoot:
                    return helperPTW.CintaMain.AssetDiapositivaXMLAssetDB.text;
                case TipodeBundle.AssetStoreBundle:
                    DebugPTW.LogError("Se está pasando un IDBunde que no es de sistema!!!");
                    return "";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Adds a catalogue entry parsed from XML unless one with the same IDBundle already exists,
        /// in which case that entry is returned unchanged.
        /// </summary>
        internal AssetInventario AddAssetInventario(StringBuilder XMLAssetDB)
        {
            if (XMLAssetDB == null) return null;
            PTW_XML HNodo = new PTW_XML(XMLAssetDB);
            string idbundle = HNodo.Nodo("IDBundle", "", "0");
            AssetInventario Find = AssetsInventario.Find(e => e.AssetDB.Bundle.IDBundle == idbundle);
            if (Find == null)
            {
                AssetInventario AssetInventario = new AssetInventario();
                AssetInventario.FromXML(XMLAssetDB);
                // An entry whose bundle cannot be resolved is returned but not stored; Dirty is
                // set in both cases.
                AssetInventario.AssetDB.Bundle = helperPTW.escenaMM.DameBundlebyID(idbundle);
                if (AssetInventario.AssetDB.Bundle != null)
                    AssetsInventario.Add(AssetInventario);
                Dirty = true;
                return AssetInventario;
            }
            else
            {
                return Find;
            }
        }

        public StringBuilder ToXML()
        {
            PTW_XML PTW_XML = new PTW_XML();
            int n = AssetsInventario.Count;
            for (int i = 0; i < n; i++)
            {
                // Only assets that appear in the root slide's linear asset list are saved, each
                // wrapped in its own AsInvent node under AsInvents.
                if(ExisteAssetEnEscena(AssetsInventario[i].AssetDB.IDAssetDB))
                PTW_XML.CrearNodo(AssetsInventario[i].ToXML(), true);
            }
            return PTW_XML.CrearNodoFinal("AsInvents");
        }
        /// <summary>
        /// Reads AsInvent nodes one after another until the reader reports EOF, passing each to
        /// AddAssetInventario so duplicates collapse.
        /// </summary>
        public void FromXML(string AsInvents)
        {
            PTW_XML PTW_XML = new PTW_XML(AsInvents);
            StringBuilder AsInvent = PTW_XML.NodotoStringBuilder("AsInvent", "", "0");
            while (!PTW_XML.EOF)
            {
                AddAssetInventario(AsInvent);
                AsInvent = PTW_XML.NodotoStringBuilder("AsInvent", "", "0");
            }
        }
        /// <summary>
        /// True when the root slide's linear asset list contains an asset with this IDAssetDB.
        /// </summary>
        public bool ExisteAssetEnEscena(string IDAssetDB)
        {
            AssetMMLoad AssetMMLoadDiapositiva = helperPTW.escenaMM.DiapositivaROOT.AssetsDiapositiva_Listalineal.Find(e => e.IDAssetDB == IDAssetDB);
            if (AssetMMLoadDiapositiva != null)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Catalogue entry: the parsed AssetDB, the display name, the full source XML and, at runtime
    /// only, the cached instantiated asset.
    /// </summary>
    [Serializable]
    public class AssetInventario
    {
        public string NombreAssetPublico;
        [SerializeField]
        AssetDB _AssetDB = new AssetDB();
        public AssetDB AssetDB
        {
            get
            {
                return _AssetDB;
            }
            set
            {
                _AssetDB = value;
            }
        }
        /// <summary>
        /// Full XML the entry was read from; reused for instantiation, type lookup and saving.
        /// </summary>
        public string XMLAssetDB = "";
        [NonSerialized]
        private AssetMMLoad _AssetInstanciado;
        public AssetMMLoad AssetInstanciado
        {
            get
            {
                return _AssetInstanciado;
            }
            // Mesh deformers are initialised on assignment when the instance has none yet.
            set
            {
                _AssetInstanciado = value;
                if (_AssetInstanciado != null && _AssetInstanciado.MeshDeformers == null)
                {
                    _AssetInstanciado.InitMeshDeformers();
                }
            }
        }
        internal TipodeMayaMeshMaker Tipo = TipodeMayaMeshMaker.Material;
        internal Texture2D Textura;

        public object AssetID { get; internal set; }
        public string IDAssetDB { get { return AssetDB.IDAssetDB; } }


        TipoGameObject tipoGameObject = TipoGameObject.NoDefinido;
        public TipoGameObject TipoGameObject
        {
            get
            {
                // Parsed lazily from the TGO node and cached; a value that parses back to
                // NoDefinido is parsed again on each read.
                if (tipoGameObject == TipoGameObject.NoDefinido)
                {
                    PTW_XML HProyecto = new PTW_XML(XMLAssetDB);
                    tipoGameObject = (TipoGameObject)StringExtensions.ToINT(HProyecto.Nodo("TGO", "", "-4"));
                }
                return tipoGameObject;
            }
        }

        internal void ColocarenlaEscena(bool clonando, PathGameObject pathObjetoClonado)
        {
        }

        internal void CrearPath()
        {
        }

        public void FromXML(StringBuilder AssetXML)
        {
            PTW_XML HNodo = new PTW_XML(AssetXML);
            // The read position is reset before each lookup so both nodes are found regardless of
            // their order in the XML.
            HNodo.InitReadPosition();
            AssetDB.FromXML(HNodo.NodotoStringBuilder("AssetDB", "", "0"));
            HNodo.InitReadPosition();
            // The public name is stored base64 in the NAP node and decoded with
            // helperPTW.Decode64toString.
            NombreAssetPublico = helperPTW.Decode64toString(HNodo.Nodo("NAP", "", "0"));
            XMLAssetDB = AssetXML.ToString();
        }
        public StringBuilder ToXML()
        {
            PTW_XML Xml = new PTW_XML();
            // Saves the original XML unchanged inside an AsInvent node, which FromXML on the
            // controller reads back.
            Xml.CrearNodo("", XMLAssetDB, true);
            return Xml.CrearNodoFinal("AsInvent");
        }

        public void FromXML(StringBuilder xml, Transform Padre)
        {
        }

        internal GameObject DameObjeto(string Nombre)
        {
            return (GameObject)AssetDB.Bundle.LoadAsset(Nombre).Object;
        }

        /// <summary>
        /// Flattens the entry into an AssetInventarioSA, copying bundle ID, bundle path, asset ID,
        /// texture and XML.
        /// </summary>
        internal AssetInventarioSA ToAssetInventarioSA()
        {
            return new AssetInventarioSA()
            {
                AssetName = NombreAssetPublico,
                AssetDB_Bundle_IDBundle = AssetDB.Bundle.IDBundle,
                AssetDB_Bundle_PathDB = AssetDB.Bundle.PathDB,
                AssetDB_IDAssetDB = AssetDB.IDAssetDB,
                Textura=Textura,
                XMLAssetDB=XMLAssetDB,
                
            };
        }
    }
}
