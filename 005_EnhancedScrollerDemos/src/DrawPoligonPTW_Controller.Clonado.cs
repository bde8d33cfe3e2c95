/*
 * Clones an editor object (its GameObject, mesh asset, child objects and per-asset controller
 * data) and holds smaller helpers for wireframe colours, vertex and face selection, transform
 * restore from a loaded file, and creating sound, video, city and road objects. CloneINT
 * instantiates the hierarchy if needed, creates a new AssetMesh and copies the source asset's
 * XML-specific state. It then sets up gizmo, renderer, collider, layers and pivots, and recurses
 * into each cloned child controller whose asset is found under the root asset. Throughout the
 * build, the shared Clonando flags on DrawWireFrameAndVertex_Activos and helperPTW stay set.
 * Postclonado then records source-to-clone asset pairs through ClonadosDataAdd and rebuilds the
 * clone's Desatados entries from the source's.
 */
using PorralCore;
using ProBuilder2.Common;
using RayFire;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static DrawPoligonoPTWObjeto_Controller;

public partial class DrawPoligonPTW_Controller : MonoBehaviour
{
    /// <summary>
    /// Returns the built clone, or null when either asset is not Clonable or any step throws. When
    /// SoyHijo is true, controller data is copied from AssetMeshOriginal's controller rather than
    /// from this one. AssetMeshObjetoRoot is the root asset searched to match cloned child
    /// controllers to source descendants.
    /// </summary>
    internal DrawPoligonPTW_Controller CloneINT
    (
        bool AsociarPadre,
        DrawPoligonPTW_Controller DrawPoligonPTW_ActivoClone,
        AssetMesh AssetMeshNuevo,
        AssetMesh AssetMeshObjetoRoot,
        bool SoyHijo,
        AssetMesh AssetMeshOriginal
        
    )
    {
        // Any exception is logged to the editor and turned into a null result; the catch resets
        // Clonando and Creandose so a failed clone does not leave them set.
        try
        {
            // Both Clonable checks run before any shared flag is set, so these early returns leave
            // nothing to undo.
            if (AssetMeshNuevo != null && !AssetMeshNuevo.Asset.Clonable)
            {
                return null;
            }

            if (!AssetMesh.Asset.Clonable)
            {
                return null;
            }


            // These shared flags stay true while the clone is built;
            // DrawWireFrameAndVertex_Activos is cleared further down after selection locking,
            // helperPTW just before Postclonado.
            DrawWireFrameAndVertex_Activos.Clonando = true;
            helperPTW.Clonando = true;
            if (DrawPoligonPTW_ActivoClone.IsNull())
            {
                // Instantiate copies the whole hierarchy, including child controllers, which is
                // why the child loop below finds them on the clone; the search includes inactive
                // objects.
                DrawPoligonPTW_ActivoClone = ObjectPTW.Instantiate(this.gameObject, helperPTW.CintaMain_MeshEditor.RootObject.transform).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
            }

            if (AssetMeshNuevo == null)
            {
                // Top-level calls create the new asset here; recursive child calls receive one
                // already created by the parent.
                AssetMeshNuevo = CrearAssetMeshFromClone(DrawPoligonPTW_ActivoClone, AssetMesh);
            }
            AssetMeshNuevo.Clonando = true;

            // Preclonar removes the vertex gizmos that Instantiate copied along with the object.
            DrawPoligonPTW_ActivoClone.Preclonar(this);

            DrawPoligonPTW_ActivoClone.Asset.Creandose = true;


            GameObject ObjetoEnteroTransform = DrawPoligonPTW_ActivoClone.ObjetoEnteroTransform.gameObject;
            // Null filters are dropped before MeshInit, so the loop below only touches real
            // filters; for example [A, null, B] becomes [A, B] and count is 2.
            List<MeshFilter> MeshFiltersClone = new List<MeshFilter>(DrawPoligonPTW_ActivoClone.MeshFilters);
            MeshFiltersClone.RemoveAll(q => q == null);
            DrawPoligonPTW_ActivoClone.MeshFilters = MeshFiltersClone.ToArray();

            DrawPoligonPTW_ActivoClone.MeshPTW.MeshInit(DrawPoligonPTW_ActivoClone.MeshFilters, MeshPTW.TipodeMayaMeshMaker, AssetMeshNuevo);
            int count = DrawPoligonPTW_ActivoClone.MeshFilters.Length;
            for (int Count = 0; Count < count; Count++)
            {
                // Reading .mesh gives the clone its own mesh copy, whose name Unity suffixes with
                // "Instance"; stripping it turns "Cube Instance" into "Cube", keeping names
                // comparable with MeshIguales.
                MeshFiltersClone[Count].mesh.name = MeshFiltersClone[Count].mesh.name.Replace("Instance", "").Trim();
            }


            // The name uses the source asset's Nombre with the new ID; it is set again further
            // down from AssetMeshNuevo once that asset is attached.
            ObjetoEnteroTransform.name = helperPTW.NombreAssetEscena(AssetMesh.Nombre, AssetMeshNuevo.IDAsset);
            DrawPoligonPTW_ActivoClone.Objeto = ObjetoEnteroTransform;

            // Asset-specific settings are copied by serialising the source asset to XML text and
            // reading that text into the clone's asset.
            DrawPoligonPTW_ActivoClone.Asset.FromXML_Especifico(AssetMesh.Asset.ToXML_Especifico().ToString());


            // The gizmo component must exist on Objeto; AwakeInt runs before Init because the
            // component was copied rather than freshly awakened.
            DrawPoligonPTW_ActivoClone.VerticeGizmoObjetoEntero = DrawPoligonPTW_ActivoClone.Objeto.GetComponent<VerticeGizmoObjetoEntero>();

            DrawPoligonPTW_ActivoClone.VerticeGizmoObjetoEntero.AwakeInt();
            DrawPoligonPTW_ActivoClone.VerticeGizmoObjetoEntero.Init(AssetMeshNuevo, -1, true, helperPTW.CintaMain_MeshEditor, DrawPoligonPTW_ActivoClone);


            // The clone switches to its new asset only after the gizmo has been initialised with
            // it.
            DrawPoligonPTW_ActivoClone.AssetMesh = AssetMeshNuevo;

            // Only plain mesh objects take renderer materials from the new asset; sound, video,
            // asset, water and folder kinds skip this.
            if (!DrawPoligonPTW_ActivoClone.esSoundElement && !DrawPoligonPTW_ActivoClone.esVideoplayer && !DrawPoligonPTW_ActivoClone.esAsset && !DrawPoligonPTW_ActivoClone.esWater && !DrawPoligonPTW_ActivoClone.EsCarpetaGameObject && !DrawPoligonPTW_ActivoClone.EsCarpeta)
            {
                DrawPoligonPTW_ActivoClone.AssetMesh.MR = DrawPoligonPTW_ActivoClone.Objeto.GetComponent<MeshRenderer>();
                if (DrawPoligonPTW_ActivoClone.AssetMesh.MR != null)
                {
                    DrawPoligonPTW_ActivoClone.AssetMesh.MR.SetsharedMaterials(AssetMeshNuevo.sharedMaterials);
                }

            }

            DrawPoligonPTW_ActivoClone.Objeto.transform.SetParent(DrawPoligonPTW_ActivoClone.NewGameObjectPivot.transform);

            // A MeshCollider is added when missing, except on animation meshes; Postclonado also
            // destroys any BoxCollider on those.
            if (DrawPoligonPTW_ActivoClone.Objeto.GetComponent<MeshCollider>() == null && !DrawPoligonPTW_ActivoClone.EsAnimationMesh)
            {
                DrawPoligonPTW_ActivoClone.Objeto.AddComponent<MeshCollider>();
            }
            if (DrawPoligonPTW_ActivoClone.esPBObject)
            {
                // For ProBuilder objects the new asset's mesh data is rebuilt from the clone's
                // pb_Object.
                AssetMeshNuevo.MeshPTWData.FromMesh(DrawPoligonPTW_ActivoClone.m_Mesh, AssetMeshNuevo);
            }


            DrawPoligonPTW_ActivoClone.Update_DrawWireFrameAndVertex(true);







            // Layers and pivot transforms are taken from this controller so the clone is placed
            // and selectable like the source.
            DrawPoligonPTW_ActivoClone.LayerMaskObjeto = LayerMaskObjeto;
            DrawPoligonPTW_ActivoClone.LayerMaskIgnoreSelection = LayerMaskIgnoreSelection;
            DrawPoligonPTW_ActivoClone.Objeto.layer = LayerMaskObjeto;
            DrawPoligonPTW_ActivoClone.Objeto.name = helperPTW.NombreAssetEscena(AssetMeshNuevo.Nombre, AssetMeshNuevo.IDAsset);
            DrawPoligonPTW_ActivoClone.VerticesPivot.transform.Reset(VerticePivot0.transform);//Colocamos
            DrawPoligonPTW_ActivoClone.VerticePivot0.transform.Reset(VerticePivot0.transform);//Colocamos
            DrawPoligonPTW_ActivoClone.PositionTransformada.transform.Reset(PositionTransformada);//Colocamos


            DrawPoligonPTW_ActivoClone.AsociarPosicionRotacionyEscala();


            // Only the top-level call attaches the clone as a sibling under the source's parent
            // and copies its scale; recursive calls pass false because the parent clone adopts the
            // child in the loop below.
            if (AsociarPadre && AssetMesh.PadreAsset != null)
            {

                //Añado Padre
                AssetMesh.PadreAsset.AddHijo(AssetMeshNuevo);
                DrawPoligonPTW_ActivoClone.ObjetoEnteroTransform.transform.localScale = this.ObjetoEnteroTransform.transform.localScale;
            }
           
            // Controller data comes from this controller for a top-level clone, or from the
            // matching source descendant's controller when cloning a child.
            if (!SoyHijo)
            {
                CloneAssetController(this, DrawPoligonPTW_ActivoClone);
            }
            else
            {
                CloneAssetController(AssetMeshOriginal.Controller, DrawPoligonPTW_ActivoClone);
            }



            DrawPoligonPTW_Controller[] drawPoligonPTW_ControllersClone = DrawPoligonPTW_ActivoClone.gameObjecttransform.GetComponentsInChildren<DrawPoligonPTW_Controller>(true);
            count = drawPoligonPTW_ControllersClone.Length;
            // Index 0 is skipped as the clone's own controller, since the search includes the
            // starting object before its descendants.
            for (int Count = 1; Count < count; Count++)
            {
                // A cloned child controller still references the copied source asset, so its
                // IDAsset finds the source descendant in the root asset; controllers with no match
                // are left as they are.
                AssetMesh HijoClonado = AssetMeshObjetoRoot.DameDescendiente(drawPoligonPTW_ControllersClone[Count].AssetMesh.IDAsset);

                if (HijoClonado != null)
                {


                    AssetMesh AssetMeshNUEVO = CrearAssetMeshFromClone(drawPoligonPTW_ControllersClone[Count], HijoClonado);
                    // The child is cloned in place (it is its own target) with AsociarPadre false
                    // and SoyHijo true, then attached under the new parent asset.
                    drawPoligonPTW_ControllersClone[Count].CloneINT(false, drawPoligonPTW_ControllersClone[Count], AssetMeshNUEVO, AssetMeshObjetoRoot, true, HijoClonado);

                    //Añado Padre
                    DrawPoligonPTW_ActivoClone.AssetMesh.AddHijo(drawPoligonPTW_ControllersClone[Count].AssetMesh);
                }
            }

            DrawPoligonPTW_ActivoClone.Visible = AssetMeshNuevo.Visible;


            DrawPoligonPTW_ActivoClone._InitColliderControllers(true);


            DrawPoligonPTW_ActivoClone.BloquearObjetoSeleccion(BloquearObjetoSeleccionValor);
            DrawWireFrameAndVertex_Activos.Clonando = false;




            // Silueta is set to false while ObligarSilueta is true, and the override is released
            // afterwards.
            DrawPoligonPTW_ActivoClone.ObligarSilueta = true;
            DrawPoligonPTW_ActivoClone.Silueta = false;


            DrawPoligonPTW_ActivoClone.ObligarSilueta = false;


            // Creandose is cleared before the BasixObject is created from the source's and
            // vertices are initialised.
            DrawPoligonPTW_ActivoClone.Asset.Creandose = false;

            DrawPoligonPTW_ActivoClone.Asset.CrearBasixObjectFromClone(Asset.BasixObject);

            DrawPoligonPTW_ActivoClone.Asset.InitVertices();


            // The loader's TipoGameObject is brought in line with the asset's before mesh
            // deformers are initialised, which happens only when the loader holds a GameObject.
            if (DrawPoligonPTW_ActivoClone.AssetMMLoad.TipoGameObject != DrawPoligonPTW_ActivoClone.Asset.TipoGameObject)
            {
                DrawPoligonPTW_ActivoClone.AssetMMLoad.TipoGameObject = DrawPoligonPTW_ActivoClone.Asset.TipoGameObject;
            }
            if (!DrawPoligonPTW_ActivoClone.AssetMMLoad.GameObject.IsNull())
            {
                DrawPoligonPTW_ActivoClone.AssetMMLoad.InitMeshDeformers();//esa al tene run GameObject es para incicializar la animacion
            }
            
            AssetMeshNuevo.Clonando = false;
            helperPTW.Clonando = false;

            // Postclonado runs after the Clonando flags are cleared.
            Postclonado(DrawPoligonPTW_ActivoClone, AssetMeshOriginal, SoyHijo);

            return DrawPoligonPTW_ActivoClone;
        }
        catch (Exception e)
        {
            DrawWireFrameAndVertex_Activos.Clonando = false;
            helperPTW.Clonando = false;
            DrawPoligonPTW_ActivoClone.Asset.Creandose = false;
            helperPTW.CintaMain_MeshEditor.AddLog("Error in Clone: " + e.Message);
            return null;
        }


    }

