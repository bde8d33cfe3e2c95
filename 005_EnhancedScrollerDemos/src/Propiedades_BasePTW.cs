/*
 * Holds an ordered list of timed subkeys for one object and produces the value at any segment
 * percentage from them. Each subkey carries a percentage, a synchronous/asynchronous flag and a
 * property type. The add path keeps the list sorted by percentage, and every Find, FindLast and
 * FindIndex search below depends on that order to return the nearest earlier or later subkey.
 * Update uses those searches to pick the subkeys around a percentage and stores their Interpolar
 * result in _InterpoladoValor, which InterpoladoValor reads. Adds and deletes raise the Dirty
 * flags and, when a Path or ControllerAssets is involved, call its hooks before or after changing
 * the list.
 */
using PorralCore;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

public class Propiedades_BasePTW
{
    [PTWXML_NoCopy]
    public PathGameObject Path;
    public StringBuilder Nodo = new StringBuilder();
    public StringBuilder NodoLista = new StringBuilder();

    internal int numkeys0;
    public bool Modificado;
    public bool Interpolado;
    /// <summary>
    /// Bracketing subkeys from the last Update, kept as fields. key is strictly before the
    /// percentage, or exactly at it. Key1 is always strictly after it.
    /// </summary>
    internal Propiedad_BasePTW Key1 = null;
    internal Propiedad_BasePTW key = null;
    /// <summary>
    /// When true, Update also uses the subkeys on either side of the bracketing pair, through the
    /// four-subkey Interpolar overload instead of the two-subkey one.
    /// </summary>
    public bool AplicarCatmullRom;
    public Propiedad_BasePTW ValorPorDefecto = null;
    internal GameObject GameObject;
    /// <summary>
    /// Dirty, DirtyPropiedades and DirtyPropiedades_Asincronas are set true by every add and
    /// delete; the last two follow the Asincrona of the subkey touched. Nothing in this class sets
    /// them back to false.
    /// </summary>
    public bool Dirty = true;

    /// <summary>
    /// Update sets Modificado whenever it took a value and Interpolado only when it had subkeys on
    /// both sides, so on a normal return this is true exactly when Update produced a value.
    /// </summary>
    public bool Interpolado_o_Modificado => Interpolado || Modificado;

    /// <summary>
    /// Subkeys ordered by PorcentajeSegmento, because the add path re-sorts after each append. The
    /// searches rely on Find returning the lowest matching percentage and FindLast the highest.
    /// </summary>
    public List<Propiedad_BasePTW> items = new List<Propiedad_BasePTW>();
    public bool DirtyPropiedades = true;
    public bool DirtyPropiedades_Asincronas = true;

    /// <summary>
    /// Set by Update when it found nothing to take a value from, or when the first subkey at or
    /// after zero was inactive.
    /// </summary>
    internal bool Empty = false;

    /// <summary>
    /// Only items[0] decides here. If its Asincrona matches, the last item is returned whatever
    /// that item's own flag is; if it does not match, or the list is empty, the result is null.
    /// Example: with items [sync 0.2, async 0.8] and Asincrona false, this returns the async 0.8
    /// entry.
    /// </summary>
    internal Propiedad_BasePTW DameultimaSubkey(bool Asincrona)
    {
        if (items != null && items.Count > 0)
        {
            if (items[0].Asincrona == Asincrona)
            {
                return items[items.Count - 1];
            }
            else
            {
                return null;
            }
        }
        return null;
    }

    public void Clear()
    {
        items.Clear();
    }

    /// <summary>
    /// Uses the item type's default comparison, unlike OrdenarSubkeys and ADDorModify, which
    /// compare PorcentajeSegmento explicitly.
    /// </summary>
    public void Sort()
    {
        items.Sort();
    }

    /// <summary>
    /// Output of Update; each branch that produces a value replaces it with what Interpolar
    /// returns.
    /// </summary>
    internal Propiedad_BasePTW _InterpoladoValor = new Propiedad_BasePTW(null);

    public bool Objeto2d = true;

    public Propiedades_BasePTW()
    {
        _InterpoladoValor = new Propiedad_BasePTW(null);
    }

    /// <summary>
    /// Sets Activa on every subkey of the given type, in both the synchronous and the asynchronous
    /// set.
    /// </summary>
    public void Activar(TipoPropiedadObjeto TipoPropiedad, bool Activa)
    {
        List<Propiedad_BasePTW> Busqueda = items.FindAll(e => e.TipoPropiedadObjeto == TipoPropiedad);
        for (int i = 0; i < Busqueda.Count; i++)
        {
            Busqueda[i].Activa = Activa;
        }
    }

