/*
 * Keyframe that selects one kind of atmospheric event, exchanged with an EnviromentAssetController
 * through FromTormenta and ToTormenta. A new key starts as NOdefinido. The value is saved as its
 * integer enum value under tag TT. Interpolar never blends it and only switches from From's kind
 * to To's at the end of a segment.
 */
using System.Text;
using UnityEngine;

public class CTormentas : PropiedadObjetoPTW
{
    EnviromentAssetController C;
    public TipoEventoAtmosferico TipoTormenta;

    public CTormentas(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Tormentas;
        TipoTormenta = TipoEventoAtmosferico.NOdefinido;
        this.Path = Path;
    }

    public override void FromAsset(AssetBase Asset)
    {
        ((EnviromentAssetController)Asset.ControllerAsset).FromTormenta(this);
    }

    /// <summary>
    /// As in CCielo, the controller is cached from the first object passed and reused afterwards.
    /// </summary>
    public override void AplicarTo(GameObject Objeto)
    {
        if (C.IsNull())
            C = Objeto.GetComponent<EnviromentAssetController>();
        C.ToTormenta(this);
    }

    public override StringBuilder ToXML()
    {
        PTW_XML X = new PTW_XML();
        X.XML = base.ToXML();
        // The enum is stored as its integer, so renumbering TipoEventoAtmosferico changes what
        // saved data loads as.
        X.CrearNodo("TT", (int)TipoTormenta);

        return X.CrearNodo_sinGuardar("Cto", X.XML);
    }

    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML X = new PTW_XML();
        X.XML = Nodo;
        base.FromXML(Nodo);
        // The integer is cast back without a range check, so an unknown number becomes an enum
        // value with no named member.
        TipoTormenta = (TipoEventoAtmosferico)X.Nodo("TT", "").ToINT();
    }

    public CTormentas Clone()
    {
        return new CTormentas(Path)
        {
            TipoTormenta = TipoTormenta
        };
    }

    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento,
        PathGameObject Path)
    {
        CTormentas To_P = (CTormentas)To;
        CTormentas From_P = (CTormentas)From;

        CTormentas P = new CTormentas(Path);

        P.EsSubkeyInterpolado = true;

        float Porcentaje = 0;

        if (From != To)
        {
            float P_From = PorcentajeSegmento - this.PorcentajeSegmento;
            float P_To = To.PorcentajeSegmento - this.PorcentajeSegmento;

            Porcentaje = P_From / P_To;
        }
        else
        {
            Porcentaje = 1;
        }

        // Both modes give the same result because an enum cannot be blended: From's kind until the
        // fraction is exactly 1, and To's from then on.
        if (From_P.InterPolarSubkey)
        {
            if (Porcentaje != 1)
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.TipoTormenta = From_P.TipoTormenta;
            }
            else
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.TipoTormenta = To_P.TipoTormenta;
            }
        }
        else
        {
            if (Porcentaje != 1)
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.TipoTormenta = From_P.TipoTormenta;
            }
            else
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.TipoTormenta = To_P.TipoTormenta;
            }
        }

        return P;
    }
}
