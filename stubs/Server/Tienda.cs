// Stand-in for the program's web server (it can't be had): the asset store — publishing a bundle
// (publicar.aspx), its screenshot, folders, the listings read by AssetStoreController.CrearListaTiles,
// the asset XML + bundle list (AssetstoreXML, read by ComprobarCargaXML / EscenaMM.crearListaBundles),
// cart, purchase, wish list, ratings and reviews, the user's download folders. Bundles, photos are
// then served by path: /SIX/bundles/{PathDB}/{BundleFile}_{platform}.unity3d|.sixmm, /SIX/bundles/{PathDB}/{IDBundle}_0.jpg.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ProgramServerStub
{
    public sealed partial class StubServer
    {
        void RegistrarTienda()
        {
            Ruta("/formularios/assets/publicar.aspx", Publicar);
            Ruta("/formularios/assets/publicarscreenshot.aspx", PublicarScreenshot);
            Ruta("/formularios/account/assetstore.aspx", p => ListaTienda(p, false));
            Ruta("/formularios/account/assetstore__descargas1.aspx", p => ListaTienda(p, true));
            Ruta("/formularios/account/assetstorexml.aspx", AssetXML);

            // AssetStoreController.CrearDirectorioSend: ?idpadre=&Nombre=<b64>; "OK#<b64 'OK#<new id>'>".
            Ruta("/formularios/assets/creardirectorio.aspx", p =>
            {
                string nombre = p.Texto("Nombre").Trim();
                if (nombre == "") return Respuesta.Texto("KO#" + Peticion.Encode64("KO#The name is empty"));
                var d = new ItemTienda { Id = Estado.NuevoId(), EsDirectorio = true, Nombre = nombre, IDDirectorioPadre = LongDe(p.Crudo("idpadre")) };
                Estado.Tienda[d.Id] = d;
                return Respuesta.Texto("OK#" + Peticion.Encode64("OK#" + d.Id));
            });

            // AssetStoreController.RenombrarItemSend: ?idasset=&Nombre=<b64>; "OK#<b64 'OK#<id>'>".
            Ruta("/formularios/assets/renamedirectorio.aspx", p =>
            {
                ItemTienda it;
                string nombre = p.Texto("Nombre").Trim();
                if (!Estado.Tienda.TryGetValue(LongDe(p.Crudo("idasset")), out it) || nombre == "")
                    return Respuesta.Texto("KO#" + Peticion.Encode64("KO#No such item"));
                it.Nombre = nombre;
                return Respuesta.Texto("OK#" + Peticion.Encode64("OK#" + it.Id));
            });

            // AssetStoreController's owner actions: Ids = "id#id#" ("*id#" for folders); "OK..." or an error.
            Ruta("/formularios/account/assetstoreupdatedescripcion.aspx", p => CambiarItems(p, it =>
            {
                if (p.Texto("IdiomaActual").StartsWith("es", StringComparison.OrdinalIgnoreCase)) it.DescripcionEs = p.Texto("Descripcion");
                else it.DescripcionEn = p.Texto("Descripcion");
            }));
            Ruta("/formularios/account/assetstoreupdatetag.aspx", p => CambiarItems(p, it => it.Keywords = p.Texto("tags")));
            Ruta("/formularios/account/assetstoreupdateprecio.aspx", p => CambiarItems(p, it =>
            {
                it.PrecioPesetas = FloatDe(p.Texto("preciopesetas"));
                it.PrecioDiamantes = FloatDe(p.Texto("preciodiamantes"));
            }));
            Ruta("/formularios/account/assetstoremoveradirectorio.aspx", p =>
            {
                long destino = LongDe(p.Texto("directorioPadreNuevo"));
                // 999999 is where AssetStoreController.Eliminar_Click moves what it deletes (the bin).
                if (destino != 999999 && destino != 0 && !(Estado.Tienda.TryGetValue(destino, out var d) && d.EsDirectorio))
                    return Respuesta.Texto("KO#" + Peticion.Encode64("The folder does not exist"));
                return CambiarItems(p, it => { if (it.Id != destino) it.IDDirectorioPadre = destino; });
            });

            // AssetStoreController.CargarDirecotyTree: "OK#<b64 dir nodes>", the item's folder first, up to the root.
            Ruta("/formularios/account/assetstore_rutadirectorio.aspx", p =>
            {
                ItemTienda it;
                if (!Estado.Tienda.TryGetValue(LongDe(p.Texto("idAsset")), out it)) return Respuesta.Texto("KO#" + Peticion.Encode64("No such item"));
                var xml = new Nodos();
                long padre = it.EsDirectorio ? it.Id : it.IDDirectorioPadre;
                var vistos = new HashSet<long>();
                while (padre != 0 && vistos.Add(padre) && Estado.Tienda.TryGetValue(padre, out var d))
                {
                    xml.Raw(new Nodos().Add("n", d.Nombre).Add("ida", d.Id).Add("iddp", d.IDDirectorioPadre).Envolver("dir"));
                    padre = d.IDDirectorioPadre;
                }
                xml.Raw(new Nodos().Add("n", "root").Add("ida", 0).Add("iddp", 0).Envolver("dir"));
                return Respuesta.Texto("OK#" + Peticion.Encode64(xml.ToString()));
            });

            // SeleccionarTipoMonedaController (reply Base64-decoded by HttpwebrequestPTW): "OK#<items in cart>".
            Ruta("/formularios/account/assetstoreaddcarrito.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Texto("idusuario"));
                ItemTienda it;
                if (c == null) return B64("KO#Log in to buy");
                if (!Estado.Tienda.TryGetValue(LongDe(p.Texto("idasset")), out it) || it.EsDirectorio) return B64("KO#No such asset");
                if (c.Compras.ContainsKey(it.Id)) return B64("KO#Already bought");
                c.Carrito[it.Id] = FloatDe(p.Texto("preciodiamantes")) > 0 ? 1 : 0;
                return B64("OK#" + c.Carrito.Count);
            });

            // MasInformacionAssetController.AssetAddFavoritos (reply Base64-decoded): "OK#..." / "KO#<message>".
            Ruta("/formularios/account/assetstoreaddfavoritos.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Texto("idusuario"));
                long id = LongDe(p.Texto("idasset"));
                if (c == null) return B64("KO#Log in first");
                if (!Estado.Tienda.ContainsKey(id)) return B64("KO#No such asset");
                if (!c.Favoritos.Contains(id)) c.Favoritos.Add(id);
                return B64("OK#" + c.Favoritos.Count);
            });

            // MasInformacionAssetController.AssetComprado (reply Base64-decoded): "OK#comprado", "OK#pendiente", else not bought.
            Ruta("/formularios/account/assetstorecomprado.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Texto("idusuario"));
                long id = LongDe(p.Texto("idasset"));
                if (c == null || !Estado.Tienda.ContainsKey(id)) return B64("KO#nocomprado");
                if (c.Compras.ContainsKey(id)) return B64("OK#comprado");
                if (c.Carrito.ContainsKey(id)) return B64("OK#pendiente");
                return B64("KO#nocomprado");
            });

            Ruta("/formularios/account/assetstore_comprar1.aspx", Comprar);

            // AssetStoreController.UpdateDirectoriosXMLenServidor: the user's download-folder tree (login field 21).
            Ruta("/formularios/account/assetstore_actualizardirectorios.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Texto("idusario"));
                if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                c.XmlDirDescargas = p.Texto("xmldir");
                return Respuesta.Texto("OK");
            });

            // AssetStoreController.MoverAssets..: bought items to another download folder; "OK..." .
            Ruta("/formularios/account/assetstore__cambiardirectorio.aspx", p =>
            {
                Cuenta c = Estado.CuentaPorId(p.Texto("idusario"));
                if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                string carpeta = p.Texto("idDirectorioPadre1");
                foreach (long id in Ids(p.Texto("ids"))) if (c.Compras.ContainsKey(id)) c.Compras[id] = carpeta;
                if (p.Tiene("xmldir")) c.XmlDirDescargas = p.Texto("xmldir");
                return Respuesta.Texto("OK");
            });

            Ruta("/formularios/account/valorarasset.aspx", Valorar);

            // ValorarController.RecuperarValoracion (reply Base64-decoded): "OK#<e><f><t><tl>" (the user's own rating).
            Ruta("/formularios/account/valorarasset_recuperar.aspx", p =>
            {
                ItemTienda it = ItemPorFichero(p.Texto("NombreFichero"));
                if (it == null) return B64("KO#No such asset");
                Valoracion v;
                it.Valoraciones.TryGetValue(LongDe(p.Texto("idusuario")), out v);
                return B64("OK#" + new Nodos().Add("e", v?.Estrellas ?? 0).Add("f", v == null ? "" : FechaCorta(v.Fecha)).Add("t", v?.Texto ?? "").Add("tl", v?.Titulo ?? ""));
            });

            // MasInformacionAssetController.RecuperarValoraciones (reply Base64-decoded) ->
            // ReviewsScrollViewController.FromXML: "OK#<Totales e0..e4><Paginador><review e f n t tl p>...".
            Ruta("/formularios/account/valoracionrecuperarvaloraciones.aspx", p =>
            {
                ItemTienda it = ItemPorFichero(p.Texto("NombreFichero"));
                if (it == null) return B64("KO#No such asset");
                string idioma = p.Texto("idioma");
                var enIdioma = it.Valoraciones.Values.Where(v => idioma == "" || v.Idioma == "" || v.Idioma.StartsWith(idioma, StringComparison.OrdinalIgnoreCase)).OrderByDescending(v => v.Fecha).ToList();
                var tot = new Nodos();
                for (int i = 0; i < 5; i++) tot.Add("e" + i, enIdioma.Count(v => v.Estrellas == i + 1));
                const int porPagina = 10;
                int pagina = Math.Max(0, p.Int("PaginaActiva"));
                var xml = new Nodos().Add("Totales", tot.ToString())
                    .Raw(new Nodos().Add("ElementosPorPagina", porPagina).Add("NumeroElementos", enIdioma.Count).Add("DesdeElFinal", false).Envolver("Paginador"));
                foreach (Valoracion v in enIdioma.Skip(pagina * porPagina).Take(porPagina))
                    xml.Add("review", new Nodos().Add("e", v.Estrellas).Add("f", FechaCorta(v.Fecha)).Add("n", v.Nombre).Add("t", v.Texto).Add("tl", v.Titulo).Add("p", LongDe(v.Pais)).ToString());
                return B64("OK#" + xml);
            });
        }

        static Respuesta B64(string texto) => Respuesta.Texto(Peticion.Encode64(texto));

        static long LongDe(string s)
        {
            long n;
            if (long.TryParse((s ?? "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
            double d;
            return double.TryParse((s ?? "").Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (long)d : 0;
        }

        static float FloatDe(string s)
        {
            float f;
            return float.TryParse((s ?? "").Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
        }

        static string FechaCorta(DateTime f) => f.Day.ToString("00") + "/" + f.Month.ToString("00") + "/" + f.Year;

        /// <summary>"id#id#*id#" (a '*' marks a folder) to ids.</summary>
        static IEnumerable<long> Ids(string lista)
        {
            foreach (string s in (lista ?? "").Split(new[] { '#', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long n = LongDe(s.Trim().TrimStart('*'));
                if (n != 0) yield return n;
            }
        }

        Respuesta CambiarItems(Peticion p, Action<ItemTienda> cambio)
        {
            int n = 0;
            foreach (long id in Ids(p.Texto("Ids")))
            {
                ItemTienda it;
                if (!Estado.Tienda.TryGetValue(id, out it)) continue;
                cambio(it);
                n++;
            }
            return Respuesta.Texto(n > 0 ? "OK#" + n : "KO#" + Peticion.Encode64("No such items"));
        }

        /// <summary>The reviews name an asset by the tile's "nombrefichero", which this server fills with the item id.</summary>
        ItemTienda ItemPorFichero(string nombre)
        {
            ItemTienda it;
            if (Estado.Tienda.TryGetValue(LongDe(nombre), out it)) return it;
            return Estado.Tienda.Values.FirstOrDefault(x => x.BundleFile == nombre);
        }

        static string Extension(int mm) => mm == 0 ? ".unity3d" : ".sixmm";

        /// <summary>
        /// PublicarFicheroMM_Controller.LlamadaWeb: Base64 fields (IDbundle, IDAsset, Nombre, BundleFile, PathDB,
        /// TipoGameObject, idDirectorioPadre, Precio, preciodiamantes, keywords, descripcion_es/en, CRC,
        /// BuildTargetSufijo, XMLAsset, nombrepublicador), mm plain, files foto and File1.
        /// "OK#&lt;b64 IDbundle&gt;" or "KO#&lt;b64 message&gt;".
        /// </summary>
        Respuesta Publicar(Peticion p)
        {
            byte[] bundle = p.Fichero("File1");
            if (bundle == null || bundle.Length == 0) return Respuesta.Texto("KO#" + Peticion.Encode64("No bundle file"));
            Cuenta c = Estado.CuentaPorUsuario(p.Texto("nombrepublicador")) ?? Estado.CuentaPorId(p.Texto("IDpublicador"));
            if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown publisher: log in to publish"));
            string idBundle = p.Texto("IDbundle").Trim();
            if (idBundle == "" || idBundle == "-1" || idBundle == "0") idBundle = Estado.NuevoId().ToString();
            ItemTienda it = Estado.Tienda.Values.FirstOrDefault(x => !x.EsDirectorio && x.IDBundle == idBundle);
            if (it != null && it.IDPublicador != c.Id) return Respuesta.Texto("KO#" + Peticion.Encode64("This asset was published by another user"));
            if (it == null)
            {
                it = new ItemTienda { Id = Estado.NuevoId(), IDBundle = idBundle };
                Estado.Tienda[it.Id] = it;
            }
            it.IDPublicador = c.Id;
            it.NombrePublicador = c.Usuario;
            it.IDAsset = p.Texto("IDAsset");
            it.Nombre = p.Texto("Nombre");
            it.BundleFile = p.Texto("BundleFile").Trim();
            if (it.BundleFile == "") it.BundleFile = idBundle;
            it.PathDB = p.Texto("PathDB").Trim().Trim('/');
            if (it.PathDB == "" || it.PathDB == "0" || it.PathDB == "text") it.PathDB = "u" + c.Id + "/" + idBundle;
            it.TipoGameObject = p.Int("TipoGameObject");
            it.IDDirectorioPadre = p.Long("idDirectorioPadre");
            it.PrecioPesetas = FloatDe(p.Texto("Precio"));
            it.PrecioDiamantes = FloatDe(p.Texto("preciodiamantes"));
            it.Keywords = p.Texto("keywords");
            it.DescripcionEs = p.Texto("descripcion_es");
            it.DescripcionEn = p.Texto("descripcion_en");
            it.CRC = p.Texto("CRC");
            it.BuildTargetSufijo = p.Texto("BuildTargetSufijo").Trim();
            if (it.BuildTargetSufijo == "" || it.BuildTargetSufijo == "0") it.BuildTargetSufijo = "Windows";
            it.mm = (int)LongDe(p.Crudo("mm"));
            it.XMLAsset = p.Texto("XMLAsset").Replace("@PathDB@", it.PathDB);
            it.Fecha = DateTime.Now;
            Estado.GuardarFichero("/six/bundles/" + it.PathDB + "/" + it.BundleFile + "_" + it.BuildTargetSufijo + Extension(it.mm), bundle);
            byte[] foto = p.Fichero("foto");
            if (foto != null && foto.Length > 0) GuardarFotoTienda(it, foto);
            return Respuesta.Texto("OK#" + Peticion.Encode64(idBundle));
        }

        void GuardarFotoTienda(ItemTienda it, byte[] foto)
        {
            if (it.PathDB == "") it.PathDB = "dir/" + it.Id;
            string nombre = (it.IDBundle != "" ? it.IDBundle : it.Id.ToString()) + "_0.jpg";
            it.NombreTextura = nombre;
            it.TexturaBytes = foto.Length;
            Estado.GuardarFichero("/six/bundles/" + it.PathDB + "/" + nombre, foto);
        }

        /// <summary>FotosParaTiendaControler: IDbundle / IDAsset (Base64), esdir 1|0, the JPG in "PNG". "OK#..." on success.</summary>
        Respuesta PublicarScreenshot(Peticion p)
        {
            byte[] foto = p.Fichero("PNG");
            if (foto == null || foto.Length == 0) return Respuesta.Texto("KO#" + Peticion.Encode64("No picture"));
            string idBundle = p.Texto("IDbundle").Trim(), idAsset = p.Texto("IDAsset").Trim();
            bool esDir = p.Crudo("esdir") == "1";
            ItemTienda it = null;
            if (esDir)
            {
                Estado.Tienda.TryGetValue(LongDe(idAsset != "" ? idAsset : idBundle), out it);
                if (it != null && !it.EsDirectorio) it = null;
            }
            else
            {
                it = Estado.Tienda.Values.FirstOrDefault(x => !x.EsDirectorio && idBundle != "" && x.IDBundle == idBundle)
                     ?? Estado.Tienda.Values.FirstOrDefault(x => !x.EsDirectorio && idAsset != "" && (x.IDAsset == idAsset || x.Id.ToString() == idAsset));
            }
            if (it == null) return Respuesta.Texto("KO#" + Peticion.Encode64("No such store item"));
            GuardarFotoTienda(it, foto);
            return Respuesta.Texto("OK#" + Peticion.Encode64(it.NombreTextura));
        }

        /// <summary>
        /// AssetStore.aspx (a folder of the store) and AssetStore__Descargas1.aspx (the user's bought items
        /// in one download folder, or the wish list): "OK#&lt;b64 Paginador + Asset nodes&gt;".
        /// </summary>
        Respuesta ListaTienda(Peticion p, bool descargas)
        {
            Cuenta c = Estado.CuentaPorId(p.Texto("idusuario"));
            string keywords = p.Texto("keywords").Trim();
            string idioma = p.Texto("idioma");
            IEnumerable<ItemTienda> q;
            if (descargas)
            {
                if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Unknown user"));
                if (p.Bool("favoritos")) q = c.Favoritos.Where(Estado.Tienda.ContainsKey).Select(id => Estado.Tienda[id]);
                else
                {
                    string carpeta = p.Texto("idDirectorioPadre").Trim();
                    q = c.Compras.Where(kv => carpeta == "" || kv.Value == carpeta).Select(kv => kv.Key).Where(Estado.Tienda.ContainsKey).Select(id => Estado.Tienda[id]);
                }
            }
            else if (keywords != "")
            {
                q = Estado.Tienda.Values.Where(x => !x.EsDirectorio && x.IDDirectorioPadre != 999999);
            }
            else
            {
                long padre = LongDe(p.Texto("idDirectorioPadre"));
                q = Estado.Tienda.Values.Where(x => x.IDDirectorioPadre == padre);
            }
            if (keywords != "")
                q = q.Where(x => (x.Nombre + " " + x.Keywords + " " + x.DescripcionEs + " " + x.DescripcionEn).IndexOf(keywords, StringComparison.OrdinalIgnoreCase) >= 0);
            string orden = p.Texto("orderby").ToLowerInvariant();
            bool desc = orden.Contains("desc");
            Func<ItemTienda, double> clave = orden.Contains("valoracion") ? (Func<ItemTienda, double>)(x => Media(x))
                : orden.Contains("fecha") ? x => x.Fecha.Ticks : x => x.PrecioPesetas;
            // Folders first, then the items in the order asked.
            List<ItemTienda> lista = (desc ? q.OrderByDescending(x => x.EsDirectorio).ThenByDescending(clave) : q.OrderByDescending(x => x.EsDirectorio).ThenBy(clave)).ToList();
            int porPagina = p.Int("ElementosPorPagina");
            if (porPagina <= 0) porPagina = 40;
            int pagina = Math.Max(0, p.Int("PaginadorIndex"));
            var xml = new Nodos().Raw(new Nodos().Add("ElementosPorPagina", porPagina).Add("NumeroElementos", lista.Count).Add("DesdeElFinal", false).Envolver("Paginador"));
            foreach (ItemTienda it in lista.Skip(pagina * porPagina).Take(porPagina)) xml.Add("Asset", TileXML(it, c, idioma));
            return Respuesta.Texto("OK#" + Peticion.Encode64(xml.ToString()));
        }

        static double Media(ItemTienda it) => it.Valoraciones.Count == 0 ? 0 : it.Valoraciones.Values.Average(v => v.Estrellas);

        /// <summary>The content of an Asset node, in the order AssetStoreController.CrearListaTiles reads it.</summary>
        string TileXML(ItemTienda it, Cuenta c, string idioma)
        {
            string padre = it.IDDirectorioPadre != 0 && Estado.Tienda.TryGetValue(it.IDDirectorioPadre, out var d) ? d.Nombre : "root";
            string descripcion = idioma.StartsWith("es", StringComparison.OrdinalIgnoreCase) ? (it.DescripcionEs != "" ? it.DescripcionEs : it.DescripcionEn) : (it.DescripcionEn != "" ? it.DescripcionEn : it.DescripcionEs);
            // TileAssetStore.EstadoCompra: Comprado -1 (bought, or the publisher's own), PendienteCompra 0 (in the cart), NoComprado 1.
            int comprado = c != null && (c.Compras.ContainsKey(it.Id) || c.Id == it.IDPublicador) ? -1 : c != null && c.Carrito.ContainsKey(it.Id) ? 0 : 1;
            var n = new Nodos()
                .Add("idasset", it.Id)
                .Add("directoriopadre", padre)
                .Add("directorio", it.EsDirectorio ? it.Nombre : padre)
                .Add("path", it.PathDB)
                .Add("nombre", it.Nombre)
                .Add("nombretextura", it.NombreTextura)
                .Add("texturabytes", it.TexturaBytes)
                .Add("nombrefichero", it.Id)
                .Add("preciopesetas", it.PrecioPesetas)
                .Add("preciodiamantes", it.PrecioDiamantes)
                .Add("descuento", 0)
                .Add("valoracion", Media(it))
                .Add("descripcion", descripcion)
                .Add("Publicador", it.NombrePublicador)
                .Add("comprado", comprado)
                .Add("fechadeseo", c != null && c.Favoritos.Contains(it.Id) ? FechaCorta(DateTime.Now) : "")
                .Add("NumeroValoraciones", it.Valoraciones.Count)
                .Add("idDirectorioPadre", it.IDDirectorioPadre);
            for (int i = 1; i <= 5; i++) n.Add("E" + i, it.Valoraciones.Values.Count(v => v.Estrellas == i));
            n.Add("mm", it.mm)
             .Add("ed", it.EsDirectorio)
             .Add("na", it.EsDirectorio ? Estado.Tienda.Values.Count(x => x.IDDirectorioPadre == it.Id) : 0)
             .Add("TGO", it.TipoGameObject);
            return n.ToString();
        }

        /// <summary>
        /// AssetStoreController.DownloadXML / LoadMeshMakerFile / Store_PreviewAudioController: "OK#&lt;b64 asset XML +
        /// "#bundlesPTW#" + bundle nodes&gt;". A priced asset needs to be bought (or be the user's own).
        /// </summary>
        Respuesta AssetXML(Peticion p)
        {
            long id = LongDe(p.Texto("idasset"));
            ItemTienda it;
            if (!Estado.Tienda.TryGetValue(id, out it))
                it = Estado.Tienda.Values.FirstOrDefault(x => !x.EsDirectorio && (x.IDBundle == p.Texto("idasset") || x.IDAsset == p.Texto("idasset")));
            if (it == null || it.EsDirectorio) return Respuesta.Texto("KO#" + Peticion.Encode64("No such asset"));
            Cuenta c = Estado.CuentaPorId(p.Texto("idusuario"));
            bool gratis = it.PrecioPesetas <= 0 && it.PrecioDiamantes <= 0;
            if (!gratis && (c == null || (!c.Compras.ContainsKey(it.Id) && c.Id != it.IDPublicador)))
                return Respuesta.Texto("KO#" + Peticion.Encode64("The asset has not been bought"));
            string bundles = new Nodos().Add("idbundle", it.IDBundle).Add("pathDB", it.PathDB).Add("BundleFile", it.BundleFile).Add("mm", it.mm).Envolver("bundle");
            return Respuesta.Texto("OK#" + Peticion.Encode64(it.XMLAsset + "#bundlesPTW#" + bundles));
        }

        /// <summary>
        /// CarritodelaCompraController.Comprar: idusuario (plain), ListaTiles (&lt;Tiles&gt;&lt;Tile&gt;idasset TM P..),
        /// idDirectorioPadre1. "OK#&lt;b64 'OK#pesetas#diamantes'&gt;" or "OK#&lt;b64 'FaltaDinero#pesetas#diamantes'&gt;".
        /// </summary>
        Respuesta Comprar(Peticion p)
        {
            Cuenta c = Estado.CuentaPorId(p.Texto("idusuario"));
            if (c == null) return Respuesta.Texto("KO#" + Peticion.Encode64("Log in to buy"));
            string tiles = p.Texto("ListaTiles");
            string carpeta = p.Texto("idDirectorioPadre1");
            var lineas = new List<(ItemTienda it, int moneda)>();
            string resto = tiles;
            string tile;
            while ((tile = Nodos.Leer(resto, "Tile")) != null)
            {
                resto = resto.Substring(resto.IndexOf("</Tile>", StringComparison.Ordinal) + 7);
                ItemTienda it;
                if (Estado.Tienda.TryGetValue(LongDe(Nodos.Leer(tile, "idasset")), out it) && !it.EsDirectorio && !c.Compras.ContainsKey(it.Id))
                    lineas.Add((it, (int)LongDe(Nodos.Leer(tile, "TM"))));
            }
            // The prices are the server's, not the ones in the posted lines.
            int pesetas = (int)Math.Round(lineas.Where(l => l.moneda == 0).Sum(l => l.it.PrecioPesetas));
            int diamantes = (int)Math.Round(lineas.Where(l => l.moneda != 0).Sum(l => l.it.PrecioDiamantes));
            if (pesetas > c.Pesetas || diamantes > c.Diamantes)
                return Respuesta.Texto("OK#" + Peticion.Encode64("FaltaDinero#" + c.Pesetas + "#" + c.Diamantes));
            c.Pesetas -= pesetas;
            c.Diamantes -= diamantes;
            foreach (var l in lineas)
            {
                c.Compras[l.it.Id] = carpeta;
                c.Carrito.Remove(l.it.Id);
            }
            return Respuesta.Texto("OK#" + Peticion.Encode64("OK#" + c.Pesetas + "#" + c.Diamantes));
        }

        /// <summary>
        /// ValorarController.EnviarValoracion (reply Base64-decoded): "OK#&lt;e1..e5 valoracion&gt;" as
        /// TileAssetStore.ValoracionFromXML reads it; "KO#&lt;message&gt;".
        /// </summary>
        Respuesta Valorar(Peticion p)
        {
            ItemTienda it = ItemPorFichero(p.Texto("NombreFichero"));
            Cuenta c = Estado.CuentaPorId(p.Texto("idusuario"));
            if (it == null) return B64("KO#No such asset");
            if (c == null) return B64("KO#Log in to rate");
            int e = (int)LongDe(p.Texto("valoracion"));
            if (e < 1 || e > 5) return B64("KO#The rating goes from 1 to 5 stars");
            it.Valoraciones[c.Id] = new Valoracion
            {
                IDUsuario = c.Id, Estrellas = e, Texto = p.Texto("texto"), Titulo = p.Texto("Titulovaloracion"),
                Idioma = p.Texto("idioma"), Nombre = p.Texto("nombre") != "" ? p.Texto("nombre") : c.Usuario, Pais = p.Texto("PaisISOCode"),
            };
            var n = new Nodos();
            for (int i = 1; i <= 5; i++) n.Add("e" + i, it.Valoraciones.Values.Count(v => v.Estrellas == i));
            n.Add("valoracion", Media(it));
            return B64("OK#" + n);
        }
    }
}
