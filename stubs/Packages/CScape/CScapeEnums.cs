// Stand-in for CScape as the author modified it (namespace CScape): the element kinds and street sides
// the author's events and lists name (CScapeTipoElemento, CSCapeLadoCalle). Written from the scripts' calls.
namespace CScape
{
    public enum CScapeTipoElemento
    {
        Nada,
        Barrio,
        Edificio,
        EdificioFachada,
        EdificioRoof3,
        EdificioRoof4,
        EdificioTopRoof,
        Balcon,
        Anuncio,
        BusStop,
        DetalleCalle,
        DetallesCalle,
        DetalleTecho,
        Lago,
        Luz,
        arbol,
        BUILDING,
        DETAILS,
        Test,
    }

    public enum CSCapeLadoCalle
    {
        Izquierda,
        Derecha,
    }
}
