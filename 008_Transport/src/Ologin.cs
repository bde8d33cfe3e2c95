/*
 * Static session state for the logged-in user. Logueado parses the server's '#'-separated login
 * reply and fills in identity, cloud server, prices, balances, profile and user type. It then
 * registers the profile with ProfilesData, sets the localization language and number separators,
 * and raises LogueadoEvent. Setting IDUsuario also pushes the numeric id to HelperNetWork, and
 * switches to guest when the id is "0" or empty. The permission properties derive from UserType,
 * RecienteItem_Data is created on first read from the current login, and the helpers turn bad
 * input into 0, false or "".
 */
using PorralCore;
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
public static class Ologin
{
    public delegate void NoArgumentos();
    public static event NoArgumentos LogueadoEvent;
    public static PTWZoom AutoSave;

    #region CAMPOS A INICIALIZAR
    public static ProfileIconData ProfileIconData;

    public static string IdiomaActual;
    public static string IdiomaActual_CurrentCultureCodeDisplay;
    public static string IdiomaActual_CurrentCultureCode;
    private static string Lenguaje;
    private static string _idusuario = "0";
    /// <summary>
    /// Only "0" or "" change UserType here (to GuestUser); other ids leave it as it was, which is
    /// why Logueado sets UserType afterwards.
    /// </summary>
    public static string IDUsuario { get => _idusuario; set { _idusuario = value; if ((_idusuario == "0") || (_idusuario == "")) { UserType = TipoUsuario.GuestUser; }; HelperNetWork.IDUsuario = _idusuario.ToLong(); } }



    /// <summary>
    /// DeveloperSIX maps to 1, DeveloperCanario to 2, and every other type, including unknown
    /// values, to 3.
    /// </summary>
    public static int TipoPublicacionByTipoUser { get { switch (UserType) { case (TipoUsuario.GuestUser): return 3; case (TipoUsuario.NormalUser): return 3; case (TipoUsuario.DeveloperUser): return 3; case (TipoUsuario.DeveloperCanario): return 2; case (TipoUsuario.DeveloperSIX): return 1; case (TipoUsuario.Agencia): return 3; default: return 3; } } }
    /// <summary>
    /// Tests only "0", so an empty id gives GuestUser as UserType while this property stays false.
    /// </summary>
    public static bool EsGuestUser { get { return IDUsuario == "0"; } }
    public static string URLAvatar = "";
    public static string NombrePublico = "";
    public static float AudioMinDistance = 2f;
    public static float AudioMaxDistance = 3f;
    public static Emociones Emociones = new Emociones();
    public static bool Administrador = false;
    public static bool Asesor = false;



    private static bool _SuperUsuario = false; // Super usuario es un cliente al que se la asignado un asesor

    public static bool SuperUsuario { get { return _SuperUsuario; } set { _SuperUsuario = value; } }     // Cliente Premiun que fidelizaremos
    public static string IDAsesor = "";
    public static string TelefonoAsesor = "";
    public static string IDAgente = "";
    public static string NombreUsuario_Login = "";
    public static string NombreAgente = "";
    public static string pwd = "";
    public static bool mvarLogueado = false;
    public static bool AutoLogin = false;            // No mostraremos el panel de login en caso de ser igual a true    
    public static bool NoMostrarMensaje = false;
    public static string Cloud_servidor = "";
    public static bool MayorEdad = true;
    public static bool ViolenciaMaxima = true;
    public static int Cloud_Puerto = 8888;
    public static bool TabletPC = false;
    public static decimal Precio = 0;
    public static decimal PrecioEmpresaAdicional = 0;
    public static string mensaje = "";
    public static string Asesor_NombreCliente = "";
    public static string Asesor_NombreEmpresa = "";
    public static string UltimaEscena = "";
    public static OPreferencias Preferencias = new OPreferencias();
    public static string Estado = "";
    public static decimal EstadoActivacion = 4;
    public static string MensajeError = "";
    public static int Pesetas = 0;
    public static int Diamantes = 0;
    public static Texture2D Textura = null;
    public static float PorcentajeMaximoDragKey = 0.1f;

