// Stand-in for the program's web server (it can't be had): the rest — data sources of a scene
// (DataSourceADD / DataSourceDameDatos / DataSourceDameUsuarios), water flow maps per sector,
// metaverses and promotions of a scene, the update check, mini-game results.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ProgramServerStub
{
    public sealed partial class StubServer
    {
        /// <summary>
        /// The price of one server in a metaverse budget (DamePresupuestoMetaverso). The real price list is
        /// not in the program; this is the program's own default (MeetusVerseData.PrecioPorServidor).
        /// </summary>
        public float PrecioPorServidor = 100f;

        void RegistrarVarios()
        {
            // Canvas2DSIX.SendDataSource: Idsix, iduser, IDjugador, datos (the records' "RS" nodes), IDDataSource
            // (all Base64). The caller only checks the HTTP result.
            Ruta("/formularios/account/database/datasourceadd.aspx", p =>
            {
                if (p.Texto("IDDataSource") == "") return Respuesta.Texto("KO#" + Peticion.Encode64("No data source"));
                Estado.DataSources[ClaveDataSource(p.Texto("Idsix"), p.Texto("iduser"), p.Texto("IDDataSource"), p.Texto("IDjugador"))] = p.Texto("datos");
                return Respuesta.Texto("OK");
            });

            // DataSourcePTW.CargarDatosUser: "OK#<b64 records>" or "KO#<message>".
            Ruta("/formularios/account/database/datasourcedamedatos.aspx", p =>
            {
                string six = p.Texto("Idsix"), prop = p.Texto("idpropietario"), ds = p.Texto("IDDataSource"), jugador = p.Texto("idjugador");
                string recs;
                if (!Estado.DataSources.TryGetValue(ClaveDataSource(six, prop, ds, jugador), out recs)
                    && !Estado.DataSources.TryGetValue(ClaveDataSource(six, prop, ds, ""), out recs))
                    recs = "";
                return Respuesta.Texto("OK#" + Peticion.Encode64(recs));
            });

            // DataSource_EditorController.BuscarUsuarioCorutina: "OK#<b64 Fic nodes (id, N--T)>", the players that
            // posted data to the scene's data sources.
            Ruta("/formularios/account/database/datasourcedameusuarios.aspx", p =>
            {
                string prefijo = p.Texto("Idsix") + "|" + p.Texto("idpropietario") + "|";
                var ids = Estado.DataSources.Keys.Where(k => k.StartsWith(prefijo)).Select(k => k.Substring(k.LastIndexOf('|') + 1)).Where(j => j != "").Distinct();
                var xml = new Nodos();
                foreach (string j in ids)
                {
                    Cuenta c = Estado.CuentaPorId(j);
                    xml.Add("Fic", new Nodos().Add("id", j).AddComprimido("N--T", c?.Usuario ?? j).ToString());
                }
                return Respuesta.Texto("OK#" + Peticion.Encode64(xml.ToString()));
            });

            // WaterSystemKiptoFX_PTW.SendFlowMapToServer: IDU, IDSix, SX, SY, File1 (.gz) and File2 (.txt); "OK" or
            // "KO#<b64 message>". LoadFlowMapFromServer reads them back from the scene folder:
            // {IDU}_{IDSix}_{SX}_{SY}.gz / .txt.
            Ruta("/formularios/account/planos/guardarfluidmap.aspx", p =>
            {
                byte[] gz = p.Fichero("File1"), txt = p.Fichero("File2");
                if (gz == null || txt == null) return Respuesta.Texto("KO#" + Peticion.Encode64("The flow map needs both files"));
                string baseNombre = NombreFlowMap(p);
                Estado.GuardarFichero(baseNombre + ".gz", gz);
                Estado.GuardarFichero(baseNombre + ".txt", txt);
                return Respuesta.Texto("OK");
            });
            Ruta("/formularios/account/planos/eliminarfluidmap.aspx", p =>
            {
                string baseNombre = NombreFlowMap(p);
                bool habia = Estado.DameFichero(baseNombre + ".gz") != null;
                Estado.BorrarFichero(baseNombre + ".gz");
                Estado.BorrarFichero(baseNombre + ".txt");
                return Respuesta.Texto(habia ? "OK" : "KO#" + Peticion.Encode64("No flow map in that sector"));
            });

            // CintaMain_MeshEditor.CheckUpdatesOK: "OK#<b64 'Actualizado'>" means no update. This server has no
            // newer release to offer.
            Ruta("/formularios/updates/checkupdate.aspx", p => Respuesta.Texto("OK#" + Peticion.Encode64("Actualizado")));

            // WinnerScreenController.AddVictoriaToServer / AddPartidaToServer (reply not read).
            Ruta("/formularios/account/minijuegos/addvictoria.aspx", p =>
            {
                long u = p.Long("IDU");
                if (Estado.CuentaPorId(u) == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                Estado.Victorias[u] = (Estado.Victorias.TryGetValue(u, out int n) ? n : 0) + 1;
                return Respuesta.Texto("OK");
            });

            // PanelPublicarMetaversoController.RecuperarPresupuestoOK: "OK#<b64 MVD xml>", "KO#..." when another
            // user publishes the scene's metaverse.
            Ruta("/formularios/metaversos/damepresupuestometaverso.aspx", p =>
            {
                string six = p.Texto("idsix1");
                long publicador = p.Long("idpublicador");
                string mv;
                if (Estado.Metaversos.TryGetValue(six, out mv))
                {
                    if (LongDe(Nodos.Leer(mv, "IDP")) != publicador) return Respuesta.Texto("KO#" + Peticion.Encode64("This metaverse is published by another user"));
                    return Respuesta.Texto("OK#" + Peticion.Encode64(mv));
                }
                Escena e;
                Estado.Escenas.TryGetValue(six, out e);
                string xml = new Nodos().Add("ID", 0).Add("IDS1", six).Add("IDP", publicador).Add("IDC", p.Long("idcreador"))
                    .Add("N", e?.Nombre ?? "").Add("A", false).Add("PPS", PrecioPorServidor).Envolver("MVD");
                return Respuesta.Texto("OK#" + Peticion.Encode64(xml));
            });

            // PanelPublicarMetaversoController.PublicarMetaversoOK: "OK#..." / "KO#<b64 message>".
            Ruta("/formularios/metaversos/publicarmetaverso.aspx", p =>
            {
                string mv = p.Texto("MetaversoData");
                string six = Nodos.Leer(mv, "IDS1") ?? "";
                long publicador = LongDe(Nodos.Leer(mv, "IDP"));
                if (six == "" || !Estado.Escenas.ContainsKey(six)) return Respuesta.Texto("KO#" + Peticion.Encode64("The SIX " + six + " does not exist"));
                if (Estado.CuentaPorId(publicador) == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown publisher"));
                string anterior;
                if (Estado.Metaversos.TryGetValue(six, out anterior) && LongDe(Nodos.Leer(anterior, "IDP")) != publicador)
                    return Respuesta.Texto("KO#" + Peticion.Encode64("This metaverse is published by another user"));
                long id = LongDe(Nodos.Leer(mv, "ID"));
                if (id == 0)
                {
                    id = anterior != null ? LongDe(Nodos.Leer(anterior, "ID")) : 0;
                    if (id == 0) id = Estado.NuevoId();
                    mv = new Regex("<ID>[^<]*</ID>").Replace(mv, "<ID>" + id + "</ID>", 1);
                }
                Estado.Metaversos[six] = mv;
                return Respuesta.Texto("OK#" + Peticion.Encode64(id.ToString()));
            });

            // MetaversoController.ConectarseMetaversoOK: "OK#<b64 MVD xml with the running instance's address>",
            // else "KO#<message>" (shown). The instance is the least used running one of the metaverse (Instancias.cs);
            // with none, a metaverse whose posted data names an instance address is entered there.
            Ruta("/formularios/metaversos/entrarenmetaverso.aspx", p =>
            {
                long id = p.Long("IDMetaverso");
                string mv = Estado.Metaversos.Values.FirstOrDefault(x => LongDe(Nodos.Leer(x, "ID")) == id);
                if (mv == null) return Respuesta.Texto("KO#The metaverse " + id + " is not published");
                string enInstancia = EntrarEnInstancia(mv, id);
                if (enInstancia != null) return Respuesta.Texto("OK#" + Peticion.Encode64(enInstancia));
                string ip = Nodos.Leer(mv, "IP");
                if (string.IsNullOrEmpty(ip) || ip == "0") return Respuesta.Texto("KO#No instance of the metaverse is running");
                return Respuesta.Texto("OK#" + Peticion.Encode64(mv));
            });

            // PanelCrearPromocionController.PromocionOK: "OK#<b64 promotion xml>", "KO#2" (none yet), "KO#1" (another user's).
            Ruta("/formularios/account/promociones/damepromocion.aspx", p =>
            {
                string promo;
                if (!Estado.Promociones.TryGetValue(p.Texto("idsix1"), out promo)) return Respuesta.Texto("KO#2");
                if (LongDe(Nodos.Leer(promo, "idusuariopublicador")) != p.Long("idusuariopublicador")) return Respuesta.Texto("KO#1");
                return Respuesta.Texto("OK#" + Peticion.Encode64(promo));
            });

            // PanelCrearPromocionController.PromocionPublicadaOK: "OK#..." / "KO#<b64 message>". The promotion then
            // comes in BuscarSIX1's Promociones node.
            Ruta("/formularios/account/promociones/publicarpromocion.aspx", p =>
            {
                string six = p.Texto("idsix1");
                long publicador = p.Long("idusuariopublicador");
                if (!Estado.Escenas.ContainsKey(six)) return Respuesta.Texto("KO#" + Peticion.Encode64("The SIX " + six + " does not exist"));
                if (Estado.CuentaPorId(publicador) == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown publisher"));
                string anterior;
                if (Estado.Promociones.TryGetValue(six, out anterior) && LongDe(Nodos.Leer(anterior, "idusuariopublicador")) != publicador)
                    return Respuesta.Texto("KO#" + Peticion.Encode64("Another user promotes this experience"));
                Estado.Promociones[six] = p.Texto("promoXML");
                return Respuesta.Texto("OK#" + Peticion.Encode64(six));
            });

            // PanelCrearPromocionController / PanelPublicarMetaversoController.Despublicar_Click (any reply is success):
            // withdraws the scene's promotion and metaverse published by that user.
            Ruta("/formularios/account/promociones/despublicar.aspx", p =>
            {
                string six = p.Texto("idsix1");
                long publicador = p.Long("idusuariopublicador");
                string x;
                int n = 0;
                if (Estado.Promociones.TryGetValue(six, out x) && LongDe(Nodos.Leer(x, "idusuariopublicador")) == publicador) { Estado.Promociones.Remove(six); n++; }
                if (Estado.Metaversos.TryGetValue(six, out x) && LongDe(Nodos.Leer(x, "IDP")) == publicador) { Estado.Metaversos.Remove(six); n++; }
                return Respuesta.Texto(n > 0 ? "OK" : "KO#" + Peticion.Encode64("Nothing published by this user"));
            });
        }

        static string ClaveDataSource(string six, string propietario, string dataSource, string jugador) => six + "|" + propietario + "|" + dataSource + "|" + jugador;

        string NombreFlowMap(Peticion p)
        {
            string u = p.Texto("IDU"), six = p.Texto("IDSix");
            return "/six/presentaciones/" + u + "/sixs/" + six + "/" + u + "_" + six + "_" + p.Texto("SX") + "_" + p.Texto("SY");
        }
    }
}
