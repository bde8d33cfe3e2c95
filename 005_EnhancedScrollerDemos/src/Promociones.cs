/*
 * Promotion records: each subclass constructor sets Tipo, PromocionBase holds the shared name,
 * counters and ids, and Promociones collects them in Promos through AddPromo.
 */
using UnityEngine.Networking;
using System.Collections.Generic;
public class PromocionNormal : PromocionBase
{
    public PromocionNormal()
    {
        Tipo = TipoPromocion.Normal;
    }
}

public class PromocionVideo : PromocionBase 
{
    public string URLYoutube = "";

    public PromocionVideo()
    {
        Tipo = TipoPromocion.Video;
    }
}

public class PromocionBase
{
    public TipoPromocion Tipo = TipoPromocion.NoDefinida;
    public string Nombre = "";
    public string RecienteItemDataXML;
    /// <summary>
    /// Every promotion starts with a MasInfoBase whose type is None until it is replaced.
    /// </summary>
    public MasInfoBase MasInfo = new MasInfoBase();
    public int Impresiones = 0;
    public int Clicks = 0;
    public long Idusaurio = 0;
    public long IDSix1 = 0;
    public long idusuariopublicador = 0;
}

public class Promociones
{
    public List<PromocionBase> Promos = new List<PromocionBase>();


    internal void AddPromo(PromocionBase tMP)
    {
        Promos.Add(tMP);
    }
}
