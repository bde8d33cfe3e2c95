// The timeline cursor moves the scene's objects along their paths: Asset.Refresh (the author's missing code, written from
// its callers: PathGameObject.Refresh(float) as EscenaMM.Update drives it) puts the object where its path's keys say.
using UnityEngine;
using Xunit;

public class PathRefreshTests
{
	// A box with two keys of its path (at 0 and 1, two places); in Six mode the general cursor dragged to the middle, as its
	// user drags it, puts the box between them, and back to the start puts it at the first key.
	[Fact]
	public void CursorMovesTheBoxAlongItsKeys()
	{
		// the general cursor's place is a static of the program (helperPTW._porcentaje) that outlives Game.Start
		helperPTW._porcentaje = 0;
		Game.LogIn();
		var editor = Game.NewExperience();
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		var asset = (Asset)caja.Asset;
		// placed as the editor places a new object (CintaMain_MeshEditor.StartYColocarObjetos.cs:587: its pivot and animation vertices)
		asset.InitVertices();
		ModoSix();
		var path = asset.PathActivo;
		path.Addkey(0f, Vector3.zero);
		path.Addkey(1f, new Vector3(10, 0, 0));
		Cursor(editor, 0.5f);
		Assert.InRange(asset.LocalPosition.x, 1f, 9f);
		Assert.Equal(0f, asset.LocalPosition.y, 3);
		Cursor(editor, 0f);
		Assert.Equal(0f, asset.LocalPosition.x, 3);
	}

	// The box's rotation and scale keys, typed into its rotation and scale forms (RotationController / ScaleController
	// ToPath: Asset.SetRotationFromRotation and PathActivo.LocalScaleActiva) with the cursor at each key: the cursor in
	// the middle moves, turns and scales the box between them, at a key it takes that key's place, rotation and scale.
	// The path's drawing, refreshed all along, puts its segments beside its markers (PathObjectController:312-314), never
	// under its start marker ("Cannot set the parent of KeyFrameAzul_Inicio", from its markers' pool then).
	[Fact]
	public void CursorTurnsAndScalesTheBoxByItsKeys()
	{
		helperPTW._porcentaje = 0;
		Game.LogIn();
		var editor = Game.NewExperience();
		var errores = new System.Collections.Generic.List<string>();
		Application.LogCallback anotar = (mensaje, pila, tipo) => { if (tipo == LogType.Error || tipo == LogType.Exception) errores.Add(mensaje); };
		Application.logMessageReceived += anotar;
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		var asset = (Asset)caja.Asset;
		// not placed by the editor (no InitVertices, as a drawn primitive, CintaMain_MeshEditor.CamposYPrimitivas.cs:163): its keys are in
		// the space of its controller's red animation vertex
		ModoSix();
		var path = asset.PathActivo;
		path.Addkey(0f, Vector3.zero);
		path.Addkey(1f, new Vector3(10, 0, 0));
		// object selection mode (its button), the box the active object and selected through the editor (its path on
		// the path bar), the properties panel open
		Game.Find<PanelTipoSelectorController>().ModoSeleccion_click((int)HelperCache.TipoModoSeleccion.Object);
		editor.DrawPoligonPTW_Activo = caja;
		caja.Seleccionado = true;
		editor.SeleccionarObjetos(false, false);
		var panel = Game.Find<FormularioPropiedadesController>();
		panel.gameObject.SetActive(true);
		panel.Assets = new Asset[] { asset };
		Cursor(editor, 0f);
		Teclear(panel, TipoPropiedadObjeto.LocalRotation, 0f);
		Teclear(panel, TipoPropiedadObjeto.LocalScale, 1f);
		Cursor(editor, 1f);
		Teclear(panel, TipoPropiedadObjeto.LocalRotation, 90f);
		Teclear(panel, TipoPropiedadObjeto.LocalScale, 3f);
		Assert.Equal(2, path.SubKeys.LocalRotations.items.Count);
		Assert.Equal(2, path.SubKeys.LocalScales.items.Count);
		// the turn the form wrote into the key at 1: its Y field alone, about Y only (each axis its own spinner)
		Quaternion giro = ((CLocalRotation)path.SubKeys.LocalRotations.items[1]).LocalRotation;
		Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, 90, 0), giro), 1);
		float angulo = Quaternion.Angle(Quaternion.identity, giro);
		Assert.True(angulo > 45f, "key's turn " + angulo);
		Cursor(editor, 0.5f);
		Assert.InRange(Quaternion.Angle(Quaternion.identity, asset.GetLocalRotation()), angulo * 0.1f, angulo * 0.9f);
		Assert.InRange(Quaternion.Angle(giro, asset.GetLocalRotation()), angulo * 0.1f, angulo * 0.9f);
		Assert.InRange(asset.GetLocalScale().y, 1.2f, 2.8f);
		Assert.InRange(asset.LocalPosition.x, 1f, 9f);
		Cursor(editor, 0f);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, asset.GetLocalRotation()), 0);
		Assert.Equal(1f, asset.GetLocalScale().y, 3);
		Cursor(editor, 1f);
		Assert.Equal(0f, Quaternion.Angle(giro, asset.GetLocalRotation()), 0);
		Assert.Equal(3f, asset.GetLocalScale().y, 3);
		Assert.Equal(1f, asset.GetLocalScale().x, 3);
		Assert.Equal(10f, asset.LocalPosition.x, 3);
		Application.logMessageReceived -= anotar;
		Assert.DoesNotContain(errores, e => e.StartsWith("Cannot set the parent"));
		var dibujo = Game.Find<PathObjectController>();
		Assert.Equal(4, dibujo.KeysNaranjasActivas.Count);
		Assert.Same(dibujo.KeysNaranjasActivas[0].transform.parent, dibujo.transform.parent);
	}

	// The form of that kind opened, its Y field typed in (the spinner's end of edit).
	internal static void Teclear(FormularioPropiedadesController panel, TipoPropiedadObjeto tipo, float y)
	{
		panel.TipoPropiedadesController_Seleccionada(tipo);
		var vector = tipo == TipoPropiedadObjeto.LocalRotation
			? Assert.IsType<RotationController>(panel.FormularioActivo).Rotation
			: Assert.IsType<ScaleController>(panel.FormularioActivo).Scale;
		vector.Y.Spinner.Value = y;
		vector.Y.ToData();
	}

	// Six mode (the mode switch), where the cursor plays the objects' paths.
	internal static void ModoSix()
	{
		var modo = Game.Find<PanelTipoSelectorController>();
		modo.EditSix.isOn = true;
		modo.EditSix_Click();
		Assert.True(Game.Until(() => !helperPTW.EntradoSaliendodeSIX, 10));
	}

	// The general cursor dragged to v, as its user drags it.
	internal static void Cursor(CintaMain_MeshEditor editor, float v)
	{
		editor.Cursor_BeguiDrag();
		editor.CursorGeneral.value = v;
		editor.Cursor_Drag();
		editor.Cursor_EndDrag();
		EngineHost.Run(2);
	}
}
