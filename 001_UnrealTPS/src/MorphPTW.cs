/*
 * Wraps one character morph with a name, display name and optional ping-pong animation, keeping a
 * cached value in step with the underlying Morph. It is serialized as a "MorphPTW" node and
 * blended between snapshots by Interpolar_Especifico. Each frame it is either driven by
 * UpdateASync or reapplied by Update.
 */
using MORPH3D.FOUNDATIONS;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class MorphPTW
{
    public string displayName;
    public string MorphName;
    public Morph Morph;
    public MorphAvanzadoPTW MorphAvanzadoPTW = new MorphAvanzadoPTW();

    public float value
    {
        get { return _value; }
        // Any value above zero marks both the Morph and this wrapper attached; zero or below
        // detaches them.
        set
        {
            Morph.value = value;
            Morph.attached = value>0;
            _value = value;
            attached = value > 0;
        }
    }
    private float _value;

    public bool attached = false;
    public Morph3DPTW Morph3DPTW;

    public MorphPTW(MorphPTW morphPTW)
    {
        // Copies only the name, the Morph reference and the owner; value and animation settings
        // stay at defaults, which Clone then fills.
        crear(morphPTW.MorphName, morphPTW.Morph, morphPTW.Morph3DPTW);
    }

    public MorphPTW(string Nombre, Morph morph, Morph3DPTW Morph3DPTW)
    {
        crear(Nombre, morph, Morph3DPTW);
    }
    public MorphPTW(string Nombre,  Morph3DPTW Morph3DPTW)
    {
        // Looks up the live Morph by name on the character.
        crear(Nombre, Morph3DPTW.DameMorph(Nombre), Morph3DPTW);
    }

    public void crear(string Nombre, Morph morph, Morph3DPTW Morph3DPTW)
    {
        MorphName = Nombre;
        Morph = morph;
       
        this.Morph3DPTW = Morph3DPTW;
        displayName = morph.displayName;
    }
    internal void Interpolar_Especifico(MorphPTW MorphFrom, List<MorphPTW> MorphsTo, float porcentajeSUBsegmento, EaseType tweenType)
    {
        var MorphPTW = MorphsTo.Find(e=>e.MorphName == MorphFrom.MorphName);
        if (MorphPTW != null)
        {
            // A morph missing from the target list fades toward zero instead.
            value = FloatPTW.Lerp(MorphFrom.value, MorphPTW.value, porcentajeSUBsegmento, tweenType);
            
        }
        else
        {
            value = FloatPTW.Lerp(MorphFrom.value, 0, porcentajeSUBsegmento, tweenType);
        }
    }

    internal StringBuilder ToXML()
    {
        var PTW = new PTW_XML();
        PTW.CrearNodo("mn", MorphName);
        PTW.CrearNodo("dn", displayName);
        PTW.XML.Append(MorphAvanzadoPTW.ToXML());
        PTW.CrearNodo("v", value);
        
        return PTW.CrearNodoFinal("MorphPTW", PTW.XML);
    }

    internal void FromXML(string xml)
    {

        var PTW = new PTW_XML(xml);
        
        MorphName= PTW.Nodo("mn");
        displayName = PTW.Nodo("dn");   
        MorphAvanzadoPTW.FromXML(PTW.Nodo("Mav"));
        // Goes through the value setter, so loading also writes the value to the live Morph.
        value = PTW.Nodo("v").ToFloat();
       
    }

    internal MorphPTW Clone()
    {
        // The clone shares the same Morph object, so setting its value below also writes to that
        // morph.
        var MorphPTW = new MorphPTW(this);
        var morphNuevo = new Morph();
        MorphPTW.value = value;
        MorphPTW.MorphAvanzadoPTW = MorphAvanzadoPTW.Clone();
        return MorphPTW;
    }

 

    public void UpdateASync()
    {
        MorphAvanzadoPTW.Update();

        Morph.value = MorphAvanzadoPTW.valor;
        value = MorphAvanzadoPTW.valor;

    }
    internal void Update()
    {
        // Reapplies the cached value without touching the attached flags.
        Morph.value = value;
    }
}