    public static CultureInfo cultureInfo;
    public static string PaisISOCode_3166_1;
    public static string XML_dirdescargas;

    public static string DecimalSeparator, GroupSeparator;

    public static TipoUsuario UserType = TipoUsuario.NormalUser;
    public static RegionesMetaversos Region = RegionesMetaversos.España;

    #endregion

    private static RecienteItem_Data _RecienteItem_Data;

    // Debe de estar adaptado al usuario
    internal static bool PuedeGuardar()
    {
        // En caso de ser el logueado al usuario que lo creo o si no no se ha creado un perfil principal edatado a un usuario
        if (RecienteItem_Data.Plantilla)
        {
            _RecienteItem_Data.MakeOwnerToLoguinUser();
        }

        // Saving is allowed only when the recent item's IDusuario equals the current login id; a
        // template item is first passed to MakeOwnerToLoguinUser.
        bool Guardar = IDUsuario == RecienteItem_Data.IDusuario;
        return Guardar;
    }
    public static RecienteItem_Data RecienteItem_Data
    {
        get
        {
            // The getter never returns null: the first read builds a fresh item bound to the
            // current login.
            if (_RecienteItem_Data == null)
            {
                RecienteItemData_Clear();
            }
            return _RecienteItem_Data;
        }

        set
        {
            _RecienteItem_Data = value;
        }
    }
    /// <summary>
    /// Developer types and Agencia can create; only DeveloperSIX and Agencia can promote or
    /// publish, as in the next two properties.
    /// </summary>
    public static bool PuedeCrearExperiencias { get { return UserType == TipoUsuario.DeveloperCanario || UserType == TipoUsuario.DeveloperUser || UserType == TipoUsuario.DeveloperSIX || UserType == TipoUsuario.Agencia; } }
    public static bool PuedePromocionarExperiencias { get { return UserType == TipoUsuario.DeveloperSIX || UserType == TipoUsuario.Agencia; } }

    public static bool PuedePublicarMetaversos { get { return UserType == TipoUsuario.DeveloperSIX || UserType == TipoUsuario.Agencia; } }

    #region Vacio 