    /// <summary>
    /// Only the first subkey with a non-negative percentage is consulted: of the given type, or of
    /// any type for nulo. Its flag therefore gates Update for the whole list. Example: items [0.0
    /// inactive, 0.5 active] give false, and so does a list with no such subkey.
    /// </summary>
    public bool Activa(TipoPropiedadObjeto TipoPropiedad)
    {
        Propiedad_BasePTW Busqueda;
        if (TipoPropiedad != TipoPropiedadObjeto.nulo)
        {
            Busqueda = items.Find(e => e.PorcentajeSegmento >= 0 && e.TipoPropiedadObjeto == TipoPropiedad);
        }
        else
        {
            Busqueda = items.Find(e => e.PorcentajeSegmento >= 0);
        }
        if (Busqueda == null)
        {
            return false;
        }
        return Busqueda.Activa;
    }

    /// <summary>
    /// Passes TipoPropiedadObjeto.nulo, which makes the main overload run its first two lookups
    /// without a type filter.
    /// </summary>
    public virtual void Update(float PorcentajeSegmento, bool Asincrona, PathGameObject PathObjeto = null)
    {
        Update(PorcentajeSegmento, TipoPropiedadObjeto.nulo, Asincrona, PathObjeto);
    }
    
    /// <summary>
    /// Finds key at or before the percentage and Key1 after it, then picks an Interpolar call by
    /// which of them exist. Both give a blend (Interpolado true); only one gives that subkey held
    /// (Interpolado false, Modificado true); none leaves Empty set. Example: with subkeys at 0.2
    /// and 0.6 and percentage 0.4, key is 0.2, Key1 is 0.6 and the result is Interpolar(key, Key1,
    /// 0.4).
    /// </summary>
    public virtual void Update(float PorcentajeSegmento, TipoPropiedadObjeto TipoPropiedad, bool Asincrona, PathGameObject PathObjeto)
    {
        try
        {
            // An inactive list produces no value, and this path returns before InterpolandoSubkey
            // is touched.
            if (!Activa(TipoPropiedad))
            {
                Interpolado = false;
                Modificado = false;
                Empty = true;
                return;
            }

            // The flag is raised for the interpolation calls and lowered both at the end and in
            // the catch, so it does not stay raised after a failure.
            helperPTW.InterpolandoSubkey = true;

            Empty = false;

            // With nulo, key falls back to a subkey exactly at the percentage only when none is
            // strictly earlier.
            if (TipoPropiedad == TipoPropiedadObjeto.nulo)
            {
                key = DameSubKeyAnterior(PorcentajeSegmento, Asincrona, false);
                Key1 = DameSubkeySiguiente_o_Igual(PorcentajeSegmento, Asincrona, false);
                // A subkey exactly at the percentage becomes key, and the next strictly later one
                // becomes Key1. With subkeys 0.2, 0.6 and 0.9 at 0.6, the pair is 0.6 and 0.9
                // rather than 0.2 and 0.6. Here that second lookup passes TipoPropiedad, so it
                // only matches subkeys whose type is nulo.
                if (Key1 != null && Key1.PorcentajeSegmento == PorcentajeSegmento)
                {
                    key = Key1;
                    Key1 = DameSubkeySiguiente_o_Igual(PorcentajeSegmento, TipoPropiedad, Asincrona, false, false);
                }
            }
            else
            {
                key = DameSubKeyAnterior(PorcentajeSegmento, TipoPropiedad, Asincrona, false);
                // Typed search: only subkeys of TipoPropiedad in the same synchronous or
                // asynchronous set take part.
                Key1 = DameSubkeySiguiente_o_Igual(PorcentajeSegmento, TipoPropiedad, Asincrona, true, false);
                if (Key1 != null && Key1.PorcentajeSegmento == PorcentajeSegmento)
                {
                    key = Key1;
                    Key1 = DameSubkeySiguiente_o_Igual(PorcentajeSegmento, TipoPropiedad, Asincrona, false, false);
                }
            }

            if (key != null && Key1 != null)
            {
                //Si estamos en el mismo porcentajeSegmento que en una subkey, simplemente le pasamos como parametros las mismas subkeys.
                if (key.PorcentajeSegmento == Key1.PorcentajeSegmento)
                {
                    _InterpoladoValor = key.Interpolar(key, key, PorcentajeSegmento, PathObjeto);
                    Interpolado = true;
                    Modificado = true;
                }
                else //Sino interpolamos entre key y key1
                {
                    if (AplicarCatmullRom)
                    {
                        // Catmull-Rom needs the keyframes on either side of the segment. The one
                        // before "key" is strictly earlier, or "key" itself when none is earlier.
                        // The one after Key1 is strictly later, or null when none is.
                        Propiedad_BasePTW keyant = DameSubKeyAnterior(key.PorcentajeSegmento, Asincrona, false);
                        // keyant and keysig are both found without a type filter, so in a typed
                        // Update they may belong to another property type.
                        int indexsig = DameSubkeyIndex_Siguiente(Key1.PorcentajeSegmento, Asincrona, false, false);
                        Propiedad_BasePTW keysig = indexsig != -1 ? items[indexsig] : null;
                        // Missing neighbours are replaced. With no earlier subkey, key takes its
                        // place; with no later one, Key1 is repeated; with neither, the call falls
                        // back to the Interpolar overload that takes only Key1.
                        if (keyant != null && keysig != null)
                        {
                            _InterpoladoValor = key.Interpolar(keyant, Key1, keysig, PorcentajeSegmento, PathObjeto);
                        }
                        else
                        {
                            if (keyant == null && keysig != null)
                            {
                                _InterpoladoValor = key.Interpolar(key, Key1, keysig, PorcentajeSegmento, PathObjeto);
                            }
                            if (keyant != null && keysig == null)
                            {
                                _InterpoladoValor = key.Interpolar(keyant, Key1, Key1, PorcentajeSegmento, PathObjeto);
                            }
                            if (keyant == null && keysig == null)
                            {
                                _InterpoladoValor = key.Interpolar(Key1, PorcentajeSegmento, PathObjeto);
                            }
                        }
                    }
                    else
                    {
                        _InterpoladoValor = key.Interpolar(key, Key1, PorcentajeSegmento, PathObjeto);
                    }
                    Interpolado = true;
                    Modificado = true;
                }

                // The result carries over key's InterPolarSubkey setting.
                if (key != null)
                {
                    if (Interpolado || Modificado)
                    {
                        _InterpoladoValor.InterPolarSubkey = key.InterPolarSubkey;
                    }
                }
            }
            else if (key != null && Key1 == null)
            {
                Interpolado = false;
                _InterpoladoValor = key.Interpolar(key, key, PorcentajeSegmento, PathObjeto);
                Modificado = true;
            }
            else if (key == null && Key1 != null)
            {
                Interpolado = false;
                if (PathObjeto == null)
                {
                    _InterpoladoValor = Key1.Interpolar(Key1, Key1, PorcentajeSegmento, PathObjeto);
                }
                else
                {
                    // With a path, one more earlier search is made with the type filter. If it
                    // finds a subkey, the value is blended from it to Key1; otherwise it is held
                    // at Key1.
                    key = DameSubKeyAnterior(PorcentajeSegmento, TipoPropiedad, Asincrona, false);
                    if (key != null)
                    {
                        _InterpoladoValor = key.Interpolar(key, Key1, PorcentajeSegmento, PathObjeto);
                    }
                    else
                    {
                        _InterpoladoValor = Key1.Interpolar(Key1, Key1, PorcentajeSegmento, PathObjeto);
                    }
                }
                Modificado = true;
            }
            else
            {
                // No subkey on either side, so no value is produced.
                Empty = true;
                Interpolado = false;
                Modificado = false;
            }
            helperPTW.InterpolandoSubkey = false;
        }
        #region cath
        catch (Exception ex)
        {
            helperPTW.InterpolandoSubkey = false;
            // Errors are logged, not rethrown. _InterpoladoValor and the flags keep whatever
            // values they had when the exception was raised.
            if (GameObject != null)
            {
                Debug.LogError("Error en PathGameObject.Update: Comprobar que se ha rellenado el Switch de PropiedadObjetoPTW.CrearPropiedadObjeto() en el fichero PropiedadesObjeto.cs" + GameObject);
            }
            else
            {
                Debug.LogError("Error en PathGameObject.Update: Sin GameObject Asociado ::  Comprobar que se ha rellenado el Switch de PropiedadObjetoPTW.CrearPropiedadObjeto() en el fichero PropiedadesObjeto.cs");
            }
        }
        #endregion
    }
    


