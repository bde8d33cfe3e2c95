/*
 * Loads a saved mesh-editor file from bytes and rebuilds its scene in this editor, and holds the
 * object, camera and environment lookups that loading and editing share. CargarFichero turns
 * garbage collection off, runs the file loader, reads the script and asset-store sections, checks
 * backup ownership, rebuilds the objects, loads their referenced materials, copies saved flags
 * onto each object, builds cities, and then reads the environment and scene sections. The
 * helperPTW.CargandoFichero flag set during loading decides which prefab and parent
 * CrearObjetoFromAsset uses. Objects are registered in the Objetos list, which the DameObjeto
 * lookups search by asset ID. Detached pieces are rebuilt from their already created parents in
 * repeated passes, and cameras come from a pool and are registered in both Objetos and
 * CamarasControllers.
 */
using MovementEffects;
using PorralCore;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Scripting;
using UnityEngine.UI;
using Debug = DebugPTW;
public partial class CintaMain_MeshEditor : MonoBehaviour
{
    /// <summary>
    /// Rebuilds the objects of an asset-store file under RootObject. Each saved mesh that is not a
    /// paint layer gets a controller, either built from its mesh data or instantiated from its
    /// bundle XML. A paint layer is added to the last controller created.
    /// </summary>
    public IEnumerator<float> RecomponerObjetos_FromAssetStore(FicheroMeshesPTW MeshPTW, ProgresoPTW Progreso3, GameObject RootObject)
    {
        PTW_XML PTWXML = new PTW_XML(MeshPTW.XML);
        PTWXML.InitReadPosition();
        DesseleccionarTodoslosObjetos();
        int ObjetosCount = MeshPTW.Objetos.Count;
        DrawPoligonPTW_Controller ClonePadre = null;
        Progreso3.gameObject.SetActive(true);
        Progreso3.value = 0;
        Progreso3.Init("Make Objects", ObjetosCount, TipoBarraProgreso.Mostrar);
        // The progress bar advances once per object. A frame is yielded whenever i is a multiple
        // of 5, including i = 0, so 12 objects yield at 0, 5 and 10.
        for (int i = 0; i < ObjetosCount; i++)
        {
            Progreso3.value++;
            if (i % 5 == 0)
                yield return Timing.WaitForOneFrame;
            int NumMeshPTW = MeshPTW.Objetos[i].MeshPTW.Count;
            for (int i1 = 0; i1 < NumMeshPTW; i1++)
            {
                // ClonePadre is not reset between objects, so a paint layer listed first in an
                // object attaches to the controller made for the previous object.
                if (MeshPTW.Objetos[i].MeshPTW[i1].TipodeMayaMeshMaker != TipodeMayaMeshMaker.MeshPaintUV)
                {
                    DrawPoligonPTW_Controller TMP;
                    if (MeshPTW.Objetos[i].MeshPTW[i1].TipodeMayaMeshMaker != TipodeMayaMeshMaker.SingleObject_FromAsset)
                    {
                        TMP = CrearObjeto(MeshPTW.Objetos[i]);
                        TMP.transform.SetParent(RootObject.transform);
                    }
                    else
                    {
                        // InstanciarAsset_Sync runs synchronously and leaves its result in
                        // helperPTW.AssetInstanciado, which the next line reads. That is why the
                        // two calls must stay in this order.
                        StringBuilder A = new StringBuilder(MeshPTW.Objetos[i].MeshPTW[i1].AssetDB.Bundle.XMLAssetDB);
                        helperPTW.CintaMain.InstanciarAsset_Sync(A, Progreso3, true, null, true, true);
                        TMP = CrearObjetoFromAsset(helperPTW.AssetInstanciado, MeshPTW.Objetos[i],AssetMMLoad.TipoGameObjectSeparable.MeshFiler);
                        TMP.transform.SetParent(RootObject.transform);
                        // CrearObjetoFromAsset zeroed the offset and object transforms, so the
                        // saved values are applied here afterwards. The offset's world rotation is
                        // forced to zero.
                        TMP.ObjectOffset.transform.localPosition = MeshPTW.Objetos[i].ObjectOffsetLocalposition;
                        TMP.ObjectOffset.transform.eulerAngles = Vector3.zero;
                        TMP.ObjectOffset.transform.localScale = MeshPTW.Objetos[i].ObjectOffsetLocalScale;
                        TMP.Objeto.transform.localPosition = MeshPTW.Objetos[i].ObjetoLocalPosition;
                        TMP.Objeto.transform.localEulerAngles = MeshPTW.Objetos[i].ObjetoLocalRotation;
                        TMP.Objeto.transform.localScale = MeshPTW.Objetos[i].ObjetoLocalScale;
                        TMP.VerticesPivot.transform.localPosition = MeshPTW.Objetos[i].VerticePivotLocalPosition;
                        // Copies the transforms just set into the asset record, so the record
                        // matches the scene.
                        TMP.AssetMesh.Asset.AsociarPosicionRotacionyEscala(TMP);
                    }

                    ClonePadre = TMP;
                }
                else if (MeshPTW.Objetos[i].MeshPTW[i1].TipodeMayaMeshMaker == TipodeMayaMeshMaker.MeshPaintUV)
                {
                    // A paint layer with no earlier controller is logged and dropped.
                    if (ClonePadre != null)
                        ClonePadre.AddMeshPaint(MeshPTW.Objetos[i].MeshPTW[i1]);
                    else
                        Debug.LogError("MeshPaintUV sin PB_Object Padre");
                }
            }
        }
    }

