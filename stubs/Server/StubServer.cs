// Stand-in for the program's web server (it can't be had): a plain server on loopback that answers
// the endpoints the scripts call, in the form their parsing code reads, from what callers posted.
// Alone: dotnet run --project stubs/Server -- --port 5080   (then PROGRAM_SERVER=http://127.0.0.1:5080)
// In-process: var s = StubServer.Start(port: 0); ... s.Url ...; s.Stop();   (s.Estado holds the data, under s.Lock)
// Nothing is seeded: accounts, scenes, store items ... exist once a caller posts them.
//
// Routing is by path only, case-insensitive (PROGRAM_SERVER replaces scheme+host+port of every URL the
// engine stand-in fetches). Fields are read from the query string and the posted form (urlencoded or
// multipart); most are Base64 (Encode64) and are decoded, plain numbers are read as sent. "b64(x)" below
// is Base64 of the UTF-8 text x.
//
// Endpoints (path under /formularios/ unless it starts with /six/) — caller(s) — answer:
//  account/adduser/crearcuenta.aspx      CrearUsuarioController.CrearUsuario_click     OK#b64(user (email)) | b64(message)
//  account/adduser/usuariolibre.aspx     CrearUsuarioController.ComprobarUsuarioLibre  OK#b64(user) (free) | KO#b64(msg)
//  account/adduser/correolibre.aspx      CrearUsuarioController.ComprobarCorreoLibre   OK#b64(email) (free) | KO#b64(msg)
//  account/adduser/recoverychangepassword.aspx  RecuperarPasswordController            OK#b64(msg) | KO#b64(msg)  (mail kept in Correos)
//  account/loginescritorio2.aspx         helperPTW.Loguearse -> Ologin.Logueado        OK#id#..27 fields..  | KO#code#message (rs[2] shown)
//  account/adduser/dameavatarrandom.aspx PreferenciasUsuarioController                 OK#b64(an avatar URL saved by another account) | KO#b64(msg)
//  account/social/updateavatarinfo.aspx  PreferenciasUsuarioController                 OK#b64(id)
//  account/guardarfoto_profile.aspx      PreferenciasUsuarioController (File1)         OK#.. ; photo at /six/presentaciones/{id}/profile/profile_{b64 id}.jpg
//  account/guardar.aspx                  guardando_UI (ficheroZip, ficheroEnviroment, JPG)  OK#{idsix}; files {idsix}.sixmm/.sixlandz/.jpg
//  account/social/buscarsix1.aspx        RecientesController.RecientesOK               OK#b64(<Paginador>..<SIX>..</SIX>..<Promociones><Promo>..)
//  account/social/damesixinfo.aspx       RecientesController.AutoCargarSIX, Pb_ObjectPropiedadesController  OK#b64(SIX xml) | KO#b64(msg)
//  account/eliminar.aspx                 RecienteItemController.EliminarAsync          OK#APapelera | OK#Recovery | OK#Deleted | KO#msg
//  account/social/votacion.aspx          RecienteItemController.LikeWeb/DisLikeWeb     OK#1 (OK#0 second vote)
//  account/social/hacerpublico.aspx      RecienteItemController.Publico_click          OK#b64(1|0) | KO#b64(msg)
//  estadisticasuso/sixcargado.aspx, estadisticasuso/crearexperienciaclick.aspx  cargando_UI, RecientesController  OK (counters)
//  account/guardarcancion.aspx           GestorCancionesPTW.MandarCancion (theFile)    OK#name; file in the scene's media folder
//  account/guardarfoto.aspx              FilePicker_UI.MandarImagen (File1)            OK#name; file in the scene's media folder
//  assets/publicar.aspx                  PublicarFicheroMM_Controller (File1, foto)    OK#b64(IDbundle) | KO#b64(msg)
//  assets/publicarscreenshot.aspx        FotosParaTiendaControler (PNG)                OK#b64(photo name) | KO#b64(msg)
//  account/assetstore.aspx, account/assetstore__descargas1.aspx  AssetStoreController.CrearListaTiles  OK#b64(<Paginador>..<Asset>..)
//  account/assetstorexml.aspx            AssetStoreController, LoadMeshMakerFile, Store_PreviewAudioController  OK#b64(XMLAsset#bundlesPTW#<bundle>..) | KO#b64(msg)
//  assets/creardirectorio.aspx, assets/renamedirectorio.aspx  AssetStoreController     OK#b64(OK#id)
//  account/assetstoreupdatedescripcion|updatetag|updateprecio|moveradirectorio.aspx  AssetStoreController  OK#n | KO#b64(msg)
//  account/assetstore_rutadirectorio.aspx  AssetStoreController.CargarDirecotyTree     OK#b64(<dir><n/><ida/><iddp/></dir>..)
//  account/assetstoreaddcarrito.aspx     SeleccionarTipoMonedaController               b64(OK#count | KO#msg)   (reply Base64-decoded by the caller)
//  account/assetstoreaddfavoritos.aspx, account/assetstorecomprado.aspx  MasInformacionAssetController  b64(OK#.. | OK#comprado | OK#pendiente | KO#..)
//  account/assetstore_comprar1.aspx      CarritodelaCompraController.Comprar           OK#b64(OK#pesetas#diamantes | FaltaDinero#pesetas#diamantes)
//  account/assetstore_actualizardirectorios.aspx, account/assetstore__cambiardirectorio.aspx  AssetStoreController  OK
//  account/valorarasset.aspx, account/valorarasset_recuperar.aspx  ValorarController   b64(OK#<e1>..<valoracion>) / b64(OK#<e><f><t><tl>)
//  account/valoracionrecuperarvaloraciones.aspx  MasInformacionAssetController         b64(OK#<Totales>..<Paginador>..<review>..)
//  account/social/buscarusuario.aspx     PanelAmigosController, PanelCentroUsuariosController  OK#b64(<Amigos><Tipo>F</Tipo><Amigo>..)
//  account/social/enviarmensaje.aspx, follow/empezaraseguir.aspx, follow/dejardeseguir.aspx,
//  enviarinvitacion.aspx (OK#b64(RespuesSolicitudAmistad)), elimiarpeticion.aspx, eliminaramigo.aspx  PanelOpcionesProfileController  OK.. | KO#msg
//  account/social/invitacionaceptar|invitacioncancel|invitacionmasinfo|archivarmensaje.aspx  NotificacionItemController  OK
//  account/social/dameavisos.aspx        AvisosServidorObtener.AvisosOK                OK#b64(<Avisos><Item>..)#b64(EstadisticasFollowers)
//  account/social/damenavisospendientes.aspx  AvisosServidorObtener                    OK#b64(count)#b64(EstadisticasFollowers)
//  account/lobby/crearlobby.aspx, account/lobby/unirselobyprivado.aspx  LobbyManagerMIMENIX  OK#b64(<LobbyConexion>..) | KO#msg
//  account/lobby/exitlobby.aspx          HelperNetWork.ExitLobbyServer                 OK
//  account/lobby/damelobbyconexion.aspx  PanelOpcionesProfileController                OK#b64(<LobbyConexion>.. or "")
//  account/lobby/guardarpdfpresentacion.aspx  SIXPPEditorController (File1)            OK#b64(id); /six/presentaciones/{u}/planos/{id}.pdf
//  account/database/datasourceadd.aspx   Canvas2DSIX.SendDataSource                    OK
//  account/database/datasourcedamedatos.aspx  DataSourcePTW.CargarDatosUser            OK#b64(records)
//  account/database/datasourcedameusuarios.aspx  DataSource_EditorController           OK#b64(<Fic><id/><N--T/></Fic>..)
//  account/planos/guardarfluidmap.aspx, account/planos/eliminarfluidmap.aspx  WaterSystemKiptoFX_PTW, WaterSystemKriptoManager  OK | KO#b64(msg)
//  metaversos/damepresupuestometaverso.aspx, metaversos/publicarmetaverso.aspx  PanelPublicarMetaversoController  OK#b64(<MVD>..) | KO..
//  metaversos/entrarenmetaverso.aspx     MetaversoController                           OK#b64(<MVD>.. with a running instance (InstanciaArrancada) as MIDat) | KO#msg
//  account/promociones/damepromocion|publicarpromocion|despublicar.aspx  PanelCrearPromocionController, PanelPublicarMetaversoController  OK#b64(xml) | KO#2 | KO#1
//  updates/checkupdate.aspx              CintaMain_MeshEditor.CheckUpdates             OK#b64(Actualizado)
//  account/minijuegos/addvictoria.aspx   WinnerScreenController                        OK
//  any other path                        files uploaded above (scenes, covers, media, bundles, photos, flow maps, PDFs)  bytes | 404
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ProgramServerStub
{
    /// <summary>An answer: text (UTF-8) or bytes, with its HTTP status.</summary>
    public sealed class Respuesta
    {
        public int Status = 200;
        public byte[] Cuerpo = new byte[0];
        public string Tipo = "text/plain; charset=utf-8";

        public static Respuesta Texto(string t) => new Respuesta { Cuerpo = Encoding.UTF8.GetBytes(t ?? "") };

        public static Respuesta Bytes(byte[] b, string tipo = "application/octet-stream") => new Respuesta { Cuerpo = b ?? new byte[0], Tipo = tipo };

        public static Respuesta NoEncontrado(string ruta) => new Respuesta { Status = 404, Cuerpo = Encoding.UTF8.GetBytes("Not found: " + ruta) };

        public string ComoTexto => Encoding.UTF8.GetString(Cuerpo);
    }

    public sealed partial class StubServer
    {
        /// <summary>Everything the server holds (take Lock to read it from outside while it runs).</summary>
        public readonly Estado Estado = new Estado();
        public readonly object Lock = new object();

        /// <summary>The base URL, e.g. "http://127.0.0.1:5080" (what PROGRAM_SERVER should be set to).</summary>
        public string Url { get; private set; }
        public int Port { get; private set; }

        /// <summary>
        /// TipoUsuario given to accounts made with CrearCuenta.aspx (2 = NormalUser, 4 = DeveloperUser,
        /// 16 = DeveloperSIX ...). The program can't choose it; a real server keeps it per account.
        /// </summary>
        public int TipoNuevasCuentas = 2;

        /// <summary>Each request, "METHOD /path -> status", for tests and the console.</summary>
        public event Action<string> Registro;

        readonly Dictionary<string, Func<Peticion, Respuesta>> m_Rutas = new Dictionary<string, Func<Peticion, Respuesta>>(StringComparer.OrdinalIgnoreCase);
        WebApplication m_App;

        public StubServer()
        {
            RegistrarCuentas();
            RegistrarEscenas();
            RegistrarTienda();
            RegistrarSocial();
            RegistrarLobbies();
            RegistrarVarios();
        }

        void Ruta(string ruta, Func<Peticion, Respuesta> manejador) => m_Rutas[ruta.ToLowerInvariant()] = manejador;

        /// <summary>The paths the server answers (the .aspx endpoints; files are served by path besides).</summary>
        public IEnumerable<string> Rutas => m_Rutas.Keys.OrderBy(k => k);

        /// <summary>Starts a server on 127.0.0.1 (port 0: a free port). Url holds its base address.</summary>
        public static StubServer Start(int port = 0, int tipoNuevasCuentas = 2)
        {
            var s = new StubServer { TipoNuevasCuentas = tipoNuevasCuentas };
            s.Iniciar(port);
            return s;
        }

        void Iniciar(int port)
        {
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(o =>
            {
                o.Listen(IPAddress.Loopback, port);
                o.Limits.MaxRequestBodySize = null;
            });
            m_App = builder.Build();
            m_App.Run(Atender);
            m_App.StartAsync().GetAwaiter().GetResult();
            var direcciones = m_App.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>();
            string url = direcciones.Addresses.First();
            Url = url.TrimEnd('/').Replace("[::1]", "127.0.0.1").Replace("localhost", "127.0.0.1");
            Port = new Uri(Url).Port;
        }

        public void Stop()
        {
            if (m_App == null) return;
            try { m_App.StopAsync().GetAwaiter().GetResult(); } catch (Exception) { }
            try { ((IDisposable)m_App).Dispose(); } catch (Exception) { }
            m_App = null;
        }

        public override string ToString() => Url;

        async Task Atender(HttpContext ctx)
        {
            Respuesta r;
            string ruta = ctx.Request.Path.Value ?? "/";
            try
            {
                Peticion p = await Peticion.Leer(ctx).ConfigureAwait(false);
                r = Responder(p);
            }
            catch (Exception e)
            {
                r = new Respuesta { Status = 500, Cuerpo = Encoding.UTF8.GetBytes("Server error: " + e.Message) };
            }
            Registro?.Invoke(ctx.Request.Method + " " + ruta + " -> " + r.Status);
            ctx.Response.StatusCode = r.Status;
            ctx.Response.ContentType = r.Tipo;
            ctx.Response.ContentLength = r.Cuerpo.Length;
            await ctx.Response.Body.WriteAsync(r.Cuerpo, 0, r.Cuerpo.Length).ConfigureAwait(false);
        }

        /// <summary>Answers one request (also usable in-process, without HTTP).</summary>
        public Respuesta Responder(Peticion p)
        {
            lock (Lock)
            {
                Func<Peticion, Respuesta> h;
                string ruta = Estado.Clave(p.Ruta);
                if (m_Rutas.TryGetValue(ruta, out h)) return h(p);
                // Any other path: a file a caller uploaded (scene, cover, bundle, photo, flow map, PDF ...).
                byte[] b = Estado.DameFichero(ruta);
                if (b != null) return Respuesta.Bytes(b, TipoMime(p.Ruta));
                return Respuesta.NoEncontrado(p.Ruta);
            }
        }

        static string TipoMime(string ruta)
        {
            if (ruta.EndsWith(".jpg") || ruta.EndsWith(".jpeg")) return "image/jpeg";
            if (ruta.EndsWith(".png")) return "image/png";
            if (ruta.EndsWith(".pdf")) return "application/pdf";
            if (ruta.EndsWith(".txt")) return "text/plain";
            return "application/octet-stream";
        }

        /// <summary>dotnet run --project stubs/Server -- [--port 5080] [--account-type 2]</summary>
        public static int Main(string[] args)
        {
            int port = 5080, tipo = 2;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--account-type" && i + 1 < args.Length) tipo = int.Parse(args[++i]);
                else if (args[i] == "--help" || args[i] == "-h")
                {
                    Console.WriteLine("Stand-in web server of the program. Options: --port N (0 = any free port; default 5080), --account-type N (TipoUsuario of new accounts; default 2).");
                    return 0;
                }
            }
            StubServer s = Start(port, tipo);
            s.Registro += l => Console.WriteLine(l);
            Console.WriteLine("Stand-in server listening on " + s.Url + "  (set PROGRAM_SERVER=" + s.Url + "). Ctrl+C stops it.");
            var fin = new System.Threading.ManualResetEventSlim();
            Console.CancelKeyPress += (o, e) => { e.Cancel = true; fin.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (o, e) => fin.Set();
            fin.Wait();
            s.Stop();
            return 0;
        }
    }
}
