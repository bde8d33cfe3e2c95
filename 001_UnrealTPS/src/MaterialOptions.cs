/*
 * Serializable data holders for a material: its name, type, shader values and texture bytes.
 * SaveDataMaterial.ToXML builds a record through PTW_XML, writing each field as a short-tagged
 * node. For each texture that has bytes, it writes the name and byte length, and it wraps
 * everything in a SaveMaterial node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PropiedadesShaderPTW
{
    public float Metallic;

    public float Smooth;

    public float NormalBump;

    public Color Color = new Color(1, 1, 1, 1);
    internal void FromMaterial(Material material)
    {
        
    }
    
    internal void ToMaterial(Material material)
    {
        
    }
}
[System.Serializable]
public class SaveDataMaterial
{
    public string NombreMaterial;
    public TipoMaterial TipoMaterial = TipoMaterial.Null; 

    public PropiedadesShaderPTW PropiedadesShader = new PropiedadesShaderPTW();
    public List<TextureBytes> TexturesBytes = new List<TextureBytes>();
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML xMl = new PTW_XML();
        xMl.CrearNodo("N",NombreMaterial,true);
        xMl.CrearNodo("T", (int)TipoMaterial,true);
        xMl.CrearNodo("M", PropiedadesShader.Metallic, true);
        xMl.CrearNodo("S", PropiedadesShader.Smooth, true);
        xMl.CrearNodo("NM", PropiedadesShader.NormalBump, true);
        xMl.CrearNodo("C", PropiedadesShader.Color, true);
        PTW_XML TextMaps = new PTW_XML();
        for (int i = 0; i < TexturesBytes.Count; i++)
        {

            // Textures with null bytes are left out of the record entirely, and only the byte
            // count is written, never the bytes themselves.
            if (TexturesBytes[i].Bytes!=null)
            {
                PTW_XML Text = new PTW_XML();
                System.Text.StringBuilder Textrb = new System.Text.StringBuilder("");
                Textrb = Text.CrearNodo("TN", TexturesBytes[i].Name,false);
                Textrb.Append(Text.CrearNodo("TC", TexturesBytes[i].Bytes.Length.ToString(), false));
                // The name and count nodes are joined in one builder and nested as a single Tex
                // node inside TextMaps.
                TextMaps.CrearNodo("Tex", Textrb,true);
            }
            
        }
        xMl.CrearNodo("TCs", TextMaps.XML, true);
        return xMl.CrearNodoFinal("SaveMaterial", xMl.XML);
    }

    /// <summary>
    /// Empties the texture list and resets the type, but leaves the name and shader values
    /// unchanged.
    /// </summary>
    internal void Clear()
    {
        TexturesBytes.Clear();
        TipoMaterial = TipoMaterial.Null;
    }
}

[System.Serializable]
public class MaterialPTW_FromFile
{
    public string Nombre;
    public TipoMaterial TipoMaterial = TipoMaterial.Null;

    public PropiedadesShaderPTW PropiedadesShader = new PropiedadesShaderPTW();
    public List<Texture2D> Texturas = new List<Texture2D>();
}

[System.Serializable]
public class TextureBytes
{
    public string Name;
    public byte[] Bytes;
}
