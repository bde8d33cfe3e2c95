/*
 * Builds the material picker. Init gathers system materials and then user materials into
 * MaterialesData, and Buscar_Change filters them by dropdown group and search text into
 * MaterialesDataFiltrados, then reloads the EnhancedScroller. Acting as the scroller's delegate,
 * the panel splits the filtered list into rows of Item.Cols. Rows that need thumbnails call
 * DameFoto, which queues them; the CrearFotos coroutine then renders each material on a sphere
 * through CamaraMateriales, caches the image as a jpg and pushes it to every known row. Show and
 * Hide take and release input focus and attach or detach the material editor's Descargado handler,
 * which rebuilds the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using MovementEffects;
using PorralCore;
using static helperPTW;

public class PanelMaterialesController : MonoBehaviour, IEnhancedScrollerDelegate
{
    /// <summary>
    /// The list the scroller actually displays; it is rebuilt on every Buscar_Change.
    /// </summary>
    public List<MaterialItemData> MaterialesDataFiltrados = new List<MaterialItemData>();
    public List<MaterialItemData> MaterialesData = new List<MaterialItemData>();
    public List<MateriaslItemRow> MateriaslItemRowInstanciados = new List<MateriaslItemRow>();
    /// <summary>
    /// Queue of materials waiting for a thumbnail; AddIfnoExist keeps each material in it at most
    /// once.
    /// </summary>
    public List<MaterialItemData> FotosPendientes = new List<MaterialItemData>();
    public delegate void MaterialSeleccionadoDelegado(MaterialItemData MaterialItemData);
    public event MaterialSeleccionadoDelegado MaterialSeleccionadoEvent;

    public EnhancedUI.EnhancedScroller.EnhancedScroller EnhancedScroller;
    public ProgresoPTW ProgresoFotos;
    public GameObject CreandoMiniaturas;
    public GameObject Padre;
    public UnityEngine.UI.Dropdown TipoMaterialDrop;
    public GameObject TaparTodo;
    public CintaMain_MeshEditor CintaMain_MeshEditor;
    public MateriaslItemRow Item;
    public GameObject Content;
    public Camera CamaraMateriales;
    public MeshRenderer Esfera;
    public UnityEngine.UI.InputField BuscarMateriales;
    private bool InicializadosMateriales;
    private List<string> TipoMateriales = new List<string>();
    public MaterialPropertiesPTW_Controller MaterialProperties;
    private MaterialesMeshPTW MaterialNuevo;
    private bool CancelInit;
    public GameObject CameraMaterialPreview;
    private bool InicializadaLista;
    public delegate void SinArgumentos();
    public event SinArgumentos Descargado;
    public event DameElementosDelegate DameElementos;
    public bool DirtyPanel;

    public void Awake()
    {
        EnhancedScroller.Delegate = this;
    }

    /// <summary>
    /// Runs when the material editor unloads; rebuilding with creadomaterialnuevo true switches the
    /// dropdown to the MillionsFreePack group, and any exception is swallowed.
    /// </summary>
    private void MaterialProperties_Descargado()
    {
        try
        {
            Init(true, false);
        }
        catch (System.Exception Error)
        {
        }
    }
    /// <summary>
    /// Safe to call repeatedly, because while a pass is running the new coroutine only yields once,
    /// and the running loop picks up the newly queued item.
    /// </summary>
    internal void DameFoto(MaterialItemData MaterialItemData, MateriaslItemRow MateriaslItemRow)
    {
        FotosPendientes.AddIfnoExist(MaterialItemData);
        MateriaslItemRowInstanciados.AddIfnoExist(MateriaslItemRow);
        StartCoroutine(CrearFotos());
    }
    bool CreandoFotos;
    /// <summary>
    /// Processes the queue until it is empty; CreandoFotos stops a second concurrent pass from
    /// switching the camera off in the middle of a render.
    /// </summary>
    public IEnumerator<float> CrearFotos()
    {

        if (!CreandoFotos)
        {
            CamaraMateriales.gameObject.SetActive(true);

            while (FotosPendientes.Count != 0)
            {
                CreandoFotos = true;
                MaterialItemData MaterialData = FotosPendientes[0];
                Texture2D Foto = null;

                // The cache is read only for clean materials, so a dirty material is always
                // rendered again.
                if (!MaterialData.DirtyFoto)
                {
                    Foto = HelperCache.SacarTexturadeCache(MaterialData.IDMaterial + ".jpg", "FotosMateriales");
                }
                if (Foto == null)
                {

                    Esfera.material = MaterialData.material;
                    // Waits one frame so the camera renders the sphere with the new material
                    // before its target texture is read back.
                    yield return 0;

                    Texture2D Resees = CamaraMateriales.targetTexture.ToTexture2D(CamaraMateriales);
                   
                    MaterialData.Foto = Resees;
                    MaterialData.Foto.name = MaterialData.Name;
                    // The render is saved as a jpg at quality 90 and then read back from the
                    // cache, so the stored photo is the cached copy rather than the raw render.
                    HelperCache.GuardarTextureenCache(Resees, MaterialData.IDMaterial + ".jpg", "FotosMateriales", 90, true);

                    Foto = HelperCache.SacarTexturadeCache(MaterialData.IDMaterial + ".jpg", "FotosMateriales");
                }
                MaterialData.Foto = Foto;
                PonerFoto(MaterialData);
                // Removes the item by value rather than by index 0, so entries appended during the
                // yield stay queued.
                FotosPendientes.Remove(MaterialData);
            }
            CreandoFotos = false;
            CamaraMateriales.gameObject.SetActive(false);
        }
        else
        {
            yield return 0;
        }
    }

    private void PonerFoto(MaterialItemData materialData)
    {
        int count = MateriaslItemRowInstanciados.Count;
        for (int i = 0; i < count; i++)
        {
            MateriaslItemRowInstanciados[i].PonerFoto(materialData);
        }



    }

    /// <summary>
    /// Requests thumbnails for dirty materials in every instantiated row; rows holding fewer than
    /// Item.Cols materials throw on the out-of-range index, and the empty catch swallows it.
    /// </summary>
    private void RefreshFotos()
    {
        int count = MateriaslItemRowInstanciados.Count;
        for (int i = 0; i < count; i++)
        {
            for (int u = 0; u < Item.Cols; u++)
            {
                try
                {

                    if (MateriaslItemRowInstanciados[i].MaterialesData[u] != null)
                    {
                        if (MateriaslItemRowInstanciados[i].MaterialesData[u].DirtyFoto == true)
                        {
                            DameFoto(MateriaslItemRowInstanciados[i].MaterialesData[u], MateriaslItemRowInstanciados[i]);
                        }
                    }
                }
                catch (System.Exception Error)
                {
                }
            }
        }
    }

    /// <summary>
    /// On first use it only builds the dropdown; later calls fully rebuild when DirtyPanel is set
    /// and otherwise just re-request dirty thumbnails.
    /// </summary>
    public void InicializarMateriales()
    {
        if (!InicializadosMateriales)
        {
            Awake();
            CrearDropTipoMaterial();
            TipoMaterialDrop.value = 0;

        }
        if (DirtyPanel)
        {
            Init(false, false);
            DirtyPanel = false;
        }
        else
        {

            RefreshFotos();
        }
        InicializadosMateriales = true;


    }
    public void RefreshMaterialsIcons()
    {

        InicializarMateriales();
    }
    public void Show()
    {
        //agarro el foco
        InputPTW.SetModuloActivo(this.name);
        // Padre, when assigned, is the object that gets shown or hidden; otherwise this object is.
        if (Padre)
            Padre.SetActive(true);
        else
            this.gameObject.SetActive(true);
        MaterialProperties.Descargado += MaterialProperties_Descargado;
    }
    private void Update()
    {
        // The check is keyed by this.name, matching the module set active in Show.
        if (InputPTW.GetKeyDown(KeyCode.Escape, this.name, false, true))
        {
            Close_Click();
        }
    }
    public void Close_Click()
    {
        Hide();
    }
    /// <summary>
    /// Drops user materials from the filtered list in place, advancing i only when nothing was
    /// removed so the element that shifts into i is checked too; DirtyPanel forces a full Init on
    /// the next InicializarMateriales.
    /// </summary>
    public void CloseEscena()
    {
        int total = MaterialesDataFiltrados.Count;

        int i = 0;
        while (i < MaterialesDataFiltrados.Count)
        {
            if (MaterialesDataFiltrados[i].GrupoMaterial == GrupoMaterial.User)
                MaterialesDataFiltrados.Remove(MaterialesDataFiltrados[i]);
            else i++;
        }
        InicializadaLista = false;
        DirtyPanel = true;
    }

    /// <summary>
    /// Besides hiding the panel, releases input focus, stops the preview camera, detaches the
    /// editor handler and raises Descargado.
    /// </summary>
    public void Hide()
    {
        //liberamos el foco
        InputPTW.SetModuloActivo();
        if (Padre)
            Padre.SetActive(false);
        else
            this.gameObject.SetActive(false);
        CameraMaterialPreview.SetActive(false);
        MaterialProperties.Descargado -= MaterialProperties_Descargado;
        if (Descargado != null) Descargado();
    }

    public void ClearBusqueda_Click()
    {
        BuscarMateriales.text = "";

    }
    /// <summary>
    /// The names are sorted, so a dropdown index is not an enum value; DameGrupoSeleccionado maps
    /// the caption text back to the group.
    /// </summary>
    public void CrearDropTipoMaterial()
    {

        for (int i = 0; i < MaterialesMeshPTW.GrupoMaterialCount; i++)
        {

            TipoMateriales.Add(MaterialesMeshPTW.GrupoMaterialToName(i));
        }
        TipoMateriales.Sort();
        TipoMaterialDrop.options.Clear();
        for (int i = 0; i < MaterialesMeshPTW.GrupoMaterialCount; i++)
        {
            UnityEngine.UI.Dropdown.OptionData op = new UnityEngine.UI.Dropdown.OptionData(TipoMateriales[i]);
            TipoMaterialDrop.options.Add(op);

        }
    }
    public void DropTipoMaterial_Change(int index)
    {


        Buscar_Change();
    }
    public void AddMaterial_Click()
    {
        Material MaterialNew;
        MaterialNew = new Material(MaterialesyShaders.Standard);
       
        MaterialNew.name = "New Material";
        MaterialNuevo = new MaterialesMeshPTW(MaterialNew, GrupoMaterial.User);
        EditarMaterial(MaterialNuevo);

    }
    public void EditarMaterial(MaterialesMeshPTW Mat)
    {
        MaterialProperties.Init(Mat.MaterialTMP, Mat.MaterialData.IDMaterial,Mat.MaterialData.EmissionColorHDR);
    }

    public void RefreshMaterials_Click()
    {
        Init(false, true);
    }

    /// <summary>
    /// CancelInit blocks re-entry while a rebuild is running; CrearFotos is never read here.
    /// </summary>
    public void Init(bool creadomaterialnuevo, bool CrearFotos)
    {
        CamaraMateriales.gameObject.SetActive(false);
        if (CancelInit) return;
        InicializadaLista = true;
        CancelInit = true;
        MaterialesData.Clear();

        int CountUser = MaterialesyShaders.BancoSharedMaterials.MaterialesItemDataUser.Count;
        int CountSystema = MaterialesyShaders.MaterialesSystema.Count;

        for (int i = 0; i < CountSystema; i++)
        {
            MaterialItemData Data;
            Data = MaterialesyShaders.MaterialesSystema[i].MaterialData;
            MaterialesData.Add(Data);
        }
        for (int i = 0; i < CountUser; i++)
        {
            MaterialItemData Data;
            Data = MaterialesyShaders.BancoSharedMaterials.MaterialesItemDataUser[i];
            // A user material with no photo is marked clean, and MateriaslItemRow.SetData still
            // requests a render because Foto is null.
            if (Data.Foto == null)
            {
                Data.DirtyFoto = false;
            }
            MaterialesData.Add(Data);
        }

        if (creadomaterialnuevo)
        {
            string NOmbre = MaterialesMeshPTW.GrupoMaterialToName((int)GrupoMaterial.MillionsFreePack);
            int Numero = TipoMateriales.FindIndex(e => e == NOmbre);
            if (Numero != -1)
            {
                TipoMaterialDrop.value = Numero;
            }
        }
        Buscar_Change();
        CancelInit = false;
    }

    public GrupoMaterial DameGrupoSeleccionado(string Nombre)
    {

        for (int i = 0; i < MaterialesMeshPTW.GrupoMaterialCount; i++)
        {
            if (MaterialesMeshPTW.GrupoMaterialToName(i) == Nombre)
            {
                return (GrupoMaterial)i;
            }
        }
        return GrupoMaterial.All;
    }


    /// <summary>
    /// With search text, a material must contain the lowercase text in its material name and also
    /// sit at dropdown index 0, match the group, or have Grupo equal to 0; with no text, a non-zero
    /// Grupo filters by exact group and otherwise all materials pass.
    /// </summary>
    public void Buscar_Change()
    {
        MaterialesDataFiltrados.Clear();
        GrupoMaterial Grupo = DameGrupoSeleccionado(TipoMaterialDrop.captionText.text);

        string Buscar = BuscarMateriales.text.ToLower();
        int total = 0;
        int count = MaterialesData.Count;
        for (int i = 0; i < count; i++)
        {
            if (Buscar != "")
            {

                try
                {
                    // A material with no material or name throws here and is left out by the empty
                    // catch.
                    if (MaterialesData[i].material.name.ToLower().IndexOf(Buscar) != -1)
                    {
                        if (TipoMaterialDrop.value == 0)
                        {
                            MaterialesDataFiltrados.Add(MaterialesData[i]);
                            total++;
                        }
                        else if (MaterialesData[i].GrupoMaterial == Grupo || Grupo == 0)
                        {
                            MaterialesDataFiltrados.Add(MaterialesData[i]);
                            total++;
                        }

                    }
                }
                catch (System.Exception Error)
                {
                }
            }
            else if (Grupo != 0)
            {
                if (MaterialesData[i].GrupoMaterial == Grupo)
                {
                    MaterialesDataFiltrados.Add(MaterialesData[i]);
                    total++;
                }

            }
            else
            {
                MaterialesDataFiltrados.Add(MaterialesData[i]);
                total++;
            }
        }

        // Reloads the scroller at scroll position factor 0, which is the start of the list.
        EnhancedScroller.ReloadData(0f, false);
    }
    
    public void FotosModoEdicion()
    {
    }

    public void EditarMaterialSeleccionado(MaterialesMeshPTW Material)
    {
        EditarMaterial(Material);

    }


    public void MaterialSeleccionado(MaterialItemData MaterialData)
    {
        if (MaterialSeleccionadoEvent != null)
        {
            MaterialSeleccionadoEvent(MaterialData);
        }
    }

    /// <summary>
    /// Integer division plus one; for example, 13 materials with 6 columns give 3 rows, and 12 also
    /// give 3, where the last row index maps to 12 and GetCellView returns null.
    /// </summary>
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return (MaterialesDataFiltrados.Count/Item.Cols).ToInt(0) + 1;
    }

    /// <summary>
    /// Every row has the same fixed height.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 125;
    }

    /// <summary>
    /// Converts a row index into the index of its first material; for example, row 2 with 6 columns
    /// starts at material 12 and takes at most 6 entries.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {


        dataIndex = dataIndex * Item.Cols;

        if (dataIndex < MaterialesDataFiltrados.Count)
        {

            MateriaslItemRow cellView = scroller.GetCellView(Item) as MateriaslItemRow;
            cellView.name = MaterialesDataFiltrados[dataIndex].Name;
            cellView.selected = CellViewSelected;
            List<MaterialItemData> Datasd = new List<MaterialItemData>();
            for (int i = 0; i < 6; i++)
            {
                try
                {
                    if (dataIndex + i < MaterialesDataFiltrados.Count)
                        Datasd.Add(MaterialesDataFiltrados[dataIndex + i]);
                }
                catch (System.Exception Error)
                {
                }
            }
            cellView.SetData(dataIndex, Datasd, this);


            return cellView;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Marks only the filtered material whose position equals the cell's DataIndex as selected, and
    /// clears all the others.
    /// </summary>
    private void CellViewSelected(EnhancedScrollerCellView cellView)
    {
        if (cellView != null)
        {
            int CurrentIndex = (cellView as MaterialItemController).DataIndex;

            int numberOfCells = MaterialesDataFiltrados.Count;
            for (var i = 0; i < numberOfCells; i++)
            {
                MaterialesDataFiltrados[i].Selected = CurrentIndex == i;
            }
        }
    }
    public void DameMasElementos(EnhancedScroller scroller, int LastCellIndex, int numeroelementos)
    {

    }
    public bool PaginadorVirtualActivo()
    {
        return false;
    }

}
