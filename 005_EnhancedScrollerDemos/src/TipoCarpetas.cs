/*
 * Holds the folder types and their XML form. Each type writes its name and colour into a "TC"
 * node, the list wraps all of them in a "TipoCarpetas" node, and FromXML reads the "TC" nodes back
 * one by one until the reader reaches its end.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class TipoCarpeta
{
    public string Nombre = "";
    public Color Color = new Color(0f, 0f, 0f, 1f);
    public int index;
    public StringBuilder ToXML()
    {
        PTW_XML Builder = new PTW_XML();
        Builder.CrearNodo("n--T", Nombre,true);
        Builder.CrearNodo("c", Color,true);
        return Builder.CrearNodoFinal("TC", Builder.XML);
    }

    public void FromXML(string xml)
    {
        PTW_XML Builder = new PTW_XML(xml);
        Nombre = Builder.Nodo("n--T", "", "0",true,false,false);
        Color = Builder.Nodo("c", "", "0",true, false, false).ToColor();
    }
}

[System.Serializable]
public class TipoCarpetas
{
    private int _sel = 0;
    public List<TipoCarpeta> Tipos = new List<TipoCarpeta>();

    public StringBuilder ToXML()
    {
        PTW_XML Builder = new PTW_XML();
        int c = Tipos.Count;
        for (int i = 0; i < c; i++)
        {
            Builder.XML.Append(Tipos[i].ToXML());
        }
        return Builder.CrearNodoFinal("TipoCarpetas", Builder.XML);
    }
    public void FromXML(string xml)
    {
        // The list is cleared first, so loading twice replaces the types instead of adding to
        // them.
        Tipos.Clear();
        PTW_XML Builder = new PTW_XML(xml);
        // The loop reads one node ahead: each pass stores the node read last and then fetches the
        // next one, stopping when the reader reports EOF.
        string Capa = Builder.Nodo("TC", "", "0", true, false, false);
        while (!Builder.EOF)
        {
            TipoCarpeta newTipo = new TipoCarpeta();
            newTipo.FromXML(Capa);
            Tipos.Add(newTipo);
            Capa = Builder.Nodo("TC", "", "0", true, false, false);
        }
    }
    internal Color Damecolor(int Index)
    {
        // Type 0 is always white, whatever colour is stored for it. Any other index must be within
        // Tipos.
        if (Index==0) return Color.white;
        return Tipos[Index].Color;
    }

    public int Seleccionada
    {
        get
        {
            return _sel;
        }
        set
        {
            _sel = value;
        }
    }
}
