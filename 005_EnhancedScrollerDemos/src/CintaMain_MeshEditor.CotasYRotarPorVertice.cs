using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using I2.Loc;
using TMPro;
using UnityEngine.UI;
using Voxeland5;
using RTEditor_V12;
using MoonSharp.Interpreter;
using Object = UnityEngine.Object;
using GPUInstancer;
using Debug = UnityEngine.Debug;
using UIWidgets;
using Random = UnityEngine.Random;
using UnityEngine.Profiling;

public partial class CintaMain_MeshEditor : MonoBehaviour
{
    /// <summary>
    /// Wraps each selected face of every object, together with its owning object, and appends it to
    /// CarasSeleccionadas. Only if that list is non-empty does it create one surface CotaData and
    /// fill it with vertices. The list is appended to here and never cleared, so the emptiness
    /// check and the loop below also see any entries it held before the call.
    /// </summary>
    public void CrearCotaSuperficie_Click()
    {
        int ObjetosCount = Objetos.Count;
        for (int i = 0; i < ObjetosCount; i++)
        {
            int carasCount = Objetos[i].CarasSeleccionadas.Count;
            for (int n = 0; n < carasCount; n++)
            {
                // Each FaceSeleccionada keeps a reference to its owning object as Padre, which the
                // second pass uses to group faces by object.
                FaceSeleccionada caraSeleccionada = new FaceSeleccionada(Objetos[i].CarasSeleccionadas[n], Objetos[i]);
                CarasSeleccionadas.Add(caraSeleccionada);
            }
        }
        if (CarasSeleccionadas.Count > 0)
        {
            // The new cota is registered with CotasVerticesPTWController before any vertex is
            // added, and CotaVerticesActiva keeps pointing at it, so the vertices added below land
            // in the registered instance.
            CotaVerticesActiva = new CotaData();
            CotaVerticesActiva.TipoCota = TipoCotaPTW.Superficie;
            CotasVerticesPTWController.AddCota(CotaVerticesActiva);
            // ObjetosCount is reused here to mean the number of wrapped faces, not the number of
            // objects.
            ObjetosCount = CarasSeleccionadas.Count;
            for (int i = 0; i < ObjetosCount; i++)
            {
                // Each parent object is processed only once, for its first face in the list.
                bool PadreYaProcesado = false;
                for (int k = 0; k < i; k++)
                {
                    if (CarasSeleccionadas[k].Padre == CarasSeleccionadas[i].Padre) PadreYaProcesado = true;
                }
                if (PadreYaProcesado) continue;
                // The inner loop runs over the indices of the parent's own CarasSeleccionadas
                // list, not the flattened one. For each index j the parent resolves the vertex
                // index, GameObject, mesh index and MeshFilter that AddVerticeCotas needs.
                int VertexsCount = CarasSeleccionadas[i].Padre.CarasSeleccionadas.Count;

                AssetMesh AssetMeshs = CarasSeleccionadas[i].Padre.AssetMesh;
                for (int j = 0; j < VertexsCount; j++)
                {
                    int IndiceVertice3D = 0;
                    int IndiceMesh3D = 0;
                    GameObject GameObject3D;
                    MeshFilter MeshFilter3D;
                    CarasSeleccionadas[i].Padre.CarasSeleccionadas_DameObjetoController_e_IndexMesh(j, out IndiceVertice3D, out GameObject3D, out IndiceMesh3D, out MeshFilter3D);
                    // Every vertex is added with TipoCotaPTW.Superficie, matching the type set on
                    // the cota itself.
                    CotaVerticesActiva.AddVerticeCotas(MeshFilter3D, IndiceMesh3D, AssetMeshs, IndiceVertice3D, GameObject3D, TipoCotaPTW.Superficie);
                }
            }
        }
        else
        {
            // With no faces selected, no cota is created and the user only gets this log line.
            AddLog("You must select one or more faces to add surface dimensions");
        }
    }

