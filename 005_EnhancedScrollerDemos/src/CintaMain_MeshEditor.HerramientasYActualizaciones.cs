/*
 * Turns the mesh editor's tool toggles on and off and runs several editor actions: measurement,
 * angle, rotate-by-vertex and alignment modes, vertex picking, Six mode, gravity, folders, lights,
 * camera framing, deletion and version/update checks. Every tool toggle resets the same shared
 * alignment state (AlingObjectA/B/C, their marker spheres, ArcReactor, SeleccionadoAlingObjectA)
 * and syncs the matching PanelTipoSelector toggle. Turning a tool on rebuilds
 * ObjetosSeleccionadosAling from the editor selection and tints those objects' wireframes. Deleted
 * controllers go to an undo list and a holding root rather than being destroyed. At Awake the
 * class registers itself in helperPTW and writes install and version files; the update request is
 * sent only after the login event fires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UIWidgets;
using UnityEngine;
using System.Diagnostics;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;
using Debug = UnityEngine.Debug;
using TMPro;
using UnityEngine.SpatialTracking;
using static CintaMain_MeshEditor;
using UnityEngine.Video;
using PorralCore;
using static HelperCache;


public partial class CintaMain_MeshEditor : MonoBehaviour
{


    #region CrearCotas    


    /// <summary>
    /// Toggles the vertex-distance tool. Turning it on first runs EscapeKey to leave any other
    /// tool, then the shared reset runs for both on and off, and only the "on" path prepares the
    /// selection and switches to the selection cursor. Unlike the other tool toggles, it also shows
    /// or hides ObjetoVacio.
    /// </summary>
    internal void CrearCotasVertexEnabled(bool isOn)
    {
        if (isOn)
        {
            EscapeKey();
            AddLog("Step 1/2: Select Vertexs for calculate distance, hold Crtl key for add a new dimension.");
            EditorGizmoSystem.SetVisibleGizmo(false);
        }

        PortaAngulos.Hide();
        CrearCotas = isOn;
        AlingObjectA = null;
        AlingObjectB = null;
        AlingObjectC = null;
        AlingObjectASphera.SetActive(false);
        AlingObjectBSphera.SetActive(false);
        ArcReactor.Hide();
        AlingObjectCSphera.SetActive(false);
        PanelTipoSelector.CrearCotas.isOn = isOn;
        SeleccionadoAlingObjectA = false;
        SeleccionadoRotationVertexB = false;
        EditorObjectSelection.CancelNextUpdate = true;
        ObjetoVacio.SetActive(isOn);
        if (ObjetosSeleccionadosAling == null)
            ObjetosSeleccionadosAling = new List<GameObject>();
        if (isOn)
        {
            // With exactly one object selected, the selection is dropped and the working list
            // starts empty. With zero or several selected, the editor's current selection is
            // copied, so zero gives an empty list.
            if (ObjetosSeleccionados.Count == 1)
            {
                DesseleccionarTodos(false, true);
                ObjetosSeleccionadosAling.Clear();
            }
            else          
                ObjetosSeleccionadosAling = new List<GameObject>(EditorObjectSelection.SelectedGameObjects);

            // Each listed item must carry a VerticeGizmoObjetoEntero. Every controller of its
            // Padre is drawn in dark yellow (0.5, 0.5, 0) for both wireframe and vertices, and the
            // controller index m is passed along. If any item lacks the component, the exception
            // clears the selection and the list and stops the loop. Items tinted before that point
            // keep their colour.
            int count = ObjetosSeleccionadosAling.Count;
            for (int i = 0; i < count; i++)
            {
                try
                {
                    var father = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
                    if (father != null)
                    {
                        int countControllers = father.ObjetosController.Count;
                        for (int m = 0; m < countControllers; m++)
                            father.ObjetosController[m].DrawWireFrameAndVertexSetALLColors(new Color(0.5f, 0.5f, 0f), new Color(0.5f, 0.5f, 0f), m);
                    }                        
                }
                catch (Exception ex)
                {
                    DesseleccionarTodos(false, true);
                    ObjetosSeleccionadosAling.Clear();
                    break;
                }                
            }

            ShowDimBoxes_Click();            
            helperPTW.SetCursor(CursoresType.Seleccion);
        }
        else
        {
            helperPTW.SetCursor(CursoresType.Normal);
        }
    }
    /// <summary>
    /// Same sequence as the vertex-distance toggle, but it drives CrearCotasAngulo and the angle
    /// toggle, and it does not touch ObjetoVacio. On enabling it also creates a CotaData before
    /// anything else and registers it with CotasVerticesPTWController as CotaVerticesActiva.
    /// </summary>
    internal void CrearCotasAngulosEnabled(bool isOn)
    {
        if (isOn)
        {
            EscapeKey();
            AddLog("Step 1/3: Select A Vertex of Triangle");
            EditorGizmoSystem.SetVisibleGizmo(false);
            // A new CotaData is created and registered on every enabling, so turning the tool on
            // twice registers two entries.
            CotaVerticesActiva = new CotaData();
            CotasVerticesPTWController.AddCota(CotaVerticesActiva);


        }

        PortaAngulos.Hide();
        CrearCotasAngulo = isOn;
        AlingObjectA = null;
        AlingObjectB = null;
        AlingObjectC = null;
        AlingObjectASphera.SetActive(false);
        AlingObjectBSphera.SetActive(false);
        ArcReactor.Hide();
        AlingObjectCSphera.SetActive(false);
        PanelTipoSelector.CrearCotasAngulo.isOn = isOn;
        SeleccionadoAlingObjectA = false;
        SeleccionadoRotationVertexB = false;
        EditorObjectSelection.CancelNextUpdate = true;
        if (ObjetosSeleccionadosAling == null)
            ObjetosSeleccionadosAling = new List<GameObject>();
        if (isOn)
        {
            if (ObjetosSeleccionados.Count == 1)
            {
                DesseleccionarTodos(false, true);
                ObjetosSeleccionadosAling.Clear();
            }
            else            
                ObjetosSeleccionadosAling = new List<GameObject>(EditorObjectSelection.SelectedGameObjects);

            int count = ObjetosSeleccionadosAling.Count;
            for (int i = 0; i < count; i++)
            {
                try
                {
                    var father = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
                    if (father != null)
                    {
                        int countControllers = father.ObjetosController.Count;
                        for (int m = 0; m < countControllers; m++)
                            father.ObjetosController[m].DrawWireFrameAndVertexSetALLColors(new Color(0.5f, 0.5f, 0f), new Color(0.5f, 0.5f, 0f), m);
                    }
                }
                catch (Exception ex)
                {
                    DesseleccionarTodos(false, true);
                    ObjetosSeleccionadosAling.Clear();
                    break;
                }
            }           

            ShowDimBoxes_Click();            
            helperPTW.SetCursor(CursoresType.Seleccion);
        }
        else
        {
            helperPTW.SetCursor(CursoresType.Normal);
        }
    }
    /// <summary>
    /// Ones the value changed rotate object byvertex.
    /// </summary>
    /// <param name='isOn'>
    /// Is on.
    /// </param>
    internal void RotateObjectByVertexEnabled(bool isOn)
    {
        // Same reset-and-prepare sequence as the dimension tools, driving the RotateObjectByVertex
        // flag and its panel toggle. The log announces three steps instead of two.
        if (isOn)
        {
            EscapeKey();
            AddLog("Step 1/3: Select Rotation Vertex");
            EditorGizmoSystem.SetVisibleGizmo(false);
        }

        PortaAngulos.Hide();
        RotateObjectByVertex = isOn;
        AlingObjectA = null;
        AlingObjectB = null;
        AlingObjectC = null;
        AlingObjectASphera.SetActive(false);
        AlingObjectBSphera.SetActive(false);
        ArcReactor.Hide();
        AlingObjectCSphera.SetActive(false);
        PanelTipoSelector.RotateObjectByVertex.isOn = isOn;
        SeleccionadoAlingObjectA = false;
        SeleccionadoRotationVertexB = false;
        EditorObjectSelection.CancelNextUpdate = true;
        if (ObjetosSeleccionadosAling == null)
            ObjetosSeleccionadosAling = new List<GameObject>();
        if (isOn)
        {
            if (ObjetosSeleccionados.Count == 1)
            {
                DesseleccionarTodos(false, true);
                ObjetosSeleccionadosAling.Clear();
            }
            else            
                ObjetosSeleccionadosAling = new List<GameObject>(EditorObjectSelection.SelectedGameObjects);

            int count = ObjetosSeleccionadosAling.Count;
            for (int i = 0; i < count; i++)
            {
                try
                {
                    var father = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
                    if (father != null)
                    {
                        int countControllers = father.ObjetosController.Count;
                        for (int m = 0; m < countControllers; m++)
                            father.ObjetosController[m].DrawWireFrameAndVertexSetALLColors(new Color(0.5f, 0.5f, 0f), new Color(0.5f, 0.5f, 0f), m);
                    }
                }
                catch (Exception ex)
                {
                    DesseleccionarTodos(false, true);
                    ObjetosSeleccionadosAling.Clear();
                    break;
                }
            }

            ShowDimBoxes_Click();           
            helperPTW.SetCursor(CursoresType.Seleccion);
        }
        else
        {
            helperPTW.SetCursor(CursoresType.Normal);
        }
    }
    internal void AlingVertexByVertexEnabled(bool isOn)
    {
        // Unlike the other tool toggles, this one calls neither EscapeKey nor AddLog. It clears
        // only the angle text, clears the vertex selection on every call, and leaves
        // SeleccionadoRotationVertexB untouched.
        if (isOn)
        {
            PortaAngulos.GradosAngulo.text = "";

            EditorGizmoSystem.SetVisibleGizmo(false);
        }

        DesseleccionarTodoslosVertices();
        AlingVertexByVertex = isOn;
        // Before AlingObjectA is forgotten, its transparency is recomputed. It stays transparent
        // only when the tool is being enabled, an active polygon exists and that polygon is not
        // AlingObjectA. Disabling therefore always sets it opaque, and so does enabling when
        // AlingObjectA is the active polygon.
        if (AlingObjectA != null)
            AlingObjectA.MallaTransparente = isOn && DrawPoligonPTW_Activo != null && DrawPoligonPTW_Activo != AlingObjectA;
        AlingObjectA = null;
        AlingObjectB = null;
        AlingObjectC = null;
        AlingObjectASphera.SetActive(false);
        AlingObjectBSphera.SetActive(false);
        ArcReactor.Hide();
        AlingObjectCSphera.SetActive(false);
        PanelTipoSelector.AlingVertexByVertex.isOn = isOn;
        SeleccionadoAlingObjectA = false;
        EditorObjectSelection.CancelNextUpdate = true;
        if (ObjetosSeleccionadosAling == null)
            ObjetosSeleccionadosAling = new List<GameObject>();
        if (isOn)
        {
            // Both branches copy the editor selection, so the working list is always rebuilt from
            // it, whatever the selection count.
            if (ObjetosSeleccionados.Count == 1)
            {
                ObjetosSeleccionadosAling = new List<GameObject>(EditorObjectSelection.SelectedGameObjects);
            }
            else
                ObjetosSeleccionadosAling = new List<GameObject>(EditorObjectSelection.SelectedGameObjects);


            int count = ObjetosSeleccionadosAling.Count;
            for (int i = 0; i < count; i++)
            {
                try
                {
                    var father = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
                    if (father != null)
                    {
                        int countControllers = father.ObjetosController.Count;
                        for (int m = 0; m < countControllers; m++)
                            father.ObjetosController[m].DrawWireFrameAndVertexSetALLColors(new Color(0.5f, 0.5f, 0f), new Color(0.5f, 0.5f, 0f), m);
                    }                        
                }
                catch (Exception ex)
                {
                    DesseleccionarTodos(false, true);
                    ObjetosSeleccionadosAling.Clear();
                    break;
                }                
            }
           
            ShowDimBoxes_Click();            
            helperPTW.SetCursor(CursoresType.Seleccion);
        }
        else
        {
            ShowDimBoxes_Click();            
            helperPTW.SetCursor(CursoresType.Normal);
        }
    }
    internal void AlingObjectByVertexEnabled(bool isOn)
    {
        // Enabling with nothing selected is refused: the toggle is reset to off, an error is
        // logged, and the method returns before any shared state is reset.
        if (isOn && ObjetosSeleccionados.Count == 0)
        {
            AlingObjectByVertex.isOn = false;
            AddLog("You must select and object before use this option!", TipodeLog.Error);
            return;
        }

        if (isOn)
        {
            PortaAngulos.GradosAngulo.text = "";

            EditorGizmoSystem.SetVisibleGizmo(false);
            AddLog("Step 1/2: Select the Vertex of the object that you want Aling");
        }

        // Unlike the other tool toggles, this one does not clear AlingObjectC or its sphere.
        AlingObjectByVertex.isOn = isOn;
        AlingObjectA = null;
        AlingObjectB = null;
        AlingObjectASphera.SetActive(false);
        AlingObjectBSphera.SetActive(false);
        ArcReactor.Hide();
        PanelTipoSelector.AlingObjectByVertex.isOn = isOn;
        SeleccionadoAlingObjectA = false;
        EditorObjectSelection.CancelNextUpdate = true;
        if (ObjetosSeleccionadosAling == null)
            ObjetosSeleccionadosAling = new List<GameObject>();

        if (isOn)
        {
            // The working list is rebuilt from roots only. A selected object whose ancestor is
            // also selected is skipped. Each kept object adds itself and then the Objeto of every
            // controller in its AssetMesh.Descendencia. Selecting a parent and its child together
            // therefore adds the child only through the parent's descendant list.
            ObjetosSeleccionadosAling.Clear();
            List<GameObject> selectedParents = new List<GameObject>(EditorObjectSelection.SelectedGameObjects);            
            int count = selectedParents.Count;
            for (int i = 0; i < count; i++)
            {
                try
                {
                    var objetoGizmo = selectedParents[i].GetComponent<VerticeGizmoObjetoEntero>();
                    if (objetoGizmo != null)
                    {
                        var objeto = objetoGizmo.Padre;
                        if ( objeto != null && !objeto.AncestroSeleccionado)
                        {
                            ObjetosSeleccionadosAling.Add(selectedParents[i]);                       
                            var descendencia = objeto.AssetMesh.Descendencia;                       
                            if (descendencia != null)
                            {
                                int countd = descendencia.Count;
                                for (int j = 0; j < countd; j++)
                                {
                                    ObjetosSeleccionadosAling.Add(descendencia[j].Controller.Objeto);
                                }
                            }
                        }

                   }

                }
                catch (Exception ex)
                {
                    // Any failure while walking the selection, such as a missing Padre or
                    // AssetMesh, discards the selection and both lists instead of keeping a
                    // partial result.
                    DesseleccionarTodos(false, true);
                    selectedParents.Clear();
                    ObjetosSeleccionadosAling.Clear();
                    break;
                }
            }
            ShowDimBoxes_Click();           
            helperPTW.SetCursor(CursoresType.Seleccion);
        }

        else
        {
            helperPTW.SetCursor(CursoresType.Normal);
            ShowDimBoxes_Click();
        }
    }
    /// <summary>
    /// Adds the shape from text asset.
    /// </summary>
    /// <param name='ShapesFromSVG'>
    /// Shapes from svg.
    /// </param>
    internal void AddShapeFromTextAsset(ShapesFromSVG ShapesFromSVG)
    {
        // The asset text holds layers separated by '@'. Each layer holds points separated by '#',
        // and each point is "x,y". CapaActiva set to -1 imports every layer; any other value
        // imports only the layer at that index.
        string[] capas = ShapesFromSVG.Shape.text.Split("@".ToCharArray());
        int from = 0, to = 0;
        if (ShapesFromSVG.CapaActiva == -1)
        {
            from = 0;
            to = capas.Length;
        }
        else
        {
            from = ShapesFromSVG.CapaActiva;
            to = ShapesFromSVG.CapaActiva + 1;
        }
        for (int m = from; m < to; m++)
        {
            string[] puntos = capas[m].Split("#".ToCharArray());
            for (int i = 0; i < puntos.Length; i++)
            {
                try
                {
                    // A point that does not parse is skipped silently by the empty catch. This
                    // covers a missing y, non-numeric text, or the empty segment left by a
                    // trailing '#'. Parsing uses the invariant culture, so '.' is always the
                    // decimal separator.
                    string[] xy = puntos[i].Split(",".ToCharArray());
                    Vector3 punto = new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture),
                                            float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0);
                    punto = punto * .01f;
                    // The 2D point is scaled by 0.01 and laid flat on the XZ plane with y flipped:
                    // "250,100" becomes (2.5, 1, 0) and then (2.5, 0, -1). Each point is appended
                    // in order to the active polygon.
                    punto = new Vector3(punto.x, punto.z, -punto.y);
                    DrawPoligonPTW_Activo.AddVerticeToPoligonData(punto);
                }
                catch (Exception ex)
                {

                }
            }
        }

    }
    public void EntrarSalirModoSix(bool Entrando)
    {
        // The path bar's object controller is hidden in both directions before the panels are
        // swapped.
        helperPTW.CintaMain_MeshEditor.PathBar.PathObjetoController.Hide();
        if (Entrando)
        {
            CursorGeneral.Show();
            PanelSix.SetActive(true);
            PanelMeshMaker.SetActive(false);
        }
        else
        {
            CursorGeneral.Hide();
            PanelSix.SetActive(false);
            PanelMeshMaker.SetActive(true);
        }

        EntrandoModoSIX?.Invoke(Entrando);

        // Every object is told of the mode change after the panels are switched and listeners are
        // notified; selection mode is then forced to object selection in both directions.
        int count = Objetos.Count;
        for (int i = 0; i < count; i++)
            Objetos[i].EntrarSalirModoSix(Entrando);

        PanelTipoSelector.ModoSeleccion_click(HelperCache.TipoModoSeleccion.Object);

        // The primitive panel is visible only outside Six mode.
        PanelPrimitivaController.Visible(!Entrando);
    }
    internal void Gravity_Click(bool isOn)
    {
        // Selecting several objects only produces a warning; gravity is still applied to the gizmo
        // below.
        if (isOn && ObjetosSeleccionados.Count > 1)
        {
            AddLog("Multiselect object is no compatible with gravity!!!", TipodeLog.Warning);
        }

        Gravity = isOn;
        // The new state is also stored as Key.GravityKeyDefault.
        Key.GravityKeyDefault = Gravity;

        // With gravity on, the translation gizmo's axis 1 (Y) is hidden, the XZ plane square is
        // forced and enlarged to 1.5, and the YZ and XY squares are not forced. With gravity off,
        // Y is shown and the square size returns to 1. The rotation gizmo is refreshed afterwards.
        TranslationGizmo_Y(!isOn);
        EditorGizmoSystem.TranslationGizmo.SetAxisVisibility(!isOn, 1);
        EditorGizmoSystem.TranslationGizmo.MultiAxisSquareXZObligar = isOn;
        EditorGizmoSystem.TranslationGizmo.MultiAxisSquareYZObligar = false;
        EditorGizmoSystem.TranslationGizmo.MultiAxisSquareXYObligar = false;
        EditorGizmoSystem.TranslationGizmo.MultiAxisSquareSize = isOn ? 1.5f : 1;

        UpdateRotacionGizmo();
    }
    public void TranslationGizmo_Y(bool enabled)
    {
        // enabled = false hides the Y axis handle (index 1), forces the XZ square and sets its
        // size to 1.5. enabled = true shows Y, unforces XZ and sets size 1. YZ and XY are unforced
        // in both cases.
        EditorGizmoSystem.TranslationGizmo.SetAxisVisibility(enabled, 1);
        EditorGizmoSystem.TranslationGizmo.MultiAxisSquareXZObligar = !enabled;
        EditorGizmoSystem.TranslationGizmo.MultiAxisSquareYZObligar = false;
        EditorGizmoSystem.TranslationGizmo.MultiAxisSquareXYObligar = false;
        EditorGizmoSystem.TranslationGizmo.MultiAxisSquareSize = !enabled ? 1.5f : 1;
    }

    internal void AssetsPropiedades_Click()
    {
        // The properties form receives the AssetMesh of every selected object, in selection order.
        List<AssetMesh> Seleccionados = new List<AssetMesh>();

        int count = ObjetosSeleccionados.Count;
        for (int i = 0; i < count; i++)
        {
            Seleccionados.Add(ObjetosSeleccionados[i].AssetMesh);
        }

        PropiedadesObjeto.Show(Seleccionados, this);
    }
    public void Sol_Change()
    {
    }
    
    /// <summary>
    /// Adds the carpeta.
    /// </summary>
    /// <returns>
    /// The carpeta.
    /// </returns>
    internal AssetMesh AddCarpeta(TreeViewAssetMeshDataNew padreTMP)
    {
        // Builds a folder by cloning the CarpetaItem template. helperPTW.CreandoCarpeta stays true
        // for the whole build. CancelCrearCarpetaGizmo is true only while the AssetMesh clone is
        // made and is reset before the object itself is cloned. The template's Asset is created on
        // first use and flagged Creandose until the end.
        helperPTW.CreandoCarpeta = true;
        helperPTW.CancelCrearCarpetaGizmo = true;

        if (CarpetaItem.Asset == null)
            CarpetaItem.Asset = new Asset();
        CarpetaItem.Asset.Creandose = true;
        CarpetaItem.AssetMesh.PropiedadesAssetMesh._TipodeMayaMeshMaker = (TipodeMayaMeshMaker)(-1);
        CarpetaItem.EsCarpetaGameObject = true;
        CarpetaItem.Asset.Clonable = true;
        GameObject objeto = CarpetaItem.GetComponentInChildren<MeshRenderer>(true).gameObject;
        CarpetaItem.Objeto = objeto;
        AssetMesh apijs = CarpetaItem.CrearAssetMeshFromClone(CarpetaItem, CarpetaItem.AssetMesh);
        apijs.Asset = CarpetaItem.Asset;
        CarpetaItem.Asset.TipoGameObject = TipoGameObject.Carpeta;
        CarpetaItem.AssetMesh.TipoMaya = (TipodeMayaMeshMaker)(-1);
        helperPTW.CancelCrearCarpetaGizmo = false;
        CarpetaItem.Asset.Creandose = true;
        // The clone receives the AssetMesh copy built above; afterwards its Asset's IDClaseBasix
        // is set to -1.
        DrawPoligonPTW_Controller carpeta = CarpetaItem.Clone(false, apijs);
        apijs.Asset.IDClaseBasix = -1;
                      
        if (carpeta != null)
        {
            carpeta.Asset.Creandose = true;
            carpeta.MeshPTW.AssetMesh.Nombre = "Folder";
            carpeta.PTWGizmos.lineMaterial = MaterialLineasGizmo;
            carpeta.VerticesPivotLocalPosition = Vector3Extensions.nulo;
            carpeta.AssetMesh.IsGameFolder = true;
            // The clone is named "Folder" and marked as a game folder, and its vertex gizmo object
            // is moved under its ObjectOffset. Creandose is cleared only after this setup and
            // before the folder joins Objetos.
            carpeta.VerticeGizmoObjetoEntero.gameObject.transform.SetParent(carpeta.ObjectOffset.transform);
            carpeta.Asset.Creandose = false;
            Objetos.AddIfnoExist(carpeta);
        }
        // The folder is attached as a child only when the tree node has an Asset; otherwise it is
        // just added to Objetos.
        if (padreTMP.Asset != null)
            padreTMP.Asset.AddHijo(carpeta.AssetMesh);
        CarpetaItem.Asset.Creandose = false;

        helperPTW.CreandoCarpeta = false;
        return carpeta.AssetMesh;
    }
    internal void AddLuz(LucesPTW luz)
    {
        // AddIfnoExist keeps a light from being registered twice.
        Luces.AddIfnoExist(luz);
    }
    internal void RemoveLuz(LucesPTW luz)
    {       
        Luces.Remove(luz);        
    }
    internal void RemoveLuz(DrawPoligonPTW_Controller controller)
    {        
        // Removes every registered light owned by the given controller. The loop walks the list
        // FindAll returned, not Luces itself, so removing entries from Luces does not shift the
        // loop.
        List<LucesPTW> luces = Luces.FindAll(e => e.Controller == controller);
        if (luces != null)
        {
            int count = luces.Count;
            for (int i = 0; i < count; i++)
            {
                RemoveLuz(luces[i]);                
            }
        }
    }
    /// <summary>
    /// Adds the carpeta.
    /// </summary>
    /// <returns>
    /// The carpeta.
    /// </returns>
    internal AssetMesh AddCarpeta(TreeViewAssetMeshData padreTMP)
    {
        // Builds the folder through CrearObjeto from a Carpeta file object rather than by cloning
        // a template. Its parent ID is the node's asset ID, or 0 when the node has no Asset, and
        // its own ID is a new numeric key.
        MeshPTW meshPTW = new MeshPTW();
        meshPTW.TipodeMayaMeshMaker =  (TipodeMayaMeshMaker)(-1);
        meshPTW.Nombre = "Folder";
        ObjetoFicheroMeshPTW nuevoObjetoCarpeta = new ObjetoFicheroMeshPTW(TipoGameObject.Carpeta);
        nuevoObjetoCarpeta.IDPadre = padreTMP.Asset != null ? padreTMP.Asset.IDAsset : 0;
        nuevoObjetoCarpeta.IDAsset = PTW_XML.DameKeyNumerica_SuperFast_Int64();     
        DrawPoligonPTW_Controller carpeta = CrearObjeto(nuevoObjetoCarpeta);
        if (carpeta != null)
        {
            carpeta.PTWGizmos.lineMaterial = MaterialLineasGizmo;
            carpeta.VerticesPivotLocalPosition = Vector3Extensions.nulo;                        
            Objetos.AddIfnoExist(carpeta);
        }

        if (padreTMP.Asset != null)
            padreTMP.Asset.AddHijo(carpeta.AssetMesh);
        return carpeta.AssetMesh;
    }
    /// <summary>
    /// Encontrars the objeto.
    /// </summary>
    internal void EncontrarObjeto()
    {
        // Turns off the monitor preview on the main screen, then frames the whole selection. The
        // pivot object is created once and reused. Bounds start from the first selected object and
        // grow to contain each other one: boxes of size 2 at (0,0,0) and (4,0,0) give a centre of
        // (2,0,0) and a size of (6,2,2). The pivot is placed at the active gizmo, not at the
        // bounds centre. With nothing selected, only the preview and pivot steps happen.
        MonitorPreview.ShowinMainScreen.isOn = false;
        if (PivotBuscar == null)
        {
            PivotBuscar = new GameObject("Pivot Buscar");
        }
        if (ObjetosSeleccionados != null && ObjetosSeleccionados.Count > 0)
        {
            Bounds boundsObjeto = ObjetosSeleccionados[0].AssetMesh.Bounds(true);
            Bounds bounds = new Bounds(boundsObjeto.center, boundsObjeto.size);
            int count = ObjetosSeleccionados.Count;
            for (int i = 1; i < count; i++)
            {
                bounds.Encapsulate(ObjetosSeleccionados[i].AssetMesh.Bounds(true));
            }
            PivotBuscar.transform.position = ActiveGizmo.transformPTW.position;
            MoveCamaraOrtografica.EncontrarObjeto(bounds, PivotBuscar);
        }
    }
    public void EnContrarObjeto(DrawPoligonPTW_Controller Objeto)
    {
        if (PivotBuscar == null)
        {
            PivotBuscar = new GameObject("Pivot Buscar");
        }

        // Frames one controller using its AssetMesh bounds, with the pivot placed at the
        // controller's Position.
        var bounds = Objeto.AssetMesh.Bounds(true);
        var newBounds = new UnityEngine.Bounds(bounds.center, bounds.size);
        PivotBuscar.transform.position = Objeto.Position;
        MoveCamaraOrtografica.EncontrarObjeto(newBounds, PivotBuscar);
    }
    internal void EncontrarObjeto(GameObject Objeto, float DistanciaRespectoalBound, bool BoundSize, bool SeleccionarObjetoBool)
    {
        // This overload creates the pivot without a name. The object must have a MeshRenderer,
        // whose bounds give the centre.
        if (PivotBuscar == null)
        {
            PivotBuscar = new GameObject();
        }

        PivotBuscar.transform.position = Objeto.transform.position;

        // BoundSize true scales the renderer's size by the factor; false uses a cube of that side.
        // For example, a factor of 3 with BoundSize false gives a size of (3,3,3). Selection, when
        // requested, happens after the camera move.
        Bounds bounds = new Bounds(Objeto.GetComponent<MeshRenderer>().bounds.center, BoundSize ? Objeto.GetComponent<MeshRenderer>().bounds.size * DistanciaRespectoalBound : Vector3.one * DistanciaRespectoalBound);
        MoveCamaraOrtografica.EncontrarObjeto(bounds, PivotBuscar);
        if (SeleccionarObjetoBool)
        {
            SeleccionarObjeto(Objeto);
        }
    }
    internal void EncontrarObjetoPrimitiva(Bounds Bounds, GameObject PivotBuscar)
    {
        // Framing happens only while something is selected. The pivot used is the caller's
        // argument, which hides the PivotBuscar field inside this method.
        if (ObjetosSeleccionados != null && ObjetosSeleccionados.Count > 0)
        {
            MoveCamaraOrtografica.EncontrarObjeto(Bounds, PivotBuscar);
        }
    }
    public void EliminarSeleccionados_FromLayerAssets()
    {
        // The properties form is closed first. All selected assets are then deleted as one batch,
        // and the layer view is refreshed.
        FormularioPropiedadesController.Hide();
        var aasetsEliminados = new List<AssetMesh>();
        int count = ObjetosSeleccionados.Count;
        for (int i = 0; i < count; i++)
        {
            aasetsEliminados.Add(ObjetosSeleccionados[i].AssetMesh);
        }
        AssetsEliminados(aasetsEliminados);
        RefreshLayers();
    }
    internal void EliminarAsset(Asset asset)
    {
        AssetEliminar(asset.AssetMesh);
    }
    internal void AssetEliminar(AssetMesh Asset)
    {
        List<AssetMesh> aasetsEliminados = new List<AssetMesh>();
        aasetsEliminados.Add(Asset);
        AssetsEliminados(aasetsEliminados);
    }
    /// <summary>
    /// Objetoss the selected eliminados.
    /// </summary>
    internal void AssetsEliminados(List<AssetMesh> assetsEliminados)
    {
        // Each asset is matched to its controller in Objetos; assets with no controller are
        // ignored. An unbound ("desatado") object logs an error and runs ObjetoDesatadoEliminar,
        // then still goes through BeforeDelete. Only controllers whose BeforeDelete returns true
        // are removed.
        int count = assetsEliminados.Count;
        List<DrawPoligonPTW_Controller> AddUndoDeleteList = new List<DrawPoligonPTW_Controller>();
        for (int i = 0; i < count; i++)
        {
            var controller = Objetos.Find(e => e.AssetMesh == assetsEliminados[i]);
            if (controller != null)
            {
                if (controller.EsDesatadoReal)
                {
                    DebugLogScreenPTW.AddLog("Eliminar Objeto", "Los elementos desatados, no se pueden eliminar, por lo tanto la proxima vez que se cargue la escena, el objeto estará en su posición original.", TipodeLog.Error, 5f);
                    controller.ObjetoDesatadoEliminar();
                }
                if (controller.BeforeDelete())
                {
                    // A removed controller is not destroyed. Its dimensions are dropped by
                    // IDAsset, it is kept in DrawPoligonPTW_Controllers_Eliminados, and it is
                    // reparented under RootObjectEliminados. The same controllers form the single
                    // undo entry.
                    AddUndoDeleteList.Add(controller);
                    Objetos.Remove(controller);
                    CotasVerticesPTWController.RemoveCotas(controller.AssetMesh.IDAsset);
                    DrawPoligonPTW_Controllers_Eliminados.Add(controller);
                    controller.gameObject.transform.SetParent(RootObjectEliminados.transform);
                }
            }
        }
        // One undo entry covers the whole batch and is added even when nothing was removed. Vertex
        // totals and stacking data are then recomputed.
        AddUndoDelete(AddUndoDeleteList);
        UpdateVerticesTotales();
        UpdateElementosAmontonados();
    }
    /// <summary>
    /// Set the pivot in the center of the vertex.
    /// </summary>
    internal void SetObjectPivotCenter(AlingType AlingType)
    {
        // A folder that is the last selected object takes priority. Otherwise the active polygon
        // is used; Unity's object-to-bool test is false both for null and for a destroyed polygon,
        // and in that case nothing happens. The rotation gizmo is refreshed after each pivot
        // change.
        if (ObjetosSeleccionados.Count > 0 && ObjetosSeleccionados[ObjetosSeleccionados.Count - 1].EsCarpeta)
        {
            ObjetosSeleccionados[ObjetosSeleccionados.Count - 1].SetPivotToCenterofMass(AlingType);
            UpdateRotacionGizmo();
        }
        else if (DrawPoligonPTW_Activo)
        {
            DrawPoligonPTW_Activo.SetPivotToCenterofMass(AlingType);
            UpdateRotacionGizmo();
        }
    }
    /// <summary>
    /// Visible the gizmo.
    /// </summary>
    /// <param name='v'>
    /// V.
    /// </param>
    internal void GizmoVisible(bool v)
    {
        EditorGizmoSystem.SetVisibleGizmo(v);
    }
    ///
    /// Selecteo el mas proximo que hace referencia al mouse
    ///

    /// <summary>
    /// Sets the select near point.
    /// </summary>
    /// <param name='isOn'>
    /// Is on.
    /// </param>
    internal void SelectNearVertexEnabled(bool isOn)
    {
        // Starting the tool shows a ten-unit hint about Ctrl to add and Shift to remove vertices.
        // Both the on and off paths then reset the shared alignment state.
        if (isOn)
        {
            PortaAngulos.GradosAngulo.text = "";
            AddLog(
                "Select Near Vertext",
                "Pass the mouse over the Vertex holding Crtl Key to Add the vertex to selection and hold Shift for remove the vertex from selection. Press the Esc. Key for terminate",
                TipodeLog.info,
                10
            );
        }
        SelectNearVertex = isOn;
        AlingObjectA = null;
        AlingObjectB = null;
        AlingObjectASphera.SetActive(false);
        AlingObjectBSphera.SetActive(false);
        // Colliders of transparent objects are off while the tool runs and back on when it ends;
        // ClearScreen receives the same inverted flag.
        CollidersObjetosTransparentesEnabled(!isOn);
        ClearScreen(true, !isOn);        
        ArcReactor.Hide();
        SeleccionadoAlingObjectA = false;
        if (isOn)
        {
            // The gizmo is hidden during picking. On exit it reappears only if some vertices
            // remain selected.
            ActiveGizmo.Hide();
            helperPTW.SetCursor(CursoresType.Seleccion);
        }
        else
        {
            if (VerticesSeleccionados.Count > 0)
                ActiveGizmo.Show();
            helperPTW.SetCursor(CursoresType.Normal);
        }
    }
    #endregion


    #region Optimizacion
    public void ShowDimBoxes_Click()
    {
    }

    #endregion


    #region UPdater
    void Awake()
    {
        // The instance is published in helperPTW before anything else, because code reached from
        // here looks it up there, for example EntrarSalirModoSix. The update check is deferred to
        // the login event. Version info is written before Main runs.
        helperPTW.CintaMain_MeshEditor = this;
        Ologin.LogueadoEvent += Ologin_LogueadoEvent;

        UpdateVersionInfo();
        Main();
    }
    private void Ologin_LogueadoEvent()
    {
        CheckUpdates();
    }
    public bool UpdateVersionInfo()
    {
        // Has three stages. First it writes install.xml with the install folder. Then it reads
        // that file back into HelperNetWork.DirectoryRoot. Finally it replaces the "version" file
        // in that root with the ProgramVersion XML. The return value is true only if that last
        // write succeeded.
        string rutaInstalacion = "";
        try
        {
            // Drops the last path segment of the data folder: with a data path of
            // "/x/Six3D/App_Data" the "/" added here is stripped again, the last "/" is found, and
            // rutaInstalacion becomes "/x/Six3D/". With no "/" after the first character, the path becomes
            // empty.
            rutaInstalacion = Application.dataPath.ToString() + "/";
            var rutaSinBarra = rutaInstalacion;
            rutaSinBarra = rutaSinBarra.Substring(0, rutaSinBarra.Length - 1);
            int ultimaBarra = rutaSinBarra.LastIndexOf("/");
            if (ultimaBarra > 0)
            {
                rutaInstalacion = rutaInstalacion.Substring(0, ultimaBarra) + "/";
            }
            else
                rutaInstalacion = "";
            PTW_XML Sysinfo = new PTW_XML();
            Sysinfo.CrearNodo("Six3dPath", rutaInstalacion);
            Sysinfo.XML = Sysinfo.CrearNodoFinal("Install", Sysinfo.XML);
            File.WriteAllText(Application.persistentDataPath + "/install.xml", Sysinfo.XML.ToString());
        }
        catch (System.Exception e)
        {
            // A failure while building or writing install.xml is only shown in a message box.
            HelperCache.MsgBox_Iniciar(null, "Update Checker", "Update Checker error: " + e.Message,
                    MsgboxIcon.Warning, MsgboxButtons.OK);
        }

        // The read-back sits outside any try, so an exception here reaches the caller;
        // CheckUpdates wraps its call, Awake does not.
        PTW_XML Sysinfo2 = new PTW_XML(File.ReadAllText(Application.persistentDataPath + "/install.xml"));
        HelperNetWork.DirectoryRoot = Sysinfo2.Nodo("Six3dPath", "").FormatoPath("/");

        // VersionMenor is the third dot-separated part of ProgramVersion: "1.4.27" gives "27".
        helperPTW.VersionMenor = ProgramVersion.Split(".")[2];

        PTW_XML Sysinfo3 = new PTW_XML();
        Sysinfo3.CrearNodo("version", ProgramVersion);
        Sysinfo3.XML = Sysinfo3.CrearNodoFinal("SIX3D", Sysinfo3.XML);
        string directorio = HelperNetWork.DirectoryRoot + "/version";
        try
        {
            // A failed delete is reported but does not stop the write. A failed write is not
            // reported; it only makes the method return false.
            if (File.Exists(directorio))
                File.Delete(directorio);
        }
        catch (System.Exception ex)
        {
            HelperCache.MsgBox_Iniciar(null, "Update Checker", "Error GrantAccess: " + ex.Message, MsgboxIcon.Warning, MsgboxButtons.OK);
        }
        bool escribirArchivo = true;
        try
        {
            File.WriteAllText(directorio, Sysinfo3.XML.ToString());
        }
        catch (System.Exception ex)
        {
            escribirArchivo = false;
        }
        return escribirArchivo;



    }
    public void CheckUpdates()
    {
        try
        {
            // The server is contacted only when the version file was written. UpdateVersionInfo
            // runs again here, so every login rewrites both files.
            if (UpdateVersionInfo())
            {
                var www = new PorralCore.HTTPPTW(helperPTW.ServidorURL
                  + "/formularios/Updates/CheckUpdate.aspx");
                // The request sends the minor version as IDV and the user's publication type, cast
                // to long, as TP. CheckUpdatesOK or CheckUpdatesKO handles the answer.
                www.AddField("IDV", helperPTW.VersionMenor);
                www.AddField("TP", (long)Ologin.TipoPublicacionByTipoUser);
                www.Send(true, CheckUpdatesOK, CheckUpdatesKO);
            }

        }
        catch (System.Exception e)
        {
            // Exceptions from the version refresh or from building the request are shown in a
            // message box and not rethrown.
            HelperCache.MsgBox_Iniciar(null, "Update Checker", "Update Checker error:" + e.Message,
            MsgboxIcon.Warning, MsgboxButtons.OK);
        }
    }
    #endregion
}
