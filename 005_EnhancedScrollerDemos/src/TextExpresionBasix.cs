/*
 * Converts script text between a readable form, where classes, objects, music, sounds, action
 * paths and variables are written by name, and an ID form, where each becomes a bracketed tag such
 * as "[objectname:ID/]" or "[ValueGlobal:ID/]". TextExpresionToIDExpresion finds each call to a
 * registered Lua function and passes its written arguments to FromTextotoID to be resolved by
 * name. For non-Lua text it then swaps bare variable names through ReplacebyID.
 * IDExpresionToTextExpresion goes the other way, looking each tag up in
 * LUAPTW_Interprete.BasixProgram. Label text uses a separate "@name@" / "@ID@" scheme, and
 * TextoPTW.esFID records which form a label holds so each direction runs once. GenerarOverrides
 * uses ParametrosSentencia to list the asset and path IDs in a tagged sentence and rewrites those
 * named in clone records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public static class TextExpresionBasix {

    /// <summary>
    /// Convierte una expresion que tenga asset, ID, variables.
    /// </summary>
    public static string IDExpresionToTextExpresion(string IDExpresionEscrito, int posinicial, ClaseBasix Clase) {
        // Replacements go into this copy while every search runs on the unchanged input, so the
        // found positions stay valid however much the copy grows or shrinks.
        string DevIDExpresionEscrito = IDExpresionEscrito;
        // Each tag kind restarts its scan from the caller's start position, so no kind depends on
        // where the previous scan stopped.
        int posInicialOriginalparaProGlobalesnoLocales = posinicial;


        //Primero las expresiones de cosas que no sean variables:
        string token1 = "[classname:";
        // IndexOf ignores case here, but the Replace calls below are ordinal and case-sensitive,
        // so only the exact-case tag text is swapped.
        posinicial = IDExpresionEscrito.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
        while (posinicial != -1) {
            // The closing "/]" is searched from just after the tag start; an occurrence with no
            // closing "/]" anywhere after it is left untouched.
            int fincadena = IDExpresionEscrito.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
            if (fincadena != -1) {
                // For "[classname:42/]" the substring up to "/]" is "[classname:42", and splitting
                // on ':' gives "42" at index 1.
                string NominaconIDexpresion = IDExpresionEscrito.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                ClaseBasix Claseborrar = LUAPTW_Interprete.BasixProgram.DameClase(NominaconIDexpresion.ToLong(), "", false);
                if (Claseborrar != null) {
                    // Every occurrence of the same full tag in the copy is replaced in one call.
                    // The class name is wrapped in double quotes so it reads as a string literal.
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", "\"" + Claseborrar.Nombre + "\"");
                } else {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", helperPTW.Traducir("#Clase no Encontrada#"));
                }
            }

            // The next search starts one character past the current tag start, so each occurrence
            // is visited once; repeats of an already replaced tag simply find nothing left to
            // replace.
            posinicial = IDExpresionEscrito.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
        }

        posinicial = posInicialOriginalparaProGlobalesnoLocales;
        token1 = "[objectname:";
        posinicial = IDExpresionEscrito.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
        while (posinicial != -1) {
            int fincadena = IDExpresionEscrito.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
            if (fincadena != -1) {
                string NominaconIDexpresion = IDExpresionEscrito.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                // Objects are looked up by their numeric ID, and the found object is written as
                // its quoted NombreAssetPublicoSentencias.
                BasixObject ObjReplace = LUAPTW_Interprete.BasixProgram.DameObjetoInstanciado(NominaconIDexpresion.ToLong());
                if (ObjReplace != null) {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", "\"" + ObjReplace.NombreAssetPublicoSentencias + "\"");
                } else {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", helperPTW.Traducir("#Objeto no Encontrado en el SIX#"));
                }
            }

            posinicial = IDExpresionEscrito.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
        }

        posinicial = posInicialOriginalparaProGlobalesnoLocales;
        token1 = "[musicname:";
        posinicial = IDExpresionEscrito.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
        while (posinicial != -1) {
            int fincadena = IDExpresionEscrito.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
            if (fincadena != -1) {
                string NominaconIDexpresion = IDExpresionEscrito.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                // For music, sounds and paths the lookup reports "not found" as an empty string
                // rather than null.
                string MusicName =LUAPTW_Interprete.BasixProgram.DameMusicaName(NominaconIDexpresion.ToLong());
                if (MusicName != "") {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", "\"" + MusicName + "\"");
                } else {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", helperPTW.Traducir("#Musica no Encontrada en el SIX#"));
                }
            }

            posinicial = IDExpresionEscrito.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
        }

        posinicial = posInicialOriginalparaProGlobalesnoLocales;
        token1 = "[soundname:";
        posinicial = IDExpresionEscrito.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
        while (posinicial != -1) {
            int fincadena = IDExpresionEscrito.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
            if (fincadena != -1) {
                string NominaconIDexpresion = IDExpresionEscrito.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                string SoundName =LUAPTW_Interprete.BasixProgram.DameSoundName(NominaconIDexpresion.ToLong());
                if (SoundName != "") {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", "\"" + SoundName + "\"");
                } else {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", helperPTW.Traducir("#Sonido no Encontrado en el SIX#"));
                }
            }

            posinicial = IDExpresionEscrito.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
        }

        posinicial = posInicialOriginalparaProGlobalesnoLocales;
        token1 = "[pathname:";
        posinicial = IDExpresionEscrito.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
        while (posinicial != -1) {
            int fincadena = IDExpresionEscrito.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
            if (fincadena != -1) {
                string NominaconIDexpresion = IDExpresionEscrito.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                // A path tag carries two IDs, asset then path, for example "[pathname:3.7/]" gives
                // asset 3 and path 7.
                string[] IDS = NominaconIDexpresion.Split('.').ToArray();
                string pathName = LUAPTW_Interprete.BasixProgram.DamePathName(IDS[0].ToLong(), IDS[1].ToLong());
                if (pathName != "") {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", "\"" + pathName + "\"");
                } else {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", helperPTW.Traducir("#ActionPath no Encontrado en el SIX#"));
                }
            }

            posinicial = IDExpresionEscrito.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
        }
        //Procesado de Local.
        if (Clase != null) {
            // Local variable tags are resolved only against the given class and are written as the
            // bare name without quotes, so they read as variable references.
            posinicial = posInicialOriginalparaProGlobalesnoLocales;
            token1 = "[VariableLocal:";
            posinicial = IDExpresionEscrito.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
            while (posinicial != -1) {
                int fincadena = IDExpresionEscrito.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
                if (fincadena != -1) {
                    string NominaconIDexpresion = IDExpresionEscrito.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                    VariableLUA varReplace = Clase.DameVariable(NominaconIDexpresion.ToLong());
                    if (varReplace != null) {
                        DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", varReplace.Nombre);
                    } else {
                        DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", helperPTW.Traducir("#Variable local no Encontrada#"));
                    }
                }

                posinicial = IDExpresionEscrito.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
            }
        }

        //Procesado de Global(Tanto si no estamos dentro de clase como si estamos
        posinicial = posInicialOriginalparaProGlobalesnoLocales;
        // Global tags are resolved whether or not a class was given.
        token1 = "[ValueGlobal:";
        posinicial = IDExpresionEscrito.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
        while (posinicial != -1) {
            int fincadena = IDExpresionEscrito.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
            if (fincadena != -1) {
                string NominaconIDexpresion = IDExpresionEscrito.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                VariableLUA varReplace = LUAPTW_Interprete.BasixProgram.DameVariableGlobal(NominaconIDexpresion.ToLong());
                if (varReplace != null) {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", varReplace.Nombre);
                } else {
                    DevIDExpresionEscrito = DevIDExpresionEscrito.Replace(token1 + NominaconIDexpresion + "/]", helperPTW.Traducir("#Variable Global no Encontrada#"));
                }
            }
            posinicial = IDExpresionEscrito.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
        }

        // Only a single '@' at index 0 is removed; an '@' anywhere else stays.
        if (DevIDExpresionEscrito.IndexOf("@") == 0) {
            DevIDExpresionEscrito = DevIDExpresionEscrito.Substring(1, DevIDExpresionEscrito.Length - 1);
        }
        return DevIDExpresionEscrito;
    }

    /// <summary>
    /// Returns the ID text of the entry whose index matches the argument position. It returns "-1"
    /// when the list is null or holds no such entry, and FromTextotoID treats "-1" as "no stored
    /// ID".
    /// </summary>
    public static string DameAssetIDFromParametosconID(int index,List<ParametoSentenciaConID> ParametrosConIDs) {
        if (ParametrosConIDs != null) {

            ParametoSentenciaConID p=ParametrosConIDs.Find(e => e.index==index);
            if (p!=null) {
                return p.ID;
            } else {
                return "-1";
            }
        } else {
            return "-1";
        }
    }
    /// <summary>
    /// Convierte una expresion que tenga asset, name, variables ella expresion ID, Si no es para LUA, tendra que tener las expresiones lo mas cerrada posible para detectar variables, si es para Lua no. 
    /// Ponemos el arreglo de ParametrosConIDs por si se nos a pasado una sentencia que no se haya conectado con ningun objetoBasixObject que nos da el IDASset que necesitaba el text y no pudo
    /// conseguir y solo el name. Con este parametro si lo identifica por el index recuperaremos el ID.
    /// </summary>
    public static string TextExpresionToIDExpresion(string TextExpresion, int posinicial, ClaseBasix Clase, bool EsParaLua, List<ParametoSentenciaConID> ParametrosConIDs) {
        string expresionpricipalDEV = "";
        int posInicialOriginalparaProGlobalesnoLocales = posinicial;
        // Returns an empty string, not the input, when the shared interpreter state is not set up.
        if (helperPTW.CintaMain==null || LUAPTW_Interprete.FuncionesLuaPTW==null) {
            return "";
        }
        // Functions are handled one at a time; all calls to one function are converted before the
        // next function name is searched.
        for (int i = 0; i < LUAPTW_Interprete.FuncionesLuaPTW.Count; i++) {
        
            posinicial = posInicialOriginalparaProGlobalesnoLocales;
            var f = LUAPTW_Interprete.FuncionesLuaPTW.Item(i);
            // Every occurrence of each function name is converted in turn, each call with its own
            // arguments.
            posinicial = TextExpresion.IndexOf(f.funcion, posinicial, StringComparison.OrdinalIgnoreCase);
            // Functions with no declared parameters or of Logical type are skipped entirely, since
            // they have no names to resolve.
            while (posinicial != -1 && f.DameParametros(null) != null && f.Tipo != TipoFuncionLuaPTW.Logical && f.DameParametros(null).Count > 0) { //Evitamos salir cuando encuentra ANIMr2();
                                                                                                                                                //buscamos final:
                int fincadena = TextExpresion.IndexOf(")", posinicial + 1, StringComparison.OrdinalIgnoreCase);
                // ExpresionCompleta spans from the function name through the ")", for example the
                // whole text "Foo(\"Intro\")".
                string ExpresionCompleta = fincadena != -1 ? TextExpresion.Substring(posinicial, fincadena - posinicial + 1) : "";
                // Moving past the name also keeps an occurrence with no ")" from being found again
                // by the search below.
                posinicial += f.funcion.Length;
                if (fincadena != -1) {
                    {
                        // The argument text between the name and ")" has parentheses removed and
                        // is split on every ',', including commas inside quoted arguments.
                        string[] ListaParametrosescritos = (TextExpresion.Substring(posinicial, fincadena - posinicial)).Replace("(", "").Replace(")", "").Split(',').ToArray();
                        // With a music parameter and a track named Intro whose ID is 4,
                        // "Foo(\"Intro\")" comes back as "Foo([musicname:4/])", or as
                        // "Foo(\"[musicname:4/]\",\"Intro\")" when EsParaLua is set.
                        expresionpricipalDEV = FromTextotoID(f, ListaParametrosescritos, ExpresionCompleta, Clase, EsParaLua, ParametrosConIDs);

                        // Only this call is replaced; the search then resumes after the converted
                        // text.
                        int inicioLlamada = posinicial - f.funcion.Length;
                        TextExpresion = TextExpresion.Substring(0, inicioLlamada) + expresionpricipalDEV + TextExpresion.Substring(inicioLlamada + ExpresionCompleta.Length);
                        posinicial = inicioLlamada + expresionpricipalDEV.Length;
                    }
                }
                posinicial = TextExpresion.IndexOf(f.funcion, posinicial, StringComparison.OrdinalIgnoreCase);
            }
        }

        // Bare variable names are rewritten only for non-Lua text.
        if (!EsParaLua) { //Si va a ser pa LUA Pasamos olímpicamente de tratar estas cosas.
                                                          //Procesado de Local:
                                                          // Primero nos quitamos de encima todas las cosas entre comillas: 
            List<string> Entrecomillas = LUAPTW_Interprete.DameElementosEntreToken("\"", TextExpresion);
            for (int k = 0; k < Entrecomillas.Count; k++) {
                TextExpresion = TextExpresion.Replace(Entrecomillas[k], "<Entrecomillas" + k.ToString() + ">");
            }

            if (Clase != null) {
                for (int j = 0; j < Clase.Variables.Count; j++) {
                    // Class variables are replaced before globals, so a name is tagged by the
                    // first pass that finds it.
                    TextExpresion = ReplacebyID(TextExpresion, Clase.Variables[j].Nombre, Clase);
                }
            }

            //Procesado de Global: Valido tanto para cuando estas en clase como cuando estamos smepre.
            for (int j = 0; j < LUAPTW_Interprete.BasixProgram.VariablesGlobales.Count; j++) {
                // Globals are replaced here with the class passed along, so
                // VariableEscritaToVariableID still decides the local or global tag.
                TextExpresion = ReplacebyID(TextExpresion, LUAPTW_Interprete.BasixProgram.VariablesGlobales[j].Nombre, Clase);
            }
            //ahora metemos otra vez las cosas que hay entre comillas.
            for (int k = 0; k < Entrecomillas.Count; k++) {
                // The closing '>' keeps "<Entrecomillas1>" from matching inside
                // "<Entrecomillas10>", so each literal returns to its own spot.
                TextExpresion = TextExpresion.Replace("<Entrecomillas" + k.ToString() + ">", Entrecomillas[k]);
            }
        }

        return TextExpresion;
    }

    /// <summary>
    /// Replaces every standalone occurrence of a variable name with its ID tag, or with the name
    /// itself when no scope holds it.
    /// </summary>
    public static string ReplacebyID(string TextExpresion, string nombrevariable, ClaseBasix Clase) {
        string Reemplazocon = "";
        // The replacement is worked out once, before the loop, and reused for every occurrence.
        Reemplazocon = VariableEscritaToVariableID(nombrevariable, Clase);
        // Matches come from StringExtensions.VariableEnExpresionIndexOf rather than plain IndexOf,
        // starting from -1 on the first call.
        int buscarpos = StringExtensions.VariableEnExpresionIndexOf(TextExpresion, nombrevariable, -1, StringComparison.InvariantCulture);
        while (buscarpos != -1) {
            // The matched span, the name's length, is cut out and the tag spliced in. Later text
            // shifts by the difference in length.
            TextExpresion = TextExpresion.Substring(0, buscarpos) + Reemplazocon + TextExpresion.Substring(buscarpos + nombrevariable.Length);
            // The next search begins at the splice point, the start of the inserted tag.
            buscarpos = StringExtensions.VariableEnExpresionIndexOf(TextExpresion, nombrevariable, buscarpos, StringComparison.InvariantCulture);
        }
        return TextExpresion;
    }

    /// <summary>
    /// Devuelve la expresion tipo ID de una variable escrita sin restricciones de estar no en clase. ya sea de clase o global.
    /// si no la encuentra en ningún ambito devuelve la misma expresión de entrada.
    /// </summary>
    static string VariableEscritaToVariableID(string nombre, ClaseBasix Clase) {
        // Defaults to the written name, so an unknown variable comes back unchanged.
        string ret = nombre;
        bool test = false;
        VariableLUA var;
        if (Clase != null) {
            // The out flag picks the tag: false gives "[VariableLocal:ID/]" and true gives
            // "[ValueGlobal:ID/]". For example, a local with IdVariable 12 gives
            // "[VariableLocal:12/]".
            var = Clase.DameVariable(nombre, out test);
        } else {
            // Without a class only globals are searched, and they always get the global tag.
            test = true;
            var = LUAPTW_Interprete.BasixProgram.DameVariableGlobal(nombre);
        }
        if (var != null) {
            if (!test) {
                ret = "[VariableLocal:" + var.IdVariable + "/]";
            } else {
                ret = "[ValueGlobal:" + var.IdVariable + "/]";
            }
        }
        return ret;
    }


    /// <summary>
    /// Pulls the numeric ID out of a tagged parameter. Tags are tried in a fixed order and the
    /// first one present wins; IndexOf here is case-sensitive.
    /// </summary>
    public static long FromLuaParametroToID(string LUAParametro) {
        try {
            string c = "[classname:";

            if (LUAParametro.IndexOf(c) != -1) {
                LUAParametro = LUAParametro.Replace(c, "");
                // Every "/]" in the text is removed, not just the closing one, before the rest is
                // converted.
                LUAParametro = LUAParametro.Replace("/]", "");
                return helperPTW.ToLong(LUAParametro);
            }
            c = "[objectname:";
            if (LUAParametro.IndexOf(c) != -1) {
                LUAParametro = LUAParametro.Replace(c, "");
                LUAParametro = LUAParametro.Replace("/]", "");
                return helperPTW.ToLong(LUAParametro);
            }
            c = "[musicname:";
            if (LUAParametro.IndexOf(c) != -1) {
                LUAParametro = LUAParametro.Replace(c, "");
                LUAParametro = LUAParametro.Replace("/]", "");
                return helperPTW.ToLong(LUAParametro);
            }
            c = "[soundname:";
            if (LUAParametro.IndexOf(c) != -1) {
                LUAParametro = LUAParametro.Replace(c, "");
                LUAParametro = LUAParametro.Replace("/]", "");
                return helperPTW.ToLong(LUAParametro);
            }
            c = "[pathname:";
            if (LUAParametro.IndexOf(c) != -1) {
                LUAParametro = LUAParametro.Replace(c, "");
                LUAParametro = LUAParametro.Replace("/]", "");
                // For paths the path ID after the '.' is returned, for example "[pathname:3.7/]"
                // gives 7.
                return helperPTW.ToLong(LUAParametro.Split('.').ToArray()[1]);
            }
            c = "[VariableLocal:";
            if (LUAParametro.IndexOf(c) != -1) {
                LUAParametro = LUAParametro.Replace(c, "");
                LUAParametro = LUAParametro.Replace("/]", "");
                return helperPTW.ToLong(LUAParametro);

            }
            c = "[ValueGlobal:";
            if (LUAParametro.IndexOf(c) != -1) {
                LUAParametro = LUAParametro.Replace(c, "");
                LUAParametro = LUAParametro.Replace("/]", "");
                return helperPTW.ToLong(LUAParametro);

            }
        } catch (Exception) {
            // Any exception during the conversion yields -1, the same value as "no tag found".
            return -1;
        }
        return -1;
    }
    /// <summary>
    /// Rewrites one call's text, argument by argument, according to the parameter types the
    /// function declares. It returns the rewritten call text, which the caller splices back into
    /// the expression.
    /// </summary>
    static string FromTextotoID(FuncionLUAPTW funcionLUA, string[] ListaParametrosescritos, string expresionProcesando, ClaseBasix Clase, bool EsParaLua, List<ParametoSentenciaConID> ParametrosConIDs) {
        StringBuilder s = new StringBuilder("");
        // Holds the most recently resolved object so that a later pathname argument is looked up
        // within that object's paths.
        BasixObject lastObjetoBasix = null;
        // The parameter list is fetched with the written arguments, so the declared types can
        // depend on what was written. The loop runs over declared parameters, not written ones.
        for (int i = 0; i < funcionLUA.DameParametros(ListaParametrosescritos).Count; i++) {
            // Each argument builds its tag from scratch.
            s = new StringBuilder("");
            switch (funcionLUA.DameParametros(ListaParametrosescritos)[i].TipoParametro) {
                case TipoParametro.nulo:
                    break;
                case TipoParametro.classname:
                 
                        // A declared parameter with no written argument is skipped; this break
                        // leaves only the switch, not the loop.
                        if (i >= ListaParametrosescritos.Length) { //por si acaso no existe el parametro.
                            break;
                        }
                        // Surrounding spaces and all double quotes are removed before the name is
                        // looked up.
                        string nombreClase = ListaParametrosescritos[i].Trim().Replace("\"", "");
                        ClaseBasix Class = LUAPTW_Interprete.BasixProgram.DameClase(nombreClase, false);
                        if (Class != null) {
                        s.Append("[classname:").Append(Class.IDClase).Append("/]");
                            // For Lua the argument becomes two string arguments, the quoted tag
                            // followed by the quoted name, for example
                            // "\"[classname:5/]\",\"Enemy\"".
                            if (EsParaLua) { //hemos añadido el nonbre para q Lua sepa que es una string
                                StringBuilder Parameter = new StringBuilder("");
                                Parameter.Append("\"").Append(s).Append("\"");
                                Parameter.Append(",\"").Append(nombreClase).Append("\"");
                                s = Parameter;
                            }
                            // String.Replace swaps every occurrence of the written argument text
                            // inside the call, not only the one at this position.
                            expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], s.ToString());
                        } else {
                            if (EsParaLua) {
                                // An unknown name is written twice, "x" becoming "x,x", so the Lua
                                // call keeps the same argument count as when the name resolves.
                                expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], ListaParametrosescritos[i] + "," + ListaParametrosescritos[i]);
                            } //Si No es para lua el nombre de clase es un text, devolvemos el mismo.
                            
                        }
                   
                    break;
                case TipoParametro.objectname:
                   
                        if (i >= ListaParametrosescritos.Length) { //por si acaso no existe el parametro.
                            break;
                        }
                        string nombreobject = ListaParametrosescritos[i].Trim().Replace("\"", "");
                        BasixObject Object = LUAPTW_Interprete.BasixProgram.DameObjetoInstanciado(nombreobject);
                        if ((Object != null)) {
                            lastObjetoBasix = Object;
                            // An ID stored for this argument position overrides the object's own
                            // IDBasixObject; "-1" means none was stored.
                            string valorID = DameAssetIDFromParametosconID(i, ParametrosConIDs);
                        if (valorID=="-1") {
                            valorID = Object.IDBasixObject.ToString();
                        }
                        
                        s.Append("[objectname:").Append(valorID).Append("/]");
                            if (EsParaLua) {  //hemos añadido el nonbre para q Lua sepa que es una string
                                StringBuilder Parameter = new StringBuilder("");
                                Parameter.Append("\"").Append(s).Append("\"");
                                Parameter.Append(",\"").Append(nombreobject).Append("\"");
                                s = Parameter;
                            }
                            expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], s.ToString());
                        } else {//Si No es para lua el nombre de objeto es un text, devolvemos el mismo.
                           
                            if (EsParaLua) {
                                expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], ListaParametrosescritos[i] + "," + ListaParametrosescritos[i]);
                            }
                        }
                   
                    break;
                case TipoParametro.musicname:
                   
                        if (i >= ListaParametrosescritos.Length) { //por si acaso no existe el parametro.
                            break;
                        }
                        string nombremusica = ListaParametrosescritos[i].Trim().Replace("\"", "");
                        // A music lookup reports "not found" as -1, while the path lookup further
                        // down uses an empty string.
                        long musicaID = LUAPTW_Interprete.BasixProgram.DameMusicaID(nombremusica);
                        if (musicaID != -1) {
                        s.Append("[musicname:").Append(musicaID).Append("/]");
                            if (EsParaLua) {  //hemos añadido el nonbre para q Lua sepa que es una string
                                StringBuilder Parameter = new StringBuilder("");
                                Parameter.Append("\"").Append(s).Append("\"");
                                Parameter.Append(",\"").Append(nombremusica).Append("\"");
                                s = Parameter;
                            }
                            expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], s.ToString());
                        } else {//Si No es para lua el nombre de objeto es un text, devolvemos el mismo.
                            if (EsParaLua) {
                                expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], ListaParametrosescritos[i] + "," + ListaParametrosescritos[i]);
                            }
                        }
                   
                    break;
                case TipoParametro.soundname:
                 
                        if (i >= ListaParametrosescritos.Length) { //por si acaso no existe el parametro.
                            break;
                        }
                        string nombresound = ListaParametrosescritos[i].Trim().Replace("\"", "");
                        long soundID = LUAPTW_Interprete.BasixProgram.DameSoundID(nombresound);
                        if (soundID != -1) {                        
                        s.Append("[soundname:").Append(soundID).Append("/]");
                            if (EsParaLua) {  //hemos añadido el nonbre para q Lua sepa que es una string
                                StringBuilder Parameter = new StringBuilder("");
                                Parameter.Append("\"").Append(s).Append("\"");
                                Parameter.Append(",\"").Append(nombresound).Append("\"");
                                s = Parameter;
                            }
                            expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], s.ToString());
                        } else {//Si No es para lua el nombre de objeto es un text, devolvemos el mismo.
                            if (EsParaLua) {
                                expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], ListaParametrosescritos[i] + "," + ListaParametrosescritos[i]);
                            }
                           
                        }
                    break;
                case TipoParametro.pathname:
                
                        if (i >= ListaParametrosescritos.Length) { //por si acaso no existe el parametro.
                            break;
                        }
                        string nombrepath = ListaParametrosescritos[i].Trim().Replace("\"", "");
                        // Resolution depends on an objectname argument having been resolved
                        // earlier in the same call; otherwise null is passed as the object.
                        string pathID = LUAPTW_Interprete.BasixProgram.DamePathID(nombrepath, lastObjetoBasix);
                        if (pathID != "") {
                        s.Append("[pathname:").Append(pathID).Append("/]");
                            if (EsParaLua) {  //hemos añadido el nonbre para q Lua sepa que es una string
                                StringBuilder Parameter = new StringBuilder("");
                                Parameter.Append("\"").Append(s).Append("\"");
                                Parameter.Append(",\"").Append(nombrepath).Append("\"");
                                s = Parameter;
                            }
                            expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], s.ToString());
                        } else {//Si No es para lua el nombre de objeto es un text, devolvemos el mismo.
                            if (EsParaLua) {
                                expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], ListaParametrosescritos[i] + "," + ListaParametrosescritos[i]);
                            }
                            
                        }
                    break;
                case TipoParametro.variable_o_literal:
                    // In Lua mode variables and literals are left exactly as written.
                    if (EsParaLua) { //Pasamos de que es variable o literal
                        continue; //siguiente gordito.
                    }
                    if (i >= ListaParametrosescritos.Length) { //por si acaso no existe el parametro.
                        continue;
                    }

                    string nombrevariable = ListaParametrosescritos[i].Trim().Replace("\"", "");
                    bool EstoydentrodeDefinicionLocal = false;
                    VariableLUA var = null;

                    if (Clase != null) {
                        var = Clase.DameVariable(nombrevariable, out EstoydentrodeDefinicionLocal);
                    } else {
                        var = LUAPTW_Interprete.BasixProgram.DameVariableGlobal(nombrevariable);
                        // Without a class only globals are searched, and a hit is always tagged as
                        // global.
                        EstoydentrodeDefinicionLocal = true;
                    }
                    if (var != null) {
                        if (!EstoydentrodeDefinicionLocal) {
                        s.Append("[VariableLocal:").Append(var.IdVariable).Append("/]");
                        } else {
                        s.Append("[ValueGlobal:").Append(var.IdVariable).Append("/]");
                    }
                        // A name that matches no variable is left as written and treated as a
                        // literal.
                        expresionProcesando = expresionProcesando.Replace(ListaParametrosescritos[i], s.ToString());
                    }

                    break;
            //otros tipo de parámetro
            default:
                    break;
            }
        }

        return expresionProcesando;
    }

    /// <summary>
    /// Reemplaza los IDS que encuentra convirtiendolas a texto que podamos leer. De momentoa si al el mundo se ha visitado y la variable existe la cambia.
    /// </summary>
    /// <param name="LabelText"></param>
    public static void LabelTextoToLabelID(TextoPTW LabelText) {
        // Returns at once when the label is already in ID form, so converting twice cannot mangle
        // the markers.
        if (LabelText.esFID) {
            return; //Ya se ha convertido a FID con lo que no hay que volver a converitr.
        }

        List<string> variables = LUAPTW_Interprete.DameElementosEntreToken("@", LabelText.Texto); //variables con monedas a su alrededor.

        for (int j = 0; j < variables.Count; j++) {
            string varactual = variables[j];
            // Any '@' is stripped before the marker is split on '.', which separates an
            // object-qualified variable from a bare global.
            variables[j] = variables[j].Replace("@", "");

            string[] aux = variables[j].Split('.');
            // The first part is looked up as an instanced object by name; a marker without a '.'
            // can still match an object of that name.
            BasixObject Obj = LUAPTW_Interprete.BasixProgram.DameObjetoInstanciado(aux[0]);
            if (Obj != null) {
                VariableLUA var = Obj.ClaseBasix.DameVariable(aux[1]);
                if (var != null) {

                    StringBuilder nuevatext = new StringBuilder("");
                    // For an object whose asset ID is 3 and a variable ID of 8, "@Jugador.vida@"
                    // becomes "@3.8@".
                    variables[j] = nuevatext.Append("@").Append(Obj.Asset.IDAsset).Append(".").Append(var.IdVariable).Append("@").ToString();
                } else {
                    variables[j] = helperPTW.Traducir("@Variable local '{0}' no Entrontada@");
                }

            } else if (aux.Length == 1) {//Significa que no hay objeto.
                // Reached only when the marker has no '.' and no object matched it, so it is taken
                // as a global variable name.
                VariableLUA varglobal = LUAPTW_Interprete.BasixProgram.DameVariableGlobal(aux[0]);
                if (varglobal != null) {

                    StringBuilder nuevatext = new StringBuilder("");
                    variables[j] = nuevatext.Append("@").Append(varglobal.IdVariable.ToString()).Append("@").ToString();
                } else {
                    variables[j] = helperPTW.Traducir("@Variable Global '{0}' no Entrontada@");
                }
            } else {
                // Dotted markers whose object is unknown become this translated text.
                variables[j] = helperPTW.Traducir("@Objeto no encontrado@");
            }
            // Every copy of the original marker in the label is replaced at once.
            LabelText.Texto = LabelText.Texto.Replace(varactual, variables[j]);
        }
        // The flag is set even when some markers failed to resolve, so they will not be retried.
        LabelText.esFID = true; //Ya esta pasada a ID las variable en expresion.
    }
    
    /// <summary>
    /// Funcion básica de seguridad. No llamar ella directamente si no a través de sus wrappers IDToTextExpression. usar siempre esa.
    /// </summary>
    /// <param name="LabelID"></param>
    public static void LabelIDToLabelTexto(TextoPTW LabelID) {



        //solo si esta en FID sera para trasnformar en otro formato.
        if (!LabelID.esFID) {
            return;
        }

        // With no program loaded or no instanced objects, the label stays in ID form and esFID
        // stays true.
        if (LUAPTW_Interprete.BasixProgram == null || LUAPTW_Interprete.BasixProgram.ObjetosInstanciados == null || LUAPTW_Interprete.BasixProgram.ObjetosInstanciados.Count == 0) {
            return;
        }
        // The string overload does the conversion, and the flag is cleared only after the text is
        // replaced.
        LabelID.Texto = LabelIDToLabelTexto(LabelID.Texto);
        LabelID.esFID = false;
    }


    public static string LabelIDToLabelTexto(string LabelIDTexto) {
        // Reverse of LabelTextoToLabelID: "@assetID.variableID@" becomes
        // "@objectName.variableName@" and "@variableID@" becomes "@globalName@".
        List<string> variables = LUAPTW_Interprete.DameElementosEntreToken("@", LabelIDTexto); //variables con monedas a su alrededor.

        for (int j = 0; j < variables.Count; j++) {
            string varactual = variables[j];
            variables[j] = variables[j].Replace("@", "");
            string[] aux = variables[j].Split('.');
            // The object lookup runs for every marker, but its result is used only when the marker
            // has a '.'.
            BasixObject Obj = LUAPTW_Interprete.BasixProgram.DameObjetoInstanciadoFromAssetID(aux[0].ToLong());
            if (aux.Length > 1 && Obj != null) {

                // A marker with a '.' is assetID.variableID; one with no '.' is a global.
                VariableLUA var = Obj.ClaseBasix.DameVariable(aux[1].ToLong());
                if (var != null) {

                    StringBuilder nuevatext = new StringBuilder("");
                    // For example, "@3.8@" with asset 3 instanced as Jugador and variable 8 named
                    // vida gives "@Jugador.vida@".
                    variables[j] = nuevatext.Append("@").Append(Obj.NombreAssetPublico).Append(".").Append(var.Nombre).Append("@").ToString();
                } else {
                    variables[j] = Traducir("@Variable no Entrontada@");
                }

            } else if (aux.Length == 1) {
                // A marker without a '.' is read as a global variable ID.
                VariableLUA varglobal = LUAPTW_Interprete.BasixProgram.DameVariableGlobal(aux[0].ToLong());
                if (varglobal != null) {

                    StringBuilder nuevatext = new StringBuilder("");
                    variables[j] = nuevatext.Append("@").Append(varglobal.Nombre).Append("@").ToString();
                } else {
                    variables[j] = Traducir("@Variable Global no Entrontada@");
                }
            } else {
                // A dotted marker whose asset ID matches no instanced object falls through to
                // here.
                variables[j] = Traducir("@Objeto no encontrado@");
            }
            LabelIDTexto = LabelIDTexto.Replace(varactual, variables[j]);
        }
        return LabelIDTexto;
    }

    /// <summary>
    /// Devuelve la cadena sin traducir.
    /// </summary>
    internal static string Traducir(string v) {
        // Returns its argument unchanged; the messages in the string overload of
        // LabelIDToLabelTexto go through here rather than helperPTW.Traducir.
        return v;
    }

    /// <summary>
    /// Le miras los parámetros a la sentencia, si corresponden a cambios que sabemos que hemos echo, y lo personalizamos con esos cambios.
    /// Si no se genera ningún cambio devuelve cadena vacía.
    /// </summary>
    internal static string GenerarOverrides(string sentencia, List<ClonadoDataBase> clonados, out bool GeneradoOverride) {
        // Parses the sentence's asset and path tags once, then checks each clone record against
        // them. A record applies only when its old ID appears in the sentence.
        GeneradoOverride = false;
        ParametrosSentencia par = new ParametrosSentencia(sentencia);

        for (int i = 0, j = clonados.Count; i < j; i++) {
            if (par.ExisteID(clonados[i])) {
                switch (clonados[i].Type) {
                    case ClonadoDataBase.ClonadoDataType.Path:
                        // The path rewrite acts on any pathname tag ending in the old path ID,
                        // whatever its asset part.
                        ClonadoDataPath tempClonadoDataPath = clonados[i] as ClonadoDataPath;
                        // Only the path part of a path tag, ".pathID/]", is replaced, so other IDs
                        // with the same digits stay as they are.
                        sentencia = sentencia.Replace("." + tempClonadoDataPath.OldID.ToString() + "/]", "." + tempClonadoDataPath.New.PathID.ToString() + "/]");
                        break;
                    case ClonadoDataBase.ClonadoDataType.Asset:
                        ClonadoDataAsset tempClonadoDataAsset = clonados[i] as ClonadoDataAsset;
                        // Only the asset part of the tags is replaced, as in "[objectname:ID/]" and
                        // "[pathname:ID.pathID/]", so other IDs with the same digits stay as they are.
                        foreach (string token in new[] { "[objectname:", "[musicname:", "[soundname:" }) {
                            // For example, with asset 5 cloned to 9, "[objectname:5/]" becomes
                            // "[objectname:9/]". Class tags are not rewritten.
                            sentencia = sentencia.Replace(token + tempClonadoDataAsset.Old.IDAsset.ToString() + "/]", token + tempClonadoDataAsset.New.IDAsset.ToString() + "/]");
                        }
                        // The asset part of path tags is matched by its trailing '.', so
                        // "[pathname:5.2/]" becomes "[pathname:9.2/]" and the path part is kept.
                        sentencia = sentencia.Replace("[pathname:" + tempClonadoDataAsset.Old.IDAsset.ToString() + ".", "[pathname:" + tempClonadoDataAsset.New.IDAsset.ToString() + ".");
                        break;
                    case ClonadoDataBase.ClonadoDataType.Nulo:
                    default:
                        break;
                }
                // Set only when ExisteID matched, which never happens for a Nulo record, so the
                // flag means at least one clone applied.
                GeneradoOverride = true;
            }
        }
        // An empty string, not the unchanged sentence, signals that nothing was overridden.
        if (!GeneradoOverride) {
            return "";
        }
        return sentencia;
    }
}

/// <summary>
/// Collects the distinct object, music, sound and path tags found in an ID-form sentence. Class and
/// variable tags are not collected.
/// </summary>
public class ParametrosSentencia {
    /// <summary>
    /// Entries are deduplicated on add through the IEquatable Equals overrides, and ExisteID
    /// searches this list.
    /// </summary>
    public List<ParametroSentenciaBase> Parametros;

    public ParametrosSentencia(string sentencia) {
        Parametros = new List<ParametroSentenciaBase>();
        int posinicial = 0;


        int posInicialOriginalparaProGlobalesnoLocales = posinicial;

        // Each tag kind is scanned from position 0 in turn: objects, music and sounds as plain
        // entries, then paths last.
        string token1 = "[objectname:";
        posinicial = sentencia.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
        while (posinicial != -1) {
            int fincadena = sentencia.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
            if (fincadena != -1) {
                // The text between ':' and "/]" is the ID, for example "[soundname:6/]" gives 6.
                string NominaconIDexpresion = sentencia.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                ParametroSentenciaBase parsentencia = new ParametroSentenciaBase();
                parsentencia.Tipo = ParametroSentenciaBase.TipoParametroSentencia.Asset;
                parsentencia.IDAsset = NominaconIDexpresion.ToLong();
                ParametrosAdd(parsentencia);
            }
            posinicial = sentencia.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
        }


        posinicial = posInicialOriginalparaProGlobalesnoLocales;
        token1 = "[musicname:";
        posinicial = sentencia.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
        while (posinicial != -1) {
            int fincadena = sentencia.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
            if (fincadena != -1) {
                string NominaconIDexpresion = sentencia.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                ParametroSentenciaBase parsentencia = new ParametroSentenciaBase();
                parsentencia.Tipo = ParametroSentenciaBase.TipoParametroSentencia.Music;
                parsentencia.IDAsset = NominaconIDexpresion.ToLong();
                ParametrosAdd(parsentencia);
            }

            posinicial = sentencia.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
        }

        posinicial = posInicialOriginalparaProGlobalesnoLocales;
        token1 = "[soundname:";
        posinicial = sentencia.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
        while (posinicial != -1) {
            int fincadena = sentencia.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
            if (fincadena != -1) {
                string NominaconIDexpresion = sentencia.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                ParametroSentenciaBase parsentencia = new ParametroSentenciaBase();
                parsentencia.Tipo = ParametroSentenciaBase.TipoParametroSentencia.Sound;
                parsentencia.IDAsset = NominaconIDexpresion.ToLong();
                ParametrosAdd(parsentencia);
            }

            posinicial = sentencia.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
        }

        posinicial = posInicialOriginalparaProGlobalesnoLocales;
        token1 = "[pathname:";
        posinicial = sentencia.IndexOf(token1, posinicial, StringComparison.OrdinalIgnoreCase);
        while (posinicial != -1) {
            int fincadena = sentencia.IndexOf("/]", posinicial + 1, StringComparison.OrdinalIgnoreCase);
            if (fincadena != -1) {
                string NominaconIDexpresion = sentencia.Substring(posinicial, fincadena - posinicial).Split(':').ToArray()[1];
                // A path tag is split on '.' into the asset ID and the path ID.
                string[] IDS = NominaconIDexpresion.Split('.').ToArray();
                ParametroSentenciaPath parsentencia = new ParametroSentenciaPath();
                parsentencia.Tipo = ParametroSentenciaBase.TipoParametroSentencia.Path;
                parsentencia.IDAsset = IDS[0].ToLong();
                parsentencia.IDPath = IDS[1].ToLong();
                ParametrosAdd(parsentencia);
            }

            posinicial = sentencia.IndexOf(token1, posinicial + 1, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Path records match on path ID alone. Asset records match any collected entry with the same
    /// asset ID, including the asset part of path entries.
    /// </summary>
    internal bool ExisteID(ClonadoDataBase clonadoDataBase) {
        switch (clonadoDataBase.Type) {
            case ClonadoDataBase.ClonadoDataType.Nulo:
                // Nulo records are logged as errors and never match.
                DebugPTW.LogError("ExisteID tipo clonadoDataBase nulo!!!");
                return false;
            case ClonadoDataBase.ClonadoDataType.Path:
                // FindIndex returns -1 when no entry matches, so the negation turns "found" into
                // true.
                return !(-1 == Parametros.FindIndex(e => e.Tipo == ParametroSentenciaBase.TipoParametroSentencia.Path && (e as ParametroSentenciaPath).IDPath == ((ClonadoDataPath)clonadoDataBase).OldID));
            case ClonadoDataBase.ClonadoDataType.Asset:
                return !(-1 == Parametros.FindIndex(e => e.IDAsset == ((ClonadoDataAsset)clonadoDataBase).Old.IDAsset));
            default:
                DebugPTW.LogError("Error!!!");
                return false;
        }
    }

    /// <summary>
    /// List.Contains uses the IEquatable comparison, so a second tag with equal IDs is not added
    /// again.
    /// </summary>
    void ParametrosAdd(ParametroSentenciaBase tMP) {
        if (!Parametros.Contains(tMP)) {
            Parametros.Add(tMP);
        }
    }
}

/// <summary>
/// A sentence entry for a path tag, carrying the path ID alongside the inherited asset ID.
/// </summary>
public class ParametroSentenciaPath : ParametroSentenciaBase, IEquatable<ParametroSentenciaBase> {
    public long IDPath;

    /// <summary>
    /// Two path entries are equal only when both the asset ID and the path ID match.
    /// </summary>
    public override bool Equals(object other) {
        ParametroSentenciaPath pb = other as ParametroSentenciaPath;
        return ((pb.IDAsset == IDAsset && pb.IDPath == this.IDPath));
    }

    /// <summary>
    /// Both IDs are XOR-combined into the hash, consistent with Equals comparing both.
    /// </summary>
    public override int GetHashCode() {
        return IDAsset.GetHashCode() ^ IDPath.GetHashCode();
    }

    /// <summary>
    /// Compares through the base rule for path entries, which also checks the path ID, and then
    /// checks the path ID again here.
    /// </summary>
    public override bool Equals(ParametroSentenciaBase other) {
        ParametroSentenciaPath pb = other as ParametroSentenciaPath;
        return (base.Equals(pb) && pb.IDPath == this.IDPath);
    }
}

/// <summary>
/// A sentence entry holding a tag's kind and asset ID; equality is mostly by asset ID.
/// </summary>
public class ParametroSentenciaBase : IEquatable<ParametroSentenciaBase> {
    /// <summary>
    /// Explicit values, with Nulo set to -1 as the default kind.
    /// </summary>
    public enum TipoParametroSentencia { Nulo = -1, Asset = 1, Music = 2, Sound = 3, Path = 4 };
    public TipoParametroSentencia Tipo = TipoParametroSentencia.Nulo;
    public long IDAsset;

    /// <summary>
    /// The object overload compares asset IDs only and ignores the kind.
    /// </summary>
    public override bool Equals(object other) {
        return ((other as ParametroSentenciaBase).IDAsset == this.IDAsset);
    }

    /// <summary>
    /// Hashes the asset ID alone, matching the object overload of Equals.
    /// </summary>
    public override int GetHashCode() {
        return IDAsset.GetHashCode();
    }

    /// <summary>
    /// Equality depends on the other entry's kind. Against a non-path entry only the asset IDs are
    /// compared, so an object tag and a music tag with the same ID count as equal.
    /// </summary>
    public virtual bool Equals(ParametroSentenciaBase other) {
        switch (other.Tipo) {
            case TipoParametroSentencia.Nulo:
            case TipoParametroSentencia.Asset:
            case TipoParametroSentencia.Music:
            case TipoParametroSentencia.Sound:
                return (other.IDAsset == this.IDAsset);
            // A path entry equals this one only when this is also a path entry with the same asset
            // ID and path ID.
            case TipoParametroSentencia.Path:
                if (this.Tipo == TipoParametroSentencia.Path) {
                    return (other.IDAsset == this.IDAsset && ((ParametroSentenciaPath)this).IDPath == ((ParametroSentenciaPath)other).IDPath);
                } else {
                    return false;
                }
            default:
                return other.IDAsset == this.IDAsset;
        }
    }
}
