/*
 * Data for an extra-info button: MasInfoBase holds the type and text, and each subclass sets
 * TipoBoton in its constructor and adds its link.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MasinfoWebLink : MasInfoBase
{
    public string Weblink = "";

    public MasinfoWebLink() { 
        TipoBoton = TipoBotonMasInfo.WebLink;
    }
}

public class MasinfoShareLink : MasInfoBase
{
    public string Sharelink = "";


    public MasinfoShareLink()
    {
        TipoBoton = TipoBotonMasInfo.ShareLink;
    }
}

public class MasInfoBase
{
     
    public TipoBotonMasInfo TipoBoton = TipoBotonMasInfo.None;
    public string Texto;
    
}
