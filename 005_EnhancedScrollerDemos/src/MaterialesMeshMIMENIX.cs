/*
 * Wraps Unity materials so that a live Material and its MaterialItemData record stay paired and
 * can be serialized. MaterialesMeshPTW keeps the two in sync and can copy, reset, rename and clone
 * a material. It also tracks the renderers that hold instances of the material.
 * MaterialPropertyPTW stores one shader property value, and its type tag decides which backing
 * field is used and what XML is written. MaterialesItemData collects MaterialItemData entries from
 * the Standard-shader materials of a renderer set, reading either shared or per-renderer
 * materials, and drops unmodified entries before serializing; a flag set around XML loading blocks
 * that collection.
 */
using SolvotoCore;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using static helperPTW;

[System.Serializable]
public class MaterialesMeshPTW
{
    public  bool MaterialNuevo;
    public Material MaterialSistemaOriginal;
    public  Material Material;
    /// <summary>
    /// The getter lazily fills the Material field from MaterialData.material when the field is
    /// null, and the setter writes both places. Assigning the Material field directly skips
    /// MaterialData, so the two can drift apart.
    /// </summary>
    public UnityEngine.Material MaterialTMP
    {
        get
        {
            if (Material == null && MaterialData!=null)
            {
                Material = MaterialData.material;
            }
            return Material;
        }
        set
        {
            Material = value;
            if(MaterialData != null)
            { 
            MaterialData.material = value;
            }
        }
    }

    public List<MaterialYRenderer> MaterialesInstanciados = new List<MaterialYRenderer>();

    /// <summary>
    /// Pushes the current MaterialTMP into every tracked renderer instance, passing All through
    /// unchanged.
    /// </summary>
    internal void UpdateMaterialesInstanciados(bool All)
    {
        int count = MaterialesInstanciados.Count;
        for (int i = 0; i < count; i++)
        {
            MaterialesInstanciados[i].UpdateMaterialFrom(MaterialTMP, All);
        }
    }

    public void Main()
    {
        if(Material!=null)
        {
            MaterialSistemaOriginal = Material;
            Material = new Material(Material);
            MaterialData.material = Material;
            MaterialData.Sistema = true;
            MaterialData.FromMaterial();
        }
    }

    /// <summary>
    /// Reverts a Sistema material only when Main has stored an original. The edited copy is
    /// destroyed (allowDestroyingAssets true) and replaced by a fresh copy of the original, and the
    /// data record is reloaded from it. Without a stored original, nothing changes.
    /// </summary>
    public void CloseEscena()
    {
        if (Material != null)
        {
            if(MaterialData.Sistema)
            {
                if(MaterialSistemaOriginal!=null)
                {
                    UnityEngine.Object.DestroyImmediate(Material,true);
                    Material = new Material(MaterialSistemaOriginal);
                    MaterialData.material = Material;
                    MaterialData.FromMaterial();
                }
            }
        }
    }

    /// <summary>
    /// If no data record exists, one is built from the live material, and an empty shader name is
    /// filled from that material's shader. Both steps need MaterialTMP to be non-null.
    /// </summary>
    public StringBuilder ToXML()
    {
        if (MaterialData==null)
        {
            MaterialData = new MaterialItemData(MaterialTMP);
        }
        if(MaterialData.ShaderName=="")
        {
            MaterialData.ShaderName = MaterialTMP.shader.name;
        }
        return MaterialData.ToXMLReferenciaMateriales();
    }

    /// <summary>
    /// A missing material falls back to helperPTW's Standard material, so there is always a
    /// material to build the data record from before the XML is applied to it.
    /// </summary>
    public void FromXML(string xml)
    {
        if(MaterialTMP==null)
        {
            MaterialTMP = helperPTW.MaterialesyShaders.Standard;
        }
        if (MaterialData == null)
        {
            MaterialData = new MaterialItemData(MaterialTMP);
        }
        MaterialData. FromXMLReferenciaMateriales(xml);
    }

    public MaterialItemData MaterialData;
    public bool InicializadoColor;

    /// <summary>
    /// Resolves the live material through the controller from the item data, then keeps that same
    /// item data as the record.
    /// </summary>
    public MaterialesMeshPTW(MaterialItemData ItemData)
    {
        MaterialTMP = MaterialesyShadersController.DameMaterialFromItemData(ItemData);
        MaterialData = ItemData;
    }

