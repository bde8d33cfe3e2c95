/*
 * Wraps one voxel-terrain object type and exposes its tree materials as editable, saveable
 * properties. When ObjectType is assigned, SetTipo checks whether the first prefab's renderer uses
 * the tree-leaves shader in material slot 1. If it does, SetTipo collects the leaf material (slot
 * 1) and the bark material (slot 0) from every prefab and marks the type as Arbol. The color and
 * cutoff properties read from the first collected material and write to all of them. ToXML and
 * FromXML persist these values, so ObjectType must be set first; with empty lists, every getter
 * and ArbolToXML throw on index 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Voxeland5;

public class AssetsPrefabsProperties
{
    /// <summary>
    /// Stays NoDefinido unless SetTipo recognises a tree; FromXML later overwrites it with whatever
    /// Tipo the file holds.
    /// </summary>
    public TipoObjectType TipoObjectType = global::TipoObjectType.NoDefinido;

    /// <summary>
    /// Leaf materials, one per prefab. They are sharedMaterials, so a change reaches every renderer
    /// that uses them, not just one instance.
    /// </summary>
    List<Material> Mat = new List<Material>();
    List<Material> MatBark = new List<Material>();

    public Color MatColor
    {
        // Reads only the first leaf material; the setter assumes all leaves share one color and
        // writes it to each entry.
        get => Mat[0].color;
        set
        {
            int count = Mat.Count;
            for (int i = 0; i < count; i++)
            {
                Mat[i].color = value;
            }
        } 
    }

    public Color TranslucencyColor
    {
        get => Mat[0].GetColor("_TranslucencyColor");
        set
        { 
            int count = Mat.Count;
            for (int i = 0; i < count; i++)
            {
                Mat[i].SetColor("_TranslucencyColor",value);
            }
        } 
    }

    public Color CortezaColor
    {
        get => MatBark[0].color;
        set
        {
            int count = MatBark.Count;
            for (int i = 0; i < count; i++)
            {
                MatBark[i].color = value;
            }
        } 
    }

    /// <summary>
    /// Alpha-cutoff threshold of the leaf shader, kept in its "_Cutoff" float property and applied
    /// to every leaf material.
    /// </summary>
    public float _Cutoff
    {
        get => Mat[0].GetFloat("_Cutoff");
        set
        {
            int count = Mat.Count;
            for (int i = 0; i < count; i++)
            {
                Mat[i].SetFloat("_Cutoff",value);
            }
        }
    }

    private ObjectType _ObjectType;
    internal string name;

    public ObjectType ObjectType
    {
        get => _ObjectType;
        set
        {
            // The name is cached before SetTipo runs.
            name = value.name;
            _ObjectType = value;
            // SetTipo appends to Mat and MatBark without clearing them, so assigning ObjectType
            // again on a tree adds its materials a second time.
            SetTipo();
        }
    }

    private void SetTipo()
    {
        // Any exception is swallowed, such as no prefabs, no MeshRenderer or fewer than two
        // materials. The type then stays NoDefinido, unless the loop had already started adding
        // materials.
        try
        {
            // Only the first prefab's slot-1 shader is tested; every other prefab is then read as
            // if it had the same two-slot layout.
            if (_ObjectType.prefabs[0].GetComponentInChildren<MeshRenderer>()
                    .sharedMaterials[1].shader.name == "Hidden/Nature/Tree Creator Leaves Optimized")
            {
                int count = _ObjectType.prefabs.Length;
                for (int i = 0; i < count; i++)
                {
                    Mat.Add(_ObjectType.prefabs[i].GetComponentInChildren<MeshRenderer>().sharedMaterials[1]);
                    MatBark.Add(_ObjectType.prefabs[i].GetComponentInChildren<MeshRenderer>().sharedMaterials[0]);
                }

                TipoObjectType = global::TipoObjectType.Arbol;
            }
        }
        catch (Exception)
        {
        }
    }

    public StringBuilder ToXML()
    {
        // Only Arbol produces XML; every other type returns an empty builder and is left out of
        // the saved file.
        switch (TipoObjectType)
        {
            case global::TipoObjectType.Arbol:
              return  ArbolToXML();
            default:
               return new StringBuilder("");
        }
    }

    public void FromXML(string xml)
    {
        PTW_XML PTW_XML = new PTW_XML(xml);
        // A missing Tipo node falls back to "0" before the cast to the enum.
        TipoObjectType = (global::TipoObjectType)PTW_XML.Nodo("Tipo","","0").ToINT();
        // Hojas and Arbol both load the tree values through the same reader.
        switch (TipoObjectType)
        {
            case global::TipoObjectType.Hojas:
            case global::TipoObjectType.Arbol:
                ArbolFromXML(PTW_XML);
                break;
        }
        
    }

    /// <summary>
    /// The keys must match those written by ArbolToXML, including the underscore in
    /// "_TranslucencyColor".
    /// </summary>
    void ArbolFromXML(PTW_XML XML)
    {
        _Cutoff = XML.Nodo("HojasCutoff","","0").ToFloat();
        MatColor = XML.Nodo("HojasColor","","0").ToColor();
        CortezaColor = XML.Nodo("CortezaColor","","0").ToColor();
        TranslucencyColor = XML.Nodo("_TranslucencyColor","","0").ToColor();
    }

    StringBuilder ArbolToXML()
    {
        PTW_XML PTW_XML = new PTW_XML();
        PTW_XML.CrearNodo("Tipo", (int)TipoObjectType, true);
        PTW_XML.CrearNodo("Name", _ObjectType.name, true);
        PTW_XML.CrearNodo("HojasCutoff", Mat[0].GetFloat("_Cutoff"), true);
        PTW_XML.CrearNodo("HojasColor", Mat[0].color, true);
        PTW_XML.CrearNodo("CortezaColor", MatBark[0].color, true);
        PTW_XML.CrearNodo("_TranslucencyColor", Mat[0].GetColor("_TranslucencyColor"), true);

        // The ObjectTypeProperties wrapper is the element that the controller's
        // AssetsPrefabsProperties_FromXML walks, and its Name node is used to find the matching
        // entry.
        return PTW_XML.CrearNodoFinal("ObjectTypeProperties", PTW_XML.XML); ;
    }

    StringBuilder NoDefinidoToXML()
    {
        PTW_XML PTW_XML = new PTW_XML();
        PTW_XML.CrearNodo("Tipo", (int)TipoObjectType, true);
        PTW_XML.CrearNodo("Name", _ObjectType.name, true);
        return PTW_XML.CrearNodoFinal("ObjectTypeProperties", PTW_XML.XML); ;
    }
}
