/*
 * Struct carrying the active user count, written as a UA node inside an MDI node and read back by
 * FromXML.
 */
using PorralCore;
using System;
 
using System.Text;


public struct MensajeDatosInstancia
{
    public int UsuariosActivos;
    

    public  StringBuilder ToXML()
    {
        PTW_XML TM = new PTW_XML();
        TM.CrearNodo("UA", UsuariosActivos, true);
        return TM.CrearNodoFinal("MDI", TM.XML);
    }
    public  void FromXML(String xml)
    {
        PTW_XML TM = new PTW_XML(xml);
        UsuariosActivos = TM.Nodo("UA").ToINT();
    }
}
