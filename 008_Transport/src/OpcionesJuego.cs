/*
 * Game option flags, all on by default with Pegi7. Attributes give each field a short name for
 * PTWXML, and ArgumentosSIXShareLink packs the same options into share links.
 */
using PorralCore;


public class OpcionesJuego
{
    [PTWXML_NameFieldInXML("J")]
    public bool CambiarJugador = true;

    [PTWXML_NameFieldInXML("A")]
    public bool UsarArmas = true;

    [PTWXML_NameFieldInXML("R")]
    public bool RomperObjetos = true;

    [PTWXML_NameFieldInXML("M")]
    public bool MatarGente = true;

    [PTWXML_NameFieldInXML("AR")]
    public bool AutoRun = true;

    [PTWXML_NameFieldInXML("P")]
    public PegiType Pegi = PegiType.Pegi7;

    [PTWXML_NameFieldInXML("PB")]
    public bool PaintBall = true;
}
