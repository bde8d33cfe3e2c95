/*
 * Spawn places and recycles a group of patrolling clones around this object. IDAssets is resolved
 * through the DameAsset event into instantiated prototypes in ToDuplicate, and each prototype gets
 * a patrol component, a behaviour entry and an object pool. CalcularPosicionesSpawn turns the
 * shape settings into a grid of spawn slots. The Duplicate coroutine then takes objects from the
 * pools, places them on those slots and adds them to the ManadaPTW herd in timed batches,
 * refilling it as members die. Init must run before Duplicate, because Duplicate needs the
 * prototypes, the pools and ElementosTotales that Init produces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FIMSpace.Basics;
using System.Text;
using SolvotoCore;

namespace FIMSpace.Basics
{
    public class Spawn : MonoBehaviour
    {
        public string Nombre = "Spawn";

        /// <summary>
        /// One entry per prototype. CrearToDuplicateList appends it together with ToDuplicate and
        /// Patrolling, and EliminarAsset removes all three at the same index.
        /// </summary>
        public List<ComportamientoEnemyData> ComportamientoEnemyData= new List<ComportamientoEnemyData>();

        public List<Vector3> PathPatrol = new List<Vector3>();

        /// <summary>
        /// Spawn slots produced by CalcularPosicionesSpawn. Its Count becomes ElementosTotales,
        /// which caps the herd size in Duplicate.
        /// </summary>
        public PositionsGrid SpawnItems = new PositionsGrid();
    
        [SerializeField]
        private List<long> _IDAssets = new List<long>();
        private Vector2 _TiempoEspera = Vector2.zero;
        [Tooltip("Put here object which you want duplicate")]
        public List<GameObject> ToDuplicate = new List<GameObject>();

        [Tooltip("How many copies in which axis")]
        public Vector3 DuplicatesCount = new Vector3(3,1,3);
        [Tooltip("How far from each other should be created copies")]
        public Vector3 Offsets = new Vector3(3, 0, 3);
        public Vector3 Randomize = new Vector3(0,0,0);

        /// <summary>
        /// Tilt range in degrees. x bounds a random rotation about the X axis and y bounds a
        /// rotation about the Z axis. For example, (10, 5) gives up to ±10° and ±5°.
        /// </summary>
        public Vector2 RandomRotate = new Vector2(0, 0);
        public Vector2 RandomScale = new Vector2(0, 0);

        [SerializeField]
        private SpawnData _spawnData;

        /// <summary>
        /// The setter also binds the data back to this component through SetMono, so assigning data
        /// through this property links both sides.
        /// </summary>
        public SpawnData MonodData
        {
            get { return _spawnData; }
            set
            {
                _spawnData = value;
                _spawnData.SetMono(this);
            }
        }

        public MapShape mapShape;
        public float GizmosSize = 1f;
        /// <summary>
        /// Used as the start index for neighbour ordering. It is also the random seed when
        /// RandomInitialPosition is set.
        /// </summary>
        public int VecinosIndex;
        public bool RandomInitialPosition;
        public List<PositionGrid> Vecinos;
        [HideInInspector]
        public Transform Transform;

        public FEDuplicateDirection DuplicationType = FEDuplicateDirection.GoFromCenter;

        /// <summary>
        /// These start at negative infinity so they differ from any real pose until
        /// CalcularPosicionesSpawn records the actual one. UpdatePTW compares against them to
        /// detect movement.
        /// </summary>
        private Vector3 originPosition = Vector3.negativeInfinity;
        private Vector3 originalEulerRotation = Vector3.negativeInfinity;

        /// <summary>
        /// Incremented for each clone that Duplicate creates and passed to the clone's patrol Init.
        /// Dispose does not reset it.
        /// </summary>
        int ElementoCreadoCount = 0;

        public ManadaPTW Manada;

        /// <summary>
        /// One pool per prototype, indexed like ToDuplicate. AfterEliminarElemento returns objects
        /// to the pool that matches the item's asset index.
        /// </summary>
        public List<List2_GameObjects_PollingPTW> ItemsReciclados;

        public delegate void ManadaItemDelegate(ManadaItem item, Spawn Spawn);

        public event ManadaItemDelegate Ataque;
        public event ManadaItemDelegate Asesinado;
        public event ManadaItemDelegate Golpeado;
        public event ManadaItemDelegate MuerteNatural;

        public enum FEDuplicateDirection
        {
            GoIterative,
            GoFromCenter
        }
        public enum FEDuplicateOrigin
        {
            FromToDuplicate,
            FromComponent
        }
        /// <summary>
        /// Seeds UnityEngine.Random in Duplicate and CalcularPosicionesSpawn, so the slot tilts and
        /// the sequence of asset picks repeat for the same seed.
        /// </summary>
        public int Seed;
        public bool DrawGizmos = true;

        [Tooltip("If you want raycast from up and put objects for example on terrain")]
        public bool PlaceOnGround = false;
        [Tooltip("Duplicates will be created when entered playmode")]
        public bool DuplicateAtStart = false;

        private bool Inicializado;

        [Tooltip("Si no exite transformada que seguir, sigue el PathPoints y si no existe PathPoints un randomize de OffsetCheckPoint")]
        [PTWXML_HideField]
        public Transform _FollowTransform = null;
        public LocalNavMeshBuilderPTW FollowTransfornNavMesh;
        private long _iDFollowAsset = -1;
        public bool SiguiendoTransform = false;

        private bool _Activo = false;

		bool DuplicateActivo = false;

		int ElementosTotales;
		int X0, Y0, Z0;


        public int SpawnIndex;
        public Vector2 tiempoentrespawn = Vector2.zero;

        /// <summary>
        /// Percentage range (0–100) of ElementosTotales that Duplicate creates per batch before it
        /// waits. The default of (100, 100) makes the whole herd one batch.
        /// </summary>
        public Vector2 PorcentajeElementosporSpawn = Vector2.one * 100;

        public int Asesinados = 0;
        public int PuntosTotales = 0;

        public float ScaleLabels = 2f;

        public List<Ground_PatrollingBase> Patrolling = new List<Ground_PatrollingBase>();

        public bool Editando = false;

        /// <summary>
        /// While true, CrearToDuplicateList rebuilds the prototypes from IDAssets. It clears the
        /// flag, so later Init calls reuse the existing prototypes.
        /// </summary>
        public bool AssetsDirty = true;


        public delegate UnityEngine.GameObject DameAssetDelegado(long IDAsset, Spawn Spawn);
        public event DameAssetDelegado DameAsset;

        public delegate string DameAssetNameDelegado(long IDAsset, Spawn Spawn);
        public event DameAssetNameDelegado DameAssetName;

        /// <summary>
        /// Uses the DameAssetName handler when one is subscribed. Otherwise it falls back to the
        /// name of the prototype at that position.
        /// </summary>
        public string AssetName(int index)
        {
            if (DameAssetName != null)
                return DameAssetName?.Invoke(IDAssets[index], this);


            return ToDuplicate[index]. name;
        }

        #region Garbage
        /// <summary>
        /// Writes the SpawnData node, then the patrol and behaviour lists, all wrapped in a
        /// SpawnerPTW node. FromXML reads these node names back.
        /// </summary>
        public string ToXML()
        {
            var XML = new PTW_XML();            
            XML.CrearNodo("SpawnData",MonodData.ToXML());

            XML.XML.Append(Patrollings_ToXML());
            XML.XML.Append(ComportaminetosEnemigos_ToXML());

            return XML.CrearNodoFinal("SpawnerPTW", XML.XML).ToString();
        }

        /// <summary>
        /// Removes position index from every parallel list. The prototype is read for unregistering
        /// before it is removed, and the pool is disposed only when one exists at that index.
        /// </summary>
        public void EliminarAsset(int index)
        {
            IDAssets.RemoveAt(index);
            ManadaPatrol.RemoveSpawnAsset(ToDuplicate[index]);
            if (ItemsReciclados != null && index < ItemsReciclados.Count)
            {
                ItemsReciclados[index].Dispose();
                ItemsReciclados.RemoveAt(index);
            }
            ToDuplicate.RemoveAt(index);
            Patrolling.RemoveAt(index);
            ComportamientoEnemyData.RemoveAt(index);
        }
        public List<long> IDAssets { get { return _IDAssets; } set { _IDAssets = value; } }

        /// <summary>
        /// Activates only the prototype at index and deactivates all the others. An index outside
        /// the list deactivates every prototype.
        /// </summary>
        public void SetAtiveToDuplicate(int index)
        {
            int i = ToDuplicate.Count;
            for (int j = 0; j < i; j++)
            {
                ToDuplicate[j].SetActive(j == index);
            }
        }


        public StringBuilder Patrollings_ToXML()
        {
            var Patrollings_XML_StringBuilder = new PTW_XML();

            for (int i = Patrolling.Count, j = 0; j < i; j++)
            {
                var b = Patrolling[j];
                Patrollings_XML_StringBuilder.XML.Append(b.ToXML());
            }

            return Patrollings_XML_StringBuilder.CrearNodoFinal("Patrollings", Patrollings_XML_StringBuilder.XML);
        }

        /// <summary>
        /// The Patrolling list must already be filled, which Init does, because entries are loaded
        /// into it and none are created.
        /// </summary>
        public void Patrollings_FromXML(string xml)
        {
            PTW_XML XML = new PTW_XML(xml);

            int Index = 0;
   
            string NodoActual = XML.Nodo("Patrolling");
            while (!XML.EOF && Index < Patrolling.Count)
            {
                // The saved entries are read into the existing list by position. Entries beyond
                // the length of the list are ignored.
                Patrolling[Index].FromXML(NodoActual);
                Index++;
                NodoActual = XML.Nodo("Patrolling");
            }
        }

        /// <summary>
        /// Same positional loading as Patrollings_FromXML: saved entries beyond the current list
        /// length are ignored.
        /// </summary>
        public void ComportaminetosEnemigos_FromXML(string xml)
        {
            PTW_XML XML = new PTW_XML(xml);

            int Index = 0;

            string NodoActual = XML.Nodo("ComportamientoEnemyData");
            while (!XML.EOF && Index < ComportamientoEnemyData.Count)
            {
                ComportamientoEnemyData[Index].FromXML(NodoActual);
                Index++;
                NodoActual = XML.Nodo("ComportamientoEnemyData");
            }
        }

        public StringBuilder ComportaminetosEnemigos_ToXML()
        {
            var ComportaminetosEnemigos_XML_StringBuilder = new PTW_XML();

            for (int i = ComportamientoEnemyData.Count, j = 0; j < i; j++)
            {
                var b = ComportamientoEnemyData[j];
                ComportaminetosEnemigos_XML_StringBuilder.XML.Append(b.ToXML());
            }

            return ComportaminetosEnemigos_XML_StringBuilder.CrearNodoFinal("ComportamientosEnemigos", ComportaminetosEnemigos_XML_StringBuilder.XML);
        }

        /// <summary>
        /// Marks the assets dirty so Init rebuilds the prototypes before the patrol and behaviour
        /// lists are read. Those lists exist only after Init has run, so the order of steps
        /// matters.
        /// </summary>
        public void FromXML(string xml)
        {
            AssetsDirty = true;
            PTW_XML XML = new PTW_XML(xml);
            ManadaPatrol.Controller.AddSpawn(this);
            if (MonodData == null) MonodData = new SpawnData();
            string SpawnDatastrg = XML.Nodo("SpawnData");
            MonodData.FromXML(SpawnDatastrg);

			Init(MonodData);

            Patrollings_FromXML(XML.Nodo("Patrollings"));
            ComportaminetosEnemigos_FromXML(XML.Nodo("ComportamientosEnemigos"));


            // After loading, the data is pushed back onto this component and the slots are
            // recomputed with the loaded settings.
            MonodData.ToMono();
            CalcularPosicionesSpawn();

        }
        #endregion

        public bool ManadaVacia
        {
            get
            {
                if (Manada == null)
                    return true;

                if (Manada.Items.Count == 0)
                    return true;

                return false;
            }
        }

        public int TotalElements{ get { return ElementosTotales; } }

        /// <summary>
        /// Setting this value also forwards it to the herd when one exists.
        /// </summary>
        public Vector2 TiempoEspera { get { return _TiempoEspera; } set
            {
                UpdateTiempoEspera(value);
            }
        }

        internal void UpdateSpeed(Vector2 speed, Vector2 speedTraslation, Vector2 SpeedGeneral)
        {
            if (Manada != null)
            {
                Manada.UpdateSpeed(speed, speedTraslation, SpeedGeneral);
            }
        }

        internal void UpdateOffsetCheckPoint(Vector2 offset)
        {
            if (Manada != null)
            {
                Manada.UpdateOffsetCheckPoint(offset);
            }
        }

        /// <summary>
        /// Recomputes the slots whenever the object has moved or rotated by more than 0.0001 since
        /// the last layout. It then passes the slot percentage on to the herd.
        /// </summary>
        internal void UpdatePTW(float PorcentajeSlot)
        {
            if (!Vector3Extensions.EsExatamenteIgual(originPosition, transform.position, false, 0.0001f) || !Vector3Extensions.EsExatamenteIgual(originalEulerRotation, transform.eulerAngles, true, 0.0001f))
            {
                CalcularPosicionesSpawn();
            }

            if (Manada != null)
            {
                Manada.UpdatePTW(PorcentajeSlot);
            }
        }

        public void Reinit()
        {
            Manada.Reinit();
        }

        public void UpdateTiempoEspera(Vector2 TiempoEspera)
        {
            _TiempoEspera = TiempoEspera;

            if (Manada != null)
            {
                Manada.UpdateTiempoEspera(TiempoEspera);
            }
        }

        public bool TengoElementos
        {
            get
            {
                // Without a herd there are no elements.
                return Manada != null && Manada.Items.Count > 0 && ToDuplicate?.Count != 0;
            }
        }

        private Vector2 _OffsetCheckPoint = Vector2.zero;

        public Vector2 OffsetCheckPoint { get { return _OffsetCheckPoint; } set
            {
                _OffsetCheckPoint = value;

                if (Manada != null)
                {
                    UpdateOffsetCheckPoint(value);
                }
            } }


        /// <summary>
        /// A value of -1 clears following. Any other ID is resolved through DameAsset. A null
        /// result logs an error and clears following. An exception from the handler is swallowed,
        /// which leaves FollowTransform as it was.
        /// </summary>
        public long IDFollowAsset { get { return _iDFollowAsset; } set { _iDFollowAsset = value;
                if (_iDFollowAsset == -1) FollowTransform = null;
                else
                {

                    try
                    {
                        var tok = DameAsset?.Invoke(_iDFollowAsset, this);

                        if (tok != null)
                        {
                            FollowTransform = tok.transform;
                        }
                        else
                        {
                            DebugPTW.LogError("IDFollowAsset Asset no Encotrado!!!");
                            FollowTransform = null;
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            } }
        [PTWXML_HideField]
        public Transform FollowTransform { get { return _FollowTransform; } set
            {
                _FollowTransform = value;
                if (_FollowTransform != null)
                {
                    UpdateFollowTransfornNavMesh();
                }
                SiguiendoTransform = _FollowTransform != null;
            } }

        public bool Activo { get { return _Activo; } set { _Activo = value; } }

        /// <summary>
        /// Each read draws a new random index in 0..Count-1, because the int overload of
        /// Random.Range excludes the upper bound. Two reads usually differ.
        /// </summary>
        private int indexTopduplicate
        {
            get
            {
                return UnityEngine.Random.Range(0, ToDuplicate.Count);
            }
        }

        public string FollowAssetName
        {
            get
            {
                if (IDFollowAsset != -1)
                    return DameAssetName?.Invoke(IDFollowAsset, this);
                else
                    return "None";
            }
        }

        public delegate void AnimatorEventoAnimacionDisparado(AnimationClassPTW AnimationClass, AnimacionesPTWController Animacionescontroller, long IDElemento, long IDSpawn, Spawn Spawn, AnimationEvent evento);
        public event AnimatorEventoAnimacionDisparado EventoAnimacion;

        /// <summary>
        /// Adding one ID re-runs Init with a dirty flag, so every prototype is destroyed from the
        /// lists and instantiated again, not just the new one.
        /// </summary>
        public void AddAssetID(long AssetID)
        {
            IDAssets.Add(AssetID);
            AssetsDirty = true;
            Init(MonodData);
        }

        /// <summary>
        /// Disposes and empties the pools, unregisters each prototype from ManadaPatrol, and clears
        /// the three prototype lists. IDAssets is kept. It also guarantees that ItemsReciclados is
        /// non-null, which Init relies on when it adds pools.
        /// </summary>
        public void ToDuplicateClear()
        {
            if (ItemsReciclados != null)
            {
                var li = ItemsReciclados.Count;
				for (int i = 0; i < li; i++)
				{
                    ItemsReciclados[i].Dispose();
				}
				ItemsReciclados.Clear();
			}
            else
            {
                ItemsReciclados = new List<List2_GameObjects_PollingPTW>();
            }


            int j = ToDuplicate.Count;
            for (int i = 0; i < j; i++)
            {
                ManadaPatrol.RemoveSpawnAsset(ToDuplicate[i]);
            }

            ToDuplicate.Clear();
            Patrolling.Clear();
            ComportamientoEnemyData.Clear();
        }

        /// <summary>
        /// Each resolved asset is copied with Instantiate, so the prototypes are scene instances
        /// and the source assets are not used directly. IndexToDuplicate holds the position in
        /// IDAssets. Without a DameAsset subscriber, an error is logged for every ID and nothing is
        /// created.
        /// </summary>
        public void CrearToDuplicateList()
        {
            if (AssetsDirty)
            {
                AssetsDirty = false;
                ToDuplicateClear();
                int c = IDAssets.Count;
                for (int i = 0; i < c; i++)
                {
                    if (DameAsset != null)
                    {
                        var tocrear = DameAsset?.Invoke(IDAssets[i], this);
                        if (tocrear != null)
                            tocrear = Instantiate(tocrear);
                        ManadaPatrol.AddSpawnAsset(tocrear);

                        if (tocrear != null)
                        {
                            var gr = tocrear.AddComponentSiNoExiste<Ground_PatrollingBase>();
                            gr.IndexToDuplicate = i;
                            ToDuplicate.Add(tocrear);
                            Patrolling.Add(gr);
                            ComportamientoEnemyData.Add(new ComportamientoEnemyData());
                        }
                        else
                        {
                            DebugPTW.LogError("Asset no encontrado en el Spawn: " + MonodData.Nombre + " assetID " + IDAssets[i].ToString());
                        }
                    }
                    else
                    {
                        DebugPTW.LogError("No se ha definido el DameAsset en el Spawn: " + MonodData.Nombre);
                    }

                }
            }
        }

        /// <summary>
        /// Registers with the controller and adopts Data when it is given, keeping the current data
        /// otherwise. It then builds prototypes and pools, and computes the slots.
        /// </summary>
        public void Init(SpawnData Data)
        {
            ManadaPatrol.Controller.AddSpawn(this);
            if (Data != null)
                MonodData = Data;

            if (MonodData == null)
            {
                DebugPTW.LogError("Monodata Vacio!!!");
                return;
            }

            MonodData.SetMono(this);

            CrearToDuplicateList();

			var c = ToDuplicate.Count;
            for (int i=0; i < c; i++)
            {
                // One pool per prototype, created in the same order as ToDuplicate. The Duplicate
                // coroutine picks a pool by a random index into this list.
                ItemsReciclados.Add(new List2_GameObjects_PollingPTW(ToDuplicate[i]));
            }


            QuitarAssetsconAnimatorsDiferentes();  

            SiguiendoTransform = _FollowTransform != null;

            // Cached before CalcularPosicionesSpawn, because the grid generators receive this
            // Transform.
            Transform = transform;

            CalcularPosicionesSpawn();

            UpdateFollowTransfornNavMesh();
        }

        void QuitarAssetsconAnimatorsDiferentes()
        {


        }



        public void UpdateFollowTransfornNavMesh()
        {
            if (_FollowTransform)
            {

                FollowTransfornNavMesh= _FollowTransform.gameObject.AddComponentSiNoExiste<LocalNavMeshBuilderPTW>();
            }
        }

        internal void EventoAnimacionDisparado(AnimationClassPTW animationClass, AnimacionesPTWController animacionescontroller, AnimationEvent evento, int Index)
        {
            // The asset ID at Index is passed along with the element's own ID from the animation
            // controller.
            EventoAnimacion?.Invoke(animationClass, animacionescontroller, animacionescontroller.IDElemento,IDAssets[Index], this, evento);
        }

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor. Taking the frame
        /// count gives each new spawner its own seed.
        /// </summary>
        void Reset()
        {
            Seed = Time.frameCount;
        }
        /// <summary>
        /// Setting Activo to false ends the loops in Duplicate. When a herd exists, every pooled
        /// object's patrol is disposed, then each pool, then the herd itself.
        /// </summary>
        public void Dispose()
        {
            StopAllCoroutines();
            Activo = false;
            SpawnIndex = 0;
            Asesinados = 0;
            PuntosTotales = 0;

            if (Manada != null)
            {
				int i = ItemsReciclados.Count;
				for (int j = 0; j < i; j++)
				{
					List<Ground_PatrollingBase> objetos = ItemsReciclados[j].TolistAll<Ground_PatrollingBase>();
					int c = objetos.Count;
					for (int z = 0; z < c; z++)
					{
						objetos[z].Dispose();
					}
				
                    ItemsReciclados[j].Dispose();
				}


				Manada.Dispose();
            }
        }


        public void Crear()
        {
            TimingPTW.RunCoroutine(Duplicate());
        }

        /// <summary>
        /// Gizmos are turned back on because Duplicate switches them off while it runs.
        /// </summary>
        public void Destruir()
        {
            Dispose();


            DrawGizmos = true;
        }

		/// <summary>
		/// Runs as a TimingPTW coroutine through Crear. If it is already active or has no
		/// prototypes, it yields once and ends. Otherwise it keeps topping the herd up to
		/// ElementosTotales and removes dead items once per frame until Activo turns false.
		/// </summary>
		public System.Collections.Generic.IEnumerator<float> Duplicate()
        {
            if (Activo || ToDuplicate == null || ToDuplicate.Count ==0)
            {
                DuplicateActivo = false;
                yield return 0f;
            }
            else
            {
                StopAllCoroutines();
                Activo = true;
                DuplicateActivo = true;

                // Reseeding here makes the asset picks and batch sizes follow the same sequence on
                // each run.
                UnityEngine.Random.InitState(Seed);

                DrawGizmos = false;
                if (Manada == null)
                    Manada = new ManadaPTW();
                float waitfornextspawn = UnityEngine.Random.Range(tiempoentrespawn.x, tiempoentrespawn.y);
                // Batch size is a random fraction of the total, truncated. For example, a range of
                // (20, 50) with 10 slots gives between 2 and 5 clones before a pause. A batch that
                // rounds to 0 still creates one clone, after which the counter is already at or
                // below 0.
                int porcentajeresta = (int)(UnityEngine.Random.Range(PorcentajeElementosporSpawn.x * 0.01f, PorcentajeElementosporSpawn.y * 0.01f) * ElementosTotales);
                while (Activo)
                {
                    while (Activo && Manada.ItemsCount < ElementosTotales)
                    {
						int c = SpawnItems.Count;
                        for (int j = 0; j < c; ++j)
                        {
                            if (!Activo)
                                break;

							if (Manada.ItemsCount >= ElementosTotales)
							{
								DuplicateActivo = false;
								yield return 0f;
								break;
							}

                            GameObject ToClone = null;

                            try
                            {
								ElementoCreadoCount++;
								// The slot index is advanced with IndexClampNext against
								// ElementosTotales before it is used to fetch the slot.
								SpawnIndex = SpawnIndex.IndexClampNext(ElementosTotales);
								int randomasset = indexTopduplicate;
                                ToClone = ItemsReciclados[randomasset].DameObjetoLibre();

                                var patrol = ToClone.AddComponentSiNoExiste<Ground_PatrollingBase>();

                                ManadaItem item = new ManadaItem(patrol, randomasset);

                                Manada.AddItem(item, Item_Muerto, Item_Ataque, Item_Golpeado, Item_Asesinado);

                                PositionGrid item2 = SpawnItems.DameItem(SpawnIndex);


								// Local position and rotation are zeroed first so a recycled
								// object carries no offset from its previous use before the slot
								// pose is applied.
								ToClone.transform.localPosition = Vector3.zero;
								ToClone.transform.localEulerAngles = Vector3.zero;

								ToClone.transform.position = item2.position;
								ToClone.transform.localScale = item2.localScale;

								// When following a transform, the clone keeps the zero rotation
								// set above, and the slot's random tilt is not applied.
								if (!SiguiendoTransform)
								{
									ToClone.transform.rotation = item2.rotation;
								}

								patrol.Init(this, ElementoCreadoCount);

								porcentajeresta--;
                            }
                            catch(Exception)
                            {
                                throw;
                            }


							// When the batch is used up, the coroutine waits a random time from
							// tiempoentrespawn, skipping the wait when it is exactly 0. It then
							// draws a new batch size and a new wait.
							if (porcentajeresta <= 0)
							{
								if (waitfornextspawn != 0)
									yield return TimingPTW.WaitForSeconds(waitfornextspawn);

								porcentajeresta = (int)(UnityEngine.Random.Range(PorcentajeElementosporSpawn.x * 0.01f, PorcentajeElementosporSpawn.y * 0.01f) * ElementosTotales);
								waitfornextspawn = UnityEngine.Random.Range(tiempoentrespawn.x, tiempoentrespawn.y);
							}

							if (Manada.ItemsCount >= ElementosTotales)
							{
								DuplicateActivo = false;
								yield return 0f;
								break;
							}
                        }
                    }

                    // This runs only after the herd is full or Activo is false, so dead items are
                    // cleared before the next refill pass.
                    Manada.RemoveItemsMuertos();

					DuplicateActivo = false;
					yield return 0f;
                }

				SpawnIndex = 0;
            }
        }


        /// <summary>
        /// Reseeding first makes the tilts identical on each recompute. The shape generator is
        /// chosen by mapShape, and any unlisted shape falls back to a rectangle.
        /// </summary>
        public void CalcularPosicionesSpawn()
        {
            SpawnItems.Clear();
            UnityEngine.Random.InitState(Seed);

            DebugPTW.Log("CalcularPosicionesSpawn");

            switch (mapShape)
            {
                case MapShape.Rectangle:
                    SpawnItems = GridMono.GenRectShape((int)DuplicatesCount.x, (int)DuplicatesCount.z, Offsets.x, HexOrientation.Flat, GridPivotEnum.SuperiorDerecha, new Vector2(Randomize.x, Randomize.z), Seed, Transform);
                    break;
                case MapShape.Hexagon:
                    SpawnItems = GridMono.GenHexDistribution((int)DuplicatesCount.x, (int)DuplicatesCount.z, Offsets.x, HexOrientation.Flat, GridPivotEnum.SuperiorDerecha, new Vector2(Randomize.x, Randomize.z), Seed, Transform);
                    break;
                case MapShape.Parrallelogram:
                    SpawnItems = GridMono.GenParrallShape((int)DuplicatesCount.x, (int)DuplicatesCount.z, Offsets.x, HexOrientation.Flat, GridPivotEnum.SuperiorDerecha, new Vector2(Randomize.x, Randomize.z), Seed, Transform);
                    break;
                case MapShape.Triangle:
                    SpawnItems = GridMono.GenTriShape((int)DuplicatesCount.x, (int)DuplicatesCount.z, Offsets.x, HexOrientation.Flat, GridPivotEnum.SuperiorDerecha, new Vector2(Randomize.x, Randomize.z), Seed, Transform);
                    break;
                case MapShape.OnePoint:
                    // This shape receives no randomize range or seed.
                    SpawnItems = GridMono.GenOnePoint((int)DuplicatesCount.x, (int)DuplicatesCount.z, Offsets.x, HexOrientation.Flat, GridPivotEnum.SuperiorDerecha, Transform);
                    break;
                case MapShape.Circle:
                    SpawnItems = GridMono.GenOneCircle((int)DuplicatesCount.x, (int)DuplicatesCount.z, Offsets.x, HexOrientation.Flat, GridPivotEnum.SuperiorDerecha, new Vector2(Randomize.x, Randomize.z), Seed, Transform);
                    break;
                default:
                    SpawnItems = GridMono.GenRectShape((int)DuplicatesCount.x, (int)DuplicatesCount.z, Offsets.x, HexOrientation.Flat, GridPivotEnum.SuperiorDerecha, new Vector2(Randomize.x, Randomize.z), Seed, Transform);
                    break;
            }

            ElementosTotales = SpawnItems.Count;
            int eltotales = ElementosTotales;
            for (int i = 0; i < eltotales; i++)
            {
                PositionGrid Pg = SpawnItems.DameItem(i);
                // Offsets.z shifts every slot along world forward, whatever the spawner's rotation
                // is.
                Pg.position = Pg.position + (Vector3.forward * Offsets.z);


                Pg.rotation *= Quaternion.Euler(UnityEngine.Random.Range(-RandomRotate.x, RandomRotate.x), 0, UnityEngine.Random.Range(-RandomRotate.y, RandomRotate.y));
                // Scale is reset to one here, so Duplicate applies unit scale to every clone and
                // RandomScale is not used by this layout.
                Pg.localScale = Vector3.one;

				if (PlaceOnGround)
				{
					RaycastHit hit;
					// The ray starts 100 units above the slot and is 200 long, so ground within
					// 100 units above or below is found. On a miss, the slot keeps its position.
					Physics.Raycast(Pg.position + Vector3.up * 100, Vector3.down, out hit, 200f);

					if (hit.transform)
					{
						Pg.position = hit.point;
					}
				}
            }


            // Recording the pose lets UpdatePTW skip recomputing until the object moves or turns.
            originPosition = transform.position;
            originalEulerRotation = transform.eulerAngles;
            // Neighbour ordering runs last because it needs ElementosTotales from this layout.
            Vecinos = DameVecinos();
        }

        /// <summary>
        /// Lays slots on a 3D grid around the origin. Zero counts are raised to 1, and the total is
        /// x*y*z.
        /// </summary>
        public void CalcularPosicionesSpawn_old()
        {
            if (DuplicatesCount.x == 0) DuplicatesCount.x = 1;
            if (DuplicatesCount.y == 0) DuplicatesCount.y = 1;
            if (DuplicatesCount.z == 0) DuplicatesCount.z = 1;

            ElementosTotales = (int)(DuplicatesCount.x * DuplicatesCount.y * DuplicatesCount.z);

            originPosition = transform.position;
            SpawnItems.Clear();

            int _X0 = (int)DuplicatesCount.x;
            int _Y0 = (int)DuplicatesCount.y;
            int _Z0 = (int)DuplicatesCount.z;

            for (int x0 = 0; x0 < _X0; x0++)
            {
                for (int y0 = 0; y0 < _Y0; y0++)
                {
                    for (int z0 = 0; z0 < _Z0; z0++)
                    {
                        float xpl = 1;
                        float ypl = 1;
                        float zpl = 1;

                        // Odd indices flip sign, so successive rows alternate sides. With spacing
                        // 3 along x, indices 0, 1, 2, 3 move by +1.5, -3, +6 and -9, plus
                        // Sin(index).
                        if ((x0 % 2) == 1) xpl = -1;
                        if ((y0 % 2) == 1) ypl = -1;
                        if ((z0 % 2) == 1) zpl = -1;

                        Vector3 mlps = new Vector3(x0, y0, z0);
                        if (x0 == 0) mlps.x = 0.5f;
                        if (y0 == 0) mlps.y = 0.5f;
                        if (z0 == 0) mlps.z = 0.5f;


                        Vector3 SpawnPos = originPosition;
                        SpawnPos.x = (SpawnPos.x) + (mlps.x * Offsets.x * xpl + Mathf.Sin(x0));
                        SpawnPos.y = (SpawnPos.y) + (mlps.y * Offsets.y * ypl);
                        SpawnPos.z = (SpawnPos.z) + (mlps.z * Offsets.z * zpl + Mathf.Sin(z0));

                        PositionGrid item = new PositionGrid();
                        SpawnItems.Add(item);

                        Vector3 RandomSpawnPos = SpawnPos + GetRandomVector();
                        item.position = RandomSpawnPos;
                        item.rotation *= Quaternion.Euler(UnityEngine.Random.Range(-RandomRotate.x, RandomRotate.x), 0, UnityEngine.Random.Range(-RandomRotate.y, RandomRotate.y));

                        // Scale comes from a randomly chosen prototype times a random factor, so
                        // this needs at least one prototype.
                        Vector3 RandomSpawnScale = ToDuplicate[indexTopduplicate].transform.localScale * UnityEngine.Random.Range(RandomScale.x, RandomScale.y);
                        item.localScale = RandomSpawnScale;


                        if (PlaceOnGround)
                        {
                            RaycastHit hit;
                            Physics.Raycast(RandomSpawnPos + Vector3.up * 100, Vector3.down, out hit, 200f);

                            if (hit.transform)
                            {
                                RandomSpawnPos = hit.point;
                                item.position = RandomSpawnPos;
                            }
                            else Debug.LogError("Suelo no Encontrado!!!");
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Forwards the item's attack to subscribers of Ataque.
        /// </summary>
        void Item_Ataque(ManadaItem item)
        {
            Ataque?.Invoke(item, this);
        }

        void Item_Golpeado(ManadaItem item)
        {
            // Hit damage is added to the running score before listeners are notified.
            PuntosTotales += item.GolpeadoDamage;
            Golpeado?.Invoke(item, this);
        }

        void Item_Asesinado(ManadaItem item)
        {
            // A kill counts and adds the patrol's points. Listeners are notified before the
            // element is removed.
            Asesinados++;
            PuntosTotales += item.Patrol.Puntos;
            Asesinado?.Invoke(item, this);
            EliminarElemento(item);
            
        }

        void Item_Muerto(ManadaItem item)
        {
            // Unlike a kill, a natural death starts the removal before MuerteNatural listeners are
            // notified.
            EliminarElemento(item);
            MuerteNatural?.Invoke(item, this);
        }


        public void EliminarElemento(ManadaItem item)
        {
            // The item runs its own death handling and calls AfterEliminarElemento as the
            // callback.
            item.MatarElemento(AfterEliminarElemento);
        }

        public void AfterEliminarElemento(ManadaItem item)
        {
            Manada.MatarElemento(item);

            // The object returns to the pool of its prototype and its patrol is reset, so it can
            // be taken again by Duplicate.
            ItemsReciclados[item.indexToDuplicate].ReleaseObject( item.gameObject);
            item.Patrol.Reset();
        }






        /// <summary>
        /// Without a followed target, each patrol point is mapped through Transform, dropped to the
        /// ground and drawn. When OffsetCheckPoint is non-zero, its area is drawn as a box 10 units
        /// tall. With a target, only the target's ground point is drawn.
        /// </summary>
        public void OnDrawGizmosPTW()
        {
			if (ToDuplicate == null)
				return;

            if (SiguiendoTransform == false)
            {
                if (PathPatrol.Count > 0)
                {
                    int pathcount = PathPatrol.Count;
                    for (int i = 0; i < pathcount; i++)
                    {
                        var center = PathPatrol[i].FromMeshVertexToTransform(Transform);
                        var down = Vector3.down;
                        RaycastHit hit;
                        Physics.Raycast(center + Vector3.up * 100, Vector3.down, out hit, 200f);

                        if (hit.transform)
                        {
                            center = hit.point;
                        }
                        IMDraw.Sphere3D(center, 0.1f, new Color(1, .5f, 0, .5f));

                        if (OffsetCheckPoint.x != 0 || OffsetCheckPoint.y != 0)
                            IMDraw.Bounds(new Bounds() { center = center, extents = new Vector3(OffsetCheckPoint.x, 5f, OffsetCheckPoint.y) }, Color.green);
                    }

                    return;
                }
            }
            else
            {

                var center = FollowTransform.position;

                var down = Vector3.down;

                RaycastHit hit;
                Physics.Raycast(center + Vector3.up * 100, Vector3.down, out hit, 200f);

                if (hit.transform)
                {
                    center = hit.point;
                }

                IMDraw.Sphere3D(center, 1f, new Color(1, .5f, 0, .5f));

                if (OffsetCheckPoint.x != 0 || OffsetCheckPoint.y != 0)
                    IMDraw.Bounds(new Bounds() { center = center, extents = new Vector3(OffsetCheckPoint.x, 5f, OffsetCheckPoint.y) }, Color.green);
            }
        }

        /// <summary>
        /// Draws the slots that Duplicate has not reached yet, shaded from red to green. With
        /// SpawnIndex 2 and 6 slots, slot 2 is pure red and slot 5 is three quarters of the way to
        /// green.
        /// </summary>
        public void DrawSpawnObjects()
        {
            if (DrawGizmos)
            {
                Quaternion toQuat = Quaternion.LookRotation(Camera.main.transform.forward, Camera.main.transform.up);

                int cinicial = SpawnItems.Count;
                int j = SpawnIndex;
                for (int i = cinicial, c = SpawnIndex; j < i; j++)
                {
                    float _lerp = (j - SpawnIndex) / ((float)i - SpawnIndex);
                    Color _finColor = new Color(1f * (1f - _lerp), 1f * _lerp, 0f, 0.5f);

                    var item = SpawnItems.DameItem(j);
                    IMDraw.Box3D(item.position, item.localScale, _finColor );
                }
            }
        }

        Vector3 GetRandomVector()
        {
            // A zero range returns at once without drawing random numbers, which keeps the
            // following draws in the seeded sequence unchanged.
            if (Randomize == Vector3.zero) return Randomize;
            return new Vector3(UnityEngine.Random.Range(-Randomize.x, Randomize.x), UnityEngine.Random.Range(-Randomize.y, Randomize.y), UnityEngine.Random.Range(-Randomize.z, Randomize.z));
        }

        /// <summary>
        /// Without random start, the slot order is built from VecinosIndex. With it, distinct
        /// random indices are drawn, seeded by VecinosIndex, until all ElementosTotales slots
        /// appear once. This gives a repeatable shuffle, and no draws happen when there are 0
        /// slots.
        /// </summary>
        List<PositionGrid> DameVecinos()
        {
            if (RandomInitialPosition == false)
            {
                SpawnItems.OrdenarIndicesDesde(VecinosIndex);
            }
            else
            {
                List<int> randomindexs = new List<int>();
                UnityEngine.Random.InitState(VecinosIndex);
                while (randomindexs.Count < ElementosTotales)
                {
                    int r = UnityEngine.Random.Range(0, ElementosTotales);
                    if (!randomindexs.Contains(r))
                        randomindexs.Add(r);
                }

                SpawnItems.Indexs = randomindexs;
            }

            return SpawnItems.Vecinos(VecinosIndex);
        }

        /// <summary>
        /// Pushes the current SpawnData values onto this component.
        /// </summary>
        public void FromData()
        {

            MonodData.ToMono();
        }

    }
}
