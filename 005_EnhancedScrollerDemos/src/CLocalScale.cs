/*
 * Holds one local-scale key of a path object: a scale vector, a pivot offset, a list of CotaPTW
 * entries and a flag for scaling children. When the object is 2D, Value keeps its backing field in
 * the form produced by ScreenToPercentaje and converts back with PercentajeToScreen on every read.
 * OffsetPivot does the same, passing Objeto2D to both conversions. ToXML and FromXML write and
 * read the key under a LocalScale node. Interpolar builds a new key between this one and a later
 * one for a requested segment percentage.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
public class CLocalScale : Propiedad_BasePTW
{
    /// <summary>
    /// Stored form of the scale. One is also the fallback FromXML uses when the Val node is absent.
    /// </summary>
    Vector3 _Value = Vector3.one;
    public bool EscalarHijos;
    public List<CotaPTW> Cotas = new List<CotaPTW>();
    /// <summary>
    /// Writing this public field directly skips the conversion that the OffsetPivot property
    /// applies.
    /// </summary>
    public Vector3 _OffsetPivot = Vector3.zero;
    public CLocalScale(PathGameObject path)
    {
        this.Path = path;
        this.TipoPropiedadObjeto = TipoPropiedadObjeto.LocalScale;
    }
    public Vector3 Value
    {
        get
        {
            // Objeto2D is checked on every access, so the same stored vector is returned
            // differently if that flag changes after the value was set.
            if (Objeto2D)
                return _Value.PercentajeToScreen(true);
            return _Value;
        }
        set
        {
            if (Objeto2D)
                _Value = value.ScreenToPercentaje(true);
            else
                _Value = value;
        }
    }
    public Vector3 OffsetPivot
    {
        get
        {
            return _OffsetPivot.PercentajeToScreen(Objeto2D);
        }
        set
        {
            _OffsetPivot = value.ScreenToPercentaje(Objeto2D);
        }
    }
    public StringBuilder ToXML(bool ClonarPath)
    {
        var P = new PTW_XML();
        P.XML = base.ToXML();
        P.CrearNodo("es2D", Objeto2D);
        // Value goes back through ScreenToPercentaje with the current Objeto2D flag, mirroring the
        // PercentajeToScreen call FromXML applies when it reads Val.
        P.CrearNodo("Val", Value.ScreenToPercentaje(Objeto2D));
        // Unless ClonarPath is set, the pivot offset is written as zero instead of its current
        // value.
        if (!ClonarPath)
            P.CrearNodo("OffsetPivot", Vector3.zero);
        else
            P.CrearNodo("OffsetPivot", OffsetPivot.ScreenToPercentaje(Objeto2D));
        P.XML.Append(CotasToXML());
        P.CrearNodo("EH", EscalarHijos);
        return P.CrearNodo_sinGuardar("LocalScale", P.XML);
    }
    StringBuilder CotasToXML()
    {
        var P = new PTW_XML();
        for (int i = 0; i < Cotas.Count; i++)
        {
            P.XML.Append(Cotas[i].ToXML());
        }
        return P.CrearNodoFinal("CotasPTW", P.XML);
    }
    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML P = new PTW_XML();
        P.XML = Nodo;
        base.FromXML(Nodo);
        // Missing nodes fall back to a scale of one and a zero offset. The converted vectors then
        // pass through the property setters, which apply their own conversion.
        Value = P.XMLtoVector(P.Nodo("Val"), Vector3.one).PercentajeToScreen(Objeto2D);
        OffsetPivot = P.XMLtoVector(P.Nodo("OffsetPivot"), Vector3.zero).PercentajeToScreen(Objeto2D);
        // CotasFromXML adds to the existing Cotas list and does not clear it first.
        CotasFromXML(P.Nodo("CotasPTW"));
        EscalarHijos = P.Nodo("EH").toBool();
    }
    void CotasFromXML(string xml)
    {
        var P = new PTW_XML(xml);
        // Reads ahead: the first CotaPTW node is fetched before the EOF test, and each pass
        // fetches the next one after adding the current entry.
        string nodo = P.Nodo("CotaPTW");
        while (!P.EOF)
        {
            var C = new CotaPTW();
            C.FromXML(nodo);
            Cotas.Add(C);
            nodo = P.Nodo("CotaPTW");
        }
    }
    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento, PathGameObject Path)
    {
        base.Interpolar(From, To, PorcentajeSegmento, Path);
        CLocalScale T = (CLocalScale)To;
        CLocalScale F = (CLocalScale)From;
        var Prop = new CLocalScale(Path);
        // percent is the request's position between this key and To, measured from this key rather
        // than from From. Example: this at 0.2, To at 0.6 and a request for 0.4 give a = 0.2, b =
        // 0.4, percent = 0.5. When From and To are the same object, the result is taken as the end
        // point.
        float percent = 0;
        if (From != To)
        {
            float a = PorcentajeSegmento - this.PorcentajeSegmento;
            float b = To.PorcentajeSegmento - this.PorcentajeSegmento;
            percent = a / b;
        }
        else
            percent = 1;
        if (F.InterPolarSubkey)//Si es interpolado, activamos interpolación entre ambas
        {
            if (percent != 1)//Valor interpolado
            {
                // The result stores the local fraction, not the absolute segment percentage that
                // was requested.
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = true;
                // Only this branch blends: Value and OffsetPivot are lerped with this key's
                // TweenType. Cotas becomes the same list object as F's, not a copy.
                Prop.Value = Vector3PTW.Lerp(F.Value, T.Value, percent, TweenType);
                Prop.OffsetPivot = Vector3PTW.Lerp(F.OffsetPivot, T.OffsetPivot, percent, TweenType);
                Prop.Cotas = F.Cotas;
                Prop.EscalarHijos = F.EscalarHijos;
            }
            else//Es igual a la subkey final, por lo tanto no hay que interpolar
            {
                Prop.PorcentajeSegmento = 1;
                Prop.InterPolarSubkey = T.InterPolarSubkey;
                Prop.Value = T.Value;
                Prop.OffsetPivot = T.OffsetPivot;
                Prop.Cotas = T.Cotas;
                Prop.EscalarHijos = T.EscalarHijos;
            }
        }
        else
        {
            if (percent != 1)//Valor cercano pero distinto a la subkey
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = F.InterPolarSubkey;
                // A key that does not interpolate holds F's values unchanged until percent reaches
                // exactly 1.
                Prop.Value = F.Value;
                Prop.OffsetPivot = F.OffsetPivot;
                Prop.Cotas = F.Cotas;
                Prop.EscalarHijos = F.EscalarHijos;
            }
            else//Es igual a la subkey final
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = T.InterPolarSubkey;
                Prop.Value = T.Value;
                // At the end point the offset still comes from F, while the other values come from
                // T.
                Prop.OffsetPivot = F.OffsetPivot;
                Prop.Cotas = T.Cotas;
                Prop.EscalarHijos = T.EscalarHijos;
            }
        }
        return Prop;
    }
}
