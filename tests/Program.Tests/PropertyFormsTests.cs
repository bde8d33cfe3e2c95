// The property forms open from a selection. Each object gets the kinds it offers from the program itself (its
// transforms, its type, its controllers: Asset.AsociarPosicionRotacionyEscala / AsociarScriptsalGameObject), so choosing it
// (its row in the layers tree, the sun button) opens the properties panel with one button per kind and the first kind's form.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PropertyFormsTests
{

	// The object's row in the editor's layers tree, clicked.
	internal static void Fila(CintaMain_MeshEditor editor, DrawPoligonPTW_Controller objeto)
	{
		var fila = editor.LayersAssetMeshNew.GetComponentsInChildren<VTreeViewAssetsMeshItem>().Single(f => ((TreeViewAssetMeshDataNew)f.Item).Asset == objeto.AssetMesh);
		fila.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
		EngineHost.Run(2);
	}

	// The properties panel's buttons, one per kind, as shown.
	static List<PropiedadItemController> Botones(FormularioPropiedadesController panel)
	{
		return panel.TipoPropiedadesController.Items.Objetos.Where(o => o.activeSelf).Select(o => o.GetComponent<PropiedadItemController>()).ToList();
	}

	// The button of that kind in the open properties panel, clicked; the form it opens.
	internal static PropiedadesFormularioController Boton(TipoPropiedadObjeto tipo)
	{
		var panel = Game.Find<FormularioPropiedadesController>();
		Assert.True(panel.gameObject.activeInHierarchy);
		var boton = Botones(panel).Single(b => b.tipoPropiedadObjeto == tipo);
		boton.Toggle.isOn = true;
		boton.OnClick();
		Assert.Equal(tipo, panel.TipoPropiedadSeleccionada);
		Assert.True(panel.FormularioActivo.gameObject.activeSelf);
		return panel.FormularioActivo;
	}

	// A cube drawn with the cube button and its "End Draw Cube", then its row chosen in the layers tree: the panel shows its
	// position, rotation, scale, object and script buttons and opens the position form (the cube's position, its caption with the
	// vertex count); an X typed there moves the cube along X only, and the move gizmo with it (one undo step), and the form showing another object and the cube again moves
	// neither; its rotation and scale forms open from their buttons, a turn typed in the first shown again there, and a scale typed
	// in the second scales it
	[Fact]
	public void Cube_RowOpensItsTransformFormsAndATypedValueMovesIt()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		editor.CubeGenerator_Click();
		var cubo = Game.Find<CubeGeneratorController>().DrawPoligonPTW_Controller;
		editor.PanelTopActionController.Button_Click();
		EngineHost.Run(2);
		var excepciones = Game.Excepciones(() => Fila(editor, cubo));
		Assert.Empty(excepciones);
		var panel = Game.Find<FormularioPropiedadesController>();
		Assert.Equal(new[] { TipoPropiedadObjeto.LocalPosition, TipoPropiedadObjeto.LocalRotation, TipoPropiedadObjeto.LocalScale, TipoPropiedadObjeto.pb_Oject, TipoPropiedadObjeto.BasixScript },
			Botones(panel).Select(b => b.tipoPropiedadObjeto));
		var posicion = Assert.IsType<PositionController>(panel.FormularioActivo);
		Assert.EndsWith(" vtx.", posicion.CaptionLabel.text);
		Vector3 donde = cubo.Asset.GameObject.transform.position, mover0 = editor.EditorGizmoSystem.ActiveGizmo.transform.position;
		Assert.True((posicion.Position.Value - mover0).magnitude < 0.001f, "the form shows " + posicion.Position.Value + " for " + mover0);
		int undos = editor.Undo.Count;
		posicion.Position.X.Spinner.Value = 3;
		posicion.Position.X.ToData(SpinnerModificadoType.SpinnerValue);
		// along X only, the move gizmo with it
		Vector3 paso = new Vector3(3 - mover0.x, 0, 0);
		Assert.True((cubo.Asset.GameObject.transform.position - (donde + paso)).magnitude < 0.001f, "moved to " + cubo.Asset.GameObject.transform.position);
		Assert.True((editor.EditorGizmoSystem.ActiveGizmo.transform.position - (mover0 + paso)).magnitude < 0.001f, "gizmo at " + editor.EditorGizmoSystem.ActiveGizmo.transform.position);
		Assert.Equal(undos + 1, editor.Undo.Count);
		// the form showing another object, then the cube again, moves neither
		var gizmo = editor.Objetos.Single(o => o.AssetMesh.Nombre == "Player Gizmo");
		Vector3 cubo0 = cubo.Asset.Position, gizmo0 = gizmo.Asset.Position;
		Fila(editor, gizmo);
		Fila(editor, cubo);
		Assert.Equal(gizmo0, gizmo.Asset.Position);
		Assert.Equal(cubo0, cubo.Asset.Position);
		// a turn typed in the rotation form; the form shown again (another object, then the cube) shows the cube's turn, logging
		// no error (its refresh reads Asset.LocalorGlobalEulerRotation, RotationController :263)
		PanelVectorController giro = null;
		var errores = Game.Errores(() =>
		{
			giro = Assert.IsType<RotationController>(Boton(TipoPropiedadObjeto.LocalRotation)).Rotation;
			giro.Y.Spinner.Value = 30;
			giro.Y.ToData();
			Fila(editor, gizmo);
			Fila(editor, cubo);
			giro = Assert.IsType<RotationController>(Boton(TipoPropiedadObjeto.LocalRotation)).Rotation;
		});
		Assert.Empty(errores);
		Assert.Equal(30f, cubo.Asset.GetEulerRotation().y, 3);
		Assert.Equal(cubo.Asset.GetEulerRotation(), giro.Value);
		var escala = Assert.IsType<ScaleController>(Boton(TipoPropiedadObjeto.LocalScale)).Scale;
		escala.Y.Spinner.Value = 2;
		escala.Y.ToData();
		Assert.Equal(2f, cubo.Asset.GetLocalScale().y, 3);
	}

	// The Player Gizmo's row chosen: its player button opens the player form on the gizmo's player controller
	[Fact]
	public void PlayerGizmo_RowOpensThePlayerForm()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		var gizmo = editor.Objetos.Single(o => o.AssetMesh.Nombre == "Player Gizmo");
		Fila(editor, gizmo);
		var form = Assert.IsType<PlayerPropiedadesController>(Boton(TipoPropiedadObjeto.Player));
		Assert.Same(gizmo.Asset, form.Assets[0]);
	}

	// A new lake (the "square water" button, which selects it): the panel opens, logging nothing, with the lake's water
	// button, which opens the water form on the lake's own water
	[Fact]
	public void Lake_OpensItsWaterForm()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		var excepciones = Game.Excepciones(() => { editor.CrearAguaCuadrada_Click(); EngineHost.Run(2); });
		Assert.Empty(excepciones);
		var lago = editor.DrawPoligonPTW_Activo.Asset;
		var form = Assert.IsType<AguaPTWController>(Boton(TipoPropiedadObjeto.Water));
		Assert.Same(EnviromentPTW.DameAgua(lago.IDAsset).AguaVolumetricaPropiedades, form.AguaVolumetricaPropiedades);
	}

	// The square-lake button as the first thing done in a new experience: the lake stays shown in the frames after (the boolean
	// panel, open in no scene until its button, hid the active object each frame)
	[Fact]
	public void Lake_FirstMadeStaysShown()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		editor.CrearAguaCuadrada_Click();
		var lago = editor.DrawPoligonPTW_Activo;
		EngineHost.Run(3);
		Assert.True(lago.gameObject.activeSelf);
		Assert.True(lago.Visible && lago.AssetMesh.Visible);
	}

	// The sun button (the ambient light) shows the ambient-colour panel and the environment's forms, the sky's open; each of
	// the environment's buttons (storms among them) opens its form, logging nothing
	[Fact]
	public void SunButton_OpensTheSkyAndTheEnvironmentForms()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		var selector = Game.Find<PanelTipoSelectorController>();
		var excepciones = Game.Excepciones(() => { selector.Luz_Click(); EngineHost.Run(2); });
		Assert.Empty(excepciones);
		Assert.True(selector.ColorAmbiente.gameObject.activeInHierarchy);
		Assert.Same(helperPTW.AssetEnviroment, editor.DrawPoligonPTW_Activo.Asset);
		var panel = Game.Find<FormularioPropiedadesController>();
		Assert.IsType<SkyPropiedadesController>(panel.FormularioActivo);
		var tipos = Botones(panel).Select(b => b.tipoPropiedadObjeto).ToList();
		Assert.Contains(TipoPropiedadObjeto.Tormentas, tipos);
		excepciones = Game.Excepciones(() => { foreach (var tipo in tipos) { Boton(tipo); EngineHost.Run(1); } });
		Assert.Empty(excepciones);
		Assert.IsType<TormentasPropiedadesController>(Boton(TipoPropiedadObjeto.Tormentas));
	}

	// The sky form opened with the sun button: a value changed on the moon's aura panel goes to the moon's aura and
	// stays on the moon's light
	[Fact]
	public void SunButton_MoonAuraPanelEditsTheMoon()
	{
		Game.LogIn();
		Game.NewExperience();
		Game.Find<PanelTipoSelectorController>().Luz_Click();
		EngineHost.Run(2);
		var sky = Assert.IsType<SkyPropiedadesController>(Game.Find<FormularioPropiedadesController>().FormularioActivo).Sky;
		var sunMoon = EnviromentPTW.Cielo.SunMoon;
		sky.PanelAuraMoon.Scattering.value = 0.2f;
		sky.PanelAuraMoon.ToData();
		EngineHost.Run(2);
		Assert.Equal(0.2f, sunMoon.MoonAuraPTW.overridingScattering, 3);
		Assert.Equal(0.2f, sunMoon.MoonAuraLight.overridingScattering, 3);
	}

	// The sun button, then the date and place form: a longitude typed and calculated goes to the environment's key, and so
	// does a second one typed over it
	[Fact]
	public void SunButton_DateFormKeepsTheLongitudeInTheKey()
	{
		Game.LogIn();
		Game.NewExperience();
		Game.Find<PanelTipoSelectorController>().Luz_Click();
		EngineHost.Run(2);
		var form = Assert.IsType<DateyGPSPropiedadesController>(Boton(TipoPropiedadObjeto.CDateyGPS)).TiempoYClimaController;
		foreach (var longitud in new[] { "10", "20" })
		{
			form.Longitud.text = longitud;
			form.ModificadaLatitud_Longitud();
			form.Calcular_Click();
		}
		var key = (CDateyGPS)helperPTW.AssetEnviroment.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.CDateyGPS);
		Assert.Equal(20, EnviromentPTW.Cielo.SunMoon.longitud, 3);
		Assert.Equal(20, key.longitud, 3);
	}

	// A store light, put in the scene with a click, its row chosen: its light button opens the light form, showing the light's range
	[Fact]
	public void Light_RowOpensTheLightForm()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		var luz = SceneLightsTests.LuzDeLaTienda(editor, "Foco" + Guid.NewGuid().ToString("N").Substring(0, 5));
		Game.Colocar();
		luz.Asset.GameObject.GetComponent<LucesPTWController>().Light.range = 0.7f;
		Fila(editor, luz);
		var form = Assert.IsType<LucesPTWFormularioController>(Boton(TipoPropiedadObjeto.Luz));
		Assert.Equal(0.7f, form.range.value);
	}

	// A morph character from the store, put in the scene with a click, its row chosen: its lip-sync button opens the lip-sync
	// form on the character's Morph3DPTW
	[Fact]
	public void MorphCharacter_RowOpensTheLipSyncForm()
	{
		var personaje = MorphTests.Personaje(out var editor);
		Game.Colocar();
		Fila(editor, personaje);
		var form = Assert.IsType<PropiedadSincronizacionLabios_PropiedadesFormularioObjeto3D_Controller>(Boton(TipoPropiedadObjeto.SincronizarLabiosMorph3DPTW));
		Assert.Same(personaje.Asset.GameObject.GetComponentInChildren<Morph3DPTW>(true), form.Morph3DPTW);
	}

	// Escape in the editor and in play logs nothing (the physics properties panel is closed until it is opened)
	[Fact]
	public void Escape_LogsNothingInTheEditorAndInPlay()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		Assert.Empty(Game.Excepciones(PlayModeTests.Escape));
		PlayModeTests.Jugar(editor, TipoControllerPlayer.TerceraPersona);
		Assert.True(HelperCache.IsPlayingPresentacion);
		Assert.Empty(Game.Excepciones(PlayModeTests.Escape));
		Assert.False(HelperCache.IsPlayingPresentacion);
	}
}
