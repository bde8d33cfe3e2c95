// Editor jobs of part 005: each from the start (Game.LogIn, File > New) through the scene's own objects.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
	// player-properties-panel: the player gizmo of a new experience carries its PlayerController among its asset's controllers
	// (Asset.AsociarScriptsalGameObject); its form shows that controller and writes a percent slider as a fraction (the
	// sliders keep their default 0..1 range here: the author's ranges are inspector values).
	[Fact]
	public void PlayerForm_WritesTheCarBalanceAsAFraction()
	{
		var editor = EscenaNueva();
		var player = editor.GizmoPlayer.Asset;
		var controller = editor.GizmoPlayer.GetComponentInChildren<PlayerController>(true);
		Assert.Same(controller, player.DameController<PlayerController>());
		var form = Assert.IsType<PlayerPropiedadesController>(Formulario(TipoPropiedadObjeto.Player, player));
		Assert.Same(controller, form.Controller);
		form.DriveBalance.value = 0.5f;
		form.ToPath();
		var key = (Player_Propiedad)player.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Player);
		Assert.Equal(0.005f, key.PropiedadesCar.DriveBalance, 5);
	}

	// live-switching-panel: in Six mode, with a second camera added, the director's cut opens with one monitor per scene camera,
	// each showing its camera's own picture; clicking the second camera's monitor with the cursor at half-way cuts to it there.
	[Fact]
	public void DirectorsCut_MonitorClickCutsToItsCamera()
	{
		var editor = CorteDeDirector();
		var monitores = Game.Find<MonitoresCamara_Scrollview_Controller>();
		var camaras = editor.DameCamaras();
		Assert.Equal(2, camaras.Count);
		Assert.Equal(2, monitores.MonitoresEntrada_Controller.Count);
		Assert.NotSame(monitores.MonitoresEntrada_Controller[0].Screen.texture, monitores.MonitoresEntrada_Controller[1].Screen.texture);
		Assert.Same(camaras[1].VCam.Camara.targetTexture, monitores.MonitoresEntrada_Controller[1].Screen.texture);
		var montaje = helperPTW.SixActivo.SixMontajeActivo;
		Assert.Equal(1, montaje.KeysCount);
		Game.Find<GUI_Realizacion_Controller>().Cursor.value = 0.5f;
		monitores.MonitoresEntrada_Controller[1].SeleccionarCamara_Click();
		Assert.Equal(2, montaje.KeysCount);
		Assert.Equal(camaras[1].Asset.IDAsset, montaje.DameKey(1).AssetID);
		Assert.Equal(0.5f, montaje.DameKey(1).inicio, 3);
	}

	// scene-montage-sliders: after a cut at half-way the montage strip shows one double-handle bar per cut (0-0.5, 0.5-1; the
	// first cut's start and the last cut's end fixed); dragging the first bar's end moves the second cut's start, and dragging
	// it back onto its own start is refused.
	[Fact]
	public void MontageStrip_DraggingABarsEndMovesTheNextCut()
	{
		CorteDeDirector();
		Game.Find<GUI_Realizacion_Controller>().Cursor.value = 0.5f;
		Game.Find<MonitoresCamara_Scrollview_Controller>().MonitoresEntrada_Controller[1].SeleccionarCamara_Click();
		var barras = helperPTW.PanelMontajeEscena.SlidersDobleMontajeEscena;
		Assert.Equal(2, barras.Count);
		Assert.Equal(0f, barras[0].Inicio.value);
		Assert.False(barras[0].Inicio.interactable);
		Assert.Equal(0.5f, barras[0].Final.value, 3);
		Assert.Equal(0.5f, barras[1].Inicio.value, 3);
		Assert.False(barras[1].Final.interactable);
		barras[0].Final.value = 0.6f;
		barras[0].Final_Drag();
		Assert.Equal(0.6f, helperPTW.SixActivo.SixMontajeActivo.DameKey(1).inicio, 3);
		Assert.Equal(0.6f, helperPTW.PanelMontajeEscena.SlidersDobleMontajeEscena[1].Inicio.value, 3);
		// the end dragged back onto its own start snaps back: the second cut keeps its start
		barras = helperPTW.PanelMontajeEscena.SlidersDobleMontajeEscena;
		barras[0].Final.value = 0f;
		barras[0].Final_Drag();
		Assert.Equal(0.6f, helperPTW.SixActivo.SixMontajeActivo.DameKey(1).inicio, 3);
	}

	// six-play-stop: in Six mode the timeline's play takes the soundtrack editor out to the scene's root while the presentation
	// plays (EditTrakerPTWController.PlaySix 005:721); its stop puts it back under its parent, the editor (StopSix :729), with no
	// "Cannot set the parent" error.
	[Fact]
	public void SixPlayAndStop_PutsTheSoundtrackEditorBack()
	{
		var editor = EscenaNueva();
		var modo = Game.Find<PanelTipoSelectorController>();
		modo.EditSix.isOn = true;
		modo.EditSix_Click();
		Assert.True(Game.Until(() => !helperPTW.EntradoSaliendodeSIX, 10));
		var pistas = helperPTW.EditTrakerPTWController;
		var cursor = Game.Find<CursorGeneralPanel>();
		Assert.Empty(Game.Errores(() =>
		{
			cursor.Play_Click();
			Assert.True(Game.Until(() => helperPTW.escenaMM.EjecutandoSIX, 10));
			Assert.Null(pistas.transform.parent);
			cursor.Stop_Click();
			EngineHost.Run(2);
		}, "Cannot set the parent"));
		Assert.Same(editor.transform, pistas.transform.parent);
	}

	// six-timing: in Six mode a duration of 90 minutes typed in the timeline's fields stays 90 minutes when the Six's name is
	// then changed
	[Fact]
	public void SixDuration_OverAnHourKeptWhenTheNameChanges()
	{
		EscenaNueva();
		var modo = Game.Find<PanelTipoSelectorController>();
		modo.EditSix.isOn = true;
		modo.EditSix_Click();
		Assert.True(Game.Until(() => !helperPTW.EntradoSaliendodeSIX, 10));
		var cursor = Game.Find<CursorGeneralPanel>();
		cursor.Minutes.text = "90";
		cursor.Seconds.text = "00";
		cursor.Time_Change();
		Assert.Equal(5400f, helperPTW.SixActivo.Duracion);
		cursor.Name.text = "Intro";
		cursor.ToSix();
		Assert.Equal(5400f, helperPTW.SixActivo.Duracion);
		Assert.Equal("90", cursor.Minutes.text);
	}

	// A new experience with a second camera (the camera preview's "add camera"), in Six mode, its director's cut open and ready
	// (the soundtrack editor loads the montage's tracks over frames, EditTrakerPTWController.CargarTracks).
	static CintaMain_MeshEditor CorteDeDirector()
	{
		var editor = EscenaNueva();
		var preview = Game.Find<MonitorPreviewPanelController>();
		preview.Init(editor.CinemaChineCorePTW);
		preview.AddCamera_Click();
		var modo = Game.Find<PanelTipoSelectorController>();
		modo.EditSix.isOn = true;
		modo.EditSix_Click();
		Assert.True(Game.Until(() => !helperPTW.EntradoSaliendodeSIX, 10));
		editor.DirectorCut_Click();
		Assert.True(Game.Until(() => !helperPTW.EditTrakerPTWController.CargandoTracks, 10));
		EngineHost.Run(1);
		return editor;
	}

	// road-editor-panels: "Road" in the mesh editor makes a road from the road template and opens its options panel on the
	// road's curve, first point selected; "add section" inserts a point after it, and the road is rebuilt with it.
	[Fact]
	public void RoadPanel_AddSectionAddsAPointToTheRoad()
	{
		var editor = EscenaNueva();
		editor.RoadGenerator_Click();
		var road = editor.DrawPoligonPTW_Activo.Road;
		var panel = Game.Find<PanelTopActionController>().PanelOpcionesRoad;
		var curva = road.CurvaActiva;
		Assert.Equal(3, curva.Puntos.Count);
		Assert.Same(curva.Puntos[0], panel.PuntoSeleccionado);
		panel.AddTrack_Click();
		Assert.Equal(4, curva.Puntos.Count);
		Assert.Same(curva.Puntos[1], panel.PuntoSeleccionado);
		Assert.Equal(4, road.Road.ControlPoints.Count);
	}

	// road-editor-panels + snap: a road made and its drawing ended ("End Draw Road"); a snap step then chosen in the editor's
	// snap list (its entry added here: the scene's list entries are not in the description) is the editor's snap step.
	[Fact]
	public void RoadEnded_SnapListStillSetsTheSnapStep()
	{
		var editor = EscenaNueva();
		editor.RoadGenerator_Click();
		editor.PanelTopActionController.Button_Click();
		EngineHost.Run(2);
		var lista = editor.ComboboxSnap.ListView;
		lista.DataSource.Add("0.5");
		lista.Select(lista.DataSource.Count - 1);
		Assert.Equal(0.5f, editor.SnapFloat, 3);
	}

	// road-spline: the new road's editing shows its direction arrows, whose texture scrolls along the road as frames run.
	[Fact]
	public void Road_DirectionArrowsScroll()
	{
		var editor = EscenaNueva();
		editor.RoadGenerator_Click();
		var road = editor.DrawPoligonPTW_Activo.Road;
		Assert.True(road.RoadDirection.activeInHierarchy);
		var mat = road.RoadDirection.GetComponent<MeshRenderer>().sharedMaterial;
		Vector2 antes = mat.mainTextureOffset;
		EngineHost.Run(60);
		Assert.NotEqual(antes, mat.mainTextureOffset);
	}

	// road-spline-assets-panel: a store asset of the spline-assets kind (from its bundle; in the inventory once downloaded) is
	// picked through the road panel's "add asset" (the inventory showing the spline assets): the panel lists and selects it,
	// and the drawn road (a section added) places its copies along both sides, 5 a side (the default fixed number) over its length.
	[Fact]
	public void RoadAssetsPanel_StoreAssetPlacedAlongTheRoad()
	{
		var editor = EscenaNueva();
		string nombre = "Farola" + Guid.NewGuid().ToString("N").Substring(0, 6);
		Game.Find<AssetStoreController>().Descargar(Game.Publicar(nombre, TipoGameObject.AssetsSpline, "AssetBundle stand-in\n[" + nombre + "]\nMeshFilter+MeshRenderer\n"), Ologin.IDUsuario, true);
		var inventario = helperPTW.CintaMain.Inventario;
		Assert.True(Game.Until(() => inventario.AssetsInventario.Any(a => a.AssetDB.AssetName == nombre)));
		editor.RoadGenerator_Click();
		var road = editor.DrawPoligonPTW_Activo.Road;
		var panel = Game.Find<PanelTopActionController>().PanelOpcionesRoad;
		panel.AddTrack_Click();
		panel.AssetsSpline.AddAsset_Click();
		Assert.True(Game.Until(() => inventario.Items.Any(i => i.Asset?.AssetDB.AssetName == nombre && i.Icono.texture != null)));
		inventario.Items.Single(i => i.Asset?.AssetDB.AssetName == nombre).InstanciarAsset_Click();
		Assert.True(Game.Until(() => road.AssetsSpline.Count == 1));
		var datos = road.AssetsSpline[0];
		Assert.Same(datos, panel.AssetsSpline.Seleccionado.AssetSplineData);
		Assert.Equal(5, datos.CountIzquierda);
		Assert.Equal(5, datos.CountDerecha);
		var z = Enumerable.Range(0, 5).Select(i => datos.DameAssetsLeft(i).transform.position.z).ToList();
		Assert.True(z.Max() - z.Min() > 15, string.Join(" ", z));
	}

	// lua-block-editor-ui: the box's script panel opens the visual script editor; an IF block added there takes its typed
	// condition (spaced out, back in its field) and its breakpoint into the block's data, and folds and unfolds.
	// The interpreter's program is static and keeps one class per asset kind (LUAPTW_Interprete.BasixProgram, a new one only
	// when a file loads): the test starts from and leaves a fresh program's, so no other test's blocks meet this one.
	[Fact]
	public void ScriptEditor_IfBlockTakesConditionAndBreakpoint()
	{
		EscenaNueva();
		LUAPTW_Interprete.BasixProgram = new BasixProgram();
		try
		{
			var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
			var form = Assert.IsType<BasixScriptPTW_Controller>(Formulario(TipoPropiedadObjeto.BasixScript, caja.Asset));
			form.AbrirBasixEditor_Click();
			var editor = Game.Find<LUAVisualScript_Controller>();
			var bloque = Assert.IsType<BloqueLUA_IF_Controller>(editor.AddBloque(BloqueLuaTipo.If));
			bloque.Condicion.text = "x>1";
			bloque.BreakPoint.isOn = true;
			bloque.BreakPoint_Click();
			Assert.Equal("x > 1", bloque.BloqueAsignacion.Condicion);
			Assert.True(bloque.BloqueAsignacion.hasBreakPoint);
			bloque.FromBloqueData();
			Assert.Equal("x > 1", bloque.Condicion.text);
			bool abierto = bloque.Maximizado;
			bloque.Maximizado_Toggle();
			Assert.Equal(!abierto, bloque.Maximizado);
		}
		finally
		{
			LUAPTW_Interprete.BasixProgram = new BasixProgram();
		}
	}

	// The script form's "show class objects" toggle (its listener, BasixScriptPTW_Controller :33-36): two
	// cubes drawn with the cube button (mesh objects' scripts share one class, AssetBase.IDAssetDB), the first given its script
	// object by trying the toggle on its form, then the second's row and form, the toggle on: the first cube is marked as the
	// editor marks the selection's descendants (selected wireframe, descendant vertices), logging no error; off, it is as before.
	[Fact]
	public void ScriptForm_ShowClassObjectsMarksTheClassObjects()
	{
		var editor = EscenaNueva();
		LUAPTW_Interprete.BasixProgram = new BasixProgram();
		try
		{
			var cubos = new DrawPoligonPTW_Controller[2];
			for (int i = 0; i < 2; i++)
			{
				editor.CubeGenerator_Click();
				cubos[i] = Game.Find<CubeGeneratorController>().DrawPoligonPTW_Controller;
				editor.PanelTopActionController.Button_Click();
				EngineHost.Run(2);
			}
			Func<DrawWireFrameAndVertex[]> marcas = () => cubos[0].GetComponentsInChildren<DrawWireFrameAndVertex>(true);
			Action<int, bool> mostrar = (i, valor) =>
			{
				PropertyFormsTests.Fila(editor, cubos[i]);
				var form = Assert.IsType<BasixScriptPTW_Controller>(Formulario(TipoPropiedadObjeto.BasixScript, cubos[i].Asset));
				form.ShowClassObjects.isOn = valor;
				EngineHost.Run(2);
			};
			System.Collections.Generic.List<(Color, Color)> antes = null;
			var errores = Game.Errores(() =>
			{
				mostrar(0, true);
				mostrar(0, false);
				PropertyFormsTests.Fila(editor, cubos[1]);
				antes = marcas().Select(m => (m.WireframeColorActual, m.VertexColorActual)).ToList();
				mostrar(1, true);
			});
			Assert.Empty(errores);
			Assert.NotEmpty(marcas());
			Assert.All(marcas(), m => Assert.Equal((editor.WireFrimeColorSelected, cubos[0].ColorVerticesDescendencia), (m.WireframeColorActual, m.VertexColorActual)));
			Assert.True(cubos[1].SeleccionadoEntero);
			mostrar(1, false);
			Assert.Equal(antes, marcas().Select(m => (m.WireframeColorActual, m.VertexColorActual)).ToList());
		}
		finally
		{
			LUAPTW_Interprete.BasixProgram = new BasixProgram();
		}
	}

	// lua-autocomplete: with a function in the Lua catalogue the program reads (TextAssets/funciones.xml under PROGRAM_RESOURCES;
	// "abs(", a math function), the box's script editor's IF block selected, its condition clicked and "a" typed: the word list
	// pops up in the Lua editor's code panel (AutoCompletionBehaviour.UpdateWordListPanelPosition 005:920); the editor's Save
	// closes it and puts the list back in the Lua editor (LuaPTW_EditorController.ClearScript 005:296); no "Cannot set the
	// parent" error on the way.
	[Fact]
	public void ScriptEditor_WordListPopsUpInTheCodePanel()
	{
		string recursos = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(recursos, "TextAssets"));
		File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "ColoreEquipo.xml"), Path.Combine(recursos, "ColoreEquipo.xml"));
		File.WriteAllText(Path.Combine(recursos, "TextAssets", "funciones.xml"), "<Sentencias><func><t>1</t><f>abs(</f><a>valor absoluto</a></func></Sentencias>");
		Environment.SetEnvironmentVariable("PROGRAM_RESOURCES", recursos);
		LUAPTW_Interprete.BasixProgram = new BasixProgram();
		try
		{
			var editor = EscenaNueva();
			editor.CubeGenerator_Click();
			var caja = Game.Find<CubeGeneratorController>().DrawPoligonPTW_Controller;
			var form = Assert.IsType<BasixScriptPTW_Controller>(Formulario(TipoPropiedadObjeto.BasixScript, caja.Asset));
			var lua = LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController;
			Assert.Empty(Game.Errores(() =>
			{
				form.AbrirBasixEditor_Click();
				EngineHost.Run(5);
				var script = Game.Find<LUAVisualScript_Controller>();
				var bloque = Assert.IsType<BloqueLUA_IF_Controller>(script.AddBloque(BloqueLuaTipo.If));
				bloque.Select();
				bloque.Condicion.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null) { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left });
				EngineHost.Run(2);
				bloque.Condicion.text = "a";
				EngineHost.Run(30);
				Assert.True(lua.WordList.gameObject.activeSelf);
				Assert.Same(lua.PanelCodigo.transform, lua.WordList.transform.parent);
				script.Guardar_Click();
				EngineHost.Run(2);
			}, "Cannot set the parent"));
			Assert.Same(lua.transform, lua.WordList.transform.parent);
		}
		finally
		{
			Environment.SetEnvironmentVariable("PROGRAM_RESOURCES", null);
			LUAPTW_Interprete.BasixProgram = new BasixProgram();
		}
	}

	// gizmo-2d-labels: a new sound element carries its sound controller among its asset's controllers; cloning it gives the
	// copy its own on-screen label of the sound type (Gizmos2DController.DameGizmo: one per asset and type, the same on asking again).
	[Fact]
	public void SoundElementClone_GetsItsOwnSoundLabel()
	{
		var editor = EscenaNueva();
		var sonido = editor.CrearSoundElement_ClickINT();
		Assert.NotNull(sonido.Asset.DameController<AudioSource_ControllerAsset>());
		var copia = sonido.Clone(false);
		var controller = copia.Asset.DameController<AudioSource_ControllerAsset>();
		Assert.NotNull(controller);
		Assert.NotSame(sonido.Asset.DameController<AudioSource_ControllerAsset>(), controller);
		var etiqueta = controller.CanvasGizmos2DController;
		Assert.NotNull(etiqueta);
		Assert.Equal(Gizmos2DType.Sonido, etiqueta.Tipo);
		Assert.Same(etiqueta, copia.AssetMesh.CanvasGizmos2DController);
		Assert.Same(etiqueta, editor.Gizmos2DController.DameGizmo(Gizmos2DType.Sonido, copia.Asset));
	}

	// orbit-pan-zoom camera: in a new experience the mouse wheel moves the editor's camera along its view, each notch (0.1) by
	// zoomSpeedWheel (0.15) of it, read in FixedUpdate (001:543-554; 50 a second, so two or three of three frames' notches), and
	// the right arrow key held moves it to its right (MoveCamaraOrtografica moves its own object, Start 001:167-168).
	[Fact]
	public void EditorCamera_WheelAndArrowKeysMoveIt()
	{
		var editor = EscenaNueva();
		var camara = editor.Camara.transform;
		EngineHost.Run(60);
		var antes = camara.position;
		for (int i = 0; i < 3; i++)
		{
			EngineHost.ScrollMouse(1);
			EngineHost.Step();
		}
		EngineHost.Run(2);
		Assert.InRange(Vector3.Dot(camara.position - antes, camara.forward), 0.0299f, 0.0451f);
		antes = camara.position;
		EngineHost.PressKey(KeyCode.RightArrow);
		EngineHost.Run(10);
		EngineHost.ReleaseKey(KeyCode.RightArrow);
		EngineHost.Run(2);
		Assert.True(Vector3.Dot(camara.position - antes, camara.right) > 0.1f);
	}

	// "new" in the recents panel again, in an open new experience: the old scene closes with no error and the new one gets
	// its camera.
	[Fact]
	public void NewAgain_OpensAnotherExperience()
	{
		EscenaNueva();
		EngineHost.Run(10);
		var antes = helperPTW.escenaMM;
		var errores = Game.Errores(() =>
		{
			Game.NewExperience();
			EngineHost.Run(10);
		});
		Assert.Empty(errores);
		Assert.NotSame(antes, helperPTW.escenaMM);
		Assert.Single(helperPTW.CintaMain_MeshEditor.DameCamaras());
	}

	// File > New after the login: "new" in the recents panel opens a new experience (its main camera made).
	static CintaMain_MeshEditor EscenaNueva()
	{
		Game.LogIn();
		return Game.NewExperience();
	}

	// The properties panel on the given objects, showing the form of the given kind (as the property buttons do).
	internal static PropiedadesFormularioController Formulario(TipoPropiedadObjeto tipo, params Asset[] assets)
	{
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = assets;
		panel.TipoPropiedadesController_Seleccionada(tipo);
		return panel.FormularioActivo;
	}
}
