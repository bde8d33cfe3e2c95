// The share-link portal, the lobby's presentation and the sky's place, from the start as their user gets to them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyAndPortalTests
{

	// portal-to-six: a saved scene's share link, copied from its row in the recents window (its User tab, "my SIXs"), is pasted
	// in a box's object form set to "Portal to SIX"; the form checks it with the web server (the OK mark), the path keeps it
	// (Pb_ObjectPropiedadesController.PasteShareLink_Click -> ToPath), and when the timeline's cursor applies the path the box's
	// portal holds it and shows the scene's cover (WelriRex.CargarFotoSIX); no exception is logged.
	[Fact]
	public void ShareLinkPortal_HoldsThePastedLinkOfASavedScene()
	{
		Game.LogIn();
		Assert.Empty(Game.Excepciones(() =>
		{
			var editor = Game.NewExperience();
			var datos = Game.Save(editor);
			editor.LoadAll_Click();
			var recientes = Game.Find<RecientesController>();
			var tabs = recientes.PanelMetaversesToggleController;
			tabs.PublicMetaversos.Toggle.isOn = false;
			tabs.PublicMetaversos.Value_Change();
			tabs.UserMetaversos.Toggle.isOn = true;
			tabs.UserMetaversos.Value_Change();
			recientes.MySixs_Click();
			RecienteItemController fila = null;
			Assert.True(Game.Until(() => (fila = recientes.Recientes.FirstOrDefault(x => x.gameObject.activeSelf
				&& x.RecienteItem_Data?.IDSix1 == datos.IDSix1)) != null));
			fila.CopyShareLinkLite_click();
			recientes.Close_Click();
			string enlace = ArgumentosSIX.ShareLinkLite(datos.IDusuario, datos.IDSix1);

			// a box, its object form: the kind "Portal to SIX", applied when the cursor moves; the form opened again shows the
			// link's panel
			var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
			((Asset)caja.Asset).InitVertices();
			editor.ObjetosSeleccionados.Add(caja);
			var form = Assert.IsType<Pb_ObjectPropiedadesController>(EditorTests.Formulario(TipoPropiedadObjeto.pb_Oject, (Asset)caja.Asset));
			form.TipoPb_Object.value = (int)TipoPbObject.PortaltoSIX;
			form.TipoPb_Object_Change();
			PathRefreshTests.Cursor(editor, 0);
			Assert.Same(form, EditorTests.Formulario(TipoPropiedadObjeto.pb_Oject, (Asset)caja.Asset));
			Assert.True(form.PanelPortalSIX.activeSelf);
			form.PasteShareLink_Click();
			Assert.True(Game.Until(() => form.ShareLinkOK.activeSelf, 10));
			PathRefreshTests.Cursor(editor, 0);
			var controlador = caja.Asset.DameController<pb_ObjectController>();
			Assert.Equal(TipoPbObject.PortaltoSIX, controlador.Tipo);
			Assert.Equal(enlace, controlador.ShareLink);
			Assert.Equal(enlace, form.ShareLink.text);
			var superficie = controlador.Portal.PortalDesdeMesh.GetComponent<Renderer>().material;
			var portada = new Texture2D(2, 2);
			string carpeta = ProgramServerStub.Estado.CarpetaEscena(datos.IDusuario.ToLong(), datos.IDSix1);
			lock (Game.Server.Lock) portada.LoadImage(Game.Server.Estado.DameFichero(carpeta + datos.IDSix1 + ".jpg"));
			Assert.True(Game.Until(() => superficie.mainTexture != null && superficie.mainTexture.width == portada.width
				&& superficie.mainTexture.height == portada.height, 10));
		}));
	}

	// sixpp-presentation (the master): in the host's lobby, the lobby window's presentation button opens the viewer as its master;
	// "open pdf" takes the user's file from the file dialog (its pick: PROGRAM_FILE), uploads it and shows it; the master turns to
	// the third page. Another player joining the presentation's channel then gets, within one sync interval, the master's sync:
	// the document to download (the same bytes on the web server) at that page. No exception is logged. (One process: what
	// bea's client receives is handed to the user's program as well, so she joins once the page is turned and reads the sync
	// packets as her program would.)
	[Fact]
	public void PresentationAsMaster_TurnsPagesForAFollower()
	{
		var pdf = new System.Text.StringBuilder("%PDF-1.4\n1 0 obj << /Type /Pages /Count 3 >> endobj\n");
		for (int i = 0; i < 3; i++) pdf.Append((i + 2) + " 0 obj << /Type /Page /Parent 1 0 R >> endobj\n");
		string fichero = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N") + ".pdf");
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fichero));
		System.IO.File.WriteAllText(fichero, pdf.ToString());
		var metaverso = S008Tests.CrearLobbyLocal();
		var visor = metaverso.SIXPPEditorController;
		var otro = S008Tests.Cliente(metaverso.LobbyManager.LobbyConexion.Puerto.ToINT(), 7, "bea", 77);
		var sincronizaciones = new List<SIXPPSync>();
		Assert.Empty(Game.Excepciones(() =>
		{
			Environment.SetEnvironmentVariable("PROGRAM_FILE", fichero);
			try
			{
				metaverso.LobbyManager.AbrirSIXPP_Click();
				visor.AbrirPdf_Click();
			}
			finally
			{
				Environment.SetEnvironmentVariable("PROGRAM_FILE", null);
			}
			Assert.True(S008Tests.Esperar(() => visor.PDFViewer.Document != null, otro));
			Assert.True(visor.SoyMaster);
			Assert.Equal(3, visor.PDFViewer.Document.GetPageCount());
			visor.PDFViewer.CurrentPageIndex = 2;

			otro.DatosRecibidos += (core, canal, c) =>
			{
				foreach (var d in c.DatagramasRecibidos.Datagramas)
					foreach (var m in d.netDataObjecs)
						if (m.Cabecera.Tipo == TipoMensajeNetworkPTW.MensajesSIX)
						{
							var six = new MensajeSIXBase();
							six.CargarMensaje(m.Bytes);
							if (six.TipoMensajeSIXBase != TipoMensajeSIXBase.MensajeSIXPP || six.TipoSubMensajeByte != (byte)TipoMensajesSIXPP.SIXPPSync) continue;
							var sync = new SIXPPSync();
							sync.FromBytes(new SIXPPSync_MSG(six.BytesDatos, six.Cabecera).SyncData);
							sincronizaciones.Add(sync);
						}
			};
			otro.InitClient(CanalComunicacion.Canal1300, 7, TipoNetCoreConexion.Cliente, "bea", 77);
			Assert.True(S008Tests.Esperar(() => sincronizaciones.Count > 0, otro));
		}));
		Assert.All(sincronizaciones, s => Assert.Equal(2, s.PaginaIndex));
		var ultima = sincronizaciones.Last();
		Assert.Equal(Ologin.IDUsuario.ToLong(), ultima.IDusuario);
		lock (Game.Server.Lock)
			Assert.Equal(System.IO.File.ReadAllBytes(fichero), Game.Server.Estado.DameFichero("/six/presentaciones/" + ultima.IDusuario + "/planos/" + ultima.IDPdf + ".pdf"));
	}
}
