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
		// placed as the editor places a new object (CintaMain_MeshEditor.5.cs:587: its pivot and animation vertices)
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

	// Six mode (the mode switch), where the cursor plays the objects' paths.
	static void ModoSix()
	{
		var modo = Game.Find<PanelTipoSelectorController>();
		modo.EditSix.isOn = true;
		modo.EditSix_Click();
		Assert.True(Game.Until(() => !helperPTW.EntradoSaliendodeSIX, 10));
	}

	// The general cursor dragged to v, as its user drags it.
	static void Cursor(CintaMain_MeshEditor editor, float v)
	{
		editor.Cursor_BeguiDrag();
		editor.CursorGeneral.value = v;
		editor.Cursor_Drag();
		editor.Cursor_EndDrag();
		EngineHost.Run(2);
	}
}