    public static void RecienteItemData_Clear()
    {
        // Every clear gives the item a new IDSix1 key from PTW_XML, so two clears never share an
        // id within the shown logic's intent of one item per call.
        _RecienteItem_Data = new RecienteItem_Data();
        _RecienteItem_Data.NombreUsuario_Login = Ologin.NombreUsuario_Login;
        _RecienteItem_Data.IDusuario = Ologin.IDUsuario;
        _RecienteItem_Data.IDSix1 = PTW_XML.DameKeyNumerica_SuperFast_Int64().ToString();
    }
    #endregion
    /// <summary>
    /// On success the reply needs at least 27 '#' fields (indexes 0–26, some unused), or an index
    /// exception leaves the login half-applied; on failure MensajeError is taken from field 2.
    /// </summary>
    static public bool Logueado(string r)
    {
        string[] rs = r.Split("#".ToCharArray());
        if (rs[0] == "OK")
        {
            // Created once and reused across logins, so the same instance is refilled at FromXML
            // below and is the one stored in ProfilesData.
            if (ProfileIconData == null) ProfileIconData = new ProfileIconData();

            AutoSave = new PTWZoom(0, 1, 1800f, EaseType.linear , false);

            // Goes through the property setter, so HelperNetWork.IDUsuario is updated too.
            IDUsuario = rs[1];

            pwd = rs[1] + "_PASSWORD_SUFFIX";

            Cloud_servidor = rs[2];
            // An empty port field falls back to 14920.
            Cloud_Puerto = (rs[3] != "") ? rs[3].ToINT() : 14920;

            // ToBool accepts only "1" or "-1" as true.
            Asesor = ToBool(rs[5]);
            IDAsesor = rs[6];
            // Parsed with the invariant culture, so "12.50" gives 12.50 whatever the user's
            // locale; unparseable text gives 0.
            Precio = ToDecimal(rs[7]);
            PrecioEmpresaAdicional = ToDecimal(rs[8]);

            NombreUsuario_Login = Decode64toString(rs[9]);

            TelefonoAsesor = rs[10];

            mensaje = rs[11];
            UltimaEscena = rs[16];

            if (!Asesor)
            {
                SuperUsuario = Asesor;
            }
            else
            {
                SuperUsuario = Asesor;
            }
            EstadoActivacion = ToDecimal(rs[13]);
            Lenguaje = rs[17];
            Pesetas = ToINT(rs[18]);
            Diamantes = ToINT(rs[19]);
            PaisISOCode_3166_1 = rs[20];
            XML_dirdescargas = Decode64toString(rs[21]);
            URLAvatar = rs[23];
            NombrePublico = Decode64toString(rs[24]);
            // When the decoded public name is empty, for example after bad base64, the login name
            // is used.
            NombrePublico = (NombrePublico == "") ? NombreUsuario_Login : NombrePublico;

            ProfileIconData.FromXML(rs[25].Decode64toString());
            // Set after IDUsuario, so it overrides the guest type that the setter may have
            // applied.
            UserType = (TipoUsuario)rs[26].Decode64toString().ToINT();

            // Replaces any cached profile with the same IDusuario.
            ProfilesData.Add(ProfileIconData);

            I2.Loc.LocalizationManager.CurrentLanguageCode = Lenguaje;
            // Keeps only the part before '-', e.g. "es-ES" gives IdiomaActual "es".
            IdiomaActual = I2.Loc.LocalizationManager.CurrentLanguageCode.Split("-".ToCharArray())[0];
            IdiomaActual_CurrentCultureCode = I2.Loc.LocalizationManager.CurrentLanguageCode;
            IdiomaActual_CurrentCultureCodeDisplay = I2.Loc.LocalizationManager.CurrentLanguageCode;

            // CultureInfo.GetCultureInfo throws for an unknown name, which escapes Logueado before
            // LogueadoEvent is raised.
            cultureInfo = CultureInfo.GetCultureInfo(Lenguaje);

            DecimalSeparator = cultureInfo.NumberFormat.NumberDecimalSeparator;
            GroupSeparator = cultureInfo.NumberFormat.NumberGroupSeparator;

            // Raised only after all session fields, language and separators are set.
            if (LogueadoEvent != null) LogueadoEvent();
            return true;
        }
        else
        {
            try
            {
                // A reply with fewer than three fields leaves MensajeError unchanged.
                MensajeError = rs[2];
            }
            catch (Exception)
            {
            }

            return false;
        }

    }

    /// <summary>
    /// Every "G" becomes the group separator and every "d" the decimal separator, e.g. with es-ES
    /// "#G##0d00" becomes "#.##0,00"; letters in literal text are replaced as well. This relies on
    /// separators set by Logueado.
    /// </summary>
    public static string DevolverFormatoNumerico(string FormatoRaw)
    {
        FormatoRaw = FormatoRaw.Replace("G", GroupSeparator);
        FormatoRaw = FormatoRaw.Replace("d", DecimalSeparator);
        return FormatoRaw;
    }
    static decimal ToDecimal(string valor)
    {
        try
        {
            return Convert.ToDecimal(valor, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return 0;
        }
    }


    /// <summary>
    /// Only "1" and "-1" count as true; null, "true" and anything else give false.
    /// </summary>
    static bool ToBool(string valor)
    {
        if (valor == "1" || valor == "-1")
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// "NaN", a non-numeric string or an overflow gives 0 instead of an exception; parsing uses the
    /// current culture.
    /// </summary>
    internal static int ToINT(string p)
    {
        try
        {
            if (p == "NaN") return 0;

            return Convert.ToInt32(p);
        }
        catch (Exception)
        {
            return 0;
        }
    }


    public static string Decode64toString(string base64Encoded)
    {


        try
        {
            // Returns "" without decoding for empty input; invalid base64 is logged and also gives
            // "".
            if (base64Encoded == "") return "";

            return BytetoString(Convert.FromBase64String(base64Encoded));
        }
        catch (Exception e)
        {
            DebugPTW.Log(e.Message);
            return "";
        }
    }
    public static string BytetoString(byte[] data)
    {
        // Bytes are read as UTF-8.
        return Encoding.UTF8.GetString(data);
    }
}
