/*
 * Rebuilds an editing scene from a saved mesh file as a coroutine run by MovementEffects Timing.
 * It first restores the camera, sun, view toggles, volume, extra cameras and layer folders from
 * the file's XML. It then creates one controller per saved object in file order, yielding frames
 * so the progress bar can redraw. A MeshPaintUV entry is attached to the last object built before
 * it, so it must come after its owner in the file. A second pass over Objetos links children to
 * parents by IDPadre and runs post-load hooks, and then each camera gets its own post-load call.
 */
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Xml;
using UIWidgets;
using TMPro;
using PorralCore;
using MovementEffects;
using UnityEngine.Networking;
using GPUInstancer;
using Object = UnityEngine.Object;
using ProBuilder2.Common;
//————DEBUG
using Debug = UnityEngine.Debug;

public partial class CintaMain_MeshEditor : MonoBehaviour
{
    
    
    

    /// <summary>
    /// Progreso3 is shown and reset here, advances one step per saved object and is also passed to
    /// the synchronous asset instantiation.
    /// </summary>
    IEnumerator<float> CargarObjetosFichero(FicheroMeshesPTW FicheroMeshPTW, ProgresoPTW Progreso3)
    {

        // The asset store info is read first, and InitReadPosition is called before the remaining
        // header nodes are read.
        PTW_XML Xml = new PTW_XML(FicheroMeshPTW.XML);
        helperPTW.escenaMM.InfoBundleAssetStore.FromXML(Xml.Nodo("AssetBundleStorePTW_Info", ""));
        Xml.InitReadPosition();
        CamaraEdicionFromXML(Camara, Xml.Nodo("Cam", ""));
        // These reads pass a fallback text as the third argument: 50 for the sun, off for the
        // three toggles and 1 for general volume.
        SolValue.Value = Xml.ToFloat(Xml.Nodo("Sol", "", "50"));
        ShowPlaneXZisOn = Xml.Nodo("PXZ", "", "0").toBool();
        OcultarEnviromentisOn = Xml.Nodo("OEnv", "", "0").toBool();
        OcultarSkyisOn = Xml.Nodo("OSky", "", "0").toBool();
        PanelTipoSelector.VolumenGeneral.value = Xml.Nodo("VolG", "", "1").ToFloat();
        CargarCamaras(Xml.Nodo("Cams", ""));
        PanelOpcionesLayerController.FromXML(Xml.Nodo("TipoCarpetas", ""));
        // Clears the selection before any object is created, so the loaded objects start out
        // unselected.
        DesseleccionarTodoslosObjetos();

        if ((FicheroMeshPTW.Objetos != null))
        {
            // The count is fixed before the loop and is also the progress bar's total.
            int ObjetosCargados = FicheroMeshPTW.Objetos.Count;
            DrawPoligonPTW_Controller NuevoObjeto = null;
            DrawPoligonPTW_Controller ObjetoPadre = null;
            int MAX = ObjetosCargados;
            Progreso3.gameObject.SetActive(true);
            Progreso3.value = 0f;
            Progreso3.Init("Make Objects", MAX, TipoBarraProgreso.Mostrar);
            // Yields one frame so the progress bar can appear before the heavy work starts.
            yield return MovementEffects.Timing.WaitForOneFrame;



            TimerPTW t1 = new TimerPTW(1000, true, true);
            // Runs before the loop because the loop reads EsDesatadoReal to skip unbound objects,
            // which ProcesarHijosDesatados builds after all the others exist.
            FicheroMeshPTW.UpdateDesatadosReales();
            int bycle1 = 0;
            for (int ObjetoIndex = 0; ObjetoIndex < ObjetosCargados; ObjetoIndex++)
            {
                Progreso3.value++;
                // Yields once every (int)(MAX * 0.05 + 1) objects, which is about twenty yields
                // per load. For MAX = 100 the step is 6, so it yields at 0, 6, 12 and so on. For
                // MAX = 10 the step is 1, so it yields on every object.
                if (bycle1 % (int)(MAX * 0.05f + 1) == 0)
                {
                    yield return MovementEffects.Timing.WaitForOneFrame;
                }
                // Only a Player entry clears this flag, so the player gizmo never enters Objetos
                // but can still become ObjetoPadre.
                bool AddToList = true;



                // This branch handles regular objects, those neither unbound nor old folders.
                // Folder entries go to the else-if branch below, and unbound ones go to neither.
                if (!FicheroMeshPTW.Objetos[ObjetoIndex].EsDesatadoReal && !FicheroMeshPTW.Objetos[ObjetoIndex].PropiedadesAssetMesh.EsCarpeta_OLD)

                {
                    // With MaxMallas at 1, only the first mesh entry of each object is read, and
                    // the break inside only ends this inner loop.
                    int MaxMallas = 1;
                    for (int IndexMalla = 0; IndexMalla < MaxMallas; IndexMalla++)
                    {
                        try
                        {
                            // A MeshPaintUV entry is not a standalone object: its mesh is added to
                            // ObjetoPadre, the last object finished earlier in this loop. Without
                            // such an object it is only logged.
                            if (FicheroMeshPTW.Objetos[ObjetoIndex].MeshPTW[IndexMalla].TipodeMayaMeshMaker == TipodeMayaMeshMaker.MeshPaintUV)
                            {
                                if (ObjetoPadre != null)
                                {
                                    ObjetoPadre.AddMeshPaint(FicheroMeshPTW.Objetos[ObjetoIndex].MeshPTW[IndexMalla]);
                                }
                                else
                                {
                                    DebugPTW.LogError("MeshPaintUV sin PB_Object Padre");
                                }
                            }
                            else
                            {
                                if (FicheroMeshPTW.Objetos[ObjetoIndex].MeshPTW[IndexMalla].TipodeMayaMeshMaker == TipodeMayaMeshMaker.MeshMakerPTWSinMesh)
                                {
                                    // Copies the asset XML into a new StringBuilder, so
                                    // PreClonarRename can edit it by ref without changing the
                                    // saved data.
                                    StringBuilder AssetBundleXMLstring = new StringBuilder(FicheroMeshPTW.Objetos[ObjetoIndex].MeshPTW[IndexMalla].AssetDB.Bundle.XMLAssetDB);
                                    helperPTW.CintaMain.PreClonarRename(ref AssetBundleXMLstring, false);
                                    helperPTW.CintaMain.InstanciarAsset_Sync(AssetBundleXMLstring, Progreso3, true, null, true, true, true);
                                    // InstanciarAsset_Sync reports its result through the shared
                                    // helperPTW.AssetInstanciado, which is read right after the
                                    // call.
                                    if (helperPTW.AssetInstanciado != null)
                                    {

                                        NuevoObjeto = CrearObjetoFromAsset(helperPTW.AssetInstanciado, FicheroMeshPTW.Objetos[ObjetoIndex], AssetMMLoad.TipoGameObjectSeparable.MeshFiler);
                                        if (MethodExtenders.IsNull(NuevoObjeto))
                                        {
                                            break;
                                        }
                                        // The object is parented under RootObjecttransform before
                                        // RotacionPosicionScala applies its stored transform.
                                        NuevoObjeto.transform.SetParent(RootObjecttransform);
                                        NuevoObjeto.RotacionPosicionScala();
                                    }
                                    else
                                    {
                                        DebugPTW.LogError("Error Al instanciar: " + FicheroMeshPTW.Objetos[ObjetoIndex].NombreAssetPublico);
                                        NuevoObjeto = null;
                                    }
                                }
                                else
                                {
                                    if (FicheroMeshPTW.Objetos[ObjetoIndex].MeshPTW[IndexMalla].TipodeMayaMeshMaker == TipodeMayaMeshMaker.Player)
                                    {
                                        // Player entries are built from the GizmoPlayer template
                                        // instead of the default one.
                                        NuevoObjeto = CrearObjeto(FicheroMeshPTW.Objetos[ObjetoIndex], GizmoPlayer);
                                        AddToList = false;
                                    }
                                    else
                                    {
                                        NuevoObjeto = CrearObjeto(FicheroMeshPTW.Objetos[ObjetoIndex]);
                                    }
                                    if (MethodExtenders.IsNull(NuevoObjeto))
                                    {
                                        DebugPTW.LogError("Clone error!!!");
                                    }
                                    switch (NuevoObjeto.AssetMesh.TipoMaya)
                                    {
                                        case TipodeMayaMeshMaker.Pb_object:
                                            // Trigger PB objects get their collider refreshed
                                            // after creation.
                                            if (NuevoObjeto.Asset.TipoPbObject == TipoPbObject.Triger)
                                            {
                                                NuevoObjeto.Asset.DameController<pb_ObjectController>().UpdateCollider();
                                            }
                                            break;
                                        case TipodeMayaMeshMaker.Road:
                                            // The spline assets are loaded synchronously before
                                            // the splines are rebuilt from the same XML, and
                                            // FinCargaRoad runs last.
                                            NuevoObjeto.Road.CargarSplinesAssets_Sync(FicheroMeshPTW.Objetos[ObjetoIndex].MeshPTW[IndexMalla].XMLEspecifico);
                                            NuevoObjeto.Road.CargarFromSplineXML(FicheroMeshPTW.Objetos[ObjetoIndex].MeshPTW[IndexMalla].XMLEspecifico);
                                            NuevoObjeto.FinCargaRoad();
                                            break;
                                    }
                                }



                                // If naming or registering this one object fails, the error is
                                // logged with its public name and the loop moves on.
                                try
                                {
                                    if (NuevoObjeto)
                                    {
                                        NuevoObjeto.AssetMesh.Nombre = FicheroMeshPTW.Objetos[ObjetoIndex].NombreAssetPublico;

                                        NuevoObjeto.PTWGizmos.lineMaterial = MaterialLineasGizmo;

                                        if (AddToList)
                                        {
                                            Objetos.Add(NuevoObjeto);
                                        }

                                        // ObjetoPadre is set even when the object was not added to
                                        // Objetos, so paint meshes can also attach to the player.
                                        ObjetoPadre = NuevoObjeto;
                                    }
                                }
                                catch (Exception e)
                                {
                                    DebugPTW.LogError("Error Recomponer Objeto: " + (("'" + FicheroMeshPTW.Objetos[ObjetoIndex].NombreAssetPublico) + "' :: " + e.Message));
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Any other failure in this entry is logged, and the loop continues
                            // with the next object.
                            DebugPTW.LogError( e.Message);
                        }
                    }
                    // Environment assets take their database name on both the controller and the
                    // asset GameObject, and are then registered in the environment list.
                    if (NuevoObjeto != null && NuevoObjeto.Asset.Tipo == TipoAsset.AssetEnviroment)
                    {
                        NuevoObjeto.name = NuevoObjeto.Asset.AssetDB.NombreDB;
                        NuevoObjeto.Asset.GameObject.name = NuevoObjeto.name;
                        ObjetosEnviroment_Add(NuevoObjeto);
                    }
                }
                else if(!FicheroMeshPTW.Objetos[ObjetoIndex].EsDesatadoReal)
                {
                    // Old folder entries are created directly, and AddIfnoExist keeps a controller
                    // from being listed twice.
                    NuevoObjeto = CrearObjeto(FicheroMeshPTW.Objetos[ObjetoIndex]);
                    if ((NuevoObjeto != null))
                    {
                        NuevoObjeto.PTWGizmos.lineMaterial = MaterialLineasGizmo;
                        NuevoObjeto.RotacionPosicionScala();
                        Objetos.AddIfnoExist(NuevoObjeto);
                    }
                }
                bycle1++; 
            }

            // Unbound children are processed only after every other object exists.
            ProcesarHijosDesatados(FicheroMeshPTW);

            // The count is taken after ProcesarHijosDesatados, so this pass covers the list as it
            // stands at that point.
            int MAxItems = Objetos.Count;
            for (int i = 0; i < MAxItems; i++)
            {
                // An IDPadre of 0 means the object has no parent. Otherwise the parent is found by
                // a linear Find on IDAsset, and a missing parent is skipped. Linking after all
                // objects are created lets a child come before its parent in the file.
                long idpadre = Objetos[i].AssetMesh.IDPadre;
                if (idpadre != 0)
                {
                    DrawPoligonPTW_Controller Obj = Objetos.Find(e => e.AssetMesh.IDAsset == idpadre);
                    if (Obj != null)
                    {
                        Obj.AssetMesh.AddHijo(Objetos[i].AssetMesh);
                    }
                }
                Objetos[i].ComprobarRotacionObject(false);
                Objetos[i].PostCargaFichero();

            }


            // Files older than version 1 also get UpdateParentFicheros_V0, which runs after the
            // parent links are set.
            if(VersionFicheroXMLCargado < 1)
            {
                for (int i = 0; i < MAxItems; i++)
                {
                    Objetos[i].UpdateParentFicheros_V0();
                }
            }
            // Layers and the helper are refreshed here only when helperPTW.CargandoFichero is
            // false.
            if (helperPTW.CargandoFichero==false)
            {
                RefreshLayers();
                helperPTW.Refresh();
            }

            NuevoObjeto = null; ObjetoPadre = null;
        }
        else
        {
            // A file with no objects still yields one frame before the cameras are processed.
            yield return MovementEffects.Timing.WaitForOneFrame;
        }


        // The cameras get their post-load call in both branches, after all objects.
        List<DrawCamara_Controller> Cams = DameCamaras();
        int cammax = Cams.Count;
        for(int i=0;i< cammax; i ++)
        {
            Cams[i].VCam.PostCargaFichero();
        }

    }
}
