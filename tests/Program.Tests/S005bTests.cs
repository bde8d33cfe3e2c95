// Jobs of 005_EnhancedScrollerDemos/src, Displace.cs to PanelTipoSelectorController.cs (../shared/jobs/005-b.md):
// the editable mesh object (DrawPoligonPTW_Controller) as the running editor makes it, and its edits.
using System.Linq;
using ProBuilder2.Common;
using UnityEngine;
using Xunit;

public class S005bTests
{
	// The program from its start, then a 1×1×1 box made the way the editor makes an empty primitive.
	static DrawPoligonPTW_Controller EditorConCaja()
	{
		Game.Start(30);
		Assert.NotNull(helperPTW.CintaMain_MeshEditor);
		return DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
	}

	// The editor with a user logged in, as its user gets there (a developer account may make experiences when asked).
	static void Entrar(bool desarrollador = false)
	{
		Game.LogIn(desarrollador);
	}

	[Fact]
	public void EditableObjectSetup_BoxIsAnEditableMeshWithItsAssetAndName()
	{
		var caja = EditorConCaja();
		Assert.NotNull(caja.m_Mesh);
		Assert.Equal(6, caja.m_Mesh.faceCount);
		Assert.Contains(caja, helperPTW.CintaMain_MeshEditor.Objetos);
		Assert.Same(caja, caja.AssetMesh.Controller);
		Asset renombrado = null;
		caja.NombreCambiado += a => renombrado = a;
		caja.Renombrar("Caja1");
		Assert.Same(caja.Asset, renombrado);
		Assert.Equal("Caja1", caja.gameObject.name);
	}

	[Fact]
	public void ElementSelection_FaceSelectsItsFourVerticesAndToggles()
	{
		var caja = EditorConCaja();
		pb_Face cara = caja.m_Mesh.faces[0];
		Assert.True(caja.AddorRemoveCaraSelection(cara, false, false, false));
		caja.SelectVerticesDeCarasSeleccionadas();
		Assert.Equal(4, caja.VerticesSeleccionados.Count);
		Assert.False(caja.AddorRemoveCaraSelection(cara, false, false, false));
		caja.SelectVerticesDeCarasSeleccionadas();
		Assert.Empty(caja.CarasSeleccionadas);
		Assert.Empty(caja.VerticesSeleccionados);
		// A loop of a box goes round four faces.
		caja.AddorRemoveCaraSelection(cara, true, false, false);
		Assert.Equal(4, caja.CarasSeleccionadas.Count);
	}

	[Fact]
	public void FilePicker_FavouritesAreKeptOnceAndRemoved()
	{
		Game.Start(30);
		var picker = Game.Find<FilePicker_UI>();
		picker.AddFavoritos("/datos/fotos");
		picker.AddFavoritos("/datos/musica");
		picker.AddFavoritos("/datos/fotos");
		Assert.Single(picker.FavoritosPath().FindAll(p => p == "/datos/fotos"));
		Assert.Contains("/datos/musica", picker.FavoritosPath());
		picker.RemoveFavoritos("/datos/fotos");
		Assert.DoesNotContain("/datos/fotos", picker.FavoritosPath());
	}

	[Fact]
	public void LuaRunDebug_SyntaxErrorIsReportedAndGoodCodeRuns()
	{
		Game.Start(30);
		Assert.NotNull(Game.Find<LuaPTW_EditorController>());
		var script = new MoonSharp.Interpreter.Script();
		Assert.False(LUAPTW_Interprete.ExecuteScript_SintaxisCorrecta(script, "x = 1 +", out string error, out ErrorLUA e1));
		Assert.False(string.IsNullOrEmpty(error));
		Assert.True(LUAPTW_Interprete.ExecuteScript_SintaxisCorrecta(script, "x = 1", out error, out ErrorLUA e2));
	}

	[Fact]
	public void MainMenu_HideSlidesTheMenuOut()
	{
		Game.Start(30);
		var menu = Game.Find<MenuPrincipalController>();
		menu.Show();
		EngineHost.Run(120);
		menu.Hide();
		EngineHost.Run(120);
		Assert.True(menu.GetComponent<RectTransform>().anchoredPosition.x < 0f);
	}

	[Fact]
	public void MeshByteSerialization_VerticesRoundTripThroughBytes()
	{
		var caja = EditorConCaja();
		Mesh malla = caja.m_Mesh.msh;
		var copia = new Mesh();
		Assert.True(copia.Bytes2Vertices(malla.Vertices2Bytes()));
		Assert.Equal(malla.vertices, copia.vertices);
	}

	[Fact]
	public void LuaVariablesPanel_TypeAndDropdownIndexRoundTrip()
	{
		Game.Start(30);
		Assert.NotNull(Game.Find<LuaPTW_EditorController>());
		foreach (var tipo in new[] { MoonSharp.Interpreter.DataType.Number, MoonSharp.Interpreter.DataType.Boolean, MoonSharp.Interpreter.DataType.String, MoonSharp.Interpreter.DataType.UserData })
			Assert.Equal(tipo, LUAPTW_Interprete.DropDown2Typo(LUAPTW_Interprete.Typo2DropDown(tipo)));
	}

	[Fact]
	public void SaveHistoryBrowser_ShowsTheLastSaveAndStepsBack()
	{
		Game.Start(30);
		string foto = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "s005b-foto.png");
		System.IO.File.WriteAllBytes(foto, new Texture2D(2, 2).EncodeToPNG());
		string carpeta = HelperCache.CrearPathFichero(HelperCache.CacheFolderPathFileHistory("u1", FileHistory.Subdirectorio(TipoFileHistory.FileHistory)), "e1");
		System.IO.Directory.CreateDirectory(carpeta);
		var historia = new FileHistory("u1", "e1", TipoFileHistory.FileHistory);
		historia.Add(new System.DateTime(2024, 1, 1), TipoFileItemHistory.Foto, foto, "uno");
		historia.Add(new System.DateTime(2024, 1, 2), TipoFileItemHistory.Foto, foto, "dos");
		historia.Save();

