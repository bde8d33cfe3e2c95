using System;
using System.Collections.Generic;
using System.Linq;
using System.Text; //for StringBuilder;
using UnityEngine;


/*
El MeshRender guarda en XML solamente:
    castShadows 
    receiveShadows 
    materials[] (lista de nombres de materiales, que se cargan del AssetBundle) 
*/
[Serializable]
public class MeshRenderPTW_MaterialesdesdeAssetBundle  {
    /// <summary>
    /// Owner of the MeshRenderer that FromXML fills and ToXML reads; every method looks the
    /// component up on it at call time.
    /// </summary>
    public GameObject GameObject; //el gameObject al que pertenece
    /// <summary>
    /// With Crear false no MeshRenderer is added, so FromXML and ToXML do nothing when the object
    /// lacks one.
    /// </summary>
    public MeshRenderPTW_MaterialesdesdeAssetBundle(GameObject GO,bool Crear=true) {
        GameObject = GO;
        if (Crear && GameObject.GetComponent<MeshRenderer>() == null) GameObject.AddComponent<MeshRenderer>();
    }
    /// <summary>
    /// Reads the CS, RS and MTS nodes written by ToXML; MTS holds one MT node per material,
    /// resolved by name in the given bundle.
    /// </summary>
    public void FromXML(StringBuilder XML1, AssetBundle AssetBundle) {
        MeshRenderer MR=GameObject.GetComponent<MeshRenderer>();
        // Without a MeshRenderer the XML is ignored and nothing is loaded from the bundle.
        if (MR != null) {
            PTW_XML XML = new PTW_XML();
            XML.XML = XML1;
            // A missing or unreadable flag falls back to false, so shadows are off unless the XML
            // says otherwise.
            MR.castShadows= helperPTW.buleano(XML.Nodo("CS", "", "0", true, false, false),false);
            MR.receiveShadows = helperPTW.buleano(XML.Nodo("RS", "", "0", true, false, false), false);
            // Assigning materials replaces the whole array; names not found in the bundle are
            // dropped, so the array can be shorter than what was saved.
            MR.materials = ListaMaterialesFromXML(XML.NodotoStringBuilder("MTS", "", "0", true, false, false),AssetBundle);
        }
    }

    /// <summary>
    /// Reads MT nodes until EOF; an empty MTS block yields an empty array.
    /// </summary>
    private Material[] ListaMaterialesFromXML(StringBuilder XML1, AssetBundle AssetBundle) {
        List<Material> Materiales = new List<Material>();
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;
        while (!XML.EOF) {
            // Each Nodo call consumes one MT node, which is what lets the EOF loop advance.
            Material mat = (Material)AssetBundle.LoadAsset(XML.Nodo("MT", "", "0", true, false, false),typeof(Material));
            if (mat != null) Materiales.Add(mat);
        }
        return Materiales.ToArray();
    }

    /// <summary>
    /// Writes CS, RS and MTS wrapped in a MeshRender node; returns an empty builder when there is
    /// no MeshRenderer, so callers can append it unconditionally.
    /// </summary>
    public StringBuilder ToXML() {
        MeshRenderer MR = GameObject.GetComponent<MeshRenderer>();
        if (MR != null) {
            PTW_XML XML = new PTW_XML();
            XML.CrearNodo("CS", MR.castShadows,true);
            XML.CrearNodo("RS", MR.receiveShadows, true);
            XML.CrearNodo("MTS", ListaMaterialesToXML(), true);
            return XML.CrearNodoFinal("MeshRender");
        }
        return new StringBuilder("");
    }

    /// <summary>
    /// Only material names are written, in renderer order, so FromXML can find them again by name
    /// in the asset bundle.
    /// </summary>
    private StringBuilder ListaMaterialesToXML() {
        PTW_XML XML = new PTW_XML();
        MeshRenderer MR = GameObject.GetComponent<MeshRenderer>();
        for (int i = 0; i < MR.sharedMaterials.Length; i++) {
            //En vez de mandarlo directamente a los asset
            XML.CrearNodo("MT", MR.sharedMaterials[i].name,true);
        }
        return XML.XML;
    }
    
}


