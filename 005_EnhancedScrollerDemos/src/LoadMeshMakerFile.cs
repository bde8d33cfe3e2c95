/*
 * Loads a packed MM scene file and turns it into Unity objects through a series of coroutines run
 * by the Timing scheduler. LoadFromBytes is the entry point. It reads the compressed XML header
 * and gathers and downloads the bundles the file depends on, then loads the scene banks and, when
 * merging, gives every asset a fresh ID. After that it builds meshes from the binary data that
 * follows the XML, parses each object node into Resultado, assigns materials, and finally extracts
 * nested MM objects from the downloaded bundles. RecomponerObjetos then builds the GameObject tree
 * from Resultado, wrapping each piece in an AssetMM hierarchy. The steps hand their state to each
 * other through instance fields (xml, fs, MeshsMakers, BundlesACargar, Resultado), so they must
 * run in this order on one instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MovementEffects;
using Rhetos.Utilities;
using UnityEngine;
using PorralCore;

        public class LoadMeshMakerFile
        {
        
        /// <summary>
        /// Bundles the file depends on. Either CargaListaBundlesaCargarYDescarcarBundles variant
        /// rebuilds this list from scratch, and the end of LoadFromBytes walks it to extract MM
        /// objects from every bundle that is not Unity3d.
        /// </summary>
        public List<Bundle> BundlesACargar;
        
        /// <summary>
        /// Root of the rebuilt object, created by RecomponerObjetos. SacarobjetosMMdelBundle
        /// renames it, stamps it with the asset ID and stores it in the bundle.
        /// </summary>
        public ObjetoInstanciado ObjetoInstanciado;
        
        /// <summary>
        /// Parsed contents of the file: the XML text plus the object list that LoadFromBytes fills.
        /// RecomponerObjetos reads only this field, so it needs a finished LoadFromBytes on the
        /// same instance.
        /// </summary>
        public FicheroMeshesPTW Resultado;
        
        /// <summary>
        /// Stream over the whole file. LoadXML leaves it positioned just past the XML block.
        /// CargarMallas passes it by ref to MeshExtensions.FromBytes, so each mesh with geometry
        /// reads from the current position. Meshes must therefore be read once, in file order,
        /// after a single LoadXML.
        /// </summary>
        public ArrayBytesStreamPTW fs;

        /// <summary>
        /// Entries built by CargarMallas, one per mesh node that produced an entry, in node order.
        /// An object's IndexMalla is used as a position in this list, both to attach its mesh and
        /// in the filter that decides whether the object is kept.
        /// </summary>
        public List<MeshPTW> MeshsMakers;
        
        public static Material MaterialFade;
        
        public static Material MaterialOpaco;
        
        public static Material MaterialTransparente;
        
        /// <summary>
        /// Set by init. LoadFromBytes clears it once objects and materials are parsed, before
        /// bundle extraction starts.
        /// </summary>
        internal bool Cargandofichero;
        
        /// <summary>
        /// Set by init and again by LoadFromBytes. CargarMallas clears it when the XML reader
        /// reaches the end of the mesh nodes.
        /// </summary>
        private bool CargandoMallas;
        
        /// <summary>
        /// Decompressed XML of the file, set by LoadXML. RenombrarIDs replaces it with a copy whose
        /// IDs are rewritten, and every later step parses this field, so they all see the renamed
        /// IDs.
        /// </summary>
        public string xml;
        
        /// <summary>
        /// Last bundle download request. It is kept in a field so its assetBundle, bytes and url
        /// can be read after its wait loop ends.
        /// </summary>
        private HttpwebrequestPTW web;

        /// <summary>
        /// File format version read from the "Ver" node. Values below 1 make LoadFromBytes read the
        /// legacy object fields.
        /// </summary>
        private int VersionFicheroXMLCargado;

        public LoadMeshMakerFile() {
            // Both loading flags read true from construction until the matching phase finishes.
            init();
        }
        
        /// <summary>
        /// Builds MeshsMakers from the "mesh" nodes of xml. Nodes with geometry are decoded from
        /// fs. Nodes without geometry become placeholder entries whose kind comes from their "T"
        /// node. Progreso2 counts nodes and Progreso3 shows bundle download progress.
        /// </summary>
        public IEnumerator<float> CargarMallas(byte[] BytesFichero, string xml, ProgresoPTW Progreso2, ProgresoPTW Progreso3) {
            this.CargandoMallas = true;
            var XML = new PTW_XML(xml);
            this.MeshsMakers =  new List<MeshPTW>();
            // "num" only sizes the progress bar. The loop stops when the XML reader reports EOF,
            // not after numeroMallas nodes.
            var numeroMallas = XML.ToINT32(XML.Nodo("num", "", "0",true, false, false));
            Progreso2.Init("Loading Meshes", numeroMallas, TipoBarraProgreso.Discreta);

            int index = 0;
            Progreso3.Init("Download Objects", 1f, TipoBarraProgreso.Continua);
            // The first node is read before the loop and each following one at the end of a pass.
            // The EOF test therefore runs right after the read that went past the last node, and
            // that read is never processed.
            var NodoMesh = XML.Nodo("mesh", "", "0",true, false, false);
            var Timer = new TimerPTW(250f, true, true, false);
            while (!XML.EOF) {
                
                index++;
                Progreso2.value = index;
                Progreso3.value = 1f;
                // A frame is yielded only when the timer reports finished, so several meshes can
                // be built within one frame.
                if (Timer.Terminado)
                {
                    yield return Timing.WaitForOneFrame;
                }
                
                PTW_XML XMLMesh = new PTW_XML(NodoMesh);
                // A non-zero "sizebytes" means the mesh geometry sits in fs at the current
                // position. Zero means the node carries only a description, handled in the else
                // branch.
                if (XMLMesh.ToINT32(XMLMesh.Nodo("sizebytes", "", "0",true, false, false)) != 0) {
                    Mesh Malla = new Mesh();
                    MeshPTW mP = new MeshPTW();
                    mP.Nombre = XMLMesh.Nodo("n", "", "0", true, false, false);
                    // FromBytes fills Malla and returns, through out parameters, the mesh kind,
                    // material names, face bytes, shared indices and the UV painting flag straight
                    // into mP.
                    MeshExtensions.FromBytes(Malla, NodoMesh, ref fs, out TipodeMayaMeshMaker TipodeMayaMeshMaker, out mP._MaterialsName, out mP.FacesBytes, out mP.SharedIndices, out mP.GenerarUVpintarRealTime);
                    // Normals are recalculated before tangents because Unity derives tangents from
                    // normals and UVs.
                    Malla.RecalculateBounds();
                    Malla.RecalculateNormals();
                    Malla.RecalculateTangents();
                    mP.TipodeMayaMeshMaker = TipodeMayaMeshMaker;
                    mP.Mesh = Malla;
                    // The name taken from the "n" node above is replaced here by the name
                    // FromBytes gave the mesh.
                    mP.Nombre = Malla.name;
                    mP.VerticesSoldados = XMLMesh.Tobool(XMLMesh.Nodo("VS", "", "0",true, false, false));
                    mP.FromShape = XMLMesh.Tobool(XMLMesh.Nodo("FS", "", "0",true, false, false));
                    MeshsMakers.Add(mP);
                }
                else
                {

                    // No geometry: the numeric "T" node is cast to the mesh kind, and the switch
                    // decides which entry, if any, is added.
                    String Nombre = XMLMesh.Nodo("n", "", "0", true, false, false);
                    TipodeMayaMeshMaker tipomesh = (TipodeMayaMeshMaker)XMLMesh.Nodo("T", "", "0", true, false, false).ToINT();
                    switch (tipomesh)
                    {
                        // These kinds add no entry to MeshsMakers when they arrive without bytes.
                        case TipodeMayaMeshMaker.MeshMakerHabitacion:
                        case TipodeMayaMeshMaker.MeshMakerProp:
                        case TipodeMayaMeshMaker.MeshMakerPropUV:
                        case TipodeMayaMeshMaker.MeshMakerMesh:
                        case TipodeMayaMeshMaker.MeshMakerMesh2:
                            break;

                        // An entry that points to an asset stored in a bundle rather than to
                        // geometry in this file.
                        case TipodeMayaMeshMaker.MeshMakerPTWSinMesh:
                            AssetDB AssetDB = new AssetDB();
                            StringBuilder sXMLDB = XMLMesh.NodotoStringBuilder("AssetDB", "", "0", true, false, false);
                            AssetDB.FromXML(sXMLDB);
                            // AssetDB parsing moved the reader forward, so the reader is rewound
                            // before "XMLAssetDB" is looked up in the same node.
                            XMLMesh.InitReadPosition();
                            AssetDB.Bundle.XMLAssetDB = XMLMesh.Nodo("XMLAssetDB", "", "0", true, false, false);
                            // A bundle already registered in the scene is reused, so it is not
                            // downloaded again.
                            var BundlecargadoEnMemoria = helperPTW.escenaMM.DameBundlebyID(AssetDB.Bundle.IDBundle, false);
                            if (BundlecargadoEnMemoria==null)
                            {
                                // The download runs only when AddBundle accepts the bundle. The
                                // URL joins the server, the bundle path, the bundle file name and
                                // the platform suffix, and version 0 is passed to
                                // LoadFromCacheOrDownload.
                                if (helperPTW.escenaMM.AddBundle(ref AssetDB.Bundle))
                                {
                                    var www = UnityEngine.WWW.LoadFromCacheOrDownload(helperPTW.ServidorURL + "/SIX/bundles/" + AssetDB.Bundle.PathDB + "/" + AssetDB.Bundle.BundlefileTablaBundles + "_" + helperPTW.Plataforma() + ".unity3d", 0);
                                    while (!www.isDone)
                                    {
                                        // While the download runs, its progress goes to Progreso3
                                        // and a frame is yielded whenever the timer reports
                                        // finished.
                                        Progreso3.value = www.progress;
                                        if (Timer.Terminado)
                                        {
                                            yield return Timing.WaitForOneFrame;
                                        }
                                    }
                                    AssetDB.Bundle.AssetBundle = www.assetBundle;
                                    www = null;
                                }
                            }
                            else
                            {
                                // The shared bundle object already in memory takes this node's
                                // XMLAssetDB text, which overwrites any value an earlier node set
                                // on the same bundle.
                                var Xmlassetdb = AssetDB.Bundle.XMLAssetDB;
                                AssetDB.Bundle = BundlecargadoEnMemoria;
                                AssetDB.Bundle.XMLAssetDB = Xmlassetdb;
                            }
                            // Asset references carry no Mesh. RecomponerObjetos instantiates them
                            // from AssetDB.Bundle.XMLAssetDB instead.
                            MeshPTW m = new MeshPTW();
                            m.TipodeMayaMeshMaker = TipodeMayaMeshMaker.MeshMakerPTWSinMesh;
                            m.Mesh = null;
                            m.Nombre = Nombre;
                            m.AssetDB = AssetDB;
                            MeshsMakers.Add(m);

                            break;

                        case TipodeMayaMeshMaker.Amasadora:
                            
                            // Amasadora, Grass and Trees entries only keep their "XMLAssetDB" text
                            // in XMLEspecifico, with no mesh and no AssetDB.
                            MeshPTW m2 = new MeshPTW();
                            m2.XMLEspecifico = XMLMesh.Nodo("XMLAssetDB", "", "0", true, false, false);
                            m2.TipodeMayaMeshMaker = TipodeMayaMeshMaker.Amasadora;
                            m2.Mesh = null;
                            m2.Nombre = Nombre;
                            m2.AssetDB = null;
                            MeshsMakers.Add(m2);
 
                            break;
                        case TipodeMayaMeshMaker.Grass:
                            MeshPTW m5 = new MeshPTW();
                            m5.XMLEspecifico = XMLMesh.Nodo("XMLAssetDB", "", "0", true, false, false);
                            m5.TipodeMayaMeshMaker = TipodeMayaMeshMaker.Grass;
                            m5.Mesh = null;
                            m5.Nombre = Nombre;
                            m5.AssetDB = null;
                            MeshsMakers.Add(m5);
                            break;
                        case TipodeMayaMeshMaker.Trees:
                            MeshPTW m6 = new MeshPTW();
                            m6.XMLEspecifico = XMLMesh.Nodo("XMLAssetDB", "", "0", true, false, false);
                            m6.TipodeMayaMeshMaker = TipodeMayaMeshMaker.Trees;
                            m6.Mesh = null;
                            m6.Nombre = Nombre;
                            m6.AssetDB = null;
                            MeshsMakers.Add(m6);
                            break;
                        default:
                            
                            // An unknown kind is logged but still added with its raw numeric kind,
                            // the same way as the specialised kinds.
                            DebugPTW.LogWarning("LoadMeshMakerFile.CargarMalla default!!!");
                            MeshPTW m3 = new MeshPTW();
                            m3.XMLEspecifico = XMLMesh.Nodo("XMLAssetDB", "", "0", true, false, false);
                            m3.TipodeMayaMeshMaker = tipomesh;
                            m3.Mesh = null;
                            m3.Nombre = Nombre;
                            m3.AssetDB = null;                            
                            MeshsMakers.Add(m3);
                            break;
                    }
                }
                // Reads the next node. Once the reader hits EOF, the while test ends the loop.
                NodoMesh = XML.Nodo("mesh", "", "0",true, false, false);
            }
            this.CargandoMallas = false;
        }
        
        /// <summary>
        /// Builds the GameObject tree for Resultado under a new root named after the asset. Each
        /// object's meshes are handled in order: an asset reference is instantiated, a PropUV mesh
        /// is painted onto the previously built clone, and any other mesh gets its own AssetMM.
        /// </summary>
        public IEnumerator<float> RecomponerObjetos(ProgresoPTW Progreso1, ProgresoPTW Progreso2, ProgresoPTW Progreso3) {

            FicheroMeshesPTW MeshPTW = this.Resultado;
            // The root's asset ID and name come from the AssetBundleStorePTW_Info node inside the
            // file XML.
            var XML_AssetStorePTW_Info = new  PTW_XML(MeshPTW.XML);
            var AssetStorePTW_Info = new AssetBundleStorePTW_Info();
            AssetStorePTW_Info.FromXML(XML_AssetStorePTW_Info.Nodo("AssetBundleStorePTW_Info", "", "0",true, false, false));
            this.ObjetoInstanciado = new ObjetoInstanciado(AssetStorePTW_Info.IDAsset);
            this.ObjetoInstanciado.Objeto = new GameObject();
            this.ObjetoInstanciado.Objeto.name = AssetStorePTW_Info.AssetName;
            XML_AssetStorePTW_Info.InitReadPosition();


            var maxvalue = MeshPTW.Objetos.Count;
            // Declared outside both loops, so it carries across objects. A PropUV mesh attaches to
            // the most recently built clone even when that clone came from an earlier object.
            AssetMM ClonePadre = null;

            Progreso3.gameObject.SetActive(true);
            Progreso3.value = 0f;
            Progreso3.Init("Make Objects", maxvalue, TipoBarraProgreso.Discreta);
            // One frame is yielded before the loop so the newly initialised bar can be drawn.
            yield return Timing.WaitForOneFrame;
            DateTime myDate = DateTime.Now;
            for (int i = 0; i < maxvalue; i++) {
                Progreso3.value++;
                // The test reads the millisecond part of the time taken on the previous pass. A
                // frame is yielded only when that part is a multiple of 50, for example 150 but
                // not 151.
                if ((myDate.Millisecond % 50) == 0) {
                    yield return Timing.WaitForOneFrame;
                }
                myDate = DateTime.Now;

                int countInterno = MeshPTW.Objetos[i].MeshPTW.Count;
                for (int n = 0; n < countInterno; n++) {
                    if (MeshPTW.Objetos[i].MeshPTW[n].TipodeMayaMeshMaker == TipodeMayaMeshMaker.MeshMakerPTWSinMesh)
                    {
                        
                        // The asset's XML is copied into a StringBuilder, and PreClonarRename
                        // edits it in place before instancing.
                        StringBuilder sxmlAssetDB = new StringBuilder(MeshPTW.Objetos[i].MeshPTW[n].AssetDB.Bundle.XMLAssetDB);
                        helperPTW.CintaMain.PreClonarRename(ref sxmlAssetDB, false);
                        // Waits for the instancing coroutine to finish. helperPTW.Refresh runs
                        // next, and only then is helperPTW.AssetInstanciado read for the new
                        // asset.
                        yield return Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.CintaMain.InstanciarAsset(sxmlAssetDB, Progreso1, Progreso2, Progreso3, true, null, true, true, false)));
                       
                        helperPTW.Refresh();
                        AssetMM Clone = CreatAssetMM(helperPTW.AssetInstanciado, MeshPTW.Objetos[i]);
                        Clone.gameObject.transform.SetParent(ObjetoInstanciado.Objeto.transform);
                        // The object's transform is applied after SetParent, so the values are
                        // local to the root, as stored in the file.
                        Clone.gameObject.transform.localPosition = MeshPTW.Objetos[i].ObjetoLocalPosition;
                        Clone.gameObject.transform.localEulerAngles = MeshPTW.Objetos[i].ObjetoLocalRotation;
                        Clone.gameObject.transform.localScale = MeshPTW.Objetos[i].ObjetoLocalScale;
                        // Later PropUV meshes paint onto this clone.
                        ClonePadre = Clone;
                    }
                    else
                    if (MeshPTW.Objetos[i].MeshPTW[n].TipodeMayaMeshMaker == TipodeMayaMeshMaker.MeshMakerPropUV)
                    {
                        // A PropUV mesh has no object of its own. It is added to the last clone
                        // and only logs an error when no clone has been built yet.
                        if (ClonePadre != null)
                        {
                            ClonePadre.AddMeshPaint(MeshPTW.Objetos[i].MeshPTW[n]);
                        }
                        else 
                        {
                            DebugPTW.LogError("MeshPaintUV sin PB_Object Padre");
                        }
                    }
                    else
                    {
                        // Any other kind gets its own AssetMM built from the MeshPTW, and that
                        // clone becomes the target for following PropUV meshes.
                        AssetMM Clone = CreatAssetMM(MeshPTW.Objetos[i], MeshPTW.Objetos[i].MeshPTW[n]);
                        Clone.gameObject.transform.SetParent(ObjetoInstanciado.Objeto.transform);
                        ClonePadre = Clone;
                    }
                }
            }

            // Runs after all children are attached, so the whole tree moves with the root.
            this.ObjetoInstanciado.Objeto.transform.position = Vector3.zero;
        }

        /// <summary>
        /// Wraps an instantiated asset in a new AssetMM. The asset goes under ObjectOffset, and the
        /// three hierarchy levels take the offsets stored for the object in the file.
        /// </summary>
        AssetMM CreatAssetMM(AssetMMLoad assetInstanciado, ObjetoFicheroMeshPTW objetoFicheroMeshPTW)
        {
            
            AssetMM AssetMM = CreatAssetMM();
            
            assetInstanciado._GameObject.transform.SetParent(AssetMM.ObjectOffset.transform);
            // The asset is reset to the world origin before ObjectOffset is moved, so it ends up
            // exactly at ObjectOffset's position and rotation.
            assetInstanciado._GameObject.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);

            AssetMM.ObjectOffset.transform.localPosition = objetoFicheroMeshPTW.ObjectOffsetLocalposition;
            // At this point RotacionObject and the root still have identity rotation, so zero
            // world angles also mean zero local angles. Rotating RotacionObject afterwards
            // therefore turns ObjectOffset with it.
            AssetMM.ObjectOffset.transform.eulerAngles = Vector3.zero;
            AssetMM.ObjectOffset.transform.localScale = objetoFicheroMeshPTW.ObjectOffsetLocalScale;

            AssetMM.RotacionObject.transform.localPosition = objetoFicheroMeshPTW.gameobjectLocalPosition;
            AssetMM.RotacionObject.transform.localEulerAngles = objetoFicheroMeshPTW.gameobjectLocalRotation;
            AssetMM.VerticesPivot.transform.localPosition = objetoFicheroMeshPTW.VerticePivotLocalPosition;
            return AssetMM;
        }

        /// <summary>
        /// Same layout as the overload above, but the content is a new GameObject that renders
        /// meshPTW.Mesh.
        /// </summary>
        AssetMM CreatAssetMM(ObjetoFicheroMeshPTW objetoFicheroMeshPTW, MeshPTW meshPTW)
        {

            AssetMM AssetMM = CreatAssetMM();

            GameObject objeto = new GameObject();
            // Unity assigns sharedMesh and sharedMaterials by reference, so clones built from the
            // same MeshPTW share one mesh and one set of materials.
            objeto.AddComponent<MeshFilter>().sharedMesh = meshPTW.Mesh;
            // Needs meshPTW.MeshRenderer to be set. LoadFromBytes calls
            // CargarMaterialesalMeshRenderer on the meshes of non-desatado objects before
            // RecomponerObjetos can run.
            objeto.AddComponent<MeshRenderer>().sharedMaterials = meshPTW.MeshRenderer.sharedMaterials;           
            objeto.transform.SetParent(AssetMM.ObjectOffset.transform);
            objeto.name = meshPTW.Nombre;

            AssetMM.ObjectOffset.transform.localPosition = objetoFicheroMeshPTW.ObjectOffsetLocalposition;
            AssetMM.ObjectOffset.transform.eulerAngles = Vector3.zero;
            AssetMM.ObjectOffset.transform.localScale = objetoFicheroMeshPTW.ObjectOffsetLocalScale;

            AssetMM.RotacionObject.transform.localPosition = objetoFicheroMeshPTW.gameobjectLocalPosition;
            AssetMM.RotacionObject.transform.localEulerAngles = objetoFicheroMeshPTW.gameobjectLocalRotation;
            AssetMM.VerticesPivot.transform.localPosition = objetoFicheroMeshPTW.VerticePivotLocalPosition;
            return AssetMM;
        }

        /// <summary>
        /// Builds the empty AssetMM skeleton: the root holds RotacionObject and VerticesPivot, and
        /// RotacionObject holds ObjectOffset. Content placed under ObjectOffset is affected by the
        /// offset, then the rotation level, then the root.
        /// </summary>
        AssetMM CreatAssetMM() {
            GameObject ObjPadre = new GameObject();
            GameObject objectOffset = new GameObject();
            objectOffset.name = "ObjectOffset";
            GameObject rotacionObject = new GameObject();
            rotacionObject.name = "RotacionObject";
            GameObject miniTrans = new GameObject();
            miniTrans.name = "VerticesPivot";
            miniTrans.transform.SetParent(ObjPadre.transform);
            objectOffset.transform.SetParent(rotacionObject.transform);
            rotacionObject.transform.SetParent(ObjPadre.transform);
            // The AssetMM component sits on the root and keeps references to the three children,
            // so callers reach them without searching.
            var MiniAsset = ObjPadre.AddComponent<AssetMM>();
            MiniAsset.ObjectOffset = objectOffset;
            MiniAsset.RotacionObject = rotacionObject;
            MiniAsset.VerticesPivot = miniTrans;
            MiniAsset.gameObject.name = "AssetMM";
            return MiniAsset;
        }

        /// <summary>
        /// The version goes both into the static on CintaMain_MeshEditor and into this instance,
        /// and the instance copy gates the legacy field reads in LoadFromBytes.
        /// </summary>
        private void CargarVersionFichero(string xMLFichero) {
            CintaMain_MeshEditor.VersionFicheroXMLCargado = new PTW_XML(xMLFichero).Nodo("Ver", "", "0",true, false, false).ToINT();
            VersionFicheroXMLCargado = CintaMain_MeshEditor.VersionFicheroXMLCargado;
        }

        /// <summary>
        /// Main loader. Fast reads the bundle list straight from the file's AssetDB nodes instead
        /// of asking the server per asset. Merge keeps existing scene banks and gives the file's
        /// assets new IDs. Materials collected here are appended to MaterialesEnFicheroCargados
        /// when it is not null.
        /// </summary>
        public IEnumerator<float> LoadFromBytes(byte[] BytesFichero, List<Material> MaterialesEnFicheroCargados, MaterialesyShadersController MaterialesyShaders, ProgresoPTW Progreso1, ProgresoPTW Progreso2, ProgresoPTW Progreso3, bool Merge, bool Fast = false) {
            this.Cargandofichero = true;            
            if (Fast)
            {
                // Both bundle coroutines call LoadXML, so xml and fs are ready only after this
                // wait.
                yield return Timing.WaitUntilDone(Timing.RunCoroutine(this.CargaListaBundlesaCargarYDescarcarBundles_Fast(BytesFichero, Progreso2, Progreso3)));
            }
            else
            {
                yield return Timing.WaitUntilDone(Timing.RunCoroutine(this.CargaListaBundlesaCargarYDescarcarBundles(BytesFichero, Progreso2, Progreso3)));
            }
            
            CargarVersionFichero(this.xml);
            // Replaced on every call, so a second load on the same instance drops the previous
            // result.
            this.Resultado = new FicheroMeshesPTW();
            List<Material> MaterialesEnFichero = new List<Material>();
            
            yield return Timing.WaitUntilDone(Timing.RunCoroutine(this.CargarBancosdelaEscena(this.xml, Progreso1, Progreso2, Progreso3, Merge))); //para saber los bancos antes que los objetos
            if (Merge)
            {
                // Renaming runs before meshes and objects are parsed. It rewrites this.xml, and
                // the parse just below reads the rewritten text.
                yield return Timing.WaitUntilDone(Timing.RunCoroutine(this.RenombrarIDs(this.xml, Progreso2)));
            }
            this.Resultado.XML = this.xml;
            // Here xml is the field, possibly already renamed, not a parameter.
            PTW_XML XML = new PTW_XML(xml);
            var Nodoobjeto = XML.Nodo("Objeto", "", "0",true, false, false);
            
            // Progreso1 shows loading stages as steps out of 9. This stage sets 3, and later
            // stages set 4 through 7.
            Progreso1.Init("Loading MM File...(Loading Meshes)", 9f, TipoBarraProgreso.Discreta);
            Progreso1.value = 3f;
            this.CargandoMallas = true;
            yield return Timing.WaitUntilDone(Timing.RunCoroutine(CargarMallas(BytesFichero, this.xml, Progreso2, Progreso3)));

            Progreso1.Init("Loading MM File...(Loading PTW Ojects)", 9f, TipoBarraProgreso.Discreta);
            Progreso1.value = 4f;
            // Each "Objeto" node becomes an ObjetoFicheroMeshPTW, and the node after it is read at
            // the end of the pass.
            while (!XML.EOF) {
                ObjetoFicheroMeshPTW objetoFicheroMesh = new ObjetoFicheroMeshPTW(TipoGameObject.MM_Gamefolder);
                PTW_XML XMLObjeto = new PTW_XML(Nodoobjeto);
                //CargarObjetospropios:
                objetoFicheroMesh.IndexMalla = (XMLObjeto.ToINT(XMLObjeto.Nodo("IndexMalla", "", "0",true, false, false)));               
                objetoFicheroMesh.VerticePivotLocalPosition = XMLObjeto.XMLtoVector(XMLObjeto.Nodo("VerticePivot", "", "0",true, false, false));

                objetoFicheroMesh.ObjectOffsetLocalposition = XMLObjeto.XMLtoVector(XMLObjeto.Nodo("ObjectOffsetLP", "", "0", true, false, false), Vector3.zero);
                // Files older than version 1 store the offset scale, position and rotation fields,
                // and newer files leave them out.
                if  (this.VersionFicheroXMLCargado<1)
                {
                    objetoFicheroMesh.ObjectOffsetLocalScale = XMLObjeto.XMLtoVector(XMLObjeto.Nodo("ObjectOffsetLS", "", "0", true, false, false));
                    objetoFicheroMesh.gameobjectLocalPosition = XMLObjeto.XMLtoVector(XMLObjeto.Nodo("goPosition", "", "0",true, false, false));
                    objetoFicheroMesh.gameobjectLocalRotation = XMLObjeto.XMLtoVector(XMLObjeto.Nodo("goRotation", "", "0",true, false, false));
                }

                objetoFicheroMesh.ObjetoLocalPosition = XMLObjeto.XMLtoVector(XMLObjeto.Nodo("OLP", "", "0",true, false, false), Vector3.zero);
                objetoFicheroMesh.ObjetoLocalRotation = XMLObjeto.XMLtoVector(XMLObjeto.Nodo("OLR", "", "0",true, false, false), Vector3.zero);
                objetoFicheroMesh.ObjetoLocalScale = XMLObjeto.XMLtoVector(XMLObjeto.Nodo("OLS", "", "0",true, false, false),Vector3.one);

                if (this.VersionFicheroXMLCargado < 1)
                {
                    // The public asset name lives under a different tag depending on the file
                    // version.
                    objetoFicheroMesh.NombreAssetPublico = XMLObjeto.Nodo("Nombre", "", "0",true, false, false);
                }
                else
                {
                    objetoFicheroMesh.NombreAssetPublico = XMLObjeto.Nodo("N--T", "", "0", true, false, false);
                }
                
                
                objetoFicheroMesh.IDAsset = XMLObjeto.ToINT64(XMLObjeto.Nodo("IDAsset", "", "0", true, false, false));
                objetoFicheroMesh.IDPadre = XMLObjeto.ToINT64(XMLObjeto.Nodo("IDPadre", "", "0", true, false, false));
                objetoFicheroMesh.Zorder = XMLObjeto.ToINT(XMLObjeto.Nodo("Zo", Int32.MaxValue.ToString() , "0", true, false, false));
                //CargarMateriales:
                string XMLMateriales = XMLObjeto.Nodo("MatsItems", "", "0",true, false, false);
                // Material slots are resolved against the shared material bank, one entry per
                // MatItem.
                objetoFicheroMesh.MaterialesItemData =  CargarMateriales_FromXML(XMLMateriales);
                objetoFicheroMesh.PropiedadesAssetMesh.PropiedadesStringZeroOne= XMLObjeto.Nodo("Prop", "", "-1",true, false, false);
              
                objetoFicheroMesh.AssetSIX_XML = XMLObjeto.Nodo("Asset", "", "",true, false, false);

                if (this.VersionFicheroXMLCargado < 1)
                {
                    objetoFicheroMesh.DPCLocalPosition = XMLObjeto.Nodo("DPCLP", "", "",true, false, false).toVector3(false);
                    objetoFicheroMesh.DPCLocalEulerAngles = XMLObjeto.Nodo("DPCLEA", "", "",true, false, false).toVector3(false);
                    objetoFicheroMesh.DPCLocalScale = XMLObjeto.Nodo("DPCLS", "", "",true, false, false).toVector3(false);
                }
                objetoFicheroMesh.IsGameFolder = XMLObjeto.Nodo("IsGF", "", "0",true, false, false).toBool();
                
                objetoFicheroMesh.DesatadosXML = XMLObjeto.Nodo("ADs", "", "0",true, false, false);
                objetoFicheroMesh.EsDesatado = XMLObjeto.Nodo("EsD", "", "0",true, false, false).toBool();
                objetoFicheroMesh.EsDesatadoReal = XMLObjeto.Nodo("EsDR", "", "0",true, false, false).toBool();

                // A plain object, being neither an old-style folder nor a real desatado, gets a
                // mesh entry chosen by IndexMalla.
                if (!objetoFicheroMesh.PropiedadesAssetMesh.EsCarpeta_OLD && !objetoFicheroMesh.EsDesatadoReal)
                {
                    //Si no es una carpeta ni es un objeto suelto
                    if (objetoFicheroMesh.IndexMalla >= 0)
                    {
                        try
                        {
                            // An index past the end of MeshsMakers throws. The catch logs it and
                            // the object continues with no mesh attached.
                            objetoFicheroMesh.AddMesh(MeshsMakers[objetoFicheroMesh.IndexMalla]);
                        }
                        catch (Exception)
                        {
                            DebugPTW.LogError("Error al cargan Malla de objeto, malla indice con valor:" + objetoFicheroMesh.IndexMalla);
                        }

                    }
                    else if (objetoFicheroMesh.IsGameFolder)

                    {
                        // A game folder with a negative index gets an empty MeshPTW entry.
                        MeshPTW StringEmpty = new MeshPTW();
                        objetoFicheroMesh.AddMesh(StringEmpty);
                    }
                    else
                    {
                        // For any other negative index, IndexMalla itself is stored as the mesh
                        // kind.
                        MeshPTW Mesh2 = new MeshPTW();
                        Mesh2.TipodeMayaMeshMaker = (TipodeMayaMeshMaker)objetoFicheroMesh.IndexMalla;
                        objetoFicheroMesh.AddMesh(Mesh2);
                    }
                }
                else
                {
                    if (objetoFicheroMesh.IsGameFolder)

                    {
                        // Folders and real desatados get an entry only when they are game folders,
                        // typed from IndexMalla.
                        MeshPTW StringEmpty = new MeshPTW();
                        StringEmpty.TipodeMayaMeshMaker = (TipodeMayaMeshMaker)objetoFicheroMesh.IndexMalla;
                        objetoFicheroMesh.AddMesh(StringEmpty);
                    }
                }

                //Evitamos tres causas posibles para que el fichero muestre o guarde objetos ilegales:
                //Caso 1
                if (objetoFicheroMesh.IndexMalla < 0
                    || objetoFicheroMesh.PropiedadesAssetMesh.IsGameFolder
                    || objetoFicheroMesh.PropiedadesAssetMesh.EsCarpeta_OLD
                    || objetoFicheroMesh.IndexMalla >= MeshsMakers.Count
                    //Caso 2
                    || MeshsMakers[objetoFicheroMesh.IndexMalla].TipodeMayaMeshMaker != TipodeMayaMeshMaker.MeshMakerPTWSinMesh
                    || (MeshsMakers[objetoFicheroMesh.IndexMalla].TipodeMayaMeshMaker == TipodeMayaMeshMaker.MeshMakerPTWSinMesh
                    //Caso 3 
                        && MeshsMakers[objetoFicheroMesh.IndexMalla].AssetDB.IDAssetDB != "0"))
                {

                    // The object is dropped only when IndexMalla falls inside MeshsMakers and
                    // points to a MeshMakerPTWSinMesh entry whose AssetDB ID is "0". The range
                    // tests come before MeshsMakers is indexed, and the short-circuiting || keeps
                    // an out-of-range index from being used.
                    this.Resultado.ObjetosAdd(objetoFicheroMesh);
                }

       
                Nodoobjeto = XML.Nodo("Objeto", "", "0",true, false, false);
            }
            Progreso1.Init("Loading MM File...(Loading PTW Materials)", 9f, TipoBarraProgreso.Discreta);
            Progreso1.value = 5f;
            Progreso1.Init("Loading MM File...(Loading PTW MeshRenderesPTW)", 9f, TipoBarraProgreso.Discreta);
            Progreso1.value = 6f;
            // Only objects that are not real desatados get their meshes' materials loaded. Real
            // desatados are also added to the desatado list, and they stay in Objetos as well.
            if (this.Resultado.Objetos != null) {
                int numeroObjetos = this.Resultado.Objetos.Count;
                for (int j = 0; j < numeroObjetos; j++) {
                    ObjetoFicheroMeshPTW objetoFicheroMesh = this.Resultado.Objetos[j];
                    if (!objetoFicheroMesh.EsDesatadoReal) {

                        int numeroMallas = objetoFicheroMesh.MeshPTW.Count;
                        for (int i = 0; i < numeroMallas; i++) {
                            MeshPTW mesh = objetoFicheroMesh.MeshPTW[i];
                            mesh.CargarMaterialesalMeshRenderer(MaterialesEnFichero, MaterialesyShaders);
                            objetoFicheroMesh.MeshPTW[i] = mesh;
                        }
                    }
                    else
                    if (objetoFicheroMesh.EsDesatadoReal) {
                        this.Resultado.ObjetosDesatadosAdd(objetoFicheroMesh);
                    }
                    this.Resultado.Objetos[j] = objetoFicheroMesh;
                }
            }
            if (MaterialesEnFicheroCargados != null) {
                MaterialesEnFicheroCargados.AddRange(MaterialesEnFichero);
            }
            // Parsing is done here. The flag is cleared before the bundle extraction below, which
            // can take much longer.
            this.Cargandofichero = false;
            int maxvalue = this.BundlesACargar.Count;
            Progreso1.Init("Loading MM File...(Extracting MM)", 9f, TipoBarraProgreso.Discreta);
            Progreso1.value = 7f;
            Progreso2.Init("Extracting MM Bundle Objects...", maxvalue, TipoBarraProgreso.Discreta);
            Progreso2.value = (0f);


            for (int k = 0; k < maxvalue; k++) {
                // Only MM bundles hold a file to extract. Unity3d bundles were already loaded as
                // AssetBundles.
                if (this.BundlesACargar[k].mm != MMtype.Unity3d) {
                    yield return Timing.WaitUntilDone(Timing.RunCoroutine(this.SacarobjetosMMdelBundle(this.BundlesACargar[k], Progreso1, Progreso2, Progreso3, MaterialesEnFicheroCargados, MaterialesyShaders)));
                }
                // Every 20 bundles, starting with k = 0, the bar is refreshed and a frame yielded.
                // With 45 bundles this happens at k = 0, 20 and 40.
                if (k % 20 == 0)
                {
                    Progreso2.Init("Extracting MM Bundle Objects...", maxvalue, TipoBarraProgreso.Discreta);
                    Progreso2.value = (k); 
                    yield return 0f;
                }
            }
        }
        
        /// <summary>
        /// Loads the scene's banks and game options from the file, then downloads every song in
        /// BancoCanciones one at a time.
        /// </summary>
        private IEnumerator<float> CargarBancosdelaEscena(string XMLFichero, ProgresoPTW Progreso1, ProgresoPTW Progreso2, ProgresoPTW Progreso3, bool Merge) {
            
            var XML = new PTW_XML(XMLFichero);

            if (!Merge)
            {
                // Without Merge the scene banks are cleared first, so only the file's banks
                // remain. With Merge the file's banks are added to those already loaded.
                helperPTW.escenaMM.ClearBancos();
            }

            Progreso1.Init("Loading Benchs", 7f, TipoBarraProgreso.Discreta);
            Progreso1.value = 8f;           
            
            yield return Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.escenaMM.Bancos_FromXML(XML.Nodo("Bancos", "", "0",true, false, false), Progreso2, Progreso3)));
            // Without launch arguments the file's GameOptions apply to both the scene and
            // ArgumentosSIX. With arguments, the argument options override the file.
            if (!ArgumentosSIX.ExistenArgumentos)
			{
                var xml = XML.Nodo("GameOptions", "", "",true, false, false); 
                helperPTW.escenaMM.GameOptions.FromXML(xml);
                ArgumentosSIX.OpcionesJuego.FromXML(xml);
			}
			else
			{
                helperPTW.escenaMM.GameOptions.FromXML(ArgumentosSIX.OpcionesJuego.ToXML());
            }      
            
            var Timer = new TimerPTW(50f, true, true, false);

            Progreso2.Init("Load File...", helperPTW.escenaMM.BancosCount, TipoBarraProgreso.Continua);
            Progreso2.value = (1);
            int countbincos1 = helperPTW.escenaMM.BancoCanciones.Count;
            // Each song download is awaited before the next starts, and Progreso2 advances by one
            // per song.
            for (int i = 0; i < countbincos1; i++) {
                yield return Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.escenaMM.BancoCanciones.DescargarCancion(i, Progreso3)));
                Progreso2.value++;
            }

            Progreso3.Init("Applying Objects Properties...", countbincos1, TipoBarraProgreso.Discreta);
            Progreso3.value = 1;
        }
        
        /// <summary>
        /// Turns a "MatsItems" block into a list with one MaterialItemData per "MatItem" node, in
        /// file order, looked up by "IDMaterial" in the shared material bank.
        /// </summary>
        private List<MaterialItemData> CargarMateriales_FromXML(string xml) {
            List<MaterialItemData> List = new List<MaterialItemData>();
            PTW_XML XMLProperties = new PTW_XML(xml);
            string XMLPropertyBlock = XMLProperties.Nodo("MatItem", "", "0",true, false, false);
            while (!XMLProperties.EOF) {
                PTW_XML XMLPropertyBlock_ = new PTW_XML(XMLPropertyBlock);
                string IDMaterialSharedEnFichero = XMLPropertyBlock_.Nodo("IDMaterial", "", "0",true, false, false);

                MaterialItemData matItemData = helperPTW.MaterialesyShaders.BancoSharedMaterials.DameMaterialItemDataShared(IDMaterialSharedEnFichero);
                if (matItemData == null)
                {
                    // An unknown material ID still gets a placeholder entry, so list positions
                    // keep matching the material slots in the file.
                    matItemData = new MaterialItemData(null);
                }
                List.Add(matItemData);                
                XMLPropertyBlock = XMLProperties.Nodo("MatItem", "", "0",true, false, false);
            }
            return List;
        }
        
        /// <summary>
        /// Extracts the MM object stored in a bundle's file once per asset ID. It loads the
        /// bundle's MM bytes with a fresh loader, rebuilds the objects, re-centres them and caches
        /// the result on the bundle. Nested bundles recurse through LoadFromBytes again.
        /// </summary>
        internal IEnumerator<float> SacarobjetosMMdelBundle(Bundle Bundle, ProgresoPTW Progreso1, ProgresoPTW Progreso2, ProgresoPTW Progreso3, List<Material> MaterialesEnFichero, MaterialesyShadersController MaterialesyShaders) {
            AssetDB AssetDB = new AssetDB();
            AssetDB.FromXML(Bundle.XMLAssetDB);
            string Assetname = AssetDB.AssetName;
            var objetoMMSacadodelBundle = Bundle.DameCopiaObjetoMMSacadodelBundle(AssetDB.IDAssetDB.ToInt64());
            // When the bundle already holds a copy for this asset ID, nothing is loaded.
            if (objetoMMSacadodelBundle == null) {
                LoadMeshMakerFile LoadFile = new LoadMeshMakerFile();
                // Merge is true, so the nested load keeps the scene banks and gives its assets new
                // IDs that cannot clash with the file already loaded.
                yield return Timing.WaitUntilDone(Timing.RunCoroutine(LoadFile.LoadFromBytes(Bundle.FicheroMM, MaterialesEnFichero, MaterialesyShaders, Progreso1, Progreso2, Progreso3, true)));
                CoroutineHandle handle2 = Timing.RunCoroutine(LoadFile.RecomponerObjetos(Progreso1, Progreso2, Progreso3));                
                yield return Timing.WaitUntilDone(handle2);
                LoadFile.ObjetoInstanciado.Objeto.name = Assetname;
                LoadFile.ObjetoInstanciado.IDAssetDB = AssetDB.IDAssetDB.ToInt64();
                RehacerJerarquia(LoadFile.ObjetoInstanciado);
                Bundle.AddObjetoMMSacadodelBundle(LoadFile.ObjetoInstanciado);
            }
        }
        
        /// <summary>
        /// Flattens an extracted object and moves its pivot. Every MeshFilter under each AssetMM is
        /// moved into one PivotAssetMM and the AssetMM wrappers are destroyed. The root is then
        /// placed at the average position of the meshes, at the height of their lowest vertex.
        /// </summary>
        internal void RehacerJerarquia(ObjetoInstanciado ObjetoInstanciado) {
            ObjetoInstanciado.Objeto.transform.SetParent(helperPTW.TransformObjetosSacadosBundleMM);
            List<MeshFilter> MyMeshsFilters = new List<MeshFilter>();
            Transform transform = ObjetoInstanciado.Objeto.transform;
            //ReajustesDeObjetoPadre :
            GameObject PivotAssetMM = new GameObject();
            PivotAssetMM.name = "PivotAssetMM";
            // The pivot starts unparented at the world origin, so local positions of its children
            // equal their world positions.
            PivotAssetMM.transform.SetParent(null);
            PivotAssetMM.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
            //1º RehacerJerarquia                
            AssetMM[] objetos = ObjetoInstanciado.Objeto.GetComponentsInChildren<AssetMM>(true);
            int cantidad = objetos.Length;
            for (int i = 0; i < cantidad; i++) {
                MeshFilter[] componentsInChildren = objetos[i].GetComponentsInChildren<MeshFilter>(true);
                int numeroFiltros = componentsInChildren.Length;
                for (int j = 0; j < numeroFiltros; j++) {
                    if (componentsInChildren != null) {
                        MyMeshsFilters.Add(componentsInChildren[j]);
                        // SetParent keeps world position by default, so the meshes do not move
                        // when reparented.
                        componentsInChildren[j].transform.SetParent(PivotAssetMM.transform);
                    }
                }
                // The MeshFilters have already been moved out, so destroying the wrapper removes
                // only the AssetMM levels.
                UnityEngine.Object.DestroyImmediate(objetos[i].gameObject);
            }
            //2º RechacerCentroProCenterentreVertices 
            cantidad = MyMeshsFilters.Count;
            Vector3 v = Vector3.zero;
            // Starts high so the first vertex always lowers it. It ends as the minimum world y of
            // the lowest vertex over all meshes.
            float maxY = float.MaxValue;
            for (int k = 0; k < cantidad; k++) {
                v += MyMeshsFilters[k].gameObject.transform.localPosition;
                // VerticeMas with TipoVerticeMas.Abajo is given the world matrix, so the result is
                // compared in world space.
                Vector3 VerticeMasortheimportanto = MyMeshsFilters[k].sharedMesh.VerticeMas(TipoVerticeMas.Abajo, MyMeshsFilters[k].gameObject.transform.localToWorldMatrix);
                if (VerticeMasortheimportanto.y<maxY)
                {
                    maxY = VerticeMasortheimportanto.y;
                }
            }
            if (cantidad != 0) {
                v /= cantidad;
                // Example: meshes at x 0 and 4, z 2 and 6, with lowest vertices at y -1 and 2,
                // give the point (2, -1, 4).
                v = new Vector3(v.x, maxY, v.z);
            }
            else {
                // With no meshes, the root goes to local zero.
                v = Vector3.zero;
            }
            transform.localPosition = v;
            // The root is moved first. Reparenting the pivot afterwards keeps its world position,
            // so the meshes stay where they were while the root now sits at the bottom centre.
            PivotAssetMM.transform.SetParent(transform);
        }

        /// <summary>
        /// Gives every asset ID in the XML a new numeric key and rewrites it everywhere it appears
        /// as IDAsset or IDPadre, so parent links follow the renamed assets. The result replaces
        /// this.xml.
        /// </summary>
        public IEnumerator<float> RenombrarIDs(string xml1, ProgresoPTW Progreso2) {
            this.xml = xml1;
            var XML = new PTW_XML(xml1);
            string variable;
            int numeroNodos = 0;
            List<string> Ids = new List<string>();
            List<string> NuevosIDs = new List<string>();
            while (!XML.EOF) {
                numeroNodos++;
                variable = XML.Nodo("IDAsset", "", "0",true, false, false);
                // A read that runs past the last node reports EOF, and its value is not collected.
                if (!XML.EOF) {
                    
                    Ids.Add(variable);
                    NuevosIDs.Add(PTW_XML.DameKeyNumerica_SuperFast_Int64().ToString());
                }
            }
            Progreso2.value = 0;
            Progreso2.Init("RenameID", numeroNodos, TipoBarraProgreso.Discreta);

            XML.InitReadPosition();
            float index = 0f;
            

            // IDPadre values are rewritten in the first pass and IDAsset values in the second,
            // both with the same old-to-new pairs.
            FastReplacer fr = new FastReplacer("<IDPadre>", "</IDPadre>", true);
            fr.Append(xml);
            var count = Ids.Count;
            for (int i = 0; i < count; i++) {
                Progreso2.value = (index);
                index++;
                // index keeps counting across both passes, so one frame is yielded every 200
                // replacements overall. For example, with 150 IDs the only yield comes at index
                // 200, during the second pass.
                if ((index % 200) == 0f) {
                    yield return Timing.WaitForOneFrame;
                }

                PTW_XML.DameKeyNumerica_SuperFast_Int64();
                xml =  xml.ReplaceFastXML(fr, "<IDPadre>", "</IDPadre>", Ids[i], NuevosIDs[i]);
     
            }
            
            // The replacer is rebuilt from the text produced by the first pass.
            fr = new FastReplacer("<IDAsset>", "</IDAsset>", true);
            fr.Append(xml);
            count = Ids.Count;
            for (int i = 0; i < count; i++)
            {
                Progreso2.value = (index);
                index++;
                if ((index % 200) == 0f)
                {
                    yield return Timing.WaitForOneFrame;
                }

                PTW_XML.DameKeyNumerica_SuperFast_Int64();
                xml = xml.ReplaceFastXML(fr, "<IDAsset>", "</IDAsset>", Ids[i], NuevosIDs[i]);

            }
        }
        
        public List<Material> LoadMaterialFromBytes(byte[] BytesFichero, out string XMLMateriales) {
            XMLMateriales = "";
            return null;
        }
        
        private List<Material> CrearMateriales_FromFile(List<MaterialPTW_FromFile> MaterialesFromFile) {
            return new List<Material>();
        }

        private Material AplicarValoresMaterial(MaterialPTW_FromFile Material) {
            return null;
        }

        private Material CrearMaterial(string materialname, TipoMaterial tipoMaterial, out float metallic, out float smooth, List<Texture2D> Texturas, PropiedadesShaderPTW PropiedadesShader) {
            metallic = 0f;
            smooth = 0f;
            return null;
        }

        internal void init() {
            this.Cargandofichero = true;
            this.CargandoMallas = true;
        }

        /// <summary>
        /// Reads the file header: a 4-byte length in BitConverter's platform byte order, then that
        /// many bytes of QuickLZ-compressed XML. fs is left positioned after the XML for
        /// CargarMallas.
        /// </summary>
        internal void LoadXML(byte[] bytesFichero) {
            fs = new ArrayBytesStreamPTW(bytesFichero);
            byte[] bytes4 = new byte[4];
            fs.Read(bytes4);
            int longitudXML = System.BitConverter.ToInt32(bytes4, 0);
            // The length must fit in what follows the header. For a 100-byte file it may be at
            // most 96, and anything else throws before the buffer is allocated.
            if (longitudXML < 0 || longitudXML > bytesFichero.Length - bytes4.Length)
            {
                throw new FormatException("Invalid MM file header length: " + longitudXML);
            }
            byte[] BytesXML = new byte[longitudXML];
            fs.Read(BytesXML);
            xml = QuickLZ.descompressToString(BytesXML);
        }

        /// <summary>
        /// Builds BundlesACargar directly from the AssetDB nodes inside the file's AssetsDBMM
        /// block, reusing bundles already in the scene. It then downloads every bundle that
        /// AddBundle accepts.
        /// </summary>
        internal IEnumerator<float> CargaListaBundlesaCargarYDescarcarBundles_Fast(byte[] BytesFichero, ProgresoPTW Progreso2, ProgresoPTW Progreso3)
        {
            BundlesACargar = new List<Bundle>();
            LoadXML(BytesFichero);
            PTW_XML xml = new PTW_XML(this.xml);
            var assetsDBMM = new PTW_XML(xml.Nodo("AssetsDBMM", "", "0",true, false, false));
            List<AssetDB> ListAssetDB = new List<AssetDB>();
            var nodoXML = assetsDBMM.Nodo("AssetDB", "", "0", true, false, false);         
            // Each node is parsed into an AssetDB, and the next node is read at the end of the
            // pass.
            while (!assetsDBMM.EOF)
            {
                if (nodoXML != "0") // el 0 es por si existe error
                {
                    AssetDB AssetDB = new AssetDB();
                    AssetDB.FromXML(nodoXML);
                    ListAssetDB.Add(AssetDB);
                }
                nodoXML = assetsDBMM.Nodo("AssetDB", "", "0", true, false, false);
            }

            int count = ListAssetDB.Count;
            Progreso2.Init("Getting Assets List", count, TipoBarraProgreso.Discreta);
            for (int i = 0; i < count; i++)
            {
                // A bundle already registered in the scene is used in place of the one described
                // by the file.
                Bundle BundlecargadoEnMemoria = helperPTW.escenaMM.DameBundlebyID(ListAssetDB[i].Bundle.IDBundle, false);
                if (BundlecargadoEnMemoria == null)
                {
                    Progreso2.value = (Progreso2.value + 1);
                    BundlesACargar.Add(ListAssetDB[i].Bundle);
                }
                else
                {
                    BundlesACargar.Add(BundlecargadoEnMemoria);
                }
            }
            count = BundlesACargar.Count;
            Progreso2.Init("Download Bundles...", count, TipoBarraProgreso.Discreta);
            Progreso3.Init("Downloading from PTW servers...", 1f, TipoBarraProgreso.Continua);
            
            // While a download is pending, progress is reported and a frame yielded only when this
            // timer reports finished.
            var Timer = new TimerPTW(10000f, true, true, true);
            for (int i = 0; i < count; i++)
            {
                Progreso2.value = (Progreso2.value + 1);
                var assetDB = BundlesACargar[i];
                if (helperPTW.escenaMM.AddBundle(ref assetDB))
                {
                    // Unity3d bundles are fetched as .unity3d files and everything else as .sixmm
                    // MM files.
                    string ext = BundlesACargar[i].mm == MMtype.Unity3d ? ".unity3d" : ".sixmm";
                    string url = helperPTW.ServidorURL + "/SIX/bundles/" + BundlesACargar[i].PathDB + "/" + BundlesACargar[i].BundlefileTablaBundles + "_" + helperPTW.Plataforma() + ext;
                    DebugPTW.Log(url);
                    web = new HttpwebrequestPTW(url, "", true, BundlesACargar[i].mm == MMtype.Atomico, 0U, false, "", 0, true);
                    web.Execute();
                    while (!web.Finalizado())
                    {
                        if (Timer.Terminado)
                        {
                            Progreso3.value = web.progress();
                            yield return Timing.WaitForOneFrame;
                        }
                    }
                    Progreso3.value = 1;
                    if (BundlesACargar[i].mm == MMtype.Unity3d)
                    {
                        // Unity3d bundles are registered as downloaded and keep their AssetBundle.
                        // MM bundles keep the raw bytes that SacarobjetosMMdelBundle loads later.
                        PorralCore.HTTPPTW.BundlesDescargadosAdd(new PorralCore.BundlesPTW(this.web.assetBundle, this.web.url));
                        BundlesACargar[i].AssetBundle = web.assetBundle;
                    }
                    else
                    {
                        BundlesACargar[i].FicheroMM = web.bytes;
                    }
                }

               // A frame is yielded after every tenth bundle, starting with the first.
               if (i % 10 == 0)
               {
                   yield return Timing.WaitForOneFrame;
               }
               // Stores whatever AddBundle left in assetDB through its ref parameter.
               BundlesACargar[i] = assetDB;

            }

        }

        /// <summary>
        /// Builds BundlesACargar by asking the server, for each asset whose bundle is not loaded
        /// yet, which bundles it needs. It then downloads every bundle that AddBundle accepts.
        /// </summary>
        internal IEnumerator<float> CargaListaBundlesaCargarYDescarcarBundles(byte[] BytesFichero, ProgresoPTW Progreso2, ProgresoPTW Progreso3) {
            BundlesACargar = new List<Bundle>();
            this.LoadXML(BytesFichero);
            PTW_XML xml = new PTW_XML(this.xml);
            var assetsDBMM = new PTW_XML(xml.Nodo("AssetsDBMM", "", "0",true, false, false));
            List<AssetDB> ListAssetDB = new List<AssetDB>();
            var nodoXML = assetsDBMM.Nodo("AssetDB", "", "0",true, false, false);
            while (!assetsDBMM.EOF) {
                if (nodoXML != "0") // el 0 es por si existe error
                {
                    AssetDB AssetDB = new AssetDB();
                    AssetDB.FromXML(nodoXML);
                    ListAssetDB.Add(AssetDB);
                }
                nodoXML = assetsDBMM.Nodo("AssetDB", "", "0",true, false, false);
            }

            int count = ListAssetDB.Count;
            Progreso2.Init("Getting Assets List", count, TipoBarraProgreso.Discreta); 
            for (int i = 0; i < count; i++) {
                Bundle BundlecargadoEnMemoria = helperPTW.escenaMM.DameBundlebyID(ListAssetDB[i].Bundle.IDBundle, false);
                if (BundlecargadoEnMemoria == null) {
                    Progreso2.value = (Progreso2.value + 1); 
                    var url = helperPTW.ServidorURL + "/Formularios/Account/AssetstoreXML.aspx";
                    // parms is only written to the log. The request sends the same base64-encoded
                    // values as form fields.
                    var parms = "idasset=" + (helperPTW.Encode64(ListAssetDB[i].IDAssetDB));
                    var IDUsuario = Ologin.IDUsuario;
                    if (IDUsuario != "") {
                        parms = "idasset=" + (helperPTW.Encode64(ListAssetDB[i].IDAssetDB)) + "&idusuario=" + helperPTW.Encode64(IDUsuario);
                    }
                    DebugPTW.Log(url +"?"+ parms);
                    var form = new WWWForm();
                    form.AddField("idasset", helperPTW.Encode64(ListAssetDB[i].IDAssetDB));
                    form.AddField("idusuario", helperPTW.Encode64(IDUsuario));
                    HttpwebrequestPTW hppwebReq = new HttpwebrequestPTW(url, form);
                    // Yields one frame per check until the server answers.
                    while (!hppwebReq.Finalizado()) //mientras no este finaliazado ejecutamos
                    {
                        yield return Timing.WaitForOneFrame;
                    }
                    // The answer's status is the text before the first '#'. Other statuses add no
                    // bundles for this asset.
                    string[] response = hppwebReq.Respuesta.Split("#".ToCharArray());
                    if (response[0] == "OK" || response[0] == "OKnc") {
                        if (response[0] == "OK") {
                            // "OK" carries a base64 payload. Once decoded, the text after
                            // "#bundlesPTW#" lists the bundles and the text before it holds the
                            // AssetDB XML loaded into them.
                            string Descomprimidos = (helperPTW.Decode64toString(response[1])).ToString();
                            DebugPTW.Log(Descomprimidos);
                            BundlesACargar.AddRange(helperPTW.escenaMM.crearListaBundles((Descomprimidos.Split(new string[] { "#bundlesPTW#" }, StringSplitOptions.None))[1]));
                            helperPTW.escenaMM.CargarXMLAssetDB(BundlesACargar, (Descomprimidos.Split(new string[] { "#bundlesPTW#" }, StringSplitOptions.None))[0]);
                        }
                        else {
                            
                            // "OKnc" carries the same two parts, split on the same marker, without
                            // base64 decoding.
                            var responsearray = response[1];
                            BundlesACargar.AddRange(helperPTW.escenaMM.crearListaBundles((responsearray.Split(new string[] { "#bundlesPTW#" }, StringSplitOptions.None))[1]));
                            helperPTW.escenaMM.CargarXMLAssetDB(BundlesACargar, (responsearray.Split(new string[] { "#bundlesPTW#" }, StringSplitOptions.None))[0]);
                            
                        }
                        hppwebReq = null;
                    }
                    
                    hppwebReq = null;
                }
                else {
                    BundlesACargar.Add(BundlecargadoEnMemoria);
                }
            }
            // All bundles collected above, from the server or from memory, go through the same
            // download step.
            count = BundlesACargar.Count;
            Progreso2.Init("Download Bundles...", count, TipoBarraProgreso.Discreta);
            for (int i = 0; i < count; i++) {
                Progreso2.value = (Progreso2.value + 1);
                var assetDB = BundlesACargar[i];
                if (helperPTW.escenaMM.AddBundle(ref assetDB))
                {
                    string ext = BundlesACargar[i].mm == MMtype.Unity3d ?  ".unity3d" : ".sixmm";
                    var url = helperPTW.ServidorURL + "/SIX/bundles/" + BundlesACargar[i].PathDB + "/" + BundlesACargar[i].BundlefileTablaBundles + "_" + helperPTW.Plataforma()+ ext;
                    DebugPTW.Log(url);
                    web = new HttpwebrequestPTW(url, "", true, BundlesACargar[i].mm == MMtype.Atomico, 0U, false, "", 0, true);
                    web.Execute();
                    // Unlike the fast variant, this loop reports progress and yields on every
                    // frame while the download runs.
                    while (!web.Finalizado()) {
                        Progreso3.value = web.progress();
                        yield return Timing.WaitForOneFrame;
                    }
                    if (BundlesACargar[i].mm == MMtype.Unity3d)
                    {
                        BundlesACargar[i].AssetBundle = web.assetBundle;
                    }
                    else
                    {
                        BundlesACargar[i].FicheroMM = web.bytes;
                    }
                }
                else
                {
                   // When AddBundle does not accept the bundle, the entry is replaced with
                   // whatever AddBundle returned through its ref parameter.
                   BundlesACargar[i] = assetDB;
                }

            }
        }
        }
