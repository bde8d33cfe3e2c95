// Stand-in for Toon People / Toon Kids: the members their prefab makers share (the kids' set; ToonAdultPrefabMaker adds the
// adults'). Plain: the pick methods change nothing here. Written from the scripts' calls.
using UnityEngine;

public abstract class ToonPrefabMaker : MonoBehaviour
{
    public int hair;
    public int chest;
    public int legs;
    public int feet;
    public bool glassesactive;
    public bool hatactive;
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
    public int MatHat_Index;
    public int MATBowtie_Index;
    public int MATTie_Index;
    public int MATteeth_Index;
    public void ResetModel() { }
    public void Nexthatcolor(int arg0) { }
    public void Nexthair() { }
    public void Prevhair() { }
    public void Nexthaircolor(int arg0) { }
    public void Nextskincolor(int arg0) { }
    public void Nexteyescolor(int arg0) { }
    public void Nextglasses(int arg0) { }
    public void Prevchest() { }
    public void Nextchest() { }
    public void Nextteethcolor(int arg0) { }
    public void Nextchestcolor(int arg0) { }
    public void Nextlegs() { }
    public void Prevlegs() { }
    public void Nextlegscolor(int arg0) { }
    public void Nextfeet() { }
    public void Prevfeet() { }
    public void Randomize() { }
    public void Nextfeetcolor(int arg0) { }
}

public abstract class ToonAdultPrefabMaker : ToonPrefabMaker
{
    public int tie;
    public int jacket;
    public bool tieactive;
    public bool tieactivecolor;
    public bool elder;
    public bool jacketactive;
    public bool haircoloractive;
    public bool legsactive;
    public void Nexthat() { }
    public void Prevhat() { }
    public void Prevjacket() { }
    public void Nextjacket() { }
    public void Nextjacketcolor(int arg0) { }
    public void Nexttie() { }
    public void Prevtie() { }
    public void Nexttiecolor(int arg0) { }
}
