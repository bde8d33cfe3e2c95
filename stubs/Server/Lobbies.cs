// Stand-in for the program's web server (it can't be had): the lobbies (private multi-user sessions) —
// the host registers its address (CrearLobby), others join by the lobby id (unirselobyprivado), leave
// (ExitLobby), a profile asks where a user is (DameLobbyConexion); LobbyConexion.FromXML reads the answers.
// The lobby's traffic itself goes host to client over UDP (Unity Transport), not through this server.
using System.Linq;

namespace ProgramServerStub
{
    public sealed partial class StubServer
    {
        void RegistrarLobbies()
        {
            // LobbyManagerMIMENIX.CreadoLobbyOK: "OK#<b64 LobbyConexion xml>"; anything else is a failure.
            Ruta("/formularios/account/lobby/crearlobby.aspx", p =>
            {
                Cuenta host = Estado.CuentaPorId(p.Texto("IDrUsuarioHost"));
                string ip = p.Texto("IP").Trim(), puerto = p.Texto("Puerto").Trim();
                if (host == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown host user"));
                if (ip == "" || puerto == "" || puerto == "0") return Respuesta.Texto("KO#" + Peticion.Encode64("No address to connect to"));
                SalirDeLobby(host);
                var l = new Lobby { Id = Estado.NuevoId(), IDSix = p.Texto("ID0"), IDCreador = p.Texto("ID1"), IDHost = host.Id.ToString(), IP = ip, Puerto = puerto };
                l.Usuarios.Add(host.Id);
                Estado.Lobbies[l.Id] = l;
                host.Lobby = l;
                return Respuesta.Texto("OK#" + Peticion.Encode64(l.ToXML()));
            });

            // LobbyManagerMIMENIX.UnirsePrivateLobby_OK: "OK#<b64 xml>" or "KO#<message>" (shown as is).
            Ruta("/formularios/account/lobby/unirselobyprivado.aspx", p =>
            {
                Lobby l;
                if (!Estado.Lobbies.TryGetValue(LongDe(p.Texto("ID0")), out l)) return Respuesta.Texto("KO#The lobby " + p.Texto("ID0") + " does not exist");
                Cuenta c = Estado.CuentaPorId(p.Texto("ID1"));
                if (c != null)
                {
                    if (c.Lobby != l) SalirDeLobby(c);
                    l.Usuarios.Add(c.Id);
                    c.Lobby = l;
                }
                return Respuesta.Texto("OK#" + Peticion.Encode64(l.ToXML()));
            });

            // HelperNetWork.ExitLobbyServer (any reply raises ExitLobbyOK).
            Ruta("/formularios/account/lobby/exitlobby.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Texto("ID0"));
                if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                SalirDeLobby(c);
                return Respuesta.Texto("OK");
            });

            // PanelOpcionesProfileController.OnUpdateLobbyConexionOK: "OK#<b64 xml>", "OK#" when the user is in none.
            Ruta("/formularios/account/lobby/damelobbyconexion.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Texto("IDU"));
                if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                return Respuesta.Texto("OK#" + Peticion.Encode64(c.Lobby?.ToXML() ?? ""));
            });

            // SIXPPEditorController.SendPDFOK: "OK#<b64 pdf id>"; then /SIX/Presentaciones/{user}/Planos/{id}.pdf.
            Ruta("/formularios/account/lobby/guardarpdfpresentacion.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Texto("IDU"));
                byte[] pdf = p.Fichero("File1");
                if (c == null || pdf == null) return Respuesta.Texto("KO#" + Peticion.Encode64("No user or no file"));
                long id = Estado.NuevoId();
                Estado.GuardarFichero("/six/presentaciones/" + c.Id + "/planos/" + id + ".pdf", pdf);
                return Respuesta.Texto("OK#" + Peticion.Encode64(id.ToString()));
            });
        }

        /// <summary>The user leaves their lobby; a lobby whose host leaves, or that is left empty, is closed.</summary>
        void SalirDeLobby(Cuenta c)
        {
            Lobby l = c.Lobby;
            if (l == null) return;
            c.Lobby = null;
            l.Usuarios.Remove(c.Id);
            if (l.IDHost == c.Id.ToString() || l.Usuarios.Count == 0)
            {
                Estado.Lobbies.Remove(l.Id);
                foreach (Cuenta otro in Estado.Cuentas.Where(x => x.Lobby == l)) otro.Lobby = null;
            }
        }
    }
}
