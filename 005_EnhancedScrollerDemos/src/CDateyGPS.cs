/*
 * Stores a date, latitude, longitude and time zone keyframe, exchanged with an
 * EnviromentAssetController. A new key starts from the current EnviromentPTW.Cielo.SunMoon values.
 * Keys are saved as a CDyG XML node. Interpolar moves only the date and holds location and time
 * zone at From's values until the segment ends.
 */
using System;
using System.Text;
using UnityEngine;

public class CDateyGPS : PropiedadObjetoPTW
{
    EnviromentAssetController C;
    public DateTime Date;

    public double latitud;
    
    public double longitud;

    public float TimeZone;

    public bool isCustomTimezone;

    public CDateyGPS(PathGameObject Path)
    {
        // Defaults are copied from the current sky's SunMoon, so a new keyframe starts at the
        // scene's present date and place.
        TipoPropiedadObjeto = TipoPropiedadObjeto.CDateyGPS;
        Date = EnviromentPTW.Cielo.SunMoon.Date;
        latitud = EnviromentPTW.Cielo.SunMoon.latitud;
        longitud = EnviromentPTW.Cielo.SunMoon.longitud;
        TimeZone = EnviromentPTW.Cielo.SunMoon.TimeZone;
        isCustomTimezone = EnviromentPTW.Cielo.SunMoon.isCustomTimezone;
        this.Path = Path;
    }

    public override void FromAsset(AssetBase Asset)
    {
        ((EnviromentAssetController)Asset.ControllerAsset).FromDateyGPS(this);
    }

    /// <summary>
    /// As in CCielo, the controller is looked up on the first call only and then reused for any
    /// later object.
    /// </summary>
    public override void AplicarTo(GameObject Objeto)
    {
        if (C.IsNull())
            C = Objeto.GetComponent<EnviromentAssetController>();
        C.ToDateyGPS(this);
    }

    public override StringBuilder ToXML()
    {
        PTW_XML X = new PTW_XML();
        X.XML = base.ToXML();
        X.CrearNodo("D", Date);
        X.CrearNodo("LA", latitud);
        X.CrearNodo("LO", longitud);
        X.CrearNodo("TZ", TimeZone);
        X.CrearNodo("CT", isCustomTimezone);

        return X.CrearNodo_sinGuardar("CDyG", X.XML);
    }

    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML X = new PTW_XML();
        X.XML = Nodo;
        // Base fields are read before this class's own tags, in the same order ToXML writes them.
        base.FromXML(Nodo);
        Date = X.Nodo("D", "").ToDateTime();
        latitud = X.Nodo("LA", "").ToFloat();
        longitud = X.Nodo("LO", "").ToFloat();
        TimeZone = X.Nodo("TZ", "").ToFloat();
        isCustomTimezone = X.Nodo("CT", "").toBool();
    }

    public CDateyGPS Clone()
    {
        // The constructor first loads SunMoon's current values, and then the initializer
        // overwrites all five fields with this key's values.
        return new CDateyGPS(Path)
        {
            Date = this.Date,
            latitud = this.latitud,
            longitud = this.longitud,
            TimeZone = this.TimeZone,
            isCustomTimezone = this.isCustomTimezone,
        };
    }

    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento,
        PathGameObject Path)
    {
        CDateyGPS To_P = (CDateyGPS)To;
        CDateyGPS From_P = (CDateyGPS)From;

        // Each sample builds a new key whose constructor reads SunMoon before the assignments
        // below replace those values.
        CDateyGPS P = new CDateyGPS(Path);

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

        if (From_P.InterPolarSubkey)
        {
            if (Porcentaje != 1)
            {
                // The date is blended as an offset. The gap to To in days, taken as a float, is
                // eased from 0 and added to From's date. Example: if To is two days after From and
                // the tween maps 0.25 to 0.25, the offset is 0.5 days, so the result is From plus
                // 12 hours. A To earlier than From gives a negative gap and moves back in time.
                var hours1 = ((float)(To_P.Date-From_P.Date).TotalDays);
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                float hours = 0f.Lerp(hours1,Porcentaje,TweenType);
                P.Date = From_P.Date.AddDays(hours);
                // Location and time zone are not blended and stay at From's values until the
                // sample reaches To.
                P.latitud = From_P.latitud;
                P.longitud = From_P.longitud;
                P.TimeZone = From_P.TimeZone;
                P.isCustomTimezone = From_P.isCustomTimezone;
            }
            else
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.Date = To_P.Date;
                P.latitud = To_P.latitud;
                P.longitud = To_P.longitud;
                P.TimeZone = To_P.TimeZone;
                P.isCustomTimezone = To_P.isCustomTimezone;
            }
        }
        else
        {
            if (Porcentaje != 1)
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.Date = From_P.Date;
                P.latitud = From_P.latitud;
                P.longitud = From_P.longitud;
                P.TimeZone = From_P.TimeZone;
                P.isCustomTimezone = From_P.isCustomTimezone;
            }
            else
            {
                P.PorcentajeSegmento = Porcentaje;
                P.InterPolarSubkey = true;
                P.Date = To_P.Date;
                P.latitud = To_P.latitud;
                P.longitud = To_P.longitud;
                P.TimeZone = To_P.TimeZone;
                P.isCustomTimezone = To_P.isCustomTimezone;
            }
        }

        return P;
    }
}
