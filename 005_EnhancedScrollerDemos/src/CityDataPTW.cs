/*
 * Holds the city generation settings and a climate block, and moves them between three places: an
 * XML string, a CScapePTW scene object and UI forms. FromXML and ToXML use the same short tag
 * names, so a string written by ToXML can be read back by FromXML. The overloads without arguments
 * use the cScape field, which is stored by FromCScapePTW(CScapePTW). One of those calls must
 * happen before ToCScapePTW() or FromCScapePTW() is used.
 */
using System.Linq;
using System.Text;
using UnityEngine;

public class CityDataPTW
{
    public  int RandomSeed;
    public  int BlocksX;
    public  int BlocksZ;
    public  int MinDistance;
    public  int MaxDistance;
    public  int RiverPosition;
    public CScapeClinaData ClimaData = new CScapeClinaData();
    public CScapePTW cScape;
    public long CityID = -1;

    /// <summary>
    /// ClimaData is initialised with the street and building materials before anything else. A new
    /// instance gets a fresh numeric key as its CityID.
    /// </summary>
    public CityDataPTW(Material MaterialCalles, Material MaterialEdificios)
    {
        ClimaData.Init(MaterialCalles, MaterialEdificios);
        if (CityID == -1)
        {
            CityID = helperPTW.DameKeyNumerica();
        }
    }

    /// <summary>
    /// Any tag that is missing falls back to the default "0". A missing ID therefore gives CityID
    /// 0, not the -1 set by the field initialiser. The tag "BY" holds BlocksZ, the same tag ToXML
    /// writes.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        RandomSeed = XML.Nodo("RS", "", "0").ToINT();
        BlocksX = XML.Nodo("BX", "", "0").ToINT();
        BlocksZ = XML.Nodo("BY", "", "0").ToINT();
        MinDistance = XML.Nodo("MD", "", "0").ToINT();
        MaxDistance = XML.Nodo("MAD", "", "0").ToINT();
        RiverPosition = XML.Nodo("RP", "", "0").ToINT();
        CityID = XML.Nodo("ID", "", "0").ToLong();
        // The climate settings read their own values from the content of the "CW" node.
        ClimaData.FromXML(XML.Nodo("CW", "", "0"));
    }

    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("RS", RandomSeed);
        XML.CrearNodo("BX", BlocksX);
        XML.CrearNodo("BY", BlocksZ);
        XML.CrearNodo("MD", MinDistance);
        XML.CrearNodo("MAD", MaxDistance);
        XML.CrearNodo("RP", RiverPosition);
        XML.CrearNodo("ID", CityID);
        // The climate XML is appended inside the same buffer, so it ends up nested under the
        // closing "CityData" node.
        XML.XML.Append(ClimaData.ToXML());
        return  XML.CrearNodoFinal("CityData", XML.XML);
    }

    public  void FromCScapePTW()
    {
        FromCScapePTW(cScape);
    }
    /// <summary>
    /// Stores the scene object as well as copying its values, so the overloads without arguments
    /// can use it later. The climate data is read from cScape.CityData, which must not be null
    /// here.
    /// </summary>
    public  void FromCScapePTW(CScapePTW cScape)
    {
        this.cScape = cScape;
        RandomSeed = cScape.RandomSeed;
        BlocksX = cScape.BlocksX;
        BlocksZ = cScape.BlocksZ;
        MinDistance = cScape.MinDistance;
        MaxDistance = cScape.MaxDistance;
        RiverPosition = cScape.RiverPosition;
        ClimaData = cScape.CityData.ClimaData;
    }

    public  void ToCScapePTW()
    {
        ToCScapePTW(cScape);
    }
    /// <summary>
    /// Writes the values back in the opposite direction, including the climate data into
    /// cScape.CityData.
    /// </summary>
    public void ToCScapePTW( CScapePTW cScape)
    {
        cScape.RandomSeed = RandomSeed;
        cScape.BlocksX = BlocksX;
        cScape.BlocksZ = BlocksZ;
        cScape.MinDistance = MinDistance;
        cScape.MaxDistance = MaxDistance;
        cScape.RiverPosition = RiverPosition;
        cScape.CityData.ClimaData = ClimaData;
    }

}
