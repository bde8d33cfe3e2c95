using System;
using System.Collections.Generic;
using System.Linq;
using System.Text; //for StringBuilder;
using UnityEngine;


[Serializable]
public class MeshRenderPTW  {
    /// <summary>
    /// Asset passed to MaterialPTW.FromXML so textures are resolved against it.
    /// </summary>
    public Asset Asset; //el gameObject al que pertenece. O sea el asset donde esta el componente exactamente.

    //Esta clase es previa al componente de renderer, de hecho, el componente no existe todavia porque
    //no he implementado el renderer aun y no lo voy a hacer de momento.
    public MeshRenderPTW(Asset Asset, bool Crear=true) {
        this.Asset = Asset;
    }
    public void FromXML(StringBuilder XML1) {
    }

    /// <summary>
    /// Reads consecutive Material blocks until EOF; a block read when EOF is reached is not parsed.
    /// </summary>
    private Material[] ListaMaterialesFromXML(StringBuilder XML1) {
        List<Material> Materiales = new List<Material>();
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;
        StringBuilder Material = XML.NodotoStringBuilder("Material", "", "0", true, false, false);
        while (!XML.EOF) {
            MaterialPTW Mat = new MaterialPTW();
            Material mat = Mat.FromXML(Material, Asset);
            if (mat != null) Materiales.Add(mat);
            Material = XML.NodotoStringBuilder("Material", "", "0", true, false, false);
        }
        return Materiales.ToArray();
    }

    public StringBuilder ToXML() {
        return new StringBuilder(""); 
    }

    private StringBuilder ListaMaterialesToXML() {
        PTW_XML XML = new PTW_XML();
        return XML.XML;
    }
}
