/*
 * Describes one keyed state of a pb_ObjectController asset on a path: its type, the asset id to go
 * to, a share link and four display flags. FromAsset hands this object to the asset's controller
 * to fill it. AplicarTo hands it to the pb_ObjectController component on a GameObject. ToXML and
 * FromXML store the fields under short tags inside a pbobj node, on top of the base data.
 * Interpolar never blends anything; it picks either the starting key's values or the ending key's
 * values.
 */
using System.Text;
using UnityEngine;
public class PbObject_Propiedad : PropiedadObjetoPTW
{
    private pb_ObjectController C;
    public TipoPbObject Tipo;
    /// <summary>
    /// -1 is the starting value, set again in the constructor. It is also the fallback FromXML uses
    /// when the IDAG tag is absent.
    /// </summary>
    public long IDAssetGoto = -1;

    public bool SiempreVisible= true;   //Esta prop es para determinar si siempre será visible
    public bool IDAyVuelta = true;//Esta prop es para determinar si podemos volver atras
    public bool ViewPortalEffect = true;
    public bool VerOtroLado = true;
    public string ShareLink = "";
    
    public PbObject_Propiedad(PathGameObject Path)
    {
        this.TipoPropiedadObjeto = TipoPropiedadObjeto.pb_Oject;
        IDAssetGoto = -1;
        this.Path = Path;
    }
    public override void FromAsset(AssetBase Asset)
    {
        // This local controller is the one taken from the asset; the class field C is not set
        // here.
        pb_ObjectController C= (pb_ObjectController)Asset.ControllerAsset;
        C.FromAsset(this);
    }

    public override void AplicarTo(GameObject Objeto)
    {
        // Objeto must carry a pb_ObjectController component for this call to reach its AplicarTo.
        Objeto.GetComponent<pb_ObjectController>().AplicarTo(this);
    }
    public override StringBuilder ToXML()
    {
        var P = new PTW_XML();
        P.XML=base.ToXML();
        // The type, target, link and flags, under the tags pb_ObjectController uses for them.
        P.CrearNodo("T", (int)Tipo);
        P.CrearNodo("IDAG", IDAssetGoto);
        P.CrearNodo("SL", ShareLink);
        P.CrearNodo("SV", SiempreVisible);
        P.CrearNodo("IyV", IDAyVuelta);
        P.CrearNodo("VPE", ViewPortalEffect);
        P.CrearNodo("VoD", VerOtroLado);
        return P.CrearNodo_sinGuardar("pbobj",P.XML);
    }

    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML P = new PTW_XML();
        P.XML = Nodo;
        // Base data are read first. Missing IDAG and SL tags fall back to -1 and an empty link,
        // and each missing flag tag falls back to "1".
        base.FromXML(Nodo);
        Tipo = (TipoPbObject)P.Nodo("T").ToINT();
        IDAssetGoto = P.Nodo("IDAG", "", "-1").ToLong();
        ShareLink = P.Nodo("SL", "", "");
        SiempreVisible = P.Nodo("SV", "", "1").toBool();
        IDAyVuelta = P.Nodo("IyV", "", "1").toBool();
        ViewPortalEffect = P.Nodo("VPE", "", "1").toBool();
        VerOtroLado = P.Nodo("VoD", "", "1").toBool();
    }

    public PbObject_Propiedad Clone()
    {
        // The copy receives Path and Tipo only. Every other field starts from its declared
        // default, including IDAssetGoto at -1 and all four flags true.
        PbObject_Propiedad n = new PbObject_Propiedad(Path);
        n.Tipo = Tipo;
        return n;
    }
    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento, PathGameObject Path)
    {
        PbObject_Propiedad T = (PbObject_Propiedad)To;
        PbObject_Propiedad F = (PbObject_Propiedad)From;
        var Prop = new PbObject_Propiedad(Path);
        // No field is blended. Every branch copies F's values while percent differs from 1 and T's
        // values at 1. Every branch also marks the result as interpolating.
        Prop.EsSubkeyInterpolado = true;
        float percent = 0;
        // percent measures the request from this key toward To. Example: this at 0.5, To at 1.0
        // and a request for 0.75 give 0.25 / 0.5 = 0.5. If From and To are the same object,
        // percent is 1.
        if (From != To)
        {
            float a = PorcentajeSegmento - this.PorcentajeSegmento;
            float b = To.PorcentajeSegmento - this.PorcentajeSegmento;
            percent = a / b;
        }
        else
            percent = 1;
        if (F.InterPolarSubkey)
        {
            if (percent != 1)
            {
                // The stored PorcentajeSegmento is the local fraction, not the percentage that was
                // requested.
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = true;
                Prop.Tipo = F.Tipo;
                Prop.IDAssetGoto = F.IDAssetGoto;
                Prop.ShareLink = F.ShareLink;
                Prop.SiempreVisible = F.SiempreVisible;
                Prop.IDAyVuelta = F.IDAyVuelta;
                Prop.VerOtroLado = F.VerOtroLado;
                Prop.ViewPortalEffect = F.ViewPortalEffect;
            }
            else//Es igual a la subkey final, por lo tanto no hay que interpolar
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = true;
                Prop.Tipo = T.Tipo;
                Prop.IDAssetGoto = T.IDAssetGoto;
                Prop.ShareLink = T.ShareLink;
                Prop.SiempreVisible = T.SiempreVisible;
                Prop.IDAyVuelta = T.IDAyVuelta;
                Prop.VerOtroLado = T.VerOtroLado;
                Prop.ViewPortalEffect = T.ViewPortalEffect;
            }
        }
        else
        {
            if (percent != 1)//Valor cercano pero distinto a la subkey
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = true;
                Prop.Tipo = F.Tipo;
                Prop.IDAssetGoto = F.IDAssetGoto;
                Prop.ShareLink = F.ShareLink;
                Prop.SiempreVisible = F.SiempreVisible;
                Prop.IDAyVuelta = F.IDAyVuelta;
                Prop.VerOtroLado = F.VerOtroLado;
                Prop.ViewPortalEffect = F.ViewPortalEffect;
            }
            else//Es igual a la subkey final
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = true;
                Prop.Tipo = T.Tipo;
                Prop.IDAssetGoto = T.IDAssetGoto;
                Prop.ShareLink = T.ShareLink;
                Prop.SiempreVisible = T.SiempreVisible;
                Prop.IDAyVuelta = T.IDAyVuelta;
                Prop.VerOtroLado = T.VerOtroLado;
                Prop.ViewPortalEffect = T.ViewPortalEffect;
            }
        }
        return Prop;
    }
}
