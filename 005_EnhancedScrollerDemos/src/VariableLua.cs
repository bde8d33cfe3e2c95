/*
 * Holds one script variable: its id, name, Lua type, global flag, owning class, and two sets of
 * values, the initial ones that are saved and the ones changed during execution. Helpers copy
 * values between the two sets, or from another variable, and turn the variable into a Lua name, a
 * Lua literal of its initial value, or XML. FromXML reads ToXML's output. For a local entry with a
 * parent class, it reuses the variable that class already has for the stored id. A global entry
 * read outside global loading is only resolved by id through the interpreter.
 */
using MoonSharp.Interpreter;
using PorralCore;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;


    public class VariableLUA
    {
        [SerializeField]
        private long _IdVariable;
        public long IdVariable
        {
            get => _IdVariable;
            set {
            // Assigning 0 draws a fresh key instead of storing zero.
            _IdVariable = value != 0 ? value : PTW_XML.DameKeyNumerica_SuperFast_Int64();
            }
        }
        
        public ClaseBasix ClaseBasixPadre = null;
        public List<ScriptPTW> ScriptsReferencia;

        public DataType Tipo = DataType.String;
        public bool Global;

        private string _Nombre = "Nueva Variable";
        public string Nombre
        {
            get => _Nombre; set
            {
                // Compared with the raw value; a changed name is normalised by
                // ParserNombreVariable, and a variable with no parent class, or one whose IDClase
                // is 0, is attached to the active class.
                if (_Nombre != value)
                {
                    _Nombre = LUAPTW_Interprete.ParserNombreVariable(value);
                    if (ClaseBasixPadre == null || ClaseBasixPadre.IDClase == 0)
                    {
                        ClaseBasixPadre = LUAPTW_Interprete.ClaseBasixActiva;

                    }
                }
            }
        }
        /// <summary>
        /// Initial values are the saved ones, written by ToXML and set by SetValue.
        /// </summary>
        public double Valor_NumeroInicial = 0;

        public string Valor_CadenaInicial = "";

        public bool Valor_BoolInicial = false;

        public BasixObject Valor_BasixObjectInicial = null;


        /// <summary>
        /// Running values are copied from the initial ones by ResetVariables or
        /// FromValoresIniciales.
        /// </summary>
        private double _Valor_NumeroEnEjecucion = 0;
        public double Valor_NumeroEnEjecucion { get => _Valor_NumeroEnEjecucion;  set
            {
                _Valor_NumeroEnEjecucion = value;
            }
        }
        public string Valor_CadenaEnEjecucion = "";

        public bool Valor_BoolEnEjecucion = false;

        public BasixObject Valor_BasixObjectEnEjecucion = null;

        internal LUA_VariableController LUA_VariableController;

        public VariableLUA()
        {
        IdVariable = PTW_XML.DameKeyNumerica_SuperFast_Int64();
        ScriptsReferencia = new List<ScriptPTW>();
        }
    internal void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
        // The name is padded with spaces for the Refactorizar call and the new name is normalised
        // first; assigning the trimmed result through Nombre then runs the setter, which
        // normalises it again and may attach a parent class.
        this._Nombre = LUAPTW_Interprete.Refactorizar( " " + this._Nombre + " ", nombreVariableAntigua, LUAPTW_Interprete.ParserNombreVariable( nombreVariableNueva));
        this.Nombre = _Nombre.Trim();
    }

    internal void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {
        this.Refactorizar(AntiguoNombreObjeto, NuevoNombreObjeto);
    }

    internal void ToValoresEnEjecucion(VariableLUA variableLUA)
    {

        // Copies only the bool, string and number running values; the BasixObject value is left as
        // it is.
        this.Valor_BoolEnEjecucion = variableLUA.Valor_BoolEnEjecucion;
        this.Valor_CadenaEnEjecucion = variableLUA.Valor_CadenaEnEjecucion;
        this.Valor_NumeroEnEjecucion = variableLUA.Valor_NumeroEnEjecucion;
    }

    internal void ToValoresIniciales(VariableLUA variableLUA)
    {
        this.Valor_BoolInicial = variableLUA.Valor_BoolInicial;
        this.Valor_CadenaInicial = variableLUA.Valor_CadenaInicial;
        this.Valor_NumeroInicial = variableLUA.Valor_NumeroInicial;
    }

    internal void ToValoresEjecucionFromValoresIniciales()
    {
        this.FromValoresIniciales(this);
    }

    /// <summary>
    /// Fills this variable's running values from another variable's initial values;
    /// ToValoresEjecucionFromValoresIniciales passes this variable itself.
    /// </summary>
    internal void FromValoresIniciales(VariableLUA variableLUA)
    {
        this.Valor_BoolEnEjecucion = variableLUA.Valor_BoolInicial;
        this.Valor_CadenaEnEjecucion = variableLUA.Valor_CadenaInicial;
        this.Valor_NumeroEnEjecucion = variableLUA.Valor_NumeroInicial;
    }

    /// <summary>
    /// Returns 1 for equal names and 0 otherwise, so summing over variables counts name matches.
    /// </summary>
    internal int VariableReferencias(VariableLUA variable)
    {
        if (this.Nombre == variable.Nombre)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public bool NombreCorrecto(string nombre)
    {
        // Only the first character is tested, so 1x gives false and x1 gives true; an empty name
        // throws IndexOutOfRangeException at the array index.
        if (double.TryParse(nombre.ToCharArray()[0].ToString(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double d))
        {
            return false;
        }

        return true;
    }

    public void SetValue(string Value)
    {
        switch (this.Tipo)
        {
            case DataType.String:
                this.Valor_CadenaInicial = Value;
                break;
            case DataType.Number:
                // Empty text counts as 0 for numbers and booleans.
                if (Value == "")
                {
                    Value = "0";
                }
                this.Valor_NumeroInicial = Value.ToDouble();
                break;
            case DataType.Boolean:
                if (Value == "")
                {
                    Value = "0";
                }
                this.Valor_BoolInicial = Value.toBool();
                break;
            default:
                break;
        }
    }

    internal StringBuilder ToLua()
    {
        // The Lua form of a variable is just its name.
        return new StringBuilder(this.Nombre);
    }

    private void AddScriptReferencia(long scriptID)
    {

    }

    internal StringBuilder ToXML_Referencia()
    {
        PTW_XML xML = new PTW_XML();
        // Reference form: only the global flag and the id, which FromXML uses to find an existing
        // variable.
        xML.CrearNodo("G", this.Global, true);
        xML.CrearNodo("Vid", this.IdVariable, true);

        return xML.CrearNodoFinal("Vlua", xML.XML);
    }
    internal StringBuilder ToXML()
    {
        PTW_XML xML = new PTW_XML();
        xML.CrearNodo("G", this.Global, true);
        // The type is stored as the dropdown index from Typo2DropDown and read back with
        // DropDown2Typo.
        xML.CrearNodo("T", LUAPTW_Interprete.Typo2DropDown(this.Tipo), true);
        xML.CrearNodo("N", this.Nombre, true);
        xML.CrearNodo("Vn", this.Valor_NumeroInicial, true);
        xML.CrearNodo("Vb", this.Valor_BoolInicial, true);
        xML.CrearNodo("Vc--T", this.Valor_CadenaInicial, true);

        xML.CrearNodo("Vid", this.IdVariable, true);

        return xML.CrearNodoFinal("Vlua", xML.XML);
    }

    internal static VariableLUA FromXML(StringBuilder xml, ClaseBasix ClaseBasixPadre, bool CargandoVariablesGlobales = false)
    {
        VariableLUA variableLUA = null;
        PTW_XML xml2 = new PTW_XML(xml);
        bool esUnaVariableGlobal = xml2.Nodo("G", "", "1", true, false, false).toBool();
        // Non-short-circuit OR: a local entry, or any entry while global variables are being
        // loaded, is handled here; any other global entry is looked up by id below.
        if (esUnaVariableGlobal == false | CargandoVariablesGlobales)
        {
            if (esUnaVariableGlobal == false && ClaseBasixPadre != null)
            {

                // A local entry first reuses the parent class's variable with the same id; if one
                // is found, it is returned as is and the remaining nodes are not applied.
                variableLUA = ClaseBasixPadre.DameVariable(xml2.Nodo("Vid", "", "0", true, false, false).ToLong());
                xml2.InitReadPosition();
            }
            
            if (variableLUA == null)
            {
                variableLUA = new VariableLUA();
                variableLUA.Global = esUnaVariableGlobal;
                // The parent is set before Nombre, so the name setter swaps in the active class
                // only when this parent is null or has IDClase 0.
                variableLUA.ClaseBasixPadre = ClaseBasixPadre;
                variableLUA.Tipo = LUAPTW_Interprete.DropDown2Typo(xml2.Nodo("T", "", "0", true, false, false).ToINT());
                string key = xml2.Nodo("N", "", "", true, false, false);
                variableLUA.Nombre = key;

                variableLUA.Valor_NumeroInicial = xml2.Nodo("Vn", "", "0", true, false, false).ToDouble();
                variableLUA.Valor_BoolInicial = xml2.Nodo("Vb", "", "0", true, false, false).toBool();
                variableLUA.Valor_CadenaInicial = xml2.Nodo("Vc--T", "", "0", true, false, false);

                long id = xml2.Nodo("Vid", "", "0", true, false, false).ToLong();
                // A missing or zero id keeps the key generated by the constructor.
                variableLUA.IdVariable = id != 0 ? id : variableLUA.IdVariable;
            }
        }
        else
        {
            variableLUA = LUAPTW_Interprete.DameVariable(xml2.Nodo("Vid", "", "0", true, false, false).ToLong());
        }
        return variableLUA;
    }

    /// <summary>
    /// Builds a Lua literal of the initial value: an empty string gives '', it's gives 'it\'s', 2.5
    /// gives 2.5 with a dot in any culture, booleans give true or false, and other types give an
    /// empty string.
    /// </summary>
    internal string GetStringValue()
    {
        switch (Tipo)
        {
            case DataType.String:
                if (Valor_CadenaInicial == "")
                {
                    return "''";
                }
                else
                {
                    // Backslashes and quotes inside the value are escaped.
                    return "'" + Valor_CadenaInicial.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
                }
            case DataType.Number:
                return Valor_NumeroInicial.ToString(CultureInfo.InvariantCulture);
            case DataType.Boolean:
                if (Valor_BoolInicial == false)
                {
                    return "false";
                }
                else
                {
                    return "true";
                }
            default:
                return "";
        }
    }

    /// <summary>
    /// Unlike the other copy helpers, this one also copies the BasixObject value.
    /// </summary>
    internal void ResetVariables()
    {
        Valor_NumeroEnEjecucion = Valor_NumeroInicial;
        Valor_BoolEnEjecucion = Valor_BoolInicial;
        Valor_CadenaEnEjecucion = Valor_CadenaInicial;
        Valor_BasixObjectEnEjecucion = Valor_BasixObjectInicial;

    }
}
