// Jobs of part 001 (first half) reached from the start as their user reaches them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class Part001aTests
{
	// A new experience after the login (the recents panel's "new"), as BundleTests.EscenaNueva.
	static CintaMain_MeshEditor EscenaNueva()
	{
		Game.LogIn();
		return Game.NewExperience();
	}

	// anim3d-grid-panel: the 3D-animation form of an animated store asset shows its clip list (its bundle's
	// "<NombreDB>_Animaciones.xml") as a grid: a group row, its item row, one row per clip; ticking a clip makes the object's
	// 3D-animation subkey with that clip selected (and on), and the group row collapses to its caption.
	[Fact]
	public void AnimationGrid_TickedClipGoesToThePath()
	{
		var editor = EscenaNueva();
		string nombre = "Avion" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		string Clip(string n, string keys = "") => "<AnimClip><N>" + n + "</N><D></D><TA>0</TA><KeysAnim>" + keys + "</KeysAnim><V>1</V><S>0</S><On>0</On><Off>0</Off><Rescalar>1</Rescalar></AnimClip>";
		// "Girar" switches the object on and plays its sound: an enable key, then an audio key
		string keys = "<KeyAnim><P></P><T>UnityEngine.Behaviour</T><Pn>m_Enabled</Pn><V>1</V><TipoKEY>0</TipoKEY></KeyAnim>"
			+ "<KeyAnim><P></P><T>UnityEngine.AudioSource</T><Pn>m_Volume</Pn><V>1</V><TipoKEY>1</TipoKEY></KeyAnim>";
		string clips = "<Animaciones><AnimGroup><NG>Motor</NG><Anims3DItems><Anim3DItem><N>Helice</N><D></D>" + Clip("Girar", keys) + Clip("Parar")
			+ "</Anim3DItem></Anims3DItems></AnimGroup></Animaciones>";
		var objeto = Game.DeLaTienda(editor, nombre, TipoGameObject.Asset3DAnimationPTW, Game.Bundle + "[" + nombre + "]\nAnimacionesAnim3d_Controller+MeshFilter+MeshRenderer\n"
			+ "[@ID@_Animaciones.xml]\n" + clips + "\n");
		var form = Assert.IsType<Asset3DAnimationPTW_PropiedadesFormularioObjeto3D_Controller>(EditorTests.Formulario(TipoPropiedadObjeto.Asset3DAnimationPTW, (Asset)objeto.Asset));
		EngineHost.Run(2);
		var grupo = Assert.Single(form.AnimationPTWGrid_Controller.Anim3D_GrupoAnimaciones);
		Assert.Equal("Motor", grupo.Nombre.text);
		var item = Assert.Single(grupo.Anims3DItems);
		Assert.Equal("Helice", item.Nombre.text);
		Assert.Equal(new[] { "Girar", "Parar" }, item.AnimClips.Select(c => c.Nombre.text));
		// the clip's "selected" toggle and its On Value Changed handler (the row prefab's event)
		var girar = item.AnimClips[0];
		girar.Seleccionado.isOn = true;
		girar.Seleccionado_Click();
		Assert.True(girar.On.isOn);
		var sub = Assert.IsType<Asset3DAnimationPTW>(objeto.Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Asset3DAnimationPTW));
		var sel = Assert.Single(sub.AnimationClipsSeleccionados.Seleccionados);
		Assert.Equal(("Motor", "Helice", "Girar"), (sel.Animgroup, sel.Anim3dItem, sel.AnimClip));
		Assert.True(sel.AnimationClipMIMENIX.Seleccionado && sel.AnimationClipMIMENIX.On);
		// the clip's one key editor, the audio one, edits its audio key
		Assert.Equal(TipoKeyAnimationClipPTW.PropiedadAudio, Assert.Single(girar.KeysController).KeyAnim.TipoKey);
		// the group's caption button: collapsed to its caption
		grupo.Maximizado_Click();
		Assert.False(grupo.isMaximizado);
		Assert.Equal(grupo.CaptionPanel.rect.height, grupo.GetComponent<RectTransform>().sizeDelta.y);
	}

	// The page left as its user leaves it (editing off: Canvas2DController.EditMode is a static), emptied.
	static void CerrarPagina(SIX2D_EditorController editor)
	{
		editor.Exit_Click();
		SIX2D.Canvas2D.Dispose();
	}

	// The filter list's combo set to the filter whose name holds the text, and its "add" button.
	static FiltroItemController AddFiltro(FiltroSelectorController lista, string nombre)
	{
		lista.FiltrosCamara.value = lista.FiltrosCamara.options.FindIndex(o => o.text.Contains(nombre));
		lista.Add_Click();
		return lista.FiltrosItems.Last();
	}

	// filter-browser-panels: the photo's option panel lists its filters: two added from the list's combo are two rows and
	// the photo's filters in that order; a row's "up" moves its filter one place on (rows redrawn in the new order), its
	// toggle switches it off, its "delete" takes it out.
	[Fact]
	public void PhotoFilterList_AddMoveSwitchOffAndDelete()
	{
		var (editor, foto) = Canvas2DTests.FotoEnLaPagina();
		var lista = editor.OpcionesAssets2D.OpcionesFoto.Filtros;
		Assert.True(lista.isActiveAndEnabled);
		AddFiltro(lista, "SuperComputer");
		AddFiltro(lista, "TV ARCADE");
		var filtros = foto.Asset2DFotoData.FiltrosMagicos.Filtros_CameraFilterPack;
		Assert.Equal(new[] { "AAA SuperComputer", "TV ARCADE" }, lista.FiltrosItems.Select(i => i.Caption.text.Trim()));
		Assert.Equal(new[] { "AAA SuperComputer", "TV ARCADE" }, filtros.Select(f => f.Name.Trim()));
		lista.FiltrosItems[0].Up_Click();
		Assert.Equal(new[] { "TV ARCADE", "AAA SuperComputer" }, filtros.Select(f => f.Name.Trim()));
		Assert.Equal(new[] { "TV ARCADE", "AAA SuperComputer" }, lista.FiltrosItems.Select(i => i.Caption.text.Trim()));
		var tv = lista.FiltrosItems[0];
		tv.Enabled.isOn = false;
		tv.Enabled_click();
		Assert.False(filtros[0].Visible);
		tv.Delete_Click();
		Assert.Equal(new[] { "AAA SuperComputer" }, filtros.Select(f => f.Name.Trim()));
		Assert.Single(lista.FiltrosItems);
		CerrarPagina(editor);
	}

	// reflected-property-form: a photo filter's "properties" button opens the filter's form, built from the filter script's
	// fields (one captioned slider per number, a colour picker, a vector); a slider moved sets the script's field and the
	// photo's filter keeps the new value in its saved properties.
	[Fact]
	public void PhotoFilterForm_SliderSetsTheFilterAndItsSavedValue()
	{
		var (editor, foto) = Canvas2DTests.FotoEnLaPagina();
		var opciones = editor.OpcionesAssets2D.OpcionesFoto;
		var fila = AddFiltro(opciones.Filtros, "SuperComputer");
		fila.Propiedades_Click();
		Assert.True(opciones.PanelOpcionesFiltros.activeSelf);
		var form = opciones.FiltrosPropiedades;
		Assert.Equal("CameraFilterPack_AAA_SuperComputer", form.LabelCaption.text);
		Assert.Equal(new[] { "_AlphaHexa", "ShapeFormula", "Shape", "_BorderSize", "_SpotSize", "Radius" }, form.Sliders.Select(s => s.field.Name));
		Assert.Single(form.ColorPickers);
		Assert.Single(form.Vectors);
		var radio = form.Sliders.Single(s => s.field.Name == "Radius");
		Assert.Equal(0.77f, radio.value);
		radio.value = 0.5f;
		Assert.Equal(0.5f, SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_SuperComputer>().Radius);
		Assert.Contains("<n>Radius</n><T>5</T><i>1</i><v>0.5</v>", fila.Filtro.PropiedadesXML);
		// two keyframes of the filter's properties, its border colour black then white: a quarter of the way the colour is a
		// quarter of the way from the first to the second
		form.Reflect.SetValue("_BorderColor", Color.black);
		var desde = form.Reflect.Clone(false);
		form.Reflect.SetValue("_BorderColor", Color.white);
		var hasta = form.Reflect.Clone(false);
		form.Reflect.Interpolate(desde, hasta, 0.25f, EaseType.linear, true);
		Assert.Equal(0.25f, SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_SuperComputer>()._BorderColor.r, 3);
		CerrarPagina(editor);
	}

	// object-hover-select: the pointer over a store object of the scene (Unity's OnMouseEnter/OnMouseExit/OnMouseUpAsButton,
	// sent to the collider's ColliderControllerPTW, called here as Unity calls them): every part of the object gets the selection outline among its shared materials, loses it when the pointer
	// leaves, and a click selects the object in the editor.
	[Fact]
	public void StoreObject_HoverOutlinesAndClickSelects()
	{
		var editor = EscenaNueva();
		string nombre = "Silla" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		var objeto = Game.DeLaTienda(editor, nombre, TipoGameObject.Asset3D, Game.Bundle + "[" + nombre + "]\nMeshFilter+MeshRenderer\nMeshFilter/Pata=MeshFilter+MeshRenderer\n");
		Game.Colocar();
		PlayModeTests.Escape();
		var pata = objeto.ColliderControllerPTW.Single(c => c.name == "Pata");
		Assert.NotNull(pata.Collider);
		bool Silueta(ColliderControllerPTW c) => c.MR.sharedMaterials.Any(m => m.name.Contains("Silueta"));
		pata.OnMouseEnter();
		Assert.All(objeto.ColliderControllerPTW, c => Assert.True(Silueta(c)));
		pata.OnMouseExit();
		Assert.All(objeto.ColliderControllerPTW, c => Assert.False(Silueta(c)));
		Assert.Empty(editor.ObjetosSeleccionados);
		pata.OnMouseUpAsButton();
		Assert.Same(objeto, Assert.Single(editor.ObjetosSeleccionados));
	}

	// paintball-settings-form: the metaverse's minigame window opened by the host on a PaintBall minigame shows the paintball
	// form (its ink list from the ink types); balls, shots to eliminate and the ink typed/picked go into the minigame's
	// paintball options, and "eliminate and replay" shows once shots to eliminate is set.
	[Fact]
	public void PaintballForm_ValuesIntoTheMinigameOptions()
	{
		EscenaNueva();
		var metaverso = Game.Find<MetaversoController>();
		// the user's player, as the user's avatar gives it (MetaversoController:337), as S002to009Tests does
		metaverso.Yo = new JugadorBase(Ologin.NombrePublico, Ologin.IDUsuario.ToLong());
		metaverso.ShowMinijuegoOpciones_Click(true);
		EngineHost.Run(2);
		// the scene's PaintBall minigame chosen in the window's minigame list (its change handler)
		var ventana = Game.Find<MiniGameOptionsController>();
		ventana.MiniGameDrop.value = ventana.MiniGameDrop.options.FindIndex(o => o.text == "PaintBall Game!!!");
		ventana.MinijuegoDrop_Change();
		var paintball = Assert.IsType<MinijuegoPaintBall>(MinijuegoBase.Activo);
		var form = Assert.IsType<FormularioPropiedadesPaintBallController>(ventana.FormularioActivo);
		Assert.True(form.gameObject.activeInHierarchy);
		Assert.Equal(4, form.TipoTinta.options.Count);
		Assert.False(form.EliminateAndReplay.gameObject.activeSelf);
		form.Balls.text = "40";
		form.ShotsToEliminate.text = "3";
		form.TipoTinta.value = form.TipoTinta.options.FindIndex(o => o.text == "Metallic Ink");
		// the fields' end-edit handler (the form prefab's events)
		form.ToData();
		var opciones = (OpcionesPaintBall)paintball.OpcionesMinijuegoData;
		Assert.Equal((40, (byte)3, OpcionesPaintBall.TipoTinta.Metallic), (opciones.Balls, opciones.ShotsToEliminate, opciones.Tinta));
		Assert.True(form.EliminateAndReplay.gameObject.activeSelf);
	}

	// The raycast of the scene's event system at a screen point, as its input module does for the pointer each frame (the
	// scene description holds no input module: the stand-in's would hand pointer and keyboard events to every test).
	static List<RaycastResult> PunteroEn(Vector2 punto)
	{
		var hits = new List<RaycastResult>();
		EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = punto }, hits);
		return hits;
	}

	// gui-raycast-state: with a message box up, its canvas's raycaster tells the program the pointer is over the GUI when it
	// is over the box (HelperCache.OverGUI, OverGUI.NewUIPointerOver: the editor's Overgui, which keeps scene clicks from
	// firing through), and not when it is beside it; the box closed (OK), its canvas no longer raycasts.
	[Fact]
	public void MessageBox_PointerOverItIsOverTheGui()
	{
		Game.Start(30);
		var modal = HelperCache.ModalScreen;
		try
		{
			HelperCache.MsgBox_Iniciar(null, "Aviso", "Hola", MsgboxIcon.Info, MsgboxButtons.OK);
			EngineHost.Run(2);
			Assert.True(modal.CanvasPadre.isActiveAndEnabled);
			var hits = PunteroEn(modal.MsgBox.position);
			Assert.Contains(hits, h => h.gameObject == modal.BotonOKYes.gameObject);
			Assert.True(HelperCache.OverGUI);
			Assert.True(OverGUI.NewUIPointerOver);
			Assert.True(helperPTW.CintaMain_MeshEditor.Overgui);
			PunteroEn(new Vector2(5, 5));
			Assert.False(HelperCache.OverGUI);
			Assert.False(helperPTW.CintaMain_MeshEditor.Overgui);
			modal.OK_Click();
			EngineHost.Run(2);
			Assert.False(modal.CanvasPadre.isActiveAndEnabled);
			Assert.Empty(PunteroEn(modal.MsgBox.position));
		}
		finally
		{
			// the pointer state is a static of the program: left as a fresh program has it
			OverGUI.NewUIPointerOver = false;
			HelperCache.OverGUI = false;
		}
	}

	// web-browser-panel: in the running metaverse another user's presentation (student mode, his PDF downloaded from the
	// server, as S001bTests.SixppPresentationFollowsTheMaster): his page turned to one with a web link (a link annotation of
	// that page) opens the viewer's browser panel on that address; a page without a link closes it again.
	[Fact]
	public void PresentationPageWithALinkOpensTheBrowser()
	{
		Game.Start(30);
		string web = "https://example.org/plano" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		var pdf = new System.Text.StringBuilder("%PDF-1.4\n1 0 obj << /Type /Pages /Count 3 >> endobj\n");
		pdf.Append("2 0 obj << /Type /Page /Parent 1 0 R >> endobj\n");
		pdf.Append("3 0 obj << /Type /Page /Parent 1 0 R /Annots [5 0 R] >> endobj\n");
		pdf.Append("4 0 obj << /Type /Page /Parent 1 0 R >> endobj\n");
		pdf.Append("5 0 obj << /Type /Annot /Subtype /Link /Rect [0 0 100 20] /A << /S /URI /URI (" + web + ") >> >> endobj\n");
		int idPdf = new System.Random().Next(1000, 100000);
		lock (Game.Server.Lock)
			Game.Server.Estado.GuardarFichero("/SIX/Presentaciones/8/Planos/" + idPdf + ".pdf", System.Text.Encoding.ASCII.GetBytes(pdf.ToString()));
		var metaverso = Game.Find<MetaversoController>();
		metaverso.AwakeINT();
		var gestor = metaverso.GestionarMensajesMetaverso;
		var visor = metaverso.SIXPPEditorController;
		long usuario = HelperCache.IDUsuario;
		try
		{
			HelperCache.IDUsuario = 5;
			gestor.NetworkController_MensajesSIXRecibidosEvent(new List<MensajeSIXRecibido>
			{
				new MensajeSIXRecibido(new AbrirSIXPPModoAlumno_MSG(), 8),
				new MensajeSIXRecibido(new CargarPDF_MSG(8, idPdf), 8),
			});
			Assert.True(EngineHost.RunUntil(() => visor.PDFViewer.Document != null, 600));
			// the master's page sync
			void Pagina(int n) => gestor.NetworkController_MensajesSIXRecibidosEvent(new List<MensajeSIXRecibido>
				{ new MensajeSIXRecibido(new SIXPPSync_MSG(new SIXPPSync { IDusuario = 8, PaginaIndex = n }.ToBytes()), 8) });
			Pagina(1);
			Assert.True(visor.Browser.gameObject.activeSelf);
			Assert.Equal(web, visor.Browser.Browser.Url);
			Pagina(2);
			Assert.False(visor.Browser.gameObject.activeSelf);
			gestor.NetworkController_MensajesSIXRecibidosEvent(new List<MensajeSIXRecibido> { new MensajeSIXRecibido(new CerrarSIXPP_MSG(), 8) });
		}
		finally
		{
			HelperCache.IDUsuario = usuario;
		}
	}

	// value-inputs (the h/m/s time field): the editor's new video player (its "YouTube" button), its video form: a cut added
	// with the form's record bar, then 1 h 2 min 3 s typed in the cut's start field: the field tells 3723 s on end of edit and
	// the video subkey's cut starts at 3723 s.
	[Fact]
	public void VideoCutStartTypedAsHoursMinutesSeconds()
	{
		var form = FormularioDeVideo(out var video);
		// the form prefab's events: the record bar's OnAdd -> RecordSet_Add, the time field's On End Edit -> ToPath
		form.RecordSet.OnAdd.AddListener(form.RecordSet_Add);
		form.inicio.OnEndEdit.AddListener(s => form.ToPath());
		int dicho = -1;
		form.inicio.OnEndEdit.AddListener(s => dicho = s);
		form.RecordSet.Add_Click();
		var sub = Assert.IsType<VideoPlayerPropiedad>(video.Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.VideoPlayer));
		Assert.Equal(1, sub.VideoCutsCount);
		form.inicio.HorasText.text = "1";
		form.inicio.MinutosText.text = "2";
		form.inicio.SegundosText.text = "3";
		form.inicio.EndEdit();
		Assert.Equal(3723, dicho);
		Assert.Equal(3723, sub.VideoCutActivo.inicio);
	}

	// video-player-form: two cuts named through the form; the record bar moved back to the first cut shows that cut's name,
	// and an edit there stays in the first cut.
	[Fact]
	public void VideoCutRecordBar_ShowsAndEditsTheCutItMovesTo()
	{
		var form = FormularioDeVideo(out var video);
		// the form prefab's events: the record bar's OnAdd -> RecordSet_Add, OnIndexChange -> RecordSet_Change
		form.RecordSet.OnAdd.AddListener(form.RecordSet_Add);
		form.RecordSet.OnIndexChange.AddListener(form.RecordSet_Change);
		form.RecordSet.Add_Click();
		form.VideoCutName.text = "Uno";
		form.ToPath();
		form.RecordSet.Add_Click();
		form.VideoCutName.text = "Dos";
		form.ToPath();
		form.RecordSet.Anterior_Click();
		Assert.Equal("Uno", form.VideoCutName.text);
		form.URL.text = "https://example.com/uno";
		form.URL_EndEdit();
		var sub = Assert.IsType<VideoPlayerPropiedad>(video.Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.VideoPlayer));
		Assert.Equal(2, sub.VideoCutsCount);
		Assert.Equal("Uno", sub.VideoCutActivo.Name);
		Assert.Equal("https://example.com/uno", sub.VideoCutActivo.URL);
	}

	// the editor's new video player (its "YouTube" button) and its video form
	static VideoPlayerPropiedadesController FormularioDeVideo(out DrawPoligonPTW_Controller video)
	{
		var editor = EscenaNueva();
		editor.CrearYoutube_Click();
		EngineHost.Run(2);
		video = editor.DrawPoligonPTW_Activo;
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { (Asset)video.Asset };
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.VideoPlayer);
		var form = Assert.IsType<VideoPlayerPropiedadesController>(panel.FormularioActivo);
		EngineHost.Run(2);
		return form;
	}
}
