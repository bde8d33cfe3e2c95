/*
 * Wraps an AudioClip for XML round trips; FromXML restores only the name and IDAssetDB, and the
 * clip itself is fetched on the first read of Clip.
 */
using UnityEngine;
using System.Text;

public class AudioClipPTW
{
    string _nombre = "";
    public AudioClip _Clip;
    public string IDAssetDB = "";


    public AudioClip Clip
    {
        get
        {
            if (_Clip == null)
            {
                // The lookup uses IDAssetDB and the name set by FromXML; while it yields null,
                // every later read asks again.
                _Clip = helperPTW.escena.BancodeSonidos.DameSonido(IDAssetDB, _nombre);                
            }
            return _Clip;
            
        }

        set
        {
            _Clip = value;
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML xMLPTW = new PTW_XML();
        // Reading Clip here can trigger that lookup; a missing clip is written as an empty name.
        xMLPTW.CrearNodo("n", Clip==null?"":Clip.name, true);
        xMLPTW.CrearNodo("IDAssetDB", IDAssetDB, true);

        StringBuilder XML1 = xMLPTW.CrearNodoFinal("AudioClipPTW", xMLPTW.XML);
        return XML1;
    }

    public void FromXML(StringBuilder XML1)
    {
        var xMLPTW = new PTW_XML(XML1);

        _nombre = xMLPTW.Nodo("n", "", "0");
        IDAssetDB = xMLPTW.Nodo("IDAssetDB", "", "0");
    }

}
