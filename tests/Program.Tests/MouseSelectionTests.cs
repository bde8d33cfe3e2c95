// The editor's mouse selection, the transform gizmo and the mesh tools, as a user clicks them: from the start, a cube
// drawn with the Cube button ("End Draw Cube"), then real mouse clicks at the screen points of the scene's places (EngineHost's
// mouse), the editor's keys and buttons; no exception is logged on the way.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MouseSelectionTests
{
	// A new experience of a logged-in user, the job run with the exceptions the frames log listened to (as Click005Tests).
	static void SinExcepciones(Action<CintaMain_MeshEditor> trabajo)
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		EngineHost.Run(5);
		Assert.Empty(Game.Excepciones(() => trabajo(editor)));
	}

	// The Cube button, then "End Draw Cube"; the frames of the camera's flight to the new cube (EncontrarObjetoPrimitiva). The
	// flight ends on the cube's pivot (its bounds still empty: MoveCamaraOrtografica.EncontrarObjeto 001:830), the cube, 3 m
	// before the camera (ColocarPrimitivaEnfrenteCamara) and reaching back toward it, now behind: the mouse wheel turned back
	// until it is 2 m ahead. The cube.
	static DrawPoligonPTW_Controller Cubo(CintaMain_MeshEditor editor)
	{
		var antes = editor.Objetos.ToList();
		editor.CubeGenerator_Click();
		EngineHost.Run(2);
		editor.PanelTopActionController.Button_Click();
		var camara = Camera.main.transform;
		Vector3 donde;
		do { donde = camara.position; EngineHost.Step(); } while (camara.position != donde);
		var cubo = editor.Objetos.Except(antes).Single();
		EngineHost.SetMousePosition(new Vector3(5, 5, 0));
		for (int i = 0; i < 100 && camara.InverseTransformPoint(Caja(cubo).center).z < 2; i++)
		{
			EngineHost.ScrollMouse(-10);
			EngineHost.Step();
		}
		EngineHost.ScrollMouse(0);
		EngineHost.Run(2);
		return cubo;
	}

	// A left click with the mouse at the screen point of this place of the scene (Vector3.zero: the screen's corner, empty).
	static void Clic(Vector3 lugar)
	{
		Vector3 punto = lugar == Vector3.zero ? new Vector3(5, 5, 0) : Camera.main.WorldToScreenPoint(lugar);
		EngineHost.SetMousePosition(new Vector3(punto.x, punto.y, 0));
		EngineHost.Run(2);
		EngineHost.PressMouseButton(0);
		EngineHost.Step();
		EngineHost.ReleaseMouseButton(0);
		EngineHost.Run(3);
	}

	static void Tecla(KeyCode tecla, KeyCode con = KeyCode.None)
	{
		if (con != KeyCode.None) EngineHost.PressKey(con);
		EngineHost.PressKey(tecla);
		EngineHost.Step();
		EngineHost.ReleaseKey(tecla);
		if (con != KeyCode.None) EngineHost.ReleaseKey(con);
		EngineHost.Run(3);
	}

	// The move gizmo's X handle (half way along it on the screen) pressed and dragged right by the given pixels.
	static void ArrastrarX(CintaMain_MeshEditor editor, float pixeles)
	{
		var camara = Camera.main;
		var gizmo = editor.EditorGizmoSystem.ActiveGizmo.transform;
		float largo = 0.1f * (camara.transform.position - gizmo.position).magnitude;
		Vector3 asa = Vector3.Lerp(camara.WorldToScreenPoint(gizmo.position), camara.WorldToScreenPoint(gizmo.position + gizmo.right * largo), 0.5f);
		asa.z = 0;
		EngineHost.SetMousePosition(asa);
		EngineHost.Run(2);
		EngineHost.PressMouseButton(0);
		EngineHost.Step();
		for (int i = 1; i <= 10; i++)
		{
			EngineHost.SetMousePosition(asa + new Vector3(pixeles * i / 10, 0, 0));
			EngineHost.Step();
		}
		EngineHost.ReleaseMouseButton(0);
		EngineHost.Run(3);
	}

	static Bounds Caja(DrawPoligonPTW_Controller objeto)
	{
		return objeto.Objeto.GetComponent<MeshRenderer>().bounds;
	}

	// select with a click, move with the gizmo: the new cube's vertex handles on its corners; a click in empty space leaves
	// nothing selected; a click on the cube selects it
	// (the selection kit's click on its whole-object gizmo, CintaMain .SeleccionCambiadaYFinArrastre EditorObjectSelection_SelectionChanged) and shows the
	// move gizmo on it; its X handle dragged right moves the cube along X only, and its position form shows where it went.
	[Fact]
	public void ClickSelectsTheCubeAndItsXHandleMovesIt()
	{
		SinExcepciones(editor =>
		{
			var cubo = Cubo(editor);
			Bounds antes = Caja(cubo);
			// its eight vertex handles on its corners
			Assert.Equal(8, cubo.VerticesGizmo.Count);
			Assert.All(cubo.VerticesGizmo, v => Assert.Equal(antes.extents.magnitude, (v.position - antes.center).magnitude, 3));
			Clic(Vector3.zero);
			Assert.Empty(editor.ObjetosSeleccionados);
			Assert.False(editor.EditorGizmoSystem.ActiveGizmo.gameObject.activeInHierarchy);
			Clic(antes.center);
			Assert.Same(cubo, Assert.Single(editor.ObjetosSeleccionados));
			Assert.True(editor.EditorGizmoSystem.ActiveGizmo.gameObject.activeInHierarchy);
			var errores = Game.Errores(() => ArrastrarX(editor, 100));
			// no error on the drag's frames: the angles holder (its distance readout, CintaMain .SeleccionCambiadaYFinArrastre:621) under the editor's sphere A,
			// where PortaAngulosController:31 puts it
			Assert.Empty(errores);
			Assert.Same(editor.AlingObjectASphera.transform, editor.PortaAngulos.transform.parent);
			Bounds despues = Caja(cubo);
			Assert.True(despues.center.x > antes.center.x + 0.05f, "moved to " + despues.center);
			Assert.Equal(antes.center.y, despues.center.y, 3);
			Assert.Equal(antes.center.z, despues.center.z, 3);
			// its row's position form shows where the drag left it (the pivot, where the gizmo stands)
			PropertyFormsTests.Fila(editor, cubo);
			var posicion = Assert.IsType<PositionController>(Game.Find<FormularioPropiedadesController>().FormularioActivo);
			Assert.True((posicion.Position.Value - despues.center).magnitude < 0.001f, "the form shows " + posicion.Position.Value);
		});
	}

	// framing: the cube clicked, the camera moved aside (the pointer off the move gizmo, the right arrow held: the cube some 48
	// degrees off the view), Ctrl+F: the camera flies to the cube and turns to it, the cube near the centre of the view (the
	// flight aims at its pivot lifted by half its height, EncontrarObjeto 001:834, here the middle of its top face); scaled, it
	// is framed by its own size.
	[Fact]
	public void CtrlFFramesTheClickedCube()
	{
		SinExcepciones(editor =>
		{
			var cubo = Cubo(editor);
			Clic(Vector3.zero);
			Clic(Caja(cubo).center);
			Assert.Same(cubo, Assert.Single(editor.ObjetosSeleccionados));
			EngineHost.SetMousePosition(new Vector3(5, 5, 0));
			EngineHost.PressKey(KeyCode.RightArrow);
			EngineHost.Run(30);
			EngineHost.ReleaseKey(KeyCode.RightArrow);
			var camara = Camera.main.transform;
			Tecla(KeyCode.F, KeyCode.LeftControl);
			EngineHost.Run(200);
			Assert.InRange(Vector3.Angle(camara.forward, Caja(cubo).center - camara.position), 0f, 20f);
			// made three times taller in its scale form, Ctrl+F again: the camera stops twice its box's half-diagonal from the
			// point it frames (the move gizmo on the cube, CintaMain .HerramientasYActualizaciones EncontrarObjeto), its box taken once
			PropertyFormsTests.Fila(editor, cubo);
			var escala = Assert.IsType<ScaleController>(PropertyFormsTests.Boton(TipoPropiedadObjeto.LocalScale)).Scale;
			escala.Y.Spinner.Value = 3;
			escala.Y.ToData();
			Tecla(KeyCode.F, KeyCode.LeftControl);
			EngineHost.Run(200);
			var gizmo = editor.EditorGizmoSystem.ActiveGizmo.transform;
			Assert.Equal(2 * Caja(cubo).extents.magnitude, (camara.position - gizmo.position).magnitude, 2);
		});
	}

	// record a rotation key: in Six mode (the mode switch, where selection stays by object), the cube clicked (its path on the
	// path bar, its properties panel), the timeline's cursor in the middle and 90 typed in the rotation form's Y: the cube's path
	// holds that rotation key and the cube is turned.
	[Fact]
	public void RotationKeyAtTheCursorOfTheClickedCube()
	{
		SinExcepciones(editor =>
		{
			helperPTW._porcentaje = 0;
			var cubo = Cubo(editor);
			PathRefreshTests.ModoSix();
			Clic(Vector3.zero);
			Clic(Caja(cubo).center);
			Assert.Same(cubo, Assert.Single(editor.ObjetosSeleccionados));
			var path = ((Asset)cubo.Asset).PathActivo;
			Assert.Same(path, editor.PathBar.Path);
			PathRefreshTests.Cursor(editor, 0.5f);
			PathRefreshTests.Teclear(Game.Find<FormularioPropiedadesController>(), TipoPropiedadObjeto.LocalRotation, 90f);
			Assert.Single(path.SubKeys.LocalRotations.items);
			Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0, 90, 0), ((Asset)cubo.Asset).GetLocalRotation()), 0);
		});
	}

	// select a face and extrude it: the Faces button, a click on the cube's face in front (the face under the pointer,
	// CintaMain .AristasCarasYDibujo UpdateNearestFace) selects it; E extrudes it (four new side faces); Ctrl+Z takes it back with no error (the
	// selected faces' overlay, rebuilt while the old mesh is restored, before its selection), Redo again.
	[Fact]
	public void ClickedFaceExtrudesWithEAndUndoes()
	{
		SinExcepciones(editor =>
		{
			var cubo = Cubo(editor);
			Game.Find<PanelTipoSelectorController>().ModoSeleccion_click((int)HelperCache.TipoModoSeleccion.Faces);
			EngineHost.Run(2);
			Clic(Caja(cubo).center);
			Assert.Single(cubo.CarasSeleccionadas);
			Tecla(KeyCode.E);
			Assert.Equal(10, cubo.m_Mesh.faceCount);
			var errores = Game.Errores(() => Tecla(KeyCode.Z, KeyCode.LeftControl));
			Assert.Empty(errores);
			Assert.Equal(6, cubo.m_Mesh.faceCount);
			editor.Redo_Click();
			Assert.Equal(10, cubo.m_Mesh.faceCount);
		});
	}

	// delete a clicked face: the Faces button, a click on the cube's face in front, Delete: five faces left; the pointer then over
	// the cube's far top corner, seen through the opening (its vertex handle), and frames run: nothing is logged.
	[Fact]
	public void ClickedFaceDeletesAndThePointerOverTheOpeningLogsNothing()
	{
		SinExcepciones(editor =>
		{
			var cubo = Cubo(editor);
			Game.Find<PanelTipoSelectorController>().ModoSeleccion_click((int)HelperCache.TipoModoSeleccion.Faces);
			EngineHost.Run(2);
			Clic(Caja(cubo).center);
			Tecla(KeyCode.Delete);
			Assert.Equal(5, cubo.m_Mesh.faceCount);
			Vector3 esquina = Camera.main.WorldToScreenPoint(Caja(cubo).max);
			EngineHost.SetMousePosition(new Vector3(esquina.x, esquina.y, 0));
			EngineHost.Run(5);
		});
	}

	// delete with its confirm: the cube clicked, Delete asks whether to delete (the cube still there), Return answers yes: the
	// cube is no longer among the editor's objects; Undo brings it back.
	[Fact]
	public void DeleteAsksAndYesRemovesTheClickedCube()
	{
		SinExcepciones(editor =>
		{
			var cubo = Cubo(editor);
			Clic(Vector3.zero);
			Clic(Caja(cubo).center);
			Tecla(KeyCode.Delete);
			var caja = Game.Find<ModalScreenController>();
			Assert.True(caja.gameObject.activeInHierarchy);
			Assert.Contains(cubo, editor.Objetos);
			Tecla(KeyCode.Return);
			Assert.True(Game.Until(() => !editor.Objetos.Contains(cubo), 10));
			editor.Undo_Click();
			Assert.Contains(cubo, editor.Objetos);
		});
	}

	// boolean intersect: cube A, Ctrl+D a copy B, A dragged right by its X handle; A clicked, the Boolean button, B clicked
	// (B, hidden, is the panel's second operand), Intersect: A is the part of A inside B.
	[Fact]
	public void BooleanIntersectWithTheClickedB()
	{
		SinExcepciones(editor =>
		{
			var a = Cubo(editor);
			var antes = editor.Objetos.ToList();
			Tecla(KeyCode.D, KeyCode.LeftControl);
			var b = editor.Objetos.Except(antes).Single();
			ArrastrarX(editor, 250);
			Bounds ca = Caja(a), cb = Caja(b);
			Assert.True(ca.min.x > cb.min.x + 0.1f);
			Clic(new Vector3(ca.max.x - 0.05f, ca.center.y, ca.center.z));
			editor.BooleanObject_Click();
			var panel = Game.Find<BooleanOPerationController>();
			Assert.Same(a, panel.ObjetoA);
			Clic(new Vector3(cb.min.x + 0.05f, cb.center.y, cb.center.z));
			Assert.Same(b, panel.ObjetoB);
			panel.CrearBoolIntersection_Click();
			Assert.True(panel.OperacionOK);
			Bounds resultado = Caja(a);
			Assert.Equal(ca.min.x, resultado.min.x, 3);
			Assert.Equal(cb.max.x, resultado.max.x, 3);
			editor.PanelTopActionController.Button_Click();
		});
	}

	// a shot at a destructible box: the cube clicked, its properties (the editor's object properties button) with "physics on
	// vehicle collision"; Play as the plane, the box before its gun, Z held: the gun's ray hits the box's mesh (not a vertex
	// handle of it), which becomes a physics body (MeshDeformer.AddDeformingForce 001:944-958 -> CrearPhysics).
	[Fact]
	public void PlaneShotMakesTheHitMeshOfTheDestructibleBoxPhysical()
	{
		SinExcepciones(editor =>
		{
			var cubo = Cubo(editor);
			Clic(Vector3.zero);
			Clic(Caja(cubo).center);
			editor.AssetsPropiedades_Click();
			var propiedades = Game.Find<PropiedadesObjetoController>();
			propiedades.ActivarFisica_VehicleCollide.isOn = true;
			propiedades.ToData();
			PlayModeTests.Jugar(editor, TipoControllerPlayer.Avion);
			var avion = editor.Players[(int)TipoControllerPlayer.Avion].GetComponent<PlaneMovement>();
			var canon = avion.GetComponentInChildren<Balas_Controller>(true).AnclajesBala[0].PuntoAnclaje;
			// the box (its mesh, where its offset holds it) 10 m before the gun
			cubo.transform.position += canon.position + canon.forward * 10 - Caja(cubo).center;
			EngineHost.Step();
			Transform blanco = null;
			PlaneMovement.explosiondelegado golpe = (p, bala, t) => blanco = t;
			avion.ExplosionEvent += golpe;
			try
			{
				EngineHost.PressKey(KeyCode.Z);
				Assert.True(Game.Until(() => blanco != null, 30));
			}
			finally
			{
				EngineHost.ReleaseKey(KeyCode.Z);
				avion.ExplosionEvent -= golpe;
			}
			Assert.Same(cubo.Objeto.transform, blanco);
			Assert.NotNull(blanco.GetComponent<Rigidbody>());
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Step();
			EngineHost.ReleaseKey(KeyCode.Escape);
			EngineHost.Run(10);
		});
	}
}
