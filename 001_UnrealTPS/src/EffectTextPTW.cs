/*
 * Keeps the list of styled text ranges for an input field and turns them into tagged text. Each
 * EffectTextPTW holds a start and end index, one effect kind (rich text, behaviour or typewriter
 * appearance) and optional attributes, and setting the kind fills in its opening and closing tags.
 * New effects come in through AddTextEffect, which reads the field's selection and hands the range
 * to EtiquetasAdd. EtiquetasAdd removes same-kind ranges that the new one covers, then regroups
 * the list until it stops changing size. Text edits must be reported through InsertTextAt and
 * DeleteTextAt so the indices keep pointing at the same characters. The list is saved to and
 * loaded from EfsT and EfT XML nodes.
 */
using System.Collections.Generic;
using System.Text;
using TMPro;


/// <summary>
/// Container for every effect of one text; HasEffects is false only when the list is empty.
/// </summary>
[System.Serializable]
public class EffectsTextPTW
{
    public bool HasEffects { get { return Etiquetas.Count > 0; } }
    
    /// <summary>
    /// Holds shared tag objects: DameEtiquetasEnCarretPosition puts these same instances into
    /// another container, so a change made through that container also changes the tag here.
    /// </summary>
    public List<EffectTextPTW> Etiquetas = new List<EffectTextPTW>();

    
    /// <summary>
    /// Scratch state for ProcesarEtiquetasAnidadas, which resets and refills it on every pass, so
    /// its contents only mean something right after that call.
    /// </summary>
    public EffectsTextGruposEtiquetas EtiquetasGrupos = new EffectsTextGruposEtiquetas();

     public EffectsTextPTW()
    {
      

    }

    /// <summary>
    /// Tags flagged Borrame are left out, so a tag that failed Valida is not saved even while it is
    /// still in the list.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        

        StringBuilder sb = new StringBuilder("");
        int CountEtiquetas = Etiquetas.Count;

        for (int i = 0; i < CountEtiquetas; i++)
        {
            if (Etiquetas[i].Borrame) continue;
            sb.Append(Etiquetas[i].ToXML());
        }

