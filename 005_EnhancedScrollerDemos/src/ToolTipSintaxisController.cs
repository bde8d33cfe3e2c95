/*
 * Shows a syntax tooltip for a function beside an input field, with one overload and one parameter
 * highlighted. Show copies the active overloads and stores the input field and the word list.
 * PonerSobrecarga then builds the rich-text syntax and help lines, and UpdateSize fits the panels
 * to that text and places the tooltip at the input field. Up and Down step through the overloads
 * only while the word list is hidden. CancelHide, kept by the pointer events, stops Hide while the
 * pointer is over the tooltip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolTipSintaxisController : MonoBehaviour
{
    public Text Sintaxistext;
    public Text AyudaText;
    public Text AyudaParametroText;
    public RectTransform RectTransform;
    /// <summary>
    /// Show fills this with only the active overloads, and SobreCargaSeleccionada indexes into it.
    /// </summary>
    public List<SobreCargasFuncionLuaPTW> SobreCargas = new List<SobreCargasFuncionLuaPTW>();
    public Text SobreCargasText;
    public RectTransform PanelAyuda;
    public RectTransform PanelAyudaParametro;
    public int ParametroSeleccionado;
    public int SobreCargaSeleccionada;

    /// <summary>
    /// Setting the text resizes the tooltip at once through UpdateSize.
    /// </summary>
    public string Sintaxis
    {
        get { return Sintaxistext.text; }
        set
        {

            Sintaxistext.text = value;
            UpdateSize();
        }
    }

  
    /// <summary>
    /// Width is the syntax text's preferred width plus 20, so a 180-wide line gives 200. Height is
    /// both help texts plus Alto0. The tooltip is then moved onto the input field. If its right
    /// edge passes Screen.width it is shifted left: x 900 and width 200 on a 1024 screen give x
    /// 824.
    /// </summary>
    public void UpdateSize() 
    {
        if (RectTransform == null)
        {
            RectTransform = GetComponent<RectTransform>();
        }
        RectTransform.sizeDelta = new Vector2(Sintaxistext.preferredWidth + 20, RectTransform.sizeDelta.y);
        float Alto = AyudaText.preferredHeight + AyudaParametroText.preferredHeight;
        RectTransform.sizeDelta = new Vector2(Sintaxistext.preferredWidth + 20, Alto + Alto0);
        PanelAyuda.sizeDelta = new Vector2(PanelAyuda.sizeDelta.x, AyudaText.preferredHeight + 3);
        PanelAyudaParametro.sizeDelta = new Vector2(PanelAyudaParametro.sizeDelta.x, AyudaParametroText.preferredHeight + 3);
        AyudaText.GetComponent<RectTransform>().sizeDelta = new Vector2(AyudaText.GetComponent<RectTransform>().sizeDelta.x, AyudaText.preferredHeight);
        AyudaParametroText.GetComponent<RectTransform>().sizeDelta = new Vector2(AyudaParametroText.GetComponent<RectTransform>().sizeDelta.x, AyudaParametroText.preferredHeight);
        AyudaParametroText.GetComponent<RectTransform>().anchoredPosition = new Vector2(AyudaParametroText.GetComponent<RectTransform>().anchoredPosition.x, 0);
           PanelAyudaParametro.GetComponent<RectTransform>().anchoredPosition = new Vector2(PanelAyudaParametro.GetComponent<RectTransform>().anchoredPosition.x, 0);
        // Needs InputField, which Show assigns.
        RectTransform.position = InputField.GetComponent<RectTransform>().position;
       if (RectTransform.anchoredPosition.x+ RectTransform.sizeDelta.x > Screen.width)
        {
            RectTransform.anchoredPosition = new Vector2(Screen.width- RectTransform.sizeDelta.x, RectTransform.anchoredPosition.y);
        }
    }

    void Start()
    {
       
    }

    void Awake()
    {
        if (RectTransform == null)
        {
            RectTransform = GetComponent<RectTransform>();
        }
    }

    void Update()
    {

    }
    /// <summary>
    /// While the word list is showing, the arrow keys belong to it, so the overload stays
    /// unchanged.
    /// </summary>
    public void Up()
    {
        if (!wordListBehaviour.gameObject.activeInHierarchy)
        {
            Siguiente_Click();
        }
    }

    public void Down()
    {
        if (!wordListBehaviour.gameObject.activeInHierarchy)
        {
            Anterior_Click();
        }
    }

    private FuncionLUAPTW FuncionLua;

    /// <summary>
    /// Only overloads flagged Activa are listed. At least one is needed.
    /// </summary>
    internal void Show(WordListBehaviour wordListBehaviour, InputFieldModified InputField, FuncionLUAPTW FuncionLua, int ParametroSeleccionado)
    {
        this.InputField = InputField;
        this.wordListBehaviour = wordListBehaviour;
        this.InputField.AvisarCursorKeys = gameObject;
        // Cleared so that overloads of a previously shown function don't remain.
        SobreCargas.Clear();
        this.FuncionLua = FuncionLua;
        this.ParametroSeleccionado = ParametroSeleccionado;
        for (int i = 0; i < FuncionLua.SobreCargasFuncion.Count; i++)
        {
            if (FuncionLua.SobreCargasFuncion[i].Activa)
            {
                SobreCargas.Add(FuncionLua.SobreCargasFuncion[i]);
            }
        }
        // SobreCargaSeleccionada is kept from the last call, and PonerSobrecarga resets it to 0 if
        // the new list is shorter.
        PonerSobrecarga(ParametroSeleccionado);
        gameObject.SetActive(true);
    }

    public void Siguiente_Click()
    {
        // Steps back with wraparound: with three overloads, 0 becomes 2.
        SobreCargaSeleccionada--;
        if (SobreCargaSeleccionada < 0)
        {
            SobreCargaSeleccionada = SobreCargas.Count - 1;
        }
        PonerSobrecarga(ParametroSeleccionado);
    }

    public void Anterior_Click()
    {
        SobreCargaSeleccionada++;
        // With three overloads, 2 becomes 3 and then 0.
        SobreCargaSeleccionada = SobreCargaSeleccionada % SobreCargas.Count;
        PonerSobrecarga(ParametroSeleccionado);
    }

    public void Opciones_Click()
    {

    }
  internal void PonerSobrecarga(int ParametroSeleccionado)
    {
        if (SobreCargaSeleccionada > SobreCargas.Count - 1)
        {
            SobreCargaSeleccionada = 0;
        }
        // For the second of three overloads this gives 2, the translated " de ", then 3.
        SobreCargasText.text = (SobreCargaSeleccionada + 1).ToString() + helperPTW.Traducir(" de ") + SobreCargas.Count.ToString();
        this.ParametroSeleccionado = ParametroSeleccionado;
        // An overload with fewer parameters shows its last one, or none when it has no parameters.
        int Indice = Math.Min(ParametroSeleccionado, SobreCargas[SobreCargaSeleccionada].Parametros.Count - 1);
        // Example: parameter 3 on an overload with two parameters gives Indice 1. With no
        // parameters Indice is -1 and both strings stay empty.
        string Parametro = Indice < 0 ? "" : SobreCargas[SobreCargaSeleccionada].Parametros[Indice].Parametro;
        string ParametroName = Indice < 0 ? "" : (SobreCargas[SobreCargaSeleccionada].Parametros[Indice].ParametroName);
        string Copia = "";
        // String.Replace wraps every occurrence of the parameter text in the syntax line, not only
        // the parameter's own slot.
        Copia = Copia + (Indice < 0 ? SobreCargas[SobreCargaSeleccionada].Sintaxis : SobreCargas[SobreCargaSeleccionada].Sintaxis.Replace(Parametro, "<i><b><color=navy>" + Parametro + "</color></b></i>"))+Environment.NewLine;
        // The function name loses its opening parenthesis, so "print(" gives "print", which is
        // then made bold.
        string NombreFuncionReemplazo= FuncionLua.funcion.Replace("(", "");
        Sintaxis = Copia.Replace(NombreFuncionReemplazo, "<b>" + NombreFuncionReemplazo + "</b>");
        AyudaText.text = FuncionLua.Ayuda;
        AyudaParametroText.text = Indice < 0 ? "" : "<i><b><color=navy>"+ ParametroName+ "</color></b></i> :: " + SobreCargas[SobreCargaSeleccionada].Parametros[Indice].Ayuda;

        // Called again after both help texts are set, because the Sintaxis setter sized the
        // tooltip with the previous help text.
        UpdateSize();
        
    }

    internal void Hide()
    {
        // While the pointer is over the tooltip, hiding is skipped.
        if (CancelHide) return;
        
            gameObject.SetActive(false);
        
    }

    
    public  bool CancelHide;

    public void OnPointer_Enter()
    {
        CancelHide = true;
    }
    public void OnPointer_Exit()
    {
        CancelHide = false;
    }
    public void OnPointer_Click()
    {
        // Cleared first so that the Hide call below is not blocked.
        CancelHide = false;
        Hide();
    }

    public InputFieldModified InputField;

    private WordListBehaviour wordListBehaviour;
    
    /// <summary>
    /// Fixed height added to the two help texts in UpdateSize.
    /// </summary>
    public float Alto0;
}
