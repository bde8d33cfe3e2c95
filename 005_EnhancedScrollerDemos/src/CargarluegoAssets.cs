/*
 * Parses a nested XML description into a flat list of AssetBundle_A entries, and pairs an XML
 * buffer with a list of AssetMMLoad items in ListaLinealAssets. FromXML fills this entry's name,
 * transform and isPF flag. Unless isPF is set, it then recursively parses each child A node under
 * As, giving each child this entry's Name as Padre. The results are appended depth-first after
 * this entry.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ListaLinealAssets
{
    public StringBuilder XML;
    public List<AssetMMLoad> ListaLineal;
    public ListaLinealAssets(StringBuilder XML, List<AssetMMLoad> ListaLineal)
    {
        this.XML = XML;
        this.ListaLineal = ListaLineal;
    }
}


public class AssetBundle_A
{
    public string Name = "";
    public Transformada Transformada;
    public bool isPF = false;
    public GameObject Item;
    public string Padre;
    public List<AssetBundle_A> FromXML(string XML1)
    {
        List<AssetBundle_A> Retorno = new List<AssetBundle_A>();
        // The entry itself goes in first, so index 0 of the result is the root of this subtree.
        Retorno.Add(this);
        PTW_XML R = new PTW_XML();
        R.XML = new StringBuilder(XML1);
        
        Name = R.Nodo("Name", "", "0", true, false);
        Transformada = new Transformada(R.NodotoStringBuilder("transform", "", "0"));
        isPF = helperPTW.buleano(R.Nodo("isPf", "", "0", true, false), false);
        if (!isPF)
        {
            PTW_XML A = new PTW_XML();
            A.XML = R.NodotoStringBuilder("As", "", "0");
            while (!A.EOF && (object)A.XML != null)
            {
                AssetBundle_A asAssetBundle_A = new AssetBundle_A();
                asAssetBundle_A.Padre = Name;
                List<AssetBundle_A> Temp = new List<AssetBundle_A>();
                string T = A.Nodo("A", "", "0");
                // A child read that yields "0" or an empty string is skipped and adds nothing to
                // the result.
                if (T != "0" && T != "")
                {
                    Temp = asAssetBundle_A.FromXML(T);
                    for (int i = 0; i < Temp.Count; i++)
                    {
                        Retorno.Add(Temp[i]);
                    }
                }
                 
            }
        }
        return Retorno;
    }

}
