// Jobs of part 005 (005-a, 005-c), each from the start of the program.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class Part005Tests
{
	// boolean-ops: box A selected (the active object), the editor's boolean button (BooleanObject_Click, CintaMain .VistasYEscena:794:
	// the selection mode's Escape deselects A, then the top action panel's BoolOperation for A, .VistasYEscena:800) opens the boolean
	// panel for A; the next object the user makes active is B, hidden while chosen; "subtract" leaves in A's mesh the half
	// of A outside B, and A is shown again; the top panel's end button closes the operation.
	[Fact]
	public void BooleanSubtract_LeavesInATheHalfOutsideB()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		var a = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		var b = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		b.transform.position = new Vector3(0.5f, 0, 0);
		editor.DrawPoligonPTW_Activo = a;
		EngineHost.Run(3);
		editor.BooleanObject_Click();
		var panel = Game.Find<BooleanOPerationController>();
		Assert.True(panel.isActiveAndEnabled);
		Assert.Same(a, panel.ObjetoA);

		editor.DrawPoligonPTW_Activo = b;
		EngineHost.Run(2);
		Assert.Same(b, panel.ObjetoB);
		Assert.False(b.Visible);
		Assert.Equal(b.AssetMesh.Nombre, panel.CaptionObjetoB.text);

		panel.CrearBool_Click();
		Assert.True(panel.OperacionOK);
		Assert.True(a.Objeto.activeInHierarchy);
		var malla = a.Objeto.GetComponent<MeshFilter>().sharedMesh;
		malla.RecalculateBounds();
		Assert.Equal(1f, malla.bounds.size.y, 3);
		Assert.Equal(1f, malla.bounds.size.z, 3);
		Assert.Equal(-0.5f, malla.bounds.min.x, 3);
		Assert.Equal(0f, malla.bounds.max.x, 3);

		editor.PanelTopActionController.Button_Click();
		Assert.False(editor.PanelTopActionController.isActiveAndEnabled);
	}
}
