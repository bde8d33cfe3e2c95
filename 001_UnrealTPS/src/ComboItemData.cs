/*
 * Holds one combo box entry (shown text, internal text and number, attached object) plus a string
 * ID taken lazily from KeyID. Instances order themselves by PublicText.
 */
using System;
using UnityEngine;

[Serializable]
public class ComboItemData : IComparable
{
    public float IDObjeto;
    public object Objeto;
    public string ID
    {
        get
        {
            // An empty or null ID gets a fresh numeric key on first read and keeps it afterwards.
            if ((_ID == "") || (_ID == null))
            {
                _ID = KeyID.DameKeyNumerica().ToString();
            }
            return _ID;
        }
    }
    public string PublicText = "";
    public string InternalText = "";
    string _ID = "";


    public ComboItemData(string PublicText, string InternalText, float InternalNumeric, object objeto)
    {
        this.PublicText = PublicText;
        this.Objeto = objeto;
        this.InternalText = InternalText;
        this.IDObjeto = InternalNumeric;
        // Reading ID here fixes the key at construction time.
        string temp = ID;
    }


    
    public int CompareTo(System.Object obj)
    {
        ComboItemData otro = obj as ComboItemData;
        int res = PublicText.CompareTo(otro.PublicText);
        if (res == 0)
            res = PublicText.CompareTo(otro.PublicText);
        return res;
    }


}
