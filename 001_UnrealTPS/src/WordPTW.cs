/*
 * Adds rich-text editing to a TMP_InputField by tracking the selection as raw-text indices Inicio
 * and Final (-1 for none) plus its substring Seleccion. Init routes the field's selection, focus
 * and value-change events to onTextSelection, Onselect and ValueChange, which keep that state
 * current and strip half-deleted sprite tags. Most commands push an UndoWord snapshot, then
 * toggle, wrap or rewrite TextMeshPro tags around the selection through QuitarEtiqueta,
 * InsertarEtiqueta or CambiarValor. Those three move the selection onto the same visible text and
 * raise TextoModificadoEvent. CancelValueChange is raised around some programmatic writes so that
 * ValueChange skips them.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class WordPTW : MonoBehaviour
{
    /// <summary>
    /// Inicio and Final index Texto2D.text, tag markup included; Final is exclusive, and both are
    /// -1 when nothing is selected.
    /// </summary>
    public int Inicio = -1;
    public int Final = -1;

    public delegate void TextoModificado(string Texto);

    public event TextoModificado TextoModificadoEvent;

    public int SpinSizeFont = 5;

    /// <summary>
    /// Invoking the event with no subscriber throws NullReferenceException, so at least one
    /// listener must be attached before any edit command runs.
    /// </summary>
    public void Modificado()
    {
        TextoModificadoEvent(Texto2D.text);
    }

    /// <summary>
    /// Undo history; PunteroUndo is the index of the next snapshot Undo_Click restores, or -1 when
    /// none is left.
    /// </summary>
    public List<UndoWord> Undo = new List<UndoWord>();

    public int PunteroUndo = -1;

    /// <summary>
    /// Appends at the end and points PunteroUndo there; entries above an earlier PunteroUndo stay
    /// in the list.
    /// </summary>
    public void Add_Undo()
    {
        UndoWord nuevoplan = new UndoWord(Inicio, Final, Texto2D.text, MenuWord.CarretPosition, Seleccion);

        Undo.Add(nuevoplan);
        PunteroUndo = Undo.Count - 1;
    }

    /// <summary>
    /// This property hides Behaviour.enabled, so this setter runs only through a WordPTW-typed
    /// reference; interactable follows the value.
    /// </summary>
    public bool enabled
    {
        get { return base.enabled; }
        set
        {
            base.enabled = value;
            if (!value)
            {
                if (MenuWord.WordPTW == this)
                {
                    MenuWord.Hide();
                }
            }


            Texto2D.interactable= value;
        }
    }

    /// <summary>
    /// Example: after two edits Undo holds [A, B] with PunteroUndo 1. The first undo appends the
    /// current state C, restores B and leaves 0; the next undo restores A and leaves -1.
    /// </summary>
    public void Undo_Click()
    {
        if (PunteroUndo != -1)
        {
            // At the top the current state is stored too, so redo can return to it.
            if (PunteroUndo == Undo.Count - 1)
            {
                Undo.Add(new UndoWord(Inicio, Final, Texto2D.text, MenuWord.CarretPosition, Seleccion));
            }
            UndoWord plan = Undo[PunteroUndo];
            Texto2D.text = plan.Texto;
            Inicio = plan.Inicio;
            Final = plan.Final;
            Seleccion = plan.Seleccion;
            Debug.Log(Seleccion);
            MenuWord.UpdateCarretPosition(plan.CarretPosition);
            PunteroUndo--;
        }
    }

    /// <summary>
    /// Continuing the Undo_Click example at -1 with [A, B, C]: redo moves to 0 and restores B, then
    /// to 1 and restores C; at 1, 1 + 2 is not below 3, so it stops.
    /// </summary>
    public void Redo_Click()
    {
        // The state to redo sits one entry above the snapshot just restored; at the top there is
        // nothing to redo.
        if (PunteroUndo + 2 < Undo.Count)
        {
            PunteroUndo++;
            UndoWord plan = Undo[PunteroUndo + 1];
            Texto2D.text = plan.Texto;
            Inicio = plan.Inicio;
            Final = plan.Final;
            MenuWord.UpdateCarretPosition(plan.CarretPosition);
            Seleccion = plan.Seleccion;
            Debug.Log(Seleccion);
        }
    }

    internal void ClearAll()
    {
        Add_Undo();
        Texto2D.text = "";
        Modificado();
    }

    public bool SeleccionadoTexto
    {
        get { return Inicio != -1 && Final != -1 && Inicio != Final; }
    }

    /// <summary>
    /// Removes an enclosing mark pair if the selection sits inside one; otherwise it wraps the
    /// selection in a new mark tag, which needs a non-empty selection.
    /// </summary>
    internal void Subrayado(int CarretPosition)
    {
        Add_Undo();
        if (!QuitarEtiqueta("<mark=", "</mark>", CarretPosition))
        {
            InsertarEtiqueta("<mark=#ffff0040>" + Seleccion + "</mark>");
        }
    }

    /// <summary>
    /// ToString("00") pads to two digits, so sprite 7 becomes &lt;sprite=07&gt;, eleven characters;
    /// the flag keeps ValueChange from inspecting this write.
    /// </summary>
    internal void InsertarSprite(int sprite, int carretposition)
    {
        ClearSeleccion();
        string resultado = Texto2D.text.Substring(0, carretposition);
        string resultado2 = Texto2D.text.Substring(carretposition, Texto2D.text.Length-carretposition);
        CancelValueChange = true;
        Texto2D.text = resultado + "<sprite=" + sprite.ToString("00") + ">" + resultado2;
        CancelValueChange = false;
        Modificado();
    }

    internal void Color(int CarretPosition, string color)
    {
        Add_Undo();
        string etiquetaInicio = "<color=" + color + ">";
        CambiarEtiqueta("<color=", "</color>", CarretPosition, etiquetaInicio);
    }

    internal void Align(int CarretPosition, string align)
    {
        Add_Undo();
        string etiquetaInicio = "<align=" + align + ">";
        CambiarEtiqueta("<align=", "</align>", CarretPosition, etiquetaInicio);
    }

    /// <summary>
    /// ValorEtiqueta gives 0 when no size tag encloses the selection, which is read as 100%.
    /// Example with SpinSizeFont 5: no tag gives &lt;size=105%&gt;, and 110 becomes 115. At exactly
    /// 95 nothing is written, but the snapshot is still pushed.
    /// </summary>
    internal void SizeUp(int CarretPosition)
    {
        Add_Undo();
        float val = ValorEtiqueta("<size=", "</size>", CarretPosition);
        val = val == 0 ? 100 : val;
        if (val != 100-SpinSizeFont)
        {
            string etiquetaInicio = "<size=" +(val+SpinSizeFont).ToString("00") + "%>";
            CambiarEtiqueta("<size=", "</size>", CarretPosition, etiquetaInicio);
        }
    }

    /// <summary>
    /// Mirror of SizeUp: 100% gives &lt;size=95%&gt;, and a current value of 100 + SpinSizeFont
    /// (105) leaves the text unchanged.
    /// </summary>
    internal void SizeDown(int CarretPosition)
    {
        Add_Undo();
        float val = ValorEtiqueta("<size=", "</size>", CarretPosition);
        val = val == 0 ? 100 : val;
        if (val !=100+SpinSizeFont)
        {
            string etiquetaInicio = "<size=" + (val - SpinSizeFont).ToString("00") + "%>";
            CambiarEtiqueta("<size=", "</size>", CarretPosition, etiquetaInicio);
        }
    }

    internal void SizeCancel(int CarretPosition)
    {
        Add_Undo();
        QuitarEtiqueta("<size=", "</size>", CarretPosition);
    }

    /// <summary>
    /// The cut removes the raw range Inicio..Final, including any tags inside it, after Copy has
    /// stored that range's text.
    /// </summary>
    internal void Cut(int carretPosition)
    {
        if (SeleccionadoTexto)
        {
            Add_Undo();
            Copy(carretPosition);
            string resultado1 = Texto2D.text.Substring(0, Inicio);
            string resultado2 = Texto2D.text.Substring(Final, Texto2D.text.Length - Final);
            Texto2D.text = resultado1 + resultado2;
        }
    }

    internal void Copy(int carretPosition)
    {
        if (SeleccionadoTexto)
        {
            MenuWord.TextoCopiado = Seleccion;
        }
    }

    /// <summary>
    /// Inserts at carretPosition only when nothing is selected. A caret outside the text makes
    /// Substring throw; the catch clears CancelValueChange so that ValueChange still inspects later
    /// edits.
    /// </summary>
    internal void Paste(string TextoCopiado, int carretPosition)
    {
        try
        {
            if (!SeleccionadoTexto)
            {
                CancelValueChange = true;
                Add_Undo();
                string resultado1 = Texto2D.text.Substring(0, carretPosition);

                string resultado2 = Texto2D.text.Substring(carretPosition, Texto2D.text.Length - carretPosition);
                Texto2D.text = resultado1 + TextoCopiado + resultado2;
                CancelValueChange = false;
            }
        }
        catch (Exception)
        {
            CancelValueChange = false;
        }
    }

    /// <summary>
    /// etiquetaInicio is a complete opening tag from the caller; nothing happens without a
    /// selection.
    /// </summary>
    internal void CSpace(string etiquetaInicio, int CarretPosition)
    {
        if (SeleccionadoTexto)
        {
            Add_Undo();
            CambiarEtiqueta("<cspace=", "</cspace>", CarretPosition, etiquetaInicio);
        }
    }

    internal void QuitarColor(int CarretPosition)
    {
        Add_Undo();
        QuitarEtiqueta("<color=", "</color>", CarretPosition);
    }

    /// <summary>
    /// Emits red, green and blue as two uppercase hex digits each, high nibble first, and drops
    /// alpha. Example: (200, 16, 255) gives #C810FF, since 200 &gt;&gt; 4 is C and 200 &amp; 0xF is
    /// 8.
    /// </summary>
    static public string ColorToHexString(Color32 color)
    {
        byte[] bytes = new byte[3];
        bytes[0] = color.r;
        bytes[1] = color.g;
        bytes[2] = color.b;

        char[] hex = new char[bytes.Length * 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            int b = bytes[i];
            hex[i * 2] = hexDigits[b >> 4];
            hex[i * 2 + 1] = hexDigits[b & 0xF];
        }

        return "#" + new string(hex);
    }

    private static char[] hexDigits =
    {
        '0', '1', '2', '3', '4', '5', '6', '7',
        '8', '9', 'A', 'B', 'C', 'D', 'E', 'F'
    };

    void Update()
    {
    }

    /// <summary>
    /// Each removal shifts Inicio and Final, so the next QuitarEtiqueta call works on the updated
    /// range.
    /// </summary>
    public void Normal(int CarretPosition)
    {
        Add_Undo();
        QuitarEtiqueta("<b>", "</b>", CarretPosition);
        QuitarEtiqueta("<i>", "</i>", CarretPosition);
        QuitarEtiqueta("<u>", "</u>", CarretPosition);
        QuitarEtiqueta("<s>", "</s>", CarretPosition);
    }

    /// <summary>
    /// Toggle pattern shared by the style commands below. QuitarEtiqueta removes the pair and
    /// returns true if it already encloses the selection; otherwise the selection is wrapped. With
    /// no selection the caret becomes an empty range, and InsertarEtiqueta then does nothing.
    /// </summary>
    public void Bold(int CarretPosition)
    {
        Add_Undo();
        if (!QuitarEtiqueta("<b>", "</b>", CarretPosition))
        {
            InsertarEtiqueta("<b>" + Seleccion + "</b>");
        }
    }

    public void Italica(int CarretPosition)
    {
        Add_Undo();
        if (!QuitarEtiqueta("<i>", "</i>", CarretPosition))
        {
            InsertarEtiqueta("<i>" + Seleccion + "</i>");
        }
    }



    public void Undeline(int CarretPosition)
    {
        Add_Undo();
        if (!QuitarEtiqueta("<u>", "</u>", CarretPosition))
        {
            InsertarEtiqueta("<u>" + Seleccion + "</u>");
        }
    }


    public void Tachado(int CarretPosition)
    {
        Add_Undo();
        if (!QuitarEtiqueta("<s>", "</s>", CarretPosition))
        {
            InsertarEtiqueta("<s>" + Seleccion + "</s>");
        }
    }

    public void SubIndice(int CarretPosition)
    {
        Add_Undo();
        if (!QuitarEtiqueta("<sub>", "</sub>", CarretPosition))
        {
            InsertarEtiqueta("<sub>" + Seleccion + "</sub>");
        }
    }

    public void Superindice(int CarretPosition)
    {
        Add_Undo();
        if (!QuitarEtiqueta("<sup>", "</sup>", CarretPosition))
        {
            InsertarEtiqueta("<sup>" + Seleccion + "</sup>");
        }
    }

    /// <summary>
    /// Overwrites an opening tag in place with a new one, for example swapping the six hex digits
    /// inside a color tag; the whole old opening tag up to its '>' is replaced.
    /// </summary>
    public void CambiarValor(int Principio, string EtiquetaInicioNueva)
    {
        // Final here is a local that shadows the field: the index just past the old opening tag's
        // '>'.
        int Final = Texto2D.text.IndexOf(">", Principio) + 1;
        string texto = Texto2D.text.Substring(0, Principio) + EtiquetaInicioNueva + Texto2D.text.Substring(Final, Texto2D.text.Length - Final);
        // The selection moves by the change in the tag's length, so it keeps covering the same text.
        int Cambio = EtiquetaInicioNueva.Length - (Final - Principio);
        // Example: replacing <size=95%> with <size=100%> gives Cambio +1. Inicio shifts only if it
        // lies after the tag start, while Final always shifts, so the selection must end after the
        // tag.
        if (this.Inicio > Principio) this.Inicio += Cambio;
        this.Final += Cambio;
        Texto2D.text = texto;
        Seleccion = Texto2D.text.Substring(this.Inicio, this.Final - this.Inicio);
        Modificado();
    }


    /// <summary>
    /// Without a selection, QuitarEtiqueta may strip an enclosing tag of this kind, and
    /// InsertarEtiqueta then returns on the empty range. With a selection, a tag of this kind that
    /// directly encloses it has its value rewritten in place; otherwise the selection is wrapped in
    /// a new pair.
    /// </summary>
    private void CambiarEtiqueta(string PrincipioEtiqueta, string FinalEtiqueta, int CarretPosition, string etiquetaInicio)
    {
        if (!SeleccionadoTexto)
        {
            QuitarEtiqueta(PrincipioEtiqueta, FinalEtiqueta, CarretPosition);
            InsertarEtiqueta(etiquetaInicio + Seleccion + FinalEtiqueta);
        }
        else
        {
            int PosicionEtiqueta = 0;
            if (ExisteEtiquetaApertura(PrincipioEtiqueta, FinalEtiqueta, out PosicionEtiqueta))
            {
                CambiarValor(PosicionEtiqueta, etiquetaInicio);
            }
            else
            {
                // With the true flag this is non-empty only when the selection holds tags and no
                // visible character; those tags are then moved in front of the new opening tag.
                string EtiquetasAnteriores = DameEtiquetasalaIzquierda(Seleccion, true);
                string Seleccion2 = Seleccion;
                if (EtiquetasAnteriores != "")
                {
                    Seleccion2 = Seleccion.Replace(EtiquetasAnteriores, "");
                }
                InsertarEtiqueta(EtiquetasAnteriores+etiquetaInicio + Seleccion2 + FinalEtiqueta);
            }
        }
    }

    /// <summary>
    /// Returns true when an opening tag of this kind sits just before the selection and its closing
    /// tag just after, with only markup in between. Example: in
    /// &lt;color=#FF0000&gt;hi&lt;/color&gt; with hi at 15..17, the last &lt;color= is at 0, only
    /// markup lies between it and 15, and &lt;/color&gt; follows, so the result is true with 0.
    /// </summary>
    public bool ExisteEtiquetaApertura(string PrincipioEtiqueta, string FinalEtiqueta, out int InicioEtiqueta)
    {
        int inicio = Inicio;
        int final = this.Final;
        bool result = true;
        InicioEtiqueta = -1;
        if (Inicio == -1)
        {
            return false;
        }
        // txt is a prefix of Texto2D.text whenever Seleccion matches Inicio..Final, so the
        // position found in it holds in the full text.
        string txt = Texto2D.text.Substring(0, inicio) + DameEtiquetasalaIzquierda(Seleccion, false);
        //hemos sacado la ultima ocurrencia del principio de la etiqueta antes del inicio de la seleccion
        int PosIni = (txt).LastIndexOf(PrincipioEtiqueta);
        if (PosIni == -1)
        {
            return false;
        }
        InicioEtiqueta = PosIni;//posicion inicial de la etiqueta

        char ini = char.Parse("<");
        char Final = char.Parse(">");
        // cont is the tag depth: '<' raises it and '>' lowers it, and any other character at depth
        // 0 is visible text.
        int cont = 0;
        for (int i = PosIni; i < txt.Length; i++) //recoremos desde el inicio de la etiqueta inicio hasta el final del texto inicial tachcando cada vez que haya una
                                                  //etiqueta  '<' '>'
        {
            if (txt[i] == ini)
            {
                cont++;
            }
            if (txt[i] == Final)
            {
                cont--;
            }
            if (txt[i] != ini && txt[i] != Final && cont == 0)// si nos encontramos un caracter que no es una etiqueta  < > y el contardor vale 0 es que hay 
                                                              //texto entre el inicio de la seleccion y el inicio de la etiqueta final por tanto devolvemos 
                                                              //falso
            {
                return false;
            }
        }
        //Hemos llegado aqui hemos salido del bucle sin ningun caracter que no sea etiqueta  < o >     

        result = ExisteEtiquetacierre(Texto2D.text.Substring(final, Texto2D.text.Length - final), FinalEtiqueta);

        InicioEtiqueta = !result ? -1 : InicioEtiqueta;


        return result;
    }

    /// <summary>
    /// Returns the run of tags at the start of CadenaBusqueda. Example: &lt;b&gt;&lt;i&gt;abc gives
    /// &lt;b&gt;&lt;i&gt; with the false flag; with the true flag any visible character empties the
    /// result. An eleven-character string containing &lt;sprite=, or such a Seleccion, also gives
    /// an empty result.
    /// </summary>
    public string DameEtiquetasalaIzquierda(string CadenaBusqueda, bool DevolverCadenaVaciaSiHayCaracteres)
    {
        if (CadenaBusqueda.Length == 11 && CadenaBusqueda.IndexOf("<sprite=") != -1)
        {
            return "";
        }
        if (Seleccion.Length == 11 && Seleccion.IndexOf("<sprite=") != -1)
        {
            return "";
        }
        char ini = char.Parse("<");
        char Final = char.Parse(">");
        int cont2 = 0;
        int cont = 0;
        for (int i = 0; i < CadenaBusqueda.Length; i++)
        {
            if (CadenaBusqueda[i] == ini)
            {
                cont++;
            }
            if (CadenaBusqueda[i] == Final)
            {
                cont--;
            }
            if (CadenaBusqueda[i] != ini && CadenaBusqueda[i] != Final && cont == 0)
            {
                if (!DevolverCadenaVaciaSiHayCaracteres)
                {
                    break;
                }
                else
                {
                    return "";
                }
            }
            cont2++;
        }
        if (cont2 == 0)
        {
            return "";
        }
        return CadenaBusqueda.Substring(0, cont2);
    }

    /// <summary>
    /// Mirrors DameEtiquetasalaIzquierda from the end. Example: abc&lt;/i&gt;&lt;/b&gt; stops with
    /// cont2 at 2, so it returns the 8 characters from 3, &lt;/i&gt;&lt;/b&gt;.
    /// </summary>
    public string DameEtiquetasalaDerecha(string CadenaBusqueda, bool DevolverCadenaVaciaSiHayCaracteres)
    {
        char ini = char.Parse("<");
        char Final = char.Parse(">");
        int cont2 = CadenaBusqueda.Length - 1;
        int cont = 0;
        for (int i = CadenaBusqueda.Length - 1; i >= 0; i--)
        {
            if (CadenaBusqueda[i] == ini)
            {
                cont++;
            }
            if (CadenaBusqueda[i] == Final)
            {
                cont--;
            }
            if (CadenaBusqueda[i] != ini && CadenaBusqueda[i] != Final && cont == 0)
            {
                if (!DevolverCadenaVaciaSiHayCaracteres)
                {
                    break;
                }
                else
                {
                    return "";
                }
            }
            cont2--;
        }
        if (cont2 < 0)
        {
            return "";
        }
        return CadenaBusqueda.Substring(cont2 + 1, CadenaBusqueda.Length - 1 - cont2);
    }


    /// <summary>
    /// True when FinalEtiqueta occurs and only markup precedes its first occurrence; scanning
    /// backwards, '&gt;' takes the depth to -1 and '&lt;' back to 0. Example:
    /// &lt;/b&gt;&lt;/color&gt; gives true, and x&lt;/color&gt; gives false.
    /// </summary>
    public bool ExisteEtiquetacierre(string CadenaBusqueda, string FinalEtiqueta)
    {
        int posacierre = CadenaBusqueda.IndexOf(FinalEtiqueta);
        if (posacierre == -1)
        {
            return false;
        }
        if (posacierre == 0)
        {
            return true;
        }
        char ini = char.Parse("<");
        char Final = char.Parse(">");
        int cont = 0;
        posacierre--;
        for (int i = posacierre; i >= 0; i--)
        {
            if (CadenaBusqueda[i] == ini)
            {
                cont++;
            }
            if (CadenaBusqueda[i] == Final)
            {
                cont--;
            }
            if (CadenaBusqueda[i] != ini && CadenaBusqueda[i] != Final && cont == 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// With no selection, the caret is stored as an empty range in Inicio and Final. The pair is
    /// removed only if it spans the whole range. Example: &lt;b&gt;hi&lt;/b&gt; with hi at 3..5
    /// leaves hi, with the selection at 0..2 and the caret at the midpoint 1.
    /// </summary>
    public bool QuitarEtiqueta(string PrincipioEtiqueta, string FinalEtiqueta, int CarretPosition)
    {
        if (Inicio == -1)
        {
            Inicio = CarretPosition;
            Final = CarretPosition;
        }

        int inicio = Inicio;
        int final = Final;

        //Compruebo que esta todo el texto Seleccionado entre la etiqueta Principio y Final
        int InicioEtiqueta = 0;
        int finaletiqueta = 0;

        if (!BuscarInicioFinalEtiqueta(PrincipioEtiqueta, FinalEtiqueta, out InicioEtiqueta, out finaletiqueta))
        {
            return false;
        }


        if (InicioEtiqueta != -1 && InicioEtiqueta <= inicio && finaletiqueta != -1 && finaletiqueta >= final)
        {
            string resultado1 = Texto2D.text.Substring(0, InicioEtiqueta);
            string resultado2 = Texto2D.text.Substring(finaletiqueta + FinalEtiqueta.Length, Texto2D.text.Length - (finaletiqueta + FinalEtiqueta.Length));

            int PosFin = Texto2D.text.IndexOf(">", InicioEtiqueta);
            string etiquetaquitada = Texto2D.text.Substring(InicioEtiqueta, PosFin - InicioEtiqueta + 1);
            // Seleccion briefly holds the whole tag content, which replaces the pair; the range is
            // then shifted by the removed opening tag's length and reread.
            Seleccion = Texto2D.text.Substring(PosFin+1, finaletiqueta-PosFin-1);
            Texto2D.text = resultado1 + Seleccion + resultado2;
            Inicio = Inicio - etiquetaquitada.Length;
            Final = Final - etiquetaquitada.Length;
            Seleccion = Texto2D.text.Substring(Inicio, Final-Inicio);


            MenuWord.UpdateCarretPosition(inicio);
            MenuWord.UpdateCarretPosition((int)((Inicio + Final) * 0.5f));
            Modificado();
            return true;
        }

        return false;

    }

    /// <summary>
    /// Takes the opening tag at or before Inicio that is nearest to it, then its next closing tag.
    /// A pair closing before Inicio moves the search to the next opening tag, and a closing tag
    /// inside the selection advances to the first one at or after Final. Example: in
    /// &lt;b&gt;x&lt;/b&gt;y&lt;b&gt;z&lt;/b&gt; with z at 12..13, it returns 9 and 13, not 0.
    /// </summary>
    public bool BuscarInicioFinalEtiqueta(string PrincipioEtiqueta, string FinalEtiqueta, out int nuevoinicio, out int finaletiqueta)
    {
        bool salir = false;
        finaletiqueta = -1;

        nuevoinicio = Texto2D.text.IndexOf(PrincipioEtiqueta);
        while (nuevoinicio != -1 && !salir)
        {
            if (nuevoinicio <= Inicio) // comprobamos si la posicion de inicio es anterior o igual al inicio de la seleccion
            {
                int anteriorinicio = nuevoinicio; // corremos los principios de etiqueta para acercarnos al principio de la seleccion
                bool finrecurso = false;
                while (nuevoinicio < Inicio && !finrecurso)
                {
                    nuevoinicio = Texto2D.text.IndexOf(PrincipioEtiqueta, nuevoinicio + 1);
                    if (nuevoinicio == -1 || nuevoinicio >= Inicio)
                    {
                        finrecurso = true;
                    }
                    else
                    {
                        anteriorinicio = nuevoinicio;
                    }
                }
                if (nuevoinicio == -1 || nuevoinicio > Inicio) //estariamos en el caso de que hemos saltado la seleccion sin encontrar un principio de etiqueta que templa la seleccion
                { //por tanto nos quedamos con el principio de etiqueta que habiamos encontrado en el anterior bucle
                    nuevoinicio = anteriorinicio;
                }

                finaletiqueta = Texto2D.text.IndexOf(FinalEtiqueta, nuevoinicio);
                if (finaletiqueta == -1)
                {
                    //no tenemos fin de etiqueta por tanto la etiqueta no esta bien formada
                    salir = true;
                }
                else if (finaletiqueta < Inicio)// si la posicion del fin de etiqueta es anterior al inicio de la seleccion   |   >esto lo hacemos para encapsular  el texto
                {// buscamos la siguiente ocurrencia del principio de etiqueta a partir del fin de etiqueta
                    nuevoinicio = Texto2D.text.IndexOf(PrincipioEtiqueta, finaletiqueta);
                }
                else if (finaletiqueta < Final)// si la posicion del fin de etiqueta es posterior al inicio de la seleccion y anterior al final de la seleccion
                {// buscamos la ultima ocurrencia del fin de etiqueta que este entre el final de la seleccion
                    while (finaletiqueta != -1 && !salir)
                    {
                        finaletiqueta = Texto2D.text.IndexOf(FinalEtiqueta, finaletiqueta + 1);

                        if (finaletiqueta >= Final || finaletiqueta == -1)
                        {
                            // ahora estamos fuera de la seleccion por tanto nos salimos del bucle
                            salir = true;
                        }
                    }
                }
                else  //el finaletiqueta es posterior a el Final de la seleccion y posterior al inicio de la seleccion por tanto estamos dentro de la etiqueta
                {
                    salir = true;
                }


            }
            else //el inicio de etiqueta se encuentra dentro de la seleccion por tanto la etiqueta no esta bien cerrada
                 //o no se ha cerrado.
            {
                //buscamos el siguiente inicio a partir del anterior
                nuevoinicio = Texto2D.text.IndexOf(PrincipioEtiqueta, nuevoinicio + 1);
            }

        }

        if (nuevoinicio == -1 || finaletiqueta == -1)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Reads the text between the tag's first '=' and its '&gt;', with '%' removed;
    /// &lt;size=110%&gt; gives 110. Returns 0 when no enclosing pair is found.
    /// </summary>
    private float ValorEtiqueta(string PrincipioEtiqueta, string FinalEtiqueta, int CarretPosition)
    {

        int Paso = 0;
        if (!ExisteEtiquetaApertura(PrincipioEtiqueta, FinalEtiqueta, out Paso))
        {

            return 0;
        }

        int inicio = Inicio;
        int final = Final;
        if (inicio == -1)
        {
            final = CarretPosition;
        }


        //Compruebo que esta todo el texto Seleccionado entre la etiqueta Principio y Final
        int InicioEtiqueta = 0;
        int finaletiqueta = 0;

        if (!BuscarInicioFinalEtiqueta(PrincipioEtiqueta, FinalEtiqueta, out InicioEtiqueta, out finaletiqueta))
        {
            return 0;
        }
        if (InicioEtiqueta != -1 && InicioEtiqueta < final)
        {
            InicioEtiqueta = Texto2D.text.IndexOf("=", InicioEtiqueta) + 1;
            int FinEtiqueta = Texto2D.text.IndexOf(">", InicioEtiqueta);
            if (InicioEtiqueta != -1 && FinEtiqueta != -1)
            {
                return float.Parse(Texto2D.text.Substring(InicioEtiqueta, FinEtiqueta - InicioEtiqueta).Replace("%", ""));
            }
            return 0;
        }
        return 0;


    }


    /// <summary>
    /// Replaces Inicio..Final with etiqueta, then selects as many characters as the old Seleccion,
    /// starting after etiqueta's leading tags. Example: a hi b with hi at 2..4 and
    /// &lt;b&gt;hi&lt;/b&gt; gives a &lt;b&gt;hi&lt;/b&gt; b, with the selection at 5..7.
    /// </summary>
    private void InsertarEtiqueta(string etiqueta)
    {
        if (Inicio == -1 || Final == -1 || Inicio == Final)
        {
            return;
        }
        string resultado1 = Texto2D.text.Substring(0, Inicio);
        string resultado2 = Texto2D.text.Substring(Final, Texto2D.text.Length - Final);
        Texto2D.text = resultado1 + etiqueta + resultado2;
        string etiquetaInicio = DameEtiquetasalaIzquierda(etiqueta, false);
        Inicio = resultado1.Length + etiquetaInicio.Length;
        Final = Inicio + Seleccion.Length;
        Seleccion = Texto2D.text.Substring(Inicio, Final-Inicio);

        MenuWord.UpdateCarretPosition((int)((Inicio + Final) * 0.5f));
        Modificado();




    }

    public RectTransform TMP_SelectionCaret;
    /// <summary>
    /// While true, ValueChange returns at once instead of inspecting the write.
    /// </summary>
    public bool CancelValueChange = false;
    public TMP_InputField Texto2D;

    public TMP_InputField.TextSelectionEvent TextoSeleccionado;
    public TMP_InputField.SelectionEvent Seleccionado;
    public TMP_InputField.OnChangeEvent TextoCambiado;

    public MenuContextualWord MenuWord;

    public string Seleccion;

    /// <summary>
    /// m_Camera is set to null for a Screen Space Overlay canvas, as RectTransformUtility expects
    /// for that mode.
    /// </summary>
    public Canvas m_Canvas;
    public Camera m_Camera;
    private TMP_Text m_TextMeshPro;

    public int ParrafoActivo;
    /// <summary>
    /// Iniciado is set only when every step of Init succeeds; an exception is swallowed and leaves
    /// it false, so Start and OnPointerDonw try again.
    /// </summary>
    public bool Iniciado;


    private void Init()
    {

        try
        {
            m_Canvas = gameObject.GetComponentInParent<Canvas>();
            m_Camera = m_Canvas.worldCamera;
            m_TextMeshPro = Texto2D.textComponent;
            if (m_Canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                m_Camera = null;

            if (TextoSeleccionado == null)
            {
                TextoSeleccionado = new TMP_InputField.TextSelectionEvent();
            }
            if (Seleccionado == null)
            {
                Seleccionado = new TMP_InputField.SelectionEvent();
            }

            Texto2D.onTextSelection = TextoSeleccionado;
            Texto2D.onSelect = Seleccionado;


            TextoSeleccionado.AddListener(onTextSelection);
            Seleccionado.AddListener(Onselect);


            if (TextoCambiado == null)
            {
                TextoCambiado = new TMP_InputField.OnChangeEvent();
            }
            Texto2D.onValueChanged = TextoCambiado;
            TextoCambiado.AddListener(ValueChange);
            Iniciado = true;
        }
        catch (Exception)
        {

        }

    }

    /// <summary>
    /// The ends are swapped if needed so that Inicio is the smaller before the selection is stored.
    /// </summary>
    public void onTextSelection(string cadena, int Inicio, int Final1)
    {
        if (Inicio > Final1)
        {
            int inicialinicio = Final1;
            Final1 = Inicio;
            Inicio = inicialinicio;
        }

        this.Inicio = Inicio;
        this.Final = Final1;
        this.Seleccion = cadena.Substring(this.Inicio, this.Final - this.Inicio);
        int Paso = 0;

        // Final here is the field just set. EtiquetadeSprite returns a code for a <sprite= tag
        // near the selection end, and each case shifts the bounds; case 1 ends with no selection.
        string Etiquetaacortar = EtiquetadeSprite(Final, out Paso);
        if (Etiquetaacortar != "")
        {

            if (Paso == 1)
            {
                this.Inicio = this.Inicio - 9;
                this.Inicio = -1;
                this.Final = -1;

            }
            else if (Paso == 2)
            {
                this.Inicio = this.Inicio - 10;

            }
            else if (Paso == 3)
            {
                this.Final = this.Final + 1;


            }
            else if (Paso == 4)
            {
                this.Inicio = this.Inicio - 9;
                this.Final = this.Final + 1;

            }
            else if (Paso == 5)
            {
                this.Final = this.Final + 1;

            }
        }



        // Inicio here is the parameter, not the field; a range that the shifts push outside the
        // text makes Substring throw, and the catch falls back to no selection.
        if (Inicio != -1)
        {
            try
            {
                this.Seleccion = cadena.Substring(this.Inicio, this.Final - this.Inicio);
               
            }
            catch (Exception)
            {
                this.Seleccion = "";
                this.Inicio = -1;
                this.Final = -1;
            }
        }
        else
        {
            this.Seleccion = "";
        }

        Debug.Log(this.Seleccion);



    }

    public bool ExisteTextoEntreEtiquetas(string cadena)
    {
        string cadenaentif = Texto2D.text.Substring(0, Inicio) + Seleccion.Split("<".ToCharArray())[0];
        int PosAntesTexto = 0;

        if (PosAntesTexto == -1)
        {
            return false;
        }

        char ini = char.Parse("<");
        char Final = char.Parse(">");
        int cont = 0;

        for (int i = PosAntesTexto; i < cadenaentif.Length - 1; i++)
        {
            if (cadenaentif[i] == ini)
            {
                cont++;
            }
            if (cadenaentif[i] == Final)
            {
                cont--;
            }
            if (cadenaentif[i] != ini && cadenaentif[i] != Final && cont == 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Pulls Final back to the first closing tag starting inside the selection. Example: Inicio 0
    /// and Final 10 in ab&lt;/b&gt;cdef give Final 2.
    /// </summary>
    public void QuitarEtiquetaContigua(string cadena)
    {
        int IndexEtiquetaCierinf = cadena.IndexOf("</", Inicio);
        if (IndexEtiquetaCierinf != -1)
        {
            if (IndexEtiquetaCierinf < Final)
            {
                Final = IndexEtiquetaCierinf;
            }
        }
    }

    public void OnPointerDonw()
    {
        if (!Iniciado)
        { Init(); }
        UpdateCarret();
    }

    public void UpdateCarret()
    {
    }



    /// <summary>
    /// &amp;&amp; binds tighter than ||, so this runs when a selection exists or when the caret is
    /// not at position 0.
    /// </summary>
    public void OnPointerUP()
    {
        if (Inicio != -1 && Final != -1 || Texto2D.stringPosition != 0)
        {
            UpdateCarret();
            Vector3 vector = Vector3.zero;
            if (m_TextMeshPro == null)
            {
                m_TextMeshPro = this.Texto2D.textComponent;
            }
            RectTransformUtility.ScreenPointToWorldPointInRectangle(m_TextMeshPro.rectTransform, Input.mousePosition, m_Camera, out vector);

        }

    }


    /// <summary>
    /// Assigning enabled goes through this class's setter and makes the field interactable; the
    /// menu opens at the field's caret string position, then is reparented with zero anchored
    /// position and size delta.
    /// </summary>
    public void ShowMenuContextualWord(Transform Padre)
    {
        enabled = true;
        MenuWord.Show(this, Texto2D.stringPosition);
        MenuWord.transform.SetParent(Padre);
        MenuWord.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        MenuWord.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
    }


    public void Onselect(string cadena)
    {
        ClearSeleccion();

    }

    private static char ValidateInput(string text, int charIndex, char addedChar)
    {
        if (!char.IsDigit(addedChar))
        {
            return '\0';
        }
        return addedChar;
    }
    /// <summary>
    /// Looks for &lt;sprite= starting 10 or 11 characters before the caret and cuts that many
    /// characters from there. Example: backspacing the '&gt;' of ab&lt;sprite=07&gt; leaves the
    /// caret at 12; 12 - 10 = 2 matches, so the partial tag goes and ab remains. The flag keeps the
    /// write from re-entering here.
    /// </summary>
    public void ValueChange(string texto)
    {
        
        
        if (CancelValueChange)
        {
            return;
        }
      
        
            if (Texto2D.stringPosition - 10 < 0)
        {
            return;
        }
        if (Texto2D.text.Substring(Texto2D.stringPosition - 10, 8) == "<sprite=")
        {
            int PosIni = Texto2D.stringPosition - 10;
            string r1 = Texto2D.text.Substring(0, PosIni);
            int PosFIN = PosIni + 10;

            string r2 = Texto2D.text.Substring(PosFIN, Texto2D.text.Length - PosFIN);
            CancelValueChange = true;
            Texto2D.text = r1 + r2;
            CancelValueChange = false;
        }
        if (Texto2D.stringPosition - 11 < 0)
        {
            return;
        }
        if (Texto2D.text.Substring(Texto2D.stringPosition - 11, 8) == "<sprite=")
        {
            int PosIni = Texto2D.stringPosition - 11;
            string r1 = Texto2D.text.Substring(0, PosIni);

            int PosFIN = PosIni + 11;
            string r2 = Texto2D.text.Substring(PosFIN, Texto2D.text.Length - PosFIN);
            CancelValueChange = true;
            Texto2D.text = r1 + r2;
            CancelValueChange = false;
        }
    }

    /// <summary>
    /// Returns an empty string and Paso 0 when the caret is below 10 or no &lt;sprite= matches.
    /// Paso 3, 4 and 5 test the field Final, and Paso 1 and 2 test carretposition.
    /// </summary>
    public string EtiquetadeSprite(int carretposition, out int Paso)
    {

        Paso = 0;
        if (carretposition - 10 < 0)
        {
            return "";
        }

        if (Texto2D.text.Substring(Final - 9, 8) == "<sprite=")
        {

            //Hemos capturado
            Paso = 3;
            return Texto2D.text.Substring(carretposition - 9, 8);
        }
        else if (Texto2D.text.Substring(carretposition - 10, 8) == "<sprite=")
        {
            //hemos capturado < sprite=0
            if (Texto2D.text.Substring(Final - 9, 8) == "<sprite=" && Texto2D.text.Substring(Final - 9, 8) == "sprite=0")
            {
                Paso = 4;
                return "paso 4";
            }

            int ip = carretposition - 10;
            string r2 = Texto2D.text.Substring(ip, 11);
            Paso = 1;
            return r2;
        }

        if (carretposition - 11 < 0)
        {
            return "";
        }

        if (Texto2D.text.Substring(Final - 9, 8) == "sprite=0")
        {
            Paso = 5;
            return "paso 5";
        }
        else if (Texto2D.text.Substring(carretposition - 11, 8) == "<sprite=")
        {
            Paso = 2;
            int ip = carretposition - 11;
            return Texto2D.text.Substring(ip, 11);
        }

        return "";

    }


    public void ClearSeleccion()
    {
        Seleccion = "";
        Inicio = -1;
        Final = -1;

    }

    void Start()
    {
        if (!Iniciado)
        { Init(); }
    }

    private void OnDestroy()
    {
        TextoSeleccionado.RemoveListener(onTextSelection);
        Seleccionado.RemoveListener(Onselect);

    }

    public WordPTW()
    {
    }
}

/// <summary>
/// Snapshot written by Add_Undo and Undo_Click holding the raw text, the selection range, the
/// selected text and the caret position, which are restored field by field.
/// </summary>
[System.Serializable]
public class UndoWord
{
    public int Inicio = -1;
    public int Final = -1;
    public int CarretPosition = -1;
    public string Texto = "";
    public string Seleccion = "";



    public UndoWord(int inicio, int final, string Texto, int carretposition, string Seleccion)
    {
        Inicio = inicio;
        Final = final;
        this.Texto = Texto;
        this.Seleccion = Seleccion;
        CarretPosition = carretposition;
    }
}