    /// <summary>
    /// Animation-mesh BoxCollider removal is decided by this source controller's EsAnimationMesh.
    /// With an AssetMeshOriginal, Desatados, BasixObject and the recorded pair come from that
    /// asset; otherwise they come from this controller.
    /// </summary>
    public void Postclonado(DrawPoligonPTW_Controller DrawPoligonPTW_ActivoClone, AssetMesh AssetMeshOriginal, bool SoyHijo)
    {
        if (EsAnimationMesh)
        {
            var aux = DrawPoligonPTW_ActivoClone.Objeto.GetComponent<BoxCollider>();
            if (aux != null) { GameObject.DestroyImmediate(aux); DebugPTW.Log("Destruyo el BOX Collider"); }
        }

        // Path post-clone data is collected before the Desatados entries add their own.
        ClonadosData.AddRange(DrawPoligonPTW_ActivoClone.Asset.Paths.PostClonado());//ESTO NOS PERMITIRA HACER . POSTCLONADO EN CLONAR LOS PATHS
        if (AssetMeshOriginal != null)
        {
            ProcesarDesatadosClonados(DrawPoligonPTW_ActivoClone, AssetMeshOriginal.Controller.Desatados);
            if (!DrawPoligonPTW_ActivoClone.Asset.IsBasixObjectNull)
            {
                DrawPoligonPTW_ActivoClone.Asset.BasixObject.PostClonado(AssetMeshOriginal.Asset.BasixObject);
            }
            ClonadosDataAdd(AssetMeshOriginal.Asset, DrawPoligonPTW_ActivoClone.Asset);
        }
        else
        {

            ProcesarDesatadosClonados(DrawPoligonPTW_ActivoClone, Desatados);
            if (!DrawPoligonPTW_ActivoClone.Asset.IsBasixObjectNull) {
                DrawPoligonPTW_ActivoClone.Asset.BasixObject.PostClonado(Asset.BasixObject);
            }
            ClonadosDataAdd(Asset,DrawPoligonPTW_ActivoClone.Asset);
        }

    }

