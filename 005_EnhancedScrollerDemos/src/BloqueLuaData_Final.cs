/*
 * Stores one block of a visual Lua script together with per-object override copies of itself, and
 * reads and writes both in the PTW_XML node format. Overrides is a flat list of blocks of this
 * class, each tagged with the IDBasixObjectOverride of the object it applies to, where -1 marks a
 * block that is not an override. OverrideAdd clones the block through a ToXML/FromXML round trip,
 * DameOverride picks the visible copy for an object or falls back to this block, and ToXML nests
 * the overrides one level deep under an ovrs node. GetSentenciaData, the refactoring methods and
 * VariableReferencias return null, nothing or 0 here.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using TMPro;
using MoonSharp.Interpreter;

[System.Serializable]
public class BloqueLuaData_Final
{
    public CheckErrorLUA ResultadoCheckError = new CheckErrorLUA();
    [NonSerialized]
    public BloqueLUA_Controller BloqueController;
    /// <summary>
    /// Backing field where 0 means not assigned yet, so the getter draws a key from
    /// helperPTW.DameKeyNumerica on first read and keeps it.
    /// </summary>
    long _SenteciaID;
    public long SenteciaID
    {
        get
        {
            if (_SenteciaID == 0)
            {
                _SenteciaID = helperPTW.DameKeyNumerica();

            }
            return _SenteciaID;
        }
        set
        {
            _SenteciaID = value;
        }
    }

    public bool hasBreakPoint;

    public BloqueLuaTipo Tipo;
    public TipoErroresBloqueAsignacion TipoError;
    /// <summary>
    /// Marked NonSerialized, so overrides persist only through the ovrs XML node.
    /// </summary>
    [NonSerialized]
    List<BloqueLuaData_Final> _Overrides;

    public BasixObject BasixObjectActivo;
    /// <summary>
    /// A hidden override is skipped by lookups that ignore hidden entries, but it stays in the list
    /// and is still written to XML, so OverrideAdd can show it again.
    /// </summary>
    public bool oculto;

    public List<BloqueLuaData_Final> Overrides
    {
        get
        {
            if (_Overrides == null)
            {
                _Overrides = new List<BloqueLuaData_Final>();
            }
            return _Overrides;
        }
        set
        {
            _Overrides = value;
        }
    }

    /// <summary>
    /// True when the block behind the object's sentence data has an override id other than -1; this
    /// needs a GetSentenciaData that returns data, as the base one returns null.
    /// </summary>
    internal bool IsOverride(BasixObject basixObject)
    {
        if(GetSentenciaData(basixObject.IDBasixObject).BloqueLuaData_Final.IDBasixObjectOverride == -1)
        {
            return false;
        }
        return true;
    }

    public virtual TipoErroresBloqueAsignacion CheckError()
    {
        return TipoError;
    }

    /// <summary>
    /// -1 for the base block; an override copy holds the IDBasixObject of the object it belongs to.
    /// </summary>
    public long IDBasixObjectOverride = -1;

    public ClaseBasix _ClaseBasixPadre;
    public ClaseBasix ClaseBasixPadre
    {
        get
        {
            // The fallback is checked on every read, so a parent with IDClase 0 is replaced by the
            // interpreter's active class.
            if (_ClaseBasixPadre == null || _ClaseBasixPadre.IDClase == 0)
            {
                _ClaseBasixPadre = LUAPTW_Interprete.ClaseBasixActiva;
            }
            return _ClaseBasixPadre;
        }
        set
        {
            _ClaseBasixPadre = value;
        }
    }

    public virtual SentenciaData GetSentenciaData()
    {
        long idbaiscobject = LUAPTW_Interprete.BasixObjectActivoIDBasixObject;
        return GetSentenciaData(idbaiscobject);
    }
    public virtual SentenciaData GetSentenciaData(long iDBasixObject)
    {
        return null;
    }

    /// <summary>
    /// Parses with FromOverride true so any ovrs node in the text is ignored, then removes the
    /// first existing entry with the same override id and appends the new block at the end of the
    /// list.
    /// </summary>
    public virtual BloqueLuaData_Final OverrideAddFromXML(StringBuilder xml)
    {
        BloqueLuaData_Final tmp = new BloqueLuaData_Final();
        tmp.FromXML(xml, false, ClaseBasixPadre, BasixObjectActivo, true);
        var encontrado = Overrides.Find(e => e.IDBasixObjectOverride == tmp.IDBasixObjectOverride);
        if (encontrado != null)
        {
            Overrides.Remove(encontrado);
        }
        Overrides.Add(tmp);
        return tmp;
    }

    public virtual bool OverrideAdd(BasixObject BasixObject)
    {
        // Hidden entries count here, so re-adding for an object whose override was hidden reuses
        // it by clearing oculto and returns false instead of adding a second copy.
        int index = DameOverrideIndex(BasixObject, true);
        if (index == -1)
        {
            // The copy is read with CrearSentenciaID false, so it keeps this block's SenteciaID;
            // its object and override id are set after parsing.
            var bloque = OverrideAddFromXML(ToXML());
            bloque.BasixObjectActivo = BasixObject;
            bloque.IDBasixObjectOverride = BasixObject.IDBasixObject;
            return true;
        }
        Overrides[index].oculto = false;
        return false;
    }

    public virtual void OverrideRemove(BasixObject BasixObject, bool ocultar)
    {
        // Only visible overrides are found, so a hidden one is left as it is; ocultar true hides
        // the entry, false deletes it.
        int index = DameOverrideIndex(BasixObject, false);
        if (index != -1)
        {
            if (!ocultar)
            {
                Overrides.RemoveAt(index);
            }
            else
            {
                Overrides[index].oculto = true;
            }
        }
    }

    public BloqueLuaData_Final DameOverride()
    {
        return DameOverride(BasixObjectActivo);
    }

    public BloqueLuaData_Final DameOverride(BasixObject BasixObject)
    {
        var index = DameOverrideIndex(BasixObject, false);
        if (index != -1)
        {
            return Overrides[index];
        }
        // With no visible override for the object, the base block itself is used.
        return this;
    }

    public int DameOverrideIndex(BasixObject BasixObject, bool buscarocultos)
    {
        int found;
        if (!buscarocultos)
        {
            found = Overrides.FindIndex(e => e.IDBasixObjectOverride == BasixObject.IDBasixObject && !e.oculto);
        }
        else
        {
            found = Overrides.FindIndex(e => e.IDBasixObjectOverride == BasixObject.IDBasixObject);
        }
        return found;
    }


    internal virtual bool FromXML(StringBuilder xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre, BasixObject BasixObjectActivo)
    {
        return FromXML(xml1, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo, false);
    }
    internal virtual bool FromXML(StringBuilder xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre, BasixObject BasixObjectActivo, bool FromOverride)
    {
        this.ClaseBasixPadre = ClaseBasixPadre;
        this.BasixObjectActivo = BasixObjectActivo;

        PTW_XML Xml1 = new PTW_XML(xml1);

        Tipo = (BloqueLuaTipo)Xml1.Nodo("T").ToINT();
        TipoError = (TipoErroresBloqueAsignacion) Xml1.Nodo("TE").ToINT();
        // Sid is read from the XML unless CrearSentenciaID asks for a fresh key.
        if (CrearSentenciaID)
        {
            SenteciaID = helperPTW.DameKeyNumerica();
        }
        else
        {
            SenteciaID = Xml1.Nodo("Sid").ToLong();
        }
        hasBreakPoint = Xml1.Nodo("Bp").ToBool();
        // idbov is read with "-1" as the last argument, matching the field's default for a block
        // that is not an override.
        IDBasixObjectOverride = Xml1.Nodo("idbov", "", "-1").ToLong();
        if (!FromOverride)
        {
            // Override copies skip this step, so overrides never hold overrides of their own.
            Overrides_FromXML(Xml1.Nodo("ovrs"), CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);
        }
        return true;
    }

    public virtual void Overrides_FromXML(string xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre, BasixObject BasixObjectActivo)
    {
        PTW_XML Xml1 = new PTW_XML(xml1);
        // The first ovr node is read before the loop and each pass adds it before reading the
        // next; reading stops once Xml1 reports EOF.
        StringBuilder overridestring = Xml1.NodotoStringBuilder("ovr");
        while (!Xml1.EOF)
        {
            OverrideAddFromXML(overridestring);
            overridestring = Xml1.NodotoStringBuilder("ovr");
        }
    }

    internal virtual StringBuilder ToXML()
    {
        return ToXML(false);
    }
    internal virtual StringBuilder ToXML(bool fromOverride)
    {
        PTW_XML Xml1 = new PTW_XML();
        Xml1.CrearNodo("T", ((int)Tipo).ToString());
        Xml1.CrearNodo("TE", ((int)TipoError).ToString());
        // -1 as well as 0 triggers a new key, so serializing can change SenteciaID as a side
        // effect.
        if(SenteciaID == -1 || SenteciaID == 0)
        {
            SenteciaID = helperPTW.DameKeyNumerica();
        }
        Xml1.CrearNodo("Sid", SenteciaID.ToString());
        Xml1.CrearNodo("Bp", hasBreakPoint);
        Xml1.CrearNodo("idbov", IDBasixObjectOverride.ToString());

        if (!fromOverride)
        {
            // Children are written with fromOverride true, so only the top-level block emits an
            // ovrs node.
            Xml1.XML.Append(Overrides_ToXML());
        }

        return Xml1.XML;
    }
    public virtual StringBuilder Overrides_ToXML()
    {
        PTW_XML Xml1 = new PTW_XML();

        int cuantos = Overrides.Count;
        for (int i = 0; i < cuantos; i++)
        {
            Xml1.CrearNodo("ovr", Overrides[i].ToXML(true));
        }
        // Each override becomes an ovr node and all of them sit inside one ovrs node, the shape
        // Overrides_FromXML reads back; with no overrides the ovrs node is empty.
        return Xml1.CrearNodoFinal("ovrs", Xml1.XML);
    }


    public StringBuilder indenString;

    /// <summary>
    /// The base version yields only a newline and leaves indenString set to one space per level,
    /// e.g. 4 gives four spaces.
    /// </summary>
    public virtual StringBuilder ToLua(int indentacion)
    {
        StringBuilder lua = new StringBuilder("\n");
        indenString = IndentacionString(indentacion);
        return lua;
    }
    StringBuilder IndentacionString(int indentacion)
    {
        StringBuilder var = new StringBuilder();
        for (int i = 0; i < indentacion; i++)
        {
            var.Append(" ");
        }
        return var;
    }

    /// <summary>
    /// Base versions of the refactoring hooks change nothing, and VariableReferencias reports 0
    /// references.
    /// </summary>
    public virtual void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {

    }

    public virtual void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {

    }
    public virtual int VariableReferencias(VariableLUA variable)
    {
        return 0;
    }

}