    #region Metodos de Busqueda de Indice de item
    /// <summary>
    /// Returns the index of the first subkey of type Tipo after the percentage, or at it when
    /// siguiente_o_igual is true. It searches the same set unless SincronasYAsincronas is true, in
    /// which case Asincrona is ignored. The result is -1 both when nothing matches and when the
    /// search throws. Example: for type A subkeys at 0.2 and 0.5 and percentage 0.2, the strict
    /// search gives the index of 0.5 and the inclusive one the index of 0.2.
    /// </summary>
    public virtual int DameSubkeyIndex_Siguiente(float PorcentajeSegmento, bool Asincrona, TipoPropiedadObjeto Tipo, bool SincronasYAsincronas = false, bool siguiente_o_igual = false)
    {
        try
        {
            if (!SincronasYAsincronas)
            {
                if (!siguiente_o_igual)
                {
                    return items.FindIndex(e => e.PorcentajeSegmento > PorcentajeSegmento && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == Tipo);
                }
                return items.FindIndex(e => e.PorcentajeSegmento >= PorcentajeSegmento && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == Tipo);
            }
            else
            {
                if (!siguiente_o_igual)
                {
                    return items.FindIndex(e => e.PorcentajeSegmento > PorcentajeSegmento && e.TipoPropiedadObjeto == Tipo);
                }
                return items.FindIndex(e => e.PorcentajeSegmento >= PorcentajeSegmento && e.TipoPropiedadObjeto == Tipo);
            }
        }
        catch (Exception e)
        {
            return -1;
        }
    }