    /// <summary>
    /// Copies the two desatado flags, then walks the source's Desatados list; a null or empty list
    /// only copies the flags. An entry that refers to the clone itself just maps its asset to the
    /// clone's asset. Any other entry is matched to a child of the clone, registered, and re-added
    /// as a Desatados entry on the clone with the same separable type, original transform and mesh
    /// names. An entry with no matching child is logged and skipped.
    /// </summary>
    private void ProcesarDesatadosClonados(DrawPoligonPTW_Controller Clonado, DesatadosPTW Desatados)
    {
        Clonado.EsDesatado = EsDesatado;
        Clonado.EsDesatadoReal = EsDesatadoReal;

        if (Desatados.Desatados != null && Desatados.Desatados.Count > 0)
        {
            int Count = Desatados.Desatados.Count;
            for (int i = 0; i < Count; i++)
            {
                if (!Clonado.AssetMesh.SoyYoClonado(Desatados.Desatados[i].Desatado))
                {
                    var aux = Clonado.AssetMesh.DameHijoIgualaObjetoDesatado(Desatados.Desatados[i].Desatado);
                    if (aux != null)
                    {
                        ClonadosDataAddRange(aux.Asset.Paths.PostClonado());
                        ClonadosDataAdd(Desatados.Desatados[i].Asset, aux.Asset);
                        var Des = Clonado.DesatadosAdd(
                         aux.Controller,
                           "",
                           Clonado,
                            Desatados.Desatados[i].Desatado.TipoGameObjectSeparable,
                        Desatados.Desatados[i].MeshDesatado.TransformadaOriginal);
                        Des.MeshDesatado.meshname = Desatados.Desatados[i].MeshDesatado.meshname;
                        Des.MeshDesatado.MeshOriginalName = Desatados.Desatados[i].MeshDesatado.MeshOriginalName;
                    }
                    else
                    {
                        DebugPTW.LogError("Error en clonar Objeto desatado!!!:" + AssetMesh.Nombre);
                    }
                }
                else
                {
                    ClonadosDataAdd(Desatados.Desatados[i].Asset, Clonado.Asset);
                }

            }

        }
    }

