/*
 * Binds a for block's four input fields (loop variable, start, end and step) to its data object.
 * FromData fills the fields and the "Next" label. ToData writes the field text back and runs the
 * for controller's check. PonerColor tints the three expression fields.
 */
using UnityEngine;
using UnityEngine.UI;
public class CondicionFOR_Controller : MonoBehaviour
{
    public InputFieldModified VariableIndice;
    public InputFieldModified Inicio; 
    public InputFieldModified Final;
    public InputFieldModified Step;
    public BloqueLua_FOR_DataFinal Bloque;
    public BloqueLUA_FOR_Controller BloqueForController;
    public Text Labelnext;


    public void FromData(BloqueLua_FOR_DataFinal bloque)
    {
        Bloque = bloque;
        VariableIndice.text = Bloque.VariableIndice;
        Inicio.text = Bloque.Inicio.ToString();
        Final.text = Bloque.Final.ToString();
        Step.text = Bloque.Step.ToString();
        Labelnext.text = "Next " + VariableIndice.text;
    }

    public void ToData()
    {
        ToData(ref Bloque);
    }

    /// <summary>
    /// Writes the field text straight into the data, then runs the for controller's check, which
    /// refreshes the console and colors.
    /// </summary>
    public void ToData(ref BloqueLua_FOR_DataFinal  bloque)
    {
        bloque.VariableIndice = VariableIndice.text;
        bloque.Inicio = Inicio.text;
        bloque.Final = Final.text;
        bloque.Step = Step.text;
        BloqueForController.Check_Click();

    }

    internal void PonerColor(Color ColorInicio, Color ColorFinal, Color ColorStep)
    {
            Inicio.GetComponent<Image>().color = ColorInicio;
            Final.GetComponent<Image>().color = ColorFinal;
            Step.GetComponent<Image>().color = ColorStep;

        

    }
}