    /// <summary>
    /// Above ID 10000, any text after the first '#' is replaced by the ID. For example, value
    /// "Wood#5" with ID 20001 gives "Wood#20001". Otherwise the value is used as given. The live
    /// material's name is then set to match, so MaterialData and MaterialTMP must both be set.
    /// </summary>
    public void SetName(string value)
    {
        if (MaterialData.IDMaterial > 10000)
        {
            MaterialData._Name = value.Split("#".ToCharArray())[0] + "#" + MaterialData.IDMaterial;
        }
        else
        {
            MaterialData._Name = value;
        }
        MaterialTMP.name = MaterialData._Name;
    }


    /// <summary>
    /// Leaves every field at its default, so MaterialData and the material must be assigned before
    /// SetName, ColorFromMaterial or Main is used.
    /// </summary>
    public MaterialesMeshPTW()
    {

    }
    /// <summary>
    /// Builds a fresh data record with an empty property list and adds that record to the shared
    /// bank on every call. Only the User group gets a new numeric key and an Init call.
    /// </summary>
    public MaterialesMeshPTW(Material Material, GrupoMaterial GrupoMaterial)
    {
        MaterialTMP = Material;
        MaterialData = new MaterialItemData(Material);
        this.Material = Material;
        MaterialData.MaterialProperties = new List<MaterialPropertyPTW>();
        MaterialData.GrupoMaterial = GrupoMaterial;

        if (GrupoMaterial == GrupoMaterial.User)
        {
            MaterialData.IDMaterial = helperPTW.DameKeyNumerica();
            MaterialData.Init();
        }

        helperPTW.MaterialesyShadersController.BancoSharedMaterials.Add(MaterialData);
    }

    /// <summary>
    /// Matching is case-insensitive through ToLower. Any name not listed, including "undefined" and
    /// "assetmaterial", returns Undefined.
    /// </summary>
    public static GrupoMaterial NamtoToGrupoMaterial(string name)
    {
        name = name.ToLower();
        switch (name)
        {
            case "water":
                return GrupoMaterial.Water;
            case "lava":
                return GrupoMaterial.Lava;
            case "glasshq":
                return GrupoMaterial.GlassHQ;
            case "gem":
                return GrupoMaterial.Gem;
            case "all":
                return GrupoMaterial.All;
            case "materialesshaders":
                return GrupoMaterial.MaterialesShaders;
            case "asphalt":
                return GrupoMaterial.Asphalt;
            case "brick":
                return GrupoMaterial.Brick;
            case "cartoon":
                return GrupoMaterial.Cartoon;
            case "concrete":
                return GrupoMaterial.Concrete;
            case "fabric":
                return GrupoMaterial.Fabric;
            case "floor":
                return GrupoMaterial.Floor;
            case "glass":
                return GrupoMaterial.Glass;
            case "ground":
                return GrupoMaterial.Ground;
            case "metal":
                return GrupoMaterial.Metal;
            case "plastic":
                return GrupoMaterial.Plastic;
            case "roof":
                return GrupoMaterial.Roof;
            case "rope":
                return GrupoMaterial.Rope;
            case "sand":
                return GrupoMaterial.Sand;
            case "stone":
                return GrupoMaterial.Stone;
            case "wall":
                return GrupoMaterial.Wall;
            case "wood":
                return GrupoMaterial.Wood;
            case "user":
                return GrupoMaterial.User;
        }

        return GrupoMaterial.Undefined;
    }

    /// <summary>
    /// The count is a fixed value and is not derived from the enum. An index with no named enum
    /// member is returned by ToString as its number.
    /// </summary>
    public static int GrupoMaterialCount = 22;
    public static string GrupoMaterialToName(int GrupoIndex)
    {
        return ((GrupoMaterial)GrupoIndex).ToString();
    }

