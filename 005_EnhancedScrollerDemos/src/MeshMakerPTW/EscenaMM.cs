/*
 * Holds the state of one scene in the mesh editor: its Six list, asset bundles, active and
 * asynchronous paths, media banks and cities, plus static caches of meshes and bundles that every
 * instance shares. ToXML writes the Six list, the banks and the game options into an "Escena"
 * node. FromXML reads the Six list back, and the Bancos_FromXML coroutine reloads the banks. While
 * a Six plays, PlaySix builds the active path list and an eased PTWZoom, and each call to Update
 * then moves every path to the current percentage until StopSix clears both. UpdateAsincronos
 * advances the asynchronous paths only in game mode, and Close releases bundles, meshes, materials
 * and lists when the scene ends.
 */
using MovementEffects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using PorralCore;
using RTEditor_V12;
using static DebugPTW;

namespace MeshMakerPTW
{
    /// <summary>
    /// The static lists below belong to the class, not to an instance, so building a new EscenaMM
    /// does not empty them. Close and ReleaseBundlesDescargados are where their contents get
    /// released.
    /// </summary>
    public class EscenaMM 
    {
        

        #region Public var
        /// <summary>
        /// Eased progress from the PlaySix start fraction up to 1. It is null whenever no Six is
        /// playing, and Update returns at once if playback is flagged while it is null.
        /// </summary>
        public PTWZoom PorcentajeAnimacion;
        private AssetBundleStorePTW_Info _AssetBundleStorePTW_Info;
        /// <summary>
        /// The bank ToXML calls fill this list while the scene is saved, and ToXML clears it first
        /// so that each save starts from an empty list.
        /// </summary>
        public List<string> ElementosMultimierdaParaEliminar = new List<string>();
        public List<CScapePTW> Ciudades = new List<CScapePTW>();
        public List<Six> Sixs = new List<Six>();
        public List<PathGameObject> PathsActivos = new List<PathGameObject>();
        public List<Bundle> Bundles = new List<Bundle>();
        public List<AssetMMLoad> Assets = new List<AssetMMLoad>();
        /// <summary>
        /// The root asset whose GameObject becomes the parent of every non-2D asset passed to the
        /// first AddAsset overload, unless the call comes from cloning.
        /// </summary>
        public AssetMMLoad DiapositivaROOT;
        public OpcionesJuego GameOptions = new OpcionesJuego();
        public List<DrawCamara_Controller> CamarasControllers = new List<DrawCamara_Controller>();


        public BancoObjetosOBJ_PTW BancoObjetosOBJ = new BancoObjetosOBJ_PTW();
        public BancoCancionesPTW BancoCanciones = new BancoCancionesPTW();
        public BancodeSonidosPTW BancodeSonidos = new BancodeSonidosPTW();
        public BancoSoundElementsPTW BanconSoundsTienda = new BancoSoundElementsPTW();

        /// <summary>
        /// Read from the login's recent item rather than from the RecienteItemData property, so the
        /// two can differ.
        /// </summary>
        public string idSixFichero { get { return Ologin.RecienteItem_Data.IDSix1; } }
        public List<CinemachinePTW> CamarasActivas { get { return helperPTW.CineMachineCorePTW.VCamsActivas; } }
        /// <summary>
        /// The flag lives in helperPTW, so other code that reads helperPTW.IsPlayingPresentacion
        /// sees the same value this property sets.
        /// </summary>
        public bool EjecutandoSIX
        {
            get
            {
                return helperPTW.IsPlayingPresentacion;
            }
            set
            {
                helperPTW.IsPlayingPresentacion = value;
            }
        }

        public bool InstanciandoAsset;

        /// <summary>
        /// True only while a Six animation plays outside game mode.
        /// </summary>
        public bool EjecutandoSoloAnimacionSix { get { return (EjecutandoSIX && !EjecutandoJuego); }  }
        public bool EjecutandoJuego { get { return helperPTW.IsplayingJuego; } set { helperPTW.IsplayingJuego = value; } }
        /// <summary>
        /// Returns 0 when the list is null, so callers can loop over this count without a null
        /// check.
        /// </summary>
        public int PathActivosCount { get { if (PathsActivos == null) return 0; return PathsActivos.Count; } }
        public bool EscenaCargada;
        public bool NuevaEscena;
        public bool Editable;
        #endregion

        #region Publico Static var
        /// <summary>
        /// CargarMaterialesReferenciados adds the bundles it downloads here. Unload(false) in
        /// ReleaseBundlesDescargados frees each bundle but keeps the materials already loaded from
        /// it.
        /// </summary>
        public static List<AssetBundle> BundlesParaLiberarDespuesdeCargarLaEscena = new List<AssetBundle>();
        

        /// <summary>
        /// Static registry filled by AddMeshPTW. Close disposes every entry.
        /// </summary>
        public static List<MeshPTW> MeshPTW = new List<MeshPTW>();

        /// <summary>
        /// Meshes queued by AddMeshEliminar. Close destroys them with DestroyImmediate.
        /// </summary>
        public static List<Mesh> MallasParaEliminar = new List<Mesh>();

        /// <summary>
        /// PathsActivosAsincronos_Add keeps one entry per PathID in this list. UpdateAsincronos
        /// advances the entries only while game mode is on.
        /// </summary>
        public static List<PathAsincrono> PathsAsincronosActivos = new List<PathAsincrono>();
        public static List<ObjetoInstanciado> ObjetosMMSacadosdelBundle = new List<ObjetoInstanciado>();

        
        

        
        #endregion


        #region private Var

        private RecienteItem_Data _RecienteItemData;
        private bool _modificiada;
        internal float InstanciandoAssetsProgreso;
        internal int PoscargaCount;
        internal int PoscargaCargadosCount;
        internal long DiapositivaActiva;
        internal bool Merge;
        #endregion

        /// <summary>
        /// Needs helperPTW.CintaMain_MeshEditor to exist already, because the new root GameObject
        /// is parented under its RootObject. The root asset gets IDs "0" and is placed at a fixed
        /// spot instead of a free position.
        /// </summary>
        public EscenaMM()
        {
            GameObject Root = new GameObject("DiapositivaROOT");
            InfoBundleAssetStore = new AssetBundleStorePTW_Info();
            if (DiapositivaROOT == null)
                DiapositivaROOT = new AssetMMLoad();

            DiapositivaROOT.NombreAssetenEscena = "Diapositiva-22-09-1974";
            DiapositivaROOT.NombreAssetPublico = "Diapositiva-22-09-1974";
            DiapositivaROOT._GameObject = Root;
            DiapositivaROOT._GameObject.transform.SetParent(helperPTW.CintaMain_MeshEditor.RootObject.transform);
            DiapositivaROOT.AssetDB.IDAssetDB = "0";
            DiapositivaROOT.AssetDB.Bundle.IDBundle = "0";
            DiapositivaROOT.AssetDB.AssetName = "Diapositiva";
            DiapositivaROOT.InstanciarPosicionLibre = false;
            // This first Six becomes the active one but is not added to Sixs. SixsFromXML later
            // replaces it with the first Six it loads.
            Six Six = new Six();
            SetSixActivo(Six);
            DiapositivaROOT.EsDiapositiva = true;
        }

        /// <summary>
        /// Called at the start of CargarMaterialesReferenciados, so bundles kept from the previous
        /// material load are freed before new ones are downloaded. The list is cleared so that no
        /// bundle is unloaded twice.
        /// </summary>
        public static void ReleaseBundlesDescargados()
        {
            int length = BundlesParaLiberarDespuesdeCargarLaEscena.Count;
            for (int i = 0; i < length; i++)
            {
                BundlesParaLiberarDespuesdeCargarLaEscena[i].Unload(false);
            }
            BundlesParaLiberarDespuesdeCargarLaEscena.Clear();
        }


        public AssetBundleStorePTW_Info InfoBundleAssetStore
        {
            get
            {
                return _AssetBundleStorePTW_Info;
            }

            set
            {
                _AssetBundleStorePTW_Info = value;
            }
        }

