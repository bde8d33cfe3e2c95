/// <summary>
/// Static facade over one shared ArgumentosSIXShareLink instance. Every method and property except
/// ExistenArgumentos forwards straight to that instance, so all callers read and write the same
/// argument state. Loading, clearing and disposal all go through it.
/// </summary>
public static class ArgumentosSIX
{
    /// <summary>
    /// Created by the static field initializer when the class is first used and never reassigned,
    /// so calls made after Dispose still reach this same object.
    /// </summary>
    static ArgumentosSIXShareLink ShareLink = new ArgumentosSIXShareLink();
    public static void CargarArgumentos()
    {
        ShareLink.CargarArgumentos();
    }

    /// <summary>
    /// Passes the instance's bool result through unchanged; what counts as success is decided by
    /// the shared instance.
    /// </summary>
    public static bool CargarArgumentos(string text)
    {
        return ShareLink.CargarArgumentos(text);
    }

    public static void Clear()
    {
        ShareLink.Clear();
    }

    public static void Dispose()
    {
        ShareLink.Dispose();
    }

    /// <summary>
    /// ExistenArgumentos lives on the facade itself and is not forwarded to the shared instance, so
    /// Clear does not reset it here. SharedLink is the link built from the shared instance's values
    /// (ShareLinkController sets them, then shows it).
    /// </summary>
    public static bool ExistenArgumentos;
    public static string SharedLink => ShareLink.Texto;
    public static string IDusuario
    {
        get
        {
            return ShareLink.IDusuario;
        }

        set
        {
            ShareLink.IDusuario = value;
        }
    }

    public static string IDSix1
    {
        get
        {
            return ShareLink.IDSix1;
        }

        set
        {
            ShareLink.IDSix1 = value;
        }
    }

    public static bool LoginasGuest
    {
        get
        {
            return ShareLink.LoginasGuest;
        }

        set
        {
            ShareLink.LoginasGuest = value;
        }
    }

    public static bool CrearNuevaEscena
    {
        get
        {
            return ShareLink.CrearNuevaEscena;
        }

        set
        {
            ShareLink.CrearNuevaEscena = value;
        }
    }

    #region Lite
    /// <summary>
    /// Forwards both ids to the shared instance and returns its string unchanged; the stored
    /// IDusuario and IDSix1 properties are not consulted here.
    /// </summary>
    public static string ShareLinkLite(string IDusuario, string iDSix1)
    {
        return ShareLink.ShareLinkLite(IDusuario, iDSix1);
    }

    public static bool CargarEscena
    {
        get
        {
            return ShareLink.CargarEscena;
        }

        set
        {
            ShareLink.CargarEscena = value;
        }
    }

    public static OpcionesJuego OpcionesJuego
    {
        get
        {
            return ShareLink.OpcionesJuego;
        }

        set
        {
            ShareLink.OpcionesJuego = value;
        }
    }
    #endregion Lite
}
