/*
 * Saves a GameObject's Light settings as keyed text nodes through PTW_XML and reads them back onto
 * the Light. Each call looks the Light up again instead of caching it. ToXML writes the same ten
 * keys that FromXML reads, in the same order, with enums stored as ints.
 */
using System;
using System.Text; //for StringBuilder;
using UnityEngine;

[Serializable]
public class LightPTW  {
    public GameObject GameObject; //el gameObject al que pertenece

    public LightPTW(GameObject GO, bool Crear=true) {
        GameObject = GO;
        // With Crear false no Light is added, so if none exists FromXML changes nothing and ToXML
        // returns empty text.
        if (Crear && GameObject.GetComponent<Light>() == null) GameObject.AddComponent<Light>();
    }
    public void FromXML(StringBuilder XML1, AssetBundle AssetBundle) {
        Light Light= GameObject.GetComponent<Light>();
        if (Light != null) {
            PTW_XML XML = new PTW_XML();
            XML.XML = XML1;
            //type
            Light.type = (LightType) helperPTW.ToINT(XML.Nodo("T", "", "0", true, false, false));
            //Todos
            Light.range = helperPTW.ToFloat(XML.Nodo("R", "", "0", true, false, false));
            //SpotAngle
            Light.spotAngle = helperPTW.ToFloat(XML.Nodo("SA", "", "0", true, false, false));
            //color
            Light.color = XML.XMLtoColor(XML.Nodo("Co", "", "0", true, false, false));
            //Intensity
            Light.intensity = helperPTW.ToFloat(XML.Nodo("In", "", "0", true, false, false));
            //Shadows
            Light.shadows = (LightShadows)helperPTW.ToINT(XML.Nodo("Sh", "", "0", true, false, false));
            //Shadow Stregth
            Light.shadowStrength = helperPTW.ToFloat(XML.Nodo("ShStr", "", "0", true, false, false));
            //Shadow Bias
            Light.shadowBias = helperPTW.ToFloat(XML.Nodo("SHB", "", "0", true, false, false));
            //Render mode;
            Light.renderMode= (LightRenderMode) helperPTW.ToINT(XML.Nodo("RM", "", "0", true, false, false));
            //CullingMask
            Light.cullingMask = helperPTW.ToINT(XML.Nodo("CMA", "", "0", true, false, false));
            
        }
    }
    public StringBuilder ToXML() {
        Light Light = GameObject.GetComponent<Light>();
        if (Light != null) {
            PTW_XML XML = new PTW_XML();
            //Los simple
            //Light.type
            int Variable = (int)Light.type;
            XML.CrearNodo("T", Variable, true);
            XML.CrearNodo("R", Light.range, true);
            XML.CrearNodo("SA", Light.spotAngle, true);
            XML.CrearNodo("Co", Light.color, true);
            XML.CrearNodo("In", Light.intensity, true);
            //Los tipo aS
            Variable = (int)Light.shadows;
            XML.CrearNodo("Sh", Variable, true);
            XML.CrearNodo("ShStr", Light.shadowStrength, true);
            XML.CrearNodo("SHB", Light.shadowBias, true);
            Variable= (int)Light.renderMode;
            XML.CrearNodo("RM", Variable, true);
            XML.CrearNodo("CMA", Light.cullingMask, true);
            // The ten nodes are finished with CrearNodoFinal under the name "Light".
            return XML.CrearNodoFinal("Light");
        }
        // An empty builder, not null, is returned when there is no Light, so the result is never
        // null.
        return new StringBuilder("");
    }
}