        return XML.CrearNodoFinal("EfsT", sb);

    }

    /// <summary>
    /// Clears the list and then rebuilds it from the XML. One EfT node is read before the loop and
    /// the next at the end of each pass, and XML.EOF decides when to stop; EffectTextPTW.FromXML
    /// parses each node.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        //reemplazamos los nodos.
        Etiquetas.Clear();
        string NodoIndividual = XML.Nodo("EfT");
        while (!XML.EOF)
        {
            EffectTextPTW Etitem = new EffectTextPTW();
            Etitem.FromXML(NodoIndividual);
            Etiquetas.Add(Etitem);

            NodoIndividual = XML.Nodo("EfT");
        }
    }

    #region METODOS AÑADIR EFFECTOS
    /// <summary>
    /// Only the rich-text overload takes attributes; the list reference is stored as given, so
    /// later changes to that list show up in this tag.
    /// </summary>
    public void AddTextEffect(EffectTextRTF_TypePTW value, TMPInputFieldPTW padre, List<AttibutosEfectosText> Atributos)
    {
        EffectTextPTW etiqueta = new EffectTextPTW();
        etiqueta.TipoRTF = value;
        etiqueta.atributos = Atributos;
        AddEffect(etiqueta, padre);
    }
    public void AddTextEffect(EffectTexteBehaviorTypePTW value, TMPInputFieldPTW padre)
    {

        EffectTextPTW etiqueta = new EffectTextPTW();
        etiqueta.TipoBehavior = value;
        AddEffect(etiqueta, padre);
      
    }
    public void AddTextEffect(EffectTextAppearanceTypePTW value, TMPInputFieldPTW padre)
    {
       

        EffectTextPTW etiqueta = new EffectTextPTW();
        etiqueta.TipoTypeWritter = value;
        AddEffect(etiqueta, padre);
       
    }


    /// <summary>
    /// The field selection is refreshed first. When EtiquetasRTFPTW is set the selection positions
    /// are used, otherwise the string positions. An empty selection adds nothing, and a backwards
    /// one is swapped: anchor 10 and focus 4 give inicio 4 and final 10, so each range added here
    /// has inicio &lt; final.
    /// </summary>
    private void AddEffect(EffectTextPTW efecto, TMPInputFieldPTW padre)
    {
        //buscar el punto de inicio y el punto de final
        padre.SelectTexto(padre.SeleccionTextoRaw);

        if (padre.EtiquetasRTFPTW)
        {
            efecto.inicio = padre.selectionAnchorPosition;
            efecto.final = padre.selectionFocusPosition;
        }
        else
        {
            efecto.inicio = padre.selectionStringAnchorPosition;
            efecto.final = padre.selectionStringFocusPosition;
        }
        //si las selecciones no son iguales añadimos, sino se ignora.
        if (efecto.inicio != efecto.final)
        {
            if (efecto.inicio > efecto.final)
            {
                int swap = efecto.inicio;
                efecto.inicio = efecto.final;
                efecto.final = swap;
            }

            EtiquetasAdd(efecto);

        }

    }
    #endregion

    #region METODOS ADMINISTRACION EFFECTOS

    /// <summary>
    /// Order matters: same-kind tags covered by the new range are removed before the new tag is
    /// placed, and consolidation runs last over the whole list.
    /// </summary>
    public void EtiquetasAdd(EffectTextPTW efecto)
    {
        EliminarEtiquetasintermedias(efecto);
        int index = Etiquetas.FindIndex(e => e.esIgual(efecto));
        if (index == -1)
        {
            Etiquetas.Add(efecto);
        }
        else
        {
            //cambiamos la etioqueta por la nueva
            Etiquetas[index] = efecto;
        }

        ProcesarEtiquetasAnidadas(Etiquetas.Count);
    }

    /// <summary>
    /// Between is called with abierto false, so the bounds are inclusive. For a new range [3,9],
    /// same-kind tags [3,9] and [4,6] are removed, while [2,6] stays because it starts outside.
    /// </summary>
    private void EliminarEtiquetasintermedias(EffectTextPTW etiquetanueva)
    {
        //buscamos las etiquetas que estén incluidas dentro del rango seleccionado y una vez encontrada la borramos.
        List<EffectTextPTW> EtiquetasDelMismoFactor = new List<EffectTextPTW>();
        int inicioTag = etiquetanueva.inicio;
        int FinTag = etiquetanueva.final;

        int conteo = Etiquetas.Count;
        //buscamos las etiquetas que caen dentro del rango de la nueva etiqueta y que sean del mismo tipo.
        for (int i = 0; i < conteo; i++)
        {
            EffectTextPTW etiquetaItem = Etiquetas[i];

            if (etiquetaItem.esMismoTipo(etiquetanueva))
            {
                //comprobamos si estan dentro del limetre la etiqueta es del mismo Tipo:
                if (etiquetaItem.inicio.Between(inicioTag, FinTag, false) && etiquetaItem.final.Between(inicioTag, FinTag, false))
                {
                    //lliegados a este punto lo añadimos a la lista de etiquetas a Borrar
                    EtiquetasDelMismoFactor.Add(etiquetaItem);
                }
            }
        }

        //ahora iteramos la lista para eliminar las etiquetas.
        conteo = EtiquetasDelMismoFactor.Count;
        // Removal happens only after the scan, so the first loop's cached count and indices stay
        // valid.
        for (int i = 0; i < conteo; i++)
        {
            Etiquetas.Remove(EtiquetasDelMismoFactor[i]);
        }
    }

    /// <summary>
    /// Repeats consolidation until a pass returns as many tags as it was given. The first call
    /// passes the count after the new tag was stored, so one pass is enough when
    /// EtiquetasConsolidadas keeps that count; any change in count triggers another pass over the
    /// new list.
    /// </summary>
    private void ProcesarEtiquetasAnidadas(int etiquetascount)
    {
        //fase 1: hacer grupos de etiquetas. Una nueva etiqueta de mismo tipo.
        EtiquetasGrupos.Dispose();
        for (int i = 0; i < Etiquetas.Count; i++)
        {
            EtiquetasGrupos.ProcesarEtiqueta(Etiquetas[i]);
        }

        // Etiquetas is reassigned to the returned list rather than refilled in place.
        Etiquetas = EtiquetasGrupos.EtiquetasConsolidadas();
        if (Etiquetas.Count != etiquetascount)
        {
            ProcesarEtiquetasAnidadas(Etiquetas.Count);
        }


    }

    
   


    #endregion

    #region PROCESADORES DE ETIQUETAS Y CREACION TEXTGENERATOR
    /// <summary>
    /// Hands every tag to EtiquetasTMPPTW without running Valida, so ranges are not checked here;
    /// with no tags the input text comes back unchanged.
    /// </summary>
    public string TextoConEtiquetasTMP(string padretext)
    {
        string str = padretext;
        int conteo = Etiquetas.Count;
        if (conteo != 0)
        {
            EtiquetasTMPPTW EtiquetasTMPPTW = new EtiquetasTMPPTW();
            for (int i = 0; i < conteo; i++)
            {
                EtiquetasTMPPTW.AddEtiqueta(Etiquetas[i]);
            }
            //generamos el texto:
            return EtiquetasTMPPTW.TextoConEtiquetasTMP(str);
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Valida also sets each tag's Borrame flag, so out-of-range tags are skipped here and removed
    /// by BorrarEtiquetasInvalidas after the loop. With TodasLasEtiquetas true every valid tag is
    /// used; otherwise EtiquetasRFT true keeps only rich-text tags and false keeps only behaviour
    /// and typewriter tags.
    /// </summary>
    public string TextoconEtiquetasdeEffectos(string padretext, TMPInputFieldPTW padre, bool TodasLasEtiquetas, bool EtiquetasRFT)
    {

        string str = padretext;
        int conteo = Etiquetas.Count;
        if (conteo != 0)
        {
            EtiquetasTMPPTW EtiquetasTMPPTW = new EtiquetasTMPPTW();
            for (int i = 0; i < conteo; i++)
            {
                if (Etiquetas[i].Valida(str))
                {
                    if (!TodasLasEtiquetas) //solo procesamos las que toquen.
                    {
                        if (EtiquetasRFT)
                        {
                            if (Etiquetas[i].TipoEffectTextPTW == TipoEffectTextPTW.TipoRTF)
                                EtiquetasTMPPTW.AddEtiqueta(Etiquetas[i]);
                        }
                        else
                        {
                            if (Etiquetas[i].TipoEffectTextPTW != TipoEffectTextPTW.TipoRTF)
                                EtiquetasTMPPTW.AddEtiqueta(Etiquetas[i]);
                        }
                    }
                    else
                    {
                        EtiquetasTMPPTW.AddEtiqueta(Etiquetas[i]);
                    }

                }
            }
            //borramos las etiquetas que no sean validas:
            BorrarEtiquetasInvalidas();

            //generamos el texto:
            return EtiquetasTMPPTW.AplicarEtiquetasTMP(str, padre);

        }
        else
        {
            return str;
        }
    }

    private void BorrarEtiquetasInvalidas()
    {
        //cuidadin que esto no es un ForEach o el interador salta error
        for (int i = 0; i < Etiquetas.Count; i++)
        {
            if (Etiquetas[i].Borrame)
            {
                Etiquetas.Remove(Etiquetas[i]);
                // Steps back because the next tag slides into slot i. For example, with flags at
                // positions 2 and 3, removing 2 moves the old 3 into slot 2, which is then checked
                // again.
                i--;
            }
        }
    }

    #endregion

    #region METODOS VARI0S

    /// <summary>
    /// A negative start or length does nothing. Starts at or after the cut and ends after the cut
    /// move left, clamped at the cut. Example: deleting 4 characters at 3 turns [5,12] into [3,8],
    /// and turns [4,6] into [3,3], which is then removed.
    /// </summary>
    internal void DeleteTextAt(int Startposition, int charlength)
    {
        if (Startposition >= 0 && charlength >= 0)
        {

            int etiquetascount = Etiquetas.Count;
            // A length of zero counts as one character, so a call with 0 still shifts tags by one.
            charlength = (charlength == 0) ? 1 : charlength;

            List<EffectTextPTW> etiquetasaborrar = new List<EffectTextPTW>();
            for (int i = 0; i < etiquetascount; i++)
            {

                if (Etiquetas[i].inicio >= Startposition)
                {
                    Etiquetas[i].inicio = System.Math.Max(Startposition, Etiquetas[i].inicio - charlength);
                }

                if (Etiquetas[i].final > Startposition)
                {

                    Etiquetas[i].final = System.Math.Max(Startposition, Etiquetas[i].final - charlength);
                }

                // Tags collapsed to zero width are collected and removed after the loop so the
                // cached count stays valid.
                if (Etiquetas[i].final - Etiquetas[i].inicio <= 0)
                {
                    etiquetasaborrar.Add(Etiquetas[i]);
                }
            }

            //borramos:
            etiquetascount = etiquetasaborrar.Count;
            for (int m = 0; m < etiquetascount; m++)
            {
                Etiquetas.Remove(etiquetasaborrar[m]);
            }



        }
    }

    public void DelEtiqueta(EffectTextPTW etiqueta)
    {
        Etiquetas.Remove(etiqueta);
    }
    
    /// <summary>
    /// A negative position is treated as 0. Starts at or after the position and ends strictly after
    /// it move right by charlength, so text typed at a tag's end stays outside it and text typed at
    /// its start pushes the whole tag. Example: inserting 3 at 5 leaves [2,5] as is, turns [5,9]
    /// into [8,12] and turns [2,9] into [2,12].
    /// </summary>
    internal void InsertTextAt(int m_StringPosition, int charlength)
    {
        if (m_StringPosition < 0)
            m_StringPosition = 0;

        List<EffectTextPTW> etiquetasaborrar = new List<EffectTextPTW>();

        int etiquetascount = Etiquetas.Count;
        for (int i = 0; i < etiquetascount; i++)
        {

            if (Etiquetas[i].inicio >= m_StringPosition)
            {
                Etiquetas[i].inicio += charlength;
            }

            if (Etiquetas[i].final > m_StringPosition)
            {

                Etiquetas[i].final += charlength;

            }

            // Drops any tag left with zero or negative width, for example when charlength is
            // negative.
            if (Etiquetas[i].final- Etiquetas[i].inicio <= 0)
            {

                etiquetasaborrar.Add(Etiquetas[i]);
            }
        }

        //borramos:
        etiquetascount = etiquetasaborrar.Count;
        for (int m = 0; m < etiquetascount; m++)
        {
            Etiquetas.Remove(etiquetasaborrar[m]);
        }
    }

    /// <summary>
    /// Flags only rich-text tags of the given type whose inclusive range holds the caret, so a
    /// caret at either edge counts. They are then purged along with any tag already flagged
    /// Borrame.
    /// </summary>
    public void DelTextEffect(EffectTextRTF_TypePTW value, int carretPosition)
    {
        for (int i = 0, conteo = Etiquetas.Count;i< conteo; i++)
        {
            if(Etiquetas[i].TipoRTF== value)
                if(carretPosition.Between(Etiquetas[i].inicio, Etiquetas[i].final,false))
                {
                    Etiquetas[i].Borrame = true;
                }
        }

        BorrarEtiquetasInvalidas();
    }

    /// <summary>
    /// Returns a new container holding the same tag objects, not copies. A tag matches if the caret
    /// lies strictly inside it, or else if the selection start or end lies within it, edges
    /// included. For [4,10], a caret at 4 alone does not match, but a selection starting at 4 does.
    /// </summary>
    public EffectsTextPTW DameEtiquetasEnCarretPosition(int caretPosition, UnityEngine.RangeInt RangoSeleccion)
    {
        EffectsTextPTW result = new EffectsTextPTW();
        for (int i = 0, conteo = Etiquetas.Count; i < conteo; i++)
        {
            if (caretPosition.Between(Etiquetas[i].inicio, Etiquetas[i].final, true))
            {
                result.Etiquetas.Add(Etiquetas[i]);
            }
            //MIramos si selectionado a sttart o a final este incluido entre su inicio y su final esto por si estamos seleccionando justamente la cabecera y la cola de una etiqueta
            else if(RangoSeleccion.start.Between(Etiquetas[i].inicio, Etiquetas[i].final, false) || RangoSeleccion.end.Between(Etiquetas[i].inicio, Etiquetas[i].final, false))
            {
                result.Etiquetas.Add(Etiquetas[i]);
            }
        }

        return result;
    }
    #endregion



}





/// <summary>
/// A name and value pair that is written into an opening tag as name=value.
/// </summary>
public class AttibutosEfectosText
{
    public string nombreAtributo;
    public string valor;
    public AttibutosEfectosText(string nombre, string Valor)
    {
        nombreAtributo = nombre;
        valor = Valor;

    }
    /// <summary>
    /// Writes an atr node with child nodes n and v; FromXML reads the same names back.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        XML.CrearNodo("n", nombreAtributo);
        XML.CrearNodo("v", valor);
        return XML.CrearNodoFinal("atr", XML.XML);
    }

    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        nombreAtributo = XML.Nodo("n");
        valor = XML.Nodo("v");
    }
}


