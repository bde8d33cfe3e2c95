/*
 * Handles the text shown on an object, together with its alignment and an FID flag. When the text
 * is applied, arithmetic expressions marked by the interpreter's arithmetic character are
 * evaluated first. Variable references are then replaced with their values, and EnlaceaDatos
 * records whether that changed the text. The expression table is cached against the last text seen
 * and rebuilt only when needed. Interpolation chooses which keyframe's text is current. XML saving
 * converts labels to IDs before writing, and loading converts them back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;

public class TextoPTW : PropiedadObjetoPTW
{
    public TextAlignmentOptions Aling = TextAlignmentOptions.Top;
    private VM_PTWlite Script;
    public VMs_ExpresionesAritmeticas ExpresionesAritmeticas;
    public TextoPTW TextoFrom;
    public TextoPTW TextoTo;
    public float PorcentajeSUBsegmento;
    public string Texto;
    private bool EnlaceaDatos;
    private string TextoAritmetica0;
    private string ResultadoAritmetica0;
    public bool esFID;

    public TextoPTW()
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.TextoPTW;
    }

    /// <summary>
    /// Runs the one-argument overload, which does variable substitution only and sets EnlaceaDatos,
    /// without evaluating arithmetic.
    /// </summary>
    public override void AplicarTo(GameObject Objeto, PathGameObject Path)
    {
        base.AplicarTo(Objeto, Path);
        
            AplicarTo(Objeto);
    }

    /// <summary>
    /// Wraps substitution between the mode-1 and mode-2 calls that handle doubled reference
    /// characters. String.Replace swaps every occurrence, so a repeated reference is fully replaced
    /// in its first iteration.
    /// </summary>
    public string ReemplazarVariables(string Texto)
    {
        Texto = LUAPTW_Interprete.Quitar_Poner_CaracterReferenciaVariablesDoble(Texto, 1);
        string ResultadoFinal = Texto;
        var ElementosEntreCaracterReferenciaVariables = LUAPTW_Interprete.DameElementosEntreToken(LUAPTW_Interprete.BasixProgram.Caracter_Referencia_Variables, ResultadoFinal);
        for (int i = 0; i < ElementosEntreCaracterReferenciaVariables.Count; i++)
        {
            ResultadoFinal = ResultadoFinal.Replace(ElementosEntreCaracterReferenciaVariables[i], LUAPTW_Interprete.BasixProgram.DameValorVariableObjetoParaLabelSIX(ElementosEntreCaracterReferenciaVariables[i]));
        }
        ResultadoFinal = LUAPTW_Interprete.Quitar_Poner_CaracterReferenciaVariablesDoble(ResultadoFinal, 2);

        return ResultadoFinal;
    }

    /// <summary>
    /// Disposes the previous table before building a fresh one, with one VM_ExpresionAritmetica per
    /// expression.
    /// </summary>
    public void CrearTablaReferenciaVariables(List<string> EntreCaracterReferenciaAritmetica)
    {
        if (ExpresionesAritmeticas != null)
        {
            ExpresionesAritmeticas.Dispose();
            ExpresionesAritmeticas = null;
        }
        ExpresionesAritmeticas = new VMs_ExpresionesAritmeticas();

        for (int i = 0; i < EntreCaracterReferenciaAritmetica.Count; i++)
        {
            VM_ExpresionAritmetica _VM_ExpresionAritmetica = new VM_ExpresionAritmetica();
            _VM_ExpresionAritmetica.Expresion = EntreCaracterReferenciaAritmetica[i];

            string ResultadoFinal = _VM_ExpresionAritmetica.Expresion;

            var ElementosEntreCaracterReferenciaVariables = LUAPTW_Interprete.DameElementosEntreToken(LUAPTW_Interprete.BasixProgram.Caracter_Referencia_Variables, ResultadoFinal);

            for (int j = 0; j < ElementosEntreCaracterReferenciaVariables.Count; j++)
            {
                //sacamos la referencia a la variable
                ReferenciaVariablesObjeto Referencia = LUAPTW_Interprete.BasixProgram.DameReferenciaVariablesObjeto(ElementosEntreCaracterReferenciaVariables[j]);

                if (Referencia != null)
                    _VM_ExpresionAritmetica.VariablesReferenciadas.AddReferencia(Referencia);
            }

            // An expression is kept only if every variable reference in it resolved. For example,
            // with two references where one is unknown, 1 ≠ 2, so it is dropped and its text later
            // stays unreplaced. An expression with no references passes, since 0 == 0.
            if (_VM_ExpresionAritmetica.VariablesReferenciadas.Count == ElementosEntreCaracterReferenciaVariables.Count)
            {
                ExpresionesAritmeticas.Add(_VM_ExpresionAritmetica);
            }
        }
    }

    public string CalcularFuncionesAritmeticas_old(string Texto)
    {
        return "";
    }

    public string CalcularFuncionesAritmeticas(string Texto)
    {
        Texto = LUAPTW_Interprete.Quitar_Poner_CaracterReferenciaAritmeticaDoble(Texto, 1);
        string ResultadoFinal = Texto;

        var ElementosEntreCaracterReferenciaAritmetica = LUAPTW_Interprete.DameElementosEntreToken(LUAPTW_Interprete.BasixProgram.Caracter_Referencia_Aritmetica, ResultadoFinal);

        // Rebuilds when the text differs from the cached one. It also rebuilds when the text is
        // the same and contains expressions but the table is null, empty or in error. Otherwise
        // the existing table is reused.
        if (this.TextoAritmetica0 != Texto ||
           (this.TextoAritmetica0 == Texto && ElementosEntreCaracterReferenciaAritmetica.Count > 0 && (this.ExpresionesAritmeticas == null || this.ExpresionesAritmeticas.ExpresionesAritmeticas.Count == 0 || this.ExpresionesAritmeticas.Errores)))
        {
            this.TextoAritmetica0 = Texto;
            if (ElementosEntreCaracterReferenciaAritmetica.Count > 0)
                CrearTablaReferenciaVariables(ElementosEntreCaracterReferenciaAritmetica);
        }

        if (ExpresionesAritmeticas != null)
        {
            //Calcular expresiones aritmeticas
            ExpresionesAritmeticas.Calcular();

            // Each expression's source text is replaced in the output by the Resultado computed by
            // Calcular just above.
            for (int i = 0; i < ExpresionesAritmeticas.ExpresionesAritmeticas.Count; i++)
                ResultadoFinal = ResultadoFinal.Replace(ExpresionesAritmeticas.ExpresionesAritmeticas[i].Expresion, ExpresionesAritmeticas.ExpresionesAritmeticas[i].Resultado);

            ResultadoFinal = ResultadoFinal;
        }

        ResultadoFinal = LUAPTW_Interprete.Quitar_Poner_CaracterReferenciaAritmeticaDoble(ResultadoFinal, 2);

        this.ResultadoAritmetica0 = ResultadoFinal;
        return ResultadoFinal;
    }

    public void FinEjecucion(float resultado)
    {
    }

    public override void AplicarTo_Async(GameObject Objeto)
    {
        base.AplicarTo_Async(Objeto);

        string Entrada = TextoFrom.Texto;

        // Arithmetic runs on the raw text, so expressions still contain their variable references
        // and match the table cached for that text. Variables are substituted afterwards.
        string _Texto = CalcularFuncionesAritmeticas(TextoFrom.Texto);
        _Texto = ReemplazarVariables(_Texto);

        // True when substitution changed anything, meaning the text contains data links. The
        // computed text is not stored, and TextoFrom.Texto is reassigned the saved input.
        EnlaceaDatos = (Entrada != _Texto);
        TextoFrom.Texto = Entrada;
    }

    public override void AplicarTo(GameObject Objeto)
    {
        string EntradaTexto = TextoFrom.Texto;

        string _Texto = ReemplazarVariables(EntradaTexto);

        EnlaceaDatos = (EntradaTexto != _Texto);
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento1, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        TextoPTW To1 = (TextoPTW)To;
        TextoPTW From1 = (TextoPTW)From;
        float Porcentaje1 = (float)PorcentajeSUBsegmento1;


        //Para saber si la propiedad de un objeto esta en modo FID
        if (To1.esFID) TextExpresionBasix.LabelIDToLabelTexto(To1);
        if (From1.esFID) TextExpresionBasix.LabelIDToLabelTexto(From1);


        // With subkey interpolation both keys are kept and the percentage is eased with this
        // instance's TweenType. Otherwise a single key is chosen: for example, 0.4 shows From1's
        // text with both ends set to From1, and exactly 1 shows To1's text.
        if (From.InterPolarSubkey)
        {
            TextoFrom = From1;
            TextoTo = To1;
            PorcentajeSUBsegmento = (float)FloatPTW.Lerp(0, 1, Porcentaje1, TweenType);

            if (PorcentajeSUBsegmento == 1)
            {
                TextoFrom = From1;
                TextoTo = To1;
            }
        }
        else if (Porcentaje1 != 1)//Porcentaje original<1
        {
            Texto = From1.Texto;
            TextoFrom = From1;
            TextoTo = From1;
            PorcentajeSUBsegmento = 1;
        }
        else//Porcentaje original==1
        {
            Texto = To1.Texto;
            TextoFrom = To1;
            TextoTo = To1;
            PorcentajeSUBsegmento = (float)FloatPTW.Lerp(0, 1, Porcentaje1, TweenType);
        }



        return this;
    }



    public override StringBuilder Especifico_ToXML()//definido en cada hijo
    {
        PTW_XML _PTW_XML = new PTW_XML();
        // Converts this instance's labels to IDs before writing, so Texto is saved in ID form. The
        // alignment is stored as its integer value.
        TextExpresionBasix.LabelTextoToLabelID(this);
        _PTW_XML.CrearNodo("T--T", Texto, true);
        _PTW_XML.CrearNodo("A", ((int)Aling).ToString(), true);
        _PTW_XML.CrearNodo("Fid", esFID, true);

        return _PTW_XML.CrearNodoFinal("Especifico", _PTW_XML.XML);
    }

    public override void Especifico_FromXML(string XML1)//definido en cada hijo
    {
        PTW_XML _PTW_XMLEspecifico = new PTW_XML(XML1);
        MaterialPTW _MaterialPTW = new MaterialPTW();

        Texto = _PTW_XMLEspecifico.Nodo("T--T", "", "0", true);
        Aling = (TextAlignmentOptions)_PTW_XMLEspecifico.Nodo("A", "", "1", true).ToINT();
        esFID = _PTW_XMLEspecifico.Nodo("Fid", "", esFID.ToString(), true).toBool();
        // Restores label text from the IDs that were written by Especifico_ToXML.
        TextExpresionBasix.LabelIDToLabelTexto(this);
    }


}
