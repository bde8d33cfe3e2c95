// Jobs of the environment editors of part 001 (../shared/jobs/001-b.md: the terrain editor and its palettes, the water
// property panels, the curve points' dimensions), each from the start: a user logged in opens a new experience, enters
// the editor's environment editing (or its curve editor), and uses its panels and tools on the running program's objects.
using System.Linq;
using UnityEngine;
using Xunit;

public class EnvironmentTests
{
	// File > New after the login, then "make environment": the terrain editor with its palettes filled (their buttons are
	// made once the grass and object thumbnails are taken).
	static VoxelandController EditorDeTerreno()
	{
		Game.LogIn();
		Game.NewExperience().MakeEnviroment_Click();
		var editor = helperPTW.CintaMain_MeshEditor.CanvasEnviromentPTW;
		Assert.True(Game.Until(() => editor.ScrollViewTerrains.Content.transform.childCount > 0, 10));
		return editor;
	}

	// The terrain editor's quit button: the editor back (EnviromentPTW.EditandoMundo, a static that outlives the test, down
	// again: while up, the terrain editor's Update works on every later scene).
	static void Salir(VoxelandController editor)
	{
		editor.MakeEnviroment_Quit_Click();
	}

	// the palette's button of the named type
	static BotonImagen Boton(Component paleta, string nombre)
	{
		return paleta.GetComponentsInChildren<BotonImagen>(true).First(b => b.isActiveAndEnabled && b.Nombre.text == nombre);
	}

	// In the terrain section, "Rock" picked in the land palette and the replace tool on, a click on the ground (the view
	// looking down at it) turns the block under the pointer to rock. The block's height.
	static int PintarRoca(VoxelandController editor)
	{
		editor.OpcionAcordeonCambiada(new UIWidgets.AccordionItem { Open = true, index = 1 });   // the accordion's "terrain" item
		EngineHost.Run(3);
		var roca = Boton(editor.ScrollViewTerrains, "Rock");
		roca.Toggle.isOn = true;
		roca.Click();
		editor.ActionTypes_Terrain[(int)Voxeland5.Voxeland.EditMode.replace].isOn = true;
		editor.ToBrush();
		var camara = Camera.main.transform;
		camara.position = new Vector3(0.5f, 30, 0.5f);
		camara.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
		EngineHost.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		int suelo = editor.voxeland.data.generator.planarGen.level - 1;
		Assert.Equal(0, editor.voxeland.data.GetBlock(0, suelo, 0));
		EngineHost.PressMouseButton(0);
		EngineHost.Run(2);
		EngineHost.ReleaseMouseButton(0);
		EngineHost.Run(2);
		return suelo;
	}

	// terrain-editor: rock painted on the ground (above) is there; undo puts the ground back, redo becomes possible.
	[Fact]
	public void TerrainEditor_PaintsTheChosenLandAndUndoes()
	{
		var editor = EditorDeTerreno();
		try
		{
			var tierra = editor.voxeland.data;
			int suelo = PintarRoca(editor);
			Assert.Equal(1, tierra.GetBlock(0, suelo, 0));   // "Rock" is the second land type
			Assert.True(editor.Undoboton.interactable);
			editor.Undo_Click();
			Assert.Equal(0, tierra.GetBlock(0, suelo, 0));
			Assert.True(editor.Redoboton.interactable);
		}
		finally { Salir(editor); }
	}

	// terrain-palettes-and-options: the land palette's swap slots: "Rock" clicked with the first slot on, "Sand" with the
	// second, then "swap": every rock block of the land becomes sand (the slots show the lands' pictures); the ground of
	// the other land type stays.
	[Fact]
	public void TerrainPalettes_SwapOneLandForAnother()
	{
		var editor = EditorDeTerreno();
		try
		{
			var tierra = editor.voxeland.data;
			int suelo = PintarRoca(editor);
			var paleta = editor.ScrollViewTerrains;
			paleta.Material1.isOn = true;
			var roca = Boton(paleta, "Rock");
			roca.Toggle.isOn = !roca.Toggle.isOn;
			roca.Click();
			Assert.False(paleta.Material1.isOn);   // a slot filled closes both
			Assert.Equal("Rock", paleta.Material1.GetComponentInChildren<UnityEngine.UI.RawImage>().texture.name);
			paleta.Material2.isOn = true;
			var arena = Boton(paleta, "Sand");
			arena.Toggle.isOn = true;
			arena.Click();
			Assert.Equal("Sand", paleta.Material2.GetComponentInChildren<UnityEngine.UI.RawImage>().texture.name);
			paleta.SwapMaterials_click();
			Assert.Equal(2, tierra.GetBlock(0, suelo, 0));
			Assert.Equal(0, tierra.GetBlock(3, suelo, 3));
		}
		finally { Salir(editor); }
	}

	// terrain-palettes-and-options: the land palette opens with the environment's main land, read from a saved environment
	// (here "Rock"), marked as the main one.
	[Fact]
	public void TerrainPalettes_MarkTheMainLand()
	{
		Game.LogIn();
		var experiencia = Game.NewExperience();
		var entorno = EnviromentPTW.EnviromentPTW_Controller;
		entorno.FromXML(entorno.ToXML().ToString().Replace("<TierraPrincipal>0</TierraPrincipal>", "<TierraPrincipal>1</TierraPrincipal>"));
		Assert.Equal(1, entorno.TierraPricipal);
		experiencia.MakeEnviroment_Click();
		var editor = helperPTW.CintaMain_MeshEditor.CanvasEnviromentPTW;
		try
		{
			Assert.True(Game.Until(() => editor.ScrollViewTerrains.Content.transform.childCount > 0, 10));
			Assert.True(Boton(editor.ScrollViewTerrains, "Rock").Principal.isOn);
		}
		finally { Salir(editor); }
	}

