/*
 * Models a Lua statement block in two parts. BloqueLua_Sentencia_Data picks the statement kind and
 * owns one BloqueLua_Sentencia_DataFinal, which wraps the concrete SentenciaData and back-links it
 * to itself. Setting TipoSentencia keeps or rebuilds that final block through
 * CrearSentenciaFinalData. The final block writes XML as a "BoLA" node holding the statement under
 * "SD" followed by the base data. It reads XML back by first reading the kind code "T" to choose
 * the statement class. It also keeps per-object overrides keyed by IDBasixObjectOverride and emits
 * Lua wrapped in interpreter debug and pause lines keyed by SenteciaID.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class BloqueLua_Sentencia_Data : BloqueLuaData   
{ 
    /// <summary>
    /// Assigning through the property also runs CrearSentenciaFinalData, so it may replace
    /// BloqueAsignacion; writing the serialized field _TipoSentencia directly does not.
    /// </summary>
    public TipoSentencia TipoSentencia
    {
        get { return _TipoSentencia; }
        set
        {
            _TipoSentencia = value;
            CrearSentenciaFinalData(value, this);
        }
    }
    [SerializeField]
    public TipoSentencia _TipoSentencia;
    public BloqueLua_Sentencia_Data()
    { Tipo = BloqueLuaTipo.Sentencia; }

    /// <summary>
    /// Hides the base property behind a typed view; the getter casts, so a base block of any other
    /// final type throws InvalidCastException.
    /// </summary>
    public new BloqueLua_Sentencia_DataFinal BloqueAsignacion
    {
        get { return (BloqueLua_Sentencia_DataFinal) base.BloqueAsignacion; }
        set { base.BloqueAsignacion = value; }
    }

    /// <summary>
    /// Only the single owned final block is checked: it is returned when its SenteciaID matches,
    /// otherwise null, and BloqueAsignacion must be non-null here.
    /// </summary>
    public override BloqueLuaData_Final DameBloquefinalByIDSentencia(long IDsentencia)
    {
        if (BloqueAsignacion.SenteciaID == IDsentencia)
        {
            return BloqueAsignacion;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// PlaySound keeps existing sound data and only creates it when missing or of another type, and
    /// SentenciaEscrita keeps any existing statement data and only creates it when missing, while
    /// Break and Return always replace it with fresh data. Other types leave BloqueAsignacion
    /// untouched.
    /// </summary>
    public void CrearSentenciaFinalData(TipoSentencia Tipo, BloqueLuaData BloqueLuaData)
    {
        // The backing field is written directly because the TipoSentencia setter calls this
        // method, and going through it here would recurse without end.
        _TipoSentencia = Tipo;

        switch (Tipo)
        {
            case TipoSentencia.PlaySound:
                if (BloqueAsignacion == null || !(BloqueAsignacion.GetSentenciaData() is Sentencia_PlaySound_Data))
                {
                    BloqueAsignacion = new BloqueLua_Sentencia_DataFinal();
                    Sentencia_PlaySound_Data S = new Sentencia_PlaySound_Data();

                    BloqueAsignacion.SentenciaData = S;
                }

                break;
            case TipoSentencia.SentenciaEscrita:
                if (BloqueAsignacion == null || BloqueAsignacion.GetSentenciaData() == null)
                {
                    BloqueAsignacion = new BloqueLua_Sentencia_DataFinal();
                    Sentencia_Escrita_Data S = new Sentencia_Escrita_Data();

                    BloqueAsignacion.SentenciaData = S;
                }

                break;
            case TipoSentencia.Break:
                {
                    BloqueAsignacion = new BloqueLua_Sentencia_DataFinal();
                    Sentencia_Break_Data S = new Sentencia_Break_Data();

                    BloqueAsignacion.SentenciaData = S;
                }
                break;
            case TipoSentencia.Return:
                {
                    BloqueAsignacion = new BloqueLua_Sentencia_DataFinal();
                    Sentencia_Return_Data S = new Sentencia_Return_Data();

                    BloqueAsignacion.SentenciaData = S;
                }
                break;
               
        }
    }
}

/// <summary>
/// The final, per-statement part of the block, which holds the concrete SentenciaData plus any
/// per-object overrides inherited from BloqueLuaData_Final.
/// </summary>
[Serializable]
public class BloqueLua_Sentencia_DataFinal : BloqueLuaData_Final 
{
    private SentenciaData _SentenciaData;
    public SentenciaData SentenciaData
    {
        get { return _SentenciaData; }
        // Every assigned statement is pointed back at this block; assigning null throws a
        // NullReferenceException on the back-link line.
        set
        { _SentenciaData = value;
            _SentenciaData.BloqueLuaData_Final = this;
        }
    }


    /// <summary>
    /// Returns the statement of the first visible override whose IDBasixObjectOverride matches. For
    /// example, with a visible override for object 7, passing 7 gives the override's statement,
    /// while passing 3 or -1 gives this block's own statement.
    /// </summary>
    public override SentenciaData GetSentenciaData(long IdBasixObject)
    {
        if (IdBasixObject != -1)
        {
            for (int i = 0, iMax = Overrides.Count; i < iMax; i++)
            {
                if (!Overrides[i].oculto && (Overrides[i].IDBasixObjectOverride == IdBasixObject))
                {
                    // The cast relies on overrides being this same final type, which is the only
                    // type OverrideAddFromXML creates.
                    BloqueLua_Sentencia_DataFinal b = (BloqueLua_Sentencia_DataFinal)Overrides[i];
                    return b.SentenciaData;
                }
            }

            return _SentenciaData;
        }
        else
        {
            return _SentenciaData;
        }
    }


    public BloqueLua_Sentencia_DataFinal()
    {
        Tipo = BloqueLuaTipo.Sentencia;
    }
    public override TipoErroresBloqueAsignacion CheckError()
    {
        // When render-time syntax checking is off, the block reports NoError without inspecting
        // its statement.
        if (!LUAPTW_Interprete.CheckSintaxenRenderCode) { TipoError = TipoErroresBloqueAsignacion.NoError; return TipoError; }
        SintaxisCorrecta(LUAPTW_Interprete.BasixObjectActivo.IDBasixObject);
        // The outcome is read from ResultadoCheckError.Error, not from the bool that
        // SintaxisCorrecta returns.
        if (ResultadoCheckError.Error == true) { TipoError = TipoErroresBloqueAsignacion.SyntaxError; }
        else { TipoError = TipoErroresBloqueAsignacion.NoError; }
        return TipoError;
    }
    private bool SintaxisCorrecta(long IDBasixObject)
    {
        // A set cancel flag counts as success without touching SentenciaData.
        if (ResultadoCheckError.CancelChek)
        {
            return true;
        }
   
        return SentenciaData.SintaxisCorrecta(ResultadoCheckError);
    }
    public override void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {
        base.RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);

        // An object rename runs the base object rename and then the same variable-rename path, so
        // names inside written statements are rewritten too.
        Refactorizar(AntiguoNombreObjeto, NuevoNombreObjeto);
    }
    public override void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
        base.Refactorizar(nombreVariableAntigua, nombreVariableNueva);

        // Only written statements carry text to rewrite; every other kind is handled by the base
        // call alone.
        switch (GetSentenciaData().TipoSentencia)
        {
            case TipoSentencia.SentenciaEscrita: ((Sentencia_Escrita_Data)GetSentenciaData()).Refactorizar(nombreVariableAntigua, nombreVariableNueva);


                break;

        }

    }
    public override int VariableReferencias(VariableLUA variable)
    {
        SentenciaData _this = GetSentenciaData();
        // Written statements count their own references; other kinds defer to the base count.
        switch (_this.TipoSentencia)
        {
            case TipoSentencia.SentenciaEscrita: return ((Sentencia_Escrita_Data)_this).VariableReferencias(variable);

            default: return base.VariableReferencias(variable);

        }
    }

    /// <summary>
    /// Reads only the kind code "T" (default "0") and returns an empty instance of the matching
    /// class; an unknown code yields a plain SentenciaData, and FromXML fills in the contents
    /// afterwards.
    /// </summary>
    public SentenciaData CrearSentenciaDataFromXML(StringBuilder xml)
    {
        PTW_XML node = new PTW_XML(xml);
        string DameTipo = node.Nodo("T", "", "0");

        //el tipo de componente
        TipoSentencia T = (TipoSentencia)(helperPTW.ToINT(DameTipo));
        switch (T)
        {

            case TipoSentencia.PlaySound: return new Sentencia_PlaySound_Data();
            case TipoSentencia.SentenciaEscrita: return new Sentencia_Escrita_Data();
            case TipoSentencia.Break: return new Sentencia_Break_Data();
            case TipoSentencia.Return: return new Sentencia_Return_Data();
        }
        return new SentenciaData(); //por defecto
    }
    internal override StringBuilder ToXML(bool fromOverride)
    {
        // With no statement, the method logs and returns an empty builder instead of a "BoLA"
        // node.
        if (_SentenciaData != null)
        {
            PTW_XML node = new PTW_XML();
            node.CrearNodo("SD", _SentenciaData.ToXML(), true);
            node.XML.Append(base.ToXML(fromOverride));
            return node.CrearNodoFinal("BoLA", node.XML);
        }
        else
        {
            DebugPTW.Log("Error en BloqueluaSentenciaDataFinal, _SentenciaData null");
            return new StringBuilder("");
        }
    }

    internal override StringBuilder ToXML()
    {
        return ToXML(false);
    }

    internal override bool FromXML(StringBuilder xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre, BasixObject BasixObjectActivo, bool FromOverride)
    {
        // ClaseBasixPadre is stored before the empty check, so it is set even when "0" or "" makes
        // the method return false.
        this.ClaseBasixPadre = ClaseBasixPadre;
        if (xml1.ToString() == "0" || xml1.ToString() == "")
        {
            return false;
        }

        PTW_XML node = new PTW_XML(xml1);

        StringBuilder Sentencia = node.NodotoStringBuilder("SD");

        // The statement is created and assigned through the setter, which back-links it, before
        // its own FromXML reads the "SD" content.
        SentenciaData = CrearSentenciaDataFromXML(Sentencia);

        SentenciaData.FromXML(Sentencia, ClaseBasixPadre);       

        base.FromXML(xml1, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo, FromOverride);

        return true;
    }

    public override void Overrides_FromXML(string xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre, BasixObject BasixObjectActivo)
    {
        base.Overrides_FromXML(xml1, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);
    }

    /// <summary>
    /// Parses the override into a new block, removes the first existing override with the same
    /// IDBasixObjectOverride, and appends the new one at the end.
    /// </summary>
    public override BloqueLuaData_Final OverrideAddFromXML(StringBuilder xml)
    {
        BloqueLua_Sentencia_DataFinal tmp = new BloqueLua_Sentencia_DataFinal();
        tmp.FromXML(xml, false, this.ClaseBasixPadre, this.BasixObjectActivo, true);
        BloqueLuaData_Final existente = Overrides.Find(e => e.IDBasixObjectOverride == tmp.IDBasixObjectOverride);
        if (existente != null)
        {
            Overrides.Remove(existente);

        }
 
            Overrides.Add(tmp);

        return tmp;
    }

    public override StringBuilder Overrides_ToXML()
    {
        PTW_XML node = new PTW_XML();

        // Hidden overrides are skipped; each visible one is written with fromOverride true inside
        // an "ovr" node, all wrapped in "ovrs".
        for (int i = 0, iMax = Overrides.Count; i < iMax; i++)
        {
            if (!Overrides[i].oculto)
            {
                node.CrearNodo("ovr", ((BloqueLua_Sentencia_DataFinal)Overrides[i]).ToXML(true), true);
            }
        }

        return node.CrearNodoFinal("ovrs", node.XML);
    }

    public override StringBuilder ToLua(int indentacion)
    {
        // The builder returned by base.ToLua is not used; the output is built below.
        base.ToLua(indentacion);

        StringBuilder LuaOutPut = new StringBuilder();
        // Uses this block's own statement, not an override; with no statement an empty builder is
        // returned.
        SentenciaData sentenciaData = SentenciaData; 
        if (sentenciaData != null)
        {
            // The statement's Lua is generated once and its text is reused both for the debug
            // marker and for the action itself.
            StringBuilder LuaSentencia = sentenciaData.ToLua(indentacion);

                LuaOutPut.Append(LUAPTW_Interprete.AddDebugLine(LuaSentencia, SenteciaID));// esta línea debe ser ejecutada antes de la acción para mostrar en el editor de código la línea en pausa
        LuaOutPut.Append(LUAPTW_Interprete.AddDebugLinePause(SenteciaID));//esta línea la he añadido para pausar el juego cuando se hacen los steps
        LuaOutPut.Append(LuaSentencia);//la accion en si
                LuaSentencia.Append(LUAPTW_Interprete.AddDebugLine(LuaSentencia, SenteciaID));
  
     


            if (sentenciaData.Esperar)
            {
                LuaSentencia.Append(LUAPTW_Interprete.AddPauseLine(sentenciaData.SentenciaID));//la espera en si
            }
        }

        return LuaOutPut;
    }
}