    /// <summary>
    /// Missing material or data is first filled with the controller defaults. The clone gets its
    /// own Material copy and a cloned data record, with CloneIDMAterial passed to the record's
    /// Clone. Color is read from the live material, and texture offset and scale are read from the
    /// source material rather than the record. SetMaterial then binds the record to the copy, and
    /// the copy is queued for destruction when the scene unloads.
    /// </summary>
    public MaterialesMeshPTW Clone(MaterialesyShadersController MaterialesyShadersController, bool CloneIDMAterial)
    {
        if (MaterialTMP == null)
        {
            MaterialTMP = global::MaterialesyShadersController.DameDefaultMaterial();
        }
        if (MaterialData == null)
        {
            MaterialData = global::MaterialesyShadersController.DameMaterialMaterialItemData(MaterialTMP.name);
        }
        MaterialesMeshPTW Clon = new MaterialesMeshPTW(new Material(MaterialTMP), MaterialData.GrupoMaterial);
        Clon.MaterialData = MaterialData.Clone(CloneIDMAterial);
        Clon.MaterialTMP.name = Clon.MaterialData.Name;
        Clon.MaterialData.Color = MaterialData.GetColor(MaterialTMP);
        Clon.MaterialData.MainTextureOffset = MaterialTMP.mainTextureOffset;
        Clon.MaterialData.MainTextureScale = MaterialTMP.mainTextureScale;
        Clon.MaterialData.DoubleSize = MaterialData.DoubleSize;
        Clon.MaterialData.Emission = MaterialData.Emission;
        Clon.MaterialData.EmissionColorHDR = MaterialData.EmissionColorHDR;
        Clon.MaterialData.SetMaterial(Clon.MaterialTMP);
        helperPTW.MaterialesNuevosParaEliminarAldescargarEscena(Clon.MaterialTMP);
        return Clon;
    }

    /// <summary>
    /// Sets InicializadoColor before reading, so the flag is raised even if the read throws.
    /// </summary>
    internal void ColorFromMaterial()
    {
        InicializadoColor = true;
        MaterialData.ColorFromMaterial(MaterialTMP);
    }

    /// <summary>
    /// Destroys only the live material. The data record and the tracked instance list are left as
    /// they are.
    /// </summary>
    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(MaterialTMP);
    }

    /// <summary>
    /// An instance matches on material name plus renderer, and only the first match is removed.
    /// </summary>
    internal void RemoveMaterialInstanciado(MaterialYRenderer material)
    {
        int ind = MaterialesInstanciados.FindIndex(e => e.Material.name == material.Material.name && e.Renderer == material.Renderer);
        if(ind!=-1)
        {
            MaterialesInstanciados.Remove(MaterialesInstanciados[ind]);
        }
    }

    /// <summary>
    /// Uses the same name-plus-renderer key as RemoveMaterialInstanciado, so adding the same pair
    /// twice keeps a single entry.
    /// </summary>
    internal void AddMaterialInstanciado(Material material,Renderer R)
    {
        if (MaterialesInstanciados.FindIndex(e => e.Material.name == material.name&& e.Renderer==R) == -1)
        {
            MaterialYRenderer NewMaterial = new MaterialYRenderer(R, material);
            MaterialesInstanciados.Add(NewMaterial);
        }
    }
}

[System.Serializable]
public struct MaterialPropertyPTW
{
    public string Name;
    public int PropertyID;
    public TipoPropiedadMaterial TipoPropiedad;
    public TipoValorMaterialProperty TipoValor;
    /// <summary>
    /// Only the backing field that matches TipoValor carries meaning. Vector and Range both use
    /// Vector2 storage.
    /// </summary>
    private float _float;
    private Vector2 _range;
    private Vector2 _vector2;
    private Color _Color;

    /// <summary>
    /// Reads return the boxed field selected by TipoValor, and TexEnv or any other tag returns
    /// null. Writes cast to the selected field's type, so a value of the wrong type throws
    /// InvalidCastException. A TexEnv write is ignored.
    /// </summary>
    public object Valor
    {
        get
        {
            switch (TipoValor)
            {
                case TipoValorMaterialProperty.Float:
                    return _float;
                case TipoValorMaterialProperty.Vector:
                    return _vector2;
                case TipoValorMaterialProperty.Color:
                    return _Color;
                case TipoValorMaterialProperty.Range:
                    return _range;
                case TipoValorMaterialProperty.TexEnv:
                    return null;
                default:
                    return null;
            }
        }
        set
        {
            switch (TipoValor)
            {
                case TipoValorMaterialProperty.Float:
                    _float = (float)value;
                    break;
                case TipoValorMaterialProperty.Vector:
                    _vector2 = (Vector2)value;
                    break;
                case TipoValorMaterialProperty.Color:
                    _Color = (Color)value;
                    break;
                case TipoValorMaterialProperty.Range:
                    _range = (Vector2)value;
                    break;
                case TipoValorMaterialProperty.TexEnv:
                    break;
            }

        }
    }

