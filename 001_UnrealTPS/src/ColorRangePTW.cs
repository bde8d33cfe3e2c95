/*
 * Holds a color gradient as a list of keys, each a percentage and a color, plus named zones that
 * split the range, and saves or loads both through PTW_XML. Evaluate interpolates between the keys
 * around a percentage, and EvaluatetoParcial first rescales a value from [ValorMenorTramo,
 * ValorMayorTramo] onto 0–1. Zone edits follow a fixed order: keys are bucketed into zones, the
 * bound moves, the bounds are re-chained, and each zone updates its keys before RangeModificado
 * fires. Percentages go through Round(4) before each lookup, so stored and searched values compare
 * equal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ColorRangePTW
{
    #region Fields

    /// <summary>
    /// El nombre que quieras ponerle.
    /// </summary>
    internal string Nombre;

    public float ValorMayorTramo = 1f;
    public float ValorMenorTramo;

    /// <summary>
    /// RefreshZonas keeps these contiguous: after sorting, each zone's desde equals the previous
    /// zone's hasta.
    /// </summary>
    public List<RangeColorZona> Zonas = new List<RangeColorZona>();

    /// <summary>
    /// AddColor replaces a key at an existing rounded percentage instead of adding a second one,
    /// and the list is re-sorted after each AddColor or RemoveColor.
    /// </summary>
    [SerializeField] private List<RangeColorItem> Items = new List<RangeColorItem>();

    #endregion Fields

    #region Methods

    public delegate void RangeModificadoDelegado();

    public event RangeModificadoDelegado RangeModificado;

    /// <summary>
    /// Borra todos los datos.
    /// </summary>
    public void ClearAll()
    {
        ValorMenorTramo = 0;
        ValorMayorTramo = 1;
        Zonas.Clear();
        Items.Clear();
    }

    /// <summary>
    /// Writes N, VMe and VMa, then the Zonas and Items blocks, all wrapped in a ColRange node;
    /// FromXML reads the same node names back.
    /// </summary>
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML CR = new PTW_XML();

        CR.CrearNodo("N", Nombre, true);
        CR.CrearNodo("VMe", ValorMenorTramo, true);
        CR.CrearNodo("VMa", ValorMayorTramo, true);

        CR.XML.Append(ZonasToXML());
        CR.XML.Append(ItemsToXML());

        return CR.CrearNodoFinal("ColRange", CR.XML);
    }

    private System.Text.StringBuilder ItemsToXML()
    {
        PTW_XML CR = new PTW_XML();
        int max = Items.Count;
        for (int i = 0; i < max; i++)
        {
            CR.XML.Append(Items[i].ToXML());
        }
        return CR.CrearNodoFinal("Items", CR.XML);
    }

    private System.Text.StringBuilder ZonasToXML()
    {
        PTW_XML CR = new PTW_XML();
        int max = Zonas.Count;
        for (int i = 0; i < max; i++)
        {
            CR.XML.Append(Zonas[i].ToXML());
        }
        return CR.CrearNodoFinal("Zonas", CR.XML);
    }

    /// <summary>
    /// An empty string leaves the current state untouched; otherwise the name, range, zones and
    /// keys are all replaced from the parsed nodes.
    /// </summary>
    public void FromXML(string xml)
    {
        if (xml != "")
        {
            PTW_XML CRXML = new PTW_XML(xml);

            Nombre = CRXML.Nodo("N");
            ValorMenorTramo = CRXML.Nodo("VMe").ToFloat();
            ValorMayorTramo = CRXML.Nodo("VMa").ToFloat();

            ZonasFromXML(CRXML.Nodo("Zonas"));
            ItemsFromXML(CRXML.Nodo("Items"));
        }
    }

    /// <summary>
    /// The read before the loop primes the reader; each pass builds a zone from the last "Z" node
    /// read and then reads the next, stopping once the reader reports EOF. Items are read the same
    /// way below.
    /// </summary>
    private void ZonasFromXML(string xml)
    {
        Zonas.Clear();
        PTW_XML CR = new PTW_XML(xml);
        string xmlleer = CR.Nodo("Z");
        while (!CR.EOF)
        {
            RangeColorZona RCZ = new RangeColorZona(xmlleer);
            Zonas.Add(RCZ);
            xmlleer = CR.Nodo("Z");
        }
    }

    private void ItemsFromXML(string xml)
    {
        Items.Clear();
        PTW_XML CR = new PTW_XML(xml);
        string xmlleer = CR.Nodo("I");
        while (!CR.EOF)
        {
            RangeColorItem RCI = new RangeColorItem(xmlleer);
            Items.Add(RCI);
            xmlleer = CR.Nodo("I");
        }
    }

    /// <summary>
    /// The new zone starts at the hasta of the last zone ending below PorcentajeHasta, or at 0 if
    /// there is none. Example: with zones ending at 0.3 and 0.7, adding one up to 0.5 gives desde
    /// 0.3. A zone already ending at the same value is overwritten in place; otherwise the zone is
    /// appended unsorted until RefreshZonas runs.
    /// </summary>
    public void AddZona(string Nombre, Color Color, float PorcentajeHasta, string ToolTipText)
    {
        PorcentajeHasta = PorcentajeHasta.Round(4);

        int indice = Zonas.FindLastIndex(e => e.hasta < PorcentajeHasta);

        float desde = 0;

        if (indice != -1) desde = Zonas[indice].hasta;

        RangeColorZona zona = new RangeColorZona(Nombre, desde, PorcentajeHasta, Color, ToolTipText);
        indice = Zonas.FindLastIndex(e => e.hasta == PorcentajeHasta);
        if (indice != -1)
        {
            Zonas[indice] = zona;
        }
        else
        {
            Zonas.Add(zona);
        }
    }

    /// <summary>
    /// Removes the last zone whose hasta is strictly below the rounded value and re-chains the
    /// rest; nothing happens if no zone qualifies.
    /// </summary>
    public void RemoveZona(float Porcentaje)
    {
        Porcentaje = Porcentaje.Round(4);
        int indice = Zonas.FindLastIndex(e => e.hasta < Porcentaje);
        if (indice != -1)
        {
            Zonas.RemoveAt(indice);
            RefreshZonas();
        }
    }

    /// <summary>
    /// Sorts with the zones' own comparison, then sets each zone's desde to the hasta of the one
    /// before it; the first zone keeps its own desde. With fewer than two zones the loop does
    /// nothing.
    /// </summary>
    public void RefreshZonas()
    {
        Zonas.Sort();
        int max = Zonas.Count - 1;
        for (int i = 0; i < max; i++)
        {
            Zonas[i + 1].desde = Zonas[i].hasta;
        }
    }

    /// <summary>
    /// Keys are assigned to zones using the old bounds before hasta changes; afterwards the bounds
    /// are re-chained and PostModificarZona adjusts the keys. If no zone has that name, the buckets
    /// are still rebuilt, but no bound changes and no event fires.
    /// </summary>
    public void ModificarZona(string nombre, float porcentajeNuevo)
    {
        PreModificarZona();
        porcentajeNuevo = porcentajeNuevo.Round(4);
        int indice = Zonas.FindIndex(e => e.Nombre == nombre);
        if (indice != -1)
        {
            Zonas[indice].hasta = porcentajeNuevo;
            RefreshZonas();
            PostModificarZona();
            if (RangeModificado != null) RangeModificado();
        }
    }

    public void PreModificarZona()
    {
        int max = Zonas.Count;
        for (int j = 0; j < max; j++)
        {
            Zonas[j].ClearSubkeys();
        }

        max = Items.Count;

        for (int i = 0; i < max; i++)
        {
            InsertarEnZona(Items[i]);
        }
    }

    /// <summary>
    /// Takes the first zone in list order whose closed range holds the key, so a key on a shared
    /// edge, such as 0.5 between 0–0.5 and 0.5–1, goes to the earlier zone. A key outside every
    /// zone is left unassigned.
    /// </summary>
    private void InsertarEnZona(RangeColorItem rangeColorItem)
    {
        float porcentaje = rangeColorItem.porcentaje;
        RangeColorZona zona = Zonas.Find(e => e.desde <= porcentaje && porcentaje <= e.hasta);
        if (zona != null)
        {
            zona.AddSubkey(rangeColorItem);
        }
    }

    public void PostModificarZona()
    {
        int i = 0;
        int max = Zonas.Count;
        while (i < max)
        {
            Zonas[i].ActualizarPorcentajesSubkeys();
            i++;
        }

        Items.Sort();
    }

    public RangeColorItem this[int index]
    {
        get { return Items[index]; }
        set { Items[index] = value; }
    }

    public int Count => Items.Count;

    /// <summary>
    /// Uses the color the gradient already has at that point for the new key.
    /// </summary>
    public RangeColorItem AddColor(float porcentaje)
    {
        Color color = Evaluate(porcentaje);
        return AddColor(porcentaje, color);
    }

    public RangeColorItem AddColor(float porcentaje, Color color)
    {
        porcentaje = porcentaje.Round(4);
        int indice = Items.FindIndex(e => e.porcentaje == porcentaje);
        RangeColorItem item;
        if (indice != -1)
        {
            item = new RangeColorItem(porcentaje, color);
            Items[indice] = item;
        }
        else
        {
            item = new RangeColorItem(porcentaje, color);
            Items.Add(item);
        }
        Items.Sort();
        return item;
    }

    public void RemoveColor(float porcentaje)
    {
        porcentaje = porcentaje.Round(4);
        int indice = Items.FindIndex(e => e.porcentaje == porcentaje);
        if (indice != -1)
        {
            Items.Remove(Items[indice]);
        }

        Items.Sort();
    }

    /// <summary>
    /// Evalua el color a devolver,
    /// delimitado por limites
    /// </summary>
    /// <param name="PorcentajeGeneral">Porcentaje a evalaur</param>
    public Color EvaluatetoParcial(float PorcentajeGeneral) => EvaluatetoParcial(PorcentajeGeneral, Color.black, Color.black);

    /// <summary>
    /// Evalua el color a devolver,
    /// delimitado por limites y si es menor que el valor bajo o mayor del valor alto,
    /// devuelve los dos siguientes colores dependiendo
    /// </summary>
    /// <param name="PorcentajeGeneral">Porcentaje a evalaur</param>
    public Color EvaluatetoParcial(float PorcentajeGeneral, Color ColorFueraRangoInferior, Color ColorFueraRangoSuperior)
    {
        // Values outside the range return the given fallback colors, and values inside are
        // rescaled to 0–1. Example: range 0.2–0.6 with input 0.4 gives (0.4 − 0.2) / 0.4 = 0.5.
        if (PorcentajeGeneral < ValorMenorTramo) return ColorFueraRangoInferior;
        if (PorcentajeGeneral > ValorMayorTramo) return ColorFueraRangoSuperior;
        else
        {
            float minimo = ValorMenorTramo;
            float maximo = ValorMayorTramo;

            float longitudtramo = maximo - minimo;
            float porcentajetramo = (PorcentajeGeneral - minimo) / longitudtramo;
            return EvaluateInt(porcentajetramo);
        }
    }

    /// <summary>
    /// Evalua el color a devolver
    /// </summary>
    /// <param name="porcentaje">Porcentaje a evalaur</param>
    public Color Evaluate(float porcentaje)
    {
        return EvaluateInt(porcentaje);
    }

    /// <summary>
    /// Finds the last key at or below the percentage and blends it toward the next key. When the
    /// match is the last key, the pair shifts back one, and Color.Lerp clamps the factor, so values
    /// past the last key return its color. A single key returns its own color, and a value below
    /// every key returns transparent black. Example: red at 0 and cyan at 0.5 give a factor of 0.5
    /// at 0.25.
    /// </summary>
    private Color EvaluateInt(float porcentaje)
    {
        porcentaje = porcentaje.Round(4);
        int indice = Items.FindLastIndex(e => e.porcentaje <= porcentaje);
        if (indice != -1)
        {
            if (Items.Count == 1) return Items[0].Color;
            if (indice < Items.Count - 1)
            {
                indice++;
            }

            float porcentanateriormaximo = Items[indice - 1].porcentaje;
            float porcentajetramo = Items[indice].porcentaje - porcentanateriormaximo;

            float porcentajetramo2 = (porcentaje - porcentanateriormaximo) / porcentajetramo;

            return Color.Lerp(Items[indice - 1].Color, Items[indice].Color, porcentajetramo2);
        }
        else
        {
            return new Color(0, 0, 0, 0);
        }
    }

    /// <summary>
    /// Returns a new empty RangeColorItem, not null, when no key has that rounded percentage.
    /// </summary>
    internal RangeColorItem DameItem(float porcentaje)
    {
        porcentaje = porcentaje.Round(4);
        int indice = Items.FindIndex(e => e.porcentaje == porcentaje);
        if (indice != -1)
        {
            return Items[indice];
        }
        return new RangeColorItem();
    }

    internal void SetTramo(float valormenor, float valormayor)
    {
        ValorMenorTramo = valormenor;
        ValorMayorTramo = valormayor;
    }

    internal void Sort()
    {
        Items.Sort();
    }

    internal void ClearZonas()
    {
        Zonas.Clear();
    }

    internal RangeColorZona DameZona(string Nombre) => Zonas.Find(e => e.Nombre == Nombre);

    #endregion Methods
}
