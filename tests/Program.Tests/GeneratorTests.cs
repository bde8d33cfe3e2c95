// The shape generators as a user draws with them: from the start (login, "new"), the editor's own buttons, the
// panels' spinners and left clicks at screen points; the shape read back as it shows.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GeneratorTests
{
	// "Draw polygon" with the floor box ticked, on a 16 x 16 m plane drawn first (the plane button, its two spinners, End) and
	// seen from above (the view's top button): four corners clicked, the second twice (the repeat reaches the plane at the stored corner:
	// the corner markers are not in the laser's way; it comes before the third, whose preview floor would put its corner's edge in the way), make a floor of the clicked size; End is enabled and ends it, the floor
	// ("Roof") staying in the scene, in its folder "New Building". The plane's vertex handles carry
	// colliders a metre wide, so the corners are clicked halfway between them (the plane's
	// 16 m are 6 segments).
	[Fact]
	public void DrawPolygon_FloorOfTheClickedCorners()
	{
		var editor = EscenaNueva();
		var excepciones = Game.Excepciones(() =>
		{
			var barra = Game.Find<PanelTopActionController>();
			editor.PlaneGenerator_Click();
			var plano = Game.Find<PlaneGeneratorController>();
			plano.width.Value = 16;
			plano.height.Value = 16;
			barra.Button_Click();
			var camara = editor.Camara.transform;
			Quieta(camara);
			editor.TopCam_Click();
			Quieta(camara);
			editor.DibujarPoligono_Click();
			EngineHost.Run(2);
			var poligono = Game.Find<PoligonGeneratorController>();
			poligono.GenerarSuelo.isOn = true;
			var c = plano.DrawPoligonPTW_Controller.m_Mesh.GetComponent<MeshRenderer>().bounds.center;
			foreach (var esquina in new[] { new Vector3(-4, 0, -1.33f), new Vector3(4, 0, -1.33f), new Vector3(4, 0, -1.33f), new Vector3(4, 0, 1.33f), new Vector3(-4, 0, 1.33f) })
				Clic(editor.Camara.WorldToScreenPoint(c + esquina));
			Assert.Equal(4, poligono.PoligonoData.Puntos.Count);
			Assert.True(barra.BotonTerminar.interactable, poligono.PoligonoData.Puntos.Count + " points; camera " + camara.position + " " + camara.forward);
			var suelo = poligono.DrawPoligonPTW_Controller;
			barra.Button_Click();
			EngineHost.Run(3);
			Assert.Contains(suelo, editor.Objetos);
			Assert.Equal("Roof", suelo.AssetMesh.Nombre);
			Assert.Contains(editor.Objetos, o => o.AssetMesh.Nombre == "New Building");
			var b = suelo.m_Mesh.GetComponent<MeshRenderer>().bounds;
			Assert.Equal(8f, b.size.x, 1);
			Assert.Equal(2.67f, b.size.z, 1);
			Assert.Equal(c.x, b.center.x, 1);
			Assert.Equal(c.z, b.center.z, 1);
		});
		Assert.Empty(excepciones);
	}

	// Door: the door button makes a 2 m wide door; the width spinner set to 3 makes it 3 wide.
	[Fact]
	public void Door_WidthSpinnerResizesTheDoor()
	{
		var editor = EscenaNueva();
		var excepciones = Game.Excepciones(() =>
		{
			editor.DoorGenerator_Click();
			var puerta = Game.Find<DoorGeneratorController>();
			Assert.Equal(2f, puerta.DrawPoligonPTW_Controller.m_Mesh.msh.bounds.size.x, 2);
			puerta.totalwidth.Value = 3;
			Assert.Equal(3f, puerta.DrawPoligonPTW_Controller.m_Mesh.msh.bounds.size.x, 2);
			Assert.Equal(2f, puerta.DrawPoligonPTW_Controller.m_Mesh.msh.bounds.size.y, 2);
		});
		Assert.Empty(excepciones);
	}

	// Arch: a range slider and a switch rebuild the arch (their events' arguments, which the rebuild doesn't take): more radial
	// cuts give more faces and show on the cuts' label; the end caps switched off take their two faces away.
	[Fact]
	public void Arch_CutsSliderAndCapsSwitchRebuildTheArch()
	{
		var editor = EscenaNueva();
		var excepciones = Game.Excepciones(() =>
		{
			editor.ArchGenerator_Click();
			var arco = Game.Find<ArchGeneratorController>();
			Assert.Equal(42, arco.DrawPoligonPTW_Controller.m_Mesh.faceCount);
			arco.radialcuts.ValueMax = 20;
			Assert.Equal(82, arco.DrawPoligonPTW_Controller.m_Mesh.faceCount);
			Assert.Equal("(20)", arco.radialCutsValue.text);
			arco.endcaps.IsOn = false;
			Assert.Equal(80, arco.DrawPoligonPTW_Controller.m_Mesh.faceCount);
		});
		Assert.Empty(excepciones);
	}

	// Plane: the plane button lays a plane facing up (Init chooses "Up" in the axis list); "Forward" chosen in the list stands
	// it up, facing forward.
	[Fact]
	public void Plane_AxisListTurnsThePlane()
	{
		var editor = EscenaNueva();
		var excepciones = Game.Excepciones(() =>
		{
			editor.PlaneGenerator_Click();
			var plano = Game.Find<PlaneGeneratorController>();
			Assert.Equal(0f, plano.DrawPoligonPTW_Controller.m_Mesh.msh.bounds.size.y, 3);
			plano.axisCombo.ListView.Select(plano.axisCombo.ListView.DataSource.IndexOf("Forward"));
			var b = plano.DrawPoligonPTW_Controller.m_Mesh.msh.bounds;
			Assert.Equal(0f, b.size.z, 3);
			Assert.Equal(1f, b.size.y, 3);
		});
		Assert.Empty(excepciones);
	}

	static CintaMain_MeshEditor EscenaNueva()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		EngineHost.Run(5);
		return editor;
	}

	// Frames until the camera's flight (the editor frames a new object, the view buttons) has ended.
	static void Quieta(Transform camara)
	{
		Vector3 antes;
		int vueltas = 0;
		do { antes = camara.position; EngineHost.Run(10); } while (antes != camara.position && ++vueltas < 100);
	}

	// A left click at the screen point, the pointer moved there first.
	static void Clic(Vector3 punto)
	{
		EngineHost.SetMousePosition(new Vector3(punto.x, punto.y, 0));
		EngineHost.Run(2);
		EngineHost.PressMouseButton(0);
		EngineHost.Step();
		EngineHost.ReleaseMouseButton(0);
		EngineHost.Run(2);
	}
}
