/*
 * Data for a Lua return statement: it cannot run asynchronously, stores only the base fields in
 * XML, and emits the base indentation followed by "return;" and a newline.
 */
using System.Text;
using System;

public class Sentencia_Return_Data : SentenciaData
{
    public Sentencia_Return_Data()
    {
        TipoSentencia = TipoSentencia.Return;
        PuedeSerAsincrona = false;
    }
    public override void FromXML(StringBuilder xml, ClaseBasix ClaseBasePadre)
    {
        base.FromXML(xml, ClaseBasePadre);
    }

    public override StringBuilder ToXML()
    {
        System.Text.StringBuilder STB = new System.Text.StringBuilder();        
        return base.ToXML();
    }
    public override System.Text.StringBuilder ToLua(int indentacion)
    {
        return base.ToLua(indentacion).Append("return;").Append(Environment.NewLine);
    }
}
