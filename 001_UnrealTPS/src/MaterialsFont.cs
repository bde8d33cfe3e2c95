/*
 * Keeps a serializable, ordered list of MaterialFont entries; adding, removing, counting and index
 * lookup all pass straight through to the underlying List.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MaterialsFont
{
    public List<MaterialFont> Items = new List<MaterialFont>();

    public int Count 
    { 
        get 
        { 
            return Items.Count;
        } 
    }

    public void AddMaterialFont(MaterialFont Mat)
    {
        Items.Add(Mat);
    }

    public void DelMaterialFont(MaterialFont Mat)
    {
        Items.Remove(Mat);
    }

    public int DameIndex(MaterialFont materialFont)
    {
        // FindIndex returns the first position whose entry compares equal with ==, or -1 when no
        // entry matches.
        return Items.FindIndex(e => e == materialFont);
    }
}