    /// <summary>
    /// Same search without a type filter; Update uses it to find the subkey after Key1 for
    /// Catmull-Rom.
    /// </summary>
    public virtual int DameSubkeyIndex_Siguiente(float PorcentajeSegmento, bool Asincrona, bool SincronasYAsincronas = false, bool siguiente_o_Igual = false)
    {
        try
        {
            if (!SincronasYAsincronas)
            {
                if (!siguiente_o_Igual)
                {
                    return items.FindIndex(e => e.PorcentajeSegmento > PorcentajeSegmento && e.Asincrona == Asincrona);
                }
                else
                {
                    return items.FindIndex(e => e.PorcentajeSegmento >= PorcentajeSegmento && e.Asincrona == Asincrona);
                }
            }
            else
            {
                if (!siguiente_o_Igual)
                {
                    return items.FindIndex(e => e.PorcentajeSegmento > PorcentajeSegmento);
                }
                return items.FindIndex(e => e.PorcentajeSegmento >= PorcentajeSegmento);
            }
        }
        catch (Exception e)
        {
            return -1;
        }
    }

    /// <summary>
    /// Returns the index of the last subkey of type Tipo strictly before the percentage, or -1.
    /// Unlike DameSubKeyAnterior, it does not fall back to a subkey exactly at the percentage.
    /// </summary>
    public virtual int DameSubkeyIndex_Anterior(float PorcentajeSegmento, bool Asincrona, TipoPropiedadObjeto Tipo, bool SincronasYAsincronas = false)
    {
        try
        {
            if (!SincronasYAsincronas)
            {
                return items.FindLastIndex(e => e.PorcentajeSegmento < PorcentajeSegmento && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == Tipo);                
            }
            else
            {
                return items.FindLastIndex(e => e.PorcentajeSegmento < PorcentajeSegmento && e.TipoPropiedadObjeto == Tipo);
            }
        }
        catch (Exception e)
        {
            return -1;
        }
    }

    /// <summary>
    /// Untyped form of the previous search, with the same strict comparison.
    /// </summary>
    public virtual int DameSubkeyIndex_Anterior(float PorcentajeSegmento, bool Asincrona, bool SincronasYAsincronas = false)
    {
        try
        {
            if (!SincronasYAsincronas)
            {
                return items.FindLastIndex(e => e.PorcentajeSegmento < PorcentajeSegmento && e.Asincrona == Asincrona);
            }
            else
            {
                return items.FindLastIndex(e => e.PorcentajeSegmento < PorcentajeSegmento);
            }
        }
        catch (Exception e)
        {
            return -1;
        }
    }
    #endregion