    /// <summary>
    /// Copies controller data pairwise by index, so both lists must be the same length and order.
    /// Example: 3 source and 2 target entries logs and copies nothing; 0 source entries copies
    /// nothing whatever the target count.
    /// </summary>
    private void CloneAssetController(DrawPoligonPTW_Controller Origen, DrawPoligonPTW_Controller Destino)
    {
        List<ControllerAssets> ControllerAssetsOrigen = Origen.Asset.ControllerAssets;
        List<ControllerAssets> ControllerAssetsDestino = Destino.Asset.ControllerAssets;
        int count = ControllerAssetsOrigen.Count;
        if (count != ControllerAssetsDestino.Count && count != 0)
        {
            DebugPTW.LogError("Controllers Origen y Controllers Destino Distintos!!!");
            return;
        }
        for (int Count = 0; Count < count; Count++)
        {
            ControllerAssetsOrigen[Count].CopyEsPecificoTo(ControllerAssetsDestino[Count]);
        }

    }

    /// <summary>
    /// Re-adds this asset to its parent's children when it has a parent.
    /// </summary>
    internal void ColocarAssetJerarquia()
    {
        if (AssetMesh.PadreAsset != null)
        {
            //Añado Padre
            AssetMesh.PadreAsset.AddHijo(AssetMesh);
        }
    }

