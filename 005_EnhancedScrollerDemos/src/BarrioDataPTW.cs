/*
 * Holds one district's street and building settings as plain fields and moves them between three
 * forms: a compact XML string, a StreetModifier component, and another instance of this class.
 * FromStreetModifier reads the component, ToStreetModifier writes it back, and ToXML and FromXML
 * serialize the same fields under short tag names, so each tag in a CrearNodo call must match the
 * one read in FromXML. CopyFrom goes through that XML round trip, so only serialized fields are
 * copied.
 */
using CScape;
using PorralCore;

using System.Text;
using UnityEngine;

public class BarrioDataPTW
{
  /// <summary>
  /// The component last read by FromStreetModifier; it is not written to XML, so CopyFrom and
  /// FromXML leave it unchanged.
  /// </summary>
  public StreetModifier BarrioActivo;
  public int MaterialID1 = 0;
  public int MaterialID2 = 0;
  public int MaterialID3 = 0;
  public int MaterialSideWalk = 0;
  public int MaterialRoadID = 0;
  public int SideWalkSize = 0;
  public int MinFloors = 0;
  public int MaxFloors = 0;
  public bool  BarrioGraffiti = false;
  public bool BarrioAdvertising = false;
  public bool ShopsLights = false;
  public int OffsetX = 0, OffsetZ = 0;
  public bool CrearEdificios = false, CrearDetalles = false, CrearBusStops = false, HideStreet = false;
  public int blockWidth, sectionWidth, blockDepth, sectionDepth, slitRB, slitLF;

  /// <summary>
  /// Each tag missing from the XML falls back to "0", so an absent value reads as 0 or false rather
  /// than failing. Tag names pair with ToXML; for example slitLF is stored under "LD", not "LF".
  /// </summary>
  public void FromXML(string xml)
  {
    PTW_XML ptwxml = new PTW_XML(xml);
    CrearDetalles = ptwxml.Nodo("CD", "", "0").ToBool();
    CrearEdificios = ptwxml.Nodo("CE", "", "0").ToBool();
    CrearBusStops = ptwxml.Nodo("CBS", "", "0").ToBool();
    MaterialID1 = ptwxml.Nodo("M1", "", "0").ToINT();
    MaterialID2 = ptwxml.Nodo("M2", "", "0").ToINT();
    MaterialID3 = ptwxml.Nodo("M3", "", "0").ToINT();
    MaterialSideWalk = ptwxml.Nodo("MSW", "", "0").ToINT();
    MaterialRoadID = ptwxml.Nodo("MRID", "", "0").ToINT();
    SideWalkSize = ptwxml.Nodo("SWS", "", "0").ToINT();
    MinFloors = ptwxml.Nodo("MF", "", "0").ToINT();
    MaxFloors = ptwxml.Nodo("MaF", "", "0").ToINT();
    BarrioGraffiti = ptwxml.Nodo("G", "", "0").toBool();
    BarrioAdvertising = ptwxml.Nodo("A", "", "0").toBool();
    ShopsLights = ptwxml.Nodo("SL", "", "0").toBool();
    OffsetX = ptwxml.Nodo("OX", "", "0").ToINT();
    OffsetZ = ptwxml.Nodo("OZ", "", "0").ToINT();
    HideStreet = ptwxml.Nodo("HS", "", "0").toBool();
    blockWidth = ptwxml.Nodo("bw", "", "0").ToINT();
    sectionWidth = ptwxml.Nodo("sw", "", "0").ToINT();
    blockDepth = ptwxml.Nodo("bd", "", "0").ToINT();
    sectionDepth = ptwxml.Nodo("sd", "", "0").ToINT();
    slitRB = ptwxml.Nodo("RB", "", "0").ToINT();
    slitLF = ptwxml.Nodo("LD", "", "0").ToINT();
  }

  /// <summary>
  /// Writes the same 23 fields under the same tags that FromXML reads, then wraps the collected
  /// nodes in a "BrD" node and returns that builder.
  /// </summary>
  public StringBuilder ToXML()
  {
    PTW_XML ptwxml = new PTW_XML();
    ptwxml.CrearNodo("CD", CrearDetalles, true);
    ptwxml.CrearNodo("CE", CrearEdificios, true);
    ptwxml.CrearNodo("CBS", CrearBusStops, true);
    ptwxml.CrearNodo("M1", MaterialID1, true);
    ptwxml.CrearNodo("M2", MaterialID2, true);
    ptwxml.CrearNodo("M3", MaterialID3, true);
    ptwxml.CrearNodo("MSW", MaterialSideWalk, true);
    ptwxml.CrearNodo("MRID", MaterialRoadID, true);
    ptwxml.CrearNodo("SWS", SideWalkSize, true);
    ptwxml.CrearNodo("MF", MinFloors, true);
    ptwxml.CrearNodo("MaF", MaxFloors, true);
    ptwxml.CrearNodo("G", BarrioGraffiti, true);
    ptwxml.CrearNodo("A", BarrioAdvertising, true);
    ptwxml.CrearNodo("SL", ShopsLights, true);
    ptwxml.CrearNodo("OX", OffsetX, true);
    ptwxml.CrearNodo("OZ", OffsetZ, true);
    ptwxml.CrearNodo("HS", HideStreet, true);
    ptwxml.CrearNodo("bw", blockWidth, true);
    ptwxml.CrearNodo("sw", sectionWidth, true);
    ptwxml.CrearNodo("bd", blockDepth, true);
    ptwxml.CrearNodo("sd", sectionDepth, true);
    ptwxml.CrearNodo("RB", slitRB, true);
    ptwxml.CrearNodo("LD", slitLF, true);
    return ptwxml.CrearNodoFinal("BrD", ptwxml.XML);
  }