    /// <summary>
    /// Merge keeps the current asset-store info, Fast is passed to the loader, and CargandoBackUP
    /// turns on the ownership check for backups. Every exit from this coroutine sets
    /// CargandoFichero back to false, restores garbage collection or leaves that to
    /// FinCargaFichero.
    /// </summary>
    public IEnumerator<float> CargarFichero(byte[] BytesFichero, ProgresoPTW Progreso1, ProgresoPTW Progreso3, ProgresoPTW Progreso2, bool Merge, bool Fast, bool CargandoBackUP)
    {
        Resources.UnloadUnusedAssets();
        this.OcultarEnviroment.isOn = true;
        // Garbage collection stays disabled for the whole load to avoid pauses; restoring it is
        // left to the end-of-load step, or to the failure paths below.
        GarbageCollector.GCMode = GarbageCollector.Mode.Disabled;
        float Inicio = Time.unscaledTime;
        helperPTW.CargandoFichero = true;
        // The flag is set true before the loader runs and is read right after it, so only a
        // failure flagged during this load stops it.
        helperPTW.CargadoFicheroOK = true;
        this.Camara.enabled = false;
        LoadMeshMakerFile LoadMeshMakerFile = new LoadMeshMakerFile();
        List<Material> TMPMaterials = new List<Material>();
        // Progreso1 counts 9 steps. This method sets it to 1 here, 8 after the materials load and
        // 9 before the cities are built.
        Progreso1.Init("Loading MM File...", 9, TipoBarraProgreso.Mostrar);
        Progreso1.value = 1;
        yield return Timing.WaitUntilDone(Timing.RunCoroutine(LoadMeshMakerFile.LoadFromBytes(BytesFichero,
            TMPMaterials, this.MaterialesyShaders, Progreso1, Progreso2, Progreso3, Merge, Fast)));
        // When the loader reports failure, the loading flag and the garbage collector are restored
        // and the recent-files panel is shown again, without touching the scene.
        if (!helperPTW.CargadoFicheroOK)
        {
            Recientes.Hide();
            this.Camara.enabled = false;
            helperPTW.CargandoFichero = false;
            GarbageCollector.GCMode = GarbageCollector.Mode.Enabled;
            Recientes.Show();
            yield break;
        }
        this.FicheroMeshPTW = LoadMeshMakerFile.Resultado;
        PTW_XML fichComprobacionVersionXML = new PTW_XML(this.FicheroMeshPTW.XML);
        // The PBaSix node, read with "0" as its default, loads the script program before any
        // object is rebuilt.
        LUAPTW_Interprete.BasixProgram.FromXML(fichComprobacionVersionXML.Nodo("PBaSix", "", "0", true, false));
        // The reader is reset between the two Nodo lookups, as at the start of
        // RecomponerObjetos_FromAssetStore.
        fichComprobacionVersionXML.InitReadPosition();
        // Only a load that is not a merge replaces the asset-store info, so a merge keeps the info
        // of the scene already open.
        if (Merge == false)
            helperPTW.escenaMM.InfoBundleAssetStore.FromXML(fichComprobacionVersionXML.Nodo("AssetBundleStorePTW_Info", "", "0", true, false));
        this.XMLFichero = this.FicheroMeshPTW.XML;

        bool BackUpotrousuario = false;
        // If XMLFichero is null, the && skips the ownership check and BackUpotrousuario stays
        // false, so the generic error message is shown.
        if (this.XMLFichero != null && FicheroBackUpPerteneceAUsuarioLogueado(this.FicheroMeshPTW.XML, CargandoBackUP, out BackUpotrousuario))
        {
            Debug.Log(this.XMLFichero);
            // Waits for the objects to be rebuilt, since the lists and loops below read Objetos.
            yield return Timing.WaitUntilDone(Timing.RunCoroutine(RecomponerObjetos(this.FicheroMeshPTW, Progreso3)));

            // Collects the GameObject of each rebuilt object for the material loader.
            List<GameObject> LObjetos = new List<GameObject>();
            int No = Objetos.Count;
            for (int i2 = 0; i2 < No; i2++)
                LObjetos.Add(Objetos[i2].gameObject);

            yield return Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.escenaMM.CargarMaterialesReferenciados(Progreso2, Progreso3, LObjetos)));


            Progreso1.Init("Loading MM File...", 9, TipoBarraProgreso.Mostrar);
            Progreso1.value = 8;
            int len = Objetos.Count;

            new TimerPTW(50, true, true);

            Progreso2.Init("Ending Load File...", 1, TipoBarraProgreso.Ocultar);
            Progreso2.value = 1;