/// <summary>
/// One effect over the half-open character range [inicio, final) of the parent text.
/// </summary>
[System.Serializable]
public class EffectTextPTW
{
    /// <summary>
    /// Opening tag without its closing character; the type setters fill it together with TagCierre
    /// and _CaracterCierre.
    /// </summary>
    public string _Tag = "";
    public List<AttibutosEfectosText> atributos = new List<AttibutosEfectosText>();
    public string TagCierre = "";

    public bool EsTypeWriter = false;
    /// <summary>
    /// Set by whichever type setter receives a non-Nulo value; FromXML also writes it directly.
    /// </summary>
    public TipoEffectTextPTW TipoEffectTextPTW = TipoEffectTextPTW.nulo;
    // -- TYPEWRITTER
    private EffectTextAppearanceTypePTW _TipoTypeWrtiter = EffectTextAppearanceTypePTW.Nulo;
    private string _CaracterCierre = "";

    // -- BEHAVIOR
    private EffectTexteBehaviorTypePTW _Tipo = EffectTexteBehaviorTypePTW.Nulo;

    // -- RTF
    private EffectTextRTF_TypePTW _TipoRTF = EffectTextRTF_TypePTW.Nulo;

    // -- PADRE
    public int inicio = -1;
    /// <summary>
    /// Both indices start at -1, which Valida treats as invalid until a range is assigned.
    /// </summary>
    public int final = -1;

