/*
 * Shows the asset splines of a road as a row of item controllers and edits the selected one's
 * AssetSplineData through spinners, toggles and a combobox. Setting Road rebuilds the row: Dispose
 * destroys the current items, then one item is created for each AssetSplineData the road already
 * holds. ToForm copies the selected data into the widgets, and ToData copies the widgets back,
 * marks the data dirty, then raises AssetSplineModificado or refreshes the road. The cargando flag
 * makes each of the two return early while either is running, so a widget change during a form
 * fill cannot write half-loaded values back. Inventory picks, heard only while the component is
 * enabled, create new data and raise AssetAddToSpline, and deleting an item raises
 * AssetRemoveFromSpline.
 */
using System.Collections.Generic;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class AssetsSplineController : MonoBehaviour 
{
    /// <summary>
    /// Signature shared by the three events below; the argument is the AssetSplineData that was
    /// changed, added or removed.
    /// </summary>
    public delegate void AssettoSpline(AssetSplineData AssetSplineData);

    public SpinnerFloat UpAmount;
    public SpinnerFloat UpSeparation;
    public PropiedadesObjetoController PropiedadesObjeto;
    public Text TextInfoPercentajeTrack;
    public Text TextInfoEstadisticas;
    public SpinnerFloat From;
    public SpinnerFloat To;
    public Combobox AssetSplineGenerationType;
    public SpinnerFloat X;
    public SpinnerFloat Pos_X;
    public SpinnerFloat Pos_Y;
    public SpinnerFloat Pos_Z;
    public SpinnerFloat Rot_X;
    public SpinnerFloat Rot_Y;
    public SpinnerFloat Rot_Z;
    public SpinnerFloat Siz_X;
    public SpinnerFloat Siz_Y;
    public SpinnerFloat Siz_Z;
    public Toggle Izquierda;
    public Toggle Centro;
    public Toggle Derecha;
    public Toggle FollowNormals;
    public Toggle Mirroring;
    public SliderPTW FarViewCamera;
    public Inventario.InventarioController Inventario;
    public AssetSplineItemController AssetSplineItem;
    /// <summary>
    /// One entry per item created by CrearAssetSplineController through the inventory handlers, in
    /// creation order; DelAsset_Click removes one entry and Dispose empties the list.
    /// </summary>
    public List<AssetSplineItemController> AssetsSplinesController = new List<AssetSplineItemController>();
    /// <summary>
    /// Null means no item is selected; the Seleccionado setter keeps TaparAssetSplineProperties in
    /// step with it.
    /// </summary>
    private AssetSplineItemController _Seleccionado;
    public RectTransform Content;
    /// <summary>
    /// Active whenever nothing is selected (from Awake and the Seleccionado setter), so it covers
    /// the property widgets.
    /// </summary>
    public GameObject TaparAssetSplineProperties;
    /// <summary>
    /// Re-entrancy guard shared by ToForm and ToData; it is reset after each of them, even when the
    /// body throws.
    /// </summary>
    bool cargando = false;
    internal PanelOpcionesRoadController PanelOpcionesRoadController;
    /// <summary>
    /// Evento por si algún script quiere que se realice una acción personalizada cuando se modifica el asset spline.
    /// </summary>
    public event AssettoSpline AssetSplineModificado;
    /// <summary>
    /// Evento por si algún script quiere que se realice una acción personalizada cuando se borra el asset spline.
    /// </summary>
    public event AssettoSpline AssetRemoveFromSpline;
    /// <summary>
    /// Evento por si algún script quiere que se realice una acción personalizada cuando se añade el asset spline.
    /// </summary>
    public event AssettoSpline AssetAddToSpline;

    public AssetSplineItemController Seleccionado
    {
        get
        {
            return _Seleccionado;
        }

        // Order matters: the cover is updated and the field stored before ToForm reads
        // Seleccionado. With null, ToForm stops at its first read of the selected data and that
        // exception is caught, so the widgets keep their last values behind the cover.
        set
        {
            TaparAssetSplineProperties.SetActive(value == null);
            _Seleccionado = value;
            ToForm();
        }
    }

    private RoadSplinePTW _Road;
    internal RoadSplinePTW Road
    {
        get => _Road;
        // Reads _Road.FarViewCamera straight away, so a null road is not accepted here; the slider
        // is set before the items are rebuilt.
        set
        {
            _Road = value;
            FarViewCamera.value = _Road.FarViewCamera;
            CargarAssetsSplines();
        }
    }

    /// <summary>
    /// Dispose runs first so items are not duplicated. raiseEvent is false because this data
    /// already belongs to the road. Each new item selects itself, so the last asset ends up
    /// selected.
    /// </summary>
    private void CargarAssetsSplines()
    {
        Dispose();
        int c = _Road.AssetsSpline.Count;
        for (int i = 0; i < c; i++)
        {
            Inventario_AssetInventarioSeleccionadoEventINT(_Road.AssetsSpline[i], _Road.AssetsSpline[i].AssetInventario.Textura, false);
        }
    }

    /// <summary>
    /// Keeps the range ascending: From 0.8 and To 0.2 are swapped to 0.2 and 0.8. The text turns
    /// fractions into units, so with TotalLength 500 a From of 0.2 shows "100.00". Needs a selected
    /// item.
    /// </summary>
    public void UpdateFromToInfo()
    {
        if(Seleccionado.AssetSplineData.From> Seleccionado.AssetSplineData.To)
        {
            float tmp = Seleccionado.AssetSplineData.From;
            Seleccionado.AssetSplineData.From = Seleccionado.AssetSplineData.To;
            Seleccionado.AssetSplineData.To = tmp;
        }
        TextInfoPercentajeTrack.text = "Generate Assets From " + (Seleccionado.AssetSplineData.From * Road.Road.TotalLength).ToString("0.00") + " Units To " + (Seleccionado.AssetSplineData.To * Road.Road.TotalLength).ToString("0.00") + " Units";
        TextInfoEstadisticas.text = "Object Vertex: " + Seleccionado.AssetSplineData.AssetInventario.AssetInstanciado.VertexCount.ToStringSeparacion(Ologin.cultureInfo) + System.Environment.NewLine +
                                    "Nº Objects: " + Seleccionado.AssetSplineData.ObjetosTotales + System.Environment.NewLine +
                                    "Total Vertex: " + Seleccionado.AssetSplineData.VertexTotales.ToStringSeparacion(Ologin.cultureInfo) + System.Environment.NewLine +
                                    " Men: " + Seleccionado.AssetSplineData.MemoriaTotal.ToStringSizeMemory(Ologin.cultureInfo);
        UpdateContentSize();
    }

    /// <summary>
    /// Commits the widgets first so the final points are shown from current values.
    /// </summary>
    public void FromTo_Click()
    {
        ToData();
        PanelOpcionesRoadController.ShowRoadsFinalPoints();
    }

    /// <summary>
    /// From and To are stored as fractions of the track but shown as percentages, so 0.25 shows as
    /// 25.
    /// </summary>
    public void ToForm()
    {
        if (cargando) return;
        cargando = true;
        try
        {
            FarViewCamera.value = Road.FarViewCamera;
            From.Value = Seleccionado.AssetSplineData.From * 100;
            To.Value = Seleccionado.AssetSplineData.To * 100;
            UpdateFromToInfo();
            X.Value = Seleccionado.AssetSplineData.x;
            Pos_X.Value = Seleccionado.AssetSplineData.OffsetPosition.x;
            Pos_Y.Value = Seleccionado.AssetSplineData.OffsetPosition.y;
            Pos_Z.Value = Seleccionado.AssetSplineData.OffsetPosition.z;

            Rot_X.Value = Seleccionado.AssetSplineData.OffsetRotation.x;
            Rot_Y.Value = Seleccionado.AssetSplineData.OffsetRotation.y;
            Rot_Z.Value = Seleccionado.AssetSplineData.OffsetRotation.z;

            Siz_X.Value = Seleccionado.AssetSplineData.OffsetSize.x;
            Siz_Y.Value = Seleccionado.AssetSplineData.OffsetSize.y;
            Siz_Z.Value = Seleccionado.AssetSplineData.OffsetSize.z;

            Izquierda.isOn = Seleccionado.AssetSplineData.Izquierda;
            Centro.isOn = Seleccionado.AssetSplineData.Centro;
            Derecha.isOn = Seleccionado.AssetSplineData.Derecha;
            FollowNormals.isOn = Seleccionado.AssetSplineData.FollowNormals;
            Mirroring.isOn = Seleccionado.AssetSplineData.Mirroring;
            // Selects the combobox row by the enum's integer value, so the list order must match
            // the enum order; OnSelect_AssetSplineGenerationType casts the index back the same
            // way.
            AssetSplineGenerationType.ListView.Select((int)Seleccionado.AssetSplineData.AssetSplineGenerationType);
            UpAmount.Value = Seleccionado.AssetSplineData.UpAmount;
            UpSeparation.Value = Seleccionado.AssetSplineData.UpSeparation;
        }
        catch (System.Exception e)
        {

        }
        cargando = false;
    }

    /// <summary>
    /// Used when an item reports its own change. Unlike the overload without parameters, it
    /// notifies listeners and then always refreshes the road.
    /// </summary>
    public void ToData(AssetSplineItemController Item)
    {
        if (AssetSplineModificado != null)
        {
            AssetSplineModificado(Item.AssetSplineData);
        }
        Item.AssetSplineData.dirty = true;
        Road.RefreshAssetsSpline(false);
    }
    /// <summary>
    /// Reverse of ToForm: percentages go back to fractions, so 25 becomes 0.25, and
    /// UpdateFromToInfo may then swap From and To. When any AssetSplineModificado listener is
    /// attached, the road is not refreshed here.
    /// </summary>
    public void ToData()
    {
        try
        {
            if (cargando) return;
            cargando = true;
            Road.FarViewCamera = FarViewCamera.value;
            Seleccionado.AssetSplineData.From = From.Value * 0.01f;
            Seleccionado.AssetSplineData.To = To.Value * 0.01f;
            Seleccionado.AssetSplineData.x = X.Value;
            Seleccionado.AssetSplineData.OffsetPosition.x = Pos_X.Value;
            Seleccionado.AssetSplineData.OffsetPosition.y = Pos_Y.Value;
            Seleccionado.AssetSplineData.OffsetPosition.z = Pos_Z.Value;


            Seleccionado.AssetSplineData.OffsetRotation.x = Rot_X.Value;
            Seleccionado.AssetSplineData.OffsetRotation.y = Rot_Y.Value;
            Seleccionado.AssetSplineData.OffsetRotation.z = Rot_Z.Value;


            Seleccionado.AssetSplineData.OffsetSize.x = Siz_X.Value;
            Seleccionado.AssetSplineData.OffsetSize.y = Siz_Y.Value;
            Seleccionado.AssetSplineData.OffsetSize.z = Siz_Z.Value;

            Seleccionado.AssetSplineData.Izquierda = Izquierda.isOn;
            Seleccionado.AssetSplineData.Centro = Centro.isOn;
            Seleccionado.AssetSplineData.Derecha = Derecha.isOn;
            Seleccionado.AssetSplineData.FollowNormals = FollowNormals.isOn;
            Seleccionado.AssetSplineData.Mirroring = Mirroring.isOn;
            // UpAmount is held as an integer, so the spinner's float is converted with ToInt.
            Seleccionado.AssetSplineData.UpAmount = UpAmount.Value.ToInt();
            Seleccionado.AssetSplineData.UpSeparation = UpSeparation.Value;
            Seleccionado.AssetSplineData.dirty = true;
            UpdateFromToInfo();

            if(AssetSplineModificado!=null)
            {
                AssetSplineModificado(Seleccionado.AssetSplineData);
            }
            else
            {
                Road.RefreshAssetsSpline(false);
            }
        }
        catch (System.Exception e)
        {

        }
        cargando = false;
    }

    public void AddAsset_Click()
    {
        Inventario.Show(TipoGameObject.AssetsSpline);
    }

    /// <summary>
    /// The index is cast straight to the enum, then ToData writes the other widgets and notifies.
    /// </summary>
    public void OnSelect_AssetSplineGenerationType(int index, string nombre)
    {
        Seleccionado.AssetSplineData.AssetSplineGenerationType = ((AssetSplineGenerationType)index);
        ToData();
    }

    /// <summary>
    /// The inventory handler is added here and removed in OnDisable, so picks only create items
    /// while this panel is enabled, and re-enabling does not subscribe twice.
    /// </summary>
    private void OnEnable()
    {
        Inventario.AssetInventarioSeleccionadoEvent += Inventario_AssetInventarioSeleccionadoEvent;
    }

    private void Awake()
    {
        TaparAssetSplineProperties.SetActive(true);
    }

    private void OnDisable()
    {
        Inventario.AssetInventarioSeleccionadoEvent -= Inventario_AssetInventarioSeleccionadoEvent;
    }

    /// <summary>
    /// A pick from the inventory builds fresh data from the item and goes through the shared path
    /// with raiseEvent true, so AssetAddToSpline fires.
    /// </summary>
    private void Inventario_AssetInventarioSeleccionadoEvent(Inventario.AssetInventario item, Texture Icono)
    {
        AssetSplineData ASD = new AssetSplineData(item);
        Inventario_AssetInventarioSeleccionadoEventINT(ASD, Icono,true);
    }

    /// <summary>
    /// Shared by inventory picks and road loading. The created item is already selected, so the
    /// final UpdateFromToInfo describes the new asset.
    /// </summary>
    private void Inventario_AssetInventarioSeleccionadoEventINT(AssetSplineData ASD,Texture Icono, bool raiseEvent)
    {
        AssetSplineItemController aux = CrearAssetSplineController(ASD,Icono);
        AssetsSplinesController.Add(aux);

        if (raiseEvent && AssetAddToSpline!=null)
        {
            AssetAddToSpline(ASD);
        }
        UpdateFromToInfo();
    }

    /// <summary>
    /// Clones the template item under the template's own parent, subscribes to its selection and
    /// change events, then selects it at once, which fills the form from ASD.
    /// </summary>
    public AssetSplineItemController CrearAssetSplineController(AssetSplineData ASD, Texture Icono)
    {
        AssetSplineItemController aux = Instantiate<AssetSplineItemController>(AssetSplineItem, AssetSplineItem.transform.parent);
        aux.Init(Icono, ASD);
        aux.SplineItemSeleccionadoEvent += AssetsSpline_SplineItemSeleccionadoEvent;
        aux.AssetSplineData_Modificado += AssetsSpline_AssetSplineData_Modificado;
        AssetsSpline_SplineItemSeleccionadoEvent(aux);
        UpdateContentSize();
        return aux;
    }

    private void AssetsSpline_AssetSplineData_Modificado(AssetSplineItemController item)
    {
        ToData(item);
    }

    /// <summary>
    /// Opens the object property editor for only the selected asset's mesh.
    /// </summary>
    public void AssetsPropiedades_Click()
    {
        List<AssetMesh> lista = new List<AssetMesh>();
        lista.Add(Seleccionado.AssetSplineData.AssetMesh);
        PropiedadesObjeto.Show(lista, helperPTW.CintaMain_MeshEditor);
    }
    /// <summary>
    /// Cargar los asset spline controller
    /// </summary>
    public void FromXML(string xml)
    {
        // Reads one "AASD" node ahead. Each pass parses the current node into a new
        // AssetSplineData and reads the next, and the loop stops once the reader reports EOF.
        PTW_XML lector = new PTW_XML(xml);
        string xmlHijo = lector.Nodo("AASD", "", "0", true, false, false);
        while (!lector.EOF)
        {
            AssetSplineData ASD = new AssetSplineData(null);
            ASD.FromXML(xmlHijo);
            xmlHijo = lector.Nodo("AASD", "", "0", true, false, false);
        }
    }

    /// <summary>
    /// Turns off the previous item's toggle so only one stays on; the setter then updates the cover
    /// and the form before the new toggle is turned on.
    /// </summary>
    private void AssetsSpline_SplineItemSeleccionadoEvent(AssetSplineItemController item)
    {
        if(Seleccionado!=null && Seleccionado!=item)
        {
            Seleccionado.Toggle.isOn = false;
        }
        Seleccionado = item;
        Seleccionado.Toggle.isOn = true;
    }

    /// <summary>
    /// Handlers are removed and the list entry dropped before the object is destroyed. Listeners
    /// get the data while the item still exists, and clearing the selection afterwards shows the
    /// cover.
    /// </summary>
    public void DelAsset_Click()
    {
        if(Seleccionado!=null)
        {
            Seleccionado.SplineItemSeleccionadoEvent -= AssetsSpline_SplineItemSeleccionadoEvent;
            Seleccionado.AssetSplineData_Modificado -= AssetsSpline_AssetSplineData_Modificado;
            AssetsSplinesController.Remove(Seleccionado);

            if (AssetRemoveFromSpline != null)
            {
                AssetRemoveFromSpline(Seleccionado.AssetSplineData);
            }

            DestroyImmediate(Seleccionado.gameObject);
            Seleccionado = null;
            UpdateContentSize();
        }
    }

    /// <summary>
    /// DestroyImmediate removes the objects at once rather than at the end of the frame, so rebuilt
    /// items do not sit next to the old ones. Clearing the selection shows the cover.
    /// </summary>
    public void Dispose()
    {
        int c = AssetsSplinesController.Count;
        for (int i = 0; i < c; i++)
        {
            AssetsSplinesController[i].SplineItemSeleccionadoEvent -= AssetsSpline_SplineItemSeleccionadoEvent;
            AssetsSplinesController[i].AssetSplineData_Modificado -= AssetsSpline_AssetSplineData_Modificado;
            DestroyImmediate(AssetsSplinesController[i].gameObject);
        }
        AssetsSplinesController.Clear();
        Seleccionado = null;
    }

    /// <summary>
    /// Width is (spacing + template width) times the road's asset count: spacing 10, width 90 and 4
    /// assets give 400. The height is kept.
    /// </summary>
    public void UpdateContentSize()
    {
        if(Road.AssetsSpline!=null)
        {
            Content.sizeDelta = new Vector3(
            (Content.GetComponent<HorizontalLayoutGroup>().spacing + AssetSplineItem.GetComponent<RectTransform>().rect.width) * Road.AssetsSpline.Count,
                Content.sizeDelta.y);
        }
       
    }
}