/// <summary>
/// Esta clase la usarán todos los componentes, no es siquiera un Componente, obbvio que nunca estará en OEBIF, es la base de los renders
/// </summary>
[Serializable]
public class MaterialPTW {
    /// <summary>
    /// Backing field; the Material property creates a Diffuse material lazily when this is still
    /// null.
    /// </summary>
    public Material _Material;
    public Material Material {
        // Reading Material before any initialisation yields a fresh Diffuse material outside play
        // mode too only if InitMaterial succeeds; otherwise null is returned.
        get {if (_Material == null) InitMaterial("Diffuse",null);
            return _Material;
        }
        set {_Material = value; }
    }
    /// <summary>
    /// Remembered texture name; FromXML falls back to it when the XML carries an empty texture
    /// entry.
    /// </summary>
    public string NombreTextura= "";
    public RenderTexture RenderTextura;

    public MaterialPTW() {
    }
    public MaterialPTW(Texture MainTexture) {
        InitMaterial("Standard", MainTexture);
    }
    public MaterialPTW(Texture MainTexture, bool AsignarNombreNombreTextura) {
        InitMaterial("Standard", MainTexture);
        if (AsignarNombreNombreTextura) NombreTextura = MainTexture.name;
    }
    public MaterialPTW(string ShaderName) {
        InitMaterial(ShaderName, null);
    }
    public MaterialPTW(string ShaderName, Texture MainTexture) {
        InitMaterial(ShaderName, MainTexture);
    }
    /// <summary>
    /// Does nothing outside play mode, and any exception (for example a shader not found) is
    /// swallowed, leaving _Material unset.
    /// </summary>
    private void InitMaterial(string ShaderName, Texture MainTexture) {
        try {
            if (Application.isPlaying) {
                switch (ShaderName) {
                    case "Diffuse": Material = new Material(Shader.Find("Diffuse")); break;
                    case "Standard": Material = new Material(Shader.Find("Standard")); break;
                    // Emision takes its shader from the material held by helperPTW.CintaMain, not
                    // from Shader.Find.
                    case "Emision": Material = new Material(helperPTW.CintaMain.EmisionMaterial.shader); break;
                    // Any unknown shader name falls back to Standard.
                    default: Material = new Material(Shader.Find("Standard")); break;
                }
                if (MainTexture != null) Material.mainTexture = MainTexture;
                // Keeps NombreTextura in step with whatever texture the material ends up with.
                if (Material.mainTexture != null) NombreTextura = Material.mainTexture.name;
            }
        }
        catch (Exception) {
        } 
    }
    //We recieve XML and create a material with it
    public Material FromXML(string XML1, Asset Asset) {
        return FromXML(new StringBuilder(XML1), Asset);
    }
    /// <summary>
    /// The Shader node decides which reader parses the rest; an unknown or missing shader gives a
    /// plain Diffuse material with no properties read.
    /// </summary>
    public Material FromXML(StringBuilder XML1, Asset GameObject) {
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;
        //El primer valor que tiene que tener es el shader. El shader es el que indica cuales son los valores que la textura ha de t
        switch (XML.Nodo("Shader", "", "0", true, false, false)) {
            case "Diffuse": Material = Diffuse_FromXML(XML1, GameObject); break;
            case "Standard": Material = Standard_FromXML(XML1, GameObject); break;
            case "Emision": Material = Emission_FromXML(XML1, GameObject); break;
            default: Material = new Material(Shader.Find("Diffuse")); break;
        }
        return Material;
    }
    //We have material and we convert to XML
    public StringBuilder ToXML() {
        PTW_XML XML = new PTW_XML();
        string Shader = Material.shader.name;
        //El primer valor que tiene que tener es el shader. El shader es el que indica los valores que el shader ha de tener
        switch (Shader) {
            case "Diffuse": return Diffuse_ToXML(); 
            case "Standard": return Standard_ToXML(); 
            case "Emision": return Emission_ToXML(); 
            default: return Standard_ToXML(); 
        }
    }
    public class TexturaEstructuraPTW {
        public string name = "";
        public Vector3 Resolucion = Vector2.zero;
    }
    /// <summary>
    /// Lists the textures a material XML needs so they can be fetched before the material is built;
    /// an unknown shader is read with the Diffuse layout.
    /// </summary>
    public List<TexturaEstructuraPTW> NombresDeTexturas_FromXML(StringBuilder XML1) {
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;
        //El primer valor que tiene que tener es el shader. El shader es el que indica cuales son los valores que la textura ha de t
        switch (XML.Nodo("Shader", "", "0", true, false, false)) {
            case "Diffuse": return DiffuseEstructura_FromXLM(XML1); 
            case "Emision": return EmisionEstructura_FromXLM(XML1);
            case "Standard": return StandardEstructura_FromXLM(XML1); 
            default: return DiffuseEstructura_FromXLM(XML1);
        }
    }