    // ------------------------------------
    // XML
    // ------------------------------------
    public StringBuilder ToXML()
    {
        // Writes the type tag as an int, then the name, then the value, and wraps them in an "MP"
        // node. TexEnv and unknown tags return null instead of XML, so callers must handle null.
        PTW_XML MPXML = new PTW_XML();

        MPXML.CrearNodo("TV", (int)TipoValor, true);
        MPXML.CrearNodo("N", Name, true);
        switch (TipoValor)
        {
            case TipoValorMaterialProperty.Range:
                MPXML.CrearNodo("V", _range, true);
                break;
            case TipoValorMaterialProperty.Float:
                MPXML.CrearNodo("V", _float, true);
                break;
            case TipoValorMaterialProperty.Vector:
                MPXML.CrearNodo("V", _vector2, true);
                break;
            case TipoValorMaterialProperty.Color:
                MPXML.CrearNodo("V", _Color, true);
                break;
            case TipoValorMaterialProperty.TexEnv:
                return null;
            default:
                return null;
        }
        return MPXML.CrearNodoFinal("MP", MPXML.XML);
    }

    /// <summary>
    /// The type tag is read first because it chooses which field the "V" node is parsed into.
    /// Missing nodes fall back to "0". PropertyID is not set here, so CargaPropiedadID must be
    /// called afterwards before the ID is used.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        TipoValor = (TipoValorMaterialProperty)XML.ToINT(XML.Nodo("TV", "", "0"));
        Name = XML.Nodo("N", "", "0");

        switch (TipoValor)
        {
            case TipoValorMaterialProperty.Float:
                _float = XML.ToFloat(XML.Nodo("V", "", "0"));
                break;
            case TipoValorMaterialProperty.Vector:
                _vector2 = (Vector2)XML.XMLtoVector2(XML.Nodo("V", "", "0"));
                break;
            case TipoValorMaterialProperty.Color:
                _Color = XML.XMLtoColor(XML.Nodo("V", "", "0"));
                break;
            case TipoValorMaterialProperty.Range:
                _range = (Vector2)XML.XMLtoVector2(XML.Nodo("V", "", "0"));
                break;
            case TipoValorMaterialProperty.TexEnv:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Caches Unity's integer ID for the property name, so later lookups avoid the string form.
    /// </summary>
    internal void CargaPropiedadID()
    {
        PropertyID = UnityEngine.Shader.PropertyToID(Name);
    }
}



[System.Serializable]
public class MaterialesItemData: IPTW_XML
{
    /// <summary>
    /// One entry per distinct original material name seen on the renderers, plus any entries
    /// restored from XML.
    /// </summary>
    public List<MaterialItemData> Material = new List<MaterialItemData>();

    private bool _SharedMaterial = true;
    /// <summary>
    /// RefreshData runs only when the value changes to false, and it runs before the backing field
    /// is updated, so during that refresh SharedMaterial still reads true.
    /// </summary>
    public bool SharedMaterial
    {
        get
        {
            return _SharedMaterial;
        }
        set
        {

            if (_SharedMaterial != value)
            {
                if (value == false)
                {
                    RefreshData();
                }
                _SharedMaterial = value;

            }
        }
    }

    /// <summary>
    /// Kept out of PTW XML output but still serialized by Unity through SerializeField.
    /// </summary>
    [PTWXML_HideField]
    [SerializeField]
    RendereresPTW _renderers;
    [PTWXML_HideField]
    public RendereresPTW Renderers
    {
        get
        {
            return _renderers;
        }
        // Assigning null stores it without refreshing. Any non-null set rebuilds the material list
        // immediately.
        set
        {
            _renderers = value;
            if (_renderers != null)
            {
               RefreshData();
            }
        }
    }