    // -- AUX
    public StringBuilder TextoConEtiqueta;
    /// <summary>
    /// Set by Valida and DelTextEffect; flagged tags are skipped by ToXML and removed by
    /// BorrarEtiquetasInvalidas.
    /// </summary>
    public bool Borrame = false;
    public string TextalQueAfecta = "";


    public string TagRaw { get { return _Tag; } } //DEBERÍA USAR CON ATENCION YA QUE TIENE PARTE DEL ATRIBUTO ADJUNTEOS PARA QUE ESPERO QES UNA MALA PRACTICA

    /// <summary>
    /// A non-Nulo appearance marks the tag as typewriter, closes it with } and picks {name and
    /// {/name} tags. Nulo only clears EsTypeWriter and leaves any tag set by another setter.
    /// </summary>
    public EffectTextAppearanceTypePTW TipoTypeWritter { get { return _TipoTypeWrtiter; } set { _TipoTypeWrtiter = value; if (value != EffectTextAppearanceTypePTW.Nulo) { TipoEffectTextPTW = TipoEffectTextPTW.TipoTypeWritter; _CaracterCierre = "}"; } EsTypeWriter = true; switch (_TipoTypeWrtiter) { default: return; case EffectTextAppearanceTypePTW.Nulo: EsTypeWriter = false; return; case EffectTextAppearanceTypePTW.RotatingExpand: _Tag = "{rot"; TagCierre = "{/rot}"; return; case EffectTextAppearanceTypePTW.DiagonalExpand: _Tag = "{diagexp"; TagCierre = "{/diagexp}"; return; case EffectTextAppearanceTypePTW.HorizontalExpand: _Tag = "{horiexp"; TagCierre = "{/horiexp}"; return; case EffectTextAppearanceTypePTW.VerticalExpand: _Tag = "{vertexp"; TagCierre = "{/vertexp}"; return; case EffectTextAppearanceTypePTW.Offset: _Tag = "{offset"; TagCierre = "{/offset}"; return; case EffectTextAppearanceTypePTW.Fading: _Tag = "{fade"; TagCierre = "{/fade}"; return; case EffectTextAppearanceTypePTW.Size: _Tag = "{size"; TagCierre = "{/size}"; return; } } }
    /// <summary>
    /// Non-Nulo behaviours close with &gt; and use &lt;name and &lt;/name&gt; tags; a Nulo value
    /// changes neither the tag nor TipoEffectTextPTW.
    /// </summary>
    public EffectTexteBehaviorTypePTW TipoBehavior { get { return _Tipo; } set { _Tipo = value; if (value != EffectTexteBehaviorTypePTW.Nulo) { TipoEffectTextPTW = TipoEffectTextPTW.TipoBehavior; _CaracterCierre = ">"; } switch (_Tipo) { case EffectTexteBehaviorTypePTW.Nulo: EsTypeWriter = true; return; default: return; case EffectTexteBehaviorTypePTW.Pendulum: _Tag = "<pend"; TagCierre = "</pend>"; return; case EffectTexteBehaviorTypePTW.Dangle: _Tag = "<dangle"; TagCierre = "</dangle>"; return; case EffectTexteBehaviorTypePTW.Fade: _Tag = "<fade"; TagCierre = "</fade>"; return; case EffectTexteBehaviorTypePTW.Rainbow: _Tag = "<rainb"; TagCierre = "</rainb>"; return; case EffectTexteBehaviorTypePTW.Rotate: _Tag = "<rot"; TagCierre = "</rot>"; return; case EffectTexteBehaviorTypePTW.Bounce: _Tag = "<bounce"; TagCierre = "</bounce>"; return; case EffectTexteBehaviorTypePTW.Slide: _Tag = "<slide"; TagCierre = "</slide>"; return; case EffectTexteBehaviorTypePTW.Swing: _Tag = "<swing"; TagCierre = "</swing>"; return; case EffectTexteBehaviorTypePTW.Wave: _Tag = "<wave"; TagCierre = "</wave>"; return; case EffectTexteBehaviorTypePTW.IncreaseSize: _Tag = "<incr"; TagCierre = "</incr>"; return; case EffectTexteBehaviorTypePTW.Shake: _Tag = "<shake"; TagCierre = "</shake>"; return; case EffectTexteBehaviorTypePTW.Wiggle: _Tag = "<wiggle"; TagCierre = "</wiggle>"; return; } } }
    /// <summary>
    /// For Color and Align_Text the opening tag is just &lt;, so the first attribute name supplies
    /// the element: attribute color with value #FF0000 gives &lt;color=#FF0000&gt;.
    /// </summary>
    public EffectTextRTF_TypePTW TipoRTF { get { return _TipoRTF; } set { _TipoRTF = value; if (value != EffectTextRTF_TypePTW.Nulo) { TipoEffectTextPTW = TipoEffectTextPTW.TipoRTF; _CaracterCierre = ">"; } switch (_TipoRTF) { default: return; case EffectTextRTF_TypePTW.Negrita: _Tag = "<b"; TagCierre = "</b>"; return; case EffectTextRTF_TypePTW.Cursiva: _Tag = "<i"; TagCierre = "</i>"; return; case EffectTextRTF_TypePTW.Underline: _Tag = "<u"; TagCierre = "</u>"; return; case EffectTextRTF_TypePTW.Color: _Tag = "<"; TagCierre = "</color>"; return; case EffectTextRTF_TypePTW.Align_Text: _Tag = "<"; TagCierre = "</align>"; return; } } }