    /// <summary>
    /// The BasixObject is refreshed before saving only when the asset has Basix code.
    /// </summary>
    public void BeforeSaveAll()
    {
        if (Asset.ExisteCodigoBasix)
        {
            Asset.UpdateBasixObject();
        }

    }
    public void AfterSaveAll()
    {

    }

    /// <summary>
    /// Restores offset, rotation, object, root and pivot transforms from the asset's loaded file
    /// data. Exceptions are logged with the asset name and not rethrown.
    /// </summary>
    public void RotacionPosicionScala()
    {
        // For file versions above 0, a child asset (non-zero IDPadre) is skipped until both its
        // Asset and that asset's Padre are set.
        if (CintaMain_MeshEditor.VersionFicheroXMLCargado > 0 && MeshPTW.AssetMesh.IDPadre != 0)
        {
            if (Asset == null || Asset.Padre == null)
            {
                return;
            }
        }
        try
        {
            ObjectOffset.localPosition = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.ObjectOffsetLocalposition;
            ObjectOffset.localEulerAngles = Vector3.zero;
            ObjectOffset.localScale = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.ObjectOffsetLocalScale;

            // Only files below version 1 store RotacionObject and root transforms; newer files
            // reset the root to identity.
            if (CintaMain_MeshEditor.VersionFicheroXMLCargado < 1)
            {
                RotacionObject.localPosition = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.gameobjectLocalPosition;
                RotacionObject.localEulerAngles = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.gameobjectLocalRotation;
            }
            Objetotransform.localPosition = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.ObjetoLocalPosition;
            Objetotransform.localEulerAngles = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.ObjetoLocalRotation;
            Objetotransform.localScale = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.ObjetoLocalScale;
            if (CintaMain_MeshEditor.VersionFicheroXMLCargado < 1)
            {
                // Stored root values that Esnulo reports as empty fall back to zero position and
                // rotation and unit scale.
                gameObjecttransform.localPosition = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.DPCLocalPosition.Esnulo() ? Vector3.zero : MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.DPCLocalPosition;
                gameObjecttransform.localEulerAngles = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.DPCLocalEulerAngles.Esnulo() ? Vector3.zero : MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.DPCLocalEulerAngles;
                gameObjecttransform.localScale = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.DPCLocalScale.Esnulo() ? Vector3.one : MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.DPCLocalScale;
            }
            else
            {
                gameObjecttransform.localPosition = Vector3.zero;
                gameObjecttransform.localEulerAngles = Vector3.zero;
                gameObjecttransform.localScale = Vector3.one;
            }

            VerticesPivot.localPosition = MeshPTW.AssetMesh.ObjetoFicheroMeshPTW.VerticePivotLocalPosition;
            // The pivot takes the root's final rotation, so it must follow the root assignments,
            // and UpdateVerticePivot0 must come last.
            VerticesPivot.localRotation = gameObjecttransform.localRotation;

            UpdateVerticePivot0();
        }
        catch (Exception _e)
        {
            DebugPTW.LogError("Error en RotacionPosicionScala: '" + MeshPTW.AssetMesh.Nombre + "'");
        }
    }
    
    void SetName(string name)
    {
        gameObject.name = name;
    }

    void Preclonar(DrawPoligonPTW_Controller original)
    {
        RemoveVerticesGizmoFromObjectClone();
    }

    internal void SetwireframeMeshColors(Color ColorAlambre)
    {
        int count = ObjetosController.Count;
        for (int Count = 0; Count < count; Count++)
        {
            ObjetosController[Count].SetwireframeMeshColors(ColorAlambre);
        }
    }


