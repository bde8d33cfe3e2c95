/*
 * Keyframe holding a single hour value. It is copied straight to and from the hora field of an
 * EnviromentAssetController, saved as a CHor node under tag v, and eased between keys by
 * Interpolar.
 */
using System.Text;
using UnityEngine;

public class CHora : PropiedadObjetoPTW
{
    public float hora;

    public CHora(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Hora;
        this.Path = Path;
    }

    public override void FromAsset(AssetBase Asset)
    {
        EnviromentAssetController CAsset = (EnviromentAssetController)Asset.ControllerAsset;
        hora = CAsset.hora;
    }

    public override void AplicarTo(GameObject Objeto)
    {
        Objeto.GetComponent<EnviromentAssetController>().hora = hora;
    }

    public override StringBuilder ToXML()
    {
        PTW_XML X = new PTW_XML();
        X.XML = base.ToXML();
        X.CrearNodo("v", hora);

        return X.CrearNodo_sinGuardar("CHor", X.XML);
    }

    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML X = new PTW_XML();
        X.XML = Nodo;
        base.FromXML(Nodo);
        hora = X.Nodo("v", "").ToFloat();
    }

    public CHora Clone()
    {
        return new CHora(Path)
        {
            hora = this.hora
        };
    }

    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento,
        PathGameObject Path)
    {
        CHora To_P = (CHora)To;
        CHora From_P = (CHora)From;

        CHora P = new CHora(Path);

        P.EsSubkeyInterpolado = true;

        float Porcentaje = 0;

        // The fraction is measured from this key's segment position. From equal to To forces the
        // fraction to 1, which copies To's hour.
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

        // With InterPolarSubkey set, hora is eased. Otherwise it holds From's value until the
        // fraction is exactly 1.
        if (From_P.InterPolarSubkey)
        {
            if (Porcentaje != 1)
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                // Example with a linear tween: hora going from 6 to 18 at fraction 0.25 gives 9.
                P.hora = FloatPTW.Lerp(From_P.hora, To_P.hora, Porcentaje, TweenType);
            }
            else
            {
                // Only the easing branch sets PorcentajeSegmento and InterPolarSubkey on the
                // result; the other branches leave them as the new object starts.
                P.hora = To_P.hora;
            }
        }
        else
        {
            if (Porcentaje != 1)
            {
                P.hora = From_P.hora;
            }
            else
            {
                P.hora = To_P.hora;
            }
        }

        return P;
    }
}