    /// <summary>
    /// Examples: Pendulum with no attributes gives &lt;pend&gt;, Fading gives {fade} and Negrita
    /// gives &lt;b&gt;.
    /// </summary>
    public string TagConAtributos { get { return _Tag + ValorAtributos() + _CaracterCierre; } }



    /// <summary>
    /// Writes name=value for each attribute, adding a space only after entries that are neither
    /// first nor last; a null or empty list yields an empty string.
    /// </summary>
    private string ValorAtributos()
    {
        StringBuilder att = new StringBuilder("");
        if (atributos != null)
        {
            if (atributos.Count > 0)
            {
                int CountAtributos = atributos.Count;
                for (int i = 0; i < CountAtributos; i++)
                {
                    if (i > 0 && i < CountAtributos - 1)
                    {
                        att.Append(atributos[i].nombreAtributo).Append("=").Append(atributos[i].valor).Append(" ");

                    }
                    else
                    {
                        att.Append(atributos[i].nombreAtributo).Append("=").Append(atributos[i].valor);
                    }
                }
            }

        }
        return att.ToString();
    }
    #region PARA MOTOR
    /// <summary>
    /// Substring takes final - inicio characters starting at inicio, so the range must fit the
    /// text; run Valida first or an out-of-range index throws. Example: with text Hello world,
    /// range [0,5] and Negrita this gives &lt;b&gt;Hello&lt;/b&gt;.
    /// </summary>
    internal void UpdateTextoConEtiqueta(string textopadre)
    {
        StringBuilder SB = new StringBuilder("");

        TextalQueAfecta = textopadre.Substring(inicio, final - inicio); //reesperados
        SB.Append(TagConAtributos).Append(TextalQueAfecta).Append(TagCierre);
        TextoConEtiqueta = SB;
    }

