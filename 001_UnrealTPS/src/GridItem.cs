/*
 * Stores a volume and a list of selected clips. Each clip is identified by group, item and clip
 * name and carries its clip data, and the whole selection converts to and from nested XML. The
 * outer ACSs node holds V and a Sels node, and Sels holds one ACs node per clip with Ag, A3d, Ac
 * and the clip's own XML.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AnimationClipsSeleccionados
{
    public float Volumen;
    public List<AnimationClipSeleccionado> Seleccionados;
  
    public AnimationClipsSeleccionados(float volumen)
    {
        Volumen = volumen;
        Seleccionados = new List<AnimationClipSeleccionado>();
    }

    /// <summary>
    /// Appends copies to Target's list without clearing it, so entries already in Target remain.
    /// </summary>
    public void CopyTo(ref AnimationClipsSeleccionados Target) {
        Target.Volumen = Volumen;
        for (int i = 0; i < Seleccionados.Count; i++)
        {
            // Each entry is filled through ref before Add, because the struct is copied into the
            // list when added.
            AnimationClipSeleccionado animationClipsSeleccionados = new AnimationClipSeleccionado();
            Seleccionados[i].CopyTo(ref animationClipsSeleccionados);
            Target.Seleccionados.Add(animationClipsSeleccionados);
        }
    }

    public void AddClip(string AnimGroup, string Anim3dItem, string Animclip, AnimationClipPTW AnimationClipMIMENIX)
    {
        AnimationClipSeleccionado animationClipSeleccionado = new AnimationClipSeleccionado();
        animationClipSeleccionado.AnimClip = Animclip;
        animationClipSeleccionado.Anim3dItem = Anim3dItem; ;
        animationClipSeleccionado.Animgroup = AnimGroup;
        animationClipSeleccionado.AnimationClipMIMENIX = AnimationClipMIMENIX;
        Seleccionados.Add(animationClipSeleccionado);

    }

    public void ClearClips() {
        Seleccionados.Clear();
    }


  public  StringBuilder ToXML() {
        PTW_XML PW_XML = new PTW_XML();
        PW_XML.CrearNodo("V", Volumen);
        PW_XML.XML.Append( Seleccionados_ToXML());
       
        return PW_XML.CrearNodoFinal("ACSs", PW_XML.XML);
    }

   public void FromXML(GameObject GO,StringBuilder xml) {
        PTW_XML PW_XML = new PTW_XML(xml);
        Volumen = PW_XML.Nodo("V").ToFloat();
        // Replaces the whole list with the entries parsed from the Sels node.
        Seleccionados = Seleccionados_FromXML(GO, PW_XML.NodotoStringBuilder("Sels"));
    }
    public StringBuilder Seleccionados_ToXML() {
        PTW_XML PW_XML = new PTW_XML();
        for (int i = 0; i < Seleccionados.Count; i++)
        {
            PW_XML.XML.Append(Seleccionados[i].ToXML()) ;
         
        }
        return PW_XML.CrearNodoFinal("Sels", PW_XML.XML); ;
    }
    public List<AnimationClipSeleccionado>  Seleccionados_FromXML(GameObject GO, StringBuilder xml)
    {
        PTW_XML PW_XML = new PTW_XML(xml);
        // The first ACs node is read before the loop. Each pass parses the node already read, then
        // reads the next, stopping once the reader reports end.
        StringBuilder ListatoStr = PW_XML.NodotoStringBuilder("ACs");
        List<AnimationClipSeleccionado> Seleccionados = new List<AnimationClipSeleccionado>();
        while (PW_XML.EOF==false)
        {
            AnimationClipSeleccionado animationClipSeleccionado = new AnimationClipSeleccionado();
            animationClipSeleccionado.FromXML(GO, ListatoStr);
            Seleccionados.Add(animationClipSeleccionado);
            ListatoStr = PW_XML.NodotoStringBuilder("ACs");
        }
        return Seleccionados; ;
    }

    public void Interpolar_Especifico(
  AnimationClipsSeleccionados From,
  AnimationClipsSeleccionados To,
  float porcentajeSUBsegmento,
  EaseType tweenType,
  bool cambiadoSegmento)
    {
       
        // Volume follows the eased curve over the whole fraction.
        Volumen = FloatPTW.Lerp(
           From.Volumen,
           To.Volumen,
           porcentajeSUBsegmento,
           tweenType);

        // The list changes only when the fraction is exactly 1: at 0.99 From's list is kept, at 1
        // To's. Either list is assigned, not copied.
        if (porcentajeSUBsegmento != 1) {
            Seleccionados = From.Seleccionados;
            return;
        }
        
        Seleccionados = To.Seleccionados;
    }

    public void SetDirtytrue() {
        // Marks every selected clip's data dirty.
        for (int i = 0; i < Seleccionados.Count; i++)
        {
            var x = Seleccionados[i];
            x.AnimationClipMIMENIX.SetDirtytrue();
        }
    }
}

/// <summary>
/// One selected clip: the names that locate its row in the grid, plus its clip data.
/// </summary>
[System.Serializable]
public struct AnimationClipSeleccionado
{
    public string Animgroup;
    public string Anim3dItem;
    public string AnimClip;
    public AnimationClipPTW AnimationClipMIMENIX;


   public  StringBuilder ToXML() {
        PTW_XML PW_XML = new PTW_XML();
        PW_XML.CrearNodo("Ag", Animgroup);
        PW_XML.CrearNodo("A3d", Anim3dItem);
        PW_XML.CrearNodo("Ac", AnimClip);
        PW_XML.XML.Append(AnimationClipMIMENIX.ToXML());
        return PW_XML.CrearNodoFinal("ACs", PW_XML.XML);
    }

   public void FromXML() {
    }
    internal void FromXML(GameObject GO, StringBuilder nodo)
    {
        PTW_XML PW_XML = new PTW_XML(nodo);
        Animgroup = PW_XML.Nodo("Ag");
        Anim3dItem = PW_XML.Nodo("A3d");
        AnimClip = PW_XML.Nodo("Ac");
        // Clip data is read from the AnimClip node inside ACs.
        AnimationClipMIMENIX.FromXML(PW_XML.Nodo("AnimClip"),GO);
    }

    internal void CopyTo(ref AnimationClipSeleccionado Target)
    {
        Target.Animgroup = Animgroup;
        Target.Anim3dItem = Anim3dItem;
        Target.AnimClip = AnimClip;
        // Target gets a fresh clip object before the source's clip copies into it.
        Target.AnimationClipMIMENIX = new AnimationClipPTW(true);
        AnimationClipMIMENIX.CopyTo(ref Target.AnimationClipMIMENIX);
    }
}
