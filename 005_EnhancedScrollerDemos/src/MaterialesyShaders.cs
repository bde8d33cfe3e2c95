/*
 * Describes a Unity material as editable settings (color, metallic, smoothness, texture IDs,
 * emission, blend mode, double-size shader) and writes them onto a Material, and keeps a bank of
 * these descriptions beside raw asset materials. Many settings exist three times: the current
 * value, a "0" copy taken by Init from the material, and a "1" copy recording what was last
 * written, so ToMaterial only touches properties whose current value differs from the "1" copy
 * unless forced. Textures are held as numeric IDs and resolved through SIX2D.BancoFotos on demand.
 * Before serialization the bank keeps one user material per base name (the part before '#'), and
 * PostProcesarFichero uses the groups BeforeToXML built to point the dropped IDs in the XML at the
 * kept one.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Settings for one material, bound lazily to a Unity Material through the material property; most
/// public fields are serialized, and fields marked PTWXML_HideField hold runtime state only.
/// </summary>
[System.Serializable]
public class MaterialItemData
{
    
    public GrupoMaterial GrupoMaterial;
    public ModoRenderizadoMaterial ModoRederizado;



    /// <summary>
    /// Blend mode last written by ToMaterial; compared with ModoRederizado so the blend setup only
    /// runs again when the mode changes.
    /// </summary>
    [PTWXML_HideField]
    ModoRenderizadoMaterial ModoRederizado1;
    /// <summary>
    /// Blend mode read from the material by Init.
    /// </summary>
    [PTWXML_HideField]
    ModoRenderizadoMaterial ModoRederizado0;

    [PTWXML_HideField]
    public RendererPTW Renderer;
    /// <summary>
    /// Appended after '#' in the name of non-system materials; any value below 10000 makes Sistema
    /// true.
    /// </summary>
    public long IDMaterial;
    public long IDBundle=-1;

    /// <summary>
    /// Non-system materials keep the form "name#ID", for example "Wood#12345"; system materials
    /// keep the name exactly as given.
    /// </summary>
    public string _Name = "default_prototype";
    public string Name
    {
        get
        {
            return _Name;
        }
    }

    /// <summary>
    /// Text before the first '#', so "Wood#12345" gives "Wood" and a name with no '#' comes back
    /// whole; BeforeToXML groups duplicates by this value.
    /// </summary>
    public string NameSinID
    {
        get
        {
            return _Name.Split("#".ToCharArray())[0];
        }
    }

    /// <summary>
    /// For non-system materials any existing "#..." suffix is dropped and the current IDMaterial
    /// appended: with IDMaterial 12345, "Wood#7" becomes "Wood#12345". IDMaterial must therefore be
    /// set before this call, which is why Clone assigns it first.
    /// </summary>
    public void SetName(string value)
    {
        if (!Sistema)
        {
            _Name = value.Split("#".ToCharArray())[0] + "#" + IDMaterial.ToString();
        }
        else
        {
            _Name = value;
        }

    }

    /// <summary>
    /// Removes every " (Instance)" substring, the suffix Unity adds to the names of instantiated
    /// materials.
    /// </summary>
    public void QuitarInstanceName()
    {
        _Name=_Name.Replace(" (Instance)", "");
    }


    //Material
    public bool Material_GenerarUVpintarRealTime;

    public bool EsModificado;

    /// <summary>
    /// Shader the material had when SetMaterial adopted it; DoubleSize puts it back when the flag
    /// is turned off.
    /// </summary>
    [PTWXML_HideField]
    Shader shader;
    /// <summary>
    /// Looked up by ColorID and NormalMapID to find the shader's color and texture property names.
    /// </summary>
    public string ShaderName = "Standard";

    [PTWXML_HideField]
    [SerializeField]
    Texture _Foto;
    [PTWXML_HideField]
    public Texture Foto
    {
        get
        {
            return _Foto;
        }
        set
        {
            _Foto = value;
        }
    }
    bool _doubleSize;
    /// <summary>
    /// Only acts on a real change. Reading material here goes through the lazy getter, so toggling
    /// the flag can load or create the Unity material; the shader is then swapped between the
    /// double-size shader and the stored one.
    /// </summary>
    public bool DoubleSize
    {
        get
        {
            return _doubleSize;
        }
        set
        {
            if (_doubleSize != value) {
                _doubleSize = value;
                if (material != null)
                {
                    if (_doubleSize)
                        material.shader = helperPTW.MaterialesyShaders.ShaderDoubleSize;
                    else
                        material.shader = this.shader;
                }
            }
        }
    }
    
    [PTWXML_HideField]
    bool _doubleSize0;
    /// <summary>
    /// Double-size state last applied by SetMaterial, so adopting another material only reassigns
    /// the shader when the flag and this record disagree.
    /// </summary>
    [PTWXML_HideField]
    bool _doubleSize1;

    /// <summary>
    /// Extra shader properties, written and read by MaterialProperties_ToXML and
    /// MaterialProperties_FromXML.
    /// </summary>
    public List<MaterialPropertyPTW> MaterialProperties = new List<MaterialPropertyPTW>();

    /// <summary>
    /// Scale, offset and color follow the three-copy pattern: the public value is the wanted state,
    /// "0" is the Init snapshot and "1" is what ToMaterial last wrote.
    /// </summary>
    public Vector2 MainTextureScale = Vector2.one;
    [PTWXML_HideField]
    Vector2 MainTextureScale0 = Vector2.one;
    [PTWXML_HideField]
    Vector2 MainTextureScale1 = Vector2.one;

    public Vector2 MainTextureOffset = Vector2.zero;
    [PTWXML_HideField]
    Vector2 MainTextureOffset0 = Vector2.zero;
    [PTWXML_HideField]
    Vector2 MainTextureOffset1 = Vector2.zero;

    public Color Color = Color.white;
    [PTWXML_HideField]
    Color Color0 = Color.white;
    [PTWXML_HideField]
    Color Color1 = Color.white;

    public bool InicializadoColor;
    /// <summary>
    /// Emission color with an intensity term; ToMaterial writes its HDRColor and stores the result
    /// in EmissionColorHDR1 to skip identical writes.
    /// </summary>
    public ColorHDR EmissionColorHDR=new ColorHDR(0f,0f,0f,0f,0.5f);

    
    /// <summary>
    /// Cache of the texture property names for ShaderName, filled the first time NormalMapID is
    /// read.
    /// </summary>
    List<string> _NormalMapID = null;

    /// <summary>
    /// Set while the material getter is loading or creating a material, so a nested read of
    /// material during that work returns the current field instead of starting a second load.
    /// </summary>
    bool CancelMaterial=false;

    [PTWXML_HideField]
    [SerializeField]
    Material _material;


    public bool Emission;
    [PTWXML_HideField]
    public bool Emission0;
    [PTWXML_HideField]
    public bool Emission1;

    [PTWXML_HideField]
    public Color EmissionColorHDR0;
    [PTWXML_HideField]
    public Color EmissionColorHDR1;



    /// <summary>
    /// The "0" and "1" copies start at -1, a value a real setting will not match, so without Init
    /// the first ToMaterial writes metallic even when it is 0.
    /// </summary>
    public float Metallic;    
    [PTWXML_HideField]
    public float Metallic0=-1f;
    [PTWXML_HideField]
    public float Metallic1 = -1f;

    public float Smoothness;
    [PTWXML_HideField]
    public float Smoothness0 = -1f;
    [PTWXML_HideField]
    public float Smoothness1 = -1f;


    /// <summary>
    /// -1 means no main texture; any other value is an ID resolved by SIX2D.BancoFotos.
    /// </summary>
    public long IDMainTexture=-1;
    [PTWXML_HideField]
    long IDMainTexture0 = -1;
    [PTWXML_HideField]
    long IDMainTexture1 = -1;
    Texture _MainTexture;
    Texture MainTexture0;

    /// <summary>
    /// Same convention as IDMainTexture: -1 means no normal map.
    /// </summary>
    public long IDNormalTexture = -1;
    [PTWXML_HideField]
    long IDNormalTexture0 = -1;
    [PTWXML_HideField]
    long IDNormalTexture1 = -1;

    [PTWXML_HideField]
    Texture _NormalTexture;
    [PTWXML_HideField]
    Texture NormalTexture0;

    /// <summary>
    /// Strength written with the normal map whenever one is applied.
    /// </summary>
    public float NormalValue=1f;

    public bool DirtyFoto;

    /// <summary>
    /// Only non-system materials in the User group accept textures; ToMaterial skips both texture
    /// blocks for every other material, forced or not.
    /// </summary>
    public bool SePuedenAplicarTexturas
    {
        get
        {
            return !Sistema && GrupoMaterial== GrupoMaterial.User;
        }
    }

    bool _sistema=false;

    /// <summary>
    /// A material counts as system when flagged or when IDMaterial is below 10000; setting false
    /// does not override the ID rule, so IDMaterial 9999 stays system.
    /// </summary>
    public bool Sistema
    {
        get
        {
            return _sistema || IDMaterial < 10000;
        }
        set
        {
            _sistema = value;
        }
    }

    public MaterialItemData()
    {

    }

    /// <summary>
    /// A null material is accepted (Clone passes one): SetMaterial ignores it and the item starts
    /// unbound.
    /// </summary>
    public MaterialItemData( Material material)
    {
        this.SetMaterial(material);
    }

    /// <summary>
    /// Adopts the given material: binds it, takes its name and shader, and records the shader
    /// before any swap so DoubleSize can restore it later.
    /// </summary>
    public void SetMaterial(Material Material)
    {
        if (Material != null)
        {
            material = Material;
            SetName(Material.name);
            ShaderName = Material.shader.name;
            shader = Material.shader;

            // Compares the flag with _doubleSize1, the state last applied here; on a difference
            // the double-size shader is assigned and the state recorded, so repeated adoption does
            // not reassign it.
            if (_doubleSize != _doubleSize1)
            {
                material.shader = helperPTW.MaterialesyShaders.ShaderDoubleSize;
                _doubleSize1 = _doubleSize;
            }

            // The emission keyword on the material is made to match the Emission flag at adoption
            // time.
            if (Emission)
            {
                Material.EnableKeyword("_EMISSION");
            }
            else
            {
                Material.DisableKeyword("_EMISSION");
            }

            // Refreshes the color snapshot to the current wanted color.
            Color0 = this.Color;
        }
    }

    /// <summary>
    /// Incremental write: only properties changed since the last application reach the material.
    /// </summary>
    public void ToMaterial()
    {
        ToMaterial(false);
    }

    /// <summary>
    /// Each block compares a wanted value with its "1" copy, writes the material only on a
    /// difference (or when obligar is true) and then updates the copy. Example: Color red and
    /// Color1 white gives one write and Color1 becomes red, so the next call writes nothing. Does
    /// nothing when material resolves to null.
    /// </summary>
    public void ToMaterial(bool obligar)
    {
        if (material != null)
        {
            // Unlike the other properties this has no change check: while the flag is on the
            // double-size shader is assigned on every call.
            if (_doubleSize)
           
                    material.shader = helperPTW.MaterialesyShaders.ShaderDoubleSize;
        

            if ( Color1 != Color | obligar)
            {
                material.color = Color;
                Color1 = Color;
            }

            if (Metallic != Metallic1 | obligar)
            {
                material.SetFloat(SIX2D._MetallicID, this.Metallic);
                Metallic1 = this.Metallic;
            }

            if (this.Smoothness != Smoothness1 | obligar)
            {
                material.SetFloat(SIX2D._SmoothnessID, this.Smoothness);
                Smoothness1 = Smoothness;
            }

            if (MainTextureOffset1 != MainTextureOffset | obligar)
            {
                material.SetTextureOffset(SIX2D._MainTextureID, MainTextureOffset);
                MainTextureOffset1 = MainTextureOffset;
            }

            if (MainTextureScale1 != MainTextureScale | obligar)
            {
                material.SetTextureScale(SIX2D._MainTextureID, MainTextureScale);
                MainTextureScale1 = MainTextureScale;
            }

            // Turning emission on also uses the main texture as the emission texture; turning it
            // off only drops the keyword and keeps whatever emission texture is set.
            if (Emission != Emission1 | obligar)
            {
                if (Emission)
                {
                    material.EnableKeyword("_EMISSION");
                    material.SetTexture(SIX2D._EmissionTextureID, MainTexture);
                }
                else
                {
                    material.DisableKeyword("_EMISSION");
                }
                Emission1 = Emission;
            }

            // Passes false for the render-queue override, so the queue is kept unless it falls
            // outside the range of the new mode.
            if (ModoRederizado != ModoRederizado1 | obligar)
            {
                MaterialItemData.SetupMaterialWithBlendMode(material, ModoRederizado, false);
                ModoRederizado1 = ModoRederizado;
            }

            // Not affected by obligar: the emission color is written only while Emission is on and
            // the computed HDR color differs from the last one written.
            if (Emission) {
                Color color=EmissionColorHDR.HDRColor;
                if (color != EmissionColorHDR1) {
                    material.SetColor(SIX2D._EmissionColorID, color);
                    EmissionColorHDR1 = color;
                }
            }

            // Because | binds tighter than &&, obligar forces the write only when
            // SePuedenAplicarTexturas holds. Reading MainTexture may fetch from BancoFotos; once
            // IDMainTexture0 matches the ID, later reads of the getter use the cached texture.
            if (SePuedenAplicarTexturas && IDMainTexture1 != IDMainTexture | obligar)
            {
                material.SetTexture(SIX2D._MainTextureID, this.MainTexture);
                _MainTexture = MainTexture;
                IDMainTexture1 = IDMainTexture;
                if (IDMainTexture0 == -1)
                    IDMainTexture0 = IDMainTexture;
            }            

            // Same rules as the main texture block; reading NormalTexture first brings the cache
            // in line with IDNormalTexture.
            if (SePuedenAplicarTexturas && IDNormalTexture1 != IDNormalTexture | obligar)
            {
                _NormalTexture = NormalTexture;
                IDNormalTexture1 = IDNormalTexture;
                if (IDNormalTexture0 == -1)
                    IDNormalTexture0 = IDNormalTexture;
                

                // A normal map fills both the normal and parallax slots with the same texture and
                // writes NormalValue; without one the keyword is disabled and the slot cleared
                // with the null texture.
                if (NormalTexture != null)
                {
                    material.EnableKeyword("_NORMALMAP");
                    material.SetTexture(SIX2D._NormalMapID, NormalTexture);
                    material.SetTexture(SIX2D._ParallaxMapID, NormalTexture);
                    material.SetFloat(SIX2D._NormalValue, NormalValue);
                }
                else
                {
                    material.DisableKeyword("_NORMALMAP");
                    material.SetTexture(SIX2D._NormalMapID, NormalTexture);
                }
            }
        }
    }




    /// <summary>
    /// Sets blend factors, depth writes and the alpha keywords for the mode, then checks the render
    /// queue. With Unity's queues (AlphaTest 2450, GeometryLast 2500, Transparent 3000) the allowed
    /// ranges are: Opaque -1..2449, Cutout 2450..2500, Fade and Transparent 2501..3999. Example:
    /// switching a material at queue 2000 to Fade logs and resets it to 3000. A mode with no case
    /// keeps -1..5000 and resets to -1.
    /// </summary>
    public static void SetupMaterialWithBlendMode(Material material, ModoRenderizadoMaterial blendMode, bool overrideRenderQueue)
    {
        var renderQueue = -1;
        var minrenderQueue = -1;
        var maxrenderQueue = 5000;
        switch (blendMode)
        {
            case ModoRenderizadoMaterial.Opaque:
                material.SetOverrideTag("RenderType", "");
                material.SetFloat("_SrcBlend", (float)UnityEngine.Rendering.BlendMode.One);
                material.SetFloat("_DstBlend", (float)UnityEngine.Rendering.BlendMode.Zero);
                material.SetFloat("_ZWrite", 1.0f);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                // -1 makes Unity use the queue declared by the shader.
                renderQueue = -1;
                minrenderQueue = -1;
                maxrenderQueue = (int)UnityEngine.Rendering.RenderQueue.AlphaTest - 1;
                break;
            case ModoRenderizadoMaterial.Cutout:
                material.SetOverrideTag("RenderType", "TransparentCutout");
                material.SetFloat("_SrcBlend", (float)UnityEngine.Rendering.BlendMode.One);
                material.SetFloat("_DstBlend", (float)UnityEngine.Rendering.BlendMode.Zero);
                material.SetFloat("_ZWrite", 1.0f);
                material.EnableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                renderQueue = (int)UnityEngine.Rendering.RenderQueue.AlphaTest;
                minrenderQueue = (int)UnityEngine.Rendering.RenderQueue.AlphaTest;
                maxrenderQueue = (int)UnityEngine.Rendering.RenderQueue.GeometryLast;
                break;
            case ModoRenderizadoMaterial.Fade:
                material.SetOverrideTag("RenderType", "Transparent");
                material.SetFloat("_SrcBlend", (float)UnityEngine.Rendering.BlendMode.SrcAlpha);
                material.SetFloat("_DstBlend", (float)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetFloat("_ZWrite", 0.0f);
                material.DisableKeyword("_ALPHATEST_ON");
                material.EnableKeyword("_ALPHABLEND_ON");
                material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
                minrenderQueue = (int)UnityEngine.Rendering.RenderQueue.GeometryLast + 1;
                maxrenderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent+999;
                break;
            // Premultiplied alpha (source One) as opposed to Fade's SrcAlpha, so lighting and
            // reflections stay visible at low alpha.
            case ModoRenderizadoMaterial.Transparent:
                material.SetOverrideTag("RenderType", "Transparent");
                material.SetFloat("_SrcBlend", (float)UnityEngine.Rendering.BlendMode.One);
                material.SetFloat("_DstBlend", (float)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                material.SetFloat("_ZWrite", 0.0f);
                material.DisableKeyword("_ALPHATEST_ON");
                material.DisableKeyword("_ALPHABLEND_ON");
                material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent;
                minrenderQueue = (int)UnityEngine.Rendering.RenderQueue.GeometryLast + 1;
                maxrenderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent + 999;
                break;
        }


        // overrideRenderQueue forces the reset without logging; otherwise only an out-of-range
        // queue is reset, and that case is logged.
        if (overrideRenderQueue || material.renderQueue < minrenderQueue || material.renderQueue> maxrenderQueue)
        {
            if (!overrideRenderQueue)
            {
                Debug.LogFormat(LogType.Log, LogOption.NoStacktrace, null, "Render queue value outside of the allowed range ({0} - {1}) for selected Blend mode, resetting render queue to default", minrenderQueue, maxrenderQueue);
            }
            material.renderQueue = renderQueue;
        }
    }


    /// <summary>
    /// Color property name for the shader, looked up while the cache is empty or null and kept
    /// after that, so a later ShaderName change is not picked up. SetColor and GetColor treat
    /// "_Color" as the main color and "-1" as having no color property.
    /// </summary>
    public string ColorID
    {
        get
        {
            if (_colorID == "" || _colorID == null)
                _colorID = MaterialesyShadersController.DameColorIDString(this.ShaderName);
            return _colorID;
        }
    }

    /// <summary>
    /// Property names that SetTextureOffset and SetTextureScale loop over; looked up once and
    /// cached even if ShaderName changes later.
    /// </summary>
    public List<string> NormalMapID
    {
        get
        {
            if (_NormalMapID == null)
            {
                _NormalMapID = MaterialesyShadersController.DameNormalMapIDString(this.ShaderName);
            }

            return _NormalMapID;
        }
    }

    /// <summary>
    /// Lazy binding: when no material is held and IDMaterial is not -1, it is looked up by the full
    /// Name, and if not found a copy of the default material is created (non-user materials log an
    /// error first). The setter renames a non-system material to Name.
    /// </summary>
    [PTWXML_HideField]
    public Material material
    {
        get
        {
            if (!CancelMaterial && _material == null && IDMaterial!=-1)
            {
                CancelMaterial = true;
                _material = helperPTW.MaterialesyShaders.DameMaterial(Name);
                if (_material == null)
                {      
                    if (GrupoMaterial == GrupoMaterial.User)
                    {
                        CrearMaterial();
                    }
                    else
                    {
                        DebugPTW.LogError("Material no encontrado!!! "+ Name+ " Creo uno Standard");

                        CrearMaterial();
                    }

                }
                CancelMaterial = false;
            }
            return _material;
        }
        set
        {
            _material = value;
            if (!Sistema && _material != null)
                _material.name = Name;
        }
    }

    //Texturas

    [PTWXML_HideField]
    public Texture MainTexture
    {
        // Resolves the texture from IDMainTexture. Example: IDMainTexture0 = -1 and IDMainTexture
        // = 42 makes every read fetch texture 42 from BancoFotos until ToMaterial records 42 in
        // IDMainTexture0; ID -1 yields null; matching IDs with an empty cache fetch once.
        get
        {
            if (IDMainTexture0 != IDMainTexture)
            {
                
                if (IDMainTexture != -1)
                {
                    Texture Texture = SIX2D.BancoFotos.DameTextura(IDMainTexture,this, "Maintexture");
                        
                    _MainTexture = Texture;
                }
                else
                {                    
                    _MainTexture = null;
                }                
            }
            else if (IDMainTexture==-1)
            {
                _MainTexture = null;
            }
            else if (_MainTexture == null)
            {
                Texture Texture = SIX2D.BancoFotos.DameTextura(IDMainTexture, this, "Maintexture");
                _MainTexture = Texture;
            }

            return _MainTexture;
        }
    }

    [PTWXML_HideField]
    public Texture NormalTexture
    {
        // Fetches when the ID differs from IDNormalTexture0 or when the IDs match but nothing is
        // cached; for ID -1 it clears the cache and resets IDNormalTexture0 to -1.
        get
        {
            if (IDNormalTexture0 != IDNormalTexture || (IDNormalTexture0 == IDNormalTexture && IDNormalTexture != -1 && _NormalTexture == null))
            {

                if (IDNormalTexture != -1)
                {
                    Texture Texture = SIX2D.BancoFotos.DameTextura(IDNormalTexture, this, "Normaltexture");
                    _NormalTexture = Texture ;
                }
                else
                {
                    IDNormalTexture0 = -1;
                    _NormalTexture = null;
                }
            }
            return _NormalTexture;
        }
    }

    public bool Selected { get; internal set; }    
    /// <summary>
    /// Reads only IDBundle and IDMaterial; every other field keeps its value, so the material is
    /// found afterwards through those IDs.
    /// </summary>
    public void FromXMLReferenciaMateriales(string xml)
    {

        PTW_XML _XML = new PTW_XML(xml);
        IDBundle = _XML.ToLong(_XML.Nodo("IDBundle", "", "0", true, false, false));
        IDMaterial = _XML.ToLong(_XML.Nodo("IDMaterial", "", "0", true, false, false));
    }

    /// <summary>
    /// Crea el Xml con la referencia al material debe usar la funcion FromXMLReferenciaMateriales para leerlo
    /// </summary>
    /// <returns></returns>
    public System.Text.StringBuilder ToXMLReferenciaMateriales()
    {
        // Only the two identifiers are written, wrapped in a "MatItem" node.
        PTW_XML _XML = new PTW_XML();

        _XML.CrearNodo("IDBundle", IDBundle, true);
        _XML.CrearNodo("IDMaterial", IDMaterial, true);

        return _XML.CrearNodoFinal("MatItem", _XML.XML);
    }

    /// <summary>
    /// Writes each property's own XML in list order, then the group as "G", all inside an "MPS"
    /// node.
    /// </summary>
    public System.Text.StringBuilder MaterialProperties_ToXML()
    {

        PTW_XML _XML = new PTW_XML();

        int Array = MaterialProperties.Count;
        for (int i = 0; i < Array; i++)
        {
            _XML.XML.Append(MaterialProperties[i].ToXML());
        }
        _XML.CrearNodo("G", (int)GrupoMaterial, true);
        return _XML.CrearNodoFinal("MPS", _XML.XML);
    }

    /// <summary>
    /// The list is cleared first, so reading replaces rather than appends. "MP" nodes are read and
    /// turned into properties while the reader has not reached its end, and the group is read last,
    /// matching the order MaterialProperties_ToXML wrote.
    /// </summary>
    public void MaterialProperties_FromXML(string xml)
    {
        MaterialProperties.Clear();
        PTW_XML _XML = new PTW_XML(xml);

        string nodo = _XML.Nodo("MP", "", "0", true, false, false);
        while (!_XML.EOF)
        {
            MaterialPropertyPTW Popert = new MaterialPropertyPTW();
            Popert.FromXML(nodo);
            MaterialProperties.Add(Popert);

            nodo = _XML.Nodo("MP", "", "0", true, false, false);
        }

        GrupoMaterial = (GrupoMaterial)_XML.ToINT(_XML.Nodo("G", "", "0", true, false, false));
    }

    /// <summary>
    /// With CloneIDMAterial false the clone gets a new key from helperPTW.DameKeyNumerica.
    /// IDMaterial is set before SetName so the "#ID" suffix matches the clone's own ID. Snapshot
    /// and last-applied copies start at their defaults, so the first ToMaterial on the clone writes
    /// every property that differs from those defaults.
    /// </summary>
    public MaterialItemData Clone(bool CloneIDMAterial)
    {
        // Passing null leaves the clone unbound; its Unity material is resolved later by the lazy
        // getter.
        MaterialItemData material = new MaterialItemData(null);

        material.GrupoMaterial = this.GrupoMaterial;
        material.IDBundle = this.IDBundle;
        material.IDMaterial = CloneIDMAterial ? this.IDMaterial : helperPTW.DameKeyNumerica();
        material.Material_GenerarUVpintarRealTime = this.Material_GenerarUVpintarRealTime;
        material.SetName(Name);
        material.ShaderName = ShaderName;


        material.MaterialProperties = MaterialProperties.Clone();

        material.MainTextureScale = MainTextureScale;
        material.MainTextureOffset = MainTextureOffset;

        material.Color = Color;
        // When DoubleSize is true the setter reads material, which can already load or create the
        // clone's Unity material by its new name.
        material.DoubleSize = DoubleSize;


        material.Metallic = Metallic;
        material.Smoothness = Smoothness;

        material.Emission = Emission;
        material.EmissionColorHDR = EmissionColorHDR.Clone();

        material.IDNormalTexture = this.IDNormalTexture;
        material.IDMainTexture = this.IDMainTexture;

        return material;
    }

    /// <summary>
    /// Writes Color through the shader's color property; "-1" skips the write and any exception is
    /// swallowed, leaving the material unchanged.
    /// </summary>
    internal void SetColor(Material material)
    {
        try
        {
            if (ColorID == "_Color")
                material.color = Color;
            else if (ColorID != "-1")
                material.SetColor(ColorID, Color);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Falls back to white when the shader has no color property or the read throws.
    /// </summary>
    internal Color GetColor(Material material)
    {
        try
        {
            if (ColorID == "_Color")
                return material.color;
            if (ColorID != "-1")
                return material.GetColor(ColorID);
            else
                return Color.white;
        }
        catch (Exception)
        {
            return Color.white;
        }
    }

    /// <summary>
    /// Applies the main texture offset to every property listed in NormalMapID on the given
    /// material, not on this item's own material; a failure stops the loop and is swallowed.
    /// </summary>
    internal void SetTextureOffset(Material Material)
    {
        try
        {
            int Array = NormalMapID.Count;
            for (int i = 0; i < Array; i++)
            {
                Material.SetTextureOffset(NormalMapID[i], MainTextureOffset);
            }
        }
        catch (Exception) { }

    }

    /// <summary>
    /// Reads from this item's own material through the lazy getter; a failure, including an
    /// unresolved material, yields Vector2.one.
    /// </summary>
    internal Vector2 GetTextureOffset(int TextureID)
    {
        try
        {
            return material.GetTextureOffset(TextureID);
        }
        catch (Exception)
        {
            return Vector2.one;
        }
    }

    /// <summary>
    /// Scale counterpart of SetTextureOffset, with the same target material and error handling.
    /// </summary>
    internal void SetTextureScale(Material Material)
    {
        try
        {
            int Array = NormalMapID.Count;
            for (int i = 0; i < Array; i++)
            {
                Material.SetTextureScale(NormalMapID[i], MainTextureScale);
            }
        }
        catch (Exception) { }
    }

    string _colorID = "";

    /// <summary>
    /// Takes the color from the material into both the wanted value and the snapshot and marks the
    /// color as initialized.
    /// </summary>
    internal void ColorFromMaterial(Material material)
    {
        Color = GetColor(material);
        Color0 = Color;
        InicializadoColor = true;

    }

    /// <summary>
    /// Gives the target material this item's current shader, such as the double-size shader;
    /// reading material may load it lazily.
    /// </summary>
    internal void SetDoubleSize(Material Material)
    {
        if (Material != null && material != null && Material.shader != material.shader)
            Material.shader = material.shader;
    }


    /// <summary>
    /// Reads the current state from the material, snapshots it into the "0" copies, then copies
    /// those into the "1" copies so the next ToMaterial writes only later changes. material must
    /// resolve to a non-null Material; the snapshot reads it without a check.
    /// </summary>
    public void Init()
    {
        FromMaterial();

        NormalTexture0 = material.GetTexture(SIX2D._NormalMapID);
        MainTexture0 = material.mainTexture;

        Color0 = this.Color;
        MainTextureOffset0 = this.MainTextureOffset;
        MainTextureScale0 = this.MainTextureScale;
        IDMainTexture0 = SIX2D.BancoFotos.DameIDFoto(material.mainTexture);
        IDNormalTexture0 = SIX2D.BancoFotos.DameIDFoto(NormalTexture0);
        Smoothness0 = this.Smoothness;
        Metallic0 = this.Metallic;
        Emission0 = this.Emission;
        // The emission snapshot comes from the material's emission color, not from
        // EmissionColorHDR.
        EmissionColorHDR0 = material.GetColor(SIX2D._EmissionColorID);
        ModoRederizado0 = material.RenderMode();



        Color1 = Color0;
        MainTextureOffset1 = MainTextureOffset0;
        MainTextureScale1 = MainTextureScale0;
        IDMainTexture1 = IDMainTexture0;
        IDNormalTexture1 = IDNormalTexture0;
        Smoothness1 = Smoothness0;
        Metallic1 = Metallic0;
        Emission1 = Emission0;
        EmissionColorHDR1 = EmissionColorHDR0;
        ModoRederizado1 = ModoRederizado0;
    }

    /// <summary>
    /// Copies only properties the shader has; texture IDs come from BancoFotos.DameIDFoto. An
    /// exception ends the copy silently, leaving earlier fields updated and later ones unchanged.
    /// </summary>
    public void FromMaterial()
    {
        try
        {
            if (material.HasProperty(SIX2D._MainColorID))
            {
                Color = material.color;
            }


            if (material.HasProperty(SIX2D._MainTextureID))
            {
                IDMainTexture = SIX2D.BancoFotos.DameIDFoto(material.mainTexture);
                MainTextureOffset = material.GetTextureOffset(SIX2D._MainTextureID);
                MainTextureScale = material.GetTextureScale(SIX2D._MainTextureID);
            }

            if (material.HasProperty(SIX2D._NormalMapID))
                IDNormalTexture = SIX2D.BancoFotos.DameIDFoto(material.GetTexture(SIX2D._NormalMapID));

            if (material.HasProperty(SIX2D._SmoothnessID))
                Smoothness = material.GetFloat(SIX2D._SmoothnessID);

            if (material.HasProperty(SIX2D._MetallicID))
                Metallic = material.GetFloat(SIX2D._MetallicID);
        }
        catch (Exception) { }

    }

    internal void AplicarToMaterial()
    {
        AplicarToMaterial(false);
    }

    /// <summary>
    /// Skipped while helperPTW.CreandoMaterial is set. The material is resolved by IDMaterial
    /// through the bank rather than taken from this item, then bound and written.
    /// </summary>
    internal void AplicarToMaterial(bool obligar)
    {
        if (!helperPTW.CreandoMaterial)
        {

            Material material = helperPTW.MaterialesyShaders.BancoSharedMaterials.DameShared_or_User_Material(this.IDMaterial);

            if (material != null) {

                AplicarTo(material,obligar);
            }
            else
                DebugPTW.logError("Material No Encontrado en AplicarToMaterial:" + IDMaterial);
        }
    }

    internal void AplicarTo(Material mat)
    {
        AplicarTo(mat, false);
    }
    /// <summary>
    /// The last-applied copies are not reset on rebinding, so with obligar false a newly bound
    /// material only receives fields that changed since the previous application.
    /// </summary>
    internal void AplicarTo(Material mat,bool obligar)
    {
        material = mat;
        ToMaterial(obligar);
    }

    /// <summary>
    /// Does nothing when a material is already held; otherwise copies the default material, binds
    /// it (renaming it if non-system) and forces a full write so the copy takes all settings.
    /// </summary>
    internal void CrearMaterial()
    {
        if (_material == null)
        {
            material = new Material(helperPTW.MaterialesyShadersController.MaterialDefault.Material);
            this.ToMaterial(true);   
        }
    }
}

/// <summary>
/// A user material kept for serialization, together with later user materials that share its base
/// name and are folded into it.
/// </summary>
public class MaterialDuplicado
{
    public MaterialItemData MaterialOriginal;
    public List<MaterialItemData> Duplicados;

    /// <summary>
    /// True once at least one later material has been grouped with the original.
    /// </summary>
    public bool Duplicado { get { return Duplicados.Count > 0; } }


    public MaterialDuplicado( MaterialItemData Material)
    {
        MaterialOriginal = Material;
        Duplicados = new List<MaterialItemData>();
    }
}

[System.Serializable]
public class Plantillas {
    public string Nombre;
    public TextAsset XML;
}

/// <summary>
/// Bank of MaterialItemData entries keyed by IDMaterial, plus raw asset materials keyed by name; it
/// also hooks into XML serialization to fold duplicate user materials.
/// </summary>
[System.Serializable]
public class BancoSharedMaterials: IPTW_XML
{
    /// <summary>
    /// Filled by BeforeToXML and read by PostProcesarFichero.
    /// </summary>
    [PTWXML_HideField]
    List<MaterialDuplicado> MaterialesDuplicados=new List<MaterialDuplicado> ();


    public List<MaterialItemData> MaterialesItemDataUser = new List<MaterialItemData>();
    //none-user materials
    [PTWXML_HideField]
    public List<Material> MaterialesSharedAssets = new List<Material>();


    /// <summary>
    /// Ignored while helperPTW.Clonando. A new ID is appended; an existing ID is replaced outside
    /// file loading, while during loading the stored entry is kept and reused. User entries without
    /// a material get one first. The kept entry is then force-applied.
    /// </summary>
    internal void Add(MaterialItemData materialItemData)
    {
        if (!helperPTW.Clonando) {
            int index = MaterialesItemDataUser.FindIndex(q => q.IDMaterial == materialItemData.IDMaterial);

            if (index != -1)
            {
                if (!helperPTW.CargandoFichero)
                {
                    if (materialItemData.GrupoMaterial == GrupoMaterial.User && materialItemData.material == null)
                    {
                        DebugPTW.LogError("MaterialItemData definidio Por el usuario sin material, creo uno material y lo asocio!! ");
                        materialItemData.CrearMaterial();
                    }

                    MaterialesItemDataUser[index] = materialItemData;
                }
                else
                { //Se obtiene el material anterior para reutilizar el material de Unity
                    // Switching the local to the stored entry makes the forced apply below run on
                    // it and discard the incoming object.
                    materialItemData = MaterialesItemDataUser[index];
                }
            }
            else
            {
                if (materialItemData.GrupoMaterial == GrupoMaterial.User && materialItemData.material == null)
                {
                    DebugPTW.LogError("MaterialItemData definidio Por el usuario sin material, creo uno material y lo asocio!! ");
                    materialItemData.CrearMaterial();
                }
                MaterialesItemDataUser.Add(materialItemData);
            }

            materialItemData.AplicarToMaterial(true);
        }
    }

    /// <summary>
    /// Deduplicates by name and rewrites the caller's list: an element whose name is already banked
    /// is replaced by the banked instance, so the caller ends up holding the shared materials.
    /// </summary>
    public void AddMaterialesAssets(List<Material> Mat)
    {
        int Array = Mat.Count;

        for (int i = 0; i < Array; i++)
        {
            int index = MaterialesSharedAssets.FindIndex(q => q.name == Mat[i].name);
            if (index == -1)
            {
                MaterialesSharedAssets.Add(Mat[i]);
            }
            else
            {
                Mat[i] = MaterialesSharedAssets[index];
            }
        }
    }

    /// <summary>
    /// User entries are only dropped from the list; the asset materials are destroyed with
    /// Object.Destroy before the list is cleared.
    /// </summary>
    internal void CloseEscena()
    {
        MaterialesItemDataUser.Clear();
        int Array = MaterialesSharedAssets.Count;

        for (int i = 0; i < Array; i++)
        {
            if (MaterialesSharedAssets[i]!= null)
                UnityEngine.GameObject.Destroy(MaterialesSharedAssets[i]);
        }
        MaterialesSharedAssets.Clear();
    }

    /// <summary>
    /// AssetMaterial entries are re-bound to the material looked up by their ID text before every
    /// entry is force-applied through AplicarToMaterial.
    /// </summary>
    internal void FinCargaFichero()
    {
        int Array = MaterialesItemDataUser.Count;

        for (int i = 0; i < Array; i++)
        {
            if (MaterialesItemDataUser[i].GrupoMaterial == GrupoMaterial.AssetMaterial) {
                MaterialesItemDataUser[i].material = helperPTW.MaterialesyShaders.DameMaterial(MaterialesItemDataUser[i].IDMaterial.ToString());
            }

            MaterialesItemDataUser[i].AplicarToMaterial(true);
        }
    }

    /// <summary>
    /// Plain text replacement in the XML: element text exactly equal to a dropped ID becomes the
    /// kept ID. Example: kept 100 and dropped 200 turn "&lt;IDMaterial&gt;200&lt;/IDMaterial&gt;"
    /// into "&lt;IDMaterial&gt;100&lt;/IDMaterial&gt;", while "2001" is left alone because of the
    /// surrounding '&gt;' and '&lt;/'.
    /// </summary>
    internal string PostProcesarFichero(string ficheroXML)
    {
        int Array = MaterialesDuplicados.Count;
        for (int i = 0; i < Array; i++)
        {
            MaterialDuplicado mDuplicado = MaterialesDuplicados[i];
            string id = mDuplicado.MaterialOriginal.IDMaterial.ToString();
            int Array2 = mDuplicado.Duplicados.Count;
            for (int j = 0; j < Array2; j++)
            {
                if (mDuplicado.Duplicado)
                {
                    ficheroXML = ficheroXML.Replace(">" + mDuplicado.Duplicados[j].IDMaterial.ToString() + "</", ">" + id + "</");
                }
            }
        }

        return ficheroXML;
    }

    /// <summary>
    /// Removes the first entry with the ID; when none matches, Find returns null and nothing is
    /// removed.
    /// </summary>
    internal void RemoveMaterialesItemDataUser(long idMaterial)
    {
        MaterialItemData material = MaterialesItemDataUser.Find(q => q.IDMaterial == idMaterial);
        MaterialesItemDataUser.Remove(material);
    }

    /// <summary>
    /// User entries are searched first and return their material through the lazy getter, which may
    /// create it; otherwise an asset material named after the ID is returned. A miss is logged and
    /// returns null.
    /// </summary>
    internal Material DameShared_or_User_Material(long iDMaterial)
    {
        int index = MaterialesItemDataUser.FindIndex(q => q.IDMaterial == iDMaterial);

        if (index != -1)
        {
            return MaterialesItemDataUser[index].material;
        }
        else
        {
            string IDstr = iDMaterial.ToString();
            index = MaterialesSharedAssets.FindIndex(q => q.name == IDstr);
        }

        if (index != -1)
        {
            return MaterialesSharedAssets[index];
        }

        DebugPTW.logError("Material no encontrado!!!: " + iDMaterial);
        return null;
    }

    /// <summary>
    /// Matches the full name including any "#ID" suffix, so a base name alone does not match
    /// non-system entries.
    /// </summary>
    internal MaterialItemData DameMaterialItemDataSharedByName(string Name)
    {

        int index =  MaterialesItemDataUser.FindIndex(q => q.Name == Name);

        if (index != -1)
        {
            return MaterialesItemDataUser[index];
        }

        DebugPTW.logError("MaterialItemData no encontrado en BancoSharedMaterials: " + Name);
        return null;
    }
    /// <summary>
    /// Falls back to the system materials of the controller when no user entry has the ID; a miss
    /// is logged and returns null.
    /// </summary>
    internal MaterialItemData DameMaterialItemDataShared(long idMaterial)
    {
        int index = MaterialesItemDataUser.FindIndex(q => q.IDMaterial == idMaterial);

        if (index != -1)
        {
            return MaterialesItemDataUser[index];
        }

        // material System?
        var sys = helperPTW.MaterialesyShadersController.MaterialesSystema.Find(e=>e.MaterialData.IDMaterial== idMaterial);
        if (sys != null)
            return sys.MaterialData;


        DebugPTW.logError("MaterialItemData no encontrado en BancoSharedMaterials: " + idMaterial);
        return null;
    }
    /// <summary>
    /// When the whole string converts to 0, the text after the first '#' is parsed instead, so
    /// "Wood#12345" resolves by 12345; a string without '#' makes the index throw and the lookup
    /// falls back to ID 0.
    /// </summary>
    internal MaterialItemData DameMaterialItemDataShared(string idMaterial)
    {
        long ID = idMaterial.ToLong();

        if(ID==0)
        try
        {
            ID = idMaterial.Split("#")[1].ToLong();
        }
        catch (Exception)
        {
           return DameMaterialItemDataShared(0);
        }
        return DameMaterialItemDataShared(ID);
    }

    /// <summary>
    /// Gives each User entry its material after loading; CrearMaterial leaves entries that already
    /// hold one unchanged.
    /// </summary>
    public void AfterFromXML()
    {
        var list = MaterialesItemDataUser.FindAll(q=>q.GrupoMaterial == GrupoMaterial.User);

        int Array = list.Count;
        for (int i = 0; i < Array; i++)
        {            
            list[i].CrearMaterial();
        }
    }

    public void BeforeFromXML()
    {
        DebugPTW.Log("BeforeFromXML");
    }

    /// <summary>
    /// Groups User entries by NameSinID, keeping the first of each name as the original. Example:
    /// "Wood#100" then "Wood#200" keeps 100 and records 200 as a duplicate. Duplicates are then
    /// removed from MaterialesItemDataUser so only originals are serialized and stay out of the
    /// bank afterwards.
    /// </summary>
    public void BeforeToXML()
    {
        MaterialesDuplicados.Clear();
        int Array = MaterialesItemDataUser.Count;
        for (int i = 0; i < Array; i++)
        {
            MaterialItemData Material = MaterialesItemDataUser[i];
            if (Material.GrupoMaterial == GrupoMaterial.User)
            {
                int index = MaterialesDuplicados.FindIndex(q => q.MaterialOriginal.NameSinID == Material.NameSinID);
                if (index == -1)
                {
                    MaterialDuplicado materialDuplicado = new MaterialDuplicado(Material);
                    MaterialesDuplicados.Add(materialDuplicado);
                }
                else
                {
                    MaterialesDuplicados[index].Duplicados.Add(Material);
                }
            }
        }

        Array = MaterialesDuplicados.Count;

        

        for (int i = 0; i < Array; i++)
        {
            MaterialDuplicado mDuplicado = MaterialesDuplicados[i];            
            int Array2 = mDuplicado.Duplicados.Count;
            for (int j = 0; j < Array2; j++)
            {
                MaterialesItemDataUser.Remove(mDuplicado.Duplicados[j]);
            }
        }
    }

    public void AfterToXML()
    {
        DebugPTW.Log("AfterToXML");
    }
}
