// Stand-in for the program's web server (it can't be had): what the server holds, in memory — the
// accounts, the scenes (Sixs) and their files, the store's assets and folders, lobbies, data sources,
// social links and notices, metaverses and promotions. Everything here was posted by a caller; nothing
// is seeded. Callers hold StubServer's lock while they read or change it.
using System;
using System.Collections.Generic;

namespace ProgramServerStub
{
    public sealed class Cuenta
    {
        public long Id;
        public string Usuario = "";
        /// <summary>The password as the program sends it (HelperNetWork.has.Encode64, opaque here).</summary>
        public string Pass = "";
        public string Email = "";
        public string NombrePublico = "";
        public string URLAvatar = "";
        /// <summary>The user's download-folder tree (AssetStore_ActualizarDirectorios), as posted.</summary>
        public string XmlDirDescargas = "";
        public int TipoUsuario;
        public int Pesetas;
        public int Diamantes;
        public string IDico = "", IDicoPadre = "", Importe = "";
        public DateTime Alta = DateTime.Now;
        public string Idioma = "en-US";
        public readonly HashSet<long> Siguiendo = new HashSet<long>();
        public readonly HashSet<long> Amigos = new HashSet<long>();
        /// <summary>Bought store items and the download folder (of XmlDirDescargas) each is in.</summary>
        public readonly Dictionary<long, string> Compras = new Dictionary<long, string>();
        public readonly List<long> Favoritos = new List<long>();
        /// <summary>Cart lines: store item and the currency chosen (0 pesetas, 1 diamantes).</summary>
        public readonly Dictionary<long, int> Carrito = new Dictionary<long, int>();
        /// <summary>The lobby the user is in (CrearLobby / unirselobyprivado), null when none.</summary>
        public Lobby Lobby;
    }

    public sealed class Escena
    {
        public string IDSix = "";
        public long IDUsuario;
        public string NombreCreador = "";
        public string Nombre = "";
        public string Descripcion = "";
        public bool Plantilla;
        public bool Publico = true;
        public bool Eliminado;
        public int Likes, DisLikes, Views;
        public long LongitudBytes, LongitudBytesEnviroment, MiniaturaKB;
        public string Version = "0";
        public string GameOptionsXml = "";
        public string Multimedia = "multimierda/";
        public DateTime Fecha = DateTime.Now;
        public DateTime Modificada = DateTime.Now;
        public readonly HashSet<long> Votantes = new HashSet<long>();
    }

    public sealed class Lobby
    {
        public long Id;
        public string IDSix = "";
        public string IDCreador = "";
        public string IDHost = "";
        public string IP = "";
        public string Puerto = "";
        public bool MetaversoPublico;
        public DateTime Fecha = DateTime.Now;
        public readonly HashSet<long> Usuarios = new HashSet<long>();

        public string ToXML()
        {
            return new Nodos()
                .Add("IDLobby_IDInstancia", Id)
                .Add("IdusuarioHost", IDHost)
                .Add("IDusuarioCreador", IDCreador)
                .Add("IP", IP)
                .Add("Puerto", Puerto)
                .Add("IDSIX", IDSix)
                .Add("Fecha", Fecha)
                .Add("MetaversoPublico", MetaversoPublico)
                .Envolver("LobbyConexion");
        }
    }

    /// <summary>A store item: an asset published with publicar.aspx, or a folder (CrearDirectorio).</summary>
    public sealed class ItemTienda
    {
        public long Id;
        public string IDBundle = "";
        public string IDAsset = "";
        public long IDDirectorioPadre;
        public bool EsDirectorio;
        public string Nombre = "";
        public string BundleFile = "";
        public string PathDB = "";
        public int TipoGameObject;
        public int mm;
        public float PrecioPesetas, PrecioDiamantes;
        public string Keywords = "";
        public string DescripcionEs = "", DescripcionEn = "";
        public string CRC = "";
        public string BuildTargetSufijo = "Windows";
        public string XMLAsset = "";
        public long IDPublicador;
        public string NombrePublicador = "";
        public string NombreTextura = "";
        public long TexturaBytes;
        public DateTime Fecha = DateTime.Now;
        public readonly Dictionary<long, Valoracion> Valoraciones = new Dictionary<long, Valoracion>();
    }

    public sealed class Valoracion
    {
        public long IDUsuario;
        public int Estrellas;
        public string Titulo = "";
        public string Texto = "";
        public string Idioma = "";
        public string Nombre = "";
        public string Pais = "";
        public DateTime Fecha = DateTime.Now;
    }