	// terrain-palettes-and-options: the terrain editor left and opened again shows its land palette with one button per land
	// type, as the first time.
	[Fact]
	public void TerrainPalettes_ReopenedShowOneButtonPerLand()
	{
		var editor = EditorDeTerreno();
		int botones = editor.ScrollViewTerrains.Content.transform.childCount;
		Salir(editor);
		helperPTW.CintaMain_MeshEditor.MakeEnviroment_Click();
		try
		{
			EngineHost.Run(60);
			Assert.Equal(botones, editor.ScrollViewTerrains.Content.transform.childCount);
		}
		finally { Salir(editor); }
	}

	// water-property-panels: a new lake (the editor's "square water"), its Water properties shown (as its property button
	// does): the sea panel shows the lake's settings; the bump rotation slider moved, the wave rotation follows it and
	// both reach the lake's water material.
	[Fact]
	public void WaterPropertyPanels_BumpRotationMovesTheWaves()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		editor.CrearAguaCuadrada_Click();
		EngineHost.Run(2);
		var lago = (Asset)editor.DrawPoligonPTW_Activo.AssetMesh.Asset;
		var agua = EnviromentPTW.DameAgua(lago.IDAsset);
		Assert.NotNull(agua);
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { lago };
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.Water);
		var form = Assert.IsType<AguaPTWController>(panel.FormularioActivo);
		Assert.Same(agua.AguaVolumetricaPropiedades, form.AguaVolumetricaPropiedades);
		var mar = form.AguaPropiedadesController;
		Assert.True(mar.isActiveAndEnabled);
		mar._BumpRotation.value = 0.5f;
		mar.RotationBump_Change();
		Assert.Equal(0.5f, mar._GRotation.value);
		var material = agua.AguaVolumetricaPropiedades.Mat;
		Assert.Equal(0.5f, material.GetFloat("_GGlobalRotation"));
		Assert.Equal(0.5f, material.GetVector("_BumpRotation").w);
		// shown again (the sea panel reloads the lake's settings, SeaControllerPTW.ToForm) and another setting changed: the
		// lake keeps the rotation it was given
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.Water);
		Assert.Equal(0.5f, mar._BumpRotation.value);
		mar._Glossiness.value = mar._Glossiness.value * 0.5f;
		mar.ToWater();
		Assert.Equal(0.5f, material.GetVector("_BumpRotation").w);
	}

	// bezier-point-editing: in the curve editor a preset curve's first segment's dimension clicked: the dimension panel
	// shows its length; a new length typed and applied moves the next point until the segment has it; undo gives the
	// old length back.
	[Fact]
	public void BezierPointEditing_DimensionSetsTheSegmentLength()
	{
		Game.Start(30);
		var editor = helperPTW.CintaMain_MeshEditor.BezierManager;
		editor.Show();
		var curva = editor.CrearCurva(true, TipoCurvaBezier.AbiertayRectangular, TipoSpline.Spline);
		var punto = curva.Puntos[0];
		float antes = Vector3.Distance(curva.Puntos[0].Position, curva.Puntos[1].Position);
		curva.Cota_Click(punto);
		var panel = editor.PanelCotaBezier;
		Assert.True(panel.isActiveAndEnabled);
		Assert.Equal(antes.ToString("0.0000"), panel.Valor.text);
		float nuevo = (float)System.Math.Round(antes + 0.03f, 2);
		panel.Valor.text = nuevo.ToString(System.Globalization.CultureInfo.InvariantCulture);
		panel.ActualizarValor_click();
		Assert.Equal(nuevo, Vector3.Distance(curva.Puntos[0].Position, curva.Puntos[1].Position), 3);
		editor.MakeUndo();
		Assert.Equal(antes, Vector3.Distance(curva.Puntos[0].Position, curva.Puntos[1].Position), 3);
	}

	// water-surface-edit: a new HQ water (the editor's "water HQ" button), its Water HQ form shown (as its property button
	// does): the form shows the water's settings; the turbidity slider moved reaches the water's renderer.
	[Fact]
	public void WaterSurfaceEdit_TurbidityReachesTheWater()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		editor.CrearAguaHQ_click();
		EngineHost.Run(2);
		var agua = editor.DrawPoligonPTW_Activo.Objeto.GetComponentInChildren<WaterSystemKiptoFX_PTW>(true);
		Assert.NotNull(agua);
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { (Asset)editor.DrawPoligonPTW_Activo.AssetMesh.Asset };
		panel.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.AguaHQ);
		var form = Assert.IsType<AguaHQ_ControllerAsset_PropiedadesFormulario>(panel.FormularioActivo).propiedadesWaterController;
		Assert.Equal(agua.WaterSystem.Turbidity, form.Turbidity.value);
		form.Turbidity.value = 0.5f;
		form.ToData();
		Assert.Equal(0.5f, agua.WaterSystem.Turbidity);
	}
}
