/*
 * Keyframe for horizon settings: a camera far view, a displacement and a 2D offset. They are
 * exchanged with an EnviromentAssetController through FromHorizon and ToHorizon. The key saves as
 * a CHori node. Interpolar blends the two floats and the offset, while the enabled flag steps from
 * From to To.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;

public class CHorizonte : PropiedadObjetoPTW
{
    public float CameraFarView,Displacement;

    public Vector2 Offset;

    public CHorizonte(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Horizonte;
        this.Path = Path;
    }

    public override void FromAsset(AssetBase Asset)
    {
        ((EnviromentAssetController)Asset.ControllerAsset).FromHorizon(this);
    }

    public override void AplicarTo(GameObject Objeto)
    {
        // The controller is looked up on every call, so each GameObject passed drives its own
        // controller. An object without the component makes GetComponent return null, and the call
        // then throws.
        Objeto.GetComponent<EnviromentAssetController>().ToHorizon(this);
    }

    public override StringBuilder ToXML()
    {
        PTW_XML X = new PTW_XML();
        X.XML = base.ToXML();
        X.CrearNodo("CFV", CameraFarView);
        X.CrearNodo("D", Displacement);
        X.CrearNodo("Off", Offset);

        return X.CrearNodo_sinGuardar("CHori", X.XML);
    }

    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML X = new PTW_XML();
        X.XML = Nodo;
        base.FromXML(Nodo);
        CameraFarView = X.Nodo("CFV", "").ToFloat();
        Displacement = X.Nodo("D", "").ToFloat();
        // Offset is parsed with the toVector2 helper from what CrearNodo wrote for a Vector2.
        Offset = X.Nodo("Off", "").toVector2();
    }

    public CHorizonte Clone()
    {
        // enabled belongs to the base class and is copied here explicitly along with this class's
        // fields.
        return new CHorizonte(Path)
        {
            enabled=this.enabled,
            CameraFarView=this.CameraFarView,
            Displacement=this.Displacement,
            Offset=this.Offset
        };
    }

    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento,
        PathGameObject Path)
    {
        CHorizonte To_P = (CHorizonte)To;
        CHorizonte From_P = (CHorizonte)From;

        CHorizonte P = new CHorizonte(Path);

        P.EsSubkeyInterpolado = true;

        float Porcentaje = 0;

        if (From != To)
        {
            // Example: this key at 0.5, To at 1.0, sample at 0.75 gives (0.75-0.5)/(1.0-0.5) =
            // 0.5.
            float P_From = PorcentajeSegmento - this.PorcentajeSegmento;
            float P_To = To.PorcentajeSegmento - this.PorcentajeSegmento;

            Porcentaje = P_From / P_To;
        }
        else
        {
            Porcentaje = 1;
        }

        if (From_P.InterPolarSubkey)
        {
            if (Porcentaje != 1)
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.CameraFarView =  From_P.CameraFarView.Lerp(To_P.CameraFarView,Porcentaje,TweenType);
                P.Displacement = From_P.Displacement.Lerp(To_P.Displacement,Porcentaje,TweenType);
                P.Offset = From_P.Offset.Lerp(To_P.Offset,Porcentaje,TweenType);
                // enabled is a switch and is never blended; it follows From until the end of the
                // segment.
                P.enabled= From_P.enabled;
            }
            else
            {
                // This branch and both step branches leave the result's PorcentajeSegmento and
                // InterPolarSubkey as the new object starts.
                P.CameraFarView =To_P.CameraFarView;
                P.Displacement = To_P.Displacement;
                P.Offset = To_P.Offset;
                P.enabled= To_P.enabled;
            }
        }
        else
        {
            if (Porcentaje != 1)
            {
                P.CameraFarView =From_P.CameraFarView;
                P.Displacement = From_P.Displacement;
                P.Offset = From_P.Offset;
                P.enabled= From_P.enabled;
            }
            else
            {
                P.CameraFarView =To_P.CameraFarView;
                P.Displacement = To_P.Displacement;
                P.Offset = To_P.Offset;
                P.enabled= To_P.enabled;
            }
        }

        return P;
    }
}
