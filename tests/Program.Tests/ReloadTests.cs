// A scene saved (File > Save) and opened again from the recents, as its user does: a drawn box, a store asset with parts,
// a box's visual script.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ReloadTests
{
	// mm-file-load + scene-model-save-load: a new experience with a store asset (a bundle from the store whose prefab has a
	// part "Pata"), saved, opened again from the recents window: the load reads the scene file's bundle list, fetches the store
	// asset's bundle again as the unity3d bundle it is (LoadMeshMakerFile 864-873, MMtype.Unity3d = the store's mm 0) and ends;
	// the reopened scene holds the store asset's object under its scene name, rebuilt from its bundle with its part (saved with
	// its AssetDB and bundle XML, MeshesPTW.ToBytes; read back by LoadMeshMakerFile.CargarMallas; instanced again by
	// CintaMain .CargarObjetosFichero), and its bundle is loaded in the scene.
	[Fact]
	public void SceneWithAStoreAsset_SavedAndReopened()
	{
		Game.LogIn();
		string nombre = "Silla" + System.Guid.NewGuid().ToString("N").Substring(0, 6), idBundle = null;
		DrawPoligonPTW_Controller reabierto = null;
		Assert.Empty(Game.Excepciones(() =>
		{
			var editor = Game.NewExperience();
			var objeto = Game.DeLaTienda(editor, nombre, TipoGameObject.Asset3D, Game.Bundle + "[" + nombre + "]\nMeshFilter+MeshRenderer\nMeshFilter/Pata=MeshFilter+MeshRenderer\n");
			idBundle = objeto.AssetMesh.AssetDB.Bundle.IDBundle;
			reabierto = Reabrir(editor, objeto);
		}));
		Assert.Contains(reabierto.GetComponentsInChildren<MeshFilter>(true), m => m.name == "Pata");
		var bundle = helperPTW.escenaMM.DameBundlebyID(idBundle, false);
		Assert.NotNull(bundle);
		Assert.NotNull(bundle.AssetBundle);
		Assert.NotNull(bundle.AssetBundle.LoadAsset(nombre));
	}

	// A box drawn with the cube tool (2×1×1), ended (End Draw leaves its placement on its offset, CrearPrimitiva .SeleccionYArrastre:39) and
	// moved with its position form (its object's transform), saved and reopened: the box comes back where it was (the offset
	// and the object's local transform, "ObjectOffsetLP" and "OLP" in DrawPoligonPTW_Controller.ToXML, put back by CrearObjeto
	// .CrearObjetoYGuardar:307-318) with its mesh (the file's ProBuilder mesh, rebuilt by CrearObjeto's ProBuilder branch, CintaMain .CrearObjetoYGuardar:134-290), 24 vertices in
	// a 2×1×1 box, and the scene's camera under its own name.
	[Fact]
	public void DrawnBox_SavedAndReopened_KeepsItsMesh()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		editor.CubeGenerator_Click();
		var panel = Game.Find<CubeGeneratorController>();
		var caja = panel.DrawPoligonPTW_Controller;
		panel.width.Value = 2;
		editor.PanelTopActionController.Button_Click();
		EngineHost.Run(2);
		PropertyFormsTests.Fila(editor, caja);
		var posicion = Assert.IsType<PositionController>(Game.Find<FormularioPropiedadesController>().FormularioActivo);
		posicion.Position.X.Spinner.Value = 3;
		posicion.Position.X.ToData(SpinnerModificadoType.SpinnerValue);
		Vector3 donde = caja.Asset.GameObject.transform.position;
		Assert.Equal(3f, donde.x, 3);
		string camara = editor.DameCamaras().Single().AssetMesh.Nombre;
		var reabierta = Reabrir(editor, caja);
		Assert.Equal(donde, reabierta.Asset.GameObject.transform.position);
		Assert.Equal(24, reabierta.m_Mesh.msh.vertexCount);
		Assert.Equal(new Vector3(2, 1, 1), reabierta.m_Mesh.msh.bounds.size);
		Assert.Equal(24, reabierta.GetComponentsInChildren<MeshFilter>(true).Sum(m => m.sharedMesh == null ? 0 : m.sharedMesh.vertexCount));
		Assert.Equal(camara, editor.DameCamaras().Single().AssetMesh.Nombre);
	}

	// lua-block-editor-ui + scene-model-save-load: the box's script form opens the visual script editor (no exception logged);
	// an IF block with the condition "1<2" passes the syntax check and the editor's Save keeps it in the program and closes
	// (the script's first line is a plain block, not an IF with no condition); saved and reopened, the box's script form opens
	// the same script (the box's class id kept in its "Asset" node, its class in the file's program). Opening and closing the
	// editor put the Lua editor's word list back in its place (LuaPTW_EditorController.ClearScript 005:296), with no error.
	[Fact]
	public void BoxScript_SavedInTheEditorAndReopened()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		LUAPTW_Interprete.BasixProgram = new BasixProgram();
		try
		{
			editor.CubeGenerator_Click();
			var caja = Game.Find<CubeGeneratorController>().DrawPoligonPTW_Controller;
			LUAVisualScript_Controller script = null;
			Assert.Empty(Game.Errores(() => Assert.Empty(Game.Excepciones(() =>
			{
				script = AbrirScript(caja);
				var bloque = Assert.IsType<BloqueLUA_IF_Controller>(script.AddBloque(BloqueLuaTipo.If));
				bloque.Condicion.text = "1<2";
				script.Guardar_Click();
			})), "Cannot set the parent"));
			var lua = LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController;
			Assert.Same(lua.transform, lua.WordList.transform.parent);
			Assert.False(script.Basix.activeSelf);
			Assert.Contains("<ClaseBasix>", LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.XML_Program);
			var reabierta = Reabrir(editor, caja);
			script = AbrirScript(reabierta);
			var condiciones = script.BloquesLUAControllers.OfType<BloqueLUA_IF_Controller>().Select(b => b.Condicion.text);
			Assert.Equal(new[] { "1 < 2" }, condiciones);
		}
		finally
		{
			LUAPTW_Interprete.BasixProgram = new BasixProgram();
		}
	}

	// The object's script form, its "edit" button, frames run (the script object's Start): the visual script editor.
	internal static LUAVisualScript_Controller AbrirScript(DrawPoligonPTW_Controller objeto)
	{
		var form = Assert.IsType<BasixScriptPTW_Controller>(EditorTests.Formulario(TipoPropiedadObjeto.BasixScript, objeto.Asset));
		form.AbrirBasixEditor_Click();
		EngineHost.Run(5);
		return Game.Find<LUAVisualScript_Controller>();
	}

	// The experience saved (Game.Save) and opened again from the recents window until the load ends: the object the load made
	// under the given one's scene name.
	static DrawPoligonPTW_Controller Reabrir(CintaMain_MeshEditor editor, DrawPoligonPTW_Controller objeto)
	{
		string nombre = objeto.AssetMesh.Nombre;
		var datos = Game.Save(editor);
		editor.LoadAll_Click();
		Game.Find<RecientesController>().CargarSIX(datos);
		Func<DrawPoligonPTW_Controller> reabierto = () => editor.Objetos.FirstOrDefault(o => o != objeto && o.AssetMesh.Nombre == nombre);
		Assert.True(Game.Until(() => !helperPTW.CargandoFichero && reabierto() != null));
		return reabierto();
	}

	// mm-file-load: a user saves a scene (its backup is kept in this machine's cache); another user logs in on the same machine
	// and opens that backup from the recents: the load refuses it with its message. Garbage collection, off during the load, is
	// on again; after OK, in a new experience, Escape deselects a drawn box (it is ignored while a file is loading).
	[Fact]
	public void BackupOfAnotherUser_RefusedAndTheEditorWorksOn()
	{
		Game.LogIn();
		var datos = Game.Save(Game.NewExperience());
		Game.LogIn();
		datos.CargandoBackUP = true;
		Game.Find<RecientesController>().CargarSIX(datos);
		var caja = Game.Find<ModalScreenController>();
		Assert.True(Game.Until(() => caja.isActiveAndEnabled && caja.Msgbox_Mensaje.text.Contains("Backup")));
		Assert.Equal(UnityEngine.Scripting.GarbageCollector.Mode.Enabled, UnityEngine.Scripting.GarbageCollector.GCMode);
		caja.OK_Click();
		var editor = Game.NewExperience();
		editor.CubeGenerator_Click();
		EngineHost.Run(2);
		editor.PanelTopActionController.Button_Click();
		EngineHost.Run(2);
		Assert.Single(editor.ObjetosSeleccionados);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		EngineHost.ReleaseKey(KeyCode.Escape);
		EngineHost.Run(2);
		Assert.Empty(editor.ObjetosSeleccionados);
	}

	// water-volumetric (001-a): a new round lake ("Round water") and a box lake, saved and opened again from the recents: each
	// comes back as a lake of its own shape, its template's water body (the lake saves its water's XML, MeshesPTW.ToBytes;
	// its EsAguaRedonda picks the template, EnviromentPTW.CrearAguaFromXML 001:749).
	[Fact]
	public void RoundLake_SavedAndReopenedIsRound()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		editor.CrearAguaRedonda_click();
		editor.CrearAguaCuadrada_Click();
		var antes = editor.Objetos.ToList();
		var datos = Game.Save(editor);
		editor.LoadAll_Click();
		Game.Find<RecientesController>().CargarSIX(datos);
		Assert.True(Game.Until(() => !helperPTW.CargandoFichero && editor.Objetos.Count(o => !antes.Contains(o) && o.AssetMesh.Nombre == "New Water") == 2));
		var lagos = editor.Objetos.Where(o => !antes.Contains(o) && o.AssetMesh.Nombre == "New Water").Select(o => o.Objeto.GetComponentInChildren<AguaVolumetricaPTW>(true)).ToList();
		Mesh Cuerpo(AguaVolumetricaPTW agua) => agua.GetComponentInChildren<MeshFilter>(true).sharedMesh;
		Assert.Same(Cuerpo(EnviromentPTW.AguaRedondaItem), Cuerpo(Assert.Single(lagos, a => a != null && a.EsAguaRedonda)));
		Assert.Same(Cuerpo(EnviromentPTW.BoxWater), Cuerpo(Assert.Single(lagos, a => a != null && !a.EsAguaRedonda)));
	}
}