    #endregion

    #region XML
    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        XML.CrearNodo("T", (int)TipoEffectTextPTW);
        XML.CrearNodo("TTW", (int)TipoTypeWritter);
        XML.CrearNodo("TB", (int)TipoBehavior);
        XML.CrearNodo("TRTF", (int)TipoRTF);
        XML.CrearNodo("I", inicio);
        XML.CrearNodo("F", final);

        XML.XML.Append(ToXML_Atributos());
        return XML.CrearNodoFinal("EfT");
    }

    public StringBuilder ToXML_Atributos()
    {
        PTW_XML XML = new PTW_XML();

        if (atributos != null)
        {
            int count = atributos.Count;
            for (int i = 0; i < count; i++)
            {
                XML.XML.Append(atributos[i].ToXML());
            }
        }

        return XML.CrearNodoFinal("atrs", XML.XML);
    }
    /// <summary>
    /// Attributes are cleared first so re-reading a reused object does not duplicate them. The four
    /// type setters run in order, and those given Nulo leave the tag text alone, so the one
    /// non-Nulo type decides the tags.
    /// </summary>
    public void FromXML(string nodo)
    {
        atributos.Clear();
        PTW_XML XML = new PTW_XML(nodo);
        TipoEffectTextPTW = (TipoEffectTextPTW)XML.Nodo("T").ToINT();
        TipoTypeWritter = (EffectTextAppearanceTypePTW)XML.Nodo("TTW").ToINT();
        TipoBehavior = (EffectTexteBehaviorTypePTW)XML.Nodo("TB").ToINT();
        TipoRTF = (EffectTextRTF_TypePTW)XML.Nodo("TRTF").ToINT();
        inicio = XML.Nodo("I").ToINT();
        final = XML.Nodo("F").ToINT();
        FromXML_Atributos(XML.Nodo("atrs"));

    }

    /// <summary>
    /// Uses the same read-ahead loop as the list loader; each atr node becomes a new pair appended
    /// to atributos.
    /// </summary>
    public void FromXML_Atributos(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        string nodoSuperior = XML.Nodo("atr");
        while (!XML.EOF)
        {
            AttibutosEfectosText AttibutosEfectosText = new AttibutosEfectosText("", "");
            AttibutosEfectosText.FromXML(nodoSuperior);

            atributos.Add(AttibutosEfectosText);
            nodoSuperior = XML.Nodo("atr");
        }
    }

   

    #endregion
    #region METODOS VARIOS

    /// <summary>
    /// An index equal to the text length passes because ranges are half-open. The flag is set both
    /// ways, so a tag that failed earlier can pass again after the text grows.
    /// </summary>
    internal bool Valida(string textopadre)
    {
        if (inicio < 0 || final < 0 || inicio > textopadre.Length || final > textopadre.Length)
        {
            Borrame = true;
        }
        else
        {
            Borrame = false;
        }
        return !Borrame;
    }

    /// <summary>
    /// Identical tags always collide. Same-kind tags with equal attribute values collide when any
    /// end of one lies within the other, edges included, so [2,5] and [5,8] collide while [2,4] and
    /// [5,8] do not. Tags of the same kind with different attributes, or of different kinds,
    /// collide only when identical.
    /// </summary>
    internal bool Colisiona(EffectTextPTW etiqueta)
    {
        //miramos si existe alguna etiqueta igual que la nuestra:
        if (esIgual(etiqueta)) return true;

        //en caso contrario miramos si las etiquetas son del mismo tipo y de los mismos aributos:
        if (esMismoTipo(etiqueta))
        {
            //detectamos inclusiones:
            if (esMismosAtributos(etiqueta))
            {
                if (etiqueta.inicio.Between(inicio, final, false) || etiqueta.final.Between(inicio, final, false) || inicio.Between(etiqueta.inicio,etiqueta.final, false) || final.Between(etiqueta.inicio, etiqueta.final, false))
                {
                    return true;
                }
            }
            //si además no son igual aparte de ser dosmiladas o inlui, ignoramos el efecto a frio para no proprimizar el sistema
            else
            {
                if (esIgual(etiqueta)) return true;
            }
        }


        return false;
    }

    internal bool esMismoTipo(EffectTextPTW etiqueta)
    {

        if (TipoEffectTextPTW == etiqueta.TipoEffectTextPTW && TipoRTF == etiqueta.TipoRTF && TipoTypeWritter == etiqueta.TipoTypeWritter && TipoBehavior == etiqueta.TipoBehavior)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares values position by position and ignores names; a different attribute count means
    /// not equal.
    /// </summary>
    internal bool esMismosAtributos(EffectTextPTW etiqueta)
    {
        int Countatributos = etiqueta.atributos.Count;
        //Mirmaos si tienene la cuenta el mismo numero de cuenta. Button los atributos. y si quieres los valores aunque aqui habria q cruzar.
        if (Countatributos == atributos.Count)
        {
            for (int i = 0; i < Countatributos; i++)
            {
                if (atributos[i].valor != etiqueta.atributos[i].valor)
                {
                    return false;
                }

            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares the range and every type field and ignores attributes.
    /// </summary>
    internal bool esIgual(EffectTextPTW efecto)
    {
        if (inicio == efecto.inicio && final == efecto.final && TipoEffectTextPTW == efecto.TipoEffectTextPTW && _Tipo == efecto._Tipo && _TipoRTF == efecto._TipoRTF && _TipoTypeWrtiter == efecto._TipoTypeWrtiter)
        {
            return true;
        }
        return false;



    }
    #endregion
}


/// <summary>
/// Includes both bounds by default and excludes them when abierto is true: 5.Between(5,8) is true,
/// but 5.Between(5,8,true) is false.
/// </summary>
public static class IntExtensions
{
    public static bool Between(this int i, int desde, int hasta, bool abierto = false)
    {
        if (abierto)
        {
            return desde < i && hasta > i;
        }
        return desde <= i && hasta >= i;
    }
}
