/*
 * Holds the presentation state the master broadcasts, namely uploader ID, PDF ID, screen-sharing
 * flag and page index, as a value type.
 */
using SolvotoCore;

//usada por el pdf  y por los chunks de la pantalla compartida
public struct SIXPPSync
{
    public long IDusuario;
    public long IDPdf;
    public bool SharingScreen;
    public int PaginaIndex;

    public byte[] ToBytes()
    {
        BytesWriterPTW W= new BytesWriterPTW();
        W.WriteBytes(IDusuario);
        W.WriteBytes(IDPdf);
        W.WriteBytes(SharingScreen);
        W.WriteBytes(PaginaIndex);
        return W.Bytes;
    }


    /// <summary>
    /// Reads fields in exactly the order ToBytes writes them; changing either method requires
    /// changing the other.
    /// </summary>
    public void FromBytes(byte[] data)
    {
        BytesReaderPTW R = new BytesReaderPTW(data);
        IDusuario = R.Long_Read();
        IDPdf = R.Long_Read();
        SharingScreen = R.Boolean_Read();
        PaginaIndex = R.Int_Read();
    }
}
