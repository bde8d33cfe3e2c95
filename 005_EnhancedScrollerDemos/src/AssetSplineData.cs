/*
 * Holds the settings for one asset type placed along a road spline, and manages the pivot objects
 * that carry its instances on the right, centre and left. Pivots are appended through
 * AssetsRightAdd, AssetsCenterAdd and AssetsLeftAdd. CountDerecha, CountCentro and CountIzquierda
 * say how many entries of each list are in use; the lists may hold more, and
 * disbledSplineAssetsNoUSados hides the surplus. Each frame, UpdateTransformPosition caches pivot
 * positions and UpdateCameraPosition uses them to show or hide each used pivot and rebuild its
 * vertical stack of UpAmount instances through SetActive. ToXML and FromXML persist the settings,
 * and the play-mode and teardown methods forward to every pivot in all three lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class AssetSplineData
{
    public Inventario.AssetInventario AssetInventario;
    public AssetMesh AssetMesh = null;
    public string IDAssetDB;

    public AssetSplineGenerationType AssetSplineGenerationType = AssetSplineGenerationType.NumeroFijo;
    public float x = 5;
    public bool Izquierda = true;
    public bool Centro = false;
    public bool Derecha = true;
    public bool FollowNormals = true;
    public bool Mirroring = true;

    public Vector3 OffsetPosition;
    public Vector3 OffsetRotation;
    public Vector3 OffsetSize = Vector3.one;
    internal float From;
    internal float To = 1;
    /// <summary>
    /// Number of leading entries of AssetsRight in use. UpdateTransformPosition and
    /// UpdateCameraPosition index AssetsRight up to this count, so it must not exceed the list
    /// length; the centre and left counts follow the same rule.
    /// </summary>
    public int CountDerecha = 0;
    public int CountCentro = 0;
    public int CountIzquierda = 0;
    /// <summary>
    /// Height of each pivot's stack. ObjetosTotales multiplies the pivot counts by it, and
    /// SetActive keeps this many instances per pivot, UpSeparation units apart on local y.
    /// </summary>
    public int UpAmount = 1;
    public float UpSeparation = 2;
    public StringBuilder XMLAssetDB;
    public bool dirty = true;
    public bool Visible = true;
    public bool AjustarAlSuelo = false;
    /// <summary>
    /// ClearCounts never shrinks these lists; only destroy empties them.
    /// </summary>
    List<AssetSplineGameObject> AssetsLeft = new List<AssetSplineGameObject>();
    List<AssetSplineGameObject> AssetsRight = new List<AssetSplineGameObject>();
    List<AssetSplineGameObject> AssetsPivotCenter = new List<AssetSplineGameObject>();

    /// <summary>
    /// Shows or hides one pivot and keeps its stack in shape. The stack is rebuilt when the pivot
    /// is visible but has no instances, or when its instance count differs from UpAmount, or when
    /// its recorded Upseparacion differs from UpSeparation. A plain visibility change only toggles
    /// the pivot, and the rebuild can run even when Visible is false if the stack settings changed.
    /// </summary>
    internal void SetActive(bool Visible, AssetSplineGameObject Pivot, TipoControllerPlayer TipoControllerPlayerActivo, RoadSplinePTW Road)
    {
        bool SetAcriveAndCheckUp = Visible;

        if (SetAcriveAndCheckUp)
        {
            // A visible pivot needs a rebuild only if it has no instances yet.
            SetAcriveAndCheckUp = Pivot.GameObjectNulo;
        }
        bool CheckCambiosUP = Pivot.GameObjects.Count != UpAmount || Pivot.Upseparacion != UpSeparation;
        bool SetUpActive = false;
        // Pivot.SetActive returns true only when the visibility actually flipped; the inner check
        // then decides whether the stack itself needs work.
        if (Pivot.SetActive(Visible) || SetAcriveAndCheckUp || CheckCambiosUP)
        {

            if (SetAcriveAndCheckUp || CheckCambiosUP)
            {
                int GameObjectCount = Pivot.GameObjects.Count;
                // GameObjectCount equals Pivot.GameObjects.Count here, so the target works out to
                // UpAmount. With 1 instance and UpAmount 3 the target is 3, so two more are added;
                // with 4 instances and UpAmount 2, two are released.
                int SetCountCount = GameObjectCount + UpAmount - Pivot.GameObjects.Count;
                if (GameObjectCount < SetCountCount)
                {
                    for (int i = GameObjectCount; i < SetCountCount; i++)
                    {
                        // Recycled instances are reused first. DameGameObjectReciclado already
                        // moves them back into Pivot.GameObjects and activates them, so only new
                        // instances go through SetGameObject.
                        GameObject Go = Pivot.DameGameObjectReciclado();
                        if(Go == null)
						{
                            // A fresh instance is created under the pivot's transform, and its
                            // MeshDeformers, including inactive ones, get the shared properties.
                            // In play mode (controller type not Nulo) they also enter play mode
                            // straight away.
                            Go = AssetInventario.AssetInstanciado.InstanciarParaSplineArray(Pivot.transform);
                            MeshDeformer[] MDs = Go.GetComponentsInChildren<MeshDeformer>(true);
                            int c = MDs.Length;
                            for (int MD = 0; MD < c; MD++)
                            {
                                MDs[MD].PropiedadesAssetMesh = AssetMesh.PropiedadesAssetMesh;
                                if (TipoControllerPlayerActivo != TipoControllerPlayer.Nulo)
                                {
                                    MDs[MD].EnterPlayMode(TipoControllerPlayerActivo, AssetMesh.PropiedadesAssetMesh);
                                }
                                Pivot.InicializarColliderControllers(Road);
                            }
                            // SetGameObject also records UpSeparation on the pivot, which the
                            // CheckCambiosUP test compares against next time.
                            Pivot.SetGameObject(Go, MDs,UpSeparation);
						}


                        Go.transform.localPosition = new Vector3(0, (i * UpSeparation), 0);
                        Go.transform.localScale = Vector3.one;
                        Go.transform.localEulerAngles = Vector3.zero;
                    }
                }
                else if (GameObjectCount > SetCountCount)
                {
                    for (int i = SetCountCount; i < GameObjectCount; i++)
                    {
                        // Released instances are deactivated and kept for reuse, not destroyed.
                        Pivot.RelaseLastGameObject();
                    }
                }
                // Every remaining instance is re-laid, so a changed UpSeparation applies to the
                // old instances too. With UpSeparation 2 and three instances they sit at local y
                // 0, 2 and 4, with unit scale and no rotation.
                int CC = Pivot.GameObjects.Count;
                for (int i = 0; i < CC; i++)
                {
                    GameObject Go = Pivot.GameObjects[i].GameObject;
                    Go.transform.localPosition = new Vector3(0, (i * UpSeparation), 0);
                    Go.transform.localScale = Vector3.one;
                    Go.transform.localEulerAngles = Vector3.zero;
                }
            }
        }



    }

    /// <summary>
    /// Caches the world position of each used pivot so the distance checks in UpdateCameraPosition
    /// do not read transforms; it has to run again after pivots are moved.
    /// </summary>
    public void UpdateTransformPosition()
    {
        int CC = CountDerecha;

        for (int i = 0; i < CC; i++)
        {
            AssetsRight[i].UpdateTransformPosition();
        }
        CC = CountCentro;
        for (int i = 0; i < CC; i++)
        {
            AssetsPivotCenter[i].UpdateTransformPosition();
        }


        CC = CountIzquierda;
        for (int i = 0; i < CC; i++)
        {
            AssetsLeft[i].UpdateTransformPosition();
        }
    }


    /// <summary>
    /// Shows each used pivot whose cached position lies within the draw distance and hides the
    /// rest, via SetActive. distanciaSQR is compared with a sqrMagnitude, so it is a squared
    /// length: a radius of 50 units is passed as 2500. Pivots beyond the counts are not visited.
    /// </summary>
    public void UpdateCameraPosition(Vector3 CameraPosition, float distanciaSQR, int FrameActual, TipoControllerPlayer TipoControllerPlayerActivo, RoadSplinePTW Road)
    {

        int CC = CountDerecha;
        for (int i = 0; i < CC; i++)
        {
            AssetSplineGameObject Pivot = AssetsRight[i];

            bool Visible = Pivot.transformposition.Restar(CameraPosition).sqrMagnitude < distanciaSQR;
            SetActive(Visible, Pivot, TipoControllerPlayerActivo, Road);
        }
        CC = CountCentro;
        for (int i = 0; i < CC; i++)
        {
            AssetSplineGameObject Pivot = AssetsPivotCenter[i];

            bool Visible = Pivot.transformposition.Restar(CameraPosition).sqrMagnitude < distanciaSQR;
            SetActive(Visible, Pivot, TipoControllerPlayerActivo, Road);
        }
        CC = CountIzquierda;
        for (int i = 0; i < CC; i++)
        {
            AssetSplineGameObject Pivot = AssetsLeft[i];
            bool Visible = Pivot.transformposition.Restar(CameraPosition).sqrMagnitude < distanciaSQR;
            SetActive(Visible, Pivot, TipoControllerPlayerActivo, Road);
        }

    }

    /// <summary>
    /// Delegates to Init, which also builds the default AssetMesh.
    /// </summary>
    public AssetSplineData(Inventario.AssetInventario item)
    {
        Init(item);

    }

    /// <summary>
    /// Binds the inventory item and, only if no AssetMesh exists yet, creates one around a new
    /// PropiedadesAssetMesh. That same properties object is assigned to every MeshDeformer of the
    /// item's AssetInstanciado, and each deformer's MasaBounds value is added to its Masa. A null
    /// item still gets an AssetMesh with no deformers counted, and calling Init again keeps an
    /// existing AssetMesh.
    /// </summary>
    public void Init(Inventario.AssetInventario item)
    {
        AssetInventario = item;

        if (AssetMesh == null)
        {
            PropiedadesAssetMesh a = new PropiedadesAssetMesh
            {
                TipodeMayaMeshMaker = TipodeMayaMeshMaker.GameObjectInstanciado,
            };
            if (item != null)
            {
                int CC = item.AssetInstanciado.MeshDeformers.Count;
                for (int i = 0; i < CC; i++)
                {
                    item.AssetInstanciado.MeshDeformers[i].PropiedadesAssetMesh = a;
                    a.Masa += item.AssetInstanciado.MeshDeformers[i].MasaBounds();
                }
            }
            AssetMesh = new AssetMesh(a, TipodeMayaMeshMaker.GameObjectInstanciado);
        }
    }

    #region XML
    /// <summary>
    /// Serialises the settings as child nodes wrapped in an ASD node. The asset is written as its
    /// inventory XMLAssetDB and the mesh properties through PropiedadesStringZeroOne; FromXML reads
    /// the same node names back.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML P = new PTW_XML();
        P.CrearNodo("XMLAssetDB", AssetInventario.XMLAssetDB, true);
        P.CrearNodo("T", (int)AssetSplineGenerationType, true);
        P.CrearNodo("x", x, true);
        P.CrearNodo("I", Izquierda, true);
        P.CrearNodo("C", Centro, true);
        P.CrearNodo("D", Derecha, true);
        P.CrearNodo("F", FollowNormals, true);
        P.CrearNodo("P", OffsetPosition, true);
        P.CrearNodo("R", OffsetRotation, true);
        P.CrearNodo("S", OffsetSize, true);
        P.CrearNodo("Fr", From, true);
        P.CrearNodo("T", To, true);
        P.CrearNodo("PAM", AssetMesh.PropiedadesAssetMesh.PropiedadesStringZeroOne, true);
        P.CrearNodo("V", Visible, true);
        P.CrearNodo("AS", AjustarAlSuelo, true);
        P.CrearNodo("M", Mirroring, true);
        P.CrearNodo("UA", UpAmount, true);
        P.CrearNodo("US", UpSeparation, true);
        return P.CrearNodoFinal("ASD", P.XML);
    }

    /// <summary>
    /// Restores settings written by ToXML; the asset reference is only read into XMLAssetDB, not
    /// turned back into AssetInventario. V, M and UA pass "1" and US passes "2" where the other
    /// nodes pass "0", matching the initial values of Visible, Mirroring, UpAmount and
    /// UpSeparation.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML P = new PTW_XML(xml);
        XMLAssetDB = P.NodotoStringBuilder("XMLAssetDB", "", "0", true, false, false);
        AssetSplineGenerationType = (AssetSplineGenerationType)P.Nodo("T", "", "0", true, false, false).ToINT();
        x = P.Nodo("x", "", "0", true, false, false).ToFloat();
        Izquierda = P.Nodo("I", "", "0", true, false, false).toBool();
        Centro = P.Nodo("C", "", "0", true, false, false).toBool();
        Derecha = P.Nodo("D", "", "0", true, false, false).toBool();
        FollowNormals = P.Nodo("F", "", "0", true, false, false).toBool();
        OffsetPosition = P.Nodo("P", "", "0", true, false, false).toVector3(true);
        OffsetRotation = P.Nodo("R", "", "0", true, false, false).toVector3(true);
        OffsetSize = P.Nodo("S", "", "0", true, false, false).toVector3(true);
        From = P.Nodo("Fr", "", "0", true, false, false).ToFloat();
        To = P.Nodo("T", "", "0", true, false, false).ToFloat();
        // A new properties object replaces the current one. CargarProiedadesMeshDeformers is what
        // pushes AssetMesh.PropiedadesAssetMesh out to the pivots' deformers.
        PropiedadesAssetMesh  A = new PropiedadesAssetMesh();

        A.PropiedadesStringZeroOne = P.Nodo("PAM", "", "0", true, false, false);
        if (AssetMesh == null)
        {
            AssetMesh = new AssetMesh(A, TipodeMayaMeshMaker.AssetInstanciadoGameObject);
        }
        else
        {
            AssetMesh.PropiedadesAssetMesh = A;
        }

        Visible = P.Nodo("V", "", "1", true, false, false).toBool();
        AjustarAlSuelo = P.Nodo("AS", "", "0", true, false, false).toBool();
        Mirroring = P.Nodo("M", "", "1", true, false, false).toBool();
        UpAmount = P.Nodo("UA", "", "1", true, false, false).ToINT();
        UpSeparation = P.Nodo("US", "", "2", true, false, false).ToFloat();

    }
    #endregion

    /// <summary>
    /// Total instances if every used pivot holds a full stack: with 3 right, 0 centre, 3 left and
    /// UpAmount 2 this is 12.
    /// </summary>
    public int ObjetosTotales
    {
        get
        {
            return (CountDerecha + CountCentro + CountIzquierda) * UpAmount;
        }
    }
    /// <summary>
    /// Estimated memory: ObjetosTotales times the instanced asset's MemoryUsage.
    /// </summary>
    public float MemoriaTotal
    {
        get
        {
            return ObjetosTotales * AssetInventario.AssetInstanciado.MemoryUsage;
        }
    }
    /// <summary>
    /// Returns 0 when there is no inventory item or no instanced asset.
    /// </summary>
    public int VertexTotales
    {
        get
        {
            if (AssetInventario != null && AssetInventario.AssetInstanciado != null)
            {
                return ObjetosTotales * AssetInventario.AssetInstanciado.VertexCount;
            }
            return 0;
        }

    }

    public int AssetsLeftCount => AssetsLeft.Count;

    public int AssetsRightCount => AssetsRight.Count;

    public int AssetsCenterCount => AssetsPivotCenter.Count;

    /// <summary>
    /// Destroys every pivot GameObject immediately and empties all three lists; the Count fields
    /// are not reset here.
    /// </summary>
    internal void destroy()
    {
        int CC = AssetsLeft.Count;
        for (int i = 0; i < CC; i++)
        {
            GameObject.DestroyImmediate(AssetsLeft[i].Pivot);
        }
        AssetsLeft.Clear();
        CC = AssetsRight.Count;
        for (int i = 0; i < CC; i++)
        {
            GameObject.DestroyImmediate(AssetsRight[i].Pivot);
        }
        AssetsRight.Clear();

        CC = AssetsPivotCenter.Count;
        for (int i = 0; i < CC; i++)
        {
            GameObject.DestroyImmediate(AssetsPivotCenter[i].Pivot);
        }
        AssetsPivotCenter.Clear();

    }

    /// <summary>
    /// Hides every pivot in all three lists, used or not, and leaves the stacks as they are. Pivots
    /// that are already hidden are not touched again, because AssetSplineGameObject.SetActive skips
    /// unchanged states.
    /// </summary>
    internal void OcultarAssets()
    {
        int GameObjectCount = AssetsLeft.Count;
        for (int i = 0; i < GameObjectCount; i++)
        {
            AssetsLeft[i].SetActive(false);
        }
        GameObjectCount = AssetsPivotCenter.Count;
        for (int i = 0; i < GameObjectCount; i++)
        {
            AssetsPivotCenter[i].SetActive(false);
        }
        GameObjectCount = AssetsRight.Count;
        for (int i = 0; i < GameObjectCount; i++)
        {
            AssetsRight[i].SetActive(false);
        }
    }

    /// <summary>
    /// Returns the pivot at index, or null when index is past the end. Only the upper bound is
    /// checked, so a negative index reaches the List indexer, which throws.
    /// </summary>
    public GameObject DameAssetsRigth(int index)
    {
        if (AssetsRight != null && index < AssetsRight.Count)
        {
            return AssetsRight[index].Pivot;
        }
        return null;
    }

    /// <summary>
    /// Wraps a pivot GameObject, which must not be null. Setting Pivot captures its current
    /// activeInHierarchy so later SetActive calls know its state, and the cached transform is what
    /// UpdateTransformPosition reads.
    /// </summary>
    internal void AssetsRightAdd(GameObject Go)
    {
         AssetSplineGameObject Pivot = new AssetSplineGameObject();
        Pivot.Pivot = Go;
        Pivot.SetTransform(Go.transform);
        AssetsRight.Add(Pivot);
    }

    /// <summary>
    /// Same bounds rule as DameAssetsRigth.
    /// </summary>
    internal GameObject DameAssetsCenter(int index)
    {
        if (AssetsPivotCenter != null && index < AssetsPivotCenter.Count)
        {
            return AssetsPivotCenter[index].Pivot;
        }
        return null;
    }

    internal void AssetsCenterAdd(GameObject Go)
    {
         AssetSplineGameObject Pivot = new AssetSplineGameObject();
        Pivot.Pivot = Go;
        Pivot.SetTransform(Go.transform);
        AssetsPivotCenter.Add(Pivot);
    }

    internal GameObject DameAssetsLeft(int index)
    {
        if (AssetsLeft != null && index < AssetsLeft.Count)
        {
            return AssetsLeft[index].Pivot;
        }
        return null;
    }

    internal void AssetsLeftAdd(GameObject Go)
    {
         AssetSplineGameObject Pivot = new AssetSplineGameObject();
        Pivot.Pivot = Go;
        Pivot.SetTransform(Go.transform);
        AssetsLeft.Add(Pivot);
    }

    /// <summary>
    /// Marks every pivot as unused without removing or hiding any; disbledSplineAssetsNoUSados
    /// hides those left past the counts.
    /// </summary>
    internal void ClearCounts()
    {
        CountDerecha = 0;
        CountCentro = 0;
        CountIzquierda = 0;
    }

    /// <summary>
    /// Same as destroy; OnDestroy(Road) is the separate step that detaches mouse-up handlers.
    /// </summary>
    internal void Dispose()
    {
        destroy();
    }

    /// <summary>
    /// Pushes the current AssetMesh properties to every instance of every pivot, used or not.
    /// </summary>
    internal void CargarProiedadesMeshDeformers()
    {
        int GameObjectCount = AssetsLeft.Count;
        for (int i = 0; i < GameObjectCount; i++)
        {
            AssetsLeft[i].SetPropiedadesAssetMesh(AssetMesh.PropiedadesAssetMesh);
        }
        GameObjectCount = AssetsRight.Count;
        for (int i = 0; i < GameObjectCount; i++)
        {
            AssetsRight[i].SetPropiedadesAssetMesh(AssetMesh.PropiedadesAssetMesh);
        }
        GameObjectCount = AssetsPivotCenter.Count;
        for (int i = 0; i < GameObjectCount; i++)
        {
            AssetsPivotCenter[i].SetPropiedadesAssetMesh(AssetMesh.PropiedadesAssetMesh);
        }


    }

    /// <summary>
    /// Hides the pivots past each Count. Because the controller type passed is Nulo, a stack that
    /// SetActive still rebuilds here (when UpAmount or UpSeparation changed) gets no play-mode
    /// setup.
    /// </summary>
    internal void disbledSplineAssetsNoUSados(RoadSplinePTW Road)
    {
        int CC = AssetsRight.Count;
        for (int k = CountDerecha; k < CC; k++)
        {
            SetActive(false, AssetsRight[k], TipoControllerPlayer.Nulo, Road);
        }
        CC = AssetsPivotCenter.Count;
        for (int k = CountCentro; k < CC; k++)
        {
            SetActive(false, AssetsPivotCenter[k], TipoControllerPlayer.Nulo, Road);
        }
        CC = AssetsLeft.Count;
        for (int k = CountIzquierda; k < CC; k++)
        {
            SetActive(false, AssetsLeft[k], TipoControllerPlayer.Nulo, Road);
        }
    }

  

    /// <summary>
    /// This method and the play-mode and teardown methods below forward to each pivot in all three
    /// lists, including pivots past the counts.
    /// </summary>
    internal void EnterPlayMode(TipoControllerPlayer TipoControllerPlayer)
    {
        int CC = AssetsLeft.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsLeft[k].EnterPlayMode(TipoControllerPlayer);
        }
        CC = AssetsPivotCenter.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsPivotCenter[k].EnterPlayMode(TipoControllerPlayer);
        }
        CC = AssetsRight.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsRight[k].EnterPlayMode(TipoControllerPlayer);
        }
    }
    public void InicializarColliderControllers(RoadSplinePTW Road)
    {
        int CC = AssetsLeft.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsLeft[k].InicializarColliderControllers(Road);
        }
        CC = AssetsPivotCenter.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsPivotCenter[k].InicializarColliderControllers(Road);
        }
        CC = AssetsRight.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsRight[k].InicializarColliderControllers(Road);
        }
    }

    internal void ExitPlayMode(RoadSplinePTW Road)
    {
        int CC = AssetsLeft.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsLeft[k].ExitPlayMode(Road);
        }
        CC = AssetsPivotCenter.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsPivotCenter[k].ExitPlayMode(Road);
        }
        CC = AssetsRight.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsRight[k].ExitPlayMode(Road);
        }
    }

    /// <summary>
    /// Detaches the road's mouse-up handler from every instance's collider controllers; the pivots
    /// themselves are destroyed by destroy, not here.
    /// </summary>
    internal void OnDestroy(RoadSplinePTW Road)
    {
        int CC = AssetsLeft.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsLeft[k].OnDestroy(Road);
        }
        CC = AssetsPivotCenter.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsPivotCenter[k].OnDestroy(Road);
        }
        CC = AssetsRight.Count;
        for (int k = 0; k < CC; k++)
        {
            AssetsRight[k].OnDestroy(Road);
        }
    }
}