    #region Metodos de Busqueda de item
    /// <summary>
    /// Matches are returned in list order, so ascending by percentage. The result is an empty list,
    /// not null, when nothing matches.
    /// </summary>
    public virtual List<Propiedad_BasePTW> DameSubkeysSiguientes_o_Iguales(float PorcentajeSegmento, TipoPropiedadObjeto TipoPropiedad, bool Asincrona, bool Siguiente_O_Igual, bool SincronasYAsincronas)
    {
        List<Propiedad_BasePTW> devuelta;
        if (Siguiente_O_Igual)
        {
            if (!SincronasYAsincronas)
            {
                devuelta = items.FindAll(e => e.PorcentajeSegmento >= PorcentajeSegmento && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
            }
            else
            {
                devuelta = items.FindAll(e => e.PorcentajeSegmento >= PorcentajeSegmento && e.TipoPropiedadObjeto == TipoPropiedad);
            }
        }
        else
        {
            if (!SincronasYAsincronas)
            {
                devuelta = items.FindAll(e => e.PorcentajeSegmento > PorcentajeSegmento && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
            }
            else
            {
                devuelta = items.FindAll(e => e.PorcentajeSegmento > PorcentajeSegmento && e.TipoPropiedadObjeto == TipoPropiedad);
            }
        }
        return devuelta;
    }

    /// <summary>
    /// Returns the first match, which is the lowest percentage at or after the given one
    /// (Siguiente_O_Igual true) or strictly after it, or null.
    /// </summary>
    public virtual Propiedad_BasePTW DameSubkeySiguiente_o_Igual(float PorcentajeSegmento, TipoPropiedadObjeto TipoPropiedad, bool Asincrona, bool Siguiente_O_Igual, bool SincronasYAsincronas)
    {
        Propiedad_BasePTW devuelta;
        if (Siguiente_O_Igual)
        {
            if (!SincronasYAsincronas)
            {
                devuelta = items.Find(e => e.PorcentajeSegmento >= PorcentajeSegmento && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
            }
            else
            {
                devuelta = items.Find(e => e.PorcentajeSegmento >= PorcentajeSegmento && e.TipoPropiedadObjeto == TipoPropiedad);
            }
        }
        else
        {
            if (!SincronasYAsincronas)
            {
                devuelta = items.Find(e => e.PorcentajeSegmento > PorcentajeSegmento && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
            }
            else
            {
                devuelta = items.Find(e => e.PorcentajeSegmento > PorcentajeSegmento && e.TipoPropiedadObjeto == TipoPropiedad);
            }
        }
        return devuelta;
    }

    /// <summary>
    /// Always inclusive: a subkey exactly at the percentage is returned before later ones.
    /// </summary>
    public virtual Propiedad_BasePTW DameSubkeySiguiente_o_Igual(float PorcentajeSegmento, bool Asincrona, bool SincronasYAsincronas)
    {
        if (!SincronasYAsincronas)
        {
            return items.Find(e => e.PorcentajeSegmento >= PorcentajeSegmento && e.Asincrona == Asincrona);
        }
        else
        {
            return items.Find(e => e.PorcentajeSegmento >= PorcentajeSegmento);
        }
    }

    /// <summary>
    /// Returns every subkey of the type up to and including the percentage, in ascending order.
    /// </summary>
    public virtual List<Propiedad_BasePTW> DameSubKeysAnteriores_o_Iguales(float porcentaje, TipoPropiedadObjeto TipoPropiedad, bool Asincrona, bool SincronasYAsincronas)
    {
        if (!SincronasYAsincronas)
        {
            return items.FindAll(e => e.PorcentajeSegmento <= porcentaje && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
        }
        return items.FindAll(e => e.PorcentajeSegmento <= porcentaje && e.TipoPropiedadObjeto == TipoPropiedad);
    }

    /// <summary>
    /// Prefers the last subkey strictly before the percentage and only then one exactly at it.
    /// Example with subkeys at 0.2 and 0.5: 0.5 gives 0.2, 0.2 gives 0.2 itself, and 0.1 gives
    /// null.
    /// </summary>
    public virtual Propiedad_BasePTW DameSubKeyAnterior(float porcentaje, TipoPropiedadObjeto TipoPropiedad, bool Asincrona, bool SincronasYAsincronas)
    {
        Propiedad_BasePTW busqueda;
        if (!SincronasYAsincronas)
        {
            busqueda = items.FindLast(e => e.PorcentajeSegmento < porcentaje && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
            if (busqueda == null)
            {
                busqueda = items.FindLast(e => e.PorcentajeSegmento <= porcentaje && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
            }
        }
        else
        {
            busqueda = items.FindLast(e => e.PorcentajeSegmento < porcentaje && e.TipoPropiedadObjeto == TipoPropiedad);
            if (busqueda == null)
            {
                busqueda = items.FindLast(e => e.PorcentajeSegmento <= porcentaje && e.TipoPropiedadObjeto == TipoPropiedad);
            }
        }
        return busqueda;
    }

    /// <summary>
    /// Exact float equality without the rounding that ExisteSubkey applies.
    /// </summary>
    public virtual Propiedad_BasePTW DameSubkey(float porcentaje)
    {
        return items.Find(e => e.PorcentajeSegmento == porcentaje);
    }

    /// <summary>
    /// SincronasYAsincronas is true, so both sets are searched and the Asincrona argument has no
    /// effect.
    /// </summary>
    public virtual Propiedad_BasePTW DameSubKeyAnterior(float porcentaje)
    {
        return DameSubKeyAnterior(porcentaje, true, true);
    }

    public virtual Propiedad_BasePTW DameSubKeyAnterior(float porcentaje, bool Asincrona, bool SincronasYAsincronas)
    {
        if (!SincronasYAsincronas)
        {
            Propiedad_BasePTW busqueda = items.FindLast(e => e.PorcentajeSegmento < porcentaje && e.Asincrona == Asincrona);
            if (busqueda == null)
            {
                busqueda = items.FindLast(e => e.PorcentajeSegmento <= porcentaje && e.Asincrona == Asincrona);
            }
            return busqueda;
        }
        else
        {
            Propiedad_BasePTW busqueda = items.FindLast(e => e.PorcentajeSegmento < porcentaje);
            if (busqueda == null)
            {
                busqueda = items.FindLast(e => e.PorcentajeSegmento <= porcentaje);
            }
            return busqueda;
        }
    }

    /// <summary>
    /// The requested percentage goes through helperPTW.Round with 4 before the exact comparison.
    /// ADD makes the same call when storing, so subkeys created there compare equal.
    /// </summary>
    public Propiedad_BasePTW ExisteSubkey(float PorcentajeSegmento, bool Asincrona)
    {
        return items.Find(e => e.PorcentajeSegmento == helperPTW.Round(PorcentajeSegmento, 4) && e.Asincrona == Asincrona);
    }

    public Propiedad_BasePTW ExisteSubkey(float PorcentajeSegmento, TipoPropiedadObjeto TipoPropiedad, bool Asincrona)
    {
        return items.Find(e => e.PorcentajeSegmento == helperPTW.Round(PorcentajeSegmento, 4) && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
    }

    public Propiedad_BasePTW ExisteSubkey(TipoPropiedadObjeto TipoPropiedad)
    {
        return items.Find(e => e.TipoPropiedadObjeto == TipoPropiedad);
    }

    /// <summary>
    /// Takes the set from the shared helperPTW.SubKeySeleccionadaAsincrona flag, so the result
    /// depends on that state at call time.
    /// </summary>
    public Propiedad_BasePTW ExisteSubkey(float PorcentajeSegmento, TipoPropiedadObjeto TipoPropiedad)
    {
        return ExisteSubkey(PorcentajeSegmento, TipoPropiedad,helperPTW.SubKeySeleccionadaAsincrona);
    }

    /// <summary>
    /// Returns the first subkey of the set in percentage order, or null when the set is empty.
    /// </summary>
    public Propiedad_BasePTW ExisteSubkey(bool Asincrona)
    {
        return items.Find(e => e.Asincrona == Asincrona);
    }

    public Propiedad_BasePTW ExisteSubkey(bool Asincrona, TipoPropiedadObjeto TipoPropiedad)
    {
        return items.Find(e => e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
    }

    public List<Propiedad_BasePTW> DameSubkeys(bool Asincrona)
    {
        return items.FindAll(e => e.Asincrona == Asincrona);
    }

    public List<Propiedad_BasePTW> DameSubkeys(bool Asincrona, TipoPropiedadObjeto TipoPropiedad)
    {
        return items.FindAll(e => e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
    }

    /// <summary>
    /// Returns the same list as DameSubkeys(Asincrona, TipoPropiedad).
    /// </summary>
    public List<Propiedad_BasePTW> ExistenSubkeys(bool Asincrona, TipoPropiedadObjeto TipoPropiedad)
    {
        return items.FindAll(e => e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
    }
    #endregion


    #region CRUD Subkeys
    public Propiedad_BasePTW ADDorModify(Propiedad_BasePTW item)
    {
        return ADDorModify(item, true);
    }
    /// <summary>
    /// CA is stored in ControllerAsset before the check, even if the add is then canceled.
    /// AntesdeAñadirSubkey may set Cancel; in that case the list is untouched and null is returned.
    /// </summary>
    public Propiedad_BasePTW ADDorModify(Propiedad_BasePTW item, ControllerAssets CA, Propiedad_BasePTW PropiedadAnterior, out bool Cancel)
    {
        ControllerAsset = CA;
        Cancel = false;
        if (CA != null)
        {
            CA.AntesdeAñadirSubkey(item.Asincrona, item, item.TipoPropiedadObjeto, PropiedadAnterior, out Cancel);
        }
        if (!Cancel)
        {
            return ADDorModify(item, true);
        }
        return null;
    }
    public Propiedad_BasePTW ADDorModify(Propiedad_BasePTW item, bool RespetarTweenTypeOriginal)
    {
        return ADDorModify(item, out bool ans, RespetarTweenTypeOriginal);
    }
    public Propiedad_BasePTW ADDorModify(Propiedad_BasePTW item, out bool KeyCreada)
    {
        return ADDorModify(item, out KeyCreada, true);
    }
    /// <summary>
    /// Either replaces a subkey with the same percentage and type in place, or appends and
    /// re-sorts; KeyCreada tells which. A replacement keeps the old entry's Asincrona and, when
    /// RespetarTweenTypeOriginal is true, its TweenType. It needs no re-sort because the percentage
    /// is unchanged. Only the append path fixes Path and raises the path's percentage event.
    /// </summary>
    public Propiedad_BasePTW ADDorModify(Propiedad_BasePTW item, out bool KeyCreada, bool RespetarTweenTypeOriginal)
    {
        // The dirty flag follows the incoming item's Asincrona, before a replacement overwrites it
        // with the stored one.
        if (item.Asincrona)
        {
            DirtyPropiedades_Asincronas = true;
        }
        else
        {
            DirtyPropiedades = true;
        }
        Dirty = true;
        // The match ignores Asincrona, so a synchronous and an asynchronous subkey of one type
        // cannot share a percentage. Adding one replaces the other, and the new item takes the old
        // one's set.
        Propiedad_BasePTW pos = items.Find(e => e.PorcentajeSegmento == item.PorcentajeSegmento && e.TipoPropiedadObjeto == item.TipoPropiedadObjeto);
        bool crear = false;
        KeyCreada = !crear;
        if (pos != null)
        {
            // This is always true when pos was found, since the match already compared
            // percentages. KeyCreada ends false for a replacement and true for an append.
            crear = pos.PorcentajeSegmento == item.PorcentajeSegmento;
            KeyCreada = !crear;
        }
        if (crear)
        {
            int index = items.FindIndex(e => e.PorcentajeSegmento == item.PorcentajeSegmento && e.TipoPropiedadObjeto == item.TipoPropiedadObjeto);
            if (RespetarTweenTypeOriginal)
            {
                item.TweenType = pos.TweenType;
            }
            item.Asincrona = pos.Asincrona;
            items[index] = item;
            items[index].PorcentajePeticion = item.PorcentajeSegmento;
            return items[index];
        }
        else
        {
            items.Add(item);
            // List.Sort is not stable, so subkeys of different types that share a percentage may
            // change relative order on each add.
            items.Sort(delegate (Propiedad_BasePTW x, Propiedad_BasePTW y)
            {
                return x.PorcentajeSegmento.CompareTo(y.PorcentajeSegmento);
            });
            item.PorcentajePeticion = item.PorcentajeSegmento;
            // The first appended subkey supplies the owning Path. Later subkeys with another
            // PathID are reassigned to it after an error log.
            if (Path == null)
            {
                Path = item.Path;
            }
            else
            {
                if (Path.PathID != item.Path.PathID)
                {
                    DebugPTW.LogError("El PathID de PropObjs es distinto del PathID de la subkey que quiero añadir!!!. Asigno el Path de PropObjs a la subkey que estoy añadiendo.");
                    item.Path = Path;
                }
            }
            // The event is skipped while
            // HelperCache.CancelPorcentajeSegmentoSubkeyModificiadoEvent is set; replacements
            // never raise it.
            if (!HelperCache.CancelPorcentajeSegmentoSubkeyModificiadoEvent)
            {
                Path.SubkeyModificadoPorcentajeLlamar(item);
            }
            return item;
        }
    }


    public void OrdenarSubkeys()
    {   //Forzamos a que se reordenen las subkeys por su porcentaje real Y NO POR EL PORCENTAJE PETICIÓN
        items.Sort(delegate (Propiedad_BasePTW x, Propiedad_BasePTW y)
        {
            return x.PorcentajeSegmento.CompareTo(y.PorcentajeSegmento);
        });
    }

    /// <summary>
    /// Creates a subkey on the given Path at the rounded percentage and adds it with the TweenType
    /// rule on. An existing subkey with the same percentage and type is therefore replaced, and its
    /// TweenType and Asincrona are kept.
    /// </summary>
    public Propiedad_BasePTW ADD(PathGameObject Path, float porcentaje = 0f)
    {
        Propiedad_BasePTW newitem = new Propiedad_BasePTW(Path);
        porcentaje = helperPTW.Round(porcentaje, 4);
        newitem.PorcentajeSegmento = porcentaje;
        return ADDorModify(newitem);
    }

    /// <summary>
    /// Removes by reference without the Path delete hooks; the dirty flag follows the subkey's own
    /// set.
    /// </summary>
    internal void Delete(Propiedad_BasePTW Subkey)
    {
        if (Subkey.Asincrona)
        {
            DirtyPropiedades_Asincronas = true;
        }
        else
        {
            DirtyPropiedades = true;
        }
        Dirty = true;
        items.Remove(Subkey);
    }

    internal void Delete(float porcentaje, bool Asincrona)
    {
        // Removes every type at that exact percentage in one set. FindAll never returns null, so
        // the dirty flags are set even when nothing matches. Path.BeforeDeleteSubkey can veto each
        // removal, and only removed subkeys get AfterDeleteSubkey. The loop runs over the separate
        // result list, so items can shrink during it.
        List<Propiedad_BasePTW> busqueda = items.FindAll(e => e.PorcentajeSegmento == porcentaje && e.Asincrona == Asincrona);
        if (busqueda != null)
        {
            if (Asincrona)
            {
                DirtyPropiedades_Asincronas = true;
            }
            else
            {
                DirtyPropiedades = true;
            }
            Dirty = true;
            for (int i = 0; i < busqueda.Count; i++)
            {
                bool Cancel = false;
                Propiedad_BasePTW Subkey = busqueda[i];
                Path.BeforeDeleteSubkey(Subkey, out Cancel);
                if (!Cancel)
                {
                    items.Remove(busqueda[i]);
                    Path.AfterDeleteSubkey(Subkey);
                }
            }
        }
    }

    /// <summary>
    /// Removes the FiltrosMagicos subkey at this percentage from the asynchronous set, then from
    /// the synchronous one.
    /// </summary>
    internal void DeleteFiltrosMagicos(float porcentaje, ControllerAssets CA)
    {
        TipoPropiedadObjeto TipoFiltroMagico = TipoPropiedadObjeto.FiltrosMagicos;
        Delete(porcentaje, TipoFiltroMagico, true, CA);
        Delete(porcentaje, TipoFiltroMagico, false, CA);
    }

    internal void DeleteAll(TipoPropiedadObjeto TipoPropiedad, ControllerAssets CA)
    {
        DeleteAll(TipoPropiedad, true, CA);
        DeleteAll(TipoPropiedad, false, CA);
    }

    /// <summary>
    /// Notifies CA before each removal, but gives no way to cancel and skips the Path hooks.
    /// </summary>
    internal void DeleteAll(TipoPropiedadObjeto TipoPropiedad, bool Asincrona, ControllerAssets CA)
    {
        List<Propiedad_BasePTW> busqueda = items.FindAll(e => e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
        if (busqueda != null)
        {
            if (Asincrona)
            {
                DirtyPropiedades_Asincronas = true;
            }
            else
            {
                DirtyPropiedades = true;
            }
            Dirty = true;
            for (int i = 0; i < busqueda.Count; i++)
            {
                if (CA != null)
                {
                    CA.AntesEliminarSubkey(Asincrona, busqueda[i], TipoPropiedad);
                }
                items.Remove(busqueda[i]);
            }
        }
    }

    internal void Delete(float porcentaje, TipoPropiedadObjeto TipoPropiedad, bool Asincrona, ControllerAssets CA)
    {
        // Only the first match is handled. CA is told before Path's veto, so CA hears of a
        // deletion that BeforeDeleteSubkey may then cancel.
        int pos = items.FindIndex(e => e.PorcentajeSegmento == porcentaje && e.Asincrona == Asincrona && e.TipoPropiedadObjeto == TipoPropiedad);
        if (pos != -1)
        {
            Dirty = true;
            if (Asincrona)
            {
                DirtyPropiedades_Asincronas = true;
            }
            else
            {
                DirtyPropiedades = true;
            }

            if (CA)
            {
                CA.AntesEliminarSubkey(Asincrona, items[pos], TipoPropiedad);
            }

            Propiedad_BasePTW Subkey = items[pos];

            bool Cancel = false;
            Path.BeforeDeleteSubkey(Subkey, out Cancel);
            if (!Cancel)
            {
                items.RemoveAt(pos);
                Path.AfterDeleteSubkey(Subkey);
            }
        }
    }
    #endregion

    /// <summary>
    /// Exposes the Update result; an assignment replaces it until the next Update.
    /// </summary>
    public virtual Propiedad_BasePTW InterpoladoValor
    {
        get => _InterpoladoValor;
        set => _InterpoladoValor = value;
    }

    /// <summary>
    /// Set only by the ADDorModify overload that takes a ControllerAssets, including when that call
    /// is canceled.
    /// </summary>
    public ControllerAssets ControllerAsset { get; private set; }

    /// <summary>
    /// Returns the lowest non-negative percentage in the set, found as the first match in sorted
    /// order, or 2 when the set has none. Example: sync subkeys at -0.1, 0.3 and 0.7 give 0.3.
    /// </summary>
    public virtual float minSubkey(bool Asincrona)
    {
        Propiedad_BasePTW busqueda = items.Find(e => e.PorcentajeSegmento >= 0 && e.Asincrona == Asincrona);
        if (busqueda != null)
        {
            return busqueda.PorcentajeSegmento;
        }
        return 2;
    }

    /// <summary>
    /// Returns the highest percentage not above 1 in the set, or -1 when there is none. With sync
    /// subkeys at 0.3, 0.7 and 1.2 it gives 0.7.
    /// </summary>
    internal float maxSubkey(bool Asincrona)
    {
        Propiedad_BasePTW busqueda = items.FindLast(e => e.PorcentajeSegmento <= 1 && e.Asincrona == Asincrona);
        if (busqueda != null)
        {
            return busqueda.PorcentajeSegmento;
        }
        return -1;
    }

    /// <summary>
    /// Returns a copy, so later changes to items do not affect the array.
    /// </summary>
    public virtual Propiedad_BasePTW[] ToArray()
    {
        return items.ToArray();
    }
}
