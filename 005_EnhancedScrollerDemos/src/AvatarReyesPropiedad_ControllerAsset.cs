/*
 * Synchronizes a rigged avatar with an AvatarReyesPropiedad. Init finds out which of four maker
 * components the object has and records the kind in Tipo. Assigning PropiedadActiva, whether
 * directly or through ToAsset, AplicarTo or XML loading, copies the property's AvatarReyesData
 * into that maker and calls ResetModel. FromAsset copies in the other direction, from the maker's
 * current fields into the property's data. ToXML_Especifico and FromXML_Especifico store the
 * active property under nested AvatarReyesPropiedad_Esp and PropActiva nodes. Init must run before
 * any transfer, because both directions switch on Tipo and do nothing while it is Null.
 */
using System;
using System.Text;
using UnityEngine;

public class AvatarReyesPropiedad_ControllerAsset : ControllerAssets
{
    
    /// <summary>
    /// Init assigns only the first maker found, so for a given object just one of these four is set
    /// by this class.
    /// </summary>
    public FemaleTPPrefabMaker FemaleMaker;
    public MaleTPPrefabMaker MaleMaker;
    public BoyTKPrefabMaker BoyMaker;
    public GirlTKPrefabMaker GirlMaker;
    /// <summary>
    /// Selects which maker both copy methods use; while it is Null, every transfer is a no-op.
    /// </summary>
    public TipoAvatarReyes Tipo= TipoAvatarReyes.Null;
    public AvatarReyesPropiedad PropiedadActiva
    {
        get
        {
            // Reading the property never returns null: the first read creates an empty
            // AvatarReyesPropiedad and stores it in the base slot.
            if (base.PropiedadActiva == null)
            {
                AvatarReyesPropiedad propiedadActiva1 = new AvatarReyesPropiedad(null);
                base.PropiedadActiva = propiedadActiva1;
            }
            return (AvatarReyesPropiedad) base.PropiedadActiva;
        }
        set
        {
            // The makers are refreshed only when the slot is empty or the new value does not
            // compare equal, so assigning an equal property again does not rebuild the model.
            if (base.PropiedadActiva == null || !base.PropiedadActiva.Equals(value))
            {
                base.PropiedadActiva = value;
                RefreshPropiedadActiva();
                // The dirty flag is cleared only after the refresh, which makes the property
                // compare equal again for later assignments.
                base.PropiedadActiva.isDirty = false;
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        // A BoxCollider on this object is destroyed at once, not at the end of the frame, so later
        // code in the same Awake cycle no longer finds it.
        BoxCollider box_col = GetComponent<BoxCollider>();
        if(box_col != null)
        {
            DestroyImmediate(box_col);
            DebugPTW.Log("Destruyo el BOX Collider");
        }
    }

    /// <summary>
    /// Pushes the active property's data into the maker that matches Tipo and then rebuilds it.
    /// Each kind copies a different subset: Man copies everything, including the beard; Woman
    /// copies everything except the beard fields; Boy and Girl copy only parts, glasses, hat (Girl
    /// also legs) and the material indexes. Fields outside a kind's subset keep whatever the maker
    /// already held. An unmatched Tipo, including Null, falls through the switch and changes
    /// nothing.
    /// </summary>
    private void RefreshPropiedadActiva()
    {

       AvatarReyesData avatardata=PropiedadActiva.AvatarReyesData;
        #region
        switch (Tipo)
        {
            case TipoAvatarReyes.Man:
                MaleMaker.hair = avatardata.hair;
                MaleMaker.chest = avatardata.chest;
                MaleMaker.legs = avatardata.legs;
                MaleMaker.feet = avatardata.feet;
                MaleMaker.tie = avatardata.tie;
                MaleMaker.jacket = avatardata.jacket;
                MaleMaker.tieactive = avatardata.tieactive;
                MaleMaker.tieactivecolor = avatardata.tieactivecolor;
                MaleMaker.glassesactive = avatardata.glassesactive;
                MaleMaker.elder = avatardata.elder;
                MaleMaker.legsactive = avatardata.legsactive;
                MaleMaker.jacketactive = avatardata.jacketactive;
                MaleMaker.hatactive = avatardata.hatactive;
                MaleMaker.beardactive=avatardata.beardactive;
                MaleMaker.haircoloractive = avatardata.haircoloractive;
                MaleMaker.beard=avatardata.beard;
                MaleMaker.beardactive=avatardata.beardactive;
                // The material slot indexes map one to one onto the maker's fields, except that
                // MATHat_Index goes to the maker's MatHat_Index.
                MaleMaker.MATSkins_Index = avatardata.MATSkins_Index;
                MaleMaker.MAThair_Index = avatardata.MAThair_Index;
                MaleMaker.MATGlasses_Index = avatardata.MATGlasses_Index;
                MaleMaker.MATDress_Index = avatardata.MATDress_Index;
                MaleMaker.MATTshirt_Index = avatardata.MATTshirt_Index;
                MaleMaker.MATEyes_Index = avatardata.MATEyes_Index;
                MaleMaker.MATJacket_Index = avatardata.MATJacket_Index;
                MaleMaker.MATSweater_Index = avatardata.MATSweater_Index;
                MaleMaker.MATLegs_Index = avatardata.MATLegs_Index;
                MaleMaker.MATFeet_Index = avatardata.MATFeet_Index;
                MaleMaker.MatHat_Index = avatardata.MATHat_Index;
                MaleMaker.MATBowtie_Index = avatardata.MATBowtie_Index;
                MaleMaker.MATTie_Index = avatardata.MATTie_Index;
                MaleMaker.MATteeth_Index = avatardata.MATteeth_Index;
                // ResetModel is called only after every field has been copied, so the maker
                // rebuilds from the complete set of values.
                MaleMaker.ResetModel();
                break;
            case TipoAvatarReyes.Boy:
                        // The Boy maker gets no tie, jacket, elder, legs, hair colour or beard
                        // values; those avatar fields are ignored for this kind.
                        BoyMaker.hair = avatardata.hair;
                        BoyMaker.chest = avatardata.chest;
                        BoyMaker.legs = avatardata.legs;
                        BoyMaker.feet = avatardata.feet;
                        BoyMaker.glassesactive = avatardata.glassesactive;
                        BoyMaker.hatactive = avatardata.hatactive;
                        BoyMaker.MATSkins_Index = avatardata.MATSkins_Index;
                        BoyMaker.MAThair_Index = avatardata.MAThair_Index;
                        BoyMaker.MATGlasses_Index = avatardata.MATGlasses_Index;
                        BoyMaker.MATDress_Index = avatardata.MATDress_Index;
                        BoyMaker.MATTshirt_Index = avatardata.MATTshirt_Index;
                        BoyMaker.MATEyes_Index = avatardata.MATEyes_Index;
                        BoyMaker.MATJacket_Index = avatardata.MATJacket_Index;
                        BoyMaker.MATSweater_Index = avatardata.MATSweater_Index;
                        BoyMaker.MATLegs_Index = avatardata.MATLegs_Index;
                        BoyMaker.MATFeet_Index = avatardata.MATFeet_Index;
                        BoyMaker.MatHat_Index = avatardata.MATHat_Index;
                        BoyMaker.MATBowtie_Index = avatardata.MATBowtie_Index;
                        BoyMaker.MATTie_Index = avatardata.MATTie_Index;
                        BoyMaker.MATteeth_Index = avatardata.MATteeth_Index;
                        BoyMaker.ResetModel();
                break;
            case TipoAvatarReyes.Girl:
                    // Girl adds legsactive to the Boy subset; the tie, jacket, elder, hair colour
                    // and beard values are not copied.
                    GirlMaker.hair = avatardata.hair;
                    GirlMaker.chest = avatardata.chest;
                    GirlMaker.legs = avatardata.legs;
                    GirlMaker.feet = avatardata.feet;
                    GirlMaker.glassesactive = avatardata.glassesactive;
                    GirlMaker.legsactive = avatardata.legsactive;
                    GirlMaker.hatactive = avatardata.hatactive;
                    GirlMaker.MATSkins_Index = avatardata.MATSkins_Index;
                    GirlMaker.MAThair_Index = avatardata.MAThair_Index;
                    GirlMaker.MATGlasses_Index = avatardata.MATGlasses_Index;
                    GirlMaker.MATDress_Index = avatardata.MATDress_Index;
                    GirlMaker.MATTshirt_Index = avatardata.MATTshirt_Index;
                    GirlMaker.MATEyes_Index = avatardata.MATEyes_Index;
                    GirlMaker.MATJacket_Index = avatardata.MATJacket_Index;
                    GirlMaker.MATSweater_Index = avatardata.MATSweater_Index;
                    GirlMaker.MATLegs_Index = avatardata.MATLegs_Index;
                    GirlMaker.MATFeet_Index = avatardata.MATFeet_Index;
                    GirlMaker.MatHat_Index = avatardata.MATHat_Index;
                    GirlMaker.MATBowtie_Index = avatardata.MATBowtie_Index;
                    GirlMaker.MATTie_Index = avatardata.MATTie_Index;
                    GirlMaker.MATteeth_Index = avatardata.MATteeth_Index;
                    GirlMaker.ResetModel();
                break;
            case TipoAvatarReyes.Woman:
                // Woman copies the same switches as Man except beardactive and beard, which stay
                // at the maker's own values.
                FemaleMaker.hair = avatardata.hair;
                FemaleMaker.chest = avatardata.chest;
                FemaleMaker.legs = avatardata.legs;
                FemaleMaker.feet = avatardata.feet;
                FemaleMaker.tie = avatardata.tie;
                FemaleMaker.jacket = avatardata.jacket;
                FemaleMaker.tieactive = avatardata.tieactive;
                FemaleMaker.tieactivecolor = avatardata.tieactivecolor;
                FemaleMaker.glassesactive = avatardata.glassesactive;
                FemaleMaker.elder = avatardata.elder;
                FemaleMaker.legsactive = avatardata.legsactive;
                FemaleMaker.jacketactive = avatardata.jacketactive;
                FemaleMaker.hatactive = avatardata.hatactive;
                FemaleMaker.haircoloractive = avatardata.haircoloractive;

                FemaleMaker.MATSkins_Index = avatardata.MATSkins_Index;
                FemaleMaker.MAThair_Index = avatardata.MAThair_Index;
                FemaleMaker.MATGlasses_Index = avatardata.MATGlasses_Index;
                FemaleMaker.MATDress_Index = avatardata.MATDress_Index;
                FemaleMaker.MATTshirt_Index = avatardata.MATTshirt_Index;
                FemaleMaker.MATEyes_Index = avatardata.MATEyes_Index;
                FemaleMaker.MATJacket_Index = avatardata.MATJacket_Index;
                FemaleMaker.MATSweater_Index = avatardata.MATSweater_Index;
                FemaleMaker.MATLegs_Index = avatardata.MATLegs_Index;
                FemaleMaker.MATFeet_Index = avatardata.MATFeet_Index;
                FemaleMaker.MatHat_Index = avatardata.MATHat_Index;
                FemaleMaker.MATBowtie_Index = avatardata.MATBowtie_Index;
                FemaleMaker.MATTie_Index = avatardata.MATTie_Index;
                FemaleMaker.MATteeth_Index = avatardata.MATteeth_Index;
                FemaleMaker.ResetModel();
                break;
            
        }
        #endregion
    }
        /// <summary>
        /// Detection runs in a fixed order, Female, Male, Boy, Girl, and stops at the first maker
        /// found among the object's children. If an object has both a Female and a Male maker, it
        /// is classed as Woman. When none is found, an error is logged, Tipo keeps its earlier
        /// value (Null on a fresh instance) and Inicializado is still set to true.
        /// </summary>
        internal void Init(GameObject objeto)
    {


        Objeto = objeto;
        FemaleMaker = objeto.GetComponentInChildren<FemaleTPPrefabMaker>();
        if(FemaleMaker== null)
        {
            MaleMaker = objeto.GetComponentInChildren<MaleTPPrefabMaker>();
            if (MaleMaker == null)
            {
                BoyMaker = objeto.GetComponentInChildren<BoyTKPrefabMaker>();
                if (BoyMaker == null)
                {
                    GirlMaker = objeto.GetComponentInChildren<GirlTKPrefabMaker>();
                    if (GirlMaker == null)
                    {
                    DebugPTW.logError("Avatar sin Género!!! ,-)");
                    }
                    else
                    {
                        Tipo = TipoAvatarReyes.Girl;
                    }
                   
                }
                else
                {
                    Tipo = TipoAvatarReyes.Boy;
                }
            }
            else
            {
                Tipo = TipoAvatarReyes.Man;
            }

           
        }
        else
        {
            Tipo = TipoAvatarReyes.Woman;
        }

        Inicializado = true;
    }





    /// <summary>
    /// Reads the maker for the current Tipo into the given property's AvatarReyesData in place and
    /// stamps the data's Tipo with the same kind. The explicit cast throws InvalidCastException for
    /// any other property type. Data fields outside the kind's subset are left as they were, so a
    /// Boy read keeps any earlier tie or beard values.
    /// </summary>
    internal void FromAsset(PropiedadObjetoPTW AvatarReyesPropiedad_Prop)
    {
        AvatarReyesData avatardata = ((AvatarReyesPropiedad)AvatarReyesPropiedad_Prop).AvatarReyesData;
        switch (Tipo)
        {
            case TipoAvatarReyes.Man:
                // Tipo is recorded so the data names the kind of avatar it was read from.
                avatardata.Tipo = TipoAvatarReyes.Man;
                avatardata.hair = MaleMaker.hair;
                avatardata.chest = MaleMaker.chest;
                avatardata.legs = MaleMaker.legs;
                avatardata.feet = MaleMaker.feet;
                avatardata.tie = MaleMaker.tie;
                avatardata.jacket = MaleMaker.jacket;
                avatardata.tieactive = MaleMaker.tieactive;
                avatardata.tieactivecolor = MaleMaker.tieactivecolor;
                avatardata.glassesactive = MaleMaker.glassesactive;
                avatardata.elder = MaleMaker.elder;
                avatardata.jacketactive = MaleMaker.jacketactive;
                avatardata.hatactive = MaleMaker.hatactive;
                avatardata.beardactive=MaleMaker.beardactive;
                avatardata.haircoloractive = MaleMaker.haircoloractive;
                avatardata.legsactive = MaleMaker.legsactive;
                avatardata.beard=MaleMaker.beard;

                avatardata.MATSkins_Index = MaleMaker.MATSkins_Index;
                avatardata.MAThair_Index = MaleMaker.MAThair_Index;
                avatardata.MATGlasses_Index = MaleMaker.MATGlasses_Index;
                avatardata.MATDress_Index = MaleMaker.MATDress_Index;
                avatardata.MATTshirt_Index = MaleMaker.MATTshirt_Index;
                avatardata.MATEyes_Index = MaleMaker.MATEyes_Index;
                avatardata.MATJacket_Index = MaleMaker.MATJacket_Index;
                avatardata.MATSweater_Index = MaleMaker.MATSweater_Index;
                avatardata.MATLegs_Index = MaleMaker.MATLegs_Index;
                avatardata.MATFeet_Index = MaleMaker.MATFeet_Index;
                avatardata.MATHat_Index = MaleMaker.MatHat_Index;
                avatardata.MATBowtie_Index = MaleMaker.MATBowtie_Index;
                avatardata.MATTie_Index = MaleMaker.MATTie_Index;
                avatardata.MATteeth_Index = MaleMaker.MATteeth_Index;
              break;
            case TipoAvatarReyes.Boy:
              avatardata.Tipo = TipoAvatarReyes.Boy;
              avatardata.hair = BoyMaker.hair;
              avatardata.chest = BoyMaker.chest;
              avatardata.legs = BoyMaker.legs;
              avatardata.feet = BoyMaker.feet;
              avatardata.glassesactive = BoyMaker.glassesactive;
              avatardata.hatactive = BoyMaker.hatactive;
                        avatardata.MATSkins_Index = BoyMaker.MATSkins_Index;
                        avatardata.MAThair_Index = BoyMaker.MAThair_Index;
                        avatardata.MATGlasses_Index = BoyMaker.MATGlasses_Index;
                        avatardata.MATDress_Index = BoyMaker.MATDress_Index;
                        avatardata.MATTshirt_Index = BoyMaker.MATTshirt_Index;
                        avatardata.MATEyes_Index = BoyMaker.MATEyes_Index;
                        avatardata.MATJacket_Index = BoyMaker.MATJacket_Index;
                        avatardata.MATSweater_Index = BoyMaker.MATSweater_Index;
                        avatardata.MATLegs_Index = BoyMaker.MATLegs_Index;
                        avatardata.MATFeet_Index = BoyMaker.MATFeet_Index;
                        // The maker's MatHat_Index is read back into MATHat_Index, mirroring the
                        // forward copy.
                        avatardata.MATHat_Index = BoyMaker.MatHat_Index;
                        avatardata.MATBowtie_Index = BoyMaker.MATBowtie_Index;
                        avatardata.MATTie_Index = BoyMaker.MATTie_Index;
                        avatardata.MATteeth_Index = BoyMaker.MATteeth_Index;
                        break;
            case TipoAvatarReyes.Girl:
              avatardata.Tipo = TipoAvatarReyes.Girl;
              avatardata.hair = GirlMaker.hair;
              avatardata.chest = GirlMaker.chest;
              avatardata.legs = GirlMaker.legs;
              avatardata.feet = GirlMaker.feet;
              avatardata.glassesactive = GirlMaker.glassesactive;
              avatardata.legsactive = GirlMaker.legsactive;
              avatardata.hatactive = GirlMaker.hatactive;
              avatardata.MATSkins_Index = GirlMaker.MATSkins_Index;
              avatardata.MAThair_Index = GirlMaker.MAThair_Index;
              avatardata.MATGlasses_Index = GirlMaker.MATGlasses_Index;
              avatardata.MATDress_Index = GirlMaker.MATDress_Index;
              avatardata.MATTshirt_Index = GirlMaker.MATTshirt_Index;
              avatardata.MATEyes_Index = GirlMaker.MATEyes_Index;
              avatardata.MATJacket_Index = GirlMaker.MATJacket_Index;
              avatardata.MATSweater_Index = GirlMaker.MATSweater_Index;
              avatardata.MATLegs_Index = GirlMaker.MATLegs_Index;
              avatardata.MATFeet_Index = GirlMaker.MATFeet_Index;
              avatardata.MATHat_Index = GirlMaker.MatHat_Index;
              avatardata.MATBowtie_Index = GirlMaker.MATBowtie_Index;
              avatardata.MATTie_Index = GirlMaker.MATTie_Index;
              avatardata.MATteeth_Index = GirlMaker.MATteeth_Index;
              break;
            case TipoAvatarReyes.Woman:
              avatardata.Tipo =TipoAvatarReyes.Woman;
              avatardata.hair = FemaleMaker.hair;
              avatardata.chest = FemaleMaker.chest;
              avatardata.legs = FemaleMaker.legs;
              avatardata.feet = FemaleMaker.feet;
              avatardata.tie = FemaleMaker.tie;
              avatardata.jacket = FemaleMaker.jacket;
              avatardata.tieactive = FemaleMaker.tieactive;
              avatardata.tieactivecolor = FemaleMaker.tieactivecolor;
              avatardata.glassesactive = FemaleMaker.glassesactive;
              avatardata.elder = FemaleMaker.elder;
              avatardata.jacketactive = FemaleMaker.jacketactive;
              avatardata.hatactive = FemaleMaker.hatactive;
              avatardata.legsactive = FemaleMaker.legsactive;
              avatardata.haircoloractive = FemaleMaker.haircoloractive;

              avatardata.MATSkins_Index = FemaleMaker.MATSkins_Index;
              avatardata.MAThair_Index = FemaleMaker.MAThair_Index;
              avatardata.MATGlasses_Index = FemaleMaker.MATGlasses_Index;
              avatardata.MATDress_Index = FemaleMaker.MATDress_Index;
              avatardata.MATTshirt_Index = FemaleMaker.MATTshirt_Index;
              avatardata.MATEyes_Index = FemaleMaker.MATEyes_Index;
              avatardata.MATJacket_Index = FemaleMaker.MATJacket_Index;
              avatardata.MATSweater_Index = FemaleMaker.MATSweater_Index;
              avatardata.MATLegs_Index = FemaleMaker.MATLegs_Index;
              avatardata.MATFeet_Index = FemaleMaker.MATFeet_Index;
              avatardata.MATHat_Index = FemaleMaker.MatHat_Index;
              avatardata.MATBowtie_Index = FemaleMaker.MATBowtie_Index;
              avatardata.MATTie_Index = FemaleMaker.MATTie_Index;
              avatardata.MATteeth_Index = FemaleMaker.MATteeth_Index;
                break;
        }
        
    }

    /// <summary>
    /// Goes through the property setter, so the maker is refreshed only when the setter's
    /// empty-or-not-equal check passes.
    /// </summary>
    internal void ToAsset(AvatarReyesPropiedad Propiedad)
    {
        PropiedadActiva = Propiedad;
    }




    /// <summary>
    /// Refreshes the active property from the maker and returns that same instance, not a copy.
    /// </summary>
    internal AvatarReyesPropiedad FromAsset()
    {
        if(PropiedadActiva==null)
        {
            PropiedadActiva=new AvatarReyesPropiedad(null);
        }
        FromAsset(PropiedadActiva); 
        return PropiedadActiva;
    }

    public override StringBuilder ToXML_Especifico()
    {
        PTW_XML xmlEsp = new PTW_XML();
        // Reading PropiedadActiva here creates an empty property if none was set before.
        if (PropiedadActiva != null)
        {
            // The property's own XML is nested as PropActiva inside the AvatarReyesPropiedad_Esp
            // wrapper, the structure that FromXML_Especifico reads back.
            xmlEsp.CrearNodo("PropActiva", PropiedadActiva.ToXML(), true);
            return xmlEsp.CrearNodoFinal("AvatarReyesPropiedad_Esp", xmlEsp.XML);
        }
        return xmlEsp.CrearNodoFinal("AvatarReyesPropiedad_Esp");
    }

    /// <summary>
    /// Lets the base class read its part first. It then looks up the AvatarReyesPropiedad_Esp node
    /// and, inside it, the PropActiva node, treating the fallback result "0" as absent at either
    /// level. When both nodes are found, it loads the active property and reapplies it to the
    /// maker.
    /// </summary>
    public override void FromXML_Especifico(StringBuilder xml)
    {
        base.FromXML_Especifico(xml);
        string nodo = new PTW_XML(xml).Nodo("AvatarReyesPropiedad_Esp", "", "0", true, false, false);
        if (nodo != "0")
        {
            nodo = new PTW_XML(nodo).Nodo("PropActiva", "", "0", true, false, false);
            if (nodo != "0")
            {
                // The property is loaded in place and marked dirty before reassignment. Although it
                // is the same instance, Equals never matches a dirty argument, so the setter still
                // refreshes the makers and clears the dirty flag.
                PropiedadActiva.FromXML(new StringBuilder(nodo));
                PropiedadActiva.isDirty = true;
                ToAsset(PropiedadActiva);
            }
        }
    }

   
    public override void AplicarTo(PropiedadObjetoPTW propiedad)
    {
        // The base handling runs before the setter, which then casts the argument and refreshes
        // the maker; a non-AvatarReyesPropiedad argument throws at the cast.
        base.AplicarTo(propiedad);
        PropiedadActiva = (AvatarReyesPropiedad)propiedad;
    }

   
}