        public RecienteItem_Data RecienteItemData
        {
            get
            {
                return _RecienteItemData;
            }

            set
            {
                _RecienteItemData = value;
                // The store info is filled only when it has no bundle ID yet. It then takes the
                // bundle ID and caption from the item and the publisher from the logged-in user.
                // Otherwise the setter only stores the item.
                if (InfoBundleAssetStore.IDbundle == "")
                {
                    //Si vengo del SIX3D cargo la tienda de estos assets.
                    InfoBundleAssetStore.IDbundle = _RecienteItemData.IDSix1;
                    InfoBundleAssetStore.Secret_IDPublisher = Ologin.IDUsuario;
                    InfoBundleAssetStore.IDDirectory = "34";
                    InfoBundleAssetStore.StoreName = _RecienteItemData.NombreSixCaption;
                }
            }
        }

        /// <summary>
        /// Scans the editor objects and stops at the first whose bundle is MMMolecular, returning
        /// MMMultiMolecular. If there is no such object, including an empty editor, it returns
        /// MMMolecular. For example, with three objects where only the second has an MMMolecular
        /// bundle, the loop returns MMMultiMolecular at i = 1.
        /// </summary>
        public MMtype mm
        {
            get
            {
                    
                List<DrawPoligonPTW_Controller> drawPoligonPTW_Controllers = helperPTW.CintaMain_MeshEditor.Objetos;
                StringBuilder multitypes = new StringBuilder("");
                int length = drawPoligonPTW_Controllers.Count;
                for (int i = 0; i < length; i++)
                {
                    if (drawPoligonPTW_Controllers[i].AssetMesh.AssetDB != null && drawPoligonPTW_Controllers[i].AssetMesh.AssetDB.Bundle != null && drawPoligonPTW_Controllers[i].AssetMesh.AssetDB.Bundle.mm == MMtype.MMMolecular )
                    {
                        return MMtype.MMMultiMolecular;
                    }
                }
                
                    return MMtype.MMMolecular;                
            }
        }

        /// <summary>
        /// Writes each Six in list order, then the preview monitor, and wraps them in a "Sixs"
        /// node. SixsFromXML reads the same layout back.
        /// </summary>
        public StringBuilder SixsToXML()
        {
            PTW_XML XML = new PTW_XML();
            int LengthSixs = Sixs.Count;
            for (int j = 0; j < LengthSixs; j++)
            {
                XML.XML.Append(Sixs[j].ToXML());
            }
            XML.XML.Append(helperPTW.CintaMain_MeshEditor.MonitorPreview.ToXML());


            return XML.CrearNodoFinal("Sixs", XML.XML);
        }
        /// <summary>
        /// Duplicates are detected by SixID, so the first Six added with a given ID stays and later
        /// ones are dropped.
        /// </summary>
        public void SixsAdd(Six Six)
        {
            Six exist = Sixs.Find(e => e.SixID == Six.SixID);
            if (exist == null) Sixs.Add(Six);
        }
        /// <summary>
        /// Reads "Six" nodes until the reader reaches the end and skips repeated SixIDs through
        /// SixsAdd. The input needs at least one Six, because Sixs[0] then becomes the active Six
        /// before the preview monitor is read.
        /// </summary>
        public void SixsFromXML(string nodo)
        {
            PTW_XML _PTW_XML = new PTW_XML(nodo);
            while (!_PTW_XML.EOF)
            {
                Six Six = new Six();
                Six.FromXML(_PTW_XML.Nodo("Six", "", ""));
                SixsAdd(Six);                           
            }
            SetSixActivo(Sixs[0]);
            helperPTW.CintaMain_MeshEditor.MonitorPreview.FromXML(_PTW_XML.Nodo("MonitorPreview"));
        }

        /// <summary>
        /// Besides making the Six active, this hands it the default path of every object in the
        /// editor through PathsAdd, so the Six knows about objects that already exist.
        /// </summary>
        public void SetSixActivo(Six Six)
        {
            helperPTW.SixActivo = Six;


            int length2 = helperPTW.CintaMain_MeshEditor.Objetos.Count;
            for (int k = 0; k < length2; k++)
            {
                Six.PathsAdd(helperPTW.CintaMain_MeshEditor.Objetos[k].Asset.DameDefaultPath());
            }
        }

        /// <summary>
        /// ElementosMultimierdaParaEliminar is cleared before the banks append to it. The output is
        /// idSixFichero, the Six list, the banks and the game options, in that order, inside an
        /// "Escena" node.
        /// </summary>
        public StringBuilder ToXML(string FicheroXML)
        {
            PTW_XML _PTW_XML = new PTW_XML();
            ElementosMultimierdaParaEliminar.Clear();

            _PTW_XML.CrearNodo("idSixFichero", idSixFichero);

            _PTW_XML.XML.Append(SixsToXML());
            _PTW_XML.XML.Append(Bancos_ToXML(FicheroXML));
            _PTW_XML.CrearNodo("GameOptions", GameOptions.ToXML());
            

            return _PTW_XML.CrearNodoFinal("Escena", _PTW_XML.XML);
        }

        /// <summary>
        /// Banks are written as songs, sounds, OBJ objects, modified system materials, photos and
        /// shared materials. The shared-materials text is built before the photos are written but
        /// appended last. The photo bank receives the file text joined with both material sections,
        /// so it sees that text as well as the file passed in.
        /// </summary>
        public StringBuilder Bancos_ToXML(string FicheroXML)
        {
            PTW_XML _PTW_XML = new PTW_XML();
            _PTW_XML.XML.Append( BancoCanciones.ToXML(ElementosMultimierdaParaEliminar));
            _PTW_XML.XML.Append(BancodeSonidos.ToXML(ElementosMultimierdaParaEliminar));
            _PTW_XML.XML.Append(BancoObjetosOBJ.ToXML(ElementosMultimierdaParaEliminar));
            string MaterialesSistemaModificadosEscena = MaterialesSistemaModificadosenEscena_ToXML(FicheroXML).ToString();
            _PTW_XML.XML.Append(MaterialesSistemaModificadosEscena);
            string SharedMatrials = helperPTW.MaterialesyShadersController.BancoSharedMaterials.ToXML().ToString();
            string Ficherito = FicheroXML + MaterialesSistemaModificadosEscena + SharedMatrials;
            _PTW_XML.XML.Append(BancoFotoGrafias_ToXML(Ficherito, ElementosMultimierdaParaEliminar));
            _PTW_XML.CrearNodo("BancoSharedMaterials", SharedMatrials);

            return _PTW_XML.CrearNodoFinal("Bancos", _PTW_XML.XML);
        }

        /// <summary>
        /// Does nothing for empty input. The photo bank loads as a nested coroutine, and this
        /// coroutine waits for it to finish before reading shared materials. Shared materials are
        /// applied only when their node is not empty. Progress goes to the two bars passed in.
        /// </summary>
        public IEnumerator<float> Bancos_FromXML(string xml, ProgresoPTW progreso, ProgresoPTW progreso2)
        {
            if (xml != "")
            {
                PTW_XML XML = new PTW_XML(xml);
                BancoCanciones.FromXML(XML.Nodo("Canciones"));
                BancodeSonidos.FromXML(XML.Nodo("BancoSonidos"));
                BancoObjetosOBJ.FromXML(XML.Nodo("ObjetosOBJ"));
                helperPTW.MaterialesyShadersController.MaterialesSistemaModificadosenEscena_FromXML(XML.Nodo("MaterialesSistemaModificados"));
                yield return Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.MaterialesyShadersController.BancoFotos.FromXML((XML.Nodo("BancoFotos")), progreso, helperPTW.Traducir("Cargando Fotos"), progreso2)));

