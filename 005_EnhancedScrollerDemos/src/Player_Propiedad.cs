/*
 * Describes one keyed state of a player asset on a path: a TipoControllerPlayer value plus four
 * groups, PropiedadesTerceraPersona, PropiedadesCar, PropiedadesAirCraft and
 * PropiedadesHelicopter. ToXML writes the type and the four groups inside a ply node, and FromXML
 * reads them back. CopyTo reuses that pair to copy one instance into another. Interpolar blends
 * the four groups through their own Interpolar methods only when the starting key interpolates and
 * the end has not been reached; otherwise it copies whole groups from one side. Esigual compares
 * two instances group by group.
 */
using UnityEngine;
using System.Text;
using System;

public class Player_Propiedad : PropiedadObjetoPTW
{
    private PlayerController C;
    public TipoControllerPlayer TipoPlayer;
    internal override bool Esigual(PropiedadObjetoPTW tmp)
    {
        // A null argument is never equal. An argument of any type other than Player_Propiedad
        // makes the cast below throw.
        if (tmp == null) return false;
        Player_Propiedad tmp2 = (Player_Propiedad)tmp;
        // Each group is compared with its own type's != operator. TipoPlayer and the base data are
        // not compared, so instances that differ only there count as equal.
        if (PropiedadesTerceraPersona != tmp2.PropiedadesTerceraPersona)
            return false;
        if (PropiedadesCar != tmp2.PropiedadesCar)
            return false;
        if (PropiedadesAirCraft != tmp2.PropiedadesAirCraft)
            return false;
        if (PropiedadesHelicopter != tmp2.PropiedadesHelicopter)
            return false;
        return true;
    }
    public PropiedadesTerceraPersona PropiedadesTerceraPersona = new PropiedadesTerceraPersona();
    public PropiedadesCar PropiedadesCar = new PropiedadesCar();
    public PropiedadesAirCraft PropiedadesAirCraft = new PropiedadesAirCraft();
    public PropiedadesHelicopter PropiedadesHelicopter = new PropiedadesHelicopter();
    public Player_Propiedad(PathGameObject Path = null)
    {
        this.TipoPropiedadObjeto = TipoPropiedadObjeto.Player;
        this.Path = Path;
    }
    public override void FromAsset(AssetBase Asset)
    {
        PlayerController C= (PlayerController)Asset.ControllerAsset;
        C.FromAsset(this);
    }
    public override StringBuilder ToXML()
    {
        PTW_XML P = new PTW_XML();
        P.XML = base.ToXML();
        // The type comes first, followed by the four group blocks in a fixed order. FromXML looks
        // those blocks up by the PTP, PC, PAC and PH tags.
        P.CrearNodo("TP", (int)TipoPlayer);
        P.XML.Append(PropiedadesTerceraPersona.ToXML());
        P.XML.Append(PropiedadesCar.ToXML());
        P.XML.Append(PropiedadesAirCraft.ToXML());
        P.XML.Append(PropiedadesHelicopter.ToXML());
        return P.CrearNodo_sinGuardar("ply", P.XML);
    }
    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML P = new PTW_XML();
        P.XML = Nodo;
        TipoPlayer = (TipoControllerPlayer)P.Nodo("TP").ToINT();
        P.InitReadPosition();
        PropiedadesTerceraPersona.FromXML(P.Nodo("PTP"));
        PropiedadesCar.FromXML(P.Nodo("PC"));
        PropiedadesAirCraft.FromXML(P.Nodo("PAC"));
        PropiedadesHelicopter.FromXML(P.Nodo("PH"));
        // Here the base data are read last, after the player-specific tags, unlike the order used
        // in ToXML.
        base.FromXML(Nodo);
    }
    public void CopyTo(ref Player_Propiedad destino)
    {
        // Copies by serializing this instance and parsing the result into destino. destino itself
        // is never reassigned, only filled, and the base FromXML also runs on it.
        destino.FromXML(ToXML());
    }
    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento, PathGameObject Path)
    {
        Player_Propiedad T = (Player_Propiedad)To;
        Player_Propiedad F = (Player_Propiedad)From;
        var Prop = new Player_Propiedad(Path);
        Prop.EsSubkeyInterpolado = true;
        // percent measures the request from this key toward To. Example: this at 0, To at 0.8 and
        // a request for 0.2 give 0.2 / 0.8 = 0.25. If From and To are the same object, percent is
        // 1.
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
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = true;
                Prop.TipoPlayer = F.TipoPlayer;
                // Only here are values blended: each group interpolates between F and T at percent
                // with this key's TweenType, writing into Prop's own group objects. TipoPlayer is
                // not blended and comes from F.
                Prop.PropiedadesTerceraPersona.Interpolar(F.PropiedadesTerceraPersona, T.PropiedadesTerceraPersona, percent, TweenType);
                Prop.PropiedadesCar.Interpolar(F.PropiedadesCar, T.PropiedadesCar, percent, TweenType);
                Prop.PropiedadesAirCraft.Interpolar(F.PropiedadesAirCraft, T.PropiedadesAirCraft, percent, TweenType);
                Prop.PropiedadesHelicopter.Interpolar(F.PropiedadesHelicopter, T.PropiedadesHelicopter, percent, TweenType);
            }
            else//Es igual a la subkey final, por lo tanto no hay que interpolar
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = true;
                Prop.TipoPlayer = T.TipoPlayer;
                // At the end point the groups are copied whole from T, not blended, whatever F's
                // InterPolarSubkey is.
                T.PropiedadesTerceraPersona.CopyTo(ref Prop.PropiedadesTerceraPersona);
                T.PropiedadesCar.CopyTo(ref Prop.PropiedadesCar);
                T.PropiedadesAirCraft.CopyTo(ref Prop.PropiedadesAirCraft);
                T.PropiedadesHelicopter.CopyTo(ref Prop.PropiedadesHelicopter);
            }
        }
        else
        {
            if (percent != 1)//Valor cercano pero distinto a la subkey
            {
                Prop.PorcentajeSegmento = percent;
                // Even when F does not interpolate, the result is marked as interpolating, as in
                // every branch. Its groups are copied from F unchanged until percent reaches 1.
                Prop.InterPolarSubkey = true;
                Prop.TipoPlayer = F.TipoPlayer;
                F.PropiedadesTerceraPersona.CopyTo(ref Prop.PropiedadesTerceraPersona);
                F.PropiedadesCar.CopyTo(ref Prop.PropiedadesCar);
                F.PropiedadesAirCraft.CopyTo(ref Prop.PropiedadesAirCraft);
                F.PropiedadesHelicopter.CopyTo(ref Prop.PropiedadesHelicopter);
            }
            else//Es igual a la subkey final
            {
                Prop.PorcentajeSegmento = percent;
                Prop.InterPolarSubkey = true;
                Prop.TipoPlayer = T.TipoPlayer;
                T.PropiedadesTerceraPersona.CopyTo(ref Prop.PropiedadesTerceraPersona);
                T.PropiedadesCar.CopyTo(ref Prop.PropiedadesCar);
                T.PropiedadesAirCraft.CopyTo(ref Prop.PropiedadesAirCraft);
                T.PropiedadesHelicopter.CopyTo(ref Prop.PropiedadesHelicopter);
            }
        }
        return Prop;
    }

  
}
