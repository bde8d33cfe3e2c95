/*
 * Keeps the LocalScale keys of one path object as a collection. It reads and writes the whole list
 * under a LocalScales node. Keys are added or updated by rounded segment percentage, and the class
 * exposes the interpolated key that the base class computes. Update runs the base update and then
 * pushes the interpolated pivot offset onto the given PathGameObject. When nothing was modified,
 * it resets that offset to zero only on the first such call in a frame.
 */
using System;
using UnityEngine;
using System.Text;
public class CLocalScales : Propiedades_BasePTW
{
    /// <summary>
    /// Frame number of the last Update that received a PathObjeto. It lets the zero reset happen
    /// once per frame.
    /// </summary>
    float CurrentFrame = 0;
    public CLocalScales(PathGameObject Path)
    {
        this.Path = Path;
        Nodo = new StringBuilder("LocalScale");
        NodoLista = new StringBuilder("LocalScales");
        ValorPorDefecto = new CLocalScale(Path);
    }
    public CLocalScale InterpoladoValor
    {
        get
        {
            // If the base value is of another type the cast throws, and the getter returns null
            // instead.
            try
            {
                return (CLocalScale)base.InterpoladoValor;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        set
        {
            base.InterpoladoValor = value;
        }
    }
    public Vector2 OffsetPivot
    {
        get
        {
            // Unlike InterpoladoValor, this cast is not guarded. The Vector3 offset is narrowed to
            // Vector2, dropping z.
            return ((CLocalScale)base.InterpoladoValor).OffsetPivot;
        }
    }
    public void Update(bool Objeto2d, float PorcentajeSegmento, bool Asincrona, PathGameObject PathObjeto = null)
    {
        // The base update runs first, so Modificado and InterpoladoValor are read after it has
        // processed this percentage.
        base.Update(PorcentajeSegmento, Asincrona, PathObjeto);
        if (PathObjeto != null)
        {
            if (Modificado)
            {
                PathObjeto.OffsetPivot = InterpoladoValor.OffsetPivot;
            }
            else
            {
                // A later call in the same frame leaves the offset alone, so an offset set by a
                // modified call earlier that frame is not cleared.
                if (CurrentFrame != Time.frameCount)
                    PathObjeto.OffsetPivot = Vector3.zero;
            }
            CurrentFrame = Time.frameCount;
        }
        return;
    }

    public new StringBuilder ToXML(bool Clonar_o_PegarPath)
    {
        var P = new PTW_XML();
        StringBuilder xml = new StringBuilder();
        for (int i = 0; i < items.Count; i++)
        {
            xml.Append(((CLocalScale)items[i]).ToXML(Clonar_o_PegarPath));
        }
        return P.CrearNodo(NodoLista, xml, true);
    }
    public new void FromXML(StringBuilder XML, PathGameObject Path, int KeyIndex)
    {
        items.Clear();
        PTW_XML P = new PTW_XML();
        P.XML = XML;
        StringBuilder Nodo = P.NodoForXML(base.Nodo);
        this.Path = Path;
        while (!P.EOF)
        {
            var Prop = new CLocalScale(Path);
            // Each key gets its load position as index before it is parsed and passed to the base
            // ADDorModify.
            Prop.index = items.Count;
            Prop.FromXML(Nodo);
            base.ADDorModify(Prop);
            Nodo = P.NodoForXML(base.Nodo);
        }
    }

    internal Propiedad_BasePTW ADDorModify(float porcentaje, Vector3 LocalScale)
    {
        return this.ADDorModify(porcentaje, LocalScale, Vector3.zero);
    }
    public Propiedad_BasePTW ADDorModify(float PorcentajeSegmento, Vector3 LocalScale, Vector3 OffsetPivot)
    {
        bool Key;
        return this.ADDorModify(PorcentajeSegmento, LocalScale, OffsetPivot, out Key);
    }
    public Propiedad_BasePTW ADDorModify(float PorcentajeSegmento, Vector3 LocalScale, Vector3 OffsetPivot,out bool KeyCreada)
    {
        // Rounding to four places lets the exact float comparison in the Find below match keys
        // that differ only beyond that precision.
        PorcentajeSegmento = helperPTW.Round(PorcentajeSegmento, 4);
        CLocalScale P = null;
        Propiedad_BasePTW tmp = items.Find(X => (X.PorcentajeSegmento == PorcentajeSegmento && X.TipoPropiedadObjeto == TipoPropiedadObjeto.LocalScale));
        if (tmp == null)
        {
            P = new CLocalScale(Path);
            P.PorcentajeSegmento = PorcentajeSegmento;
            // New keys interpolate by default. An existing key keeps its own InterPolarSubkey, and
            // only its Value and OffsetPivot are replaced.
            P.InterPolarSubkey = true;
        }
        else
        {
            P = (CLocalScale)tmp;
        }
        P.Value = LocalScale;
        P.OffsetPivot = OffsetPivot;
        return base.ADDorModify(P, out KeyCreada);
    }
    public CLocalScale DameSubKeyAnterior(float porcentaje, bool Asincrona, bool SincronasYAsincronas)
    {
        return (CLocalScale)base.DameSubKeyAnterior(porcentaje, Asincrona, SincronasYAsincronas);
    }
    public CLocalScale DameSubkeySiguiente(float PorcentajeSegmento, bool Asincrona, bool SincronasYAsincronas)
    {
        // Uses the base lookup that also accepts a key lying exactly at the given percentage.
        return (CLocalScale)base.DameSubkeySiguiente_o_Igual(PorcentajeSegmento, Asincrona, SincronasYAsincronas);
    }
}
