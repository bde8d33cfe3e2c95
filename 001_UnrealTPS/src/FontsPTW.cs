/*
 * Wraps TextMeshPro font assets with generated numeric IDs and keeps them in a list searchable by
 * ID or by asset. Clone copies the font asset and its material and keeps the source ID, so
 * DameIndex still finds the original's position. Only cloned wrappers destroy their font in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

[Serializable]
public class FontPTW
{

    public string _name;
    public long ID = PTW_XML.DameKeyNumerica_SuperFast_Int64();

    /// <summary>
    /// An empty name falls back to the font asset's name.
    /// </summary>
    public string name { get { if (_name == "") { _name = Font.name; } return _name; } set => _name = value; }
    public TMP_FontAsset Font;

    bool clonado;
    public void Dispose()
    {
        if (clonado) { GameObject.DestroyImmediate(Font, true); }
    }
    public FontPTW Clone()
    {
        var cl = new FontPTW()
        {
            ID = ID,
            Font = GameObject.Instantiate(Font)
        };
        cl.Font.material = new Material(Font.material);
        cl.Font.material.name += "_clone";
        cl.Font.name += "_clone";
        cl.clonado = true;
        return cl;
    }

}
[Serializable]
public class FontsPTW
{
    public List<FontPTW> Items = new List<FontPTW>();
    public int Count
    {
        get
        {
            return Items.Count;
        }
    }
    public void AddFont(FontPTW Font)
    {
        
        Items.Add(Font);
    }

    public void RemoveFont(FontPTW Font)
    {
        Items.Remove(Font);

        
    }

    public int DameIndex(FontPTW font)
    {
        return Items.FindIndex(e => e.ID == font.ID);
    }

    public FontPTW DameCloneFontPTW(long fontID)
    {
        // Throws NullReferenceException when no item matches, because Clone is called on Find's
        // null result.
        return Items.Find(e => e.ID == fontID).Clone();
    }

    public FontPTW DameCloneFontPTW( TMP_FontAsset font )
    {
        return Items.Find( e => e.Font == font ).Clone();
    }
}
