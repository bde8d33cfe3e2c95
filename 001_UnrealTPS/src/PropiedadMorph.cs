/*
 * Stores one snapshot of a character's look: eye vectors, cyclic and active morphs, sweat, skin,
 * iris colour, worn content packs and skin blend. Snapshots are written to and read from a
 * "PropiedadMorph" XML node, blended from two others by Interpolar_Especifico, deep-copied by
 * Clone, or partly copied from another snapshot by the *From methods. ContentPacksData_Dirty is
 * raised when a pack is added or the list is replaced during interpolation.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class PropiedadMorph
{

    public MorphOjosPTW MorphOjosPTW = new MorphOjosPTW();
    public List<MorphPTW> MorphsCiclicos = new List<MorphPTW>();
    public List<MorphPTW> MorphsActivos = new List<MorphPTW>();
    public float Sudor = 0;
    public long IDPielSeleccionada = 1;
    public long IDPielFrom = 1;
    public long IDPielTo = 1;
    public float porcentajeSUBsegmento = 0;
    internal Color32 IrisColor = new Color32(255, 255, 255, 255);
    public List<ContentPackData> ContentPacksData = new List<ContentPackData>();

    public bool ContentPacksData_Dirty = false;
    public float BlendSkin = 0;

    public StringBuilder ToXML()
    {
        var PTW = new PTW_XML();
        PTW.XML.Append(MorphOjosPTW.ToXML());
        var MoCiclos_ToXML = MorphsCiclicos_ToXML();
        // Cyclic and active morphs each go in a wrapper node holding one MorphPTW child per entry.
        PTW.CrearNodo("MoCiclos", MoCiclos_ToXML);
        MoCiclos_ToXML = MorphsActivos_ToXML();
        PTW.CrearNodo("MorphsActivos", MoCiclos_ToXML);
        PTW.CrearNodo("S", Sudor);
        PTW.CrearNodo("IDP", IDPielSeleccionada);
        PTW.CrearNodo("IRC", IrisColor);
        PTW.XML.Append(ContentPacks_ToXML());
        PTW.CrearNodo("BS", BlendSkin);
        // IDPielFrom, IDPielTo, porcentajeSUBsegmento and the eye TweenType argument of
        // interpolation are not written, so they are not kept across a save and load.
        return PTW.CrearNodoFinal("PropiedadMorph",  PTW.XML);
    }

    public StringBuilder MorphsCiclicos_ToXML( )
    {
        StringBuilder XML = new StringBuilder("");
        for (int i = 0; i < MorphsCiclicos.Count; i++)
        {
            XML.Append(MorphsCiclicos[i].ToXML());
        }
        return XML;
    }

    public StringBuilder MorphsActivos_ToXML()
    {
        StringBuilder XML = new StringBuilder("");
        for (int i = 0; i < MorphsActivos.Count; i++)
        {
            XML.Append(MorphsActivos[i].ToXML());
        }
        return XML;
    }

    public StringBuilder ContentPacks_ToXML()
    {
        StringBuilder XML = new StringBuilder("");
        for (int i = 0; i < ContentPacksData.Count; i++)
        {
            XML.Append(ContentPacksData[i].toXML());
        }
       

  
        var PTW = new PTW_XML(XML);
        // The concatenated CP nodes are wrapped in one CPS node, matching what
        // ContentPacks_FromXML reads.
        return PTW.CrearNodoFinal("CPS");
    }


    public void FromXML(string xml, Morph3DPTW Morph3DPTW, ContentPackManager_Controller ContentPackManager)
    {
        var PTW = new PTW_XML(xml);
        MorphOjosPTW.FromXML(PTW.NodotoStringBuilder("MO"));
        MorphCiclos_FromXML(PTW.Nodo("MoCiclos"), Morph3DPTW);
        MorphsActivos_FromXML(PTW.Nodo("MorphsActivos"), Morph3DPTW);
        // Sweat, skin id and iris colour pass their current value as text in Nodo's third
        // argument; BlendSkin passes none.
        Sudor = PTW.ToFloat(PTW.Nodo("S", "", Sudor.ToString()));
        IDPielSeleccionada = PTW.ToLong(PTW.Nodo("IDP", "", IDPielSeleccionada.ToString()));
        IrisColor = PTW.XMLtoColor32(PTW.Nodo("IRC", "", PTW.ColorToXML(IrisColor)));

        ContentPacks_FromXML(PTW.Nodo("CPS"), ContentPackManager);
        BlendSkin = PTW.Nodo("BS").ToFloat();
    }

    private void ContentPacks_FromXML(string xml, ContentPackManager_Controller ContentPackManager)
    {
        var PTW = new PTW_XML(xml);
        // One CP node is read ahead of the loop; each pass parses the node already read, then
        // fetches the next, stopping when the reader reports EOF.
        var PorNodo =PTW.Nodo("CP").ToStringBuilder();
        ContentPacksData.Clear();
        while (PTW.EOF == false)
        {
            var ContentPackData = new ContentPackData();
            ContentPackData.FromXML(PorNodo, ContentPackManager);
            // Entries go through ContentPacksAdd, so a repeated parent id and content id pair is
            // kept once and the dirty flag is raised.
            ContentPacksAdd(ContentPackData.IDContentPadre, ContentPackData.IDContent, ContentPackData.AnchorPointPropsSeleccionado);
            PorNodo=PTW.Nodo("CP").ToStringBuilder();
        }
    }

    public void MorphCiclos_FromXML(string xml, Morph3DPTW Morph3DPTW)
    {
        var PTW = new PTW_XML(xml);
        var PorNodoString = PTW.Nodo("MorphPTW");
        MorphsCiclicos.Clear();
        while (PTW.EOF == false)
        {
            var PTW1= new PTW_XML( PorNodoString);
            // The name is peeked from the child "mn" node first, so the wrapper binds to this
            // character's live Morph before FromXML fills the rest, which also writes the stored
            // value to that morph.
            var MorphPTW = new MorphPTW(PTW1.Nodo("mn"), Morph3DPTW);
            MorphPTW.FromXML(PorNodoString);
            PorNodoString = PTW.Nodo("MorphPTW");
            MorphsCiclicos.Add(MorphPTW);
        }
    }

    public void MorphsActivos_FromXML(string xml, Morph3DPTW Morph3DPTW)
    {
        var PTW = new PTW_XML(xml);
        var PorNodoString = PTW.Nodo("MorphPTW");
        MorphsActivos.Clear();
        while (PTW.EOF == false)
        {
            var PTW1 = new PTW_XML(PorNodoString);
            var MorphPTW = new MorphPTW(PTW1.Nodo("mn"), Morph3DPTW);
            MorphPTW.FromXML(PorNodoString);
            PorNodoString = PTW.Nodo("MorphPTW");
            MorphsActivos.Add(MorphPTW);
        }
    }

    public void Interpolar_Especifico(PropiedadMorph from1, PropiedadMorph to1, float porcentajeSUBsegmento, EaseType tweenType, bool CambiadoSegmento, List<MorphPTW> MorphsCiclicosActuales)
    {
        // Eye vectors ease with this snapshot's own MorphOjosPTW.TweenType, not the tweenType
        // argument.
        MorphOjosPTW.OjoDerecho = Vector3PTW.Lerp(from1.MorphOjosPTW.OjoDerecho, to1.MorphOjosPTW.OjoDerecho, porcentajeSUBsegmento, MorphOjosPTW.TweenType); ;

        MorphOjosPTW.OjoIzquierdo = Vector3PTW.Lerp(from1.MorphOjosPTW.OjoIzquierdo, to1.MorphOjosPTW.OjoIzquierdo, porcentajeSUBsegmento, MorphOjosPTW.TweenType); ;
        // The cyclic list is taken by reference, not copied.
        MorphsCiclicos = MorphsCiclicosActuales;
        // Active morphs are appended without clearing the list; ones with a running ping-pong
        // animation are skipped, and morphs present only in to1 are not added.
        for (int i = 0; i < from1.MorphsActivos.Count; i++)
        {
            if (from1.MorphsActivos[i].MorphAvanzadoPTW.Activo == false)
            {
                var Morph = new MorphPTW(from1.MorphsActivos[i]);
                Morph.Interpolar_Especifico(from1.MorphsActivos[i], to1.MorphsActivos, porcentajeSUBsegmento, tweenType);
                MorphsActivos.Add(Morph);
            }
        }
        
        Sudor = FloatPTW.Lerp(from1.Sudor, to1.Sudor, porcentajeSUBsegmento, tweenType);
        BlendSkin = FloatPTW.Lerp(from1.BlendSkin, to1.BlendSkin, porcentajeSUBsegmento, tweenType);
        IDPielFrom = from1.IDPielSeleccionada;
        // This also writes to from1.
        from1.IDPielTo = to1.IDPielSeleccionada;
        IDPielTo = to1.IDPielSeleccionada;
        this.porcentajeSUBsegmento = porcentajeSUBsegmento;
        // Skin id and content packs do not blend: they stay with from1 until the fraction is
        // exactly 1, then switch to to1, and the list is shared, not copied.
        if (porcentajeSUBsegmento!=1)
        {
            IDPielSeleccionada = from1.IDPielSeleccionada;
            ContentPacksData = from1.ContentPacksData;
            ContentPacksData_Dirty = true;
        }
        else
        {
            IDPielSeleccionada = to1.IDPielSeleccionada;
            ContentPacksData = to1.ContentPacksData;
            ContentPacksData_Dirty = true;
        }
        var IrisColorInterpolado = Vector4PTW.Lerp(from1.IrisColor.ToVector4(), to1.IrisColor.ToVector4(), porcentajeSUBsegmento, tweenType);
        // Each channel is blended as a Vector4 component and any fraction is truncated by the byte
        // cast.
        IrisColor = new Color32((byte)IrisColorInterpolado.x, (byte)IrisColorInterpolado.y, (byte)IrisColorInterpolado.z, (byte)IrisColorInterpolado.w);
    }

    public PropiedadMorph Clone()
    {
        // Lists are deep-copied through each item's Clone; the eye TweenType, IDPielFrom and the
        // dirty flag keep their defaults.
        PropiedadMorph Propiedad = new PropiedadMorph();

        Propiedad.MorphOjosPTW.OjoDerecho = MorphOjosPTW.OjoDerecho;
        Propiedad.MorphOjosPTW.OjoIzquierdo = MorphOjosPTW.OjoIzquierdo;
        


        for (int i = 0; i < MorphsCiclicos.Count; i++)
        {
            Propiedad.MorphsCiclicos.Add(MorphsCiclicos[i].Clone());
            
        }
        for (int i = 0; i < MorphsActivos.Count; i++)
        {
            
            Propiedad.MorphsActivos.Add(MorphsActivos[i].Clone());
        }
        for (int i=0; i<ContentPacksData.Count; i++)
        {
            Propiedad.ContentPacksData.Add(ContentPacksData[i].Clone());
        }
        Propiedad.Sudor = Sudor;
        Propiedad.BlendSkin = BlendSkin;
        Propiedad.IDPielSeleccionada = IDPielSeleccionada;
        Propiedad.IrisColor = IrisColor;
        Propiedad.IDPielTo = IDPielTo;
        Propiedad.porcentajeSUBsegmento = porcentajeSUBsegmento;
        return Propiedad;
    }

    internal void Update()
    {
        for (int i=0; i<MorphsActivos.Count;i++)
        {
            // Reapplies each active morph's stored value to its live Morph.
            MorphsActivos[i].Update();
        }
    }

    internal void ContentPacksAdd(long IDContentPadre, string IDcontent, AnchorPointProps_PTW AnchorPointSeleccionado)
    {
        // Packs are keyed by parent id and content id; a repeat is ignored, and the dirty flag is
        // raised only when one is added.
        var ContentPackData = ContentPacksData.Find(e => e.IDContentPadre == IDContentPadre && e.IDContent == IDcontent);
        if(ContentPackData == null)
        {
            var ContentPack1 = new ContentPackData(IDContentPadre, IDcontent, AnchorPointSeleccionado);
            ContentPacksData.Add(ContentPack1);
            ContentPacksData_Dirty = true;
        }
     
    }

    internal void ContentPacksRemove(long IDContentPadre, string IDcontent)
    {
        var ContentPackData = ContentPacksData.Find(e => e.IDContentPadre == IDContentPadre && e.IDContent == IDcontent);
        // Removes the first match; with no match nothing changes, and the dirty flag is not raised
        // either way.
        ContentPacksData.Remove(ContentPackData);
    }

    public void MorphsFrom(PropiedadMorph PropSource, Morph3DPTW Morph3DPTW)
    {
        // Copies go through an XML round trip, producing new MorphPTW wrappers bound to the given
        // Morph3DPTW rather than sharing the source's.
        MorphCiclos_FromXML(PropSource.MorphsCiclicos_ToXML().ToString(), Morph3DPTW);
        MorphsActivos_FromXML(PropSource.MorphsActivos_ToXML().ToString(), Morph3DPTW);
    }

    public void ClothsFrom(PropiedadMorph PropSource, ContentPackManager_Controller ContentPackManager)
    {
        ContentPacks_FromXML(PropSource.ContentPacks_ToXML().ToString(), ContentPackManager);
    }

    public void EyesFrom(PropiedadMorph PropSource, Morph3DPTW Morph3DPTW)
    {
        MorphOjosPTW.FromXML(PropSource.MorphOjosPTW.ToXML());
        // Color32 is a value type, so this is an independent copy.
        IrisColor = PropSource.IrisColor;
    }

    public void SkinFrom(PropiedadMorph PropSource, Morph3DPTW Morph3DPTW)
    {
        Sudor = PropSource.Sudor;
        BlendSkin = PropSource.BlendSkin;
        // IDPielFrom and IDPielTo are not copied.
        IDPielSeleccionada= PropSource.IDPielSeleccionada;
    }
}