                string SharedMaterials = XML.Nodo("BancoSharedMaterials");
                if (SharedMaterials != "")
                {
                    helperPTW.MaterialesyShadersController.BancoSharedMaterials.FromXML(SharedMaterials);
                }
            }
        }
        /// <summary>
        /// Forwards to the materials controller. Bancos_ToXML is the caller that places the result
        /// in the bank section.
        /// </summary>
        internal StringBuilder MaterialesSistemaModificadosenEscena_ToXML(string FicheroXML)
        {
            return helperPTW.MaterialesyShadersController.MaterialesSistemaModificadosenEscena_ToXML(FicheroXML);            
        }
        /// <summary>
        /// Uses the photo bank held by SIX2D rather than a bank field of this class.
        /// </summary>
        internal StringBuilder BancoFotoGrafias_ToXML(string FicheroXML, List<string> ElementosMultimierdaParaEliminar)
        {
            return SIX2D.BancoFotos.ToXML(FicheroXML, ElementosMultimierdaParaEliminar);
        }
        /// <summary>
        /// Only the "Sixs" section is read here. The bank section is loaded separately by the
        /// Bancos_FromXML coroutine.
        /// </summary>
        public void FromXML(string nodo)
        {
            PTW_XML _PTW_XML = new PTW_XML(nodo);
            SixsFromXML(_PTW_XML.Nodo("Sixs"));
        }
        
        /// <summary>
        /// Only paths whose state is Ejecutandose are updated. The count is taken before the loop,
        /// so a path added during this pass waits until the next call.
        /// </summary>
        public void UpdateAsincronos()
        {
            if (EjecutandoJuego)
            {
                int PathAsincronosLength = PathsAsincronosActivos.Count;
                for (int k = 0; k < PathAsincronosLength; k++)
                {
                    PathAsincrono PathAsincrono = PathsAsincronosActivos[k];
                    if (PathAsincrono.EstadoPathAsincrono == EstadoPathAsincrono.Ejecutandose)
                        PathAsincrono.Update();
                }
            }
        }

        public void Update(float porcentaje, PathGameObject Path)
        {            
        }

        /// <summary>
        /// Runs the path refresh in three cases: when a Six is playing, when the general cursor is
        /// being dragged, or when a refresh is forced. During playback the percentage comes from
        /// the eased animation advanced by the scene speed. Otherwise it comes from
        /// helperPTW.Porcentaje.
        /// </summary>
        public void Update()
        {

            if (EjecutandoSIX || helperPTW.DragCursorGeneral || helperPTW.ObligarRefresh)
            {
                float porcentaje = 0;
                if (EjecutandoSIX)
                {
                    if (PorcentajeAnimacion == null) return;
                    if (PorcentajeAnimacion.Update(helperPTW.SpeedEscena))
                    {
                        porcentaje = PorcentajeAnimacion.Valor;                        
                    }
                }
                else
                {
                    porcentaje = helperPTW.Porcentaje;                    
                }

                // While a Six plays, paths stop being refreshed once the animation reports it has
                // finished entirely. While scrubbing they are always refreshed.
                if (!EjecutandoSIX || (EjecutandoSIX && !PorcentajeAnimacion.TerminadoTotal))
                {
                    int PathsLength = PathsActivos.Count;
                    float porcentajeSalta = porcentaje;
                    // The active montage returns an offset that is added to the percentage. For
                    // example, 0.4 plus an offset of 0.1 gives 0.5. With a 20 s Six, From1 is then
                    // 10 s, which the RealTime mode uses.
                    porcentajeSalta += helperPTW.SixActivo.SixMontajeActivo.Update(porcentajeSalta);
                    
                    float From1;
                    From1 = porcentajeSalta * helperPTW.SixActivo.Duracion;

                    // Empty paths are collected and removed only after the loop. Removing them
                    // inside the loop would shift the indices being walked under the cached
                    // length.
                    List<PathGameObject> PathsABorrar = new List<PathGameObject>();
                    for (int j = 0; j < PathsLength; j++)
                    {
                        // A path that throws is skipped, and the remaining paths are still
                        // refreshed in this frame.
                        try
                        {
                            PathGameObject Path = PathsActivos[j];
                            if (!Path.EsPathVacio())
                            {
                                helperPTW.SetPorcentajeGeneralInPlaySix(porcentajeSalta);
                                
                                // TimetoBiger and AdapPathsTime both pass the fraction of the Six,
                                // while RealTime passes seconds from the start of the Six.
                                switch (helperPTW.SixActivo.Timing)
                                {
                                    case TimingSixType.TimetoBiger:
                                        Path.Refresh(porcentajeSalta);
                                        
                                        break;
                                    case TimingSixType.RealTime:
                                        Path.RefreshFromEscenaMM(From1);
                                        break;
                                    case TimingSixType.AdapPathsTime:
                                        Path.Refresh(porcentajeSalta);
                                        break;                                        
                                    default:
                                        break;
                                }
                            }
                            else
                                PathsABorrar.Add(Path);
                        }
                        catch (Exception)
                        {
                            
                        }
                    }

                    PathsLength = PathsABorrar.Count;
                    for (int i = 0; i < PathsLength; i++)
                        PathActivos_Remove(PathsABorrar[i]);

                    // Objects may have moved, so the selected polygon's gizmo is refreshed to
                    // follow them.
                    if (helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo != null)
                    {
                        helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo.RefreshGizmo();
                    }
                }
            }
            else
            {
                // When nothing plays and the mesh editor is in edit mode, every path is held at 0
                // on each frame.
                if (helperPTW.EditandoMeshMaker)
                {
                    int PathsLength = PathsActivos.Count;
                    for (int j = 0; j < PathsLength; j++)
                    {
                        try
                        {
                            PathGameObject Path = PathsActivos[j];
                            if (Path != null)
                            {
                                helperPTW.SetPorcentajeGeneralInPlaySix(0);
                                switch (helperPTW.SixActivo.Timing)
                                {
                                    case TimingSixType.TimetoBiger:
                                        Path.Refresh(0);
                                        
                                        break;
                                    case TimingSixType.RealTime:
                                        Path.RefreshFromEscenaMM(0);
                                        break;
                                    case TimingSixType.AdapPathsTime:
                                        Path.Refresh(0);
                                        
                                        break;                                        
                                    default:
                                        break;
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
        }
        

        /// <summary>
        /// The last animation value is copied into helperPTW.Porcentaje before the animation is
        /// dropped, so the scrub position stays where playback stopped. Clearing PathsActivos means
        /// a later play must rebuild the list, which PlaySix does.
        /// </summary>
        public void StopSix()
        {
            helperPTW.CameraFade.StopSix();

            helperPTW.EditTrakerPTWController.StopSix();

            EjecutandoSIX = false;
            if (PorcentajeAnimacion != null) helperPTW.Porcentaje = PorcentajeAnimacion.Valor;
            PorcentajeAnimacion = null;
            PathsActivos.Clear();
        }

        /// <summary>
        /// Starts the coroutine for the active Six and returns without waiting for playback to
        /// begin.
        /// </summary>
        internal void PlaySix(float from)
        {
            Timing.RunCoroutine(PlaySix(helperPTW.SixActivo.SixID, from));
        }

        /// <summary>
        /// Textures are matched by name in the photo bank. An existing entry has its texture
        /// replaced. A new entry is bound to the asset's GameObject and ID, or to null and -1 when
        /// no asset is given.
        /// </summary>
        internal TexturaEscena AddTextura(Texture2D nuevaTextura, Asset asset)
        {
            TexturaEscena TexturaEscena = SIX2D.BancoFotos.DameTexturaPTW(nuevaTextura.name);
            if (TexturaEscena == null)
            {
                if(asset != null)
                    TexturaEscena = new TexturaEscena(asset.GameObject, asset.IDAsset);
                else
                    TexturaEscena = new TexturaEscena(null, -1);

                TexturaEscena.Name = nuevaTextura.name;
                TexturaEscena.Textura = nuevaTextura;
                SIX2D.BancoFotos.AddTexturaPTW(TexturaEscena);
            }
            else
            {
                TexturaEscena.Name = nuevaTextura.name;
                TexturaEscena.Textura = nuevaTextura;
            }

            return TexturaEscena;
        }
        
        /// <summary>
        /// Waits one frame at a time while the tracks load, then rebuilds the paths and moves each
        /// one to `from`. For example, with from 0.25 and a 40 s Six, the animation runs from 0.25
        /// to 1 over 30 s and the tracks start at 10 s. EjecutandoSIX is set last, after
        /// PorcentajeAnimacion exists, so Update does not read a null animation.
        /// </summary>
        internal IEnumerator<float> PlaySix(long SixID, float from)
        {
            
            helperPTW.CameraFade.PlaySix();

            helperPTW.EditTrakerPTWController.PlaySix();

            while (helperPTW.EditTrakerPTWController.CargandoTracks) yield return 0;

            UpdatePathActivos();
            int PathsLength = PathsActivos.Count;
            for (int j = 0; j < PathsLength; j++)
            {
                PathsActivos[j].Refresh(from);
            }

            float TiempoAnimacion = (1 - from) * helperPTW.SixActivo.Duracion;

            PorcentajeAnimacion = new PTWZoom(from, 1, TiempoAnimacion, EaseType.SinusoidalInOut);

            helperPTW.EditTrakerPTWController.Play(from * helperPTW.SixActivo.Duracion);

            EjecutandoSIX = true;
        }

        /// <summary>
        /// Rebuilds the list from the editor objects and skips those being deleted or already
        /// deleted. Each path's owner has porcentaje0 reset to 0.
        /// </summary>
        public void UpdatePathActivos()
        {
            float TotalSegundosEnPaths = float.MinValue;
            List<PathGameObject> PathsCamara = new List<PathGameObject>();
            PathsActivos.Clear();

            List<DrawPoligonPTW_Controller> Controllers = helperPTW.CintaMain_MeshEditor.Objetos;
            int Length1 = Controllers.Count;
            for (int j = 0; j < Length1; j++)
            {
                if (!Controllers[j].Eliminando && !Controllers[j].Eliminado)
                {
                    PathGameObject PathGameObject = Controllers[j].Asset.DameDefaultPath();
                    if (PathGameObject != null)
                    {
                        if (Controllers[j].EsCamara)
                        {
                            PathsCamara.Add(PathGameObject);
                            
                        }
                        else
                        {
                            PathsActivos.Add(PathGameObject);
                            
                        }
                        Controllers[j].Asset.porcentaje0 = 0;
                        if (PathGameObject.duracion > TotalSegundosEnPaths)
                        {
                            TotalSegundosEnPaths = PathGameObject.duracion;
                        }
                    }
                }
            }
            //Los paths de las camaras los pongo al final de la lista de paths.
            PathsActivos.AddRange(PathsCamara);
        }
        /// <summary>
        /// Collects the AssetDB entries from every editor object and keeps the first entry for each
        /// IDAssetDB. The editor then adds user assets through the ref list, and the entries' XML
        /// is joined without any wrapping node.
        /// </summary>
        public string AssetDBTOXML
        {
            get
            {
                List<AssetDB> AssetDB = new List<AssetDB>();
                List<DrawPoligonPTW_Controller> p = helperPTW.CintaMain_MeshEditor.Objetos;
                StringBuilder AssetsDBStr = new StringBuilder("");
                int total = p.Count;
                for (int j = 0; j < total; j++)
                {
                   
                    List<AssetDB> AssetsDB = p[j].AssetMesh.AssetDBToXML();
                    if (AssetsDB != null)
                    {
                        int AssetsDBLenth = AssetsDB.Count;
                        for (int f = 0; f < AssetsDBLenth; f++)
                        {
                            AssetDB AssetDBTemp = AssetDB.Find(e => e.IDAssetDB == AssetsDB[f].IDAssetDB);
                            if (AssetDBTemp == null)
                            {
                                AssetDB.Add(AssetsDB[f]);
                            }
                        }
                    }
                }
                helperPTW.CintaMain_MeshEditor.AssetsUserToAssetDB(ref AssetDB);
                total = AssetDB.Count;
                for (int d = 0; d < total; d++)
                {
                    AssetsDBStr.Append(AssetDB[d].ToXML());
                }

                return AssetsDBStr.ToString();
            }
        }

        /// <summary>
        /// Counts the songs, sounds and OBJ objects only. Photos and materials are not included.
        /// </summary>
        public float BancosCount
        {
            get
            {
                return BancoCanciones.Count + BancodeSonidos.Count + BancoObjetosOBJ.Count;
            }
        }

        /// <summary>
        /// Each element is followed by "#", including the last. For example, ["a","b"] gives
        /// "a#b#", and an empty list gives "".
        /// </summary>
        public string ElementosMultimierdaParaEliminarStr
        {
            get
            {
                string textito = "";
                int Longitud = ElementosMultimierdaParaEliminar.Count;
                for (int j = 0; j < Longitud; j++)
                {
                    textito += ElementosMultimierdaParaEliminar[j] + "#";
                }
                return textito;
            }
        }


        /// <summary>
        /// Reads as true if either this scene or the environment is marked modified. The setter
        /// only changes the scene's own flag and refreshes the editor button, so FinCargaFichero
        /// resets both flags.
        /// </summary>
        public bool Modificada
        {
            get
            {
                return _modificiada || EnviromentPTW.Modificado;
            }
            set
            {
                _modificiada = value;
                helperPTW.CintaMain_MeshEditor.PanelTipoSelector.UpdateEscenaModificadaBoton();
            }
        }
        public List<TexturaEscena> Texturas
        {
            get
            {
                return SIX2D.BancoFotos.Fotos;
            }
        }

        /// <summary>
        /// First collects every value of the given node other than "0", together with its tags.
        /// Each one then gets a new numeric key. For example, &lt;ID&gt;15&lt;/ID&gt; becomes
        /// &lt;ID&gt;new key&lt;/ID&gt;. StringBuilder.Replace works in place, so the caller's XML
        /// object itself is changed as well as returned.
        /// </summary>
        public StringBuilder Renombrar( StringBuilder XML, string Nodo, List<string> OtrosNodosParaActualizarConElNuevoValor)
        {
            List<string> Nodos = new List<string>();
            PTW_XML XCopiaCompleta = new PTW_XML();
            XCopiaCompleta.XML = XML;
            PTW_XML P = new PTW_XML();
            

            while (!XCopiaCompleta.EOF)
            {
                string fophoney = XCopiaCompleta.Nodo(Nodo);
                if (fophoney != "0")
                {
                   // The opening and closing tags are included in the search text, so only the
                   // whole value inside this tag is replaced, and not the same digits elsewhere.
                   Nodos.Add("<" + Nodo + ">" + fophoney + "</" + Nodo + ">");
                }
            }
            string Ultimanae = "";
            string NAenew = "";

            foreach (var Nae in Nodos)
            {
                Ultimanae = Nae;
                NAenew = helperPTW.DameKeyNumerica().ToString();

                // Replace rewrites every occurrence, so a value repeated under the same node
                // changes everywhere on its first pass. When a later entry carries the same old
                // text, it matches nothing.
                XML = XML.Replace(Ultimanae, "<" + Nodo + ">" + NAenew + "</" + Nodo + ">");
       
                if(OtrosNodosParaActualizarConElNuevoValor != null)
                {
                    for (int i = 0; i < OtrosNodosParaActualizarConElNuevoValor.Count; i++)
                    {
                        //Este horror lo hago por que no se si el conjunto de otros nodos ademas del nodo principal estaran en el mismo bloque de info
                        //Lo común yo aseguro que es que solo 2 nodos están cerca del unico nodo principal, pero ya lo chequeo por si acaso en el futuro salen 
                        //otros nodos que queremos que sean sicronizados en el otro sitio. También es importante indicar otros nodo siempre y cuando el NODO
                        //sea copiado despues que el otro nodo, ya que esto buscara dentro del FICHERO PADRE.
                        string NodoTesto = Ultimanae.Replace("<" + Nodo + ">", "<" + OtrosNodosParaActualizarConElNuevoValor[i] + ">").Replace("</" + Nodo + ">", "</" + OtrosNodosParaActualizarConElNuevoValor[i] + ">");
                        // Gives each listed companion node that held the same old value the same
                        // new key, so links between those nodes keep matching after the rename.
                        XML = XML.Replace(NodoTesto, "<" + OtrosNodosParaActualizarConElNuevoValor[i] + ">" + NAenew + "</" + OtrosNodosParaActualizarConElNuevoValor[i] + ">");
                    }

                }
            }

            return XML;
        }

        /// <summary>
        /// Adds to the static MeshPTW list, so the mesh is disposed by Close of any scene.
        /// </summary>
        internal void AddMeshPTW(MeshPTW meshPTW)
        {
            MeshPTW.Add(meshPTW);
        }

        internal void AntesRefactorizar(ClaseBasix clase, string nombreVariableAntigua, string nombreVariableNueva)
        {
        }

        internal void AntesRefactorizarObjeto(string antiguoNombreObjeto, string nuevoNombreObjeto)
        {
        }
        
        /// <summary>
        /// Collects every "NAE" value other than "0". Each one is renamed to the text before its
        /// first "-" plus a new string key, so "Casa-x1" becomes "Casa" followed by the key. Unlike
        /// Renombrar, this replaces the bare value wherever it occurs. The Encode64 form of the old
        /// name is then replaced by the Encode64 form of the old name with "(clone)" appended.
        /// </summary>
        public StringBuilder RenombrarAssest( StringBuilder XML)
        {
            List<string> Nodos = new List<string>();
            PTW_XML XCopiaCompleta = new PTW_XML();
            XCopiaCompleta.XML = XML;
            PTW_XML P = new PTW_XML();
            string NodoActivar = "NAE";

            

            while (!XCopiaCompleta.EOF)
            {
                string fophoney = XCopiaCompleta.Nodo(NodoActivar);
                if (fophoney != "0")
                {
                    Nodos.Add(fophoney);
                }
            }
            string Ultimanae = "";
            string NAenew = "";

            foreach (var Nae in Nodos)
            {
                Ultimanae = Nae;
                NAenew = Ultimanae.Split("-".ToCharArray())[0];
                NAenew += helperPTW.DameKeyString();

                XML = XML.Replace(Ultimanae, NAenew);
                
                string Ultimanae64 = helperPTW.Encode64(Ultimanae);
                string OldName = helperPTW.Encode64(Ultimanae + "(clone)");

                XML = XML.Replace(Ultimanae64, OldName);
            }

            return XML;
        }

        /// <summary>
        /// Passes "maintexture" as the property and forwards to the full overload.
        /// </summary>
        internal UnityEngine.Texture DameTextura(string NombreTextura, Asset GameObject)
        {
            return DameTextura(NombreTextura, "maintexture", GameObject);
        }

        /// <summary>
        /// Looks up the photo bank by texture name. It returns the processed texture and its linked
        /// objects, or null and a null list when the name is missing.
        /// </summary>
        internal UnityEngine.Texture DameTextura(string NombreTextura, out List<ObjetosAsociadosATexturas> GameobjectsAsociados)
        {
            TexturaEscena TexturaEscena = SIX2D.BancoFotos.DameTextura(NombreTextura);
            if (TexturaEscena != null)
            {
                GameobjectsAsociados = TexturaEscena.GameObjectsAsociados;
                return TexturaEscena.TexturaProcesada;
            }
            GameobjectsAsociados = null;
            return null;
        }

        /// <summary>
        /// The list created here is overwritten by the out parameter of the call, and the rotation
        /// passed is 0.
        /// </summary>
        internal UnityEngine.Texture DameTextura(string NombreTextura, string Propiedad, Asset GameObject)
        {
            List<ObjetosAsociadosATexturas> GameobjectsAsociados = new List<ObjetosAsociadosATexturas>();
            return DameTextura(NombreTextura, Propiedad, GameObject, 0, out GameobjectsAsociados);
        }

        
        /// <summary>
        /// The result depends only on NombreTextura. Both a missing name and an exception from the
        /// lookup give a null texture and a null list.
        /// </summary>
        internal UnityEngine.Texture DameTextura(string NombreTextura, string Propiedad, Asset GameObject, float RotateAngle, out List<ObjetosAsociadosATexturas> GameObjectsAsociados)
        {
            try
            {
                TexturaEscena TexturaEscena = SIX2D.BancoFotos.DameTextura(NombreTextura);
                if (TexturaEscena != null)
                {
                    GameObjectsAsociados = TexturaEscena.GameObjectsAsociados;
                    return TexturaEscena.TexturaProcesada;
                }
                GameObjectsAsociados = null;
                return null;
            }
            catch (Exception)
            {
                GameObjectsAsociados = null;
                return null;
            }

        }

        internal List<AssetMMLoad> DameListadeAssets(bool IncluirSubAssets)
        {
            return DameListadeAssets(IncluirSubAssets, "");
        }

        /// <summary>
        /// Sorts the shared Assets list in place, so its order changes for every other reader. Only
        /// assets marked Instanciar are returned, and sub-assets only when requested. The search is
        /// a case-insensitive substring match on the public name, so "casa" matches "MiCasa", and
        /// an empty search applies no name filter.
        /// </summary>
        internal List<AssetMMLoad> DameListadeAssets(bool IncluirSubAssets, string NombreBusqueda)
        {
            Assets.Sort();
            if (IncluirSubAssets == false)
            {
                if (NombreBusqueda == "")
                    return Assets.FindAll(e => e.EsSubAsset == false && e.Instanciar == true);
                else
                    return Assets.FindAll(e => e.EsSubAsset == false && e.Instanciar == true && e.NombreAssetPublico.IndexOf(NombreBusqueda, StringComparison.InvariantCultureIgnoreCase) != -1);
            }
            else
            {
                if (NombreBusqueda == "")
                    return Assets.FindAll(e => e.Instanciar == true);
                else
                    return Assets.FindAll(e => e.Instanciar == true && e.NombreAssetPublico.IndexOf(NombreBusqueda, StringComparison.InvariantCultureIgnoreCase) != -1);
            }
        }

        /// <summary>
        /// Sets the same visibility on every city.
        /// </summary>
        internal void CiudadesVisibles(bool isOn)
        {
            int Length1 = Ciudades.Count;
            for (int j = 0; j < Length1; j++)
            {
                Ciudades[j].Visible = isOn;
            }
        }

        /// <summary>
        /// A new ID is added and returns true. For an existing ID, whichever copy has an empty
        /// XMLAssetDB receives the other's. If the stored bundle is of type MM with no AssetBundle
        /// loaded, it returns true and leaves the caller's reference alone. Otherwise the caller's
        /// reference is switched to the stored bundle and it returns false.
        /// </summary>
        public bool AddBundle(ref Bundle Bundle)
        {
            string IDBundle = Bundle.IDBundle;
            Bundle existe = Bundles.Find(e => e.IDBundle == IDBundle);
            if(existe == null)
            {
                Bundles.Add(Bundle);
                return true;
            }
            else
            {
                if (existe.XMLAssetDB == "" && Bundle.XMLAssetDB != "")
                    existe.XMLAssetDB = Bundle.XMLAssetDB;

                if (existe.XMLAssetDB != "" && Bundle.XMLAssetDB == "")
                    Bundle.XMLAssetDB = existe.XMLAssetDB;


                if(existe.AssetBundle == null && existe.mm == MMtype.MM)                
                    return true;
                                

                Bundle = existe;
                return false;
            }            
        }

        /// <summary>
        /// Disposes every bundle and then empties the list. Close calls this.
        /// </summary>
        internal void ReleaseBundles()
        {
            int length = Bundles.Count;
            for (int i = 0; i < length; i++)
            {
                Bundles[i].Dispose();
            }
            Bundles.Clear();
        }

        internal Bundle DameBundlebyID(string IDBundle)
        {
            return DameBundlebyID(IDBundle, true);
        }

        /// <summary>
        /// Bundles flagged EstoyDescargado are skipped as if they were absent. A miss logs an error
        /// only when MostrarError is true.
        /// </summary>
        internal Bundle DameBundlebyID(string IDBundle, bool MostrarError)
        {
            Bundle find = Bundles.Find(e => e.IDBundle == IDBundle && e.EstoyDescargado == false);
            if (find != null)
            {
                return find;
            }
            else
            {
                if(MostrarError) DebugPTW.LogError("DameBundlebyID: Bundle no encontrado: '" + IDBundle + "'");
                return null;
            }
        }
        public List<Bundle> crearListaBundles(string Bundles)
        {
            return crearListaBundles(new StringBuilder(Bundles));
        }
        /// <summary>
        /// Walks the "bundle" nodes, refilling XML2 with the next node on each pass. It reads the
        /// ID, DB path, bundle file and MM type of each one. A repeated idbundle keeps the first
        /// entry, and the result is sorted before it is returned.
        /// </summary>
        public List<Bundle> crearListaBundles(StringBuilder Bundles)
        {
            List<Bundle> BundlesFromXML = new List<Bundle>();
            PTW_XML XML = new PTW_XML();
            XML.XML = Bundles;
            PTW_XML XML2 = new PTW_XML();
            XML2.XML = XML.NodotoStringBuilder("bundle");
            BundlesFromXML = null;
            BundlesFromXML = new List<Bundle>();
            while (!XML.EOF)
            {
                string IDBundle = XML2.Nodo("idbundle");
                Bundle exist = BundlesFromXML.Find(e => e.IDBundle == IDBundle);
                if (exist == null)
                {
                    Bundle Bundle = new Bundle();
                    Bundle.IDBundle = IDBundle;
                    Bundle.PathDB = XML2.Nodo("pathDB");
                    Bundle.BundlefileTablaBundles = XML2.Nodo("BundleFile");
                    Bundle.mm = (MMtype)XML2.ToINT(XML2.Nodo("mm"));                    
                    BundlesFromXML.Add(Bundle);                    
                }
                XML2.XML = XML.NodotoStringBuilder("bundle");
            }

            BundlesFromXML.Sort();

            return BundlesFromXML;
        }



        /// <summary>
        /// Null is ignored. Segment speeds are computed only when the path is first added, so
        /// adding the same path again neither recomputes nor duplicates it.
        /// </summary>
        internal void PathActivos_Add(PathGameObject Path)
        {
            if (Path == null) return;            
            if (!PathsActivos.Contains(Path))
            {
                Path.CalcularVelocidadesSegmentos();
                PathsActivos.Add(Path);
            }
        }
        internal void PathActivos_Remove(PathGameObject Path)
        {
            PathsActivos.Remove(Path);
        }

        internal PathAsincrono PathsActivosAsincronos_Add(
            PathGameObject PathActivo, 
            float PorcentajeInicioAnimacion,
            bool inverseAnimation, 
            int times, 
            bool pingPong, 
            float time, 
            bool anularTraslacion, 
            bool ejecutaryMantener, 
            VM_PTW vM_PTW, 
            bool EjecutadoFromBasix)
        {
            // The match is by PathID. An existing entry is reinitialised with the new settings,
            // except for vM_PTW, which Reinit does not receive, and the same instance is returned.
            PathAsincrono find = PathsAsincronosActivos.Find(e => e.Path.PathID == PathActivo.PathID);
            if (find != null)
            {
                find.Reinit(
                    PorcentajeInicioAnimacion,
                    inverseAnimation,
                    times,
                    pingPong,
                    time,
                    anularTraslacion,
                    ejecutaryMantener,
                    EjecutadoFromBasix);
            }
            if (find == null)
            {
                PathAsincrono PathActivoAsincrono = new PathAsincrono(
                    PathActivo, 
                    PorcentajeInicioAnimacion,
                    inverseAnimation,
                    times,
                    pingPong,
                    time,
                    anularTraslacion,
                    ejecutaryMantener,
                    vM_PTW,
                    EjecutadoFromBasix);
                PathsAsincronosActivos.Add(PathActivoAsincrono);
                return PathActivoAsincrono;
            }
            else
                return find;
        }

        /// <summary>
        /// A reverse animation starts at percentage 1 and a forward one at 0, so reversing plays
        /// from the end back to the start.
        /// </summary>
        internal PathAsincrono PathsActivosAsincronos_Add(
            PathGameObject PathActivo, 
            bool inverseAnimation,
            int times,
            bool pingPong,
            float time,
            bool anularTraslacion,
            bool ejecutaryMantener = false,
            VM_PTW vM_PTW = null,
            bool EjecutadoFromBasix = false)
        {
            return PathsActivosAsincronos_Add(PathActivo,(inverseAnimation)?1:0, inverseAnimation, times, pingPong, time, anularTraslacion, ejecutaryMantener, vM_PTW, EjecutadoFromBasix);
        }

        /// <summary>
        /// Goes through the path's running PathAsincrono. A path with none leads to a call with
        /// null, which does nothing.
        /// </summary>
        internal void PathsActivosAsincronos_Remove(PathGameObject Path)
        {
            if (Path != null)
            {
                PathsActivosAsincronos_Remove(Path.PathAsincronoEjecutandose);
            }
        }
        /// <summary>
        /// Clears the path's back reference before disposing, so the path no longer points to a
        /// disposed runner. Exceptions are swallowed, so removal never throws to the caller.
        /// </summary>
        internal void PathsActivosAsincronos_Remove(PathAsincrono PathActivo)
        {
            try
            {
                if (PathActivo != null)
                {
                    if(PathActivo.Path != null) PathActivo.Path.PathAsincronoEjecutandose = null;
                    PathActivo.Dispose();
                    PathsAsincronosActivos.Remove(PathActivo);
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Walks backwards because each removal shrinks the list. The final Clear empties anything
        /// a failed removal left behind.
        /// </summary>
        public void PathsAsincronosActivosClear()
        {
            int numer = PathsAsincronosActivos.Count;
            for (int i = PathsAsincronosActivos.Count - 1; i >= 0; i--)
            {
                try
                {
                    PathsActivosAsincronos_Remove(PathsAsincronosActivos[i]);
                }
                catch (Exception)
                {

                }
            }
            PathsAsincronosActivos.Clear();
        }
        
        /// <summary>
        /// Matches the bundle by the IDBundle node inside the given XML and stores the whole text
        /// on it. If no bundle matches, nothing changes.
        /// </summary>
        internal void CargarXMLAssetDB(List<Bundle> BundlesACargar, string XMLAssetDB)
        {
            PTW_XML XML = new PTW_XML(XMLAssetDB);
            string IDBundle = XML.Nodo("IDBundle");
            Bundle find = BundlesACargar.Find(e => e.IDBundle == IDBundle);
            if (find != null) find.XMLAssetDB = XMLAssetDB;
        }

        

        internal Asset DameAsset(long assetID, bool v = false)
        {            
            return null;
        }

        internal AssetMMLoad DameAssetMMLoad(long assetID, bool v)
        {
            return null;
        }

        /// <summary>
        /// Tears down the scene: kiosk mode, Six list, bundles, environment, static meshes,
        /// materials, helper state, cameras, asynchronous and active paths, cities, editor
        /// selection, and finally the downloaded bundles.
        /// </summary>
        internal void Close()
        {
            helperPTW.ModoKiosko.enabled = false;
            Sixs.Clear();
            ReleaseBundles();
            EnviromentPTW.EnviromentPTW_Controller.CloseEscena();            
            DisposeMeshPTW();
            DisposeMallasParaEliminar();
            MaterialesReferenciados.DisposeMateriales();
            helperPTW.Dispose();
            CamarasControllers.Clear();
            PathsAsincronosActivosClear();
            PathsActivos.Clear();
            Ciudades.Clear();
            EditorObjectSelection_V12.CloseEscena();
            HTTPPTW.DisposeBundlesDescargados(); 
        }
        /// <summary>
        /// Destroys immediately, not at the end of the frame, so the meshes are gone before Close
        /// continues.
        /// </summary>
        private void DisposeMallasParaEliminar()
        {
            int length = MallasParaEliminar.Count;
            for (int i = 0; i < length; i++)
            {
                UnityEngine.Object.DestroyImmediate(MallasParaEliminar[i]);
            }
        }
        private void DisposeMeshPTW()
        {
            int length = MeshPTW.Count;
            for (int i = 0; i < length; i++)
            {
                MeshPTW[i].Dispose();
            }
        }
        /// <summary>
        /// Same lookup as DameBundlebyID, but a miss just returns null without logging.
        /// </summary>
        internal Bundle DameAssetBundle(string IDbundle)
        {
            Bundle find = Bundles.Find(e => e.IDBundle == IDbundle && e.EstoyDescargado == false);
            if (find != null)
            {
                return find;
            }
            return null;
        }

        internal UnityEngine.Object DameObjeto(string IDbundle, string Prefab)
        {
            ObjetosBundle ObjetosBundle;
            return DameObjeto(IDbundle, Prefab, out ObjetosBundle);
        }
        /// <summary>
        /// "obj" is matched case-insensitively, so "OBJ" also reads from the OBJ bank. Any other ID
        /// first goes to a loaded bundle. Without one, the ID is read as a TipodeBundle: Cota and
        /// Carpeta give a new empty GameObject on every call, and every other type logs the missing
        /// prefab and returns null.
        /// </summary>
        internal UnityEngine.Object DameObjeto(string IDbundle, string Prefab, out ObjetosBundle ObjetosBundle)
        {
            ObjetosBundle = null;
            if (IDbundle == "2")//MM no cargado                 
                return null;

            if (IDbundle.ToLower() == "obj")
            {
                GameObject GameObject = BancoObjetosOBJ.DameObjeto(Prefab);
                if (GameObject != null)
                    return GameObject;
                else
                    return null;
            }

            Bundle Bundle = DameAssetBundle(IDbundle);
            if (Bundle != null)
            {                                                
                ObjetosBundle = Bundle.LoadAsset(Prefab);
                if (ObjetosBundle != null)
                {
                    return ObjetosBundle.Object;
                }
                return null;
            }
            else
            {
                switch ((TipodeBundle)IDbundle.ToINT())
                {
                    case TipodeBundle.Cota:
                        return new GameObject() { name = "cota" };
                    case TipodeBundle.Carpeta:
                        return new GameObject() { name = "carpeta" };
                    case TipodeBundle.DiapositivaRoot:                    
                        DebugPTW.LogError("Prefab no encontrado: '" + Prefab + "'");
                        return null;
                    case TipodeBundle.AssetStoreBundle:                    
                        DebugPTW.LogError("Prefab no encontrado: '" + Prefab + "'");
                        return null;
                    default:
                        DebugPTW.LogError("Prefab no encontrado: '" + Prefab + "'");
                        return null;
                }
            }
        }
        /// <summary>
        /// NO TOCAR. Usado por CLONAR. Por que se clona un gameObject existente no gestionado por la escena.
        /// </summary>
        public void AddAsset(long Diapositiva, AssetMMLoad asset, bool Asociarpath = true, bool UpdateLayers = true, bool LLamadodesdeCLonarOK = false)
        {
            // A null asset is logged and ignored.
            if (asset == null)
            {
                DebugPTW.Log("AddAset Null");
                return;
            }            

            if (LLamadodesdeCLonarOK == false)
            {                                
                if (asset.Objeto2D == false)
                {
                    if (asset._GameObject != null)
                        asset._GameObject.transform.SetParent(DiapositivaROOT._GameObject.transform);
                }
                
            }

            AddAsset(asset, UpdateLayers);
            return;
        }
        public void AddAsset(AssetMMLoad asset, bool UpdateLayer = true)
        {
            if (asset == null) return;            
            return;
        }

        /// <summary>
        /// The delegate reads helperPTW.escenaMM on each call, not this instance, so it reports on
        /// whichever scene the helper holds at that moment.
        /// </summary>
        internal Func<bool> InstanciandoAssetFunc()
        {
            return new Func<bool>(() =>
            {
                return helperPTW.escenaMM.InstanciandoAsset;
            });
        }

        /// <summary>
        /// Wraps the single GameObject in a list and returns the list-based coroutine unstarted, so
        /// the caller must run it.
        /// </summary>
        internal IEnumerator<float> CargarMaterialesReferenciados(ProgresoPTW progreso2, ProgresoPTW progreso3, GameObject Asset)
        {
            List<GameObject> Assets = new List<GameObject>();
            Assets.Add(Asset);
            return CargarMaterialesReferenciados(progreso2, progreso3, Assets);
        }

        /// <summary>
        /// Rebinds the material to the shader found by the same name, then tries the "Legacy
        /// Shaders/" prefix. It falls back to Standard only when the name contains "Error", and
        /// otherwise leaves the shader unchanged. The render queue is saved and restored because
        /// assigning a shader in Unity resets it.
        /// </summary>
        public void ComprobarShaders(ref Material Material)
        {
            //cargar los shaders si no existen
            Shader Shader = Shader.Find(Material.shader.name);
            int Queue = Material.renderQueue;
            if (Shader != null)
            {
                Material.shader = Shader;                
            }
            else
            {
                Shader = Shader.Find("Legacy Shaders/" + Material.shader.name);
                if (Shader != null)
                    Material.shader = Shader;
                else
                    if (Material.shader.name.IndexOf("Error") != -1)
                {
                    DebugPTW.LogError("Shader con Error!!! '" + Material.shader.name + "' Aplicando el Standard:" + Material.name);
                    Shader = Shader.Find("Standard");
                    Material.shader = Shader;
                }
            }

            Material.renderQueue = Queue;
        }

        /// <summary>
        /// Only materials whose name starts with "_#" and is longer than two characters count as
        /// shared. For example, "_#abc" qualifies but "Wood_#" does not. Materials not yet
        /// registered are queued once each, and every renderer holding at least one shared material
        /// is kept for AplicarMateriales.
        /// </summary>
        internal IEnumerator<float> CargarMaterialesReferenciados(ProgresoPTW progreso2, ProgresoPTW progreso3, List<GameObject> Assets)
        {
            ReleaseBundlesDescargados();
            List<Material> MaterialesaCargar = new List<Material>();
            List<Renderer> MRAsignarMaterial = new List<Renderer>();
            int length = Assets.Count;
            for (int n = 0; n < length; n++)
            {
                Renderer[] Renderers = Assets[n].GetComponentsInChildren<Renderer>(true);
                int lengthMeshRenderer = Renderers.Length;
                for (int j = 0; j < lengthMeshRenderer; j++)
                {
                    Material[] Materiales = Renderers[j].sharedMaterials;
                    int lengthMateriales = Materiales.Length;
                    bool MR = false;
                    for (int m = 0; m < lengthMateriales; m++)
                    {
                        try
                        {
                            if (Materiales[m] != null)
                            {
                                //Solo si son materiales compartido los cargo.
                                if (Materiales[m].name.Length > 2 && Materiales[m].name.IndexOf("_#", 0, 2, StringComparison.InvariantCulture) != -1)
                                {
                                    MR = true;
                                    if (MaterialesReferenciados.DameMaterialReferenciado(Materiales[m].name) == null)
                                    {
                                        MaterialesaCargar.AddIfnoExist<Material>(Materiales[m]);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.LogError("Error: " + e.Message);
                        }
                    }
                    if (MR)
                    {
                        MRAsignarMaterial.Add(Renderers[j]);
                    }
                }
            }

            #region Cargo materiales
            progreso2.Init(helperPTW.Traducir("Loading Materials"), MaterialesaCargar.Count, TipoBarraProgreso.numero);
            progreso2.value = 0;
            length = MaterialesaCargar.Count;
            for (int i = 0; i < length; i++)
            {
                // Updates the bar and yields once every ten materials, at i = 0, 10, 20 and so on.
                if (i % 10 == 0)
                {
                    progreso2.value = i;
                    yield return 0f;
                }
                // Removing "_#" gives the code name. For example, "_#abc" becomes "abc", so the
                // URL is ServidorURL + "/SIX/bundles/mat/abc_" + platform + ".unity3d".
                string CodeNameMaterial = MaterialesaCargar[i].name.Replace("_#", "");
                string newMaterial = helperPTW.ServidorURL + "/SIX/bundles/mat/" + CodeNameMaterial + "_" + helperPTW.Plataforma() + ".unity3d";
                progreso3.Init("Download progress", 1, TipoBarraProgreso.porcentaje);
                if (MaterialesReferenciados.DameMaterialReferenciado(CodeNameMaterial) == null)
                {
                    DebugPTW.Log(newMaterial);
                    // Version 0 is passed to the cache. Inside the wait loop, the coroutine yields
                    // and updates the download bar only on passes where Timer1 reports it has
                    // finished.
                    WWW www = WWW.LoadFromCacheOrDownload(newMaterial, 0);
                    TimerPTW Timer1 = new TimerPTW(1000, true, true, true);
                    while (!www.isDone)
                    {
                        if (Timer1.Terminado)
                        {
                            yield return 0f;
                            progreso3.value = www.progress;
                        }
                    }
                    progreso3.value = 1;

                    if (string.IsNullOrEmpty(www.error) && www.assetBundle != null)
                    {
                        try
                        {
                            // The bundle must contain a prefab named after the original material
                            // name plus "_prefab". Its renamed material is shader-checked and
                            // registered, and the bundle is kept for a later Unload(false).
                            GameObject GameObject = www.assetBundle.LoadAsset<GameObject>(MaterialesaCargar[i].name + "_prefab");

                            //Mal uso el primero y espero que siempre sea el mismo
                            MaterialesaCargar[i] = GameObject.GetComponentInChildren<MeshRenderer>(true).sharedMaterial;
                            MaterialesaCargar[i].name = CodeNameMaterial;
                            Material MaterialReferenciado = MaterialesaCargar[i];
                            ComprobarShaders(ref MaterialReferenciado);
                            MaterialesReferenciados.Add(MaterialesaCargar[i]);
                            BundlesParaLiberarDespuesdeCargarLaEscena.Add(www.assetBundle);
                        }
                        catch (Exception)
                        {
                            DebugPTW.LogError("Error Cargando Materiales Referenciados:" + www.url);
                        }
                    }
                    else
                    {
                        DebugPTW.LogError("Error Cargando Materiales Referenciados:" + www.error);
                    }
                }
                else
                {
                    DebugPTW.Log("Material ya Cargado");
                }
            }
            #endregion

            #region
            //En el caso que se quiera cargar dinamicamente materiales compartidos desde el servidor            
            MaterialesReferenciados.AddRange(MaterialesaCargar);
            #endregion


            length = MRAsignarMaterial.Count;
            progreso2.Init(helperPTW.Traducir("Apply Materials"), length, TipoBarraProgreso.numero);
            progreso2.value = 0;
            yield return 0f;
            // Renderers receive the registered materials before the asset controllers finish
            // below.
            AplicarMateriales(MRAsignarMaterial);



            length = Assets.Count;
            List<MaterialPropiedad_ControllerAsset> MPC = new List<MaterialPropiedad_ControllerAsset>();

            // Every controller runs step 1 before any controller runs step 2, which is why two
            // separate loops are used.
            for (int i = 0; i < length; i++)
            {
                MaterialPropiedad_ControllerAsset MC = Assets[i].GetComponentInChildren<MaterialPropiedad_ControllerAsset>();
                if (MC != null)
                {
                    MC.FinAplicarMaterialStep1();
                    MPC.Add(MC);
                }
            }

            length = MPC.Count;
            for (int i = 0; i < length; i++)
            {
                MaterialPropiedad_ControllerAsset MC = MPC[i];
                if (MC != null)
                    MC.FinAplicarMaterialStep2();
            }

            MPC.Clear();

        }
        /// <summary>
        /// Every asynchronous path is reset to 0 first. Paths started from Basix are then removed
        /// from the list, while the others stay for EnterPlayMode to restart.
        /// </summary>
        internal void ExitPlayMode()
        {
            EjecutandoJuego = false;

            int numer = PathsAsincronosActivos.Count;
            for (int i = 0; i < numer; i++)
            {
                PathsAsincronosActivos[i].Path.Refresh(0);
            }


            List<PathAsincrono> PathsAsincronosEjecutandoseporBasix = PathsAsincronosActivos.FindAll(q => q.EjecutadoFromBasix == true);
            numer = PathsAsincronosEjecutandoseporBasix.Count;
            for (int i = 0; i < numer; i++)
            {
                PathsAsincronosActivos.Remove(PathsAsincronosEjecutandoseporBasix[i]);
            }

        }

        /// <summary>
        /// Restarts each remaining asynchronous path with its stored settings.
        /// </summary>
        internal void EnterPlayMode()
        {
            EjecutandoJuego = true;
            int autom = PathsAsincronosActivos.Count;
            for (int i = 0; i < autom; i++)
            {
                PathsAsincronosActivos[i].Reinit();
            }
        }

        /// <summary>
        /// Swaps each shared material for the registered one of the same name. Unity's
        /// sharedMaterials returns a copy of the array, so the edited array is written back only
        /// when at least one slot changed.
        /// </summary>
        public void AplicarMateriales(List<Renderer> Renderers)
        {
            int length2 = Renderers.Count;
            for (int n = 0; n < length2; n++)
            {
                Material[] Materiales = Renderers[n].sharedMaterials;
                int lengthMateriales = Materiales.Length;
                bool MR = false;
                for (int m = 0; m < lengthMateriales; m++)
                {
                    if (Materiales[m] != null)
                    {
                        Material MaterialR = MaterialesReferenciados.DameMaterialReferenciado(Materiales[m].name);
                        if (MaterialR != null)
                        {
                            Materiales[m] = MaterialR;
                            MR = true;
                        }
                    }
                }
                if (MR)
                {
                    Renderers[n].SetsharedMaterials(Materiales);
                }
            }
        }

        /// <summary>
        /// MallasParaEliminar is static, so the mesh is destroyed by Close of any scene.
        /// </summary>
        internal void AddMeshEliminar(Mesh msh)
        {
            MallasParaEliminar.Add(msh);
        }

        /// <summary>
        /// Returns null when no Six has that ID.
        /// </summary>
        internal Six DameSix(long sixid)
        {
            return Sixs.Find(e => e.SixID == sixid);
        }

        /// <summary>
        /// Disposes the song, sound and OBJ banks only. The photo and shared-material banks are not
        /// touched here.
        /// </summary>
        internal void ClearBancos()
        {
            BancoCanciones.Dispose();
            BancodeSonidos.Dispose();
            BancoObjetosOBJ.Dispose();
        }

        /// <summary>
        /// The controller is marked Eliminado before UpdatePathActivos, so the camera's path is
        /// left out of the rebuilt list. The montage panel of the active Six is then reinitialised.
        /// </summary>
        internal void BorrarCamara(CinemachinePTW camara)
        {
            int LengthSixs = Sixs.Count;
            for (int j = 0; j < LengthSixs; j++)
            {
                Sixs[j].BorrarCamara(camara);
            }
            camara.DrawCamara_Controller.Eliminado = true;
            UpdatePathActivos();
            helperPTW.CintaMain_MeshEditor.CursorGeneral.PanelMontajeEscena.Init(helperPTW.SixActivo.SixMontajeActivo, true);
            CamarasControllers.Remove(camara.DrawCamara_Controller);
        }

        /// <summary>
        /// Adds the city only if it is not already in the list.
        /// </summary>
        internal void CiudadesAdd(CScapePTW cScape)
        {
            Ciudades.AddIfnoExist(cScape);
        }

        internal void CiudadesRemove(CScapePTW cScape)
        {
            Ciudades.Remove(cScape);
        }

        /// <summary>
        /// Starts one FromXML coroutine per city, using the XML stored on that city.
        /// </summary>
        internal IEnumerator<float> CrearCiudades()
        {
            int length = Ciudades.Count;
            for (int n = 0; n < length; n++)
            {
                Timing.WaitUntilDone(Timing.RunCoroutine(Ciudades[n].FromXML(Ciudades[n].XMLLoad, true)));
            }
            yield return 0;
        }

        /// <summary>
        /// Resets both modified flags after loading. The scene is editable only when the Six
        /// belongs to the user and there is no lobby or metaverse connection.
        /// </summary>
        internal void FinCargaFichero()
        {
            Modificada = false;
            EnviromentPTW.Modificado = false;
            Editable = helperPTW.EsMioelSIX && !HelperNetWork.ConectadoaLobby_o_Metaverso;
        }

        /// <summary>
        /// After a removal, k and the length are both decreased, so the element that slides into
        /// slot k is still checked. For example, with [A from Basix, B], A is removed at k = 0, k
        /// goes back to 0, and B is then examined.
        /// </summary>
        internal void StopGame()
        {
            int PathAsincronosLength = PathsAsincronosActivos.Count;
            for (int k = 0; k < PathAsincronosLength; k++)
            {
                if (PathsAsincronosActivos[k].EjecutadoFromBasix)
                {
                    PathsAsincronosActivos.Remove(PathsAsincronosActivos[k]);
                    k--;
                    PathAsincronosLength--;
                }
            }
        }

        internal string DameAssetNombreAssetPublico(long iDAsset)
        {
            return "No Implementado!!!";
        }

        /// <summary>
        /// Marks null entries and zero paths belonging to the given asset, and removes them after
        /// the scan so that removal does not shift the indices being walked.
        /// </summary>
        internal void EliminarPathsCero(Asset asset)
        {
            List<PathGameObject> PathsaEliminar = new List<PathGameObject>();
            int length = PathActivosCount;

            for (int i = 0; i < length; i++)
            {
                if (PathsActivos[i] == null || (PathsActivos[i].Asset != null && PathsActivos[i].Asset.IDAsset == asset.IDAsset && PathsActivos[i].EsPathCero))
                {
                    PathsaEliminar.Add(PathsActivos[i]);
                }
            }

            length = PathsaEliminar.Count;

            for (int i = 0; i < length; i++)
            {
                PathActivos_Remove(PathsaEliminar[i]);
            }
        }

        /// <summary>
        /// Forwards the exit to every city.
        /// </summary>
        internal void ExitMakeEnviroment()
        {
            int length = Ciudades.Count;
            for (int i = 0; i < length; i++)
                Ciudades[i].ExitMakeEnviroment();
        }

        /// <summary>
        /// Forwards the entry to every city.
        /// </summary>
        internal void EnterMakeEnviroment()
        {
            int length = Ciudades.Count;
            for (int i = 0; i < length; i++)
                Ciudades[i].EnterMakeEnviroment();
        }



        /// <summary>
        /// Returns the file text as rewritten by the materials and shaders helper.
        /// </summary>
        internal string PostProcesarFichero(string FicheroXML)
        {
            FicheroXML = helperPTW.MaterialesyShaders.PostProcesarFichero(FicheroXML);
            return FicheroXML;
        }
    }

}
