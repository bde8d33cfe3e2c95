/*
 * Data for a Lua break statement: it cannot run asynchronously, stores only the base fields in
 * XML, and emits the base indentation followed by "break;" and a newline.
 */
using System;
using System.Text;

public class Sentencia_Break_Data : SentenciaData
{
    public Sentencia_Break_Data()
    {
        TipoSentencia = TipoSentencia.Break;
        PuedeSerAsincrona = false;
    }
    public override void FromXML(StringBuilder xml, ClaseBasix ClaseBasixPadre)
    {
        base.FromXML(xml, ClaseBasixPadre);
    }

    public override StringBuilder ToXML()
    {
        System.Text.StringBuilder STB = new System.Text.StringBuilder();        
        return base.ToXML();
    }
    public override System.Text.StringBuilder ToLua(int indentacion)
    {
        return base.ToLua(indentacion).Append("break;").Append(Environment.NewLine);
    }
}