    internal void DrawWireFrameAndVertexSetALLColors(Color ColorAlambre, Color ColorVertices) => DrawWireFrameAndVertexSetALLColors(ColorAlambre, ColorVertices, false);
    /// <summary>
    /// Sets colours on each sub-controller, passing its index, unless the asset is a folder
    /// (EsCarpeta_OLD). With HerederosTambien every child is called with true, so the whole subtree
    /// is coloured; the short overload above passes false.
    /// </summary>
    internal void DrawWireFrameAndVertexSetALLColors(Color ColorAlambre, Color ColorVertices, bool HerederosTambien)
    {
        if (!AssetMesh.EsCarpeta_OLD)
        {
            int count = ObjetosController.Count;
            for (int Count = 0; Count < count; Count++)
            {
                ObjetosController[Count].DrawWireFrameAndVertexSetALLColors(ColorAlambre, ColorVertices, Count);
            }

        }
        if (HerederosTambien)
        {
            int count = AssetMesh.Hijos.Count;
            for (int Count = 0; Count < count; Count++)
            {
                AssetMesh.Hijos[Count].Controller.DrawWireFrameAndVertexSetALLColors(ColorAlambre, ColorVertices, true);
            }
        }
    }

    internal void RefreshWireFrame()
    {
        int count = ObjetosController.Count;
        for (int Count = 0; Count < count; Count++)
        {
            ObjetosController[Count].Update_DrawWireFrameAndVertex(true, Count);
        }
    }

    /// <summary>
    /// Unregisters each sub-controller's wireframe from the shared active set; by default it
    /// recurses through every child asset, and folders only recurse.
    /// </summary>
    internal void Remove_DrawWireFrameAndVertex(bool HerederosTambien = true)
    {
        if (!AssetMesh.EsCarpeta_OLD)
        {
            int count = ObjetosController.Count;
            for (int Count = 0; Count < count; Count++)
            {
                DrawWireFrameAndVertex_Activos.Remove(ObjetosController[Count].DrawWireFrameAndVertex, true);
            }

        }
        if (HerederosTambien)
        {
            int count = AssetMesh.Hijos.Count;
            for (int Count = 0; Count < count; Count++)
            {
                AssetMesh.Hijos[Count].Controller.Remove_DrawWireFrameAndVertex(HerederosTambien);
            }
        }
    }

    /// <summary>
    /// Vertices within half of radio from Centro are affected, so radio acts as a diameter: radio 2
    /// selects gizmos closer than 1 unit. Left Ctrl or Left Alt adds to the selection and Left
    /// Shift removes. With both held a vertex is added then removed, and with neither nothing
    /// changes though algunocambiado is still true. Colours are refreshed once after the loop.
    /// </summary>
    internal void UpdateSelectNearVertice(Vector3 Centro, float radio, out bool algunocambiado)
    {
        algunocambiado = false;
        bool CTRL = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftAlt);
        bool SHIFT = Input.GetKey(KeyCode.LeftShift);

        var Total = VerticesGizmo.Count;
        for (int i = 0; i < Total; i++)
        {
            if (Vector3.Distance(VerticesGizmo[i].transform.position, Centro) < radio * 0.5f)
            {
                algunocambiado = true;
                if (CTRL)
                {
                    VerticesSeleccionadosAdd(VerticesGizmo[i],false);
                    VerticesSeleccionadosGameObjects.AddIfnoExist(VerticesGizmo[i].gameObject);
                }

                if (SHIFT)
                {
                    VerticesSeleccionadosRemove(VerticesGizmo[i],false);
                    VerticesSeleccionadosGameObjects.Remove(VerticesGizmo[i].gameObject);


                }
            }
        }

