// Stand-in for the program's web server (it can't be had): the scenes ("Sixs") — upload (guardar),
// the recent/shared list (BuscarSIX1, read by RecientesController.RecientesOK and
// RecienteItem_Data.FromXML), one scene's data (DameSIXInfo), delete/recover, votes, public flag,
// usage counters; the scene's files are then served by path:
// /SIX/presentaciones/{user}/Sixs/{idsix}/{idsix}.sixmm, .SixLandZ, .jpg and the media folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ProgramServerStub
{
    public sealed partial class StubServer
    {
        void RegistrarEscenas()
        {
            Ruta("/formularios/account/guardar.aspx", Guardar);
            Ruta("/formularios/account/social/buscarsix1.aspx", BuscarSix);
            Ruta("/formularios/account/social/damesixinfo.aspx", DameSixInfo);

            // RecienteItemController.EliminarAsync: "OK#APapelera" (to the bin), "OK#Recovery", "OK#Deleted";
            // an error is "KO#<message>" (shown as is).
            Ruta("/formularios/account/eliminar.aspx", p =>
            {
                long usuario = p.Long("idusuario");
                Escena e;
                if (!Estado.Escenas.TryGetValue(p.Texto("idsix"), out e)) return Respuesta.Texto("KO#The SIX does not exist");
                if (e.IDUsuario != usuario) return Respuesta.Texto("KO#The SIX belongs to another user");
                if (p.Crudo("rec") == "1")
                {
                    e.Eliminado = false;
                    return Respuesta.Texto("OK#Recovery");
                }
                if (!e.Eliminado)
                {
                    e.Eliminado = true;
                    return Respuesta.Texto("OK#APapelera");
                }
                Estado.Escenas.Remove(e.IDSix);
                string carpeta = Estado.Clave(Estado.CarpetaEscena(e.IDUsuario, e.IDSix));
                foreach (string k in Estado.Ficheros.Keys.Where(k => k.StartsWith(carpeta)).ToList()) Estado.Ficheros.Remove(k);
                return Respuesta.Texto("OK#Deleted");
            });

            // RecienteItemController.LikeWeb / DisLikeWeb: "OK#<n>" adds n to the count; one vote a user.
            Ruta("/formularios/account/social/votacion.aspx", p =>
            {
                long usuario = p.Long("idusuario");
                Escena e;
                if (!Estado.Escenas.TryGetValue(p.Texto("idsix"), out e)) return Respuesta.Texto("KO#The SIX does not exist");
                if (usuario == 0 || Estado.CuentaPorId(usuario) == null) return Respuesta.Texto("KO#Log in to vote");
                if (!e.Votantes.Add(usuario)) return Respuesta.Texto("OK#0");
                if (string.Equals(p.Texto("voto"), "DisLike", StringComparison.OrdinalIgnoreCase)) e.DisLikes++;
                else e.Likes++;
                return Respuesta.Texto("OK#1");
            });

            // RecienteItemController.PublicoOK: "OK#<b64 1|0>" (the state kept), "KO#<b64 message>".
            Ruta("/formularios/account/social/hacerpublico.aspx", p =>
            {
                Escena e;
                if (!Estado.Escenas.TryGetValue(p.Texto("idsix1"), out e)) return Respuesta.Texto("KO#" + Peticion.Encode64("The SIX does not exist"));
                if (e.IDUsuario != p.Long("idusuario")) return Respuesta.Texto("KO#" + Peticion.Encode64("The SIX belongs to another user"));
                e.Publico = p.Bool("publico");
                return Respuesta.Texto("OK#" + Peticion.Encode64(e.Publico ? "1" : "0"));
            });

            // cargando_UI.UpdateVisualizaciones (reply not read): counts a view.
            Ruta("/formularios/estadisticasuso/sixcargado.aspx", p =>
            {
                Escena e;
                if (Estado.Escenas.TryGetValue(p.Texto("IDSix1"), out e)) e.Views++;
                return Respuesta.Texto("OK");
            });

            // RecientesController (reply not read): a click on "make new SIX", counted.
            Ruta("/formularios/estadisticasuso/crearexperienciaclick.aspx", p =>
            {
                ClicksCrearExperiencia++;
                return Respuesta.Texto("OK");
            });

            // GestorCancionesPTW.MandarCancion: a song into the scene's media folder (reply only logged).
            Ruta("/formularios/account/guardarcancion.aspx", p =>
            {
                byte[] f = p.Fichero("theFile");
                string nombre = p.Texto("nombre");
                if (f == null || nombre == "") return Respuesta.Texto("KO#" + Peticion.Encode64("No file"));
                Estado.GuardarFichero(Estado.CarpetaEscena(p.Long("idusuario"), p.Texto("idsix1")) + p.Texto("directorioMedia") + "/" + nombre, f);
                return Respuesta.Texto("OK#" + nombre);
            });

            // FilePicker_UI.MandarImagen: "OK#<name>" — the texture is then read from
            // {media folder}/{name} (BancoFotos via HelperCache.DirectorioMultimediaFull).
            Ruta("/formularios/account/guardarfoto.aspx", p =>
            {
                byte[] f = p.Fichero("File1");
                string nombre = p.Texto("nombre");
                if (f == null || nombre == "") return Respuesta.Texto("KO#No file");
                Estado.GuardarFichero(Estado.CarpetaEscena(p.Long("idusuario"), p.Texto("idsix")) + p.Texto("directorioMedia") + "/" + nombre, f);
                return Respuesta.Texto("OK#" + nombre);
            });
        }

        /// <summary>Clicks on "make new SIX" (CrearExperienciaClick.aspx).</summary>
        public int ClicksCrearExperiencia;

        /// <summary>
        /// guardando_UI.EnviarElemento: fields IDsix, Nombreusuario, idusuario, nombre, multimediad, IDold,
        /// plantilla, descripcion, ver, el, GameOptions (Base64), files ficheroZip, ficheroEnviroment, JPG.
        /// Answer "OK#&lt;idsix&gt;"; anything else is an error for the caller.
        /// </summary>
        Respuesta Guardar(Peticion p)
        {
            string id = p.Texto("IDsix").Trim();
            long usuario = p.Long("idusuario");
            Cuenta c = Estado.CuentaPorId(usuario);
            if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user: log in to save"));
            if (id == "" || id == "-1") id = Estado.NuevoId().ToString();
            Escena e;
            if (Estado.Escenas.TryGetValue(id, out e) && e.IDUsuario != usuario)
                return Respuesta.Texto("KO#" + Peticion.Encode64("The SIX belongs to another user"));
            byte[] zip = p.Fichero("ficheroZip");
            if (zip == null) return Respuesta.Texto("KO#" + Peticion.Encode64("No scene file"));
            bool nueva = e == null;
            if (nueva) e = new Escena { IDSix = id, IDUsuario = usuario };
            // Save As (IDold): the new scene gets a copy of the old scene's media folder.
            string old = p.Texto("IDold").Trim();
            Escena anterior;
            if (nueva && old != "" && Estado.Escenas.TryGetValue(old, out anterior) && anterior.IDUsuario == usuario)
            {
                string de = Estado.Clave(Estado.CarpetaEscena(usuario, old) + anterior.Multimedia);
                string a = Estado.CarpetaEscena(usuario, id) + p.Texto("multimediad");
                foreach (var kv in Estado.Ficheros.Where(k => k.Key.StartsWith(de)).ToList())
                    Estado.GuardarFichero(a + "/" + kv.Key.Substring(de.Length), kv.Value);
            }
            e.NombreCreador = c.Usuario;
            e.Nombre = p.Texto("nombre");
            e.Descripcion = p.Texto("descripcion");
            e.Plantilla = p.Bool("plantilla");
            e.Version = p.Texto("ver");
            e.GameOptionsXml = p.Texto("GameOptions");
            if (p.Texto("multimediad") != "") e.Multimedia = p.Texto("multimediad");
            e.Eliminado = false;
            e.Modificada = DateTime.Now;
            string carpeta = Estado.CarpetaEscena(usuario, id);
            Estado.GuardarFichero(carpeta + id + ".sixmm", zip);
            e.LongitudBytes = zip.Length;
            byte[] env = p.Fichero("ficheroEnviroment");
            if (env != null)
            {
                Estado.GuardarFichero(carpeta + id + ".sixlandz", env);
                e.LongitudBytesEnviroment = env.Length;
            }
            byte[] jpg = p.Fichero("JPG");
            if (jpg != null)
            {
                Estado.GuardarFichero(carpeta + id + ".jpg", jpg);
                e.MiniaturaKB = jpg.Length;
            }
            // "el": media files the scene no longer uses, separated by '#' (EscenaMM.ElementosMultimierdaParaEliminarStr).
            foreach (string n in p.Texto("el").Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries))
                Estado.BorrarFichero(carpeta + e.Multimedia + "/" + n.Trim());
            Estado.Escenas[id] = e;
            return Respuesta.Texto("OK#" + id);
        }

        /// <summary>
        /// RecientesController.BuscarPresentacion / RecientesOK: "OK#&lt;b64 xml&gt;", the xml being a
        /// Paginador node, one SIX node a scene (RecienteItem_Data.FromXML's nodes, in its order), then
        /// Promociones (Promo nodes).
        /// </summary>
        Respuesta BuscarSix(Peticion p)
        {
            long login = p.Long("useridLogin");
            string usuario = p.Texto("usernameSIX").Trim();
            string nombre = p.Texto("Sixname").Trim();
            bool papelera = p.Crudo("del") == "1";
            bool plantilla = p.Crudo("plantilla") == "1";
            bool soloMias = p.Crudo("VerSoloMisPlantillas") == "1";
            bool metaversos = string.Equals(p.Crudo("MetaversosPublicos"), "True", StringComparison.OrdinalIgnoreCase) || p.Crudo("MetaversosPublicos") == "1";
            int pagina = Math.Max(0, p.Int("PI"));
            int porPagina = p.Int("EPP");
            if (porPagina <= 0) porPagina = 20;

            IEnumerable<Escena> q = Estado.Escenas.Values;
            if (papelera) q = q.Where(e => e.Eliminado && e.IDUsuario == login);
            else q = q.Where(e => !e.Eliminado && (e.Publico || e.IDUsuario == login));
            if (usuario != "") q = q.Where(e => string.Equals(e.NombreCreador, usuario, StringComparison.OrdinalIgnoreCase));
            if (nombre != "") q = q.Where(e => e.Nombre.IndexOf(nombre, StringComparison.OrdinalIgnoreCase) >= 0);
            if (plantilla) q = q.Where(e => e.Plantilla && (!soloMias || e.IDUsuario == login));
            if (metaversos) q = q.Where(e => Estado.Metaversos.ContainsKey(e.IDSix));
            switch (p.Int("ord"))
            {
                case 1: q = q.OrderByDescending(e => e.Views); break;
                case 2: q = q.OrderByDescending(e => e.Likes); break;
                case 3: q = q.OrderByDescending(e => e.DisLikes); break;
                default: q = q.OrderByDescending(e => e.Modificada); break;
            }
            List<Escena> todas = q.ToList();
            var xml = new Nodos();
            xml.Raw(new Nodos().Add("ElementosPorPagina", porPagina).Add("NumeroElementos", todas.Count).Add("DesdeElFinal", false).Envolver("Paginador"));
            foreach (Escena e in todas.Skip(pagina * porPagina).Take(porPagina)) xml.Add("SIX", SixXML(e, login));
            var promos = new Nodos();
            foreach (var kv in Estado.Promociones)
            {
                Escena e;
                if (Estado.Escenas.TryGetValue(kv.Key, out e) && !e.Eliminado && e.Publico) promos.Add("Promo", kv.Value);
            }
            xml.Add("Promociones", promos.ToString());
            return Respuesta.Texto("OK#" + Peticion.Encode64(xml.ToString()));
        }

        /// <summary>The content of a SIX node, in the order RecienteItem_Data.FromXML reads it.</summary>
        string SixXML(Escena e, long visto)
        {
            Cuenta c = Estado.CuentaPorId(e.IDUsuario);
            long idMetaverso = 0;
            string mv;
            if (Estado.Metaversos.TryGetValue(e.IDSix, out mv)) long.TryParse(Nodos.Leer(mv, "ID") ?? "0", out idMetaverso);
            return new Nodos()
                .Add("IDusuario", e.IDUsuario)
                .Add("NombreSixCaption", e.Nombre)
                .Add("NombreCreador", e.NombreCreador)
                // The FechaCreacion setter reads "día/mes/año".
                .Add("FechaCreacion", e.Fecha.Day + "/" + e.Fecha.Month + "/" + e.Fecha.Year + " " + e.Fecha.ToString("HH:mm:ss", CultureInfo.InvariantCulture))
                .Add("DescripcionCaption", e.Descripcion)
                .Add("Likes", e.Likes)
                .Add("DisLikes", e.DisLikes)
                .Add("Views", e.Views)
                .Add("MiniaturaKB", e.MiniaturaKB)
                .Add("Plantilla", e.Plantilla)
                .Add("LongitudBytes", e.LongitudBytes)
                .Add("LongitudBytesEnviroment", e.LongitudBytesEnviroment)
                .Add("IDsix1", e.IDSix)
                .Add("del", e.Eliminado)
                .Add("ver", e.Version)
                .Add("GO", e.GameOptionsXml)
                .Add("publico", e.Publico)
                .Add("IDMetaverso", idMetaverso)
                .Raw(ProfileIconXML(c, visto, c != null && c.Id == visto))
                .ToString();
        }

        /// <summary>
        /// RecientesController.AutoCargarSIX: code = "&lt;idusuario&gt;#&lt;idsix&gt;" (Base64). "OK#&lt;b64 SIX
        /// xml&gt;" or "KO#&lt;b64 message&gt;".
        /// </summary>
        Respuesta DameSixInfo(Peticion p)
        {
            string[] code = p.Texto("code").Split('#');
            string id = code.Length > 1 ? code[1].Trim() : code[0].Trim();
            Escena e;
            if (!Estado.Escenas.TryGetValue(id, out e) || e.Eliminado) return Respuesta.Texto("KO#" + Peticion.Encode64("The SIX " + id + " does not exist"));
            if (code.Length > 1 && code[0].Trim() != "" && code[0].Trim() != e.IDUsuario.ToString())
                return Respuesta.Texto("KO#" + Peticion.Encode64("The SIX " + id + " does not belong to user " + code[0]));
            return Respuesta.Texto("OK#" + Peticion.Encode64(SixXML(e, 0)));
        }
    }
}
