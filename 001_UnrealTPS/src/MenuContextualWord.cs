/*
 * Context menu that edits the paragraph under the caret of a WordPTW text field. Each frame while
 * the field is focused and the caret has moved, the text is split into Parrafos, the caret's
 * paragraph index is found, and ToForm loads that paragraph's margins into the sliders. Alignment
 * and margin commands remove the paragraph's old tag, prepend a new rich-text tag to
 * Parrafos[ParrafoActivo], and UpdateWordPTW joins the paragraphs back into Texto2D.
 * Character-level commands, spacing included, pass CarretPosition to WordPTW instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuContextualWord : MonoBehaviour
{
    public  WordPTW WordPTW;
    public  CanvasGroup CanvasGroup;
    /// <summary>
    /// String index in Texto2D, set by Show, by UpdateCarretPosition, or read from the field each
    /// focused frame.
    /// </summary>
    public  int CarretPosition;

    public float TiempoInicioOcultarmenu = 1.5f;
    private float TiempoParaOcultarMenu;

    /// <summary>
    /// While true, InicioOcultarMenu stops fading and restores full alpha; Show and PointerEnter
    /// set it.
    /// </summary>
    public  bool    CancelOcultarMenu;
    public  int     ParrafoActivo;

    public  WordSelectorColor SelectColor;

    public  Slider    MargenIzquierdo;
    public  Image     BorrarIzquierdoIcon;
    /// <summary>
    /// Holds the left margin between MargenIzquierdo_Copy and MargenIzquierdo_Paste; each slider
    /// has its own copy field.
    /// </summary>
    public  float     MargenIzquierdoCopy;

    public  Slider    Margenderecho;           
    public  Image     BorrarDerechoIcon;
    public  float     MargenDerechoCopy;

    public  Slider    CSpace;           
    public  Image     BorrarCSpaceIcon;
    public  float     CSpaceCopy;

    /// <summary>
    /// Texto2D's text split on newlines, one entry per line, rebuilt whenever the caret moves.
    /// </summary>
    public  string[]  Parrafos;
    /// <summary>
    /// Set while a slider writes its value and cleared by the matching _endDrag handler.
    /// </summary>
    private bool      CancelExit;
    /// <summary>
    /// Starts at -1 so the first focused frame always recomputes the active paragraph.
    /// </summary>
    private int       CarretPosition0 = -1;
    internal string   TextoCopiado;

    void Start()
    {
       
    }

    void Awake()
    {
        Hide();
    }


    void Update()
    {
        UdateParrafoActivo();

    }


    /// <summary>
    /// Only the first existing "&lt;align=" tag is found and removed before the new one is
    /// prepended, e.g. "center" gives "&lt;align=center&gt;" at the paragraph start.
    /// </summary>
    public  void JustificarParrafoActivo(string align)
    {
        string align1 = "<align=" + align + ">";

        Parrafos[ParrafoActivo] = QuitarEtiquetaParrafo(Parrafos[ParrafoActivo],"<align=");
        Parrafos[ParrafoActivo] = align1 + Parrafos[ParrafoActivo];
        UpdateWordPTW();
    } 

    
    public  void  MargenIzquierdo_Update()
    {
        CancelExit = true;

        // A zero slider still writes a tag, as 000.001, which ToForm later reads as 0.001 > 0, so
        // the delete icon stays visible; 12.5 gives "<margin-left=012.500%>".
        string margenIzquierdo = "<margin-left=" + (MargenIzquierdo.value == 0 ? "000.001" : MargenIzquierdo.value.ToString("000.000")) + "%>";
         
        // The tag string is built first because this call ends in ToForm, which resets the slider
        // to the paragraph's now-removed margin, 0.
        MargenIzquierdo_Quitar();
        Parrafos[ParrafoActivo] = margenIzquierdo + Parrafos[ParrafoActivo];
        UpdateWordPTW();

    } 
    public void InsertarSprite(int sprite)
    {
        WordPTW.InsertarSprite(sprite, CarretPosition);
    }
    public void BorrarTodo()
    {
        WordPTW.ClearAll();
    }
    public void Undo()
    {
        WordPTW.Undo_Click();
    }
    public void Redo()
    {
        WordPTW.Redo_Click();
    }
    /// <summary>
    /// Joins paragraphs with "\n" only between them, so ["a","b"] becomes "a\nb"; line breaks split
    /// from "\r\n" come back as "\n". ToForm then resyncs the sliders.
    /// </summary>
    public  void  UpdateWordPTW()
    {
        string Cadena = "";

        for (int c = 0; c < Parrafos.Length; c++)
        {
            Cadena = Cadena + Parrafos[c] + (c == Parrafos.Length - 1 ? "" : "\n");
        }

        WordPTW.Texto2D.text = Cadena;

        WordPTW.Modificado();
        
        ToForm();
    }
    public  void    MargenIzquierdo_Quitar()
    {
        Parrafos[ParrafoActivo] = QuitarEtiquetaParrafo(Parrafos[ParrafoActivo], "<margin-left="); 
       
        UpdateWordPTW();
    }

    public  void MargenIzquierdo_Copy()
    {
        MargenIzquierdoCopy = MargenIzquierdo.value;
    }
    public  void MargenIzquierdo_Paste()
    {
        MargenIzquierdo.value = MargenIzquierdoCopy;
        MargenIzquierdo_Update();
    }
    public  void CSpace_Copy()
    {
        CSpaceCopy = CSpace.value;
    }
    public void CSpace_Paste()
    {
        CSpace.value = CSpaceCopy;
        CSpace_Update();
    }
    public  void MargenDerecho_Copy()
    {
        MargenDerechoCopy = Margenderecho.value;
    }
    public  void MargenDerecho_Paste()
    {
        Margenderecho.value = MargenDerechoCopy;
        MargenDerecho_Update();
    }
    public void MargenDerecho_Update()
    {
        CancelExit = true;

        // Same scheme as the left margin: value 0 becomes 000.001, and the string is built before
        // MargenDerecho_Quitar resets the slider.
        string MargenDerecho = "<margin-right="+ (Margenderecho.value == 0? "000.001" : Margenderecho.value.ToString("000.000"))   +"%>";

        MargenDerecho_Quitar();
        Parrafos[ParrafoActivo] = MargenDerecho + Parrafos[ParrafoActivo];
        UpdateWordPTW();
    }
    /// <summary>
    /// Unlike the margins, spacing goes through WordPTW.CSpace at the caret, not into Parrafos. 1.5
    /// gives "&lt;cspace=01.500em&gt;", zero gives "00.001", and -0.5 uses two decimals,
    /// "&lt;cspace=-00.50em&gt;".
    /// </summary>
    public  void    CSpace_Update()
    {
        CancelExit = true;
        string CSpaceString="";

       if (CSpace.value >= 0)
           CSpaceString = "<cspace=" + (CSpace.value.ToString("00.000") == "00.000" ? "00.001":CSpace.value.ToString("00.000")) + "em>";
       else
           CSpaceString = "<cspace=" + CSpace.value.ToString("00.00") + "em>";

       WordPTW.CSpace(CSpaceString,CarretPosition);

       ToForm();
    }

    public  void    Cut()
    {
        WordPTW.Cut(CarretPosition);
    }
    public void     Copy()
    {
        WordPTW.Copy(CarretPosition);
    }      
    public void     Paste()
        {
           WordPTW.Paste(TextoCopiado, CarretPosition);
         }  
    public void CSpace_endDrag()
    {
        CancelExit = false;
    }
    public void MargenIzquierdo_endDrag()
    {
        CancelExit = false;
    }
    public void MargenDerecho_endDrag()
    {
        CancelExit = false;
    }

    public void CSpace_Quitar()
    {
        // Zero is still written as an "00.001" tag by CSpace_Update.
        CSpace.value = 0;
        CSpace_Update();
        ToForm();
    }
    public void MargenDerecho_Quitar()
    {
        Parrafos[ParrafoActivo] = QuitarEtiquetaParrafo(Parrafos[ParrafoActivo], "<margin-right=");

        UpdateWordPTW();
    }

    /// <summary>
    /// Cuts from the first match of etiqueta to the next "&gt;", then Replace removes every
    /// identical copy of that tag, e.g. "&lt;align=left&gt;Hola" with "&lt;align=" gives "Hola".
    /// </summary>
    private string QuitarEtiquetaParrafo(string parrafo, string etiqueta)
    {
        int Posicion1 = parrafo.IndexOf(etiqueta, 0);

        if (Posicion1 == -1)
            return parrafo;

        int Posicion2 = parrafo.IndexOf(">", Posicion1);

        string sustituir = parrafo.Substring(Posicion1, Posicion2 + 1 - Posicion1);

        if (sustituir != "")
            return parrafo.Replace(sustituir, "");

        return parrafo;         
    }
    

    public  void ToForm()
    {
       
        MargenIzquierdo.value = ValorEtiqueta(Parrafos[ParrafoActivo],"<margin-left=");

        // Delete icons show only for a positive margin.
        BorrarIzquierdoIcon.gameObject.SetActive(MargenIzquierdo.value > 0); 

        Margenderecho.value = ValorEtiqueta(Parrafos[ParrafoActivo], "<margin-right=");

        BorrarDerechoIcon.gameObject.SetActive(Margenderecho.value > 0); 
       
    }   
    /// <summary>
    /// Reads the text between "=" and "&gt;", strips "%" and "em", and parses it:
    /// "&lt;margin-left=012.500%&gt;x" gives 12.5. A missing tag, missing "&gt;" or unparsable text
    /// gives 0.
    /// </summary>
    public float ValorEtiqueta(string cadena, string etiqueta)
    {
        int inicio = cadena.IndexOf(etiqueta,0);
                       
        if(inicio==-1)
            return 0;

        inicio = cadena.IndexOf("=",inicio) + 1;

        if(inicio==-1)
            return 0;

        int fin = cadena.IndexOf(">",inicio);

        if(fin==-1)
            return 0;
         
        string t = cadena.Substring(inicio,fin - inicio);

        t=t.Replace("%","");
        t=t.Replace("em","");

        try
        {
            return float.Parse(t);
        }
        catch (System.Exception)
        {
            return 0;
        }
    }
    private  void UdateParrafoActivo()
    {

        if (WordPTW.Texto2D.isFocused)
        {
            CarretPosition = WordPTW.Texto2D.stringPosition;
            if (CarretPosition0 != CarretPosition)
            {
                CarretPosition0 = CarretPosition;

                ParrafoActivo = 0;
                // StringSplitOptions.None keeps empty lines so indices match line positions in the
                // text.
                Parrafos = WordPTW.Texto2D.text.Split(new string[] { System.Environment.NewLine, "\n"},System.StringSplitOptions.None);

             
                int NumCaracteres = 0 ;

                // A caret at the very end belongs to the last paragraph.
                if(WordPTW.Texto2D.text.Length== CarretPosition)
                {
                   if(Parrafos.Length==0)
                    ParrafoActivo =0;
                    else
                    ParrafoActivo = Parrafos.Length-1;
                }
                else
                for (int i = 0; i < Parrafos.Length; i++)
                {
                    // Each paragraph counts its length plus one for its newline. Example: "ab\ncd"
                    // with the caret at 4 gives 3, then 6 > 4, so ParrafoActivo is 1.
                    NumCaracteres = NumCaracteres + Parrafos[i].Length+1;
    
                    if(NumCaracteres>CarretPosition)
                         break;

                    ParrafoActivo++;
                }

                ToForm();
            }
            }
        }



    /// <summary>
    /// A disabled WordPTW hides the menu instead. Otherwise the menu becomes visible at full alpha
    /// and is bound to the given WordPTW and caret.
    /// </summary>
    internal void Show( Vector3 Posicion, WordPTW WordPTW , int CarretPostion )
    {

       if (WordPTW.enabled)
        {
         
            CanvasGroup.alpha = 1;

            this.WordPTW = WordPTW;

            // This exact vector is what the two-argument Show passes; it leaves the menu's current
            // position unchanged.
            if (Posicion !=  new Vector3(22f, 9f, 1974f))
                this .GetComponent<RectTransform>().position = Posicion;

            this.gameObject.SetActive(true);
                this.CarretPosition = CarretPostion;

            CancelOcultarMenu = true;

            // Spacing is editable only when text is selected and the selection is not ">".
            CSpace.interactable =(WordPTW.SeleccionadoTexto && WordPTW.Seleccion != ">");
           
            
        }
        else
            Hide();
    }
    public void UpdateCarretPosition(int CarretPosition)
    {
        this.CarretPosition = CarretPosition;
    }

    public void Hide()
    {
    }

    public void Color()
    {
        // Passes this object and the name of ColorLetraSeleccionado, which receives the chosen
        // color.
        SelectColor.Show(this.gameObject, "ColorLetraSeleccionado");
    }
    public void ColorLetraSeleccionado(string color)
    {
         
      // "NoColor" removes the color at the caret instead of applying one.
      if(color != "NoColor")
      WordPTW.Color(CarretPosition, color);    
      else
      WordPTW.QuitarColor(CarretPosition);    
    }

    public void Align_Left()
    {
        JustificarParrafoActivo("left");
    }
     
    public void Align_Center()
    {
        JustificarParrafoActivo("center");
    }
    public void Align_Right()
    {
        JustificarParrafoActivo("right");
    }
    public void Align_justified()
    {
        JustificarParrafoActivo("justified");
    }

    public void Size_Up()
    {
        WordPTW.SizeUp(CarretPosition);
    }

    public void Size_Down()
    {
        WordPTW.SizeDown(CarretPosition);
    }
    public void Size_Cancel()
    {
        WordPTW.SizeCancel(CarretPosition);
    }
    public void QuitarColor()
    {
        WordPTW.QuitarColor(CarretPosition);
    }
     
    public void SubRayado()
    {
        WordPTW.Subrayado(CarretPosition);
    }
    public void PointerExit()
    {
    }
    public void PointerEnter()
    {
        CancelOcultarMenu = true;
    }
    /// <summary>
    /// Lowers alpha by 0.025 each frame, so about 40 frames from 1 to 0, then hides; if
    /// CancelOcultarMenu turns true first, alpha returns to 1.
    /// </summary>
    IEnumerator InicioOcultarMenu()
    {
        if (!CancelOcultarMenu)
        {
            while (CanvasGroup.alpha > 0 && !CancelOcultarMenu)
            {
                CanvasGroup.alpha -= 0.025f;
                yield return new WaitForEndOfFrame();
            }
            if (!CancelOcultarMenu)
                Hide();
            else
                CanvasGroup.alpha = 1;
        }
    }

    public void Normal()
    {
        WordPTW.Normal(CarretPosition);
    }
    public void Bold()
    {
        WordPTW.Bold(CarretPosition);
    }
    public void Italica()
    {
        WordPTW.Italica(CarretPosition);
    }
    public void Underline()
    {
        WordPTW.Undeline(CarretPosition);
    }
    public void Subrayado()
    {
        WordPTW.Subrayado(CarretPosition);
    }
    public void SubIndice()
    {
        WordPTW.SubIndice(CarretPosition);
    }
    public void SuperIndice()
    {
        WordPTW.Superindice(CarretPosition);
    }
    public void Tachado()
    {
        WordPTW.Tachado(CarretPosition);
    }

    /// <summary>
    /// Reopens only for a different WordPTW or an inactive menu; otherwise it does nothing, not
    /// even a caret update.
    /// </summary>
    internal void Show(WordPTW wordPTW, int stringPosition)
    {
        if(this.WordPTW != wordPTW || (this.WordPTW == wordPTW && !gameObject.activeInHierarchy))
            Show(new Vector3(22f, 9f, 1974f), wordPTW, stringPosition);
    }
}
