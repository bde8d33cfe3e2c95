/*
 * A plain, serializable-looking holder for one avatar's look: part choices, on/off switches and
 * material slot indexes. AvatarReyesPropiedad_ControllerAsset copies these fields into the
 * matching maker component and reads them back from it, one field at a time.
 */
using UnityEngine;




public class AvatarReyesData
{
    public bool elder;
    public int hair;
    public int chest;
    public int legs;
    public int feet;
    public int tie;
    public int jacket;
    public bool tieactive;
    public bool tieactivecolor;
    public bool glassesactive;
    public bool jacketactive;
    public bool hatactive;
    public bool legsactive;
    public bool haircoloractive;
    /// <summary>
    /// Stays Null until FromAsset stamps in the kind that Init detected.
    /// </summary>
    public TipoAvatarReyes Tipo = TipoAvatarReyes.Null;


    //Materiales
    public int MATSkins_Index;
    public int MAThair_Index;
    public int MATGlasses_Index;
    public int MATDress_Index;
    public int MATTshirt_Index;
    public int MATEyes_Index;
    public int MATJacket_Index;
    public int MATSweater_Index;
    public int MATLegs_Index;
    public int MATFeet_Index;
    public int MATHat_Index;
    public int MATBowtie_Index;
    public int MATTie_Index;
    public int MATteeth_Index;

    public bool beardactive;
    /// <summary>
    /// Defaults to all ones; only the Man transfer copies it.
    /// </summary>
    public Vector4 beard = new Vector4(1, 1, 1, 1);
}
