// Stand-in for the program's web server (it can't be had): the social part — user search lists
// (BuscarUsuario, read by Usuarios.FromXML), follow / unfollow, friend requests, messages and the
// notices (DameAvisos / DamenAvisosPendientes, read by AvisosServidorObtener), a user's lobby.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProgramServerStub
{
    public sealed partial class StubServer
    {
        const int AvisoInvitacion = 1, AvisoMensaje = 2, AvisoFollower = 3;

        void RegistrarSocial()
        {
            Ruta("/formularios/account/social/buscarusuario.aspx", BuscarUsuario);

            // PanelOpcionesProfileController.EnviarMensajeOK: "OK..." or an error.
            Ruta("/formularios/account/social/enviarmensaje.aspx", p =>
            {
                Cuenta de = Estado.CuentaPorId(p.Texto("IDS")), para = Estado.CuentaPorId(p.Texto("IDR"));
                if (de == null || para == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                Aviso a = NuevoAviso(AvisoMensaje, de, para.Id);
                a.Mensaje = p.Texto("M");
                return Respuesta.Texto("OK#" + Peticion.Encode64(a.Id.ToString()));
            });

            // PanelOpcionesProfileController.EnviarFollowingOK / EnviarUnFollowingOK (any reply is success).
            Ruta("/formularios/account/social/follow/empezaraseguir.aspx", p =>
            {
                Cuenta de = Estado.CuentaPorId(p.Texto("IDS")), para = Estado.CuentaPorId(p.Texto("IDR"));
                if (de == null || para == null || de == para) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                if (de.Siguiendo.Add(para.Id)) NuevoAviso(AvisoFollower, de, para.Id);
                return Respuesta.Texto("OK");
            });
            Ruta("/formularios/account/social/follow/dejardeseguir.aspx", p =>
            {
                Cuenta de = Estado.CuentaPorId(p.Texto("IDS"));
                if (de == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                de.Siguiendo.Remove(p.Long("IDR"));
                return Respuesta.Texto("OK");
            });

            // PanelOpcionesProfileController.EnviarInvitacionOK: "OK#<b64 RespuesSolicitudAmistad>".
            Ruta("/formularios/account/social/enviarinvitacion.aspx", p =>
            {
                Cuenta de = Estado.CuentaPorId(p.Texto("IDS")), para = Estado.CuentaPorId(p.Texto("IDR"));
                if (de == null || para == null || de == para) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                if (de.Amigos.Contains(para.Id)) return Respuesta.Texto("OK#" + Peticion.Encode64("2"));
                Invitacion inv = Estado.Invitaciones.LastOrDefault(i => i.De == de.Id && i.Para == para.Id);
                if (inv != null && inv.Estado == 1) return Respuesta.Texto("OK#" + Peticion.Encode64("1"));
                bool reenviada = inv != null && inv.Estado == 3;
                inv = new Invitacion { De = de.Id, Para = para.Id };
                inv.IDAviso = NuevoAviso(AvisoInvitacion, de, para.Id).Id;
                Estado.Invitaciones.Add(inv);
                return Respuesta.Texto("OK#" + Peticion.Encode64(reenviada ? "3" : "0"));
            });

            // PanelOpcionesProfileController.EliminarInvitacionOK: "OK..." / "KO#<message>".
            Ruta("/formularios/account/social/elimiarpeticion.aspx", p =>
            {
                long de = p.Long("IDS"), para = p.Long("IDR");
                int n = Estado.Invitaciones.RemoveAll(i => i.Estado == 1 && ((i.De == de && i.Para == para) || (i.De == para && i.Para == de)));
                if (n == 0) return Respuesta.Texto("KO#There is no friend request");
                Estado.Avisos.RemoveAll(a => a.Tipo == AvisoInvitacion && !a.Historico && ((a.Emisor == de && a.Receptor == para) || (a.Emisor == para && a.Receptor == de)));
                return Respuesta.Texto("OK");
            });

            // PanelOpcionesProfileController.EliminarAmigoOK: "OK..." / "KO#<message>".
            Ruta("/formularios/account/social/eliminaramigo.aspx", p =>
            {
                Cuenta yo = Estado.CuentaPorId(p.Texto("IDU")), otro = Estado.CuentaPorId(p.Texto("IDA"));
                if (yo == null || otro == null || !yo.Amigos.Contains(otro.Id)) return Respuesta.Texto("KO#You are not friends");
                yo.Amigos.Remove(otro.Id);
                otro.Amigos.Remove(yo.Id);
                return Respuesta.Texto("OK");
            });

            // NotificacionItemController (replies not read): inv = the InvitacionRecibida's XML.
            Ruta("/formularios/account/social/invitacionaceptar.aspx", p => ResponderInvitacion(p, true));
            Ruta("/formularios/account/social/invitacioncancel.aspx", p => ResponderInvitacion(p, false));
            Ruta("/formularios/account/social/invitacionmasinfo.aspx", p =>
            {
                Cuenta yo = Estado.CuentaPorId(p.Texto("IDS"));
                Cuenta de = Estado.CuentaPorId(Nodos.Leer(p.Texto("inv"), "IDusuarioEnviaAviso"));
                if (yo == null || de == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                Aviso a = NuevoAviso(AvisoMensaje, yo, de.Id);
                a.Mensaje = yo.Usuario + " asks for more information about your friend request.";
                return Respuesta.Texto("OK");
            });
            Ruta("/formularios/account/social/archivarmensaje.aspx", p =>
            {
                long yo = p.Long("IDS"), id = p.Long("IDM");
                Aviso a = Estado.Avisos.FirstOrDefault(x => x.Id == id && x.Receptor == yo);
                if (a == null) return Respuesta.Texto("KO#" + Peticion.Encode64("No such notice"));
                if (p.Bool("Del")) Estado.Avisos.Remove(a);
                else a.Historico = true;
                return Respuesta.Texto("OK");
            });

            // AvisosServidorObtener.AvisosOK: "OK#<b64 AvisosServidor xml>#<b64 EstadisticasFollowers xml>".
            Ruta("/formularios/account/social/dameavisos.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Texto("IDS"));
                if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                bool historico = p.Crudo("His") == "1" || p.Bool("His");
                int desde = Math.Max(0, p.Int("PI")), cuantos = p.Int("EPP");
                if (cuantos <= 0) cuantos = 20;
                var lista = Estado.Avisos.Where(a => a.Receptor == c.Id && a.Historico == historico).OrderByDescending(a => a.Fecha).ThenByDescending(a => a.Id).Skip(desde).Take(cuantos);
                var items = new Nodos();
                foreach (Aviso a in lista) items.Add("Item", AvisoXML(a));
                string xml = new Nodos().Add("Avisos", items.ToString()).ToString();
                return Respuesta.Texto("OK#" + Peticion.Encode64(xml) + "#" + Peticion.Encode64(EstadisticasXML(c)));
            });

            // AvisosServidorObtener.AvisosPendientesOK_SUB: "OK#<b64 count>#<b64 EstadisticasFollowers xml>".
            Ruta("/formularios/account/social/damenavisospendientes.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Texto("IDS"));
                if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                int n = Estado.Avisos.Count(a => a.Receptor == c.Id && !a.Historico);
                return Respuesta.Texto("OK#" + Peticion.Encode64(n.ToString()) + "#" + Peticion.Encode64(EstadisticasXML(c)));
            });
        }

        Aviso NuevoAviso(int tipo, Cuenta de, long para)
        {
            var a = new Aviso { Id = Estado.NuevoId(), Tipo = tipo, Emisor = de.Id, Receptor = para, NombreUsuarioManda = de.Usuario, NombrePublicoManda = de.NombrePublico };
            Estado.Avisos.Add(a);
            return a;
        }

        /// <summary>
        /// One AvisoServidor in the form of the program's reflective XML (PorralCore.objectExtensions): the
        /// subclass in TipoPTW, then the fields by name; MensajeServidor.Mensaje in Base64 ([PTWXML_StringBase64]).
        /// </summary>
        static string AvisoXML(Aviso a)
        {
            string clase = a.Tipo == AvisoInvitacion ? "InvitacionRecibida" : a.Tipo == AvisoMensaje ? "MensajeServidor" : "FollowerAddicional";
            var n = new Nodos()
                .Add("TipoPTW", clase)
                .Add("Tipo", a.Tipo)
                .Add("IDusuarioReceptor", a.Receptor)
                .Add("IDusuarioEnviaAviso", a.Emisor)
                .Add("NombreUsuarioManda", a.NombreUsuarioManda)
                .Add("NombrePublicoManda", a.NombrePublicoManda)
                .Add("Fecha", a.Fecha)
                .Add("IDAviso", a.Id)
                .Add("Historico", a.Historico);
            if (a.Tipo == AvisoMensaje) n.Add("Mensaje", Peticion.Encode64(a.Mensaje));
            return n.ToString();
        }

        Respuesta ResponderInvitacion(Peticion p, bool aceptar)
        {
            Cuenta yo = Estado.CuentaPorId(p.Texto("IDS"));
            string inv = p.Texto("inv");
            long idAviso = LongDe(Nodos.Leer(inv, "IDAviso"));
            long de = LongDe(Nodos.Leer(inv, "IDusuarioEnviaAviso"));
            if (yo == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
            Invitacion i = Estado.Invitaciones.LastOrDefault(x => x.Para == yo.Id && x.Estado == 1 && (x.IDAviso == idAviso || x.De == de));
            if (i == null) return Respuesta.Texto("KO#" + Peticion.Encode64("No such friend request"));
            i.Estado = aceptar ? 2 : 3;
            Cuenta otro = Estado.CuentaPorId(i.De);
            if (aceptar && otro != null)
            {
                yo.Amigos.Add(otro.Id);
                otro.Amigos.Add(yo.Id);
            }
            Aviso a = Estado.Avisos.FirstOrDefault(x => x.Id == i.IDAviso);
            if (a != null) a.Historico = true;
            return Respuesta.Texto("OK");
        }

        /// <summary>
        /// PanelAmigosController / PanelCentroUsuariosController: IDS, NP (name filter), F (PanelUsuarioTab), PI (first
        /// row), EPP. "OK#&lt;b64 &lt;Amigos&gt;&lt;Tipo&gt;F&lt;/Tipo&gt;&lt;Amigo&gt;...&lt;/Amigos&gt;&gt;", each Amigo with the nodes its
        /// class reads (Amigo: Idamigo, FechaAceptacion, FechaSolicitudAmistad; Following/Follower: IDUsuario,
        /// Fecha; Usuario: idusuario, fechaalta) and its ProfileIconData.
        /// </summary>
        Respuesta BuscarUsuario(Peticion p)
        {
            Cuenta yo = Estado.CuentaPorId(p.Texto("IDS"));
            long idYo = yo?.Id ?? 0;
            int tab = p.Int("F");
            string filtro = p.Texto("NP").Trim();
            int desde = Math.Max(0, p.Int("PI")), cuantos = p.Int("EPP");
            if (cuantos <= 0) cuantos = 20;
            IEnumerable<(Cuenta c, DateTime f, DateTime f2)> q;
            switch (tab)
            {
                case 0: // Amigos
                    q = (yo?.Amigos ?? new HashSet<long>()).Select(id => Estado.CuentaPorId(id)).Where(c => c != null)
                        .Select(c => (c, FechaInvitacion(idYo, c.Id), FechaInvitacion(idYo, c.Id)));
                    break;
                case 4: // AmigosPendiente
                    q = Estado.Invitaciones.Where(i => i.Estado == 1 && (i.De == idYo || i.Para == idYo))
                        .Select(i => (Estado.CuentaPorId(i.De == idYo ? i.Para : i.De), i.Fecha, DateTime.MinValue)).Where(t => t.Item1 != null);
                    break;
                case 1: // Following
                    q = (yo?.Siguiendo ?? new HashSet<long>()).Select(id => Estado.CuentaPorId(id)).Where(c => c != null).Select(c => (c, c.Alta, c.Alta));
                    break;
                case 2: // Followers
                    q = Estado.Cuentas.Where(c => c.Siguiendo.Contains(idYo)).Select(c => (c, c.Alta, c.Alta));
                    break;
                default: // Usuarios
                    q = Estado.Cuentas.Where(c => c.Id != idYo).Select(c => (c, c.Alta, c.Alta));
                    break;
            }
            if (filtro != "")
                q = q.Where(t => t.c.Usuario.IndexOf(filtro, StringComparison.OrdinalIgnoreCase) >= 0 || t.c.NombrePublico.IndexOf(filtro, StringComparison.OrdinalIgnoreCase) >= 0);
            var xml = new Nodos().Add("Tipo", tab);
            foreach (var t in q.OrderBy(t => t.c.Usuario, StringComparer.OrdinalIgnoreCase).Skip(desde).Take(cuantos))
            {
                long estado = yo == null ? 0 : yo.Amigos.Contains(t.c.Id) ? 2
                    : Estado.Invitaciones.Any(i => i.Estado == 1 && ((i.De == idYo && i.Para == t.c.Id) || (i.De == t.c.Id && i.Para == idYo))) ? 1
                    : Estado.Invitaciones.Any(i => i.Estado == 3 && i.De == idYo && i.Para == t.c.Id) ? 3 : 0;
                var n = new Nodos().Add("Tipo", tab);
                if (tab == 0 || tab == 4) n.Add("Idamigo", t.c.Id).Add("FechaAceptacion", t.f).Add("FechaSolicitudAmistad", t.f2);
                else if (tab == 1 || tab == 2) n.Add("IDUsuario", t.c.Id).Add("Fecha", t.f);
                else n.Add("idusuario", t.c.Id).Add("fechaalta", t.c.Alta);
                n.Raw(ProfileIconXML(t.c, idYo, t.c.Id == idYo, estado));
                xml.Add("Amigo", n.ToString());
            }
            return Respuesta.Texto("OK#" + Peticion.Encode64(xml.Envolver("Amigos")));
        }

        DateTime FechaInvitacion(long a, long b)
        {
            Invitacion i = Estado.Invitaciones.LastOrDefault(x => x.Estado == 2 && ((x.De == a && x.Para == b) || (x.De == b && x.Para == a)));
            return i?.Fecha ?? DateTime.Now;
        }
    }
}
