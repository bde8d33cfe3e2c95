using System;
using System.Collections.Generic;
using System.Text; //for StringBuilder;
using UnityEngine;


[Serializable]
public class MeshFilterPTW : MonoBehaviour{
    public GameObject GameObject; //el gameObject al que pertenece

    public MeshFilterPTW(GameObject GO, bool Crear=true) {
        GameObject = GO;
        if (Crear && GameObject.GetComponent<MeshFilter>() == null) GameObject.AddComponent<MeshFilter>();
    }
    /// <summary>
    /// Resolves the MSF mesh name: first as a bundle asset, then by a lowercase name match, then as
    /// a built-in primitive; names never found are added to AssetsPerdidos.
    /// </summary>
    public void FromXML(StringBuilder XML1, AssetBundle AssetBundle, List<string> AssetsPerdidos) {
        //Recibo el valor que está en el XML, ahora necesito el mesh para eso, proveniente del assetBundle
        string MeshName = new PTW_XML() { XML = XML1 }.Nodo("MSF", "", "0", true, false, false);


        MeshFilter MF = null; //La mesh filter que pongo en GameObject
        MF =(MeshFilter)AssetBundle.LoadAsset(MeshName,typeof(MeshFilter));

        //Si no lo he encontrado el Mesh
        if (MF == null) {
            //Intento solventarlo
            UnityEngine.Object[] TodasLasMallas = AssetBundle.LoadAllAssets(typeof(Mesh));

            foreach (Mesh malla in TodasLasMallas) {
                // ToXML saves names lowercased, so bundle mesh names are compared in lower case; a
                // match is also reported in AssetsPerdidos with a Corregido suffix.
                if (malla.name.ToLower() == MeshName) {
                    MF = GameObject.GetComponent<MeshFilter>();
                    MF.mesh = malla;
                    GenericListOutput.AddPTW<string>(AssetsPerdidos, MeshName + " Corregido ");
                    break;
                }
            }
        }

        //Si no lo he encontrado el Mesh
        if (MF == null && GameObject.GetComponent<MeshFilter>().mesh==null) {
            MF =  GameObject.GetComponent<MeshFilter>();
            MF.sharedMesh = this.DamePrimitiva(MeshName);
            MF.mesh = MF.sharedMesh;
            return;
        } else {
            //Si ya esta cargado el mesh eliminado,entrará, si encuentra el Mesh 
            MeshFilter MF2 = GameObject.GetComponent<MeshFilter>();
            // Copies the found mesh onto this object's own MeshFilter.
            if (MF2 != null && MF != null) {
                MF2.sharedMesh = MF.mesh;
                MF2.mesh = MF.mesh;
                return;
            } else {
                //Otherwise  deberia dar primitiva, pero no me fio mucho.

                MF = GameObject.GetComponent<MeshFilter>();
                MF.sharedMesh = this.DamePrimitiva(MeshName);
                MF.mesh = MF.sharedMesh;
                // A name that is neither found nor a known primitive is recorded as lost.
                if (MF.sharedMesh == null) GenericListOutput.AddPTW<string>(AssetsPerdidos, MeshName);
            }
        }
    }
    /// <summary>
    /// Devuelve el valor de las primitivas. En caso de que la malla no esté ya añadida en el Asset.
    /// </summary>
    public Mesh DamePrimitiva(string NombrePrimitiva) {
        // Primitive names are matched in lower case, as ToXML writes lowercase names.
        switch (NombrePrimitiva.ToLower()) {
            case "plane": return GameObject.CreatePrimitive(PrimitiveType.Plane).GetComponent<MeshFilter>().mesh; 
            case "cube": return GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent<MeshFilter>().mesh; 
            case "sphere": return GameObject.CreatePrimitive(PrimitiveType.Sphere).GetComponent<MeshFilter>().mesh; 
            case "capsule":  return GameObject.CreatePrimitive(PrimitiveType.Capsule).GetComponent<MeshFilter>().mesh; 
            case "cylinder": return GameObject.CreatePrimitive(PrimitiveType.Cylinder).GetComponent<MeshFilter>().mesh; 
            default : break;
        }
        return null;
    }
    //Yo no voy a guardar más que el nombre de la malla, ej: Cube ya sea creada directamente o sea una modificacion del cubo de builder.
    //En ese caso, guardo igualmente el Cubep
    public StringBuilder ToXML() {
        MeshFilter MF = GameObject.GetComponent<MeshFilter>();
        if (MF != null) {
            PTW_XML XML = new PTW_XML();
            //Pongo el name en minusculas y quito " Instance" (que aparece cuando no es un objeto solo, como cuando lo creban con GameObject.CreatePrimitive

            //Necesito cargar el name que no es el Asset, para ello utilizo el
            //MF.mesh.name
            //Antes de escribir en XML.
            string NombreArchivo = MF.mesh.name.Replace(" Instance", "").ToLower();
            XML.CrearNodo("MSF", NombreArchivo, true);
            return XML.CrearNodoFinal("MeshFilter");
        }
        return new StringBuilder("");
    }
    
}
