/*
 * Central registry for materials, shaders and lens-flare prefabs. System and shader materials are
 * registered through AddRange, which numbers each entry by its list position, and are later
 * resolved by name or numeric ID. The static lookups reach the instance through
 * MaterialesyShaders, which Start fills, so they need Start to have run first. Named lookups fall
 * back from system materials to the shared material bank. Scene teardown, end-of-file loading and
 * file post-processing are passed on to the disolver controller, the materials panel and the
 * shared bank, and modified system materials round-trip through XML keyed by ID.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using PorralCore;
public class MaterialesyShadersController : MonoBehaviour
{
    /// <summary>
    /// Holds the shared asset materials and the user material data that DameMaterial and the named
    /// and ID lookups search once the system list has no match.
    /// </summary>
    public BancoSharedMaterials BancoSharedMaterials = new BancoSharedMaterials();



    public ControllerDisolversPTW ControllerDisolver;
    public PanelMaterialesController PanelMateriales;
    public BancoFotos BancoFotos;
    public List<Material> MaterialesAEliminar;

    public Shader ShaderDoubleSize;

    public List<Plantillas> Plantillas = new List<Plantillas>();
    /// <summary>
    /// Backing fields for the two lazily fetched materials below; they stay null until their
    /// property is first read.
    /// </summary>
    Material _MaterialTrigerZone = null;
    Material _MatererialWorldEdge = null;

    /// <summary>
    /// Fetched by name through DameMaterial on first read and cached afterwards; because Unity's ==
    /// treats a destroyed material as null, a destroyed cache is fetched again.
    /// </summary>
    public Material MaterialTrigerZone
    {
        get
        {
            if (_MaterialTrigerZone == null)
            {
                _MaterialTrigerZone = DameMaterial("TriggerMaterial");
            }
            return _MaterialTrigerZone;
        }
    }

    public Material MatererialWorldEdge
    {
        get
        {
            if (_MatererialWorldEdge == null)
            {
                _MatererialWorldEdge = DameMaterial("WorldEdgeMaterial");
            }
            return _MatererialWorldEdge;
        }
    }

    public Material MaterialFieldForce;

    public Material SiluetaMaterial;
    public Material SiluetaMaterial_WireFrame;
    public Material MaterialGizmoLineas;

    public GameObject RoadItem;
    public Material LucesPTWMaterial;
    public LayerMask maskProflares;

    /// <summary>
    /// Static flag shared by DameNormalMapIDString and DameColorIDString so the property IDs of
    /// every shader are loaded only on the first of those calls.
    /// </summary>
    public static bool CargadasPropiedadesMateriales = false;


    public List<Material2Disolve> MaterialesDisolve = new List<Material2Disolve>();


    public List<GameObject> ProflarePrefab = new List<GameObject>();
    public List<Texture> DirtTextures = new List<Texture>();

    public List<Texture2D> CursoresIcon = new List<Texture2D>();
    public List<Material> MaterialesFromPublicarenlaStore = new List<Material>();


    /// <summary>
    /// Instance used by every static method here; it is assigned in Start, so static calls made
    /// before that see null.
    /// </summary>
    public static MaterialesyShadersController MaterialesyShaders;



    /// <summary>
    /// MaterialesSystema holds system materials and MaterialesShaders holds shader materials;
    /// AddRange keeps each entry's IDMaterial equal to its index in its own list.
    /// </summary>
    public List<MaterialesMeshPTW> MaterialesShaders = new List<MaterialesMeshPTW>();
    public List<MaterialesMeshPTW> MaterialesSystema = new List<MaterialesMeshPTW>();




    public Material StandardSpecular;
    public Material Standard;

    public Material MaterialPathObjectController;
    public Sprite IconoPathDefault;
    public Sprite IconoPathNormal;

    public ControllerDisolversPTW DisolversController;

    /// <summary>
    /// Entry 0 of the system list is the default, so the list must hold at least one material
    /// before this is read.
    /// </summary>
    public MaterialesMeshPTW MaterialDefault { get { return MaterialesSystema[0]; } }

    public List<ShaderyPropiedades> ShadersyPropiedades = new List<ShaderyPropiedades>();

    /// <summary>
    /// The enum value is used directly as an index, so CursoresIcon must list one icon per
    /// CursoresType in the enum's order.
    /// </summary>
    public void SetCursor(CursoresType Tipo)
    {
        CursorPTW.SetCursor(CursoresIcon[(int)Tipo], Vector2.zero, CursorMode.Auto);
    }


    /// <summary>
    /// A material given the legacy specular shader is switched to the shader of StandardSpecular
    /// instead and its _Color set to mid grey (0.5, 0.5, 0.5, alpha 1).
    /// </summary>
    public void CambiarShaders(Shader newShader, Material Material)
    {
        Material.shader = newShader;
        if (newShader.name == "Legacy Shaders/Specular")
        {
            Material.shader = StandardSpecular.shader;
            Material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1f));
        }
    }

    /// <summary>
    /// Search order: system materials by data name or material name, then shared asset materials by
    /// name, then user material data by Name. When all three miss, a warning is logged and a new
    /// material is built from the result for "default_prototype".
    /// </summary>
    public Material DameMaterial(string nombre)
    {
        MaterialesMeshPTW ItemMaterial = MaterialesSystema.Find(e => e.MaterialData.Name == nombre || e.MaterialTMP.name == nombre);

        if (ItemMaterial == null)
        {
    
            Material ItemMaterialAsset = BancoSharedMaterials.MaterialesSharedAssets.Find(e => e.name == nombre);
            if (ItemMaterialAsset != null)

                return ItemMaterialAsset;
            else

            {
                var ItemMaterialUser = BancoSharedMaterials.MaterialesItemDataUser.Find(e => e.Name == nombre);

                if (ItemMaterialUser == null)
                {
                    DebugPTW.LogWarning("Material no encontrado:" + nombre);
                    // The new material takes the requested name and is registered with helperPTW
                    // for deletion when the scene unloads.
                    var materialnuevo = new Material(DameMaterial("default_prototype")) { name = nombre };
                    helperPTW.MaterialesNuevosParaEliminarAldescargarEscena(materialnuevo);
                    return materialnuevo;

                }
                return ItemMaterialUser.material;
            }
        }
        return ItemMaterial.MaterialTMP;
    }



    /// <summary>
    /// Publishes the wireframe silhouette material and the flare prefabs to HelperCache and gets
    /// the photo bank from SIX2D.
    /// </summary>
    void Awake()
    {
        HelperCache.SiluetaMaterial_WireFrame = SiluetaMaterial_WireFrame;
        BancoFotos = SIX2D.BancoFotos;

        InitProflaresPrefabs();

    }

    public void Main()
    {

        // Each system material first takes the name of its Unity material, then runs its own Main.
        for (int i = 0, dimi = MaterialesSystema.Count; i < dimi; i++)
        {
            MaterialesSystema[i].SetName(MaterialesSystema[i].MaterialTMP.name);
            MaterialesSystema[i].Main();
        }
    }

    /// <summary>
    /// The settings are written on the prefabs themselves, so every flare later instantiated by
    /// DameProflate starts occluded by physics raycasts against maskProflares.
    /// </summary>
    public void InitProflaresPrefabs()
    {
        HelperCache.ProflarePrefab = ProflarePrefab;
        for (int i = 0, dimi = ProflarePrefab.Count; i < dimi; i++)
        {
            ProFlare PF = ProflarePrefab[i].GetComponent<ProFlare>();
            PF.Occluded = true;
            PF.RaycastPhysics = true;
            PF.mask = maskProflares;
        }
    }



    /// <summary>
    /// Passes scene closing to the disolver controller, the materials panel and the shared bank,
    /// then to each system material in list order.
    /// </summary>
    public void CloseEscena()
    {
        ControllerDisolver.CloseEscena();
        PanelMateriales.CloseEscena();
        BancoSharedMaterials.CloseEscena();


        for (int i = MaterialesSystema.Count, dimi = 0; dimi < i; dimi++)
        {
            MaterialesSystema[dimi].CloseEscena();
        }

        Dispose();
    }


    public void Dispose()
    {
    }

    /// <summary>
    /// Instantiates the flare prefab at index tipo under padre, takes the ProFlare found in its
    /// children, records tipo on it and centres it on the parent.
    /// </summary>
    public ProFlare DameProflate(int tipo, Transform padre)
    {

        var instancia = Instantiate(ProflarePrefab[tipo], padre).GetComponentInChildren<ProFlare>();
        instancia.Tipo = tipo;
        instancia.transform.localPosition = Vector3.zero;
        return instancia;
    }

    internal bool EsMaterialSistema(MaterialItemData materialData)
    {
        return materialData.Sistema;
    }

    /// <summary>
    /// Matches by IDMaterial in the system list only; returns null when no entry has that ID.
    /// </summary>
    internal static Material DameMaterialFromItemData(MaterialItemData itemData)
    {
        var materialPTW = MaterialesyShaders.MaterialesSystema.Find(e => e.MaterialData.IDMaterial == itemData.IDMaterial);
        if (materialPTW != null)
        {
            return materialPTW.MaterialTMP;
        }
        return null;
    }

    /// <summary>
    /// Registers materials in the system list when MaterialesSistema is true, otherwise in the
    /// shader list. An incoming material matches an existing entry when both wrap the same Unity
    /// material object; unmatched ones are appended, matched ones have their data refreshed in
    /// place.
    /// </summary>
    public void AddRange(List<MaterialesMeshPTW> materiales, bool MaterialesSistema)
    {
        if (MaterialesSistema)
        {
            int dim = materiales.Count;
            for (int i = 0; i < dim; i++)
            {
                MaterialesMeshPTW materialExistente = this.MaterialesSystema.Find(e => e.MaterialTMP == materiales[i].MaterialTMP);

                if (materialExistente == null)
                {

                    // The ID is the list count before Add, so it equals the new index: with three
                    // entries, the new one gets ID 3 and lands at index 3.
                    materiales[i].MaterialData.IDMaterial = MaterialesSystema.Count;
                    materiales[i].SetName(materiales[i].MaterialTMP.name);

                    materiales[i].MaterialData.ShaderName = materiales[i].MaterialTMP.shader.name;


                    MaterialesSystema.Add(materiales[i]);


                }
                else
                {
                    // A matched entry keeps its position, gets its ID reset to that index, and
                    // takes the name, shader name and material group of the incoming one.
                    materialExistente.MaterialData.IDMaterial = MaterialesSystema.IndexOf(materialExistente);
                    materialExistente.SetName(materiales[i].MaterialTMP.name);
                    materialExistente.MaterialData.ShaderName = materiales[i].MaterialTMP.shader.name;
                    materialExistente.MaterialData.GrupoMaterial = materiales[i].MaterialData.GrupoMaterial;
                }
            }
        }
        else
        {
            int dim = materiales.Count;
            for (int i = 0; i < dim; i++)
            {
                MaterialesMeshPTW materialExistente = this.MaterialesShaders.Find(e => e.MaterialTMP == materiales[i].MaterialTMP);

                if (materialExistente == null)
                {

                    // Same numbering as the system list, but counted within the shader list.
                    materiales[i].MaterialData.IDMaterial = MaterialesShaders.Count;
                    materiales[i].SetName(materiales[i].MaterialTMP.name);

                    materiales[i].MaterialData.ShaderName = materiales[i].MaterialTMP.shader.name;


                    MaterialesShaders.Add(materiales[i]);


                }
                else
                {
                    materialExistente.MaterialData.IDMaterial = MaterialesShaders.IndexOf(materialExistente);
                    materialExistente.SetName(materialExistente.MaterialTMP.name);
                    materialExistente.MaterialData.ShaderName = materiales[i].MaterialTMP.shader.name;
                    materialExistente.MaterialData.GrupoMaterial = materiales[i].MaterialData.GrupoMaterial;
                }
            }
        }
    }

    /// <summary>
    /// Looks up the disolver pair by its original material and removes it through
    /// ControllerDisolver; does nothing when no pair matches.
    /// </summary>
    internal void DelMaterialDisolve(Material materialOriginal)
    {

        var materialind = ControllerDisolver.Materiales.FindIndex(e => e.MaterialOriginal == materialOriginal);
        if (materialind != -1)
        {
            Material2MaterialDisolver m2m = ControllerDisolver.Materiales[materialind];
            ControllerDisolver.DelMaterialDisolve(m2m);
        }
    }

    internal void AddMaterialDisolve(Material2MaterialDisolver mat)
    {
        ControllerDisolver.AddMaterialDisolve(mat);
    }

    /// <summary>
    /// Searches system materials by Unity material name, then the shared bank by name; logs an
    /// error and returns null when both miss.
    /// </summary>
    public static MaterialItemData DameMaterialMaterialItemData(string materialName)
    {
        var materialPTW = MaterialesyShaders.MaterialesSystema.Find(e => e.MaterialTMP.name == materialName);
        if (materialPTW != null)
        {
            return materialPTW.MaterialData;
        }

        var materialShared = MaterialesyShaders.BancoSharedMaterials.DameMaterialItemDataSharedByName(materialName);
        if (materialShared != null)
        {
            return materialShared;
        }
 

        DebugPTW.LogError("Material No Encontrado!!!: " + materialName);

        return null;
    }

    /// <summary>
    /// Searches system materials by IDMaterial, then user material data in the shared bank; logs an
    /// error and returns null when both miss.
    /// </summary>
    public static MaterialItemData DameMaterialMaterialItemData(long materialID)
    {
        long IDMAterial = materialID;
        var materialPTW = MaterialesyShaders.MaterialesSystema.Find(e => e.MaterialData.IDMaterial == IDMAterial);
        if (materialPTW != null)
        {
            return materialPTW.MaterialData;
        }

        var materialUser = helperPTW.MaterialesyShadersController.BancoSharedMaterials.MaterialesItemDataUser.Find(q2 => q2.IDMaterial == IDMAterial);
        if (materialUser != null)
        {
            return materialUser;
        }

        Debug.LogError("Material del sistema no encontrado!!!");
        return null;
    }

    /// <summary>
    /// Parses the text with Convert.ToInt64, which throws on non-numeric text and turns null into
    /// 0, then uses the ID lookup above.
    /// </summary>
    public static MaterialItemData DameMaterialesMeshPTWFromID(string IDMaterial)
    {
        return DameMaterialMaterialItemData(System.Convert.ToInt64(IDMaterial));
    }

    /// <summary>
    /// Unlike the item-data lookup, this searches the system list only.
    /// </summary>
    public static MaterialesMeshPTW DameMaterialesMeshPTWFromID(long IDMaterial)
    {
        long IDMAterial = System.Convert.ToInt64(IDMaterial);

        var material = MaterialesyShaders.MaterialesSystema.Find(e => e.MaterialData.IDMaterial == IDMAterial);
        if (material != null)
        {
            return material;
        }

        Debug.LogError("Material del sistema no encontrado!!!");
        return null;
    }

    /// <summary>
    /// Index 0 of the system list, as for MaterialDefault; fails if the list is empty.
    /// </summary>
    public static Material DameDefaultMaterial()
    {
        return MaterialesyShaders.MaterialesSystema[0].MaterialTMP;
    }

    public static MaterialesMeshPTW DameDefaultMaterial_MaterialesMeshPTW()
    {
        // Hands back the result of Clone on entry 0 rather than the stored entry.
        return MaterialesyShaders.MaterialesSystema[0].Clone(helperPTW.MaterialesyShadersController, true);
    }

    public void AddShadersPropiedades(List<Material> Materiales)
    {
    }



    /// <summary>
    /// Fills the static instance and hands the disolve material list to helperPTW.
    /// </summary>
    private void Start()
    {
        MaterialesyShaders = FindObjectOfType<MaterialesyShadersController>();
        helperPTW.MaterialesDisolve = MaterialesDisolve;

    }

    /// <summary>
    /// Loads the property IDs of every listed shader in order.
    /// </summary>
    public static void CargarPropiedadesID()
    {
        for (int i = 0, dimi = MaterialesyShaders.ShadersyPropiedades.Count; i < dimi; i++)
        {
            MaterialesyShaders.ShadersyPropiedades[i].CargaPropiedadesID();
        }
    }

    /// <summary>
    /// The flag is set before loading, so only the first call of this or DameColorIDString triggers
    /// the load. Returns null when no entry has that shader name.
    /// </summary>
    internal static List<string> DameNormalMapIDString(string shaderName)
    {
        if (CargadasPropiedadesMateriales == false)
        {
            CargadasPropiedadesMateriales = true;
            CargarPropiedadesID();
        }

        var shaderyPropiedades = MaterialesyShaders.ShadersyPropiedades.Find(e => e.ShaderName == shaderName);
        if (shaderyPropiedades != null)
        {
            return shaderyPropiedades.DameNormalMapID();
        }
 

        DebugPTW.LogError("Shader no encontrado:" + shaderName);
        return null;
    }


    /// <summary>
    /// Same lazy load as DameNormalMapIDString; returns "-1" instead of null when the shader is not
    /// listed.
    /// </summary>
    internal static string DameColorIDString(string shaderName)
    {
        if (CargadasPropiedadesMateriales == false)
        {
            CargadasPropiedadesMateriales = true;
            CargarPropiedadesID();
        }

        var shaderyPropiedades = MaterialesyShaders.ShadersyPropiedades.Find(e => e.ShaderName == shaderName);
        if (shaderyPropiedades != null)
        {
            return shaderyPropiedades.DameColorMainID();
        }


        DebugPTW.LogError("Shader no encontrado:" + shaderName);
        return "-1";
    }

    /// <summary>
    /// A disolver pair matches only when both its original material and its Invert flag agree;
    /// returns its disolver material, or null.
    /// </summary>
    internal Material ExisteMaterialDisolver(Material materialOriginal, bool invert)
    {

        var materialind = ControllerDisolver.Materiales.FindIndex(e => e.MaterialOriginal == materialOriginal && e.Invert == invert);
        if (materialind != -1)
        {
            return ControllerDisolver.Materiales[materialind].MaterialDisolver;
        }
        return null;
    }

    internal void FinCargaFichero()
    {
        ControllerDisolver.FinCargaFichero();
        BancoSharedMaterials.FinCargaFichero();
    }

    /// <summary>
    /// Writes the XML of each system material flagged EsModificado and wraps them all in one
    /// MaterialesSistemaModificados node.
    /// </summary>
    public System.Text.StringBuilder MaterialesSistemaModificadosenEscena_ToXML(string FicheroXML)
    {
        PTW_XML MaterialesSistemaModificados = new PTW_XML();

        List<MaterialesMeshPTW> MaterialesMofidicados = this.MaterialesSystema.FindAll(q => q.MaterialData.EsModificado);
        for (int i = 0, dim = MaterialesMofidicados.Count; i < dim; i++)
        {

            MaterialesSistemaModificados.XML.Append(MaterialesMofidicados[i].MaterialData.ToXML());

        }

        return MaterialesSistemaModificados.CrearNodoFinal("MaterialesSistemaModificados", MaterialesSistemaModificados.XML);
    }

    /// <summary>
    /// Reads MaterialItemData nodes one after another until the reader reports EOF; each parsed
    /// entry replaces the data of the system material with the same ID and is applied to that
    /// material.
    /// </summary>
    public void MaterialesSistemaModificadosenEscena_FromXML(string xml)
    {
        PTW_XML MaterialePTW = new PTW_XML(xml);
        string _subnodomateriales = MaterialePTW.Nodo("MaterialItemData");

        while (!MaterialePTW.EOF)
        {
            MaterialItemData materialItemData = new MaterialItemData();
            materialItemData.FromXML(_subnodomateriales);
            // An entry whose ID has no system material is skipped, after the lookup logs an error.
            MaterialesMeshPTW MatItemOriginal = DameMaterialesMeshPTWFromID(materialItemData.IDMaterial);

            if (MatItemOriginal != null)
            {
                MatItemOriginal.MaterialData = materialItemData;
                materialItemData.material = MatItemOriginal.Material;
                MatItemOriginal.MaterialData.ToMaterial();
            }



            // Advances to the next node; the first one is read before the loop so the EOF test
            // sees each node in turn.
            _subnodomateriales = MaterialePTW.Nodo("MaterialItemData");
        }
    }

    internal void QuitarReferenciasMateriales(Material[] sharedMaterials, Renderer MR)
    {
    }



    internal void AddReferenciasMateriales(Material[] sharedMaterials, Renderer MR)
    {
    }

    /// <summary>
    /// The shared bank does the post-processing and its returned text is passed back as is.
    /// </summary>
    internal string PostProcesarFichero(string ficheroXML)
    {
        return BancoSharedMaterials.PostProcesarFichero(ficheroXML);
    }
}


/// <summary>
/// Per-shader list of material properties, with cached names of the normal-map and main-color
/// properties.
/// </summary>
[System.Serializable]
public class ShaderyPropiedades
{
    public string ShaderName;
    public List<MaterialPropertyPTW> MaterialProperties = new List<MaterialPropertyPTW>();

    /// <summary>
    /// Null until DameNormalMapID first runs, then holds the cached names.
    /// </summary>
    List<string> NormalMapID = null;

    internal void CargaPropiedadesID()
    {
        for (int i = 0, dimi = MaterialProperties.Count; i < dimi; i++)
        {
            MaterialProperties[i].CargaPropiedadID();
        }
    }

    /// <summary>
    /// On first call collects the names of every NormalMap property in list order; a shader with
    /// none gets an empty list, and later calls return the same list.
    /// </summary>
    internal List<string> DameNormalMapID()
    {
        if (NormalMapID == null)
        {
            List<MaterialPropertyPTW> normalmapPropertiesIds = MaterialProperties.FindAll(e => e.TipoPropiedad == TipoPropiedadMaterial.NormalMap);
            if (normalmapPropertiesIds != null)
            {
                NormalMapID = new List<string>();
                for (int i = 0, dimi = normalmapPropertiesIds.Count; i < dimi; i++)
                {
                    NormalMapID.Add(normalmapPropertiesIds[i].Name);
                }
            }
            else
            {
                NormalMapID = new List<string>();
            }


        }
        return NormalMapID;
    }

    /// <summary>
    /// An empty string means not yet looked up; it is a public field, so a value already stored
    /// there is returned without searching.
    /// </summary>
    public string ColorMainID = "";

    /// <summary>
    /// Stores the name of the first ColorMain property, or "-1" when there is none, so the search
    /// runs at most once.
    /// </summary>
    internal string DameColorMainID()
    {
        if (ColorMainID == "")
        {
            var indColorID = MaterialProperties.FindIndex(e => e.TipoPropiedad == TipoPropiedadMaterial.ColorMain);
            if (indColorID != -1)
            {
                ColorMainID = MaterialProperties[indColorID].Name;
            }
            else
            {
                ColorMainID = "-1";
            }

        }
        return ColorMainID;
    }
}

public static partial class RendererExtensions
{
    /// <summary>
    /// Calls the controller's removal hook with the old materials before assigning and its add hook
    /// with the new ones after, so each hook sees the matching array.
    /// </summary>
    public static void SetsharedMaterials(this Renderer R, Material[] materiales)
    {
        helperPTW.MaterialesyShadersController.QuitarReferenciasMateriales(R.sharedMaterials, R);
        R.sharedMaterials = materiales;
        helperPTW.MaterialesyShadersController.AddReferenciasMateriales(materiales, R);
    }

    /// <summary>
    /// Runs only the removal hook; the materials stay assigned to the renderer.
    /// </summary>
    public static void DisposesharedMaterials(this Renderer R)
    {
        helperPTW.MaterialesyShadersController.QuitarReferenciasMateriales(R.sharedMaterials, R);
    }
}
