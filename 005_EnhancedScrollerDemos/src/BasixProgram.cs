/*
 * Holds a script program's global variables, its class definitions and the objects instantiated
 * from those classes, and converts the globals and classes to and from an XML tree. Loading clears
 * the program and registers it with the interpreter, then reads a "VGlobals" node followed by a
 * "Clases" node. Saving writes a version node, every global, and only the classes that some
 * instantiated object points at. Classes are found by name or numeric ID, optionally creating
 * them, and objects by ID, name or asset. Renames notify the scene first, then update the classes
 * and matching objects, then reinitialize every instantiated object.
 */
using MoonSharp.Interpreter;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BasixProgram
{

    public string Caracter_Referencia_Variables = "@";
    public string Caracter_Referencia_Aritmetica="#";
    public string Caracter_Referencia_Formato = ":";
    

    /// <summary>
    /// Returns the backing list itself, so callers can still add or remove items through it.
    /// </summary>
    public List<BasixObject> ObjetosInstanciados => _ObjetosInstanciados;

    public List<ClaseBasix> Clases = new List<ClaseBasix>();
    public List<VariableLUA> VariablesGlobales = new List<VariableLUA>();
    private List<BasixObject> _ObjetosInstanciados = new List<BasixObject>();
    
    /// <summary>
    /// Replaces the current program with the one described by the XML string.
    /// </summary>
    internal void FromXML(string XML)
    {
        // Clearing first makes loading replace the program rather than append to it; ClearProgram
        // also disposes the interpreter before this program is registered on it.
        ClearProgram();
        LUAPTW_Interprete.BasixProgram = this;
        // An empty string leaves an empty program that is still registered with the interpreter.
        if (XML == "")
            return;

        PTW_XML PTWXML = new PTW_XML(new StringBuilder(XML));
        // Each NodotoStringBuilder call takes the next "Vlua" node; when a call reaches the end it
        // sets EOF, and that last result is discarded by the inner check.
        PTW_XML _PTWXML = new PTW_XML(PTWXML.NodotoStringBuilder("VGlobals", "", "", true, false));
        while (!_PTWXML.EOF)
        {
            StringBuilder nodoVariable = _PTWXML.NodotoStringBuilder("Vlua", "", "0", true, false);
            if (!_PTWXML.EOF)
            {
                VariableLUA Variabe = VariableLUA.FromXML(nodoVariable, null, true);
                VariablesGlobales.Add(Variabe);
            }
        }

        // Same read pattern as the globals, but each node becomes a new ClaseBasix filled by its
        // own FromXML.
        _PTWXML = new PTW_XML(PTWXML.NodotoStringBuilder("Clases", "", "", true, false));
        while (!_PTWXML.EOF)
        {
            StringBuilder Ce = _PTWXML.NodotoStringBuilder("ClaseBasix", "", "0", true, false);
            if (!_PTWXML.EOF)
            {
                ClaseBasix Clase = new ClaseBasix(true);
                Clase.FromXML(Ce);
                Clases.Add(Clase);
            }
        }


    }

    /// <summary>
    /// Each class's Clear runs before the list is emptied; the list of instantiated objects is left
    /// as it is.
    /// </summary>
    public void ClearProgram()
    {
        VariablesGlobales.Clear();
        var NCis = Clases.Count;
        for (int c = 0; c < NCis; c++)
        {
            Clases[c].Clear();
        }
        Clases.Clear();
        LUAPTW_Interprete.Dispose();
    }

    /// <summary>
    /// Builds the nodes into XMLR and wraps them in a "PBaSix" root with a "PBVer" version of 1.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML XMLR = new PTW_XML();
        StringBuilder XML = new StringBuilder();
        XMLR.CrearNodo("PBVer", "1", true);

        for (int i = 0; i < VariablesGlobales.Count; i++)
        {
            XML.Append(VariablesGlobales[i].ToXML());
        }
        XMLR.CrearNodo("VGlobals", XML);

        XML = new StringBuilder();
        var NCis = Clases.Count;
        for (int c = 0; c < NCis; c++)
        {
            // Classes that no instantiated object uses are left out, so with no objects the
            // "Clases" node is written empty even when classes exist.
            if (ClaseReferenciada(Clases[c]))
                XML.Append(Clases[c].ToXML());
        }
        XMLR.CrearNodo("Clases", XML);
        return XMLR.CrearNodoFinal("PBaSix", XMLR.XML);

    }

    /// <summary>
    /// True when any instantiated object's IDClaseBase equals this class's IDClase.
    /// </summary>
    private bool ClaseReferenciada(ClaseBasix claseBasix)
    {
        return ObjetosInstanciados.Find(e => e.IDClaseBase == claseBasix.IDClase) != null ? true : false;
    }

    /// <summary>
    /// Matches by name; only the argument is trimmed, not the stored class names.
    /// </summary>
    public bool ExisteClase(string nombreclase)
    {
        if (DameClase(nombreclase)!=null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first class in list order whose ExisteVariableConNuevoNombre accepts the name;
    /// the out value is an empty string when none does.
    /// </summary>
    public bool ExisteVariableenAlgunaClase(string nombrevariable, out string enqueClase)
    {

        var nClases = Clases.Count;
        for (int c = 0; c < nClases; c++)
        {
            if(Clases[c].ExisteVariableConNuevoNombre(nombrevariable))
            {
                enqueClase = Clases[c].Nombre;
                return true;
            }
        }
        enqueClase = "";
        return false;
    }

    internal string NombreTodaslasVariablesdeTodosLosObjetos()
    {
        StringBuilder V = new StringBuilder();
        for (int g = 0; g < VariablesGlobales.Count; g++)
        {
            V.Append(Caracter_Referencia_Variables).Append("global.").Append(VariablesGlobales[g].Nombre).Append(Caracter_Referencia_Variables).Append(",");
        }

        for (int i = 0; i < ObjetosInstanciados.Count; i++)
        {
            for (int j = 0; j < ObjetosInstanciados[i].ClaseBasix.Variables.Count; j++)
            {
                StringBuilder Variable = new StringBuilder(Caracter_Referencia_Variables + ObjetosInstanciados[i].NombreAssetPublico).Append(".").Append(ObjetosInstanciados[i].ClaseBasix.Variables[j].Nombre).Append(Caracter_Referencia_Variables);
                V.Append(Variable).Append(",");
            }
        }
        return V.ToString();
    }

    internal ClaseBasix DameClaseFromObject(string nombreObjeto)
    {
        // Compares against NombreAssetPublico with the argument trimmed.
        BasixObject B = ObjetosInstanciados.Find(e => e.NombreAssetPublico == nombreObjeto.Trim());
        if (B != null)
        {
            return B.ClaseBasix;
        }
        return null;
    }

    /// <summary>
    /// The search uses the trimmed name, but a created class keeps the name exactly as passed.
    /// </summary>
    internal ClaseBasix DameClase(string nombreClase, bool crearSinoExiste = false)
    {
        ClaseBasix Clase = Clases.Find(e=>e.Nombre== nombreClase.Trim());
        if (Clase==null & crearSinoExiste)
        {
            Clase = new ClaseBasix(true);
            Clase.Nombre = nombreClase;
            Clases.Add(Clase);
        }
        return Clase;
    }

    /// <summary>
    /// Creates by default; a created class with no name given is called "Class_" plus the ID, so ID
    /// 42 gives "Class_42".
    /// </summary>
    internal ClaseBasix DameClase(long iDClase, string NombreClasesinoexiste="", bool crearsinoexiste=true)
    {
        ClaseBasix Clase = Clases.Find(e => e.IDClase == iDClase);
        if (Clase== null & crearsinoexiste)
        {
            Clase = new ClaseBasix(true);
            Clase.IDClase = iDClase;
            if (NombreClasesinoexiste == "")
            {
                Clase.Nombre = "Class_" + iDClase.ToString();
            }
            else
            {
                Clase.Nombre = NombreClasesinoexiste;
            }
            Clases.Add(Clase);
        }
        return Clase;
    }

    /// <summary>
    /// An existing class with the new name is returned unchanged, whatever its base; null when the
    /// base class is not found.
    /// </summary>
    internal ClaseBasix CrearClaseDerivada(string nombreNuevaClase, string nombreClasebase)
    {
        if (DameClase(nombreNuevaClase) == null)
            {
            ClaseBasix ClaseBase = DameClase(nombreClasebase);
            if (ClaseBase != null)
            {
                ClaseBasix Derivado = new ClaseBasix(true);
                Derivado.DerivarFrom(ClaseBase, nombreNuevaClase);
                Clases.Add(Derivado);
                return Derivado;
            }
            return null;
        }
        else
        {
            return DameClase(nombreNuevaClase);
        }

    }

    internal int VariableReferenciasLocales(long IDClase, VariableLUA variable)
    {
        int nVeces = 0;
        // This lookup creates the class, so an unknown ID adds an empty "Class_<id>" class as a
        // side effect.
        ClaseBasix Clase = DameClase(IDClase,"",true);
        if (Clase != null)
        {
            nVeces += Clase.VariableReferencias(variable);            
        }
        return nVeces;
    }

    /// <summary>
    /// Sums the reference counts reported by every class.
    /// </summary>
    internal int VariableReferenciasGlobales(VariableLUA variable)
    {
        int nVeces = 0;

        for (int c = 0; c < Clases.Count; c++)
        {
            nVeces += Clases[c].VariableReferencias(variable);
        }
        return nVeces;
    }

    /// <summary>
    /// Renames a variable in one class and in the objects of that class.
    /// </summary>
    internal void Refactorizar(long IDclase, string nombreVariableAntigua, string nombreVariableNueva)
    {
        ClaseBasix Clase = DameClase(IDclase, "", true);
        // The scene is told before any change is made.
        helperPTW.CintaMain.EscenaMM.AntesRefactorizar(Clase, nombreVariableAntigua, nombreVariableNueva);
        if (Clase != null)
        {
            Clase.Refactorizar(nombreVariableAntigua, nombreVariableNueva);            
        }


        for (int o = 0; o < ObjetosInstanciados.Count; o++)
        {
            if (ObjetosInstanciados[o].ClaseBasix.IDClase == IDclase)
            {
                ObjetosInstanciados[o].Refactorizar(nombreVariableAntigua, nombreVariableNueva);
            }
        }

        // After the renames, every instantiated object, not only those of this class, is
        // reinitialized with the flag set to false.
        ReinitObjetosInstanciados(false);



    }

    /// <summary>
    /// Renames an object reference in every class; returns false after logging if the scene hook or
    /// any class throws, and classes already processed keep the new name.
    /// </summary>
    internal bool RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {
        
        try {
            helperPTW.CintaMain.EscenaMM.AntesRefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);
            for (int c = 0; c < Clases.Count; c++)
            {
                Clases[c].RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);

            }
            ReinitObjetosInstanciados(false);
            return true;
        }
        catch(System.Exception e)
        {
            Debug.LogError(e.Message);
            return false;

        }

    }

    /// <summary>
    /// Passes the flag on to each object's ReinitClase, in list order.
    /// </summary>
    public void ReinitObjetosInstanciados(bool AddVariableSiNoExiste)
    {
        for (int o = 0; o < ObjetosInstanciados.Count; o++)
        {
            ObjetosInstanciados[o].ReinitClase(AddVariableSiNoExiste);
        }
    }

    /// <summary>
    /// Comma-separated class names, with a trailing comma.
    /// </summary>
    internal string NombreClases()
    {
        StringBuilder V = new StringBuilder();
        for (int c = 0; c < Clases.Count; c++)
        {
            V.Append(Clases[c].Nombre).Append(",");
        }

        return V.ToString();
    }

    /// <summary>
    /// Removes the variable from the class first, then from the runtime table of each object whose
    /// class has the same ID.
    /// </summary>
    internal void DelVariableLocal(VariableLUA variable, ClaseBasix ClaseBasixActiva)
    {
        ClaseBasixActiva.DelVariableLocal(variable);
        for (int i = 0; i < ObjetosInstanciados.Count; i++)
        {
            if (ObjetosInstanciados[i].ClaseBasix.IDClase == ClaseBasixActiva.IDClase)
            {
                ObjetosInstanciados[i].DelVariableLocalTablaEjecuion(variable);
            }
        }
        
    }

    internal ClaseBasix DameClaseByClassNameID(string ClassNameID)
    {
        // Turns "[classname:17/]" into "17", which is converted and looked up as class ID 17
        // without creating a class.
        string classname = ClassNameID.Replace("[classname:", "").Replace("/]", "");
        return DameClase(helperPTW.ToLong(classname), "", false);
    }

    /// <summary>
    /// Returns the i-th object of the class with that encoded ID, or null when the class is not
    /// found.
    /// </summary>
    internal BasixObject GetClassObjectIndexByClassID(int i, string ClassNameID)
    {
        var Clase = DameClaseByClassNameID(ClassNameID);
        if(Clase != null)
        {
            return GetClasObjectIndex(i, Clase.Nombre);
        }
        return null;
        
    }

    /// <summary>
    /// Objects are counted in the order of ObjetosInstanciados; a negative or too large index gives
    /// null.
    /// </summary>
    internal BasixObject GetClasObjectIndex(int i, string className)
    {
        List<BasixObject> L = ObjetosInstanciados.FindAll(e => e.ClaseBasix.Nombre == className);
        if (L == null)
        {
            return null;
        }
        if (i >= 0 && i<L.Count)
        {
            return L[i];
        }
        else
        {
            return null;
        }

    }

    internal int GetClassCount(string className)
    {
        List<BasixObject> L = ObjetosInstanciados.FindAll(e => e.ClaseBasix.Nombre == className);
        if (L != null)
        {
            return L.Count;
        }
        else
        {            
            return 0;
        }
    }

    internal string DameValorVariableObjetoParaLabelSIX(string texto)
    {
        string[] PP = texto.Replace(Caracter_Referencia_Variables, "").Split(".".ToCharArray());
        if (PP.Length != 2)
        {
            return "' Error :: " + texto + "'";
        }
        BasixObject Objeto = DameObjetoInstanciado(PP[0]);
        return DameValorVariable_ToString(Objeto, PP[1]); 
    }

    internal VariableLUA DameVariableGlobal(long ID)
    {
        return VariablesGlobales.Find(e => e.IdVariable == ID);
    }

    /// <summary>
    /// By name, the variable must also have its Global flag set; the ID overload above does not
    /// check it.
    /// </summary>
    internal VariableLUA DameVariableGlobal(string nombre)
    {
        return VariablesGlobales.Find(e => e.Nombre == nombre && e.Global == true);
    }

    /// <summary>
    /// Returns null when the text does not split into exactly two parts, the object is not found,
    /// or the variable is not found.
    /// </summary>
    internal ReferenciaVariablesObjeto DameReferenciaVariablesObjeto(string texto)
    {
        ReferenciaVariablesObjeto R = new ReferenciaVariablesObjeto();
        string[] PP = texto.Replace(Caracter_Referencia_Variables, "").Split(".".ToCharArray());
        if (PP.Length != 2)
        {
            return null;
        }
        BasixObject Objeto = DameObjetoInstanciado(PP[0]);
        if (Objeto == null)
        {
            return null;
        }
        
        R.Objeto = Objeto;
        VariableLUA Variable = DameVariableObjeto(Objeto, PP[1]);
        if (Variable == null)
        {
            return null;
        }
        R.Variable = Variable;
        return R;

    }



    /// <summary>
    /// The music and sound lookups return fixed values: -1 for IDs and an empty string for names.
    /// </summary>
    public long DameMusicaID(string NombreMusica)
    {
        return -1;
    }
    public string DameMusicaName(long ID)
    {
        return "";
    }
    public long DameSoundID(string NombreSonido)
    {
        return -1;
    }
    public string DameSoundName(long ID)
    {
        return "";
    }
    /// <summary>
    /// Encodes "objectID.pathID", so object 5 with path 3 gives "5.3"; a null object, an unknown
    /// path or an exception gives "0.0".
    /// </summary>
    public string DamePathID(string NombrePath, BasixObject Objeto)
    {
        try
        {
            if (Objeto != null)
            {
                PathGameObject PatD = Objeto.DamePath(NombrePath);
                if (PatD != null)
                {
                    return Objeto.IDBasixObject.ToString() + "." + PatD.PathID.ToString();
                }
                else
                {
                    
                    return "0.0";
                }
            }
        }catch(System.Exception)
        {
            return "0.0";
        }
        return "0.0";
    }
    /// <summary>
    /// Empty string when either the object or the path is not found.
    /// </summary>
    public string DamePathName(long idBasixObject, long idPath)
    {
        BasixObject B = DameObjetoInstanciado(idBasixObject);
        if (B != null)
        {
            PathGameObject PatD = B.DamePath(idPath);
            if (PatD != null)
            {
                return PatD.PathName;
            }
            else
            {                
                return "";
            }
        }
        return "";
    }


    /// <summary>
    /// Objects without an asset are skipped; the first match wins.
    /// </summary>
    public BasixObject DameObjetoInstanciadoFromAssetID(long AssetID)
    {
        int c = ObjetosInstanciados.Count;
        for (int i = 0; i < c; i++)
        {
            if(ObjetosInstanciados[i].Asset != null)
            if (ObjetosInstanciados[i].Asset.IDAsset== AssetID)
            {
                return ObjetosInstanciados[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Looks first in the loaded objects; otherwise the same number is used as an asset ID in the
    /// mesh editor, and the asset is asked to create its object.
    /// </summary>
    public BasixObject DameObjetoInstanciado(long IDBasixObject)
    {

        int EncontradoenLoadados = ObjetosInstanciados.FindIndex(q=>q.IDBasixObject == IDBasixObject);
        if (EncontradoenLoadados != -1)
        {
            return ObjetosInstanciados[EncontradoenLoadados];
        }

        AssetBase A = helperPTW.CintaMain_MeshEditor.DameAsset(IDBasixObject);
        if (A != null)
        {
            A.CrearBasixObject();
            return A.BasixObject;
        }
        else
        {
            DebugPTW.logError("Asset no encontrado!!! " + IDBasixObject.ToString());
            return null;
        }

    }

    public BasixObject DameObjetoInstanciadoFromLUA(string ObjectNameLuaExpresion)
    {        
        // The parser's -1 means no ID could be read, which gives null.
        long I = TextExpresionBasix.FromLuaParametroToID(ObjectNameLuaExpresion);
        if (I != -1)
        {
            return DameObjetoInstanciado(I);
        }
        return null;
    }

    /// <summary>
    /// Matches NombreAssetPublicoSentencias exactly, with no trimming.
    /// </summary>
    public BasixObject DameObjetoInstanciado(string nombreObjeto)
    {
        int c = ObjetosInstanciados.Count;
        for (int i = 0; i < c; i++)
        {
            if (ObjetosInstanciados[i].NombreAssetPublicoSentencias == nombreObjeto)
            {
                return ObjetosInstanciados[i];
            }
        }        
        return null;
    }

    /// <summary>
    /// Searches the object's runtime variable table, not its class definition.
    /// </summary>
    public VariableLUA DameVariableObjeto(BasixObject Objeto, string nombrevariable)
    {
        if(Objeto == null)
        {
            return null;
        }
        return Objeto.VariablesLocalesTablaEjecucion.Find(e=>e.Nombre== nombrevariable);

    }

    public string DameValorVariable_ToString(BasixObject Objeto, string nombrevariable)
    {
        if (Objeto == null)
        {
            // A null object gives the translated text "x" rather than an error message.
            return helperPTW.Traducir("x");
        }
        VariableLUA Var = Objeto.VariablesLocalesTablaEjecucion.Find(e=>e.Nombre== nombrevariable);
        if(Var == null)
        {
            return helperPTW.Traducir("Error: Variable no encontrada") + " '" + nombrevariable + "'";
        }

        switch (Var.Tipo)
        {
            case DataType.Boolean:
                // The bool's text form is passed through translation; numbers use their default
                // ToString and strings are returned as they are.
                return helperPTW.Traducir(Var.Valor_BoolEnEjecucion.ToString());
            case DataType.Number:
                return Var.Valor_NumeroEnEjecucion.ToString();
            case DataType.String:
                return Var.Valor_CadenaEnEjecucion;
            default:
                return helperPTW.Traducir("Error: Tipo de variable no definido") + " '" + nombrevariable + "'";

        }
    }

    /// <summary>
    /// Registers the object's class: a new class ID is added together with the object, and an
    /// existing entry gets ReloadEvents before it is replaced by the object's class, without
    /// BasixObjectAdd.
    /// </summary>
    internal void AddClaseBasix(BasixObject BasixObject)
    {
        long idclase = BasixObject.ClaseBasix.IDClase;
        int E = Clases.FindIndex(e=>e.IDClase== idclase);
        if (E == -1)
        {
            ClasesAdd(BasixObject);
            return;
        }
        Clases[E].ReloadEvents();
        Clases[E] = BasixObject.ClaseBasix;
    }

    private void ClasesAdd(BasixObject BasixObject)
    {

        Clases.Add(BasixObject.ClaseBasix);

        BasixObject.ClaseBasix.BasixObjectAdd(BasixObject);

    }

    /// <summary>
    /// Calls PlayExit on each class in list order; EnterPlayMode does the same with PlayEnter.
    /// </summary>
    internal void ExitPlayMode()
    {
        int NCis = Clases.Count;
        for (int c = 0; c < NCis; c++)
        {
            Clases[c].PlayExit();
        }
    }

    internal void EnterPlayMode()
    {
        int NCis = Clases.Count;
        for (int c = 0; c < NCis; c++)
        {
            Clases[c].PlayEnter();
        }
    }
}