            // Progress bar for the flag-copying loop. It counts one step per object.
            Progreso3.Init("Applying Objects Properties...", len, TipoBarraProgreso.Mostrar);
            Progreso3.value = 1;
            yield return 0;
            // Progress is updated and a frame yielded whenever i is a multiple of 100, so 250
            // objects yield at 0, 100 and 200.
            for (int i = 0; i < len; i++)
            {
                if (i % 100 == 0)
                {
                    Progreso3.value = i;
                    yield return 0;
                }
                // Copies the visibility, edit, link and gizmo flags saved in each object's
                // AssetMesh onto the controller, then updates its dissolve state.
                Objetos[i].Visible = Objetos[i].AssetMesh.Visible;
                Objetos[i].EnabledToModify = Objetos[i].AssetMesh.EnabledToModify;
                Objetos[i].Link = Objetos[i].AssetMesh.Link;
                Objetos[i].Asset.VisibleGizmo = Objetos[i].AssetMesh.VisibleGizmo;
                Objetos[i].UpdateDisolverEstado();
            }

            Progreso1.Init("Making Cities..(Last Step ;-))", 9, TipoBarraProgreso.Mostrar);
            Progreso1.value = 9;
            yield return Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.escenaMM.CrearCiudades()));

            // The environment and scene sections are each read by parsing the whole file XML
            // again.
            CargarEnviromentAsset(XMLFichero);
            CargarEscena(XMLFichero);

            // Running coroutines are killed before FinCargaFichero gets the start time taken at
            // the top of this method.
            TimingPTW.KillCoroutines();

            FinCargaFichero(Inicio);
        }
        else
        {
            // The message box names VolverACargarFichero as its callback, so pressing OK reopens
            // the load flow. The text depends on whether the backup belongs to another user.
            this.CanvasLogin.SetActive(false);
            if (!BackUpotrousuario)
                HelperCache.MsgBox_Iniciar(gameObject, "Carga Fichero", "Error al Cargar el fichero. Intentalo de nuevo", MsgboxIcon.Error, MsgboxButtons.OK, "VolverACargarFichero", "");
            else
                HelperCache.MsgBox_Iniciar(gameObject, "Carga Fichero BackUp", "El fichero de Backup no pertenece al usuario con el que te has logueado. No se puede cargar el fichero", MsgboxIcon.Error, MsgboxButtons.OK, "VolverACargarFichero", "");
            helperPTW.CargandoFichero = false;
            GarbageCollector.GCMode = GarbageCollector.Mode.Enabled;
            TimingPTW.KillCoroutines();
        }
        yield break;
    }
    /// <summary>
    /// Reads the Escena node, with an empty string as its default, and passes it to the scene
    /// manager.
    /// </summary>
    private void CargarEscena(string XMLFichero)
    {
        PTW_XML fichComprobacionVersionXML = new PTW_XML(XMLFichero);
        string XMLEscena = fichComprobacionVersionXML.Nodo("Escena", "", "", true, false);
        helperPTW.escenaMM.FromXML(XMLEscena);
    }

    /// <summary>
    /// Applies the Enviroment node to the environment asset twice: first through the general
    /// FromXML with -1, -1, then through the type-specific reader.
    /// </summary>
    private void CargarEnviromentAsset(string xMLFichero)
    {
        PTW_XML EnviromentPTW = new PTW_XML(xMLFichero);
        string XMLEscena = EnviromentPTW.Nodo("Enviroment", "", "", true, false);

        this.DrawpoligonoEnviroment.Asset.FromXML(XMLEscena, -1, -1);
        this.DrawpoligonoEnviroment.Asset.FromXML_Especifico(XMLEscena);
    }

    /// <summary>
    /// Returns true when the load is not a backup, or when the backup's IDU node is missing or "0".
    /// Otherwise it compares IDU with the logged-in user. For example, IDU "42" with user "42"
    /// returns true and sets the out value to false, while user "7" returns false and sets it to
    /// true. The out value starts as true, but the caller reads it only when this returns false.
    /// </summary>
    private bool FicheroBackUpPerteneceAUsuarioLogueado(string xml, bool CargandoBackUP, out bool BackUpotrousuario)
    {
        BackUpotrousuario = true;
        if (CargandoBackUP)
        {
            PTW_XML XMLFichero = new PTW_XML(xml);
            string IDUsuario = XMLFichero.Nodo("IDU", "", "0");
            if (IDUsuario != "0")
            {
                BackUpotrousuario = !(Ologin.IDUsuario == IDUsuario);
                return Ologin.IDUsuario == IDUsuario;

            }
            else//Caso de carga de BackUp propio
                return true;
        }
        return true;
    }

    // cuando queremos volver a cargar desde un error de fichero
    public void VolverACargarFichero()
    {
        // Called by name from the load-error message boxes.
        LoadAll_Click();
    }
    public IEnumerator<float> RecomponerObjetos(FicheroMeshesPTW FicheroMeshPTW, ProgresoPTW Progreso3)
    {
        // Returns the enumerator without starting it; the caller runs it through Timing.
        return RecomponerObjetos_ConAssetsAdjuntados(FicheroMeshPTW, Progreso3);
    }

    /// <summary>
    /// Rebuilds the objects of a loaded file under the editor's root: meshes from their saved data,
    /// assets from the bundle XML attached to them, paint layers on the mesh before them.
    /// </summary>
    private IEnumerator<float> RecomponerObjetos_ConAssetsAdjuntados(FicheroMeshesPTW FicheroMeshPTW, ProgresoPTW Progreso3)
    {
        return CargarObjetosFichero(FicheroMeshPTW, Progreso3);
    }

    /// <summary>
    /// Filters the camera layer's objects down to camera controllers.
    /// </summary>
    public List<DrawCamara_Controller> DameCamaras()
    {
        return DameObjetosLayer(TipoTreeViewLayerMesh.Camara).OfType<DrawCamara_Controller>().ToList();
    }

    #region PROCESAR HIJOS DESATADOS

    /// <summary>
    /// Recreates detached pieces from the saved list, each cut out of its original parent, which
    /// must already be in Objetos. Each pass decrements intentos and each piece created increments
    /// it. Passes continue while pieces remain and intentos is above -2. With no progress, this
    /// allows four passes (intentos 1, 0, -1, -2). Retries let a piece listed before the piece it
    /// was cut from wait until that parent has been created.
    /// </summary>
    public void ProcesarHijosDesatados(FicheroMeshesPTW FicheroMeshPTW)
    {
        List<HijosDesatadoConPadreDistinto> LObjsPadresDiferentes = new List<HijosDesatadoConPadreDistinto>();
        int nobjetosdesatados;
        int intentos = 2;
        do
        {
            intentos--;
            nobjetosdesatados = FicheroMeshPTW.ObjetosDesatados.Count;
            for (int i = 0; i < nobjetosdesatados; i++)
            {
                ObjetoFicheroMeshPTW desatado = FicheroMeshPTW.ObjetosDesatados[i];
                string XMLDesatados = desatado.DesatadosXML;
                // This instance is used only to parse the saved XML for the parent ID, vertex
                // count, mesh name, type and original transform.
                DrawPoligonPTW_ControllerDesatado Objetodesatado = new DrawPoligonPTW_ControllerDesatado(null, null, "", AssetMMLoad.TipoGameObjectSeparable.Nulo, new TransformPTW());
                Objetodesatado.FromXML(XMLDesatados);
                // DameObjeto logs an error when the parent is missing. That is expected in early
                // passes for pieces whose parent is created later.
                DrawPoligonPTW_Controller PadreOriginal = DameObjeto(Objetodesatado.MeshDesatado.IDAssetPadreOriginal);
                if (PadreOriginal != null)
                {
                    desatado.AssetMMLoad = PadreOriginal.AssetMMLoad;
                    TransformPTW Transfor = new TransformPTW(desatado.ObjetoLocalPosition, desatado.ObjetoLocalRotation, desatado.ObjetoLocalScale);
                    DrawPoligonPTW_Controller elemdesatado = DameObjetoDesatado(desatado.AssetMMLoad, Objetodesatado.MeshDesatado.vertexcount, Objetodesatado.MeshDesatado.meshname, PadreOriginal, false, desatado, Transfor,Objetodesatado.MeshDesatado.TipoGOSeparable, Objetodesatado.MeshDesatado.TransformadaOriginal);
                    if (elemdesatado != null)
                    {
                        elemdesatado.LocalPosition = desatado.ObjetoLocalPosition;
                        elemdesatado.localEulerAngles = desatado.ObjetoLocalRotation;
                        elemdesatado.localScale = desatado.ObjetoLocalScale;
                        elemdesatado.Asset.NombreAssetPublico = desatado.NombreAssetPublico;
                        elemdesatado.AssetMesh.IDPadre = desatado.IDPadre;
                        // A piece whose saved parent is not the object it was cut from is queued,
                        // so it can be reparented after every piece exists.
                        if (elemdesatado.AssetMesh.IDPadre != PadreOriginal.Asset.IDAsset)
                        {
                            HijosDesatadoConPadreDistinto PadreDistinto = new HijosDesatadoConPadreDistinto(elemdesatado, desatado.ObjetoLocalPosition, desatado.ObjetoLocalRotation, desatado.ObjetoLocalScale);
                            LObjsPadresDiferentes.Add(PadreDistinto);
                            //la posición relativa al padre se actualiza después a la hora de actualizar los componentes
                        }

                        elemdesatado.FromXML_AssetSix(desatado, elemdesatado.Objeto);

                        if (elemdesatado.ColliderControllerPTW.Count != 0)
                        {
                            elemdesatado.ColliderControllerPTW[0].Desatado = true;
                        }
                        FicheroMeshPTW.ObjetosDesatados.Remove(desatado);
                        // The piece takes the asset ID parsed from its XML, so later lookups by ID
                        // find it.
                        elemdesatado.Asset.IDAsset = Objetodesatado.IDAsset;
                        intentos++;
                        // The index steps back only when the piece was created and taken out of the
                        // list; a failed piece stays in the list, is skipped for the rest of this
                        // pass and is retried on the next one.
                        i--;
                        nobjetosdesatados--;
                    }
                }
            }
        }
        while (FicheroMeshPTW.ObjetosDesatados.Count != 0 && intentos > -2);
        // Pieces still in the list once the attempts ran out were never created, and report here.
        if (FicheroMeshPTW.ObjetosDesatados.Count != 0)
            Debug.LogError("Objetos desatados no creados!!!");
        // Second phase: each queued piece is moved under the asset named by its saved IDPadre. Its
        // old parent is recorded once so it can be refreshed.
        List<AssetMesh> LAssetIDPadreCambiados = new List<AssetMesh>();
        nobjetosdesatados = LObjsPadresDiferentes.Count;
        for (int i = 0; i < nobjetosdesatados; i++)
        {
            HijosDesatadoConPadreDistinto elem = LObjsPadresDiferentes[i];
            DrawPoligonPTW_Controller dra = DameObjeto(elem.Hijo.AssetMesh.IDPadre);
            AssetMesh Asset = elem.Hijo.AssetMesh.PadreAsset;
            LAssetIDPadreCambiados.AddIfnoExist(Asset);
            // If no object has that ID, the piece gets no parent and is moved to the origin before
            // its saved local transform is applied.
            if (!dra.IsNull())
                elem.Hijo.AssetMesh.PadreAsset = dra.AssetMesh;
            else
            {
                elem.Hijo.AssetMesh.PadreAsset = null;
                elem.Hijo.gameObject.transform.position = Vector3.zero;
                elem.Hijo.gameObject.transform.rotation = Quaternion.identity;
            }
            elem.Hijo.LocalPosition = elem.Transformada.localPosition;
            elem.Hijo.localEulerAngles = elem.Transformada.localEulerAngles;
            elem.Hijo.localScale = elem.Transformada.localScale;

            elem.Hijo.VerticePivot0.Reset();
        }


        // Old parents are refreshed before the moved children, with null entries and entries with
        // no controller skipped.
        nobjetosdesatados = LAssetIDPadreCambiados.Count;
        for (int i = 0; i < nobjetosdesatados; i++)
        {
            AssetMesh elem = LAssetIDPadreCambiados[i];
            if (elem != null)
                if (elem.Controller != null)
                    elem.Controller.UpdateMeshFilterYObjectController(true);
        }

        nobjetosdesatados = LObjsPadresDiferentes.Count;
        for (int i = 0; i < nobjetosdesatados; i++)
        {
            HijosDesatadoConPadreDistinto elem = LObjsPadresDiferentes[i];
            elem.Hijo.UpdateMeshFilterYObjectController(true);
        }


    }

    /// <summary>
    /// Returns the first object whose asset's AssetDB has the same IDAssetDB, or null. Objects with
    /// no asset or no AssetDB are skipped.
    /// </summary>
    internal DrawPoligonPTW_Controller DameObjeto(AssetDB assetDB)
    {
        return Objetos.Find(e =>
        e.Asset != null &&
        e.Asset.AssetDB != null && e.Asset.AssetDB.IDAssetDB == assetDB.IDAssetDB);
    }


    #endregion

    /// <summary>
    /// Returns the first object with this asset ID, or logs an error and returns null.
    /// </summary>
    public DrawPoligonPTW_Controller DameObjeto(long IDasset)
    {
        var objeto = Objetos.Find(e => e.Asset.IDAsset == IDasset);
        if (objeto != null)
            return objeto;
        Debug.LogError("DameObjeto Error!!");
        return null;
    }

    public Asset DameAsset(long IDasset)
    {
        var objeto = Objetos.Find(e => e.Asset.IDAsset == IDasset);
        if (objeto != null)
            return objeto.Asset;
        Debug.LogError("DameAsset Error!!");
        return null;
    }

    /// <summary>
    /// Copies the pivot's world position and rotation onto VerticePivot0 and returns it with the
    /// asset. Both are null when the ID is not found.
    /// </summary>
    public Transform DameTransformAsset(long IDasset, out Asset Asset)
    {
        var objeto = Objetos.Find(e => e.Asset.IDAsset == IDasset);
        if (objeto != null)
        {
            objeto.InitVerticePivotRotation();
            Asset = objeto.Asset;
            objeto.VerticePivot0.SetPositionAndRotation(objeto.VerticesPivot.position, objeto.VerticesPivot.rotation);
            return objeto.VerticePivot0;
        }
        Debug.LogError("DameTransformAsset Error!!");
        Asset = null;
        return null;
    }
    void ObjetosEnviroment_Clear()
    {
        ObjetosEnviroment.Clear();
    }
    DrawPoligonPTW_Controller ObjetosEnviroment_Dame(string IDAssetDB)
    {
        return ObjetosEnviroment.Find(e => e.Asset.IDAssetDB == IDAssetDB);
    }
    /// <summary>
    /// The object is moved to Vector3Extensions.nulo, parented under a holder created on first use,
    /// and typed as an environment asset before it is listed.
    /// </summary>
    void ObjetosEnviroment_Add(DrawPoligonPTW_Controller TMP)
    {
        TMP.Asset.SetPosition(Vector3Extensions.nulo);
        if (PadreAssetsEnviroment == null)
            PadreAssetsEnviroment = new GameObject("PadreAssetsEnviroment").transform;
        TMP.gameObject.transform.SetParent(PadreAssetsEnviroment.transform);
        TMP.Asset.Tipo = TipoAsset.AssetEnviroment;
        ObjetosEnviroment.Add(TMP);
    }


    /// <summary>
    /// CargandoFichero is forced true only while CrearCamara runs, then set back to its earlier
    /// value. The camera's active FX and lights are then reset and applied to it.
    /// </summary>
    public void CrearCamaraPrincipal_Asset()
    {
        bool PrevCargandoFichero = helperPTW.CargandoFichero;
        helperPTW.CargandoFichero = true;
        var CCam = CrearCamara("Camera 1", true);
        helperPTW.Camara1 = CCam;
        helperPTW.CargandoFichero = PrevCargandoFichero;
        FXyLuces FXyLuces = (FXyLuces)CCam.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.FXyLuces);
        FXyLuces.Reset();
        FXyLuces.ToCamera(CCam.Asset.Camara);
    }
    /// <summary>
    /// A value of "0" means there are no saved cameras, so one default camera is created instead.
    /// The preview monitor is set up either way and its panel hidden.
    /// </summary>
    private void CargarCamaras(string xml)
    {
        if (xml != "0")
            CamarasFromXML(xml);
        else
            CrearCamaraPrincipal_Asset();
        MonitorPreview.Init(CinemaChineCorePTW);
        MonitorPreview.ShowPanel(false);
    }

    #region  Cámaras

    /// <summary>
    /// A null camera is ignored. The virtual camera is disposed of and the pooled object released
    /// first. The asset is deleted and the layers refreshed only when EliminarAssetBool is set. The
    /// scene record and preview combo are always updated.
    /// </summary>
    public void BorrarCamara(CinemachinePTW Camara, bool EliminarAssetBool)
    {
        if (Camara != null)
        {
            var Asset = Camara.Asset;
            helperPTW.CineMachineCorePTW.VCamDispose(Camara);
            Camaras.ReleaseObject(Asset.DrawPoligonPTW_Controller.gameObject);

            if (EliminarAssetBool)
            {
                EliminarAsset(Asset);
                if (helperPTW.CintaMain_MeshEditor.TabLayerSeleccionada == PanelOpcionesLayerController.TablayerSeleccionada._Cam)
                    helperPTW.CintaMain_MeshEditor.RefreshLayers();
            }
            helperPTW.escenaMM.BorrarCamara(Camara);

            helperPTW.CintaMain_MeshEditor.MonitorPreview.CargarComboCamaras();
            helperPTW.CintaMain_MeshEditor.MonitorPreview.Refresh();


        }
    }
    /// <summary>
    /// Takes a free pooled camera, places it at the editor camera's pose, gives it a new camera
    /// Asset and registers it in Objetos and CamarasControllers. A virtual camera is attached only
    /// on request.
    /// </summary>
    public DrawCamara_Controller CrearCamara(string Nombre, bool AsociarVirtualCamera)
    {
        DrawCamara_Controller TMP = Camaras.DameObjetoLibre<DrawCamara_Controller>();

        TMP.CameraGizmos.ActivarTodo(true, true);
        TMP.Position = Camara.transform.position;
        TMP.Rotation = Camara.transform.rotation;

        var Asset = new Asset();
        Asset.TipoGameObject = TipoGameObject.Camara;
        TMP.AssetMesh = new AssetMesh(Asset, TipodeMayaMeshMaker.Camara);
        TMP.AssetMesh.Nombre = Nombre;

        TMP.AssetMesh.TipoLayer = TipoTreeViewLayerMesh.Camara;
        TMP.AssetMesh.TipoMaya = TipodeMayaMeshMaker.Camara;
        TMP.AssetMesh.Controller = TMP;

        TMP.AssetMesh.Asset.Creandose = false;
        TMP.InitColliders();

        Objetos.Add(TMP);

        CamarasControllers.Add(TMP);

        if(AsociarVirtualCamera)
            helperPTW.CineMachineCorePTW.DameVCam(TMP.Asset);

        return TMP;
    }
    #endregion Cámaras
    /// <summary>
    /// These overloads call the full version with vertex count 0, an empty mesh name, not detached
    /// and new transforms.
    /// </summary>
    internal DrawPoligonPTW_Controller CrearObjetoFromAsset(AssetMMLoad AssetMMLOAD)
    {
        return CrearObjetoFromAsset(AssetMMLOAD, null, AssetMMLoad.TipoGameObjectSeparable.Nulo);
    }
    internal DrawPoligonPTW_Controller CrearObjetoFromAsset(AssetMMLoad AssetMMLOAD, ObjetoFicheroMeshPTW ObjetoFichero1, AssetMMLoad.TipoGameObjectSeparable TipoGameObjectSeparable)
    {
        TransformPTW T = new TransformPTW();
        return CrearObjetoFromAsset(AssetMMLOAD, ObjetoFichero1, 0, "", false, ref T, TipoGameObjectSeparable, new TransformPTW());
    }
    internal DrawPoligonPTW_Controller CrearObjetoFromAsset(AssetMMLoad AssetMMLOAD, ObjetoFicheroMeshPTW ObjetoFichero1, AssetMMLoad.TipoGameObjectSeparable TipoGameObjectSeparable, TransformPTW TransformadaOriginal)
    {
        TransformPTW T = new TransformPTW();
        return CrearObjetoFromAsset(AssetMMLOAD, ObjetoFichero1, 0, "", false, ref T, TipoGameObjectSeparable, TransformadaOriginal);
    }

    /// <summary>
    /// Creates a detached piece through the full CrearObjetoFromAsset. It then removes the piece's
    /// colliders from the original parent, adds the piece to Objetos only once and registers it as
    /// a child asset. Transform T and its lossy scale are applied last. It returns null after
    /// logging when creation fails.
    /// </summary>
    internal DrawPoligonPTW_Controller DameObjetoDesatado(AssetMMLoad AssetMMLoad, int vertextcount, string meshname, DrawPoligonPTW_Controller PadreOriginal, bool RefreshJerarquia, ObjetoFicheroMeshPTW ObjetoFichero, TransformPTW T, AssetMMLoad.TipoGameObjectSeparable TipoGameObjectSeparable, TransformPTW TransformadaOriginal)
    {
        DrawPoligonPTW_Controller TMP = CrearObjetoFromAsset(AssetMMLoad, ObjetoFichero, vertextcount, meshname, true, ref T, TipoGameObjectSeparable, TransformadaOriginal);
        if (TMP != null)
        {
            PadreOriginal.QuitarColliderControllers(new List<ColliderControllerPTW>(TMP.GetComponentsInChildren<ColliderControllerPTW>(true)));
            TMP.InitMeshFilters(true);
            TMP.InitDespuesdeDesatarobjeto(PadreOriginal, meshname, TransformadaOriginal);
            Objetos.AddIfnoExist(TMP);

            UpdateElementosAmontonados();
            PadreOriginal.Asset.AddHijo(TMP.Asset);
            TMP.Asset.SetTransformada(T);

            TMP.AsociarPosicionRotacionyEscala();
            TMP.ComprobarRotacionObject(true);
            TMP.Objeto.transform.SetLossyScale(T.lossyScale);
            if (RefreshJerarquia)
            {
                RefreshLayers();
                DrawPoligonPTW_Activo = TMP;
            }
            return TMP;
        }
        else
        {
            Debug.LogError("Error en hijo desatado!!!");
            return null;
        }

    }

    /// <summary>
    /// Builds an editor controller around an asset's GameObject. Any exception is logged and turned
    /// into a null result, which callers check.
    /// </summary>
    internal DrawPoligonPTW_Controller CrearObjetoFromAsset(AssetMMLoad AssetMMLOAD, ObjetoFicheroMeshPTW ObjetoFichero1, int vertexcount, string meshname, bool FromDetachObject, ref TransformPTW T, AssetMMLoad.TipoGameObjectSeparable TipoGameObjectSeparable, TransformPTW TransformadaOriginal)
    {
        try
        {

            ObjetoFicheroMeshPTW ObjetoFichero;
            // Without a saved file record, one is built from the asset itself.
            if (ObjetoFichero1 == null)
            {
                ObjetoFichero = new ObjetoFicheroMeshPTW(AssetMMLOAD.TipoGameObject);
                ObjetoFichero.FromAsset(AssetMMLOAD);
            }
            else
                ObjetoFichero = ObjetoFichero1;
            DrawPoligonPTW_Controller TMP;
            // While a file loads, version 0 files use the older prefab and other files the current
            // one, both under the root. Outside loading, the prefab's own parent is used.
            if (helperPTW.CargandoFichero)
            {
                if (VersionFicheroXMLCargado < 1)
                {
                    TMP = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM_Version0.gameObject, this.RootObjecttransform).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
                }
                else
                {
                    TMP = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, this.RootObjecttransform).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
                }
            }
            else
            {
                TMP = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, this.poligonoVerticesGameobjectITEM.transform.parent).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
            }

            AssetMesh Asset = new AssetMesh(ObjetoFichero);
            Asset.Asset.Creandose = true;
            // Sets the game-object and mesh types from the split kind. MeshFiler keeps the loaded
            // mesh type and only replaces FromAsset_Objeto with SingleObject_FromAsset.
            switch (TipoGameObjectSeparable)
            {
                case AssetMMLoad.TipoGameObjectSeparable.Nulo:
                    Asset.Asset.TipoGameObject = AssetMMLOAD.TipoGameObject;
                    Asset.TipoMaya = TipodeMayaMeshMaker.SingleObject_FromAsset;

                    break;
                case AssetMMLoad.TipoGameObjectSeparable.MeshFiler:
                    Asset.Asset.TipoGameObject = AssetMMLOAD.TipoGameObject;
                    if (Asset.TipoMaya == TipodeMayaMeshMaker.FromAsset_Objeto)
                        Asset.TipoMaya = TipodeMayaMeshMaker.SingleObject_FromAsset;
                    break;
                case AssetMMLoad.TipoGameObjectSeparable.Luz:
                    Asset.Asset.TipoGameObject = TipoGameObject.Luz;
                    Asset.TipoMaya = TipodeMayaMeshMaker.Luz;
                    break;
                case AssetMMLoad.TipoGameObjectSeparable.Sonido:
                    Asset.Asset.TipoGameObject = TipoGameObject.AudioSource;
                    Asset.TipoMaya = TipodeMayaMeshMaker.SingleObject_FromAsset;
                    break;
                case AssetMMLoad.TipoGameObjectSeparable.SistemaParticulas:
                    Asset.Asset.TipoGameObject = TipoGameObject.SistemaParticulas;
                    Asset.TipoMaya = TipodeMayaMeshMaker.SingleObject_FromAsset;
                    break;
                default:
                    Asset.Asset.TipoGameObject = AssetMMLOAD.TipoGameObject;
                    Asset.TipoMaya = TipodeMayaMeshMaker.SingleObject_FromAsset;
                    break;
            }

            Asset.AssetDB = AssetMMLOAD.AssetDB;
            Asset.XMLAssetDB = AssetMMLOAD.XMLAssetDB;
            Asset.Nombre = AssetMMLOAD.NombreAssetPublico;
            Asset.IDAsset = ObjetoFichero.IDAsset;//Preestablecido.
            Asset.IDPadre = ObjetoFichero.IDPadre;//Preestablecido.

            Asset.PoligonoExtrude = true;

            TMP.Init(this, Asset);
            GameObject OBJ;
            // A detached piece gets its own GameObject for the given vertex count and mesh name.
            // If none is found, the method returns null.
            if (FromDetachObject)
            {
                OBJ = AssetMMLOAD.DameGameObject(vertexcount, meshname, ref T, TipoGameObjectSeparable, TransformadaOriginal, true);
                if (OBJ == null)
                    return null;
                TMP.TipoGameObjectSeparable = TipoGameObjectSeparable;
                Asset.Asset.Desatado = true;
                TMP.EsDesatadoReal = true;
                TMP.DesatadoElementoEditable = true;
            }
            else//al cargar desde XML
            {
                OBJ = AssetMMLOAD.GameObject;
                OBJ.name = AssetMMLOAD.NombreAssetPublico;
            }
            TMP.MeshPTW.MeshInit(AssetMMLOAD.MeshFilters, Asset);
            OBJ.transform.SetParent(TMP.NewGameObjectPivot.transform);
            if (FromDetachObject)
            {
                Asset.Nombre = OBJ.name;
            }
            TMP.AssetMMLoad = AssetMMLOAD;
            TMP.Objeto = OBJ;


            TMP.FromXML_AssetSix(ObjetoFichero, OBJ);

            // Keeps the pivot's X and Z but drops it to Y = 0.
            TMP.NewGameObjectPivot.transform.position = new Vector3(TMP.NewGameObjectPivot.transform.position.x, 0f, TMP.NewGameObjectPivot.transform.position.z);

            TMP.ObjectOffset.transform.localPosition = Vector3.zero;
            TMP.ObjectOffset.transform.eulerAngles = Vector3.zero;
            TMP.ObjectOffset.transform.localScale = TMP.NewGameObjectPivot.transform.localScale;
            Vector3 V3original = Vector3.zero;
            // For version 0 files, RotacionObject takes the object's local pose before the object
            // is reset. That position is saved in V3original and set on VerticesPivot further
            // down. In all other cases V3original stays zero.
            if ((helperPTW.CargandoFichero) && (VersionFicheroXMLCargado < 1))
            {
                TMP.RotacionObject.transform.localPosition = TMP.Objeto.transform.localPosition;
                TMP.RotacionObject.transform.localEulerAngles = TMP.Objeto.transform.localEulerAngles;
                V3original = TMP.RotacionObject.transform.localPosition;
            }
            TMP.Objeto.transform.SetParent(TMP.NewGameObjectPivot.transform);
            TMP.Objeto.transform.localPosition = Vector3.zero;
            TMP.Objeto.transform.localRotation = Quaternion.identity;

            TMP.AssetMesh.Asset.AsociarPosicionRotacionyEscala(TMP);

            int lenMeshfiltersPrefab = AssetMMLOAD.MeshFilters.Count; //En caso de un Objeto Desatado tendrá un MeshFilter... en otro caso tendrá tantos como objetos MeshFilters tenga el modelo Prefab
            // Each MeshFilter gets a controller, reused if it already has one, holding its index
            // in the list.
            for (int iMeshfilters = 0; iMeshfilters < lenMeshfiltersPrefab; iMeshfilters++)
            {
                DrawPoligonoPTWObjeto_Controller ObjetoController = AssetMMLOAD.MeshFilters[iMeshfilters].gameObject.GetComponent<DrawPoligonoPTWObjeto_Controller>();
                if (ObjetoController == null)
                    ObjetoController = AssetMMLOAD.MeshFilters[iMeshfilters].gameObject.AddComponent<DrawPoligonoPTWObjeto_Controller>();
                ObjetoController.Init(TMP, iMeshfilters, false);
                TMP.ObjetosController.Add(ObjetoController);
            }

            TMP.LayerMaskObjeto = LayersPTW.LayerMaskObjeto;
            TMP.LayerMaskIgnoreSelection = LayersPTW.LayerMaskIgnoreSelection;
            TMP.Objeto.layer = LayersPTW.LayerMaskObjeto;

            TMP.InitColliders();

            if (!FromDetachObject)
                OBJ.name = ObjetoFichero.NombreAssetPublico;
            // The controller is placed at the origin before RefreshAll recomputes its state.
            TMP.transform.position = Vector3.zero;
            TMP.RefreshAll(false, RefreshMask.All, true, false);

            TMP.VerticesPivot.localPosition = V3original;
            TMP.AssetMesh.UpdateSepuedeEscalar();
            TMP.AssetMMLoad = AssetMMLOAD;
            TMP.ObjetoFichero = ObjetoFichero;
            // Clears the Creandose flag set when the asset was built, once all setup has finished.
            Asset.Asset.Creandose = false;
            return TMP;
        }
        catch (Exception e)
        {
            Debug.LogError("Error in Clone: " + e.Message);
            AddLog("Error in Clone: " + e.Message);
            return null;
        }
    }

}