    /// <summary>
    /// Drives the angle-dimension pick. Each call restores default colors, highlights the objects
    /// chosen for alignment, raycasts under the mouse, and moves the A, B or C marker sphere to the
    /// nearest vertex. With EjecutarAling true, the first commit fixes A and stores VerticeA, the
    /// second fixes B and stores VerticeB, and the third stores VerticeC and calls CrearCotaAngulo.
    /// The highlight overlays are drawn at the end of every call, whether or not anything was hit.
    /// </summary>
    public void Update_CrearCotasAngulo(bool EjecutarAling)
    {
        int ObjetosCount = Objetos.Count;
        for (int i = 0; i < ObjetosCount; i++)
        {

            // Every object is first reset to its default wireframe and vertex colors. The selected
            // ones are then recolored afterwards, so a highlight from an earlier call doesn't
            // remain on objects that are no longer selected.
            Objetos[i].DrawWireFrameAndVertexSetALLColors(WireFrimeColor(Objetos[i].esPBObject), VertexColor(Objetos[i].esPBObject));
        }
        ObjetosCount = ObjetosSeleccionadosAling.Count;
        for (int i = 0; i < ObjetosCount; i++)
        {
            // Each entry of ObjetosSeleccionadosAling is expected to carry a
            // VerticeGizmoObjetoEntero component; only a null Padre on that component is skipped.
            DrawPoligonPTW_Controller drawController = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
            if (drawController != null)
            {
                drawController.DrawWireFrameAndVertexSetALLColors(WireFrimeColorSelected, WireFrimeColorSelected);
            }
        }
        // This flag is set on every call, before any hit test, so it is set even when the mouse is
        // over empty space.
        EditorObjectSelection.CancelNextUpdate = true;
        Vector3 mousePosition = Input.mousePosition;
        Ray ray = Camara.ScreenPointToRay(mousePosition);
        // Negative mouse coordinates skip the whole pick, but the DrawOver overlays at the end
        // still run.
        if ((mousePosition.x >= 0) && (mousePosition.y >= 0))
        {
            LayerMask Maskray = LayersPTW.LayerMaskObjeto;
            RaycastHitRenderer Hit = default;
            // SuperRaycast.Raycast fills Hit by reference. When it returns false, the outer else
            // branch handles commits using the data from the last successful hover.
            if (SuperRaycast.Raycast(ray, ref Hit))
            {
                // A hit renderer may have no DrawPoligonoPTWObjeto_Controller. In that case the
                // else branch below commits using ObjetoController0 and the hover data it left
                // behind.
                DrawPoligonoPTWObjeto_Controller drawController = DameDrawPoligonoPTWObjetoFromCollider(Hit);
                if (drawController != null)
                {
                    // ObjetoController0 remembers the last hovered controller. The branches that
                    // have no controller of their own build VerticeA, VerticeB and VerticeC from
                    // it, together with the MeshBuscada, VerticeIndex and indexmesh fields written
                    // by the last SelectNearVertex call.
                    ObjetoController0 = drawController;
                    ObjetoVacio.transform.position = Hit.point;

                    VerticeIndex = 0;

                    // Returns the world position of the vertex nearest the hit point and writes
                    // MeshBuscada, VerticeIndex and indexmesh through out parameters. The second
                    // argument is true only for preview calls, and the third only while A is not
                    // yet fixed.
                    Vector3 SelectedVector = drawController.Padre.SelectNearVertex(Hit.point, EjecutarAling == false, SeleccionadoAlingObjectA == false, drawController, out MeshBuscada, out VerticeIndex, out indexmesh, false);
                    // Until A is fixed, every hover moves AlingObjectA and its sphere to the
                    // hovered vertex. A commit freezes A and snapshots it into VerticeA.
                    if (SeleccionadoAlingObjectA == false)
                    {
                        if (EjecutarAling)
                        {
                            SeleccionadoAlingObjectA = true;
                            AddLog("Step 2/3: Select the B vertex of the triangle");
                            VerticeA = new CotaverticeData(MeshBuscada,VerticeIndex, drawController.Padre.AssetMesh,  indexmesh, drawController.gameObject, TipoCotaPTW.Angulo);
                        }
                        AlingObjectA = drawController.Padre;
                        AlingObjectASphera.transform.position = SelectedVector;
                        AlingObjectASpheraSetActive(true);
                    }
                    else
                    {
                        // Once A is fixed, hovering moves the B marker until B is fixed. After
                        // that, the hovered controller becomes AlingObjectC.
                        if (SeleccionadoRotationVertexB == false)
                        {
                            AlingObjectB = drawController.Padre;
                            AlingObjectBSphera.transform.position = SelectedVector;
                            AlingObjectBSphera.SetActive(true);
                            ArcReactor.Show();
                        }
                        else
                        {
                            AlingObjectC = drawController.Padre;
                        }
                        if (EjecutarAling)
                        {
                            // The second commit fixes B and copies the A and B sphere positions
                            // into the controllers' VectorMasCercanoSeleccionado fields.
                            if (SeleccionadoRotationVertexB == false)
                            {
                                SeleccionadoRotationVertexB = true;
                                AddLog("Step 3/3: Select the C vertex of Triangle");
                                VerticeB = new CotaverticeData(MeshBuscada, VerticeIndex, drawController.Padre.AssetMesh, indexmesh, drawController.gameObject, TipoCotaPTW.Angulo);

                                AlingObjectBSphera.transform.position = SelectedVector;
                                AlingObjectBSphera.SetActive(true);
                                ArcReactor.Show();
                                AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                                AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                            }
                            else
                            {
                                if (EjecutarAling)
                                {
                                    // The third commit places the C sphere, pushes all three
                                    // positions into their controllers, and captures VerticeC
                                    // before CrearCotaAngulo builds the dimension.
                                    AlingObjectCSphera.transform.position = SelectedVector;
                                    AlingObjectCSphera.SetActive(true);
                                    AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                                    AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                                    AlingObjectC.VectorMasCercanoSeleccionadoC = AlingObjectCSphera.transform.position;
                                    VerticeC = new CotaverticeData(MeshBuscada, VerticeIndex, drawController.Padre.AssetMesh, indexmesh, drawController.gameObject, TipoCotaPTW.Angulo);


                                    CrearCotaAngulo(AlingObjectB, AlingObjectASphera, AlingObjectBSphera, AlingObjectCSphera);
                                }
                                if ((SeleccionadoRotationVertexB == true) && (PortaAngulos.gameObject.activeInHierarchy == false))
                                {
                                    AlingObjectCSphera.transform.position = SelectedVector;
                                    AlingObjectCSphera.SetActive(true);
                                    float DistanceAB = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectBSphera.transform.position);
                                    float DistanceAC = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectCSphera.transform.position);
                                }
                            }
                        }
                        else
                        {
                            if (SeleccionadoRotationVertexB == false)
                            {
                                AlingObjectBSphera.transform.position = SelectedVector;
                                AlingObjectBSphera.SetActive(true);
                                ArcReactor.Show();
                            }
                            else
                            {
                                AlingObjectCSphera.transform.position = SelectedVector;
                                AlingObjectCSphera.SetActive(true);
                                float DistanceAB = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectBSphera.transform.position);
                                float DistanceAC = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectCSphera.transform.position);
                            }
                        }
                    }
                    // The B and C spheres are scaled by their distance from the camera, which
                    // keeps their on-screen size roughly constant. For example, a multiplier of
                    // (0.01, 0.01, 0.01) at 20 units gives a scale of (0.2, 0.2, 0.2).
                    AlingObjectBSphera.transform.localScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectBSphera.transform.position);
                    AlingObjectCSphera.transform.localScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectCSphera.transform.position);
                }
                else
                {
                    // On a hit without a controller, a commit can still fix A, as long as an
                    // earlier hover has set AlingObjectA.
                    if (SeleccionadoAlingObjectA == false)
                    {
                        if (EjecutarAling)
                        {

                            if (AlingObjectA != null)
                            {
                                SeleccionadoAlingObjectA = true;
                                AddLog("Step 2/3: Select the B vertex of triangle");
                                VerticeA = new CotaverticeData(MeshBuscada, VerticeIndex, ObjetoController0.Padre.AssetMesh, indexmesh, ObjetoController0.gameObject, TipoCotaPTW.Angulo);
                            }
                        }
                    }

                    // When all three controllers are set, a commit here finishes the dimension
                    // with the sphere positions as they currently stand.
                    if ((EjecutarAling) && (AlingObjectA != null) && (AlingObjectB != null) && (AlingObjectC != null))
                    {
                        AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                        AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                        AlingObjectC.VectorMasCercanoSeleccionadoB = AlingObjectCSphera.transform.position;
                        VerticeC = new CotaverticeData(MeshBuscada, VerticeIndex, ObjetoController0.Padre.AssetMesh, indexmesh, ObjetoController0.gameObject, TipoCotaPTW.Angulo);


                        CrearCotaAngulo(AlingObjectB, AlingObjectASphera, AlingObjectBSphera, AlingObjectCSphera);
                    }
                    else
                    {
                        // A commit with the B sphere already visible fixes B at that sphere's
                        // current position and reuses AlingObjectA as B's controller.
                        if ((EjecutarAling) && (SeleccionadoRotationVertexB == false) && (AlingObjectBSphera.activeInHierarchy))
                        {
                            SeleccionadoRotationVertexB = true;
                            ArcReactor.Show();
                            AlingObjectB = AlingObjectA;
                            AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                            VerticeB = new CotaverticeData(MeshBuscada, VerticeIndex, ObjetoController0.Padre.AssetMesh, indexmesh, ObjetoController0.gameObject, TipoCotaPTW.Angulo);


                            AddLog("Step 3/3: Select the C vertex of triangle");
                            float DistanceAB = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectBSphera.transform.position);
                            float DistanceAC = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectCSphera.transform.position);
                        }
                    }
                }
            }
            else
            {
                // When the ray hits nothing, a commit after A fixes B from the last hover data. If
                // all three controllers are already set, the commit creates the dimension instead.
                if ((EjecutarAling) && (SeleccionadoAlingObjectA == true) && (SeleccionadoRotationVertexB == false))
                {
                    SeleccionadoRotationVertexB = true;
                    VerticeB = new CotaverticeData(MeshBuscada, VerticeIndex, ObjetoController0.Padre.AssetMesh, indexmesh, ObjetoController0.gameObject, TipoCotaPTW.Angulo);
                    AddLog("Step 3/3: Select the C vertex of triangle");
                }
                if ((EjecutarAling) && (AlingObjectA != null) && (AlingObjectB != null) && (AlingObjectC != null))
                {
                    AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                    AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                    AlingObjectC.VectorMasCercanoSeleccionadoC = AlingObjectCSphera.transform.position;
                    VerticeC = new CotaverticeData(MeshBuscada, VerticeIndex, ObjetoController0.Padre.AssetMesh, indexmesh, ObjetoController0.gameObject, TipoCotaPTW.Angulo);

                    CrearCotaAngulo(AlingObjectB, AlingObjectASphera, AlingObjectBSphera, AlingObjectCSphera);

                }
            }
        }
        // The overlays are drawn after all picking: A and B in green, C in cyan, and only for
        // controllers that are set.
        if (AlingObjectA)
        {
            AlingObjectA.DrawOver(new Color(0, 1, 0), false);
        }
        if (AlingObjectB)
        {
            AlingObjectB.DrawOver(new Color(0, 1, 0), false);
        }
        if (AlingObjectC)
        {
            AlingObjectC.DrawOver(new Color(0, 1, 1), false);
        }
    }

    /// <summary>
    /// Builds an angle cota, drawn in half-transparent red, from the VerticeA, VerticeB and
    /// VerticeC fields in pick order, and registers it with CotasVerticesPTWController. It then
    /// calls EscapeKey() and hides PortaAngulos.
    /// </summary>
    void CrearCotaAngulo(DrawPoligonPTW_Controller AlingObjectB,GameObject AlingObjectASphera,GameObject AlingObjectBSphera,GameObject AlingObjectCSphera)
    {

        CotaData CotaVert = new CotaData();
        CotaVert.TipoCota = TipoCotaPTW.Angulo;
        CotaVert.color = new Color(1, 0, 0, 0.5f);
        CotaVert.AddVertice(VerticeA);
        CotaVert.AddVertice(VerticeB);
        CotaVert.AddVertice(VerticeC);


        CotasVerticesPTWController.AddCota(CotaVert);
        // EscapeKey() runs only after the three vertex snapshots have been copied into the
        // registered cota.
        EscapeKey();
        PortaAngulos.Hide();
    }
    /// <summary>
    /// Runs the same three-pick flow as the angle dimension, but the third pick is a rotation angle
    /// and the result goes to RotateObjetosbyVertex. SelectNearVertex is called here without out
    /// parameters, so this flow stores no VerticeA/B/C snapshots. Once B is fixed, PortaAngulos is
    /// built and shown so that C can be chosen on it.
    /// </summary>
    public void UpdateRotateObjectByVertex(bool EjecutarAling)
    {
        int ObjetosCount = Objetos.Count;
        for (int i = 0; i < ObjetosCount; i++)
        {

            Objetos[i].DrawWireFrameAndVertexSetALLColors(WireFrimeColor(Objetos[i].esPBObject), VertexColor(Objetos[i].esPBObject));
        }
        ObjetosCount = ObjetosSeleccionadosAling.Count;
        for (int i = 0; i < ObjetosCount; i++)
        {
            DrawPoligonPTW_Controller drawController = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
            if (drawController != null)
            {
                drawController.DrawWireFrameAndVertexSetALLColors(WireFrimeColorSelected, WireFrimeColorSelected);
            }
        }

        EditorObjectSelection.CancelNextUpdate = true;
        Vector3 mousePosition = Input.mousePosition;
        Ray ray = Camara.ScreenPointToRay(mousePosition);
        if ((mousePosition.x >= 0) && (mousePosition.y >= 0))
        {
            LayerMask Maskray = LayersPTW.LayerMaskObjeto;
            RaycastHitRenderer Hit = default;
            if (SuperRaycast.Raycast(ray, ref Hit))
            {
                DrawPoligonoPTWObjeto_Controller drawController = DameDrawPoligonoPTWObjetoFromCollider(Hit);
                if (drawController != null)
                {
                    ObjetoVacio.transform.position = Hit.point;

                    Vector3 SelectedVector = drawController.Padre.SelectNearVertex(Hit.point,  EjecutarAling == false,  SeleccionadoAlingObjectA == false, drawController);
                    if (SeleccionadoAlingObjectA == false)
                    {
                        if (EjecutarAling)
                        {
                            SeleccionadoAlingObjectA = true;
                            AddLog("Step 2/3: Select the vertex of the object that you want rotate");
                        }
                        AlingObjectA = drawController.Padre;
                        AlingObjectASphera.transform.position = SelectedVector;
                        AlingObjectASpheraSetActive(true);
                    }
                    else
                    {
                        if (SeleccionadoRotationVertexB == false)
                        {
                            AlingObjectB = drawController.Padre;
                            AlingObjectBSphera.transform.position = SelectedVector;
                            AlingObjectBSphera.SetActive(true);
                            ArcReactor.Show();
                        }
                        else
                        {
                            AlingObjectC = drawController.Padre;
                        }
                        if (EjecutarAling)
                        {
                            if (SeleccionadoRotationVertexB == false)
                            {
                                SeleccionadoRotationVertexB = true;
                                AddLog("Step 3/3: Select the rotation Angle");

                                AlingObjectBSphera.transform.position = SelectedVector;
                                AlingObjectBSphera.SetActive(true);
                                ArcReactor.Show();
                                AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                                AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                            }
                            else
                            {
                                if (EjecutarAling)
                                {
                                    AlingObjectCSphera.transform.position = SelectedVector;
                                    AlingObjectCSphera.SetActive(true);
                                    AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                                    AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                                    AlingObjectC.VectorMasCercanoSeleccionadoC = AlingObjectCSphera.transform.position;
                                    // All three sphere positions are final at this point, and
                                    // RotateObjetosbyVertex derives the angle from them.
                                    RotateObjetosbyVertex(AlingObjectB, AlingObjectASphera, AlingObjectBSphera, AlingObjectCSphera);
                                }
                                if ((SeleccionadoRotationVertexB == true) && (PortaAngulos.gameObject.activeInHierarchy == false))
                                {
                                    AlingObjectCSphera.transform.position = SelectedVector;
                                    AlingObjectCSphera.SetActive(true);
                                    float DistanceAB = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectBSphera.transform.position);
                                    float DistanceAC = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectCSphera.transform.position);
                                    // PortaAngulos is created at Vector3.zero on PlanoRotacion.Y,
                                    // with a size equal to the larger of the A–B and A–C
                                    // distances. For example, AB = 2 and AC = 3.5 gives 3.5.
                                    PortaAngulos.CrearPortaangulos(Vector3.zero, DistanceAB > DistanceAC? DistanceAB : DistanceAC, PlanoRotacion.Y);
                                    PortaAngulos.Show(false);
                                }
                            }
                        }
                        else
                        {
                            if (SeleccionadoRotationVertexB == false)
                            {
                                AlingObjectBSphera.transform.position = SelectedVector;
                                AlingObjectBSphera.SetActive(true);
                                ArcReactor.Show();
                            }
                            else
                            {
                                AlingObjectCSphera.transform.position = SelectedVector;
                                AlingObjectCSphera.SetActive(true);
                                float DistanceAB = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectBSphera.transform.position);
                                float DistanceAC = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectCSphera.transform.position);
                                PortaAngulos.CrearPortaangulos(Vector3.zero, DistanceAB > DistanceAC ? DistanceAB : DistanceAC, PlanoRotacion.Y);
                                PortaAngulos.Show(false);
                            }
                        }
                    }
                    // The A sphere's scale is set through
                    // PortaAngulos.AlingObjectASpheratransformlocalScale, while the B and C
                    // spheres are scaled directly through their transforms.
                    PortaAngulos.AlingObjectASpheratransformlocalScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectASphera.transform.position);
                    AlingObjectBSphera.transform.localScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectBSphera.transform.position);
                    AlingObjectCSphera.transform.localScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectCSphera.transform.position);
                }
                else
                {
                    if (SeleccionadoAlingObjectA == false)
                    {
                        if (EjecutarAling)
                        {

                            if (AlingObjectA != null)
                            {
                                SeleccionadoAlingObjectA = true;
                                AddLog("Step 2/3: Select the vertex of the object that you want rotate");
                            }
                        }
                    }

                    if ((EjecutarAling) && (AlingObjectA != null) && (AlingObjectB != null) && (AlingObjectC != null))
                    {
                        AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                        AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                        AlingObjectC.VectorMasCercanoSeleccionadoB = AlingObjectCSphera.transform.position;
                        RotateObjetosbyVertex(AlingObjectB, AlingObjectASphera, AlingObjectBSphera, AlingObjectCSphera);
                    }
                    else
                    {
                        // Once A and B are fixed, a hit without a controller snaps C to the
                        // nearest point that PortaAngulos offers. C takes B's controller, unless
                        // Vector3Extensions.Esnulo rejects the returned point.
                        if (SeleccionadoAlingObjectA == true)
                        {
                            if (SeleccionadoRotationVertexB == true)
                            {
                                Vector3 Esfera90 = PortaAngulos.SelectNearVertex(Hit.point);
                                if (!Vector3Extensions.Esnulo(Esfera90))
                                {
                                    AlingObjectC = AlingObjectB;
                                    AlingObjectCSphera.transform.position = Esfera90;
                                    AlingObjectCSphera.SetActive(true);
                                }
                            }
                        }
                        // A commit with the B sphere visible fixes B, reuses A's controller for
                        // it, and builds and shows PortaAngulos for the angle pick.
                        if ((EjecutarAling) && (SeleccionadoRotationVertexB == false) && (AlingObjectBSphera.activeInHierarchy))
                        {
                            SeleccionadoRotationVertexB = true;
                            ArcReactor.Show();
                            AlingObjectB = AlingObjectA;
                            AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;

                            AddLog("Step 3/3: Select the rotation Angle");
                            float DistanceAB = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectBSphera.transform.position);
                            float DistanceAC = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectCSphera.transform.position);
                            PortaAngulos.CrearPortaangulos(Vector3.zero, DistanceAB > DistanceAC ? DistanceAB : DistanceAC, PlanoRotacion.Y);
                            PortaAngulos.Show(false);
                        }
                    }
                }
            }
            else
            {
                // With nothing hit, a commit after A only fixes B. If all three controllers are
                // set, the commit rotates instead.
                if ((EjecutarAling) && (SeleccionadoAlingObjectA == true) && (SeleccionadoRotationVertexB == false))
                {
                    SeleccionadoRotationVertexB = true;
                    AddLog("Step 3/3: Select the rotation Angle");
                }
                if ((EjecutarAling) && (AlingObjectA != null) && (AlingObjectB != null) && (AlingObjectC != null))
                {
                    AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                    AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                    AlingObjectC.VectorMasCercanoSeleccionadoC = AlingObjectCSphera.transform.position;
                    RotateObjetosbyVertex(AlingObjectB, AlingObjectASphera, AlingObjectBSphera, AlingObjectCSphera);

                }
            }
        }
        if (AlingObjectA)
        {
            AlingObjectA.DrawOver(new Color(0, 1, 0), false);
        }
        if (AlingObjectB)
        {
            AlingObjectB.DrawOver(new Color(0, 1, 0), false);
        }
        if (AlingObjectC)
        {
            AlingObjectC.DrawOver(new Color(0, 1, 1), false);
        }
    }

    /// <summary>
    /// Switches ShowinMainScreen on first, then opens GUI_Realizacion for the active montage held
    /// by helperPTW.SixActivo.
    /// </summary>
    public void DirectorCut_Click()
    {
        MonitorPreview.ShowinMainScreen.isOn = true;
        GUI_Realizacion.Show(helperPTW.SixActivo.SixMontajeActivo);
    }

    public void SerielizeDesSerialize_click()
    {
    }
   
    /// <summary>
    /// Two-pick alignment. Hovering moves the A marker until a commit fixes A. After that, every
    /// hovered object becomes B, and a commit on it calls AlinearObjetosbyVertex(A, B). Unlike the
    /// angle and rotate flows, this one doesn't first restore every object's default colors; it
    /// only recolors the objects chosen for alignment.
    /// </summary>
    public void UpdateAlingObjectByVertex(bool EjecutarAling)
    {
        int ObjetosCount = Objetos.Count;
        ObjetosCount = ObjetosSeleccionadosAling.Count;
        for (int i = 0; i < ObjetosCount; i++)
        {
            DrawPoligonPTW_Controller drawController = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
            if (drawController != null)
            {
                drawController.DrawWireFrameAndVertexSetALLColors(WireFrimeColorSelected, WireFrimeColorSelected);
            }
        }

        EditorObjectSelection.CancelNextUpdate = true;
        Vector3 mousePosition = Input.mousePosition;
        Ray ray = Camara.ScreenPointToRay(mousePosition);
        if ((mousePosition.x >= 0) && (mousePosition.y >= 0))
        {
            LayerMask Maskray = LayersPTW.LayerMaskObjeto; ; 
            RaycastHitRenderer Hit = default;

            if (SuperRaycast.Raycast(ray, ref Hit))
            {
                DrawPoligonoPTWObjeto_Controller drawController = DameDrawPoligonoPTWObjetoFromCollider(Hit);
                if (drawController != null)
                {
                    Vector3 HitPoint = Hit.point;
                    ObjetoVacio.transform.position = HitPoint;
                    // Draws a red line from the camera to the hit point, to show where the ray
                    // landed.
                    IMDraw.Line3D(Camara.transform.position, HitPoint, Color.red, 0.0f);
                    Vector3 SelectedVector = drawController.Padre.SelectNearVertex(HitPoint,  EjecutarAling == false,  SeleccionadoAlingObjectA == false, drawController);
                    if (SeleccionadoAlingObjectA == false)
                    {
                        if (EjecutarAling)
                        {
                            SeleccionadoAlingObjectA = true;
                            if (AlingObjectA != null)
                            {
                                // This message is shown only when a hovered AlingObjectA exists at
                                // the moment of the commit.
                                AddLog("Aling by Vertex 2/2", "Select the Vertex where you want move the object, if you hold Alt Key, you clone the object before.", TipodeLog.info);
                            }
                        }
                        // Gizmos are switched off on the previous A candidate and switched on for
                        // the new one, so only the current candidate shows them. Both steps
                        // require a non-null Asset.
                        if (AlingObjectA != null)
                        {
                            if (AlingObjectA.Asset != null)
                            {
                                AlingObjectA.DrawGizmosEnabled = false;
                            }
                        }
                        AlingObjectA = drawController.Padre;
                        if (AlingObjectA != null)
                        {
                            if (AlingObjectA.Asset != null)
                            {
                                AlingObjectA.DrawGizmosEnabled = true;
                            }
                        }
                        AlingObjectASphera.transform.position = SelectedVector;
                        AlingObjectASpheraSetActive(true);
                    }
                    else
                    {
                        // Once A is fixed, every hovered controller replaces AlingObjectB. A
                        // commit then stores both sphere positions in their controllers and aligns
                        // A to B.
                        AlingObjectB = drawController.Padre;
                        if (EjecutarAling)
                        {
                            AlingObjectBSphera.transform.position = SelectedVector;
                            AlingObjectBSphera.SetActive(true);
                            ArcReactor.Show();
                            AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                            AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                            AlinearObjetosbyVertex(AlingObjectA, AlingObjectB);
                        }
                        else
                        {
                            AlingObjectBSphera.transform.position = SelectedVector;
                            AlingObjectBSphera.SetActive(true);
                            ArcReactor.Show();
                        }
                    }
                    PortaAngulos.AlingObjectASpheratransformlocalScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectASphera.transform.position);
                    AlingObjectBSphera.transform.localScale = MultiplicadorSizeAlingsSpheres * Vector3.Distance(Camaratransform.position, AlingObjectBSphera.transform.position);
                }
                else
                {
                    // A commit on a hit without a controller can still fix A. If both A and B are
                    // set, it aligns using the spheres' current positions.
                    if (SeleccionadoAlingObjectA == false)
                    {
                        if (EjecutarAling)
                        {

                            if (AlingObjectA != null)
                            {
                                SeleccionadoAlingObjectA = true;
                            }
                        }
                    }

                    if ((EjecutarAling) && (AlingObjectA != null) && (AlingObjectB != null))
                    {
                        AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                        AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                        AlinearObjetosbyVertex(AlingObjectA, AlingObjectB);
                    }
                }
            }
            else
            {
                // With nothing hit, a commit aligns A to B only if both are already set.
                if ((EjecutarAling) && (AlingObjectA != null) && (AlingObjectB != null))
                {
                    AlingObjectA.VectorMasCercanoSeleccionado = AlingObjectASphera.transform.position;
                    AlingObjectB.VectorMasCercanoSeleccionadoB = AlingObjectBSphera.transform.position;
                    AlinearObjetosbyVertex(AlingObjectA, AlingObjectB);
                }
            }
        }
        // While the B sphere is shown, A is drawn in yellow and the A–B distance is written to
        // PortaAngulos.GradosAngulo with two decimals, so 1.23456 becomes "1.23". B is drawn in
        // red.
        if (AlingObjectA && (AlingObjectBSphera.activeInHierarchy))
        {
            AlingObjectA.DrawOver(new Color(1, 1, 0), false);
            PortaAngulos.GradosAngulo.text = Vector3.Distance(AlingObjectASphera.transform.position, AlingObjectBSphera.transform.position).ToString("0.00");
        }
        if (AlingObjectB)
        {
            AlingObjectB.DrawOver(new Color(1, 0, 0), false);
        }
    }

    /// <summary>
    /// Measures an unsigned angle from 0 to 180 degrees at A, turns rotate mode off, and rotates
    /// the target objects by that angle through RotarObjetosByVertex. B and C are first moved to
    /// A's height, so the angle is measured in the horizontal plane. For example, A (0,5,0), B
    /// (3,9,0) and C (0,2,4) become B' (3,5,0) and C' (0,5,4), which gives 90 degrees.
    /// </summary>
    void RotateObjetosbyVertex(DrawPoligonPTW_Controller AlingObjectB, GameObject AlingObjectASphera, GameObject AlingObjectBSphera, GameObject AlingObjectCSphera)
    {
        AddLog("Well Done!! Rotating de Object ;-)");
        DebugPTW.Log("");
        Vector3 Aposition = AlingObjectASphera.transform.position;
        Vector3 PuntoB = new Vector3(AlingObjectBSphera.transform.position.x, Aposition.y, AlingObjectBSphera.transform.position.z);
        Vector3 PuntoC = new Vector3(AlingObjectCSphera.transform.position.x, Aposition.y, AlingObjectCSphera.transform.position.z);
        float DistanceBC = Vector3.Distance(PuntoB, PuntoC);
        float DistanceAC = Vector3.Distance(Aposition, PuntoC);
        float DistanceAB = Vector3.Distance(Aposition, PuntoB);
        // Law of cosines on the triangle with the angle at A: a² = b² + c² − 2bc·cos(A), so cos(A)
        // = (BC² − AC² − AB²) / (−2·AC·AB). For example, with AB = 3, AC = 4 and BC = 5, cos(A) =
        // (25 − 16 − 9) / −24 = 0, which gives 90 degrees. The result is converted from radians to
        // degrees. If A coincides with B or C, the divisor is zero and the angle is taken as 0.
        double cosA = (double)(((DistanceBC * DistanceBC) - (DistanceAC * DistanceAC) - (DistanceAB * DistanceAB)) / (-2f * DistanceAC * DistanceAB));
        if (double.IsNaN(cosA)) cosA = 1.0;
        // Clamping to the range −1 to 1 keeps Acos defined when float rounding, or a near-zero
        // divisor, pushes cosA slightly past ±1 or to infinity.
        double angle = System.Math.Acos(System.Math.Max(-1.0, System.Math.Min(1.0, cosA))) * (180.0 / System.Math.PI);
        OnMouseClickNextCancel = true;
        RotateObjectByVertexEnabled(false);
        List<DrawPoligonPTW_Controller> objetoscontroller = new List<DrawPoligonPTW_Controller>();
        int ObjetosCount = ObjetosSeleccionadosAling.Count;
        // With nothing in ObjetosSeleccionadosAling, only AlingObjectB is rotated. Otherwise each
        // selected object that has a controller is rotated, and AlingObjectB is not added on its
        // own.
        if (ObjetosCount == 0)
        {
            AddUndo(AlingObjectB,false, TipoUndoMesh.Completo);
            objetoscontroller.Add(AlingObjectB);
        }
        for (int i = 0; i < ObjetosCount; i++)
        {
            DrawPoligonPTW_Controller drawController = ObjetosSeleccionadosAling[i].transform.GetComponent<VerticeGizmoObjetoEntero>().Padre;
            if (drawController != null)
            {
                // The full undo entry is recorded before the rotation, so it captures the mesh as
                // it was. Each target is also recolored olive.
                AddUndo(drawController, false, TipoUndoMesh.Completo);
                objetoscontroller.Add(drawController);

                drawController.DrawWireFrameAndVertexSetALLColors(new Color(0.5f, 0.5f, 0), new Color(0.5f, 0.5f, 0));
            }
        }
        RotarObjetosByVertex(objetoscontroller, angle);
    }

    /// <summary>
    /// Calls EscapeKey() first. It then instantiates the environment editor prefab on first use
    /// only, caching its VoxelandController (inactive children included), and shows it with
    /// voxeland, Water and Sol. After that it enters environment mode, clears the selection and
    /// disables the runtime editor.
    /// </summary>
    public void MakeEnviroment_Click()
    {
        EscapeKey();
        if (CanvasEnviromentPTW == null) CanvasEnviromentPTW = ObjectPTW.Instantiate<GameObject>(EnviromentEditorPrefab).GetComponentInChildren<VoxelandController>(true);
        CanvasModeler.SetActive(false);
        CanvasEnviromentPTW.Show(voxeland, Water, Sol);
        // Quit is subscribed only while QuitEventNulo holds, so repeated clicks don't attach the
        // handler more than once.
        if (CanvasEnviromentPTW.QuitEventNulo)
        {
            CanvasEnviromentPTW.Quit += MakeEnviroment_Quit;
        }
        helperPTW.escenaMM.EnterMakeEnviroment();
            
        EnviromentPTW.EditandoMundo = true;
        DesseleccionarTodos(false, true);
        CreandoEnviroment = true;
        RuntimeEditor.gameObject.SetActive(false);
    }
    /// <summary>
    /// Reverses MakeEnviroment_Click. Unsubscribing here lets the next click subscribe again. It
    /// restores the runtime editor and the modeler canvas, refreshes the scene-modified button and
    /// shows the planes.
    /// </summary>
    public void MakeEnviroment_Quit()
    {
        CanvasEnviromentPTW.Quit -= MakeEnviroment_Quit;
        helperPTW.escenaMM.ExitMakeEnviroment();
        CanvasEnviromentPTW.Hide();
        EnviromentPTW.EditandoMundo = false;
        RuntimeEditor.gameObject.SetActive(true);
        CreandoEnviroment = false;
        CanvasModeler.SetActive(true);
        PanelTipoSelector.UpdateEscenaModificadaBoton();
        ShowPlanes_Click();
    }
}