    /// <summary>
    /// Does nothing while XML is being loaded. For each renderer it reads shared or per-renderer
    /// materials according to SharedMaterial, and considers only non-null materials whose shader is
    /// named "Standard". Entries are keyed by the original material name. A new name adds an entry.
    /// An existing one gets its material from the shared bank by ID in shared mode, or the
    /// renderer's instance otherwise. The ID is parsed from the name with ToLong. When several
    /// renderers share a material, the entry keeps the last renderer. Any exception, such as a null
    /// renderer set, is logged and not rethrown.
    /// </summary>
    public void RefreshData()
    {
        if (Deserializando)
        {
            return;
        }
        try
        {
            int countc = _renderers.Renderers.Count;
            for (int i = 0; i < countc; i++)
            {
                List<Material> Mat;
                if (SharedMaterial)
                    Mat = new List<Material>(_renderers.Renderers[i].SharedMateriales);
                else
                    Mat = new List<Material>(_renderers.Renderers[i].Materiales);

                // Written on every renderer pass, though the value cannot change inside the loop.
                _renderers.SharedMaterial0 = SharedMaterial;

                int count = Mat.Count;
                for (int a = 0; a < count; a++)
                {
                    if (Mat[a] != null)
                    {
                        if (Mat[a].shader.name == "Standard")
                        {
                            int index = Material.FindIndex(q => q.Name == Mat[a].nameOriginal());
                            if (index == -1)
                            {
                                MaterialItemData MID = new MaterialItemData(Mat[a]);
                                MID.Init();
                                MID.GrupoMaterial = GrupoMaterial.AssetMaterial;
                                MID.IDMaterial = Mat[a].nameOriginal().ToLong();
                                MID.QuitarInstanceName();
                                MID.Renderer = _renderers.Renderers[i];
                                Material.Add(MID);
                            }
                            else
                            {
                                MaterialItemData MID = Material[index];

                                if (SharedMaterial)
                                    MID.material = MaterialesyShaders.BancoSharedMaterials.DameShared_or_User_Material(MID.IDMaterial);
                                else
                                    MID.material = Mat[a];

                                MID.Init();
                                MID.GrupoMaterial = GrupoMaterial.AssetMaterial;
                                MID.IDMaterial = Mat[a].nameOriginal().ToLong();
                                MID.QuitarInstanceName();

                                MID.Renderer = _renderers.Renderers[i];

                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error en RefreshData ", e);
        }
    }

    /// <summary>
    /// In shared mode the record is refreshed from its material. Otherwise the record is applied
    /// onto its material. A User-group material in non-shared mode only logs an error and is still
    /// applied and returned. An unknown ID logs an error and returns null.
    /// </summary>
    internal MaterialItemData DameMaterial(long iD, bool SharedMaterial)
    {
        MaterialItemData mat = Material.Find(q => q.IDMaterial == iD);
        if (mat != null)
        {
            if (SharedMaterial)
            {
                mat.FromMaterial();
                return mat;
            }
            else
            {
                if (mat.GrupoMaterial == GrupoMaterial.User)
                {
                    DebugPTW.logError("Esto no se deberia dar nunca!! ya que los materiales del usaurio son todos SharedMaterial, pues tiene la opción de crear un nuevo material.");
                }
                mat.ToMaterial();
                return mat;
            }
        }
        else
        {
            DebugPTW.LogError("Material no encontrado DameMaterial: " + iD);
            return null;
        }
    }



    /// <summary>
    /// Removes unmodified entries from the list permanently before serializing, so the object keeps
    /// fewer entries after this call.
    /// </summary>
    public string ToXMLInt()
    {
        EliminarnoModificados();
        return SolvotoCore.objectExtensions.ToXML(this);
    }

    internal void EliminarnoModificados()
    {
        // Matches are collected first and removed afterwards, so the list is not changed while
        // FindAll is scanning it.
        List<MaterialItemData> Materiales = Material.FindAll(q => q.EsModificado==false);

        int count = Materiales.Count;
        for (int a = 0; a < count; a++)
        {
            Material.Remove(Materiales[a]);
        }
    }

    #region Serialize

    /// <summary>
    /// Set by BeforeFromXML and cleared by AfterFromXML. If AfterFromXML is never called,
    /// RefreshData stays disabled.
    /// </summary>
    bool Deserializando = false;
    public void AfterFromXML()
    {
        Deserializando = false;
    }

    public void BeforeFromXML()
    {
        Deserializando = true;
    }

    public void BeforeToXML()
    {

    }

    public void AfterToXML()
    {
    }

    #endregion
}
