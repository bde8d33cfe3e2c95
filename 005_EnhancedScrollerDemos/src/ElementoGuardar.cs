/// <summary>
/// One item to upload: a type tag and two byte arrays whose lengths, with null counted as zero, sum
/// to BytesTotales.
/// </summary>
public class ElementoGuardar {
    public string Tipo = "";
    public string Contenido = "";
    public byte[] ContenidoBytes;
    public byte[] enviroment;
    public int BytesTotales => 
        (ContenidoBytes!=null?ContenidoBytes.Length:0)
        +(enviroment!=null?enviroment.Length:0)
        ;

}
