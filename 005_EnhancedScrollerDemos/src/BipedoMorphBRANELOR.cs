using UnityEngine;
using System.Text;

/// <summary>
/// Propiedad de Tipo Bipedo/> Modificador de maniquies de Mecanim, de morfologia del Bipedo /> Permite cambiar los blendshape o morph del Bipedo /> Cambio de editsblendshape, entre otras propiedades /> Extendido de la clase propiedadobjeto/> Propiedad de todo Bipedo /> para alterar los valores de Morph y de bone//>fecha de ultima properties modificacion: 27/06/2015
/// </summary>
public class BipedoMorphBRANELOR : PropiedadObjetoPTW {

    /// <summary>
    /// El componente BipedoMorphBRANELOR que es parte del modelo Bipedo dentro del editor. Manipulamos directamente los blendshapes y los BoneMorphs contenidos en nuestro componente BipedoMorphBRANELOR. 
    /// </summary>
    public Morph3DPTW Morph3DPTW;
    public PropiedadMorph PropiedadMorph = new PropiedadMorph();
    public BipedoMorphBRANELOR(Morph3DPTW Morph3DPTW) {
        Init(Morph3DPTW);
    }
    public BipedoMorphBRANELOR(GameObject  objeto)
    {
        Init(objeto.GetComponentInChildren<Morph3DPTW>(true));
    }
    public void Init(Morph3DPTW Morph3DPTW)
    {
        this.Morph3DPTW = Morph3DPTW;
        TipoPropiedadObjeto = TipoPropiedadObjeto.BipedoMorphBRANELOR;
    }

    /// <summary>
    /// el parametro nodo representa la propiedad de la morfologia del bipedo en el propiedad
    /// </summary>
    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML XMLreturn = new PTW_XML();
        XMLreturn.XML = PropiedadMorph.ToXML();
        return XMLreturn.CrearNodoFinal("Especifico", XMLreturn.XML);
    }

    public override void Especifico_FromXML(string Nodo)
    {
        PTW_XML XML = new PTW_XML(Nodo);
        PropiedadMorph.FromXML(Nodo, Morph3DPTW, helperPTW.CintaMain.ContentPackManager);
    }

    /// <summary>
    /// Interpolamos entre los diferentes Morph del propiedad actual para que haya un propiedad entre valores tmb dejamos otros valores para el tipodeslinealidad
    /// <para>El from y el to tienen un minimo de Interpolar entre 2 propiedades</para>
    /// </summary>
    /// <param name="From"></param>
    /// <param name="To"></param>
    public override PropiedadObjetoPTW Interpolar_Especifico(
        PropiedadObjetoPTW From,
        PropiedadObjetoPTW To,
        float PorcentajeSUBsegmento,
        GameObject Gameobject1,
        float PorcentajeEscena,
        PathGameObject Path)
    {
        BipedoMorphBRANELOR BipedoMorphBRANELORFrom = (BipedoMorphBRANELOR)From;
        BipedoMorphBRANELOR BipedoMorphMCSto = (BipedoMorphBRANELOR)To;

        // Assigns the field to itself; the subsegment percentage is not stored here.
        this.PorcentajeSegmento = PorcentajeSegmento;

        this.InterPolarSubkey = true;
        // A new segment is detected when the start key changes or the content pack has changed,
        // and the cyclic morphs are then taken from the start key instead of the live model.
        Morph3DPTW.CambiadoSegmento =
            Morph3DPTW.UltimoFromPorcentaje != BipedoMorphBRANELORFrom.PorcentajeSegmento||
            Morph3DPTW.ContentPackDirty;
    
    
    
        if (!Morph3DPTW.CambiadoSegmento)
        {
            PropiedadMorph.Interpolar_Especifico(BipedoMorphBRANELORFrom.PropiedadMorph,
                BipedoMorphMCSto.PropiedadMorph,
                PorcentajeSUBsegmento,
                TweenType,
                Morph3DPTW.CambiadoSegmento, 
                Morph3DPTW.PropiedadMorph.MorphsCiclicos);
        }
        else
        {
            PropiedadMorph.Interpolar_Especifico(BipedoMorphBRANELORFrom.PropiedadMorph,
                BipedoMorphMCSto.PropiedadMorph,
                PorcentajeSUBsegmento,
                TweenType,
                Morph3DPTW.CambiadoSegmento,
                BipedoMorphBRANELORFrom.PropiedadMorph.MorphsCiclicos);
        }
        // The start key and the cleared dirty flag are kept so the next frame can tell whether the
        // segment changed.
        Morph3DPTW.UltimoFromPorcentaje = BipedoMorphBRANELORFrom.PorcentajeSegmento;
        Morph3DPTW.ContentPackDirty = false;
       return this;
    }

    /// <summary>
    /// configura el Morph del Bipedo dependiendo del valor del Morph de la propiedad
    /// </summary>
    /// <param name="Objeto"></param>
    /// <param name="Path"></param>
    public override void AplicarTo(GameObject Objeto, PathGameObject Path)
    {
        // A clone is applied so that later interpolation of this key does not change the model's
        // morph state directly.
        Morph3DPTW.PropiedadMorph= PropiedadMorph.Clone();
        Morph3DPTW.RefreshAllFromAplicarTo();
    }

    /// <summary>
    /// to generate a exact copy of a bipedmorph morphtro we usually go for the toxml and fromxml instead of the  clone
    /// </summary>
    /// <param name="Destino"></param>
    public void CopyTo(ref BipedoMorphBRANELOR Destino)
    {
        // The segment percentage is saved and restored because loading the XML would overwrite the
        // destination's position in time.
        float f = Destino.PorcentajeSegmento;

        Destino.FromXML(ToXML());
        Destino.PorcentajeSegmento = f;
        
    }


    internal BipedoMorphBRANELOR Clone()
    {
        // The copy shares the same Morph3DPTW component; only the key data is duplicated through
        // XML.
        BipedoMorphBRANELOR Copia = new BipedoMorphBRANELOR(Morph3DPTW );
        Copia.FromXML(ToXML());
        return Copia;
    }
}
