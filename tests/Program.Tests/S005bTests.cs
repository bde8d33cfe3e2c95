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
		foreach (var tipo in new[] { MoonSharp.Interpreter.DataType.Number, MoonSharp.Interpreter.DataType.Boolean, MoonSharp.Interpreter.DataType.String })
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
}