    internal void CambiarTextura(Texture textura) {
        NombreTextura = textura.name;
        Material.mainTexture = textura;
    }

    private List<TexturaEstructuraPTW> DiffuseEstructura_FromXLM(StringBuilder XML1) {
        List<TexturaEstructuraPTW> TexturaEstructura = new List<TexturaEstructuraPTW>();
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;
        TexturaEstructuraPTW Textura = new TexturaEstructuraPTW();
        Textura.name = XML.Nodo("MainTexture", "", "0", true, false, false);
        Textura.Resolucion = XML.XMLtoVector(XML.Nodo("Resolucion", "", "0", true, false, false));
        // Only names containing a dot are reported, so an empty name or one without an extension
        // is skipped; at most one texture is listed.
        if (Textura.name != "" && Textura.name.IndexOf(".")!=-1) TexturaEstructura.Add(Textura);
        //El primer valor que tiene que tener es el shader. El shader es el que indica los valores que el shader ha de tener
        return TexturaEstructura;
    }
    private List<TexturaEstructuraPTW> EmisionEstructura_FromXLM(StringBuilder XML1) {
        List<TexturaEstructuraPTW> TexturaEstructura = new List<TexturaEstructuraPTW>();
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;
        TexturaEstructuraPTW Textura = new TexturaEstructuraPTW();
        Textura.name = XML.Nodo("MainTexture", "", "0", true, false, false);
        Textura.Resolucion = XML.XMLtoVector(XML.Nodo("Resolucion", "", "0", true, false, false));
        if (Textura.name != "" && Textura.name.IndexOf(".") != -1) TexturaEstructura.Add(Textura);
        //El primer valor que tiene que tener es el shader. El shader es el que indica los valores que el shader ha de tener
        return TexturaEstructura;
    }
    private List<TexturaEstructuraPTW> StandardEstructura_FromXLM(StringBuilder XML1) {
        List<TexturaEstructuraPTW> TexturaEstructura = new List<TexturaEstructuraPTW>();
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;
        TexturaEstructuraPTW Textura = new TexturaEstructuraPTW();
        // Standard materials store their texture under _MainTex, unlike MainTexture in the Diffuse
        // and Emision layouts.
        Textura.name = XML.Nodo("_MainTex", "", "0", true, false, false);
        Textura.Resolucion= XML.XMLtoVector(XML.Nodo("Resolucion", "", "0", true, false, false));
        if (Textura.name != "" && Textura.name.IndexOf(".") != -1) TexturaEstructura.Add(Textura);
        //El primer valor que tiene que tener es el shader. El shader es el que indica los valores que el shader ha de tener
        return TexturaEstructura;
    }
    /// <summary>
    /// Parses a Diffuse block; the MainColor default 1,1,1,1 gives white when the node is absent.
    /// </summary>
    private Material Diffuse_FromXML(StringBuilder XML1, Asset GameObject) {
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;

        //Se basa en cual el primer parametro que tiene que tener es el shader, pues ya lo crea base en el
        Material Material = new Material(Shader.Find("Diffuse"));
        
        //Seguidamente rellena los demás dependiendendo del Shader
        Material.color=XML.XMLtoColor(XML.Nodo("MainColor", "", "1,1,1,1", true, false, false));

        //Si es nula, rescato el valor antiguo, y la creo de la tabla de Texturas, solo si no hay nula en la tabla de texturas se la que le paso.
        string NombreTexturaAntiguo = NombreTextura;
        // An empty name here keeps the previous NombreTextura, so reloading XML without a texture
        // keeps the texture this object already had.
        NombreTextura = XML.Nodo("MainTexture", "", "", true, false, false);
        if (NombreTextura == "") NombreTextura = NombreTexturaAntiguo;
        Material.mainTexture = helperPTW.escenaMM.DameTextura(NombreTextura, GameObject);
        Material.mainTextureScale= XML.XMLtoVector(XML.Nodo("Tiling", "", "0", true, false, false));
        Material.mainTextureOffset = XML.XMLtoVector(XML.Nodo("Offset", "", "0", true, false, false));

        //Solo si la textura esta bien, le pongo el nombre de la textura, sino mantengo el nombre del objeto
        if (Material.mainTexture == null || NombreTextura == "") {
            Material.name = "TexturaOriginalObjeto";
            return Material;
        }
        return Material;
    }
    private StringBuilder Diffuse_ToXML() {
        PTW_XML XML = new PTW_XML();
        //El primer valor que tiene que tener es el shader. El shader es el que indica los valores que el shader ha de tener
        XML.CrearNodo("Shader", "Diffuse", true);

        XML.CrearNodo("MainColor", Material.color, true);
        // Empty texture name and a 0,0,0 Resolucion mark the absence of a texture; a 256x128
        // texture is written as 256,128,0.
        if (Material.mainTexture == null) {
            XML.CrearNodo("MainTexture", "", true);
            XML.CrearNodo("Resolucion", new Vector3(0, 0, 0), true);
        } else {
            XML.CrearNodo("MainTexture", Material.mainTexture.name, true);
            XML.CrearNodo("Resolucion", new Vector3(Material.mainTexture.width, Material.mainTexture.height, 0), true);
        }
        XML.CrearNodo("Tiling", Material.mainTextureScale, true);
        XML.CrearNodo("Offset", Material.mainTextureOffset, true);
        // Node order follows the reader: Shader must come first because FromXML reads it before
        // dispatching.
        return XML.CrearNodoFinal("Material", XML.XML);
    }
    private Material Emission_FromXML(StringBuilder XML1, Asset GameObject) {
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;

        //Se basa en cual el primer parametro que tiene que tener es el shader, pues ya lo crea base en el
        Material Material = new Material(helperPTW.CintaMain.EmisionMaterial.shader);

        //Seguidamente rellena los demás dependiendendo del Shader
        Material.color = XML.XMLtoColor(XML.Nodo("MainColor", "", "1,1,1,1", true, false, false));

        //Si es nula, rescato el valor antiguo, y la creo de la tabla de Texturas, solo si no hay nula en la tabla de texturas se la que le paso.
        string NombreTexturaAntiguo = NombreTextura;
        NombreTextura = XML.Nodo("MainTexture", "", "", true, false, false);
        if (NombreTextura == "") NombreTextura = NombreTexturaAntiguo;
        Material.mainTexture = helperPTW.escenaMM.DameTextura(NombreTextura, GameObject);
        Material.mainTextureScale = XML.XMLtoVector(XML.Nodo("Tiling", "", "0", true, false, false));
        Material.mainTextureOffset = XML.XMLtoVector(XML.Nodo("Offset", "", "0", true, false, false));

        //Solo si la textura esta bien, le pongo el nombre de la textura, sino mantengo el nombre del objeto
        if (Material.mainTexture == null || NombreTextura == "") {
            Material.name = "TexturaOriginalObjeto";
            return Material;
        }
        return Material;
    }
    private StringBuilder Emission_ToXML() {
        PTW_XML XML = new PTW_XML();
        //El primer valor que tiene que tener es el shader. El shader es el que indica los valores que el shader ha de tener
        XML.CrearNodo("Shader", "Emision", true);

        XML.CrearNodo("MainColor", Material.color, true);
        if (Material.mainTexture == null) {
            XML.CrearNodo("MainTexture", "", true);
            XML.CrearNodo("Resolucion", new Vector3(0, 0, 0), true);
        } else {
            XML.CrearNodo("MainTexture", Material.mainTexture.name, true);
            XML.CrearNodo("Resolucion", new Vector3(Material.mainTexture.width, Material.mainTexture.height, 0), true);
        }
        XML.CrearNodo("Tiling", Material.mainTextureScale, true);
        XML.CrearNodo("Offset", Material.mainTextureOffset, true);
        return XML.CrearNodoFinal("Material", XML.XML);
    }
    private Material Standard_FromXML(StringBuilder XML1, Asset GameObject) {
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;

        //Se basa en cual el primer parametro que tiene que tener es el shader, pues ya lo crea base en el
        Material Material = new Material(Shader.Find("Standard"));

        //Seguidamente rellena los demás dependiendendo del Shader 

        //Si es nula, rescato el valor antiguo, y la creo de la tabla de Texturas, solo si no hay nula en la tabla de texturas se la que le paso.
        string NombreTexturaAntiguo = NombreTextura;
        // Same fallback as the Diffuse reader: an empty _MainTex keeps the previous texture name.
        NombreTextura = XML.Nodo("_MainTex", "", "", true, false, false);
        if (NombreTextura == "") NombreTextura = NombreTexturaAntiguo;
        Material.mainTexture = helperPTW.escenaMM.DameTextura(NombreTextura, GameObject);

        //Cargo los valores standard
        Material.color = XML.XMLtoColor(XML.Nodo("_Color", "", "", true, false, false));
        // Metallic values are kept in fields as well as set on the material.
        _MetallicGlossMap = XML.Nodo("_MetallicGlossMap", "", "0", true, false, false);
        _Metallic = helperPTW.ToFloat(XML.Nodo("_Metallic", "", "0", true, false, false));
        _Glossiness = helperPTW.ToFloat(XML.Nodo("_Glossiness", "", "0", true, false, false));

        //Store properties
        Material.SetFloat("_Metallic", _Metallic);
        Material.SetFloat("_Glossiness", _Glossiness);
        // An empty map name is still looked up through DameTextura.
        Material.SetTexture("_MetallicGlossMap", helperPTW.escenaMM.DameTextura(_MetallicGlossMap, GameObject));


        //Solo si la textura esta bien, le pongo el nombre de la textura, sino mantengo el nombre del objeto
        if (Material.mainTexture == null || NombreTextura == "") {
            Material.name = "TexturaOriginalObjeto";
            return Material;
        }
        return Material;
    }
    private StringBuilder Standard_ToXML() {
        PTW_XML XML = new PTW_XML();
        //El primer valor que tiene que tener es el shader. El shader es el que indica los valores que el shader ha de tener
        XML.CrearNodo("Shader", "Standard", true);

        if (Material.mainTexture == null) {
            XML.CrearNodo("_MainTex", "", true);
            XML.CrearNodo("_Color", Material.GetColor("_Color"), true);
            XML.CrearNodo("Resolucion", new Vector3(0, 0, 0), true);
        } else {
            XML.CrearNodo("_MainTex", Material.mainTexture.name, true);
            XML.CrearNodo("_Color", Material.GetColor("_Color"), true);
            XML.CrearNodo("Resolucion", new Vector3(Material.mainTexture.width, Material.mainTexture.height, 0), true);
        }
        // Both branches write _Metallic and _Glossiness; only the map name differs, empty when no
        // map is set.
        if (Material.GetTexture("_MetallicGlossMap") != null) {
            XML.CrearNodo("_MetallicGlossMap", Material.GetTexture("_MetallicGlossMap").name, true);
            XML.CrearNodo("_Metallic", Material.GetFloat("_Metallic"), true);
            XML.CrearNodo("_Glossiness", Material.GetFloat("_Glossiness"), true);
        } else {
            XML.CrearNodo("_MetallicGlossMap", "", true);
            XML.CrearNodo("_Metallic", Material.GetFloat("_Metallic"), true);
            XML.CrearNodo("_Glossiness", Material.GetFloat("_Glossiness"), true);
        }
        return XML.CrearNodoFinal("Material", XML.XML);
    }
    private string _MetallicGlossMap;
    private float _Metallic;
    private float _Glossiness;

}