		var panel = Game.Find<PanelHistoriaController>();
		panel.Init("u1", "e1", TipoFileHistory.FileHistory);
		Assert.Equal("2/2", panel.Count.text);
		panel.Anterior_Click();
		Assert.Equal("1/2", panel.Count.text);
		Assert.Equal("uno", panel.Descripcion.text);
	}

	[Fact]
	public void MeshGeometryQueries_BoxVolumeIsOne()
	{
		var caja = EditorConCaja();
		Assert.Equal(1f, caja.m_Mesh.msh.ComputeVolume(caja.m_Mesh.transform), 3);
	}

	[Fact]
	public void GuiTweenLoops_ColourTweenEndsOnTheTargetColourAndHides()
	{
		Game.Start(30);
		var tween = Game.Find<PTWTweenGUI_Color>();
		tween.gameObject.SetActive(true);
		tween.From = Color.black;
		tween.To = Color.white;
		tween.Loop = false;
		tween.PingPong = false;
		tween.Seconds = 0.5f;
		tween.EaseType = EaseType.linear;
		tween.init();
		EngineHost.Run(10);
		Assert.True(tween.Imagen.color.r > 0f && tween.Imagen.color.r < 1f);
		EngineHost.Run(40);
		Assert.Equal(Color.white, tween.Imagen.color);
		Assert.False(tween.gameObject.activeSelf);
	}

	[Fact]
	public void AnimatedFloatValues_EnabledInterpolatorRunsWithTheEditorAndStopsWhenDisabled()
	{
		Game.Start(30);
		// The interpolators of another test's scene are still registered (a static list that InterpoladoresAsincronos.Update
		// walks, stopping at the first one that throws): closing the scene drops them.
		InterpoladoresAsincronos.CloseEscena();
		var f = new FloatInterpolerPTW(true) { From = 0f, To = 1f, TimeSeconds = 0.5f, TweenType = EaseType.linear };
		var valores = new System.Collections.Generic.List<float>();
		f.Interpolado += v => valores.Add(v);
		f.enabled = true;
		EngineHost.Run(40);
		Assert.Contains(valores, v => v > 0.1f && v < 0.9f);
		Assert.Contains(valores, v => v >= 0.95f);
		f.enabled = false;
		int n = valores.Count;
		EngineHost.Run(10);
		Assert.Equal(n, valores.Count);
	}

	[Fact]
	public void SceneModelSaveLoad_RenamedIdTakesItsCompanionNodeAlong()
	{
		Game.Start(30);
		string xml = helperPTW.escenaMM.Renombrar(new System.Text.StringBuilder("<ID>5</ID><R>5</R>"), "ID", new System.Collections.Generic.List<string> { "R" }).ToString();
		var leido = new PTW_XML(xml);
		string id = leido.Nodo("ID");
		Assert.NotEqual("5", id);
		Assert.Equal(id, new PTW_XML(xml).Nodo("R"));
	}

	// path-keys-and-markers: a key of the box's path keeps its place, position and flags through its XML.
	[Fact]
	public void PathKeys_KeyKeepsItsPlaceAndPositionThroughXml()
	{
		var caja = EditorConCaja();
		var camino = caja.Asset.PathActivo;
		var k = new Key(camino) { Porcentaje = 0.25f, LocalPosition = new Vector3(1, 2, 3), Loop = true };
		var leida = new Key(camino);
		leida.FromXML(k.ToXML().ToString());
		Assert.Equal(0.25f, leida.Porcentaje, 4);
		Assert.Equal(new Vector3(1, 2, 3), leida.LocalPosition);
		Assert.True(leida.Loop);
	}

	// path-keys-and-markers: the box's path, a key away from its start and given 2.5 s, keeps 2.5 s through its XML
	[Fact]
	public void PathDuration_FractionalSecondsKeptThroughXml()
	{
		var caja = EditorConCaja();
		var camino = caja.Asset.PathActivo;
		camino.Addkey(1f, new Vector3(10, 0, 0));
		camino.duracion = 2.5f;
		Assert.Equal(2.5f, camino.Clone(caja.Asset, false).duracion, 4);
	}

	// buoyancy: the floating key of the box's path keeps its mass and offset through its XML.
	[Fact]
	public void Buoyancy_FloatingKeyKeepsMassAndOffset()
	{
		var caja = EditorConCaja();
		var f = new Flotabiliad(caja.Objeto, false, caja.Asset.PathActivo) { Masa = 2.5f, Offset_Y = 0.3f };
		var leida = new Flotabiliad(caja.Objeto, true, caja.Asset.PathActivo);
		leida.Especifico_FromXML(f.Especifico_ToXML().ToString());
		Assert.Equal(2.5f, leida.Masa, 3);
		Assert.Equal(0.3f, leida.Offset_Y, 3);
	}

	// camera-postfx: colour grading survives the XML and is blended half-way between two keys (only when switched on).
	[Fact]
	public void CameraPostFx_ColourGradingThroughXmlAndBlended()
	{
		Game.Start(30);
		var a = new FXPTW();
		a.ColorGrading.Enabled = TogglePTWValor.On;
		a.ColorGrading.Saturation = 0.5f;
		var leido = new FXPTW();
		leido.FromXML(a.ToXML().ToString());
		Assert.Equal(0.5f, leido.ColorGrading.Saturation, 3);
		var b = new FXPTW();
		b.ColorGrading.Enabled = TogglePTWValor.On;
		b.ColorGrading.Saturation = 1f;
		Assert.Equal(0.75f, a.Interpolar(leido, b, 0.5f, EaseType.linear).ColorGrading.Saturation, 3);
	}

	// camera-postfx: at graphics quality 0 the editor camera's filters go off, and back at a higher quality the same
	// settings turn them on again and still save them as on.
	[Fact]
	public void CameraPostFx_FiltersComeBackAfterQualityZero()
	{
		Game.Start(30);
		var ppv = Game.Find<CintaMain_MeshEditor>().Camara.GetComponent<PostProcessVolumePTW>();
		var fx = new FXPTW();
		int calidad = helperPTW.CalidadGrafica;
		try
		{
			helperPTW.CalidadGrafica = 0;
			fx.ToCamera(ppv);
			Assert.False(ppv.Activo);
			helperPTW.CalidadGrafica = 3;
			fx.ToCamera(ppv);
			Assert.True(ppv.Activo);
			var leido = new FXPTW();
			leido.FromXML(fx.ToXML().ToString());
			Assert.True(leido.Enabled);
		}
		finally
		{
			helperPTW.CalidadGrafica = calidad;
		}
	}

	// component-xml-serializers: rigid-body settings through their XML.
	[Fact]
	public void ComponentXmlSerializers_PhysicsSettingsThroughXml()
	{
		Game.Start(30);
		var f = new Fisica { Mass = 3, Drag = 1, Enabled = true };
		var leida = new Fisica();
		leida.FromXLM(f.ToXML());
		Assert.Equal(3f, leida.Mass);
		Assert.Equal(1f, leida.Drag);
		Assert.True(leida.Enabled);
	}

	// lua-expression-tools: operators to Lua, a variable renamed, quoted strings taken out.
	[Fact]
	public void LuaExpressionTools_ParseRenameAndStripStrings()
	{
		Game.Start(30);
		Assert.Equal("a and b", LUAPTW_Interprete.ParsearExpresion("a&&b"));
		Assert.Equal("c+b", LUAPTW_Interprete.Refactorizar("a+b", "a", "c"));
		// A rename that changes only the letter case ends (the old search found the new name again, forever).
		var renombrado = System.Threading.Tasks.Task.Run(() => LUAPTW_Interprete.Refactorizar("a+b", "a", "A"));
		Assert.True(renombrado.Wait(5000));
		Assert.Equal("A+b", renombrado.Result);
		Assert.Equal("a  c", LUAPTW_Interprete.QuitarCadenasEntrecomilladas("a \"b\" c"));
	}

	// camera-mouse-navigation: dragging with the right mouse button to the right orbits the tracking camera: its follow offset
	// moves sideways only.
	[Fact]
	public void CameraMouseNavigation_RightDragOrbitsTheCamera()
	{
		Game.Start(30);
		var mover = Game.Find<MoveCameraCineMachine>();
		mover.Activar(true);
		var encuadre = mover.PanelCineMachineDebug_Controller;
		Vector3 antes = encuadre.FollowOffset;
		EngineHost.SetMousePosition(new Vector3(100, 300, 0));
		EngineHost.Run(2);
		EngineHost.PressMouseButton(1);
		EngineHost.Run(3);
		for (int i = 1; i <= 5; i++)
		{
			EngineHost.SetMousePosition(new Vector3(100 + i * 10, 300, 0));
			EngineHost.Run(1);
		}
		EngineHost.ReleaseMouseButton(1);
		EngineHost.Run(1);
		Assert.True(encuadre.FollowOffset.x > antes.x);
		Assert.Equal(antes.y, encuadre.FollowOffset.y, 3);
	}

	[Fact]
	public void StoreItemDetails_CartBadgeShowsTheCount()
	{
		Game.Start(30);
		var boton = Game.Find<BotonCarritoController>();
		var badge = Game.Find<ElementosCarritoController>();
		boton.PonerElementos(3);
		Assert.True(badge.gameObject.activeSelf);
		Assert.Equal("3", badge.numeroelementos.text);
		boton.PonerElementos(0);
		Assert.False(badge.gameObject.activeSelf);
	}

	// download-folders-tree: the user's download folders (as the login gives them) fill the tree and come back in its XML.
	[Fact]
	public void DownloadFoldersTree_FoldersFromTheLoginAndBack()
	{
		Game.Start(30);
		var panel = Game.Find<PanelCarpetasDescargasController>();
		Ologin.XML_dirdescargas = "<c><n>Casas</n><id>1</id><ie>False</ie><cs></cs></c><c><n>Coches</n><id>2</id><ie>False</ie><cs></cs></c>";
		panel.Init(false);
		EngineHost.Run(5);
		Assert.Equal(2, panel.ItemsData.Count);
		string xml = panel.ToXML();
		Assert.Contains("<n>Casas</n>", xml);
		Assert.Contains("<n>Coches</n>", xml);
	}

	// experience-promotion: an experience with no promotion on the server opens a new Normal one, with "withdraw" hidden.
	[Fact]
	public void ExperiencePromotion_NewPromotionWhenTheServerHasNone()
	{
		Game.Start(30);
		var panel = Game.Find<PanelCrearPromocionController>();
		panel.Promocion = null;
		panel.Init(new RecienteItem_Data { IDusuario = "7", IDSix1 = "99" });
		Assert.True(Game.Until(() => panel.Promocion != null));
		Assert.Equal(99L, Assert.IsType<PromocionNormal>(panel.Promocion).IDSix1);
		Assert.False(panel.DespublicarButton.activeSelf);
		Assert.True(panel.gameObject.activeSelf);
	}

	// publish-metaverse: the server's hosting quote fills the form.
	[Fact]
	public void PublishMetaverse_QuoteFillsTheForm()
	{
		Game.Start(30);
		var panel = Game.Find<PanelPublicarMetaversoController>();
		panel.gameObject.SetActive(false);
		panel.Init(new RecienteItem_Data { IDusuario = "7", IDSix1 = "99" });
		Assert.True(Game.Until(() => panel.gameObject.activeSelf));
		Assert.True(panel.MetaversoData.PrecioPorServidor > 0);
		Assert.Equal(panel.MetaversoData.PrecioPorServidor.ToStringSeparacion(2), panel.PrecioPorServidor.text);
	}

	// mm-file-load: the scene file's header (length + compressed XML) gives the XML back; a bad length is refused.
	[Fact]
	public void MmFileLoad_HeaderGivesTheXmlAndBadLengthIsRefused()
	{
		Game.Start(30);
		string xml = "<Escena><V>3</V></Escena>";
		byte[] z = QuickLZ.compress(System.Text.Encoding.UTF8.GetBytes(xml), 1);
		var carga = new LoadMeshMakerFile();
		carga.LoadXML(System.BitConverter.GetBytes(z.Length).Concat(z).ToArray());
		Assert.Equal(xml, carga.xml);
		Assert.Throws<System.FormatException>(() => { carga.LoadXML(System.BitConverter.GetBytes(-5).Concat(z).ToArray()); });
	}

	// sound-banks: the open scene's store-sound bank keeps a clip once and finds it by its asset id.
	[Fact]
	public void SoundBanks_ClipKeptOnceAndFoundById()
	{
		Game.Start(30);
		var banco = helperPTW.escenaMM.BanconSoundsTienda;
		var clip = AudioClip.Create("paso", 100, 1, 44100, false);
		var db = new AssetDB { IDAssetDB = "77" };
		banco.AddSonido(db, clip);
		banco.AddSonido(db, clip);
		Assert.Equal(1, banco.Count);
		Assert.Same(clip, banco.DameSonido("77"));
		Assert.Null(banco.DameSonido("78"));
	}

	// lua-function-catalogue: a function catalogue read twice keeps each function once, with its overloads.
	[Fact]
	public void LuaFunctionCatalogue_ReadTwiceKeepsOneFunction()
	{
		Game.Start(30);
		var f = new FuncionLUAPTW { funcion = "Saltar", Ayuda = "salta" };
		f.SobreCargasFuncion.Add(new SobreCargasFuncionLuaPTW { Sintaxis = "Saltar(altura)" });
		string xml = f.ToXML(TipoFuncionLuaPTW.thisptw).ToString();
		int antes = LUAPTW_Interprete.FuncionesLuaPTW.Count;
		LUAPTW_Interprete.FuncionesFromXML(xml);
		LUAPTW_Interprete.FuncionesFromXML(xml);
		Assert.Equal(antes + 1, LUAPTW_Interprete.FuncionesLuaPTW.Count);
		var leida = LUAPTW_Interprete.FuncionesLuaPTW.Funciones.Find(e => e.funcion == "Saltar");
		Assert.Equal("Saltar(altura)", Assert.Single(leida.SobreCargasFuncion).Sintaxis);
	}

	// path-bar-panels: the subkey popup's property types become toggles; "all" selects them, a plain click keeps one.
	[Fact]
	public void PathBarPanels_ActiveKeyTogglesSelectAllOrOne()
	{
		Game.Start(30);
		var panel = Game.Find<PanelKeysActivasController>();
		panel.Init(new System.Collections.Generic.List<TipoPropiedadObjeto> { TipoPropiedadObjeto.LocalPosition, TipoPropiedadObjeto.LocalRotation, TipoPropiedadObjeto.Material });
		Assert.Equal(3, panel.Items.Count);
		panel.AllSukeys_Click();
		Assert.Equal(3, panel.Seleccionadas().Count);
		panel.Item_Click(panel.Items[0]);
		Assert.Single(panel.Seleccionadas());
	}

	// city-generator-panels: the city options panel opened on the scene's city puts the buildings in edit mode; closing it
	// leaves edit mode.
	[Fact]
	public void CityGeneratorPanels_PanelEditsTheCityWhileOpen()
	{
		Game.Start(30);
		var panel = Game.Find<PanelOpcionesCScape>();
		panel.Init(Game.Find<CScapePTW>());
		Assert.True(panel.gameObject.activeSelf);
		Assert.True(CScape.BuildingModifier.ModoEdicion);
		panel.gameObject.SetActive(false);
		Assert.False(CScape.BuildingModifier.ModoEdicion);
	}

	[Fact]
	public void MeshTopologyEdit_SplitAndDeleteFaces()
	{
		var caja = EditorConCaja();
		caja.AddorRemoveCaraSelection(caja.m_Mesh.faces[0], false, false, false);
		caja.SplitSelectedFaces();
		Assert.Equal(9, caja.m_Mesh.faceCount);
		caja.AddorRemoveCaraSelection(caja.m_Mesh.faces[1], false, false, false);
		caja.DeleteFacesSeleccionadas(false);
		Assert.Equal(8, caja.m_Mesh.faceCount);
		Assert.Empty(caja.CarasSeleccionadas);
	}

	[Fact]
	public void ObjectClone_CopyHasItsOwnAssetAndTheSameMesh()
	{
		var caja = EditorConCaja();
		var copia = caja.Clone(false);
		Assert.NotNull(copia);
		Assert.NotSame(caja, copia);
		Assert.NotEqual(caja.AssetMesh.IDAsset, copia.AssetMesh.IDAsset);
		Assert.Equal(caja.m_Mesh.vertexCount, copia.m_Mesh.vertexCount);
	}

	[Fact]
	public void ObjectTransformAndPivot_PivotGoesToTheCentreOrTheBottom()
	{
		var caja = EditorConCaja();
		caja.SetPivotToCenterofMass(AlingType.Center);
		Vector3 centro = caja.VerticesPivotposition;
		caja.SetPivotToCenterofMass(AlingType.button);
		Vector3 abajo = caja.VerticesPivotposition;
		Assert.Equal(centro.x, abajo.x, 3);
		Assert.Equal(0.5f, centro.y - abajo.y, 3);
	}

	[Fact]
	public void EditorToolbarAndModes_SelectionModeButtonSetsTheEditorMode()
	{
		Game.Start(30);
		var panel = Game.Find<PanelTipoSelectorController>();
		panel.ModoSeleccion_click(HelperCache.TipoModoSeleccion.Edges);
		Assert.Equal(HelperCache.TipoModoSeleccion.Edges, helperPTW.CintaMain_MeshEditor.ModoSeleccionActiva);
		panel.ModoSeleccion_click((int)HelperCache.TipoModoSeleccion.Verices);
		Assert.Equal(HelperCache.TipoModoSeleccion.Verices, helperPTW.CintaMain_MeshEditor.ModoSeleccionActiva);
	}

	[Fact]
	public void AutoplayPauseMenu_ResumeClosesThePanel()
	{
		// the menu pauses a play: the played rig is the active player it hides and shows again (Hide 005:235)
		Game.LogIn();
		Game.NewExperience().Play_Click(false);
		EngineHost.Run(10);
		var menu = Game.Find<PanelOpcionesModoAutoPlayController>();
		menu.Show();
		Assert.True(menu.gameObject.activeSelf);
		menu.Resume_Click();
		Assert.False(menu.gameObject.activeSelf);
		Assert.False(helperPTW.Pause);
	}

	[Fact]
	public void MaterialCatalogue_UnknownNameGetsACopyOfTheDefaultMaterial()
	{
		Game.Start(30);
		var catalogo = Game.Find<MaterialesyShadersController>();
		// Without the scene's system materials the lookup recurses for ever (its own note), so check them first.
		Assert.NotEmpty(catalogo.MaterialesSystema);
		Material defecto = catalogo.DameMaterial("default_prototype");
		Assert.NotNull(defecto);
		Material nuevo = catalogo.DameMaterial("nuevo");
		Assert.Equal("nuevo", nuevo.name);
		Assert.NotSame(defecto, nuevo);
	}

	[Fact]
	public void ObjectXmlPersistence_ObjectNodeCarriesItsMeshIndex()
	{
		var caja = EditorConCaja();
		string xml = caja.ToXML(3).ToString();
		Assert.StartsWith("<Objeto>", xml);
		Assert.Contains("<IndexMalla>3</IndexMalla>", xml);
	}

	[Fact]
	public void ObjectPlayMode_CollidersSwitchOffAndOn()
	{
		var caja = EditorConCaja();
		Assert.NotEmpty(caja.ColliderControllerPTW);
		caja.EnabledColliders(false);
		Assert.All(caja.ColliderControllerPTW, c => Assert.False(c.Collider.enabled));
		caja.EnabledColliders(true);
		Assert.All(caja.ColliderControllerPTW, c => Assert.True(c.Collider.enabled));
	}

	

	// mesh-undo-snapshots: a split is undone and redone.
	[Fact]
	public void MeshUndoSnapshots_SplitIsUndoneAndRedone()
	{
		var caja = EditorConCaja();
		var editor = helperPTW.CintaMain_MeshEditor;
		caja.AddorRemoveCaraSelection(caja.m_Mesh.faces[0], false, false, false);
		caja.SplitSelectedFaces();
		Assert.Equal(9, caja.m_Mesh.faceCount);
		EngineHost.Run(2);
		editor.Undo_Click();
		Assert.Equal(6, caja.m_Mesh.faceCount);
		editor.Redo_Click();
		Assert.Equal(9, caja.m_Mesh.faceCount);
	}

	// wireframe-vertex-overlay: the box's overlay holds its vertices, takes a
	// colour, and is registered for drawing once.
	[Fact]
	public void WireframeVertexOverlay_OverlayColouredAndRegistered()
	{
		var caja = EditorConCaja();
		var overlay = caja.ObjetosController[0];
		overlay.Update_DrawWireFrameAndVertex(true, 0);
		overlay.SetVertexMeshColors(Color.red);
		Assert.Equal(caja.m_Mesh.msh.vertexCount, overlay.DrawWireFrameAndVertex.v_colors.Length);
		Assert.All(overlay.DrawWireFrameAndVertex.v_colors, c => Assert.Equal(Color.red, c));
		Assert.True(DrawWireFrameAndVertex_Activos.Remove(overlay.DrawWireFrameAndVertex, true));
		Assert.False(DrawWireFrameAndVertex_Activos.Remove(overlay.DrawWireFrameAndVertex, true));
	}

	// primitive-generator-panels: the door
	// button opens the door generator on a new object: a 2×2 door centred on its depth.
	[Fact]
	public void PrimitiveGeneratorPanels_DoorButtonMakesADoor()
	{
		Game.Start(30);
		helperPTW.CintaMain_MeshEditor.DoorGenerator_Click();
		var puerta = Game.Find<DoorGeneratorController>();
		Assert.True(puerta.gameObject.activeSelf);
		var b = puerta.DrawPoligonPTW_Controller.m_Mesh.msh.bounds;
		Assert.Equal(2f, b.size.x, 2);
		Assert.Equal(2f, b.size.y, 2);
		Assert.Equal(0f, b.center.z, 2);
	}

	// material-data-model: a copy of the default material takes its own colour through its
	// data; the shared default keeps its own.
	[Fact]
	public void MaterialDataModel_CopyTakesItsOwnColour()
	{
		Game.Start(30);
		var copia = MaterialesyShadersController.DameDefaultMaterial_MaterialesMeshPTW();
		copia.MaterialData.Color = Color.red;
		copia.MaterialData.ToMaterial();
		Assert.Equal(Color.red, copia.MaterialTMP.color);
		Assert.NotEqual(Color.red, MaterialesyShadersController.DameDefaultMaterial().color);
	}

	// laser-dimensions: the editor's laser dimension object; its axes/size settings go into a key and back.
	[Fact]
	public void LaserDimensions_SettingsGoIntoAKeyAndBack()
	{
		Game.Start(30);
		var editor = helperPTW.CintaMain_MeshEditor;
		var cota = editor.CrearCotaLaser();
		var laser = cota.Objeto.GetComponentInChildren<LaserCotasController>(true);
		Assert.Contains(laser, editor.LaserCotas);
		laser.EnabledGizmos(false, true, false, false, true, true, 0.4f);
		var clave = new CotaLaser(cota.Objeto, false, null);
		laser.FromAsset(clave);
		laser.EnabledGizmos(true, true, true, true, true, false, 0.2f);
		var leida = new CotaLaser(cota.Objeto, true, null);
		leida.FromXML(clave.ToXML());
		laser.AplicarTo(leida);
		Assert.False(laser.X);
		Assert.True(laser.Y);
		Assert.False(laser.LocalGizmo);
		Assert.True(laser.OneSize);
		Assert.Equal(0.4f, laser.Space, 3);
	}

	// laser-dimensions: the properties panel's laser form shown for one laser dimension, then for another with its own
	// spacing; an axis switched in the form keeps the second's spacing.
	[Fact]
	public void LaserDimensions_FormKeepsEachLasersSpacing()
	{
		Game.Start(30);
		var editor = helperPTW.CintaMain_MeshEditor;
		var primera = editor.CrearCotaLaser().Asset;
		var segunda = editor.CrearCotaLaser().Asset;
		((CotaLaser)primera.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.CotaLaser)).Space = 0.5f;
		var clave = (CotaLaser)segunda.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.CotaLaser);
		clave.Space = 2f;
		EditorTests.Formulario(TipoPropiedadObjeto.CotaLaser, primera);
		var form = Assert.IsType<CotaLaserController>(EditorTests.Formulario(TipoPropiedadObjeto.CotaLaser, segunda));
		form.X.Toggle.isOn = !form.X.Toggle.isOn;
		form.X.Toogle_Click();
		Assert.Equal(2f, clave.Space, 3);
	}

	// store-screenshot-upload: a screenshot published as the photo of a store folder (its id typed in the box) reaches the
	// server.
	[Fact]
	public void StoreScreenshotUpload_FolderPhotoReachesTheServer()
	{
		Entrar();
		string r = Game.Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/assets/creardirectorio.aspx",
			new System.Collections.Generic.Dictionary<string, string> { { "Nombre", HelperNetWork.has.Encode64("Casas") }, { "idpadre", "0" } })).ComoTexto;
		string id = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(r.Split('#')[1])).Split('#')[1];
		Game.Find<FotosParaTiendaControler>().PublicarFotoDirectorio_MSG(id);
		Assert.True(Game.Until(() => { lock (Game.Server.Lock) return Game.Server.Estado.Tienda[long.Parse(id)].TexturaBytes > 0; }));
	}

	// store-screenshot-upload: with no asset chosen the publish asks for the folder's id in the message box; the id typed
	// there and confirmed with OK is the folder whose photo reaches the server.
	[Fact]
	public void StoreScreenshotUpload_FolderIdTypedInTheBox()
	{
		Entrar();
		string r = Game.Server.Responder(ProgramServerStub.Peticion.Crear("/formularios/assets/creardirectorio.aspx",
			new System.Collections.Generic.Dictionary<string, string> { { "Nombre", HelperNetWork.has.Encode64("Casas") }, { "idpadre", "0" } })).ComoTexto;
		string id = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(r.Split('#')[1])).Split('#')[1];
		var fotos = Game.Find<FotosParaTiendaControler>();
		fotos.OK_PublicarFoto();
		var modal = Game.Find<ModalScreenController>();
		Assert.True(Game.Until(() => modal.gameObject.activeSelf && modal.InputField.gameObject.activeSelf));
		modal.InputField.text = id;
		modal.OK_Click();
		Assert.True(Game.Until(() => { lock (Game.Server.Lock) return Game.Server.Estado.Tienda[long.Parse(id)].TexturaBytes > 0; }));
	}

	// asset-inventory: an instanced asset is placed in front of the camera, as deep as the object is long.
	[Fact]
	public void AssetInventory_InstancedAssetGoesInFrontOfTheCamera()
	{
		Game.Start(30);
		var inventario = Game.Find<Inventario.InventarioController>();
		var camara = Camera.main;
		camara.transform.position = new Vector3(1, 2, 3);
		camara.transform.rotation = Quaternion.identity;
		var objeto = GameObject.CreatePrimitive(PrimitiveType.Cube);
		objeto.transform.localScale = new Vector3(1, 1, 2);
		inventario.ObjetoEnfrenteCamara(camara.transform, camara, objeto, false, 0, Quaternion.identity, false);
		Assert.Equal(new Vector3(1, 2, 5), objeto.transform.position);
	}

	// layers-tree: the folder types of a loaded scene replace the layers panel's types (type 0 always white) and are saved
	// again; a scene without types ("0") keeps them.
	[Fact]
	public void LayersTree_FolderTypesLoadedAndSaved()
	{
		Game.Start(30);
		var panel = Game.Find<PanelOpcionesLayerController>();
		var tipos = new TipoCarpetas();
		tipos.Tipos.Add(new TipoCarpeta { Nombre = "General", Color = Color.gray });
		tipos.Tipos.Add(new TipoCarpeta { Nombre = "Casas", Color = Color.red });
		panel.FromXML(tipos.ToXML().ToString());
		Assert.Equal(new[] { "General", "Casas" }, panel.TipoCarpetas.Tipos.Select(t => t.Nombre));
		Assert.Equal(Color.white, panel.TipoCarpetas.Damecolor(0));
		Assert.Equal(Color.red, panel.TipoCarpetas.Damecolor(1));
		var leidas = new TipoCarpetas();
		leidas.FromXML(panel.ToXML().ToString());
		Assert.Equal("Casas", leidas.Tipos[1].Nombre);
		panel.FromXML("0");
		Assert.Equal(2, panel.TipoCarpetas.Tipos.Count);
	}

	// text-paging-effects (the volumetric letters key of a path; the TMP paging helpers have no caller): the key keeps its
	// spacing, orientation, colour and radius through its XML and is blended half-way between two keys.
	[Fact]
	public void TextPagingEffects_VolumetricLettersKeyThroughXmlAndBlended()
	{
		var caja = EditorConCaja();
		var camino = caja.Asset.PathActivo;
		var a = (LetrasVolumeticasPTW)PropiedadObjetoPTW.CrearPropiedadObjetoStatic(TipoPropiedadObjeto.LetrasVolumetricas, caja.Objeto, false, camino);
		a.Spacing = 2f;
		a.Horizontal = false;
		a.Color = Color.red;
		a.StartRadius = 30;
		var leida = (LetrasVolumeticasPTW)PropiedadObjetoPTW.CrearPropiedadObjetoStatic(TipoPropiedadObjeto.LetrasVolumetricas, caja.Objeto, true, camino);
		leida.Especifico_FromXML(a.Especifico_ToXML().ToString());
		Assert.Equal(2f, leida.Spacing, 2);
		Assert.False(leida.Horizontal);
		Assert.Equal(Color.red, leida.Color);
		Assert.Equal(30f, leida.StartRadius);
		var b = (LetrasVolumeticasPTW)PropiedadObjetoPTW.CrearPropiedadObjetoStatic(TipoPropiedadObjeto.LetrasVolumetricas, caja.Objeto, false, camino);
		b.Spacing = 4f;
		a.InterPolarSubkey = true;
		a.TweenType = EaseType.linear;
		Assert.Equal(3f, ((LetrasVolumeticasPTW)leida.Interpolar_Especifico(a, b, 0.5f, caja.Objeto, 0.5f, camino)).Spacing, 3);
	}

	// polygon-outline-data: "draw polygon" opens the floor-plan generator; three points clicked make its outline, each with its
	// marker and its distance label.
	[Fact]
	public void PolygonOutlineData_ThreePointsMakeTheOutline()
	{
		Game.Start(30);
		helperPTW.CintaMain_MeshEditor.DibujarPoligono_Click();
		var datos = Game.Find<PoligonGeneratorController>().PoligonoData;
		datos.AddPunto(new Vector3(0, 0, 0), false);
		datos.AddPunto(new Vector3(1, 0.3f, 0), false);
		datos.AddPunto(new Vector3(1, 0, 1), false);
		var puntos = datos.Vertices(false);
		Assert.Equal(3, puntos.Count);
		Assert.Equal(0f, puntos[1].y, 4);
		Assert.Equal(3, datos.Cotas.Count);
	}

	// The editor logged in as a developer (Entrar(true) of S005bTests), then "new" in the recents panel: a new experience open.
	static void EscenaNueva()
	{
		Entrar(true);
		Game.NewExperience();
	}


	// six-playback: the new experience's active Six keeps its duration through its XML.
	[Fact]
	public void SixPlayback_ActiveSixKeepsItsDurationThroughXml()
	{
		EscenaNueva();
		var six = helperPTW.SixActivo;
		six.Duracion = 12.5f;
		var copia = new MeshMakerPTW.Six();
		copia.FromXML(six.ToXML().ToString());
		Assert.Equal(12.5f, copia.Duracion, 3);
	}

	// camera-montage-timeline: the new experience's cut list starts on camera 1; a second cut at half-way is the one on air at
	// 0.75, and both come back from the XML.
	[Fact]
	public void CameraMontageTimeline_SecondCutOnAirAfterHalfWay()
	{
		EscenaNueva();
		var montaje = helperPTW.SixActivo.SixMontajeActivo;
		Assert.Equal(1, montaje.KeysCount);
		var corte = new KeyMontaje(montaje);
		corte.Init(montaje, 0.5f, 0f, helperPTW.Camara1.Asset.IDAsset);
		montaje.AddKey(corte);
		Assert.Same(corte, montaje.DameKey(0.75f));
		var leido = new MontajeEscena();
		leido.FromXML(montaje.ToXML().ToString());
		Assert.Equal(2, leido.KeysCount);
	}

	// camera-montage-timeline: a cut whose fade also covers the 2D layer keeps that switch when the cut list is saved and
	// loaded.
	[Fact]
	public void CameraMontageTimeline_CutKeepsFade2DThroughXml()
	{
		EscenaNueva();
		var montaje = helperPTW.SixActivo.SixMontajeActivo;
		var corte = new KeyMontaje(montaje) { Fade2DToo = true };
		corte.Init(montaje, 0.5f, 0f, helperPTW.Camara1.Asset.IDAsset);
		montaje.AddKey(corte);
		var leido = new MontajeEscena();
		leido.FromXML(montaje.ToXML().ToString());
		Assert.True(leido.DameKey(0.75f).Fade2DToo);
	}

	// virtual-camera-preview: "add camera" in the preview panel makes a camera and lists it in the dropdown.
	[Fact]
	public void VirtualCameraPreview_AddedCameraIsListed()
	{
		EscenaNueva();
		var panel = Game.Find<MonitorPreviewPanelController>();
		panel.Init(helperPTW.CintaMain_MeshEditor.CinemaChineCorePTW);
		int antes = panel.ActiveCamera.options.Count;
		panel.AddCamera_Click();
		Assert.Equal(antes + 1, panel.ActiveCamera.options.Count);
		Assert.Equal(antes, panel.ActiveCamera.value);
	}

	// material-picker-panel: the picker lists the scene's materials and the search filters them by name.
	[Fact]
	public void MaterialPickerPanel_SearchFiltersByName()
	{
		EscenaNueva();
		var panel = Game.Find<PanelMaterialesController>();
		panel.Show();
		panel.InicializarMateriales();
		Assert.Contains(panel.MaterialesDataFiltrados, m => m.Name == "default_prototype");
		panel.BuscarMateriales.text = "zzz";
		panel.Buscar_Change();
		Assert.Empty(panel.MaterialesDataFiltrados);
		panel.BuscarMateriales.text = "DEFAULT";
		panel.Buscar_Change();
		Assert.NotEmpty(panel.MaterialesDataFiltrados);
	}

	// music-track-editor: a song of the scene's song bank chosen for the Six (what the file picker sends back after "add track")
	// becomes a track of the track editor, saved with the tracks.
	[Fact]
	public void MusicTrackEditor_ChosenSongBecomesATrack()
	{
		EscenaNueva();
		var editor = helperPTW.EditTrakerPTWController;
		int antes = editor.WaveSoundTracks.Count;
		helperPTW.escena.BancoCanciones.AddCancion(AudioClip.Create("cancion", 44100 * 4, 1, 44100, false), new byte[16], "cancion");
		helperPTW.CintaMain_MeshEditor.CancionSeleccionadaMSG(helperPTW.escena.BancoCanciones.Canciones[0].NombreInterno);
		Assert.Equal(antes + 1, editor.WaveSoundTracks.Count);
		Assert.Equal(helperPTW.SixActivo.Duracion * 0.5f, editor.WaveSoundTracks[antes].Track.Final, 3);
		Assert.NotEqual("", editor.Tracks_ToXML().ToString());
	}

	// element-creation: "new sound element" makes a scene object holding a positional sound, the active one; on the next
	// frames, with no error, its range spheres (min and max distance, AudioSource_ControllerAsset.LateUpdate) are drawn where it is.
	[Fact]
	public void ElementCreation_SoundElementIsAddedToTheScene()
	{
		EscenaNueva();
		var editor = helperPTW.CintaMain_MeshEditor;
		DrawPoligonPTW_Controller sonido = null;
		var errores = Game.Errores(() =>
		{
			sonido = editor.CrearSoundElement_ClickINT();
			IMDraw.Spheres.Clear();
			EngineHost.Run(3);
		});
		// the recents window's reply, when it comes in on these frames, logs that the hidden window can't start its coroutine
		// (not a fault)
		string recientes = "'" + Game.Find<RecientesController>().gameObject.name + "' is inactive";
		Assert.Empty(errores.Where(e => !e.Contains(recientes)));
		Assert.Contains(sonido, editor.Objetos);
		Assert.Equal(TipoGameObject.AudioSource, sonido.Asset.TipoGameObject);
		Assert.True(sonido.AssetMesh.EsAudioElement);
		Assert.Same(sonido, editor.DrawPoligonPTW_Activo);
		var datos = sonido.Asset.DameController<AudioSource_ControllerAsset>().PropiedadActiva.AudioData;
		Vector3 donde = sonido.Objeto.transform.position;
		Assert.Contains(IMDraw.Spheres, e => e.center == donde && e.radius == datos.MinDistance);
		Assert.Contains(IMDraw.Spheres, e => e.center == donde && e.radius == datos.MaxDistance);
	}


	// The property panel showing the selection's forms (what MostrarFormulario does for a selection: its assets, the panel open).
	static FormularioPropiedadesController Propiedades(params Asset[] assets)
	{
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = assets;
		return panel;
	}

	// property-forms-host: the panel shows the form of the kind chosen (as its kind buttons and CintaMain.SeleccionarPropiedad
	// do): the box's position form, then its rotation form, the other hidden.
	[Fact]
	public void PropertyFormsHost_ChosenKindShowsOnlyItsForm()
	{
		var caja = EditorConCaja();
		helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo = caja;
		var panel = Propiedades(caja.Asset);
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.LocalPosition);
		var posicion = Assert.IsType<PositionController>(panel.FormularioActivo);
		Assert.True(posicion.gameObject.activeSelf);
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.LocalRotation);
		Assert.IsType<RotationController>(panel.FormularioActivo);
		Assert.True(panel.FormularioActivo.gameObject.activeSelf);
		Assert.False(posicion.gameObject.activeSelf);
	}

	// environment-settings: the environment's horizon form sets the live horizon and keeps it in the environment's key.
	[Fact]
	public void EnvironmentSettings_HorizonFormSetsTheHorizonAndItsKey()
	{
		Game.Start(30);
		var panel = Propiedades(helperPTW.AssetEnviroment);
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.Horizonte);
		var horizonte = Assert.IsType<HorizonteropiedadesController>(panel.FormularioActivo).Horizonte;
		horizonte.Displacement.value = 0.35f;
		horizonte.ToHorizon();
		Assert.Equal(0.35f, EnviromentPTW.Horizon.GetDisplacement(), 3);
		var clave = (CHorizonte)helperPTW.AssetEnviroment.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Horizonte);
		Assert.Equal(0.35f, clave.Displacement, 3);
	}

	// cinemachine-framing-debug: the framing overlay of the navigation camera writes its follow offset to the virtual camera
	// each frame; its two soft strips dragged to 30% each leave the composer a 40% dead zone, which the next frame keeps.
	[Fact]
	public void CinemachineFramingDebug_SoftStripsSetTheDeadZone()
	{
		Game.Start(30);
		var mover = Game.Find<MoveCameraCineMachine>();
		mover.Activar(true);
		var encuadre = mover.PanelCineMachineDebug_Controller;
		encuadre.Activo = true;
		encuadre.FollowOffset = new Vector3(1, 2, -5);
		EngineHost.Run(2);
		Assert.Equal(new Vector3(1, 2, -5), encuadre.Transposer.m_FollowOffset);
		encuadre.SoftLeft.sizeDelta = new Vector2(encuadre.Ancho * 0.3f, encuadre.SoftLeft.sizeDelta.y);
		encuadre.SoftRight.sizeDelta = new Vector2(encuadre.Ancho * 0.3f, encuadre.SoftRight.sizeDelta.y);
		encuadre.ToCinemaVirtualCamera();
		EngineHost.Run(1);
		Assert.Equal(0.4f, encuadre.ComposerSettings.cinemachineComposer.m_DeadZoneWidth, 3);
		Assert.Equal(encuadre.Ancho * 0.3f, encuadre.SoftLeft.rect.width, 2);
	}

	// visual-script-editor: the script editor opened on the box's script object (as its properties form's "edit" does) adds an
	// assignment block to the script.
	[Fact]
	public void VisualScriptEditor_AddedAssignmentBlockIsListed()
	{
		var caja = EditorConCaja();
		caja.CrearBasixObject();
		var objeto = caja.Asset.BasixObject;
		objeto.InstanciarClase(objeto.name);
		var editor = Game.Find<LUAVisualScript_Controller>();
		editor.Basix_Show(objeto);
		int antes = editor.BloquesLUAControllers.Count;
		Assert.NotNull(editor.AddBloque(BloqueLuaTipo.Asignacion));
		Assert.Equal(antes + 1, editor.BloquesLUAControllers.Count);
	}

	// scene-ui-misc-helpers: a strip dragged by its gizmo, as a scene holds them (the touch controller on the main camera's
	// view, the gizmo on a box before it): the box pressed, the pointer held and moved right over it: the strip follows it.
	[Fact]
	public void SceneUiMiscHelpers_PressedGizmoDragsItsStrip()
	{
		Game.Start(30);
		var camara = Camera.main;
		var toques = new GameObject("toques").AddComponent<Grafico2DControler>();
		toques.Camera = camara;
		toques.Default = ~0;
		var caja = GameObject.CreatePrimitive(PrimitiveType.Cube);
		caja.transform.position = camara.transform.position + camara.transform.forward * 5;
		caja.transform.rotation = camara.transform.rotation;
		var gizmo = caja.AddComponent<GizmosController>();
		gizmo.Cinta = new GameObject("cinta").transform;
		Vector3 desde = camara.WorldToScreenPoint(caja.transform.position);
		Vector3 hasta = camara.WorldToScreenPoint(caja.transform.position + camara.transform.right * 0.3f);
		EngineHost.SetMousePosition(new Vector3(desde.x, desde.y, 0));
		EngineHost.PressMouseButton(0);
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.Step();
			Vector3 p = Vector3.Lerp(desde, hasta, i / 10f);
			EngineHost.SetMousePosition(new Vector3(p.x, p.y, 0));
		}
		EngineHost.Step();
		EngineHost.ReleaseMouseButton(0);
		EngineHost.Run(120);
		// The pointer moved 0.3 right at the box's centre, 0.27 on its front face, where the presses hit it.
		Assert.Equal(0.27f, gizmo.Cinta.position.x, 2);
	}
}
