/*
 * Data for a play-sound statement that holds a clip resolved by name. Assigning AudioClipName
 * looks the clip up and records whether it was missing and under which name. The name is written
 * to XML inside the "Esp" part and read back on load. ToLua emits a playsound call, or a
 * commented-out call naming the missing sound.
 */
using static LUAPTW_Interprete;
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class Sentencia_PlaySound_Data : SentenciaData
{
    private AudioClip AudioClip;
    public string AudioClipName {
        get
        {
            // Returns "" when no clip is resolved, even if a missing name is recorded in
            // NombreSonidoNoencontrado.
            if (AudioClip != null) return AudioClip.name;
            return "";
        }
        set
        {
            AudioClip = LUAHelperPTW.DameSonido(value);            
            if (AudioClip == null) {
                SonidoNoencontrado = true;
                NombreSonidoNoencontrado = value;
            }
            else
            {
                SonidoNoencontrado = false;
                NombreSonidoNoencontrado = "";
            }
        }
    }

    public bool SonidoNoencontrado;
    public string NombreSonidoNoencontrado="";

    public Sentencia_PlaySound_Data()
    {
        TipoSentencia = TipoSentencia.PlaySound;
        PuedeSerAsincrona = true;
    }
    public override void FromXML(StringBuilder xml, ClaseBasix ClaseBasePadre)
    {
        base.FromXML(xml, ClaseBasePadre);
        PTW_XML XMLBloque = new PTW_XML(xml);        
        EspecificoFromXML(XMLBloque.Nodo("Esp", "", "0", true));
    }

    public override StringBuilder ToXML()
    {
        System.Text.StringBuilder STB = new System.Text.StringBuilder();
        var STB_Esp = EspecificoToXML();
        STB.Append(base.ToXML());
        STB.Append(STB_Esp);
        return STB;
    }

    public override StringBuilder EspecificoToXML()
    {
        PTW_XML XMLEspecifico = new PTW_XML();
        XMLEspecifico.CrearNodo("AudioClip--T",AudioClipName);
        return XMLEspecifico.CrearNodoFinal("Esp");
    }

    public override void EspecificoFromXML(string Especifico)
    {
        PTW_XML XMLEspecifico = new PTW_XML(new StringBuilder(Especifico));
        string Final = XMLEspecifico.Nodo("AudioClip--T", "", "0", true);

        // A non-empty name with no clip marks the sound as missing; an empty name or a found clip
        // leaves the missing flag as it was.
        AudioClip= LUAPTW_Interprete.DameSonido(Final);
        if (Final != "" && AudioClip == null)
        {
            SonidoNoencontrado = true;
            NombreSonidoNoencontrado = Final;            
        }
    }

    public override StringBuilder ToLua(int indentacion)
    {
        System.Text.StringBuilder STB = base.ToLua(indentacion); ;
        if (AudioClip != null)
        {
            return STB.Append("playsound '" + AudioClipName + "';").Append(Environment.NewLine);
        }
        // For a missing "bang" this emits "-- Sonido no encontrado" and then "--playsound
        // 'bang';", each on its own line; the indentation comes before the first line only.
        return STB.Append("-- Sonido no encontrado").Append(Environment.NewLine).Append("--").Append("playsound '" + NombreSonidoNoencontrado + "';").Append(Environment.NewLine);
    }
}