  /// <summary>
  /// BarrioActivo is replaced even when the element has no StreetModifier; in that case every other
  /// field keeps its previous value.
  /// </summary>
  public void FromStreetModifier(CScapeElementoPTW Barrio)
  {
    BarrioActivo = Barrio.StreetModifier;
    if (BarrioActivo == null)
         return;
    MaterialID1 = BarrioActivo.materialId1;
    MaterialID2 = BarrioActivo.materialId2;
    MaterialID3 = BarrioActivo.materialId3;
    MaterialSideWalk = BarrioActivo.sidewalkID;
    MaterialRoadID = BarrioActivo.streetID;
    SideWalkSize = BarrioActivo.sidewalkSize;
    // Casts truncate toward zero: Plantas of (3.7, 8.2) gives MinFloors 3 and MaxFloors 8, and the
    // same happens to the offsets and block sizes below.
    MinFloors = (int)BarrioActivo.Plantas.x;
    MaxFloors = (int)BarrioActivo.Plantas.y;
    BarrioGraffiti = BarrioActivo.useGraffiti;
    BarrioAdvertising = BarrioActivo.useAdvertising;
    ShopsLights = BarrioActivo.ShopLigths;
    OffsetX = (int)BarrioActivo.OffsetDetails.x;
    OffsetZ = (int)BarrioActivo.OffsetDetails.y;
    HideStreet = BarrioActivo.HideStreet;
    blockWidth = (int)BarrioActivo.blockWidth;
    sectionWidth = (int)BarrioActivo.sectionWidth;
    blockDepth = (int)BarrioActivo.blockDepth;
    sectionDepth = (int)BarrioActivo.sectionDepth;
    slitRB = (int)BarrioActivo.slitRB;
    slitLF = (int)BarrioActivo.slitLF;
    // The three creation flags come from the element's BarrioData, not from the StreetModifier,
    // and ToStreetModifier does not write them back.
    CrearDetalles= Barrio.BarrioData.CrearDetalles;
    CrearEdificios = Barrio.BarrioData.CrearEdificios;
    CrearBusStops = Barrio.BarrioData.CrearBusStops;

  }

  /// <summary>
  /// Pushes every field except the three creation flags onto the element's StreetModifier, which
  /// must exist because it is dereferenced directly.
  /// </summary>
  public void ToStreetModifier(CScapeElementoPTW Barrio)
  {
      //Rellenamos el streetModifier con los datos del XML
    StreetModifier StreetModifier = Barrio.StreetModifier;
    StreetModifier.materialId1 = MaterialID1;
    StreetModifier.materialId2 = MaterialID2;
    StreetModifier.materialId3 = MaterialID3;
    StreetModifier.sidewalkID =  MaterialSideWalk;
    StreetModifier.streetID = MaterialRoadID;
    StreetModifier.sidewalkSize = SideWalkSize;
    // Floors and offsets are packed back into Vector2 values as (min, max) and (x, z), the reverse
    // of FromStreetModifier.
    StreetModifier.Plantas = new Vector2(MinFloors, MaxFloors);
    StreetModifier.useGraffiti = BarrioGraffiti;
    StreetModifier.useAdvertising = BarrioAdvertising;
    StreetModifier.ShopLigths = ShopsLights;
    StreetModifier.OffsetDetails = new Vector2(OffsetX, OffsetZ);
    StreetModifier.HideStreet = HideStreet;
    StreetModifier.blockWidth = blockWidth;
    StreetModifier.sectionWidth = sectionWidth;
    StreetModifier.blockDepth = blockDepth;
    StreetModifier.sectionDepth = sectionDepth;
    StreetModifier.slitRB = slitRB;
    StreetModifier.slitLF = slitLF;
  }

  /// <summary>
  /// Serializes the source and parses it back into this instance, so CopyFrom(a) copies exactly the
  /// 23 XML fields and never BarrioActivo.
  /// </summary>
  internal void CopyFrom(BarrioDataPTW BarrioDataSource)
  {
    this.FromXML(BarrioDataSource.ToXML().ToString());
  }
}
