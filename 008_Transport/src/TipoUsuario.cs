/// <summary>
/// Tipo de usuario que accede al metaverso.
/// </summary>
public enum TipoUsuario
{
    /// <summary>
    /// GuestUser is 0, so it cannot be tested as a bit. The other values are distinct powers of
    /// two.
    /// </summary>
    GuestUser = 0, //Usuario tipo GUEST.
    NormalUser = 2, //Usuario normal.
    DeveloperUser = 4, //Usuario tipo desarrollador.
    DeveloperCanario = 8, //Usuario tipo desarrollador Canario.
    DeveloperSIX = 16, //Usuario tipo desarrollador SIX.
    Agencia = 32, //Usuario tipo agencia.
}