        UpdateColorVerticesSeleccionados();
    }

    public void DesmarcarTodosLosVertices()
    {
        // Returns early with no gizmos, which also skips clearing the sub-controllers.
        if (VerticesGizmo == null || VerticesGizmo.Count == 0) return;
        var Total = VerticesGizmo.Count;
        for (int i = 0; i < Total; i++)
        {
            // ActualizadoColor is reset so each vertex's colour is treated as not yet updated.
            VerticesGizmo[i].Seleccionado = false;
            VerticesGizmo[i].ActualizadoColor = false;
        }

        int count = ObjetosController.Count;
        for (int Count = 0; Count < count; Count++)
        {
            ObjetosController[Count].DesmarcarTodosLosvertices();
        }



    }

    internal void ShowPaintsUVs(bool value)
    {
        // Inactive paint controllers are included, so hidden ones are shown or hidden too.
        PaintUVMesh_Controller[] Paints = gameObject.GetComponentsInChildren<PaintUVMesh_Controller>(true);
        {
            int count = Paints.Length;
            for (int Count = 0; Count < count; Count++)
            {
                if (value)
                {
                    Paints[Count].Show();
                }
                else
                {
                    Paints[Count].Hide();
                }
            }
        }
    }


    internal void SubMeshSeleccionadasMeshVisible(bool Value)
    {
        // Acts only while wireframe drawing is on and the renderer exists; hiding also empties the
        // mesh and resets SubmeshSelected0 to -1.
        if (DibujarWireFrame && MeshRendererSubmeshSeleccionado != null)
        {
            MeshRendererSubmeshSeleccionado.gameObject.SetActive(Value);
            MeshRendererSubmeshSeleccionado.enabled = Value;
            if (!Value)
            {

                MeshfilterSubmeshSeleccionado.mesh.Clear();
                SubmeshSelected0 = -1;
            }
        }
    }

    internal void CarasSeleccionadasMeshVisible(bool Value)
    {
        // Does nothing when the renderer already has the requested enabled state, so repeated
        // calls are no-ops; hiding empties the selected-faces mesh.
        if (MeshRendererCarasSeleccionadas != null && MeshRendererCarasSeleccionadas.enabled != Value)
        {
            MeshRendererCarasSeleccionadas.gameObject.SetActive(Value);
            MeshRendererCarasSeleccionadas.enabled = Value;
            if (!Value)
            {
                MeshfilterCarasSeleccionadas.mesh.Clear();

            }
        }
    }

    internal void AddMeshPaint(MeshPTW meshPTW)
    {
    }

    internal List<Renderer> RenderesToSave()
    {
        _ = esPBObject;
        return null;
    }


    internal void RotarByVertexBefore(Transform NuevoPadre)
    {
        // The previous parent is stored here; FinRotacionbyVertex must follow to restore it.
        PadreAntesdeRotarByVertex = gameObject.transform.parent;
        gameObject.transform.SetParent(NuevoPadre);
    }

    internal void FinRotacionbyVertex()
    {
        gameObject.transform.SetParent(PadreAntesdeRotarByVertex);
        if (Asset != null)
        {
            // After restoring the parent, zero-length paths are removed and
            // CotasVerticesPTWController is refreshed.
            Asset.EliminarPathCero();
        }
        helperPTW.CintaMain_MeshEditor.CotasVerticesPTWController.Refresh();
    }

    /// <summary>
    /// Requires a valid face index and at least one entry in ObjetosController. The face is found
    /// by reference equality in m_Mesh.faces; FaceIndex stays -1 when m_Mesh is null or no face
    /// matches. indexmesh, gO and MeshBuscada always refer to the first sub-controller.
    /// </summary>
    internal void CarasSeleccionadas_DameObjetoController_e_IndexMesh(int indexcaraseleccionada, out  int indexmesh, out GameObject gO, out int FaceIndex, out MeshFilter MeshBuscada)
    {
        pb_Face CaraActual = CarasSeleccionadas[indexcaraseleccionada];



        FaceIndex = -1;
        indexmesh = 0;
        gO = ObjetosController[0].gameObject;
        pb_Object pbMeshBuscado = m_Mesh;
        MeshBuscada = ObjetosController[0].GetComponent<MeshFilter>(); ;

        if (pbMeshBuscado != null)
        {
            int countindexcaras = pbMeshBuscado.faces.Length;
            pb_Face[] Caras = pbMeshBuscado.faces;
            for (int e = 0; e < countindexcaras; e++)
            {
                if (Caras[e] == CaraActual)
                {
                    FaceIndex = e;
                    return;
                }
            }

        }
    }

    internal void CargarTipoElemento(TipodeMayaMeshMaker tipodeMayaMeshMaker)
    {
        // Only the listed types are copied to the asset; any other value leaves TipoMaya
        // unchanged.
        switch (tipodeMayaMeshMaker)
        {
            case TipodeMayaMeshMaker.Asset: AssetMesh.TipoMaya = TipodeMayaMeshMaker.Asset; break;
            case TipodeMayaMeshMaker.nulo: AssetMesh.TipoMaya = TipodeMayaMeshMaker.nulo; break;
            case TipodeMayaMeshMaker.NurbsCube: AssetMesh.TipoMaya = TipodeMayaMeshMaker.NurbsCube; break;
            case TipodeMayaMeshMaker.NurbsSphere: AssetMesh.TipoMaya = TipodeMayaMeshMaker.NurbsSphere; break;
            case TipodeMayaMeshMaker.NurbsPyramid: AssetMesh.TipoMaya = TipodeMayaMeshMaker.NurbsPyramid; break;
            case TipodeMayaMeshMaker.NurbsCone: AssetMesh.TipoMaya = TipodeMayaMeshMaker.NurbsCone; break;
            case TipodeMayaMeshMaker.NurbsCylinder: AssetMesh.TipoMaya = TipodeMayaMeshMaker.NurbsCylinder; break;
            default:
                break;
        }
    }

    /// <summary>
    /// Meshes count as equal when both have the same number of filters and the names match in
    /// order.
    /// </summary>
    internal bool MeshIguales(DrawPoligonPTW_Controller otro)
    {
        if (MeshFilters.Length != otro.MeshFilters.Length)
        {
            return false;
        }
        int count = MeshFilters.Length;
        for (int Count = 0; Count < count; Count++)
        {
            if (MeshFilters[Count].mesh.name != otro.MeshFilters[Count].mesh.name)
            {
                return false;
            }
        }
        return true;
    }
    internal void CreateCScape(CScapePTW Item)
    {
        // The city prefab is instantiated under ObjectOffset, activated, made the controller's
        // Objeto and registered in the scene's city list.
        CScape = ObjectPTW.Instantiate(Item.gameObject, ObjectOffset.transform).GetComponentInChildren<CScapePTW>(true);

        CScape.gameObject.SetActive(true);
        CScape.transform.SetParent(ObjectOffset);
        Objeto = CScape.gameObject;
        helperPTW.escenaMM.CiudadesAdd(CScape);
    }
    internal void CreateRoad(RoadSplinePTW RoadITEM)
    {
        // Same as CreateCScape for roads, without registration in any list.
        Road = ObjectPTW.Instantiate(RoadITEM.gameObject, ObjectOffset.transform).GetComponentInChildren<RoadSplinePTW>(true);
        Road.gameObject.SetActive(true);
        Objeto = Road.gameObject;
    }

    public void CrearSonidoPosicionalElement()
    {
        var aux = helperPTW.CintaMain_MeshEditor.CrearSoundElement1();

        // ObjectOffset is detached while the new Root is parented under it and the sound element
        // placed under Root, then reattached to its former parent. SetParent keeps world poses, so
        // the zeroing of local positions below is what puts everything at the local origin.
        GameObject Root = new GameObject();
        Transform Padre = ObjectOffset.transform.parent;
        ObjectOffset.transform.SetParent(null);
        Root.transform.SetParent(ObjectOffset.transform);



        aux.transform.SetParent(Root.transform);
        aux.transform.localPosition = Vector3.zero;
        ObjectOffset.transform.SetParent(Padre);

        Objeto = Root;
        AssetMesh.TipoLayer = TipoTreeViewLayerMesh._3D;
        AssetMesh.EsAudioElement = true;
        ObjectOffset.localPosition = Vector3.zero;
        Root.transform.localPosition = Vector3.zero;
        VerticesPivot.transform.localPosition = Vector3.zero;
        // UpdateVerticePivot0 runs after VerticesPivot is moved, and
        // AsociarPosicionRotacionyEscala runs last so it sees the final transforms.
        UpdateVerticePivot0();
        Asset.TipoGameObject = TipoGameObject.AudioSource;
        Asset.AsociarPosicionRotacionyEscala(this);
    }
    public void CrearVideoPlayer(bool is360)
    {
        var aux = helperPTW.CintaMain_MeshEditor.CrearVideoPlayer(is360);

        // Same build as the sound element, with a video player under Root.
        GameObject Root = new GameObject();
        Transform Padre = ObjectOffset.transform.parent;
        ObjectOffset.transform.SetParent(null);
        Root.transform.SetParent(ObjectOffset.transform);



        aux.transform.SetParent(Root.transform);
        aux.transform.localPosition = Vector3.zero;
        ObjectOffset.transform.SetParent(Padre);

        Objeto = Root;

        // is360 selects the 360 or flat variant consistently for the mesh maker type, the asset's
        // TipoMaya and its TipoGameObject.
        MeshPTW.TipodeMayaMeshMaker = is360 ? TipodeMayaMeshMaker.VideoPlayer360 : TipodeMayaMeshMaker.VideoPlayer;
        AssetMesh.TipoLayer = TipoTreeViewLayerMesh._3D;
        AssetMesh.TipoMaya = is360 ? TipodeMayaMeshMaker.VideoPlayer360 : TipodeMayaMeshMaker.VideoPlayer;
        ObjectOffset.localPosition = Vector3.zero;
        Root.transform.localPosition = Vector3.zero;
        VerticesPivot.transform.localPosition = Vector3.zero;
        UpdateVerticePivot0();
        Asset.TipoGameObject = is360 ? TipoGameObject.VideoPlayer360 : TipoGameObject.VideoPlayer;
        Asset.AsociarPosicionRotacionyEscala(this);
    }
}
