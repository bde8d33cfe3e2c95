/*
 * Saves a GameObject's MeshCollider settings as keyed text nodes through PTW_XML and restores
 * them. The physic material and mesh are written as names, and reading loads assets by those names
 * from an AssetBundle. IT, MT, Co, SSC and MS are written and read in that order.
 */
using System;
using System.Text; //for StringBuilder;
using UnityEngine;



[Serializable]
public class MeshColliderPTW  {
    public GameObject GameObject; //el gameObject al que pertenece

    public MeshColliderPTW(GameObject GO, bool Crear=true) {
        GameObject = GO;
        // With Crear false no MeshCollider is added, and ToXML returns empty text if none exists.
        if (Crear && GameObject.GetComponent<MeshCollider>() == null) GameObject.AddComponent<MeshCollider>();
    }
    public void FromXML(StringBuilder XML1, AssetBundle AssetBundle) {
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;
        MeshCollider MC = GameObject.GetComponent<MeshCollider>();
        MC.isTrigger = helperPTW.buleano(XML.Nodo("IT", "", "0", true, false, false), false);
        // The MT text is used as the asset name to load.
        MC.material = (PhysicMaterial)AssetBundle.LoadAsset(XML.Nodo("MT", "", "0", true, false, false),typeof(PhysicMaterial));
        MC.convex = helperPTW.buleano(XML.Nodo("Co", "", "0", true, false, false), false);
        MC.smoothSphereCollisions = helperPTW.buleano(XML.Nodo("SSC", "", "0", true, false, false), false);
        string MS = XML.Nodo("MS", "", "0", true, false, false);
        // The stored mesh name is only loaded when the collider has no sharedMesh yet, so a mesh
        // already on the collider is kept.
        if (MC.sharedMesh == null) MC.sharedMesh = (Mesh)AssetBundle.LoadAsset(MS, typeof(Mesh));

    }
    /// <summary>
    /// Names are compared with exact case, so "cube" gets null here; each match creates a new
    /// primitive GameObject in the scene and returns its MeshFilter mesh.
    /// </summary>
    public Mesh DamePrimitiva(string NombrePrimitiva) {
        switch (NombrePrimitiva) {
            case "Plane": return GameObject.CreatePrimitive(PrimitiveType.Plane).GetComponent<MeshFilter>().mesh; 
            case "Cube": return GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent<MeshFilter>().mesh; 
            case "Sphere": return GameObject.CreatePrimitive(PrimitiveType.Sphere).GetComponent<MeshFilter>().mesh; 
            case "Capsule":  return GameObject.CreatePrimitive(PrimitiveType.Capsule).GetComponent<MeshFilter>().mesh; 
            case "Cylinder": return GameObject.CreatePrimitive(PrimitiveType.Cylinder).GetComponent<MeshFilter>().mesh; 
            default : break;
        }
        return null;
    }
    public StringBuilder ToXML() {
        MeshCollider MC = GameObject.GetComponent<MeshCollider>();
        if (MC != null) {
            PTW_XML XML = new PTW_XML();
            XML.CrearNodo("IT", MC.isTrigger, true);
            // MC.sharedMaterial.name is written as MT; FromXML loads it back as a PhysicMaterial by that
            // name.
            XML.CrearNodo("MT", MC.sharedMaterial != null ? MC.sharedMaterial.name : "", true);
            XML.CrearNodo("Co", MC.convex, true);
            XML.CrearNodo("SSC", MC.smoothSphereCollisions, true);
            // The mesh name comes from sharedMesh, else from a MeshFilter's mesh, else is written
            // empty.
            if (MC.sharedMesh != null) XML.CrearNodo("MS", MC.sharedMesh.name, true);
            else if (MC.GetComponent<MeshFilter>()!=null && MC.GetComponent<MeshFilter>().sharedMesh!=null) XML.CrearNodo("MS", MC.GetComponent<MeshFilter>().sharedMesh.name, true);
            else XML.CrearNodo("MS","", true);
            return XML.CrearNodoFinal("MeshCollider");
        }
        // An empty builder, not null, comes back when the GameObject has no MeshCollider.
        return new StringBuilder(""); ;
    }
    
}