    /// <summary>A server notice (AvisoServidor): a friend invitation, a message, a new follower.</summary>
    public sealed class Aviso
    {
        public long Id;
        /// <summary>TipoAvisoServidor as its number.</summary>
        public int Tipo;
        public long Receptor;
        public long Emisor;
        public string NombreUsuarioManda = "";
        public string NombrePublicoManda = "";
        public string Mensaje = "";
        public DateTime Fecha = DateTime.Now;
        public bool Historico;
    }

    /// <summary>A friend request: pending until accepted (friends) or cancelled by the receiver (rejected).</summary>
    public sealed class Invitacion
    {
        public long De;
        public long Para;
        /// <summary>EstadoAceptacionAmistad: 1 pending, 2 accepted, 3 rejected.</summary>
        public int Estado = 1;
        public DateTime Fecha = DateTime.Now;
        public long IDAviso;
    }

    public sealed class Estado
    {
        public readonly List<Invitacion> Invitaciones = new List<Invitacion>();
        public readonly List<Cuenta> Cuentas = new List<Cuenta>();
        public readonly Dictionary<string, Escena> Escenas = new Dictionary<string, Escena>();
        /// <summary>Files served by path (lower case): scene files, covers, bundles, profile photos, flow maps, PDFs ...</summary>
        public readonly Dictionary<string, byte[]> Ficheros = new Dictionary<string, byte[]>();
        public readonly Dictionary<long, Lobby> Lobbies = new Dictionary<long, Lobby>();
        public readonly Dictionary<long, ItemTienda> Tienda = new Dictionary<long, ItemTienda>();
        /// <summary>Data-source records (DataSourceADD) by "idsix|idpropietario|iddatasource|idjugador".</summary>
        public readonly Dictionary<string, string> DataSources = new Dictionary<string, string>();
        public readonly List<Aviso> Avisos = new List<Aviso>();
        /// <summary>Published metaverses (PublicarMetaverso), their XML as posted, by IDSix.</summary>
        public readonly Dictionary<string, string> Metaversos = new Dictionary<string, string>();
        /// <summary>Running instances of the published metaverses (StubServer.InstanciaArrancada).</summary>
        public readonly List<InstanciaMetaverso> Instancias = new List<InstanciaMetaverso>();
        /// <summary>Published promotions (PublicarPromocion), their XML as posted, by IDSix.</summary>
        public readonly Dictionary<string, string> Promociones = new Dictionary<string, string>();
        /// <summary>Wins of the mini-games (AddVictoria), by user.</summary>
        public readonly Dictionary<long, int> Victorias = new Dictionary<long, int>();

        long m_Siguiente = 1000;

        /// <summary>A new id (accounts, lobbies, store items, notices ...).</summary>
        public long NuevoId() => ++m_Siguiente;

        public Cuenta CuentaPorId(long id) => Cuentas.Find(c => c.Id == id);

        public Cuenta CuentaPorId(string id)
        {
            long n;
            return long.TryParse((id ?? "").Trim(), out n) ? CuentaPorId(n) : null;
        }

        public Cuenta CuentaPorUsuario(string usuario)
        {
            if (string.IsNullOrEmpty(usuario)) return null;
            return Cuentas.Find(c => string.Equals(c.Usuario, usuario.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public Cuenta CuentaPorEmail(string email)
        {
            if (string.IsNullOrEmpty(email)) return null;
            return Cuentas.Find(c => string.Equals(c.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The key of a file path: lower case, '/' separators, no repeated '/' (the scripts write "multimierda//name").</summary>
        public static string Clave(string ruta)
        {
            string r = (ruta ?? "").Replace('\\', '/').ToLowerInvariant();
            while (r.Contains("//")) r = r.Replace("//", "/");
            if (!r.StartsWith("/")) r = "/" + r;
            return r;
        }

        public void GuardarFichero(string ruta, byte[] datos)
        {
            if (datos == null) return;
            Ficheros[Clave(ruta)] = datos;
        }

        public byte[] DameFichero(string ruta)
        {
            byte[] b;
            return Ficheros.TryGetValue(Clave(ruta), out b) ? b : null;
        }

        public void BorrarFichero(string ruta) => Ficheros.Remove(Clave(ruta));

        /// <summary>The folder of a scene's files: /six/presentaciones/{user}/sixs/{idsix}/.</summary>
        public static string CarpetaEscena(long idUsuario, string idSix) => "/six/presentaciones/" + idUsuario + "/sixs/" + idSix + "/";
    }
}
