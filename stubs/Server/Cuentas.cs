// Stand-in for the program's web server (it can't be had): accounts — creation (CrearCuenta,
// usuariolibre, correolibre), password recovery, the desktop login (loginescritorio2, parsed by
// Ologin.Logueado), the profile (avatar URL, public name, profile photo).
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProgramServerStub
{
    /// <summary>A mail the server would have sent (password recovery); kept so a test can read it.</summary>
    public sealed class Correo
    {
        public string Para = "";
        public string Asunto = "";
        public string Cuerpo = "";
    }

    public sealed partial class StubServer
    {
        /// <summary>The mails the server would have sent.</summary>
        public readonly List<Correo> Correos = new List<Correo>();

        void RegistrarCuentas()
        {
            // CrearUsuarioController: user, email, Nombrepublico, IDico, IDicopadre, Importe (Base64), pass
            // (HelperNetWork.has.Encode64, sent as is). OK: "OK#<b64 text>"; else the whole reply is Base64.
            Ruta("/formularios/account/adduser/crearcuenta.aspx", p =>
            {
                string usuario = p.Texto("user").Trim();
                string email = p.Texto("email").Trim();
                if (usuario == "") return Respuesta.Texto(Peticion.Encode64("The user name is empty"));
                if (p.Crudo("pass") == "") return Respuesta.Texto(Peticion.Encode64("The password is empty"));
                if (Estado.CuentaPorUsuario(usuario) != null) return Respuesta.Texto(Peticion.Encode64("The user name '" + usuario + "' already exists"));
                if (email != "" && Estado.CuentaPorEmail(email) != null) return Respuesta.Texto(Peticion.Encode64("The email '" + email + "' already exists"));
                var c = new Cuenta
                {
                    Id = Estado.NuevoId(),
                    Usuario = usuario,
                    Pass = p.Crudo("pass"),
                    Email = email,
                    NombrePublico = p.Texto("Nombrepublico"),
                    IDico = p.Texto("IDico"),
                    IDicoPadre = p.Texto("IDicopadre"),
                    Importe = p.Texto("Importe"),
                    TipoUsuario = TipoNuevasCuentas,
                };
                Estado.Cuentas.Add(c);
                return Respuesta.Texto("OK#" + Peticion.Encode64(usuario + " (" + email + ")"));
            });

            // CrearUsuarioController.UsuarioLibreOK: "OK..." when free, anything else when taken.
            Ruta("/formularios/account/adduser/usuariolibre.aspx", p =>
            {
                string usuario = p.Texto("user").Trim();
                bool libre = usuario != "" && Estado.CuentaPorUsuario(usuario) == null;
                return Respuesta.Texto(libre ? "OK#" + Peticion.Encode64(usuario) : "KO#" + Peticion.Encode64("The user name is taken"));
            });

            Ruta("/formularios/account/adduser/correolibre.aspx", p =>
            {
                string email = p.Texto("email").Trim();
                bool libre = email != "" && Estado.CuentaPorEmail(email) == null;
                return Respuesta.Texto(libre ? "OK#" + Peticion.Encode64(email) : "KO#" + Peticion.Encode64("The email is already registered"));
            });

            // RecuperarPasswordController.ChagePasswordOK: "OK#<b64 message>" / "KO#<b64 message>".
            Ruta("/formularios/account/adduser/recoverychangepassword.aspx", p =>
            {
                string email = p.Texto("email").Trim();
                Cuenta c = Estado.CuentaPorEmail(email);
                if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("The email '" + email + "' is not registered"));
                Correos.Add(new Correo { Para = c.Email, Asunto = "Recover password", Cuerpo = "User " + c.Usuario + ": follow the link to choose a new password." });
                return Respuesta.Texto("OK#" + Peticion.Encode64("We have sent an email to " + c.Email + " to change the password of " + c.Usuario));
            });

            // helperPTW.Loguearse -> Controller_Login_UI.Update -> Ologin.Logueado.
            Ruta("/formularios/account/loginescritorio2.aspx", Login);

            // PreferenciasUsuarioController.AvatarRandomOK: "OK#<b64 url>" / "KO#<b64 message>". The server has
            // no avatar catalogue: it picks one of the avatar URLs its accounts saved.
            Ruta("/formularios/account/adduser/dameavatarrandom.aspx", p =>
            {
                long yo = p.Long("idusuario");
                var urls = Estado.Cuentas.Where(c => c.URLAvatar != "" && c.Id != yo).Select(c => c.URLAvatar).Distinct().ToList();
                if (urls.Count == 0) return Respuesta.Texto("KO#" + Peticion.Encode64("There are no avatars on the server yet"));
                return Respuesta.Texto("OK#" + Peticion.Encode64(urls[m_Azar.Next(urls.Count)]));
            });

            // PreferenciasUsuarioController.UpdateAvatarOK (the reply is not read).
            Ruta("/formularios/account/social/updateavatarinfo.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Long("idusuario"));
                if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                if (p.Tiene("avatarURL")) c.URLAvatar = p.Texto("avatarURL");
                if (p.Tiene("NombrePublico")) c.NombrePublico = p.Texto("NombrePublico");
                return Respuesta.Texto("OK#" + Peticion.Encode64(c.Id.ToString()));
            });

            // PreferenciasUsuarioController.FotoOK ("OK..."); ProfileIconController downloads
            // /six/presentaciones/{id}/profile/profile_{b64 id}.jpg.
            Ruta("/formularios/account/guardarfoto_profile.aspx", p =>
            {
                long id = p.Long("idusuario");
                byte[] foto = p.Fichero("File1");
                if (Estado.CuentaPorId(id) == null || foto == null) return Respuesta.Texto("KO#" + Peticion.Encode64("No user or no photo"));
                Estado.GuardarFichero(RutaFotoPerfil(id), foto);
                return Respuesta.Texto("OK#" + Peticion.Encode64(RutaFotoPerfil(id)));
            });
        }

        readonly Random m_Azar = new Random();

        public static string RutaFotoPerfil(long id) => "/six/presentaciones/" + id + "/profile/profile_" + Peticion.Encode64(id.ToString()) + ".jpg";

        /// <summary>
        /// "OK#id#cloud#port#-#asesor#idasesor#precio#precioadicional#b64(user)#tel#mensaje#-#estadoactivacion#-#-#
        /// ultimaescena#lang#pesetas#diamantes#pais#b64(dirdescargas)#-#urlavatar#b64(nombrepublico)#b64(ProfileIconData)#
        /// b64(tipousuario)" as Ologin.Logueado reads it; a failure is "KO#code#message" (rs[2] is shown).
        /// An empty user name is the guest login (id 0).
        /// </summary>
        Respuesta Login(Peticion p)
        {
            // HttpwebrequestPTW (CodificarParametros false) sends an empty value as "=": that is the guest login.
            string usuario = p.Crudo("user").Trim('=').Trim() == "" ? "" : p.Texto("user").Trim();
            string pwd = p.Crudo("pwd");
            if (usuario == "") return Respuesta.Texto(RespuestaLogin(null));
            Cuenta c = Estado.CuentaPorUsuario(usuario) ?? Estado.CuentaPorEmail(usuario);
            if (c == null) return Respuesta.Texto("KO#1#The user '" + usuario + "' does not exist");
            if (c.Pass != pwd) return Respuesta.Texto("KO#2#Wrong user name or password");
            return Respuesta.Texto(RespuestaLogin(c));
        }

        string RespuestaLogin(Cuenta c)
        {
            long id = c?.Id ?? 0;
            string[] rs = new string[27];
            for (int i = 0; i < rs.Length; i++) rs[i] = "";
            rs[0] = "OK";
            rs[1] = id.ToString();
            rs[2] = "";                     // Cloud_servidor: none
            rs[3] = "";                     // Cloud_Puerto: "" -> the program's default
            rs[5] = "0";                    // Asesor
            rs[6] = "";                     // IDAsesor
            rs[7] = "0";                    // Precio
            rs[8] = "0";                    // PrecioEmpresaAdicional
            rs[9] = Peticion.Encode64(c?.Usuario ?? "");
            rs[10] = "";                    // TelefonoAsesor
            rs[11] = "";                    // mensaje
            rs[13] = "1";                   // EstadoActivacion
            rs[16] = UltimaEscena(id);
            rs[17] = c?.Idioma ?? "en-US";
            rs[18] = (c?.Pesetas ?? 0).ToString();
            rs[19] = (c?.Diamantes ?? 0).ToString();
            rs[20] = "";                    // PaisISOCode_3166_1
            rs[21] = Peticion.Encode64(c?.XmlDirDescargas ?? "");
            rs[23] = c?.URLAvatar ?? "";
            rs[24] = Peticion.Encode64(c?.NombrePublico ?? "");
            rs[25] = Peticion.Encode64(ProfileIconXML(c, id, true));
            rs[26] = Peticion.Encode64((c?.TipoUsuario ?? 0).ToString());
            return string.Join("#", rs);
        }

        /// <summary>The last scene the user saved ("" when none).</summary>
        string UltimaEscena(long id)
        {
            Escena e = Estado.Escenas.Values.Where(x => x.IDUsuario == id && !x.Eliminado).OrderByDescending(x => x.Modificada).FirstOrDefault();
            return e?.IDSix ?? "";
        }

        /// <summary>Seguidores, Siguiendo, Amigos (EstadisticasFollowers, read by its field names).</summary>
        string EstadisticasXML(Cuenta c)
        {
            if (c == null) return new Nodos().Add("Seguidores", 0).Add("Siguiendo", 0).Add("Amigos", 0).ToString();
            int seguidores = Estado.Cuentas.Count(x => x.Siguiendo.Contains(c.Id));
            return new Nodos().Add("Seguidores", seguidores).Add("Siguiendo", c.Siguiendo.Count).Add("Amigos", c.Amigos.Count).ToString();
        }

        /// <summary>ProfileIconData.ToXML's form, as ProfileIconData.FromXML reads it; seen by the user "visto".</summary>
        string ProfileIconXML(Cuenta c, long visto, bool soyYo, long estadoAmistad = 0)
        {
            Cuenta v = Estado.CuentaPorId(visto);
            var n = new Nodos()
                .Add("IDusuario", c?.Id ?? 0)
                .Add("SoyYo", soyYo)
                .Add("EsAmigo", estadoAmistad)
                .Add("IDSIX", "")
                .Add("NombreUsuario", c?.Usuario ?? "")
                .Add("NombrePublico", c?.NombrePublico ?? "")
                .Add("IDusuarioCreadordelSIX", "")
                .Add("Siguiendole", c != null && v != null && v.Siguiendo.Contains(c.Id))
                .Add("Estadisticas", EstadisticasXML(c))
                .Raw("<Lobby>" + (c?.Lobby?.ToXML() ?? "") + "</Lobby>");
            return n.Envolver("ProfileIconData");
        }
    }
}
