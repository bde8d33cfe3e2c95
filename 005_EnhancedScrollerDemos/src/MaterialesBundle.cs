/*
 * Keeps a list of material-name to shader-name pairs parsed from an XML string of M elements, each
 * holding NM and NS nodes. NombreShader looks up a shader by material name. ToXMLMateriales writes
 * the distinct materials of all child renderers back out in that same format, which
 * CargarListaShaders can read again.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialesBundle : MonoBehaviour
{
    public string XMLShadersMateriales = "";


    PTW_XML XML = new PTW_XML();
    [System.Serializable]
    public class MaterialBundle
    {

        public string Material_Nombre;
        public string Material_ShaderName;
        

        /// <summary>
        /// Reads the NM and NS nodes from the inner text of one M element.
        /// </summary>
        public void FromXML(string XML1)
        {
            PTW_XML Temp = new PTW_XML();
            Temp.XML = new System.Text.StringBuilder( XML1);
            Material_Nombre = Temp.Nodo("NM");
            Material_ShaderName = Temp.Nodo("NS");
        }

        public void FromMaterial(Material mat)
        {
            Material_Nombre = mat.name;
            Material_ShaderName = mat.shader.name;
        }

        public System.Text.StringBuilder ToXML()
        {
            PTW_XML XML1 = new PTW_XML();

            XML1.CrearNodo("NM", Material_Nombre);
            XML1.CrearNodo("NS", Material_ShaderName);
            // Wraps both nodes in an M element, the unit CargarListaShaders splits on.
            return  XML1.CrearNodoFinal("M", XML1.XML);
        }
    }

    public List<MaterialBundle> Materiales = new List<MaterialBundle>();

    public void InitShaders(string XMLShadersMateriales)
    {
        // An empty string leaves both the stored XML and the parsed list unchanged.
        if (XMLShadersMateriales != "")
        {
            this.XMLShadersMateriales = XMLShadersMateriales;
            CargarListaShaders();

            ComprobarShaders();
        }
    }

    public void CargarListaShaders()
    {
        Materiales.Clear();
        XML = new PTW_XML();
        XML.XML =new  System.Text.StringBuilder(XMLShadersMateriales);
        // Reads M elements one after another until the reader reports EOF; empty results are
        // skipped.
        while (!XML.EOF)
        {
            string Nodo = XML.Nodo("M", "", "", true);
            if (Nodo != "")
            {
                MaterialBundle Temp = new MaterialBundle();
                Temp.FromXML(Nodo);
                Materiales.Add(Temp);
            }
        }
    }

    public string NombreShader(string NombreMaterial)
    {
        // The first entry with that name wins; unknown names fall back to "Standard".
        MaterialBundle Temp = Materiales.Find(e => e.Material_Nombre == NombreMaterial);
       
        if (Temp != null)
        {
            return Temp.Material_ShaderName;
        }
        else
        {
            return "Standard";
        }
    }

    public void ComprobarShaders()
    {
    }

    public string ToXMLMateriales()
    {
        List<MaterialBundle> MaterialesUni = new List<MaterialBundle>();
        System.Text.StringBuilder Temp = new System.Text.StringBuilder();

        Renderer[] rens = GetComponentsInChildren<Renderer>();
        for (int k = 0; k < rens.Length; k++)
        {
            Material[] mats = rens[k].sharedMaterials;

            for (int i = 0; i < mats.Length; i++)
            {
                // Empty material slots and materials whose shader name is empty are skipped.
                if (mats[i] != null)
                {
                    if (mats[i].shader.name != "")
                    {
                        MaterialBundle TempMaterial = new MaterialBundle();
                        TempMaterial.FromMaterial(mats[i]);

                        // Duplicates are judged by material name only, so two different materials
                        // with one name are written once.
                        if (MaterialesUni.Find(e => e.Material_Nombre == mats[i].name) == null)
                        {

                            Temp.Append(TempMaterial.ToXML());
                            MaterialesUni.Add(TempMaterial);
                        }
                    }
                }
            }
        }
        return Temp.ToString();
    }
}
